using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Starts the program as a person does, in its own process, and drives its windows with
	/// xdotool on the test's X display.
	/// </summary>
	public class StartTests
	{
		private readonly string sProfile = Path.Combine(TestEnvironment.UserProfile, "start");

		private Process StartProgram()
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe") + "\"");
			info.UseShellExecute = false;
			info.EnvironmentVariables["USERPROFILE"] = sProfile;
			return Process.Start(info);
		}

		private static string Xdotool(string sArgs)
		{
			// A search can fail while a window closes under it; it is then run again.
			for (int i = 0; ; i++)
			{
				ProcessStartInfo info = new ProcessStartInfo("xdotool", sArgs);
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				info.RedirectStandardError = true;
				using (Process xdo = Process.Start(info))
				{
					string sOut = xdo.StandardOutput.ReadToEnd();
					Assert.True(xdo.WaitForExit(60000), "xdotool " + sArgs);
					if (xdo.ExitCode == 0 || i == 5)
						return sOut.Trim();
				}
				Thread.Sleep(500);
			}
		}

		[Fact]
		public void StartShowsConnectDialogOnlyOnceAndExitSavesSettings()
		{
			if (Directory.Exists(sProfile))
				Directory.Delete(sProfile, true);
			Directory.CreateDirectory(sProfile);
			Process program = StartProgram();
			try
			{
				// With no database in the settings, the connect dialog opens by itself; Esc cancels it.
				string sConnect = Xdotool("search --sync --onlyvisible --name \"^Connect to Database$\"");
				Xdotool("windowactivate --sync " + sConnect + " key Escape");
				string sFrame = Xdotool("search --sync --onlyvisible --name \"^NavRepository 1.0$\"");

				// A second start while the first runs ends at once, without a window.
				Process second = StartProgram();
				Assert.True(second.WaitForExit(60000), "second start still running");
				Assert.Equal(0, second.ExitCode);

				// Navision > Exit, the menu's last item.
				Xdotool("windowactivate --sync " + sFrame + " mousemove --window " + sFrame + " --sync 40 12 click 1");
				Thread.Sleep(1000);
				Xdotool("key Up Return");
				Assert.True(program.WaitForExit(60000), "program did not end");
				Assert.Equal(0, program.ExitCode);
			}
			finally
			{
				if (!program.HasExited)
					program.Kill();
			}
			string sUserDir = Path.Combine(sProfile, Globals.g_appDirName);
			Assert.True(File.Exists(Path.Combine(sUserDir, "settings.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "projects.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "log", "navrepo.log")));
		}
	}
}
