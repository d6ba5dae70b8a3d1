using System;
using System.IO;
using System.Security.Cryptography;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// Encrypts the web model data and decrypts the model the service returns. Both directions use
	/// the key SHA-256(random data): the service gets the key in "&lt;file&gt;.key", the program keeps
	/// the random data. File format: 16-byte nonce, data XOR keystream, 32-byte tag. The keystream
	/// blocks are HMAC-SHA256(encKey, nonce + 4-byte big-endian counter), the tag is
	/// HMAC-SHA256(macKey, nonce + encrypted data), with encKey = HMAC-SHA256(key, {1}) and
	/// macKey = HMAC-SHA256(key, {2}).
	/// </summary>
	internal static class CryptoTools
	{
		private const int NONCE_SIZE = 16;
		private const int TAG_SIZE = 32;

		/// <summary>
		/// Encrypts the file in place with a new random key, writes the key into sFile + ".key"
		/// and returns the random data the key is made from.
		/// </summary>
		internal static byte[] EncryptDataFile(string sFile)
		{
			byte[] rgbRandomData = new byte[32];
			byte[] rgbNonce = new byte[NONCE_SIZE];
			using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(rgbRandomData);
				rng.GetBytes(rgbNonce);
			}
			byte[] rgbKey = GetKey(rgbRandomData);
			byte[] rgbData = File.ReadAllBytes(sFile);
			ApplyKeystream(rgbKey, rgbNonce, rgbData);

			using (FileStream fs = new FileStream(sFile, FileMode.Create))
			{
				fs.Write(rgbNonce, 0, NONCE_SIZE);
				fs.Write(rgbData, 0, rgbData.Length);
				fs.Write(GetTag(rgbKey, rgbNonce, rgbData), 0, TAG_SIZE);
			}
			File.WriteAllBytes(sFile + ".key", rgbKey);
			return rgbRandomData;
		}

		/// <summary>
		/// Turns the encrypted file back into the plain data in place; throws when the tag shows
		/// another key or damaged data.
		/// </summary>
		internal static void DecryptDataFile(string sFile, byte[] rgbRandomData)
		{
			byte[] rgbKey = GetKey(rgbRandomData);
			byte[] rgbFile = File.ReadAllBytes(sFile);
			byte[] rgbNonce = new byte[NONCE_SIZE];
			byte[] rgbData = new byte[rgbFile.Length - NONCE_SIZE - TAG_SIZE];
			Buffer.BlockCopy(rgbFile, 0, rgbNonce, 0, NONCE_SIZE);
			Buffer.BlockCopy(rgbFile, NONCE_SIZE, rgbData, 0, rgbData.Length);

			byte[] rgbTag = GetTag(rgbKey, rgbNonce, rgbData);
			for (int i = 0; i < TAG_SIZE; i++)
			{
				if (rgbTag[i] != rgbFile[NONCE_SIZE + rgbData.Length + i])
				{
					throw new CryptographicException("The model file does not match the key of the prepared data: " + sFile);
				}
			}
			ApplyKeystream(rgbKey, rgbNonce, rgbData);
			File.WriteAllBytes(sFile, rgbData);
		}

		private static byte[] GetKey(byte[] rgbRandomData)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(rgbRandomData);
			}
		}

		private static byte[] Hmac(byte[] rgbKey, byte[] rgbData)
		{
			using (HMACSHA256 hmac = new HMACSHA256(rgbKey))
			{
				return hmac.ComputeHash(rgbData);
			}
		}

		private static void ApplyKeystream(byte[] rgbKey, byte[] rgbNonce, byte[] rgbData)
		{
			byte[] rgbBlockInput = new byte[NONCE_SIZE + 4];
			Buffer.BlockCopy(rgbNonce, 0, rgbBlockInput, 0, NONCE_SIZE);
			using (HMACSHA256 hmac = new HMACSHA256(Hmac(rgbKey, new byte[] { 1 })))
			{
				for (int iPos = 0; iPos < rgbData.Length; iPos += 32)
				{
					int iCounter = iPos / 32;
					rgbBlockInput[NONCE_SIZE] = (byte)(iCounter >> 24);
					rgbBlockInput[NONCE_SIZE + 1] = (byte)(iCounter >> 16);
					rgbBlockInput[NONCE_SIZE + 2] = (byte)(iCounter >> 8);
					rgbBlockInput[NONCE_SIZE + 3] = (byte)iCounter;
					byte[] rgbBlock = hmac.ComputeHash(rgbBlockInput);
					for (int i = 0; i < 32 && iPos + i < rgbData.Length; i++)
					{
						rgbData[iPos + i] ^= rgbBlock[i];
					}
				}
			}
		}

		private static byte[] GetTag(byte[] rgbKey, byte[] rgbNonce, byte[] rgbData)
		{
			byte[] rgbInput = new byte[NONCE_SIZE + rgbData.Length];
			Buffer.BlockCopy(rgbNonce, 0, rgbInput, 0, NONCE_SIZE);
			Buffer.BlockCopy(rgbData, 0, rgbInput, NONCE_SIZE, rgbData.Length);
			return Hmac(Hmac(rgbKey, new byte[] { 2 }), rgbInput);
		}
	}
}
