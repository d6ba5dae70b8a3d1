using System;
using System.Collections.Generic;
using System.Data;
using melremex.navrepo.database.providers;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Lists the databases of the server in dbInfo. The connection names no database (the login's
	/// default one is used), so the database typed so far need not exist.
	/// </summary>
	internal class SelectDatabaseDialog : SelectListDialog
	{
		private IDatabaseProvider provider;
		private DatabaseInfo dbInfo;

		internal SelectDatabaseDialog(IDatabaseProvider provider, DatabaseInfo dbInfo) : base("Select Database")
		{
			this.provider = provider;
			this.dbInfo = dbInfo;
		}

		internal string SelectedDatabase
		{
			get { return SelectedItem; }
			set { SelectedItem = value; }
		}

		protected override List<string> LoadItems()
		{
			using (IDbConnection conn = provider.GetDbConnecttion(provider.GetDbConnectionString(dbInfo, String.Empty)))
			{
				conn.Open();
				return provider.GetDatabaseNames(conn);
			}
		}
	}
}
