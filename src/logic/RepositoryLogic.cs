#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using log4net;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers;
using melremex.navrepo.tools;
using melremex.navrepo.main;
using System.ComponentModel;
using System.IO;

#endregion

namespace melremex.navrepo.logic
{
    /// <summary>
    /// Repository logic.<br/>
    /// Repository scaning.<br/>
    /// Repository committing.<br/>
    /// Repository reverting.
    /// </summary>
    internal class RepositoryLogic
    {
        #region Local Variables

        /// <summary>
        /// This is shared by all methods in the class. It starts at the default DateTime, whose
        /// seconds field is 0.
        /// </summary>
        private static DateTime                 dtUpdateStatRefresh;

        /// <summary>
        /// The signature must match UpdateProgress so it can be passed to Control.Invoke.
        /// </summary>
        private delegate void UpdateProgressHandler ( RepoScanDialog dlgProgress, string sMessage, int iIndex );

        #endregion

        #region Global Methods for Repository Scanning

        /// <summary>
        /// Scan Repository folders and compare objects.
        /// </summary>
        /// <param name="dbInfo">Current DB connection properties</param>
        /// <param name="rootFolder">Root repository folder to scan</param>
        /// <param name="ignoreManager">Object for ignores management</param>
        /// <param name="dlgProgress">Related repository progress dialog if availabale</param>
        internal static void ScanFoldersAndObjects ( DatabaseInfo dbInfo, FolderData rootFolder,
            IgnoreManager ignoreManager, RepoScanDialog dlgProgress )
        {
            IDatabaseProvider provider;
            List<String> alCompaniesList;
            List<ObjDefData> alDbObjects;
            String sUserName;

            // The provider is looked up by its description name, and no scan step can run without
            // one.
            provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName( dbInfo.dbProviderName );
            if ( provider == null ) {
                throw new Exception ( "No database provider configured!" );
            }

            // 1 - DB query - Load current objects list & statuses
            dlgProgress.SetMessage ( LangUtils.GetResString ( "scanLoadingCompaniesList" ) );
            // The company list is passed to the xml loader so the repository objects can be loaded
            // per company.
            alCompaniesList = provider.GetCompaniesList ( dbInfo, false );

            // 2 - Load Repository objects list & info
            dlgProgress.SetMessage ( LangUtils.GetResString ( "scanLoadingLocalList" ) );
            // The repository xml must be loaded before the file scan and the DB list, because
            // SetDbObject matches DB objects against the entries loaded here.
            ObjXmlReader.LoadAllObjectsXml ( rootFolder, dbInfo, alCompaniesList );

            // 3 - Repository objects statuses
            dlgProgress.SetMessage ( LangUtils.GetResString ( "scanScanningRepositoryObjs" ) );
            FileScanner.ScanFolders ( rootFolder, dbInfo );

            // 4 - Compare statuses
            dlgProgress.SetMessage ( LangUtils.GetResString ( "scanScanningDatabaseObjs" ) );
            alDbObjects = provider.GetObjectsList ( dbInfo );
            sUserName = NetUtils.GetHostAndUser (); // Cached to avoid calls within loops
            foreach ( ObjDefData dbObj in alDbObjects ) {
                SetDbObject ( rootFolder, dbObj, sUserName, dbInfo );
            }

            // 5.1 - Add objects only on DB (missing on repository folders)
            // Not supported, scan folders is mandatory

            // 5.2 - Double check changes on selected objects
            dlgProgress.SetMessage ( LangUtils.GetResString ( "scanDoubleCheckObjs" ) );
            string sDbConnectString = provider.GetDbConnectionString ( dbInfo, dbInfo.dbDatabase );
            // The provider may return no connection. In that case Open is skipped and the
            // existence checks receive a null connection.
            using ( IDbConnection dbConn = provider.GetDbConnecttion ( sDbConnectString ) ) {
                if ( dbConn != null ) {
                    dbConn.Open ();
                }

                try {
                    // Only two folder levels are visited: the root's folders and their direct
                    // subfolders. Objects deeper than that are not checked.
                    foreach ( FolderData folder in rootFolder.Folders ) {
                        // Root folders object
                        foreach ( ObjectData obj in folder.Objects ) {
                            // Objects already matched by the DB list in step 4 are skipped. Only
                            // those still missing get a per-object existence query.
                            if ( !obj.IsExistOnDB ) {
                                CheckObjectForDbExistence ( provider, dbConn, obj );
                            }
                        }
                        // Subfolders objects
                        foreach ( FolderData subFolder in folder.Folders ) {
                            foreach ( ObjectData obj in subFolder.Objects ) {
                                if ( !obj.IsExistOnDB ) {
                                    CheckObjectForDbExistence ( provider, dbConn, obj );
                                }
                            }
                        }
                    }
                } finally {
                    if ( dbConn != null ) {
                        dbConn.Dispose ();
                    }
                }

                // 6 - Sort objects list alphabetically
                rootFolder.SortFoldersAndObjects ();

                // 7 - Mark ignored objects
                dlgProgress.SetMessage ( LangUtils.GetResString ( "scanLoadingIgnoredObjs" ) );
                // Ignore marks are loaded after sorting and before step 8 computes the commit and
                // revert statuses.
                ignoreManager.LoadIgnoreObjsXml ( rootFolder, dbInfo );

                // 8 - Calculate commit/revert needed
                dlgProgress.SetMessage ( LangUtils.GetResString ( "scanEstimatingActions" ) );
                rootFolder.SetObjectsStatuses ();

                // 9 - Optimize repository and save new repo.xml files
                if ( IsToSaveFolderConfigs ( rootFolder ) ) {
                    SaveFolderConfigs ( rootFolder, dbInfo, true, false, false ); // Only repo.info saves
                }

                dlgProgress.SetMessage ( LangUtils.GetResString ( "scanFinished" ) );
            }
        }

