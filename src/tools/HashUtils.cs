using System;
using System.Text;
using System.Security.Cryptography;

namespace melremex.navrepo.tools
{
    /// <summary>
    /// Salted hashing helpers. Every hash string is the base64 of the digest followed by the salt
    /// bytes, so the salt travels with the value.
    /// </summary>
    internal class HashUtils
	{

        /// <summary>
        /// A null salt gets a random one, so two calls on the same bytes then give different
        /// strings. An empty, non-null salt hashes the plain bytes alone. Example: MD5 16 bytes + 7
        /// salt bytes = 23 bytes, which is 32 base64 characters.
        /// </summary>
        internal static string ComputeHash(Byte[] plainBytes, string hashAlgorithm, Byte[] saltBytes)
        {
            // If salt is not specified, generate it on the fly.
            int minSaltSize;
            int maxSaltSize;
            if (saltBytes == null)
            {
                // Define min and max salt sizes.
                minSaltSize = 4;
                maxSaltSize = 8;

                // Generate a random number for the size of the salt.
                Random random = new Random();
                // Random.Next excludes its upper bound, so a generated salt is 4 to 7 bytes long.
                int saltSize = random.Next(minSaltSize, maxSaltSize);

                // Allocate a byte array, which will hold the salt.
                saltBytes = new byte[saltSize];

                // Initialize a random number generator.

                RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();

                // Fill the salt with cryptographically strong byte values.
                rngCsp.GetNonZeroBytes(saltBytes);
                rngCsp.Dispose();
            }

            // Create array which will hold plain text and salt.
            byte[] plainTextWithSaltBytes =
                      new byte[plainBytes.Length + saltBytes.Length];

            // Copy plain text bytes into resulting array.
            int i;
            for (i = 0; i < plainBytes.Length; i++)
                plainTextWithSaltBytes[i] = plainBytes[i];

            // Append salt bytes to the resulting array.
            for (i = 0; i < saltBytes.Length; i++)
                plainTextWithSaltBytes[plainBytes.Length + i] = saltBytes[i];


            // Because we support multiple hashing algorithms, we must define
            // hash object as a common (abstract) base class. We will specify the
            // actual hashing algorithm class later during object creation.
            HashAlgorithm hash;

            // Make sure hashing algorithm name is specified.
            if (hashAlgorithm == null)
                hashAlgorithm = "";

            // Initialize appropriate hashing algorithm class.
            switch (hashAlgorithm.ToUpper())
            {
                    
                case "SHA1":
                    hash = new SHA1Managed();
                    break;

                case "SHA256":
                    hash = new SHA256Managed();
                    break;

                case "SHA384":
                    hash = new SHA384Managed();
                    break;

                case "SHA512":
                    hash = new SHA512Managed();
                    break;

                // Null, empty and any unrecognized name all land here. VerifyHash's size switch
                // has the same default, so the two switches must list the same names.
                default: // MD5
                    hash = new MD5CryptoServiceProvider();
                    break;
            }

            // Compute hash value of our plain text with appended salt.
            byte[] hashBytes = hash.ComputeHash(plainTextWithSaltBytes);
            hash.Dispose();

            // Create array which will hold hash and original salt bytes.
            byte[] hashWithSaltBytes = new byte[hashBytes.Length +
                                                saltBytes.Length];

            // Copy hash bytes into resulting array.
            for (i = 0; i < hashBytes.Length; i++)
                hashWithSaltBytes[i] = hashBytes[i];

            // Append salt bytes to the result.
            for (i = 0; i < saltBytes.Length; i++)
                hashWithSaltBytes[hashBytes.Length + i] = saltBytes[i];

            // Convert result into a base64-encoded string.
            string hashValue = Convert.ToBase64String(hashWithSaltBytes);


            // Return the result.
            return hashValue;

        }

        /// <summary>
        /// The fixed salt makes the result depend only on the bytes, so equal data always gives the
        /// same string and stored hashes can be compared directly.
        /// </summary>
        internal static string ComputeHash(byte[] plainBytes)
        {
            byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes("navobjs".ToCharArray());
            return ComputeHash(plainBytes, "MD5", saltBytes);
        }

        internal static string ComputeHash(string plainText, string hashAlgorithm, Byte[] saltBytes)
        {
            // Convert plain text into a byte array.
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return ComputeHash(plainBytes, hashAlgorithm, saltBytes);
        }

        /// <summary>
        /// The salt is taken as whatever follows the digest, so values from any ComputeHash
        /// overload verify. A value shorter than the digest returns false; text that is not base64
        /// throws instead.
        /// </summary>
        internal static bool VerifyHash(Byte[] plainBytes, string hashAlgorithm, string hashValue)
        {
            // Convert base64-encoded hash value into a byte array.
            byte[] hashWithSaltBytes = Convert.FromBase64String(hashValue);

            // Make sure hashing algorithm name is specified.
            if (hashAlgorithm == null)
                hashAlgorithm = "";

            // We must know size of hash (without salt).
            int hashSizeInBits;

            // Size of hash is based on the specified algorithm.
            switch (hashAlgorithm.ToUpper())
            {
                case "SHA1":
                    hashSizeInBits = 160;
                    break;

                case "SHA256":
                    hashSizeInBits = 256;
                    break;

                case "SHA384":
                    hashSizeInBits = 384;
                    break;

                case "SHA512":
                    hashSizeInBits = 512;
                    break;

                // 128 bits is the MD5 digest size. A wrong size here would split digest and salt
                // at the wrong byte and every check would fail.
                default: // Must be MD5
                    hashSizeInBits = 128;
                    break;
            }

            // Convert size of hash from bits to bytes.
            int hashSizeInBytes = hashSizeInBits / 8;

            // Make sure that the specified hash value is long enough.
            if (hashWithSaltBytes.Length < hashSizeInBytes)
                return false;

            // Allocate array to hold original salt bytes retrieved from hash.
            byte[] saltBytes = new byte[hashWithSaltBytes.Length -
                                        hashSizeInBytes];

            // Copy salt from the end of the hash to the new array.
            for (int i = 0; i < saltBytes.Length; i++)
                saltBytes[i] = hashWithSaltBytes[hashSizeInBytes + i];

            // Compute a new hash string.
            string expectedHashString = ComputeHash(plainBytes, hashAlgorithm, saltBytes);

            // If the computed hash matches the specified hash,
            // the plain text value must be correct.
            return (hashValue == expectedHashString);

        }

        /// <summary>
        /// This also accepts values from ComputeHash(byte[]), since that overload uses MD5 and its
        /// salt is read back out of the value.
        /// </summary>
        internal static bool VerifyHash(Byte[] plainBytes, string hashValue)
        {
            return VerifyHash(plainBytes, "MD5", hashValue);
        }


        internal static bool VerifyHash(string plainText, string hashAlgorithm, string hashValue)
        {
            // Convert plain text into a byte array.
            byte[] plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);

            return VerifyHash(plainTextBytes, hashAlgorithm, hashValue);
            
        }


    }
}
