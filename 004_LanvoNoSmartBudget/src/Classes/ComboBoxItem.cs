namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Класс описывающий содержимое элемента комбобокса
    /// </summary>
    public class ComboBoxItem
    {
        /// <summary>
        /// Значение элемента (истинное)
        /// </summary>
        public string Key { get { return m_itemKey; } }
        private string m_itemKey = "";
        /// <summary>
        /// Значение элемента (для вывода)
        /// </summary>
        public string Text { get { return m_itemValue; } }
        private string m_itemValue = "";

        /// <summary>
        /// Конструктор
        /// </summary>
        public ComboBoxItem(string key, string value)
        {
            m_itemKey = key;
            m_itemValue = value;
        }

        /// <summary>
        /// Переопределенная функция ToString, для правильной работы элемента
        /// </summary>
        public override string ToString()
        {
            // Combo boxes show an item's ToString, so the display text appears while Key stays
            // available to the caller.
            return m_itemValue;
        }
    }
}
