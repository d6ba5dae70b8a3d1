using System;
using System.Collections.Generic;
using System.ComponentModel;
using melremex.navrepo.database;

namespace melremex.navrepo.webmodel
{
	internal static class ObjNumNameMgr
	{
		internal static List<ObjNumNameData> GetObjectsList(DatabaseInfo dbInfo, BackgroundWorker worker)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}

		internal static Dictionary<int, ObjNumNameData> GetObjectsOfType(List<ObjNumNameData> all, int iObjType)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}

		internal static string SaveObjectsXml(string sDir, List<ObjNumNameData> all, string sDatabase, string sCompany)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}
	}
}
