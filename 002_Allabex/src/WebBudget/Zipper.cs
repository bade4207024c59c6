/*
 * Writes the files in sourceDirectory that match fileFilter into a new zip archive at zipFileName
 * through SharpZipLib's FastZip, optionally including subdirectories.
 */
using ICSharpCode.SharpZipLib.Zip;
namespace Allabex.Reports.WebBudget
{
	/// <summary>
	/// Summary description for Zipper.
	/// </summary>
	public sealed class Zipper
	{
		public static void compress(string zipFileName, string sourceDirectory, bool recurse, string fileFilter)
		{
			FastZip fz = new FastZip();
			fz.CreateZip(zipFileName, sourceDirectory, recurse, fileFilter);
		}
	}
}
