/*
 * Keeps an in-memory tree of folders and objects in step with a folder repository on disk. Each
 * folder has an XML object config, and each object has a blob file and an optional text file.
 * ScanFolders walks company folders and their subfolders. For each one, ScanFilesInFolder matches
 * the XML entries against the tree, sets the existence, modification and rename flags, and copies
 * the file-side values into the FS fields. The other methods load, write, delete, rename or copy
 * the files of a single object, and mark folders whose XML must be saved again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using melremex.navrepo.tools;
using melremex.navrepo.database.objects;
using melremex.navrepo.database;
using System.Data.SqlClient;
using log4net;

namespace melremex.navrepo.logic
{
    class FileScanner
    {
        internal static void ScanFolders(FolderData rootFolder, DatabaseInfo dbInfo)
        {
            // Only the root folder is created here. Missing company folders or subfolders are
            // skipped later, in ScanFilesInFolder.
            if (!Directory.Exists(rootFolder.LocalPath)) Directory.CreateDirectory(rootFolder.LocalPath);

            // The walk goes two levels deep only: each company folder and its direct subfolders.
            // Folders nested any deeper are not scanned.
            foreach (FolderData companyFolder in rootFolder.Folders)
            {
                ScanFilesInFolder(companyFolder, rootFolder, dbInfo);

                foreach (FolderData subFolder in companyFolder.Folders)
                {
                    ScanFilesInFolder(subFolder, rootFolder, dbInfo);
                }
            }
        }

        private static void ScanFilesInFolder(FolderData folder, FolderData rootFolder, DatabaseInfo dbInfo)
        {
            // A missing folder is left untouched, so none of its objects get IsExistOnFS set by
            // this scan.
            if (!Directory.Exists(folder.LocalPath)) return;

            // Open object xml data for folder
            FolderData folderFsConfig = ObjXmlReader.LoadFolderObjectsXml(folder, dbInfo);

            // Check each object from XML data, compare with database objects
            foreach (ObjectData objFsConfig in folderFsConfig.Objects)
            {
                // The XML entry is matched to a tree object by ObjID within this folder alone.
                ObjectData objDbConfig = folder.GetObject(objFsConfig.ObjID);

                bool isNewObj = false;
                if (objDbConfig != null)
                {
                    objDbConfig.IsExistOnFS = true;

                    // compare modif time from FS with lastmodified in DB
                    TimeSpan godif = objDbConfig.LastModified - objFsConfig.LastModified;
                    // Timestamps count as equal within one second in either direction. For
                    // example, a gap of 0.8 s with equal IsModified and version is not a change,
                    // while a gap of 1.5 s is. A differing IsModified flag or version alone is
                    // enough to mark the object.
                    objDbConfig.IsModifiedOnFS =
                        Math.Abs(godif.TotalSeconds) > 1 ||
                        objDbConfig.IsModified != objFsConfig.IsModified ||
                        objDbConfig.ObjVersion != objFsConfig.ObjVersion;

                    // Only a changed name marks a rename. The rename targets are taken from the
                    // file config, so that RenameObjectIntoRepository can apply them later.
                    if (objDbConfig.ObjName != objFsConfig.ObjName)
                    {
                        objDbConfig.IsRenamedOnFS = true;
                        objDbConfig.RenameToCompany = objFsConfig.CompanyName;
                        objDbConfig.RenameToID = objFsConfig.ObjID;
                        objDbConfig.RenameToName = objFsConfig.ObjName;
                        objDbConfig.RenameToVersion = objFsConfig.ObjVersion;
                    }
                }
                else
                {
                    // here is new object in XML folder, add reference to DB
                    objDbConfig = new ObjectData();
                    objDbConfig.IsExistOnFS = true;

                    objDbConfig.ObjType = objFsConfig.ObjType;
                    objDbConfig.CompanyName = objFsConfig.CompanyName;
                    objDbConfig.ObjID = objFsConfig.ObjID;
                    objDbConfig.ObjName = objFsConfig.ObjName;
                    objDbConfig.ObjVersion = objFsConfig.ObjVersion;
                    objDbConfig.AddedOn = objFsConfig.AddedOn;
                    objDbConfig.AddedBy = objFsConfig.AddedBy;

                    objDbConfig.AddedOnFS = objFsConfig.AddedOn;
                    objDbConfig.AddedByFS = objFsConfig.AddedBy;

                    objDbConfig.AddToProperFolder(rootFolder);

                    isNewObj = true;
                }
                // For a new object, the database-side state is seeded from the file, so the new
                // object starts with no difference between the two sides.
                if (isNewObj)
                {
                    objDbConfig.IsModified = objFsConfig.IsModified;
                    objDbConfig.IsCompiled = objFsConfig.IsCompiled;
                    objDbConfig.DbmTableNo = objFsConfig.DbmTableNo;
                    objDbConfig.BlobSize = objFsConfig.BlobSize;
                    objDbConfig.BlobHash = objFsConfig.BlobHash;
                    objDbConfig.LastModified = objFsConfig.LastModified;
                    objDbConfig.ModifiedOn = objFsConfig.ModifiedOn;
                    objDbConfig.ModifiedBy = objFsConfig.ModifiedBy;
                }

                // always copy properties from FS object to be able to compare
                objDbConfig.CompanyNameFS = objFsConfig.CompanyName;
                objDbConfig.ObjIDFS = objFsConfig.ObjID;
                objDbConfig.ObjNameFS = objFsConfig.ObjName;
                objDbConfig.ObjVersionFS = objFsConfig.ObjVersion;
                objDbConfig.IsModifiedFS = objFsConfig.IsModified;
                objDbConfig.IsCompiledFS = objFsConfig.IsCompiled;
                objDbConfig.DbmTableNoFS = objFsConfig.DbmTableNo;
                objDbConfig.BlobSizeFS = objFsConfig.BlobSize;
                objDbConfig.BlobHashFS = objFsConfig.BlobHash;
                objDbConfig.LastModifiedFS = objFsConfig.LastModified;
                objDbConfig.ModifiedOnFS = objFsConfig.ModifiedOn;
                objDbConfig.ModifiedByFS = objFsConfig.ModifiedBy;
            }
        }

        /// <summary>
        /// The dictConfigs cache is keyed by the folder's LocalPath, so each folder XML is parsed
        /// at most once while the caller passes the same dictionary. The method throws if the
        /// folder, the blob file or the object's config entry is missing.
        /// </summary>
        internal static void LoadObjectFromRepository(FolderData folder, ObjectData obj, DatabaseInfo dbInfo, ref Dictionary<string, FolderData> dictConfigs)
        {
            if (!Directory.Exists(folder.LocalPath))
                throw new Exception("Folder does not exist: " + folder.LocalPath);

            string sFileNameBlob = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob();
            if (!File.Exists(sFileNameBlob))
                throw new Exception("Object file does not exist: " + sFileNameBlob);

            // The blob is read before the config lookup, so BlobData is already set even if the
            // config entry turns out to be missing.
            obj.BlobData = File.ReadAllBytes(sFileNameBlob);

            // lets also read text format from TXT 
            string sFileNameText = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
            // The text file is optional. When it is absent, TextData keeps whatever value it had
            // before.
            if (File.Exists(sFileNameText))
                obj.TextData = File.ReadAllText(sFileNameText, Encoding.UTF8);

            // read specific object properties from xml config for folder
            if (!dictConfigs.ContainsKey(folder.LocalPath))
                dictConfigs[folder.LocalPath] = ObjXmlReader.LoadFolderObjectsXml(folder, dbInfo);

            FolderData folderFsConfig = dictConfigs[folder.LocalPath];
            ObjectData objFsConfig = folderFsConfig.GetObject(obj.ObjID);
            if (objFsConfig == null)
                throw new Exception("Object #" + obj.ObjID + " not found in config!");

            // The main fields and the FS fields get the same config values, so a freshly loaded
            // object shows no database-versus-file difference.
            obj.ObjName = objFsConfig.ObjName;
            obj.ObjVersion = objFsConfig.ObjVersion;
            obj.IsModified = objFsConfig.IsModified;
            obj.IsCompiled = objFsConfig.IsCompiled;
            obj.DbmTableNo = objFsConfig.DbmTableNo;
            obj.BlobSize = objFsConfig.BlobSize;
            obj.BlobHash = objFsConfig.BlobHash;
            obj.LastModified = objFsConfig.LastModified;
            obj.ModifiedOn = objFsConfig.ModifiedOn;
            obj.ModifiedBy = objFsConfig.ModifiedBy;

            obj.CompanyNameFS = objFsConfig.CompanyName;
            obj.ObjIDFS = objFsConfig.ObjID;
            obj.ObjNameFS = objFsConfig.ObjName;
            obj.ObjVersionFS = objFsConfig.ObjVersion;
            obj.IsModifiedFS = objFsConfig.IsModified;
            obj.IsCompiledFS = objFsConfig.IsCompiled;
            obj.DbmTableNoFS = objFsConfig.DbmTableNo;
            obj.BlobSizeFS = objFsConfig.BlobSize;
            obj.BlobHashFS = objFsConfig.BlobHash;
            obj.LastModifiedFS = objFsConfig.LastModified;
            obj.ModifiedOnFS = objFsConfig.ModifiedOn;
            obj.ModifiedByFS = objFsConfig.ModifiedBy;
        }

        internal static void SaveObjectToRepository(FolderData folder, ObjectData obj, FolderData rootFolder, DatabaseInfo dbInfo)
        {
            // At least one of BlobData or TextData must be set. A non-null blob is always written,
            // even an empty one, and it replaces any existing file.
            if (obj.BlobData == null && obj.TextData == null)
                throw new Exception("Object data not found for: " + obj.ToString());

            if (!Directory.Exists(folder.LocalPath)) Directory.CreateDirectory(folder.LocalPath);

            // save files
            if (obj.BlobData != null)
            {
                string sFileNameBlob = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob();
                File.WriteAllBytes(sFileNameBlob, obj.BlobData);
            }

            // and TXT export
            if (obj.TextData != null && obj.TextData.Length > 0)
            {
                string sFileNameText = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
                File.WriteAllText(sFileNameText, obj.TextData, Encoding.UTF8);
            }
        }

        internal static void DeleteObjectFromRepository(FolderData folder, ObjectData obj)
        {
            // Files that do not exist are silently skipped. The folder is created even on delete.
            if (!Directory.Exists(folder.LocalPath)) Directory.CreateDirectory(folder.LocalPath);

            string sFileNameBlob = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob();
            if (File.Exists(sFileNameBlob)) File.Delete(sFileNameBlob);

            string sFileNameText = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
            if (File.Exists(sFileNameText)) File.Delete(sFileNameText);
        }

        internal static void RenameObjectIntoRepository(FolderData folder, ObjectData obj, FolderData rootFolder, DatabaseInfo dbInfo)
        {
            if (!Directory.Exists(folder.LocalPath)) Directory.CreateDirectory(folder.LocalPath);

            // Both source paths are built from the object's current values, before the RenameTo
            // values are copied into it at the end.
            string objfileBlob = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob();

            string objfileText = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
            // The text is rewritten with the new ID, name and version before any move, and it is
            // saved back to the old file first.
            if (File.Exists(objfileText))
            {
                obj.TextData = File.ReadAllText(objfileText);
                obj.TextData = ObjPropChanges.RenameObject(obj.TextData, obj.RenameToID, obj.RenameToName, obj.RenameToVersion);
                File.WriteAllText(objfileText, obj.TextData);
            }

            // When the company changes, the files move to the target company's folder for the same
            // object type, and the lookup throws if no such folder exists.
            if (obj.RenameToCompany != folder.CompanyName) // Move to other folder!?
            {
                FolderData folderTo = NavUtils.GetFolder(rootFolder, obj.ObjType, obj.RenameToCompany);
                if (folderTo == null)
                    throw new Exception("Folder not found for: " + (ObjType)obj.ObjType + "/" + obj.RenameToCompany);

                if (!Directory.Exists(folderTo.LocalPath)) Directory.CreateDirectory(folderTo.LocalPath);

                if (File.Exists(objfileBlob))
                {
                    string objfileBlobTo = folderTo.LocalPath + Path.DirectorySeparatorChar + obj.RenameToID + ".blb";
                    // File.Move throws if the destination already exists, so any file at the
                    // target is deleted first and then overwritten by the move.
                    if (File.Exists(objfileBlobTo)) File.Delete(objfileBlobTo);
                    File.Move(objfileBlob, objfileBlobTo);
                }

                if (File.Exists(objfileText))
                {
                    string objfileTextTo = folderTo.LocalPath + Path.DirectorySeparatorChar + obj.RenameToID + ".txt";
                    if (File.Exists(objfileTextTo)) File.Delete(objfileTextTo);
                    File.Move(objfileText, objfileTextTo);
                }

                // The object is taken out of the source folder here and re-attached at the end,
                // once its CompanyName holds the new value.
                folder.RemoveObject(obj);

                // In this branch only the target folder is flagged for an XML save.
                folderTo.IsToSaveFolderXml = true;
            }
            else
            {
                // If the company and ID both stay the same, only the text file's contents change,
                // and no XML save is flagged.
                if (obj.ObjID != obj.RenameToID)
                {
                    if (File.Exists(objfileBlob))
                    {
                        string objfileBlobTo = folder.LocalPath + Path.DirectorySeparatorChar + obj.RenameToID + ".blb";
                        if (File.Exists(objfileBlobTo)) File.Delete(objfileBlobTo);
                        File.Move(objfileBlob, objfileBlobTo);
                    }
                    if (File.Exists(objfileText))
                    {
                        string objfileTextTo = folder.LocalPath + Path.DirectorySeparatorChar + obj.RenameToID + ".txt";
                        if (File.Exists(objfileTextTo)) File.Delete(objfileTextTo);
                        File.Move(objfileText, objfileTextTo);
                    }
                    folder.IsToSaveFolderXml = true;
                }
            }

            // The fields are updated only after the file moves, because those moves needed the old
            // ID to find the source files.
            obj.CompanyName = obj.RenameToCompany;
            obj.ObjID = obj.RenameToID;
            obj.ObjName = obj.RenameToName;
            obj.ObjVersion = obj.RenameToVersion;

            // This check runs after CompanyName was overwritten, but it compares against the
            // folder's own company. It is true in exactly the case where the object was removed at
            // 304.
            if (obj.RenameToCompany != folder.CompanyName)
                obj.AddToProperFolder(rootFolder);
        }

        /// <summary>
        /// Creates a second object from the RenameTo values and writes its files in the folder of
        /// the target company. Every file created is added to alSaveRevertFiles so the caller can
        /// undo the copy. The source object's TextData is replaced with the renamed text as a side
        /// effect.
        /// </summary>
        internal static ObjectData CopyObjectIntoRepository(FolderData folder, ObjectData obj, FolderData rootFolder, List<string> alSaveRevertFiles)
        {
            if (!Directory.Exists(folder.LocalPath)) Directory.CreateDirectory(folder.LocalPath);

            ObjectData objNew = new ObjectData();
            objNew.ObjType = obj.ObjType;
            // Company, ID, name and version are set after CopyFsObjProps, so they override
            // anything that call copied.
            objNew.CopyFsObjProps(obj);
            objNew.CompanyName = obj.RenameToCompany;  // target company name
            objNew.ObjID = obj.RenameToID;
            objNew.ObjName = obj.RenameToName;
            objNew.ObjVersion = obj.RenameToVersion;
            // The new object is attached to its target folder before that folder is looked up for
            // file paths.
            objNew.AddToProperFolder(rootFolder);
            FolderData folderTo = NavUtils.GetFolder(rootFolder, obj.ObjType, obj.RenameToCompany);
            if (!Directory.Exists(folderTo.LocalPath)) Directory.CreateDirectory(folderTo.LocalPath);
            objNew.IsCompiled = obj.IsCompiled;
            // AddedOn uses local time. ModifiedOn and ModifiedBy start equal to the added values.
            objNew.AddedOn = DateTime.Now;
            objNew.AddedBy = NetUtils.GetHostAndUser();
            objNew.ModifiedOn = objNew.AddedOn;
            objNew.ModifiedBy = objNew.AddedBy;

            // copy bin files
            string objfileBlobFrom = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob();
            string objfileBlobTo;
            if (File.Exists(objfileBlobFrom))
            {
                // The destination name comes from objNew, so it reflects the new ID. Because the
                // copy overwrites, an existing file for that ID is replaced.
                objfileBlobTo = folderTo.LocalPath + Path.DirectorySeparatorChar + objNew.GetObjFileNameBlob();

                File.Copy(objfileBlobFrom, objfileBlobTo, true);

                alSaveRevertFiles.Add(objfileBlobTo);
            }

            // copy and rename txt
            string objfileTextFrom = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText();
            string objfileTextTo;
            if (File.Exists(objfileTextFrom))
            {
                obj.TextData = File.ReadAllText(objfileTextFrom);
                // The renamed text is stored on the source object and written only to the target
                // folder. The source text file on disk stays unchanged.
                obj.TextData = ObjPropChanges.RenameObject(obj.TextData, obj.RenameToID, obj.RenameToName, obj.RenameToVersion);
                objfileTextTo = folderTo.LocalPath + Path.DirectorySeparatorChar + objNew.GetObjFileNameText();
                File.WriteAllText(objfileTextTo, obj.TextData);

                alSaveRevertFiles.Add(objfileTextTo);
            }

            // Flagging the target folder means its XML is written again and will include the new
            // object.
            objNew.IsExistOnFS = true;
            folderTo.IsToSaveFolderXml = true;

            return objNew;
        }

    }
}
