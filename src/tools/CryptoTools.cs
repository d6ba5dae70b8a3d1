using System;

namespace melremex.navrepo.tools
{
	internal static class CryptoTools
	{
		internal static byte[] EncryptDataFile(string sFile)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}

		internal static void DecryptDataFile(string sFile, byte[] rgbRandomData)
		{
			throw new NotImplementedException("Web model: create it through the modeler service, import a model file, send the prepared data by e-mail");
		}
	}
}
