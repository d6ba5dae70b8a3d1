/*
 * Shows one object's commit history over a date range and lets the user compare or revert its
 * versions. On load, each history action that contains the current object becomes a grid row whose
 * Tag holds that action, and selecting a row fills the lower tree with every object in that
 * action. The diff commands write object text to temporary files and pass them to DiffEngine and
 * TextDiffDialog. The revert commands hand a WorkerRevertData to a BackgroundWorker, which calls
 * RepositoryLogic.RevertToArchive and returns which objects changed and which failed, and the
 * completion handler records the changed ones as a new REVERT history action.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using melremex.navrepo.tools;
using melremex.navrepo.database;
using melremex.navrepo.main;
using melremex.navrepo.logic;
using melremex.navrepo.diffengine;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Displays the list of changed objects and actions comitted between two dates.
    /// Also show all the objects that are subject of the action.
	/// Contains a object changes sub-dialog.
    /// </summary>
	public partial class ObjectLogDialog : Form
	{
        /// <summary>
        /// Carries one revert run between threads: the UI fills the object list and archive path,
        /// and DoWork adds the error list and the objects that reverted without error.
        /// </summary>
        private class WorkerRevertData
        {
            internal List<ObjectData> alObjects;
            internal String           sZipFile;
            internal List<ObjectData> alChangedObjs;
            internal List<ObjectErrorData> alObjErrors;
        }

        #region Current Object     related vars

        /// <summary>
        /// Object whose log is shown; menuOutputShowLog_Click can replace it and reload the dialog.
        /// </summary>
        private ObjectData  obj;
        /// <summary>
        /// Start and end of the history range given to HistoryLogic.GetHistoryActionsForObject; a
        /// reload keeps the same range.
        /// </summary>
        private DateTime    dtFrom;
        private DateTime    dtTill;

        #endregion
        #region Rep/DB  Global     related vars

        private DatabaseInfo dbInfo;
        private FolderData rootFolder;

        /// <summary>
        /// Base caption from the designer; the load handler appends the object name to it.
        /// </summary>
        private string sFormTitle;
        List<HistoryActionData> alHistory;

        #endregion
        #region Output Tree        related vars

        /// <summary>
        /// Tree node now highlighted in yellow, kept so the next click can restore its normal
        /// colours.
        /// </summary>
        private TreeNode nodeOutputClicked;

        /// <summary>
        /// Set once a revert run starts and never cleared; the caller reads it through
        /// HaveObjectsReverted.
        /// </summary>
        private Boolean bObjectsReverted = false;

        /// <summary>
        /// True from the start of DoWork until the run completes, or until the form is allowed to
        /// close.
        /// </summary>
        private Boolean bWorkerProgress = false;

        #endregion

        #region Constructor and Destructor

        public ObjectLogDialog(
            ObjectData  obj, 
            DateTime    dtFrom, 
            DateTime    dtTill, 
            DatabaseInfo dbInfo, 
            FolderData rootFolder)
		{
            this.obj        = obj;
            this.dtFrom     = dtFrom;
            this.dtTill     = dtTill;
            this.dbInfo     = dbInfo;
            this.rootFolder = rootFolder;

            // Set before InitializeComponent, which does not assign an icon.
            Icon = ResUtils.GetApplicationIcon();

			InitializeComponent();

            // Read after InitializeComponent so that it holds the designer caption and not a value
            // left by an earlier load.
            sFormTitle = Text;
			Load += new EventHandler(ObjectLogDialog_Load);
            FormClosing += new FormClosingEventHandler(ObjectLogDialog_FormClosing);

            gridObjects.CellMouseClick += new DataGridViewCellMouseEventHandler(gridObjects_CellMouseClick);
            gridObjects.CellFormatting += new DataGridViewCellFormattingEventHandler(gridObjects_CellFormatting);
            gridObjects.SelectionChanged += new EventHandler(gridObjects_SelectionChanged);
            gridObjects.DoubleClick += new EventHandler(gridObjects_DoubleClick);

            treeOutput.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeOutput_NodeMouseClick);

            menuOutput.Opening += new System.ComponentModel.CancelEventHandler(menuOutput_Opening);

            workerRevert.DoWork                 += new DoWorkEventHandler(workerRevert_DoWork);
            workerRevert.ProgressChanged        += new ProgressChangedEventHandler(workerRevert_ProgressChanged);
            workerRevert.RunWorkerCompleted     += new RunWorkerCompletedEventHandler(workerRevert_RunWorkerCompleted);
        }

        #endregion

        #region Form Event Handlers

        private void ObjectLogDialog_Load(object sender, EventArgs e)
        {
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				Text  = sFormTitle + " - " + obj.ToString();
                // Every action in the range is fetched, but a row is added only when the action
                // contains this object.
                alHistory = HistoryLogic.GetHistoryActionsForObject(obj, dtFrom, dtTill, dbInfo);

                gridObjects.Rows.Clear();

                if (alHistory == null || alHistory.Count == 0)
                    return;

                ObjectData objData;

                int          i;
                DataGridViewRow row;

                String strAction;

                foreach (HistoryActionData historyData in alHistory)
                {
                    // Gives this object's own entry in the action, which supplies the version,
                    // status and action for the row.
                    objData = GetObjectData(historyData, obj);

                    if (objData != null)
                    {
                        i   = gridObjects.Rows.Add();
                        row = gridObjects.Rows[i];

                        row.Cells["colDate"   ].Value = historyData.DatePerformed;
                        row.Cells["colVersion"].Value = objData.ObjVersion;
                        row.Cells["colGrpAction"].Value = NavUtils.GetLogActionDescription(historyData.Action);
                        row.Cells["colStatus" ].Value = NavUtils.GetStatusDescription(objData.StatusCommitted);

                        strAction = String.Empty;
                        // An ActionCommitted of 0 leaves the Object Action cell blank rather than
                        // looking up a description.
                        if (objData.ActionCommitted != 0)
                            strAction = NavUtils.GetActionDescription(objData.ActionCommitted);

                        row.Cells["colAction" ].Value = strAction;
                        row.Cells["colUser"   ].Value = historyData.UserPerformed;

                        // The grid row keeps the whole action, which the selection, diff and
                        // revert handlers read back.
                        row.Tag = historyData;

                        //AutoSize Rows
                        gridObjects.AutoResizeRow(i);
                    }
                }

                if (gridObjects.Rows.Count > 0)
                {
                    // Setting CurrentCell selects the first row; the selection handler is then
                    // called directly so that the tree is filled at once.
                    gridObjects.CurrentCell = gridObjects.Rows[0].Cells[0];
                    gridObjects_SelectionChanged(sender, e);
                }

			}
			catch ( Exception err )
			{
				Cursor.Current = Cursors.Default;
				Globals.ShowError ( err );
			}

			Cursor.Current = Cursors.Default;
        }

        void ObjectLogDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //Ask to wait for the background worker to finish
                if (bWorkerProgress)
                {
                    // When a run is active and no cancel has been requested, the close is always
                    // refused. If the user agrees, a cancel is requested, so the user must close
                    // again after the worker stops. If a cancel is already pending, the flag is
                    // cleared and the form closes.
                    if (workerRevert.IsBusy && !workerRevert.CancellationPending)
                    {
                        String strMsg = LangUtils.GetResString("mainAskToStopWorker");

                        if (Globals.ShowQuestion(strMsg))
                        {
                            if (workerRevert.IsBusy)
                                workerRevert.CancelAsync();
                        }

                        e.Cancel = true;
                        return;
                    }

                    bWorkerProgress = false;
                }
            }
            catch (Exception err)
            {
                Globals.ShowError(err);
            }
        }

        #endregion

        #region List of Objects Logic: related

        private HistoryActionData GetSelectedHistoryData()
        {
            // The grid allows one selected row only, so index 0 is the whole selection.
            if (gridObjects.SelectedRows.Count > 0)
            {
                DataGridViewRow row = gridObjects.SelectedRows[0];
                return (HistoryActionData)(row.Tag);
            }

            return null;
        }

        /// <summary>
        /// Gives the action in the row just below the selected one, or null when the last row or no
        /// row is selected.
        /// </summary>
        private HistoryActionData GetNextHistoryData()
        {
            if (gridObjects.SelectedRows.Count > 0)
            {
                DataGridViewRow row = gridObjects.SelectedRows[0];

                if (row.Index + 1 < gridObjects.Rows.Count)
                {
                    DataGridViewRow rowNext = gridObjects.Rows[row.Index+1];
                    return (HistoryActionData)(rowNext.Tag);
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search using ObjectData.Equals; returns null if the action does not contain the
        /// object.
        /// </summary>
        private ObjectData GetObjectData(HistoryActionData data, ObjectData obj)
        {
            foreach (ObjectData objData in data.Objects)
            {
                if (objData.Equals(obj))
                    return objData;
            }

            return null;
        }

        #endregion
        #region List of Objects Logic: events

        private void gridObjects_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Indexes of -1 mean a header cell, which gets no selection and no menu.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            try
            {
                //If not already selected, will force row selection
                if (!gridObjects.Rows[e.RowIndex].Selected)
                {
                    gridObjects.Rows[e.RowIndex].Selected = true;
                    gridObjects.CurrentCell = gridObjects[e.ColumnIndex, e.RowIndex];
                }

                if (e.Button == MouseButtons.Right
                    && e.RowIndex >= 0 && e.ColumnIndex >= 0 
                    && !menuObject.Visible)
                {
                    // e.Location is relative to the cell, so it is added to the cell's position in
                    // the grid. For example, a cell at (100, 40) clicked at (12, 5) opens the menu
                    // at (112, 45).
                    System.Drawing.Point loc = 
                        gridObjects.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true).Location;

                    loc.X += e.Location.X;
                    loc.Y += e.Location.Y;

                    menuObject.Show(gridObjects, loc);					
                }
            }
            catch ( Exception err )
            {
                Globals.ShowError ( err );
            }
        }

        private void gridObjects_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value == null || e.Value == DBNull.Value)
                return;

            try
            {
                String colName = gridObjects.Columns[e.ColumnIndex].Name;

                // Only the date column gets custom formatting; other values are shown as stored.
                if (colName == "colDate")
                {
                    e.Value = DateUtils.DateTimeToString(Convert.ToDateTime(e.Value));
                    e.FormattingApplied = true;
                }
            }
            catch (Exception err)
            {
                Globals.ShowError (err);
            }
        }

        private void gridObjects_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The tree is rebuilt from scratch on every selection change; an empty selection
                // leaves it empty.
                treeOutput.SuspendLayout();
                treeOutput.Nodes.Clear();

                HistoryActionData data = GetSelectedHistoryData();

                if (data != null)
                {
                    // One action node is built, with a child node for each object in the action.
                    TreeNode node = TreeUtils.CreateLogActionNode(data, treeOutput);

                    foreach (ObjectData objData in data.Objects)
                        TreeUtils.CreateObjActionNode(node, objData, false);
                }

                treeOutput.ResumeLayout();
            }
            catch (Exception err)
            {
                // Layout is resumed here as well, so an error does not leave the tree suspended.
                treeOutput.ResumeLayout();

                Globals.ShowError ( err );
            }
        }

        private void gridObjects_DoubleClick(object sender, EventArgs e)
        {
            menuObjectShowChanges_Click(sender, e);
        }

        private ObjectData GetSelectedObject()
        {
            foreach (DataGridViewRow row in gridObjects.SelectedRows)
                return (ObjectData)(row.Tag);

            return null;
        }

        #endregion

        #region ObjectMenu - Events

        /// <summary>
        /// Compares the object's text in the selected action with its text in the row below. The
        /// row below is passed as the first side of the diff and the selected row as the second.
        /// </summary>
        private void menuObjectShowChanges_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                HistoryActionData data = GetSelectedHistoryData();
                if (data == null)
                    return;

                HistoryActionData dataNext = GetNextHistoryData();

                String strSourceTempDir;
                String srcFile;

                strSourceTempDir = Globals.GetAppTempDir(false);

                // Text is written into a temp directory and the file path is returned; a null or
                // empty path means no text could be produced.
                srcFile = (data != null ? 
                        HistoryLogic.GetHistoryObjectText(data, obj, dbInfo, rootFolder, strSourceTempDir)
                        : null);

                // When no text is found, an empty temp file is used instead, so the diff compares
                // against nothing rather than failing.
                if (srcFile == null || srcFile.Length == 0)
                    srcFile = Path.GetTempFileName();

                //-------------
                String strDestTempDir;
                String dstFile;

                strDestTempDir = Globals.GetAppTempDir(false);

                dstFile = (dataNext != null ? 
                        HistoryLogic.GetHistoryObjectText(dataNext, obj, dbInfo, rootFolder, strDestTempDir)
                        : null);

                if (dstFile == null || dstFile.Length == 0)
                    dstFile = Path.GetTempFileName();

                try
                {
                    // Reset before the diff so the wait cursor is not shown while the modal diff
                    // dialog is open.
                    Cursor.Current = Cursors.Default;
                    ShowTextDiff(dstFile, srcFile, DiffEngineLevel.SlowPerfect);
                }
                finally
                {
                    File.Delete(dstFile);
                    File.Delete(srcFile);
                    if (Directory.Exists( strDestTempDir))
                        Directory.Delete(strDestTempDir, true);

                    if ( Directory.Exists(strSourceTempDir))
                        Directory.Delete(strSourceTempDir, true);
                }

            }
            catch ( Exception err )
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError ( err );
            }
        }

        /// <summary>
        /// Compares the object's text in the selected action with its present definition in the
        /// database.
        /// </summary>
        private void menuObjectShowChangesToCurrent_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                HistoryActionData data = GetSelectedHistoryData();
                if (data == null)
                    return;

                FolderData folder;

                // Thrown when the tree has no folder for the object's type and company, so the
                // diff is never shown.
                folder = NavUtils.GetFolder(rootFolder, obj.ObjType, obj.CompanyName);
                if (folder == null)
                    throw new Exception("Folder not found for object: " + obj.ToString());

                String strTempDir;
                String srcFile;

                strTempDir = Globals.GetAppTempDir(false);

                srcFile = (data != null ? 
                            HistoryLogic.GetHistoryObjectText(data, obj, dbInfo, rootFolder, strTempDir)
                            : null);

                if (srcFile == null || srcFile.Length == 0)
                    srcFile = Path.GetTempFileName();
                //---------------

                ObjectData objDstData;
                String     dstFile;

                // Stays empty if the object no longer exists in the database, so the diff shows
                // the history text against nothing.
                dstFile = Path.GetTempFileName();

                try
                {
                    objDstData = NavUtils.GetObjectData(rootFolder, obj.ObjType, obj.CompanyName, obj.ObjID);
                    if (objDstData != null && objDstData.IsExistOnDB)
                    {
                        String codeObj;

                        codeObj = RepositoryActions.GetObjectDef(objDstData, dbInfo);

                        // The current definition is written as UTF-8 so that both sides are read
                        // back from files in the same way.
                        File.WriteAllText(dstFile, codeObj, System.Text.Encoding.UTF8);
                    }

                    Cursor.Current = Cursors.Default;
                    ShowTextDiff(srcFile, dstFile, DiffEngineLevel.SlowPerfect);
                }
                finally
                {
                    File.Delete(srcFile);
                    if (Directory.Exists( strTempDir))
                        Directory.Delete(strTempDir, true);

                    if (dstFile != null && dstFile.Length > 0)
                        File.Delete(dstFile);
                }

            }
            catch ( Exception err )
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError ( err );
            }
        }

        /// <summary>
        /// Loads both files into DiffListText, runs DiffEngine at the given level and shows the
        /// result in a modal TextDiffDialog. A failure while loading the files is reported and
        /// stops the method before any diff runs.
        /// </summary>
        private void ShowTextDiff(String srcFile, String dstFile, DiffEngineLevel level)
        {
            Cursor.Current = Cursors.WaitCursor;

            DiffListText ldiffSrcFile = null;
            DiffListText ldiffDstFile = null;

            try
            {
                ldiffSrcFile = new DiffListText(srcFile);
                ldiffDstFile = new DiffListText(dstFile);
            }
            catch (Exception err)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(err);
                return;
            }

            //--------

            try
            {
                DiffEngine diffEngine = new DiffEngine();

                diffEngine.ProcessDiff((melremex.navrepo.diffengine.IDiffList)ldiffSrcFile, (melremex.navrepo.diffengine.IDiffList)ldiffDstFile, level); 

                // DiffReport gives the list of differences found by ProcessDiff; the dialog uses
                // it together with both line lists.
                System.Collections.ArrayList diffList = diffEngine.DiffReport();

                TextDiffDialog diffDialog = new TextDiffDialog(ldiffSrcFile, ldiffDstFile, diffList, obj);
                diffDialog.ShowDialog(this);
                diffDialog.Dispose();
            }
            catch (Exception err)
            {
                Cursor.Current = Cursors.Default;
                Globals.ShowError(err);
                return;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Reverts only this dialog's object to the version kept in the selected action's archive.
        /// </summary>
        private void menuObjectRevertToObject_Click(object sender, System.EventArgs e)
        {
            try
            {
                HistoryActionData data = GetSelectedHistoryData();
                if (data == null)
                    return;

				List<ObjectData> alObjects = new List<ObjectData>();
				alObjects.Add ( obj );

				// Only one revert run can be active; a second request is reported as an error.
				if ( workerRevert.IsBusy )
					throw new Exception(LangUtils.GetResString("workerBusy"));

				String strMsg = String.Format (LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);

				if ( ! Globals.ShowQuestion ( strMsg ) )
					return;

				WorkerRevertData arg = new WorkerRevertData();

				arg.alObjects = alObjects;
				arg.sZipFile  = HistoryLogic.GetHistoryZipFile(data, dbInfo);

				// A single object gets no progress bar; the batch reverts show it.
				pBar.Visible = false;
				workerRevert.RunWorkerAsync(arg);
            }
            catch ( Exception err)
            {
                Globals.ShowError(err);
            }
        }

        /// <summary>
        /// Reverts every object in the selected action, not only the dialog's object, using that
        /// action's archive.
        /// </summary>
        private void menuObjectRevertToBatch_Click(object sender, System.EventArgs e)
        {
            try
            {
                HistoryActionData data = GetSelectedHistoryData();
                if (data == null)
                    return;

				List<ObjectData> alObjects = new List<ObjectData>();
				// Copied into a new list so the worker does not hold the action's own list.
				alObjects.AddRange(data.Objects);

				if ( workerRevert.IsBusy )
					throw new Exception(LangUtils.GetResString("workerBusy"));

				String strMsg = String.Format (LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);

				if ( ! Globals.ShowQuestion ( strMsg ) )
					return;

				WorkerRevertData arg = new WorkerRevertData();

				arg.alObjects = alObjects;
				arg.sZipFile  = HistoryLogic.GetHistoryZipFile(data, dbInfo);

				pBar.Visible = true;
				workerRevert.RunWorkerAsync(arg);
			}
            catch (Exception err)
            {
                Globals.ShowError(err);
            }
        }

        #endregion

        #region Output Tree - Events

        private void treeOutput_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
            try
            {
                // Restores the previous node first: object nodes get their status colour back and
                // other nodes get the tree's background colour.
                if ( nodeOutputClicked != null )
                {
                    nodeOutputClicked.ForeColor = treeOutput.ForeColor;

                    if ( nodeOutputClicked.Tag is ObjectData )
                    {
                        ObjectData obj = (ObjectData)nodeOutputClicked.Tag;
                        nodeOutputClicked.BackColor = NavUtils.GetStatusBackColor(obj.StatusCommitted );
                    }
                    else
                        nodeOutputClicked.BackColor = treeOutput.BackColor;

                    nodeOutputClicked = null;
                }

                // Errors from changing the selection are ignored so that the highlight is still
                // applied.
                try
                {
                    if ( nodeOutputClicked != e.Node )
                        treeOutput.SelectedNode = e.Node;
                }
                catch (Exception)
                {
                }

                nodeOutputClicked = treeOutput.SelectedNode;

                nodeOutputClicked.BackColor = Color.Yellow;
            }
            catch ( Exception err )
            {
                Globals.ShowError ( err );
            }
		}

        private void menuOutput_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeNode node = treeOutput.SelectedNode;
            // Show Object Log needs an object node; Revert to Batch is not disabled here.
            menuOutputShowLog.Enabled = (node != null && node.Tag != null && node.Tag is ObjectData);
        }

        private void menuOutputShowLog_Click(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode node = treeOutput.SelectedNode;

                if (node.Tag is ObjectData)
                {
                    // Switches the dialog to the clicked object and reruns the load handler with
                    // the same date range, replacing the grid rows and caption.
                    this.obj = (ObjectData)node.Tag;
                    ObjectLogDialog_Load(sender, e);
                }
            }
            catch (Exception err)
            {
                Globals.ShowError(err);
            }
        }

        private void menuOutputRevertToBatch_Click(object sender, System.EventArgs e)
        {
            try
            {
                // From an object node the parent, the action node, is used, so both node kinds
                // revert the whole batch.
                TreeNode node = treeOutput.SelectedNode;
                if (node.Tag is ObjectData)
                    node = node.Parent;

                HistoryActionData data = (HistoryActionData)node.Tag;
                if (data == null)
                    return;

				List<ObjectData> alObjects = new List<ObjectData>();
                alObjects.AddRange(data.Objects);

				if ( workerRevert.IsBusy )
					throw new Exception(LangUtils.GetResString("workerBusy"));

				String strMsg = String.Format (LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);

				if ( ! Globals.ShowQuestion ( strMsg ) )
					return;

				WorkerRevertData arg = new WorkerRevertData();

				arg.alObjects = alObjects;
				arg.sZipFile  = HistoryLogic.GetHistoryZipFile(data, dbInfo);

				pBar.Visible = true;
				workerRevert.RunWorkerAsync(arg);
            }
            catch (Exception err)
            {
                Globals.ShowError(err);
            }
        }

		#endregion

        #region Object Revert Background Worker - Events

        private void workerRevert_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
                // A second run that starts while one is flagged active fails, and the error
                // reaches RunWorkerCompleted.
                if (bWorkerProgress)
					throw new Exception(LangUtils.GetResString("workerBusy"));

                bWorkerProgress       = true;
                // Set before any work, so HaveObjectsReverted reports true even if this run
                // returns early or fails.
                bObjectsReverted = true;

				Cursor.Current = Cursors.WaitCursor;

				WorkerRevertData arg = (WorkerRevertData)e.Argument;
				// These early returns leave e.Result null, so the completion handler stops without
				// logging anything.
				if ( arg == null )
					return;

				List<ObjectData> alObjects = arg.alObjects;
				if ( alObjects == null || alObjects.Count == 0 )
					return;

				// Cancellation is checked only before the revert starts; the exception turns into
				// a cancelled result below.
				if ( workerRevert.CancellationPending )
					throw new OperationCanceledException(); 

				// The worker is passed to RevertToArchive, and the progress handler accepts an
				// ObjectData as its user state.
				arg.alObjErrors = RepositoryLogic.RevertToArchive(
					dbInfo, 
					rootFolder, 
					alObjects, 
                    arg.sZipFile,
					true,
					workerRevert, 
					null);

				// Changed objects are all requested objects minus those that reported an error.
				// For example, 5 objects with 2 errors give 3 changed objects.
				arg.alChangedObjs = new List<ObjectData>(alObjects);

				foreach (ObjectErrorData errData in arg.alObjErrors)
					arg.alChangedObjs.Remove(errData.ObjectData);

				e.Result = arg;
			}
			catch (OperationCanceledException)
			{
				e.Cancel = true;
			}
			catch (Exception)
			{
				// Rethrown so BackgroundWorker passes the exception to RunWorkerCompleted as
				// e.Error.
				throw;
			}
		}

        private void workerRevert_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pBar.Value = e.ProgressPercentage;

			// When the progress state is an object, its name is shown in the application status
			// bar.
			if (e.UserState != null && e.UserState is ObjectData)
			{
				ObjectData obj = (ObjectData)e.UserState;
				Globals.ShowStatusMsg ( obj.ToString() );
			}
		}

        private void workerRevert_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            // Cleared first, before the error or cancel checks, so a later run or closing the form
            // is not blocked.
            bWorkerProgress = false;

			Cursor.Current = Cursors.Default;
			pBar.Visible   = false;

			// A cancelled or failed run logs nothing; only a failure is shown to the user.
			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null)
					Globals.ShowError(e.Error);

				return;
			}

			try
			{
				WorkerRevertData arg = (WorkerRevertData)e.Result;

				if (arg == null)
					return;

                // Only objects that reverted without error are recorded in the history as one
                // REVERT action.
                AddToOutput(LogAction.REVERT, arg.alChangedObjs, null, null);

				// Per-object failures are listed in a separate dialog after the successful ones
				// have been logged.
				if ( arg.alObjErrors.Count > 0 )
				{
					ObjectErrorsDialog errDialog = new ObjectErrorsDialog ( arg.alObjErrors );
                    errDialog.ShowDialog(this);
                    errDialog.Dispose();
				}
			}
			catch (Exception err)
			{
				Globals.ShowError(err);
			}
		}
		
        /// <summary>
        /// Records a new history action dated now, under the current Windows user; an empty or null
        /// list records nothing. The completion handler passes null for the worker and progress
        /// dialog.
        /// </summary>
        private void AddToOutput(LogAction logAction, List<ObjectData> alObjects, BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			if ( alObjects == null || alObjects.Count == 0 )
				return;

			HistoryActionData data = new HistoryActionData();
			data.Action          = logAction;
			data.DatePerformed   = DateTime.Now;
			data.Objects         = alObjects;

            String strWindowsUser = NetUtils.GetWindowsUserName();

            HistoryLogic.AddActionToHistory(
                data,
                dbInfo,
                rootFolder,
                strWindowsUser,
				worker,
                dlgProgress);
		}

        #endregion

        #region public vars

        /// <summary>
        /// True once any revert run has started in this dialog, even one that later failed or was
        /// cancelled.
        /// </summary>
        public Boolean HaveObjectsReverted
        {
            get { return bObjectsReverted; }
        }

        #endregion
    }
}