        /// <summary>
        /// Mark objects as existing on DB.<br/>
        /// Assign DB object to repository object.
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="dbObj"></param>
        /// <param name="sUserName"></param>
        /// <param name="dbInfo"></param>
        private static void SetDbObject ( FolderData rootFolder, ObjDefData dbObj, String sUserName, DatabaseInfo dbInfo )
        {
            ObjectData objFs;
            bool bNewObject = false;

            // The lookup uses type, company and ID but not the name, so an object renamed on DB
            // still matches its repository entry and the rename is detected below.
            objFs = NavUtils.GetObjectData ( rootFolder, (int) dbObj.ObjType, dbObj.CompanyName, dbObj.ObjID );
            if ( objFs != null ) {      // If object exist, sets database changes flag and end
                objFs.IsExistOnDB = true;

                // Check if object changed
                TimeSpan noDiffTime = dbObj.LastModified - objFs.LastModified;
                // DB and repository timestamps may differ by up to one second and still count as
                // unchanged. For example, 0.6 s apart is unchanged and 1.2 s apart is modified. A
                // different modified flag or version list also marks the object as modified on DB.
                objFs.IsModifiedOnDB = Math.Abs ( noDiffTime.TotalSeconds ) > 1 || dbObj.IsModified != objFs.IsModified
                                        || dbObj.VersionList != objFs.ObjVersion;

                // Check if object renamed
                // Rename to others - has to be handled separately
                if ( objFs.ObjName != dbObj.ObjName ) {
                    objFs.IsRenamedOnDB = true;
                    // MSDEV Rename.Set Object Properties
                    objFs.RenameToCompany = dbObj.CompanyName;
                    objFs.RenameToID = dbObj.ObjID;
                    objFs.RenameToName = dbObj.ObjName;
                    objFs.RenameToVersion = dbObj.VersionList;
                }
            } else {    // If object doesn't exist, sets database flag and create new object
                // An object found only on DB gets a new repository entry, with its added-on and
                // added-by values taken from the DB timestamp and the current host and user.
                objFs = new ObjectData ();
                objFs.IsExistOnDB = true;

                objFs.ObjType = (int) dbObj.ObjType;
                objFs.CompanyName = dbObj.CompanyName;
                objFs.ObjID = dbObj.ObjID;
                objFs.ObjName = dbObj.ObjName;
                objFs.ObjVersion = dbObj.VersionList;
                objFs.LastModified = dbObj.LastModified;
                // Not in repo - assume database added then
                objFs.AddedOnDB = dbObj.LastModified;
                objFs.AddedByDB = sUserName;
                objFs.AddedOn = objFs.AddedOnDB;
                objFs.AddedBy = objFs.AddedByDB;

                // Objects added here are placed before the sort at step 6, so they end up in
                // alphabetical order too.
                objFs.AddToProperFolder ( rootFolder );
                bNewObject = true;          // only new objects have too copy DB properties immediatelly to FS
            }

            // Set DB object - current server version properties
            objFs.CompanyNameDB = dbObj.CompanyName;
            objFs.ObjIDDB = dbObj.ObjID;
            objFs.ObjNameDB = dbObj.ObjName;
            objFs.ObjVersionDB = dbObj.VersionList;
            objFs.IsModifiedDB = dbObj.IsModified;
            objFs.IsCompiledDB = dbObj.IsCompiled;
            objFs.DbmTableNoDB = dbObj.DbmTableNo;
            objFs.BlobSizeDB = dbObj.BlobSize;
            objFs.LastModifiedDB = dbObj.LastModified;
            objFs.ModifiedOnDB = dbObj.LastModified;
            objFs.ModifiedByDB = sUserName;
            // Copy database status (FS)
            if ( bNewObject ) {
                objFs.IsModified = objFs.IsModifiedDB;
                objFs.IsCompiled = objFs.IsCompiledDB;
                objFs.DbmTableNo = objFs.DbmTableNoDB;
                objFs.BlobSize = objFs.BlobSizeDB;
                objFs.LastModified = objFs.LastModifiedDB;
                objFs.ModifiedOn = objFs.ModifiedOnDB;
                objFs.ModifiedBy = objFs.ModifiedByDB;
            }
        }

