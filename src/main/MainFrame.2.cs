/*
 * Main window logic for a repository tool that compares objects in a database with files on disk.
 * The constructor wires every form, tree, grid, menu, combo box and background-worker event to its
 * handler. Load sets the title, splash and update tracker; the first Activated runs the licence
 * check and then either starts a scan or opens the connect dialog. The folder and object menu
 * handlers collect objects, refuse while a worker is active, open a RepoScanDialog progress window
 * and hand both to the commit or revert worker. Shared flags (bOwnAction, bFrameInitialized,
 * bFirstActivate, bWorkerProgress) decide when handlers act or return early.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using log4net;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.navision;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.webupdater;
using melremex.navrepo.tracker;


namespace melremex.navrepo.main
{
	public partial class MainFrame : System.Windows.Forms.Form
	{
		/// <summary>
		/// Root of the folder data; it is passed whole to SaveIgnoreObjsXml when a folder is
		/// ignored.
		/// </summary>
		private FolderData	rootFolder		= new FolderData();
		/// <summary>
		/// Keeps the ignored folders; menuFolderIgnore_Click adds to it and then saves it.
		/// </summary>
		private IgnoreManager ignoreManager	= new IgnoreManager();
		/// <summary>
		/// Last tooltip text given to treeFolders, so SetToolTip is called only when the hovered
		/// node's text differs.
		/// </summary>
		private String		sCurTooltip		= String.Empty;

		//------------------------------------------------------------
		public MainFrame(Mutex appMutex)
		{
			this.appMutex = appMutex;
			this.Icon = ResUtils.GetApplicationIcon();
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Exposes the status label and progress bar through Globals; timerMain_Tick clears
			// them once Globals.tmrStatusCtr counts down to zero.
			Globals.lblStatus  = lblStatus;
			Globals.pbarStatus = pbarStatus;
			this.projectManager = Globals.PrjManager;

			this.Load                      += new System.EventHandler(this.MainFrame_Load);
			this.FormClosing               += new FormClosingEventHandler(this.MainFrame_FormClosing);
			this.Activated                 += new EventHandler(this.MainFrame_Activated);

			this.timerMain                 .Tick += new EventHandler(this.timerMain_Tick);
			this.treeFolders               .MouseMove += new MouseEventHandler(this.treeFolders_MouseMove);
			this.treeFolders               .NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeFolders_NodeMouseClick);
			this.treeOutput                .NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeOutput_NodeMouseClick);
			this.treeOutput                .DoubleClick += new System.EventHandler(this.treeOutput_DoubleClick);
			
			// Sorter used by gridObjects_ColumnHeaderMouseClick; it is given the grid and a limit
			// of four sort columns.
			columnSorter = new DataGridComparer(this.gridObjects);
			columnSorter.MaxSortColumns = 4;
			this.gridObjects               .CellMouseClick += new DataGridViewCellMouseEventHandler(this.gridObjects_CellMouseClick);
			this.gridObjects               .ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.gridObjects_ColumnHeaderMouseClick);
			this.gridObjects               .DoubleClick += new EventHandler(this.gridObjects_DoubleClick);
			this.gridObjects               .CellFormatting += new DataGridViewCellFormattingEventHandler(this.gridObjects_CellFormatting);
			this.gridObjects               .SelectionChanged += new EventHandler(this.gridObjects_SelectionChanged);

			this.menuNavision              .DropDownOpening += new EventHandler(this.menuNavision_DropDownOpening);
			this.menuView                  .DropDownOpening += new EventHandler(this.menuView_DropDownOpening);
			this.menuFolders               .Opening += new CancelEventHandler(this.menuFolders_Opening);
			this.menuObjects               .Opening += new CancelEventHandler(this.menuObjects_Opening);
			this.menuOutput                .Opening += new CancelEventHandler(this.menuOutput_Opening);

			// Each worker's DoWork, ProgressChanged and RunWorkerCompleted are hooked here, before
			// any RunWorkerAsync call in the handlers below.
			this.workerScan                .DoWork += new DoWorkEventHandler(this.workerScan_DoWork);
			this.workerScan                .ProgressChanged += new ProgressChangedEventHandler(this.workerScan_ProgressChanged);
			this.workerScan                .RunWorkerCompleted  += new RunWorkerCompletedEventHandler(this.workerScan_RunWorkerCompleted);
			
			this.workerGrid                .DoWork += new DoWorkEventHandler(this.workerGrid_DoWork);
			this.workerGrid                .ProgressChanged += new ProgressChangedEventHandler(this.workerGrid_ProgressChanged);
			this.workerGrid                .RunWorkerCompleted  += new RunWorkerCompletedEventHandler(this.workerGrid_RunWorkerCompleted);
			
			this.workerCommit              .DoWork += new DoWorkEventHandler(this.workerCommit_DoWork);
			this.workerCommit              .ProgressChanged += new ProgressChangedEventHandler(this.workerCommit_ProgressChanged);
			this.workerCommit              .RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerCommit_RunWorkerCompleted);
			
			this.workerRevert              .DoWork += new DoWorkEventHandler(this.workerRevert_DoWork);
			this.workerRevert              .ProgressChanged += new ProgressChangedEventHandler(this.workerRevert_ProgressChanged);
			this.workerRevert              .RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerRevert_RunWorkerCompleted);
			
			this.workerExport              .DoWork += new DoWorkEventHandler(this.workerExport_DoWork);
			this.workerExport              .ProgressChanged += new ProgressChangedEventHandler(this.workerExport_ProgressChanged);
			this.workerExport              .RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerExport_RunWorkerCompleted);
			
			this.workerImport              .DoWork += new DoWorkEventHandler(this.workerImport_DoWork);
			this.workerImport              .ProgressChanged += new ProgressChangedEventHandler(this.workerImport_ProgressChanged);
			this.workerImport              .RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerImport_RunWorkerCompleted);

			this.cmbFindWhat.KeyPress      += new KeyPressEventHandler(this.cmbFindWhat_KeyPress);
			this.cmbFindWhat.TextChanged   += new EventHandler(this.cmbFindWhat_TextChanged);
			this.cmbFindInField.SelectedIndexChanged += new EventHandler(this.cmbFindInField_SelectedIndexChanged);
			this.cmbFindMatch.SelectedIndexChanged   += new EventHandler(this.cmbFindMatch_SelectedIndexChanged);
		}
		//------------------------------------------------------------
		private void treeOutput_DoubleClick(object sender, System.EventArgs e)
		{
			menuOutputViewChanges_Click(sender, e);
		}
		//------------------------------------------------------------
		private void MainFrame_Load(object sender, System.EventArgs e)
		{
			// Setting numHistoryDays.Value below fires ValueChanged; bOwnAction makes that handler
			// return instead of saving the setting and rebuilding the output.
			bOwnAction = true;
			try
			{
				// set version
				System.Version ver = Assembly.GetExecutingAssembly().GetName().Version;
				String strVer = String.Concat(ver.Major, ".", ver.Minor);
				this.Text = "NavRepository " + strVer;

				// Stores the UI language in effect at startup.
				LangUtils.OriginalLang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

				timerMain.Enabled = true;
				// Default selections for the find "in field" and "match" combo boxes.
				cmbFindInField.SelectedIndex = 1;
				cmbFindMatch.SelectedIndex   = 0;
				this.splash = new SplashFrame(false);
				this.splash.Show(this);

				tracker = new TrackerController(this);
				// The tracker reports new versions through NewUpdatesAvailable.
				tracker.newUpdatesAvailableHandler = new NewUpdatesAvailableHandler(this.NewUpdatesAvailable);
				tracker.StartTracker();

				// Maximum is set before Value because NumericUpDown throws when Value is above
				// Maximum; if ShowHistoryDays exceeds KeepHistoryDays, that exception lands in the
				// catch below.
				numHistoryDays.Maximum = AppSettings.KeepHistoryDays;
				numHistoryDays.Value   = AppSettings.ShowHistoryDays;
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
			// Set even after a failure, so MainFrame_Activated can still run its first-time work.
			bFrameInitialized = true;
			bOwnAction        = false;
		}
		//------------------------------------------------------------
		private void MainFrame_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// Only when bWorkerProgress is set are workers checked. An active worker means the
				// user is asked whether to stop it; the close is cancelled whatever the answer, so
				// the window stays open until the workers finish.
				if (bWorkerProgress)
				{
					if (IsWorkerInProgress())
					{
						if (Globals.ShowQuestion(LangUtils.GetResString("mainAskToStopWorker")))
						{
							if (workerScan.IsBusy)    workerScan.CancelAsync();
							if (workerCommit.IsBusy)  workerCommit.CancelAsync();
							if (workerRevert.IsBusy)  workerRevert.CancelAsync();
							if (workerExport.IsBusy)  workerExport.CancelAsync();
							if (workerImport.IsBusy)  workerImport.CancelAsync();
						}
						e.Cancel = true;
						return;
					}
					bWorkerProgress = false;
					// workerGrid is not part of IsWorkerInProgress, so it is cancelled without
					// asking.
					if (workerGrid.IsBusy && !workerGrid.CancellationPending) 
						workerGrid.CancelAsync();
				}
				// Flag read elsewhere through Globals to tell that the application is shutting
				// down.
				Globals.appQuitting = true;

				if (tracker != null)
				{
					// The handler is cleared before stopping so no update dialog opens while the
					// window closes.
					tracker.newUpdatesAvailableHandler = null;
					tracker.StopTracker();
					tracker = null;
				}
				// The splash is closed only if its window handle was created.
				if (splash != null && splash.IsHandleCreated) 
				{
					splash.Close();
					splash = null;
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private bool IsWorkerInProgress()
		{
			// && binds tighter than ||, so a worker counts only when it is busy and not already
			// asked to cancel; workerGrid is not checked.
			return	workerScan.IsBusy   && !workerScan.CancellationPending ||
					workerCommit.IsBusy && !workerCommit.CancellationPending ||
					workerRevert.IsBusy && !workerRevert.CancellationPending ||
					workerExport.IsBusy && !workerExport.CancellationPending ||
					workerImport.IsBusy && !workerImport.CancellationPending;
		}
		//------------------------------------------------------------
		private void MainFrame_Activated(object sender, EventArgs e)
		{
			// Activated fires on every focus change; nothing runs before Load has finished.
			if (!bFrameInitialized)
				return;

			try
			{
				// bFirstActivate keeps the licence check and first scan to a single run.
				if (!bFirstActivate)
				{
					bFirstActivate = true;

					// A failed licence check ends the application.
					if (!InitLicChecker()) 
					{
						Application.Exit();
						return;
					}
					
					DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
					// Missing database info counts as invalid.
					bool bHasValidDatabaseInfo = (dbInfo != null ? dbInfo.IsValidInfo() : false);
					if (bHasValidDatabaseInfo && !IsWorkerInProgress())
					{
						RepoScanDialog dlgProgress = new RepoScanDialog();
						dlgProgress.Show(this);
						// The progress dialog is the worker's argument; RebuildOutput runs right
						// away, while the scan is still in progress.
						workerScan.RunWorkerAsync(dlgProgress);
						RebuildOutput();
					}
					else
					{
						// Without valid connection data the connect command is run with null event
						// args.
						this.menuNavisionConnect_Click(this, null);
					}
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void timerMain_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Globals.tmrStatusCtr is a countdown in ticks. With a value of 3, the first tick
				// resets a full bar to 0, and the third tick brings the counter to 0 and clears
				// the label and bar.
				if (Globals.tmrStatusCtr > 0)
				{
					Globals.tmrStatusCtr--;
					if (pbarStatus.Value == 100)
						pbarStatus.Value = 0;
					if (Globals.tmrStatusCtr <= 0)
					{
						if (lblStatus.Text.Length > 0)
							lblStatus.Text = "";
						if (pbarStatus.Value > 0)
							pbarStatus.Value = 0;
						Globals.tmrStatusCtr = 0;
					}
				}
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
		}
		//------------------------------------------------------------
		private void NewUpdatesAvailable(object sender, ListEventArgs e)
		{
			try
			{
				// An empty update list is reported as an error, and the application exits.
				if (e.DataCount <= 0)
				{
					Globals.ShowError(LangUtils.GetResString("updaterIntProblem"));
					Application.Exit();
					return;
				}

				// The first list entry is parsed as Int32 and widened to long; a parse error is
				// only logged.
				long lNewVersion = Int32.Parse((String)e.DataList[0]);

				UpdateDialog dlg = new UpdateDialog(lNewVersion);
				dlg.ShowDialog(this);
				// Forms shown with ShowDialog are not disposed when closed, so this is done here.
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
		}
		//------------------------------------------------------------
		private void treeFolders_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				// Tag is cast to FolderData; nodes without a tag give null and are skipped.
				TreeNode nodeCurrent = treeFolders.GetNodeAt(e.X, e.Y);
				FolderData curNode = (nodeCurrent != null ? (FolderData)nodeCurrent.Tag : null);
				if (curNode == null)
					return;

				String sNewTooltip = curNode.GetTooltipText();
				// The comparison avoids resetting the tooltip on every mouse move over the same
				// node.
				if (sCurTooltip != sNewTooltip)
				{
					sCurTooltip = sNewTooltip;
					toolTip.SetToolTip(treeFolders, sNewTooltip);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void treeFolders_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			try
			{
				// Restores the tree's own colours on the node highlighted by the previous click.
				if (nodeClicked != null)
				{
					nodeClicked.ForeColor = treeFolders.ForeColor;
					nodeClicked.BackColor = treeFolders.BackColor;
					nodeClicked = null;
				}
				try
				{
					if (nodeClicked != e.Node)
						treeFolders.SelectedNode = e.Node;
				}
				catch (System.Exception) {}
				// The selected node is remembered and painted yellow, so the next click can undo
				// the highlight.
				nodeClicked = treeFolders.SelectedNode;
				nodeClicked.BackColor = Color.Yellow;
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void treeFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				RebuildScreen(false, true);
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void treeOutput_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			try
			{
				if (nodeOutputClicked != null)
				{
					nodeOutputClicked.ForeColor = treeOutput.ForeColor;
					// The old node gets its status colour back if it holds an ObjectData, or the
					// tree background otherwise, so status colouring survives the yellow
					// highlight.
					if (nodeOutputClicked.Tag is ObjectData)
					{
						ObjectData objData = (ObjectData)nodeOutputClicked.Tag;
						nodeOutputClicked.BackColor = NavUtils.GetStatusBackColor(objData.StatusCommitted);
					}
					else
					{
						nodeOutputClicked.BackColor = treeOutput.BackColor;
					}
					nodeOutputClicked = null;
				}
				try
				{
					if (nodeOutputClicked != e.Node)
						treeOutput.SelectedNode = e.Node;
				}
				catch (System.Exception) {}
				nodeOutputClicked = treeOutput.SelectedNode;
				nodeOutputClicked.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void numHistoryDays_ValueChanged(object sender, System.EventArgs e)
		{
			// Ignores changes the code makes itself, such as the initial value set in
			// MainFrame_Load.
			if (bOwnAction)
				return;
			try
			{
				int iDays = (int)numHistoryDays.Value;
				// Clamps to 0..99. Setting Value raises ValueChanged again with the clamped
				// number, and that second call saves it: entering 120 becomes 99, then 99 is
				// stored and the output rebuilt.
				if (iDays < 0)
				{
					numHistoryDays.Value = 0;
					return;
				}
				if (iDays > 99)
				{
					numHistoryDays.Value = 99;
					return;
				}

				AppSettings.ShowHistoryDays = iDays;
				RebuildOutput();
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void gridObjects_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Columns marked NotSortable ignore header clicks.
			if (gridObjects.Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.NotSortable)
				return;

			try
			{
				// The column and the current modifier keys go to the comparer before the grid
				// sorts with it.
				columnSorter.SetSortColumn(e.ColumnIndex, Control.ModifierKeys);
				gridObjects.Sort(columnSorter);
				// Programmatic mode keeps the grid from sorting the column itself; sorting stays
				// with columnSorter.
				gridObjects.Columns[e.ColumnIndex].SortMode = DataGridViewColumnSortMode.Programmatic;
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void gridObjects_CellMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			// Header row and header column clicks have index -1 and are ignored.
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			try
			{
				// An unselected row clicked with either button is selected and made current, so
				// the context menu acts on it; an already selected row keeps any multi-selection.
				if (!gridObjects.Rows[e.RowIndex].Selected)
				{
					gridObjects.Rows[e.RowIndex].Selected = true;
					gridObjects.CurrentCell = gridObjects[e.ColumnIndex, e.RowIndex];
				}
				if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0 && !menuObjects.Visible)
				{
					// Cell display location plus the click offset inside the cell gives the menu
					// position in grid coordinates.
					Point pt = gridObjects.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true).Location;
					pt.X = pt.X + e.Location.X;
					pt.Y = pt.Y + e.Location.Y;
					menuObjects.Show(gridObjects, pt);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void gridObjects_DoubleClick(object sender, System.EventArgs e)
		{
			menuObjectsViewChanges_Click(sender, e);
		}
		//------------------------------------------------------------
		private void gridObjects_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			// Empty cells keep their default display.
			if (e.Value == null || e.Value == DBNull.Value)
				return;
			try
			{
				String sColumnName = gridObjects.Columns[e.ColumnIndex].Name;
				// Each row's Tag holds its ObjectData; it supplies the tooltip text below.
				ObjectData objData = (ObjectData)gridObjects.Rows[e.RowIndex].Tag;

				// Date columns hold raw date values, the type column an integer code and the
				// status image column an integer status turned into a resource image key.
				if (sColumnName == "colDateTime" ||
					sColumnName == "colAddedOn" ||
					sColumnName == "colModifiedOn")
				{
					e.Value = DateUtils.DateTimeToString(Convert.ToDateTime(e.Value));
					e.FormattingApplied = true;
				}
				else if (sColumnName == "colObjType")
				{
					e.Value = NavUtils.GetObjTypeName(Convert.ToInt32(e.Value));
					e.FormattingApplied = true;
				}
				else if (sColumnName == "colStatusImg")
				{
					String sStatusImgKey = NavUtils.GetStatusImageKey(Convert.ToInt32(e.Value));
					e.Value = (Image)melremex.navrepo.Properties.Resources.ResourceManager.GetObject(sStatusImgKey);
					e.FormattingApplied = true;
				}
				// A separate if, so the type column gets both its formatted name and a tooltip.
				if (sColumnName == "colObjType" ||
					sColumnName == "colObjID"   ||
					sColumnName == "colObjName")
				{
					String sTooltip = (objData != null ? objData.GetTooltipText() : String.Empty);
					gridObjects.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = sTooltip;
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void gridObjects_SelectionChanged(object sender, System.EventArgs e)
		{
			// null is passed whenever the selection changes.
			UpdateGridStat(null);
		}
		//------------------------------------------------------------
		private void menuFolders_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				// Folder actions need valid connection data; Refresh stays enabled without it.
				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				bool bHasValidDatabaseInfo = (dbInfo != null ? dbInfo.IsValidInfo() : false);
				menuFolderAction.Enabled              = bHasValidDatabaseInfo;
				menuFolderRevert.Enabled              = bHasValidDatabaseInfo;
				menuFolderUpdateRepoObjects.Enabled   = bHasValidDatabaseInfo;
				menuFolderIgnore.Enabled              = bHasValidDatabaseInfo;
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuFolderRefresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				RebuildScreen(false, true);
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuFolderAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Folder commands work on the objects returned by GetDisplayedObjects; the object
				// menu uses the grid selection instead.
				List<ObjectData> alObjects = GetDisplayedObjects();
				if (alObjects.Count == 0)
					return;
				// The exception is caught below, which shows the "worker busy" text to the user.
				if (IsWorkerInProgress())
					throw new Exception(LangUtils.GetResString("workerBusy"));

				RepoScanDialog dlgProgress = new RepoScanDialog();
				// One progress step per object.
				dlgProgress.SetMaximum(alObjects.Count);
				dlgProgress.Show(this);

				// Default flags: unlike menuFolderUpdateRepoObjects_Click, neither
				// bUpdateRepoObjsOnly nor bUpdateOnlySelRows is set.
				WorkerCommitData workerData = new WorkerCommitData();
				workerData.dlgProgress        = dlgProgress;
				workerData.alObjects          = alObjects;
				workerCommit.RunWorkerAsync(workerData);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuFolderRevert_Click(object sender, System.EventArgs e)
		{
			try
			{
				List<ObjectData> alObjects = GetDisplayedObjects();
				if (alObjects.Count == 0)
					return;
				if (IsWorkerInProgress())
					throw new Exception(LangUtils.GetResString("workerBusy"));

				// The confirmation text includes the object count.
				String sConfirmText = String.Format(LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);
				if (!Globals.ShowQuestion(sConfirmText))
					return;

				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();

				RepoScanDialog dlgProgress = new RepoScanDialog();
				dlgProgress.SetMaximum(alObjects.Count);
				dlgProgress.Show(this);

				WorkerRevertData workerData = new WorkerRevertData();
				workerData.alObjects          = alObjects;
				workerData.dlgProgress        = dlgProgress;
				// false because the revert covers all displayed objects, not only the selected
				// rows.
				workerData.bUpdateOnlySelRows = false;
				workerRevert.RunWorkerAsync(workerData);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuFolderUpdateRepoObjects_Click(object sender, System.EventArgs e)
		{
			try
			{
				List<ObjectData> alObjects = GetDisplayedObjects();
				if (alObjects.Count == 0)
					return;
				if (IsWorkerInProgress())
					throw new Exception(LangUtils.GetResString("workerBusy"));

				RepoScanDialog dlgProgress = new RepoScanDialog();
				dlgProgress.SetMaximum(alObjects.Count);
				dlgProgress.Show(this);

				WorkerCommitData workerData = new WorkerCommitData();
				workerData.alObjects          = alObjects;
				workerData.dlgProgress        = dlgProgress;
				// Same commit worker as the plain folder action, but with bUpdateRepoObjsOnly and
				// bUpdateOnlySelRows both set.
				workerData.bUpdateRepoObjsOnly= true;
				workerData.bUpdateOnlySelRows = true;
				workerCommit.RunWorkerAsync(workerData);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuFolderIgnore_Click(object sender, EventArgs e)
		{
			try
			{
				// The selected node's FolderData; with no selection nothing happens.
				FolderData fdData = (treeFolders.SelectedNode != null ? (FolderData)treeFolders.SelectedNode.Tag : null);
				if (fdData == null)
					return;
				// Parent of the ignored folder, or the first root node for a top-level folder; it
				// is selected again after the rebuild.
				TreeNode parentTreeNode = (treeFolders.SelectedNode != null ? treeFolders.SelectedNode.Parent : null);
				if (parentTreeNode == null)
					parentTreeNode = (treeFolders.Nodes.Count > 0 ? treeFolders.Nodes[0] : null);
				FolderData fdParent = (parentTreeNode != null ? (FolderData)parentTreeNode.Tag : null);

				String sConfirmText = String.Format(LangUtils.GetResString("ignoreConfirmFolder"), fdData.FolderName);
				if (!Globals.ShowQuestion(sConfirmText))
					return;

				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				ignoreManager.AddIgnoredFolder(fdData);
				// The whole folder tree and the connection data go with the save of the ignore
				// list.
				ignoreManager.SaveIgnoreObjsXml(rootFolder, dbInfo);

				// The tree is rebuilt without the ignored folder, then the parent is selected.
				RebuildScreen(true, false);
				SelectFolder(fdParent);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuObjects_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				// Every status-specific action item is hidden first, and only the pairs that fit
				// the common status are shown below.
				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				bool bHasValidDatabaseInfo = (dbInfo != null ? dbInfo.IsValidInfo() : false);
				menuObjectsIgnore.Enabled               = bHasValidDatabaseInfo;
				menuObjectActionAddDB.Visible           = false;
				menuObjectActionAddRepository.Visible   = false;
				menuObjectActionRemoveDB.Visible        = false;
				menuObjectActionRemoveRepository.Visible= false;
				menuObjectActionModifyDB.Visible        = false;
				menuObjectActionModifyRepository.Visible= false;
				menuObjectActionRenameDB.Visible        = false;
				menuObjectActionRenameRepository.Visible= false;
				menuObjectActionModifyRenameDatabase.Visible   = false;
				menuObjectActionModifyRenameRepository.Visible = false;
				menuObjectsCopyTo.Visible = AppSettings.IsAllowObjCopyTo;
				menuObjectsRename.Visible = AppSettings.IsAllowObjRename;
				menuObjectsDelete.Visible = AppSettings.IsAllowObjDelete;
				// The separator shows only when at least one optional command is allowed.
				sepAdvancedFuncs.Visible = (AppSettings.IsAllowObjCopyTo || AppSettings.IsAllowObjRename || AppSettings.IsAllowObjDelete);

				// With nothing selected, all action items stay hidden.
				List<ObjectData> alObjects = GetSelectedObjects();
				if (alObjects.Count == 0)
					return;
				// -1 means no status seen yet. A mix of statuses returns early and leaves all
				// action items hidden.
				int iCommonStatus = -1;
				foreach (ObjectData objData in alObjects)
				{
					if (iCommonStatus == -1)
					{	iCommonStatus = objData.Status;	}
					else if (iCommonStatus != objData.Status)
					{	return;	}
				}
				// Two objects both ADDED_DB show "add to repository" and "remove from DB".
				// Statuses not listed show no action items.
				switch (iCommonStatus)
				{
				case (int)ObjStatus.ADDED_DB:
					menuObjectActionAddRepository.Visible  = true;
					menuObjectActionRemoveDB.Visible       = true;
					break;
				case (int)ObjStatus.ADDED_FS:
					menuObjectActionAddDB.Visible          = true;
					menuObjectActionRemoveRepository.Visible = true;
					break;
				case (int)ObjStatus.ADDED_BOTH:
					menuObjectActionAddDB.Visible          = true;
					menuObjectActionAddRepository.Visible  = true;
					menuObjectActionRemoveDB.Visible       = true;
					menuObjectActionRemoveRepository.Visible = true;
					break;
				case (int)ObjStatus.REMOVED_DB:
					menuObjectActionRemoveRepository.Visible= true;
					menuObjectActionAddDB.Visible            = true;
					break;
				case (int)ObjStatus.REMOVED_FS:
					menuObjectActionRemoveDB.Visible       = true;
					menuObjectActionAddRepository.Visible    = true;
					break;
				case (int)ObjStatus.MODIFIED_DB:
				case (int)ObjStatus.MODIFIED_FS:
				case (int)ObjStatus.MODIFIED_BOTH:
					menuObjectActionModifyDB.Visible         = true;
					menuObjectActionModifyRepository.Visible = true;
					break;
				case (int)ObjStatus.RENAMED_DB:
				case (int)ObjStatus.RENAMED_FS:
				case (int)ObjStatus.RENAMED_BOTH:
					menuObjectActionRenameDB.Visible         = true;
					menuObjectActionRenameRepository.Visible = true;
					break;
				case (int)ObjStatus.MODIFIED_AND_RENAMED_DB:
				case (int)ObjStatus.MODIFIED_AND_RENAMED_FS:
				case (int)ObjStatus.MODIFIED_AND_RENAMED_BOTH:
					menuObjectActionModifyRenameDatabase.Visible   = true;
					menuObjectActionModifyRenameRepository.Visible = true;
					break;
				}
			}
			catch(Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuObjectsAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				// Needs valid connection data and a non-empty selection before the busy check.
				if (dbInfo == null || !dbInfo.IsValidInfo())
					return;
				List<ObjectData> alObjects = GetSelectedObjects();
				if (alObjects.Count == 0)
					return;
				if (IsWorkerInProgress())
					throw new Exception(LangUtils.GetResString("workerBusy"));

				RepoScanDialog dlgProgress = new RepoScanDialog();
				dlgProgress.SetMaximum(alObjects.Count);
				dlgProgress.Show(this);

				WorkerCommitData workerData = new WorkerCommitData();
				workerData.alObjects          = alObjects;
				workerData.dlgProgress        = dlgProgress;
				// Commits only the selected objects and updates only their rows.
				workerData.bUpdateOnlySelRows = true;
				workerCommit.RunWorkerAsync(workerData);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuObjectsRevert_Click(object sender, System.EventArgs e)
		{
			try
			{
				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				if (dbInfo == null || !dbInfo.IsValidInfo())
					return;
				List<ObjectData> alObjects = GetSelectedObjects();
				if (alObjects.Count == 0)
					return;
				if (IsWorkerInProgress())
					throw new Exception(LangUtils.GetResString("workerBusy"));

				// The confirmation text includes the object count.
				String sConfirmText = String.Format(LangUtils.GetResString("revertConfirmObjects"), alObjects.Count);
				if (!Globals.ShowQuestion(sConfirmText))
					return;

				RepoScanDialog dlgProgress = new RepoScanDialog();
				dlgProgress.SetMaximum(alObjects.Count);
				dlgProgress.Show(this);

				WorkerRevertData workerData = new WorkerRevertData();
				workerData.alObjects          = alObjects;
				workerData.dlgProgress        = dlgProgress;
				// true because only the selected rows are reverted.
				workerData.bUpdateOnlySelRows = true;
				workerRevert.RunWorkerAsync(workerData);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		//------------------------------------------------------------
		private void menuObjectsDetails_Click(object sender, EventArgs e)
		{
			try
			{
				// Details need exactly the object GetSelectedObject returns; null means nothing
				// happens.
				ObjectData objData = GetSelectedObject();
				if (objData == null)
					return;
				ObjectPropsDialog dlg = new ObjectPropsDialog(objData);
				dlg.ShowDialog(this);
				// The modal dialog is disposed by hand after it closes.
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		//------------------------------------------------------------
	}
}
