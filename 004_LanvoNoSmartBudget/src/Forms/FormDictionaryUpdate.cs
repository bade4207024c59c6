/*
 * Lets the user choose dictionaries and refresh them from a service. On load, a background worker
 * fetches the dictionary list while a message window is shown. When it finishes, each row with a
 * non-empty CRC becomes a tree node, pre-checked and marked with image 1 when
 * Dictionary.IsModified reports a change. The Update button collects the codes of checked nodes
 * into m_downloadList, and a second worker calls Dictionary.Cache for each one, reporting every
 * step to a progress window. Buttons start disabled and are switched on or off by SetUIState
 * around each worker run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using KSCommon.Services;
using LanvoNo.SmartBudget.WelraLor;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget;
using LanvoNo.SmartBudget.KSCommon;


namespace LanvoNo.SmartBudget.Forms
{
    /*
     * Класс формы для обновления словарей
     */
    public partial class FormDictionaryUpdate : BoundsStorableForm
    {
        /*
         * переменные
         */
        FormMessage m_formMessage;
        /// <summary>
        /// Created anew for each update run in ubUpdate_Click and used by the progress and
        /// completion handlers of the update worker.
        /// </summary>
        FormDictionaryUpdateProgress m_formDictionaryUpdateProgress;
        /// <summary>
        /// Null until the list worker completes; its CODE, NAME and CRC columns are read when
        /// filling the tree.
        /// </summary>
        DataTable m_dictionaryList;
        /// <summary>
        /// Filled on the UI thread before RunWorkerAsync and then read by the update worker on its
        /// own thread.
        /// </summary>
        List<string> m_downloadList;

        /*
         * Конструктор
         */
        public FormDictionaryUpdate()
        {
            InitializeComponent();
            // Pairs with SaveBounds in the FormClosing handler.
            LoadBounds();
        }

        /*
         * обработчик события загрузки формы
         */
        private void FormDictionaryUpdate_Load(object sender, EventArgs e)
        {
            m_dictionaryList = null;

            m_formMessage = new FormMessage("Сообщение.",
                "Идет загрузка справочников, пожалуйста подождите, это может занять несколько минут...");
            m_formMessage.Show();

            // The list request runs off the UI thread; m_formMessage is closed in the completed
            // handler.
            bwGetDictionaryList.RunWorkerAsync();
        }

        /*
         * фоновый поток загрузки списка словарей с сервера
         */
        private void bwGetDictionaryList_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // If the call throws, the error is only logged and e.Result stays null, so the
                // completed handler receives no result.
                e.Result = Dictionary.GetDictionaryListFromService();
            }
            catch (Exception err)
            {
                ClientLogger.Error("Ошибка получения списка словарей", err);
            }
        }

        /*
         * обработчик события завершения фонового потока загрузки списка словарей
         */
        private void bwGetDictionaryList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The as cast yields null when the worker failed, and ShowErrMsg decides on that
            // value.
            ServerResult result = e.Result as ServerResult;
            m_formMessage.Close();
            
            // если есть ошибка
            if (Utils.ShowErrMsg(result, "Ошибка получения списка справочников для обновления. "))
            {
                // After a failure only Close is enabled; the tree stays empty and the other
                // buttons keep their disabled state from the designer.
                ubCancel.Enabled = true;
                return;
            }

            // заполняем список словарей
            m_dictionaryList = (result as ServerQueryResult).Data as DataTable;

            try
            {
                TreeNode node;


                string dict_code;
                string dict_name;
                string dict_crc;

                // Rows whose CRC is empty by Misc.IsStringEmpty get no node at all.
                foreach (DataRow row in m_dictionaryList.Rows)
                {
                    dict_code = row["CODE"].ToString();
                    dict_name = row["NAME"].ToString();
                    dict_crc  = row["CRC"].ToString();

                    // только если задано CRC - значит есть справочние
                    if (!Misc.IsStringEmpty(dict_crc))
                    {
                        // если словать модифицирован
                        if (Dictionary.IsModified(dict_code, dict_crc))
                        {
                            // Image index 1 is dictionarymodified.gif in ilNodes; the node starts
                            // checked, so changed dictionaries are selected for update by default.
                            node = new TreeNode(dict_name, 1, 1);
                            node.Tag = dict_code;
                            node.Checked = true;
                            tvDictionaryList.Nodes.Add(node);
                        }
                        // если словарь не модифицирован
                        else
                        {
                            // Unchanged dictionaries use image 0 and start unchecked; the Tag
                            // still carries the code that ubUpdate_Click reads.
                            TreeNode tn = new TreeNode(dict_name, 0, 0);
                            tn.Tag = dict_code;

                            tvDictionaryList.Nodes.Add(tn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при обработке списка справочников для обновления.", ex);
                MessageBox.Show("Ошибка при обработке списка справочников для обновления.", "Ошибка", 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Also reached after a processing error, so the user can act on whatever nodes were
            // added before it.
            SetUIState(true);
        }

        /*
         * обработчик нажатия кнопки "Обновить"
         */
        private void ubUpdate_Click(object sender, EventArgs e)
        {
            // Buttons are disabled first so another click cannot call RunWorkerAsync while
            // bwUpdateDicts is busy.
            SetUIState(false);

            // выбираем все выделенные словари
            m_downloadList = new List<string>();
            foreach (TreeNode tn in tvDictionaryList.Nodes)
            {
                if (tn.Checked)
                {
                    m_downloadList.Add(tn.Tag.ToString());
                }
            }

            // если нечего обновлять
            if (m_downloadList.Count == 0)
            {
                MessageBox.Show("Не выбраны справочники для обновления.", "Сообщение", 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Nothing was checked, so the buttons come back and no worker is started.
                SetUIState(true);
                return;
            }

            // создаем форму с ходом обновления
            m_formDictionaryUpdateProgress = new FormDictionaryUpdateProgress(m_downloadList.Count);
            // The window is sized to the number of selected dictionaries; each ReportProgress call
            // advances it by one step.
            m_formDictionaryUpdateProgress.Show();

            // обновление
            bwUpdateDicts.RunWorkerAsync();
        }

        /*
         * Фоновый процесс - обновление выбранных словарей
         */
        private void bwUpdateDicts_DoWork(object sender, DoWorkEventArgs e)
        {
            int steps_count = 0;
            foreach (string dict_code in m_downloadList)
            {
                try
                {
                    // The step is the 1-based position, reported before Cache runs: for three
                    // codes, 1, 2 and 3 are reported as each dictionary starts.
                    steps_count++;
                    bwUpdateDicts.ReportProgress(steps_count, dict_code);
                    Dictionary.Cache(dict_code);
                }
                catch (Exception ex)
                {
                    // A failure on one dictionary is shown and the loop goes on with the next
                    // code.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /*
         * Обновление статуса
         */
        private void bwUpdateDicts_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // UserState carries the dictionary code passed to ReportProgress.
            m_formDictionaryUpdateProgress.PerfomStep(e.UserState.ToString());
        }

        /*
         * Завершерние процесса обновления словарей
         */
        private void bwUpdateDicts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after every code has been tried, including those that failed.
            m_formDictionaryUpdateProgress.Close();

            MessageBox.Show("Обновление справочников завершено.", "Сообщение", 
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            SetUIState(true);
        }

        /*
         * ввод формы в текущее состояние
         */
        private void SetUIState(bool enabled)
        {
            ubUpdate.Enabled = enabled;
            ubCancel.Enabled = enabled;

            ubCheckAll.Enabled = enabled;
            ubUncheckAll.Enabled = enabled;
        }

        /*
         * Метод выделения/снятия выделения с узлов списка справочников
         */
        private void CheckUncheck(bool checkState)
        {
            // Only top-level nodes are visited; the tree is filled flat, so this reaches every
            // dictionary node.
            foreach (TreeNode tn in tvDictionaryList.Nodes)
                tn.Checked = checkState;
        }
        
        /*
         * Выделить все
         */
        private void ubCheckAll_Click(object sender, EventArgs e)
        {
            CheckUncheck(true);
        }

        /*
         * Снять выделения
         */
        private void ubUncheckAll_Click(object sender, EventArgs e)
        {
            CheckUncheck(false);
        }

        /*
         * сохраняем положение формы при закрытии
         */
        private void FormDictionaryUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with LoadBounds in the constructor.
            SaveBounds();
        } 
    }
}
