/*
 * Holds a user's accounting period: current date, begin and end, a daily-change flag and a
 * show-for index. GetData loads it through ObjectManager.PrepareManager(this), and the two
 * IManagableObject methods read either the dates.xml cache or the service. Both of those methods
 * fill the fields through InitDates from a flat JSON string. UpdatePeriodParams recomputes begin
 * and end from one chosen date at the granularity of ShowFor. Save sends the period to the server
 * in the dollar-separated form on a background thread, writes the JSON to the cache only on
 * success, and then raises Saved. Instances come only from GetDateManager, because the constructor
 * is private.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Расчетный период пользователя. GetDates возвращает сжатый текст JSON
	/// {"current":"ггггММдд","begin":"ггггММдд","end":"ггггММдд","cded":0|1,"list":n};
	/// SetDateTime принимает "current_ггггММдд$begin_...$end_...$cded_0|1$list_n". Кэш dates.xml
	/// </summary>
	public class DateManager : IManagableObject
	{
		/// <summary>
		/// Дата, от которой пересчитываются границы периода
		/// </summary>
		public enum BaseDate
		{
			CurrentDate,
			DateBeginPeriod,
			DateEndPeriod
		}

		/// <summary>
		/// Group 1 is the key, group 2 a quoted value and group 3 an unquoted token; for example
		/// "cded":1 gives key cded with group 3 equal to "1". It matches flat pairs only.
		/// </summary>
		private static readonly Regex JsonPair = new Regex("\"(\\w+)\"\\s*:\\s*(?:\"([^\"]*)\"|([^,}\\s]+))");

		private ObjectManagerParams m_managerParams;
		/// <summary>
		/// All three dates default to today until a period is loaded.
		/// </summary>
		private DateTime m_current = DateTime.Today;
		private DateTime m_begin = DateTime.Today;
		private DateTime m_end = DateTime.Today;
		private bool m_changeDateEveryDay;
		/// <summary>
		/// ShowFor is 1-based: 1 day, 2 month, 3 quarter, 4 year, matching the order of
		/// m_showForList and the cases in UpdatePeriodParams.
		/// </summary>
		private int m_showFor = 1;
		private readonly List<string> m_showForList = new List<string>(new string[] { "День", "Месяц", "Квартал", "Год" });

		/// <summary>
		/// Запись периода на сервер завершена (Success / Failed)
		/// </summary>
		public event AsyncCompletedHandler Saved;

		private DateManager()
		{
			m_managerParams = new ObjectManagerParams();
			m_managerParams.connectionString = SmartClientSettings.ConnectionString;
			m_managerParams.fileName = Mapper.FilePath("dates.xml");
			m_managerParams.isDownloadForced = SmartClientSettings.ForceDates;
		}

		public static DateManager GetDateManager()
		{
			return new DateManager();
		}

		#region Свойства

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		/// <summary>Расчетная дата</summary>
		public DateTime Current
		{
			get { return m_current; }
			set { m_current = value; }
		}

		/// <summary>Начало периода</summary>
		public DateTime Begin
		{
			get { return m_begin; }
			set { m_begin = value; }
		}

		/// <summary>Конец периода</summary>
		public DateTime End
		{
			get { return m_end; }
			set { m_end = value; }
		}

		/// <summary>Менять расчетную дату каждый день</summary>
		public bool ChangeDateEveryDay
		{
			get { return m_changeDateEveryDay; }
			set { m_changeDateEveryDay = value; }
		}

		/// <summary>"Показывать за": номер (с 1) элемента ShowForList</summary>
		public int ShowFor
		{
			get { return m_showFor; }
			set { m_showFor = value; }
		}

		public List<string> ShowForList
		{
			get { return m_showForList; }
		}

		#endregion

		#region Члены IManagableObject

		public object GetFromFileCache()
		{
			string dates = ObjectManager.ReadCache(m_managerParams, typeof(string)) as string;
			// Returns null when the cache is empty or cannot be parsed, and the cached string
			// otherwise.
			return InitDates(dates) ? dates : null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			ClientLogger.Debug("Получение расчетного периода через сервис");
			ServerResult result = service.GetDates(m_managerParams.connectionString);
			if (!ObjectManager.CheckServiceResult(m_managerParams, result, "получении расчетного периода"))
			{
				return null;
			}
			// The payload is compressed UTF-16 text, so decoding it with any other encoding would
			// garble the JSON.
			string dates = Encoding.Unicode.GetString(WelraLor.Zipper.Decompress((result as ServerQueryResult).Data as byte[]));
			if (!InitDates(dates))
			{
				// Records a failed result with both a user message and a log message, so the
				// caller can see why null came back.
				m_managerParams.Result = ServiceWrapper.GetResultObject(null, false,
					"Получен неверный расчетный период.", string.Format("Неверный формат расчетного периода [{0}]", dates));
				return null;
			}
			return dates;
		}

		#endregion

		/// <summary>
		/// Разбор JSON периода; false, если нет расчетной даты или границ периода
		/// </summary>
		private bool InitDates(string dates)
		{
			if (string.IsNullOrEmpty(dates))
			{
				return false;
			}
			// Keys are compared case-insensitively, and if a key repeats, the later value wins.
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match match in JsonPair.Matches(dates))
			{
				values[match.Groups[1].Value] = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
			}
			// Only current, begin and end are required; cded and list are optional.
			if (!values.ContainsKey("current") || !values.ContainsKey("begin") || !values.ContainsKey("end"))
			{
				return false;
			}
			m_current = WelraLor.DateTimeConverter.ConvertDT(values["current"]);
			m_begin = WelraLor.DateTimeConverter.ConvertDT(values["begin"]);
			m_end = WelraLor.DateTimeConverter.ConvertDT(values["end"]);
			string cded;
			// A missing cded means false; only "1" or "true" turn it on.
			m_changeDateEveryDay = values.TryGetValue("cded", out cded) && (cded == "1" || cded.Equals("true", StringComparison.OrdinalIgnoreCase));
			string list;
			int showFor;
			// A list value outside 1..4, such as 7, is ignored and the previous ShowFor is kept.
			if (values.TryGetValue("list", out list) && int.TryParse(list, out showFor) && showFor >= 1 && showFor <= m_showForList.Count)
			{
				m_showFor = showFor;
			}
			return true;
		}

		private string ToJson()
		{
			// The doubled braces are string.Format escapes for the literal JSON braces.
			return string.Format("{{\"current\":\"{0}\",\"begin\":\"{1}\",\"end\":\"{2}\",\"cded\":{3},\"list\":{4}}}",
				WelraLor.DateTimeConverter.ToSqlForm(m_current), WelraLor.DateTimeConverter.ToSqlForm(m_begin),
				WelraLor.DateTimeConverter.ToSqlForm(m_end), m_changeDateEveryDay ? 1 : 0, m_showFor);
		}

		/// <summary>
		/// Синхронное получение периода (кэш или сервис); при смене даты каждый день расчетная дата - сегодня
		/// </summary>
		public void GetData()
		{
			ObjectManager manager = ObjectManager.PrepareManager(this);
			// On failure the fields keep their previous values, which are today's date on a fresh
			// instance.
			if (manager.GetManagedObject() == null)
			{
				ClientLogger.Error("Не удалось получить расчетный период");
				return;
			}
			// With daily change on, a loaded current date is replaced by today and the bounds are
			// rebuilt around it.
			if (m_changeDateEveryDay)
			{
				m_current = DateTime.Today;
				UpdatePeriodParams(BaseDate.CurrentDate);
			}
		}

		/// <summary>
		/// Пересчет границ периода ("Показывать за": день, месяц, квартал, год) от выбранной даты
		/// </summary>
		public void UpdatePeriodParams(BaseDate baseDate)
		{
			DateTime date = baseDate == BaseDate.CurrentDate ? m_current : (baseDate == BaseDate.DateBeginPeriod ? m_begin : m_end);
			switch (m_showFor)
			{
				case 2:
					m_begin = new DateTime(date.Year, date.Month, 1);
					// The month end is the first day of the next month minus one day, so February
					// ends on the 29th in a leap year.
					m_end = m_begin.AddMonths(1).AddDays(-1);
					break;
				case 3:
					// Rounds the month down to the first month of its quarter; for example month 8
					// gives (7)/3*3+1 = 7, and the end is the last day of month 9.
					m_begin = new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
					m_end = m_begin.AddMonths(3).AddDays(-1);
					break;
				case 4:
					m_begin = new DateTime(date.Year, 1, 1);
					m_end = new DateTime(date.Year, 12, 31);
					break;
				// ShowFor 1, or any unknown value, gives a single-day period on the base date.
				default:
					m_begin = date;
					m_end = date;
					break;
			}
		}

		/// <summary>
		/// Асинхронная запись периода на сервер и в кэш; по окончании - событие Saved
		/// </summary>
		public void Save()
		{
			// Both strings are built on the calling thread before the worker starts, so later
			// edits to the properties do not change what is sent.
			string dateTimes = string.Format("current_{0}$begin_{1}$end_{2}$cded_{3}$list_{4}",
				WelraLor.DateTimeConverter.ToSqlForm(m_current), WelraLor.DateTimeConverter.ToSqlForm(m_begin),
				WelraLor.DateTimeConverter.ToSqlForm(m_end), m_changeDateEveryDay ? 1 : 0, m_showFor);
			string json = ToJson();
			BackgroundWorker worker = new BackgroundWorker();
			worker.DoWork += delegate(object sender, DoWorkEventArgs e)
			{
				ServerGetResult serviceResult = ServiceWrapper.GetService(m_managerParams.connectionString);
				if (!serviceResult.Success)
				{
					e.Result = serviceResult;
					return;
				}
				ServerResult result = serviceResult.Service.SetDateTime(m_managerParams.connectionString, dateTimes);
				if (result.Success)
				{
					// The cache is written only after the server accepts the period, so it never
					// holds a period the server rejected.
					WelraLor.ObjectSerializer.Serialize(m_managerParams.fileName, json);
				}
				e.Result = result;
			};
			worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
			{
				// Reading e.Result when e.Error is set would throw, which is why Error is checked
				// first.
				ServerResult result = e.Error == null ? e.Result as ServerResult : null;
				if (e.Error != null)
				{
					ClientLogger.Error("Ошибка записи расчетного периода", e.Error);
				}
				else if (!result.Success)
				{
					ClientLogger.Error("Ошибка на сервисе при записи расчетного периода. " + result.LogMessage);
				}
				if (Saved != null)
				{
					// When Save is called from the UI thread, this handler and the Saved event run
					// back on that thread; Saved gets Failed for an exception or an unsuccessful
					// result.
					Saved(this, result != null && result.Success ? OperationResult.Success : OperationResult.Failed);
				}
			};
			worker.RunWorkerAsync();
		}
	}
}
