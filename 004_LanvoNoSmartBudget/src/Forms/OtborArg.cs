namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Параметры кнопки отбора: справочник, код элемента отчета и отобранные ссылки.
	/// </summary>
	public class OtborArg
	{
		private string m_dictCode;
		private string m_repCode;
		private string m_link;
		private string m_otborArr;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="dictCode">Код справочника отбора</param>
		/// <param name="repCode">Код элемента отчета (имя контрола)</param>
		/// <param name="link">Ссылка элемента отчета</param>
		/// <param name="otborArr">Отобранные ссылки через запятую</param>
		public OtborArg(string dictCode, string repCode, string link, string otborArr)
		{
			m_dictCode = dictCode;
			m_repCode = repCode;
			m_link = link;
			m_otborArr = otborArr;
		}

		/// <summary>
		/// Код справочника отбора
		/// </summary>
		public string dictCode
		{
			get { return m_dictCode; }
		}

		/// <summary>
		/// Код элемента отчета
		/// </summary>
		public string repCode
		{
			get { return m_repCode; }
		}

		/// <summary>
		/// Отобранные ссылки через запятую
		/// </summary>
		public string OtborArr
		{
			get { return m_otborArr; }
			set { m_otborArr = value; }
		}
	}
}
