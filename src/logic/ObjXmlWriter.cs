/*
 * Writes the folder tree back into "navobjs" XML files of the form ObjXmlReader reads. Each Save
 * method builds a document with an XML declaration and a version-2 root, then AddObjectsToXml
 * appends one "obj" element per selected object. Any existing file is copied to a ".bak" beside
 * it, then the document is written as indented UTF-8 and the path is returned. SaveAllObjectsXml
 * and SaveRootFolderXml cover the root's type folders and their company subfolders.
 * SaveFolderObjectsXml covers a single folder. AddObjectsToXml decides, per object, whether it is
 * written and whether its current values or its *FS copies are used.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.tools;

namespace melremex.navrepo.logic
{
    /// <summary>
    /// Saves navobjects data into xml config file.
    /// </summary>
    internal class ObjXmlWriter
    {
        /// <summary>
        /// Saves all NAV objects info into xml.
        /// </summary>
        internal static string SaveAllObjectsXml(FolderData rootFolder)
        {
            XmlDocument document = new XmlDocument();
            XmlDeclaration docType = document.CreateXmlDeclaration( "1.0", "utf-8", null );
            // DocumentElement is still null at this point, and InsertBefore with a null reference
            // node appends. The declaration therefore becomes the first child, and the root
            // element follows it.
            document.InsertBefore(docType,document.DocumentElement);

            // add root element
            XmlElement rootNode = document.CreateElement("navobjs");
            // Version 2 tells the reader to take "modified" exactly as stored instead of
            // converting it to local time.
            XmlUtils.SetAttribute(rootNode, "version", "2");
            XmlUtils.SetAttribute(rootNode, "database", rootFolder.FolderName);
            document.AppendChild(rootNode);

            // add object type folders
            foreach(FolderData objTypeFolder in rootFolder.Folders)
            {
                // Only two levels below the root are walked: type folders and their direct
                // subfolders. Objects in any deeper folder are not written.
                AddObjectsToXml(objTypeFolder, rootNode, document, false);

                // add company subfolders
                foreach(FolderData objCompanyFolder in objTypeFolder.Folders)
                {
                    AddObjectsToXml(objCompanyFolder, rootNode, document, false);
                }
            }

            // save xml
            string sXmlFile = Globals.GetAppUserDir() + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(rootFolder.FolderName) + ".xml";
            // The previous file is copied over any older ".bak", so only one backup generation is
            // kept.
            string sXmlBakFile = Globals.GetAppUserDir() + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(rootFolder.FolderName) + ".bak";
            //Create a backup
            if (File.Exists(sXmlFile))
                File.Copy(sXmlFile, sXmlBakFile, true);
            XmlTextWriter xmlWriter = new XmlTextWriter(sXmlFile, Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            document.Save(xmlWriter);
            xmlWriter.Flush();
            xmlWriter.Close();

            return sXmlFile;
        }

        /// <summary>
        /// Saves all objects data of the folder into xml.
        /// </summary>
        internal static string SaveFolderObjectsXml(FolderData folder)
        {
            XmlDocument document = new XmlDocument();
            XmlDeclaration docType = document.CreateXmlDeclaration( "1.0", "utf-8", null );
            document.InsertBefore(docType, document.DocumentElement);

            // add root element
            XmlElement rootNode = document.CreateElement("navobjs");
            XmlUtils.SetAttribute(rootNode, "version", "2");
            XmlUtils.SetAttribute(rootNode, "folder", folder.FolderName);
            XmlUtils.SetAttribute(rootNode, "type", folder.ObjType);
            XmlUtils.SetAttribute(rootNode, "company", folder.CompanyName);
            document.AppendChild(rootNode);

            // Only the folder's own objects are written, not those of its subfolders, and isRepXml
            // is true, which changes the selection rules in AddObjectsToXml.
            AddObjectsToXml(folder, rootNode, document, true);

            // save xml
            string sXmlFile = folder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".xml";
            string sXmlBakFile = folder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".bak";

            //Create a backup
            if (File.Exists(sXmlFile))
                File.Copy(sXmlFile, sXmlBakFile, true);
            XmlTextWriter xmlWriter = new XmlTextWriter(sXmlFile, Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            document.Save(xmlWriter);
            xmlWriter.Flush();
            xmlWriter.Close();
            return sXmlFile;
        }

        /// <summary>
        /// Saves all objects data of the folder into xml.
        /// </summary>
        internal static string SaveRootFolderXml(FolderData rootFolder)
        {
            // Content matches SaveAllObjectsXml, but the root carries folder, type and company
            // attributes instead of database. The file goes to rootFolder.LocalPath rather than
            // the application user directory.
            FolderData folder = rootFolder;
            XmlDocument document = new XmlDocument();
            XmlDeclaration docType = document.CreateXmlDeclaration( "1.0", "utf-8", null );
            document.InsertBefore(docType, document.DocumentElement);

            // add root element
            XmlElement rootNode = document.CreateElement("navobjs");
            XmlUtils.SetAttribute(rootNode, "version", "2");
            XmlUtils.SetAttribute(rootNode, "folder", folder.FolderName);
            XmlUtils.SetAttribute(rootNode, "type", folder.ObjType);
            XmlUtils.SetAttribute(rootNode, "company", folder.CompanyName);
            document.AppendChild(rootNode);

            // add object type folders
            foreach(FolderData objTypeFolder in rootFolder.Folders)
            {
                AddObjectsToXml(objTypeFolder, rootNode, document, false);

                // add company subfolders
                foreach(FolderData objCompanyFolder in objTypeFolder.Folders)
                {
                    AddObjectsToXml(objCompanyFolder, rootNode, document, false);
                }
            }

            // save xml
            string sXmlFile = folder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".xml";
            string sXmlBakFile = folder.LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(folder.FolderName) + ".bak";
            //Create a backup
            if (File.Exists(sXmlFile))
                File.Copy(sXmlFile, sXmlBakFile, true);
            XmlTextWriter xmlWriter = new XmlTextWriter(sXmlFile, Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            document.Save(xmlWriter);
            xmlWriter.Flush();
            xmlWriter.Close();

            return sXmlFile;
        }

        /// <summary>
        /// Appends all objects of the folder into xml document
        /// </summary>
        /// <param name="folder">Folder data.</param>
        /// <param name="baseNode">Xml element/node.</param>
        /// <param name="document">Xml document.</param>
        /// <param name="isRepXml">Should be true for Repository.xml or false for  objs-alob.xml</param>
        private static void AddObjectsToXml(FolderData folder, XmlElement baseNode, XmlDocument document, bool isRepXml)
        {
            // add object type folders
            foreach(ObjectData objData in folder.Objects)
            {
                // The && operator binds tighter than ||, which shapes both tests. With isRepXml
                // true, every object passes this test, only objects with IsExistOnFS pass the next
                // one, and only committed objects get their current values. With isRepXml false,
                // an object needs ExistedBefore or IsCommittedObj, and a committed object is
                // written only if it also has IsExistOnFS.
                if (isRepXml || objData.ExistedBefore || objData.IsCommittedObj)
                {
                    // Example with isRepXml false: a committed object not on the file system is
                    // skipped. An uncommitted object with ExistedBefore true is written even when
                    // IsExistOnFS is false.
                    if (!isRepXml && !objData.IsCommittedObj || objData.IsExistOnFS)
                    {
                        XmlElement objXmlElement = (XmlElement)baseNode.AppendChild(document.CreateNode(XmlNodeType.Element, "obj", ""));

                        // Every object written with isRepXml false takes this branch and writes
                        // its current values.
                        if (!isRepXml || objData.IsCommittedObj)
                        {
                            XmlUtils.SetAttribute(objXmlElement, "type", objData.ObjType);
                            XmlUtils.SetAttribute(objXmlElement, "id", objData.ObjID);
                            XmlUtils.SetAttribute(objXmlElement, "name", objData.ObjName);
                            XmlUtils.SetAttribute(objXmlElement, "size", objData.BlobSize);
                            // LastModified is written unconverted; the root's version 2 tells the
                            // reader not to shift it.
                            XmlUtils.SetAttribute(objXmlElement, "modified", objData.LastModified);
                            XmlUtils.SetAttribute(objXmlElement, "version", objData.ObjVersion);
                            XmlUtils.SetAttribute(objXmlElement, "company", objData.CompanyName);
                            XmlUtils.SetAttribute(objXmlElement, "mod", objData.IsModified);
                            XmlUtils.SetAttribute(objXmlElement, "comp", objData.IsCompiled);
                            XmlUtils.SetAttribute(objXmlElement, "tblno", objData.DbmTableNo);
                            XmlUtils.SetAttribute(objXmlElement, "hash", objData.BlobHash);
                            // AddedOn and ModifiedOn are stored in UTC; the reader converts them
                            // back with ToLocalTime.
                            XmlUtils.SetAttribute(objXmlElement, "addon", objData.AddedOn.ToUniversalTime());
                            XmlUtils.SetAttribute(objXmlElement, "addby", objData.AddedBy);
                            XmlUtils.SetAttribute(objXmlElement, "modon", objData.ModifiedOn.ToUniversalTime());
                            XmlUtils.SetAttribute(objXmlElement, "modby", objData.ModifiedBy);


                        }
                        else
                        {
                            // Reached only when isRepXml is true and the object is uncommitted but
                            // exists on the file system. Its *FS values are written, while "type"
                            // still comes from ObjType.
                            XmlUtils.SetAttribute(objXmlElement, "type", objData.ObjType);
                            XmlUtils.SetAttribute(objXmlElement, "id", objData.ObjIDFS);
                            XmlUtils.SetAttribute(objXmlElement, "name", objData.ObjNameFS);
                            XmlUtils.SetAttribute(objXmlElement, "size", objData.BlobSizeFS);
                            XmlUtils.SetAttribute(objXmlElement, "modified", objData.LastModifiedFS);
                            XmlUtils.SetAttribute(objXmlElement, "version", objData.ObjVersionFS);
                            XmlUtils.SetAttribute(objXmlElement, "company", objData.CompanyNameFS);
                            XmlUtils.SetAttribute(objXmlElement, "mod", objData.IsModifiedFS);
                            XmlUtils.SetAttribute(objXmlElement, "comp", objData.IsCompiledFS);
                            XmlUtils.SetAttribute(objXmlElement, "tblno", objData.DbmTableNoFS);
                            XmlUtils.SetAttribute(objXmlElement, "hash", objData.BlobHashFS);
                            XmlUtils.SetAttribute(objXmlElement, "addon", objData.AddedOnFS.ToUniversalTime());
                            XmlUtils.SetAttribute(objXmlElement, "addby", objData.AddedByFS);
                            XmlUtils.SetAttribute(objXmlElement, "modon", objData.ModifiedOnFS.ToUniversalTime());
                            XmlUtils.SetAttribute(objXmlElement, "modby", objData.ModifiedByFS);
                        }
                    }
                }
            }
        }
    }
}
