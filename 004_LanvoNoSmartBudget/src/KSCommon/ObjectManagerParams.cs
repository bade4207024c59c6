using KSCommon.Services;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Параметры получения управляемого объекта
	/// </summary>
	public class ObjectManagerParams
	{
		public ObjectManagerParams()
		{
			isCacheable = true;
		}

		/// <summary>Строка соединения, передаваемая веб-сервису</summary>
		public string connectionString { get; set; }

		/// <summary>Файл локального кэша объекта</summary>
		public string fileName { get; set; }

		/// <summary>Объект сохраняется в кэш и читается из него</summary>
		public bool isCacheable { get; set; }

		/// <summary>Всегда загружать с сервиса, минуя кэш</summary>
		public bool isDownloadForced { get; set; }

		/// <summary>Аргументы операции</summary>
		public string[] operationArguments { get; set; }

		/// <summary>Текст окна ожидания</summary>
		public string ProgressMessage { get; set; }

		/// <summary>Результат последнего обращения к сервису</summary>
		public ServerResult Result { get; set; }
	}
}
