/*
 * Tests the folder handling of NavUtils and provides CreateRoot, the helper the ignore tests also
 * use. CreateRoot makes a fresh temporary folder and lets InitFolders build the type folders and
 * the company folders "A/B" and "C" under a root named after server, port and database. It then
 * places a TableData object of company "C" and a codeunit without a company. The tests check the
 * root's name and folders after a second InitFolders, look objects up by type, company and ID, and
 * list which repository files exist for a set of objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class NavUtilsTests
	{
		/// <summary>
		/// The flag is static, so the settings are loaded once per process. The load is skipped
		/// while UserProfile is null.
		/// </summary>
		private static bool bSettingsLoaded;

		/// <summary>
		/// A repository root in a new temporary folder, set up as the scan does it (InitFolders),
		/// with a TableData object of company "C" and a codeunit placed as the loader places them.
		/// </summary>
		internal static FolderData CreateRoot(out ObjectData objTableData, out ObjectData objCodeunit)
		{
			DatabaseInfo dbInfo = CreateDatabaseInfo();
			// With this server, port and database the root folder is named srv_NAV_1433_Cronus:
			// the backslash becomes an underscore, and the parts are joined by underscores.
			dbInfo.dbServer = @"srv\NAV";
			dbInfo.dbPort = "1433";
			dbInfo.dbDatabase = "Cronus";
			dbInfo.navLocalObjsPath = Path.Combine(Path.GetTempPath(), "navrepo-scan-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dbInfo.navLocalObjsPath);

			FolderData rootFolder = new FolderData();
			NavUtils.InitFolders(dbInfo, rootFolder, new List<string> { "A/B", "C" });
			objTableData = AddObject(rootFolder, ObjType.TableData, "C", 5);
			objCodeunit = AddObject(rootFolder, ObjType.Codeunit, String.Empty, 50000);
			return rootFolder;
		}

		/// <summary>
		/// DatabaseInfo reads the client settings, which live under the test run's USERPROFILE.
		/// </summary>
		private static DatabaseInfo CreateDatabaseInfo()
		{
			if (!bSettingsLoaded && TestEnvironment.UserProfile != null)
			{
				ClientSettings.LoadSettings();
				bSettingsLoaded = true;
			}
			return new DatabaseInfo();
		}

		private static ObjectData AddObject(FolderData rootFolder, ObjType type, string sCompany, int iObjID)
		{
			ObjectData obj = new ObjectData();
			obj.ObjType = (int)type;
			obj.CompanyName = sCompany;
			obj.ObjID = iObjID;
			// AddToProperFolder chooses the folder from the object's type and company.
			obj.AddToProperFolder(rootFolder);
			return obj;
		}

		[Fact]
		public void InitFoldersMakesTypeAndCompanyFoldersAndEmptiesTheRoot()
		{
			ObjectData objTableData, objCodeunit;
			FolderData rootFolder = CreateRoot(out objTableData, out objCodeunit);
			// The second setup reuses the same local path with an empty port, so the root name
			// drops the port and becomes srv_NAV_Cronus.
			DatabaseInfo dbInfo = CreateDatabaseInfo();
			dbInfo.dbServer = @"srv\NAV";
			dbInfo.dbDatabase = "Cronus";
			dbInfo.dbPort = String.Empty;
			dbInfo.navLocalObjsPath = rootFolder.LocalPath;

			// Running InitFolders again with only "A/B" clears the objects placed by CreateRoot
			// and leaves one company folder under TableData.
			NavUtils.InitFolders(dbInfo, rootFolder, new List<string> { "A/B" });

			Assert.Equal("srv_NAV_Cronus", rootFolder.FolderName);
			Assert.Empty(NavUtils.GetAllObjects(rootFolder));
			// The root holds nine type folders, with TableData first.
			Assert.Equal(9, rootFolder.Folders.Count);
			FolderData folderTableData = rootFolder.Folders[0];
			Assert.Equal((int)ObjType.TableData, folderTableData.ObjType);
			Assert.Single(folderTableData.Folders);
			// The company "A/B" gets the folder name A_B on disk.
			Assert.Equal(Path.Combine(rootFolder.LocalPath, "TableData", "A_B"), folderTableData.Folders[0].LocalPath);
			Assert.Equal(Path.Combine(rootFolder.LocalPath, "Codeunit"), NavUtils.GetFolder(rootFolder, (int)ObjType.Codeunit, null).LocalPath);
		}

		[Fact]
		public void GetObjectDataFindsTheObjectOnlyInItsCompanyFolder()
		{
			ObjectData objTableData, objCodeunit;
			FolderData rootFolder = CreateRoot(out objTableData, out objCodeunit);

			Assert.Equal("srv_NAV_1433_Cronus", rootFolder.FolderName);
			Assert.Same(objTableData, NavUtils.GetObjectData(rootFolder, (int)ObjType.TableData, "C", 5));
			Assert.Null(NavUtils.GetObjectData(rootFolder, (int)ObjType.TableData, "A/B", 5));
			Assert.Same(objCodeunit, NavUtils.GetObjectData(rootFolder, (int)ObjType.Codeunit, String.Empty, 50000));
			Assert.Equal(2, NavUtils.GetAllObjects(rootFolder).Count);
		}

		[Fact]
		public void ObjectsToFilesListHoldsOnlyExistingFiles()
		{
			ObjectData objTableData, objCodeunit;
			FolderData rootFolder = CreateRoot(out objTableData, out objCodeunit);
			string sFolder = NavUtils.GetFolder(rootFolder, (int)ObjType.Codeunit, String.Empty).LocalPath;
			// CreateDirectory does nothing if the folder already exists, so the files below always
			// have a place to go.
			Directory.CreateDirectory(sFolder);
			File.WriteAllText(Path.Combine(sFolder, "50000.txt"), "OBJECT Codeunit 50000");
			File.WriteAllText(Path.Combine(sFolder, "Codeunit.xml"), "<navobjs/>");

			// The TableData object has no file and contributes nothing. The codeunit contributes
			// its text file and its folder's Codeunit.xml, in that order.
			List<string> alFiles = NavUtils.ObjectsToFilesList(new List<ObjectData> { objTableData, objCodeunit }, rootFolder);

			Assert.Equal(new List<string> { Path.Combine(sFolder, "50000.txt"), Path.Combine(sFolder, "Codeunit.xml") }, alFiles);
			Directory.Delete(rootFolder.LocalPath, true);
		}
	}
}
