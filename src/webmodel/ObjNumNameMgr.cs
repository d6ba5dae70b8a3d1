using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using melremex.navrepo.database;
using melremex.navrepo.database.providers;
using melremex.navrepo.tools;

namespace melremex.navrepo.webmodel
{
	/// <summary>
	/// The object list of the database for the web model data.
	/// </summary>
	internal static class ObjNumNameMgr
	{
		/// <summary>
		/// Reads the objects of the database through its provider, which applies the
		/// connection's sync options.
		/// </summary>
		internal static List<ObjNumNameData> GetObjectsList(DatabaseInfo dbInfo, BackgroundWorker worker)
		{
			IDatabaseProvider provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbInfo.dbProviderName);
			if (provider == null)
			{
				throw new Exception("No database provider configured!");
			}

			List<ObjNumNameData> alObjs = new List<ObjNumNameData>();
			foreach (ObjDefData dbObj in provider.GetObjectsList(dbInfo))
			{
				if (worker.CancellationPending)
				{
					throw new OperationCanceledException();
				}
				ObjNumNameData obj = new ObjNumNameData();
				obj.ObjType = (int)dbObj.ObjType;
				obj.Company = dbObj.CompanyName;
				obj.ObjID = dbObj.ObjID;
				obj.ObjName = dbObj.ObjName;
				alObjs.Add(obj);
			}
			return alObjs;
		}

		/// <summary>
		/// The objects of one type by ID; of the same ID in several companies the last one stays.
		/// </summary>
		internal static Dictionary<int, ObjNumNameData> GetObjectsOfType(List<ObjNumNameData> all, int iObjType)
		{
			Dictionary<int, ObjNumNameData> hmObjs = new Dictionary<int, ObjNumNameData>();
			foreach (ObjNumNameData obj in all)
			{
				if (obj.ObjType == iObjType)
				{
					hmObjs[obj.ObjID] = obj;
				}
			}
			return hmObjs;
		}

		/// <summary>
		/// Writes all objects, with the flag whether their text was exported, into Objects.xml
		/// in sDir and returns its path.
		/// </summary>
		internal static string SaveObjectsXml(string sDir, List<ObjNumNameData> all, string sDatabase, string sCompany)
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement rootNode = document.CreateElement("navobjs");
			XmlUtils.SetAttribute(rootNode, "database", sDatabase);
			XmlUtils.SetAttribute(rootNode, "company", sCompany);
			document.AppendChild(rootNode);

			foreach (ObjNumNameData obj in all)
			{
				XmlElement objNode = document.CreateElement("obj");
				XmlUtils.SetAttribute(objNode, "type", obj.ObjType);
				XmlUtils.SetAttribute(objNode, "company", obj.Company);
				XmlUtils.SetAttribute(objNode, "id", obj.ObjID);
				XmlUtils.SetAttribute(objNode, "name", obj.ObjName);
				XmlUtils.SetAttribute(objNode, "exported", obj.Exported);
				rootNode.AppendChild(objNode);
			}

			string sXmlFile = sDir + Path.DirectorySeparatorChar + "Objects.xml";
			using (XmlTextWriter xmlWriter = new XmlTextWriter(sXmlFile, Encoding.UTF8))
			{
				xmlWriter.Formatting = Formatting.Indented;
				document.Save(xmlWriter);
			}
			return sXmlFile;
		}
	}
}
