// Stand-in for the Infragistics WinForms controls (Infragistics.Win): value lists, items of
// combo editors, option sets and drop-down grid columns (a data value shown by a display text).
using System;
using Infragistics.Shared;

namespace Infragistics.Win
{
	public interface IValueList
	{
		object GetValue(int index);
	}

	public class ValueListItem
	{
		public ValueListItem()
		{
		}

		public ValueListItem(object dataValue, string displayText)
		{
			DataValue = dataValue;
			DisplayText = displayText;
		}

		public object DataValue { get; set; }

		private string m_displayText;
		public string DisplayText
		{
			get { return m_displayText ?? (DataValue == null ? string.Empty : DataValue.ToString()); }
			set { m_displayText = value; }
		}

		public override string ToString()
		{
			return DisplayText;
		}
	}

	public class ValueListItemsCollection : ItemsCollection<ValueListItem>
	{

		// Raised when items are added or removed, so a control showing them can refill.
		internal event EventHandler Changed;

		public int Add(ValueListItem item)
		{
			List.Add(item);
			OnChanged();
			return List.Count - 1;
		}

		public ValueListItem Add(object dataValue)
		{
			return Add(dataValue, dataValue == null ? string.Empty : dataValue.ToString());
		}

		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			Add(item);
			return item;
		}

		public void AddRange(ValueListItem[] items)
		{
			List.AddRange(items);
			OnChanged();
		}

		public void Clear()
		{
			List.Clear();
			OnChanged();
		}

		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	public class ValueList : IValueList
	{
		private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();

		public ValueListItemsCollection ValueListItems { get { return m_items; } }

		public object GetValue(int index)
		{
			return m_items[index].DataValue;
		}

		// The display text of the item holding the given data value, or null.
		internal string GetText(object dataValue)
		{
			foreach (ValueListItem item in m_items)
				if (object.Equals(item.DataValue, dataValue) || (item.DataValue != null && dataValue != null && item.DataValue.ToString() == dataValue.ToString()))
					return item.DisplayText;
			return null;
		}
	}
}
