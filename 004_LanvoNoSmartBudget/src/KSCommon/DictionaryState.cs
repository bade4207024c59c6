namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Состояние справочника после выбора/проверки значения
	/// </summary>
	public enum DictionaryState
	{
		/// <summary>Значения не найдены</summary>
		Empty,
		/// <summary>Найдена ровно одна запись</summary>
		Okay,
		/// <summary>Найдено несколько записей</summary>
		MultiRow,
		NotCorrect = Empty,
		Found = Okay,
		Ambigous = MultiRow,
		ContainsOneElement = Okay,
		ContainsMoreThanOneElement = MultiRow,
		OneRecord = Okay,
		MoreRecords = MultiRow
	}
}
