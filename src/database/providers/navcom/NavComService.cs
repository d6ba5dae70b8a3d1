using System;

namespace melremex.navrepo.database.providers.navcom
{
	internal static class NavComService
	{
		internal static IObjectDesigner GetObjDesigner(DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		internal static string ExportObjectDef(IObjectDesigner designer, ObjType objType, int objId)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		internal static void ImportObjectDef(IObjectDesigner designer, string objText)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}

		internal static void CompileObjectDef(IObjectDesigner designer, ObjType objType, int objId)
		{
			throw new NotImplementedException("Navision client stand-in, object definitions as text, and the text diff");
		}
	}
}
