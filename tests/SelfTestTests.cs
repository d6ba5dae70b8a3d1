/*
 * Checks the RijndaelEnhanced encryption. One test runs the separate self-test program under mono
 * and checks its output lines; the other makes sure decrypting with a different pass phrase does
 * not give back the text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using Xunit;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class SelfTestTests
	{
		[Fact]
		public void SelfTest_EndsWithThePlainText()
		{
			string sExe = Path.Combine(TestEnvironment.RepoRoot, "selftest", "bin", "Debug", "net48", "RijndaelEnhancedTest.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + sExe + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			string[] asLines;
			using (Process process = Process.Start(info))
			{
				// Splitting on newlines with empty entries removed means blank lines do not count
				// in the length of 22 or in the indexes checked below.
				asLines = process.StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
			}

			Assert.Equal("Plaintext   : Hello, World!", asLines[0]);
			Assert.Equal(22, asLines.Length);
			Assert.Equal("Decrypted #9: Hello, World!", asLines[20]);
			Assert.Equal("Decrypted   :Hello, World!", asLines[21]);
		}

		[Fact]
		public void WrongPassword_DoesNotGiveThePlainText()
		{
			string sCipher = new RijndaelEnhanced("Pas5pr@se", "@1B2c3D4e5F6g7H8").Encrypt("Hello, World!");
			// A wrong pass phrase may either throw CryptographicException or return other text;
			// both outcomes pass, and only getting the plain text back fails.
			try
			{
				Assert.NotEqual("Hello, World!", new RijndaelEnhanced("pas5pr@se", "@1B2c3D4e5F6g7H8").Decrypt(sCipher));
			}
			catch (CryptographicException)
			{
			}
		}
	}
}
