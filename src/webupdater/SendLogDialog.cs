using System;
using System.Windows.Forms;

namespace melremex.navrepo.webupdater
{
	internal class SendLogDialog : Form
	{
		internal SendLogDialog(string sMessage)
		{
			throw new NotImplementedException("Web services stand-in: update check and download, new-version notice, feedback, send log, manuals");
		}
	}
}
