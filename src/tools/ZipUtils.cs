using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.main;

namespace melremex.navrepo.tools
{
	internal static class ZipUtils
	{
		/// <summary>
		/// Writes the files into outStream, each named by its path relative to sBasePath. A file
		/// outside sBasePath is stored by its bare name, at the archive's root. inStream is unused
		/// (callers pass null).
		/// </summary>
		internal static void ZipFiles(ZipInputStream inStream, string sBasePath, List<string> files, ZipOutputStream outStream, BackgroundWorker worker, RepoScanDialog dlg)
		{
			byte[] buffer = new byte[4096];
			if (dlg != null)
			{
				dlg.SetMaximum(files.Count);
				dlg.SetMessage(LangUtils.GetResString("zipObjsProgress"));
			}
			for (int i = 0; i < files.Count; i++)
			{
				if (worker != null && worker.CancellationPending)
				{
					throw new OperationCanceledException();
				}
				ZipEntry entry = new ZipEntry(GetEntryName(sBasePath, files[i]));
				entry.DateTime = File.GetLastWriteTime(files[i]);
				outStream.PutNextEntry(entry);
				using (FileStream fs = File.OpenRead(files[i]))
				{
					StreamUtils.Copy(fs, outStream, buffer);
				}
				outStream.CloseEntry();
				if (dlg != null)
				{
					dlg.SetProgress(i + 1);
				}
			}
		}

		/// <summary>
		/// Extracts every file of the archive under sDestDir, keeping the stored folders.
		/// </summary>
		internal static void UnzipFiles(ZipInputStream inStream, string sDestDir, bool bOverwrite, BackgroundWorker worker, RepoScanDialog dlg, int iProgressMax)
		{
			if (dlg != null)
			{
				dlg.SetMaximum(iProgressMax);
			}
			Unzip(inStream, sDestDir, null, bOverwrite, worker, dlg);
		}

		/// <summary>
		/// Extracts only the named repository files (full paths under sBaseRepPath) under
		/// sDestPath, plus the folder index XMLs the archive holds, which the reverter reads.
		/// </summary>
		internal static void UnzipFiles(ZipInputStream inStream, string sBaseRepPath, List<string> fileNames, string sDestPath, bool bOverwrite, BackgroundWorker worker, RepoScanDialog dlg)
		{
			HashSet<string> hsNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string sFile in fileNames)
			{
				hsNames.Add(GetEntryName(sBaseRepPath, sFile));
			}
			if (dlg != null)
			{
				dlg.SetMaximum(hsNames.Count);
			}
			Unzip(inStream, sDestPath, hsNames, bOverwrite, worker, dlg);
		}

		/// <summary>
		/// Returns the number of files in the archive and passes out the number of objects, that
		/// is of distinct .blb/.txt names per folder.
		/// </summary>
		internal static int CountZipFiles(string sZipFile, out int iCount)
		{
			int iFiles = 0;
			HashSet<string> hsObjs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			using (ZipFile zf = new ZipFile(sZipFile))
			{
				foreach (ZipEntry entry in zf)
				{
					if (!entry.IsFile) continue;
					iFiles++;
					string sExt = Path.GetExtension(entry.Name).ToLowerInvariant();
					if (sExt == ".blb" || sExt == ".txt")
					{
						hsObjs.Add(entry.Name.Substring(0, entry.Name.Length - sExt.Length));
					}
				}
			}
			iCount = hsObjs.Count;
			return iFiles;
		}

		/// <summary>
		/// Zips one file under its bare name; a null password means no encryption. Errors are
		/// logged and give false.
		/// </summary>
		internal static bool ZipSingleFile(string sSrcFile, string sZipFile, string sPassword)
		{
			try
			{
				using (ZipOutputStream zos = new ZipOutputStream(File.Create(sZipFile)))
				{
					zos.SetLevel(6);
					zos.Password = sPassword;
					ZipFiles(null, Path.GetDirectoryName(sSrcFile), new List<string> { sSrcFile }, zos, null, null);
					zos.Finish();
				}
				return true;
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
				return false;
			}
		}

		/// <summary>
		/// Archive name of sFile: its path relative to sBasePath with '/' separators, or its bare
		/// name when it is not under sBasePath.
		/// </summary>
		internal static string GetEntryName(string sBasePath, string sFile)
		{
			char[] aSeps = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
			string sBase = Path.GetFullPath(sBasePath).TrimEnd(aSeps) + Path.DirectorySeparatorChar;
			string sFull = Path.GetFullPath(sFile);
			string sName = sFull.StartsWith(sBase, StringComparison.OrdinalIgnoreCase) ? sFull.Substring(sBase.Length) : Path.GetFileName(sFull);
			return ZipEntry.CleanName(sName);
		}

		/// <summary>
		/// hsNames null extracts every file; otherwise only the named entries.
		/// </summary>
		private static void Unzip(ZipInputStream inStream, string sDestDir, HashSet<string> hsNames, bool bOverwrite, BackgroundWorker worker, RepoScanDialog dlg)
		{
			byte[] buffer = new byte[4096];
			int iIndex = 0;
			if (dlg != null)
			{
				dlg.SetMessage(LangUtils.GetResString("unzipObjsProgress"));
			}
			ZipEntry entry;
			while ((entry = inStream.GetNextEntry()) != null)
			{
				if (worker != null && worker.CancellationPending)
				{
					throw new OperationCanceledException();
				}
				if (!entry.IsFile) continue;
				if (hsNames != null && !hsNames.Contains(entry.Name)) continue;

				string sFile = Path.Combine(sDestDir, entry.Name.Replace('/', Path.DirectorySeparatorChar));
				if (bOverwrite || !File.Exists(sFile))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(sFile));
					using (FileStream fs = File.Create(sFile))
					{
						StreamUtils.Copy(inStream, fs, buffer);
					}
					File.SetLastWriteTime(sFile, entry.DateTime);
				}
				iIndex++;
				if (dlg != null)
				{
					dlg.SetProgress(iIndex);
				}
			}
		}
	}
}
