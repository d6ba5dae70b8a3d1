/*
 * Runs connect, first scan and rescans against a SqlServerStub process started per test, with a
 * repository folder under the temp path. The constructor stores the stub's connection in
 * ClientSettings, saves it and loads it again, so Scan reads the DatabaseInfo back the way the
 * program does. A typical test scans, then calls CommitAll so both sides agree. It changes one
 * side, the database through the provider or the repository by editing a folder's XML index, scans
 * again and checks each object's status and action. Dispose stops the stub and deletes the
 * repository and the scan's index files in the user folder.
 */
using System;
using System.Collections.Generic;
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
	/// Connect, scan and rescan (jobs 2, 3, 8, 9, 11) against the SQL Server stand-in, with the classes MainFrame's
	/// scan worker joins: the stored DatabaseInfo, RepositoryLogic.ScanFoldersAndObjects, the folder data.
	/// </summary>
	public class ScanTests : IDisposable
	{
		/// <summary>
		/// Started per test instance, because xunit builds the class once per test.
		/// </summary>
		private readonly SqlServerStub stub = SqlServerStub.Start();
		private readonly string sRepo = Path.Combine(Path.GetTempPath(), "navrepo-scan-" + Guid.NewGuid().ToString("N"));
		private readonly FolderData rootFolder = new FolderData();
		private readonly IDatabaseProvider provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(
			DatabaseProviderFactory.GetDefaultDatabaseProviderName());

		public ScanTests()
		{
			// As the connect dialog's OK does it: the settings hold the connection, the scan reads them back.
			ClientSettings.LoadSettings();
			DatabaseInfo dbInfo = stub.CreateDatabaseInfo();
			dbInfo.dbProviderName = DatabaseProviderFactory.GetDefaultDatabaseProviderName();
			dbInfo.navLocalObjsPath = sRepo;
			dbInfo.navSyncObjDefs = false;
			ClientSettings.SetDatabaseInfo(dbInfo);
			// Saving and loading again sends the connection through settings.xml, so the tests
			// read it as a new session would.
			ClientSettings.SaveSettings();
			ClientSettings.LoadSettings();
		}

		public void Dispose()
		{
			stub.Dispose();
			// The scan's object index in the user folder; a later stand-in may get the same port.
			if (rootFolder.FolderName != null)
				foreach (string sFile in Directory.GetFiles(Globals.GetAppUserDir(), FileUtils.GetProperFileName(rootFolder.FolderName) + ".*"))
					File.Delete(sFile);
			if (Directory.Exists(sRepo))
				Directory.Delete(sRepo, true);
		}

		private void Scan()
		{
			// Every scan gets a fresh IgnoreManager and RepoScanDialog but reuses rootFolder, so a
			// rescan compares against what the earlier scan and commit left.
			RepositoryLogic.ScanFoldersAndObjects(ClientSettings.GetDatabaseInfo(), rootFolder, new IgnoreManager(), new RepoScanDialog());
		}

		/// <summary>The repository as a commit of every object leaves it.</summary>
		private void CommitAll()
		{
			DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
			using (IDbConnection conn = Open())
			{
				RepositoryActions actions = new RepositoryActions(provider, conn, dbInfo);
				foreach (ObjectData obj in rootFolder.GetAllObjects())
				{
					// AddToRepository returns null on success, which the assert requires;
					// SetObjectAsCommitted then records the object as committed.
					Assert.Null(actions.AddToRepository(NavUtils.GetFolder(rootFolder, obj.ObjType, obj.CompanyName), obj, rootFolder));
					obj.SetObjectAsCommitted();
				}
				// Called once after the loop, for all the objects together.
				actions.FinishActions();
			}
			RepositoryLogic.SaveFolderConfigs(rootFolder, dbInfo, true, true, false);
		}

		private IDbConnection Open()
		{
			// Opens the stub's DATABASE with the connection string the provider builds from the
			// stored settings.
			IDbConnection conn = provider.GetDbConnecttion(provider.GetDbConnectionString(ClientSettings.GetDatabaseInfo(), SqlServerStub.DATABASE));
			conn.Open();
			return conn;
		}

		private ObjectData Find(ObjType type, int iID)
		{
			// Looks objects up with an empty company, since every object these tests check has
			// none.
			return NavUtils.GetObjectData(rootFolder, (int)type, "", iID);
		}

		/// <summary>Changes the repository's folder index as another user's commit would.</summary>
		private void EditFolderXml(ObjType type, Action<XElement> edit)
		{
			// A type's index is sRepo/<Type>/<Type>.xml, for example sRepo/Codeunit/Codeunit.xml;
			// its root holds obj elements keyed by their id attribute.
			string sFile = Path.Combine(sRepo, type.ToString(), type + ".xml");
			XDocument doc = XDocument.Load(sFile);
			edit(doc.Root);
			doc.Save(sFile);
		}

		[Fact]
		public void ConnectAndFirstScanListEveryDatabaseObjectAsAdded()
		{
			DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
			// The login is stored encrypted and read back in clear (the properties dialog shows it).
			Assert.Equal(SqlServerStub.USER, dbInfo.dbUser);
			Assert.DoesNotContain(SqlServerStub.PASSWORD, File.ReadAllText(Path.Combine(TestEnvironment.UserProfile, Globals.g_appDirName, "settings.xml")));

			Scan();

			Assert.Equal(dbInfo.ToString(), TreeUtils.CreateRootNode(rootFolder, dbInfo).Text);
			// The first scan, against an empty repository, must count all six database objects as
			// added.
			Assert.Equal(6, rootFolder.GetFolderStat(null).AddedObjs);
			ObjectData obj = Find(ObjType.Codeunit, 1);
			Assert.Equal("ApplicationManagement", obj.ObjName);
			Assert.Equal((int)ObjStatus.ADDED_DB, obj.Status);
			Assert.Equal((int)ObjAction.ADDTO_FS, obj.Action);
			Assert.Contains(obj, rootFolder.FindFolder((int)ObjType.Codeunit).Objects);
		}

		[Fact]
		public void RefreshShowsObjectsAddedChangedRenamedAndRemovedInDatabase()
		{
			Scan();
			CommitAll();
			using (IDbConnection conn = Open())
			{
				ObjDefData od = provider.LoadObjectData(conn, (int)ObjType.Codeunit, "", 1);
				// Moving LastModified on by one hour makes codeunit 1 look modified. Saving the
				// same definition under ID 50100 then adds a new codeunit.
				od.LastModified = od.LastModified.AddHours(1);
				provider.SaveObject(conn, od);
				od.ObjID = 50100;
				provider.SaveObject(conn, od);
				provider.DeleteObject(conn, (int)ObjType.Form, "", 21);
				provider.RenameObject(conn, (int)ObjType.Report, "", 50000, "", 50000, "Renamed", "STUB1.00");
			}

			Scan();

			Assert.Equal((int)ObjStatus.MODIFIED_DB, Find(ObjType.Codeunit, 1).Status);
			Assert.Equal((int)ObjStatus.ADDED_DB, Find(ObjType.Codeunit, 50100).Status);
			Assert.Equal((int)ObjStatus.REMOVED_DB, Find(ObjType.Form, 21).Status);
			ObjectData objRenamed = Find(ObjType.Report, 50000);
			Assert.Equal((int)ObjStatus.RENAMED_DB, objRenamed.Status);
			Assert.Equal((int)ObjAction.RENAME_FS, objRenamed.Action);
			Assert.Equal("Renamed", objRenamed.RenameToName);
			Assert.Equal((int)ObjStatus.UNCHANGED, Find(ObjType.Table, 3).Status);
		}

		[Fact]
		public void RefreshShowsObjectsAddedChangedRenamedAndRemovedInRepository()
		{
			Scan();
			CommitAll();
			// Renaming 50000 in the index and cloning its element under id 60000 give a rename and
			// an addition on the repository side.
			EditFolderXml(ObjType.Codeunit, root =>
			{
				XElement obj = root.Elements("obj").Single(e => (string)e.Attribute("id") == "50000");
				obj.SetAttributeValue("name", "Theirs");
				XElement objNew = new XElement(obj);
				objNew.SetAttributeValue("id", "60000");
				root.Add(objNew);
			});
			// Removing table 3 and changing table 50000's version give a removal and a
			// modification.
			EditFolderXml(ObjType.Table, root =>
			{
				root.Elements("obj").Single(e => (string)e.Attribute("id") == "3").Remove();
				root.Elements("obj").Single(e => (string)e.Attribute("id") == "50000").SetAttributeValue("version", "THEIRS");
			});

			Scan();

			// Changes made on the repository side come back as actions that point at the database.
			Assert.Equal((int)ObjStatus.RENAMED_FS, Find(ObjType.Codeunit, 50000).Status);
			Assert.Equal((int)ObjAction.RENAME_DB, Find(ObjType.Codeunit, 50000).Action);
			Assert.Equal((int)ObjStatus.ADDED_FS, Find(ObjType.Codeunit, 60000).Status);
			Assert.Equal((int)ObjStatus.REMOVED_FS, Find(ObjType.Table, 3).Status);
			Assert.Equal((int)ObjStatus.MODIFIED_FS, Find(ObjType.Table, 50000).Status);
			Assert.Equal((int)ObjAction.MODIFY_DB, Find(ObjType.Table, 50000).Action);
		}

		[Fact]
		public void RefreshDropsAnObjectGoneFromBothSides()
		{
			Scan();
			CommitAll();
			using (IDbConnection conn = Open())
				provider.DeleteObject(conn, (int)ObjType.Form, "", 21);
			// The form leaves the database, the index and its .blb file, so neither side has it
			// any more and the scan drops it from the tree.
			EditFolderXml(ObjType.Form, root => root.Elements("obj").Single(e => (string)e.Attribute("id") == "21").Remove());
			File.Delete(Path.Combine(sRepo, "Form", "21.blb"));

			Scan();

			Assert.Null(Find(ObjType.Form, 21));
		}

		[Fact]
		public void WithoutUnmodifiedObjectsTheScanStillChecksCommittedOnes()
		{
			Scan();
			CommitAll();
			DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
			dbInfo.navSyncUnmodifiedObjs = false;
			ClientSettings.SetDatabaseInfo(dbInfo);
			using (IDbConnection conn = Open())
			{
				ObjDefData od = provider.LoadObjectData(conn, (int)ObjType.Codeunit, "", 50000);
				od.ObjID = 50200;
				// Saving codeunit 50000 under ID 50200 adds a database object after the commit,
				// and the test expects no such object in the tree.
				provider.SaveObject(conn, od);
			}

			Scan();

			// Payment Terms is unmodified, so the list leaves it out; the double check finds it unchanged.
			Assert.Equal((int)ObjStatus.UNCHANGED, Find(ObjType.Table, 3).Status);
			Assert.Null(Find(ObjType.Codeunit, 50200));
		}

		[Fact]
		public void ChangesOnBothSidesGoTheWayOfTheNewerOne()
		{
			// The state is set by hand with no scan: both sides changed since the last commit, the
			// file-system side one day later. So the expected action is MODIFY_DB, which carries
			// the repository's version to the database.
			ObjectData obj = new ObjectData();
			obj.IsExistOnDB = obj.IsExistOnFS = obj.ExistedBefore = true;
			obj.IsModifiedOnDB = obj.IsModifiedOnFS = true;
			obj.LastModifiedDB = new DateTime(2024, 1, 1);
			obj.LastModifiedFS = new DateTime(2024, 1, 2);
			obj.SetStatusAndAction();
			Assert.Equal((int)ObjStatus.MODIFIED_BOTH, obj.Status);
			Assert.Equal((int)ObjAction.MODIFY_DB, obj.Action);

			// Added on both sides with the same content: nothing to do.
			obj = new ObjectData();
			obj.IsExistOnDB = obj.IsExistOnFS = true;
			obj.ObjNameDB = obj.ObjNameFS = "Same";
			obj.LastModifiedDB = obj.LastModifiedFS = new DateTime(2024, 1, 1);
			// Without ExistedBefore set, both sides count as added. Equal names and times make the
			// object unchanged, and SetStatusAndAction returns true and sets ExistedBefore.
			Assert.True(obj.SetStatusAndAction());
			Assert.Equal((int)ObjStatus.UNCHANGED, obj.Status);
			Assert.True(obj.ExistedBefore);
		}
	}
}
