using System;
using System.Diagnostics;

namespace melremex.navrepo.tools
{
	internal static class WinUtils
	{
		internal static string GetOSName()
		{
			return Environment.OSVersion.ToString();
		}

		/// <summary>
		/// Hands the file to the shell, which runs or opens it.
		/// </summary>
		internal static void RunShellProcess(string sFile, string sArgs)
		{
			ProcessStartInfo info = new ProcessStartInfo(sFile, sArgs != null ? sArgs : string.Empty);
			// Mono's shell runs only executable files; the desktop's opener takes the others.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				info = new ProcessStartInfo("xdg-open", "\"" + sFile + "\"");
			info.UseShellExecute = true;
			Process.Start(info);
		}

		/// <summary>
		/// Opens the address or file in the default browser.
		/// </summary>
		internal static void RunUrlProcess(string sUrl)
		{
			RunShellProcess(sUrl, null);
		}
	}
}
