using System;
using System.Windows.Forms;

namespace melremex.navrepo.webupdater
{
	internal class ShowManualsDialog : Form
	{
		internal ShowManualsDialog()
		{
			throw new NotImplementedException("Web services stand-in: update check and download, new-version notice, feedback, send log, manuals");
		}
	}
}
