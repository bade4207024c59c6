/*
 * Hosts the budget classification editor for one document: a grid shared by three tabs, with each
 * tab showing only its own set of columns. On load, the document's relation handlers are switched
 * off and the classification schema is loaded asynchronously. When the schema arrives, a
 * BudgetClassification is built over the document and the grid is bound to its filtered view. Once
 * a cell in a dictionary-backed column is edited or the user opens a dictionary, the chosen
 * dictionary values are written into related cells of the same row. Saving commits grid edits and
 * closes the form; closing always calls Cancel and optionally turns the relation handlers back on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.Forms.Properties;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;


namespace LanvoNo.SmartBudget.Forms
{
	public partial class FormBC : BoundsStorableForm
	{
		#region ----------------Fields-------------

		/// <summary>
		/// Built from the same IDocument; m_document is the result of an 'as' cast, so it is null
		/// when the document is not a Document.
		/// </summary>
		private DocumentData m_documentData;
		private Document m_document;
		
		/// <summary>
		/// Row index handed to BudgetClassification; the constructor docs give -1 as "the whole
		/// document".
		/// </summary>
		private int m_calledParentRow;
		/// <summary>
		/// Bit mask of visible tabs: bit 1 is tab 0, bit 2 is tab 1, bit 4 is tab 2.
		/// </summary>
		private int m_tabVisibility;

		private bool m_allowAddNewRow;
		private bool m_restoreRelationHandlersOnClose;

		/// <summary>
		/// Stays null until the schema callback builds it, so the closing handler checks for null
		/// before calling Cancel.
		/// </summary>
		private BudgetClassification m_budgetClassification;

		/// <summary>
		/// Выводит информацию в статусбар
		/// </summary>
		private StatusBarManager m_statusmanager;

		#endregion



		#region ----------------Constructors--------------
		
		/// <summary>
		/// Конструктор формы бюджетной классификации
		/// </summary>
		/// <param name="document">Документ</param>
		/// <param name="calledRow">Индекс строки РПКО. если -1 (по умолчанию), то информация выводится по всему документу</param>
		/// <param name="tabVisibility">Какие вкладки отображать байт 0 вкладка 0, 1 вкладка 1, 2 вкладка 2</param>
		/// <param name="allowAddNewRow">Разрешить добавление строк в таблицу БК</param>
		/// <param name="restoreRelationHandlersOnClose">Восстановить обработку событий связи на место при закрытии заполнения БК</param>
		public FormBC(IDocument document,
			int calledRow, int tabVisibility, bool allowAddNewRow,
			bool restoreRelationHandlersOnClose)
		{
			m_document = document as Document;
			m_documentData = document.Data;

			m_calledParentRow = calledRow;
			m_tabVisibility = tabVisibility;
			m_allowAddNewRow = allowAddNewRow;
			m_restoreRelationHandlersOnClose = restoreRelationHandlersOnClose;

			// InitializeComponent must run before the status bar manager is created, because it
			// creates statusBar.
			InitializeComponent();
			m_statusmanager = new StatusBarManager(statusBar, null);

			this.LoadBounds();
			
		}

		#endregion

		#region ---------------Methods----------------
		/// <summary>
		/// При загрузке формы. Проверяем на чистоту схему 
		/// </summary>
		private void FormBC_Load(object sender, EventArgs e)
		{
			// Relation handlers stay off while the form is open; FormBC_FormClosing turns them
			// back on only when m_restoreRelationHandlersOnClose is set.
			m_documentData.UnSetRelationHandlers();

			//First step
			ObjectManager managerBC = ObjectManager.PrepareManager(new BudgetClassificationSchema()); 
			// A null manager is passed through the completion handler with a null result, so that
			// path shows the same error and closes the form.
			if (managerBC == null)
			{
				getBCSchema_Completed(null, null);
				
				return;
			}

			// The handler is subscribed before GetManagedAsync is called, so a fast completion
			// cannot be missed.
			managerBC.ObjectRecieved+=new ObjectLoadedHandler(getBCSchema_Completed);
			m_statusmanager.ShowProgress = true;
		

			managerBC.GetManagedAsync();
			m_statusmanager.StartProgress(Resources.ProgressBC, false);
		}


		/// <summary>
		/// Обработчик результата загрузки схемы
		/// </summary>
		private void getBCSchema_Completed(IManagableObject managable, object result)
		{
			m_statusmanager.ShowProgress = false;
			BudgetClassificationSchema CPschema = managable as BudgetClassificationSchema;
			// The check is on the result argument, not on the schema cast; a non-null result with
			// a non-BudgetClassificationSchema object passes null into the BudgetClassification
			// constructor.
			if (result == null)
			{
				MessageBox.Show("Не удалось получить схему БК.",
												"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);

				ClientLogger.Error("Не инициализирована схема БК.");
				this.Close();
				return;
			}


			try
			{
				m_budgetClassification = new BudgetClassification(CPschema, m_document, m_calledParentRow);

			}
			catch (Exception ex)
			{
				MessageBox.Show("Редактирование БК невозможно. Обратитесь к разработчикам",
				                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);

				ClientLogger.Error("Не удалось создать BudgetClassification.", ex);
				this.Close();
				return;
			}

			// Each WGridColumn binds itself to the grid after the data source is set, so the
			// grid's columns already exist when it does.
			ultraGrid.DataSource = m_budgetClassification.FilteredBindableView;
			foreach (List<IControl> list in m_budgetClassification.Columns)
			{
				foreach (IControl control in list)
				{
					(control as WGridColumn).BindGrid(ultraGrid);					
				}
			}
			
			// Example: m_tabVisibility = 5 (binary 101) shows tabs 0 and 2 and hides tab 1.
			this.ultraTabStripControl.Tabs[0].Visible = ((m_tabVisibility & 1) == 1);
			this.ultraTabStripControl.Tabs[1].Visible = ((m_tabVisibility & 2) == 2);
			this.ultraTabStripControl.Tabs[2].Visible = ((m_tabVisibility & 4) == 4);

			// One flag controls both the grid's add-row template and the add and remove toolbar
			// buttons.
			this.ultraGrid.DisplayLayout.Override.AllowAddNew =
				m_allowAddNewRow ? Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom : Infragistics.Win.UltraWinGrid.AllowAddNew.No;
			utmBC.Tools["AddRowButtonTool"].SharedProps.Enabled = m_allowAddNewRow;
			utmBC.Tools["RemoveRowButtonTool"].SharedProps.Enabled = m_allowAddNewRow;


			// Columns are first laid out for the first visible tab, so a mask that hides tab 0
			// still starts on a shown tab.
			AdjustGridColumns(this.ultraTabStripControl.VisibleTabs.FirstSelectableTab.Index);

			SetGridHandlers();

			// Subscribed only here, after m_budgetClassification exists, because AdjustGridColumns
			// dereferences it.
			this.ultraTabStripControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(ultraTabStripControl_ActiveTabChanged);

		}



		/// <summary>
		/// Cancel and restoring the handlers sit in one try block, so a failure is logged and the
		/// form still closes and saves its bounds.
		/// </summary>
		private void FormBC_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if (m_budgetClassification != null)
				{
					m_budgetClassification.Cancel();
				}
				if (m_restoreRelationHandlersOnClose)
				{
					m_documentData.SetRelationHandlers();
				}
			}
			catch (Exception exc)
			{
				ClientLogger.Error("Ошибка закрытия формы БК", exc);
			}

		

			this.SaveBounds(); 
		}



		private void ultraTabStripControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
		{
			AdjustGridColumns(e.Tab.Index);
		}

		
		/// <summary>
		/// Приводит грил в вид соответствующий вкладке.
		/// </summary>
		private void AdjustGridColumns(int tabNumber)
		{
			
			// Every band-0 column is hidden first; only the columns listed for the tab are then
			// shown again.
			foreach (UltraGridColumn ultraColumn in ultraGrid.DisplayLayout.Bands[0].Columns)
			{
				ultraColumn.Hidden = true;
			}

			foreach (ControlTemplate wColumn in m_budgetClassification.Columns[tabNumber])
			{
				if (wColumn == null)
				{
					ClientLogger.Debug(
						string.Format("Одна из колонок на форме БК null [tabNumber: {0}]", tabNumber));
					continue;
				}

				// A template column is shown only if the grid has a column whose key equals its
				// FieldData; other template columns are skipped silently.
				if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(wColumn.FieldData) != -1)
				{
					UltraGridColumn ultraGridColumn;
					
					ultraGridColumn = ultraGrid.DisplayLayout.Bands[0].Columns[wColumn.FieldData];
					ultraGridColumn.Hidden = false;
					ultraGridColumn.Header.Caption = wColumn.Title;

					// An unknown AspType leaves the column's current style unchanged.
					switch (wColumn.AspType)
					{
						case "gc_textbox":
							ultraGridColumn.Style = ColumnStyle.Edit;
							break;
						case "gc_combobox":
							ultraGridColumn.Style = ColumnStyle.DropDownList;

							// The combobox value list is rebuilt each time the tab is adjusted.
							FillComboValues(wColumn, ultraGridColumn);
							break;
						case "gc_datetime":
							ultraGridColumn.Style = ColumnStyle.DateTime;
							break;
						case "gc_checkbox":
							ultraGridColumn.Style = ColumnStyle.CheckBox;
							break;

						case "gc_moneybox":
							ultraGridColumn.Style = ColumnStyle.Double;
							break;
						default:
							break;
					}
				}
			}

		}

		private void SetGridHandlers()
		{
			ultraGrid.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(ultraGrid_DoubleClickCell);
			ultraGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ultraGrid_KeyPress);
			ultraGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(ultraGrid_AfterCellUpdate);
		}

		/// <summary>
		/// filter is true when the dictionary is opened with Enter and false when it is opened by a
		/// double-click.
		/// </summary>
		private void CallDictionary(bool filter)
		{
			
			if (ultraGrid.ActiveCell == null)
				return;

			UltraGridColumn ultraColumn = ultraGrid.ActiveCell.Column;
			UltraGridRow gridRow = ultraGrid.ActiveCell.Row;
			int i = this.ultraTabStripControl.ActiveTab.Index;

			WGridColumn gridColumn = null;
			// There is no break, so if several columns match case-insensitively, the last one
			// wins.
			foreach (WGridColumn c in m_budgetClassification.Columns[i])
			{
				if (c.FieldData.Equals(ultraColumn.Key, StringComparison.InvariantCultureIgnoreCase))
					gridColumn = c;
			}

			if (gridColumn == null)
			{
				MessageBox.Show("Не найден код колонки таблицы.",
						"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);

					ClientLogger.Debug("Не удалось найти WGridColumn соответсвующий UltraGridColumn по FieldData при вызоове спроавочника");
					return;
			}
			
			if (Misc.IsStringEmpty(gridColumn.DictionaryCode)) 
				return;
	
			
			// The active cell's text seeds the dictionary lookup.
			Dictionary dictionary = new Dictionary(gridColumn, ultraGrid.ActiveCell.Text);
			
			if (!dictionary.GetDictionaryWithProgress())
			{
				ClientLogger.Error(string.Format("Не инициализированный справочник контрола {0}",
					gridColumn.ObjCode));
				return;	
			}

			dictionary.Filtered = filter;
			dictionary.MarkerEnabled = false;
			dictionary.Show();
			
			// The dictionary is shown before this call; the row captured above gets the values the
			// dictionary then holds.
			SetDictionaryValue(dictionary, gridRow);
		}

		
		/// <summary>
		/// принимает активную ячейку и возвращает к ней параметры из m_budgetClassification.Columns
		/// </summary>
		private ControlTemplate GetColumnControl(UltraGridColumn gridColumn)
		{
			ControlTemplate control = null;
			// Looks only in the active tab's column list and returns the first match, or null when
			// none matches.
			foreach (IControl wcolumn in m_budgetClassification.Columns[ultraTabStripControl.ActiveTab.Index])
			{
				WGridColumn wGridColumn = wcolumn as WGridColumn;
				if (Misc.IsStringsEqual(gridColumn.Key, wGridColumn.FieldData))
				{
					control = wGridColumn;
					break;
				}
			}
			return control;
		}

		/// <summary>
		/// Заполняет соотвествующие ячейки пустыми(если такие поля библиотеки есть в гриде)
		/// </summary>
		private void ResetCells(IControl calledColumn, UltraGridRow calledRow)
		{
			// Clears every grid column that WGrid links to the given control.
			List<UltraGridColumn> ultraColumnList = WGrid.GetColumnsList(calledColumn);

			//Косяк secondLevel
			ultraGrid.AfterCellUpdate -= new Infragistics.Win.UltraWinGrid.CellEventHandler(ultraGrid_AfterCellUpdate);
			foreach (UltraGridColumn c in ultraColumnList) 
			{
				// The AfterCellUpdate handler is detached while cells are cleared, so these writes
				// do not start another dictionary lookup.
				calledRow.Cells[c].Value = DBNull.Value;
			}
			ultraGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(ultraGrid_AfterCellUpdate);
		
		}

		private void SetDictionaryValue(Dictionary dictionary, UltraGridRow calledRow)
		{
			// An empty or missing result means nothing was chosen, and the row is left as it is.
			if(dictionary.Values==null || dictionary.Values.Length == 0) return;

			string[] sectionList;
			string strFieldList;

			strFieldList = dictionary.Control.DictionaryColumnList;
			// DictionaryColumnList holds comma-separated grid column keys; Values[i] goes to the
			// column named by the i-th key.
			sectionList = strFieldList.Split(',');

			// Counts must match before anything is written; on a mismatch no cell is changed.
			if (dictionary.Values.Length != sectionList.Length)
			{
				ClientLogger.Error(string.Format("Не совпадает количество справочных значение DictionaryFieldList и DictionaryColumnList в {0}"
								, dictionary.Control.ObjCode));

				MessageBox.Show(string.Format("Не совпадает длина DictionaryFieldsList и DictionaryColumnList в {0}.", dictionary.Control.ObjCode)
					,"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			//Здесь начинается полная жопа которую все равно пока нихрена нельзя исправить)))
			//Необходим гридколумн ПОЭТОМУ
			//Мы обходим список колонок ГРИДА(не библиотеки) 
			//и находим нужные поля для заполнения

			ultraGrid.AfterCellUpdate -= new Infragistics.Win.UltraWinGrid.CellEventHandler(ultraGrid_AfterCellUpdate);
			
			int i = 0;
			int noIndexCount = 0;
			UltraGridColumn ultraColumn;
			
			
			// Example: keys "A,B" with values ["10", ""] set A to "10" and B to DBNull; a key with
			// no grid column is only counted.
			foreach (string s in sectionList)
			{
				ultraColumn = WGrid.GetColumnByKey(ultraGrid, s);
				if (ultraColumn != null)
				{
					if (!Misc.IsStringEmpty(dictionary.Values[i]))//Косяк secondLevel
					{
						calledRow.Cells[ultraColumn].Value = dictionary.Values[i];
					}
					else
					{
						calledRow.Cells[ultraColumn].Value = DBNull.Value;
					}
				}
				else
				{
					noIndexCount++;
				}
				i++;
			}


			if (noIndexCount > 0)
			{
				ClientLogger.Debug(string.Format("При простановке справочных значений {0}, не найдено {1} колонок",
					dictionary.Control.ObjCode, noIndexCount));
			}
			// The handler is attached again only on the path that detached it.
			ultraGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(ultraGrid_AfterCellUpdate);
		}

		
		private void SaveBC()
		{
			// UpdateMode is OnUpdate, so pending cell edits reach the data source only through
			// UpdateData, which must come before Save.
			ultraGrid.UpdateData();

			m_budgetClassification.Save();

			// Close raises FormBC_FormClosing, which calls Cancel and may restore the relation
			// handlers.
			this.Close();

		}


	
		#endregion

		#region ---------------Ultra-Handlers-------------------

		private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// The keys match the tool keys created in the designer.
			switch (e.Tool.Key)
			{
				case "SaveButtonTool":
					SaveBC();
					break;

				case "AddRowButtonTool":
					ultraGrid.DisplayLayout.Bands[0].AddNew();
					break;

				case "RemoveRowButtonTool":
					if (ultraGrid.ActiveRow!=null)
					{
						// No confirmation appears because ultraGrid_BeforeRowsDeleted turns off
						// the delete prompt.
						ultraGrid.ActiveRow.Delete();
					}
					else
					{
						MessageBox.Show("Необходимо выделить строку для удаления.", 
							"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					break;

				case "ExitButtonTool":
					this.Close();
					break;

				default:
					break;
			}
		}


		private void ultraGrid_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
		{
			CallDictionary(false);
		}

		private void ultraGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter (character 13) opens the dictionary filtered by the cell text.
			if (e.KeyChar == (char)13)
			{
				CallDictionary(true);
			}
		}

		private void ultraGrid_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			UltraGridColumn ultraColumn = e.Cell.Column;
			UltraGridRow ultraRow = e.Cell.Row;

			// Hidden, checkbox and dropdown columns take no dictionary lookup; dropdowns already
			// limit the choice through their value list.
			if (ultraColumn.Hidden)
				return;

			if (ultraColumn.Style == ColumnStyle.CheckBox|| ultraColumn.Style==ColumnStyle.DropDownList)
				return;

			ControlTemplate gridColumn = GetColumnControl(ultraColumn);

			if (gridColumn == null)
			{
				MessageBox.Show("Не найден код колонки таблицы.",
						"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				
				return;
			}

			if (Misc.IsStringEmpty(gridColumn.DictionaryCode))
				return;

			// Erasing a dictionary cell clears the cells linked to it rather than running a
			// lookup.
			if (Misc.IsStringEmpty(e.Cell.Text)) 
			{
				ResetCells(gridColumn, ultraRow);
				return;
			}
			

			Dictionary dictionary = new Dictionary(gridColumn, e.Cell.Text);

			if (!dictionary.GetDictionaryWithProgress())
			{
				ClientLogger.Error(string.Format("Не инициализированный справочник при валидации контрола {0}",
					gridColumn.ObjCode));
				return;	
			}
			
			dictionary.Filtered = true;
			dictionary.MarkerEnabled = false;


			// NotCorrect shows the dictionary, puts focus back on the cell and reverts the edit;
			// Found fills the row directly; Ambigous lets the user pick first.
			switch(dictionary.State)
			{
				case DictionaryState.NotCorrect:
					dictionary.Show();
					ultraGrid.ActiveCell = e.Cell;
					e.Cell.CancelUpdate();
					break;

				case DictionaryState.Found:
					dictionary.Prepare();
					SetDictionaryValue(dictionary, ultraRow);
					break;

				case DictionaryState.Ambigous:
					dictionary.Show();
					SetDictionaryValue(dictionary, ultraRow);
					break;
				
				default:return;
			}

		}

		#endregion

		private void FormBC_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 4 is Ctrl+D; KeyPreview is set in the designer, so the form sees the key
			// before the grid does.
			if (e.KeyChar == (char)4)
			{
				FormDebug form = new FormDebug(m_budgetClassification.BcTable.DataSet);
				form.Show();
			}
		}

		private void ultraGrid_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
		{
			e.DisplayPromptMsg = false;
		}

		private void FillComboValues(IControl control, UltraGridColumn ultraGridColumn)
		{
			// For combobox columns, DictionaryCode holds pairs separated by '@', each written as
			// "text#value".
			ControlTemplate c = control as ControlTemplate;
			if (!Misc.IsStringEmpty(c.DictionaryCode))
			{
				string[] sections = c.DictionaryCode.Split('@');
				Infragistics.Win.ValueList valueList = new Infragistics.Win.ValueList();			
				foreach (string s in sections)
				{
					string[] values = s.Split('#');
					// The part after '#' is the stored value and the part before is the displayed
					// text: "Yes#1@No#0" stores 1 and displays Yes.
					valueList.ValueListItems.Add(values[1], values[0]);
				}
				ultraGridColumn.ValueList = valueList;

				// New rows default to the value of the first list item.
				ultraGridColumn.DefaultCellValue = ultraGridColumn.ValueList.GetValue(0);

			}
		}
	}
}
