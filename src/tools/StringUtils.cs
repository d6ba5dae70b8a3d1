/*
 * Converts text to and from Base64 over its UTF-8 bytes. DecodeBase64 throws FormatException on
 * input that is not Base64.
 */
using System;
using System.Text;

namespace melremex.navrepo.tools
{
	internal static class StringUtils
	{
		internal static string EncodeBase64(string s)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
		}

		internal static string DecodeBase64(string s)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(s));
		}
	}
}
