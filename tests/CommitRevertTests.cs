/*
 * Exercises the scan, commit, revert and history paths end to end against a SqlServerStub database
 * and a repository folder under the stub's data directory. BlobRepository holds the state each
 * test shares: loaded settings, a started stub, a DatabaseInfo with object definition sync off,
 * history and index files cleared for that server, port and database, and a new MainFrame in
 * Globals.mainForm. Its Dispose restores the previous window and stops the stub. A test scans to
 * fill RootFolder, then commits, changes one side through ChangeInDb or ChangeInRepository, scans
 * again and checks statuses, BLOBs and history batches. Obj, Commit and Log read RootFolder, so
 * Scan must run before them. ObjectActionRuleTests checks the status and action that
 * SetStatusAndAction derives from flags and dates alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// A repository in a temp folder over the SQL Server stand-in's sample database, with Sync Object Definitions off,
	/// driven as MainFrame's scan, commit and revert workers drive it.
	/// </summary>
	internal sealed class BlobRepository : IDisposable
	{
		/// <summary>
		/// Read during the type's static initialisation so the test profile is in place before
		/// Globals resolves its user directories, as HistoryLogicTests does too.
		/// </summary>
		private static readonly string sUserProfile = TestEnvironment.UserProfile;
		/// <summary>
		/// The window in Globals before this repository replaces it; Dispose puts it back.
		/// </summary>
		private readonly MainFrame oldMainForm = Globals.mainForm;
		internal readonly SqlServerStub Stub;
		internal readonly DatabaseInfo DbInfo;
		internal readonly IDatabaseProvider Provider;
		/// <summary>
		/// Replaced on each Scan; Obj, Log and Commit work on the tree of the latest scan.
		/// </summary>
		internal FolderData RootFolder;

		internal BlobRepository()
		{
			ClientSettings.LoadSettings();
			Stub = SqlServerStub.Start();
			DbInfo = Stub.CreateDatabaseInfo();
			DbInfo.navSyncObjDefs = false;
			// The repository sits under the stub's own data directory; FolderPath builds the
			// per-type folders from this path.
			DbInfo.navLocalObjsPath = Path.Combine(Stub.DataDir, "repo");
			Provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(DbInfo.dbProviderName);
			// The history and the index are kept per server and port; a port may come again in a later test.
			string sUnique = NavUtils.GetUniqueDbFolderName(DbInfo.dbServer, DbInfo.dbPort, DbInfo.dbDatabase);
			// Deletes the history folder and the index file left by an earlier run with the same
			// server, port and database, so history counts start from zero; File.Delete does
			// nothing when the file is absent.
			string sHistoryDir = Path.Combine(Globals.GetOutputHistoryDir(), sUnique);
			if (Directory.Exists(sHistoryDir))
				Directory.Delete(sHistoryDir, true);
			File.Delete(Path.Combine(Globals.GetAppUserDir(), FileUtils.GetProperFileName(sUnique) + ".xml"));
			// The workers report through the main window.
			Globals.mainForm = new MainFrame(null);
			// Reading Handle forces the native window to be created before any worker reports to
			// it.
			IntPtr hWnd = Globals.mainForm.Handle;
		}

		public void Dispose()
		{
			// The test window is disposed and the earlier one restored before the stub stops.
			Globals.mainForm.Dispose();
			Globals.mainForm = oldMainForm;
			Stub.Dispose();
		}

		/// <summary>
		/// A new worker per call with progress on, because BackgroundWorker.ReportProgress throws
		/// unless WorkerReportsProgress is true; it is never started, so the logic runs on the
		/// calling thread.
		/// </summary>
		internal static BackgroundWorker NewWorker()
		{
			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;
			return worker;
		}

		/// <summary>As workerScan_DoWork; returns the objects that are not unchanged, as GetAllModifiedObjects.</summary>
		internal List<ObjectData> Scan()
		{
			// A new tree each time, so ObjectData references from an earlier scan no longer belong
			// to the tree used by Obj, Commit and Log.
			RootFolder = new FolderData();
			using (RepoScanDialog dlg = new RepoScanDialog())
			{
				RepositoryLogic.ScanFoldersAndObjects(DbInfo, RootFolder, new IgnoreManager(), dlg);
			}
			// Keeps every object whose status is not UNCHANGED; the first scan of the sample
			// database gives six, all with ADDTO_FS.
			return NavUtils.GetAllObjects(RootFolder).Where(o => o.Status != (int)ObjStatus.UNCHANGED).ToList();
		}

		/// <summary>
		/// Searches the tree of the latest Scan; after a commit, scan again to see the new status.
		/// </summary>
		internal ObjectData Obj(ObjType type, int iID)
		{
			return NavUtils.GetObjectData(RootFolder, (int)type, string.Empty, iID);
		}

		/// <summary>As AddToOutput after the commit and revert workers.</summary>
		internal HistoryActionData Log(LogAction action, List<ObjectData> alObjects, DateTime dtDate)
		{
			// An empty batch writes no history and gives null, so a commit in which nothing
			// succeeded leaves the history as it was.
			if (alObjects.Count == 0)
				return null;
			HistoryActionData data = new HistoryActionData();
			data.Action = action;
			data.DatePerformed = dtDate;
			data.Objects = alObjects;
			// The fixed user name "tester" is what UserPerformed reads back.
			HistoryLogic.AddActionToHistory(data, DbInfo, RootFolder, "tester", null, null);
			return data;
		}

		/// <summary>As workerCommit_DoWork and its completion; returns the errors.</summary>
		internal List<ObjectErrorData> Commit(List<ObjectData> alObjects)
		{
			List<ObjectErrorData> alErrors;
			// Only the objects CommitActions returns as done go into the history batch; the failed
			// ones come back in alErrors.
			List<ObjectData> alDone = RepositoryLogic.CommitActions(DbInfo, RootFolder, alObjects, out alErrors, NewWorker(), null);
			Log(LogAction.COMMIT, alDone, DateTime.Now);
			return alErrors;
		}

		internal ObjDefData LoadFromDb(ObjType type, int iID)
		{
			using (IDbConnection conn = Provider.GetDbConnecttion(Provider.GetDbConnectionString(DbInfo, DbInfo.dbDatabase)))
			{
				conn.Open();
				// Gives null for a missing object instead of the exception LoadObjectData throws,
				// so tests can assert a removal directly.
				return Provider.IsObjectExist(conn, (int)type, string.Empty, iID) ? Provider.LoadObjectData(conn, (int)type, string.Empty, iID) : null;
			}
		}

		/// <summary>Another user's change in the database: new BLOB, later date.</summary>
		internal void ChangeInDb(ObjType type, int iID, byte[] blob)
		{
			// The object must exist, or od is null; name and version stay as loaded and only BLOB,
			// size and date change.
			ObjDefData od = LoadFromDb(type, iID);
			od.BlobData = blob;
			od.BlobSize = blob.Length;
			// One day later than the stored date, so the scan sees a database change made after
			// the last commit.
			od.LastModified = od.LastModified.AddDays(1);
			using (IDbConnection conn = Provider.GetDbConnecttion(Provider.GetDbConnectionString(DbInfo, DbInfo.dbDatabase)))
			{
				conn.Open();
				Provider.SaveObject(conn, od);
			}
		}

		internal string FolderPath(ObjType type)
		{
			// One folder per object type, named after the enum value, such as Codeunit under the
			// repository path.
			return Path.Combine(DbInfo.navLocalObjsPath, type.ToString());
		}

		/// <summary>Another user's change in the repository: new version in the folder XML and a new BLOB file.</summary>
		internal void ChangeInRepository(ObjType type, int iID, string sOldVersion, string sNewVersion, byte[] blob)
		{
			string sXml = Path.Combine(FolderPath(type), type + ".xml");
			string sText = File.ReadAllText(sXml);
			// Finds the obj element that starts with this type and ID; if there is none, IndexOf
			// gives -1 and Substring throws.
			string sEntry = sText.Substring(sText.IndexOf("<obj type=\"" + (int)type + "\" id=\"" + iID + "\""));
			// Cuts the entry at its first "/>", so it must be written as a self-closing element.
			sEntry = sEntry.Substring(0, sEntry.IndexOf("/>") + 2);
			// A null new version drops the entry, as when another user removed the object;
			// otherwise only the version attribute changes, such as version="NAVW15.00" to
			// version="V2", and an old version that does not match leaves the entry unchanged.
			File.WriteAllText(sXml, sText.Replace(sEntry, sNewVersion == null ? string.Empty
				: sEntry.Replace("version=\"" + sOldVersion + "\"", "version=\"" + sNewVersion + "\"")));
			string sBlob = Path.Combine(FolderPath(type), iID + ".blb");
			// A null BLOB deletes the object's file; otherwise the file is overwritten with the
			// new bytes.
			if (blob == null)
				File.Delete(sBlob);
			else
				File.WriteAllBytes(sBlob, blob);
		}
	}

	public class CommitRevertTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test, so every test gets its own stub, repository and
		/// history, torn down in Dispose.
		/// </summary>
		private readonly BlobRepository repo = new BlobRepository();

		public void Dispose()
		{
			repo.Dispose();
		}

		[Fact]
		public void CommitAddsDatabaseObjectsThenCarriesRepositoryChangesBackAndRefusesTables()
		{
			// On the first scan all six sample objects exist only in the database, so each is to
			// be added to the repository.
			List<ObjectData> alModified = repo.Scan();
			Assert.Equal(6, alModified.Count);
			Assert.All(alModified, o => Assert.Equal((int)ObjAction.ADDTO_FS, o.Action));

			// Commits all six without errors; Codeunit 1's BLOB is written as 1.blb and a single
			// batch holds the six objects.
			Assert.Empty(repo.Commit(alModified));
			Assert.Equal(new byte[] { 0x51, 0x52, 0x53, 0x54 }, File.ReadAllBytes(Path.Combine(repo.FolderPath(ObjType.Codeunit), "1.blb")));
			Assert.Equal(6, Assert.Single(HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today, DateTime.Today, repo.DbInfo)).Objects.Count);

			// The old versions must match what the commit wrote for the version attribute to
			// change.
			repo.ChangeInRepository(ObjType.Codeunit, 1, "NAVW15.00,STUB1.00", "V2", new byte[] { 7, 7 });
			repo.ChangeInRepository(ObjType.Table, 3, "NAVW15.00", "V2", new byte[] { 8 });
			alModified = repo.Scan();
			// The repository side changed, so the action now goes to the database.
			Assert.Equal((int)ObjAction.MODIFY_DB, repo.Obj(ObjType.Codeunit, 1).Action);
			List<ObjectErrorData> alErrors = repo.Commit(alModified);

			// the table cannot go through SQL; the codeunit goes on
			Assert.Equal(LangUtils.GetResString("objTypeTable"), Assert.Single(alErrors).ErrorMessage);
			// The codeunit takes the new BLOB and version list in the database, while Table 3
			// keeps its sample BLOB.
			Assert.Equal(new byte[] { 7, 7 }, repo.LoadFromDb(ObjType.Codeunit, 1).BlobData);
			Assert.Equal("V2", repo.LoadFromDb(ObjType.Codeunit, 1).VersionList);
			Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D }, repo.LoadFromDb(ObjType.Table, 3).BlobData);
			// After the commit a rescan finds the codeunit the same on both sides.
			repo.Scan();
			Assert.Equal((int)ObjStatus.UNCHANGED, repo.Obj(ObjType.Codeunit, 1).Status);
		}

		[Fact]
		public void ChangedActionIsTheOneTheCommitDoes()
		{
			repo.Scan();
			ObjectData obj = repo.Obj(ObjType.Codeunit, 50000);
			// as ChangeActionOfSelectedRows
			obj.Action = (int)ObjAction.REMOVE_DB;
			obj.SetActionDependentData();

			Assert.Empty(repo.Commit(new List<ObjectData> { obj }));

			// After the commit the object is gone from the database and has no BLOB file in the
			// repository.
			Assert.Null(repo.LoadFromDb(ObjType.Codeunit, 50000));
			Assert.False(File.Exists(Path.Combine(repo.FolderPath(ObjType.Codeunit), "50000.blb")));
		}

		[Fact]
		public void FailedRevertActionIsNotCommitted()
		{
			// A first commit gives the baseline and one history batch.
			repo.Commit(repo.Scan());
			repo.ChangeInRepository(ObjType.Table, 3, "NAVW15.00", "V2", new byte[] { 8 });
			ObjectData obj = Assert.Single(repo.Scan());
			// REVERT is set directly on the object the scan found changed in the repository.
			obj.Action = (int)ObjAction.REVERT;

			Assert.Equal(LangUtils.GetResString("objTypeTable"), Assert.Single(repo.Commit(new List<ObjectData> { obj })).ErrorMessage);

			// Still one batch: the failed object left the done list empty, so Log wrote nothing.
			Assert.Single(HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today, DateTime.Today, repo.DbInfo));
			// The status stays as the scan left it.
			Assert.Equal((int)ObjStatus.MODIFIED_FS, obj.Status);
		}

		[Fact]
		public void RepositoryChangeStaysPendingWhenAnotherObjectOfItsFolderIsCommitted()
		{
			repo.Commit(repo.Scan());
			// another user's later commit of Codeunit 1: only its time differs
			string sXml = Path.Combine(repo.FolderPath(ObjType.Codeunit), "Codeunit.xml");
			XDocument doc = XDocument.Load(sXml);
			XElement entry = doc.Root.Elements("obj").Single(e => (string)e.Attribute("id") == "1");
			// The modified attribute holds ticks, so adding TimeSpan.TicksPerDay, 864,000,000,000,
			// makes the entry one day newer with nothing else changed.
			entry.SetAttributeValue("modified", (long)entry.Attribute("modified") + TimeSpan.TicksPerDay);
			doc.Save(sXml);
			// A database change to Codeunit 50000 gives a second object in the same folder to
			// commit.
			repo.ChangeInDb(ObjType.Codeunit, 50000, new byte[] { 1 });
			repo.Scan();
			Assert.Equal((int)ObjStatus.MODIFIED_FS, repo.Obj(ObjType.Codeunit, 1).Status);

			// Commits Codeunit 50000 alone.
			Assert.Empty(repo.Commit(new List<ObjectData> { repo.Obj(ObjType.Codeunit, 50000) }));

			// The rescan still finds Codeunit 1 as the one pending object, changed in the
			// repository, so the commit of 50000 kept the other entry of the shared folder XML.
			Assert.Equal((int)ObjStatus.MODIFIED_FS, Assert.Single(repo.Scan()).Status);
		}

		[Fact]
		public void VersionBumpKeepsTheNameTheDatabaseGaveTheObject()
		{
			repo.Commit(repo.Scan());
			using (IDbConnection conn = repo.Provider.GetDbConnecttion(repo.Provider.GetDbConnectionString(repo.DbInfo, repo.DbInfo.dbDatabase)))
			{
				conn.Open();
				// Renames Report 50000 in the database, keeping its ID and setting the version
				// list STUB1.00.
				repo.Provider.RenameObject(conn, (int)ObjType.Report, string.Empty, 50000, string.Empty, 50000, "Renamed", "STUB1.00");
			}
			// A new BLOB and a later date make the scan see a database change.
			repo.ChangeInDb(ObjType.Report, 50000, new byte[] { 9 });
			ObjectData obj = Assert.Single(repo.Scan());
			Assert.Equal((int)ObjStatus.MODIFIED_DB, obj.Status);
			// A static setting, so it stays on for whatever runs later in the same process.
			AppSettings.IsIncrementObjVersion = true;

			Assert.Empty(repo.Commit(new List<ObjectData> { obj }));

			ObjDefData od = repo.LoadFromDb(ObjType.Report, 50000);
			// The commit keeps the name the database gave and raises the version by one step:
			// STUB1.00 becomes STUB1.01.
			Assert.Equal("Renamed", od.ObjName);
			Assert.Equal("STUB1.01", od.VersionList);
		}

		[Fact]
		public void RevertBringsBackTheCommittedObjectAndIsLogged()
		{
			repo.Commit(repo.Scan());
			// Three new bytes and a later date on Report 50000 in the database.
			repo.ChangeInDb(ObjType.Report, 50000, new byte[] { 9, 9, 9 });
			List<ObjectData> alModified = repo.Scan();
			Assert.Equal((int)ObjStatus.MODIFIED_DB, Assert.Single(alModified).Status);

			// as workerRevert_DoWork without an archive, then AddToOutput
			Assert.Empty(RepositoryLogic.RevertToCommitted(repo.DbInfo, repo.RootFolder, alModified, true, BlobRepository.NewWorker(), null));
			// Dated one second later so the revert sorts after the commit in the object log.
			repo.Log(LogAction.REVERT, alModified, DateTime.Now.AddSeconds(1));

			// The database again holds the BLOB of the first commit.
			Assert.Equal(new byte[] { 0x31, 0x32 }, repo.LoadFromDb(ObjType.Report, 50000).BlobData);
			Assert.Empty(repo.Scan());
			// the object log (job 18): newest first
			List<HistoryActionData> alLog = HistoryLogic.GetHistoryActionsForObject(repo.Obj(ObjType.Report, 50000),
				HistoryLogic.GetFirstHistoryDate(repo.DbInfo), DateTime.Now.AddSeconds(1), repo.DbInfo);
			// The object log covers every batch from the first history date on.
			Assert.Equal(new[] { LogAction.REVERT, LogAction.COMMIT }, alLog.Select(a => a.Action).ToArray());
		}

		[Fact]
		public void RevertRestoresAnObjectRemovedFromTheRepository()
		{
			repo.Commit(repo.Scan());
			// Removes Codeunit 50000 from the folder XML and deletes its BLOB file.
			repo.ChangeInRepository(ObjType.Codeunit, 50000, null, null, null);
			List<ObjectData> alModified = repo.Scan();
			Assert.Equal((int)ObjStatus.REMOVED_FS, Assert.Single(alModified).Status);

			// the archive names files that are gone from the repository now
			Assert.Empty(RepositoryLogic.RevertToCommitted(repo.DbInfo, repo.RootFolder, alModified, true, BlobRepository.NewWorker(), null));

			// The revert writes the committed BLOB back into the repository.
			Assert.Equal(new byte[] { 0x55, 0x56 }, File.ReadAllBytes(Path.Combine(repo.FolderPath(ObjType.Codeunit), "50000.blb")));
			Assert.Empty(repo.Scan());
		}

		[Fact]
		public void RevertToBatchRestoresThatVersionAndReportsTheTables()
		{
			repo.Commit(repo.Scan());
			// Index 0 is the first commit's batch, taken before the second commit adds another.
			HistoryActionData first = HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today, DateTime.Today, repo.DbInfo)[0];
			repo.ChangeInDb(ObjType.Codeunit, 1, new byte[] { 1 });
			// After this commit the repository no longer holds the first batch's version of
			// Codeunit 1.
			repo.Commit(repo.Scan());

			// as menuOutputRevertToBatch_Click and workerRevert_DoWork
			List<ObjectErrorData> alErrors = RepositoryLogic.RevertToArchive(repo.DbInfo, repo.RootFolder, new List<ObjectData>(first.Objects),
				HistoryLogic.GetHistoryZipFile(first, repo.DbInfo), true, BlobRepository.NewWorker(), null);

			// Reverting to the first batch's archive reports one error per table in it, Table 3
			// and Table 50000; OrderBy makes their order irrelevant.
			Assert.Equal(new[] { "Table 3", "Table 50000" }, alErrors.Select(e => "Table " + e.ObjectData.ObjID).OrderBy(s => s));
			// Codeunit 1 is back to the sample bytes both in the database and in the repository.
			Assert.Equal(new byte[] { 0x51, 0x52, 0x53, 0x54 }, repo.LoadFromDb(ObjType.Codeunit, 1).BlobData);
			Assert.Equal(new byte[] { 0x51, 0x52, 0x53, 0x54 }, File.ReadAllBytes(Path.Combine(repo.FolderPath(ObjType.Codeunit), "1.blb")));
		}

		[Fact]
		public void HistoryShowsTheBatchesOfTheLastDays()
		{
			repo.Scan();
			// One batch three days back and one now, logged through Log without a commit.
			repo.Log(LogAction.COMMIT, new List<ObjectData> { repo.Obj(ObjType.Codeunit, 1) }, DateTime.Now.AddDays(-3));
			repo.Log(LogAction.REVERT, new List<ObjectData> { repo.Obj(ObjType.Codeunit, 1) }, DateTime.Now);

			// as RebuildOutput with "Show history for N days back"
			Assert.Single(HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today.AddDays(-2), DateTime.Today, repo.DbInfo));
			Assert.Equal(2, HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today.AddDays(-3), DateTime.Today, repo.DbInfo).Count);
		}
	}

	public class ObjectActionRuleTests
	{
		/// <summary>
		/// Row values: exists in the database, exists in the repository, existed at the last
		/// commit, modified in the database, modified in the repository, days the repository date
		/// is ahead, then the expected status and action.
		/// </summary>
		[Theory]
		// on one side only: new, or removed on the other side since the last commit
		[InlineData(true, false, false, false, false, 0, (int)ObjStatus.ADDED_DB, (int)ObjAction.ADDTO_FS)]
		[InlineData(false, true, false, false, false, 0, (int)ObjStatus.ADDED_FS, (int)ObjAction.ADDTO_DB)]
		[InlineData(true, false, true, false, false, 0, (int)ObjStatus.REMOVED_FS, (int)ObjAction.REMOVE_DB)]
		[InlineData(false, true, true, false, false, 0, (int)ObjStatus.REMOVED_DB, (int)ObjAction.REMOVE_FS)]
		[InlineData(false, false, true, false, false, 0, (int)ObjStatus.REMOVED_BOTH, (int)ObjAction.REMOVE_CFG)]
		// on both sides: the changed side goes to the other; in a conflict the newer side wins, a tie goes to the database
		[InlineData(true, true, true, true, false, 0, (int)ObjStatus.MODIFIED_DB, (int)ObjAction.MODIFY_FS)]
		[InlineData(true, true, true, false, true, 0, (int)ObjStatus.MODIFIED_FS, (int)ObjAction.MODIFY_DB)]
		[InlineData(true, true, true, true, true, 0, (int)ObjStatus.MODIFIED_BOTH, (int)ObjAction.MODIFY_FS)]
		[InlineData(true, true, true, true, true, 1, (int)ObjStatus.MODIFIED_BOTH, (int)ObjAction.MODIFY_DB)]
		[InlineData(true, true, true, false, false, 0, (int)ObjStatus.UNCHANGED, (int)ObjAction.DO_NOTHING)]
		public void StatusGivesTheAction(bool bOnDb, bool bOnFs, bool bBefore, bool bModDb, bool bModFs, int iFsNewerDays,
			int iStatus, int iAction)
		{
			// Only these flags and the two dates are set; SetStatusAndAction derives both values
			// from them.
			ObjectData obj = new ObjectData();
			obj.IsExistOnDB = bOnDb;
			obj.IsExistOnFS = bOnFs;
			obj.ExistedBefore = bBefore;
			obj.IsModifiedOnDB = bModDb;
			obj.IsModifiedOnFS = bModFs;
			obj.LastModifiedDB = new DateTime(2024, 1, 1);
			// 0 gives equal dates; 1 makes the repository date one day later than the database
			// date.
			obj.LastModifiedFS = obj.LastModifiedDB.AddDays(iFsNewerDays);

			obj.SetStatusAndAction();

			// Cast to the enums so a failure names the status or action instead of a number.
			Assert.Equal((ObjStatus)iStatus, (ObjStatus)obj.Status);
			Assert.Equal((ObjAction)iAction, (ObjAction)obj.Action);
		}
	}
}
