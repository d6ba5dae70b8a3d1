/*
 * Tests HistoryLogic over a repository folder built in the temp directory. Each instance uses a
 * random database name and folder, and the constructor adds a codeunit and a company table-data
 * object, each with a text file, a BLOB and a folder XML. AddAction records a batch through
 * AddActionToHistory, and ReadHistoryText pulls an object's text out of a batch's archive into the
 * app temp directory. The tests check listing by period and by object, lookup of the latest batch
 * before a date, unpacking an archive for a revert, and cleanup by days kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class HistoryLogicTests
	{
		private readonly DatabaseInfo dbInfo;
		private readonly FolderData rootFolder;
		private readonly ObjectData objCu;
		private readonly ObjectData objTab;

		// Globals caches the user dir on first use, so the test profile is set up first.
		private static readonly string sUserProfile = TestEnvironment.UserProfile;

		/// <summary>
		/// Settings are loaded once for the class, before the first test.
		/// </summary>
		static HistoryLogicTests()
		{
			ClientSettings.LoadSettings();
		}

		public HistoryLogicTests()
		{
			// A database of its own per test keeps the histories apart.
			dbInfo = new DatabaseInfo();
			// Path.GetRandomFileName without its dot gives Hist plus eleven random characters,
			// used as both database name and folder name.
			dbInfo.dbDatabase = "Hist" + Path.GetRandomFileName().Replace(".", "");
			dbInfo.navLocalObjsPath = Path.Combine(Path.GetTempPath(), dbInfo.dbDatabase);
			rootFolder = new FolderData();
			rootFolder.FolderName = dbInfo.dbDatabase;
			rootFolder.ObjType = -1;
			rootFolder.CompanyName = string.Empty;
			rootFolder.LocalPath = dbInfo.navLocalObjsPath;
			objCu = AddObject((int)ObjType.Codeunit, 50000, string.Empty, "Sales Post", "v1");
			// Table data belongs to a company, so it goes into a company folder under its type.
			objTab = AddObject((int)ObjType.TableData, 18, "CRONUS Ltd.", "Customer", "data");
		}

		private ObjectData AddObject(int iType, int iID, string sCompany, string sName, string sText)
		{
			ObjectData obj = new ObjectData();
			obj.ObjType = iType;
			obj.ObjID = iID;
			obj.CompanyName = sCompany;
			obj.ObjName = sName;
			obj.ObjVersion = "1.0";
			obj.IsExistOnFS = true;
			obj.IsCommittedObj = true;
			// Places the object in the folder for its type and company, then writes its text, a
			// three-byte BLOB and the folder XML there.
			obj.AddToProperFolder(rootFolder);
			FolderData folder = NavUtils.GetFolder(rootFolder, iType, sCompany);
			Directory.CreateDirectory(folder.LocalPath);
			File.WriteAllText(Path.Combine(folder.LocalPath, obj.GetObjFileNameText()), sText);
			File.WriteAllBytes(Path.Combine(folder.LocalPath, obj.GetObjFileNameBlob()), new byte[] { 1, 2, 3 });
			ObjXmlWriter.SaveFolderObjectsXml(folder);
			return obj;
		}

		private HistoryActionData AddAction(LogAction action, DateTime dtDate, params ObjectData[] objs)
		{
			HistoryActionData data = new HistoryActionData();
			data.Action = action;
			data.DatePerformed = dtDate;
			data.Objects = new List<ObjectData>(objs);
			HistoryLogic.AddActionToHistory(data, dbInfo, rootFolder, "tester", null, null);
			return data;
		}

		private string ReadHistoryText(HistoryActionData data, ObjectData obj)
		{
			string sTempDir = Globals.GetAppTempDir(false);
			string sFile = HistoryLogic.GetHistoryObjectText(data, obj, dbInfo, rootFolder, sTempDir);
			// Null when the archive holds no text for that object.
			return sFile == null ? null : File.ReadAllText(sFile);
		}

		[Fact]
		public void CommitIsListedForPeriodAndObjectWithTexts()
		{
			// Set before the action, so the history keeps it and gives it back with the batch.
			objCu.StatusCommitted = (int)ObjStatus.MODIFIED_DB;
			AddAction(LogAction.COMMIT, DateTime.Now, objCu, objTab);

			List<HistoryActionData> alPeriod = HistoryLogic.GetHistoryActionsForPeriod(DateTime.Today, DateTime.Today, dbInfo);
			Assert.Single(alPeriod);
			HistoryActionData data = alPeriod[0];
			Assert.Equal(LogAction.COMMIT, data.Action);
			Assert.Equal("tester", data.UserPerformed);
			Assert.Equal(2, data.Objects.Count);
			Assert.Equal((int)ObjStatus.MODIFIED_DB, data.Objects[0].StatusCommitted);
			Assert.True(File.Exists(HistoryLogic.GetHistoryZipFile(data, dbInfo)));

			// The table-data object's own log finds the same batch.
			Assert.Single(HistoryLogic.GetHistoryActionsForObject(objTab, DateTime.Today, DateTime.Now, dbInfo));
			Assert.Equal("data", ReadHistoryText(data, objTab));
			Assert.Equal("v1", ReadHistoryText(data, objCu));
		}

		[Fact]
		public void LastActionBeforeDateHoldsThatVersion()
		{
			DateTime dtFirst = DateTime.Now.AddHours(-1);
			HistoryActionData first = AddAction(LogAction.COMMIT, dtFirst, objCu);
			// The codeunit text becomes v2 between the two commits, so each archive holds a
			// different text.
			File.WriteAllText(Path.Combine(NavUtils.GetFolder(rootFolder, objCu.ObjType, "").LocalPath, "50000.txt"), "v2");
			HistoryActionData second = AddAction(LogAction.COMMIT, DateTime.Now, objCu);
			// A later delete of the other object must not appear in the codeunit's log.
			AddAction(LogAction.DELETE, DateTime.Now.AddMinutes(1), objTab);

			// newest first, only the object's own actions
			List<HistoryActionData> alLog = HistoryLogic.GetHistoryActionsForObject(objCu, HistoryLogic.GetFirstHistoryDate(dbInfo), DateTime.Now, dbInfo);
			Assert.Equal(new[] { second.DatePerformed, first.DatePerformed }, alLog.ConvertAll(a => a.DatePerformed));

			// Two seconds before the second batch picks the first one.
			HistoryActionData prev = HistoryLogic.GetLastHistoryActionForObject(objCu, second.DatePerformed.AddSeconds(-2), dbInfo);
			Assert.Equal(dtFirst, prev.DatePerformed);
			Assert.Equal("v1", ReadHistoryText(prev, objCu));
			Assert.Equal("v2", ReadHistoryText(HistoryLogic.GetLastHistoryActionForObject(objCu, DateTime.Now, dbInfo), objCu));
			// Nothing before the first batch gives null.
			Assert.Null(HistoryLogic.GetLastHistoryActionForObject(objCu, dtFirst.AddSeconds(-1), dbInfo));
			// an archive without the object's text gives null
			Assert.Null(ReadHistoryText(HistoryLogic.GetLastHistoryActionForObject(objTab, DateTime.Now.AddMinutes(2), dbInfo), objCu));
		}

		[Fact]
		public void ArchiveGivesTheReverterFilesAndFolderIndex()
		{
			HistoryActionData data = AddAction(LogAction.COMMIT, DateTime.Now, objCu, objTab);
			string sTempDir = Globals.GetAppTempDir(false);
			using (ZipInputStream zis = new ZipInputStream(File.OpenRead(HistoryLogic.GetHistoryZipFile(data, dbInfo))))
			{
				// Unpacks the batch's files for its objects into the temp directory, where the
				// reverter reads them.
				ZipUtils.UnzipFiles(zis, dbInfo.navLocalObjsPath, NavUtils.ObjectsToFilesList(data.Objects, rootFolder), sTempDir, true, null, null);
			}
			// The folder XML read from the unpacked copy names the table-data object, and its BLOB
			// lies beside it.
			FolderData fsFolder = ObjXmlReader.LoadFileObjectsXml(sTempDir, NavUtils.GetFolder(rootFolder, objTab.ObjType, objTab.CompanyName));
			Assert.Equal("Customer", fsFolder.GetObject(18).ObjName);
			Assert.True(File.Exists(Path.Combine(fsFolder.LocalPath, "18.blb")));
		}

		[Fact]
		public void CleanupDeletesOnlyActionsOlderThanKeptDays()
		{
			HistoryActionData old = AddAction(LogAction.COMMIT, DateTime.Today.AddDays(-10), objCu);
			AddAction(LogAction.REVERT, DateTime.Now, objCu);

			// Neither int.MaxValue nor 0 days removes anything; the ten-day-old batch is still the
			// first.
			HistoryLogic.TrackHistoryFilesToDelete(int.MaxValue, dbInfo);
			HistoryLogic.TrackHistoryFilesToDelete(0, dbInfo);
			Assert.Equal(old.DatePerformed, HistoryLogic.GetFirstHistoryDate(dbInfo));

			// Keeping five days drops the ten-day-old batch and its archive and keeps today's
			// revert.
			HistoryLogic.TrackHistoryFilesToDelete(5, dbInfo);
			List<HistoryActionData> alLeft = HistoryLogic.GetHistoryActionsForObject(objCu, DateTime.MinValue, DateTime.Now, dbInfo);
			Assert.Equal(LogAction.REVERT, Assert.Single(alLeft).Action);
			Assert.False(File.Exists(HistoryLogic.GetHistoryZipFile(old, dbInfo)));
		}
	}
}
