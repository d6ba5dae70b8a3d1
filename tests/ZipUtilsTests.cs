/*
 * Tests for ZipUtils that build real files in a random temporary folder, zip them, and read or
 * unpack the archive. WriteFile makes each source file and its parent folders under that folder.
 * Zip packs a list of files into out.zip there, relative to a base path. The tests then check the
 * counts, the entry names and which files come back out.
 */
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class ZipUtilsTests
	{
		private static readonly string sUserProfile = TestEnvironment.UserProfile;
		/// <summary>
		/// This is an instance field, so each test gets its own random root because xUnit builds a
		/// new instance per test.
		/// </summary>
		private readonly string sRoot = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		private string WriteFile(string sRelPath, string sText)
		{
			string sFile = Path.Combine(sRoot, sRelPath);
			Directory.CreateDirectory(Path.GetDirectoryName(sFile));
			File.WriteAllText(sFile, sText);
			return sFile;
		}

		private string Zip(string sBasePath, List<string> alFiles)
		{
			string sZip = Path.Combine(sRoot, "out.zip");
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sZip)))
			{
				ZipUtils.ZipFiles(null, sBasePath, alFiles, zos, null, null);
				// Finish completes the archive before the stream is disposed and the file is read
				// back.
				zos.Finish();
			}
			return sZip;
		}

		[Fact]
		public void ExportZipRoundTripKeepsRelativeNamesAndCounts()
		{
			string sRepo = Path.Combine(sRoot, "repo");
			List<string> alFiles = new List<string> {
				WriteFile("repo/Codeunit/50000.txt", "cu text"),
				WriteFile("repo/Codeunit/50000.blb", "cu blob"),
				WriteFile("repo/TableData/CRONUS/18.blb", "td blob"),
				WriteFile("repo/Codeunit/Codeunit.xml", "<navobjs/>"),
				WriteFile("user/db.xml", "<navobjs/>") };
			string sZip = Zip(sRepo, alFiles);

			int iObjs;
			// All five entries are counted, and the second count for this set is 2.
			Assert.Equal(5, ZipUtils.CountZipFiles(sZip, out iObjs));
			Assert.Equal(2, iObjs);

			string sDest = Path.Combine(sRoot, "import");
			using (ZipInputStream zis = new ZipInputStream(File.OpenRead(sZip)))
			{
				ZipUtils.UnzipFiles(zis, sDest, true, null, null, 5);
			}
			// Entries keep their paths relative to the base path, so TableData/CRONUS/18.blb is
			// rebuilt under the destination folder.
			Assert.Equal("td blob", File.ReadAllText(Path.Combine(sDest, "TableData", "CRONUS", "18.blb")));
			// a file outside the base path lands at the archive's root
			Assert.True(File.Exists(Path.Combine(sDest, "db.xml")));
		}

		[Fact]
		public void NamedUnzipTakesOnlyThoseFiles()
		{
			string sRepo = Path.Combine(sRoot, "repo");
			string sWanted = WriteFile("repo/Codeunit/50000.txt", "cu text");
			string sZip = Zip(sRepo, new List<string> {
				sWanted,
				WriteFile("repo/Codeunit/50001.txt", "other"),
				WriteFile("repo/Codeunit/Codeunit.xml", "<navobjs/>") });

			string sDest = Path.Combine(sRoot, "revert");
			using (ZipInputStream zis = new ZipInputStream(File.OpenRead(sZip)))
			{
				// The base path ends with a separator, and only the listed file is taken. Both
				// 50001.txt and Codeunit.xml stay in the archive.
				ZipUtils.UnzipFiles(zis, sRepo + Path.DirectorySeparatorChar, new List<string> { sWanted }, sDest, true, null, null);
			}
			List<string> alNames = new List<string>(Directory.GetFiles(Path.Combine(sDest, "Codeunit"))).ConvertAll(Path.GetFileName);
			alNames.Sort(string.CompareOrdinal);
			Assert.Equal(new[] { "50000.txt" }, alNames);
		}

		[Fact]
		public void ZipSingleFileZipsLogAndFailsWithoutIt()
		{
			Directory.CreateDirectory(sRoot);
			string sZip = Path.Combine(sRoot, "log.zip");
			Assert.True(ZipUtils.ZipSingleFile(WriteFile("navrepo.log", "log"), sZip, null));
			int iObjs;
			Assert.Equal(1, ZipUtils.CountZipFiles(sZip, out iObjs));
			// A missing source file makes ZipSingleFile return false rather than throw.
			Assert.False(ZipUtils.ZipSingleFile(Path.Combine(sRoot, "missing.log"), sZip, null));
		}
	}
}
