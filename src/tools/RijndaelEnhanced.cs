using System;

namespace melremex.navrepo.tools
{
	internal class RijndaelEnhanced
	{
		internal RijndaelEnhanced(string passPhrase, string initVector)
		{
			throw new NotImplementedException("Licence information dialog, and the encryption self-test as its own console program");
		}

		internal string Encrypt(string plain)
		{
			throw new NotImplementedException("Licence information dialog, and the encryption self-test as its own console program");
		}

		internal string Decrypt(string cipher)
		{
			throw new NotImplementedException("Licence information dialog, and the encryption self-test as its own console program");
		}
	}
}
