using System;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// Encrypts the database login and password stored in settings.xml, keyed by a string (the
	/// application user folder).
	/// </summary>
	internal static class CryptoUtils
	{
		private const string sInitVector = "navrepo-settings";

		/// <summary>
		/// An empty text stays empty, as do the unset attributes it is read back from.
		/// </summary>
		internal static string Encrypt(string s, string key)
		{
			if (String.IsNullOrEmpty(s)) return String.Empty;
			return new RijndaelEnhanced(key, sInitVector).Encrypt(s);
		}

		internal static string Decrypt(string s, string key)
		{
			if (String.IsNullOrEmpty(s)) return String.Empty;
			return new RijndaelEnhanced(key, sInitVector).Decrypt(s);
		}
	}
}
