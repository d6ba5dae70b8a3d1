/*
 * Tests renaming, copying and deleting repository objects in a repository built under the temp
 * folder, with no database involved. The constructor makes a root FolderData whose LocalPath is
 * that folder. AddObject files each object in that tree and writes its .blb and .txt files to
 * disk. RenameOrCopyRepoObjects shows RenameCopyDialog modally, so each such test calls
 * AnswerDialog first: the answer is hooked on Application.Idle and given from inside the dialog's
 * loop. The conflict tests call RenameCopyDialog.CheckTarget directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Rename, copy and delete of repository objects (jobs 26-28) on a temporary repository, as
	/// MainFrame calls them. The modal RenameCopyDialog is answered from Application.Idle.
	/// </summary>
	public class RepositoryRenameTests
	{
		/// <summary>
		/// A fresh Guid per instance, and xunit builds one instance per test, so every test gets
		/// its own empty repository folder.
		/// </summary>
		private string sRepo;
		private DatabaseInfo dbInfo;
		private FolderData rootFolder;

		public RepositoryRenameTests()
		{
			// Touching UserProfile runs TestEnvironment's static initializer, which sets
			// USERPROFILE before LoadSettings reads the settings from there.
			Assert.NotNull(TestEnvironment.UserProfile);
			ClientSettings.LoadSettings();
			sRepo = Path.Combine(Path.GetTempPath(), "navrepo-ren-" + Guid.NewGuid().ToString("N"));
			dbInfo = new DatabaseInfo();
			dbInfo.navLocalObjsPath = sRepo;
			dbInfo.navSyncObjDefs = false;
			rootFolder = new FolderData();
			rootFolder.FolderName = "root";
			rootFolder.ObjType = -1;
			rootFolder.CompanyName = string.Empty;
			rootFolder.LocalPath = sRepo;
		}

		/// <summary>
		/// Builds an object that exists only on the file system and files it under rootFolder. It
		/// then writes its files into the folder NavUtils.GetFolder returns for its type and
		/// company. For example, AddObject(50000, "Old Name") writes 50000.blb and 50000.txt under
		/// sRepo/Codeunit, which the rename test then checks.
		/// </summary>
		private ObjectData AddObject(int iID, string sName, ObjType type = ObjType.Codeunit, string sCompany = "")
		{
			ObjectData obj = new ObjectData();
			obj.ObjType = (int)type;
			obj.ObjID = iID;
			obj.ObjName = sName;
			obj.ObjVersion = "V1";
			obj.CompanyName = sCompany;
			obj.IsExistOnFS = true;
			RepositoryActions.SetRepositoryProps(obj, false);
			obj.AddToProperFolder(rootFolder);
			// For a codeunit this is sRepo/Codeunit, and for TableData of company Alpha it is
			// sRepo/TableData/Alpha, as the copy test's asserts show.
			string sDir = NavUtils.GetFolder(rootFolder, (int)type, sCompany).LocalPath;
			Directory.CreateDirectory(sDir);
			File.WriteAllBytes(Path.Combine(sDir, iID + ".blb"), new byte[] { 1, 2, 3 });
			// The header line "OBJECT Codeunit <id> <name>" is the one the rename test expects to
			// be rewritten.
			File.WriteAllText(Path.Combine(sDir, iID + ".txt"), "OBJECT Codeunit " + iID + " " + sName + "\r\n{\r\n"
				+ "  OBJECT-PROPERTIES\r\n  {\r\n    Version List=V1;\r\n  }\r\n  CODE\r\n  {\r\n  }\r\n}\r\n");
			return obj;
		}

		/// <summary>Answers the next RenameCopyDialog with the ID and name, or cancels it.</summary>
		private static void AnswerDialog(string sID, string sName, string sCompany = "")
		{
			// Declared as null first so the lambda can refer to itself when it unhooks.
			EventHandler onIdle = null;
			onIdle = (s, e) =>
			{
				// Idle also fires before the dialog opens, so the handler does nothing until a
				// RenameCopyDialog is among the open forms.
				Form dlg = Application.OpenForms.OfType<RenameCopyDialog>().FirstOrDefault();
				if (dlg == null)
					return;
				// Unhooked before answering, so one call answers one dialog only; a second dialog
				// would get no answer from it.
				Application.Idle -= onIdle;
				// A null ID means press Cancel instead of filling in the fields.
				if (sID == null)
				{
					((Button)dlg.CancelButton).PerformClick();
					return;
				}
				// a disabled box takes no typing
				if (dlg.Controls["txtCompany"].Enabled)
					dlg.Controls["txtCompany"].Text = sCompany;
				dlg.Controls["txtID"].Text = sID;
				dlg.Controls["txtName"].Text = sName;
				((Button)dlg.AcceptButton).PerformClick();
			};
			// Hooked now, but it acts only once the caller's code has opened the dialog and its
			// modal loop goes idle.
			Application.Idle += onIdle;
		}

		[Fact]
		public void RenameMovesFilesToTheNewId()
		{
			ObjectData obj = AddObject(50000, "Old Name");
			// This must come before the call, because RenameOrCopyRepoObjects blocks until the
			// dialog closes.
			AnswerDialog("50010", "New Name");

			List<ObjectErrorData> alErrors;
			// false asks for a rename; the copy tests pass true.
			List<ObjectData> alDone = RepositoryLogic.RenameOrCopyRepoObjects(dbInfo, rootFolder,
				new List<ObjectData> { obj }, false, out alErrors);

			Assert.Empty(alErrors);
			Assert.Single(alDone);
			// The rename changes this same ObjectData in place, and marks it as renamed on the
			// file system.
			Assert.Equal(50010, obj.ObjID);
			Assert.True(obj.IsRenamedOnFS);
			string sDir = Path.Combine(sRepo, "Codeunit");
			Assert.False(File.Exists(Path.Combine(sDir, "50000.blb")));
			Assert.True(File.Exists(Path.Combine(sDir, "50010.blb")));
			// Besides moving the files, the rename rewrites the text file's header with the new ID
			// and name.
			Assert.StartsWith("OBJECT Codeunit 50010 New Name", File.ReadAllText(Path.Combine(sDir, "50010.txt")));
		}

		[Fact]
		public void CopyToAnotherCompanyKeepsTheSourceAndFilesTheCopyThere()
		{
			// TableData objects are filed per company, under TableData/<company>.
			ObjectData obj = AddObject(3, "Terms", ObjType.TableData, "Alpha");
			// The ID and name stay the same and only the company changes, so the copy must land in
			// Beta.
			AnswerDialog("3", "Terms", "Beta");

			List<ObjectErrorData> alErrors;
			List<ObjectData> alDone = RepositoryLogic.RenameOrCopyRepoObjects(dbInfo, rootFolder,
				new List<ObjectData> { obj }, true, out alErrors);

			Assert.Empty(alErrors);
			ObjectData objCopy = alDone.Single();
			Assert.Equal("Beta", objCopy.CompanyName);
			// The copy is a new object marked to be added to the file system, while the source
			// stays filed under Alpha.
			Assert.Equal((int)ObjAction.ADDTO_FS, objCopy.ActionCommitted);
			Assert.Same(objCopy, NavUtils.GetObjectData(rootFolder, (int)ObjType.TableData, "Beta", 3));
			Assert.Same(obj, NavUtils.GetObjectData(rootFolder, (int)ObjType.TableData, "Alpha", 3));
			string sDir = Path.Combine(sRepo, "TableData");
			Assert.True(File.Exists(Path.Combine(sDir, "Alpha", "3.blb")));
			Assert.True(File.Exists(Path.Combine(sDir, "Beta", "3.blb")));
			// The Beta folder gets its own index, Beta.xml, which lists the copy by its id.
			Assert.Contains("id=\"3\"", File.ReadAllText(Path.Combine(sDir, "Beta", "Beta.xml")));
		}

		[Fact]
		public void CopyOfAnObjectWithoutCompanyStaysInItsTypeFolder()
		{
			ObjectData obj = AddObject(50000, "Mine");
			// Beta is typed, but a codeunit has no company: the asserts expect the copy filed with
			// an empty company in the Codeunit folder.
			AnswerDialog("50001", "Mine 2", "Beta");

			List<ObjectErrorData> alErrors;
			List<ObjectData> alDone = RepositoryLogic.RenameOrCopyRepoObjects(dbInfo, rootFolder,
				new List<ObjectData> { obj }, true, out alErrors);

			Assert.Empty(alErrors);
			Assert.Same(alDone.Single(), NavUtils.GetObjectData(rootFolder, (int)ObjType.Codeunit, string.Empty, 50001));
			Assert.True(File.Exists(Path.Combine(sRepo, "Codeunit", "50001.blb")));
		}

		[Fact]
		public void CancelStopsTheRemainingObjects()
		{
			ObjectData obj1 = AddObject(50000, "First");
			ObjectData obj2 = AddObject(50001, "Second");
			// A single cancel must end the whole run. No second dialog would be answered, and the
			// test expects no object done and the first one untouched.
			AnswerDialog(null, null);

			List<ObjectErrorData> alErrors;
			List<ObjectData> alDone = RepositoryLogic.RenameOrCopyRepoObjects(dbInfo, rootFolder,
				new List<ObjectData> { obj1, obj2 }, false, out alErrors);

			Assert.Empty(alDone);
			Assert.Equal(50000, obj1.ObjID);
			Assert.True(File.Exists(Path.Combine(sRepo, "Codeunit", "50000.blb")));
		}

		[Fact]
		public void RenameOntoAnExistingObjectAsksToReplace()
		{
			ObjectData obj = AddObject(50000, "Mine");
			AddObject(50001, "Other");

			// CheckTarget returns the resource key of the message to show, or null when the target
			// is free; ID 50001 is already taken by "Other".
			Assert.Equal("renDlgReplaceObj", RenameCopyDialog.CheckTarget(obj, false, dbInfo, string.Empty, 50001, "Mine"));
			// the object's own ID is no conflict for a rename, but it is for a copy
			Assert.Null(RenameCopyDialog.CheckTarget(obj, false, dbInfo, string.Empty, 50000, "Mine 2"));
			Assert.Equal("renDlgReplaceObj", RenameCopyDialog.CheckTarget(obj, true, dbInfo, string.Empty, 50000, "Mine 2"));
		}

		[Fact]
		public void NameOfAnotherObjectIsRefused()
		{
			ObjectData obj = AddObject(50000, "Mine");
			AddObject(50001, "Other");
			// Saves the Codeunit folder's index so that "Other" is listed in it; "OTHER" is then
			// refused, so the name check ignores case.
			ObjXmlWriter.SaveFolderObjectsXml(rootFolder.FindFolder((int)ObjType.Codeunit));

			Assert.Equal("renDlgNameExists", RenameCopyDialog.CheckTarget(obj, false, dbInfo, string.Empty, 50002, "OTHER"));
		}

		[Fact]
		public void DeleteRemovesTheFiles()
		{
			ObjectData obj = AddObject(50000, "Gone");

			List<ObjectErrorData> alErrors;
			// Deleting shows no RenameCopyDialog, so no AnswerDialog comes before it.
			List<ObjectData> alDone = RepositoryLogic.DeleteRepoObjects(dbInfo, rootFolder,
				new List<ObjectData> { obj }, out alErrors);

			Assert.Empty(alErrors);
			Assert.Single(alDone);
			// The object stays in memory, flagged as no longer on the file system, and both of its
			// files are gone.
			Assert.False(obj.IsExistOnFS);
			Assert.False(File.Exists(Path.Combine(sRepo, "Codeunit", "50000.blb")));
			Assert.False(File.Exists(Path.Combine(sRepo, "Codeunit", "50000.txt")));
		}
	}
}
