using System;
using System.Windows.Forms;

namespace melremex.navrepo.webupdater
{
	internal class SendFeedbackDialog : Form
	{
		internal SendFeedbackDialog(string sEmail, string sMessage, Exception ex)
		{
			throw new NotImplementedException("Web services stand-in: update check and download, new-version notice, feedback, send log, manuals");
		}
	}
}
