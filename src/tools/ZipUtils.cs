using System;
using System.Collections.Generic;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.main;

namespace melremex.navrepo.tools
{
	internal static class ZipUtils
	{
		internal static void ZipFiles(ZipInputStream inStream, string sBasePath, List<string> files, ZipOutputStream outStream, BackgroundWorker worker, RepoScanDialog dlg)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static void UnzipFiles(ZipInputStream inStream, string sDestDir, bool bOverwrite, BackgroundWorker worker, RepoScanDialog dlg, int iProgressMax)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static void UnzipFiles(ZipInputStream inStream, string sBaseRepPath, List<string> fileNames, string sDestPath, bool bOverwrite, BackgroundWorker worker, RepoScanDialog dlg)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static int CountZipFiles(string sZipFile, out int iCount)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static bool ZipSingleFile(string sSrcFile, string sZipFile, string sPassword)
		{
			throw new NotImplementedException("Web services stand-in: update check and download, new-version notice, feedback, send log, manuals");
		}
	}
}
