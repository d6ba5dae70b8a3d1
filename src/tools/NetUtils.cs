/*
 * Provides static network and user helpers: the host name, a check of whether a database server
 * name points at this machine, an HTTP proxy built from the client settings, the Windows user
 * name, and the hardware address of a network adapter. GetLocalHostIP calls GetMyAdaptersInfo,
 * which calls the native GetAdaptersInfo twice. The first call sizes a buffer and the second fills
 * it. The native linked list is then walked by building IP_ADAPTER_INFO objects that copy fields
 * out of unmanaged memory at fixed byte offsets through CustomMarshal. Most helpers log exceptions
 * and return string.Empty instead of throwing.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using melremex.navrepo.settings;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// NetUtils is a collection of static methods to work with network and user info
	/// </summary>
	class NetUtils
	{
		#region Network stuff

		/// <summary>
		/// Gets local host name
		/// </summary>
		/// <returns>Local host name</returns>
		internal static string GetLocalHostName()
		{
			try
			{
                // Exceptions from Dns.GetHostName are logged, and the method then returns
                // string.Empty.
                string s = Dns.GetHostName();
				return s;
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
			return string.Empty;
		}

		/// <summary>
		/// Checks if sServerName is the localhost server name
		/// </summary>
		/// <param name="sServerName">Server name to check</param>
		/// <returns>True if the server name is local host one, false otherwise</returns>
		internal static bool IsDbServerLocalHost(string sServerName)
		{
            string sCheckServer = sServerName;
            // Anything from the first backslash on is dropped; for example, "SRV\INST" is checked
            // as "SRV". sServerName must not be null, because IndexOf is called on it directly.
            int iDelimiter = sServerName.IndexOf("\\");
            if (iDelimiter >= 0)
            {
                sCheckServer = sServerName.Substring(0, iDelimiter);
            }
            // These are prefix checks, not equality checks, so any name that starts with one of
            // these strings or with the local host name counts as local.
            bool b = sCheckServer.StartsWith("localhost", StringComparison.OrdinalIgnoreCase) ||
                   sCheckServer.StartsWith("127.0.0.1", StringComparison.OrdinalIgnoreCase) ||
                   sCheckServer.StartsWith("(local)", StringComparison.OrdinalIgnoreCase) ||
                   sCheckServer.StartsWith(".", StringComparison.OrdinalIgnoreCase) ||
                   sCheckServer.StartsWith(NetUtils.GetLocalHostName(), StringComparison.OrdinalIgnoreCase);
            return b; 
		}

		internal static IWebProxy GetWebProxy()
		{
			//  default proxies not working so let us help them on this one
			IWebProxy proxy = null;
			// Reads the same "httpProxyUri" key as AppSettings.HttpProxyUri.
			string sUri = ClientSettings.GetClientSetting("httpProxyUri", string.Empty);
			if ((sUri != null) && (sUri.Length > 0))
			{
				// The true argument makes the proxy bypass local addresses, and the current user's
				// default credentials are attached for authentication.
				proxy = new WebProxy(sUri, true);
				proxy.Credentials = CredentialCache.DefaultCredentials;
			}
			// Returns null when no proxy URI is configured.
			return proxy;
		}
		#endregion Network stuff

		#region User stuff

		/// <summary>
		/// Gets WindowsUserName
		/// </summary>
		/// <returns>WindowsUserName</returns>
		internal static string GetWindowsUserName()
		{
			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				// Returns the identity's Name, or string.Empty when GetCurrent yields null or
				// throws.
				return (identity != null ? identity.Name : string.Empty);
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
			return string.Empty;
		}

		#endregion User stuff

		/// <summary>
		/// Gets the user identification for locking reasons
		/// </summary>
		/// <returns>Windows user name</returns>
		internal static string GetHostAndUser()
		{
			// Returns only the Windows user name; no host part is added.
			string sUser = GetWindowsUserName();
			return sUser;
		}

		#region IpAddresses

		/// <summary>
		/// Gets the hardware address of the last suitable adapter
		/// </summary>
		/// <returns>Hardware address as hex string</returns>
		internal static string GetLocalHostIP()
		{
			try
			{
				IP_ADAPTER_INFO adapterInfo = null;
                List<IP_ADAPTER_INFO> alInfo = null;
                bool b = GetMyAdaptersInfo(out alInfo);
                // Takes the last adapter that passed the filters in GetMyAdaptersInfo, or null
                // when the list is empty.
                adapterInfo = ((b == true) && (alInfo.Count > 0)) ? alInfo[alInfo.Count - 1] : null;
				if (b == true && adapterInfo != null)
				{
					// Converts the first AddressLength bytes of the adapter's Address array to hex
					// with HexUtils.ByteArray2hex.
					string s = HexUtils.ByteArray2hex(adapterInfo.Address, 
                                                      0, 
                                                      (int)adapterInfo.AddressLength);
					return s;
				}
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
			return string.Empty;
		}

        /// <summary>
        /// Gets all local machine's IP_ADAPTER_INFOs
        /// </summary>
        /// <param name="alInfo">List with IP_ADAPTER_INFO structures</param>
        /// <returns>True if adapter information is available, false otherwise</returns>
        private static bool GetMyAdaptersInfo(out List<IP_ADAPTER_INFO> alInfo)
        {
            // GetAdaptersInfo is called first with a zero-length buffer so that it writes the
            // required size into iBufferOutLen. That size is then allocated, and the call is
            // repeated with the buffer.
            int iBufferOutLen = 0;
            IntPtr pInfo = IntPtr.Zero;
            int iRetCode = 0;
            alInfo = new List<IP_ADAPTER_INFO>();
            try
            {
                iRetCode = GetAdaptersInfo(pInfo, ref iBufferOutLen);
                pInfo = CustomMarshal.AllocHLocal((uint)iBufferOutLen);
                iRetCode = GetAdaptersInfo(pInfo, ref iBufferOutLen);
                // Any nonzero return from the second call counts as failure, and an empty list is
                // returned with false.
                if (iRetCode != 0)
                {
                    return false;
                }
                IP_ADAPTER_INFO info = new IP_ADAPTER_INFO(pInfo);
                string sDesc;
                do
                {
                    sDesc = info.Description != null ? info.Description.ToLower() : string.Empty;
                    // An adapter is kept only if it has a first address byte with bit 0x02 clear
                    // and its lower-cased description neither contains "bluetooth" nor starts with
                    // "tap".
                    if (info.Address != null &&
                        info.Address.Length >= 1 && 
                        (info.Address[0] & 2) == 0 && 
                        sDesc.IndexOf("bluetooth") < 0 &&
                        sDesc.StartsWith("tap") == false)
                    {
                        alInfo.Add(info);
                    }
                    // Follows the native Next pointer. The loop ends at a zero pointer or at a
                    // node whose Address could not be read.
                    info = (info.Next != IntPtr.Zero ? new IP_ADAPTER_INFO(info.Next) : null);
                }
                while (info != null && info.Address != null);
            }
            finally
            {
                // Runs on every path, including the early false return. Values in alInfo were
                // copied into managed fields before this point.
                CustomMarshal.FreeHLocal(pInfo);
            }
            return true;
        }

		///
		/// imports for IPs
		///

		[DllImport("iphlpapi.dll")]
		private static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref Int32 pOutBufferLen);

		///
		/// IP structures
		///

		internal class IP_ADAPTER_INFO
		{
			/// <summary>
			/// The pointer to the next node in the native list, read as a 32-bit value at offset 0.
			/// </summary>
			internal IntPtr   Next;
			internal uint     ComboIndex;
			/// <summary>
			/// Read as 256 ASCII bytes at offset 8 and cut at the first NUL. Four more bytes follow
			/// before Description.
			/// </summary>
			internal string   AdapterName;
			/// <summary>
			/// Read as 128 bytes at offset 268 (8 + 256 + 4), then cut at the first NUL.
			/// </summary>
			internal string   Description;
			/// <summary>
			/// Read at offset 400 (268 + 128 + 4).
			/// </summary>
			internal uint     AddressLength;
			/// <summary>
			/// Always 8 bytes copied from offset 404, whatever AddressLength says; GetLocalHostIP
			/// uses only the first AddressLength of them.
			/// </summary>
			internal byte[]   Address;
			internal uint     Index;
			internal uint     Type;
			internal uint     DhcpEnabled;
			/// <summary>
			/// Read through a pointer stored at offset 424, unlike the lists below, which are
			/// embedded in the node itself.
			/// </summary>
			internal IP_ADDR_STRING CurrentIpAddress;
			/// <summary>
			/// An embedded 40-byte IP_ADDR_STRING at offset 428. GatewayList follows at 468 and
			/// DhcpServer at 508.
			/// </summary>
			internal IP_ADDR_STRING IpAddressList;
			internal IP_ADDR_STRING GatewayList;
			internal IP_ADDR_STRING DhcpServer;
			/// <summary>
			/// Read at offset 548. The two WINS entries follow at 552 and 592.
			/// </summary>
			internal uint     HaveWins;
			internal IP_ADDR_STRING PrimaryWinsServer;
			internal IP_ADDR_STRING SecondaryWinsServer;
			/// <summary>
			/// A 32-bit time_t at offset 632, and LeaseExpires at 636, each converted by
			/// Time_tToDateTime.
			/// </summary>
			internal DateTime LeaseObtained;
			internal DateTime LeaseExpires;

			/// <summary>
			/// A zero baseAddress leaves every field at its default value. Otherwise all values are
			/// copied out at once, so the object does not depend on the buffer afterwards.
			/// </summary>
			internal IP_ADAPTER_INFO(IntPtr baseAddress)
			{
				if(baseAddress != IntPtr.Zero)
				{
					Next = CustomMarshal.GetIntPtr(baseAddress, 0);
					ComboIndex = CustomMarshal.GetUInt32(baseAddress, 4);
					AdapterName = CustomMarshal.PtrToStringAscii(baseAddress, 8, 256);
					Description = CustomMarshal.PtrToStringAscii(baseAddress, 8 + 256 + 4, 128);
					AddressLength = CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4);
					Address = CustomMarshal.GetByteArray(baseAddress, 8 + 256 + 4 + 128 + 4 + 4, 8);
					Index = CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8);
					Type = CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4);
					DhcpEnabled = CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4);
					CurrentIpAddress = new IP_ADDR_STRING(CustomMarshal.GetIntPtr(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4)); // pointer to struct
					IpAddressList = new IP_ADDR_STRING(new IntPtr((int)baseAddress + 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4));
					GatewayList = new IP_ADDR_STRING(new IntPtr((int)baseAddress + 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40));
					DhcpServer = new IP_ADDR_STRING(new IntPtr((int)baseAddress + 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40));
					HaveWins = CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40 + 40);
					PrimaryWinsServer = new IP_ADDR_STRING(new IntPtr((int)baseAddress + 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40 + 40 + 4));
					SecondaryWinsServer = new IP_ADDR_STRING(new IntPtr((int)baseAddress + 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40 + 40 + 4 + 40));
					LeaseObtained = CustomMarshal.Time_tToDateTime(CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40 + 40 + 4 + 40 + 40));
					LeaseExpires = CustomMarshal.Time_tToDateTime(CustomMarshal.GetUInt32(baseAddress, 8 + 256 + 4 + 128 + 4 + 4 + 8 + 4 + 4 + 4 + 4 + 40 + 40 + 40 + 4 + 40 + 40 + 4));
				}
			}
		}

		/// <summary>
		/// Mirrors a 40-byte native entry: a Next pointer (4 bytes), two 16-byte ASCII strings and
		/// a 4-byte Context. 4 + 16 + 16 + 4 = 40, which matches the stride used between the
		/// embedded lists above.
		/// </summary>
		internal class IP_ADDR_STRING
		{
			internal IntPtr Next;
			internal IP_ADDRESS_STRING IpAddress; 
			internal IP_ADDRESS_STRING IpMask;
			internal Int32 Context;

			internal IP_ADDR_STRING(IntPtr baseAddress)
			{
				if(baseAddress != IntPtr.Zero)
				{
					Next = CustomMarshal.GetIntPtr(baseAddress, 0);

					// The address string starts right after the 4-byte Next pointer, and the mask
					// follows 16 bytes later, at offset 20.
					IpAddress = new IP_ADDRESS_STRING(baseAddress, 4);

					IpMask = new IP_ADDRESS_STRING(baseAddress, 4 + 16);

					Context = CustomMarshal.GetInt32(baseAddress, 4 + 16 + 16);
				}
			}
		}

		/// <summary>
		/// Holds one 16-byte ASCII field, cut at the first NUL; it stays null when the base address
		/// is zero.
		/// </summary>
		internal class IP_ADDRESS_STRING
		{
			internal string String;

			internal IP_ADDRESS_STRING(IntPtr baseAddress, int offset)
			{
				if(baseAddress != IntPtr.Zero)
				{
					String = CustomMarshal.PtrToStringAscii(baseAddress, offset, 16);
				}
			}
		}
		#endregion IpAddresses

		#region CustomMarshal Class

		/// <summary>
		/// Encapsulates unmanaged memory to be treated as memory in managed code.
		/// </summary>
		internal class CustomMarshal
		{
			// Allocates a fixed block of memory.  If the function succeeds, the return value is a 
			// pointer to the newly allocated memory.  Storage of the contents of this memory block 
			// are valid during the period of the alloc (until explicitly freed with LocalFree()).
			private const uint LMEM_FIXED   = 0;
			// Allocates a movable block of memory.
			private const uint LMEM_MOVEABLE = 2;
			// Initializes memory contents to zero.
			private const uint LMEM_ZEROINIT = 64;
			// Allocates fixed memory and initializes the contents to zero.
			private const uint LPTR = (64);

			/// <summary>
			/// Used through AllocHLocal with LPTR, which is LMEM_FIXED (0) combined with
			/// LMEM_ZEROINIT (64).
			/// </summary>
			[DllImport("Kernel32.dll", SetLastError=true)]
			internal static extern IntPtr LocalAlloc(
												   uint uFlags,   // LPTR
												   uint Bytes     // LocalSize
												 );

			/// <summary>
			/// Called only through FreeHLocal, which skips zero handles.
			/// </summary>
			[DllImport("Kernel32.dll", SetLastError=true)]
			internal static extern IntPtr LocalFree(
													  IntPtr hMem
												   );

			#region support methods

			/// <summary>
			/// Reads a 32-bit value and wraps it as a pointer, so every pointer field is taken as 4
			/// bytes wide.
			/// </summary>
			internal static IntPtr GetIntPtr(IntPtr ptr, int ofs)
			{
				int x = GetInt32(ptr, ofs);
				return new IntPtr(x);
			}

			internal static int GetInt32(IntPtr ptr, int ofs)
			{
				byte[] b = new byte[4];
				// Adds the byte offset to the pointer's 32-bit value, copies 4 bytes into a
				// managed array and decodes them with BitConverter in the platform's byte order.
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), b, 0, 4);
				return BitConverter.ToInt32(b, 0);
			}

			internal static uint GetUInt32(IntPtr ptr, int ofs)
			{
				byte[] b = new byte[4];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), b, 0, 4);
				return BitConverter.ToUInt32(b, 0);
			}

			internal static Int16 GetInt16(IntPtr ptr, int ofs)
			{
				byte[] b = new byte[2];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), b, 0, 2);
				return BitConverter.ToInt16(b, 0);
			}

			internal static UInt16 GetUInt16(IntPtr ptr, int ofs)
			{
				byte[] b = new byte[2];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), b, 0, 2);
				return BitConverter.ToUInt16(b, 0);
			}

			// strings 
			internal static string PtrToStringUni(IntPtr ptr, int ofs, int len)
			{
				// len counts UTF-16 characters, so len 10 copies 20 bytes. The string is then cut
				// at the first NUL character.
				int ByteCount = len * 2;
				byte[] bRet = new byte[ByteCount];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), bRet, 0, ByteCount);
				string sRet = System.Text.Encoding.Unicode.GetString(bRet, 0, ByteCount);
                int i = sRet.IndexOf('\0');
                if (i > -1)
                {
                    sRet = sRet.Substring(0, i);
                }
				return sRet;
			}

			internal static string PtrToStringAscii(IntPtr ptr, int ofs, int len)
			{
				int ByteCount = len;
				byte[] bRet = new byte[ByteCount];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), bRet, 0, ByteCount);

				string sRet = System.Text.Encoding.ASCII.GetString(bRet, 0, len);
                int i = sRet.IndexOf('\0');
                if (i > -1)
                {
                    sRet = sRet.Substring(0, i);
                }
				return sRet;
			}

			// chars
			internal static char GetChar(IntPtr ptr, int ofs)
			{
				// Copies Marshal.SystemDefaultCharSize bytes and decodes them with
				// BitConverter.ToChar.
				byte[] bRet = new byte[Marshal.SystemDefaultCharSize];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), bRet, 0, bRet.Length);

				return BitConverter.ToChar(bRet, 0);
			}

			// arrays 
			internal static byte[] GetByteArray(IntPtr ptr, int ofs, int len)
			{
				// Returns a new managed copy, so the result stays valid after the unmanaged block
				// is freed.
				byte[] ba = new byte[len];
				Marshal.Copy(new IntPtr(ptr.ToInt32() + ofs), ba, 0, len);

				return ba;
			}

			#endregion // support methods

			#region HLocal methods

			internal static IntPtr AllocHLocal(uint cb)
			{
				// Returns a zero-initialized fixed block of cb bytes.
				return LocalAlloc(LPTR, cb);
			}

			internal static void FreeHLocal(IntPtr hMem)
			{
				// A zero handle is ignored, so the finally block in GetMyAdaptersInfo may call
				// this even when nothing was allocated.
				if(hMem != IntPtr.Zero)
				{
					LocalFree(hMem);
				}
			}

			#endregion // HLocal methods

			#region Time value methods

			internal static DateTime Time_tToDateTime(uint time_t)
			{
				// Seconds become 100-nanosecond ticks (times 10,000,000) plus the offset from the
				// FILETIME epoch to the Unix epoch. For example, time_t 0 gives exactly that
				// offset, and 60 adds 600,000,000 ticks.
				long lFileTime = (long)((UInt64)time_t * 10000000 + 116444736000000000);
				return DateTime.FromFileTimeUtc(lFileTime);
			}

			#endregion // Time value methods
		}

		#endregion // CustomMarshal Class
	}
}
