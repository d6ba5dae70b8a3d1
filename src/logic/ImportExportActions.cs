/*
 * Moves repository object files into and out of zip archives. Two static helpers ask the user for
 * an archive path and remember the choice in settings. ExportObjects collects the object files,
 * plus the repository XML and ignore list for a whole-repository export, and zips them into a temp
 * file before moving it to the chosen path. ImportObjects unzips into a random temp folder and
 * loads the folder tree from a root XML file. For each folder and its direct subfolders,
 * ReplaceFolderObjects then mirrors the files into the matching repository folder. Progress goes
 * to the dialog through the main form's Invoke, throttled by the shared dtUpdateStatRefresh field,
 * and a cancellation request raises OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.main;

namespace melremex.navrepo.logic
{
    internal class ImportExportActions
    {
        /// <summary>
        /// Time of the last throttled progress refresh, shared by all ReplaceFolderObjects calls on
        /// this instance; only its Second part is compared.
        /// </summary>
        private DateTime dtUpdateStatRefresh;

        /// <summary>
        /// Shows a save dialog and returns the chosen path, or an empty string if the user cancels
        /// or an exception occurs (the error is shown, not thrown). For a whole repository the
        /// default name comes from the database name, e.g. "Demo" gives "Demo.zip"; otherwise the
        /// last archive export path is pre-filled.
        /// </summary>
        internal static string GetExportZipName(bool bWholeRepoZip, DatabaseInfo dbInfo, Form frmParent)
        {
            string sResult = string.Empty;
            try
            {
                string sExpPath = bWholeRepoZip ? AppSettings.ExportRepositoryPath : AppSettings.ExportArchivePath;
                SaveFileDialog oSaveDlg = new SaveFileDialog();
                oSaveDlg.InitialDirectory = Globals.GetUserDesktopDir();
                if (bWholeRepoZip)
                {
                    oSaveDlg.FileName = dbInfo.dbDatabase + ".zip";
                }
                else if (sExpPath != null && sExpPath.Length > 0)
                {
                    oSaveDlg.FileName = sExpPath;
                }
                oSaveDlg.Filter = "Archive files (*.zip)|*.zip|All files (*.*)|*.*";
                oSaveDlg.DefaultExt = "zip";
                // The path is stored in settings only when the dialog returns OK, so the next call
                // can pre-fill it.
                if (oSaveDlg.ShowDialog(frmParent) == DialogResult.OK)
                {
                    sResult = oSaveDlg.FileName;
                    if (bWholeRepoZip)
                    {
                        AppSettings.ExportRepositoryPath = sResult;
                    }
                    else
                    {
                        AppSettings.ExportArchivePath = sResult;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            return sResult;
        }

        /// <summary>
        /// Counterpart of GetExportZipName using an open dialog; CheckFileExists makes the dialog
        /// reject names of files that do not exist, so the result is an existing file or an empty
        /// string.
        /// </summary>
        internal static string GetImportZipName(bool bWholeRepoZip, DatabaseInfo dbInfo, Form frmParent)
        {
            string sResult = string.Empty;
            try
            {
                string sImpPath = bWholeRepoZip ? AppSettings.ImportRepositoryPath : AppSettings.ImportArchivePath;
                OpenFileDialog oOpenDlg = new OpenFileDialog();
                oOpenDlg.InitialDirectory = Globals.GetUserDesktopDir();
                if (bWholeRepoZip)
                {
                    oOpenDlg.FileName = dbInfo.dbDatabase + ".zip";
                }
                else if (sImpPath != null && sImpPath.Length > 0)
                {
                    oOpenDlg.FileName = sImpPath;
                }
                oOpenDlg.Multiselect = false;
                oOpenDlg.CheckFileExists = true;
                oOpenDlg.Filter = "Archive files (*.zip)|*.zip|All files (*.*)|*.*";
                if (oOpenDlg.ShowDialog(frmParent) == DialogResult.OK)
                {
                    sResult = oOpenDlg.FileName;
                    if (bWholeRepoZip)
                    {
                        AppSettings.ImportRepositoryPath = sResult;
                    }
                    else
                    {
                        AppSettings.ImportArchivePath = sResult;
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
            return sResult;
        }

        /// <summary>
        /// Returns alObjects.Count, not the number of files zipped, and rethrows any failure to the
        /// caller. The archive's entry paths are taken relative to rootFolder.LocalPath by
        /// ZipUtils.ZipFiles.
        /// </summary>
        internal int ExportObjects(string sZipFile, List<ObjectData> alObjects, FolderData rootFolder, bool bWholeRepository, 
                                   BackgroundWorker worker, RepoScanDialog dlgProgress)
        {
            int iCount = 0;
            try
            {
                List<string> alFiles = NavUtils.ObjectsToFilesList(alObjects, rootFolder);
                string sRepoFile;
                string sIgnFile;
                if (bWholeRepository == true)
                {
                    // The repository XML is read from the per-user application directory, named
                    // after the root folder via GetProperFileName; it is added without an
                    // existence check, unlike the ignore list below.
                    sRepoFile = Globals.GetAppUserDir() + Path.DirectorySeparatorChar +
                                FileUtils.GetProperFileName(rootFolder.FolderName) + ".xml";
                    alFiles.Add(sRepoFile);
                    sIgnFile = rootFolder.LocalPath + Path.DirectorySeparatorChar + "ignored.xml";
                    if (File.Exists(sIgnFile))
                    {
                       alFiles.Add(sIgnFile); 
                    }                    
                }
                if (dlgProgress != null)
                {
                    // The maximum counts every file to zip, including the extra repository files
                    // added above.
                    dlgProgress.SetMaximum(alFiles.Count);
                    dlgProgress.SetProgress(0);
                    dlgProgress.SetMessage(string.Empty);
                }
                string sPath = rootFolder.LocalPath;
                ZipInputStream inStream = null;   

                // Compress export zip file and then move it to desired final position
                if (File.Exists(sZipFile))
                {
                    File.Delete(sZipFile);
                }
                // The archive is built in a temp file and moved to the target only when complete,
                // so a failed or cancelled export leaves no partial zip at sZipFile.
                string sTempZipName = Path.GetTempFileName();
                FileStream zipInFileStream = null;
                try
                {
                    zipInFileStream = new FileStream(sTempZipName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                    using (ZipOutputStream zipInStream = new ZipOutputStream(zipInFileStream))
                    {
                        // Deflate level on SharpZipLib's 0 (store) to 9 (best) scale.
                        zipInStream.SetLevel(6);
                        ZipUtils.ZipFiles(inStream, sPath, alFiles, zipInStream, worker, dlgProgress);
                        zipInStream.Finish();
                        zipInStream.Close();
                    }
                    zipInFileStream.Close();
                    zipInFileStream = null;
                    if (inStream != null)
                    {
                        inStream.Close();                        
                    }
                    inStream = null;
                    // File.Move fails if the destination exists, so any file that appeared
                    // meanwhile is removed first.
                    if (File.Exists(sZipFile))
                    {
                        File.Delete(sZipFile);
                    }
                    File.Move(sTempZipName, sZipFile);
                }
                finally
                {
                    if (zipInFileStream != null)
                    {
                        zipInFileStream.Close();
                    }
                    // After a successful move the temp file no longer exists; this only cleans up
                    // after a failure.
                    if (File.Exists(sTempZipName))
                    {
                        File.Delete(sTempZipName);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            iCount = alObjects.Count;
            return iCount;
        }

        /// <summary>
        /// iNumFiles sizes the unzip progress phase and iNumObjects the object-replacement phase.
        /// Returns the ObjectData entries listed in the imported folder XML, sorted. The temp
        /// folder is deleted in every outcome, including cancellation.
        /// </summary>
        internal List<ObjectData> ImportObjects(string sZipFile, FolderData rootFolder, bool bImportIgnoreList, 
                                                BackgroundWorker worker, RepoScanDialog dlgProgress,
                                                int iNumFiles, int iNumObjects)
        {
            List<ObjectData> alImported = new List<ObjectData>();
            // A random name under the system temp path gives each import its own extraction
            // folder.
            string sTempFolder = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
            Directory.CreateDirectory(sTempFolder);
            try
            {
                // Import Zip file
                using (ZipInputStream inStream = new ZipInputStream(new FileStream(sZipFile, FileMode.Open)))
                {
                    ZipUtils.UnzipFiles(inStream, sTempFolder, true, worker, dlgProgress, iNumFiles);
                }
                if (dlgProgress != null)
                {
                    dlgProgress.SetMaximum(iNumObjects);
                    dlgProgress.SetProgress(0);
                    dlgProgress.SetMessage(string.Empty);
                }
                // The root XML is searched in order: a file named after the repository root
                // folder, then "root.xml", then the first *.xml found in the temp folder; if none
                // exists a localized error is thrown.
                string sRootFile = sTempFolder + Path.DirectorySeparatorChar + 
                                   FileUtils.GetProperFileName(rootFolder.FolderName) + ".xml";
                if (!File.Exists(sRootFile))
                {
                    sRootFile = sTempFolder + Path.DirectorySeparatorChar + "root.xml";
                    if (!File.Exists(sRootFile))
                    {
                        string[] sFiles = Directory.GetFiles(sTempFolder, "*.xml");
                        if (sFiles != null && sFiles.Length > 0)
                        {
                            sRootFile = sFiles[0];
                        }
                    }
                    if (!File.Exists(sRootFile))
                    {
                        throw new Exception(LangUtils.GetResString("importRootXmlNotFound"));
                    }
                }
                // LocalPath values in the loaded tree must point inside the temp folder; they are
                // checked with IsPathInFolder before any file is moved.
                FolderData importedIntoRoot = ObjXmlReader.LoadRootFolderXml(sRootFile);
                // Number of objects already imported, used as the progress offset for the next
                // folder; e.g. after folders with 30 and 10 objects it is 40.
                int iObjStartIndex = 0;
                // Only two levels are visited: top-level folders and their direct subfolders.
                foreach (FolderData folder in importedIntoRoot.Folders)
                {
                    // worker is used without a null check here, so it is required, unlike
                    // dlgProgress.
                    if (worker.CancellationPending == true)
                    {
                        throw new OperationCanceledException();
                    }
                    if (!IsPathInFolder(folder.LocalPath, sTempFolder))
                    {
                        throw new Exception("Imported folder path is outside of import folder: '" + folder.LocalPath + "'");
                    }
                    alImported.AddRange(ReplaceFolderObjects(folder, rootFolder, worker, dlgProgress, iObjStartIndex));
                    iObjStartIndex = alImported.Count;
                    foreach (FolderData subfolder in folder.Folders)
                    {
                        if (worker.CancellationPending == true)
                        {
                            throw new OperationCanceledException();
                        }
                        if (!IsPathInFolder(subfolder.LocalPath, sTempFolder))
                        {
                            throw new Exception("Imported folder path is outside of import folder: '" + subfolder.LocalPath + "'");
                        }
                        alImported.AddRange(ReplaceFolderObjects(subfolder, rootFolder, worker, dlgProgress, iObjStartIndex));
                        iObjStartIndex = alImported.Count;
                    }
                }
                // The ignore list overwrites the existing one only when requested and when the
                // archive contains it.
                if (bImportIgnoreList == true)
                {
                    string sTempIgnFile = sTempFolder + Path.DirectorySeparatorChar + "ignored.xml";
                    string sIgnFile = rootFolder.LocalPath + Path.DirectorySeparatorChar + "ignored.xml";
                    if (File.Exists(sTempIgnFile))
                    {
                        File.Copy(sTempIgnFile, sIgnFile, true);
                    }                    
                }
                // List.Sort uses ObjectData's default ordering.
                alImported.Sort();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success, error and cancellation alike, removing everything extracted.
                Directory.Delete(sTempFolder, true); // Remove our temporary imported repo folder
            }
            return alImported;
        }

        /// <summary>
        /// Looks up the repository folder with the same object type and company, then makes its
        /// files mirror the source folder: every source file is moved in, overwriting, and every
        /// target file with no counterpart is deleted. Throws if no matching folder exists. Returns
        /// the source folder's Objects list from the XML, not the moved files.
        /// </summary>
        private List<ObjectData> ReplaceFolderObjects(FolderData srcFolder, FolderData rootFolder, BackgroundWorker worker, RepoScanDialog dlgProgress, int iObjStartIndex)
        {
            // Search for folder we are importing into
            FolderData trgFolder = NavUtils.GetFolder(rootFolder, srcFolder.ObjType, srcFolder.CompanyName);
            if (trgFolder == null)
            {
                throw new Exception("Folder not found for type: " + srcFolder.ObjType + ", company: '" + srcFolder.CompanyName + "'");
            }
            if (!Directory.Exists(trgFolder.LocalPath))
            {
                Directory.CreateDirectory(trgFolder.LocalPath);
            }
            // Move all files from srcFolder folder to target folder (and replace existing ones - they came from same folder anyway)
            List<string> alTargetFiles = new List<string>(Directory.GetFiles(trgFolder.LocalPath));
            string[] aSrcFiles = Directory.GetFiles(srcFolder.LocalPath);
            foreach (string sSrcFile in aSrcFiles)
            {
                if (worker.CancellationPending == true)
                {
                    throw new OperationCanceledException();
                }
                // Only the file name is kept; GetFiles returns files only, so subdirectories of
                // the source are not carried over.
                string sTrgFile = trgFolder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetFileName(sSrcFile);
                if (File.Exists(sTrgFile))
                {
                    File.Delete(sTrgFile);
                }
                File.Move(sSrcFile, sTrgFile);
                // The entry is removed whatever the letter case of the built path, so on a
                // case-insensitive file system the cleanup below cannot delete the moved file.
                alTargetFiles.RemoveAll(s => string.Equals(s, sTrgFile, StringComparison.OrdinalIgnoreCase));
                // Refreshes at most when the clock's second changes. This method runs on the
                // worker thread, so the update is marshalled to the UI thread with a synchronous
                // Invoke.
                if (dtUpdateStatRefresh.Second != DateTime.Now.Second)
                {
                    dtUpdateStatRefresh = DateTime.Now;
                    string sMessage = string.Format(LangUtils.GetResString("importObjsProgress"), srcFolder.ToString());
                    Globals.mainForm.Invoke(new UpdateProgressHandler(UpdateProgress), new object[] { dlgProgress, sMessage, iObjStartIndex });
                }
            }
            // Go through remaining files and delete them
            foreach (string sRemTargetFile in alTargetFiles)
            {
                if (File.Exists(sRemTargetFile))
                {
                    File.Delete(sRemTargetFile);
                }
            }
            // Update progress status
            dtUpdateStatRefresh = DateTime.Now;
            string sProgressMessage = string.Format(LangUtils.GetResString("importObjsProgress"), srcFolder.ToString());
            int iIndex = iObjStartIndex + srcFolder.Objects.Count;
            Globals.mainForm.Invoke(new UpdateProgressHandler(UpdateProgress), new object[] { dlgProgress, sProgressMessage, iIndex });
            return srcFolder.Objects;
        }

        /// <summary>
        /// Both paths are made absolute, which resolves ".." segments; trailing separators are
        /// trimmed and exactly one is appended. Thus "C:\tmp\abcd\x" does not count as inside
        /// "C:\tmp\abc", while the folder itself does. Comparison ignores case, and a null or empty
        /// path returns false.
        /// </summary>
        private static bool IsPathInFolder(string sPath, string sFolder)
        {
            if (string.IsNullOrEmpty(sPath))
            {
                return false;
            }
            char[] aSeps = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string sFullFolder = Path.GetFullPath(sFolder).TrimEnd(aSeps) + Path.DirectorySeparatorChar;
            string sFullPath = Path.GetFullPath(sPath).TrimEnd(aSeps) + Path.DirectorySeparatorChar;
            return sFullPath.StartsWith(sFullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Delegate matching UpdateProgress so it can be passed to Control.Invoke.
        /// </summary>
        private delegate void UpdateProgressHandler(RepoScanDialog dlgProgress, string sMessage, int iIndex);
        /// <summary>
        /// Runs on the UI thread; exceptions are shown here instead of propagating back through
        /// Invoke to the worker.
        /// </summary>
        private void UpdateProgress(RepoScanDialog dlgProgress, string sMessage, int iIndex)
        {
            try
            {
                if (dlgProgress != null)
                {
                    dlgProgress.SetMessage(sMessage);
                    dlgProgress.SetProgress(iIndex);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }
    }
}
