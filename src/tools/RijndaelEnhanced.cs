using System;
using System.Security.Cryptography;
using System.Text;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// AES (Rijndael with 128-bit blocks) over strings: Encrypt gives Base64, Decrypt takes it
	/// back. The 256-bit key is derived from the pass phrase (PBKDF2, the init vector as salt).
	/// </summary>
	internal class RijndaelEnhanced
	{
		private byte[] rgbKey;
		private byte[] rgbIV;

		/// <summary>
		/// initVector must be 16 ASCII characters (one AES block).
		/// </summary>
		internal RijndaelEnhanced(string passPhrase, string initVector)
		{
			rgbIV = Encoding.ASCII.GetBytes(initVector);
			using (Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(passPhrase, rgbIV, 1000))
			{
				rgbKey = pdb.GetBytes(32);
			}
		}

		internal string Encrypt(string plain)
		{
			byte[] rgbPlain = Encoding.UTF8.GetBytes(plain);
			return Convert.ToBase64String(Transform(rgbPlain, true));
		}

		/// <summary>
		/// A cipher made with another key or vector throws CryptographicException (bad padding)
		/// or, rarely, gives other text.
		/// </summary>
		internal string Decrypt(string cipher)
		{
			byte[] rgbCipher = Convert.FromBase64String(cipher);
			return Encoding.UTF8.GetString(Transform(rgbCipher, false));
		}

		private byte[] Transform(byte[] rgbData, bool bEncrypt)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform transform = bEncrypt ? aes.CreateEncryptor(rgbKey, rgbIV) : aes.CreateDecryptor(rgbKey, rgbIV))
			{
				return transform.TransformFinalBlock(rgbData, 0, rgbData.Length);
			}
		}
	}
}