		private static void CheckObjectForDbExistence ( IDatabaseProvider provider, IDbConnection conn, ObjectData obj )
		{
            // This overwrites the existence flag. If CheckObjectData returns null, the object
            // counts as existing but its DB-side fields stay unset.
            obj.IsExistOnDB = provider.IsObjectExist ( conn, obj.ObjType, obj.CompanyName, obj.ObjID );
            if ( obj.IsExistOnDB ) {
                // Object exist on DB - it is probably into conflict
                ObjDefData dbObj = provider.CheckObjectData ( conn, obj.ObjType, obj.CompanyName, obj.ObjID, false );
                if ( dbObj != null ) {
                    obj.IsExistOnDB = true;

                    // Check if object changed
                    TimeSpan noDiffTime = dbObj.LastModified - obj.LastModified;
                    obj.IsModifiedOnDB = Math.Abs ( noDiffTime.TotalSeconds ) > 1 || dbObj.IsModified != obj.IsModified
                                         || dbObj.VersionList != obj.ObjVersion;

                    // Check if object renamed
                    // Rename to others - has to be handled separatelly
                    if ( obj.ObjName != dbObj.ObjName ) {
                        obj.IsRenamedOnDB = true;
                        // MSDEV Rename.Set Object Properties
                        obj.RenameToCompany = dbObj.CompanyName;
                        obj.RenameToID = dbObj.ObjID;
                        obj.RenameToName = dbObj.ObjName;
                        obj.RenameToVersion = dbObj.VersionList;
                    }

                    // Set DB object - current server version properties
                    obj.CompanyNameDB = dbObj.CompanyName;
                    obj.ObjIDDB = dbObj.ObjID;
                    obj.ObjNameDB = dbObj.ObjName;
                    obj.ObjVersionDB = dbObj.VersionList;
                    obj.IsModifiedDB = dbObj.IsModified;
                    obj.IsCompiledDB = dbObj.IsCompiled;
                    obj.DbmTableNoDB = dbObj.DbmTableNo;
                    obj.BlobSizeDB = dbObj.BlobSize;
                    obj.LastModifiedDB = dbObj.LastModified;
                    obj.ModifiedOnDB = obj.LastModifiedDB;
                    // Unlike the scan loop, the host and user name are fetched for every object
                    // checked here.
                    obj.ModifiedByDB = NetUtils.GetHostAndUser ();
                }
            }
		}

        #endregion

        #region Global Methods for Repository Committing

