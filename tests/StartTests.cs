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

		private static T WaitFor<T>(Func<T> get) where T : class
		{
			for (int i = 0; i < 300; i++)
			{
				T t = get();
				if (t != null) return t;
				Thread.Sleep(100);
			}
			throw new TimeoutException();
		}

		private static void Click(Form form, string sName)
		{
			form.Invoke(new MethodInvoker(() =>
			{
				Control ctl = form.Controls.Find(sName, true).FirstOrDefault();
				if (ctl != null)
					((Button)ctl).PerformClick();
				else
					((ToolStripMenuItem)form.MainMenuStrip.Items.Find(sName, true)[0]).PerformClick();
			}));
		}

		[Fact]
		public void StartShowsConnectDialogOnlyOnceAndExitSavesSettings()
		{
			Thread ui = new Thread(Program.Main);
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();

			Form frame = WaitFor(() => Globals.mainForm != null && Globals.mainForm.Visible ? Globals.mainForm : null);
			Assert.Equal("NavRepository 1.0", frame.Text);
			// With no database in the settings, the connect dialog opens by itself.
			Form connect = WaitFor(() => Application.OpenForms.OfType<DbConnectDialog>().FirstOrDefault());

			// A second start while the first runs ends at once, without a window.
			Process second = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe") + "\"") { UseShellExecute = false });
			Assert.True(second.WaitForExit(20000));
			Assert.Equal(0, second.ExitCode);

			Click(connect, "btnCancel");
			Click(frame, "menuNavisionExit");
			Assert.True(ui.Join(20000));
			Assert.True(File.Exists(Path.Combine(sUserDir, "settings.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "projects.xml")));
			Assert.True(File.Exists(Path.Combine(sUserDir, "log", "navrepo.log")));
		}
	}
}
