/*
 * Drives SettingsDialog through its own OK button and checks the values after a fresh
 * ClientSettings.LoadSettings. Each assert therefore tests what was saved to and read back from
 * the settings file, not the values held in memory.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.settings;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Options > Settings (job 34): the dialog's OK saves settings.xml, and a new load reads them back.
	/// </summary>
	public class SettingsTests
	{
		public SettingsTests()
		{
			Assert.NotNull(TestEnvironment.UserProfile);
			ClientSettings.LoadSettings();
		}

		/// <summary>Shows the settings dialog, lets fill change its controls, then presses OK.</summary>
		private static void RunDialog(Action<Form> fill)
		{
			EventHandler onIdle = null;
			onIdle = (s, e) =>
			{
				Form dlg = Application.OpenForms.OfType<SettingsDialog>().FirstOrDefault();
				if (dlg == null)
					return;
				Application.Idle -= onIdle;
				fill(dlg);
				((Button)dlg.Controls.Find("btnOK", true)[0]).PerformClick();
			};
			Application.Idle += onIdle;
			using (SettingsDialog dlg = new SettingsDialog())
				Assert.Equal(DialogResult.OK, dlg.ShowDialog());
		}

		private static T Find<T>(Form dlg, string sName) where T : Control
		{
			// The search also looks inside nested controls such as tab pages; [0] throws when no
			// control has that name.
			return (T)dlg.Controls.Find(sName, true)[0];
		}

		[Fact]
		public void SettingsChangedInTheDialogHoldAfterALoad()
		{
			RunDialog(dlg =>
			{
				Find<CheckBox>(dlg, "cbLimitHistory").Checked = true;
				Find<NumericUpDown>(dlg, "numKeepHistoryDays").Value = 30;
				Find<CheckBox>(dlg, "cbAllowObjRename").Checked = true;
				Find<TextBox>(dlg, "txtHttpProxyUrl").Text = "http://127.0.0.1:8080";
			});

			ClientSettings.LoadSettings();
			Assert.Equal(30, AppSettings.KeepHistoryDays);
			Assert.True(AppSettings.IsAllowObjRename);
			Assert.Equal("http://127.0.0.1:8080", AppSettings.HttpProxyUri);
		}

		[Fact]
		public void ProxyAddressGetsTheHttpSchemeOnlyWithoutOne()
		{
			foreach (string sTyped in new string[] { "127.0.0.1:8080", "https://127.0.0.1:8443" })
			{
				RunDialog(dlg =>
				{
					TextBox txt = Find<TextBox>(dlg, "txtHttpProxyUrl");
					Find<TabControl>(dlg, "tabOptions").SelectedIndex = 2;
					txt.Focus();
					txt.Text = sTyped;
					Find<Button>(dlg, "btnOK").Focus();
				});
				ClientSettings.LoadSettings();
				Assert.Equal(sTyped.StartsWith("https") ? sTyped : "http://" + sTyped, AppSettings.HttpProxyUri);
			}
		}

		[Fact]
		public void UnlimitedHistoryIsKeptAsMaxValue()
		{
			AppSettings.KeepHistoryDays = 30;
			// Unchecking the limit must store int.MaxValue in place of the 30 days set just
			// before.
			RunDialog(dlg => Find<CheckBox>(dlg, "cbLimitHistory").Checked = false);

			ClientSettings.LoadSettings();
			Assert.Equal(int.MaxValue, AppSettings.KeepHistoryDays);
		}
	}
}
