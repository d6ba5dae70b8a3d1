using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Lists the servers the provider's ADO.NET factory finds on the network (Mono has no
	/// enumerator: the dialog then says so and keeps the typed server).
	/// </summary>
	internal class SelectDbServerDialog : SelectListDialog
	{
		private string sDbProviderName;

		internal SelectDbServerDialog(string dbProviderName) : base("Select Database Server")
		{
			this.sDbProviderName = dbProviderName;
		}

		internal string SelectedServer
		{
			get { return SelectedItem; }
			set { SelectedItem = value; }
		}

		protected override List<string> LoadItems()
		{
			DbDataSourceEnumerator enumerator = DbProviderFactories.GetFactory(sDbProviderName).CreateDataSourceEnumerator();
			if (enumerator == null)
				throw new NotSupportedException(sDbProviderName);
			List<string> alServers = new List<string>();
			foreach (DataRow row in enumerator.GetDataSources().Rows)
			{
				// A named instance is addressed as "server\instance".
				string sServer = row["ServerName"].ToString();
				string sInstance = row["InstanceName"].ToString();
				alServers.Add(sInstance.Length > 0 ? sServer + @"\" + sInstance : sServer);
			}
			return alServers;
		}
	}
}
