using System;
using System.Collections.Generic;
using System.Drawing;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.tools
{
	internal static class NavUtils
	{
		internal static string GetObjTypeName(int iObjType)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string GetStatusDescription(int iStatus)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string GetActionDescription(int iAction)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string GetLogActionDescription(LogAction action)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static Color GetStatusBackColor(int iStatus)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string GetStatusImageKey(int iStatus)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string GetUniqueDbFolderName(string sServer, string sPort, string sDatabase)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static FolderData GetFolder(FolderData rootFolder, int iObjType, string sCompany)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static ObjectData GetObjectData(FolderData rootFolder, int iObjType, string sCompany, int iObjID)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static List<ObjectData> GetAllObjects(FolderData rootFolder)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static List<string> ObjectsToFilesList(List<ObjectData> objs, FolderData rootFolder)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static void InitFolders(DatabaseInfo dbInfo, FolderData rootFolder, List<string> companies)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}
	}
}
