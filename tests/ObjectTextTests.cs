/*
 * Runs the repository jobs with object definitions synced through the object designer. A
 * SqlServerStub database and the client read the same SQLite file, reached through the NAVCLIENT_*
 * variables, and the repository lives under the stub's data folder. Every test starts with TEXT_V1
 * imported into the client and a scan; EditInClient changes the object by importing another text.
 * The tests commit, diff, read history, revert, update and rewrite object text with
 * ObjPropChanges, then compare repository files, history files and designer exports.
 * Globals.mainForm is replaced by a new MainFrame for each test and restored in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers.navcom;
using melremex.navrepo.diffengine;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Jobs 14, 16, 17, 19, 21-23 with "Sync Object Definitions" on: the SQL Server stand-in and the
	/// Navision client stand-in on the same SQLite file, the program's classes called as MainFrame's
	/// handlers and workers call them. The object is edited "in the client" by importing its text.
	/// </summary>
	public class ObjectTextTests : IDisposable
	{
		/// <summary>
		/// TEXT_V1 and TEXT_V2 differ in Time, Version List and the body of A, where "one, two"
		/// becomes "two, three". TEXT_V2 also adds procedure B. The diff rows asserted below follow
		/// from these differences.
		/// </summary>
		private const string TEXT_V1 = "OBJECT Codeunit 50000 Sales Tools\r\n{\r\n  OBJECT-PROPERTIES\r\n  {\r\n    Date=01.02.10;\r\n"
			+ "    Time=08:30:00;\r\n    Version List=V1;\r\n  }\r\n  CODE\r\n  {\r\n    PROCEDURE A@1();\r\n    BEGIN\r\n"
			+ "      one;\r\n      two;\r\n    END;\r\n\r\n    BEGIN\r\n    END.\r\n  }\r\n}\r\n";
		private const string TEXT_V2 = "OBJECT Codeunit 50000 Sales Tools\r\n{\r\n  OBJECT-PROPERTIES\r\n  {\r\n    Date=01.02.10;\r\n"
			+ "    Time=09:00:00;\r\n    Version List=V2;\r\n  }\r\n  CODE\r\n  {\r\n    PROCEDURE A@1();\r\n    BEGIN\r\n"
			+ "      two;\r\n      three;\r\n    END;\r\n\r\n    PROCEDURE B@2();\r\n    BEGIN\r\n    END;\r\n\r\n"
			+ "    BEGIN\r\n    END.\r\n  }\r\n}\r\n";

		private static readonly string sUserProfile = TestEnvironment.UserProfile;
		private readonly SqlServerStub stub;
		private readonly DatabaseInfo dbInfo;
		/// <summary>
		/// Globals.mainForm is static, so the previous window is kept here and put back in Dispose.
		/// </summary>
		private readonly MainFrame oldMainForm = Globals.mainForm;
		private FolderData rootFolder;

		public ObjectTextTests()
		{
			ClientSettings.LoadSettings();
			stub = SqlServerStub.Start("insert into Company values ('CRONUS');");
			dbInfo = stub.CreateDatabaseInfo();
			dbInfo.navLocalObjsPath = Path.Combine(stub.DataDir, "repo");
			Environment.SetEnvironmentVariable("NAVCLIENT_SERVER", dbInfo.dbServer);
			Environment.SetEnvironmentVariable("NAVCLIENT_DATABASE", SqlServerStub.DATABASE);
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", Path.Combine(stub.DataDir, SqlServerStub.DATABASE + ".db"));
			// The history is kept per server and port; a port may come again in a later test.
			string sHistoryDir = Path.Combine(Globals.GetOutputHistoryDir(), NavUtils.GetUniqueDbFolderName(dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase));
			if (Directory.Exists(sHistoryDir))
				Directory.Delete(sHistoryDir, true);
			// The commit and update workers report through the main window.
			Globals.mainForm = new MainFrame(null);
			// Reading Handle forces the window handle to be created before any worker reports
			// through the window.
			IntPtr hWnd = Globals.mainForm.Handle;
			EditInClient(TEXT_V1);
			Scan();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", null);
			Globals.mainForm.Dispose();
			Globals.mainForm = oldMainForm;
			stub.Dispose();
		}

		private void EditInClient(string sText)
		{
			// The designer is released in finally, so the COM object is freed even when the import
			// throws.
			IObjectDesigner designer = NavComService.GetObjDesigner(dbInfo);
			try
			{
				NavComService.ImportObjectDef(designer, sText);
			}
			finally
			{
				Marshal.ReleaseComObject(designer);
			}
		}

		private ObjectData Scan()
		{
			// Every scan builds a new tree and replaces the field, so Commit and HistoryText
			// always work on the latest scan.
			rootFolder = new FolderData();
			RepoScanDialog dlg = new RepoScanDialog();
			RepositoryLogic.ScanFoldersAndObjects(dbInfo, rootFolder, new IgnoreManager(), dlg);
			dlg.Dispose();
			// The result is the codeunit 50000 with an empty company, or null if the scan did not
			// place it.
			return NavUtils.GetObjectData(rootFolder, (int)ObjType.Codeunit, string.Empty, 50000);
		}

		private static BackgroundWorker NewWorker()
		{
			BackgroundWorker worker = new BackgroundWorker();
			// CommitActions is handed a worker that may report progress. Without
			// WorkerReportsProgress, ReportProgress throws InvalidOperationException.
			worker.WorkerReportsProgress = true;
			return worker;
		}

		/// <summary>Commits the object as the commit worker does, then logs it as AddToOutput does.</summary>
		private HistoryActionData Commit(ObjectData obj, DateTime dtDate)
		{
			List<ObjectErrorData> alErrors;
			// The objects the commit handled become the history entry's objects. dtDate lets a
			// test date two commits a minute apart.
			List<ObjectData> alDone = RepositoryLogic.CommitActions(dbInfo, rootFolder, new List<ObjectData> { obj },
				out alErrors, NewWorker(), null);
			Assert.Empty(alErrors);
			HistoryActionData data = new HistoryActionData();
			data.Action = LogAction.COMMIT;
			data.DatePerformed = dtDate;
			data.Objects = alDone;
			HistoryLogic.AddActionToHistory(data, dbInfo, rootFolder, "tester", null, null);
			return data;
		}

		private string RepoText()
		{
			return File.ReadAllText(Path.Combine(dbInfo.navLocalObjsPath, "Codeunit", "50000.txt"));
		}

		private string HistoryText(HistoryActionData data, ObjectData obj)
		{
			return File.ReadAllText(HistoryLogic.GetHistoryObjectText(data, obj, dbInfo, rootFolder, Globals.GetAppTempDir(false)));
		}

		[Fact]
		public void CommitWritesTheDesignerTextIntoTheRepository()
		{
			ObjectData obj = Scan();
			// An object that exists only in the database gets the ADDTO_FS action.
			Assert.Equal((int)ObjAction.ADDTO_FS, obj.Action);

			Commit(obj, DateTime.Now);

			Assert.Equal(TEXT_V1, RepoText());
			// After the commit a rescan finds the repository text equal to the database text.
			Assert.Equal((int)ObjStatus.UNCHANGED, Scan().Status);
		}

		[Fact]
		public void ViewChangesDiffsRepositoryAgainstDatabaseAndStepsThroughTheDifferences()
		{
			Commit(Scan(), DateTime.Now);
			EditInClient(TEXT_V2);
			ObjectData obj = Scan();
			Assert.Equal((int)ObjStatus.MODIFIED_DB, obj.Status);

			// as menuObjectsViewChanges_Click and ShowTextDiff
			string sDestFile = Path.GetTempFileName();
			// The export is written to a temporary file and loaded into DiffListText, then the
			// file is deleted before the diff runs. The lists are therefore built from the file
			// content when they are constructed.
			File.WriteAllText(sDestFile, RepositoryActions.GetObjectDef(obj, dbInfo), Encoding.UTF8);
			DiffListText dlSource = new DiffListText(Path.Combine(dbInfo.navLocalObjsPath, "Codeunit", obj.GetObjFileNameText()));
			DiffListText dlDest = new DiffListText(sDestFile);
			File.Delete(sDestFile);
			DiffEngine engine = new DiffEngine();
			engine.ProcessDiff(dlSource, dlDest, DiffEngineLevel.SlowPerfect);
			using (TextDiffDialog dlg = new TextDiffDialog(dlSource, dlDest, engine.DiffReport(), obj))
			{
				dlg.Show();
				ListView lvSource = (ListView)typeof(TextDiffDialog).GetField("lvSource", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
				MethodInfo next = typeof(TextDiffDialog).GetMethod("btnNextDiff_Click", BindingFlags.NonPublic | BindingFlags.Instance);
				MethodInfo prev = typeof(TextDiffDialog).GetMethod("btnPrevDiff_Click", BindingFlags.NonPublic | BindingFlags.Instance);
				// The first entry is the source row selected after Show. Then the buttons are
				// clicked next, next, prev, and the selected source row is recorded after each
				// click.
				List<int> alRows = new List<int> { lvSource.SelectedIndices[0] };
				foreach (MethodInfo button in new[] { next, next, prev })
				{
					button.Invoke(dlg, new object[] { null, EventArgs.Empty });
					alRows.Add(lvSource.SelectedIndices[0]);
				}
				// Time and Version List; "one" deleted; "three" and B added after both a deleted and an added line.
				Assert.Equal(new[] { 5, 12, 14, 12 }, alRows);
			}
		}

		[Fact]
		public void HistoryVersionsDiffAgainstThePreviousOneAndTheDatabase()
		{
			// The first commit is dated a minute earlier, so the lookup two seconds before the
			// second commit finds the first commit rather than the second.
			Commit(Scan(), DateTime.Now.AddMinutes(-1));
			EditInClient(TEXT_V2);
			ObjectData obj = Scan();
			HistoryActionData second = Commit(obj, DateTime.Now);
			// The database then holds a third text that differs from both committed versions.
			EditInClient(TEXT_V1.Replace("V1", "V3"));

			// menuOutputViewChanges_Click: the version before the selected one
			HistoryActionData before = HistoryLogic.GetLastHistoryActionForObject(obj, second.DatePerformed.AddSeconds(-2), dbInfo);
			Assert.Equal(TEXT_V1, HistoryText(before, obj));
			Assert.Equal(TEXT_V2, HistoryText(second, obj));
			// menuOutputViewChangesToCurrent_Click: the selected version against the database
			Assert.Equal(TEXT_V1.Replace("V1", "V3"), RepositoryActions.GetObjectDef(obj, dbInfo));
		}

		[Fact]
		public void ModifyAndRenameOfATableInTheDatabaseIsRefusedAndLeavesTheObject()
		{
			EditInClient("OBJECT Table 50001 Items\r\n{\r\n  OBJECT-PROPERTIES\r\n  {\r\n    Version List=T1;\r\n  }\r\n}\r\n");
			Scan();
			ObjectData obj = NavUtils.GetObjectData(rootFolder, (int)ObjType.Table, string.Empty, 50001);
			Commit(obj, DateTime.Now);
			string sXml = Path.Combine(dbInfo.navLocalObjsPath, "Table", "Table.xml");
			// Changing the name in Table.xml makes the repository name differ from the database
			// name, which gives the RENAMED_FS status.
			File.WriteAllText(sXml, File.ReadAllText(sXml).Replace("name=\"Items\"", "name=\"Stock\""));
			Scan();
			obj = NavUtils.GetObjectData(rootFolder, (int)ObjType.Table, string.Empty, 50001);
			Assert.Equal((int)ObjStatus.RENAMED_FS, obj.Status);
			// as ChangeActionOfSelectedRows
			obj.Action = (int)ObjAction.MODIFY_AND_RENAME_DB;
			// SetActionDependentData follows the change of Action, in the same order the row
			// handler uses.
			obj.SetActionDependentData();
			List<ObjectErrorData> alErrors;

			RepositoryLogic.CommitActions(dbInfo, rootFolder, new List<ObjectData> { obj }, out alErrors, NewWorker(), null);

			// The result is one error, "Rename: " plus the table type's resource name. The object
			// keeps its database name and its pending rename target.
			Assert.Equal("Rename: " + LangUtils.GetResString("objTypeTable"), Assert.Single(alErrors).ErrorMessage);
			Assert.Equal("Items", obj.ObjNameDB);
			Assert.Equal("Stock", obj.RenameToName);
		}

		[Fact]
		public void RevertImportsTheLastCommittedTextThroughTheDesigner()
		{
			Commit(Scan(), DateTime.Now);
			EditInClient(TEXT_V2);

			List<ObjectErrorData> alErrors = RepositoryLogic.RevertToCommitted(dbInfo, rootFolder,
				new List<ObjectData> { Scan() }, true, NewWorker(), null);

			Assert.Empty(alErrors);
			// The designer exports TEXT_V1 again and a rescan finds the object unchanged.
			Assert.Equal(TEXT_V1, RepositoryActions.GetObjectDef(Scan(), dbInfo));
			Assert.Equal((int)ObjStatus.UNCHANGED, Scan().Status);
		}

		[Fact]
		public void RevertToObjectRestoresAnOlderVersionInDatabaseAndRepository()
		{
			HistoryActionData first = Commit(Scan(), DateTime.Now.AddMinutes(-1));
			EditInClient(TEXT_V2);
			Commit(Scan(), DateTime.Now);

			// menuOutputRevertToObject_Click with the first commit's node
			List<ObjectErrorData> alErrors = RepositoryLogic.RevertToArchive(dbInfo, rootFolder, first.Objects,
				HistoryLogic.GetHistoryZipFile(first, dbInfo), true, NewWorker(), null);

			Assert.Empty(alErrors);
			Assert.Equal(TEXT_V1, RepositoryActions.GetObjectDef(Scan(), dbInfo));
			Assert.Equal(TEXT_V1, RepoText());
		}

		[Fact]
		public void UpdateUnchangedRewritesOnlyUnchangedObjects()
		{
			Commit(Scan(), DateTime.Now);
			// Only the repository file is overwritten; the database still holds TEXT_V1. The
			// update writes the designer's text back into the file.
			File.WriteAllText(Path.Combine(dbInfo.navLocalObjsPath, "Codeunit", "50000.txt"), "lost");
			ObjectData obj = Scan();
			List<ObjectErrorData> alErrors;

			RepositoryLogic.UpdateUnchangedRepoObjs(dbInfo, rootFolder, new List<ObjectData> { obj }, out alErrors, NewWorker(), null);
			Assert.Empty(alErrors);
			Assert.Equal(TEXT_V1, RepoText());

			// an object changed in the database is left for the commit
			EditInClient(TEXT_V2);
			RepositoryLogic.UpdateUnchangedRepoObjs(dbInfo, rootFolder, new List<ObjectData> { Scan() }, out alErrors, NewWorker(), null);
			Assert.Equal(TEXT_V1, RepoText());
		}

		[Fact]
		public void WithoutARunningClientTheJobsStopWithTheProgramsMessage()
		{
			ObjectData obj = Scan();
			// With the file variable cleared no client is found. Reading a definition and
			// committing then both throw a plain Exception carrying the repoActionsNoObjDesigner
			// text.
			Environment.SetEnvironmentVariable("NAVCLIENT_DB_FILE", null);
			string sMessage = LangUtils.GetResString("repoActionsNoObjDesigner");
			List<ObjectErrorData> alErrors;

			Assert.Equal(sMessage, Assert.Throws<Exception>(() => RepositoryActions.GetObjectDef(obj, dbInfo)).Message);
			Assert.Equal(sMessage, Assert.Throws<Exception>(() => RepositoryLogic.CommitActions(dbInfo, rootFolder,
				new List<ObjectData> { obj }, out alErrors, NewWorker(), null)).Message);
		}

		/// <summary>The rewritten lines end as the platform's lines do (StringBuilder.AppendLine).</summary>
		private static string Nl(string sText)
		{
			// The test strings use CRLF, while lines rewritten through AppendLine use
			// Environment.NewLine. On a platform that uses LF, this turns every CRLF into LF.
			return sText.Replace("\r\n", Environment.NewLine);
		}

		[Fact]
		public void RenameRewritesHeaderAndVersionOfExportedText()
		{
			string sText = RepositoryActions.GetObjectDef(Scan(), dbInfo);

			// The new name contains braces and the version contains a semicolon, so both are
			// written in brackets. Time and the CODE section are copied unchanged.
			string sRenamed = ObjPropChanges.RenameObject(sText, 50010, "Tools {new}", "A;B");

			Assert.StartsWith(Nl("OBJECT [Codeunit 50010 Tools {new}]\r\n{\r\n  OBJECT-PROPERTIES\r\n"), sRenamed);
			Assert.Contains(Nl("    Time=08:30:00;\r\n    Version List=[A;B];\r\n  }\r\n"), sRenamed);
			Assert.EndsWith(Nl(sText.Substring(sText.IndexOf("  CODE"))), sRenamed);
			int iObjID;
			Assert.Equal("Tools {new}", ObjPropChanges.GetObjectName(sRenamed, out iObjID));
			Assert.Equal(50010, iObjID);
			// a null version keeps the old one
			Assert.Contains("Version List=V1;", ObjPropChanges.RenameObject(sText, 1, "X", null));
		}

		[Fact]
		public void FixObjectNameTakesTheDatabaseNameOnly()
		{
			// Assert.Same shows that when the name already matches, or the given name is empty,
			// the very same string instance comes back.
			Assert.Same(TEXT_V1, ObjPropChanges.FixObjectNameAsNeeded(TEXT_V1, "Sales Tools"));
			Assert.Same(TEXT_V1, ObjPropChanges.FixObjectNameAsNeeded(TEXT_V1, ""));

			string sFixed = ObjPropChanges.FixObjectNameAsNeeded(TEXT_V1, "Sales]Tools;");
			// For "Sales]Tools;" the header name becomes [Sales]]Tools;], with the closing bracket
			// inside the name doubled.
			Assert.StartsWith(Nl("OBJECT [Codeunit 50000 Sales]]Tools;]\r\n"), sFixed);
			Assert.Contains("Version List=V1;", sFixed);
			// a Version List that is already bracketed stays as it is
			Assert.Contains("Version List=[A;B];", ObjPropChanges.FixObjectNameAsNeeded(TEXT_V1.Replace("=V1;", "=[A;B];"), "X"));
		}

		[Fact]
		public void IncrementTextVersionNeedsThePropertyBlock()
		{
			StringBuilder sb = new StringBuilder();
			// The result is null when the text has no OBJECT-PROPERTIES block, and also for an
			// empty text.
			Assert.Null(ObjPropChanges.IncrementTextVersion("OBJECT Codeunit 1 X\r\n{\r\n  PROPERTIES\r\n  {\r\n  }\r\n}\r\n", sb));
			Assert.Null(ObjPropChanges.IncrementTextVersion("", sb));

			sb.Length = 0;
			// With a property block but no Version List line, the result is an empty string.
			Assert.Equal(string.Empty, ObjPropChanges.IncrementTextVersion(TEXT_V1.Replace("    Version List=V1;\r\n", ""), sb));
			// the lines after the property block are copied as they are
			sb.Length = 0;
			// The builder is emptied before the call, since the rewritten text is appended to it.
			// V1 becomes V2, and the rest of the text follows unchanged.
			ObjPropChanges.IncrementTextVersion(TEXT_V1, sb);
			Assert.Equal(Nl(TEXT_V1.Replace("=V1;", "=V2;")), sb.ToString());
		}
	}
}
