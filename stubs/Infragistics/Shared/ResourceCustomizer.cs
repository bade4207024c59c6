// Stand-in for the Infragistics WinForms controls (Infragistics.Shared): the customizer of the
// controls' built-in texts. The stand-in keeps the strings the client sets.
using System.Collections.Generic;

namespace Infragistics.Shared
{
	public class ResourceCustomizer
	{
		private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();

		public void SetCustomizedString(string resourceName, string customizedText)
		{
			m_strings[resourceName] = customizedText;
		}

	}
}
