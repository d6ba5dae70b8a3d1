/*
 * FolderData is one node in a tree of folders that hold ObjectData items. Each child folder is
 * reachable through both an ordered list and a string-keyed dictionary. FindFolder creates
 * children on demand, keyed by object type number or by company name, and builds each child's
 * local path from the parent's. Recursive methods walk the tree depth-first: they flatten it, sort
 * it, refresh object statuses and drop objects marked for config removal, and add up status counts
 * into one shared FolderStatData, which GetTooltipText turns into text.
 */
namespace melremex.navrepo.database.objects
{
    #region Using
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Serialization;
    using melremex.navrepo.logic;
    using System.IO;
    using melremex.navrepo.tools;
    #endregion
    
    /// <summary>
    /// Folders sort by ObjType first, and by CompanyName only when the types are equal.
    /// </summary>
    public class FolderData : IComparable
    {
        #region Variables
        String sFolderName;
        String sLocalPath;
        int iObjType;
        String sCompanyName;
        /// <summary>
        /// alObjects keeps the order used for sorting and listing, and dictObjects gives lookup by
        /// ObjID; RemoveObject takes an object out of both.
        /// </summary>
        List<ObjectData> alObjects = new List<ObjectData>();
        List<FolderData> alFolders = new List<FolderData>();
        /// <summary>
        /// Holds children keyed either by type number as a string (from FindFolder(int)) or by raw
        /// company name (from FindFolder(string)), all in one dictionary.
        /// </summary>
        Dictionary<string, FolderData> dictFolders = new Dictionary<string, FolderData>();
        Dictionary<int, ObjectData> dictObjects = new Dictionary<int, ObjectData>();

        /// <summary>
        /// SetObjectsStatuses sets this to true when any direct object reports a change, and
        /// nothing in this class resets it.
        /// </summary>
        bool bIsToSaveFolderXml;
        #endregion

        #region Properties
        public String FolderName
        {
            get { return sFolderName; }
            set { sFolderName = value; }
        }

        public String LocalPath
        {
            get { return sLocalPath; }
            set { sLocalPath = value; }
        }

        public int ObjType
        {
            get { return iObjType; }
            set { iObjType = value; }
        }

        public String CompanyName
        {
            get { return sCompanyName; }
            set { sCompanyName = value; }
        }

        public List<ObjectData> Objects
        {
            get { return alObjects; }
            set { alObjects = value; }
        }

        public List<FolderData> Folders
        {
            get { return alFolders; }
            set { alFolders = value; }
        }
        public Dictionary<string, FolderData> DictFolders
        {
            get { return dictFolders; }
            set { dictFolders = value; }
        }
        public Dictionary<int, ObjectData> DictObjects
        {
            get { return dictObjects; }
            set { dictObjects = value; }
        }

        public bool IsToSaveFolderXml
        {
            get { return bIsToSaveFolderXml; }
            set { bIsToSaveFolderXml = value; }
        }
        #endregion

        #region Override Methods
        public override string ToString()
        {
            // A null name yields an empty string rather than null.
            if (sFolderName == null) return String.Empty;
            return sFolderName;
        }

        #endregion

        #region IComparable
        public int CompareTo(Object obj)
        {
            // The argument must be a FolderData, because the cast has no fallback.
            FolderData other = (FolderData)obj;

            if (ObjType != other.ObjType)
            {
                // For example, a folder of type 1 sorts before one of type 5, whatever their
                // company names.
                return ObjType.CompareTo(other.ObjType);
            }
            else
            {
                return CompanyName.CompareTo(other.CompanyName);
            }
        }

        #endregion
        
        /// <summary>
        /// Searches only this node and its direct children. For type 5 it looks up key "5" and, if
        /// that is missing, adds a new child under that key with an empty company name.
        /// </summary>
        public FolderData FindFolder(int iObjType)
        {
            if (ObjType == iObjType) return this;
            
            if (dictFolders.ContainsKey(iObjType.ToString()))
            {
                return dictFolders[iObjType.ToString()] as FolderData;
            }

            FolderData fd = new FolderData();
            fd.FolderName = NavUtils.GetObjTypeName(iObjType);
            fd.iObjType = iObjType;
            fd.CompanyName = String.Empty;
            // The enum name of the type becomes the last path segment, while FolderName comes from
            // NavUtils.
            fd.LocalPath = LocalPath + Path.DirectorySeparatorChar + ((ObjType)iObjType).ToString();
            alFolders.Add(fd);
            dictFolders[iObjType.ToString()] = fd;
            return fd;
        }

        /// <summary>
        /// A null or empty company name returns this folder itself, so callers can pass an unset
        /// company without branching.
        /// </summary>
        public FolderData FindFolder(String sCompanyName)
        {
            if (sCompanyName == null || sCompanyName.Length == 0) return this;
            if (dictFolders.ContainsKey(sCompanyName))
            {
                return dictFolders[sCompanyName] as FolderData;
            }
            FolderData fd = new FolderData();
            fd.FolderName = sCompanyName;
            // The new company folder takes on this folder's object type.
            fd.iObjType = iObjType;
            fd.CompanyName = sCompanyName;
            // Only the path segment goes through FileUtils.GetProperFileName; the key and display
            // name keep the raw company name.
            fd.LocalPath = LocalPath + Path.DirectorySeparatorChar + FileUtils.GetProperFileName(sCompanyName);
            alFolders.Add(fd);
            dictFolders[sCompanyName] = fd;
            return fd;
        }

