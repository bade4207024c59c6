// Stand-in for the Infragistics WinForms controls (Infragistics.Shared): the common part of the
// stand-in's collections (count, index and typed enumeration over a list).
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Shared
{
	public abstract class ItemsCollection<T> : IEnumerable<T>
	{
		protected readonly List<T> List = new List<T>();

		public int Count { get { return List.Count; } }

		public T this[int index] { get { return List[index]; } }

		public IEnumerator<T> GetEnumerator()
		{
			return List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}
}
