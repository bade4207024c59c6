using System;
using System.Collections.Generic;
using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Расчетный период пользователя (GetDates / SetDateTime), кэш dates.xml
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

		private ObjectManagerParams m_managerParams;
		private DateTime m_current = DateTime.Today;
		private DateTime m_begin = DateTime.Today;
		private DateTime m_end = DateTime.Today;
		private bool m_changeDateEveryDay;
		private int m_showFor = 1;
		private List<string> m_showForList = new List<string>();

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

		public ObjectManagerParams ManagerParams
		{
			get { return m_managerParams; }
		}

		public DateTime Current
		{
			get { return m_current; }
			set { m_current = value; }
		}

		public DateTime Begin
		{
			get { return m_begin; }
			set { m_begin = value; }
		}

		public DateTime End
		{
			get { return m_end; }
			set { m_end = value; }
		}

		public bool ChangeDateEveryDay
		{
			get { return m_changeDateEveryDay; }
			set { m_changeDateEveryDay = value; }
		}

		public int ShowFor
		{
			get { return m_showFor; }
			set { m_showFor = value; }
		}

		public List<string> ShowForList
		{
			get { return m_showForList; }
		}

		public void GetData()
		{
		}

		public void Save()
		{
		}

		public void UpdatePeriodParams(BaseDate baseDate)
		{
		}

		public object GetFromFileCache()
		{
			return null;
		}

		public object GetFromWebService(KSSmartService service)
		{
			return null;
		}
	}
}
