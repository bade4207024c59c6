/*
 * Wraps four web-service operations on analytic signs, each returning a ServerResult: loading,
 * saving, automatic setting or undoing it, and resetting. Every public method copies its arguments
 * into the static fields. It then hands a FunctionCallLayer, pairing a parameterless direct worker
 * with a web-service worker, to SettingsManager.LoadSettingsObject. The workers read their inputs
 * back from those fields, so the fields must be assigned before that call. Each web-service worker
 * builds settings parameters, obtains the service for the connection string and returns its
 * failure result unchanged; otherwise it calls the remote method and logs a failed reply.
 * Exceptions become error results through ServiceWrapper.GetResultObject instead of propagating.
 */
using System;
using System.Data;
using LanvoNo.SmartBudget.KSCommon;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Classes
{
    // Класс для работы с аналитическими признаками по ЦК
    class AnaliticSigns
    {
        
        // Переменные содержащие переданные аргументы
        static string m_docCode = "";                  // Код документа                                                  
        /// <summary>
        /// Links sent with every operation; each public method overwrites this field, so it always
        /// holds the links of the most recent call.
        /// </summary>
        static string[] m_docLinks = null;             // Ссылки   
        /// <summary>
        /// Checkbox states sent only by the save operation; only SaveSigns assigns this, so the
        /// other operations leave the last saved array in place.
        /// </summary>
        static string[][] m_checksArr = null;          // Массив состояния Checkbox'ов     
        /// <summary>
        /// Passed to AutoSetDocsSigns as the mode flag; true selects the undo branch, as the debug
        /// messages in RunSigns and RunSignsByWebService show.
        /// </summary>
        static bool m_operMode = false;                                                       // Тип выполнения операции 

        // -----------------------------------------------------------------------------
        #region загрузка набора аналитических признаков
        // -----------------------------------------------------------------------------
        static private ServerResult LoadSignsDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Reads m_docCode and m_docLinks, so LoadSigns must set them first. A failed GetService
        /// result is returned as is, as a ServerGetResult rather than a ServerQueryResult.
        /// </summary>
        static private ServerResult LoadSignsByWebService()
        {
            try
            {
                ClientLogger.Debug("Получение списка аналитических признаков через Web-сервис");

                SettingsManagerParams settingsManagerParams = DocumentSettingsCommon.CreateSettingsManagerParams();

                ServerGetResult service = ServiceWrapper.GetService(settingsManagerParams.connectionString);
                if (!service.Success)
                {
                    return service;
                }
                ServerQueryResult res = service.Service.GetDocsSigns(settingsManagerParams.connectionString, m_docCode, m_docLinks);
                if (!res.Success)
                {
                  ClientLogger.Error(string.Format("Ошибка на сервисе при получении аналитических признаков. {0}", res.LogMessage));
                }
                else
                {
                    // The service sends the DataSet packed as bytes. On success Data is replaced
                    // in place by the unpacked DataSet, so callers of LoadSigns receive a DataSet;
                    // on failure Data stays as the service returned it.
                    res.Data = Utils.UnPackData<DataSet>(res.Data as byte[]);
                }
                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения значений аналитических признаков через Web-сервис", e);
                // Any exception, including one thrown while unpacking, is turned into an error
                // result with no data rather than rethrown.
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        // Функция загрузки набора аналитических признаков по цк
        static public ServerResult LoadSigns(string code, string[] links)
        {
            try
            {
                ClientLogger.Debug("Получаем значения аналитических признаков");

                // The worker takes no parameters, so the arguments travel through the static
                // fields, and these assignments must come before the dispatch below.
                m_docCode = code;
                m_docLinks = links;

                // Both variants are handed over; the choice between them is not made in this
                // class.
                FunctionCallLayer fc = new FunctionCallLayer(LoadSignsDirect, LoadSignsByWebService);
                ServerResult res = SettingsManager.LoadSettingsObject(fc);
                if (!res.Success)
                {
                  // The result is returned unchanged whether or not it succeeded.
                  ClientLogger.Error("Ошибка на сервисе при получении значений аналитических признаков." + res.LogMessage);
                }

                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения значений аналитических признаков", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }
        #endregion

        // -----------------------------------------------------------------------------
        #region Сохранения набора аналитических признаков
        // -----------------------------------------------------------------------------
        static private ServerResult SaveSignsDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Same pattern as LoadSignsByWebService, but also sends m_checksArr and returns the reply
        /// without unpacking its data.
        /// </summary>
        static private ServerResult SaveSignsByWebService()
        {
            try
            {
                ClientLogger.Debug("Cохранение значения аналитических признаков через Web-сервис");

                SettingsManagerParams settingsManagerParams = DocumentSettingsCommon.CreateSettingsManagerParams();

                ServerGetResult service = ServiceWrapper.GetService(settingsManagerParams.connectionString);
                if (!service.Success)
                {
                    return service;
                }
                ServerQueryResult res = service.Service.SetDocsSigns(settingsManagerParams.connectionString, m_docCode, m_docLinks, m_checksArr);
                if (!res.Success)
                {
                  ClientLogger.Error(string.Format("Ошибка на сервисе при сохранении аналитических признаков. {0}", res.LogMessage));
                }
                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сохранения значений аналитических признаков через Web-сервис", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        // Функция сохранения набора аналитических признаков по цк
        static public ServerResult SaveSigns(string code, string[] links, string[][] checks)
        {
            try
            {
                ClientLogger.Debug("Сохраняем значения аналитических признаков");

                m_docCode = code;
                m_docLinks = links;
                // Unlike LoadSigns, this also sets the checkbox array that SetDocsSigns reads; all
                // three fields must be current before dispatch.
                m_checksArr = checks;

                FunctionCallLayer fc = new FunctionCallLayer(SaveSignsDirect, SaveSignsByWebService);
                // No extra logging here; a service-side failure is logged only inside the worker.
                return SettingsManager.LoadSettingsObject(fc);
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сохранения аналитических признаков.", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }
        #endregion

        // -----------------------------------------------------------------------------
        #region Автоматическое проставление/сброс аналитических признаков
        // -----------------------------------------------------------------------------
        static private ServerResult RunSignsDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sends only m_docLinks and m_operMode; m_docCode is not read, so a code left by an
        /// earlier load or save has no effect.
        /// </summary>
        static private ServerResult RunSignsByWebService()
        {
            try
            {
                if (m_operMode)
                    ClientLogger.Debug("Откат автоматической простановки значений аналитических признаков через Web-сервис");
                else
                    ClientLogger.Debug("Автоматически проставляем значения аналитических признаков через Web-сервис");

                SettingsManagerParams settingsManagerParams = DocumentSettingsCommon.CreateSettingsManagerParams();

                ServerGetResult service = ServiceWrapper.GetService(settingsManagerParams.connectionString);
                if (!service.Success)
                {
                    return service;
                }
                ServerQueryResult res = service.Service.AutoSetDocsSigns(settingsManagerParams.connectionString, m_docLinks, m_operMode);
                if (!res.Success)
                {
                  ClientLogger.Error(string.Format("Ошибка на сервисе при автоматической простановке аналитических признаков{0}", res.LogMessage));
                }
                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка автоматической простановки(отмены) аналитических признаков через Web-сервис", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        // Функция автоматического проставления аналитических признаков
        static public ServerResult RunSigns(string[] links, bool undoMode)
        {
            try
            {
                if (undoMode)
                    ClientLogger.Debug("Откат автоматической простановки значений аналитических признаков");
                else
                    ClientLogger.Debug("Автоматически проставляем значения аналитических признаков");

                m_docLinks = links;
                // true rolls back the automatic setting, false sets the values automatically.
                m_operMode = undoMode;

                FunctionCallLayer fc = new FunctionCallLayer(RunSignsDirect, RunSignsByWebService);
                return SettingsManager.LoadSettingsObject(fc);
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка автоматической простановки(отмены) аналитических признаков. ", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }
        #endregion

        // -----------------------------------------------------------------------------
        #region Сброс аналитических признаков
        // -----------------------------------------------------------------------------
        static private ServerResult ResetSignsDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sends only m_docLinks, which ResetSigns assigns just before dispatch.
        /// </summary>
        static private ServerResult ResetSignsByWebService()
        {
            try
            {
                ClientLogger.Debug("Сброс аналитических признаков через web-сервис");

                SettingsManagerParams settingsManagerParams = DocumentSettingsCommon.CreateSettingsManagerParams();

                ServerGetResult service = ServiceWrapper.GetService(settingsManagerParams.connectionString);
                if (!service.Success)
                {
                    return service;
                }
                ServerQueryResult res = service.Service.ResetDocsSigns(settingsManagerParams.connectionString, m_docLinks);
                if (!res.Success)
                {
                  ClientLogger.Error(string.Format("Ошибка на сервисе при сбросе аналитических признаков{0}", res.LogMessage));
                }
                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сброса значений аналитических признаков через Web-сервис", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        //Функция сброса значений аналитических признаков
        static public ServerResult ResetSigns(string[] links)
        {
            try
            {
                ClientLogger.Debug("Сбрасываем значения аналитических признаков");

                // Only the links are needed here; the code and checkbox fields keep whatever
                // earlier calls stored.
                m_docLinks = links;

                FunctionCallLayer fc = new FunctionCallLayer(ResetSignsDirect, ResetSignsByWebService);
                return SettingsManager.LoadSettingsObject(fc);
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сброса значений аналитических признаков.", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        #endregion
    }
}
