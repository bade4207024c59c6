using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

namespace LanvoNo.SmartBudget.Forms
{
	/// <summary>
	/// Состояние узла в дереве документов
	/// </summary>
	[Flags()]
	enum NodeState
	{
		/// <summary>
		/// По умолчанию - ничего не делаем
		/// </summary>
		None = 0x0001,
		/// <summary>
		/// Выгрузить в текстовый файл, удалить издержки из системы
		/// </summary>
		Delete = 0x0002,
		/// <summary>
		/// Выгрузить в текстовый файл
		/// </summary>
		Unload = 0x0004,
		/// <summary>
		/// Выгрузить и удалить
		/// </summary>
		All = 0x0007
	}
	/// <summary>
	/// Делегат метода выставления статуса элемента
	/// </summary>
	/// <param name="node">Элемент дерева документов</param>
	/// <param name="state">Выставленное значение</param>
	delegate void NodeStateHandler(UltraTreeNode node, NodeState state);
}
