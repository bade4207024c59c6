/*
 * Looks up one record of a dictionary, filtered by the current value of a document control, and
 * writes that record's values into document data. Execute checks the document and a five-string
 * argument array, turns the fifth argument into a filter, and loads the dictionary with that
 * filter and field list. Only when exactly one row remains does it copy the row's values into the
 * listed receivers. Failures after the checks go to ClientLogger, and an exception anywhere in the
 * try block is logged and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using LanvoNo.SmartBudget.Classes;
using LanvoNo.SmartBudget.Interfaces;
using LanvoNo.SmartBudget.Plugin;
using LanvoNo.SmartBudget.WelraLor;
using LanvoNo.SmartBudget.KSCommon;

namespace LanvoNo.SmartBudget.Plugins
{
    [CallParametersAttribute("DOCUMENT, ARGS")]
    public class BindDictDS : IPluginInterface
    {
        public object Execute(object[] callParameters)
        {
            if (callParameters == null || callParameters.Length != 2)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            Document doc = callParameters[0] as Document;
            if (doc == null)
            {
                MessageBox.Show("Некорректные параметры вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            string[] arguments = callParameters[1] as string[];
            if (arguments == null || arguments.Length != 5)
            {
                MessageBox.Show("Неверное число аргументов вызова модуля.",
                    "Ошибка вызова модуля.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }

            //0 - имя сквера
            //1 - имя пары источника-приемника
            //2  - разделенный запятыми список приемников
            //3  - разделенный запятыми список полей справочника
            //4  - управляющий контрол - 
            try
            {
                string dictName = arguments[0];
                string paramsName = arguments[1];                
                // Receivers and dictionary fields are split on commas and trimmed, so "a, b" gives
                // "a" and "b". Receivers are matched to row values by position further down.
                string[] commaValues = arguments[2].Split(',');

                for (int i = 0; i < commaValues.Length; i++)
                {
                    commaValues[i] = commaValues[i].Trim();
                }

                string[] dictFields = arguments[3].Split(',');

                for (int i = 0; i < dictFields.Length; i++)
                {
                    dictFields[i] = dictFields[i].Trim();
                }

                string filter = arguments[4];

                // The fifth argument has the form column={code}. For "KBK={Ctrl_h}", tmpStr is
                // ["KBK", "{Ctrl_h}"], lowercasing and trimming the braces give "ctrl_h", and
                // dropping the "_h" suffix leaves "ctrl" as the control code. Without an '=' the
                // tmpStr[1] access throws and the catch below handles it, and parts after a second
                // '=' are ignored.
                string[] tmpStr = filter.Split('=');
                string mngControlCode = tmpStr[1].ToLower().Trim("{}".ToCharArray());
                if (mngControlCode.EndsWith("_h"))
                    mngControlCode = mngControlCode.Substring(0, mngControlCode.Length - 2);

                IControl ctrl = doc.Controls[mngControlCode] as IControl;

                if (ctrl == null)
                {
                    ClientLogger.Error(String.Format("Отсутствует контрол [{0}] указанный в параметрах вызова BindDictDS",
                        mngControlCode));
                    return null;
                }
                
                // The filter keeps the column name from the argument and replaces the placeholder
                // with the control's value, giving "KBK=123", or "KBK IS NULL" when the value is
                // empty.
                if (!Misc.IsStringEmpty(ctrl.Value))
                {
                    filter = String.Format("{0}={1}", tmpStr[0], ctrl.Value);                    
                }
                else
                {                    
                    filter = String.Format("{0} IS NULL", tmpStr[0]);                    
                }

                Dictionary dict = new Dictionary(dictName);
                dict.FieldList = dictFields;

                dict.CustomFilter = filter;

                if (!dict.GetDictionaryWithProgress())
                {
                    ClientLogger.Error(String.Format("Не удалось получить справочник {0} в плагине BindDictDS", dictName));
                    return null;
                }

                // Filtered is set after the load and before State is read, and the two State
                // checks then let the code go on only with a single row.
                dict.Filtered = true;

                if (dict.State == DictionaryState.Empty)
                {
                    ClientLogger.Error("Справочник не содержит записей, после фильтрации");
                    return null;
                }

                if (dict.State == DictionaryState.MultiRow)
                {
                    ClientLogger.Error(String.Format("Справочник содержит несколько записей, после фильтрации  {0}",
                        filter));
                    return null;
                }

                //Строка найдена. Проставляем значения в гриду             
                dict.Prepare();

                string[] AllRowValues = dict.Values;

                // Only as many values are written as there are both receivers and row values. With
                // 4 values and 3 receivers, rowsFilled is 3 and the fourth value is not written.
                int rowsFilled = AllRowValues.Length > commaValues.Length ? commaValues.Length : AllRowValues.Length;

                for (int i = 0; i < rowsFilled; i++)
                {
                    // Each receiver name gets the value at the same position, under the name taken
                    // from the second argument.
                    doc.Data.SetValueAsObject(commaValues[i], paramsName, AllRowValues[i]);
                }
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка плагина BindDictDS", e);
                MessageBox.Show("Ошибка обработки BindDictDS");
            }
            return null;
        }
    }
}
