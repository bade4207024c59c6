/*
 * Runs a SQL command through a server service and returns a ServerResult. On success its Data is
 * unpacked from bytes into a DataSet. Empty command text and errors raised while contacting the
 * server are logged and become failed results.
 */
using System;
using System.Data;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Classes
{
  /// <summary>
  /// Получение выборок с сервера.
  /// </summary>
  internal class Query
  {
    public static ServerResult GetDataSet(string connectionString, string commandText)
    {
      if (Misc.IsStringEmpty(commandText))
      {
        ClientLogger.Debug("Пустой текст sql для запроса.");
        return ServiceWrapper.GetResultObject(null, false);
      }

      ClientLogger.Debug(string.Format("Получение выборки [{0}]", commandText));

      ServerGetResult servResult;
      try
      {
        servResult = ServiceWrapper.GetService(connectionString);
        // A failed service lookup is returned unchanged, before any query is sent.
        if (!servResult.Success) return servResult;

        var result = servResult.Service.ExecutePackedDataSet(connectionString, commandText);

        // The server returns the DataSet packed as a byte array, and Data is replaced with the
        // unpacked DataSet.
        if (result.Success)
          result.Data = Utils.UnPackData<DataSet>(result.Data as byte[]);
        else
          ClientLogger.Debug(string.Format("Не удалось получить выборку с сервера [{0}]", commandText));

        return result;
      }
      catch (Exception ex)
      {
        ClientLogger.Error("Exception при получении выборки с сервера.", ex);
        return ServiceWrapper.GetResultObject(null, ex);
      }
    }

  }
}
