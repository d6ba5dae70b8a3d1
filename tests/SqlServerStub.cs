using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using melremex.navrepo.database;
using melremex.navrepo.settings;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Runs the SQL Server stand-in (stubs/sqlserver/server.py) on a free loopback port with a temp data folder and
	/// one database, DATABASE, seeded from stubs/sqlserver/seed.sql or from the given SQLite statements. Dispose
	/// stops it and removes the folder.
	/// </summary>
	internal sealed class SqlServerStub : IDisposable
	{
		internal const string DATABASE = "NAV";
		internal const string USER = "sa";
		internal const string PASSWORD = "stub-pass";

		private static bool bSettingsLoaded = false;
		private Process proc;
		private StringBuilder sbErrors = new StringBuilder();

		internal int Port { get; private set; }
		internal string DataDir { get; private set; }

		/// <summary>
		/// What the stand-in wrote to stderr so far (tracebacks of failed requests).
		/// </summary>
		internal string Errors
		{
			get { lock (sbErrors) { return sbErrors.ToString(); } }
		}

		/// <summary>
		/// The repository root, four levels above tests/bin/Debug/net48/ (CodeBase, as the runner shadow-copies the
		/// test assembly).
		/// </summary>
		internal static SqlServerStub Start(string sSeedSql = null)
		{
			string sStubDir = Path.Combine(TestEnvironment.RepoRoot, "stubs", "sqlserver");
			SqlServerStub stub = new SqlServerStub();
			stub.DataDir = Path.Combine(Path.GetTempPath(), "sqlstub-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(stub.DataDir);
			string sSeedFile = Path.Combine(sStubDir, "seed.sql");
			if (sSeedSql != null)
			{
				sSeedFile = Path.Combine(stub.DataDir, "seed.sql");
				File.WriteAllText(sSeedFile, sSeedSql);
			}
			ProcessStartInfo psi = new ProcessStartInfo("python3", String.Format(
				"\"{0}\" --data \"{1}\" --init {2} \"{3}\" --port 0 --user {4} --password {5}",
				Path.Combine(sStubDir, "server.py"), stub.DataDir, DATABASE, sSeedFile, USER, PASSWORD));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			stub.proc = Process.Start(psi);
			stub.proc.ErrorDataReceived += (sender, e) => { lock (stub.sbErrors) { stub.sbErrors.AppendLine(e.Data); } };
			stub.proc.BeginErrorReadLine();
			// The stand-in prints "PORT <n>" once it listens.
			string sLine = stub.proc.StandardOutput.ReadLine();
			if (sLine == null)
			{
				stub.Dispose();
				throw new Exception("The SQL Server stand-in did not start: " + stub.Errors);
			}
			stub.Port = int.Parse(sLine.Substring(5));
			return stub;
		}

		/// <summary>
		/// Connection settings as the connect dialog fills them: server "127.0.0.1,PORT", "Connect via TCP/IP" off
		/// (Mono rejects the network library it adds), SQL login.
		/// </summary>
		internal DatabaseInfo CreateDatabaseInfo()
		{
			// DatabaseInfo reads the client settings, which live under the test run's USERPROFILE.
			if (!bSettingsLoaded && TestEnvironment.UserProfile != null)
			{
				ClientSettings.LoadSettings();
				bSettingsLoaded = true;
			}
			DatabaseInfo dbInfo = new DatabaseInfo();
			dbInfo.dbServer = "127.0.0.1," + Port;
			dbInfo.dbUseTcpConn = false;
			dbInfo.dbUser = USER;
			dbInfo.dbPass = PASSWORD;
			dbInfo.dbDatabase = DATABASE;
			return dbInfo;
		}

		public void Dispose()
		{
			if (!proc.HasExited)
			{
				proc.Kill();
			}
			proc.WaitForExit();
			proc.Dispose();
			Directory.Delete(DataDir, true);
		}
	}
}
