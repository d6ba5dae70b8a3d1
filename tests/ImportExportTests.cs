/*
 * Round-trips a committed BlobRepository through a zip archive. ExportObjects writes the object
 * BLOBs, the folder XMLs and the root XML. ImportObjects restores the folders from that archive,
 * putting back a deleted file and removing a file the archive does not hold. A second test builds
 * an archive without the root XML and checks that the import refuses it with the resource message
 * and leaves the existing BLOB as it was. xUnit calls Dispose after every test, which removes that
 * test's own zip file and repository.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;
using melremex.navrepo.database;
using melremex.navrepo.logic;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	public class ImportExportTests : IDisposable
	{
		private readonly BlobRepository repo = new BlobRepository();
		/// <summary>
		/// The GUID gives every test instance its own archive path, so runs never share a file.
		/// </summary>
		private readonly string sZipFile = Path.Combine(Path.GetTempPath(), "navrepo-export-" + Guid.NewGuid().ToString("N") + ".zip");

		public void Dispose()
		{
			File.Delete(sZipFile);
			repo.Dispose();
		}

		[Fact]
		public void ExportThenImportGivesTheRepositoryBack()
		{
			repo.Commit(repo.Scan());

			// as menuNavisionExportRepository_Click and workerExport_DoWork
			Assert.Equal(6, new ImportExportActions().ExportObjects(sZipFile, NavUtils.GetAllObjects(repo.RootFolder), repo.RootFolder,
				true, BlobRepository.NewWorker(), null));
			// ImportObjects later takes iObjCount as its last argument, right after the entry
			// total of 11 counted here.
			int iObjCount;
			// 6 BLOBs, 4 folder XMLs and the root XML
			Assert.Equal(11, ZipUtils.CountZipFiles(sZipFile, out iObjCount));

			// Removing one BLOB and adding an unknown file lets a single import show that it both
			// restores and prunes.
			File.Delete(Path.Combine(repo.FolderPath(ObjType.Codeunit), "1.blb"));
			File.WriteAllText(Path.Combine(repo.FolderPath(ObjType.Codeunit), "stray.txt"), "x");
			// as menuNavisionImportRepository_Click and workerImport_DoWork, then the rescan
			Assert.Equal(6, new ImportExportActions().ImportObjects(sZipFile, repo.RootFolder, true, BlobRepository.NewWorker(), null,
				11, iObjCount).Count);

			Assert.True(File.Exists(Path.Combine(repo.FolderPath(ObjType.Codeunit), "1.blb")));
			Assert.False(File.Exists(Path.Combine(repo.FolderPath(ObjType.Codeunit), "stray.txt")));
			// An empty scan means the folders match the committed state again.
			Assert.Empty(repo.Scan());
		}

		[Fact]
		public void ZipWithoutRootXmlIsRefused()
		{
			repo.Commit(repo.Scan());
			using (ZipOutputStream zos = new ZipOutputStream(File.Create(sZipFile)))
			{
				zos.PutNextEntry(new ZipEntry("Codeunit/1.blb"));
				zos.WriteByte(1);
				zos.Finish();
			}

			Exception ex = Assert.ThrowsAny<Exception>(() => new ImportExportActions().ImportObjects(sZipFile, repo.RootFolder, true,
				BlobRepository.NewWorker(), null, 1, 1));

			Assert.Equal(LangUtils.GetResString("importRootXmlNotFound"), ex.Message);
			// The BLOB still holds the bytes it had before, so the refusal happens before that
			// file is written.
			Assert.Equal(new byte[] { 0x51, 0x52, 0x53, 0x54 }, File.ReadAllBytes(Path.Combine(repo.FolderPath(ObjType.Codeunit), "1.blb")));
		}
	}
}
