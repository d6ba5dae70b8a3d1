/*
 * Holds an in-memory list of ignore entries keyed by object type, company and ID, where ID -1
 * stands for a whole folder. LoadIgnoreObjsXml replaces the list from "ignored.xml" in the
 * repository root, the add and remove methods change only memory, and SaveIgnoreObjsXml writes the
 * whole list back. A null company is treated as empty both when adding and when searching, so such
 * entries still match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.tools;

namespace melremex.navrepo.logic
{
	/// <summary>
	/// The objects and folders left out of the tree, the grid and the scan. A folder entry has
	/// the ObjID -1. The list is kept in "ignored.xml" in the repository root.
	/// </summary>
	public class IgnoreManager
	{
		private const string sIgnoreFileName = "ignored.xml";
		/// <summary>
		/// Replaced by a new list on every load; callers holding the old reference keep the old
		/// entries.
		/// </summary>
		private List<IgnoreObjectData> alIgnoredObjs = new List<IgnoreObjectData>();

		internal List<IgnoreObjectData> IgnoredObjs
		{
			get { return alIgnoredObjs; }
		}

		internal void AddIgnoredFolder(FolderData folder)
		{
			// A folder already ignored is not added twice.
			if (!IsFolderIgnored(folder))
				AddEntry(folder.ObjType, folder.CompanyName, -1, folder.FolderName);
		}

		internal void AddIgnoredObjects(List<ObjectData> objs)
		{
			foreach (ObjectData obj in objs)
			{
				// Duplicates are skipped per object, so an object listed twice in objs is added
				// once.
				if (FindEntry(obj.ObjType, obj.CompanyName, obj.ObjID) == null)
					AddEntry(obj.ObjType, obj.CompanyName, obj.ObjID, obj.ObjName);
			}
		}

		internal bool IsFolderIgnored(FolderData folder)
		{
			return FindEntry(folder.ObjType, folder.CompanyName, -1) != null;
		}

		/// <summary>
		/// True for an ignored object, and for any object of an ignored type or company folder.
		/// </summary>
		internal bool IsObjectIgnored(ObjectData obj)
		{
			// Example: an object of company "A" with ID 18 is ignored by an entry (type, "A", 18),
			// by its company folder (type, "A", -1), or by the type folder (type, "", -1).
			return FindEntry(obj.ObjType, obj.CompanyName, obj.ObjID) != null ||
				FindEntry(obj.ObjType, obj.CompanyName, -1) != null ||
				FindEntry(obj.ObjType, String.Empty, -1) != null;
		}

		/// <summary>
		/// Replaces the list by the file's; without the file the list is empty.
		/// </summary>
		internal void LoadIgnoreObjsXml(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			// The list is cleared before the file check, so a missing file leaves it empty rather
			// than unchanged.
			alIgnoredObjs = new List<IgnoreObjectData>();
			string sFile = rootFolder.LocalPath + Path.DirectorySeparatorChar + sIgnoreFileName;
			if (!File.Exists(sFile)) return;

			XmlDocument document = new XmlDocument();
			// Without a resolver, no external DTDs or entities are fetched while loading.
			document.XmlResolver = null;
			document.Load(sFile);
			foreach (XmlNode node in document.SelectNodes("ignored/obj"))
			{
				IgnoreObjectData ign = new IgnoreObjectData();
				// Missing attributes fall back to 0, the empty string or DateTime.MinValue.
				ign.ObjType = XmlUtils.GetAttribute(node, "type", 0);
				ign.CompanyName = XmlUtils.GetAttribute(node, "company", String.Empty);
				ign.ObjID = XmlUtils.GetAttribute(node, "id", 0);
				ign.ObjName = XmlUtils.GetAttribute(node, "name", String.Empty);
				ign.AddedOn = XmlUtils.GetAttribute(node, "addon", DateTime.MinValue);
				ign.AddedBy = XmlUtils.GetAttribute(node, "addby", String.Empty);
				alIgnoredObjs.Add(ign);
			}
		}

		internal void SaveIgnoreObjsXml(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement rootNode = document.CreateElement("ignored");
			document.AppendChild(rootNode);
			foreach (IgnoreObjectData ign in alIgnoredObjs)
			{
				XmlElement node = document.CreateElement("obj");
				XmlUtils.SetAttribute(node, "type", ign.ObjType);
				XmlUtils.SetAttribute(node, "company", ign.CompanyName);
				XmlUtils.SetAttribute(node, "id", ign.ObjID);
				XmlUtils.SetAttribute(node, "name", ign.ObjName);
				XmlUtils.SetAttribute(node, "addon", ign.AddedOn);
				XmlUtils.SetAttribute(node, "addby", ign.AddedBy);
				rootNode.AppendChild(node);
			}
			// Overwrites the file with the full list, including a UTF-8 declaration.
			document.Save(rootFolder.LocalPath + Path.DirectorySeparatorChar + sIgnoreFileName);
		}

		internal void RemoveObjectsFromIgnoreList(List<IgnoreObjectData> objs)
		{
			// Entries not found in the list are passed over without error.
			foreach (IgnoreObjectData ign in objs)
				alIgnoredObjs.Remove(ign);
		}

		private void AddEntry(int iObjType, string sCompany, int iObjID, string sName)
		{
			IgnoreObjectData ign = new IgnoreObjectData();
			ign.ObjType = iObjType;
			ign.CompanyName = sCompany ?? String.Empty;
			ign.ObjID = iObjID;
			ign.ObjName = sName;
			ign.AddedOn = DateTime.Now;
			// Stamps the current time and Windows user on each new entry.
			ign.AddedBy = NetUtils.GetWindowsUserName();
			alIgnoredObjs.Add(ign);
		}

		private IgnoreObjectData FindEntry(int iObjType, string sCompany, int iObjID)
		{
			sCompany = sCompany ?? String.Empty;
			return alIgnoredObjs.Find(delegate(IgnoreObjectData ign)
			{
				// Company names compare with case, so "A" and "a" are different entries.
				return ign.ObjType == iObjType && ign.ObjID == iObjID && ign.CompanyName == sCompany;
			});
		}
	}
}