        /// <summary>
        /// Main method for committing actions.<br/>
        /// Modify all selected objects in alObjects / based on Object Status, many remain newly in conflict.
        /// </summary>
        /// <param name="dbInfo">DB Connection properties</param>
        /// <param name="rootFolder">Repository root folder object</param>
        /// <param name="alObjects">Selected objects to modify</param>
        /// <param name="alObjErrors">Erors encountered during modifications</param>
        /// <param name="worker">Background Worker for committing</param>
        /// <param name="dlgProgress">Progress Dialog for direct updates</param>
        /// <returns>Successfully modified objects</returns>
        internal static List<ObjectData> CommitActions ( DatabaseInfo dbInfo, FolderData rootFolder,
                        List<ObjectData> alObjects, out List<ObjectErrorData> alObjErrors,
                        BackgroundWorker worker, RepoScanDialog dlgProgress )
        {
            // This holds only objects counted as committed, in processing order.
            List<ObjectData> alModObjects = new List<ObjectData> (); // Cummulative successful modifications
            ObjectErrorData err = null;
            alObjErrors = new List<ObjectErrorData> ();
            List<String> alSaveRevertFiles = new List<string> (); // MSDEV Performance

            // DB Connection
            IDatabaseProvider provider;
            provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName ( dbInfo.dbProviderName );
            if ( provider == null ) {
                throw new Exception ( "No database provider configured!" );
            }

            // DB Connection
            string sDbConnectString = provider.GetDbConnectionString ( dbInfo, dbInfo.dbDatabase );
            using ( IDbConnection dbConn = provider.GetDbConnecttion ( sDbConnectString ) ) {
                if ( dbConn != null ) {
                    dbConn.Open ();
                }
                // One actions object serves the whole loop and shares the open connection.
                // FinishActions in the finally block closes it even when the loop throws.
                RepositoryActions repoActions = new RepositoryActions ( provider, dbConn, dbInfo );

                // Commit all modifications
                try {
                    // Pre-commit task
                    int iProgress = -1;         // Forces report start
                    int iActionIndex = 0;
                    int iActionAll = alObjects.Count;

                    Globals.ShowStatusMsg ( LangUtils.GetResString ( "commitStarted" ) );
                    worker.ReportProgress ( 0 ); // For Msg only

                    foreach ( ObjectData obj in alObjects ) {
                        // Cancel work if requested
                        if ( worker.CancellationPending ) {
                            // The exception is caught below and shown like any error.
                            // FinishActions and the config saves after the using block still run,
                            // so objects processed before the cancel keep their saved state.
                            throw new OperationCanceledException ();
                        }

                        // Process commit information
                        if ( dtUpdateStatRefresh.Second != DateTime.Now.Second ) {
                            dtUpdateStatRefresh = DateTime.Now;
                            string sStatusMsg = obj.ToString ();
                            // The worker runs off the UI thread, so the dialog is updated through
                            // the main form's Invoke. Invoke blocks this loop until UpdateProgress
                            // returns.
                            Globals.mainForm.Invoke ( new UpdateProgressHandler ( UpdateProgress ), 
                                                     dlgProgress, sStatusMsg, iActionIndex );
                        }

                        // Dispatch actions
                        FolderData folder = NavUtils.GetFolder ( rootFolder, obj.ObjType, obj.CompanyName );
                        // A missing folder ends the whole remaining loop, not just this object,
                        // because the exception is caught outside the foreach.
                        if ( folder == null ) {
                            throw new Exception ( "Folder not found for object: " + obj.ToString () );
                        }

                        switch ( (ObjAction) obj.Action ) {
                            // ADDTO_DB, ADDTO_FS - per object: ADD
                            case ObjAction.ADDTO_DB:
                                err = repoActions.AddToDatabase ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.ADDTO_FS:
                                err = repoActions.AddToRepository ( folder, obj, rootFolder );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;

                            // REMOVE_DB, REMOVE_FS - per object: DELETE
                            case ObjAction.REMOVE_DB:
                                err = repoActions.RemoveFromDatabase ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.REMOVE_FS:
                                err = repoActions.RemoveFromRepository ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.REMOVE_CFG:
                                err = repoActions.RemoveFromConfig ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;

                            // MODIFY_DB, MODIFY_FS - per object: STORE
                            case ObjAction.MODIFY_DB:
                                err = repoActions.ModifyDatabaseObj ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.MODIFY_FS:
                                err = repoActions.ModifyRepositoryObj ( folder, obj, rootFolder, false );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;

                            // RENAME_DB, RENAME_FS - per object: RENAME
                            case ObjAction.RENAME_DB:
                                err = repoActions.RenameDatabaseObj ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.RENAME_FS:
                                err = repoActions.RenameRepositoryObj ( folder, obj, rootFolder );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;

                            // MODIFY_AND_RENAME_DB, MODIFY_AND_RENAME_FS - combined actions
                            case ObjAction.MODIFY_AND_RENAME_DB:
                                err = repoActions.ModifyAndRenameDatabaseObj ( folder, obj );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;
                            case ObjAction.MODIFY_AND_RENAME_FS:
                                err = repoActions.ModifyAndRenameRepositoryObj ( folder, obj, rootFolder );
                                if ( err != null ) {
                                    alObjErrors.Add ( err );
                                }
                                break;

                            // REVERT - if unavailable to storage, revert it
                            case ObjAction.REVERT: {
                                    List<ObjectData> alRevertObj = new List<ObjectData> ();
                                    alRevertObj.Add ( obj );
                                    // SaveConfig is false - configs are saved once after the whole commit
                                    List<ObjectErrorData> alRevertErr = RevertToCommitted ( dbInfo, rootFolder, alRevertObj, false, 
                                                                          null, null );
                                    if ( alRevertErr.Count > 0 ) {
                                        alObjErrors.AddRange ( alRevertErr );
                                    }
                                    err = alRevertErr.Count > 0 ? alRevertErr[0] : null;
                                    // The action is set to REVERTED before the count below, so a
                                    // reverted object is treated as an action done rather than
                                    // DO_NOTHING.
                                    obj.Action = (int) ObjAction.REVERTED;
                                }
                                break;

                            // DEFAULT - exception it anything else was selected
                            default:
                                // The order of case labels does not matter in C#. DO_NOTHING and
                                // RESOLVE_CONFLICT below are still matched.
                                throw new Exception ( "Unknown action: " + obj.Action );

                            // DO_NOTHING, RESOLVE_CONFLICT - nothing to do
                            case ObjAction.DO_NOTHING:
                                break;
                            case ObjAction.RESOLVE_CONFLICT:
                                break;
                        }

                        // Count actions done ok/not
                        if ( obj.Action != (int) ObjAction.DO_NOTHING &&
                             obj.Action != (int) ObjAction.RESOLVE_CONFLICT ) {
                            // Warnings count as success, so the object is marked committed and its
                            // files are queued for saving.
                            if ( err == null || err.IsWarningOnly ) {
                                obj.SetObjectAsCommitted ();

                                // MSDEV - Performance
                                // MSDEV - Saves now global - after done commit
                                string sFileContent = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameBlob ();
                                if ( File.Exists ( sFileContent ) ) {
                                    alSaveRevertFiles.Add ( sFileContent );
                                }
                                sFileContent = folder.LocalPath + Path.DirectorySeparatorChar + obj.GetObjFileNameText ();
                                if ( File.Exists ( sFileContent ) ) {
                                    alSaveRevertFiles.Add ( sFileContent );
                                }
                                // Only objects counted as committed are returned, so objects with
                                // errors or no action are left out.
                                alModObjects.Add ( obj );
                            }
                        }
                        ++iActionIndex;

                        // Report progress (repository scan page progress bar)
                        int iPercent = (int) Math.Round ( ( iActionIndex * 100.0 ) / iActionAll );
                        if ( iPercent != iProgress ) {
                            // Report new progress - not data
                            iProgress = iPercent;
                            worker.ReportProgress ( iPercent, obj );
                        }

                        // Report progress data for main progress dialog (active dialog)
                        if ( dtUpdateStatRefresh.Second != DateTime.Now.Second ) {
                            dtUpdateStatRefresh = DateTime.Now;
                            string sStatusMsg = obj.ToString ();
                            Globals.mainForm.Invoke ( new UpdateProgressHandler ( UpdateProgress ), 
                                                     dlgProgress, sStatusMsg, iActionIndex );
                        }
                    }
                } catch ( Exception ex ) {
                    // Errors and cancellation are shown to the user here instead of being
                    // rethrown, so the caller always receives the list of objects that did
                    // succeed.
                    Globals.ShowError ( ex );
                } finally {
                    // Close repository actions safely
                    repoActions.FinishActions ();
                    repoActions = null;
                }
            }

            // Save folders xml - correct Modified flag
            SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );

