/*
 * Immutable pair of display text and value, where the value can only be given as a string or a
 * DateTime.
 */
using System;

namespace LanvoNo.SmartBudget.KSCommon
{
	/// <summary>
	/// Содержимое элемента управления: текст и значение.
	/// </summary>
	public class ControlContent
	{
		public string Text { get; private set; }
		public object Value { get; private set; }

		public ControlContent(string text, string value)
		{
			Text = text;
			Value = value;
		}

		public ControlContent(string text, DateTime value)
		{
			Text = text;
			Value = value;
		}
	}
}
