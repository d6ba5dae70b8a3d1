using System;
using System.Windows.Forms;
using melremex.navrepo.database.providers;

namespace melremex.navrepo.database
{
	internal class SelectDatabaseDialog : Form
	{
		private string sSelectedDatabase;

		internal SelectDatabaseDialog(IDatabaseProvider provider, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal string SelectedDatabase
		{
			get { return sSelectedDatabase; }
			set { sSelectedDatabase = value; }
		}
	}
}
