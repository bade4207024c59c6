using System.Windows.Forms;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Показывает, чем параметры, при которых сохранены локальные данные, отличаются от текущих,
	/// и спрашивает, загружать ли их. Да - DialogResult.Yes.
	/// </summary>
	public partial class FormLoadCompare : Form
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="differences">Строки {параметр, сохраненное значение, текущее значение}</param>
		public FormLoadCompare(string[][] differences)
		{
			InitializeComponent();
			foreach (string[] row in differences)
			{
				diffList.Items.Add(new ListViewItem(row));
			}
		}
	}
}
