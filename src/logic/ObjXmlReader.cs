/*
 * Builds the in-memory folder tree of object records from "navobjs" XML files on disk. Each loader
 * either takes a root FolderData or creates one, then finds the XML file that belongs to it. The
 * parsed root element goes to AddObjectsToFolders, which turns every "obj" element into an
 * ObjectData and hands it to AddToProperFolder on the root. LoadAllObjectsXml prefers one combined
 * file in the application user directory. When that file is absent, it walks the per-folder files
 * recursively instead. Timestamps written by older file versions are adjusted so they match the
 * format the current writer uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.tools;

namespace melremex.navrepo.logic
{
    internal class ObjXmlReader
    {
        /// <summary>
        /// InitFolders runs before anything is read, because the fallback below iterates
        /// rootFolder.Folders. The combined file path built here is the same one SaveAllObjectsXml
        /// writes to.
        /// </summary>
        internal static void LoadAllObjectsXml(FolderData rootFolder, DatabaseInfo dbInfo, List<string> alCompanies)
        {
            // initiate folders for database
            NavUtils.InitFolders(dbInfo, rootFolder, alCompanies);

            // if repository.xml doesn't exist, load old data from filesystem
            string sXmlFile = Globals.GetAppUserDir() + System.IO.Path.DirectorySeparatorChar + FileUtils.GetProperFileName(rootFolder.FolderName) + ".xml";
            // With no combined file, each top-level folder is searched for its own XML file,
            // recursing into child folders. The method then returns without reading anything else.
            if (! System.IO.File.Exists(sXmlFile))
            {
                foreach(FolderData objTypeFolder in rootFolder.Folders)
                {
                    TryLoadExistingObjects(objTypeFolder, rootFolder, dbInfo);
                }
                return ;
            }

            // load xml
            XmlDocument document = new XmlDocument();
            // Clearing XmlResolver stops the parser from fetching external resources, such as DTDs
            // or external entities, that the file refers to.
            document.XmlResolver = null;
            document.Load(sXmlFile);

            XmlNode rootNode = document.SelectSingleNode("navobjs");
            // A file without a "navobjs" root element raises an exception here, whereas
            // TryLoadExistingObjects skips such a file without error.
            if (rootNode == null)
            {
                throw new Exception("Invalid xml config: no root node 'navobjs'");
            }
            AddObjectsToFolders(rootNode, rootFolder);
        }

        /// <summary>
        /// Works depth-first: it reads "&lt;FolderName&gt;.xml" from the folder's LocalPath, then
        /// repeats for each child folder. Parsed objects are added through rootFolder, not through
        /// the folder being visited, so AddToProperFolder decides where each one lands.
        /// </summary>
        private static void TryLoadExistingObjects(FolderData folder, FolderData rootFolder, DatabaseInfo dbInfo)
        {
            // if object group xml file exists, add its objects
            string sXmlFile = folder.LocalPath + System.IO.Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".xml";
            if (System.IO.File.Exists(sXmlFile))
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(sXmlFile);

                XmlNode node = document.SelectSingleNode("navobjs");
                if (node != null)
                {
                    AddObjectsToFolders(node, rootFolder);
                }
            }

            // load company folders
            foreach(FolderData companyFolder in folder.Folders)
            {
                TryLoadExistingObjects(companyFolder, rootFolder, dbInfo);
            }
        }

        /// <summary>
        /// Loads folder objects xml into folder.
        /// </summary>
        /// <param name="folder">Folder info with folder object type.</param>
        internal static FolderData LoadFolderObjectsXml(FolderData folder, DatabaseInfo dbInfo)
        {
            // A new root is built here instead of using the caller's tree. The caller's folder
            // only supplies ObjType, CompanyName and FolderName, and the method returns the folder
            // found beneath the new root, not the argument.
            FolderData rootFolder = new FolderData();
            rootFolder.FolderName = "root";
            rootFolder.ObjType = -1;
            rootFolder.CompanyName = string.Empty;
            rootFolder.LocalPath = dbInfo.navLocalObjsPath;

            FolderData objTypeFolder = rootFolder.FindFolder(folder.ObjType);
            // The company lookup runs only for a non-null, non-empty CompanyName; otherwise the
            // object type folder is the target.
            if (folder.CompanyName != null && folder.CompanyName.Length > 0)
            {
                objTypeFolder = objTypeFolder.FindFolder(folder.CompanyName);
            }

            string sXmlFile = objTypeFolder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".xml";
            // A missing file is not an error: the located folder is returned without any objects
            // loaded into it.
            if (! File.Exists(sXmlFile))
            {
                return objTypeFolder;
            }
            // load xml
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(sXmlFile);

            XmlNode rootNode = document.SelectSingleNode("navobjs");
            if (rootNode == null)
            {
                throw new Exception("Invalid xml config: no root node 'navobjs'");
            }
            AddObjectsToFolders(rootNode, rootFolder);
            return objTypeFolder;
        }

        /// <summary>
        /// Performs the same lookup and load as LoadFolderObjectsXml, but the new root is placed at
        /// the given base path instead of the database's local objects path.
        /// </summary>
        internal static FolderData LoadFileObjectsXml(string sBasePath, FolderData folder)
        {
            FolderData rootFolder = new FolderData();
            rootFolder.FolderName = "root";
            rootFolder.ObjType = -1;
            rootFolder.CompanyName = string.Empty;
            rootFolder.LocalPath = sBasePath;

            FolderData objTypeFolder = rootFolder.FindFolder(folder.ObjType);
            if (folder.CompanyName != null && folder.CompanyName.Length > 0)
            {
                objTypeFolder = objTypeFolder.FindFolder(folder.CompanyName);
            }

            string sXmlFile = objTypeFolder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".xml";
            if (! File.Exists(sXmlFile))
            {
                return objTypeFolder;
            }
            // load xml
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(sXmlFile);

            XmlNode rootNode = document.SelectSingleNode("navobjs");
            if (rootNode == null)
            {
                throw new Exception("Invalid xml config: no root node 'navobjs'");
            }
            AddObjectsToFolders(rootNode, rootFolder);
            return objTypeFolder;
        }

        /// <summary>
        /// The root's LocalPath is set to the directory that holds the file, which is where
        /// SaveRootFolderXml writes. If the file does not exist, an empty root is returned.
        /// </summary>
        internal static FolderData LoadRootFolderXml(string sXmlFile)
        {
            FolderData rootFolder = new FolderData();
            rootFolder.FolderName = "root";
            rootFolder.ObjType = -1;
            rootFolder.CompanyName = string.Empty;
            rootFolder.LocalPath = System.IO.Path.GetDirectoryName(sXmlFile);
            if (! File.Exists(sXmlFile))
            {
                return rootFolder;
            }
            // load xml
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(sXmlFile);

            XmlNode rootNode = document.SelectSingleNode("navobjs");
            if (rootNode == null)
            {
                throw new Exception("Invalid xml config: no root node 'navobjs'");
            }
            AddObjectsToFolders(rootNode, rootFolder);
            return rootFolder;
        }

        private static void AddObjectsToFolders(XmlNode nodeRoot, FolderData rootFolder)
        {
            // The root "version" attribute defaults to 0 when it is missing; the writer stamps
            // version 2.
            int version = XmlUtils.GetAttribute(nodeRoot, "version", 0);

            // read the root node objects
            XmlNodeList objNodeList = nodeRoot.SelectNodes("obj");
            if (objNodeList != null)
            {
                foreach(XmlNode objNode in objNodeList)
                {
                    ObjectData objData = new ObjectData();
                    // ExistedBefore marks records that were read from disk. When writing without
                    // isRepXml, the writer keeps such records even if they are not committed.
                    objData.ExistedBefore = true;
                    objData.ObjType = XmlUtils.GetAttribute(objNode, "type", 0);
                    objData.ObjID = XmlUtils.GetAttribute(objNode, "id", 0);
                    objData.ObjName = XmlUtils.GetAttribute(objNode, "name", string.Empty);
                    objData.BlobSize = XmlUtils.GetAttribute(objNode, "size", 0);
                    objData.LastModified = XmlUtils.GetAttribute(objNode, "modified", DateTime.MinValue);
                    // Only files of version 0 or 1 have "modified" converted to local time.
                    // Version 2 files keep it as stored, because the writer saves LastModified
                    // without converting it. For example, a version-1 file holding 10:00 UTC reads
                    // back as 12:00 on a UTC+2 machine.
                    objData.LastModified = version <= 1? objData.LastModified.ToLocalTime(): objData.LastModified;
                    objData.ObjVersion = XmlUtils.GetAttribute(objNode, "version", string.Empty);
                    objData.CompanyName = XmlUtils.GetAttribute(objNode, "company", string.Empty);
                    objData.IsModified = XmlUtils.GetAttribute(objNode, "mod", false);
                    objData.IsCompiled = XmlUtils.GetAttribute(objNode, "comp", false);
                    objData.DbmTableNo = XmlUtils.GetAttribute(objNode, "tblno", 0);
                    objData.BlobHash = XmlUtils.GetAttribute(objNode, "hash", string.Empty);
                    // AddedOn and ModifiedOn are converted to local time whatever the file version
                    // is, which undoes the writer's conversion to UTC. The MinValue default is
                    // passed through ToLocalTime as well.
                    objData.AddedOn = XmlUtils.GetAttribute(objNode, "addon", DateTime.MinValue).ToLocalTime();
                    objData.AddedBy = XmlUtils.GetAttribute(objNode, "addby", string.Empty);
                    objData.ModifiedOn = XmlUtils.GetAttribute(objNode, "modon", DateTime.MinValue).ToLocalTime();
                    objData.ModifiedBy = XmlUtils.GetAttribute(objNode, "modby", string.Empty);
                    // Each *FS field starts as a copy of the value just read, so the two sets
                    // agree until other code changes one of them. For each object, the writer
                    // picks one set or the other.
                    objData.CompanyNameFS = objData.CompanyName;
                    objData.ObjIDFS = objData.ObjID;
                    objData.ObjNameFS = objData.ObjName;
                    objData.ObjVersionFS = objData.ObjVersion;
                    objData.BlobSizeFS = objData.BlobSize;
                    objData.LastModifiedFS = objData.LastModified;
                    objData.IsModifiedFS = objData.IsModified;
                    objData.IsCompiledFS = objData.IsCompiled;
                    objData.DbmTableNoFS = objData.DbmTableNo;
                    objData.BlobHashFS = objData.BlobHash;
                    objData.AddedOnFS = objData.AddedOn;
                    objData.AddedByFS = objData.AddedBy;
                    objData.ModifiedOnFS = objData.ModifiedOn;
                    objData.ModifiedByFS = objData.ModifiedBy;

                    objData.AddToProperFolder(rootFolder);
                }
            }
        }
    }
}
