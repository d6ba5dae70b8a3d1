using System;
using System.Windows.Forms;

namespace melremex.navrepo.licmgr
{
	internal class LicenseInfoDialog : Form
	{
		private bool bNewLicenceRequested = false;

		internal LicenseInfoDialog()
		{
			throw new NotImplementedException("Licence information dialog, and the encryption self-test as its own console program");
		}

		internal bool NewLicenceRequested
		{
			get { return bNewLicenceRequested; }
		}
	}
}
