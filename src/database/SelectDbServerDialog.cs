using System;
using System.Windows.Forms;

namespace melremex.navrepo.database
{
	internal class SelectDbServerDialog : Form
	{
		private string sSelectedServer;

		internal SelectDbServerDialog(string dbProviderName)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal string SelectedServer
		{
			get { return sSelectedServer; }
			set { sSelectedServer = value; }
		}
	}
}
