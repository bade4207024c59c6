/*
 * Holds a reference-list document setting: it loads rows and the already selected keys from a web
 * service, shows them in an UltraGrid with a check column, and lets the user sort, total, search
 * and check rows. On save it sends only the difference from the loaded selection.
 * LoadFromWebService must succeed first, because it fills m_gridData, the dictionary name, the
 * baseline checked keys and the summary formats. RenderData then builds the grid from m_gridData
 * and creates default sort and total lists from the visible columns. The grid, the table and the
 * column indexes it stores are shared state read by every later grid operation. SaveToWebService
 * also rewrites PropertyDescription[5] with a summary of the selection.
 */
namespace LanvoNo.SmartBudget.Classes
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using LanvoNo.SmartBudget;
	using LanvoNo.SmartBudget.KSCommon;
	using LanvoNo.SmartBudget.Forms;
	using LanvoNo.SmartBudget.WelraLor;

	using Infragistics.Win;
	using Infragistics.Win.UltraWinTree;
	using Infragistics.Win.UltraWinGrid;
	using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
    /// <summary>
    /// Класс REFER
    /// </summary>
	public class DocPropertyRefer : DocPropertyBase, ISetAbleObject
	{
        
        #region Чтение, инициализация
        private const int m_baseLength = 5;
        private DocumentSettingsUsers m_users;
        /// <summary>
        /// Request parameters sent with both GetReferData and SaveRefers: the settings section
        /// code, description items 1, 2 and 6, then the current user id.
        /// </summary>
        private string[] m_parametres;
        private string m_settingCode = "";
        private string m_dictName = "";
        private int m_visibleColCount;
        private UltraGrid m_referGrid=null;
		private DataTable m_referTable=null;
		/// <summary>
		/// Unpacked load result: [0] holds column descriptions and [1] row data for BuildGrid,
		/// [2][0][0] the dictionary name, [2][1] the keys checked at load, and [3][0] the four
		/// summary formats; it is null after a failed load.
		/// </summary>
		private string[][][] m_gridData=null;
        /// <summary>
        /// Основная инициализация
        /// </summary>
        /// <param name="settCode">Код раздела настроек</param>
        /// <param name="usersObj">Объект пользователей документа</param>
        /// <param name="propDescr">Описание настройки</param>
		public DocPropertyRefer(string settCode, DocumentSettingsUsers usersObj, string[] propDescr)
            : base(propDescr)
		{
            m_settingCode = settCode;
			PropertyDescription= propDescr;
			m_users = usersObj;
			m_parametres = new string[]{
										   m_settingCode,
										   PropertyDescription[1],
										   PropertyDescription[2],
										   PropertyDescription[6],
										   m_users.CurrentUid
									   };
		}
        /// <summary>
        /// Разрешается ли выбор более одного элемента
        /// </summary>
		public bool AllowMutliSelect
		{
			// Only the exact value SINGLE_REFER in description item 2 limits selection to one row;
			// any other value, empty included, allows several.
			get	{ return PropertyDescription[2] != "SINGLE_REFER"; }
		}
        /// <summary>
        /// Инициализация и вычисление значения настройки
        /// </summary>
		protected override void CalcPropertyValue()
		{
			m_propValue = PropertyDescription[5];
		}
        /// <summary>
        /// Отображаем форму для настройки свойства
        /// </summary>
		public override void ShowEditForm()
		{
			m_dataHasChanged = false;
            // m_parametres[3] is description item 6; when it is blank or whitespace no form opens
            // and only a notice is shown.
            if (m_parametres[3].Trim() != "")
            {
                FormDocumentSettingsRefer obj = new FormDocumentSettingsRefer(this);
                obj.ShowDialog();
            }
            else
                MessageBox.Show("Данная настройка для данного документа не предусмотрена","Внимание",MessageBoxButtons.OK,MessageBoxIcon.Asterisk );
		}
        /// <summary>
        /// Построение и настройка грида
        /// </summary>
        /// <returns></returns>

		private bool BuildGrid()
		{
			// Both builder calls share one slot array. Column building fills slots 0 to 2 (visible
			// column count, check column index, hidden key column index) and body building fills
			// slot 3 (index of the initially checked row). If column building fails, the stored
			// indexes keep their previous values.
			int[] intResult = new int[4];
			bool boolResult = DocumentSettingsCommon.BuildTableColumns(m_referGrid,m_referTable,m_gridData[0],intResult);
			if(!boolResult)
				return false;
			m_visibleColCount = intResult[0];
			m_chColIndex = intResult[1];
			m_hideColIndex = intResult[2];
			boolResult = DocumentSettingsCommon.BuildTableBody(m_referGrid,m_referTable,m_gridData[1],intResult);
			m_checkedElemIndex = intResult[3];
			return boolResult;
		}
        /// <summary>
        /// Вывод данных в компонент
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="table"></param>
        /// <returns></returns>
		public bool RenderData(UltraGrid grid, DataTable table)
		{
			ClientLogger.Debug("Отображаем грид данных типа REFER");
			m_referGrid = grid;
			m_referTable = table;
            // m_gridData must already be filled by a successful LoadFromWebService, since
            // BuildGrid reads its first two parts.
            if (!BuildGrid())
            {
                return false;
            }
            // Both lists are built from the columns BuildGrid just created, so this must come
            // after it; each call returns a fresh list, so the sort and total settings never share
            // arrays.
            m_sortParams = DefaultFieldOrder();
            m_totalParams = DefaultFieldOrder();
            return true;
		}
		#endregion
		
		#region Работа с выбором элементов
		private int m_chColIndex=-1;
		private int m_hideColIndex=-1;
		private int m_checkedElemIndex=-1;
		private string[] m_selectFormat=null;
		/// <summary>
		/// Baseline of keys checked on the server, set from the load result and replaced after each
		/// successful save; GetSaveChecks diffs against it, so it must be non-null when saving.
		/// </summary>
		private string[] m_checkedList=null;
        
        /// <summary>
        /// Снятие отметки у предыдущего выбранного элемента
        /// </summary>
        /// <param name="clickIndex">Индекс текущей записи</param>
		public void UncheckPrev(int clickIndex)
		{
			
			// Does nothing until a checked row index is known; with -1 the click is left to the
			// grid. The clicked row is checked, and the previous row stays checked only if it is
			// the same row. Example: checked row 3, click on row 7: row 7 becomes True, row 3
			// becomes false, and 7 is remembered.
			if(m_checkedElemIndex >= 0)
			{
				m_referGrid.Rows[clickIndex].Cells[m_chColIndex].Value= "True";
				m_referGrid.Rows[m_checkedElemIndex].Cells[m_chColIndex].Value = (clickIndex == m_checkedElemIndex);
				m_checkedElemIndex = clickIndex;
			}
		}
        /// <summary>
        /// Подготовка выбранных значений для сохранения
        /// </summary>
        /// <returns></returns>
		private string[] GetCheckedForSave()
		{
			
			List<UltraGridRow> rowsForSave  = new List<UltraGridRow>();
			foreach(UltraGridRow row in m_referGrid.Rows)
			{
				// The check cell is compared by its text, case-insensitively, so both True and
				// true count.
				if(row.Cells[m_chColIndex].Text.ToLower()=="true")
					rowsForSave.Add(row);
			}
			// The summary goes to PropertyDescription[5], and each format drops its first and last
			// character. The checks run in order and a later match overrides an earlier one. With
			// one grid row, checked, the all-rows format wins over the single one, and in an empty
			// grid zero equals the row count, so the all-rows format wins there too. Example: 5
			// rows with 3 checked give format 2 trimmed, followed by 3.
			if(rowsForSave.Count==0)
				PropertyDescription[5] = m_selectFormat[0].Substring(1,m_selectFormat[0].Length-2);
			if(rowsForSave.Count==1)
				PropertyDescription[5] = DocumentSettingsCommon.GetByMsgSelOne(rowsForSave[0],m_selectFormat[1]);
			if(rowsForSave.Count>1 && rowsForSave.Count <m_referGrid.Rows.Count)
				PropertyDescription[5] = m_selectFormat[2].Substring(1,m_selectFormat[2].Length-2) +rowsForSave.Count;
			if(rowsForSave.Count==m_referGrid.Rows.Count)
				PropertyDescription[5] = m_selectFormat[3].Substring(1,m_selectFormat[3].Length-2);
			// Returns the hidden key column values of the checked rows in grid order; these are
			// the keys compared with m_checkedList.
			string[] strResult = new string[rowsForSave.Count];
			int i;
			for(i=0;i<rowsForSave.Count;i++)
				strResult[i]= rowsForSave[i].Cells[m_hideColIndex].Value.ToString();
			return strResult;
		}
		#endregion
		
		#region Имплементация сортировки, подсчета итогов и поиска
		private List<string[]> m_sortParams=null;
		private List<string[]> m_totalParams=null;
		private List<string[]> m_searchParams=null;
        /// <summary>
        /// Инициализация параметров по сортировке грида
        /// </summary>
        private List<string[]> DefaultFieldOrder()
        {
            // Each entry is {direction, caption, position}. Direction starts as empty, and
            // position counts visible columns only, skipping hidden ones. SortGrid reads this
            // position as an index into the band's full column collection.
            List<string[]> strTbl = new List<string[]>();

            ColumnsCollection cols = m_referGrid.DisplayLayout.Bands[0].Columns;
            int k = 0;
            for (int i = 0; i < cols.Count; i++)
            {
                if (!cols[i].Hidden)
                {
                    strTbl.Add(new string[] { "empty", cols[i].Header.Caption, k.ToString() });
                    k = k + 1;
                }
            }
            return strTbl;
        }
        
        /// <summary>
        /// Отображение формы сортировки
        /// </summary>
        /// <returns>Пришлись изменения в настройки сортировки или нет </returns>
        public bool ShowSortForm()
        {
			ClientLogger.Debug("Отображаем форму сортировки");
            // The form gets the current list; on OK the list it returns replaces it, and on any
            // other result the old list stays.
            FormDocumentSettingsReferUtils frmSort=new FormDocumentSettingsReferUtils(ReferFormMode.Sort,m_sortParams,null);
            DialogResult res = frmSort.ShowDialog();
            if (res == DialogResult.OK)
            {
                m_sortParams = frmSort.OperParams;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Сортировка табличной части грида в соответствии с m_sortParams
        /// </summary>
        public void SortGrid()
        {
            if (m_sortParams == null)
                throw new System.ArgumentNullException("m_sortParams", "Не проинициализированы параметры сортировки");
            // Clearing first means only entries marked up or down in this pass stay sorted. Their
            // order in m_sortParams sets the sort priority, and the second argument to Add is the
            // descending flag.
            m_referGrid.DisplayLayout.Bands[0].SortedColumns.Clear();
            foreach (string[] strPair in m_sortParams)
            {
                
                int ind = int.Parse(strPair[2]);
                // Any direction other than empty, up or down leaves that column untouched.
                if (strPair[0] == "empty")
                    m_referGrid.DisplayLayout.Bands[0].Columns[ind].SortIndicator = SortIndicator.None;
                if (strPair[0] == "up")
                {
                    m_referGrid.DisplayLayout.Bands[0].Columns[ind].SortIndicator = SortIndicator.Ascending;
                    m_referGrid.DisplayLayout.Bands[0].SortedColumns.Add(m_referGrid.DisplayLayout.Bands[0].Columns[ind], false);
                }
                if (strPair[0] == "down")
                {
                    m_referGrid.DisplayLayout.Bands[0].Columns[ind].SortIndicator = SortIndicator.Descending;
                    m_referGrid.DisplayLayout.Bands[0].SortedColumns.Add(m_referGrid.DisplayLayout.Bands[0].Columns[ind], true);
                }
            }
            m_referGrid.Rows.EnsureSortedAndFiltered();
        }
        /// <summary>
        /// Отображение формы для задания параметров по разделу итогов
        /// </summary>
        public void ShowTotalForm()
        {
			ClientLogger.Debug("Отображаем форму подсчета итогов");
            List<string[]> gridRows = new List<string[]>();
            int colCount = m_referGrid.DisplayLayout.Bands[0].Columns.Count;
            foreach (UltraGridRow row in m_referGrid.Rows)
            {
                // One string per visible column, sized by m_visibleColCount from BuildGrid, which
                // must match the number of non-hidden columns.
                string[] cols = new string[m_visibleColCount];
                int k = 0;
                for (int i = 0; i < colCount; i++)
                {
                    UltraGridColumn col = m_referGrid.DisplayLayout.Bands[0].Columns[i];
                    if (!col.Hidden)
                    {
                        // Checkbox values are lowercased so the totals form sees true and false.
                        if (col.Style == ColumnStyle.CheckBox)
                            cols[k] = row.Cells[i].Value.ToString().ToLower();
                        else
                            cols[k] = row.Cells[i].Value.ToString();
                        k = k + 1;
                    }
                }
                gridRows.Add(cols);
            }
			// The form gets a snapshot of the values, not the grid; on OK its parameters replace
			// m_totalParams.
			FormDocumentSettingsReferUtils frmTotal=new FormDocumentSettingsReferUtils(ReferFormMode.Total,m_totalParams,gridRows);
            DialogResult res = frmTotal.ShowDialog();
            if (res == DialogResult.OK)
                m_totalParams = frmTotal.OperParams;
        }
        /// <summary>
        /// Отображение формы для задания параметров по разделу поиска
        /// </summary>
		public bool ShowSearchForm()
		{
			ClientLogger.Debug("Отображаем форму поиска");
			// Built only once. Entry 0 carries the pressed button in slot 0 and mode flags in
			// slots 1 to 3. Each visible column gets {caption, key, operator, value}, with
			// operator and value empty. Later calls keep the user's conditions and only clear the
			// button slot.
			if (m_searchParams==null)
			{
				m_searchParams = new List<string[]>();
				string[] objParams=new string[]{"","","","","1"};
				m_searchParams.Add(objParams);
				foreach(UltraGridColumn col in m_referGrid.DisplayLayout.Bands[0].Columns)
				{
					if (!col.Hidden)
					{
						objParams=new string[]{
												  col.Header.Caption
												  ,col.Key
												  ,"",
												  ""};
						m_searchParams.Add(objParams);
					}
				}
			}
			else
				m_searchParams[0][0]="";
			FormDocumentSettingsReferUtils frmSearch=new FormDocumentSettingsReferUtils(ReferFormMode.Search,m_searchParams,null);
			frmSearch.ShowDialog();
			// The outcome is read from entry 0 slot 0 of the shared list rather than from the
			// dialog result, so the button choice comes back through that list; if it is still
			// empty the method returns false.
			string res = m_searchParams[0][0];
			if (res != "searchButton" && res!="selectButton")
				return false;
			// Returns true only if at least one column row has an operator set; SearchData relies
			// on this.
			for(int i=1;i<m_searchParams.Count;i++)
			{
				if (!Misc.IsStringEmpty(m_searchParams[i][2]))
					return true;
			}
			MessageBox.Show("Не заданы условия поиска","Внимание",MessageBoxButtons.OK,MessageBoxIcon.Asterisk );
			return false;
		}
        /// <summary>
        /// Поиск Unit'a в Грида (равно или больше равно)
        /// </summary>
        /// <returns>Найдена ли требуемая запись</returns>
		public bool SearchData()
		{
			// Builds a DataTable filter with one LIKE clause per column row that has an operator.
			// Example: key Name, operator <>, value O'Ne, with entry 0 slot 3 empty, gives Name
			// NOT LIKE 'O''Ne%'. Single quotes are doubled, and the trailing % makes it a prefix
			// match unless slot 3 is set.
			string condStr="";
			string[] searchType =  m_searchParams[0];
			for(int j=1;j<m_searchParams.Count;j++)
			{
				string[] curRow = m_searchParams[j];
				if (curRow[2] != "")
				{
					condStr+=string.Format("{0} ",curRow[1]);
					if (curRow[2] == "<>")
						condStr+=" NOT ";
					condStr+=string.Format("LIKE '{0}",(curRow[3] ?? "").Replace("'", "''"));
					if (searchType[3]=="")
						condStr+="%";
					condStr+="' AND ";
				}
			}
			// Drops the final ' AND '; this needs at least one clause, which a true result from
			// ShowSearchForm guarantees.
			condStr = condStr.Substring(0,condStr.Length-5);
			DataRow [] foundRows =m_referTable.Select(condStr);
			if (foundRows==null || foundRows.Length==0)
				return false;
			// Sorting the matches by grid row position lets the scan below go top to bottom. Each
			// grid row is visited once, so keys never repeat.
			SortedList indexes= new SortedList();
			// Matches are mapped to grid positions by comparing each row's bound DataRow by
			// reference; matching rows not present in m_referGrid.Rows are left out.
			foreach(UltraGridRow gridRow in m_referGrid.Rows)
			{
				DataRowView view = gridRow.ListObject as DataRowView;
				if (view != null && Array.IndexOf(foundRows, view.Row) >= 0)
					indexes.Add(gridRow.Index, view.Row);
			}
			bool first = false;
			// ActiveRow must be set. candidateUp ends as the list position of the closest match
			// above it and candidateDown as the closest below; the active row itself is never a
			// candidate. Example: matches at grid rows 2, 5 and 9 with row 5 active give
			// candidateUp 0 (row 2) and candidateDown 2 (row 9).
			int currRow = m_referGrid.ActiveRow.Index;
			int candidateUp = -1;
			int candidateDown = -1;
			bool result  = false;
			int i;
			int ind;
			for(i=0;i<indexes.Count;i++)
			{
				ind = (int)indexes.GetKey(i);
				if(ind<currRow)
					candidateUp = i;
				else if (!first && ind>currRow)
				{
					candidateDown = i;
					first = true;
				}
			}
			// Search mode: with slot 2 empty it jumps to the first match in grid order. Otherwise
			// an empty slot 1 means the next match downward and a non-empty one the previous match
			// upward. In the example, a downward search moves to row 9; with nothing in that
			// direction the active row stays and false is returned.
			if (searchType[0]=="searchButton")
			{
				int movedTo;
				if (searchType[2]=="")
				{
					movedTo = (int)indexes.GetKey(0);
					result = true;
				}
				else
				{
					if(searchType[1]=="")
						movedTo=candidateDown;
					else
						movedTo = candidateUp;
					if (movedTo>=0)
						movedTo =(int)indexes.GetKey(movedTo);
				}
				if (movedTo>=0)
				{
					m_referGrid.ActiveRow = m_referGrid.Rows[movedTo];
					result = true;
				}
			}
			// Select mode checks every match in the chosen direction, excluding the active row:
			// downward from candidateDown to the end, upward from the start through candidateUp.
			// In the example, downward checks row 9 and upward checks row 2. m_dataHasChanged is
			// only ever raised here, never cleared.
			if (searchType[0]=="selectButton")
			{
				int fromCond;
				int toCond;
				if (searchType[1]=="")
				{
					fromCond = candidateDown >= 0 ? candidateDown : indexes.Count;
					toCond=indexes.Count;
				}
				else
				{
					fromCond = 0;
					toCond = candidateUp + 1;
				}
				result = fromCond < toCond;
				m_dataHasChanged = m_dataHasChanged? true:result;
				for (i=fromCond;i<toCond;i++)
				{
					ind = (int)indexes.GetKey(i);
					m_referGrid.Rows[ind].Cells[m_chColIndex].Value= "True";
				}
			}
			return result;
		}
		#endregion
		
		#region Сохранение измененений
		/// <summary>
        /// Вычисление добавленных и удаленных свойств
        /// </summary>
        /// <param name="newChecks">Новый набор проставленных флагов</param>
        /// <param name="remChecks">Найденные удаленные свойства</param>
        /// <param name="addChecks">Найденные добавленные свойства</param>
		private void GetSaveChecks(string[] newChecks,out string[] remChecks,out string[] addChecks)
		{
            // Computes a set difference by value against the baseline. Example: baseline {A, B}
            // and new {B, C} give remove {A} and add {C}. A duplicate in either array is reported
            // once per occurrence.
            List<string> removeChecks = new List<string>();
            foreach (string val in m_checkedList)
                if (Array.IndexOf(newChecks, val) < 0)
                    removeChecks.Add(val);
            List<string> appendChecks = new List<string>();
            foreach (string val in newChecks)
                if (Array.IndexOf(m_checkedList, val) < 0)
                    appendChecks.Add(val);
            addChecks = appendChecks.ToArray();
            remChecks = removeChecks.ToArray();
		}
        /// <summary>
        /// Прямое сохранение значений на сервере
        /// </summary>
        /// <returns>Результат сохранения</returns>
		public global::KSCommon.Services.ServerResult SaveDirect()
		{
			throw new Exception("Сохранение данных типа REFER напрямую, в стадии разработки");
		}
        /// <summary>
        /// Сохранение значений на сервере через Web-cервис
        /// </summary>
        /// <returns>Результат сохранения</returns>
		public global::KSCommon.Services.ServerResult SaveToWebService()
		{
			ClientLogger.Debug("Сохраняем данные типа REFER через Web сервис");
			// This also rewrites PropertyDescription[5] with the selection summary before the
			// count check, so even a rejected single-select save changes it.
			string[] checkSelected = GetCheckedForSave();
			// Single-select needs exactly one checked row; zero or several return a failed result
			// without contacting the server.
			if(!AllowMutliSelect && checkSelected.Length!=1)
			{
				ClientLogger.Error(string.Format("Ошибочное число выбранных элементов ({0}) для SINGLE_REFER",checkSelected.Length));
				return global::KSCommon.Services.ServiceWrapper.GetResultObject(null,false,"Выберите один элемент для сохранения","Нет ни одного выбранного элемента");
			}
			try 
			{
				string[] checkToRemove;
				string[] checkToAdd;
				GetSaveChecks(checkSelected,out checkToRemove,out checkToAdd);
				global::KSCommon.Services.ServerGetResult getRes = global::KSCommon.Services.ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!getRes.Success)
					return getRes;
				// Only the changes are sent, together with the summary text in
				// PropertyDescription[5].
				global::KSCommon.Services.ServerQueryResult res = getRes.Service.SaveRefers(ManagerParams.connectionString,
																					m_parametres,
																					m_dictName,
																					checkToAdd,
																					checkToRemove,
																					PropertyDescription[5]);
				if (res.Success)
				{
					// The saved selection becomes the baseline for the next diff.
					m_checkedList = checkSelected;
                    m_dataHasChanged = true;
				}
				else
				{
                    // After a failed save the baseline is null. A later save then throws inside
                    // GetSaveChecks, and the catch below turns that into an error result until
                    // LoadFromWebService sets the baseline again.
                    m_checkedList = null;
                    ClientLogger.Error(string.Format("Ошибка на сервисе при сохранении Refer. {0}", res.LogMessage));
                }
				return res;
			}
			catch (Exception exp)
			{
				ClientLogger.Error("Ошибка сохранения данных на сервере через Web-сервис", exp);
				m_checkedList = null;
				return global::KSCommon.Services.ServiceWrapper.GetResultObject(null,exp);
			}
		}
        /// <summary>
        /// Загрузка данных типа REFER прямым способом, в данной версии отсутствует
        /// </summary>
        /// <returns></returns>
		public  override global::KSCommon.Services.ServerResult LoadDirect()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
        /// <summary>
        /// Загрузка данных типа REFER через Web-Сервис
        /// </summary>
        /// <returns></returns>
		public  override global::KSCommon.Services.ServerResult LoadFromWebService()
		{
			ClientLogger.Debug("Загружаем данные типа REFER через Web-сервис");
			try
			{
				global::KSCommon.Services.ServerGetResult getRes = global::KSCommon.Services.ServiceWrapper.GetService(ManagerParams.connectionString);
				if (!getRes.Success)
					return getRes;
				global::KSCommon.Services.ServerQueryResult res = getRes.Service.GetReferData(ManagerParams.connectionString,m_parametres);
				if(res.Success)
				{
					// The byte payload is unpacked and put back into res.Data, so callers receive
					// the array rather than the bytes.
					m_gridData = KSCommon.Utils.UnPackData<string[][][]>(res.Data as byte[]);
					res.Data = m_gridData;
					m_dictName = m_gridData[2][0][0];
					m_checkedList = m_gridData[2][1];
					m_selectFormat = m_gridData[3][0];
				}
				else
				{
					// With m_gridData null, a later RenderData cannot build the grid.
					m_gridData = null;
					ClientLogger.Error(string.Format("Ошибка на сервисе при загрузке данных. {0}", res.LogMessage));
				}
				return res;
			}
			catch (Exception exp)
			{
				ClientLogger.Error("Ошибка получения данных через Web сервис", exp);
                m_gridData = null;
                return global::KSCommon.Services.ServiceWrapper.GetResultObject(null, exp);
			}
		}
        #endregion
    }
}
