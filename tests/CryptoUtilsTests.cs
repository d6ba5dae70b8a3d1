/*
 * Checks CryptoUtils.Encrypt and Decrypt as a pair keyed by a path-like string: the text comes
 * back only with the same key, empty text stays empty both ways, and another key either gives a
 * different text or throws CryptographicException.
 */
using System;
using System.Security.Cryptography;
using Xunit;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class CryptoUtilsTests
	{
		[Fact]
		public void PasswordComesBackWithTheSameKey()
		{
			string sCipher = CryptoUtils.Encrypt("Pa55 wörd", "/home/u/NavRepo");

			Assert.NotEqual("Pa55 wörd", sCipher);
			Assert.Equal("Pa55 wörd", CryptoUtils.Decrypt(sCipher, "/home/u/NavRepo"));
		}

		[Fact]
		public void EmptyTextStaysEmpty()
		{
			Assert.Equal(String.Empty, CryptoUtils.Encrypt(String.Empty, "/home/u/NavRepo"));
			Assert.Equal(String.Empty, CryptoUtils.Decrypt(String.Empty, "/home/u/NavRepo"));
		}

		[Fact]
		public void OtherKeyDoesNotGiveThePassword()
		{
			string sCipher = CryptoUtils.Encrypt("secret", "/home/u/NavRepo");
			// A wrong key may fail either way, so both outcomes pass.
			try
			{
				Assert.NotEqual("secret", CryptoUtils.Decrypt(sCipher, "/home/v/NavRepo"));
			}
			catch (CryptographicException)
			{
			}
		}
	}
}
