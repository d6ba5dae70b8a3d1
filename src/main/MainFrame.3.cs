/*
 * Event handlers behind the main form's object and history menus, plus the handlers of its scan,
 * grid and export background workers. Grid rows and output-tree nodes carry ObjectData or
 * HistoryActionData in their Tag, and these handlers read them to do one of three things: write
 * temporary files and compare them with ShowTextDiff; call RepositoryLogic and record the result
 * with AddToOutput; or start a worker with a RepoScanDialog as its progress window. Rename, copy
 * and delete start workerScan when at least one object succeeds, and that worker's completion
 * handler rebuilds the screen. The scan and export workers share the bWorkerProgress flag: each
 * DoWork sets it, and each RunWorkerCompleted clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using System.Resources;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.database;
using melremex.navrepo.diffengine;
using melremex.navrepo.settings;
using melremex.navrepo.database.objects;
using melremex.navrepo.tools;
using melremex.navrepo.logic;
using System.Xml.Serialization;

namespace melremex.navrepo.main
{
    public partial class MainFrame : Form
    {

        //
        // main objects menu item events ---------------------------------------------------
        //

        void menuObjectsViewChanges_Click(object sender, EventArgs e)
        {
            // Compares the selected object's repository file with its current definition in the
            // database. The wait cursor is set first so that it covers the database read.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;
                ObjectData objTmp = GetSelectedObject();
                if (objTmp == null) return;
                FolderData folder = NavUtils.GetFolder(rootFolder, objTmp.ObjType,objTmp.CompanyName);
                if (folder == null) throw new Exception("Folder not found for object: " + objTmp.ToString());

                // The repository copy lives in the local folder that matches the object's type and
                // company, under the file name the object produces for itself.
                string sSourceFile = folder.LocalPath + Path.DirectorySeparatorChar + objTmp.GetObjFileNameText();
                // GetTempFileName creates an empty file. If the object does not exist on the
                // database, nothing is written to it, so the repository text is compared against
                // an empty file.
                string sDestFile = Path.GetTempFileName();

                try
                {
                    // save db definiton into temp file
                    if (objTmp != null && objTmp.IsExistOnDB)
                    {
                        string sObjDef = RepositoryActions.GetObjectDef(objTmp, info);
                        File.WriteAllText(sDestFile, sObjDef, Encoding.UTF8);
                    }
                    // The cursor is restored before the diff is displayed, so the wait cursor
                    // covers only the definition read.
                    Cursor.Current = Cursors.Default;
                    ShowTextDiff(sSourceFile, sDestFile, DiffEngineLevel.SlowPerfect,objTmp);
                }
                finally
                {
                    // The temp file is deleted even when the definition read or ShowTextDiff throws.
                    File.Delete(sDestFile);
                }
            }
            catch(Exception ex)
            {
                // The cursor is reset here as well, because an exception skips the reset before
                // ShowTextDiff.
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the log dialog for the selected grid object. The dialog covers the period from the
        /// first recorded history date up to now.
        /// </summary>
        void menuObjectsViewLog_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;
                ObjectData objTmp = GetSelectedObject();
                if (objTmp == null) return;
                DateTime dtFirstDate = HistoryLogic.GetFirstHistoryDate(info);
                ObjectLogDialog dlgLog = new ObjectLogDialog(objTmp, dtFirstDate, DateTime.Now, info, rootFolder);
                dlgLog.ShowDialog(this);
                dlgLog.Dispose();
                // Reverts done inside the dialog change repository and history state. Only in that
                // case are the screen and the output tree rebuilt.
                if (dlgLog.HaveObjectsReverted)
                {
                    RebuildScreen(false, true);
                    RebuildOutput();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Each action menu item below passes a single ObjAction value to
        /// ChangeActionOfSelectedRows, which applies it to every selected grid row.
        /// </summary>
        void menuObjectActionAddDB_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.ADDTO_DB);
        }

        void menuObjectActionAddRepository_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.ADDTO_FS);
        }

        void menuObjectActionModifyDB_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.MODIFY_DB);
        }

        void menuObjectActionModifyRepository_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.MODIFY_FS);
        }

        void menuObjectActionRemoveDB_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.REMOVE_DB);
        }

        void menuObjectActionRemoveRepository_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.REMOVE_FS);
        }

        void menuObjectActionRemoveConfig_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.REMOVE_CFG);
        }

        void menuObjectActionRenameDB_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.RENAME_DB);
        }

        void menuObjectActionRenameRepository_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.RENAME_FS);
        }

        void menuObjectActionModifyRenameDatabase_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.MODIFY_AND_RENAME_DB);
        }

        void menuObjectActionModifyRenameRepository_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.MODIFY_AND_RENAME_FS);
        }

        void menuObjectActionRevert_Click(object sender, EventArgs e)
        {
            ChangeActionOfSelectedRows(ObjAction.REVERT);
        }

        /// <summary>
        /// Renames the selected objects in the repository, logs the renamed ones to the output
        /// tree, and rescans if any were renamed.
        /// </summary>
        void menuObjectsRename_Click(object sender, EventArgs e)
        {
            try
            {
                // The busy check comes first because this handler may start workerScan, and that
                // worker cannot run twice at once.
                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                List<ObjectData> alSelObj = GetSelectedObjects();
                if (alSelObj.Count == 0) return;

                // rename in repository
                List<ObjectErrorData> alErrors;
                // The false flag selects renaming. The copy handler passes true to the same call.
                // Objects that fail are returned through alErrors instead of stopping the whole
                // batch.
                List<ObjectData> alSuccess = RepositoryLogic.RenameOrCopyRepoObjects(info, rootFolder, alSelObj,
                    false, out alErrors);
                // add to output tree
                AddToOutput(LogAction.RENAME, alSuccess, null, null);

                // rescan if there were objects renamed
                if (alSuccess.Count > 0)
                {
                    // The progress dialog is the worker's argument, and workerScan_DoWork closes
                    // it in its finally block, whatever the outcome.
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress);
                }

                // show list of errors
                if (alErrors.Count > 0)
                {
                    // The error list is shown after the rescan has been started, so the scan runs
                    // in the background while this modal dialog is open.
                    ObjectErrorsDialog dlgList = new ObjectErrorsDialog(alErrors);
                    dlgList.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Same flow as renaming, but the true flag makes RenameOrCopyRepoObjects copy the objects,
        /// and the output entries are logged as COPYTO.
        /// </summary>
        void menuObjectsCopyTo_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                List<ObjectData> alSelObj = GetSelectedObjects();
                if (alSelObj.Count == 0) return;

                // copy to repository
                List<ObjectErrorData> alErrors;
                List<ObjectData> alSuccess = RepositoryLogic.RenameOrCopyRepoObjects(info, rootFolder, alSelObj, 
                    true, out alErrors);
                // add to output tree
                AddToOutput(LogAction.COPYTO, alSuccess, null, null);

                // rescan if there were objects copied
                if (alSuccess.Count > 0)
                {
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress);
                }

                // show list of errors
                if (alErrors.Count > 0)
                {
                    ObjectErrorsDialog dlgList = new ObjectErrorsDialog(alErrors);
                    dlgList.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Deletes the selected objects from the repository after the user confirms, then rescans
        /// so the folder tree and the grid drop the deleted objects.
        /// </summary>
        void menuObjectsDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                List<ObjectData> alSelObj = GetSelectedObjects();
                if (alSelObj.Count == 0) return;
                // Nothing is deleted or logged unless the user confirms.
                bool bDelete = Globals.AskAreYouSure();
                if (!bDelete) return;           //      user cancel on confirm dialog

                List<ObjectErrorData> alErrors;
                // As with rename, only the objects that succeed are logged and counted toward the
                // rescan. The failures are collected for the error dialog.
                List<ObjectData> alSuccess = RepositoryLogic.DeleteRepoObjects(info, rootFolder, alSelObj,
                    out alErrors);
                // add to output tree
                AddToOutput(LogAction.DELETE, alSuccess, null, null);
                // rescan causes to refresh the folders and object grid
                // if there were objects deleted
                if (alSuccess.Count > 0)
                {
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress);
                }

                // show list of errors
                if (alErrors.Count > 0)
                {
                    ObjectErrorsDialog dlgList = new ObjectErrorsDialog(alErrors);
                    dlgList.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Adds the selected objects to the ignore list, saves the list, and rebuilds the screen.
        /// No worker is started, so this handler has no busy check.
        /// </summary>
        void menuObjectsIgnore_Click(object sender, EventArgs e)
        {
            try
            {
                List<ObjectData> alSelObj = GetSelectedObjects();
                if (alSelObj.Count == 0) return;

                // ask user confirmation
                string sMsg = string.Format(LangUtils.GetResString("ignoreConfirmObjects"),
                    alSelObj.Count);
                // The confirmation text is formatted with the number of selected objects.
                bool bIgnore = Globals.ShowQuestion(sMsg);
                if (!bIgnore) return;
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();

                // add selected objects to ignored objects list
                ignoreManager.AddIgnoredObjects(alSelObj);

                // The ignore list is saved before the screen is rebuilt, so the rebuild sees the
                // saved list.
                ignoreManager.SaveIgnoreObjsXml(rootFolder, info);

                // rebuild the screen to invalidate the ignored objects
                RebuildScreen(false, true);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        #region OUTPUT MENU EVENTS

        /// <summary>
        /// Sets up the output-tree context menu each time it opens. Whether an item is visible
        /// depends only on the selected node holding an ObjectData. Whether it is enabled also
        /// requires valid database settings.
        /// </summary>
        private void menuOutput_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();

                // first select the clicked node
                TreeNode selNode = this.treeOutput.SelectedNode;
                int iNodes = this.treeOutput.Nodes.Count;

                // Any node whose Tag is not an ObjectData hides these items, including history
                // action nodes.
                this.menuOutputViewChanges.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;
                this.menuOutputViewChangesToCurrent.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;
                this.menuOutputShowObjectLog.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;
                this.menuOutputFindObject.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;
                this.menuOutputRevertToObject.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;
                this.toolStripSeparator6.Visible = selNode != null && selNode.Tag != null &&
                    selNode.Tag is ObjectData;

                this.menuOutputViewChanges.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && selNode.Tag is ObjectData;
                this.menuOutputViewChangesToCurrent.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && selNode.Tag is ObjectData;
                this.menuOutputShowObjectLog.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && selNode.Tag is ObjectData;
                this.menuOutputFindObject.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && selNode.Tag is ObjectData;
                this.menuOutputRevertToObject.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && selNode.Tag is ObjectData;

                // The batch revert item is never hidden here. It is enabled for action nodes and
                // for object nodes, because its handler moves from an object node up to its parent
                // action node.
                this.menuOutputRevertToBatch.Enabled = info != null && info.IsValidInfo() &&
                    selNode != null && selNode.Tag != null && 
                    (selNode.Tag is HistoryActionData || selNode.Tag is ObjectData);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Compares the object's text at the selected history action with its text at the most
        /// recent action before it. The earlier action is looked up with a cut-off two seconds
        /// before the selected action's date: an action performed at 10:00:05 is searched with a
        /// cut-off of 10:00:03.
        /// </summary>
        private void menuOutputViewChanges_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;

                if (!(selNode.Tag is ObjectData)) return;
                ObjectData objData = (ObjectData)selNode.Tag;
                if (objData == null) return;
                // The parent of an object node is expected to hold the HistoryActionData of the
                // batch the object belongs to.
                HistoryActionData haData = (HistoryActionData)selNode.Parent.Tag;     // action date
                if (haData == null) return;

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;

                // read object from the last history action before the selected one on repository
                HistoryActionData haDataAdjusted = HistoryLogic.GetLastHistoryActionForObject(objData,
                    haData.DatePerformed.AddSeconds(-2), info);
                
                // save selected object to temp file
                string sSourceFile = Globals.GetAppTempDir(false);
                // GetAppTempDir gives a path that is used as a folder: the history text is written
                // into it and is deleted recursively in the finally block. If no text file is
                // produced, an empty temp file takes its place so the diff can still open.
                string sSourceLog = haData != null ? HistoryLogic.GetHistoryObjectText(haData, objData, info, rootFolder,
                    sSourceFile) : null;
                if (sSourceLog == null || sSourceLog.Length == 0)
                    sSourceLog = Path.GetTempFileName();

                // read the object text from the earlier history action
                string sDestFile = Globals.GetAppTempDir(false);
                // If there is no earlier action, the destination stays an empty file, and the
                // whole selected version is compared against nothing.
                string sDestLog = haDataAdjusted != null ? HistoryLogic.GetHistoryObjectText(haDataAdjusted, objData, info, 
                    rootFolder, sDestFile) : null;
                if (sDestLog == null || sDestLog.Length == 0)
                    sDestLog = Path.GetTempFileName();

                try
                {
                    Cursor.Current = Cursors.Default;
                    // The earlier version is passed as the first file and the selected version as
                    // the second.
                    ShowTextDiff(sDestLog, sSourceLog, DiffEngineLevel.SlowPerfect, objData);
                }
                finally
                {
                    // clean temp files and folders
                    File.Delete(sDestLog);
                    File.Delete(sSourceLog);
                    // The files are deleted first, then the two temporary folders, each only if it
                    // exists. This runs whether or not the diff succeeded.
                    if (Directory.Exists(sDestFile))
                        Directory.Delete(sDestFile, true);
                    if (Directory.Exists(sSourceFile))
                        Directory.Delete(sSourceFile, true);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Compares the object's text at the selected history action with its current definition in
        /// the database.
        /// </summary>
        private void menuOutputViewChangesToCurrent_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;

                if (!(selNode.Tag is ObjectData)) return;
                ObjectData objTmp = (ObjectData)selNode.Tag;
                if (objTmp == null) return;
                HistoryActionData haData = (HistoryActionData)selNode.Parent.Tag;     // action date
                if (haData == null) return;

                FolderData folder = NavUtils.GetFolder(rootFolder, objTmp.ObjType, objTmp.CompanyName);
                if (folder == null) throw new Exception("Folder not found for object: " + objTmp.ToString());
                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;

                // save selected object to temp file
                string sSourceFile = Globals.GetAppTempDir(false);
                string sSourceLog = haData != null ? HistoryLogic.GetHistoryObjectText(haData, objTmp, info, rootFolder,
                    sSourceFile) : null;
                // If no history text was produced, an empty temp file stands in for it.
                if (sSourceLog == null || sSourceLog.Length == 0)          // still not found?
                    sSourceLog = Path.GetTempFileName();
                string sDestFile = Path.GetTempFileName();

                try
                {
                    // save db definiton into temp file
                    ObjectData objDB = NavUtils.GetObjectData(rootFolder, objTmp.ObjType, objTmp.CompanyName, objTmp.ObjID);
                    // The current database state comes from looking the object up again in
                    // rootFolder by type, company and ID, not from the ObjectData held by the
                    // history node. If that lookup finds nothing on the database, the destination
                    // file stays empty.
                    if (objDB != null && objDB.IsExistOnDB)
                    {
                        string sObjDef = RepositoryActions.GetObjectDef(objDB, info);
                        File.WriteAllText(sDestFile, sObjDef, Encoding.UTF8);
                    }
                    Cursor.Current = Cursors.Default;
                    ShowTextDiff(sSourceLog, sDestFile, DiffEngineLevel.SlowPerfect, objTmp);
                }
                finally
                {
                    // clean temp files and folders
                    File.Delete(sSourceLog);
                    if (Directory.Exists(sSourceFile))
                        Directory.Delete(sSourceFile, true);
                    // The destination temp file is deleted even when the definition read or the
                    // diff throws.
                    if (sDestFile != null && sDestFile.Length > 0)
                        File.Delete(sDestFile);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Same as the grid's log command, but for the object on the selected output-tree node.
        /// </summary>
        private void menuOutputShowObjectLog_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;

                if (!(selNode.Tag is ObjectData)) return;
                ObjectData objTmp = (ObjectData)selNode.Tag;
                if (objTmp == null) return;

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;
                DateTime dtFirstDate = HistoryLogic.GetFirstHistoryDate(info);
                ObjectLogDialog dlgLog = new ObjectLogDialog(objTmp, dtFirstDate, DateTime.Now, info, rootFolder);
                dlgLog.ShowDialog(this);
                dlgLog.Dispose();
                if (dlgLog.HaveObjectsReverted)
                {
                    RebuildScreen(false, true);
                    RebuildOutput();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Finds the object in the folder tree and grid by its type, company and ID.
        /// </summary>
        private void menuOutputFindObject_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;

                if (!(selNode.Tag is ObjectData)) return;
                ObjectData objData = (ObjectData)selNode.Tag;
                if (objData == null) return;

                FindAndSelectObject(objData.ObjType, objData.CompanyName, objData.ObjID);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Reverts a single object to its state at the selected history action. The object is
        /// wrapped in a one-element list so that it goes through the same workerRevert path as a
        /// batch revert.
        /// </summary>
        private void menuOutputRevertToObject_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;

                if (!(selNode.Tag is ObjectData)) return;
                ObjectData objTmp = (ObjectData)selNode.Tag;
                if (objTmp == null) return;
                HistoryActionData haData = (HistoryActionData)selNode.Parent.Tag;     // action date
                if (haData == null) return;

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;

                List<ObjectData> alObjects = new List<ObjectData>();
                alObjects.Add(objTmp);

                // The busy check runs after the node and settings checks, so an invalid selection
                // returns quietly instead of reporting that a worker is busy.
                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                string sMsg = string.Format(LangUtils.GetResString("revertConfirmObjects"),
                    alObjects.Count);
                bool bRevert = Globals.ShowQuestion(sMsg);
                if (!bRevert) return;           //      user cancel on confirm dialog

                // The progress bar's maximum is the number of objects to revert, which is 1 here.
                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.SetMaximum(alObjects.Count);
                dlgProgress.Show(this);

                WorkerRevertData arg = new WorkerRevertData();
                arg.alObjects = alObjects;
                arg.dlgProgress = dlgProgress;
                // The worker is given the zip file that belongs to the selected history action,
                // along with the object list and the progress dialog.
                arg.sZipFile = HistoryLogic.GetHistoryZipFile(haData, info);

                workerRevert.RunWorkerAsync(arg);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Reverts every object recorded in a history action. An object node can also start it; its
        /// parent action node is used instead.
        /// </summary>
        private void menuOutputRevertToBatch_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selNode = this.treeOutput.SelectedNode;
                if (selNode.Tag is ObjectData)
                    selNode = selNode.Parent;

                // After the step up to the parent, the node's Tag is cast to HistoryActionData.
                HistoryActionData haData = (HistoryActionData)selNode.Tag;
                List<ObjectData> alObjects = new List<ObjectData>();
                // The objects are copied into a new list before being handed to the worker.
                alObjects.AddRange(haData.Objects);

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) return;

                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                string sMsg = string.Format(LangUtils.GetResString("revertConfirmObjects"),
                    alObjects.Count);
                bool bRevert = Globals.ShowQuestion(sMsg);
                if (!bRevert) return;           //      user cancel on confirm dialog

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.SetMaximum(alObjects.Count);
                dlgProgress.Show(this);

                WorkerRevertData arg = new WorkerRevertData();
                arg.alObjects = alObjects;
                arg.dlgProgress = dlgProgress;
                arg.sZipFile = HistoryLogic.GetHistoryZipFile(haData, info);

                workerRevert.RunWorkerAsync(arg);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        #endregion


        /// <summary>
        /// Returns the single action shared by all selected rows that have one, or DO_NOTHING. Rows
        /// set to DO_NOTHING are skipped. For example, rows set to MODIFY_DB, DO_NOTHING and
        /// MODIFY_DB give MODIFY_DB, while MODIFY_DB followed by ADDTO_FS gives DO_NOTHING and ends
        /// the loop.
        /// </summary>
        private ObjAction GetActionOfSelectedRows()
        {
            ObjAction action = ObjAction.DO_NOTHING;

            foreach (DataGridViewRow dgRow in this.gridObjects.SelectedRows)
            {
                ObjectData objTmp = (ObjectData)dgRow.Tag;

                // set new action
                if (action != (ObjAction)objTmp.Action && objTmp.Action != (int)ObjAction.DO_NOTHING)
                {
                    if (action == ObjAction.DO_NOTHING)
                        action = (ObjAction)objTmp.Action;
                    else
                    {
                        // As soon as a second, different action is found, the loop stops and the
                        // selection is treated as having no common action.
                        action = ObjAction.DO_NOTHING;
                        break;
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Gives the chosen action to every selected row that does not already have it. Rows that
        /// already have it are left alone, so their dependent data is not reset. If a row throws,
        /// the loop stops, and rows already updated keep their new action.
        /// </summary>
        private void ChangeActionOfSelectedRows(ObjAction action)
        {
            try
            {
                foreach (DataGridViewRow dgRow in this.gridObjects.SelectedRows)
                {
                    ObjectData objTmp = (ObjectData)dgRow.Tag;

                    // set new action
                    if (action != (ObjAction)objTmp.Action)
                    {
                        // The action is set before SetActionDependentData is called, because that
                        // method works from the new action.
                        objTmp.Action = (int)action;

                        // set dependent data on action change
                        objTmp.SetActionDependentData();

                        // show new action in the grid
                        dgRow.Cells["colAction"].Value = NavUtils.GetActionDescription(objTmp.Action);
                    }
                }
            }
            catch (Exception e)
            {
                Globals.ShowError(e);
            }
        }

        /// <summary>
        /// Runs on the worker thread and scans the repository folders and objects into rootFolder.
        /// It sets bWorkerProgress, which workerScan_RunWorkerCompleted clears.
        /// </summary>
        private void workerScan_DoWork(object sender, DoWorkEventArgs e)
        {
            RepoScanDialog arg = (RepoScanDialog)e.Argument;
            try
            {
                // If a worker is already in progress, this exception reaches the completion
                // handler as e.Error.
                if (bWorkerProgress)
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                bWorkerProgress = true;

                Cursor.Current = Cursors.WaitCursor;
                if (workerScan.CancellationPending)
                    throw new OperationCanceledException();

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                // With invalid database settings the method returns normally, so the completion
                // handler still rebuilds the screen.
                if (info == null || !info.IsValidInfo()) return;

                RepositoryLogic.ScanFoldersAndObjects(info, rootFolder, ignoreManager, arg);

            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
            }
            catch (Exception)
            {
                // Other exceptions are rethrown, and BackgroundWorker hands them to
                // RunWorkerCompleted as e.Error.
                throw;
            }
            finally
            {
                // The progress dialog is closed on every outcome, including cancellation and
                // errors.
                if (arg != null)
                    arg.CloseDialog();
            }
        }

        /// <summary>
        /// Shows the reported percentage in the status bar. When an ObjectData is passed as the
        /// user state, its text is shown as the status message.
        /// </summary>
        private void workerScan_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Globals.ShowStatusProgress(e.ProgressPercentage);

            // object was passed as argument, show in percentage
            if (e.UserState != null && e.UserState is ObjectData)
            {
                ObjectData objData = (ObjectData)e.UserState;
                Globals.ShowStatusMsg(objData.ToString());
            }
        }

        private void workerScan_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag and the cursor are reset before the outcome is checked, so they are reset
            // even after cancellation or an error.
            bWorkerProgress = false;
            Cursor.Current = Cursors.Default;

            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    Globals.ShowError(e.Error);
                return;
            }

            try
            {
                // store selected folder to reselect it
                FolderData selFolder = null;
                // The selected folder is saved before RebuildScreen rebuilds the folder tree, so
                // that SelectFolder can select it again afterwards.
                if (treeFolders.SelectedNode != null)
                    selFolder = (FolderData)treeFolders.SelectedNode.Tag;

                RebuildScreen(true, false);
                SelectFolder(selFolder);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Fills the object grid for one folder on the worker thread. The folder arrives through
        /// the progress dialog's Argument. This worker neither checks nor sets bWorkerProgress.
        /// </summary>
        private void workerGrid_DoWork(object sender, DoWorkEventArgs e)
        {
            RepoScanDialog arg = (RepoScanDialog)e.Argument;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (workerGrid.CancellationPending)
                    throw new OperationCanceledException();

                FolderData folder = (FolderData)arg.Argument;
                bool bShowFolderObjectsOnly = AppSettings.IsShowFolderObjectsOnly;
                bool bShowUnchangedObjects = AppSettings.IsShowUnchangedObjects;

                // The refresh time is set one second in the past, so it has already passed when
                // the grid starts filling.
                dtUpdateStatRefresh = DateTime.Now.AddSeconds(-1);
                // The two display settings are read once, before the fill starts. The folder-only
                // setting is passed inverted.
                AddFolderObjectsToGrid(folder, !bShowFolderObjectsOnly, bShowUnchangedObjects,
                    false, workerGrid, arg);
            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
            }
            catch (ObjectDisposedException) // if display form is closed
            {
                // Returning here leaves the result neither cancelled nor failed, so the completion
                // handler goes on to sort and select.
                return;
            }
            catch (InvalidOperationException) // may occurr when main form is closed
            {
                return;
            }
            catch(Exception)
            {
                throw;
            }
            finally
            {
                if (arg != null)
                    arg.CloseDialog();
            }
        }

        private void workerGrid_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Globals.ShowStatusProgress(e.ProgressPercentage);
        }

        private void workerGrid_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The grid is made visible and the splash window is closed before the outcome is
            // checked, so both happen even after cancellation or an error.
            gridObjects.Visible = true;
            Cursor.Current = Cursors.Default;

            // close the splash frame
            if (splash != null && splash.IsHandleCreated)
            {
                splash.Close();
                splash = null;
            }

            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    Globals.ShowError(e.Error);
                return;
            }
            try
            {
                // Once the grid is filled, it is sorted by the default columns. If nothing is
                // selected, the first row becomes the current cell.
                this.SortByDefaultColumns();

                // select first grid row for action
                if (this.gridObjects.Rows.Count > 0 && this.gridObjects.SelectedRows.Count == 0)
                    this.gridObjects.CurrentCell = this.gridObjects.Rows[0].Cells[0];

                // The selection handler is called directly with null event args, so the controls
                // that depend on the selection are refreshed for the new rows.
                gridObjects_SelectionChanged(gridObjects, null);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Exports the given objects, or the whole repository, into a zip file on the worker
        /// thread. The number of objects exported is returned as the worker's result.
        /// </summary>
        private void workerExport_DoWork(object sender, DoWorkEventArgs e)
        {
            ImportExportData arg = (ImportExportData)e.Argument;
            RepoScanDialog _dlgProgress = arg.dlgProgress;
            try
            {
                if (bWorkerProgress)
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                // The flag is shared with the scan worker, so a scan and an export cannot both be
                // marked as in progress.
                bWorkerProgress = true;

                Cursor.Current = Cursors.WaitCursor;
                if (workerExport.CancellationPending)
                    throw new OperationCanceledException();

                ImportExportActions ieActions = new ImportExportActions();
                // The count is stored both in the argument object and in e.Result. The completion
                // handler reads e.Result.
                arg.iObjCount = ieActions.ExportObjects(arg.sZipFileName, arg.alObjects, rootFolder,
                    arg.bWholeRepository, workerExport, _dlgProgress);
                e.Result = arg.iObjCount;
            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
            }
            catch (ObjectDisposedException) // if display form is closed
            {
                return;
            }
            catch (InvalidOperationException) // may occurr when main form is closed
            {
                return;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (_dlgProgress != null)
                {
                    // The progress dialog is closed on every outcome, including the swallowed
                    // disposal errors.
                    _dlgProgress.CloseDialog();
                    _dlgProgress = null;
                }
            }
        }

        private void workerExport_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Globals.ShowStatusProgress(e.ProgressPercentage);

            // object was passed as argument, show in percentage
            if (e.UserState != null && e.UserState is ObjectData)
            {
                ObjectData objData = (ObjectData)e.UserState;
                Globals.ShowStatusMsg(objData.ToString());
            }
        }

        private void workerExport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is cleared before the outcome is checked, so a failed or cancelled export
            // does not block later workers.
            bWorkerProgress = false;
            Cursor.Current = Cursors.Default;

            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                    Globals.ShowError(e.Error);
                return;
            }

            try
            {
                // e.Result is read only after the cancelled and error cases have returned, because
                // BackgroundWorker throws when Result is read in either of those cases.
                int iObjCount = (int)e.Result;

                Globals.ShowMessage(string.Format(LangUtils.GetResString("exportSuccessful"), iObjCount));
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

    }
}
