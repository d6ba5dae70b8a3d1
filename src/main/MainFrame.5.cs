/*
 * Handles the main form's action buttons, the find controls, and the rebuilding of the folder
 * tree, object grid and history output tree. Commit and revert gather every object whose status is
 * not UNCHANGED from rootFolder and pass them, with a modeless progress dialog, to background
 * workers. Ignore adds the same objects to the ignore manager and saves that list at once. The
 * folder tree is rebuilt from rootFolder, filtered by the ignore manager and the database sync
 * flags; the grid is reloaded on workerGrid, which marshals each row back to the UI thread through
 * Invoke. Every grid row carries its ObjectData in Tag, and the find, selection and update helpers
 * all read it from there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.diffengine;
using melremex.navrepo.logic;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using log4net;

namespace melremex.navrepo.main {
    public partial class MainFrame : Form {

        #region Events handlers     //========================================================================

        #region Action Buttons

        /// <summary>
        /// Commit works on every modified object in the repository, not on the grid selection,
        /// because GetAllModifiedObjects reads from rootFolder. An empty set returns silently. A
        /// busy worker raises an exception whose text the catch shows. The progress dialog goes to
        /// workerCommit inside WorkerCommitData, and this method does not close it.
        /// </summary>
        private void btnActionCommit_Click(object sender, EventArgs e) {
            try {
                List<ObjectData> alObjects = GetAllModifiedObjects();
                if (alObjects.Count == 0)
                    return;

                // The busy check runs after the empty check, so when there is nothing to commit,
                // no busy error appears.
                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.SetMaximum(alObjects.Count);
                // Show(this) is modeless, so the handler returns as soon as the worker has
                // started.
                dlgProgress.Show(this);

                WorkerCommitData workerData = new WorkerCommitData();
                workerData.alObjects = alObjects;
                workerData.dlgProgress = dlgProgress;

                workerCommit.RunWorkerAsync(workerData);
            } catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Revert follows the same path as commit but asks for confirmation first. For example,
        /// with 3 modified objects, revertConfirmObjects is formatted with {0} = 3, and answering
        /// no leaves everything untouched.
        /// </summary>
        private void btnActionRevert_Click(object sender, EventArgs e) {
            try {
                List<ObjectData> alObjects = GetAllModifiedObjects();
                if (alObjects.Count == 0)
                    return;

                if (IsWorkerInProgress())
                    throw new Exception(LangUtils.GetResString("workerBusy"));

                string sMessage = string.Format(LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);
                if (!Globals.ShowQuestion(sMessage))
                    return;

                ClientSettings.GetDatabaseInfo();

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.SetMaximum(alObjects.Count);
                dlgProgress.Show(this);

                WorkerRevertData workerData = new WorkerRevertData();
                workerData.alObjects = alObjects;
                workerData.dlgProgress = dlgProgress;
                // The objects come from the whole repository rather than the grid selection, so
                // the worker is told not to limit its row updates to the selected rows.
                workerData.bUpdateOnlySelRows = false;

                workerRevert.RunWorkerAsync(workerData);
            } catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Ignore runs synchronously and does not check whether a worker is busy. The objects are
        /// added to the ignore manager and saved for the current database under rootFolder. Only
        /// the grid is then reloaded, so the newly ignored objects drop out of the list while the
        /// folder tree stays as it is.
        /// </summary>
        private void btnIgnoreObjects_Click(object sender, EventArgs e) {
            try {
                List<ObjectData> alObjects = GetAllModifiedObjects();
                if (alObjects.Count == 0)
                    return;

                string sMessage = string.Format(LangUtils.GetResString("ignoreConfirmObjects"), alObjects.Count);
                if (!Globals.ShowQuestion(sMessage))
                    return;

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                ignoreManager.AddIgnoredObjects(alObjects);
                ignoreManager.SaveIgnoreObjsXml(rootFolder, info);
                RebuildScreen(false, true);
            } catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }
        
        /// <summary>
        /// Delegates to the menu handler, so the button and the menu item share one code path.
        /// </summary>
        private void btnActionExport_Click(object sender, EventArgs e) {
            menuNavisionExportRepository_Click(sender, e);
        }

        /// <summary>
        /// Delegates to the menu handler, so the button and the menu item share one code path.
        /// </summary>
        private void btnActionImport_Click(object sender, EventArgs e) {
            menuNavisionImportRepository_Click(sender, e);
        }

        #endregion Action Buttons

        #region Object Buttons

        /// <summary>
        /// The object buttons forward to the matching menu handlers with the same sender and
        /// arguments.
        /// </summary>
        private void btnObjectDetails_Click(object sender, EventArgs e) {
            menuObjectsDetails_Click(sender, e);
        }

        private void btnObjectViewChanges_Click(object sender, EventArgs e) {
            menuObjectsViewChanges_Click(sender, e);
        }

        private void btnObjectLog_Click(object sender, EventArgs e) {
            menuObjectsViewLog_Click(sender, e);
        }

        #endregion Object Buttons

        #region Find Buttons

        /// <summary>
        /// Enter (carriage return) searches onward from the current selection, like Find Next.
        /// </summary>
        private void cmbFindWhat_KeyPress(object sender, KeyPressEventArgs e) {
            try {
                if (e.KeyChar == '\r')
                    FindAndSelectObject(false);
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Each text change restarts the search from the first row, so the selection follows the
        /// text as it is typed.
        /// </summary>
        private void cmbFindWhat_TextChanged(object sender, EventArgs e) {
            FindAndSelectObject(true);
        }

        /// <summary>
        /// Focus returns to the search box, so the user can keep typing after changing the field.
        /// </summary>
        private void cmbFindInField_SelectedIndexChanged(object sender, EventArgs e) {
            FindAndSelectObject(true);
            cmbFindWhat.Focus();
        }

        /// <summary>
        /// Changing the match mode reruns the search from the top and returns focus to the search
        /// box.
        /// </summary>
        private void cmbFindMatch_SelectedIndexChanged(object sender, EventArgs e) {
            FindAndSelectObject(true);
            cmbFindWhat.Focus();
        }

        private void btnFindNext_Click(object sender, EventArgs e) {
            FindAndSelectObject(false);
        }

        /// <summary>
        /// With bFindFirst true, the scan starts at row 0. Otherwise it starts one past the first
        /// selected row: if row 4 is selected, the scan begins at row 5, and with no selection it
        /// begins at 0. The search does not wrap around, so if no later row matches, nothing is
        /// selected.
        /// </summary>
        private void FindAndSelectObject(bool bFindFirst) {
            try {
                int iFromIndex = 0;
                if (!bFindFirst)
                    iFromIndex = gridObjects.SelectedRows.Count > 0 ? gridObjects.SelectedRows[0].Index + 1 : 0;

                string sPattern = cmbFindWhat.Text;
                // A non-empty pattern is added to the drop-down history only if it is not already
                // there.
                if (sPattern.Length > 0 && !cmbFindWhat.Items.Contains(sPattern)) cmbFindWhat.Items.Add(sPattern);

                bool bMatches = false;

                // Cell 0 of each selected row is deselected before the scan, so the match found
                // becomes the only selected cell.
                foreach (DataGridViewRow selRow in gridObjects.SelectedRows) {
                    selRow.Cells[0].Selected = false;
                }

                for (int iRow = iFromIndex; iRow < gridObjects.Rows.Count; iRow++) {
                    DataGridViewRow row = gridObjects.Rows[iRow];
                    ObjectData obj = (ObjectData)row.Tag;
                    string sValue = string.Empty;

                    // The combo index is cast straight to FindFieldType, so the combo items must
                    // keep the enum's order. Type matches against the display name from NavUtils;
                    // ID matches against its decimal text, so ID 50000 matches "500" under
                    // Beginning.
                    switch ((FindFieldType)cmbFindInField.SelectedIndex) {
                        case FindFieldType.Type:
                            sValue = NavUtils.GetObjTypeName(obj.ObjType);
                            break;
                        case FindFieldType.ID:
                            sValue = obj.ObjID.ToString();
                            break;
                        case FindFieldType.Name:
                            sValue = obj.ObjName;
                            break;
                        case FindFieldType.Version:
                            sValue = obj.ObjVersion;
                            break;
                    }

                    // Every mode compares case-insensitively under the current culture. For
                    // example, "cust" matches the name "Customer" under Beginning, "ustom" matches
                    // only under AnyPart, and WholeField needs the full text.
                    switch ((FindMatchType)cmbFindMatch.SelectedIndex) {
                        case FindMatchType.Beginning:
                            bMatches = sValue.StartsWith(sPattern, StringComparison.CurrentCultureIgnoreCase);
                            break;
                        case FindMatchType.AnyPart:
                            bMatches = (sValue.IndexOf(sPattern, StringComparison.CurrentCultureIgnoreCase) >= 0);
                            break;
                        case FindMatchType.WholeField:
                            bMatches = sValue.Equals(sPattern, StringComparison.CurrentCultureIgnoreCase);
                            break;
                    }

                    // The first matching row wins. Setting CurrentCell moves the grid's current
                    // position to that row.
                    if (bMatches) {
                        row.Cells[0].Selected = true;
                        gridObjects.CurrentCell = row.Cells[0];
                        break;
                    }
                }
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// The values must equal the item positions in cmbFindInField, because the selected index
        /// is cast to this enum.
        /// </summary>
        private enum FindFieldType {
            Type = 0,
            ID = 1,
            Name = 2,
            Version = 3
        }

        /// <summary>
        /// The values must equal the item positions in cmbFindMatch, because the selected index is
        /// cast to this enum.
        /// </summary>
        private enum FindMatchType {
            Beginning = 0,
            AnyPart = 1,
            WholeField = 2
        }

        /// <summary>
        /// Finds an object by its key (type, company and ID), the same key GetObjectRowIndex uses,
        /// always scanning from row 0. It shows the not-found message itself and returns whether a
        /// row was selected; an exception also leads to false.
        /// </summary>
        private bool FindAndSelectObject(int iType, string sCompany, int iID) {
            bool bFound = false;
            try {
                foreach (DataGridViewRow selRow in gridObjects.SelectedRows) {
                    selRow.Cells[0].Selected = false;
                }

                for (int iRow = 0; iRow < gridObjects.Rows.Count; iRow++) {
                    DataGridViewRow row = gridObjects.Rows[iRow];
                    ObjectData obj = (ObjectData)row.Tag;

                    // Company names are compared with string ==, which is ordinal and
                    // case-sensitive, unlike the text search above.
                    if (obj.ObjType == iType && obj.CompanyName == sCompany && obj.ObjID == iID) {
                        row.Cells[0].Selected = true;
                        gridObjects.CurrentCell = row.Cells[0];
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                    Globals.ShowError(LangUtils.GetResString("findObjectNotFound"));
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
            return bFound;
        }

        #endregion Find Buttons
        #endregion Events handlers  //=======================================================================

        #region Public methods      //========================================================================

        /// <summary>
        /// Rescans the repository synchronously on the UI thread behind a progress dialog, rebuilds
        /// only the folder tree, and then reselects the previous folder. Invalid database info
        /// returns before any dialog is created, so the finally block has nothing to close in that
        /// case.
        /// </summary>
        private void RefreshFoldersAndObjects(bool bKeepSelFolder) {
            RepoScanDialog dlgProgress = null;
            try {
                FolderData dataFolderOld = null;
                if (bKeepSelFolder && treeFolders.SelectedNode != null)
                    dataFolderOld = (FolderData)treeFolders.SelectedNode.Tag;

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                if (info == null || !info.IsValidInfo()) {
                    return;
                }

                dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                RepositoryLogic.ScanFoldersAndObjects(info, rootFolder, ignoreManager, dlgProgress);
                // Only the folder tree is rebuilt here; this method does not reload the object
                // grid directly.
                RebuildScreen(true, false);
                SelectFolder(dataFolderOld);
            } catch (Exception ex) {
                Globals.ShowError(ex);
            } finally {
                if (dlgProgress != null) {
                    dlgProgress.CloseDialog();
                    dlgProgress = null;
                }
            }
        }

        /// <summary>
        /// A null folder selects the root. Otherwise the lookup goes by object type first, then by
        /// company, and falls back to the root if either step finds nothing.
        /// </summary>
        private void SelectFolder(FolderData folder) {
            try {
                TreeNode nodeRoot = treeFolders.Nodes[0];
                if (nodeRoot != null && !nodeRoot.IsExpanded)
                    nodeRoot.Expand();

                TreeNode nodeToSelect = nodeRoot;
                if (folder != null) {
                    nodeToSelect = TreeUtils.FindNodeForObjType(nodeRoot, folder.ObjType, null);
                    if (nodeToSelect != null)
                        nodeToSelect = TreeUtils.FindNodeForCompany(nodeToSelect, folder.CompanyName, null);

                    if (nodeToSelect == null)
                        nodeToSelect = nodeRoot;
                }

                // nodeClicked holds the highlighted node. The previous node gets the tree's
                // colours back before the new node turns yellow, so only one node is highlighted
                // at a time.
                if (nodeClicked != null) {
                    nodeClicked.ForeColor = treeFolders.ForeColor;
                    nodeClicked.BackColor = treeFolders.BackColor;
                }

                nodeClicked = nodeToSelect;
                nodeClicked.BackColor = Color.Yellow;

                treeFolders.SelectedNode = nodeToSelect;
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// bFolders rebuilds the tree from rootFolder, and bObjects reloads the grid for the
        /// selected node on workerGrid. Both can be requested in one call; the folder pass runs
        /// first.
        /// </summary>
        private void RebuildScreen(bool bFolders, bool bObjects) {
            try {
                if (bFolders) {
                    treeFolders.Nodes.Clear();
                    DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                    // A root folder with no name is labelled with the navNoDatabase text before
                    // its node is built.
                    if (rootFolder.FolderName == null || rootFolder.FolderName.Length == 0)
                        rootFolder.FolderName = LangUtils.GetResString("navNoDatabase");

                    TreeNode rootNode = TreeUtils.CreateRootNode(rootFolder, info);
                    treeFolders.Nodes.Add(rootNode);

                    foreach (FolderData folder in rootFolder.Folders) {
                        if (ignoreManager.IsFolderIgnored(folder))
                            continue;

                        // TableData and Table folders are left out of the tree when the matching
                        // sync flag in DatabaseInfo is off.
                        if (folder.ObjType == (int)ObjType.TableData && !info.navSyncTableDataObjs)
                            continue;

                        if (folder.ObjType == (int)ObjType.Table && !info.navSyncTableObjs)
                            continue;

                        // Each top-level folder becomes an object-type node under the root. Its
                        // subfolders become company nodes under that node, and ignored subfolders
                        // are skipped one by one.
                        TreeNode objNode = TreeUtils.FindNodeForObjType(rootNode, folder.ObjType, folder);
                        foreach (FolderData subfolder in folder.Folders) {
                            if (ignoreManager.IsFolderIgnored(subfolder))
                                continue;

                            TreeUtils.FindNodeForCompany(objNode, subfolder.CompanyName, subfolder);
                        }
                    }
                }

                if (bObjects) {
                    TreeNode objNode = treeFolders.SelectedNode;
                    if (objNode == null)
                        return;

                    FolderData folder = (FolderData)objNode.Tag;

                    // A running grid load is cancelled and then waited on while DoEvents pumps
                    // messages. The pumping is needed because the worker blocks in a synchronous
                    // Invoke for every row; without it the wait would never end. RunWorkerAsync
                    // would also throw if the old load were still busy.
                    if (workerGrid.IsBusy) {
                        workerGrid.CancelAsync();
                        while (workerGrid.IsBusy) Application.DoEvents();
                    }
                    gridObjects.Rows.Clear();
                    // The grid is hidden while it is being filled; this method does not make it
                    // visible again.
                    gridObjects.Visible = false;

                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    // The folder travels in dlgProgress.Argument, and the dialog itself is the
                    // worker's argument.
                    dlgProgress.Argument = folder;
                    dlgProgress.Show(this);

                    workerGrid.RunWorkerAsync(dlgProgress);
                }
            }
            catch (Exception ex) {
                gridObjects.ResumeLayout();
                Globals.ShowError(ex);
            }
        }

        #endregion Public methods   //========================================================================

        #region Private methods     //========================================================================

        /// <summary>
        /// The default order is status, then object type, company and ID, compared by columnSorter.
        /// Marking these columns Programmatic stops header clicks from sorting them automatically.
        /// </summary>
        private void SortByDefaultColumns() {
            try {
                DataGridViewColumn[] columns = new DataGridViewColumn[4];
                columns[0] = colStatus;
                columns[1] = colObjType;
                columns[2] = colCompanyName;
                columns[3] = colObjID;
                columnSorter.SetSortedColumns(columns);
                gridObjects.Sort(columnSorter);
                foreach (DataGridViewColumn col in columns) {
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Has two modes. During a grid load, the dialog shows the row count and uses it as the
        /// progress value. Otherwise the status label shows the displayed and selected counts; for
        /// example, 120 rows with 3 selected format as 120 and 3. DoEvents then lets the label
        /// repaint.
        /// </summary>
        private void UpdateGridStat(RepoScanDialog dlgProgress) {
            try {
                int iTotalCount = gridObjects.Rows.Count;
                int iSelCount = gridObjects.SelectedRows.Count;

                if (dlgProgress != null) {
                    string sMsg1 = string.Format(LangUtils.GetResString("scanObjsProgress"), iTotalCount);
                    dlgProgress.SetMessage(sMsg1);
                    // The progress value is the number of rows added so far. The maximum set in
                    // AddFolderObjectsToGrid counts every object, including ignored and unchanged
                    // ones that were filtered out, so the bar can stop short of full.
                    dlgProgress.SetProgress(iTotalCount);
                }
                else {
                    string sMsg2 = string.Format(LangUtils.GetResString("mainObjsDisplayedSelected"), iTotalCount, iSelCount);
                    lblStatus2.Text = sMsg2;
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception ex) {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Lets the worker thread add or update a row through Invoke on the UI thread.
        /// </summary>
        private delegate void UpdateRowHandler(ObjectData data, int iRowIndex);

        /// <summary>
        /// Lets the worker thread refresh the counts through Invoke on the UI thread.
        /// </summary>
        private delegate void UpdateStatHandler(RepoScanDialog dlgProgress);

        /// <summary>
        /// A row index below zero appends a new row; any other index overwrites that row in place.
        /// Status is stored twice: as description text in colStatus and as the raw value in
        /// colStatusImg. Tag receives the ObjectData that every other grid helper casts back.
        /// </summary>
        private void UpdateObjectRow(ObjectData data, int iRowIndex) {
            // This is called through Invoke from the grid worker, which can still be running while
            // the form is closing.
            if (gridObjects.IsDisposed)
                return;

            if (iRowIndex < 0)
                iRowIndex = gridObjects.Rows.Add();

            DataGridViewRow row = gridObjects.Rows[iRowIndex];
            row.Cells[colObjType.Name].Value = data.ObjType;
            row.Cells[colCompanyName.Name].Value = data.CompanyName;
            row.Cells[colObjID.Name].Value = data.ObjID;
            row.Cells[colObjName.Name].Value = data.ObjName;
            row.Cells[colVersion.Name].Value = data.ObjVersion;
            row.Cells[colModified.Name].Value = data.IsModified;
            row.Cells[colCompiled.Name].Value = data.IsCompiled;
            row.Cells[colSize.Name].Value = data.BlobSize;
            row.Cells[colDateTime.Name].Value = data.LastModified;
            row.Cells[colStatus.Name].Value = NavUtils.GetStatusDescription(data.Status);
            row.Cells[colAction.Name].Value = NavUtils.GetActionDescription(data.Action);
            row.Cells[colStatusImg.Name].Value = data.Status;
            row.Cells[colAddedOn.Name].Value = data.AddedOn;
            row.Cells[colAddedBy.Name].Value = data.AddedBy;
            row.Cells[colModifiedOn.Name].Value = data.ModifiedOn;
            row.Cells[colModifiedBy.Name].Value = data.ModifiedBy;
            row.DefaultCellStyle.BackColor = NavUtils.GetStatusBackColor(data.Status);
            row.Tag = data;

            // The row height is recalculated only when the status text contains a space;
            // single-word statuses keep the default height.
            string sStatus = row.Cells[colStatus.Name].Value as string;
            if (sStatus != null && sStatus.IndexOf(' ') >= 0)
                gridObjects.AutoResizeRow(iRowIndex);
        }

        /// <summary>
        /// Redraws each selected row in place from the ObjectData already stored in its Tag.
        /// </summary>
        private void UpdateSelectedRows() {
            foreach (DataGridViewRow row in gridObjects.SelectedRows) {
                ObjectData data = (ObjectData) row.Tag;
                UpdateObjectRow(data, row.Index);
            }
        }

        /// <summary>
        /// Runs on the grid worker thread and recurses into subfolders. The maximum is set only on
        /// the outermost call (bSubfolder false), using the total from GetObjectsCount.
        /// </summary>
        private void AddFolderObjectsToGrid(FolderData folder, bool bInclSubfolders, bool bUnchangedObjects, bool bSubfolder, BackgroundWorker worker, RepoScanDialog dlgProgress) {
            if (!bSubfolder) {
                int iObjCount = GetObjectsCount(folder, true);
                dlgProgress.SetMaximum(iObjCount);
            }

            foreach (ObjectData obj in folder.Objects) {
                // Cancellation is checked before every object. The exception unwinds the whole
                // recursion at once.
                if (worker.CancellationPending) {
                    throw new OperationCanceledException();
                }
                // Ignored objects are never added. UNCHANGED objects are added only when
                // bUnchangedObjects is true.
                if (!ignoreManager.IsObjectIgnored(obj) && (bUnchangedObjects || obj.Status != (int)ObjStatus.UNCHANGED)) {
                    // The break leaves only this folder's loop. The subfolder recursion below
                    // still runs, and each nested call stops at its first object that would be
                    // added.
                    if (Globals.mainForm == null || Globals.mainForm.IsDisposed)
                        break;

                    // Invoke is synchronous, so the worker waits until each row has been added on
                    // the UI thread.
                    Globals.mainForm.Invoke(new UpdateRowHandler(UpdateObjectRow), obj, -1);
                    // The counts are refreshed only when the seconds component of the clock
                    // differs from that of dtUpdateStatRefresh. For example, 10:00:05.2 followed
                    // by 10:00:05.8 skips the refresh, and 10:00:06.1 triggers it; only the second
                    // field is compared, so 10:00:05 and 10:01:05 also count as the same.
                    if (dtUpdateStatRefresh.Second != DateTime.Now.Second) {
                        dtUpdateStatRefresh = DateTime.Now;
                        Globals.mainForm.Invoke(new UpdateStatHandler(UpdateGridStat), dlgProgress);
                    }
                }
            }

            if (bInclSubfolders) {
                foreach (FolderData subfolder in folder.Folders) {
                    AddFolderObjectsToGrid(subfolder, bInclSubfolders, bUnchangedObjects, true, worker, dlgProgress);
                }
            }
        }

        /// <summary>
        /// Sums object counts recursively. A folder with 10 objects and subfolders holding 4 and 6
        /// gives 20 with bInclSubfolders and 10 without.
        /// </summary>
        private int GetObjectsCount(FolderData folder, bool bInclSubfolders) {
            int iCount = folder.Objects.Count;
            if (bInclSubfolders) {
                foreach (FolderData subfolder in folder.Folders) {
                    iCount += GetObjectsCount(subfolder, bInclSubfolders);
                }
            }

            return iCount;
        }

        /// <summary>
        /// Searches linearly by type, company and ID; null rows defaults to the grid's rows. The -1
        /// for "not found" matches UpdateObjectRow's append convention, so the result can be passed
        /// straight in.
        /// </summary>
        private int GetObjectRowIndex(ObjectData obj, DataGridViewRowCollection rows) {
            if (rows == null)
                rows = gridObjects.Rows;

            for (int iRow = 0; iRow < rows.Count; iRow++) {
                DataGridViewRow row = rows[iRow];
                ObjectData rowObj = (ObjectData)row.Tag;
                if (rowObj.ObjType == obj.ObjType && rowObj.CompanyName == obj.CompanyName && rowObj.ObjID == obj.ObjID) {
                    return iRow;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first row in SelectedRows enumeration order, or null when nothing is
        /// selected.
        /// </summary>
        private ObjectData GetSelectedObject() {
            foreach (DataGridViewRow row in gridObjects.SelectedRows) {
                ObjectData obj = (ObjectData) row.Tag;
                return obj;
            }
            return null;
        }

        /// <summary>
        /// List.Sort() uses ObjectData's default comparison, so the order does not depend on how
        /// the grid is sorted.
        /// </summary>
        private List<ObjectData> GetSelectedObjects() {
            List<ObjectData> al = new List<ObjectData>();
            foreach (DataGridViewRow row in gridObjects.SelectedRows) {
                al.Add((ObjectData)row.Tag);
            }
            al.Sort();
            return al;
        }

        /// <summary>
        /// Takes every row in the grid and sorts them with ObjectData's default comparison.
        /// </summary>
        private List<ObjectData> GetDisplayedObjects() {
            List<ObjectData> al = new List<ObjectData>();
            foreach (DataGridViewRow row in gridObjects.Rows) {
                al.Add((ObjectData)row.Tag);
            }
            al.Sort();
            return al;
        }

        /// <summary>
        /// Filters only on UNCHANGED status; the ignore manager is not consulted here. Without a
        /// root folder, it returns an empty list.
        /// </summary>
        private List<ObjectData> GetAllModifiedObjects() {
            if (rootFolder != null) {
                List<ObjectData> objects = rootFolder.GetAllObjects();
                // The loop runs backwards so that RemoveAt does not shift the indices still to be
                // visited.
                for (int iRow = objects.Count - 1; iRow >= 0; iRow--) {
                    ObjectData row = objects[iRow];
                    if (row.Status == (int)ObjStatus.UNCHANGED)
                        objects.RemoveAt(iRow);
                }
                return objects;
            }
            return new List<ObjectData>();
        }

        /// <summary>
        /// Unlike the FolderData overload, this has no fallback to the root and changes no
        /// highlight colours. It returns false if the object-type node or the company node is
        /// missing, leaving the selection unchanged.
        /// </summary>
        private bool SelectFolder(int iObjType, string sCompanyName) {
            if (treeFolders.Nodes.Count == 0)
                return false;

            TreeNode nodeRoot = treeFolders.Nodes[0];
            TreeNode nodeObj = TreeUtils.FindNodeForObjType(nodeRoot, iObjType, null);
            if (nodeObj == null)
                return false;

            TreeNode nodeComp = TreeUtils.FindNodeForCompany(nodeObj, sCompanyName, null);

            if (nodeComp == null)
                return false;

            treeFolders.SelectedNode = nodeComp;
            return true;
        }

        /// <summary>
        /// Builds a history entry stamped with the current time and adds it to the output tree
        /// right away. It then hands the entry to HistoryLogic with the Windows user name. An empty
        /// or null list records nothing.
        /// </summary>
        private void AddToOutput(LogAction logAction, List<ObjectData> alObjects, BackgroundWorker worker, RepoScanDialog dlgProgress) {
            if (alObjects == null || alObjects.Count == 0) {
                return;
            }

            HistoryActionData data = new HistoryActionData();
            data.Action = logAction;
            data.DatePerformed = DateTime.Now;
            data.Objects = alObjects;

            TreeNode nodeAction = TreeUtils.CreateLogActionNode(data, treeOutput);
            foreach (ObjectData obj in alObjects) {
                TreeUtils.CreateObjActionNode(nodeAction, obj, false);
            }

            DatabaseInfo info = ClientSettings.GetDatabaseInfo();
            string sUserName = NetUtils.GetWindowsUserName();
            HistoryLogic.AddActionToHistory(data, info, rootFolder, sUserName, worker, dlgProgress);
        }

        /// <summary>
        /// The window runs from Today minus ShowHistoryDays to Today; with 7 days, it starts at
        /// midnight seven days ago. History tracking with KeepHistoryDays runs before the read. The
        /// list is walked from its last element to its first, so nodes appear in the reverse of the
        /// returned order.
        /// </summary>
        private void RebuildOutput() {
            try {
                treeOutput.SuspendLayout();
                treeOutput.Nodes.Clear();

                int iDaysToShow = AppSettings.ShowHistoryDays;
                DateTime dtEnd = DateTime.Today;
                DateTime dtStart = dtEnd.AddDays(-iDaysToShow);

                DatabaseInfo info = ClientSettings.GetDatabaseInfo();
                HistoryLogic.TrackHistoryFilesToDelete(AppSettings.KeepHistoryDays, info);

                List<HistoryActionData> log = HistoryLogic.GetHistoryActionsForPeriod(dtStart, dtEnd, info);
                for (int i = log.Count - 1; i >= 0; i--) {
                    HistoryActionData data = log[i];
                    TreeNode nodeAction = TreeUtils.CreateLogActionNode(data, treeOutput);
                    foreach (ObjectData obj in data.Objects) {
                        TreeUtils.CreateObjActionNode(nodeAction, obj, false);
                    }
                }
                treeOutput.ResumeLayout();
            }
            catch (Exception ex) {
                // The catch also resumes layout, so the tree is not left suspended after an error.
                treeOutput.ResumeLayout();
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Carries an import or export job's inputs, its progress dialog and its counters.
        /// </summary>
        private class ImportExportData {     //========================================================================
            internal string sZipFileName;
            internal List<ObjectData> alObjects;
            internal RepoScanDialog dlgProgress;
            internal int iFileCount;
            internal int iObjCount;
            internal bool bWholeRepository;
        }

        /// <summary>
        /// Passed to workerCommit. The commit handler sets only the object list and the dialog; the
        /// flags and result lists are not set there.
        /// </summary>
        private class WorkerCommitData {     //========================================================================
            internal List<ObjectData> alObjects;
            internal bool bUpdateOnlySelRows;
            internal bool bUpdateRepoObjsOnly;
            internal RepoScanDialog dlgProgress;
            internal List<ObjectData> alChangedObjs;
            internal List<ObjectErrorData> alObjErrors;
        }

        /// <summary>
        /// Passed to workerRevert. The revert handler sets the object list, the dialog and
        /// bUpdateOnlySelRows; the other fields are not set there.
        /// </summary>
        private class WorkerRevertData {     //========================================================================
            internal List<ObjectData> alObjects;
            internal string sZipFile;
            internal bool bUpdateOnlySelRows;
            internal RepoScanDialog dlgProgress;
            internal List<ObjectData> alChangedObjs;
            internal List<ObjectErrorData> alObjErrors;
        }

        private bool InitLicChecker() {
            return true;
        }

        /// <summary>
        /// Works in two phases, loading both files and then diffing, and each phase has its own
        /// catch. Each catch restores the cursor before showing the error and returning. The level
        /// is passed to ProcessDiff, and the modal dialog is disposed after it closes.
        /// </summary>
        private void ShowTextDiff(string srcFile, string dstFile, DiffEngineLevel level, ObjectData obj) {
            Cursor.Current = Cursors.WaitCursor;
            DiffListText f1 = null;
            DiffListText f2 = null;
            try {
                f1 = new DiffListText(srcFile);
                f2 = new DiffListText(dstFile);
            } catch (Exception ex) {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
                return;
            }

            try {
                DiffEngine diffEngine = new DiffEngine();
                diffEngine.ProcessDiff(f1, f2, level);
                System.Collections.ArrayList diffReport = diffEngine.DiffReport();
                TextDiffDialog diffdialog = new TextDiffDialog(f1, f2, diffReport, obj);
                diffdialog.ShowDialog(this);
                diffdialog.Dispose();
            } catch (Exception ex) {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(ex);
                return;
            }

            Cursor.Current = Cursors.Default;
        }

        #endregion Private methods  //========================================================================
    }
}
