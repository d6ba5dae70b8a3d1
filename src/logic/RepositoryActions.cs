/*
 * Synchronises single objects between a database and a file-based repository. The database is
 * reached through an IDatabaseProvider and, when available, an object designer COM component; the
 * repository is handled by FileScanner. Each action method works on one ObjectData inside a
 * FolderData and turns caught exceptions into an ObjectErrorData: null means success, and
 * IsWarningOnly means a fallback path finished the step. Text definitions go through the designer
 * when the constructor obtained one; otherwise, or when that import fails, the provider's blob
 * calls are used, and tables are refused on that path. After a successful step the static helpers
 * copy the object's current properties into its DB or FS property set, and the folder is flagged
 * to save its XML. FinishActions must be called to release the designer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.database;
using melremex.navrepo.database.providers;
using melremex.navrepo.database.providers.navcom;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.logic
{
    /// <summary>
    /// Holds the connection, designer and per-run flags shared by all actions on one instance, so
    /// one instance is meant to serve a sequence of actions and then be finished.
    /// </summary>
    internal class RepositoryActions
    {
        /// <summary>
        /// Used for blob-level load, save, delete, rename and existence checks, and as the fallback
        /// when text import through the designer is unavailable or fails.
        /// </summary>
        private IDatabaseProvider provider;
        private System.Data.IDbConnection dbConn;
        private DatabaseInfo dbInfo;
        /// <summary>
        /// Stays null unless dbInfo.navSyncObjDefs was set. While null, every text export and
        /// import step is skipped and only the provider paths run.
        /// </summary>
        private IObjectDesigner objDesigner;
        /// <summary>
        /// Set by TryToReloadText after a reload attempt succeeds or fails for a reason other than
        /// permissions. After that, LoadObjectFromDatabase reloads again only when it has just
        /// incremented a version.
        /// </summary>
        private bool bTryToReloadCompleted = false;
        /// <summary>
        /// Set only when a reload of exported text fails. It is never cleared in this class, so
        /// from then on every repository-bound action on this instance throws.
        /// </summary>
        private bool bNeedToChangeLang = false;
        /// <summary>
        /// Cache passed by reference to FileScanner.LoadObjectFromRepository on every load, so
        /// configuration read for one object can be reused by later loads on the same instance.
        /// </summary>
        private Dictionary<string, FolderData> dictConfigs = new Dictionary<string,FolderData>();
        
        internal RepositoryActions(IDatabaseProvider provider, System.Data.IDbConnection dbConn, DatabaseInfo dbInfo)
        {
            this.provider = provider;
            this.dbConn = dbConn;
            this.dbInfo = dbInfo;
            // When dbInfo is null or sync is off, construction succeeds with no designer and the
            // instance works through the provider only.
            if (dbInfo != null && dbInfo.navSyncObjDefs)
            {
                // A missing designer is fatal here because the caller asked for text sync; failing
                // now is better than silently falling back to blobs on every object.
                objDesigner = NavComService.GetObjDesigner(dbInfo);
                if (objDesigner == null)
                    throw new Exception(LangUtils.GetResString("repoActionsNoObjDesigner"));
            }
        }

        /// <summary>
        /// Must be called once the actions are done, because the designer is a COM object held for
        /// the instance's lifetime. Afterwards objDesigner is null, so any later action falls back
        /// to the provider paths.
        /// </summary>
        internal void FinishActions()
        {
            if (objDesigner != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(objDesigner);
                objDesigner = null;
            }
        }

        /// <summary>
        /// Loads the object from its repository files and inserts it into the database. The
        /// existence check runs before any write, so a duplicate produces an error and leaves the
        /// database untouched.
        /// </summary>
        internal ObjectErrorData AddToDatabase(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                FileScanner.LoadObjectFromRepository(folder, obj, dbInfo, ref dictConfigs);

                // Throwing here sends control to the catch block, which wraps the message into the
                // returned error just like a provider failure.
                if (provider.IsObjectExist(dbConn, obj.ObjType, obj.CompanyName, obj.ObjID))
                    throw new Exception("Object already exists: " + obj.ToString());

                err = SaveObjectToDatabase(folder, obj);
                // A warning-only result means the text import failed but the provider's blob save
                // succeeded, so the object does exist on the database and its DB mirror is
                // updated.
                if (err == null || err.IsWarningOnly)
                {
                    RepositoryActions.SetDatabaseProps(obj, false);
                    obj.IsExistOnDB = true;
                    folder.IsToSaveFolderXml = true;
                }
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }

        /// <summary>
        /// Exports the object from the database and writes it into the repository. A language
        /// mismatch detected during the reload is not returned as an error; it is rethrown after
        /// the catch so the whole run stops.
        /// </summary>
        internal ObjectErrorData AddToRepository(FolderData folder, ObjectData obj, FolderData rootFolder)
        {

            ObjectErrorData err = null;
            try
            {
                err = LoadObjectFromDatabase(folder, obj, false);

                // LoadObjectFromDatabase returns early without filling obj when it sets this flag,
                // so saving at that point would write stale data.
                if (!bNeedToChangeLang)
                {
                    FileScanner.SaveObjectToRepository(folder, obj, rootFolder, dbInfo);

                    RepositoryActions.SetRepositoryProps(obj, false);
                    obj.IsExistOnFS = true;
                    folder.IsToSaveFolderXml = true;
                }
                
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }

            // This throw sits outside the try, so it reaches the caller instead of being converted
            // into an ObjectErrorData.
            if (bNeedToChangeLang)
                throw new Exception(LangUtils.GetResString("repoActionsSetLangToEng"));

            return err;
        }
    
        internal ObjectErrorData RemoveFromDatabase(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                // Tables are never deleted through the provider here. The objTypeTable error is
                // returned and the object stays as it is.
                if (obj.ObjType != (int)ObjType.Table)
                    provider.DeleteObject(dbConn, obj.ObjType, obj.CompanyName, obj.ObjID);
                else
                {
                    string sError = LangUtils.GetResString("objTypeTable");
                    return CreateError(folder, obj, sError, null);
                }

                // The object is removed from the folder and its DB mirror is cleared only after
                // the provider delete returns. A thrown delete leaves the folder list unchanged.
                folder.RemoveObject(obj);
                RepositoryActions.SetDatabaseProps(obj, true);
                obj.IsExistOnDB = false;
                folder.IsToSaveFolderXml = true;
            }
            catch(Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }

        /// <summary>
        /// Deletes the object's files first. If that throws, the folder entry and FS mirror are
        /// kept, so the in-memory state still matches the files.
        /// </summary>
        internal ObjectErrorData RemoveFromRepository(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                FileScanner.DeleteObjectFromRepository(folder, obj);
                folder.RemoveObject(obj);
                RepositoryActions.SetRepositoryProps(obj, true);
                obj.IsExistOnFS = false;
                folder.IsToSaveFolderXml = true;
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }

        /// <summary>
        /// Only drops the object from the folder's list and marks the XML for saving. No file or
        /// database content is touched.
        /// </summary>
        internal ObjectErrorData RemoveFromConfig(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                folder.RemoveObject(obj);
                folder.IsToSaveFolderXml = true;
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }

        /// <summary>
        /// Same flow as AddToDatabase but without the existence check, and IsExistOnDB is left as
        /// it is.
        /// </summary>
        internal ObjectErrorData ModifyDatabaseObj(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                FileScanner.LoadObjectFromRepository(folder, obj, dbInfo, ref dictConfigs);
                err = SaveObjectToDatabase(folder, obj);
                if (err == null || err.IsWarningOnly)
                {
                    folder.IsToSaveFolderXml = true;
                    // Support new text, and keep rest of props
                    RepositoryActions.SetDatabaseProps(obj, false);
                }
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }


        internal ObjectErrorData ModifyRepositoryObj(FolderData folder, ObjectData obj, FolderData rootFolder, bool bUpdateUnchangedOnly)
        {

            ObjectErrorData err = null;
            try
            {
                // A version increment is requested only for a full update where the repository
                // version still equals the database version. For example, with
                // bUpdateUnchangedOnly false and both versions equal, bIncVersion is true;
                // LoadObjectFromDatabase still applies AppSettings.IsIncrementObjVersion on top of
                // this.
                err = LoadObjectFromDatabase(folder, obj, !bUpdateUnchangedOnly && (obj.ObjVersion == obj.ObjVersionDB));

                if (!bNeedToChangeLang)
                {

                    FileScanner.SaveObjectToRepository(folder, obj, rootFolder, dbInfo);
                    folder.IsToSaveFolderXml = true;

                    // rename what we need
                    if (obj.IsRenamedOnDB)
                    {
                        // Runs after the save so the freshly written files are the ones renamed to
                        // the database-side identity.
                        FileScanner.RenameObjectIntoRepository(folder, obj, rootFolder, dbInfo);
                        folder.IsToSaveFolderXml = true;

                        // Rename targets are cleared once they have been applied, so a later pass
                        // does not rename again.
                        obj.RenameToCompany = string.Empty;
                        obj.RenameToID = 0;
                        obj.RenameToName = string.Empty;
                        obj.RenameToVersion = string.Empty;
                    }

                    RepositoryActions.SetRepositoryProps(obj, false);
                }
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }

            if (bNeedToChangeLang)
                throw new Exception(LangUtils.GetResString("repoActionsSetLangToEng"));

            return err;
        }


        /// <summary>
        /// Renames the object on the database. It first tries to rewrite the object's text file
        /// with the new ID, name and version and import it through the designer. If there is no
        /// file, no designer, or the import fails, it falls back to the provider rename, which
        /// tables cannot use.
        /// </summary>
        internal ObjectErrorData RenameDatabaseObj(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;

            bool bFileUpdated = false;
            // The file is looked up directly in the folder's local path, not through FileScanner,
            // so only the text file named by GetObjFileNameText is considered.
            string sObjFilePath = folder.LocalPath + System.IO.Path.DirectorySeparatorChar + obj.GetObjFileNameText();
            if (System.IO.File.Exists(sObjFilePath) && (objDesigner != null))
            {
                try
                {
                    // Set before the import so that a failed import still counts as attempted. The
                    // fallback below then sees err instead of a missing file.
                    bFileUpdated = true;
                    obj.TextData = System.IO.File.ReadAllText(sObjFilePath);
                    // The rename is applied to the text before import, so the import itself
                    // creates the object under its new identity.
                    obj.TextData = ObjPropChanges.RenameObject(obj.TextData, obj.RenameToID, obj.RenameToName, obj.RenameToVersion);

                    NavComService.ImportObjectDef(objDesigner, obj.TextData);
                    if (obj.IsCompiled)
                        NavComService.CompileObjectDef(objDesigner, (ObjType)obj.ObjType, obj.ObjID);
                }
                catch (Exception ex)
                {
                    err = CreateError(folder, obj, ex.Message, ex);
                }
            }

            // Runs when the text path was not tried or when it failed. For a table whose import
            // failed, the objTypeTable error replaces the import error and the rename is not
            // applied.
            if (!bFileUpdated || err != null)
            {
                if (obj.ObjType != (int)ObjType.Table)
                {
                    try
                    {
                        this.provider.RenameObject(dbConn, obj.ObjType, obj.CompanyName, obj.ObjID,
                            obj.RenameToCompany, obj.RenameToID, obj.RenameToName, obj.RenameToVersion);

                        // The text import failed but the provider rename succeeded, so the error
                        // is downgraded and the identity change below still happens.
                        if (err != null)
                            err.IsWarningOnly = true;
                    }
                    catch (Exception ex)
                    {
                        err = CreateError(folder, obj, ex.Message, ex);
                    }
                }
                else
                {
                    string sError = LangUtils.GetResString("objTypeTable");
                    err = CreateError(folder, obj, sError, null);
                }
            }

            // The rename targets become the current identity only after one of the two paths has
            // succeeded. The targets are then cleared and the DB mirror is refreshed from the new
            // values.
            if (err == null || err.IsWarningOnly)
            {
                folder.IsToSaveFolderXml = true;

                // rename  db object
                obj.CompanyName = obj.RenameToCompany;
                obj.ObjID = obj.RenameToID;
                obj.ObjName = obj.RenameToName;
                obj.ObjVersion = obj.RenameToVersion;

                obj.RenameToCompany = string.Empty;
                obj.RenameToID = 0;
                obj.RenameToName = string.Empty;
                obj.RenameToVersion = string.Empty;

                // update db obj props
                RepositoryActions.SetDatabaseProps(obj, false);
            }

            return err;
        }

        internal ObjectErrorData RenameRepositoryObj(FolderData folder, ObjectData obj, FolderData rootFolder)
        {
            ObjectErrorData err = null;
            try
            {
                // Only the repository files and properties change here. The DB mirror and the
                // database object are not touched.
                FileScanner.RenameObjectIntoRepository(folder, obj, rootFolder, dbInfo);
                folder.IsToSaveFolderXml = true;

                obj.RenameToCompany = string.Empty;
                obj.RenameToID = 0;
                obj.RenameToName = string.Empty;
                obj.RenameToVersion = string.Empty;

                RepositoryActions.SetRepositoryProps(obj, false);
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }

            return err;
        }


        /// <summary>
        /// Copies the object's files to a new repository object returned through objCopy, which
        /// stays null if the copy throws. alSaveRevertFiles is passed to FileScanner unchanged.
        /// Only the copy receives the FS mirror; on the source object, just the rename targets are
        /// cleared.
        /// </summary>
        internal ObjectErrorData CopyRepositoryObj(FolderData folder, ObjectData obj, FolderData rootFolder, List<string> alSaveRevertFiles, out ObjectData objCopy)
        {
            ObjectErrorData err = null;
            objCopy = null;
            try
            {
                objCopy = FileScanner.CopyObjectIntoRepository(folder, obj, rootFolder, alSaveRevertFiles);
                folder.IsToSaveFolderXml = true;

                obj.RenameToCompany = string.Empty;
                obj.RenameToID = 0;
                obj.RenameToName = string.Empty;
                obj.RenameToVersion = string.Empty;

                RepositoryActions.SetRepositoryProps(objCopy, false);
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }

            return err;
        }
         
        /// <summary>
        /// Imports the repository definition and then applies the pending rename through the
        /// provider. For a table, the save has already happened when the rename is refused, and the
        /// object's identity and DB mirror stay unchanged.
        /// </summary>
        internal ObjectErrorData ModifyAndRenameDatabaseObj(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            try
            {
                FileScanner.LoadObjectFromRepository(folder, obj, dbInfo, ref dictConfigs);
                err = SaveObjectToDatabase(folder, obj);
                if (err == null || err.IsWarningOnly)
                {
                    if (obj.ObjType != (int)ObjType.Table)
                    {
                        this.provider.RenameObject(dbConn, obj.ObjType, obj.CompanyName, obj.ObjID,
                            obj.RenameToCompany, obj.RenameToID, obj.RenameToName, obj.RenameToVersion);
                    }
                    else
                    {
                        string sError = "Rename: " + LangUtils.GetResString("objTypeTable");
                        return CreateError(folder, obj, sError, null);
                    }

                    folder.IsToSaveFolderXml = true;

                    // rename  db object
                    obj.CompanyName = obj.RenameToCompany;
                    obj.ObjID = obj.RenameToID;
                    obj.ObjName = obj.RenameToName;
                    obj.ObjVersion = obj.RenameToVersion;

                    obj.RenameToCompany = string.Empty;
                    obj.RenameToID = 0;
                    obj.RenameToName = string.Empty;
                    obj.RenameToVersion = string.Empty;

                    // update db obj props
                    RepositoryActions.SetDatabaseProps(obj, false);
                }
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }
            return err;
        }

       internal ObjectErrorData ModifyAndRenameRepositoryObj(FolderData folder, ObjectData obj, FolderData rootFolder)
        {
            ObjectErrorData err = null;
            try
            {
                    // Unlike ModifyRepositoryObj, there is no update-unchanged-only switch: an
                    // increment is requested whenever the repository and database versions are
                    // equal.
                    err = LoadObjectFromDatabase(folder, obj, obj.ObjVersion == obj.ObjVersionDB);
                    if (!bNeedToChangeLang)
                    {
                        FileScanner.SaveObjectToRepository(folder, obj, rootFolder, dbInfo);
                        // Save comes first so that the rename step works on the current files
                        // under the old name.
                        FileScanner.RenameObjectIntoRepository(folder, obj, rootFolder, dbInfo);
                        folder.IsToSaveFolderXml = true;

                        obj.RenameToCompany = string.Empty;
                        obj.RenameToID = 0;
                        obj.RenameToName = string.Empty;
                        obj.RenameToVersion = string.Empty;

                        RepositoryActions.SetRepositoryProps(obj, false);
                    }
            }
            catch (Exception ex)
            {
                err = CreateError(folder, obj, ex.Message, ex);
            }

            if (bNeedToChangeLang)
                throw new Exception(LangUtils.GetResString("repoActionsSetLangToEng"));

            return err;
        }

        /// <summary>
        /// Exports the object's text using a designer created just for this call and released in
        /// finally, independent of any instance. It returns an empty string when dbInfo is null,
        /// and the name in the text is adjusted to ObjNameDB.
        /// </summary>
        internal static string GetObjectDef(ObjectData obj, DatabaseInfo dbInfo)
        {
            string sText = string.Empty;
            IObjectDesigner objDesigner = null;
            try
            {
                if (dbInfo != null)
                {
                    objDesigner = NavComService.GetObjDesigner(dbInfo);
                    if (objDesigner == null)
                        throw new Exception(LangUtils.GetResString("repoActionsNoObjDesigner"));
                }
                if (objDesigner != null)
                {
                    sText = NavComService.ExportObjectDef(objDesigner, (ObjType)obj.ObjType, obj.ObjID);
                    sText = ObjPropChanges.FixObjectNameAsNeeded(sText, obj.ObjNameDB);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objDesigner != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objDesigner);
                }
            }
            return sText;
        }
        
        /// <summary>
        /// Reads the object from the database into obj and its DB mirror, optionally incrementing
        /// its version. The provider supplies metadata and blob data. When a designer exists, the
        /// text export replaces TextData and may carry the incremented version, which is written
        /// back by the reload import below. Exceptions from the provider load are not caught here.
        /// </summary>
        internal ObjectErrorData LoadObjectFromDatabase(FolderData folder, ObjectData obj, bool bIncVersion)
        {
            ObjectErrorData err = null;

            ObjDefData dbObjDef = this.provider.LoadObjectData(this.dbConn, obj.ObjType, obj.CompanyName, obj.ObjID);

            // The caller's request is ignored unless the application setting allows version
            // increments.
            bIncVersion = bIncVersion && AppSettings.IsIncrementObjVersion;

            if (objDesigner != null)
            {
                try
                {
                    dbObjDef.TextData = NavComService.ExportObjectDef(objDesigner, (ObjType)obj.ObjType, obj.ObjID);
                    dbObjDef.TextData = ObjPropChanges.FixObjectNameAsNeeded(dbObjDef.TextData, dbObjDef.ObjName);

                    if (bIncVersion)
                    {
                        StringBuilder sbTextInc = new StringBuilder();
                        // The increment is accepted only if a new version is produced and differs
                        // from the current list. Otherwise bIncVersion is turned off, so neither
                        // the forced reload nor the provider version update below runs.
                        string incVersion = ObjPropChanges.IncrementTextVersion(dbObjDef.TextData, sbTextInc);
                        if (incVersion != null && incVersion != dbObjDef.VersionList)
                        {
                            dbObjDef.TextData = sbTextInc.ToString();
                            dbObjDef.VersionList = incVersion;
                        }
                        else
                        {
                            bIncVersion = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed export clears the text so the object is still read through its blob
                    // data, and the error is returned as a warning only.
                    dbObjDef.TextData = null;
                    err = CreateError(folder, obj, ex.Message, ex);
                    err.IsWarningOnly = true;
                }
            }

            // When there is no text to carry the new version, the increment is written through a
            // provider rename that keeps company, ID and name and changes only the version list.
            if ((dbObjDef.TextData == null || dbObjDef.TextData.Length == 0) && bIncVersion)
            {
                dbObjDef.VersionList = ObjPropChanges.IncrementVersion(dbObjDef.VersionList);
                this.provider.RenameObject(this.dbConn, obj.ObjType, obj.CompanyName, obj.ObjID, obj.CompanyName, obj.ObjID, dbObjDef.ObjName, dbObjDef.VersionList);
            }

            // Try to reload object back ... error will be thrown if incompatible languages between exported file and user's nav client session
            if (!bTryToReloadCompleted || bIncVersion)
            {
                // Reloading imports the exported text back into the database. This confirms once
                // per instance that the session can read its own exports, and it also stores the
                // incremented version carried by the text.
                if (dbObjDef.TextData != null && dbObjDef.TextData.Length > 0)
                {
                    bool bReloadedOK = TryToReloadText(dbObjDef.TextData, obj.IsCompiled, obj.ObjType, obj.ObjID);
                    if (!bReloadedOK)
                    {
                        // Returning here skips the copy into obj below, so callers must check
                        // bNeedToChangeLang before using the object.
                        bNeedToChangeLang = true;
                        return err;
                    }
                }
            }

            obj.ObjName = dbObjDef.ObjName;
            obj.ObjVersion = dbObjDef.VersionList;
            obj.BlobData = dbObjDef.BlobData;
            obj.BlobHash = dbObjDef.BlobHash;
            obj.BlobSize = dbObjDef.BlobSize;
            obj.TextData = dbObjDef.TextData;
            obj.IsModified = dbObjDef.IsModified;
            obj.IsCompiled = dbObjDef.IsCompiled;
            obj.DbmTableNo = dbObjDef.DbmTableNo;
            obj.LastModified = dbObjDef.LastModified;
            // ModifiedOn takes the database's LastModified, and ModifiedBy records the current
            // host and user.
            obj.ModifiedOn = obj.LastModified;
            obj.ModifiedBy = NetUtils.GetHostAndUser();
            // The DB mirror is set equal to the freshly loaded values, so immediately afterwards
            // the object compares as unchanged against the database.
            obj.CompanyNameDB = obj.CompanyName;
            obj.ObjIDDB = obj.ObjID;
            obj.ObjNameDB = obj.ObjName;
            obj.ObjVersionDB = obj.ObjVersion;
            obj.IsModifiedDB = obj.IsModified;
            obj.IsCompiledDB = obj.IsCompiled;
            obj.DbmTableNoDB = obj.DbmTableNo;
            obj.BlobSizeDB = obj.BlobSize;
            obj.BlobHashDB = obj.BlobHash;
            obj.LastModifiedDB = obj.LastModified;
            obj.ModifiedOnDB = obj.ModifiedOn;
            obj.ModifiedByDB = obj.ModifiedBy;

            return err;
        }

        /// <summary>
        /// Writes the object's definition to the database. The designer text import is tried first
        /// when there is text; the provider blob save runs when there is no text or designer, or
        /// when the import failed for a non-table.
        /// </summary>
        internal ObjectErrorData SaveObjectToDatabase(FolderData folder, ObjectData obj)
        {
            ObjectErrorData err = null;
            bool bFileUpdated = false;
            if (objDesigner != null && obj.TextData != null && obj.TextData.Length > 0)
            {
                try
                {
                    bFileUpdated = true;
                    NavComService.ImportObjectDef(objDesigner, obj.TextData);
                    if (obj.IsCompiled)
                        NavComService.CompileObjectDef(objDesigner, (ObjType)obj.ObjType, obj.ObjID);
                }
                catch (Exception ex)
                {
                    err = CreateError(folder, obj, ex.Message, ex);
                }
            }

            // For a table whose import failed, this condition is false and the import error is
            // returned as a full error. For a table with no text or no designer, the else branch
            // below reports objTypeTable.
            if (!bFileUpdated || (err != null && obj.ObjType != (int)ObjType.Table))
            {
                if (obj.ObjType != (int)ObjType.Table)
                {
                    ObjDefData dbObjDef = new ObjDefData();
                    dbObjDef.ObjType = (ObjType)obj.ObjType;
                    dbObjDef.CompanyName = obj.CompanyName;
                    dbObjDef.ObjID = obj.ObjID;
                    dbObjDef.ObjName = obj.ObjName;
                    dbObjDef.VersionList = obj.ObjVersion;
                    dbObjDef.DbmTableNo = obj.DbmTableNo;
                    dbObjDef.BlobData = obj.BlobData;
                    dbObjDef.BlobHash = obj.BlobHash;
                    dbObjDef.BlobSize = obj.BlobSize;
                    dbObjDef.IsModified = obj.IsModified;
                    dbObjDef.IsCompiled = obj.IsCompiled;
                    dbObjDef.LastModified = obj.LastModified;

                    // A thrown SaveObject is not caught here; it reaches the calling action's
                    // catch block.
                    this.provider.SaveObject(dbConn, dbObjDef);
                    // The blob save succeeded after a failed import, so the object was written and
                    // the import error becomes a warning.
                    if (err != null)
                        err.IsWarningOnly = true;
                }
                else
                {
                    string sError = LangUtils.GetResString("objTypeTable");
                    err = CreateError(folder, obj, sError, null);
                }
            }

            return err;
        }


        /// <summary>
        /// Imports text and compiles it if the object was compiled. It returns true when that works
        /// or when the failure message mentions permission, and false on any other failure or when
        /// there is no designer or text, which the caller treats as a language mismatch.
        /// </summary>
        private bool TryToReloadText(string sTextData, bool bObjCompiled, int iObjType, int iObjID)
        {
            if (objDesigner != null && sTextData != null && sTextData.Length > 0)
            {
                try
                {
                    NavComService.ImportObjectDef(objDesigner, sTextData);
                    if (bObjCompiled)
                        NavComService.CompileObjectDef(objDesigner, (ObjType)iObjType, iObjID);
                    
                    bTryToReloadCompleted = true;

                    return true;
                    
                }
                catch (Exception ex)
                {
                    if (ex.Message != null && ex.Message.IndexOf("permission", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        // The completion flag is not set on this path, so the next load on this
                        // instance tries the reload again.
                        return true; // ignore error ... permission for table
                    }
                    else
                    {
                        Globals.LogError(ex);
                        // The reload counts as attempted even though it failed, so it is not
                        // retried unless a version increment forces it.
                        bTryToReloadCompleted = true;
                        return false;
                    }
                    
                }
            }
            else
                return false;
        }
        
        /// <summary>
        /// The action recorded in the error is taken from obj.Action at the moment of failure.
        /// </summary>
        internal ObjectErrorData CreateError(FolderData folder, ObjectData obj, string sErrMessage, Exception ex)
        {
            ObjectErrorData err = new ObjectErrorData();
            err.Folder = folder;
            err.ObjectData = obj;
            err.ObjectAction = (ObjAction)obj.Action;
            err.ErrorMessage = sErrMessage;
            err.ErrorException = ex;
            return err;
        }

        /// <summary>
        /// Copies the object's current properties into its DB mirror, or clears the mirror when
        /// bClearProps is true. Clearing sets strings to empty, numbers to 0, flags to false and
        /// dates to DateTime.MinValue. Unlike LoadObjectFromDatabase, this also copies AddedOn and
        /// AddedBy.
        /// </summary>
        internal static void SetDatabaseProps(ObjectData obj, bool bClearProps)
        {
            // set db props
            obj.CompanyNameDB = !bClearProps ? obj.CompanyName : string.Empty;
            obj.ObjIDDB = !bClearProps ? obj.ObjID : 0;
            obj.ObjNameDB = !bClearProps ? obj.ObjName : string.Empty;
            obj.ObjVersionDB = !bClearProps ? obj.ObjVersion : string.Empty;
            obj.IsModifiedDB = !bClearProps ? obj.IsModified : false;
            obj.IsCompiledDB = !bClearProps ? obj.IsCompiled : false;
            obj.DbmTableNoDB = !bClearProps ? obj.DbmTableNo : 0;
            obj.BlobSizeDB = !bClearProps ? obj.BlobSize : 0;
            obj.BlobHashDB = !bClearProps ? obj.BlobHash : string.Empty;
            obj.LastModifiedDB = !bClearProps ? obj.LastModified : DateTime.MinValue;
            obj.AddedOnDB = !bClearProps ? obj.AddedOn : DateTime.MinValue;
            obj.AddedByDB = !bClearProps ? obj.AddedBy : string.Empty;
            obj.ModifiedOnDB = !bClearProps ? obj.ModifiedOn : DateTime.MinValue;
            obj.ModifiedByDB = !bClearProps ? obj.ModifiedBy : string.Empty;
        }

        /// <summary>
        /// Same as SetDatabaseProps but fills the FS mirror, which records what the repository
        /// files hold.
        /// </summary>
        internal static void SetRepositoryProps(ObjectData obj, bool bClearProps)
        {
            // set repo props
            obj.CompanyNameFS = !bClearProps ? obj.CompanyName : string.Empty;
            obj.ObjIDFS = !bClearProps ? obj.ObjID : 0;
            obj.ObjNameFS = !bClearProps ? obj.ObjName : string.Empty;
            obj.ObjVersionFS = !bClearProps ? obj.ObjVersion : string.Empty;
            obj.IsModifiedFS = !bClearProps ? obj.IsModified : false;
            obj.IsCompiledFS = !bClearProps ? obj.IsCompiled : false;
            obj.DbmTableNoFS = !bClearProps ? obj.DbmTableNo : 0;
            obj.BlobSizeFS = !bClearProps ? obj.BlobSize : 0;
            obj.BlobHashFS = !bClearProps ? obj.BlobHash : string.Empty;
            obj.LastModifiedFS = !bClearProps ? obj.LastModified : DateTime.MinValue;
            obj.AddedOnFS = !bClearProps ? obj.AddedOn : DateTime.MinValue;
            obj.AddedByFS = !bClearProps ? obj.AddedBy : string.Empty;
            obj.ModifiedOnFS = !bClearProps ? obj.ModifiedOn : DateTime.MinValue;
            obj.ModifiedByFS = !bClearProps ? obj.ModifiedBy : string.Empty;
        }
        
        /// <summary>
        /// Restores the current properties from the FS mirror. With bSetModRenFlags, it clears the
        /// FS change flags and recomputes the DB-side flags against the DB mirror.
        /// </summary>
        internal static void SetObjPropsFromRepo(ObjectData obj, bool bSetModRenFlags)
        {
            obj.CompanyName = obj.CompanyNameFS;
            obj.ObjID = obj.ObjIDFS;
            obj.ObjName = obj.ObjNameFS;
            obj.ObjVersion = obj.ObjVersionFS;
            obj.IsModified = obj.IsModifiedFS;
            obj.IsCompiled = obj.IsCompiledFS;
            obj.DbmTableNo = obj.DbmTableNoFS;
            obj.BlobSize = obj.BlobSizeFS;
            obj.BlobHash = obj.BlobHashFS;
            obj.LastModified = obj.LastModifiedFS;
            obj.AddedOn = obj.AddedOnFS;
            obj.AddedBy = obj.AddedByFS;
            obj.ModifiedOn = obj.ModifiedOnFS;
            obj.ModifiedBy = obj.ModifiedByFS;

            if (bSetModRenFlags)
            {
                obj.IsModifiedOnFS = false;
                obj.IsRenamedOnFS = false;

                // Timestamps within one second count as equal. For example, DB 10:00:00.8 against
                // repository 10:00:01.5 gives 0.7 seconds, so only a difference in the modified
                // flag or version marks the object as modified.
                TimeSpan ts = obj.LastModifiedDB - obj.LastModified;
                bool bIsModifiedOnDB = (Math.Abs(ts.TotalSeconds) > 1)
                                  || (obj.IsModifiedDB != obj.IsModified)
                                  || (obj.ObjVersionDB != obj.ObjVersion);
                obj.IsModifiedOnDB = bIsModifiedOnDB;
                if (obj.ObjNameDB != obj.ObjName) // but we assume nothing else changed
                {
                    obj.IsRenamedOnDB = true;
                    // The rename targets are taken from the DB mirror, so a later
                    // ModifyRepositoryObj renames the repository files to the database identity.
                    obj.RenameToCompany = obj.CompanyNameDB;
                    obj.RenameToID = obj.ObjIDDB;
                    obj.RenameToName = obj.ObjNameDB;
                    obj.RenameToVersion = obj.ObjVersionDB;
                }
            }
        }


    }
}
