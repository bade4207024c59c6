using Infragistics.Win.UltraWinGrid;

namespace LanvoNo.SmartBudget.Classes
{
	/// <summary>
	/// Выделение строк и ссылки документов на гриде.
	/// </summary>
	public static class GridUtilities
	{
		public static void LocalizeUltraGridStrings()
		{
		}

		public static void UnSelectAll(UltraGrid grid)
		{
		}

		public static void InverseSelection(UltraGrid grid)
		{
		}

		public static void CheckBeetweenSelected(UltraGrid grid)
		{
		}

		public static object GetAllLinks(DocumentList list, UltraGrid grid)
		{
			return null;
		}

		public static object GetSelectedLinks(DocumentList list, UltraGrid grid)
		{
			return null;
		}

		public static object GetActiveLink(DocumentList list, UltraGrid grid)
		{
			return null;
		}

		public static void BlockRowsByLinks(UltraGrid grid, string column, string[] links)
		{
		}

		public static UltraGridRow[] GetRowsByLinks(UltraGrid grid, string column, string[] links)
		{
			return null;
		}

		public static void MoveCandidates(WGrid source, WGrid destination)
		{
		}
	}
}
