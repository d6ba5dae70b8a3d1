using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class StartTests
	{
		private readonly string sUserDir = Path.Combine(TestEnvironment.UserProfile, Globals.g_appDirName);

		[Fact]
		public void StartShowsConnectDialogOnlyOnceAndExitSavesSettings()
		{
			// A start with no settings and no projects, whatever the tests before left there.
			File.Delete(Path.Combine(sUserDir, "settings.xml"));
			File.Delete(Path.Combine(sUserDir, "projects.xml"));
			Thread ui = new Thread(Program.Main);
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();

			// With no database in the settings, the connect dialog opens by itself.
			Form connect = UiDriver.WaitFor(() => Application.OpenForms.OfType<DbConnectDialog>().FirstOrDefault());
			Form frame = Globals.mainForm;
			Assert.Equal("NavRepository 1.0", frame.Text);

			// A second start while the first runs ends at once, without a window.
			Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe") + "\"") { UseShellExecute = false });
			Assert.True(second.WaitForExit(60000), "second start still running");
			Assert.Equal(0, second.ExitCode);

			UiDriver.Click(connect, "btnCancel");
			UiDriver.Click(frame, "menuNavisionExit");
			Assert.True(ui.Join(60000), "program did not end");
			// The closed window stays in Globals; the tests after this one run without it.
			Globals.mainForm = null;
			Assert.True(File.Exists(Path.Combine(sUserDir, "settings.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "projects.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "log", "navrepo.log")));
		}
	}
}
