using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using Infragistics.Win.UltraWinGrid;

using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.Forms.Properties;
using LanvoNo.SmartBudget.Classes;
using KSCommon.Services;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Resources = LanvoNo.SmartBudget.Forms.Properties.Resources;


namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Класс описывающие работу формы аналитических признаков документа
	/// </summary>
	public partial class FormAnalitics : BoundsStorableForm
	{
		#region Содержимое формы
		private const int CheckColumnWidth = 35;
		private string m_docCode = null;

		private string[] m_docLinks = null;

		private StatusBarManager m_statusmanager = null;
		#endregion Содержимое формы

		#region Конструктор
		/// <summary>
		/// Конструктор
		/// </summary>
		public FormAnalitics(string code, string[] links)
		{
			ClientLogger.Debug("Создание экземпляра формы аналитических признаков");
			InitializeComponent();
			// Применить ранее сохраненные размеры формы (высота, ширина и т.д.)
			LoadBounds();

			m_docCode = code;
			m_docLinks = links;

			// The status manager polls IsBusy to decide whether the progress indicator should keep
			// running.
			m_statusmanager = new StatusBarManager(statusBar, this.IsBusy);
		}
		#endregion Конструктор

		#region Обработчики событий
		/// <summary>
		/// Загрузка формы
		/// </summary>
		private void FormAnalitics_Load(object sender, EventArgs e)
		{
			ClientLogger.Debug("Открытие формы аналитических признаков");

			// With no selected documents the load is never started, so the grid stays empty and
			// the buttons keep their designer state.
			if (m_docLinks == null || m_docLinks.Length == 0)
			{
				MessageBox.Show("Выберите документ", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Handlers are attached here rather than in the designer, and Load runs once per form,
			// so they are attached only once.
			bwGetSigns.DoWork += new DoWorkEventHandler(bwGetSignsDoWork);
			bwGetSigns.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwGetSignsRunWorkerCompleted);

			bwGetSigns.RunWorkerAsync();
			// Progress starts after RunWorkerAsync, so IsBusy already reports true by the time the
			// manager first checks it.
			m_statusmanager.StartProgress(Resources.ProgressAnalitics, false);
		}

		/// <summary>
		/// Проверка статуса форму для менеджера прогресса выполнения
		/// </summary>
		private bool IsBusy()
		{
			// After the form closes, the status bar is disposed. Reporting "not busy" then lets
			// the progress manager stop.
			if (statusBar == null || statusBar.IsDisposed)
			{
				return false;
			}
			return bwGetSigns.IsBusy;
		}

		/// <summary>
		/// Функция которая работает в BackGroundWorker и возвращает список аналитических признаков для выбранных документов
		/// </summary>
		private void bwGetSignsDoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = Classes.AnaliticSigns.LoadSigns(m_docCode, m_docLinks);
		}

		/// <summary>
		/// Обработка результатов выполнения функции BackgroundWorker'а
		/// </summary>
		private void bwGetSignsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ServerResult result = e.Result as ServerResult;

			// ShowErrMsg returns true when it has shown an error. The dialog then closes, because
			// there is nothing to edit.
			if (Utils.ShowErrMsg(result, "Ошибка получения аналитических признаков. "))
			{
				Close();
				return;
			}

			DataSet ds = (result as ServerQueryResult).Data as DataSet;

			// Setting and the set-all and clear-all actions make sense only when at least one
			// attribute came back.
			setButton.Enabled = ds.Tables[0].Rows.Count > 0;

			setAllButton.Enabled = setButton.Enabled;
			unsetAllButton.Enabled = setButton.Enabled;

			if (!ShowAnaliticSigns(ds))
			{
				MessageBox.Show("Ошибка вывода списка аналитических признаков", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
			}
		}

		/// <summary>
		/// Вывод на экран списка аналитических признаков.
		/// </summary>
		private bool ShowAnaliticSigns(DataSet signsDS)
		{
			try
			{
				signsGrid.DataSource = signsDS.Tables[0];

				foreach (UltraGridColumn column in signsGrid.DisplayLayout.Bands[0].Columns)
				{
					// Keys are compared in lower case, so column-name casing from the server does
					// not matter.
					string columnKey = column.Key.ToLower();
					// скрываем все колонки кроме Checked и Cnote
					column.Hidden = (columnKey != "checked") && (columnKey != "cnote");
					// Clicking other columns only selects the row. Only the checked column is
					// switched into edit mode below.
					column.CellClickAction = CellClickAction.RowSelect;

					// настройки колонки Checked
					if (columnKey == "checked")
					{
						column.AutoEdit = true;
						column.CellClickAction = CellClickAction.Edit;

						column.MinWidth = CheckColumnWidth;
						column.Width = CheckColumnWidth;
						column.MaxWidth = CheckColumnWidth;
					}
				}
				// Tri-state lets a DBNull value show as an undefined mark alongside checked and
				// unchecked.
				signsGrid.DisplayLayout.Bands[0].Columns["checked"].Style = ColumnStyle.TriStateCheckBox;

				signsGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

				signsGrid.DisplayLayout.Bands[0].Columns["checked"].Header.Caption = "";
				signsGrid.DisplayLayout.Bands[0].Columns["cnote"].Header.Caption = "Наименование аналитического признака";

                // Значение 2 считается как не заданное, ставим вместо 2 DBNull
                foreach (DataRow row in signsDS.Tables[0].Rows)
                    if ((int)row["checked"] == 2)
                        row["checked"] = DBNull.Value;

                // Pushes the DBNull replacements and any pending cell edits into the bound
                // DataTable.
                signsGrid.UpdateData();
			}
			catch (Exception loadEx)
			{
				ClientLogger.Error("Ошибка вывода аналитических признаков", loadEx);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Обработка сообщня о закрытии формы
		/// </summary>
		private void FormAnalitics_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds();
			ClientLogger.Debug("Закрытие формы аналитических признаков");
		}

		/// <summary>
		/// Обработка нажатия по кнопке установки аналитических проставленных признаков для выбранных операций
		/// </summary>
		private void setButton_Click(object sender, EventArgs e)
		{
			string[][] checks = GetChecks();

			ServerResult result = Classes.AnaliticSigns.SaveSigns(m_docCode, m_docLinks, checks);
			if (Utils.ShowErrMsg(result, "Ошибка сохранения списка аналитических признаков. "))
			{
				return;
			}

			ClientLogger.Debug("Аналитические признаки успешно сохранены");

			// Yes tells the caller that the attributes were saved. The quit button closes with
			// Cancel.
			DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// Обработка нажатия горячих клавиш пользователем
		/// </summary>
		private void FormAnalitics_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				Close();
			}
		}
		#endregion Обработчики событий

		/// <summary>
		/// Проверка правильности вводимых значений в свойства (0 или 1)
		/// </summary>
		private void signsGrid_CellChange(object sender, CellEventArgs e)
		{
			if (e == null || e.Cell.Column.Style != ColumnStyle.TriStateCheckBox)
			{
				return;
			}
			// Clearing a cell to empty text is stored as "0", so the user cannot re-enter the
			// undefined state by hand.
			if (e.Cell.Text == "")
			{
				e.Cell.Value = "0";
			}
        }

        #region Вспомогательные функции
		/// <summary>
		/// Обработка нажатия кнопки закрытия формы
		/// </summary>
		private void quitButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Копирование с отображаемой формы в переменную метки аналитических признаков
		/// </summary>
		/// <returns>Метки аналитических признаков</returns>
		private string[][] GetChecks()
		{
			string[][] checks = new string[signsGrid.Rows.Count][];

			for (int i = 0; i < signsGrid.Rows.Count; i++)
			{
				checks[i] = new string[2] {
					signsGrid.Rows[i].Cells["checked"].Value.ToString(),
					signsGrid.Rows[i].Cells["note"].Value.ToString()
				};
                // An undefined cell (DBNull gives "") is sent back as "2", mirroring the load step
                // that turned 2 into DBNull.
                if (checks[i][0] == "") checks[i][0] = "2";
			}
			return checks;
		}

		/// <summary>
		/// Установить всем галочкам определенное значение
		/// </summary>
		/// <param name="val"></param>
		private void SetAllChecksValue(string val)
		{
			foreach (UltraGridRow row in signsGrid.Rows)
			{
				// Index 0 is taken to be the checked column.
				row.Cells[0].Value = val;
			}
			signsGrid.UpdateData();
		}

		/// <summary>
		/// Обработка нажатия кнопки установки всем маркерам "включено"
		/// </summary>
		private void SetAllButton_Click(object sender, EventArgs e)
		{
			SetAllChecksValue("1");
		}

		/// <summary>
		/// Обработка событии нажатия кнопки установки всем маркерам "выключено"
		/// </summary>
		private void UnsetAllButton_Click(object sender, EventArgs e)
		{
			SetAllChecksValue("0");
		}
		#endregion Вспомогательные функции
	}
}