        /// <summary>
        /// Checks only this folder's direct objects and returns null when the ID is absent.
        /// </summary>
        public ObjectData GetObject(int iObjID)
        {
            if (dictObjects.ContainsKey(iObjID)) return dictObjects[iObjID];
            return null;
        }

        /// <summary>
        /// Builds a new list each call: this folder's objects first, then each subfolder's objects
        /// depth-first, in the current list order.
        /// </summary>
        public List<ObjectData> GetAllObjects()
        {
            List<ObjectData> retList = new List<ObjectData>();
            retList.AddRange(alObjects);
            foreach (FolderData fd in alFolders)
            {
                retList.AddRange(fd.GetAllObjects());
            }
            return retList;
        }


        public void SortFoldersAndObjects()
        {
            // Objects use their own ObjectData ordering, and folders use CompareTo above; each
            // child is then sorted recursively.
            alObjects.Sort();
            alFolders.Sort();
            foreach (FolderData fd in alFolders)
            {
                fd.SortFoldersAndObjects();
            }
        }

        public void SetObjectsStatuses()
        {
            // One RepositoryActions instance serves each folder level, created with three null
            // arguments.
            RepositoryActions ra = new RepositoryActions(null, null, null);
            // The loop runs over a copy, so objects removed from alObjects during the loop do not
            // break the enumeration.
            foreach (ObjectData obj in alObjects.ToArray())
            {
                if (obj.SetStatusAndAction()) bIsToSaveFolderXml = true;
                if (obj.Action == (int)ObjAction.REMOVE_CFG)
                {
                    ra.RemoveFromConfig(this, obj);
                }
            }
            // FinishActions runs once, after every stale object in this folder is removed, and
            // before the subfolders are visited.
            ra.FinishActions();
            ra = null;
            foreach (FolderData fd in Folders)
            {
                fd.SetObjectsStatuses();
            }
        }

        /// <summary>
        /// Matches by ObjID and removes the instance stored in the dictionary, which need not be
        /// the same reference as the argument; an unknown ID does nothing.
        /// </summary>
        public void RemoveObject(ObjectData obj)
        {
            if (dictObjects.ContainsKey(obj.ObjID))
            {
                ObjectData objRemove = dictObjects[obj.ObjID];
                alObjects.Remove(objRemove);
                dictObjects.Remove(objRemove.ObjID);
            }      
        }


        /// <summary>
        /// A null stat starts a new total for this folder; the recursion then passes the same
        /// instance down, so counts from every level add up. For example, two objects here plus
        /// three in a child give AllObjects of 5.
        /// </summary>
        internal FolderStatData GetFolderStat(FolderStatData stat)
        {
            if (stat == null)
            {
                stat = new FolderStatData(this);
                stat.AllObjects = 0;
            }
            foreach (ObjectData obj in alObjects)
            {
                // Every object counts toward AllObjects, even when its status matches none of the
                // cases below.
                stat.AllObjects += 1;
                switch ((ObjStatus)obj.Status)
                {
                    case ObjStatus.UNCHANGED:
                        stat.UnchangedObjs += 1;
                        break;
                    case ObjStatus.ADDED_DB:
                    case ObjStatus.ADDED_FS:
                    case ObjStatus.ADDED_BOTH:
                        stat.AddedObjs += 1;
                        break;
                    case ObjStatus.REMOVED_DB:
                    case ObjStatus.REMOVED_FS:
                    case ObjStatus.REMOVED_BOTH:
                        stat.RemovedObjs += 1;
                        break;
                    case ObjStatus.MODIFIED_DB:
                    case ObjStatus.MODIFIED_FS:
                    case ObjStatus.MODIFIED_BOTH:
                        stat.ModifiedObjs += 1;
                        break;
                    case ObjStatus.RENAMED_DB:
                    case ObjStatus.RENAMED_FS:
                    case ObjStatus.RENAMED_BOTH:
                        stat.RenamedObjs += 1;
                        break;
                    case ObjStatus.MODIFIED_AND_RENAMED_DB:
                    case ObjStatus.MODIFIED_AND_RENAMED_FS:
                    case ObjStatus.MODIFIED_AND_RENAMED_BOTH:
                        stat.ModifiedAndRenamedObjs += 1;
                        break;
                }
            }

            foreach (FolderData fd in alFolders)
            {
                fd.GetFolderStat(stat);
            }

            return stat;
        }

        internal string GetTooltipText()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(this.ToString());

            FolderStatData stat = GetFolderStat(null);
            // GetFolderStat never changes AllFolders, so this branch depends on what the
            // FolderStatData constructor set.
            if (stat.AllFolders != 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderObjsFolders"), stat.AllObjects, stat.AllFolders));
            }
            else
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderObjsOnly"), stat.AllObjects));
            }
            // A blank line separates the totals from the per-status lines. Each status line
            // appears only when its count is above zero.
            builder.AppendLine(String.Empty);
            
            if (stat.UnchangedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderUnchanged"), stat.UnchangedObjs));
            }

            if (stat.AddedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderAdded"), stat.AddedObjs));
            }
            if (stat.RemovedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderRemoved"), stat.RemovedObjs));
            }
            if (stat.ModifiedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderModified"), stat.ModifiedObjs));
            }
            if (stat.RenamedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderRenamed"), stat.RenamedObjs));
            }
            if (stat.ModifiedAndRenamedObjs > 0)
            {
                builder.AppendLine(String.Format(LangUtils.GetResString("tipFolderModifiedRenamed"), stat.ModifiedAndRenamedObjs));
            }
            return builder.ToString();
        }
    }
}
