/*
 * Converts between bytes and uppercase hex text, two digits per byte. The array forms build their
 * string by appending one Byte2Hex result for each byte.
 */
using System;
using System.Text;

namespace melremex.navrepo.tools
{
    class HexUtils
    {
        internal static string Byte2Hex(byte bt)
        {
            // The X2 format pads to two uppercase digits, so 10 gives "0A" and 255 gives "FF".
            return bt.ToString("X2");
        }
        
        internal static byte Hex2Byte(string sByte)
        {
            // One or two characters are accepted, so "F" parses to 15. Non-hex characters still
            // fail inside byte.Parse.
            if (sByte == null || sByte.Length == 0 || sByte.Length > 2)
                throw new Exception("Invalid byte hex value: " + sByte);
            return byte.Parse(sByte, System.Globalization.NumberStyles.AllowHexSpecifier);
        }
        
        internal static string ByteArray2hex(byte[] bytes)
        {
            if (bytes == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bytes.Length; i++)
                sb.Append(Byte2Hex(bytes[i]));
            return sb.ToString();
        }
        
        internal static string ByteArray2hex(byte[] bytes, int iOfs, int iLen)
        {
            if (bytes == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            // Reads indexes iOfs through iOfs+iLen-1, and a range past the end of the array
            // throws.
            for (int i = iOfs; i < iOfs + iLen; i++)
                sb.Append(Byte2Hex(bytes[i]));
            return sb.ToString();
        }
    }
}
