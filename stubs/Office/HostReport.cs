// Stand-in for Microsoft Office (Excel and Word host programs): nothing of Office runs here, the
// stand-in only reports on stderr what the program asked the host program to open or fill in.
using System;

namespace Microsoft.Office.Interop
{
    internal static class HostReport
    {
        internal static void Say(string host, string what)
        {
            Console.Error.WriteLine("{0} (stand-in, Office is not installed): {1}", host, what);
        }
    }
}
