/*
 * Finds a running Navision client whose designer reports the server and database of a
 * DatabaseInfo, then exports, imports and compiles object definitions through that designer.
 * GetObjDesigner walks the running object table, keeps entries whose display name contains the
 * client marker, reads each designer's server data, and releases every COM object it does not
 * return. The caller owns the returned designer and passes it to the export, import and compile
 * methods, which throw when it is null. Object texts pass through an HGlobal-backed IStream and
 * are converted with the current culture's OEM code page in both directions.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using melremex.navrepo.tools;

namespace melremex.navrepo.database.providers.navcom
{
	/// <summary>
	/// Finds a running Navision client in the running object table and moves object texts through
	/// its object designer. The texts are in the client's OEM code page.
	/// </summary>
	internal static class NavComService
	{
		/// <summary>
		/// Part of the display name under which each client registers.
		/// </summary>
		private const string CLIENT_MONIKER = "navision://client/run?";

		/// <summary>
		/// IEnumMoniker fetching one moniker at a time: Mono does not fill the IMoniker[] of
		/// IEnumMoniker.Next.
		/// </summary>
		[ComImport]
		[Guid("00000102-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		private interface IEnumOneMoniker
		{
			/// <summary>
			/// PreserveSig makes Next return its HRESULT: 0 means one moniker was fetched, and any
			/// other value ends the walk.
			/// </summary>
			[PreserveSig]
			int Next(int iCount, out IMoniker moniker, IntPtr piFetched);
		}

		[DllImport("ole32.dll")]
		private static extern int GetRunningObjectTable(int iReserved, out IRunningObjectTable rot);

		[DllImport("ole32.dll")]
		private static extern int CreateBindCtx(int iReserved, out IBindCtx bindCtx);

		[DllImport("ole32.dll")]
		private static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool bDeleteOnRelease, out IStream stream);

		/// <summary>
		/// Returns the designer of the client open on the server and database of dbInfo, or null
		/// when no client runs on that database.
		/// </summary>
		internal static IObjectDesigner GetObjDesigner(DatabaseInfo dbInfo)
		{
			IRunningObjectTable rot;
			IBindCtx bindCtx;
			IEnumMoniker enumMonikers;
			IMoniker moniker;
			IObjectDesigner designer = null;

			Marshal.ThrowExceptionForHR(GetRunningObjectTable(0, out rot));
			Marshal.ThrowExceptionForHR(CreateBindCtx(0, out bindCtx));
			rot.EnumRunning(out enumMonikers);
			// The cast works because IEnumOneMoniker carries the IEnumMoniker IID. The loop stops
			// at the first matching client or when the table has no more entries.
			while (designer == null && ((IEnumOneMoniker)enumMonikers).Next(1, out moniker, IntPtr.Zero) == 0)
			{
				string sDisplayName;
				moniker.GetDisplayName(bindCtx, null, out sDisplayName);
				object objClient;
				// Entries from other programs are skipped by name before any bind, and a failed
				// GetObject HRESULT skips the entry too.
				if (sDisplayName.Contains(CLIENT_MONIKER) && rot.GetObject(moniker, out objClient) == 0)
				{
					IObjectDesigner clientDesigner = (IObjectDesigner)objClient;
					// A designer on another database is released at once, so only the one returned
					// keeps a reference.
					if (IsSameDatabase(GetServerData(clientDesigner, sDisplayName), dbInfo))
						designer = clientDesigner;
					else
						Marshal.ReleaseComObject(clientDesigner);
				}
				Marshal.ReleaseComObject(moniker);
			}
			// Every helper object is released here; only the designer outlives the call.
			Marshal.ReleaseComObject(enumMonikers);
			Marshal.ReleaseComObject(bindCtx);
			Marshal.ReleaseComObject(rot);
			return designer;
		}

		private static NavComServerData GetServerData(IObjectDesigner designer, string sDisplayName)
		{
			NavComServerData data = new NavComServerData();
			string sValue;
			int iValue;
			data.MonikerDisplayName = sDisplayName;
			designer.GetServerName(out sValue);
			data.ServerName = sValue;
			designer.GetDatabaseName(out sValue);
			data.DatabaseName = sValue;
			designer.GetCompanyName(out sValue);
			data.CompanyName = sValue;
			designer.GetServerType(out iValue);
			data.ServerType = iValue;
			designer.GetCSIDEVersion(out sValue);
			data.CsideVersion = sValue;
			designer.GetApplicationVersion(out sValue);
			data.AppVersion = sValue;
			return data;
		}

		/// <summary>
		/// The client may name the server with or without the port the SQL provider adds.
		/// </summary>
		private static bool IsSameDatabase(NavComServerData data, DatabaseInfo dbInfo)
		{
			string sServerPort = dbInfo.dbServer;
			// Example: dbServer "SQL1", dbPort "1433" and dbUseSpecPort true give "SQL1,1433". A
			// client reporting "sql1" or "SQL1,1433" then matches, case-insensitively, if the
			// database name also matches.
			if (dbInfo.dbUseSpecPort && dbInfo.dbPort != null && dbInfo.dbPort.Length > 0)
				sServerPort += "," + dbInfo.dbPort;
			return (string.Equals(data.ServerName, dbInfo.dbServer, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(data.ServerName, sServerPort, StringComparison.OrdinalIgnoreCase))
				&& string.Equals(data.DatabaseName, dbInfo.dbDatabase, StringComparison.OrdinalIgnoreCase);
		}

		internal static string ExportObjectDef(IObjectDesigner designer, ObjType objType, int objId)
		{
			IStream stream = CreateStream(designer);
			try
			{
				designer.ReadObject((int)objType, objId, stream);
				System.Runtime.InteropServices.ComTypes.STATSTG stat;
				// STATFLAG_NONAME gets the size without allocating the stream name.
				stream.Stat(out stat, 1);   // STATFLAG_NONAME
				byte[] abText = new byte[stat.cbSize];
				// Rewinds so the read starts at the first byte, whatever position the designer
				// left.
				stream.Seek(0, 0, IntPtr.Zero);
				stream.Read(abText, abText.Length, IntPtr.Zero);
				return GetTextEncoding().GetString(abText);
			}
			finally
			{
				Marshal.ReleaseComObject(stream);
			}
		}

		internal static void ImportObjectDef(IObjectDesigner designer, string objText)
		{
			IStream stream = CreateStream(designer);
			try
			{
				byte[] abText = GetTextEncoding().GetBytes(objText);
				stream.Write(abText, abText.Length, IntPtr.Zero);
				// Write left the position at the end, so the stream is rewound for WriteObjects to
				// read it from the start.
				stream.Seek(0, 0, IntPtr.Zero);
				designer.WriteObjects(stream);
			}
			finally
			{
				Marshal.ReleaseComObject(stream);
			}
		}

		internal static void CompileObjectDef(IObjectDesigner designer, ObjType objType, int objId)
		{
			if (designer == null)
				throw new Exception(LangUtils.GetResString("objDesignerIsNull"));
			designer.CompileObject((int)objType, objId);
		}

		private static IStream CreateStream(IObjectDesigner designer)
		{
			if (designer == null)
				throw new Exception(LangUtils.GetResString("objDesignerIsNull"));
			IStream stream;
			// With bDeleteOnRelease true, the HGlobal memory is freed when the finally block
			// releases the stream.
			Marshal.ThrowExceptionForHR(CreateStreamOnHGlobal(IntPtr.Zero, true, out stream));
			return stream;
		}

		private static Encoding GetTextEncoding()
		{
			// Export and import must use the same code page, or non-ASCII characters in object
			// texts would change on a round trip.
			return Encoding.GetEncoding(CultureInfo.CurrentCulture.TextInfo.OEMCodePage);
		}
	}
}
