using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.tools
{
	internal static class NavUtils
	{
		// Resource keys in the order of the ObjStatus and ObjAction values.
		private static readonly string[] statusKeys = {
			"objStatusUnchanged",
			"objStatusAddedToDB", "objStatusAddedToFS", "objStatusAddedToBoth",
			"objStatusRemovedFromDB", "objStatusRemovedFromFS", "objStatusRemovedFromBoth",
			"objStatusModifiedOnDB", "objStatusModifiedOnFS", "objStatusModifiedOnBoth",
			"objStatusRenamedOnDB", "objStatusRenamedOnFS", "objStatusRenamedOnBoth",
			"objStatusModifiedRenamedDB", "objStatusModifiedRenamedFS", "objStatusModifiedRenamedBoth" };

		private static readonly string[] actionKeys = {
			"objActionDoNothing", "objActionAddToDB", "objActionAddToFS",
			"objActionRemoveFromDB", "objActionRemoveFromFS", "objActionRemoveFromCFG",
			"objActionModifyOnDB", "objActionModifyOnFS", "objActionRenameOnDB", "objActionRenameOnFS",
			"objActionModifyAndRenameDB", "objActionModifyAndRenameFS",
			// REVERTED has no text of its own and shows as the revert it was.
			"objActionRevert", "objActionRevert", "objActionResolveConflict" };

		private static readonly string[] logActionKeys = {
			"logActionCommit", "logActionRevert", "logActionRename", "logActionCopyTo", "logActionDelete" };

		/// <summary>
		/// The ObjType name, e.g. 5 gives "Codeunit". Type folders and export files are named by it.
		/// </summary>
		internal static string GetObjTypeName(int iObjType)
		{
			return ((ObjType)iObjType).ToString();
		}

		/// <summary>
		/// An unknown status (e.g. -1 before the scan) gives an empty text.
		/// </summary>
		internal static string GetStatusDescription(int iStatus)
		{
			return GetKeyText(statusKeys, iStatus);
		}

		internal static string GetActionDescription(int iAction)
		{
			return GetKeyText(actionKeys, iAction);
		}

		internal static string GetLogActionDescription(LogAction action)
		{
			return GetKeyText(logActionKeys, (int)action);
		}

		private static string GetKeyText(string[] keys, int iIndex)
		{
			if (iIndex < 0 || iIndex >= keys.Length) return String.Empty;
			return LangUtils.GetResString(keys[iIndex]);
		}

		/// <summary>
		/// Color.Empty for unchanged objects, so rows and nodes keep the control's own colour.
		/// </summary>
		internal static Color GetStatusBackColor(int iStatus)
		{
			switch (GetStatusImageKey(iStatus))
			{
				case "added": return Color.Honeydew;
				case "removed": return Color.MistyRose;
				case "modified": return Color.LightYellow;
				case "renamed": return Color.AliceBlue;
				case "conflict": return Color.PeachPuff;
			}
			return Color.Empty;
		}

		/// <summary>
		/// Changes made on both sides are conflicts, except a removal from both.
		/// </summary>
		internal static string GetStatusImageKey(int iStatus)
		{
			switch ((ObjStatus)iStatus)
			{
				case ObjStatus.ADDED_DB:
				case ObjStatus.ADDED_FS:
					return "added";
				case ObjStatus.REMOVED_DB:
				case ObjStatus.REMOVED_FS:
				case ObjStatus.REMOVED_BOTH:
					return "removed";
				case ObjStatus.MODIFIED_DB:
				case ObjStatus.MODIFIED_FS:
				case ObjStatus.MODIFIED_AND_RENAMED_DB:
				case ObjStatus.MODIFIED_AND_RENAMED_FS:
					return "modified";
				case ObjStatus.RENAMED_DB:
				case ObjStatus.RENAMED_FS:
					return "renamed";
				case ObjStatus.ADDED_BOTH:
				case ObjStatus.MODIFIED_BOTH:
				case ObjStatus.RENAMED_BOTH:
				case ObjStatus.MODIFIED_AND_RENAMED_BOTH:
					return "conflict";
			}
			return "unchanged";
		}

		/// <summary>
		/// One name per server, port and database that is usable as a file or folder name, e.g.
		/// "srv\NAV", "1433", "Cronus" gives "srv_NAV_1433_Cronus". An empty port is left out.
		/// </summary>
		internal static string GetUniqueDbFolderName(string sServer, string sPort, string sDatabase)
		{
			string sName = sServer + (String.IsNullOrEmpty(sPort) ? String.Empty : "_" + sPort) + "_" + sDatabase;
			return FileUtils.GetProperFileName(sName);
		}

		/// <summary>
		/// The type folder, or its company subfolder when a company is given. Missing folders are
		/// created, as FolderData.FindFolder does.
		/// </summary>
		internal static FolderData GetFolder(FolderData rootFolder, int iObjType, string sCompany)
		{
			return rootFolder.FindFolder(iObjType).FindFolder(sCompany);
		}

		internal static ObjectData GetObjectData(FolderData rootFolder, int iObjType, string sCompany, int iObjID)
		{
			return GetFolder(rootFolder, iObjType, sCompany).GetObject(iObjID);
		}

		internal static List<ObjectData> GetAllObjects(FolderData rootFolder)
		{
			return rootFolder.GetAllObjects();
		}

		/// <summary>
		/// Full paths of the .blb and .txt files of the objects, with the index XML of their folders
		/// (it lists them in the repository), that exist; or of all of them when bExistingOnly is
		/// false (the reverter names files deleted since the commit).
		/// </summary>
		internal static List<string> ObjectsToFilesList(List<ObjectData> objs, FolderData rootFolder, bool bExistingOnly = true)
		{
			List<string> alFiles = new List<string>();
			foreach (ObjectData obj in objs)
			{
				FolderData folder = GetFolder(rootFolder, obj.ObjType, obj.CompanyName);
				string sPath = folder.LocalPath + Path.DirectorySeparatorChar;
				foreach (string sFile in new string[] { sPath + obj.GetObjFileNameBlob(), sPath + obj.GetObjFileNameText(),
					sPath + FileUtils.GetProperFileName(folder.FolderName) + ".xml" })
				{
					if ((!bExistingOnly || File.Exists(sFile)) && !alFiles.Contains(sFile)) alFiles.Add(sFile);
				}
			}
			return alFiles;
		}

		/// <summary>
		/// Empties rootFolder and makes it the database's repository root, with a folder for each
		/// object type and, under TableData, a folder for each company.
		/// </summary>
		internal static void InitFolders(DatabaseInfo dbInfo, FolderData rootFolder, List<string> companies)
		{
			rootFolder.FolderName = GetUniqueDbFolderName(dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase);
			rootFolder.LocalPath = dbInfo.navLocalObjsPath;
			// -1 is no type, so FindFolder(0) does not take the root for the TableData folder.
			rootFolder.ObjType = -1;
			rootFolder.CompanyName = String.Empty;
			rootFolder.Objects = new List<ObjectData>();
			rootFolder.Folders = new List<FolderData>();
			rootFolder.DictObjects = new Dictionary<int, ObjectData>();
			rootFolder.DictFolders = new Dictionary<string, FolderData>();

			foreach (int iObjType in Enum.GetValues(typeof(ObjType)))
			{
				FolderData folder = rootFolder.FindFolder(iObjType);
				if (iObjType == (int)ObjType.TableData)
				{
					foreach (string sCompany in companies)
						folder.FindFolder(sCompany);
				}
			}
		}
	}
}
