/*
 * Builds the main window's layout: a menu bar, a toolbar with a find box, a status strip, an
 * object-type tree on the left, an object grid filling the centre and a batch-history tree in a
 * bottom panel, plus three context menus, six background workers and a timer. InitializeComponent
 * creates every component first, suspends layout on each container, sets properties and hooks
 * events to handler methods of the partial class, then adds the top-level controls to the form and
 * resumes layout. The fields below hold these components for the rest of the class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace melremex.navrepo.main
{
	/// <summary>
	/// MainFrame is the main window of Nav Repository.
	/// </summary>
	public partial class MainFrame : Form
	{
		#region InitializeComponent

		/// <summary>
		/// Layout is suspended and the grid and number box are put in BeginInit before any property
		/// is set, and resumed or EndInit-ed at the end, so the form does not re-layout after every
		/// assignment. The Controls.Add order matters because WinForms docks the last-added control
		/// first: with a 975x651 client area, the menu takes 0–24, the toolbar 24–49, the status
		/// bar 629–651, the bottom panel 506–629 (123 high), splitter1 502–506, and the folder box
		/// 49–502 (453 high). gboxFiles, added first, fills what remains.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrame));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblStatus2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.pbarStatus = new System.Windows.Forms.ToolStripProgressBar();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuNavision = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNavisionDatabaseProps = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionRepositoryFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNavisionExportRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionImportRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.menuNavisionOpenProject1 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionOpenProject2 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionOpenProject3 = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavisionMoreProjects = new System.Windows.Forms.ToolStripMenuItem();
			this.sepOpenProject = new System.Windows.Forms.ToolStripSeparator();
			this.menuNavisionExit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuView = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuViewSyncUnmodifiedObjs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewSyncTableDataObjs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewSyncTableObjs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewSyncObjDefs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.menuViewOnlyFoldersObjs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewUnchangedObjs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.menuViewIgnoredObjects = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNavUtilities = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUtilitiesCreateWebModel = new System.Windows.Forms.ToolStripMenuItem();
			this.menuUtilitiesImportWebModel = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOptionsSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
			this.menuOptionsCheckUpdates = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOptionsLicenseInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelpShowManuals = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.menuHelpSendFeedback = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelpSendLog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
			this.menuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.mainToolbar = new System.Windows.Forms.ToolStrip();
			this.btnNavisionConnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnViewRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.btnActionCommit = new System.Windows.Forms.ToolStripButton();
			this.btnActionRevert = new System.Windows.Forms.ToolStripButton();
			this.btnIgnoreObjects = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.btnActionExport = new System.Windows.Forms.ToolStripButton();
			this.btnActionImport = new System.Windows.Forms.ToolStripButton();
			this.btnFindNext = new System.Windows.Forms.ToolStripButton();
			this.cmbFindMatch = new System.Windows.Forms.ToolStripComboBox();
			this.lblFindMatch = new System.Windows.Forms.ToolStripLabel();
			this.cmbFindInField = new System.Windows.Forms.ToolStripComboBox();
			this.lblFindIn = new System.Windows.Forms.ToolStripLabel();
			this.cmbFindWhat = new System.Windows.Forms.ToolStripComboBox();
			this.lblFindWhat = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.btnObjectDetails = new System.Windows.Forms.ToolStripButton();
			this.btnObjectViewChanges = new System.Windows.Forms.ToolStripButton();
			this.btnObjectLog = new System.Windows.Forms.ToolStripButton();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.gboxOutput = new System.Windows.Forms.GroupBox();
			this.numHistoryDays = new System.Windows.Forms.NumericUpDown();
			this.treeOutput = new System.Windows.Forms.TreeView();
			this.menuOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuOutputViewChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOutputViewChangesToCurrent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOutputShowObjectLog = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOutputFindObject = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuOutputRevertToObject = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOutputRevertToBatch = new System.Windows.Forms.ToolStripMenuItem();
			this.imgOutput = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.gboxFolders = new System.Windows.Forms.GroupBox();
			this.treeFolders = new System.Windows.Forms.TreeView();
			this.menuFolders = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuFolderRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFolderAction = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFolderRevert = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFolderUpdateRepoObjects = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuFolderIgnore = new System.Windows.Forms.ToolStripMenuItem();
			this.imgFolders = new System.Windows.Forms.ImageList(this.components);
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.gboxFiles = new System.Windows.Forms.GroupBox();
			this.gridObjects = new System.Windows.Forms.DataGridView();
			this.colStatusImg = new System.Windows.Forms.DataGridViewImageColumn();
			this.colObjType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colObjID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colObjName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colModified = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colCompiled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCompanyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAddedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAddedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colModifiedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colModifiedBy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.workerScan = new System.ComponentModel.BackgroundWorker();
			this.menuObjects = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuObjectsAction = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsRevert = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuObjectsChangeAction = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionAddDB = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionAddRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionModifyDB = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionModifyRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionRemoveDB = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionRemoveRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionRenameDB = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionRenameRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionModifyRenameDatabase = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectActionModifyRenameRepository = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.menuObjectActionRevert = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsViewChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsViewLog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuObjectsRename = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsCopyTo = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectsDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.sepAdvancedFuncs = new System.Windows.Forms.ToolStripSeparator();
			this.menuObjectsIgnore = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.workerCommit = new System.ComponentModel.BackgroundWorker();
			this.workerRevert = new System.ComponentModel.BackgroundWorker();
			this.workerGrid = new System.ComponentModel.BackgroundWorker();
			this.workerExport = new System.ComponentModel.BackgroundWorker();
			this.workerImport = new System.ComponentModel.BackgroundWorker();
			this.timerMain = new System.Windows.Forms.Timer(this.components);
			this.statusBar.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.mainToolbar.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.gboxOutput.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHistoryDays)).BeginInit();
			this.menuOutput.SuspendLayout();
			this.gboxFolders.SuspendLayout();
			this.menuFolders.SuspendLayout();
			this.gboxFiles.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridObjects)).BeginInit();
			this.menuObjects.SuspendLayout();
			this.SuspendLayout();
			this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblStatus2,
            this.pbarStatus});
			this.statusBar.Location = new System.Drawing.Point(0, 629);
			this.statusBar.Name = "statusBar";
			this.statusBar.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
			this.statusBar.Size = new System.Drawing.Size(975, 22);
			this.statusBar.TabIndex = 0;
			this.statusBar.Text = "statusStrip1";
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(606, 17);
			this.lblStatus.Spring = true;
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblStatus2.AutoSize = false;
			this.lblStatus2.Name = "lblStatus2";
			this.lblStatus2.Size = new System.Drawing.Size(250, 17);
			this.lblStatus2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.pbarStatus.Name = "pbarStatus";
			this.pbarStatus.Size = new System.Drawing.Size(100, 16);
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNavision,
            this.menuView,
            this.menuNavUtilities,
            this.menuOptions,
            this.menuHelp});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
			this.mainMenu.Size = new System.Drawing.Size(975, 24);
			this.mainMenu.TabIndex = 1;
			this.mainMenu.Text = "menuStrip1";
			this.menuNavision.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNavisionConnect,
            this.toolStripSeparator11,
            this.menuNavisionDatabaseProps,
            this.menuNavisionRepositoryFolder,
            this.toolStripSeparator21,
            this.menuNavisionExportRepository,
            this.menuNavisionImportRepository,
            this.toolStripSeparator12,
            this.menuNavisionOpenProject1,
            this.menuNavisionOpenProject2,
            this.menuNavisionOpenProject3,
            this.menuNavisionMoreProjects,
            this.sepOpenProject,
            this.menuNavisionExit});
			this.menuNavision.Image = ((System.Drawing.Image)(resources.GetObject("menuNavision.Image")));
			this.menuNavision.Name = "menuNavision";
			this.menuNavision.Size = new System.Drawing.Size(75, 20);
			this.menuNavision.Text = "&Navision";
			this.menuNavisionConnect.Image = melremex.navrepo.Properties.Resources.database_connect;
			this.menuNavisionConnect.Name = "menuNavisionConnect";
			this.menuNavisionConnect.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionConnect.Text = "&Connect to New NAV Database...";
			this.menuNavisionConnect.Click += new System.EventHandler(this.menuNavisionConnect_Click);
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(257, 6);
			this.menuNavisionDatabaseProps.Image = melremex.navrepo.Properties.Resources.database_props;
			this.menuNavisionDatabaseProps.Name = "menuNavisionDatabaseProps";
			this.menuNavisionDatabaseProps.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionDatabaseProps.Text = "&Database Connection Properties...";
			this.menuNavisionDatabaseProps.Click += new System.EventHandler(this.menuNavisionDatabaseProps_Click);
			this.menuNavisionRepositoryFolder.Image = melremex.navrepo.Properties.Resources.folder;
			this.menuNavisionRepositoryFolder.Name = "menuNavisionRepositoryFolder";
			this.menuNavisionRepositoryFolder.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionRepositoryFolder.Text = "Show Database &Repository Folder...";
			this.menuNavisionRepositoryFolder.Click += new System.EventHandler(this.menuNavisionRepositoryFolder_Click);
			this.toolStripSeparator21.Name = "toolStripSeparator21";
			this.toolStripSeparator21.Size = new System.Drawing.Size(257, 6);
			this.menuNavisionExportRepository.Image = melremex.navrepo.Properties.Resources.export;
			this.menuNavisionExportRepository.Name = "menuNavisionExportRepository";
			this.menuNavisionExportRepository.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionExportRepository.Text = "&Export Repository...";
			this.menuNavisionExportRepository.Click += new System.EventHandler(this.menuNavisionExportRepository_Click);
			this.menuNavisionImportRepository.Image = melremex.navrepo.Properties.Resources.import;
			this.menuNavisionImportRepository.Name = "menuNavisionImportRepository";
			this.menuNavisionImportRepository.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionImportRepository.Text = "&Import Repository...";
			this.menuNavisionImportRepository.Click += new System.EventHandler(this.menuNavisionImportRepository_Click);
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			this.toolStripSeparator12.Size = new System.Drawing.Size(257, 6);
			this.menuNavisionOpenProject1.Name = "menuNavisionOpenProject1";
			this.menuNavisionOpenProject1.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionOpenProject1.Text = "Open Project 1...";
			this.menuNavisionOpenProject1.Visible = false;
			this.menuNavisionOpenProject1.Click += new System.EventHandler(this.menuNavisionOpenProject1_Click);
			this.menuNavisionOpenProject2.Name = "menuNavisionOpenProject2";
			this.menuNavisionOpenProject2.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionOpenProject2.Text = "Open Project 2...";
			this.menuNavisionOpenProject2.Visible = false;
			this.menuNavisionOpenProject2.Click += new System.EventHandler(this.menuNavisionOpenProject2_Click);
			this.menuNavisionOpenProject3.Name = "menuNavisionOpenProject3";
			this.menuNavisionOpenProject3.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionOpenProject3.Text = "Open Project 3...";
			this.menuNavisionOpenProject3.Visible = false;
			this.menuNavisionOpenProject3.Click += new System.EventHandler(this.menuNavisionOpenProject3_Click);
			this.menuNavisionMoreProjects.Name = "menuNavisionMoreProjects";
			this.menuNavisionMoreProjects.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionMoreProjects.Text = "Project Manager...";
			this.menuNavisionMoreProjects.Visible = false;
			this.menuNavisionMoreProjects.Click += new System.EventHandler(this.menuNavisionMoreProjects_Click);
			this.sepOpenProject.Name = "sepOpenProject";
			this.sepOpenProject.Size = new System.Drawing.Size(257, 6);
			this.sepOpenProject.Visible = false;
			this.menuNavisionExit.Image = melremex.navrepo.Properties.Resources.exit;
			this.menuNavisionExit.Name = "menuNavisionExit";
			this.menuNavisionExit.Size = new System.Drawing.Size(260, 22);
			this.menuNavisionExit.Text = "E&xit";
			this.menuNavisionExit.Click += new System.EventHandler(this.menuNavisionExit_Click);
			this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewRefresh,
            this.toolStripSeparator1,
            this.menuViewSyncUnmodifiedObjs,
            this.menuViewSyncTableDataObjs,
            this.menuViewSyncTableObjs,
            this.menuViewSyncObjDefs,
            this.toolStripSeparator13,
            this.menuViewOnlyFoldersObjs,
            this.menuViewUnchangedObjs,
            this.toolStripSeparator15,
            this.menuViewIgnoredObjects});
			this.menuView.Image = melremex.navrepo.Properties.Resources.view;
			this.menuView.Name = "menuView";
			this.menuView.Size = new System.Drawing.Size(57, 20);
			this.menuView.Text = "&View";
			this.menuViewRefresh.Image = melremex.navrepo.Properties.Resources.refresh;
			this.menuViewRefresh.Name = "menuViewRefresh";
			this.menuViewRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.menuViewRefresh.Size = new System.Drawing.Size(205, 22);
			this.menuViewRefresh.Text = "&Refresh";
			this.menuViewRefresh.Click += new System.EventHandler(this.menuViewRefresh_Click);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(202, 6);
			this.menuViewSyncUnmodifiedObjs.Name = "menuViewSyncUnmodifiedObjs";
			this.menuViewSyncUnmodifiedObjs.Size = new System.Drawing.Size(205, 22);
			this.menuViewSyncUnmodifiedObjs.Text = "Sync &Unmodified Objects";
			this.menuViewSyncUnmodifiedObjs.Click += new System.EventHandler(this.menuViewSyncUnmodifiedObjs_Click);
			this.menuViewSyncTableDataObjs.Name = "menuViewSyncTableDataObjs";
			this.menuViewSyncTableDataObjs.Size = new System.Drawing.Size(205, 22);
			this.menuViewSyncTableDataObjs.Text = "Sync Table&Data Objects";
			this.menuViewSyncTableDataObjs.Click += new System.EventHandler(this.menuViewSyncTableDataObjs_Click);
			this.menuViewSyncTableObjs.Name = "menuViewSyncTableObjs";
			this.menuViewSyncTableObjs.Size = new System.Drawing.Size(205, 22);
			this.menuViewSyncTableObjs.Text = "Sync &Table Objects";
			this.menuViewSyncTableObjs.Click += new System.EventHandler(this.menuViewSyncTableObjs_Click);
			this.menuViewSyncObjDefs.Name = "menuViewSyncObjDefs";
			this.menuViewSyncObjDefs.Size = new System.Drawing.Size(205, 22);
			this.menuViewSyncObjDefs.Text = "Sync Object &Definitions";
			this.menuViewSyncObjDefs.Click += new System.EventHandler(this.menuViewSyncObjDefs_Click);
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			this.toolStripSeparator13.Size = new System.Drawing.Size(202, 6);
			this.menuViewOnlyFoldersObjs.Name = "menuViewOnlyFoldersObjs";
			this.menuViewOnlyFoldersObjs.Size = new System.Drawing.Size(205, 22);
			this.menuViewOnlyFoldersObjs.Text = "View &Only Folder Objects";
			this.menuViewOnlyFoldersObjs.Click += new System.EventHandler(this.menuViewChildFoldersObjs_Click);
			this.menuViewUnchangedObjs.Name = "menuViewUnchangedObjs";
			this.menuViewUnchangedObjs.Size = new System.Drawing.Size(205, 22);
			this.menuViewUnchangedObjs.Text = "View U&nchanged Objects";
			this.menuViewUnchangedObjs.Click += new System.EventHandler(this.menuViewUnchangedObjs_Click);
			this.toolStripSeparator15.Name = "toolStripSeparator15";
			this.toolStripSeparator15.Size = new System.Drawing.Size(202, 6);
			this.menuViewIgnoredObjects.Image = melremex.navrepo.Properties.Resources.ignore;
			this.menuViewIgnoredObjects.Name = "menuViewIgnoredObjects";
			this.menuViewIgnoredObjects.Size = new System.Drawing.Size(205, 22);
			this.menuViewIgnoredObjects.Text = "&Ignored Objects...";
			this.menuViewIgnoredObjects.Click += new System.EventHandler(this.menuViewIgnoredObjects_Click);
			this.menuNavUtilities.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUtilitiesCreateWebModel,
            this.menuUtilitiesImportWebModel});
			this.menuNavUtilities.Image = melremex.navrepo.Properties.Resources.advanced;
			this.menuNavUtilities.Name = "menuNavUtilities";
			this.menuNavUtilities.Size = new System.Drawing.Size(88, 20);
			this.menuNavUtilities.Text = "Nav&Utilities";
			this.menuUtilitiesCreateWebModel.Image = melremex.navrepo.Properties.Resources.table;
			this.menuUtilitiesCreateWebModel.Name = "menuUtilitiesCreateWebModel";
			this.menuUtilitiesCreateWebModel.Size = new System.Drawing.Size(204, 22);
			this.menuUtilitiesCreateWebModel.Text = "&Create Web Model...";
			this.menuUtilitiesCreateWebModel.Click += new System.EventHandler(this.menuUtilitiesCreateWebModel_Click);
			this.menuUtilitiesImportWebModel.Name = "menuUtilitiesImportWebModel";
			this.menuUtilitiesImportWebModel.Size = new System.Drawing.Size(204, 22);
			this.menuUtilitiesImportWebModel.Text = "&Import Web Model File...";
			this.menuUtilitiesImportWebModel.Click += new System.EventHandler(this.menuUtilitiesImportWebModel_Click);
			this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptionsSettings,
            this.toolStripSeparator18,
            this.menuOptionsCheckUpdates,
            this.menuOptionsLicenseInfo});
			this.menuOptions.Image = melremex.navrepo.Properties.Resources.options;
			this.menuOptions.Name = "menuOptions";
			this.menuOptions.Size = new System.Drawing.Size(72, 20);
			this.menuOptions.Text = "&Options";
			this.menuOptionsSettings.Name = "menuOptionsSettings";
			this.menuOptionsSettings.Size = new System.Drawing.Size(191, 22);
			this.menuOptionsSettings.Text = "&Settings...";
			this.menuOptionsSettings.Click += new System.EventHandler(this.menuOptionsSettings_Click);
			this.toolStripSeparator18.Name = "toolStripSeparator18";
			this.toolStripSeparator18.Size = new System.Drawing.Size(188, 6);
			this.menuOptionsCheckUpdates.Name = "menuOptionsCheckUpdates";
			this.menuOptionsCheckUpdates.Size = new System.Drawing.Size(191, 22);
			this.menuOptionsCheckUpdates.Text = "&Check for Updates...";
			this.menuOptionsCheckUpdates.Click += new System.EventHandler(this.menuOptionsCheckUpdates_Click);
			this.menuOptionsLicenseInfo.Name = "menuOptionsLicenseInfo";
			this.menuOptionsLicenseInfo.Size = new System.Drawing.Size(191, 22);
			this.menuOptionsLicenseInfo.Text = "&License Information...";
			this.menuOptionsLicenseInfo.Click += new System.EventHandler(this.menuOptionsLicenseInfo_Click);
			this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuHelpShowManuals,
            this.toolStripSeparator19,
            this.menuHelpSendFeedback,
            this.menuHelpSendLog,
            this.toolStripSeparator20,
            this.menuHelpAbout});
			this.menuHelp.Image = melremex.navrepo.Properties.Resources.help;
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Size = new System.Drawing.Size(56, 20);
			this.menuHelp.Text = "&Help";
			this.menuHelpShowManuals.Name = "menuHelpShowManuals";
			this.menuHelpShowManuals.Size = new System.Drawing.Size(200, 22);
			this.menuHelpShowManuals.Text = "Manuals...";
			this.menuHelpShowManuals.Click += new System.EventHandler(this.menuHelpShowManuals_Click);
			this.toolStripSeparator19.Name = "toolStripSeparator19";
			this.toolStripSeparator19.Size = new System.Drawing.Size(197, 6);
			this.menuHelpSendFeedback.Name = "menuHelpSendFeedback";
			this.menuHelpSendFeedback.Size = new System.Drawing.Size(200, 22);
			this.menuHelpSendFeedback.Text = "Send &Feedback...";
			this.menuHelpSendFeedback.Click += new System.EventHandler(this.menuHelpSendFeedback_Click);
			this.menuHelpSendLog.Name = "menuHelpSendLog";
			this.menuHelpSendLog.Size = new System.Drawing.Size(200, 22);
			this.menuHelpSendLog.Text = "Send Current &Log File...";
			this.menuHelpSendLog.Click += new System.EventHandler(this.menuHelpSendLog_Click);
			this.toolStripSeparator20.Name = "toolStripSeparator20";
			this.toolStripSeparator20.Size = new System.Drawing.Size(197, 6);
			this.menuHelpAbout.Name = "menuHelpAbout";
			this.menuHelpAbout.Size = new System.Drawing.Size(200, 22);
			this.menuHelpAbout.Text = "&About...";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			this.mainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNavisionConnect,
            this.toolStripSeparator2,
            this.btnViewRefresh,
            this.toolStripSeparator16,
            this.btnActionCommit,
            this.btnActionRevert,
            this.btnIgnoreObjects,
            this.toolStripSeparator17,
            this.btnActionExport,
            this.btnActionImport,
            this.btnFindNext,
            this.cmbFindMatch,
            this.lblFindMatch,
            this.cmbFindInField,
            this.lblFindIn,
            this.cmbFindWhat,
            this.lblFindWhat,
            this.toolStripSeparator5,
            this.btnObjectDetails,
            this.btnObjectViewChanges,
            this.btnObjectLog});
			this.mainToolbar.Location = new System.Drawing.Point(0, 24);
			this.mainToolbar.Name = "mainToolbar";
			this.mainToolbar.Size = new System.Drawing.Size(975, 25);
			this.mainToolbar.TabIndex = 2;
			this.mainToolbar.Text = "toolStrip1";
			this.btnNavisionConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnNavisionConnect.Image = melremex.navrepo.Properties.Resources.database_props;
			this.btnNavisionConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnNavisionConnect.Name = "btnNavisionConnect";
			this.btnNavisionConnect.Size = new System.Drawing.Size(23, 22);
			this.btnNavisionConnect.ToolTipText = "Database connection properties";
			this.btnNavisionConnect.Click += new System.EventHandler(this.btnNavisionConnect_Click);
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			this.btnViewRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnViewRefresh.Image = melremex.navrepo.Properties.Resources.refresh;
			this.btnViewRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnViewRefresh.Name = "btnViewRefresh";
			this.btnViewRefresh.Size = new System.Drawing.Size(23, 22);
			this.btnViewRefresh.ToolTipText = "Refresh screen";
			this.btnViewRefresh.Click += new System.EventHandler(this.btnViewRefresh_Click);
			this.toolStripSeparator16.Name = "toolStripSeparator16";
			this.toolStripSeparator16.Size = new System.Drawing.Size(6, 25);
			this.btnActionCommit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnActionCommit.Image = melremex.navrepo.Properties.Resources.log_commit;
			this.btnActionCommit.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnActionCommit.Name = "btnActionCommit";
			this.btnActionCommit.Size = new System.Drawing.Size(23, 22);
			this.btnActionCommit.ToolTipText = "Commit the changes of all modified objects";
			this.btnActionCommit.Click += new System.EventHandler(this.btnActionCommit_Click);
			this.btnActionRevert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnActionRevert.Image = melremex.navrepo.Properties.Resources.log_revert;
			this.btnActionRevert.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnActionRevert.Name = "btnActionRevert";
			this.btnActionRevert.Size = new System.Drawing.Size(23, 22);
			this.btnActionRevert.ToolTipText = "Revert current changes of all modified objects";
			this.btnActionRevert.Click += new System.EventHandler(this.btnActionRevert_Click);
			this.btnIgnoreObjects.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnIgnoreObjects.Image = melremex.navrepo.Properties.Resources.ignore;
			this.btnIgnoreObjects.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnIgnoreObjects.Name = "btnIgnoreObjects";
			this.btnIgnoreObjects.Size = new System.Drawing.Size(23, 22);
			this.btnIgnoreObjects.Text = "Add all modified objects to ignore list";
			this.btnIgnoreObjects.Click += new System.EventHandler(this.btnIgnoreObjects_Click);
			this.toolStripSeparator17.Name = "toolStripSeparator17";
			this.toolStripSeparator17.Size = new System.Drawing.Size(6, 25);
			this.btnActionExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnActionExport.Image = melremex.navrepo.Properties.Resources.export;
			this.btnActionExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnActionExport.Name = "btnActionExport";
			this.btnActionExport.Size = new System.Drawing.Size(23, 22);
			this.btnActionExport.ToolTipText = "Export repository";
			this.btnActionExport.Click += new System.EventHandler(this.btnActionExport_Click);
			this.btnActionImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnActionImport.Image = melremex.navrepo.Properties.Resources.import;
			this.btnActionImport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnActionImport.Name = "btnActionImport";
			this.btnActionImport.Size = new System.Drawing.Size(23, 22);
			this.btnActionImport.ToolTipText = "Import repository";
			this.btnActionImport.Click += new System.EventHandler(this.btnActionImport_Click);
			this.btnFindNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnFindNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnFindNext.Image = melremex.navrepo.Properties.Resources.findnext3;
			this.btnFindNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.Size = new System.Drawing.Size(23, 22);
			this.btnFindNext.ToolTipText = "Find next";
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			this.cmbFindMatch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.cmbFindMatch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFindMatch.Items.AddRange(new object[] {
            "Beginning of Field",
            "Any Part of Field",
            "Whole Field"});
			this.cmbFindMatch.Name = "cmbFindMatch";
			this.cmbFindMatch.Size = new System.Drawing.Size(121, 25);
			this.lblFindMatch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.lblFindMatch.Name = "lblFindMatch";
			this.lblFindMatch.Size = new System.Drawing.Size(36, 22);
			this.lblFindMatch.Text = "match";
			this.cmbFindInField.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.cmbFindInField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFindInField.Items.AddRange(new object[] {
            "Type",
            "ID",
            "Name",
            "Version"});
			this.cmbFindInField.Name = "cmbFindInField";
			this.cmbFindInField.Size = new System.Drawing.Size(121, 25);
			this.lblFindIn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.lblFindIn.Name = "lblFindIn";
			this.lblFindIn.Size = new System.Drawing.Size(15, 22);
			this.lblFindIn.Text = "in";
			this.cmbFindWhat.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.cmbFindWhat.Name = "cmbFindWhat";
			this.cmbFindWhat.Size = new System.Drawing.Size(121, 25);
			this.lblFindWhat.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.lblFindWhat.Name = "lblFindWhat";
			this.lblFindWhat.Size = new System.Drawing.Size(31, 22);
			this.lblFindWhat.Text = "Find:";
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			this.btnObjectDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnObjectDetails.Image = melremex.navrepo.Properties.Resources.viewdetails1;
			this.btnObjectDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnObjectDetails.Name = "btnObjectDetails";
			this.btnObjectDetails.Size = new System.Drawing.Size(23, 22);
			this.btnObjectDetails.ToolTipText = "Object details";
			this.btnObjectDetails.Click += new System.EventHandler(this.btnObjectDetails_Click);
			this.btnObjectViewChanges.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnObjectViewChanges.Image = melremex.navrepo.Properties.Resources.viewchanges;
			this.btnObjectViewChanges.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnObjectViewChanges.Name = "btnObjectViewChanges";
			this.btnObjectViewChanges.Size = new System.Drawing.Size(23, 22);
			this.btnObjectViewChanges.ToolTipText = "View current changes";
			this.btnObjectViewChanges.Click += new System.EventHandler(this.btnObjectViewChanges_Click);
			this.btnObjectLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnObjectLog.Image = melremex.navrepo.Properties.Resources.objlog1;
			this.btnObjectLog.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnObjectLog.Name = "btnObjectLog";
			this.btnObjectLog.Size = new System.Drawing.Size(23, 22);
			this.btnObjectLog.ToolTipText = "View object log";
			this.btnObjectLog.Click += new System.EventHandler(this.btnObjectLog_Click);
			this.pnlBottom.Controls.Add(this.gboxOutput);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 506);
			this.pnlBottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(975, 123);
			this.pnlBottom.TabIndex = 3;
			this.gboxOutput.Controls.Add(this.numHistoryDays);
			this.gboxOutput.Controls.Add(this.treeOutput);
			this.gboxOutput.Controls.Add(this.label1);
			this.gboxOutput.Controls.Add(this.label2);
			this.gboxOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxOutput.Location = new System.Drawing.Point(0, 0);
			this.gboxOutput.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxOutput.Name = "gboxOutput";
			this.gboxOutput.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxOutput.Size = new System.Drawing.Size(975, 123);
			this.gboxOutput.TabIndex = 0;
			this.gboxOutput.TabStop = false;
			this.gboxOutput.Text = "History of Batch Actions:";
			this.numHistoryDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.numHistoryDays.Location = new System.Drawing.Point(850, -2);
			this.numHistoryDays.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
			this.numHistoryDays.Name = "numHistoryDays";
			this.numHistoryDays.Size = new System.Drawing.Size(39, 22);
			this.numHistoryDays.TabIndex = 2;
			this.numHistoryDays.ValueChanged += new System.EventHandler(this.numHistoryDays_ValueChanged);
			this.treeOutput.ContextMenuStrip = this.menuOutput;
			this.treeOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeOutput.ImageIndex = 0;
			this.treeOutput.ImageList = this.imgOutput;
			this.treeOutput.Location = new System.Drawing.Point(3, 19);
			this.treeOutput.Name = "treeOutput";
			this.treeOutput.SelectedImageIndex = 0;
			this.treeOutput.Size = new System.Drawing.Size(969, 100);
			this.treeOutput.TabIndex = 0;
			this.menuOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOutputViewChanges,
            this.menuOutputViewChangesToCurrent,
            this.menuOutputShowObjectLog,
            this.menuOutputFindObject,
            this.toolStripSeparator6,
            this.menuOutputRevertToObject,
            this.menuOutputRevertToBatch});
			this.menuOutput.Name = "menuOutput";
			this.menuOutput.Size = new System.Drawing.Size(253, 142);
			this.menuOutputViewChanges.Name = "menuOutputViewChanges";
			this.menuOutputViewChanges.Size = new System.Drawing.Size(252, 22);
			this.menuOutputViewChanges.Text = "&View Changes...";
			this.menuOutputViewChanges.Click += new System.EventHandler(this.menuOutputViewChanges_Click);
			this.menuOutputViewChangesToCurrent.Name = "menuOutputViewChangesToCurrent";
			this.menuOutputViewChangesToCurrent.Size = new System.Drawing.Size(252, 22);
			this.menuOutputViewChangesToCurrent.Text = "View Changes to &Current Object...";
			this.menuOutputViewChangesToCurrent.Click += new System.EventHandler(this.menuOutputViewChangesToCurrent_Click);
			this.menuOutputShowObjectLog.Name = "menuOutputShowObjectLog";
			this.menuOutputShowObjectLog.Size = new System.Drawing.Size(252, 22);
			this.menuOutputShowObjectLog.Text = "Show Object &Log...";
			this.menuOutputShowObjectLog.Click += new System.EventHandler(this.menuOutputShowObjectLog_Click);
			this.menuOutputFindObject.Name = "menuOutputFindObject";
			this.menuOutputFindObject.Size = new System.Drawing.Size(252, 22);
			this.menuOutputFindObject.Text = "&Find Object in the List";
			this.menuOutputFindObject.Click += new System.EventHandler(this.menuOutputFindObject_Click);
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(249, 6);
			this.menuOutputRevertToObject.Name = "menuOutputRevertToObject";
			this.menuOutputRevertToObject.Size = new System.Drawing.Size(252, 22);
			this.menuOutputRevertToObject.Text = "Revert to Object";
			this.menuOutputRevertToObject.Click += new System.EventHandler(this.menuOutputRevertToObject_Click);
			this.menuOutputRevertToBatch.Name = "menuOutputRevertToBatch";
			this.menuOutputRevertToBatch.Size = new System.Drawing.Size(252, 22);
			this.menuOutputRevertToBatch.Text = "Revert to Batch";
			this.menuOutputRevertToBatch.Click += new System.EventHandler(this.menuOutputRevertToBatch_Click);
			this.imgOutput.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgOutput.ImageStream")));
			this.imgOutput.TransparentColor = System.Drawing.Color.Transparent;
			this.imgOutput.Images.SetKeyName(0, "log_commit");
			this.imgOutput.Images.SetKeyName(1, "log_commit2");
			this.imgOutput.Images.SetKeyName(2, "log_revert");
			this.imgOutput.Images.SetKeyName(3, "added");
			this.imgOutput.Images.SetKeyName(4, "removed");
			this.imgOutput.Images.SetKeyName(5, "modified");
			this.imgOutput.Images.SetKeyName(6, "renamed");
			this.imgOutput.Images.SetKeyName(7, "unchanged");
			this.imgOutput.Images.SetKeyName(8, "ignored");
			this.imgOutput.Images.SetKeyName(9, "deleted");
			this.imgOutput.Images.SetKeyName(10, "unversioned");
			this.imgOutput.Images.SetKeyName(11, "warning");
			this.imgOutput.Images.SetKeyName(12, "conflict");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(743, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(101, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Show history for";
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(895, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(68, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "days back";
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 502);
			this.splitter1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(975, 4);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			this.gboxFolders.Controls.Add(this.treeFolders);
			this.gboxFolders.Dock = System.Windows.Forms.DockStyle.Left;
			this.gboxFolders.Location = new System.Drawing.Point(0, 49);
			this.gboxFolders.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxFolders.Name = "gboxFolders";
			this.gboxFolders.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxFolders.Size = new System.Drawing.Size(238, 453);
			this.gboxFolders.TabIndex = 5;
			this.gboxFolders.TabStop = false;
			this.gboxFolders.Text = "Object Types";
			this.treeFolders.ContextMenuStrip = this.menuFolders;
			this.treeFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeFolders.ImageIndex = 0;
			this.treeFolders.ImageList = this.imgFolders;
			this.treeFolders.Location = new System.Drawing.Point(3, 19);
			this.treeFolders.Name = "treeFolders";
			this.treeFolders.SelectedImageIndex = 0;
			this.treeFolders.Size = new System.Drawing.Size(232, 430);
			this.treeFolders.TabIndex = 0;
			this.treeFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeFolders_AfterSelect);
			this.menuFolders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFolderRefresh,
            this.toolStripSeparator8,
            this.menuFolderAction,
            this.menuFolderRevert,
            this.menuFolderUpdateRepoObjects,
            this.toolStripSeparator4,
            this.menuFolderIgnore});
			this.menuFolders.Name = "menuFolders";
			this.menuFolders.Size = new System.Drawing.Size(297, 126);
			this.menuFolderRefresh.Name = "menuFolderRefresh";
			this.menuFolderRefresh.Size = new System.Drawing.Size(296, 22);
			this.menuFolderRefresh.Text = "&Refresh";
			this.menuFolderRefresh.Click += new System.EventHandler(this.menuFolderRefresh_Click);
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(293, 6);
			this.menuFolderAction.Name = "menuFolderAction";
			this.menuFolderAction.Size = new System.Drawing.Size(296, 22);
			this.menuFolderAction.Text = "&Commit actions";
			this.menuFolderAction.Click += new System.EventHandler(this.menuFolderAction_Click);
			this.menuFolderRevert.Name = "menuFolderRevert";
			this.menuFolderRevert.Size = new System.Drawing.Size(296, 22);
			this.menuFolderRevert.Text = "&Revert current changes";
			this.menuFolderRevert.Click += new System.EventHandler(this.menuFolderRevert_Click);
			this.menuFolderUpdateRepoObjects.Name = "menuFolderUpdateRepoObjects";
			this.menuFolderUpdateRepoObjects.Size = new System.Drawing.Size(296, 22);
			this.menuFolderUpdateRepoObjects.Text = "Update unchanged objects in the repository";
			this.menuFolderUpdateRepoObjects.Click += new System.EventHandler(this.menuFolderUpdateRepoObjects_Click);
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(293, 6);
			this.menuFolderIgnore.Name = "menuFolderIgnore";
			this.menuFolderIgnore.Size = new System.Drawing.Size(296, 22);
			this.menuFolderIgnore.Text = "I&gnore folder";
			this.menuFolderIgnore.Click += new System.EventHandler(this.menuFolderIgnore_Click);
			this.imgFolders.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgFolders.ImageStream")));
			this.imgFolders.TransparentColor = System.Drawing.Color.Transparent;
			this.imgFolders.Images.SetKeyName(0, "database");
			this.imgFolders.Images.SetKeyName(1, "folders");
			this.imgFolders.Images.SetKeyName(2, "folder");
			this.imgFolders.Images.SetKeyName(3, "table");
			this.imgFolders.Images.SetKeyName(4, "form");
			this.imgFolders.Images.SetKeyName(5, "report");
			this.imgFolders.Images.SetKeyName(6, "dataport");
			this.imgFolders.Images.SetKeyName(7, "codeunit");
			this.imgFolders.Images.SetKeyName(8, "xmlport");
			this.imgFolders.Images.SetKeyName(9, "menusuite");
			this.imgFolders.Images.SetKeyName(10, "page");
			this.splitter2.Location = new System.Drawing.Point(238, 49);
			this.splitter2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 453);
			this.splitter2.TabIndex = 6;
			this.splitter2.TabStop = false;
			this.gboxFiles.Controls.Add(this.gridObjects);
			this.gboxFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxFiles.Location = new System.Drawing.Point(241, 49);
			this.gboxFiles.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxFiles.Name = "gboxFiles";
			this.gboxFiles.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxFiles.Size = new System.Drawing.Size(734, 453);
			this.gboxFiles.TabIndex = 7;
			this.gboxFiles.TabStop = false;
			this.gboxFiles.Text = "Objects";
			this.gridObjects.AllowUserToAddRows = false;
			this.gridObjects.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridObjects.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colStatusImg,
            this.colObjType,
            this.colObjID,
            this.colObjName,
            this.colModified,
            this.colCompiled,
            this.colStatus,
            this.colAction,
            this.colSize,
            this.colDateTime,
            this.colVersion,
            this.colCompanyName,
            this.colAddedOn,
            this.colAddedBy,
            this.colModifiedOn,
            this.colModifiedBy});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridObjects.DefaultCellStyle = dataGridViewCellStyle2;
			this.gridObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridObjects.EnableHeadersVisualStyles = false;
			this.gridObjects.Location = new System.Drawing.Point(3, 19);
			this.gridObjects.Name = "gridObjects";
			this.gridObjects.ReadOnly = true;
			this.gridObjects.RowHeadersWidth = 25;
			this.gridObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridObjects.Size = new System.Drawing.Size(728, 430);
			this.gridObjects.TabIndex = 0;
			this.colStatusImg.FillWeight = 20F;
			this.colStatusImg.HeaderText = "*";
			this.colStatusImg.Name = "colStatusImg";
			this.colStatusImg.ReadOnly = true;
			this.colStatusImg.Width = 20;
			this.colObjType.FillWeight = 70F;
			this.colObjType.HeaderText = "Type";
			this.colObjType.Name = "colObjType";
			this.colObjType.ReadOnly = true;
			this.colObjType.Width = 70;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.colObjID.DefaultCellStyle = dataGridViewCellStyle3;
			this.colObjID.FillWeight = 80F;
			this.colObjID.HeaderText = "ID";
			this.colObjID.Name = "colObjID";
			this.colObjID.ReadOnly = true;
			this.colObjID.Width = 80;
			this.colObjName.FillWeight = 250F;
			this.colObjName.HeaderText = "Name";
			this.colObjName.Name = "colObjName";
			this.colObjName.ReadOnly = true;
			this.colObjName.Width = 250;
			this.colModified.FillWeight = 20F;
			this.colModified.HeaderText = "Modified";
			this.colModified.Name = "colModified";
			this.colModified.ReadOnly = true;
			this.colModified.Width = 20;
			this.colCompiled.FillWeight = 18F;
			this.colCompiled.HeaderText = "Compiled";
			this.colCompiled.Name = "colCompiled";
			this.colCompiled.ReadOnly = true;
			this.colCompiled.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colCompiled.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.colCompiled.Width = 18;
			this.colStatus.HeaderText = "Status";
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			this.colAction.HeaderText = "Action";
			this.colAction.Name = "colAction";
			this.colAction.ReadOnly = true;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
			this.colSize.DefaultCellStyle = dataGridViewCellStyle4;
			this.colSize.FillWeight = 70F;
			this.colSize.HeaderText = "Size";
			this.colSize.Name = "colSize";
			this.colSize.ReadOnly = true;
			this.colSize.Width = 70;
			this.colDateTime.FillWeight = 120F;
			this.colDateTime.HeaderText = "DateTime";
			this.colDateTime.Name = "colDateTime";
			this.colDateTime.ReadOnly = true;
			this.colDateTime.Width = 120;
			this.colVersion.FillWeight = 150F;
			this.colVersion.HeaderText = "Version";
			this.colVersion.Name = "colVersion";
			this.colVersion.ReadOnly = true;
			this.colVersion.Width = 150;
			this.colCompanyName.HeaderText = "Company";
			this.colCompanyName.Name = "colCompanyName";
			this.colCompanyName.ReadOnly = true;
			this.colAddedOn.FillWeight = 120F;
			this.colAddedOn.HeaderText = "Added";
			this.colAddedOn.Name = "colAddedOn";
			this.colAddedOn.ReadOnly = true;
			this.colAddedOn.Width = 120;
			this.colAddedBy.FillWeight = 120F;
			this.colAddedBy.HeaderText = "by";
			this.colAddedBy.Name = "colAddedBy";
			this.colAddedBy.ReadOnly = true;
			this.colAddedBy.Width = 120;
			this.colModifiedOn.FillWeight = 120F;
			this.colModifiedOn.HeaderText = "LastModified";
			this.colModifiedOn.Name = "colModifiedOn";
			this.colModifiedOn.ReadOnly = true;
			this.colModifiedOn.Width = 120;
			this.colModifiedBy.FillWeight = 120F;
			this.colModifiedBy.HeaderText = "by";
			this.colModifiedBy.Name = "colModifiedBy";
			this.colModifiedBy.ReadOnly = true;
			this.colModifiedBy.Width = 120;
			this.workerScan.WorkerReportsProgress = true;
			this.workerScan.WorkerSupportsCancellation = true;
			this.menuObjects.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuObjectsAction,
            this.menuObjectsRevert,
            this.toolStripSeparator3,
            this.menuObjectsChangeAction,
            this.menuObjectsDetails,
            this.menuObjectsViewChanges,
            this.menuObjectsViewLog,
            this.toolStripSeparator7,
            this.menuObjectsRename,
            this.menuObjectsCopyTo,
            this.menuObjectsDelete,
            this.sepAdvancedFuncs,
            this.menuObjectsIgnore});
			this.menuObjects.Name = "menuObjects";
			this.menuObjects.Size = new System.Drawing.Size(235, 264);
			this.menuObjectsAction.Name = "menuObjectsAction";
			this.menuObjectsAction.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsAction.Text = "&Commit actions";
			this.menuObjectsAction.Click += new System.EventHandler(this.menuObjectsAction_Click);
			this.menuObjectsRevert.Name = "menuObjectsRevert";
			this.menuObjectsRevert.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsRevert.Text = "&Revert current changes";
			this.menuObjectsRevert.Click += new System.EventHandler(this.menuObjectsRevert_Click);
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(231, 6);
			this.menuObjectsChangeAction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuObjectActionAddDB,
            this.menuObjectActionAddRepository,
            this.menuObjectActionModifyDB,
            this.menuObjectActionModifyRepository,
            this.menuObjectActionRemoveDB,
            this.menuObjectActionRemoveRepository,
            this.menuObjectActionRenameDB,
            this.menuObjectActionRenameRepository,
            this.menuObjectActionModifyRenameDatabase,
            this.menuObjectActionModifyRenameRepository,
            this.toolStripSeparator10,
            this.menuObjectActionRevert});
			this.menuObjectsChangeAction.Name = "menuObjectsChangeAction";
			this.menuObjectsChangeAction.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsChangeAction.Text = "Change &Action";
			this.menuObjectActionAddDB.Name = "menuObjectActionAddDB";
			this.menuObjectActionAddDB.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionAddDB.Text = "Add to Database";
			this.menuObjectActionAddDB.Click += new System.EventHandler(this.menuObjectActionAddDB_Click);
			this.menuObjectActionAddRepository.Name = "menuObjectActionAddRepository";
			this.menuObjectActionAddRepository.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionAddRepository.Text = "Add to Repository";
			this.menuObjectActionAddRepository.Click += new System.EventHandler(this.menuObjectActionAddRepository_Click);
			this.menuObjectActionModifyDB.Name = "menuObjectActionModifyDB";
			this.menuObjectActionModifyDB.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionModifyDB.Text = "Modify Database Object";
			this.menuObjectActionModifyDB.Click += new System.EventHandler(this.menuObjectActionModifyDB_Click);
			this.menuObjectActionModifyRepository.Name = "menuObjectActionModifyRepository";
			this.menuObjectActionModifyRepository.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionModifyRepository.Text = "Modify Repository Object";
			this.menuObjectActionModifyRepository.Click += new System.EventHandler(this.menuObjectActionModifyRepository_Click);
			this.menuObjectActionRemoveDB.Name = "menuObjectActionRemoveDB";
			this.menuObjectActionRemoveDB.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionRemoveDB.Text = "Remove from Database";
			this.menuObjectActionRemoveDB.Click += new System.EventHandler(this.menuObjectActionRemoveDB_Click);
			this.menuObjectActionRemoveRepository.Name = "menuObjectActionRemoveRepository";
			this.menuObjectActionRemoveRepository.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionRemoveRepository.Text = "Remove from Repository";
			this.menuObjectActionRemoveRepository.Click += new System.EventHandler(this.menuObjectActionRemoveRepository_Click);
			this.menuObjectActionRenameDB.Name = "menuObjectActionRenameDB";
			this.menuObjectActionRenameDB.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionRenameDB.Text = "Rename Database Object";
			this.menuObjectActionRenameDB.Click += new System.EventHandler(this.menuObjectActionRenameDB_Click);
			this.menuObjectActionRenameRepository.Name = "menuObjectActionRenameRepository";
			this.menuObjectActionRenameRepository.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionRenameRepository.Text = "Rename Repository Object";
			this.menuObjectActionRenameRepository.Click += new System.EventHandler(this.menuObjectActionRenameRepository_Click);
			this.menuObjectActionModifyRenameDatabase.Name = "menuObjectActionModifyRenameDatabase";
			this.menuObjectActionModifyRenameDatabase.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionModifyRenameDatabase.Text = "Modify and Rename Database Object";
			this.menuObjectActionModifyRenameDatabase.Click += new System.EventHandler(this.menuObjectActionModifyRenameDatabase_Click);
			this.menuObjectActionModifyRenameRepository.Name = "menuObjectActionModifyRenameRepository";
			this.menuObjectActionModifyRenameRepository.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionModifyRenameRepository.Text = "Modify and Rename Repository Object";
			this.menuObjectActionModifyRenameRepository.Click += new System.EventHandler(this.menuObjectActionModifyRenameRepository_Click);
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(267, 6);
			this.menuObjectActionRevert.Name = "menuObjectActionRevert";
			this.menuObjectActionRevert.Size = new System.Drawing.Size(270, 22);
			this.menuObjectActionRevert.Text = "Revert to the locally archived object";
			this.menuObjectActionRevert.Click += new System.EventHandler(this.menuObjectActionRevert_Click);
			this.menuObjectsDetails.Name = "menuObjectsDetails";
			this.menuObjectsDetails.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsDetails.Text = "Object &Details...";
			this.menuObjectsDetails.Click += new System.EventHandler(this.menuObjectsDetails_Click);
			this.menuObjectsViewChanges.Name = "menuObjectsViewChanges";
			this.menuObjectsViewChanges.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsViewChanges.Text = "&View Current Changes...";
			this.menuObjectsViewChanges.Click += new System.EventHandler(this.menuObjectsViewChanges_Click);
			this.menuObjectsViewLog.Name = "menuObjectsViewLog";
			this.menuObjectsViewLog.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsViewLog.Text = "View Object &Log...";
			this.menuObjectsViewLog.Click += new System.EventHandler(this.menuObjectsViewLog_Click);
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(231, 6);
			this.menuObjectsRename.Name = "menuObjectsRename";
			this.menuObjectsRename.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsRename.Text = "Re&name repository object(s)...";
			this.menuObjectsRename.Click += new System.EventHandler(this.menuObjectsRename_Click);
			this.menuObjectsCopyTo.Name = "menuObjectsCopyTo";
			this.menuObjectsCopyTo.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsCopyTo.Text = "C&opy to repository object(s)...";
			this.menuObjectsCopyTo.Click += new System.EventHandler(this.menuObjectsCopyTo_Click);
			this.menuObjectsDelete.Name = "menuObjectsDelete";
			this.menuObjectsDelete.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsDelete.Text = "&Delete repository object(s)...";
			this.menuObjectsDelete.Click += new System.EventHandler(this.menuObjectsDelete_Click);
			this.sepAdvancedFuncs.Name = "sepAdvancedFuncs";
			this.sepAdvancedFuncs.Size = new System.Drawing.Size(231, 6);
			this.menuObjectsIgnore.Name = "menuObjectsIgnore";
			this.menuObjectsIgnore.Size = new System.Drawing.Size(234, 22);
			this.menuObjectsIgnore.Text = "I&gnore object(s)";
			this.menuObjectsIgnore.Click += new System.EventHandler(this.menuObjectsIgnore_Click);
			this.toolTip.AutomaticDelay = 1500;
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 1500;
			this.toolTip.ReshowDelay = 1500;
			this.workerCommit.WorkerReportsProgress = true;
			this.workerCommit.WorkerSupportsCancellation = true;
			this.workerRevert.WorkerReportsProgress = true;
			this.workerRevert.WorkerSupportsCancellation = true;
			this.workerGrid.WorkerReportsProgress = true;
			this.workerGrid.WorkerSupportsCancellation = true;
			this.workerExport.WorkerReportsProgress = true;
			this.workerExport.WorkerSupportsCancellation = true;
			this.workerImport.WorkerReportsProgress = true;
			this.workerImport.WorkerSupportsCancellation = true;
			this.timerMain.Interval = 1000;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(975, 651);
			this.Controls.Add(this.gboxFiles);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.gboxFolders);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.mainToolbar);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.mainMenu);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainMenuStrip = this.mainMenu;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "MainFrame";
			this.Text = "Nav Repository";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.statusBar.ResumeLayout(false);
			this.statusBar.PerformLayout();
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.mainToolbar.ResumeLayout(false);
			this.mainToolbar.PerformLayout();
			this.pnlBottom.ResumeLayout(false);
			this.gboxOutput.ResumeLayout(false);
			this.gboxOutput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHistoryDays)).EndInit();
			this.menuOutput.ResumeLayout(false);
			this.gboxFolders.ResumeLayout(false);
			this.menuFolders.ResumeLayout(false);
			this.gboxFiles.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridObjects)).EndInit();
			this.menuObjects.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region Fields
		private StatusStrip statusBar;
		private ToolStripStatusLabel lblStatus;
		private MenuStrip mainMenu;
		private ToolStrip mainToolbar;
		/// <summary>
		/// Owns the context menus, image lists, tooltip and timer, which are all created with this
		/// container, so disposing it releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Panel pnlBottom;
		private Splitter splitter1;
		private GroupBox gboxFolders;
		private TreeView treeFolders;
		private Splitter splitter2;
		private GroupBox gboxFiles;
		private ToolTip toolTip;
		private GroupBox gboxOutput;
		private TreeView treeOutput;
		private DataGridView gridObjects;
		private ContextMenuStrip menuOutput;
		/// <summary>
		/// Holds the per-object commands, including the Change Action submenu of add, modify,
		/// remove and rename targets for the database or repository side.
		/// </summary>
		private ContextMenuStrip menuObjects;
		private ToolStripProgressBar pbarStatus;
		private ToolStripButton btnNavisionConnect;
		private ToolStripMenuItem menuNavision;
		private ToolStripMenuItem menuHelp;
		private ToolStripMenuItem menuNavisionConnect;
		private ToolStripMenuItem menuHelpAbout;
		private ToolStripMenuItem menuOutputViewChanges;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem menuObjectsViewChanges;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton btnViewRefresh;
		private Label label1;
		private ToolStripStatusLabel lblStatus2;
		/// <summary>
		/// Its range is 0 to 99. The decimal built from {99,0,0,0} is 99, and the minimum is left
		/// at the default 0. Each change raises numHistoryDays_ValueChanged.
		/// </summary>
		private NumericUpDown numHistoryDays;
		private Label label2;
		private ContextMenuStrip menuFolders;
		private ToolStripMenuItem menuFolderIgnore;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem menuObjectsViewLog;
		private ToolStripSeparator toolStripSeparator11;
		private ToolStripMenuItem menuNavisionDatabaseProps;
		private ToolStripMenuItem menuNavisionRepositoryFolder;
		private ToolStripSeparator toolStripSeparator12;
		/// <summary>
		/// This item, the other two project slots, Project Manager and their separator all start
		/// hidden.
		/// </summary>
		private ToolStripMenuItem menuNavisionOpenProject1;
		private ToolStripMenuItem menuNavisionExit;
		private ToolStripSeparator toolStripSeparator13;
		private ToolStripMenuItem menuNavisionMoreProjects;
		private ToolStripMenuItem menuNavisionOpenProject2;
		private ToolStripSeparator sepOpenProject;
		private ToolStripMenuItem menuNavisionOpenProject3;
		private ToolStripButton btnIgnoreObjects;
		private ToolStripButton btnObjectDetails;
		private ToolStripButton btnObjectViewChanges;
		private ToolStripMenuItem menuObjectsCopyTo;
		private ToolStripSeparator sepAdvancedFuncs;
		private ToolStripMenuItem menuObjectsDelete;
		private ToolStripMenuItem menuFolderAction;
		private ToolStripMenuItem menuFolderRevert;
		private ToolStripMenuItem menuObjectsRename;
		private ToolStripMenuItem menuObjectsAction;
		private ToolStripMenuItem menuObjectsRevert;
		private ToolStripButton btnActionCommit;
		private ToolStripButton btnActionRevert;
		private ToolStripMenuItem menuFolderRefresh;
		private ToolStripMenuItem menuView;
		private ToolStripMenuItem menuViewRefresh;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator16;
		private ToolStripSeparator toolStripSeparator17;
		private ToolStripMenuItem menuFolderUpdateRepoObjects;
		private ToolStripMenuItem menuObjectsIgnore;
		private ToolStripMenuItem menuViewIgnoredObjects;
		private ToolStripSeparator toolStripSeparator15;
		private ToolStripMenuItem menuViewSyncObjDefs;
		private ToolStripMenuItem menuViewOnlyFoldersObjs;
		private ToolStripMenuItem menuViewUnchangedObjs;
		/// <summary>
		/// Each of the six workers is set to report progress and accept cancellation. None has a
		/// DoWork handler attached in this method.
		/// </summary>
		private BackgroundWorker workerScan;
		private BackgroundWorker workerCommit;
		private BackgroundWorker workerRevert;
		private BackgroundWorker workerGrid;
		private BackgroundWorker workerExport;
		private BackgroundWorker workerImport;
		/// <summary>
		/// Ticks every 1000 ms once started. This method does not enable it.
		/// </summary>
		private System.Windows.Forms.Timer timerMain;
		private ToolStripMenuItem menuNavUtilities;
		private ToolStripMenuItem menuUtilitiesCreateWebModel;
		private ToolStripMenuItem menuOptions;
		private ToolStripMenuItem menuOptionsSettings;
		private ToolStripButton btnActionImport;
		private ToolStripButton btnActionExport;
		private ToolStripMenuItem menuNavisionExportRepository;
		private ToolStripMenuItem menuNavisionImportRepository;
		private ToolStripMenuItem menuOptionsCheckUpdates;
		private ToolStripMenuItem menuUtilitiesImportWebModel;
		/// <summary>
		/// Key order sets the indices the history tree uses. Index 0, "log_commit", is both its
		/// default and selected image.
		/// </summary>
		private ImageList imgOutput;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem menuViewSyncUnmodifiedObjs;
		private ToolStripMenuItem menuViewSyncTableObjs;
		private ToolStripMenuItem menuViewSyncTableDataObjs;
		/// <summary>
		/// The folder tree shows index 0, "database", when a node sets no image of its own.
		/// </summary>
		private ImageList imgFolders;
		private ToolStripMenuItem menuObjectsChangeAction;
		private ToolStripMenuItem menuObjectActionAddDB;
		private ToolStripMenuItem menuObjectActionAddRepository;
		private ToolStripMenuItem menuObjectActionModifyDB;
		private ToolStripMenuItem menuObjectActionModifyRepository;
		private ToolStripMenuItem menuObjectActionRemoveDB;
		private ToolStripMenuItem menuObjectActionRemoveRepository;
		private ToolStripMenuItem menuObjectActionRenameDB;
		private ToolStripMenuItem menuObjectActionRenameRepository;
		private ToolStripMenuItem menuObjectActionModifyRenameDatabase;
		private ToolStripMenuItem menuObjectActionModifyRenameRepository;
		private ToolStripSeparator toolStripSeparator10;
		private ToolStripMenuItem menuObjectActionRevert;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripSeparator toolStripSeparator8;
		private ToolStripLabel lblFindIn;
		private ToolStripComboBox cmbFindInField;
		private ToolStripLabel lblFindWhat;
		/// <summary>
		/// Unlike the match and field boxes, which are DropDownList, this box keeps the default
		/// editable style so any text can be typed.
		/// </summary>
		private ToolStripComboBox cmbFindWhat;
		private ToolStripSeparator toolStripSeparator18;
		private ToolStripMenuItem menuOptionsLicenseInfo;
		private ToolStripSeparator toolStripSeparator19;
		private ToolStripMenuItem menuHelpSendFeedback;
		private ToolStripMenuItem menuHelpSendLog;
		private ToolStripSeparator toolStripSeparator20;
		private ToolStripMenuItem menuHelpShowManuals;
		private ToolStripSeparator toolStripSeparator21;
		private DataGridViewImageColumn colStatusImg;
		private DataGridViewTextBoxColumn colObjType;
		private DataGridViewTextBoxColumn colObjID;
		private DataGridViewTextBoxColumn colObjName;
		private DataGridViewCheckBoxColumn colModified;
		private DataGridViewCheckBoxColumn colCompiled;
		private DataGridViewTextBoxColumn colStatus;
		private DataGridViewTextBoxColumn colAction;
		private DataGridViewTextBoxColumn colSize;
		private DataGridViewTextBoxColumn colDateTime;
		private DataGridViewTextBoxColumn colVersion;
		private DataGridViewTextBoxColumn colCompanyName;
		private DataGridViewTextBoxColumn colAddedOn;
		private DataGridViewTextBoxColumn colAddedBy;
		private DataGridViewTextBoxColumn colModifiedOn;
		private DataGridViewTextBoxColumn colModifiedBy;
		/// <summary>
		/// All seven find items are right-aligned, and right-aligned items are laid out from the
		/// right edge in add order. The button, added first, ends up rightmost, so the strip reads
		/// "Find: [what] in [field] match [mode] [button]".
		/// </summary>
		private ToolStripButton btnFindNext;
		private ToolStripComboBox cmbFindMatch;
		private ToolStripLabel lblFindMatch;
		private ToolStripMenuItem menuOutputViewChangesToCurrent;
		private ToolStripMenuItem menuOutputShowObjectLog;
		private ToolStripMenuItem menuOutputFindObject;
		private ToolStripSeparator toolStripSeparator6;
		/// <summary>
		/// Both revert items sit below a separator in the history tree's context menu, away from
		/// the view and find commands.
		/// </summary>
		private ToolStripMenuItem menuOutputRevertToObject;
		private ToolStripMenuItem menuOutputRevertToBatch;
		private ToolStripButton btnObjectLog;
		private ToolStripMenuItem menuObjectsDetails;
		#endregion
	}
}
