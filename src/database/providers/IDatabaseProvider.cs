/*
 * The contract each database backend fulfils: names and default connection values, a
 * connection-string builder, and object operations on an open IDbConnection. SelectDatabaseDialog
 * shows the order of calls: build the string, get a connection for it, open it, then pass it to a
 * per-connection method. Objects are addressed by type number, company and ID.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace melremex.navrepo.database.providers
{
	/// <summary>
	/// A database provider. DatabaseProviderFactory finds the implementations of this namespace
	/// by reflection; each needs a public parameterless constructor.
	/// </summary>
	internal interface IDatabaseProvider
	{
		string GetDescriptiveName();
		string GetShortName();
		string GetDbProviderName();
		/// <summary>
		/// SelectDatabaseDialog passes an empty sDbName here to connect without naming a database.
		/// </summary>
		string GetDbConnectionString(DatabaseInfo dbInfo, string sDbName);
		string GetDefaultPort();
		string GetDefaultDbInstance();
		string GetDefaultUsername();
		string GetDefaultPassword();
		bool IsByDefaultUseWinAuth();
		bool IsByDefaultUseTcpConn();
		bool IsByDefaultUseSpecPort();
		IDbConnection GetDbConnecttion(string sConnectionString);
		void CheckIfConnectionIsOK(DatabaseInfo dbInfo, string sDbDatabase);
		List<string> GetDatabaseNames(IDbConnection dbConn);
		List<string> GetCompaniesList(DatabaseInfo dbInfo, bool bFullList);
		List<ObjDefData> GetObjectsList(DatabaseInfo dbInfo);
		bool IsObjectExist(IDbConnection dbConn, int iType, string sCompany, int iID);
		ObjDefData CheckObjectData(IDbConnection dbConn, int iType, string sCompany, int iID, bool bIgnoreIfMissing);
		ObjDefData LoadObjectData(IDbConnection dbConn, int iType, string sCompany, int iID);
		void SaveObject(IDbConnection dbConn, ObjDefData obj);
		void RenameObject(IDbConnection dbConn, int iType, string sCompany, int iID, string sRenToCompany, int iRenToID, string sRenToName, string sRenToVersion);
		void DeleteObject(IDbConnection dbConn, int iType, string sCompany, int iID);
	}
}