            string sSaveXmlFile;
            // The global objects xml is written only if at least one committed object had a blob
            // or text file in its folder.
            if ( alSaveRevertFiles.Count > 0 ) {
                sSaveXmlFile = ObjXmlWriter.SaveAllObjectsXml ( rootFolder );
                alSaveRevertFiles.Add ( sSaveXmlFile );
            }

            worker.ReportProgress ( 0 ); // For Msg only
            Globals.ShowStatusMsg ( LangUtils.GetResString ( "commitFinished" ) );

            return alModObjects;
        }

        /// <summary>
        /// Revert objects from DB.
        /// </summary>
        /// <param name="dbInfo">Information about DB provider, Database or AutoSelected objects</param>
        /// <param name="rootFolder">Folders with objects to revert - uncommitted - to reselected list</param>
        /// <param name="alObjects">If chosen to revert actions objects from db (override DB object with FS)</param>
        /// <param name="bSaveConfigs">Flag to save repository config!</param>
        /// <param name="worker">Process abort notification/info</param>
        /// <param name="dlgProgress">Window handle used in actions to auto-close if asked</param>
        internal static List<ObjectErrorData> RevertToCommitted ( DatabaseInfo dbInfo, FolderData rootFolder,
            List<ObjectData> alObjects, bool bSaveConfigs, BackgroundWorker worker, RepoScanDialog dlgProgress )
        {
            List<ObjectErrorData> alRevertErr;

            // Progress and cancellation are handled by ReverterActions using the worker and dialog
            // passed in.
            alRevertErr = ReverterActions.RevertToCommittedObjects ( alObjects, rootFolder, 
                                dbInfo, worker, dlgProgress );

            // Save folders xml - correct Modified flag
            if ( bSaveConfigs ) {
                List<String> alSaveRevertFiles = new List<string> ();

                SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );
                // MSDEV - Performance - Save RevertXmlFiles and temporary files backups (which elsewhere are saved immediately)
                string sSaveXmlFile;
                sSaveXmlFile = ObjXmlWriter.SaveAllObjectsXml ( rootFolder );
                alSaveRevertFiles.Add ( sSaveXmlFile );
            }

            // A null worker means the call came from within CommitActions, which reports its own
            // progress and status.
            if ( worker != null ) {
                worker.ReportProgress ( 0 ); // For Msg only
                Globals.ShowStatusMsg ( LangUtils.GetResString ( "revertFinished" ) );
            }

