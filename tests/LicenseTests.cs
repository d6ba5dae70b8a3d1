/*
 * Opens the license info dialog after setting registration values in AppSettings. The test reads
 * the dialog's private list view through reflection and checks the shown rows, among them the
 * vendor text for the vendor ID and the expired marker for an expiry date in the past. The
 * settings are loaded again in finally, so the registration values never outlive the test.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.licmgr;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class LicenseTests
	{
		[Fact]
		public void LicenseInfo_ShowsTheRegistrationOfTheSettings()
		{
			string sUserProfile = TestEnvironment.UserProfile;
			ClientSettings.LoadSettings();
			AppSettings.ProRegName = "Jane Doe";
			AppSettings.ProOrderNo = "A-1001";
			AppSettings.ProVendorID = 6;
			AppSettings.ProExpDate = new DateTime(2001, 2, 3);
			try
			{
				using (LicenseInfoDialog dlg = new LicenseInfoDialog())
				{
					dlg.Show();
					ListView lstInfo = (ListView)typeof(LicenseInfoDialog).GetField("lstInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
					// Each row is flattened to "caption=value" from its first two columns, so
					// Assert.Contains can match whole rows.
					string[] asInfo = lstInfo.Items.Cast<ListViewItem>().Select(item => item.Text + "=" + item.SubItems[1].Text).ToArray();
					dlg.Close();

					Assert.Contains("Name=Jane Doe", asInfo);
					Assert.Contains("Order No.=A-1001", asInfo);
					Assert.Contains("Vendor=" + LangUtils.GetResString("lmVendorBankTransfer"), asInfo);
					Assert.Contains("Expires=" + new DateTime(2001, 2, 3).ToShortDateString() + " - " + LangUtils.GetResString("lmLicenseExpired"), asInfo);
					// The dialog was closed without asking for a new license, so the flag stays
					// false.
					Assert.False(dlg.NewLicenceRequested);
				}
			}
			finally
			{
				// Drops the registration set above, so no later test saves it.
				ClientSettings.LoadSettings();
			}
		}
	}
}
