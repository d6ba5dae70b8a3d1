using System;
using System.IO;

namespace melremex.navrepo.tools
{
	internal static class FileUtils
	{
		// Characters that Windows refuses in a file name; the same set is used everywhere, so a
		// repository gets the same names on any system.
		private static readonly char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

		/// <summary>
		/// Makes a name usable as a file or folder name by replacing each invalid character with
		/// an underscore.
		/// </summary>
		internal static string GetProperFileName(string s)
		{
			foreach (char c in invalidChars)
				s = s.Replace(c, '_');
			return s;
		}

		internal static string GetFileName(string path)
		{
			return Path.GetFileName(path);
		}

		internal static string GetFileNameNoExt(string path)
		{
			return Path.GetFileNameWithoutExtension(path);
		}
	}
}