            return alRevertErr;
        }

        /// <summary>
        /// Revert objects from Archive to Repository.
        /// </summary>
        /// <param name="dbInfo">Information about DB provider, Database or AutoSelected objects</param>
        /// <param name="rootFolder">Folders with objects to revert - uncommitted - to reselected list</param>
        /// <param name="alObjects">If chosen to revert actions objects from db (override DB object with FS)</param>
        /// <param name="sZipFile">Archive file from which objects were to be restored</param>
        /// <param name="bSaveConfigs">Flag to save repository config!</param>
        /// <param name="worker">Process abort notification/info</param>
        /// <param name="dlgProgress">Window handle used in actions to auto-close if asked</param>
        internal static List<ObjectErrorData> RevertToArchive ( DatabaseInfo dbInfo, FolderData rootFolder,
            List<ObjectData> alObjects, string sZipFile, bool bSaveConfigs, BackgroundWorker worker, 
            RepoScanDialog dlgProgress )
        {
            List<ObjectErrorData> alRevertErr;

            // Objects are restored from the given archive file. Progress and cancellation are
            // handled inside ReverterActions.
            alRevertErr = ReverterActions.RevertArchiveObjects ( alObjects, rootFolder, dbInfo, sZipFile, 
                                                                 worker, dlgProgress );

            // Save folders xml - correct Modified flag
            if ( bSaveConfigs ) {
                List<String> alSaveRevertFiles = new List<string> ();

                SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );
                // MSDEV - Performance - Save RevertXmlFiles and temporary files backups (which elsewhere are saved immediately)
                string sSaveXmlFile;
                sSaveXmlFile = ObjXmlWriter.SaveAllObjectsXml ( rootFolder );
                alSaveRevertFiles.Add ( sSaveXmlFile );
            }

            if ( worker != null ) {
                worker.ReportProgress ( 0 ); // For Msg only
                Globals.ShowStatusMsg ( LangUtils.GetResString ( "revertFinished" ) );
            }

            return alRevertErr;
        }

        /// <summary>
        /// Method to handle actions queued for UpdateOnly operations for commitable repositories.<br/>
        /// This method stores all selected objects modified in the repository.
        /// </summary>
        /// <param name="alObjects">Selected objects to check, update and store</param>
        /// <param name="alObjErrors">List of commit errors - to be returned by this method</param>
        /// <param name="worker">Background Worker for committing</param>
        /// <param name="dlgProgress">Progress Dialog for direct updates</param>
        internal static void UpdateUnchangedRepoObjs ( DatabaseInfo dbInfo, FolderData rootFolder,
            List<ObjectData> alObjects, out List<ObjectErrorData> alObjErrors, 
            BackgroundWorker worker, RepoScanDialog dlgProgress )
        {
            ObjectErrorData err = null;
            alObjErrors = new List<ObjectErrorData> ();

            // DB Connection
            IDatabaseProvider provider;
            provider = DatabaseProviderFactory.GetDatabaseProviderByDescrName ( dbInfo.dbProviderName );
            if ( provider == null ) {
                throw new Exception ( "No database provider configured!" );
            }

            string sDbConnectString = provider.GetDbConnectionString ( dbInfo, dbInfo.dbDatabase );
            using ( IDbConnection dbConn = provider.GetDbConnecttion ( sDbConnectString ) ) {
                if ( dbConn != null ) {
                    dbConn.Open ();
                }
                // As in CommitActions, FinishActions in the finally block closes the actions
                // object even if the loop throws.
                RepositoryActions repoActions = new RepositoryActions ( provider, dbConn, dbInfo );

                // Commit all modifications
                try {
                    // Pre-commit task
                    int iProgress = -1;         // Forces report start
                    int iActionIndex = 0;
                    int iActionAll = alObjects.Count;

                    Globals.ShowStatusMsg ( LangUtils.GetResString ( "commitUpdateOnlyStarted" ) );
                    worker.ReportProgress ( 0 ); // For Msg only

                    foreach ( ObjectData obj in alObjects ) {
                        // Cancel work if requested
                        if ( worker.CancellationPending ) {
                            throw new OperationCanceledException ();
                        }

                        // Process only unchanged objects
                        if ( obj.Status == (int) ObjStatus.UNCHANGED ) {
                            // Dispatch actions
                            FolderData folder = NavUtils.GetFolder ( rootFolder, obj.ObjType, obj.CompanyName );
                            if ( folder == null ) {
                                throw new Exception ( "Folder not found for object: " + obj.ToString () );
                            }

                            // This passes true, unlike the MODIFY_FS path in CommitActions, which
                            // passes false.
                            err = repoActions.ModifyRepositoryObj ( folder, obj, rootFolder, true );
                            if ( err != null ) {
                                alObjErrors.Add ( err );
                            }

                            // Counting only repo commit actions
                            ++iActionIndex;

                            // Report progress (repository scan page progress bar)
                            int iPercent = (int) Math.Round ( ( iActionIndex * 100.0 ) / iActionAll );
                            if ( iPercent != iProgress ) {
                                // Report new progress - not data
                                iProgress = iPercent;
                                worker.ReportProgress ( iPercent, obj );
                            }

                            // Report progress data for main progress dialog (active dialog)
                            if ( dtUpdateStatRefresh.Second != DateTime.Now.Second ) {
                                dtUpdateStatRefresh = DateTime.Now;
                                string sStatusMsg = obj.ToString ();
                                Globals.mainForm.Invoke ( new UpdateProgressHandler ( UpdateProgress ), 
                                                         dlgProgress, sStatusMsg, iActionIndex );
                            }
                        } // if Modified

                    }   // foreach
                } catch ( Exception ex ) {
                    Globals.ShowError ( ex );
                } finally {
                    // Close repository actions safely
                    repoActions.FinishActions ();
                    repoActions = null;
                }
            }

            // Commiting just modified FS objects so there can't be changes on file system
            ClearSaveFolderConfigFlags(rootFolder);

            worker.ReportProgress ( 0 ); // For Msg only
            Globals.ShowStatusMsg ( LangUtils.GetResString ( "commitUpdateOnlyFinished" ) );
        }

        #endregion

        #region Global Methods for Rename/Copy/Delete Repository Objects

        /// <summary>
        /// Rename repository objects with confirmations and name checks.<br/><br/>
        /// Copy/create any repository files to new name and remove unneeded file to serve NAV Object Designer
        /// "Save As" equivalence (Copy to new name).
        /// </summary>
        /// <param name="dbInfo">DB Connection properties</param>
        /// <param name="rootFolder">Repository root folder object</param>
        /// <param name="alObjects">Selected objects to modify/rename</param>
        /// <param name="alObjErrors">Erors encountered during modifications</param>
        internal static List < ObjectData > RenameOrCopyRepoObjects ( DatabaseInfo dbInfo, 
            FolderData rootFolder, List<ObjectData> alObjects, bool bCopyToObject, 
            out List<ObjectErrorData> alObjErrors )
        {
            RepositoryActions repoActions;
            FolderData folder;
            ObjectErrorData err;
            RenameCopyDialog dlgRename;
            List<ObjectData> alModObjects = new List<ObjectData> ();
            alObjErrors = new List<ObjectErrorData> ();
            List<String> alSaveRevertFiles = new List<string> (); // MSDEV Performance

            // Create repository actions class
            repoActions = new RepositoryActions ( null, null, dbInfo );

            // Process rename action one by one with confirmation
            folder = null;
            foreach ( ObjectData obj in alObjects ) {
                // Objects that exist only on DB are skipped without an error.
                if ( obj.IsExistOnFS ) {
                    try {
                        // Dispatch actions
                        folder = NavUtils.GetFolder ( rootFolder, obj.ObjType, obj.CompanyName );
                        if ( folder == null ) {
                            throw new Exception ( "Folder not found for object: " + obj.ToString () );
                        }

                        // Rename options
                        dlgRename = new RenameCopyDialog ( obj, bCopyToObject, dbInfo );
                        if ( dlgRename.ShowDialog ( Globals.mainForm ) != DialogResult.OK ) {
                            // Cancelling the dialog stops all remaining objects. Objects already
                            // renamed or copied are kept, and their folder configs are still saved
                            // below.
                            dlgRename.Dispose ();
                            break;
                        }
                        dlgRename.Dispose ();

                        // Rename/Copy
                        ObjectData objNested = obj;
                        if ( !bCopyToObject ) {
                            err = repoActions.RenameRepositoryObj ( folder, objNested, rootFolder );
                            // MSDEV Rename.Renaming finished okay setting this flag
                            objNested.IsRenamedOnFS = true;
                        } else {
                            err = repoActions.CopyRepositoryObj ( folder, obj, rootFolder, alSaveRevertFiles, out objNested ); // MSDEV Performance
                        }
                        if ( objNested != null ) {
                            // Set previous state to ObjectCommitted
                            objNested.StatusCommitted = objNested.Status;
                            // A rename is recorded as a repository modification and a copy as a
                            // repository addition.
                            objNested.ActionCommitted = !bCopyToObject ? (int) ObjAction.MODIFY_FS : (int) ObjAction.ADDTO_FS;
                            // Check if select status and action fits (not needed in rename functions)
                            objNested.SetStatusAndAction ();

                            // MSDEV Performance
                            objNested.ExistedBefore = true;

                            alModObjects.Add ( objNested );
                        }
                    } catch ( Exception ex ) {
                        err = repoActions.CreateError ( folder, obj, ex.Message, ex );
                    }

                    // Process errors
                    if ( err != null ) {
                        alObjErrors.Add ( err );
                    }
                }
            }

            // Close class
            repoActions.FinishActions ();
            repoActions = null;

            SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );

            Globals.ShowStatusMsg ( LangUtils.GetResString ( "actionFinished" ) );

            return alModObjects;
        }

        /// <summary>
        /// Delete repository objects.
        /// </summary>
        /// <param name="dbInfo">DB Connection properties</param>
        /// <param name="rootFolder">Repository root folder object</param>
        /// <param name="alObjects">Selected objects to delete</param>
        /// <param name="alObjErrors">Erors encountered during operation</param>
        internal static List < ObjectData > DeleteRepoObjects ( DatabaseInfo dbInfo, 
            FolderData rootFolder, List<ObjectData> alObjects, out List<ObjectErrorData> alObjErrors )
        {
            RepositoryActions repoActions;
            FolderData folder;
            ObjectErrorData err;
            List<ObjectData> alModObjects = new List<ObjectData> ();
            alObjErrors = new List<ObjectErrorData> ();
            List<String> alSaveRevertFiles = new List<string> (); // MSDEV Performance

            // Create repository actions class
            repoActions = new RepositoryActions ( null, null, dbInfo );

            // Delete all
            bool bSaveConfigForce = false;
            folder = null;
            foreach ( ObjectData obj in alObjects ) {
                // Objects that exist only on DB are skipped without an error.
                if ( obj.IsExistOnFS ) {
                    try {
                        // Dispatch actions
                        folder = NavUtils.GetFolder ( rootFolder, obj.ObjType, obj.CompanyName );
                        if ( folder == null ) {
                            throw new Exception ( "Folder not found for object: " + obj.ToString () );
                        }

                        // Delete from repository
                        err = repoActions.RemoveFromRepository ( folder, obj );

                        // Process errors
                        if ( err == null ) {
                            // Set repo status to committed
                            obj.StatusCommitted = obj.Status;
                            obj.ActionCommitted = (int) ObjAction.REMOVE_FS;

                            // Check if select status and action fits
                            obj.SetStatusAndAction ();

                            // Remove configuration from folder xml
                            if ( obj.Action == (int) ObjAction.REMOVE_CFG ) {
                                repoActions.RemoveFromConfig ( folder, obj );
                                bSaveConfigForce = true;
                            }

                            // MSDEV Performance
                            obj.ExistedBefore = true;

                            alModObjects.Add ( obj );
                        }
                    } catch ( Exception ex ) {
                       err = repoActions.CreateError ( folder, obj, ex.Message, ex );
                    }

                    // Process errors
                    if ( err != null ) {
                        alObjErrors.Add ( err );
                    }
                }
            }

            // Close class
            repoActions.FinishActions ();
            repoActions = null;

            SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );

            // Save all objects xml if configuration was removed
            if ( bSaveConfigForce ) {
                string sSaveXmlFile = ObjXmlWriter.SaveAllObjectsXml ( rootFolder );
                alSaveRevertFiles.Add ( sSaveXmlFile );
            }

            Globals.ShowStatusMsg ( LangUtils.GetResString ( "actionFinished" ) );

            return alModObjects;
        }

        #endregion

        #region Global Methods for Repo.xml - config file

        /// <summary>
        /// This returns true at the first flagged folder. Like the other config methods, it looks
        /// at only two folder levels below the root.
        /// </summary>
        internal static bool IsToSaveFolderConfigs ( FolderData rootFolder )
        {
            foreach ( FolderData fdObj in rootFolder.Folders ) {
                if ( fdObj.IsToSaveFolderXml ) {
                    return true;
                } else {
                    foreach ( FolderData fdSub in fdObj.Folders ) {
                        if ( fdSub.IsToSaveFolderXml ) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal static void SaveFolderConfigs ( FolderData rootFolder, DatabaseInfo dbInfo, bool bSaveLocalConfig,
            bool bSaveRepoConfigs, bool bSaveRevertConfigs )
        {
            List<String> alSaveRevertFiles = new List<string> ();       // Beacuse lower layers require list

            // Optimization - Save only info updates
            if ( bSaveRepoConfigs ) {
                // Reflect repository folder xml changes - Update/Optimize Repo.xml files
                SaveChangedFolderConfigs ( rootFolder, alSaveRevertFiles );
            } else { 
                ClearSaveFolderConfigFlags( rootFolder ); // Reset any update flags requested outside
            }

            // Optimization - Save localn config after we know it we'll be masively updated
            if ( bSaveLocalConfig ) {
                // Save global objects xml - Save whole list of repository objects
                string sSaveXmlFile = ObjXmlWriter.SaveAllObjectsXml ( rootFolder ); //MSDEV Optimization
                alSaveRevertFiles.Add ( sSaveXmlFile );
            }
        }

        /// <summary>
        /// Only the root's folders and their direct subfolders are cleared.
        /// </summary>
        internal static void ClearSaveFolderConfigFlags ( FolderData rootFolder )
        {
            foreach ( FolderData folder in rootFolder.Folders ) {
                folder.IsToSaveFolderXml = false;
                foreach ( FolderData folderChild in folder.Folders ) {
                    folderChild.IsToSaveFolderXml = false;
                }
            }
        }

        /// <summary>
        /// Each folder is saved independently. A failure is only logged and leaves that folder's
        /// flag set, so a later save tries it again while the other folders are still written.
        /// </summary>
        internal static void SaveChangedFolderConfigs ( FolderData rootFolder, List<String> alSaveRevertFiles )
        {
            string sSaveXmlFile;

            // Save Repo.xml / Repo.revert.xml files
            foreach ( FolderData folder in rootFolder.Folders ) {
                if ( folder.IsToSaveFolderXml ) {
                    // Save folder XML
                    try {
                        sSaveXmlFile = ObjXmlWriter.SaveFolderObjectsXml ( folder );
                        alSaveRevertFiles.Add ( sSaveXmlFile );
                        // The flag is cleared only after a successful write.
                        folder.IsToSaveFolderXml = false;
                    } catch ( Exception ex ) {
                        Globals.LogError ( ex ); // MSDEV .NET - Changed
                    }
                }
                // Run optimizations for folders/subfolders
                foreach ( FolderData folderChild in folder.Folders ) {
                    if ( folderChild.IsToSaveFolderXml ) {
                        // Save folder XML
                        try {
                            sSaveXmlFile = ObjXmlWriter.SaveFolderObjectsXml ( folderChild );
                            alSaveRevertFiles.Add ( sSaveXmlFile );
                            // The flag is cleared only after a successful write.
                            folderChild.IsToSaveFolderXml = false;
                        } catch ( Exception ex ) {
                            Globals.LogError ( ex ); // MSDEV .NET - Changed
                        }
                    }
                }
            }
        }

        #endregion

        #region Global Methods for handling errors

        /// <summary>
        /// Global function that progress dialog update progress.
        /// </summary>
        /// <param name="dlgProgress"></param>
        /// <param name="sMessage"></param>
        /// <param name="iIndex"></param>
        private static void UpdateProgress ( RepoScanDialog dlgProgress, string sMessage, int iIndex )
        {
            // Runs on the UI thread through Invoke. Errors are shown here instead of propagating
            // back through Invoke into the worker loop, where they would end the whole commit.
            try {
                if ( dlgProgress != null ) {
                    dlgProgress.SetMessage ( sMessage );
                    dlgProgress.SetProgress ( iIndex );
                }
            } catch ( Exception ex ) {
                Globals.ShowError ( ex );
            }
        }

        #endregion
    }
}
