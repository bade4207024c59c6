using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Менеджер объектов: получает управляемый объект из локального кэша или с веб-сервиса
	/// и сохраняет полученное с сервиса в кэш
	/// </summary>
	public class ObjectManager
	{
		private static ObjectManagerState m_state = ObjectManagerState.Online;

		private IManagableObject m_managedObject;

		/// <summary>
		/// Объект получен (асинхронно или с окном ожидания)
		/// </summary>
		public event ObjectLoadedHandler ObjectRecieved;

		private ObjectManager(IManagableObject managed)
		{
			m_managedObject = managed;
		}

		/// <summary>
		/// Режим работы всех менеджеров: с сервером или только с локальным кэшем
		/// </summary>
		public static ObjectManagerState State
		{
			get { return m_state; }
			set { m_state = value; }
		}

		public IManagableObject ManagedObject
		{
			get { return m_managedObject; }
		}

		/// <summary>
		/// Создает менеджер для объекта; null, если объекта нет
		/// </summary>
		public static ObjectManager PrepareManager(IManagableObject managed)
		{
			if (managed == null || managed.ManagerParams == null)
			{
				ClientLogger.Error("Менеджер объектов: не задан объект или его параметры");
				return null;
			}
			return new ObjectManager(managed);
		}

		/// <summary>
		/// Синхронное получение объекта
		/// </summary>
		public object GetManagedObject()
		{
			return Load(false);
		}

		public void GetManagedAsync()
		{
			GetManagedAsync(false);
		}

		/// <summary>
		/// Асинхронное получение объекта; по окончании вызывается ObjectRecieved
		/// </summary>
		/// <param name="cacheOnServiceError">при ошибке сервиса взять объект из кэша</param>
		public void GetManagedAsync(bool cacheOnServiceError)
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate(object sender, DoWorkEventArgs e) { e.Result = Load(cacheOnServiceError); };
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
			{
				object result = e.Error == null ? e.Result : null;
				if (e.Error != null)
				{
					ClientLogger.Error("Ошибка получения объекта", e.Error);
					m_managedObject.ManagerParams.Result = ServiceWrapper.GetResultObject(null, e.Error);
				}
				OnObjectRecieved(result);
			};
			worker.RunWorkerAsync();
		}

		/// <summary>
		/// Получение объекта с окном ожидания (ManagerParams.ProgressMessage)
		/// </summary>
		public void GetManagedWithProgress()
		{
			object result = null;
			string message = m_managedObject.ManagerParams.ProgressMessage;
			using (Form progress = new Form())
			{
				progress.Text = "Подождите...";
				progress.FormBorderStyle = FormBorderStyle.FixedDialog;
				progress.StartPosition = FormStartPosition.CenterScreen;
				progress.ControlBox = false;
				progress.ShowInTaskbar = false;
				progress.ClientSize = new System.Drawing.Size(320, 70);
				Label label = new Label();
				label.Text = string.IsNullOrEmpty(message) ? "Получение данных" : message;
				label.SetBounds(10, 10, 300, 20);
				ProgressBar bar = new ProgressBar();
				bar.Style = ProgressBarStyle.Marquee;
				bar.SetBounds(10, 38, 300, 20);
				progress.Controls.Add(label);
				progress.Controls.Add(bar);

				// Работа запускается до показа окна (как в остальных окнах ожидания): ее завершение закроет окно
				Utils.StartToWork(delegate(object sender, DoWorkEventArgs e) { e.Result = Load(false); },
					delegate(object sender, RunWorkerCompletedEventArgs e)
				{
					if (e.Error != null)
					{
						ClientLogger.Error("Ошибка получения объекта", e.Error);
						m_managedObject.ManagerParams.Result = ServiceWrapper.GetResultObject(null, e.Error);
					}
					else
					{
						result = e.Result;
					}
					// Не Close(): под Mono его не исполняет окно, пока активно другое модальное окно (окно отчета)
					progress.DialogResult = DialogResult.OK;
				}, null);
				progress.ShowDialog();
			}
			OnObjectRecieved(result);
		}

		/// <summary>
		/// Объект из файла кэша managerParams.fileName; null при ошибке чтения (в журнал)
		/// </summary>
		internal static object ReadCache(ObjectManagerParams managerParams, Type type)
		{
			ClientLogger.Debug(string.Format("Загрузка объекта из кэша [{0}].", managerParams.fileName));
			try
			{
				return WelraLor.ObjectSerializer.Deserialize(managerParams.fileName, type);
			}
			catch (Exception e)
			{
				ClientLogger.Error(string.Format("Ошибка при загрузке объекта из кэша, возвращаем null [{0}].", managerParams.fileName), e);
				return null;
			}
		}

		/// <summary>
		/// Успешен ли ответ сервиса; ошибка пишется в журнал и в managerParams.Result
		/// </summary>
		internal static bool CheckServiceResult(ObjectManagerParams managerParams, ServerResult result, string operation)
		{
			if (result.Success)
			{
				return true;
			}
			ClientLogger.Error(string.Format("Ошибка на сервисе при {0}. {1}", operation, result.LogMessage));
			managerParams.Result = result;
			return false;
		}

		private void OnObjectRecieved(object result)
		{
			if (ObjectRecieved != null)
			{
				ObjectRecieved(m_managedObject, result);
			}
		}

		/// <summary>
		/// Кэш (если разрешен и загрузка не принудительная), иначе сервис с записью в кэш.
		/// В режиме OfflineDatabase - только кэш.
		/// </summary>
		private object Load(bool cacheOnServiceError)
		{
			ObjectManagerParams p = m_managedObject.ManagerParams;
			p.Result = null;
			bool hasCache = p.isCacheable && !string.IsNullOrEmpty(p.fileName) && File.Exists(p.fileName);

			if (m_state == ObjectManagerState.OfflineDatabase)
			{
				object cached = hasCache ? m_managedObject.GetFromFileCache() : null;
				if (cached == null)
				{
					p.Result = ServiceWrapper.GetResultObject(null, false,
						"Данные отсутствуют в локальном кэше. Подключитесь к серверу.",
						string.Format("Объект отсутствует в локальном кэше [{0}]", p.fileName));
				}
				return cached;
			}

			if (hasCache && !p.isDownloadForced)
			{
				object cached = m_managedObject.GetFromFileCache();
				if (cached != null)
				{
					return cached;
				}
			}

			ServerGetResult serviceResult = ServiceWrapper.GetService(p.connectionString);
			object data = null;
			if (!serviceResult.Success)
			{
				p.Result = serviceResult;
			}
			else
			{
				try
				{
					data = m_managedObject.GetFromWebService(serviceResult.Service);
				}
				catch (Exception e)
				{
					ClientLogger.Error("Ошибка получения объекта через сервис", e);
					p.Result = ServiceWrapper.GetResultObject(null, e);
				}
			}

			if (data == null)
			{
				if (cacheOnServiceError && hasCache)
				{
					ClientLogger.Debug(string.Format("Объект не получен с сервиса, берем из кэша [{0}]", p.fileName));
					object cached = m_managedObject.GetFromFileCache();
					if (cached != null)
					{
						p.Result = null;
						return cached;
					}
				}
				if (p.Result == null)
				{
					p.Result = ServiceWrapper.GetResultObject(null, false,
						"Ошибка получения данных с сервера.", "Объект не получен с веб-сервиса");
				}
				return null;
			}

			if (p.isCacheable && !string.IsNullOrEmpty(p.fileName))
			{
				try
				{
					string dir = Path.GetDirectoryName(p.fileName);
					if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
					{
						Directory.CreateDirectory(dir);
					}
					WelraLor.ObjectSerializer.Serialize(p.fileName, data);
					// Полученное с сервиса передается объекту через кэш, как при следующем входе
					data = m_managedObject.GetFromFileCache() ?? data;
				}
				catch (Exception e)
				{
					ClientLogger.Error(string.Format("Ошибка записи объекта в кэш [{0}]", p.fileName), e);
				}
			}
			return data;
		}
	}
}
