/*
 * Holds the user's default personal account as a value/text pair, plus a filter limiting which
 * accounts may be chosen. Both come from a string array read from the file cache or from the
 * service's GetDefaultAccount. SelectAccount and SetAccount open the accounts dictionary under
 * that filter and overwrite the value and text. SaveToServer fetches the service asynchronously,
 * runs the save on a worker with the previously loaded and the new values, then closes a modal
 * message form and raises Saved. InitAccount must run before selection, since the filter and
 * loaded value come from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LanvoNo.SmartBudget.Forms;
using LanvoNo.SmartBudget.KSCommon;
using LanvoNo.SmartBudget.WelraLor;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.Classes
{
	class DefaultPersonalAccount : IManagableObject
	{
		private const string m_accountField = "ACCOUNT";
		private const string m_textField = "CACCOUNT";

		private FormMessage m_form;
		private ObjectManagerParams m_objectManagerParams;

		/// <summary>
		/// Value as last loaded or saved, sent to the service as the old account when saving. It
		/// changes only in InitAccount and after a successful save.
		/// </summary>
		private string m_loadedAccountValue = "";
		private string m_accountText = "";
		private string m_accountValue = "";

		private string m_accountsFilter = "";

		public event AsyncCompletedHandler Saved;

		#region Свойства
		public string Account
		{
			get { return m_accountText; }
		}

		public string AccountValue
		{
			get { return m_accountValue; }
		}

		#endregion Свойства

		#region Конструкторы
		public DefaultPersonalAccount()
		{
			m_objectManagerParams = new ObjectManagerParams();
			m_objectManagerParams.connectionString = SmartClientSettings.ConnectionString;
			m_objectManagerParams.fileName = Mapper.FilePath("defaultPA.xml");
			m_objectManagerParams.isDownloadForced = SmartClientSettings.ForceComplexSettings;
			m_objectManagerParams.ProgressMessage = @"Получение лицевого счета по умолчанию...";
		}
		#endregion

		/// <summary>
		/// Иницализация счета по умолчанию
		/// Первый элемент - VALUE - настоящее значение
		/// Второй элемент - TEXT - текст для отображения
		/// Остальные элемены - фильтр для значения счета
		/// </summary>
		private void InitAccount(string[] data)
		{
			if(data == null)
			{
				throw new ArgumentNullException(@"data", @"Для инициализации счета по умолчанию передано значение data == null");
			}

			// Index 0 is the stored value and index 1 the display text; an array with fewer than
			// two elements throws here.
			m_accountValue = data[0];
			m_accountText = data[1];
			m_loadedAccountValue = m_accountValue;

			m_accountsFilter = @"";
			// Example: {"5", "Main", "5", "7"} gives "ACCOUNT = 5 OR ACCOUNT = 7 OR ", and the
			// trailing four characters " OR " are cut below.
			for(int i = 2; i < data.Length; i++)
			{
				string newPart = string.Format(@"{0} = {1} OR ", m_accountField, data[i]);
				m_accountsFilter += newPart;
			}

			if(m_accountsFilter != @"")
			{
				m_accountsFilter = m_accountsFilter.Substring(0, m_accountsFilter.Length - 4);
			}
			else
			{
				ClientLogger.Error(string.Format(@"Сервис не вернул ни одного значения {0}для фильтрации справочника лицевых счетов", m_accountField));
				// With no filter values, the filter still restricts by comparing ACCOUNT with NULL
				// both ways, instead of leaving the dictionary unfiltered.
				this.m_accountsFilter = string.Format(@"{0} = NULL AND {0} <> NULL", m_accountField, @"");
			}
		}

		private Dictionary GetAccountsDictionary(string additionalFilter)
		{
			string filter = @"";
			try
			{
				filter = m_accountsFilter;

				if (!Misc.IsStringEmpty(additionalFilter))
				{
					// Example: base "ACCOUNT = 5 OR ACCOUNT = 7" and extra "CACCOUNT = 'Main'"
					// give "(ACCOUNT = 5 OR ACCOUNT = 7) AND (CACCOUNT = 'Main')". The parentheses
					// keep the OR inside the AND.
					filter = string.Format(@"({0}) AND ({1})", filter, additionalFilter);
				}

				Dictionary dict = new Dictionary(@"DICTIONARY_PERSONAL_ACCOUNT");
				// Text is listed before the account, so in SelectAccount and SetAccount Values[0]
				// is the display text and Values[1] the value.
				dict.FieldList = new string[] { m_textField, m_accountField };
				dict.CustomFilter = filter;
				dict.Filtered = true;

				// Returns null both when loading reports failure and when it throws; callers treat
				// null as a dictionary that could not be opened.
				if (dict.GetDictionaryWithProgress())
				{
					return dict;
				}

				return null;
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format(@"Ошибка загрузки справочника лицевых счетов фильтр {0}", filter), e);
			}

			return null;
		}

		/// <summary>
		/// Возвращает true, если пользователь выбрал счет в списке, иначе false
		/// </summary>
		public bool SelectAccount()
		{
			Dictionary dict = GetAccountsDictionary(@"");
			
			if (dict == null)
			{
				MessageBox.Show(@"Ошибка открытия справочника лицевых счетов", @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			dict.MarkerEnabled = false;
			dict.Show();
			
			if(dict.Values == null)
			{
				return false;
			}

			m_accountText = dict.Values[0];
			m_accountValue = dict.Values[1];

			return true;
		}

		public string SetAccount(string newAccount)
		{
			if(Misc.IsStringEmpty(newAccount))
			{
				return this.Account;
			}

			// The text is trimmed and single quotes are doubled so it fits inside the quoted
			// filter literal, e.g. A'B becomes 'A''B'.
			Dictionary dict = GetAccountsDictionary(string.Format(@"{0} = '{1}'", m_textField, newAccount.Trim().Replace("'", "''")));//Эта строка найдет единственый счет, если он есть (ищется с точностью до пробелов)

			if(dict == null)
			{
				ClientLogger.Debug(@"Получен не инициализированный справочник. Невозможно задать новое значение лицевого счета. Возвращаем пустую строку");
				return string.Empty;
			}

			// If the exact-text filter leaves the dictionary in the Okay state, its values are
			// taken without showing it. Otherwise the user picks from the full filtered list, and
			// cancelling yields an empty string.
			if (dict.State == DictionaryState.Okay)//Счет найден
			{
                dict.Prepare();
				m_accountText = dict.Values[0];
				m_accountValue = dict.Values[1];				
				return this.Account;
			}

			if (this.SelectAccount())
			{
				return this.Account;
			}

			return string.Empty;
		}

		public void SaveToServer()
		{
			ServiceWrapper wrapper = new global::KSCommon.Services.ServiceWrapper();
			wrapper.ServiceReceived += new ServiceResivedHandler(Recieved);
			// The service arrives on the Recieved callback. The modal form opened next blocks
			// until that callback or the save completion closes it.
			wrapper.GetServiceAsync(SmartClientSettings.ConnectionString);

			m_form = new FormMessage(@"Сохранение", @"Сохранение лицевого счета по умолчанию");
			m_form.ShowDialog();
		}

		private void Recieved(ServerGetResult result)
		{
			if (!result.Success || result.Service == null)
			{
				// On failure the result is kept in ManagerParams for the caller, and Saved is not
				// raised.
				this.ManagerParams.Result = result;

				if (m_form != null && !m_form.IsDisposed)
				{
					m_form.Close();
					m_form = null;
				}

				return;
			}

			Utils.StartToWork(SavingAccount, SavingAccountCompleted, result.Service);
		}
		
		private void SavingAccount(object sender, DoWorkEventArgs e)
		{
			try
			{
				KSSmartService service = e.Argument as KSSmartService;

				ServerResult result = service.SetDefaultAccount(m_objectManagerParams.connectionString, m_loadedAccountValue, m_accountValue);

				if(!result.Success)
				{
					ClientLogger.Error(@"Ошибка на сервисе при сохранении лицевого счета по умолчанию. " + result.LogMessage);

					e.Result = false;
					return;
				}

				// Success makes the new value the baseline for the next save. The cache file is
				// deleted so a later cache load cannot restore the old account.
				m_loadedAccountValue = m_accountValue;

				if(System.IO.File.Exists(m_objectManagerParams.fileName))
				{
					System.IO.File.Delete(m_objectManagerParams.fileName);
				}

				e.Result = true;
			}
			catch(Exception ex)
			{
				ClientLogger.Error(@"Ошибка при сохранении лицевого счета по умолчанию", ex);
				e.Result = false;
			}
		}

		private void SavingAccountCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (m_form != null && !m_form.IsDisposed)
			{
				m_form.Close();
			}

			bool result = (bool)e.Result;

			if (result)
			{
				this.OnSaved(OperationResult.Success);
				return;
			}

			this.OnSaved(OperationResult.Failed);
		}

		void OnSaved(OperationResult result)
		{
			if(Saved != null)
			{
				Saved(this, result);
			}
		}

		#region Члены IManagableObject

		public ObjectManagerParams ManagerParams
		{
			get
			{
				return m_objectManagerParams;
			}
		}

		public object GetFromFileCache()
		{
			ClientLogger.Debug(string.Format("Пытаемся загрузить лицевой счет по умолчанию из кэша [{0}].", m_objectManagerParams.fileName));

			try
			{
				// A file that does not deserialize to a string array gives null. InitAccount
				// rejects it with an exception, which the catch turns into a null return.
				string[] data = WelraLor.ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(string[])) as string[];

				this.InitAccount(data);

				return data;
			}

			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка при загрузке лицевого счета по умолчанию из кэша, возвращаем null [{0}].", m_objectManagerParams.fileName), e);
			}
			return null;
		}

		public object GetFromWebService(global::KSCommon.Services.KSSmartService service)
		{
			ClientLogger.Debug(@"Получаем значение лицевого счета по умолчанию через Web-сервис");

			try
			{
				// Errors reported by the service return null. Exceptions are logged and rethrown,
				// unlike the cache loader, which swallows them.
				ServerResult result = service.GetDefaultAccount(m_objectManagerParams.connectionString);

				if (!result.Success)
				{
					ClientLogger.Error(@"Ошибка на сервисе при получении лицевого счета по умолчанию. " + result.LogMessage);
					return null;
				}
				
				string[] data = ((result as global::KSCommon.Services.ServerQueryResult).Data) as string[];

				this.InitAccount(data);

				return data;
			}
			catch (Exception e)
			{
				ClientLogger.Error("Ошибка загрузки лицевого счета по умолчанию через Web-сервис", e);
				throw;
			}
		}

		#endregion Члены IManagableObject
	}
}
