using System;
using System.Collections.Generic;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.logic
{
	public class IgnoreManager
	{
		internal List<IgnoreObjectData> IgnoredObjs
		{
			get { throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects"); }
		}

		internal void AddIgnoredFolder(FolderData folder)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal void AddIgnoredObjects(List<ObjectData> objs)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal bool IsFolderIgnored(FolderData folder)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal bool IsObjectIgnored(ObjectData obj)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal void LoadIgnoreObjsXml(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal void SaveIgnoreObjsXml(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal void RemoveObjectsFromIgnoreList(List<IgnoreObjectData> objs)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}
	}
}
