/*
 * Exercises NavComService and RepositoryActions.GetObjectDef against a client whose object table
 * lives in a SQLite file. The constructor creates the Object table with one codeunit row. It then
 * points the NAVCLIENT_* environment variables at server "localhost", database "navdb" and that
 * file. The Sql helper reads rows back through the native sqlite3 API. The tests cover finding the
 * designer by database name, getting null once the file variable is cleared, rendering a row as
 * object text, the error for an object that does not exist, and an import, export and compile
 * cycle. Dispose clears the file variable and deletes the file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers.navcom;
using melremex.navrepo.logic;
using melremex.navrepo.settings;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Runs against stubs/navclient (its folder in LD_LIBRARY_PATH), whose client is on the
	/// database "navdb" of "localhost", kept in a SQLite file made here.
	/// </summary>
	public class NavComServiceTests : IDisposable
	{
		/// <summary>
		/// Matches the callback shape sqlite3_exec calls for each result row. The values and names
		/// arguments are arrays of C string pointers, and a non-zero return stops the statement.
		/// </summary>
		private delegate int ExecCallback(IntPtr pArg, int iCols, IntPtr asValues, IntPtr asNames);

		[DllImport("sqlite3")]
		private static extern int sqlite3_open(string sFile, out IntPtr db);

		[DllImport("sqlite3")]
		private static extern int sqlite3_exec(IntPtr db, string sSql, ExecCallback callback, IntPtr pArg, IntPtr pErr);

		[DllImport("sqlite3")]
		private static extern int sqlite3_close(IntPtr db);

		/// <summary>
		/// GetTempFileName creates an empty file, which sqlite3_open opens as a new database.
		/// </summary>
		private string sDbFile = Path.GetTempFileName();

		public NavComServiceTests()
		{
			// The row holds codeunit 50000 with Modified 1, Compiled 0 and version list MY1.05.
			// GetObjectDefRendersTheRowAsText relies on these values.
			Sql("CREATE TABLE \"Object\" (Type int, \"Company Name\" varchar(30), ID int, Name varchar(30), "
				+ "Modified tinyint, Compiled tinyint, \"BLOB Reference\" image, \"BLOB Size\" int, \"DBM Table No_\" int, "
				+ "Date datetime, Time datetime, \"Version List\" varchar(80), PRIMARY KEY (Type, \"Company Name\", ID));"
				+ "INSERT INTO \"Object\" VALUES (5, '', 50000, 'Sales Tools', 1, 0, NULL, 0, 0, "
				+ "'2009-12-24 00:00:00.000', '1754-01-01 09:05:00.000', 'MY1.05')");
			Environment.SetEnvironmentVariable("NAVCLIENT_SERVER", "localhost");
			Environment.SetEnvironmentVariable("NAVCLIENT_DATABASE", "navdb");
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", sDbFile);
			// DatabaseInfo reads the client settings, kept under USERPROFILE.
			if (Environment.GetEnvironmentVariable("USERPROFILE") == null)
				Environment.SetEnvironmentVariable("USERPROFILE", Path.GetTempPath());
			ClientSettings.LoadSettings();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", null);
			File.Delete(sDbFile);
		}

		/// <summary>
		/// Runs the statements and returns the last row read, its values joined by '|'.
		/// </summary>
		private string Sql(string sSql)
		{
			// If no statement returns a row, sRow stays null and null is returned.
			string sRow = null;
			IntPtr db;
			sqlite3_open(sDbFile, out db);
			// The callback runs once per row and overwrites sRow, so only the last row survives.
			// Value i is read at offset i times IntPtr.Size. A NULL column gives a null string,
			// which string.Join writes as empty.
			ExecCallback callback = (pArg, iCols, asValues, asNames) =>
			{
				string[] asRow = new string[iCols];
				for (int i = 0; i < iCols; i++)
					asRow[i] = Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(asValues, i * IntPtr.Size));
				sRow = string.Join("|", asRow);
				return 0;
			};
			// A result code of 0 means every statement succeeded. Any other code fails the test
			// here.
			Assert.Equal(0, sqlite3_exec(db, sSql, callback, IntPtr.Zero, IntPtr.Zero));
			sqlite3_close(db);
			return sRow;
		}

		private static DatabaseInfo NewDbInfo(string sDatabase)
		{
			DatabaseInfo dbInfo = new DatabaseInfo();
			dbInfo.dbServer = "localhost";
			dbInfo.dbDatabase = sDatabase;
			return dbInfo;
		}

		[Fact]
		public void GetObjDesignerFindsTheClientOfTheDatabase()
		{
			// "NAVDB" in capitals still reaches the client of "navdb", while "otherdb" gives null,
			// so the match ignores case.
			IObjectDesigner designer = NavComService.GetObjDesigner(NewDbInfo("NAVDB"));
			Assert.True(Marshal.IsComObject(designer));
			Marshal.ReleaseComObject(designer);

			Assert.Null(NavComService.GetObjDesigner(NewDbInfo("otherdb")));
		}

		[Fact]
		public void GetObjDesignerIsNullWhenNoClientRuns()
		{
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", null);
			Assert.Null(NavComService.GetObjDesigner(NewDbInfo("navdb")));
		}

		[Fact]
		public void GetObjectDefRendersTheRowAsText()
		{
			ObjectData obj = new ObjectData();
			obj.ObjType = (int)ObjType.Codeunit;
			obj.ObjID = 50000;
			obj.ObjNameDB = "Sales Tools";

			string sText = RepositoryActions.GetObjectDef(obj, NewDbInfo("navdb"));

			int iObjID;
			Assert.Equal("Sales Tools", ObjPropChanges.GetObjectName(sText, out iObjID));
			Assert.Equal(50000, iObjID);
			// IncrementTextVersion raises the stored MY1.05 to MY1.06.
			Assert.Equal("MY1.06", ObjPropChanges.IncrementTextVersion(sText, new StringBuilder()));
			// The datetime columns are rendered as a dd.MM.yy date and an hh:mm:ss time, and
			// Modified 1 as Yes.
			Assert.Contains("Date=24.12.09;\r\n    Time=09:05:00;\r\n    Modified=Yes;", sText);
		}

		[Fact]
		public void ExportOfAMissingObjectThrows()
		{
			IObjectDesigner designer = NavComService.GetObjDesigner(NewDbInfo("navdb"));
			try
			{
				// No row exists for codeunit ID 1.
				Exception ex = Assert.ThrowsAny<Exception>(() => NavComService.ExportObjectDef(designer, ObjType.Codeunit, 1));
				Assert.Contains("does not exist", ex.Message);
			}
			finally
			{
				Marshal.ReleaseComObject(designer);
			}
		}

		[Fact]
		public void ImportKeepsTheTextPropertiesAndCompileSetsCompiled()
		{
			// The text brackets the name, which contains braces, the Time value, which has a
			// leading space, and the version list, which contains a semicolon.
			string sText = "OBJECT [Codeunit 50000 Tools{x}]\r\n{\r\n  OBJECT-PROPERTIES\r\n  {\r\n    Date=01.02.10;\r\n"
				+ "    Time=[ 8:30:00];\r\n    Version List=[A;B];\r\n  }\r\n  CODE\r\n  {\r\n    BEGIN\r\n    END.\r\n  }\r\n}\r\n";
			IObjectDesigner designer = NavComService.GetObjDesigner(NewDbInfo("navdb"));
			try
			{
				NavComService.ImportObjectDef(designer, sText);
				// The import stores the name, the Time and the version list without their
				// brackets. It leaves Modified and Compiled at 0 and sets BLOB Size to the text's
				// length. The export then returns the imported text character for character.
				Assert.Equal("1|Tools{x}|0|0|2010-02-01 00:00:00.000|1754-01-01 08:30:00.000|A;B|" + sText.Length,
					Sql("SELECT COUNT(*), Name, Modified, Compiled, Date, Time, \"Version List\", \"BLOB Size\" FROM \"Object\""));
				Assert.Equal(sText, NavComService.ExportObjectDef(designer, ObjType.Codeunit, 50000));

				NavComService.CompileObjectDef(designer, ObjType.Codeunit, 50000);
				Assert.Equal("1", Sql("SELECT Compiled FROM \"Object\""));
			}
			finally
			{
				Marshal.ReleaseComObject(designer);
			}
		}
	}
}
