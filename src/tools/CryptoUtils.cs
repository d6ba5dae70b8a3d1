using System;

namespace melremex.navrepo.tools
{
	internal static class CryptoUtils
	{
		internal static string Encrypt(string s, string key)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static string Decrypt(string s, string key)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}
	}
}
