/*
 * Checks the ignore list of IgnoreManager. Ignoring a company folder makes the objects placed in
 * it count as ignored, but it does not mark the type's own folder. Ignoring an object affects only
 * that object. A list saved into the repository root loads back into a fresh manager. Both tests
 * build a temporary root with NavUtilsTests.CreateRoot and delete that folder as their last step,
 * so a failing assertion leaves the folder behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class IgnoreManagerTests
	{
		[Fact]
		public void IgnoredFolderHidesItsObjectsAndIgnoredObjectOnlyItself()
		{
			ObjectData objTableData, objCodeunit;
			FolderData rootFolder = NavUtilsTests.CreateRoot(out objTableData, out objCodeunit);
			// objOther has the same type and empty company as objCodeunit and differs only in ID
			// 50001, so it shows that ignoring one object does not spread to others in its folder.
			ObjectData objOther = new ObjectData();
			objOther.ObjType = (int)ObjType.Codeunit;
			objOther.CompanyName = String.Empty;
			objOther.ObjID = 50001;
			IgnoreManager ignoreManager = new IgnoreManager();

			ignoreManager.AddIgnoredFolder(NavUtils.GetFolder(rootFolder, (int)ObjType.TableData, "C"));
			ignoreManager.AddIgnoredObjects(new List<ObjectData> { objCodeunit });

			Assert.True(ignoreManager.IsObjectIgnored(objTableData));
			// A null company selects the type's own TableData folder, which is a different folder
			// from the ignored company folder "C".
			Assert.False(ignoreManager.IsFolderIgnored(NavUtils.GetFolder(rootFolder, (int)ObjType.TableData, null)));
			Assert.True(ignoreManager.IsObjectIgnored(objCodeunit));
			Assert.False(ignoreManager.IsFolderIgnored(NavUtils.GetFolder(rootFolder, (int)ObjType.Codeunit, null)));
			Assert.False(ignoreManager.IsObjectIgnored(objOther));
			Directory.Delete(rootFolder.LocalPath, true);
		}

		[Fact]
		public void SavedListLoadsBackAndRemovalsAreSaved()
		{
			ObjectData objTableData, objCodeunit;
			FolderData rootFolder = NavUtilsTests.CreateRoot(out objTableData, out objCodeunit);
			IgnoreManager ignoreManager = new IgnoreManager();
			ignoreManager.AddIgnoredFolder(NavUtils.GetFolder(rootFolder, (int)ObjType.TableData, "C"));
			ignoreManager.AddIgnoredObjects(new List<ObjectData> { objCodeunit });
			ignoreManager.SaveIgnoreObjsXml(rootFolder, null);

			IgnoreManager loaded = new IgnoreManager();
			loaded.LoadIgnoreObjsXml(rootFolder, null);
			// The two entries are the ignored folder and the ignored codeunit.
			Assert.Equal(2, loaded.IgnoredObjs.Count);
			Assert.True(loaded.IsObjectIgnored(objTableData));
			Assert.True(loaded.IsObjectIgnored(objCodeunit));

			// Only the codeunit entry, ID 50000, is removed. The folder entry stays in the list.
			loaded.RemoveObjectsFromIgnoreList(new List<IgnoreObjectData> { loaded.IgnoredObjs.Find(ign => ign.ObjID == 50000) });
			loaded.SaveIgnoreObjsXml(rootFolder, null);
			// The first manager still holds both entries in memory. After this load it holds only
			// one, so loading replaces the list rather than adding to it.
			ignoreManager.LoadIgnoreObjsXml(rootFolder, null);
			IgnoreObjectData folderEntry = Assert.Single(ignoreManager.IgnoredObjs);
			// The remaining entry is the folder entry, stored with ObjID -1 and the folder's
			// company.
			Assert.Equal(-1, folderEntry.ObjID);
			Assert.Equal("C", folderEntry.CompanyName);
			Assert.False(ignoreManager.IsObjectIgnored(objCodeunit));
			Directory.Delete(rootFolder.LocalPath, true);
		}
	}
}
