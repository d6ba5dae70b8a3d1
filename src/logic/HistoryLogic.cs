using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.main;
using melremex.navrepo.tools;

namespace melremex.navrepo.logic
{
	/// <summary>
	/// History of batch actions, one folder per database under the history folder. Each action is
	/// a pair of files named by the ticks of its date: "&lt;ticks&gt;.xml" (action, user and the
	/// objects as committed) and "&lt;ticks&gt;.zip" (their repository files and folder XMLs,
	/// named relative to the repository root).
	/// </summary>
	internal static class HistoryLogic
	{
		internal static void AddActionToHistory(HistoryActionData data, DatabaseInfo dbInfo, FolderData rootFolder, string sUserName, BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			string sDir = GetHistoryDir(dbInfo);
			Directory.CreateDirectory(sDir);
			string sName = data.DatePerformed.Ticks.ToString();
			data.UserPerformed = sUserName;
			data.ZipFile = sName + ".zip";

			// the objects' files and the index XMLs of their folders (the reverter reads them)
			List<string> alFiles = NavUtils.ObjectsToFilesList(data.Objects, rootFolder);
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sDir + Path.DirectorySeparatorChar + data.ZipFile)))
			{
				zos.SetLevel(6);
				ZipUtils.ZipFiles(null, rootFolder.LocalPath, alFiles, zos, worker, dlgProgress);
				zos.Finish();
			}

			XmlDocument document = new XmlDocument();
			XmlElement rootNode = document.CreateElement("histaction");
			document.AppendChild(rootNode);
			XmlUtils.SetAttribute(rootNode, "action", (int)data.Action);
			XmlUtils.SetAttribute(rootNode, "date", data.DatePerformed);
			XmlUtils.SetAttribute(rootNode, "user", data.UserPerformed);
			XmlUtils.SetAttribute(rootNode, "zip", data.ZipFile);
			foreach (ObjectData obj in data.Objects)
			{
				XmlElement objNode = (XmlElement)rootNode.AppendChild(document.CreateElement("obj"));
				XmlUtils.SetAttribute(objNode, "type", obj.ObjType);
				XmlUtils.SetAttribute(objNode, "id", obj.ObjID);
				XmlUtils.SetAttribute(objNode, "company", obj.CompanyName);
				XmlUtils.SetAttribute(objNode, "name", obj.ObjName);
				XmlUtils.SetAttribute(objNode, "version", obj.ObjVersion);
				XmlUtils.SetAttribute(objNode, "status", obj.StatusCommitted);
				XmlUtils.SetAttribute(objNode, "action", obj.ActionCommitted);
			}
			using (XmlTextWriter xmlWriter = new XmlTextWriter(sDir + Path.DirectorySeparatorChar + sName + ".xml", Encoding.UTF8))
			{
				xmlWriter.Formatting = Formatting.Indented;
				document.Save(xmlWriter);
			}
		}

		/// <summary>
		/// Date of the oldest action, or now when there is none.
		/// </summary>
		internal static DateTime GetFirstHistoryDate(DatabaseInfo dbInfo)
		{
			DateTime dtFirst = DateTime.Now;
			foreach (string sFile in GetEntryFiles(dbInfo))
			{
				DateTime dt = GetEntryDate(sFile);
				if (dt < dtFirst) dtFirst = dt;
			}
			return dtFirst;
		}

		/// <summary>
		/// Actions containing the object (same type, company and ID) from the day of dtFrom to the
		/// end of the day of dtTill, newest first.
		/// </summary>
		internal static List<HistoryActionData> GetHistoryActionsForObject(ObjectData obj, DateTime dtFrom, DateTime dtTill, DatabaseInfo dbInfo)
		{
			return LoadActions(dbInfo, dtFrom.Date, dtTill.Date.AddDays(1).AddTicks(-1), obj);
		}

		/// <summary>
		/// Actions from the day of dtFrom to the end of the day of dtTill, newest first.
		/// </summary>
		internal static List<HistoryActionData> GetHistoryActionsForPeriod(DateTime dtFrom, DateTime dtTill, DatabaseInfo dbInfo)
		{
			return LoadActions(dbInfo, dtFrom.Date, dtTill.Date.AddDays(1).AddTicks(-1), null);
		}

		/// <summary>
		/// Extracts the object's text file from the action's archive into the directory sTempDir
		/// and returns its path, or null when the archive has no text for it.
		/// </summary>
		internal static string GetHistoryObjectText(HistoryActionData data, ObjectData obj, DatabaseInfo dbInfo, FolderData rootFolder, string sTempDir)
		{
			string sZipFile = GetHistoryZipFile(data, dbInfo);
			FolderData folder = NavUtils.GetFolder(rootFolder, obj.ObjType, obj.CompanyName);
			if (sZipFile == null || !File.Exists(sZipFile) || folder == null) return null;

			string sEntry = ZipUtils.GetEntryName(rootFolder.LocalPath, folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText());
			using (ZipFile zf = new ZipFile(sZipFile))
			{
				ZipEntry entry = zf.GetEntry(sEntry);
				if (entry == null) return null;
				string sFile = sTempDir + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
				using (Stream sIn = zf.GetInputStream(entry))
				using (FileStream fs = File.Create(sFile))
				{
					sIn.CopyTo(fs);
				}
				return sFile;
			}
		}

		internal static string GetHistoryZipFile(HistoryActionData data, DatabaseInfo dbInfo)
		{
			if (data.ZipFile == null || data.ZipFile.Length == 0) return null;
			return GetHistoryDir(dbInfo) + Path.DirectorySeparatorChar + data.ZipFile;
		}

		/// <summary>
		/// The newest action at or before dtBefore that contains the object, or null.
		/// </summary>
		internal static HistoryActionData GetLastHistoryActionForObject(ObjectData obj, DateTime dtBefore, DatabaseInfo dbInfo)
		{
			List<HistoryActionData> alActions = LoadActions(dbInfo, DateTime.MinValue, dtBefore, obj);
			return alActions.Count > 0 ? alActions[0] : null;
		}

		/// <summary>
		/// Deletes the actions (entry and archive) older than iKeepDays days before today. Zero or
		/// less, or more days than the calendar holds (int.MaxValue = unlimited), keeps all.
		/// </summary>
		internal static void TrackHistoryFilesToDelete(int iKeepDays, DatabaseInfo dbInfo)
		{
			if (iKeepDays <= 0 || iKeepDays > (DateTime.Today - DateTime.MinValue).Days) return;
			DateTime dtLimit = DateTime.Today.AddDays(-iKeepDays);
			foreach (string sFile in GetEntryFiles(dbInfo))
			{
				if (GetEntryDate(sFile) < dtLimit)
				{
					File.Delete(Path.ChangeExtension(sFile, ".zip"));
					File.Delete(sFile);
				}
			}
		}

		private static string GetHistoryDir(DatabaseInfo dbInfo)
		{
			return Globals.GetOutputHistoryDir() + Path.DirectorySeparatorChar
				+ NavUtils.GetUniqueDbFolderName(dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase);
		}

		/// <summary>
		/// Entry files of the database; none without a valid database (the history panel is
		/// rebuilt before one is set up).
		/// </summary>
		private static string[] GetEntryFiles(DatabaseInfo dbInfo)
		{
			if (dbInfo == null || !dbInfo.IsValidInfo()) return new string[0];
			string sDir = GetHistoryDir(dbInfo);
			return Directory.Exists(sDir) ? Directory.GetFiles(sDir, "*.xml") : new string[0];
		}

		private static DateTime GetEntryDate(string sFile)
		{
			return new DateTime(long.Parse(Path.GetFileNameWithoutExtension(sFile)));
		}

		/// <summary>
		/// Actions dated within [dtFrom, dtTill], newest first; only those containing obj unless
		/// it is null.
		/// </summary>
		private static List<HistoryActionData> LoadActions(DatabaseInfo dbInfo, DateTime dtFrom, DateTime dtTill, ObjectData obj)
		{
			List<HistoryActionData> alActions = new List<HistoryActionData>();
			foreach (string sFile in GetEntryFiles(dbInfo))
			{
				DateTime dt = GetEntryDate(sFile);
				if (dt < dtFrom || dt > dtTill) continue;

				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.Load(sFile);
				XmlNode rootNode = document.SelectSingleNode("histaction");
				HistoryActionData data = new HistoryActionData();
				data.Action = (LogAction)XmlUtils.GetAttribute(rootNode, "action", 0);
				data.DatePerformed = XmlUtils.GetAttribute(rootNode, "date", dt);
				data.UserPerformed = XmlUtils.GetAttribute(rootNode, "user", string.Empty);
				data.ZipFile = XmlUtils.GetAttribute(rootNode, "zip", string.Empty);
				bool bHasObj = obj == null;
				foreach (XmlNode objNode in rootNode.SelectNodes("obj"))
				{
					ObjectData objData = new ObjectData();
					objData.ObjType = XmlUtils.GetAttribute(objNode, "type", 0);
					objData.ObjID = XmlUtils.GetAttribute(objNode, "id", 0);
					objData.CompanyName = XmlUtils.GetAttribute(objNode, "company", string.Empty);
					objData.ObjName = XmlUtils.GetAttribute(objNode, "name", string.Empty);
					objData.ObjVersion = XmlUtils.GetAttribute(objNode, "version", string.Empty);
					objData.StatusCommitted = XmlUtils.GetAttribute(objNode, "status", 0);
					objData.ActionCommitted = XmlUtils.GetAttribute(objNode, "action", 0);
					data.Objects.Add(objData);
					bHasObj = bHasObj || (objData.ObjType == obj.ObjType && objData.ObjID == obj.ObjID
						&& objData.CompanyName == (obj.CompanyName ?? string.Empty));
				}
				if (bHasObj)
				{
					alActions.Add(data);
				}
			}
			alActions.Sort(delegate(HistoryActionData a, HistoryActionData b) { return b.DatePerformed.CompareTo(a.DatePerformed); });
			return alActions;
		}
	}
}
