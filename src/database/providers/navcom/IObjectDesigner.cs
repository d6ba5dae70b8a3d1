using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace melremex.navrepo.database.providers.navcom
{
	/// <summary>
	/// The Navision client's object designer, as the client publishes it; the methods are in the
	/// order of its vtable. Object texts travel through IStream.
	/// </summary>
	[ComImport]
	[Guid("50000004-0000-1000-0001-0000836BD2D2")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IObjectDesigner
	{
		void ReadObject(int iObjectType, int iObjectId, IStream stream);
		void ReadObjects(string sFilter, IStream stream);
		void WriteObjects(IStream stream);
		void CompileObject(int iObjectType, int iObjectId);
		void CompileObjects(string sFilter);
		void GetServerName(out string sServerName);
		void GetDatabaseName(out string sDatabaseName);
		void GetServerType(out int iServerType);
		void GetCSIDEVersion(out string sCsideVersion);
		void GetApplicationVersion(out string sAppVersion);
		void GetCompanyName(out string sCompanyName);
	}
}
