namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Параметры загрузки/сохранения объекта настроек
	/// </summary>
	public class SettingsManagerParams
	{
		public SettingsManagerParams()
		{
		}

		/// <summary>Строка соединения</summary>
		public string connectionString { get; set; }

		/// <summary>Обращаться к БД напрямую, минуя веб-сервис</summary>
		public bool isDirectAccess { get; set; }
	}
}
