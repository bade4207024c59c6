/*
 * Exports report data sets into temporary dBase (.dbf) tables and packs them with an Excel
 * template and helper files for download. The constructor fixes per-session folders and connection
 * strings. createReport then clears the folders, writes each DataTable through exportDataDbf (and
 * through exportAddDbf for the REPMAKER_Q maker), writes a settings .ini and packs everything into
 * zip or arj archives. Each table is first saved through the Visual FoxPro OLE DB provider in
 * SaveDS, which can fall back to row inserts and then to the ODBC dBase driver in SaveDS1; both
 * paths end by rewriting the .dbf header. Tables are renamed in place, so the caller's DataSets
 * are changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Diagnostics;
namespace Allabex.Reports
{   
    /// <summary>
    /// Instance state set by the constructor (session folders, connection strings, the random
    /// settings-file name) is shared by every export and packing step below.
    /// </summary>
    public class ExportDBF
    {
        /// <summary>
        /// Written into the .ini cells by generateIni and prefixed to lcAddModule at the end of
        /// createReport.
        /// </summary>
        public string instPath = @"c:\client";//каталог с репмейкерами
        /// <summary>
        /// Decides whether createReport calls exportAddDbf, which happens only when it equals
        /// REPMAKER_Q ignoring case and surrounding spaces; packFiles also uses it to name the
        /// packed .xls workbook.
        /// </summary>
        public string repmakerName = "repmaker_h";//имя репмейкера

        private string mode = "";
        public string pathTempl;//каталог с шаблонами отчетов
        public string pathOut;//каталог для выходных файлов
        /// <summary>
        /// Built in the constructor with forward slashes from the path prefix, tempFolderWP and the
        /// session id, unlike the backslash file-system paths below.
        /// </summary>
        public string pathOut1 = "";//каталог для ссылки
        public string pathDbf;//каталог для временных дбф
        public string templName1 = "";
        public string templName = "test";//имя шаблона
        /// <summary>
        /// Replaced in the constructor by v_report plus a random nine-digit number; names both the
        /// .ini file and the archive holding the dbf files.
        /// </summary>
        public string v_reportName = "v_report";//имя файла с настройками на выгрузку
        /// <summary>
        /// ODBC connection string used by SaveDS1; its FILEDSN points at the sss.dsn file that
        /// writeDSN creates under dsnPath.
        /// </summary>
        private string str_c;
        SqlConnection sc;
        private string userID = "";
        private string repNum = null;
        private string texts = null;
        private string checks = null;
        private string options = null;
        private string otVals = null;
        private string treeNames = null;
        private string combo = null;
        /// <summary>
        /// createReport appends the first table of ds0 to ds only when group is not empty and ds0
        /// is set.
        /// </summary>
        private string group = null;
        /// <summary>
        /// Main data set exported by createReport; each of its table names gains a c_ prefix during
        /// export.
        /// </summary>
        private DataSet ds;
        private DataSet ds0;
        /// <summary>
        /// Takes the drive root of the system directory, so C:\Windows\system32 gives C:\ followed
        /// by the ODBC data sources folder.
        /// </summary>
        private string dsnPath = Environment.SystemDirectory.Substring(0,Environment.SystemDirectory.IndexOf('\\') + 1) + @"program files\common files\odbc\data sources";
        /// <summary>
        /// Module name set by the caller; after a successful createReport a non-empty value becomes
        /// instPath + modules\ + name, and an empty value stays empty.
        /// </summary>
        public string lcAddModule = "";

        #region Write DSN
        /// <summary>
        /// Writes the file DSN sss.dsn with the same dBase driver settings as str_c, with
        /// DefaultDir and DBQ set to the session's dbf folder. CreateText overwrites an existing
        /// file. Failures are only logged, so a later ODBC open in SaveDS1 may fail instead.
        /// </summary>
        public void writeDSN()
        {
            try
            {
                FileInfo fInfo = new FileInfo(dsnPath + @"\sss.dsn");
                StreamWriter sw = fInfo.CreateText();
                sw.WriteLine(@"[ODBC]");
                sw.WriteLine(@"DRIVER=Driver do Microsoft dBase (*.dbf)");
                sw.WriteLine(@"UID=admin");
                sw.WriteLine(@"UserCommitSync=Yes");
                sw.WriteLine(@"Threads=3");
                sw.WriteLine(@"Statistics=0");
                sw.WriteLine(@"SafeTransactions=0");
                sw.WriteLine(@"PageTimeout=5");
                sw.WriteLine(@"MaxScanRows=8");
                sw.WriteLine(@"MaxBufferSize=2048");
                sw.WriteLine(@"FIL=dBase 5.0");
                sw.WriteLine(@"DriverId=533");
                sw.WriteLine(@"Deleted=0");
                sw.WriteLine(string.Format("DefaultDir={0}", this.pathDbf));
                sw.WriteLine(string.Format("DBQ={0}", this.pathDbf));
                sw.WriteLine("CollatingSequence=ASCII");
                sw.Close();
            }
            catch (Exception exp)
            {
                string msg = string.Format("Ошибка при записи DSN<br>{0}", exp.Message);
                Loggers.Logger.Error(msg, exp);
            }

        }
        #endregion
        #region ConstructorS
        /// <summary>
        /// Stores the report parameters and derives the per-session folders. The SqlConnection is
        /// only constructed here, not opened.
        /// </summary>
        public ExportDBF(string user,
                        string rep,
                        string checks1,
                        string texts1,
                        string options1,
                        DataSet ds_1,
                        string scString,
                        string path,
                        string sessionID,
                        string otVals1,
                        string treeNames1,
                        string combo1,
                        string group1,
                        DataSet ds1_1,
                        string mod,
                        string tempFolder,
                        string reportDir,
                        string tempFolderWP)
        {

            pathTempl = tempFolder + @"\new_rep\";//для шаблонов
            pathOut = tempFolder + @"\out\";//для выходных файлов
            pathDbf = tempFolder + @"\DBF\";//для дбф

            mode = mod;
            userID = user;
            repNum = rep;
            texts = texts1;
            checks = checks1;
            options = options1;
            otVals = otVals1;
            treeNames = treeNames1;
            combo = combo1;
            group = group1;

            pathOut1 = path  + tempFolderWP + "/OUT/" + sessionID + "/"; //ссылка на каталог с выгрузками


            // Both folders get a session subfolder: tempFolder D:\tmp and session abc give
            // D:\tmp\out\abc\ and D:\tmp\DBF\abc\.
            pathOut = pathOut + sessionID + @"\";//для выходных файлов
            pathDbf = pathDbf + sessionID + @"\";//для дбф

            // Replaces the tempFolder-based value set above, so templates are read from reportDir.
            pathTempl = reportDir;//для шаблонов

            Random rndId = new Random();
            // The upper bound of Next is exclusive, so the suffix lies in 100000000..999999998 and
            // always has nine digits, which makes name clashes between exports unlikely.
            int rndVal = rndId.Next(100000000, 999999999);

            v_reportName = "v_report" + rndVal;

            sc = new SqlConnection(scString);

            ds = ds_1;
            ds0 = ds1_1;

            // Same driver settings as the sss.dsn file; DefaultDir and DBQ both point to pathDbf,
            // so ODBC table names resolve to .dbf files in the session folder.
            str_c = string.Format(@"CollatingSequence=ASCII;PageTimeout=5;UserCommitSync=Yes;MaxScanRows=8;DefaultDir={0};FILEDSN={1};DriverId=533;DBQ={0};Deleted=0;Statistics=0;FIL=dBase 5.0;UID=admin;", pathDbf, dsnPath + @"\sss.dsn") + @"Driver={Driver do Microsoft dBase (*.dbf)};MaxBufferSize=2048;Threads=3;SafeTransactions=0";


        }
        #endregion
        #region Выгрузка в .dbf
        /// <summary>
        /// Returns 0 after exporting, writing the .ini and packing. Returns -1 when the template
        /// name does not contain .xlt; in that case the data is already exported but nothing is
        /// packed. A missing OLE DB provider surfaces as an exception from this method.
        /// </summary>
        public int createReport(string cShablon, string repmaker, string repName, DataSet addDbf, string packMethod, DataSet dsNastr)
        {
            //создание папок с файлами
            createDir();

            //Экспорт данных
            if (group != "" && ds0 != null)
            {
                // Counts tables whose names start with data, so the grouped table gets the next
                // number: with data0, data1 and head present, ind is 2 and the copy is named
                // data2, exported as c_data2.
                int ind = 0;
                foreach (DataTable dt in ds.Tables)
                {
                    if (dt.TableName.IndexOf("data") == 0)
                        ind++;
                }
                ds0.Tables[0].TableName = "data" + ind.ToString();
                // A copy is added because a DataTable can belong to only one DataSet at a time.
                ds.Tables.Add(ds0.Tables[0].Copy());
            }
            // Runs after createDir has emptied pathDbf and before the c_nastr read below, which
            // expects the exported tables to be on disk.
            exportDataDbf(ds);

            string sOLEConnString =
               string.Format(@"Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False",pathDbf);
            string sOLEConnString1 =
                string.Format(@"Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False",pathDbf);

            // Opening with the MACHINE collation and closing at once checks that the VFPOLEDB
            // provider is available; if it is not, Open throws. The RUSSIAN collation string is
            // then used for the real query. The same pattern recurs in the export methods.
            OleDbConnection oleConn = new OleDbConnection(sOLEConnString);
            oleConn.Open();
            oleConn.Close();
            oleConn.ConnectionString = sOLEConnString1;
            DataSet dsO = new DataSet("ds1");
            // Expects c_nastr.dbf in pathDbf, that is, a table named nastr among the exported
            // ones. Fill opens and closes the connection itself.
            OleDbDataAdapter oda = new OleDbDataAdapter("select * from c_nastr", oleConn);
            oda.Fill(dsO);
            
            //экспорт дополнительных таблиц
            if (repmakerName.ToUpper().Trim() == "REPMAKER_Q")
            {
                exportAddDbf(addDbf);
            }

            // A name without any dot gets .xlt: budget becomes budget.xlt and templName1 becomes
            // budget. For rep.v1.xlt, templName1 is rep.v1 because the last dot is used.
            if (cShablon.IndexOf('.') == -1)
            {
                cShablon += ".xlt";
            }
            templName = cShablon;
            templName1 = cShablon.Substring(0, cShablon.LastIndexOf('.'));

            // This is a case-insensitive substring test, so A.XLT passes, while a .xls template
            // returns -1 with no .ini or archives.
            if (cShablon.ToLower().IndexOf(".xlt") > -1)
            {
                generateIni(cShablon);
                packFiles(packMethod);
                if (lcAddModule != "")
                {
                    lcAddModule = instPath + "modules\\" + lcAddModule;
                }
                return 0;
            }
            else
            {
                return -1;
            }
        }
        #endregion
        #region Оправка в .dbf по дополнительному датасету
        /// <summary>
        /// Exports up to four extra tables, renaming them by position to c_stru1, c_stru2, c_header
        /// and c_footer; a fifth table would index past the name array and throw. Schema building
        /// and saving follow exportDataDbf, without the c_ prefix or the Guid handling.
        /// </summary>
        private void exportAddDbf(DataSet ds)
        {
            string[] sSelComArr = new string[ds.Tables.Count + 1];
            string[] sCrCom = new string[ds.Tables.Count + 1];
            string[] sTableName = new string[ds.Tables.Count + 1];
            OleDbCommand oleCommand = new OleDbCommand();
            OdbcCommand odbcCommand = new OdbcCommand();

            OleDbCommand oleCommand1 = new OleDbCommand();

            OdbcDataAdapter da = new OdbcDataAdapter();
            da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            
            //Check OLE DB connection - вдруг нет драйвера...
            string sOLEConnString =
                @"Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source=" + pathDbf + @";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";
            string sOLEConnString1 =
                @"Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source=" + pathDbf + @";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";

            // Provider check as in createReport: a missing VFPOLEDB provider makes Open throw
            // before any table is written.
            OleDbConnection oleConn = new OleDbConnection(sOLEConnString);
            oleConn.Open();
            oleConn.Close();
            oleConn.ConnectionString = sOLEConnString1;



            string tabCols = "";
            string tabColName = "";
            DataSet dsC = new DataSet("DSF");

            StringBuilder sSelTable = new StringBuilder(500);
            StringBuilder sVal = new StringBuilder(1000);
            string[] ar = { "c_stru1", "c_stru2", "c_header", "c_footer" };

            int j = 0;
            foreach (DataTable dt in ds.Tables)
            {

                #region INSERT in memory
                dt.TableName = ar[j];
                tabColName = "";
                sSelTable = new StringBuilder(500);
                sTableName[j] = dt.TableName;

                foreach (DataColumn dCol in dt.Columns)
                {
                    tabCols = tabCols + dCol.ColumnName + ":" + dCol.DataType.ToString() + ",";//список колонок с типами данных - сохраняем для отладки
                    string sName = dCol.ColumnName;//имя колонки
                    string sType = dCol.DataType.ToString();//тип колонки в виде строки
                    string newType = "";//результирующий тип
                    // Same type mapping and string sizing as in exportDataDbf.
                    switch (sType)
                    {
                        case "System.Int64":
                        case "System.Int32":
                        case "System.Int16":
                            {
                                newType = "Int";
                                break;
                            }
                        case "System.String"://nvarchar():
                            {
                                int len = 1;
                                foreach (DataRow dr in dt.Rows)
                                {
                                    if (dr[dCol.ColumnName].ToString().Length > len)
                                    {
                                        len = dr[dCol.ColumnName].ToString().Length;
                                    }
                                }
                                if (len < 255)
                                {
                                    newType = string.Format("Char({0})",len);
                                }
                                else
                                {
                                    newType = "Memo";
                                }
                                break;
                            }
                        case "System.Decimal":
                            {
                                newType = "Y";
                                break;
                            }
                        case "System.Boolean":
                            {
                                newType = "Logical";
                                break;
                            }
                        case "System.DateTime":
                            {
                                newType = "DateTime";
                                break;
                            }
                    }
                    tabColName = tabColName + "[" + sName + "] " + newType + " null,";
                    //создаем мегакоманду запроса данных
                    sSelTable.AppendFormat("[{0}],", sName);
                }
                // Drops the trailing comma; a table with no columns leaves an empty string here,
                // and Substring throws ArgumentOutOfRangeException.
                tabColName = tabColName.Substring(0, tabColName.Length - 1);
                string sColName = sSelTable.ToString();
                sColName = sColName.Substring(0, sColName.Length - 1);

                string command = string.Format("select {1} from {0}", dt.TableName, sColName);

                sSelComArr[j] = command;
                sCrCom[j] = string.Format("create table {1}({0})", tabColName, dt.TableName);

                #endregion

                odbcCommand.CommandText = command;
                da.SelectCommand = odbcCommand;
                j++;
            }

            DataSet ds1 = ds.Copy();//на случай неудачи в OLEDB

            int jj = 0;
            for (jj = 0; jj < ds.Tables.Count; jj++)
            {
                try
                {
                    // Any exception leaving SaveDS switches this table to the ODBC path in
                    // SaveDS1.
                    SaveDS(ds, sTableName[jj], sSelComArr[jj].Replace("[", "").Replace("]", ""), sCrCom[jj], pathDbf, jj);
                }
                catch (Exception exp)
                {
                    Loggers.Logger.Warn("Запуск ОДБЦ:" + exp.Message);
                    SaveDS1(ds1, jj, sCrCom[jj].Replace(" Y null", " Currency null"));
                }
            }
            if(oleConn.State==System.Data.ConnectionState.Open) oleConn.Close();
        }
        #endregion
        #region Convert FORMAT
        /// <summary>
        /// Конвертация формата таблицы c_data
        /// </summary>
        private void convertDbfFormat()
        {
            // Rewrites c:\client\c_data.dbf through a .tmp copy. The header and field descriptors
            // are copied and the code-page byte at offset 29 is set to 201; if it held another
            // value, every record is recoded from code page 866 to windows-1251. Nothing happens
            // if the file is absent.
            bool unicode = true;

            if (File.Exists(@"c:\client\c_data.dbf"))
            {

                FileStream fsIn = File.Open(@"c:\client\c_data.dbf", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                // CreateNew throws IOException if c_data.tmp is left over from an earlier run,
                // before anything is written.
                FileStream fsOut = File.Open(@"c:\client\c_data.tmp", FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);


                //Получаем данные о размере и количестве полей
                //считаем заголовок (32 байта)
                byte[] dDta = new byte[32];//заголовок выходного файла
                fsIn.Read(dDta, 0, 31);

                // Bytes 8–9 and 10–11 are little-endian 16-bit header and record lengths. With
                // byte 8 = 97 and byte 9 = 1 the header is 97 + 256 = 353 bytes, so 321 bytes of
                // field descriptors follow the 32-byte fixed part.
                int tailLen = Convert.ToInt32(dDta[8] + dDta[9] * 256) - 32;//Размер описания колонок
                int recLen = Convert.ToInt32(dDta[10] + dDta[11] * 256);//Размер записи 

                if (dDta[29] != 201)//метка кодовой страницы
                {
                    unicode = false;
                    dDta[29] = 201;
                }
                fsOut.Write(dDta, 0, 31);//перегоняем все что нужно
                
                dDta = new byte[tailLen + 1];
                fsIn.Read(dDta, 0, tailLen);
                fsOut.Write(dDta, 0, tailLen);
                
                dDta = new byte[recLen + 1];
                int i = 0;
                while ((i = fsIn.Read(dDta, 0, recLen)) > 0)
                {
                    if (unicode == false)
                    {
                        // Code page 866 is single-byte, so recLen bytes give recLen chars, and
                        // GetBytes re-encodes exactly recLen of them in windows-1251; the record
                        // length does not change.
                        dDta = Encoding.GetEncoding("windows-1251").GetBytes(Encoding.GetEncoding(866).GetChars(dDta, 0, recLen),0,recLen);
                    }
                    fsOut.Write(dDta, 0, i);
                }

                fsOut.Close();
                fsIn.Close();
                File.Delete(@"c:\client\c_data.dbf");
                File.Move(@"c:\client\c_data.tmp", this.pathDbf + @"c:\client\c_data.dbf");
                File.Delete(@"c:\client\c_data.tmp");


            }

        }
        #endregion
        #region Create Directories
        /// <summary>
        /// create all
        /// </summary>
        private void createDir()
        {

            // Creates both folders if absent. It empties pathDbf except for a file named empty.dbf
            // and deletes all its subfolders recursively, then deletes the files (not the
            // subfolders) of pathOut, so each export starts from an empty session folder.
            DirectoryInfo di = new DirectoryInfo(this.pathDbf);
            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo[] tempFiles = di.GetFiles();
            DirectoryInfo[] tempDirectories = di.GetDirectories();


            foreach (FileInfo fi in tempFiles)
            {
                if (fi.Name != "empty.dbf")//для VKR Data Link 07.02.2012
                    fi.Delete();
            }
            foreach (DirectoryInfo di1 in tempDirectories)
            {
                di1.Delete(true);
            }
            di = new DirectoryInfo(pathOut);
            if (!di.Exists)
            {
                di.Create();
            }
            tempFiles = di.GetFiles();

            foreach (FileInfo fi in tempFiles)
            {
                fi.Delete();
            }
        }
        #endregion
        #region Пакуем в arj
        private void packFiles(string packMethod)
        {
            // In zip mode, Zipper builds four archives in pathOut; any other value writes and runs
            // an arj32 batch file. Both modes pack the template, MODULES, the repmaker workbook
            // and the v_report set (the .ini plus every .dbf and .fpt).
            if (packMethod == "zip")
            {
                Allabex.Reports.WebBudget.Zipper.compress(this.pathOut + templName1 + ".zip", this.pathTempl, false, templName);
                Allabex.Reports.WebBudget.Zipper.compress(this.pathOut + "modules.zip", this.pathTempl, true, "MODULES");
                Allabex.Reports.WebBudget.Zipper.compress(this.pathOut + repmakerName + ".zip", this.pathTempl, false, repmakerName + ".xls");
                // The last argument is a regular expression: with v_reportName v_report123456789
                // it matches v_report123456789.ini and any name ending in .dbf or .fpt.
                Allabex.Reports.WebBudget.Zipper.compress(this.pathOut + v_reportName + ".zip", this.pathDbf, false, string.Format("(({0}.ini)|(\\.dbf$)|(\\.fpt$))", v_reportName));
            }
            else
            {
                // Takes the drive prefix up to and including the colon, so D:\rep\ gives D:. Each
                // cd is preceded by a drive switch because cd alone does not change the drive in
                // cmd.
                string patht = pathTempl.Substring(0, pathTempl.IndexOf(':') + 1);
                string pathb = pathDbf.Substring(0, pathDbf.IndexOf(':') + 1);

                FileInfo fInfo = new FileInfo(this.pathOut + @"arjpak.bat");
                StreamWriter sw = fInfo.CreateText();
                sw.WriteLine(patht);
                sw.WriteLine(@"cd " + this.pathTempl);
                sw.WriteLine("arj32 a " + this.pathOut + templName1 + ".arj " + templName);
                sw.WriteLine(patht);
                sw.WriteLine(@"cd " + this.pathTempl);
                sw.WriteLine("arj32 a " + this.pathOut + "modules.arj " + @"MODULES");
                sw.WriteLine(patht);
                sw.WriteLine(@"cd " + this.pathTempl);
                sw.WriteLine("arj32 a " + this.pathOut + repmakerName.ToLower().Replace(".xls", ".arj") + @" " + repmakerName + ".xls");
                sw.WriteLine(pathb);
                sw.WriteLine(@"cd " + this.pathDbf);
                sw.WriteLine("arj32 a " + this.pathOut + v_reportName + ".arj " + v_reportName + ".ini *.dbf *.fpt");
                sw.Close();
                Loggers.Logger.Debug("Запаковка файлов." + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + userID);
                // Runs the batch from pathOut and blocks until it exits, so packing has ended when
                // packFiles returns. An IOException is only logged; any other exception is logged
                // and rethrown.
                Process process1 = new Process();
                try
                {
                    process1.StartInfo.FileName = "arjpak.bat";
                    process1.StartInfo.Arguments = " ";
                    process1.StartInfo.WorkingDirectory = this.pathOut;
                    process1.Start();
                    process1.WaitForExit();
                    process1.Close();
                }
                catch (IOException err2)
                {
                    Loggers.Logger.Error(err2.Message);
                    if (err2.InnerException != null)
                        Loggers.Logger.Error(err2.InnerException.Message);
                    Loggers.Logger.Error(err2.Source);
                    Loggers.Logger.Error(err2.StackTrace);
                }
                catch (Exception err2)
                {
                    Loggers.Logger.Error(err2.Message);
                    if (err2.InnerException != null)
                        Loggers.Logger.Error(err2.InnerException.Message);
                    Loggers.Logger.Error(err2.Source);
                    Loggers.Logger.Error(err2.StackTrace);
                    throw err2;
                }
            }
        }
        #endregion

        #region Параметры шаблона
        private void generateIni(object templ)
        {

            // Written into pathDbf so the packing step puts it into the same archive as the dbf
            // files. A2 and C2 both hold instPath, B2 the template name and D2 a fixed query on
            // c_data.dbf.
            FileInfo fInfo = new FileInfo(pathDbf + v_reportName + ".ini");
            StreamWriter sw = fInfo.CreateText();

            sw.WriteLine(@"[Cells]");
            sw.WriteLine(string.Format("A2={0}", this.instPath));
            sw.WriteLine(string.Format("B2={0}", templ));
            sw.WriteLine(string.Format("C2={0}", instPath));
            sw.WriteLine(string.Format("D2={0}", "select * from c_data.dbf"));
            
            sw.Close();
        }
        #endregion
        #region Экспорт во временный файл данных таблицы настройки nastr
        private void exportNastrDbf(DataSet dsNastr)
        {
            // Renames only the first table to nastr; exportDataDbf then prefixes it to c_nastr,
            // the table createReport reads back. A null or empty data set does nothing.
            if (dsNastr != null && dsNastr.Tables.Count > 0)
            {
                dsNastr.Tables[0].TableName = "nastr";
                exportDataDbf(dsNastr);
            }
        }
        #endregion
        #region Экспорт во временный файл данных шаблона

        /// <summary>
        /// Writes every table of ds to pathDbf as c_&lt;name&gt;.dbf. Each table is renamed in
        /// place, a create-table statement and a column select are built from its columns, then
        /// SaveDS is tried and SaveDS1 is used if it throws. Calling this twice on one data set
        /// would add the c_ prefix twice.
        /// </summary>
        private void exportDataDbf(DataSet ds)
        {
            string[] sSelComArr = new string[ds.Tables.Count + 1];
            string[] sCrCom = new string[ds.Tables.Count + 1];
            string[] sTableName = new string[ds.Tables.Count + 1];
            OleDbCommand oleCommand = new OleDbCommand();
            OdbcCommand odbcCommand = new OdbcCommand();
            OleDbCommand oleCommand1 = new OleDbCommand();
            OdbcDataAdapter da = new OdbcDataAdapter();
            da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            
            //Check OLE DB connection - вдруг нет драйвера...
            string sOLEConnString =
                @"Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source=" + pathDbf + @";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";
            string sOLEConnString1 =
                @"Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source=" + pathDbf + @";Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False";

            OleDbConnection oleConn = new OleDbConnection(sOLEConnString);
            oleConn.Open();
            oleConn.Close();
            oleConn.ConnectionString = sOLEConnString1;

            string tabCols = "";
            string tabColName = "";
            DataSet dsC = new DataSet("DSF");

            StringBuilder sSelTable = new StringBuilder(500);
            StringBuilder sVal = new StringBuilder(1000);

            int j = 0;
            foreach (DataTable dt in ds.Tables)
            {

                #region INSERT in memory
                // The rename makes the DataTable name match the dbf file name, which lets
                // Update(ds, tablename) in SaveDS find the table.
                dt.TableName = "c_" + dt.TableName;
                tabColName = "";
                sSelTable = new StringBuilder(500);
                sTableName[j] = dt.TableName;

                List<DataColumn> guidCols = new List<DataColumn>();
                foreach (DataColumn dCol in dt.Columns)
                {
                    // Guid columns are left out of the dBase schema and are removed from the
                    // DataTable once all of its columns have been read.
                    if (dCol.DataType == typeof(System.Guid))
                    {
                        guidCols.Add(dCol);
                        continue;
                    }
                    tabCols = tabCols + dCol.ColumnName + ":" + dCol.DataType.ToString() + ",";//список колонок с типами данных - сохраняем для отладки
                    string sName = dCol.ColumnName;//имя колонки
                    string sType = dCol.DataType.ToString();//тип колонки в виде строки
                    string newType = "";//результирующий тип
                    // Integer types map to Int, Decimal to Y, Boolean to Logical and DateTime to
                    // DateTime; any other type gets an empty type name, leaving the column as
                    // [name]  null.
                    switch (sType)
                    {
                        case "System.Int64":
                        case "System.Int32":
                        case "System.Int16":
                            {
                                newType = "Int";
                                break;
                            }
                        case "System.String"://nvarchar():
                            {
                                // Length starts at 1, so an empty or all-null column still gets
                                // Char(1). Values ab and hello give Char(5); any length of 255 or
                                // more, such as a 300-character value, gives Memo.
                                int len = 1;
                                foreach (DataRow dr in dt.Rows)
                                {
                                    if (dr[dCol.ColumnName].ToString().Length > len)
                                    {
                                        len = dr[dCol.ColumnName].ToString().Length;
                                    }
                                }
                                if (len < 255)
                                {
                                    newType = string.Format("Char({0})", len);
                                }
                                else
                                {
                                    newType = "Memo";
                                }
                                break;
                            }
                        case "System.Decimal":
                            {
                                newType = "Y";
                                break;
                            }
                        case "System.Boolean":
                            {
                                newType = "Logical";
                                break;
                            }
                        case "System.DateTime":
                            {
                                newType = "DateTime";
                                break;
                            }
                    }
                    // Columns id (Int32) and name (longest value 5) build [id] Int null,[name]
                    // Char(5) null and the select list [id],[name].
                    tabColName = tabColName + "[" + sName + "] " + newType + " null,";
                    //создаем мегакоманду запроса данных
                    sSelTable.AppendFormat("[{0}],", sName);
                }
                // Removal waits until after the loop because changing Columns while enumerating it
                // throws InvalidOperationException. Doing it before the Copy below also keeps Guid
                // columns out of the fallback data.
                foreach (DataColumn gc in guidCols) dt.Columns.Remove(gc);
                // Drops the trailing comma; a table with no remaining columns leaves an empty
                // string, and Substring throws ArgumentOutOfRangeException.
                tabColName = tabColName.Substring(0, tabColName.Length - 1);
                string sColName = sSelTable.ToString();
                sColName = sColName.Substring(0, sColName.Length - 1);

                string command = string.Format("select {1} from {0}", dt.TableName, sColName);

                sSelComArr[j] = command;
                // For table c_data with the columns above this gives create table c_data([id] Int
                // null,[name] Char(5) null).
                sCrCom[j] = string.Format("create table {1}({0})", tabColName, dt.TableName);

                #endregion

                odbcCommand.CommandText = command;
                da.SelectCommand = odbcCommand;
                j++;
            }

            // Copied after renaming and Guid removal, so SaveDS1 sees the same names and columns
            // as the create statement.
            DataSet ds1 = ds.Copy();//на случай неудачи в OLEDB

            int jj = 0;
            for (jj = 0; jj < ds.Tables.Count; jj++)
            {
                try
                {
                    // Brackets are stripped only from the select text; the create statement keeps
                    // them. An exception leaving SaveDS sends this table to SaveDS1.
                    SaveDS(ds, sTableName[jj], sSelComArr[jj].Replace("[", "").Replace("]", ""), sCrCom[jj], pathDbf, jj);
                }
                catch (Exception exp)
                {
                    Loggers.Logger.Warn("Запуск ОДБЦ:" + exp.Message);
                    // The ODBC fallback gets the create statement with the Y type replaced by
                    // Currency.
                    SaveDS1(ds1, jj, sCrCom[jj].Replace(" Y null", " Currency null"));
                }
            }
            if(oleConn.State==System.Data.ConnectionState.Open) oleConn.Close();
        }
        #endregion




        #region Old method - через оледб и одбц
        private void SaveDS1(DataSet DSF, int t, string foxCreateTables)
        {
            OdbcConnection sqlConnection;
            // writeDSN runs before the connection opens because str_c names sss.dsn as its
            // FILEDSN.
            sqlConnection = new OdbcConnection(str_c);
            writeDSN();
            OdbcCommand cmd = new OdbcCommand(foxCreateTables, sqlConnection);
            if (sqlConnection.State != ConnectionState.Open) sqlConnection.Open();
            cmd.ExecuteNonQuery();
            if (sqlConnection.State != ConnectionState.Closed) sqlConnection.Close();            

            // The connection is opened and closed for each row. String values go in as ?
            // parameters in column order; all other values are written into the SQL text.
            foreach (DataRow dr in DSF.Tables[t].Rows)
            {
                if (sqlConnection.State != ConnectionState.Open) sqlConnection.Open();

                string rCol = "";
                string rVal = "";
                List<string> rPar = new List<string>();

                foreach (DataColumn dc in DSF.Tables[t].Columns)
                {
                    rCol = rCol + "[" + dc.ColumnName + "],";
                    if (dr[dc.ColumnName] != DBNull.Value)
                    {
                        if (dc.DataType.ToString() == "System.String")
                        {
                            rVal = rVal + "?,";
                            rPar.Add(dr[dc.ColumnName].ToString());
                        }
                        else
                            if (dc.DataType.ToString() == "System.DateTime")
                            {
                                // Only the part before the first space is parsed, using the
                                // current culture, and written as an OLE Automation date number,
                                // so the time is dropped; 2000-01-01 becomes 36526.
                                rVal = rVal + DateTime.Parse(dr[dc.ColumnName].ToString().Split(' ')[0]).ToOADate() + ",";
                            }
                            else
                            {
                                // Commas become dots so decimals from comma cultures read as
                                // numbers: 12,5 becomes 12.5.
                                rVal = rVal + dr[dc.ColumnName].ToString().Replace(',', '.') + ",";
                            }
                    }
                    else
                    {
                        rVal += "null,";
                    }
                }
                rCol = rCol.Substring(0, rCol.Length - 1);
                rVal = rVal.Substring(0, rVal.Length - 1);

                cmd = new OdbcCommand(string.Format("Insert into {0}({1}) values({2})", DSF.Tables[t].TableName, rCol, rVal), sqlConnection);
                // Parameters are positional, so their order must match the ? marks, which follow
                // the column order.
                foreach (string par in rPar)
                {
                    cmd.Parameters.AddWithValue("?", par);
                }
                cmd.ExecuteNonQuery();
                if (sqlConnection.State != ConnectionState.Closed) sqlConnection.Close();
            }
            // Same rewrite as convertDbfFormat, applied to this table's file: header and
            // descriptors are copied, offset 29 is set to 201, and records are recoded from 866 to
            // windows-1251 only when that byte held another value.
            bool unicode = true;
            string fFileName = pathDbf + @"//" + DSF.Tables[t].TableName + ".dbf";
            if (System.IO.File.Exists(fFileName))
            {
                FileStream fsIn = File.Open(fFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                FileStream fsOut = File.Open(fFileName + "tmp", FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);

                //Получаем данные о размере и количестве полей
                //считаем заголовок (32 байта)
                byte[] dDta = new byte[32];//заголовок выходного файла
                fsIn.Read(dDta, 0, 31);

                int tailLen = Convert.ToInt32(dDta[8] + dDta[9] * 256) - 32;//Размер описания колонок
                int recLen = Convert.ToInt32(dDta[10] + dDta[11] * 256);//Размер записи 

                if (dDta[29] != 201)//метка кодовой страницы
                {
                    unicode = false;
                    dDta[29] = 201;
                }
                fsOut.Write(dDta, 0, 31);//перегоняем все что нужно

                dDta = new byte[tailLen + 1];
                fsIn.Read(dDta, 0, tailLen);
                fsOut.Write(dDta, 0, tailLen);

                dDta = new byte[recLen + 1];
                int i = 0;
                while ((i = fsIn.Read(dDta, 0, recLen)) > 0)
                {
                    if (unicode == false)
                    {
                        dDta = Encoding.GetEncoding("windows-1251").GetBytes(Encoding.GetEncoding(866).GetChars(dDta, 0, recLen), 0, recLen);
                    }
                    fsOut.Write(dDta, 0, i);
                }

                fsOut.Close();
                fsIn.Close();
            }

            fFileName = pathDbf + @"//" + DSF.Tables[t].TableName + ".dbf";
            // The rewritten copy, named like c_data.dbftmp, replaces the original file.
            File.Delete(fFileName);
            File.Move(fFileName + "tmp", fFileName);
            File.Delete(fFileName + "tmp");            
        }
        #endregion

        #region New Method - через одбц и оледиби по возможности
        /// <summary>
        /// Saves one table through the VFPOLEDB provider. It creates the table with crCom, inserts
        /// rows with an adapter whose insert command is built from selCom, and checks the row count
        /// by reading the file back. On a count mismatch it inserts row by row, then deletes the
        /// file and calls SaveDS1. Errors while connecting or creating the table are rethrown;
        /// errors in the save step are only logged.
        /// </summary>
        private void SaveDS(DataSet ds, string tablename, string selCom, string crCom, string path,int t)
        {
            try
            {
                #region  Connection OLE
                string sOLEConnString =
                    string.Format(@"Collating Sequence=MACHINE;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False",path);
                string sOLEConnString1 =
                    string.Format(@"Collating Sequence=RUSSIAN;User ID=;DSN=;Password=;Provider=VFPOLEDB.1;Cache Authentication=False;Data Source={0};Mask Password=False;Mode=Share Deny None;Extended Properties=;Encrypt Password=False",path);

                OleDbConnection oleConn = new OleDbConnection(sOLEConnString);
                oleConn.Open();
                oleConn.Close();
                oleConn.ConnectionString = sOLEConnString1;

                OleDbCommand oleCommand = new OleDbCommand(crCom, oleConn);
                oleConn.Open();
                oleCommand.ExecuteNonQuery();
                oleConn.Close();
                #endregion

                OleDbCommand oleSelCommand = new OleDbCommand(selCom, oleConn);

                OleDbDataAdapter oleDataAdapter = new OleDbDataAdapter(oleSelCommand);// пустой дата сет
                // The builder is not referenced again; creating it attaches it to the adapter,
                // which then generates the insert command from the table and columns in selCom.
                OleDbCommandBuilder cmb = new OleDbCommandBuilder(oleDataAdapter);// построитель команд

                #region Save DS: прога >OleDB
                try
                {
                    // Update sends only rows whose RowState is Added, Modified or Deleted. Rows in
                    // the Unchanged state produce no insert, and the count check below catches
                    // that case.
                    oleDataAdapter.Update(ds, tablename);

                    #region Проверка успешного сохранения

                    DataSet dsCheck = new DataSet();
                    OleDbDataAdapter oda = new OleDbDataAdapter("select * from " + tablename, oleConn);
                    oda.Fill(dsCheck);

                    // A mismatch in either direction, such as 10 rows in the DataTable and 0 read
                    // back, starts the row-by-row path.
                    if (dsCheck.Tables[0].Rows.Count != ds.Tables[tablename].Rows.Count)
                    {
                        //Update дала ошибку, но без эксепшина, поэтому вставляем данные построчно
                        Loggers.Logger.Warn("Попытка построчного сохранения через OleDb: Update не сработал по неизвестной причине");
                        // Same value rules as SaveDS1: strings as ? parameters, dates as OA date
                        // numbers, other values as text with dots.
                        foreach (DataRow dt1 in ds.Tables[tablename].Rows)
                        {

                            OleDbCommand oCom1 = new OleDbCommand();
                            string clm = "";
                            string vls = "";
                            foreach (DataColumn dCol1 in ds.Tables[tablename].Columns)
                            {
                                clm += string.Format("[{0}],", dCol1.ColumnName);
                                if (dt1[dCol1.ColumnName] != DBNull.Value)
                                {
                                    if (dCol1.DataType == System.Type.GetType("System.String"))
                                    {
                                        vls += "?,";
                                        oCom1.Parameters.AddWithValue("?", dt1[dCol1.ColumnName].ToString());
                                    }
                                    else
                                    {
                                        if (dCol1.DataType.ToString() == "System.DateTime")
                                        {
                                            vls = vls + DateTime.Parse(dt1[dCol1.ColumnName].ToString().Split(' ')[0]).ToOADate() + ",";
                                        }
                                        else
                                        {
                                            vls = vls + dt1[dCol1.ColumnName].ToString().Replace(',', '.') + ",";
                                        }
                                    }
                                }
                                else
                                {
                                    vls += "null,";
                                }
                            }
                            clm = clm.TrimEnd(',');
                            vls = vls.TrimEnd(',');
                            oCom1.CommandText = string.Format("insert into {0}({1})values({2})", tablename, clm, vls);
                            oCom1.Connection = oleConn;
                            oleConn.Open();
                            oCom1.ExecuteNonQuery();
                            oleConn.Close();
                        }

                        dsCheck = new DataSet();
                        oda.Fill(dsCheck);
                        // If the counts still differ, the partly written file is deleted and
                        // SaveDS1 recreates it with Currency in place of Y; its own header rewrite
                        // runs before the one below.
                        if (dsCheck.Tables[0].Rows.Count != ds.Tables[tablename].Rows.Count)
                        {
                            Loggers.Logger.Warn("Запуск ОДБЦ: Выгруженная через OleDb таблица пуста");
                            FileInfo fi1 = new FileInfo(pathDbf + tablename + ".dbf");
                            if (fi1.Exists) fi1.Delete();

                            SaveDS1(ds, t, crCom.Replace(" Y null", " Currency null"));//если выгрузка не сработала

                        }
                    }
                    #endregion
                }
                catch (System.Data.OleDb.OleDbException err)
                {
                    Loggers.Logger.Error("Ошибка при выгрузке дбф", err);
                }
                catch (Exception exp)
                {
                    Loggers.Logger.Error("Ошибка при выгрузке дбф", exp);
                }
                #endregion
            }
            catch (Exception err)
            {
                throw err;
            }

            #region prohozdenie recoding
            // Unlike SaveDS1, this pass only sets byte 29 to 201 and copies the records byte for
            // byte, without recoding.
            string fileName = pathDbf + tablename + ".dbf";
            if (System.IO.File.Exists(fileName))
            {
                FileStream fsIn = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                FileStream fsOut = File.Open(fileName + "tmp", FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);

                //Получаем данные о размере и количестве полей
                //считаем заголовок (32 байта)
                byte[] dDta = new byte[32];//заголовок выходного файла
                fsIn.Read(dDta, 0, 31);

                int tailLen = Convert.ToInt32(dDta[8] + dDta[9] * 256) - 32;//Размер описания колонок
                int recLen = Convert.ToInt32(dDta[10] + dDta[11] * 256);//Размер записи 

                if (dDta[29] != 201)//метка кодовой страницы
                {
                    dDta[29] = 201;
                }
                fsOut.Write(dDta, 0, 31);//перегоняем все что нужно

                dDta = new byte[tailLen + 1];
                fsIn.Read(dDta, 0, tailLen);
                fsOut.Write(dDta, 0, tailLen);

                dDta = new byte[recLen + 1];
                int i = 0;
                while ((i = fsIn.Read(dDta, 0, recLen)) > 0)
                {
                    fsOut.Write(dDta, 0, i);
                }

                fsOut.Close();
                fsIn.Close();
            }
            #endregion

            // The rewritten copy, named like c_data.dbftmp, replaces the original file.
            File.Delete(fileName);
            File.Move(fileName + "tmp", fileName);
            File.Delete(fileName + "tmp");
        }

        #endregion
    }
}
