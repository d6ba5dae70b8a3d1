/*
 * Keeps an ordered list of projects, each a server, database, company and config file name, and
 * saves it to and loads it from projects.xml in the personal user directory. Each project also
 * owns a snapshot copy of settings.xml. AddCurrentProject copies settings.xml into the project's
 * snapshot, and SetCurrentProject copies the snapshot back over settings.xml; both then move the
 * project to index 0. The add, set, delete and move methods change only the in-memory list and the
 * files. The new order reaches disk only when SaveProjectsXml is called afterwards. GetProject
 * matches by case-insensitive field comparison, while FindProjectIndex, DeleteProject and
 * List.Remove match by ProjectData.Equals.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using melremex.navrepo.database;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.dataaccess;

namespace melremex.navrepo.projectmgr
{
    internal class ProjectManager
    {
        /// <summary>
        /// List order matters: it is the order written to projects.xml, and index 0 holds the
        /// project most recently made current.
        /// </summary>
        private List<ProjectData> alProjects = new List<ProjectData>();

        internal List<ProjectData> Projects
        {
            get { return alProjects; }
            // Replaces the list reference itself, so every later method works on whatever list
            // object was assigned here.
            set { alProjects = value; }
        }

        /// <summary>
        /// Returns the full path of the written projects.xml, or string.Empty after any exception,
        /// which is logged and not rethrown.
        /// </summary>
        internal string SaveProjectsXml()
        {
            try
            {
                XmlDocument document = new XmlDocument();
                XmlDeclaration dec = document.CreateXmlDeclaration("1.0", "utf-8", null);
                // DocumentElement is still null here, and InsertBefore with a null reference node
                // appends, so the declaration becomes the document's first child.
                document.InsertBefore(dec, document.DocumentElement);
                XmlElement root = document.CreateElement("projects");
                // LoadProjectsXml does not read this version attribute.
                XmlUtils.SetAttribute(root, "version", "1");
                document.AppendChild(root);
                AddProjectsToXml(root, document);
                string sConfigPath = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "projects.xml";
                // Opening the writer on the fixed path overwrites any existing projects.xml.
                XmlTextWriter writer = new System.Xml.XmlTextWriter(sConfigPath, System.Text.Encoding.UTF8);
                writer.Formatting = System.Xml.Formatting.Indented;
                document.Save(writer);
                writer.Flush();
                writer.Close();
                return sConfigPath;
            }
            catch (Exception ex)
            {
                Globals.LogError(ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Appends one prj element per project in list order, so reloading restores the same order.
        /// </summary>
        private void AddProjectsToXml(XmlElement baseNode, XmlDocument document)
        {
            foreach (ProjectData prj in alProjects)
            {
                XmlElement prjNode = (XmlElement)baseNode.AppendChild(document.CreateNode(XmlNodeType.Element, "prj", string.Empty));
                XmlUtils.SetAttribute(prjNode, "server", prj.Server);
                XmlUtils.SetAttribute(prjNode, "database", prj.Database);
                XmlUtils.SetAttribute(prjNode, "company", prj.Company);
                XmlUtils.SetAttribute(prjNode, "config", prj.ConfigFile);
            }
        }

        /// <summary>
        /// Clears the list first, so a missing file leaves it empty. On a parse error or a wrong
        /// root, the exception is logged and not rethrown, and any entries added before the failure
        /// stay in the list.
        /// </summary>
        internal void LoadProjectsXml()
        {
            try
            {
                alProjects.Clear();
                string sConfigFilePath = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "projects.xml";
                if (!File.Exists(sConfigFilePath))
                {
                    return;
                }
                XmlDocument document = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs referenced
                // by the file.
                document.XmlResolver = null;
                document.Load(sConfigFilePath);
                // The query is relative to the document, so it matches only when the root element
                // itself is named projects.
                XmlNode nodeRoot = document.SelectSingleNode("projects");
                if (nodeRoot != null)
                {
                    AddProjectsToList(nodeRoot);
                }
                else
                {
                    // Thrown only so that the catch below logs it; callers never receive this
                    // exception.
                    throw new Exception("Invalid projects config: no root node 'projects'");
                }
            }
            catch (Exception ex)
            {
                Globals.LogError(ex);
            }
        }

        private void AddProjectsToList(XmlNode nodeRoot)
        {
            // Selects only direct prj children of the root; elements nested deeper are ignored.
            XmlNodeList nodeRows = nodeRoot.SelectNodes("prj");
            if (nodeRows != null)
            {
                ProjectData prj;
                foreach (XmlNode node in nodeRows)
                {
                    prj = new ProjectData();
                    // Each attribute is read with string.Empty passed as the fallback, mirroring
                    // the four attributes written by AddProjectsToXml.
                    prj.Server = XmlUtils.GetAttribute(node, "server", string.Empty);
                    prj.Database = XmlUtils.GetAttribute(node, "database", string.Empty);
                    prj.Company = XmlUtils.GetAttribute(node, "company", string.Empty);
                    prj.ConfigFile = XmlUtils.GetAttribute(node, "config", string.Empty);
                    alProjects.Add(prj);
                }
            }
        }

        /// <summary>
        /// Returns the first project whose server, database and company all match under
        /// CurrentCultureIgnoreCase, or null. An empty or null server or database gives null at
        /// once.
        /// </summary>
        internal ProjectData GetProject(string sServer, 
                                        string sDatabase, 
                                        string sCompany)
        {
            if (sServer == null || sServer.Length == 0)
            {
                return null;
            }
            if (sDatabase == null || sDatabase.Length == 0)
            {
                return null;
            }
            // A null company is treated as empty, so it matches projects whose company is stored
            // as an empty string.
            if (sCompany == null)
            {
                sCompany = string.Empty;
            }
            ProjectData prj;
            for (int i = 0; i < alProjects.Count; i++)
            {
                prj = alProjects[i];
                if (prj.Server.Equals(sServer, 
                                      StringComparison.CurrentCultureIgnoreCase) &&
                    prj.Database.Equals(sDatabase, 
                                        StringComparison.CurrentCultureIgnoreCase) &&
                    prj.Company.Equals(sCompany, 
                                       StringComparison.CurrentCultureIgnoreCase))
                {
                    return prj;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position of the first entry equal to prj under ProjectData.Equals, or -1
        /// when prj is null or no entry matches.
        /// </summary>
        internal int FindProjectIndex(ProjectData prj)
        {
            if (prj == null)
            {
                return -1;
            }
            ProjectData prjTest;
            for (int i = 0; i < alProjects.Count; i++)
            {
                prjTest = alProjects[i];
                if (prjTest.Equals(prj))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Does nothing unless ClientSettings yields a database info with non-empty server and
        /// database names.
        /// </summary>
        internal void AddCurrentProject()
        {
            DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
            if (dbInfo == null)
            {
                return;
            }
            if (dbInfo.dbServer == null || dbInfo.dbServer.Length == 0)
            {
                return;
            }
            if (dbInfo.dbDatabase == null || dbInfo.dbDatabase.Length == 0)
            {
                return;
            }
            ProjectData prj = GetProject(dbInfo.dbServer, dbInfo.dbDatabase, dbInfo.dbCompanyName);
            if (prj != null)
            {
                // An existing match is taken out here and reinserted at index 0 below, so the list
                // never holds it twice.
                alProjects.Remove(prj);
            }
            else
            {
                prj = new ProjectData();
                prj.Server = dbInfo.dbServer;
                prj.Database = dbInfo.dbDatabase;
                prj.Company = dbInfo.dbCompanyName;
                // The snapshot name comes from the current tick count; for example, 123 ticks
                // gives "settings123.xml".
                prj.ConfigFile = "settings" + DateTime.Now.Ticks + ".xml";
            }
            string sSettingsFile = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "settings.xml";
            string sFile = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + prj.ConfigFile;
            // Overwrites any earlier snapshot for this project. File.Copy throws if settings.xml
            // does not exist, and this method does not catch that.
            File.Copy(sSettingsFile, sFile, true);
            alProjects.Insert(0, prj);
        }

        internal void DeleteProject(ProjectData prj)
        {
            if (prj == null)
            {
                return;
            }
            // Walks backwards so that RemoveAt does not shift entries that are still to be
            // checked. Every entry equal to prj is removed, together with its snapshot file.
            for (int i = alProjects.Count - 1; i >= 0; i--)
            {
                if (alProjects[i].Equals(prj))
                {
                    string sFile = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + alProjects[i].ConfigFile;
                    if (File.Exists(sFile))
                    {
                        try
                        {
                            File.Delete(sFile);
                        }
                        catch (Exception ex)
                        {
                            // A failed file delete is only logged, and the entry is still removed
                            // from the list.
                            Globals.LogError(ex);
                        }
                    }
                    alProjects.RemoveAt(i);
                }
            }
        }

        internal void SetCurrentProject(ProjectData prj)
        {
            if (prj == null)
            {
                return;
            }
            // List.Remove takes out the first entry equal to prj; prj itself is then inserted at
            // the front.
            alProjects.Remove(prj);
            string sFile = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + prj.ConfigFile;
            string sSettingsFile = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "settings.xml";
            // Overwrites settings.xml with the project's snapshot, the reverse of the copy in
            // AddCurrentProject.
            File.Copy(sFile, sSettingsFile, true);
            alProjects.Insert(0, prj);
        }

        internal void MoveProjectUp(ProjectData prj)
        {
            if (prj == null)
            {
                return;
            }
            int iIndex = FindProjectIndex(prj);
            // Returns when the project is not found or is already first.
            if (iIndex < 0 || iIndex == 0)
            {
                return;
            }
            alProjects.RemoveAt(iIndex);
            // Example: in [A, B, C], moving C up removes index 2, which gives [A, B], then inserts
            // at 1, which gives [A, C, B].
            alProjects.Insert(iIndex - 1, prj);
        }

        internal void MoveProjectDown(ProjectData prj)
        {
            if (prj == null)
            {
                return;
            }
            int iIndex = FindProjectIndex(prj);
            // Returns when the project is not found or is already last; otherwise it swaps places
            // with its successor.
            if (iIndex < 0 || iIndex == alProjects.Count - 1)
            {
                return;
            }
            alProjects.RemoveAt(iIndex);
            alProjects.Insert(iIndex + 1, prj);
        }
    }
}
