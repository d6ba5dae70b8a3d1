/*
 * Holds the connection and repository settings for one database as a mutable set of values that
 * other code reads and writes through properties. The constructor seeds the connection fields from
 * the default provider's own defaults, so creating an instance runs the provider factory's scan.
 * Values the provider does not supply keep their field initializers. ToString builds a one-line
 * label, and IsValidInfo checks only that server and database are non-empty.
 */
#region Using Directives

using System.IO;

using melremex.navrepo.database.providers;
using melremex.navrepo.tools;
using melremex.navrepo.localdb;
using melremex.navrepo.settings;

#endregion

namespace melremex.navrepo.database
{
	public class DatabaseInfo
	{
		// Provider properties
		private string _dbProviderName = string.Empty;

		// Database properties
		private string _dbServer = "localhost";
		/// <summary>
		/// An empty port means no port; ToString then leaves out the colon part.
		/// </summary>
		private string _dbPort = string.Empty;
		private string _dbUser = string.Empty;
		private string _dbPass = string.Empty;
		private string _dbDatabase = string.Empty;
		private string _dbCompanyName = string.Empty;
		/// <summary>
		/// The constructor overwrites these three flags with the provider's defaults whenever the
		/// default provider is found.
		/// </summary>
		private bool _dbUseWinAuth = false;
		private bool _dbUseTcpConn = true;
		private bool _dbUseSpecPort = false;

		// Repository properties
		private string _navLocalObjsPath = string.Empty;

		private bool _navSyncUnmodifiedObjs = true;

		private bool _navSyncTableObjs = true;
		/// <summary>
		/// Table data sync starts off, while the other sync options start on.
		/// </summary>
		private bool _navSyncTableDataObjs = false;

		private bool _navSyncObjDefs = true;


		public DatabaseInfo() 
		{
			// Taking the name does not scan providers, but the lookup on the next line does.
			this._dbProviderName = DatabaseProviderFactory.GetDefaultDatabaseProviderName();
			IDatabaseProvider dbProvider = 
				DatabaseProviderFactory.GetDatabaseProviderByDescrName(this._dbProviderName);
			// A null result, such as when no provider is registered under the default name, leaves
			// every connection field at its initializer.
			if (dbProvider != null) 
			{
				this._dbUser = dbProvider.GetDefaultUsername();
				this._dbPass = dbProvider.GetDefaultPassword();
				this._dbUseWinAuth = dbProvider.IsByDefaultUseWinAuth();
				this._dbUseTcpConn = dbProvider.IsByDefaultUseTcpConn();
				this._dbUseSpecPort = dbProvider.IsByDefaultUseSpecPort();

				string sDefDbInst = dbProvider.GetDefaultDbInstance();
				if (sDefDbInst != null && sDefDbInst.Length > 0) 
				{
					// Appends a named instance after a backslash; for example, instance INST gives
					// localhost\INST.
					this._dbServer = this._dbServer + @"\" + sDefDbInst;
				}
			}
			// The path ends with a separator, so a relative name can be appended directly.
			this._navLocalObjsPath = AppSettings.BaseRepositoryPath + Path.DirectorySeparatorChar;
		}

		public string dbProviderName 
		{
			get 
			{
				return _dbProviderName;
			}
			set 
			{
				this._dbProviderName = value;
			}
		}

		public string dbServer 
		{
			get 
			{
				return _dbServer;
			}
			set 
			{
				this._dbServer = value;
			}
		}

		public string dbPort 
		{
			get 
			{
				return _dbPort;
			}
			set 
			{
				this._dbPort = value;
			}
		}

		public string dbUser 
		{
			get 
			{
				return _dbUser;
			}
			set 
			{
				this._dbUser = value;
			}
		}

		public string dbPass 
		{
			get 
			{
				return _dbPass;
			}
			set 
			{
				this._dbPass = value;
			}
		}

		public string dbDatabase 
		{
			get 
			{
				return _dbDatabase;
			}
			set 
			{
				this._dbDatabase = value;
			}
		}

		public string dbCompanyName 
		{
			get 
			{
				return _dbCompanyName;
			}
			set 
			{
				this._dbCompanyName = value;
			}
		}

		public bool dbUseWinAuth 
		{
			get 
			{
				return this._dbUseWinAuth;
			}
			set 
			{
				this._dbUseWinAuth = value;
			}
		}

		public bool dbUseTcpConn 
		{
			get 
			{
				return _dbUseTcpConn;
			}
			set 
			{
				this._dbUseTcpConn = value;
			}
		}

		public bool dbUseSpecPort 
		{
			get 
			{
				return _dbUseSpecPort;
			}
			set 
			{
				this._dbUseSpecPort = value;
			}
		}

		public string navLocalObjsPath 
		{
			get 
			{
				return _navLocalObjsPath;
			}
			set 
			{
				this._navLocalObjsPath = value;
			}
		}

		public bool navSyncUnmodifiedObjs 
		{
			get 
			{
				return _navSyncUnmodifiedObjs;
			}
			set 
			{
				this._navSyncUnmodifiedObjs = value;
			}
		}

		public bool navSyncTableDataObjs 
		{
			get 
			{
				return _navSyncTableDataObjs;
			}
			set 
			{
				this._navSyncTableDataObjs = value;
			}
		}

		public bool navSyncTableObjs 
		{
			get 
			{
				return _navSyncTableObjs;
			}
			set 
			{
				this._navSyncTableObjs = value;
			}
		}

		public bool navSyncObjDefs 
		{
			get 
			{
				return _navSyncObjDefs;
			}
			set 
			{
				this._navSyncObjDefs = value;
			}
		}

		/// <summary>
		/// Example: server srv, port 1433, database Nav and an empty company give "srv:1433,
		/// Database: Nav". An empty database still prints the Database label.
		/// </summary>
		public override string ToString() 
		{
			return this._dbServer + (
				this._dbPort != null && this._dbPort.Length > 0 ? ":" + this._dbPort : string.Empty
				)
				+ ", Database: " + this._dbDatabase 
				+ (
				this._dbCompanyName != null && this._dbCompanyName.Length > 0 
				? ", Company: " + this._dbCompanyName 
				: string.Empty
				);
		}

		/// <summary>
		/// Port, user, password and provider are not checked, so an instance can pass with
		/// credentials still empty.
		/// </summary>
		public bool IsValidInfo() 
		{
			return (
				this._dbServer != null && this._dbServer.Length > 0 &&
				this._dbDatabase != null && this._dbDatabase.Length > 0
				);
		}
	}
}
