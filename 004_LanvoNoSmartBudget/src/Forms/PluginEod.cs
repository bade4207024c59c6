/*
 * Fetches a generated file for a document from the remote service and saves it where the user
 * chooses. SaveFile checks its inputs, calls the service with the document code and link codes,
 * and unpacks the reply into a DataTable. GetValueFromTable then picks the FILENAME and BYTES rows
 * out of that table by name. A save dialog opens only when bytes came back; otherwise the text
 * stored under FILENAME is shown as a message. The FileName and Links properties keep the values
 * from the last call.
 */
using System;
using System.Data;
using System.IO;

using LanvoNo.SmartBudget.KSCommon;
using KSCommon.Services;
using LanvoNo.SmartBudget.WelraLor;

using System.Windows.Forms;


namespace LanvoNo.SmartBudget.Forms
{
    /// <summary>
    /// Отдельный файл плагина выгрузки файла
    /// </summary>
    class PluginEod
    {
        /// <summary>
        /// Each row of the unpacked table is a name/value pair: NAME holds the key and DATA holds
        /// the value.
        /// </summary>
        const string COLUMN_NAME = "NAME";
        const string COLUMN_DATA = "DATA";

        /// <summary>
        /// Имя файла 
        /// </summary>
        string m_fileName = null;

        /// <summary>
        /// Имя файла 
        /// </summary>
        public string FileName 
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// Список строк уникальных кодов линков
        /// </summary>
        string m_links = null;

        /// <summary>
        /// Список строк уникальных кодов линков
        /// </summary>
        public string Links 
        {
            get { return m_links; }
            set { m_links = value; }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public PluginEod()
        { }

        /// <summary>
        /// Сохранить файл 
        /// </summary>
        /// <param name="docCode">Код документа</param>
        /// <param name="stringLinks">Строка симв.кодов линков</param>
        /// <param name="typeFile">Тип файла</param>   
        public void SaveFile(string docCode, string stringLinks, int typeFile)
        {
            // An empty link list ends the call, with only a debug log entry.
            if (Misc.IsStringEmpty(stringLinks))
            {
                ClientLogger.Debug("Отсутствуют линки документов");
                return;
            }


            // Only types 1 and 2 pass this check.
            if (typeFile != 1 &&
                typeFile != 2
                )
            {
                ClientLogger.Debug("Не указан тип файла");
                return;
            }

            // Stored so the service call below and later readers use the same link string.
            Links = stringLinks;

            //Вызов сервиса
            ServerGetResult sgResult = ServiceWrapper.GetService(LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString);

            // A true return is treated as a failure, and the method exits.
            if (Utils.ShowErrMsg(sgResult, @"Ошибка получения посылки"))
            {
                return;
            }

            DataTable table = null;
            byte[] bytes = null;
            byte[] data = null;


            // Type 1 asks the service for the file and unpacks the reply.
            if (typeFile == 1)
            {

                try
                {
                    ServerResult res = sgResult.Service.GetEodFileTxt(
                        LanvoNo.SmartBudget.KSCommon.SmartClientSettings.ConnectionString, docCode, Links);

                    if (Utils.ShowErrMsg(res, @"Ошибка получения посылки"))
                    {
                        ClientLogger.Error(String.Format("Ошибка на сервисе при получении данных. {0}", res.LogMessage));
                        return;
                    }
                    // The packed payload comes back as a byte array inside the query result.
                    data = (res as ServerQueryResult).Data as byte[];

                }
                catch (Exception ex)
                {
                    // A failed service call is logged and reported here, but the method does not
                    // return and goes on to the unpack step.
                    ClientLogger.Error("Ошибка работы сервиса", ex);
                    Utils.ShowErrMsg(ServiceWrapper.GetResultObject(null, ex), "Ошибка получения посылки");
                }

                //Разгруппировываем данные
                try
                {
                    // Unpacks the payload into a DataTable of NAME/DATA rows.
                    table = Utils.UnPackData<DataTable>(data);

                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка получения посылки", ex);
                    MessageBox.Show("Ошибка получения посылки" + " [" + ex.Message + "]");
                    return;
                }

                //Имя файла
                FileName = GetValueFromTable(table, "FILENAME") as string;
                bytes = GetValueFromTable(table, "BYTES") as byte[];



                // A missing BYTES row means no file; in that case the FILENAME value carries a
                // message, and its "<br>" markers are turned into line breaks before it is shown.
                if (bytes == null)
                {
                    string msg = FileName.Replace("<br>", "\n");
                    MessageBox.Show(msg, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            else
            {
                // Type 2 passes validation but returns here, so only type 1 reaches the save
                // dialog.
                if (typeFile == 2) return;
            }



            //Окно диалога
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // Asks before replacing an existing file, and offers the server-supplied name as the
            // default.
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.Filter = "Все файлы (*.*)|*.*";
            saveFileDialog.FileName = FileName;
            DialogResult result = saveFileDialog.ShowDialog();

            //Если не нажата ОК => выход
            if (result != DialogResult.OK) return;

            try
            {
                // OpenFile opens the path the user chose; the whole byte array is written in one
                // call.
                Stream file = saveFileDialog.OpenFile();
                file.Write(bytes, 0, bytes.Length);
                file.Close();
            }
            catch (Exception e)
            {
                // Write failures are logged and shown, and nothing else is reported.
                string msg = "Ошибка сохранения посылки";
                ClientLogger.Error(msg, e);
                MessageBox.Show(msg);
                return;
            }
        }



        /// <summary>
        /// Выдернуть элемент таблицы
        /// </summary>
        /// <param name="table">Таблица</param>
        /// <param name="name">Наименование элемента</param>
        /// <returns>Объект или null</returns>
        object GetValueFromTable(DataTable table, string name)
        {
            // Returns null when no row matches.
            object val = null;
            foreach (DataRow row in table.Rows)
            {
                // Rows with a null or empty name are skipped, so they cannot match.
                if (row[COLUMN_NAME] == DBNull.Value || Misc.IsStringEmpty(row[COLUMN_NAME]))
                    continue;

                // The row name is trimmed and uppercased, but the argument is not, so callers pass
                // uppercase names; " filename " matches "FILENAME".
                string rowName = row[COLUMN_NAME].ToString().Trim().ToUpper();
                //Если имя совпало - получить значение
                if(rowName == name) 
                { 
                    val = row[COLUMN_DATA];
                    // The first matching row wins; later rows with the same name are ignored.
                    break;
                }
            }
            //Не найдено
            return val;
        }

    } //Конец класса PluginEod


}
