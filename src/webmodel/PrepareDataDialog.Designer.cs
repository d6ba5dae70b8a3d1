namespace melremex.navrepo.webmodel
{
    partial class PrepareDataDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.lblClose = new System.Windows.Forms.Label();
            this.lblCancel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnInvokeService = new System.Windows.Forms.Button();
            this.btnPrepareData = new System.Windows.Forms.Button();
            this.gboxIncludeObjs = new System.Windows.Forms.GroupBox();
            this.cbCodeunits = new System.Windows.Forms.CheckBox();
            this.cbTables = new System.Windows.Forms.CheckBox();
            this.gboxPreparedFile = new System.Windows.Forms.GroupBox();
            this.lblFileData = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.workerPrepare = new System.ComponentModel.BackgroundWorker();
            this.workerInvoke = new System.ComponentModel.BackgroundWorker();
            this.gboxExportFolder = new System.Windows.Forms.GroupBox();
            this.lblWsTimeoutS = new System.Windows.Forms.Label();
            this.txtWsTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblWsTimeout = new System.Windows.Forms.Label();
            this.txtExportFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.gboxProgress = new System.Windows.Forms.GroupBox();
            this.pboxService = new System.Windows.Forms.PictureBox();
            this.lblProgressData = new System.Windows.Forms.Label();
            this.pbarTotal = new System.Windows.Forms.ProgressBar();
            this.pbarCurObject = new System.Windows.Forms.ProgressBar();
            this.lblCurObject = new System.Windows.Forms.Label();
            this.btnTroubleshoot = new System.Windows.Forms.Button();
            this.menuTroubleshoot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuTroubleshootSendData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTroubleshootImportModel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTroubleshootSendLog = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlButtons.SuspendLayout();
            this.gboxIncludeObjs.SuspendLayout();
            this.gboxPreparedFile.SuspendLayout();
            this.gboxExportFolder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWsTimeout)).BeginInit();
            this.gboxProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxService)).BeginInit();
            this.menuTroubleshoot.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnTroubleshoot);
            this.pnlButtons.Controls.Add(this.lblClose);
            this.pnlButtons.Controls.Add(this.lblCancel);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnInvokeService);
            this.pnlButtons.Controls.Add(this.btnPrepareData);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 312);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(628, 45);
            this.pnlButtons.TabIndex = 0;
            // 
            // lblClose
            // 
            this.lblClose.AutoSize = true;
            this.lblClose.Location = new System.Drawing.Point(449, 25);
            this.lblClose.Name = "lblClose";
            this.lblClose.Size = new System.Drawing.Size(41, 16);
            this.lblClose.TabIndex = 4;
            this.lblClose.Text = "Close";
            this.lblClose.Visible = false;
            // 
            // lblCancel
            // 
            this.lblCancel.AutoSize = true;
            this.lblCancel.Location = new System.Drawing.Point(449, 4);
            this.lblCancel.Name = "lblCancel";
            this.lblCancel.Size = new System.Drawing.Size(48, 16);
            this.lblCancel.TabIndex = 3;
            this.lblCancel.Text = "Cancel";
            this.lblCancel.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(503, 4);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(113, 37);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnInvokeService
            // 
            this.btnInvokeService.Location = new System.Drawing.Point(131, 4);
            this.btnInvokeService.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnInvokeService.Name = "btnInvokeService";
            this.btnInvokeService.Size = new System.Drawing.Size(113, 37);
            this.btnInvokeService.TabIndex = 1;
            this.btnInvokeService.Text = "&Invoke Service";
            this.btnInvokeService.UseVisualStyleBackColor = true;
            this.btnInvokeService.Click += new System.EventHandler(this.btnInvokeService_Click);
            // 
            // btnPrepareData
            // 
            this.btnPrepareData.Location = new System.Drawing.Point(12, 4);
            this.btnPrepareData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnPrepareData.Name = "btnPrepareData";
            this.btnPrepareData.Size = new System.Drawing.Size(113, 37);
            this.btnPrepareData.TabIndex = 0;
            this.btnPrepareData.Text = "&Prepare Data";
            this.btnPrepareData.UseVisualStyleBackColor = true;
            this.btnPrepareData.Click += new System.EventHandler(this.btnPrepareData_Click);
            // 
            // gboxIncludeObjs
            // 
            this.gboxIncludeObjs.Controls.Add(this.cbCodeunits);
            this.gboxIncludeObjs.Controls.Add(this.cbTables);
            this.gboxIncludeObjs.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxIncludeObjs.Location = new System.Drawing.Point(0, 0);
            this.gboxIncludeObjs.Name = "gboxIncludeObjs";
            this.gboxIncludeObjs.Size = new System.Drawing.Size(628, 71);
            this.gboxIncludeObjs.TabIndex = 1;
            this.gboxIncludeObjs.TabStop = false;
            this.gboxIncludeObjs.Text = "Include following objects:";
            // 
            // cbCodeunits
            // 
            this.cbCodeunits.AutoSize = true;
            this.cbCodeunits.Checked = true;
            this.cbCodeunits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCodeunits.Location = new System.Drawing.Point(115, 30);
            this.cbCodeunits.Name = "cbCodeunits";
            this.cbCodeunits.Size = new System.Drawing.Size(85, 20);
            this.cbCodeunits.TabIndex = 1;
            this.cbCodeunits.Text = "&Codeunits";
            this.cbCodeunits.UseVisualStyleBackColor = true;
            // 
            // cbTables
            // 
            this.cbTables.AutoSize = true;
            this.cbTables.Checked = true;
            this.cbTables.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTables.Location = new System.Drawing.Point(12, 30);
            this.cbTables.Name = "cbTables";
            this.cbTables.Size = new System.Drawing.Size(65, 20);
            this.cbTables.TabIndex = 0;
            this.cbTables.Text = "&Tables";
            this.cbTables.UseVisualStyleBackColor = true;
            // 
            // gboxPreparedFile
            // 
            this.gboxPreparedFile.Controls.Add(this.lblFileData);
            this.gboxPreparedFile.Controls.Add(this.txtFileName);
            this.gboxPreparedFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxPreparedFile.Location = new System.Drawing.Point(0, 71);
            this.gboxPreparedFile.Name = "gboxPreparedFile";
            this.gboxPreparedFile.Size = new System.Drawing.Size(628, 65);
            this.gboxPreparedFile.TabIndex = 2;
            this.gboxPreparedFile.TabStop = false;
            this.gboxPreparedFile.Text = "Prepared Data File:";
            // 
            // lblFileData
            // 
            this.lblFileData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFileData.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileData.ForeColor = System.Drawing.Color.Teal;
            this.lblFileData.Location = new System.Drawing.Point(3, 40);
            this.lblFileData.Name = "lblFileData";
            this.lblFileData.Size = new System.Drawing.Size(622, 22);
            this.lblFileData.TabIndex = 1;
            // 
            // txtFileName
            // 
            this.txtFileName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtFileName.Location = new System.Drawing.Point(3, 18);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(622, 22);
            this.txtFileName.TabIndex = 0;
            // 
            // workerPrepare
            // 
            this.workerPrepare.WorkerReportsProgress = true;
            this.workerPrepare.WorkerSupportsCancellation = true;
            // 
            // workerInvoke
            // 
            this.workerInvoke.WorkerReportsProgress = true;
            this.workerInvoke.WorkerSupportsCancellation = true;
            // 
            // gboxExportFolder
            // 
            this.gboxExportFolder.Controls.Add(this.lblWsTimeoutS);
            this.gboxExportFolder.Controls.Add(this.txtWsTimeout);
            this.gboxExportFolder.Controls.Add(this.lblWsTimeout);
            this.gboxExportFolder.Controls.Add(this.txtExportFolder);
            this.gboxExportFolder.Controls.Add(this.btnBrowseFolder);
            this.gboxExportFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.gboxExportFolder.Location = new System.Drawing.Point(0, 136);
            this.gboxExportFolder.Name = "gboxExportFolder";
            this.gboxExportFolder.Size = new System.Drawing.Size(628, 75);
            this.gboxExportFolder.TabIndex = 3;
            this.gboxExportFolder.TabStop = false;
            this.gboxExportFolder.Text = "Save Model  to Folder:";
            // 
            // lblWsTimeoutS
            // 
            this.lblWsTimeoutS.AutoSize = true;
            this.lblWsTimeoutS.Location = new System.Drawing.Point(206, 43);
            this.lblWsTimeoutS.Name = "lblWsTimeoutS";
            this.lblWsTimeoutS.Size = new System.Drawing.Size(19, 16);
            this.lblWsTimeoutS.TabIndex = 4;
            this.lblWsTimeoutS.Text = "s.";
            // 
            // txtWsTimeout
            // 
            this.txtWsTimeout.Location = new System.Drawing.Point(147, 41);
            this.txtWsTimeout.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.txtWsTimeout.Name = "txtWsTimeout";
            this.txtWsTimeout.Size = new System.Drawing.Size(53, 22);
            this.txtWsTimeout.TabIndex = 3;
            this.txtWsTimeout.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // lblWsTimeout
            // 
            this.lblWsTimeout.AutoSize = true;
            this.lblWsTimeout.Location = new System.Drawing.Point(6, 43);
            this.lblWsTimeout.Name = "lblWsTimeout";
            this.lblWsTimeout.Size = new System.Drawing.Size(135, 16);
            this.lblWsTimeout.TabIndex = 2;
            this.lblWsTimeout.Text = "Web Service Timeout:";
            // 
            // txtExportFolder
            // 
            this.txtExportFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExportFolder.Location = new System.Drawing.Point(3, 18);
            this.txtExportFolder.Name = "txtExportFolder";
            this.txtExportFolder.Size = new System.Drawing.Size(585, 22);
            this.txtExportFolder.TabIndex = 1;
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnBrowseFolder.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnBrowseFolder.Image = global::melremex.navrepo.Properties.Resources.search;
            this.btnBrowseFolder.Location = new System.Drawing.Point(588, 18);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(37, 54);
            this.btnBrowseFolder.TabIndex = 0;
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // gboxProgress
            // 
            this.gboxProgress.Controls.Add(this.pboxService);
            this.gboxProgress.Controls.Add(this.lblProgressData);
            this.gboxProgress.Controls.Add(this.pbarTotal);
            this.gboxProgress.Controls.Add(this.pbarCurObject);
            this.gboxProgress.Controls.Add(this.lblCurObject);
            this.gboxProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxProgress.Location = new System.Drawing.Point(0, 211);
            this.gboxProgress.Name = "gboxProgress";
            this.gboxProgress.Size = new System.Drawing.Size(628, 101);
            this.gboxProgress.TabIndex = 4;
            this.gboxProgress.TabStop = false;
            this.gboxProgress.Text = "Progress:";
            // 
            // pboxService
            // 
            this.pboxService.Image = global::melremex.navrepo.Properties.Resources.service;
            this.pboxService.Location = new System.Drawing.Point(600, 12);
            this.pboxService.Name = "pboxService";
            this.pboxService.Size = new System.Drawing.Size(16, 16);
            this.pboxService.TabIndex = 4;
            this.pboxService.TabStop = false;
            this.pboxService.Visible = false;
            // 
            // lblProgressData
            // 
            this.lblProgressData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblProgressData.Location = new System.Drawing.Point(3, 80);
            this.lblProgressData.Name = "lblProgressData";
            this.lblProgressData.Size = new System.Drawing.Size(622, 18);
            this.lblProgressData.TabIndex = 3;
            // 
            // pbarTotal
            // 
            this.pbarTotal.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbarTotal.Location = new System.Drawing.Point(3, 57);
            this.pbarTotal.Name = "pbarTotal";
            this.pbarTotal.Size = new System.Drawing.Size(622, 23);
            this.pbarTotal.TabIndex = 2;
            // 
            // pbarCurObject
            // 
            this.pbarCurObject.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbarCurObject.Location = new System.Drawing.Point(3, 34);
            this.pbarCurObject.Name = "pbarCurObject";
            this.pbarCurObject.Size = new System.Drawing.Size(622, 23);
            this.pbarCurObject.TabIndex = 1;
            // 
            // lblCurObject
            // 
            this.lblCurObject.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCurObject.Location = new System.Drawing.Point(3, 18);
            this.lblCurObject.Name = "lblCurObject";
            this.lblCurObject.Size = new System.Drawing.Size(622, 16);
            this.lblCurObject.TabIndex = 0;
            // 
            // btnTroubleshoot
            // 
            this.btnTroubleshoot.Location = new System.Drawing.Point(307, 4);
            this.btnTroubleshoot.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTroubleshoot.Name = "btnTroubleshoot";
            this.btnTroubleshoot.Size = new System.Drawing.Size(113, 37);
            this.btnTroubleshoot.TabIndex = 5;
            this.btnTroubleshoot.Text = "&Troubleshooting";
            this.btnTroubleshoot.UseVisualStyleBackColor = true;
            this.btnTroubleshoot.Click += new System.EventHandler(this.btnTroubleshoot_Click);
            // 
            // menuTroubleshoot
            // 
            this.menuTroubleshoot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTroubleshootSendData,
            this.menuTroubleshootImportModel,
            this.toolStripSeparator1,
            this.menuTroubleshootSendLog});
            this.menuTroubleshoot.Name = "menuTroubleshoot";
            this.menuTroubleshoot.Size = new System.Drawing.Size(190, 98);
            // 
            // menuTroubleshootSendData
            // 
            this.menuTroubleshootSendData.Name = "menuTroubleshootSendData";
            this.menuTroubleshootSendData.Size = new System.Drawing.Size(189, 22);
            this.menuTroubleshootSendData.Text = "&Send Data by Email...";
            this.menuTroubleshootSendData.Click += new System.EventHandler(this.menuTroubleshootSendData_Click);
            // 
            // menuTroubleshootImportModel
            // 
            this.menuTroubleshootImportModel.Name = "menuTroubleshootImportModel";
            this.menuTroubleshootImportModel.Size = new System.Drawing.Size(189, 22);
            this.menuTroubleshootImportModel.Text = "&Import Web Model";
            this.menuTroubleshootImportModel.Click += new System.EventHandler(this.menuTroubleshootImportModel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(186, 6);
            // 
            // menuTroubleshootSendLog
            // 
            this.menuTroubleshootSendLog.Name = "menuTroubleshootSendLog";
            this.menuTroubleshootSendLog.Size = new System.Drawing.Size(189, 22);
            this.menuTroubleshootSendLog.Text = "Send &Log File...";
            this.menuTroubleshootSendLog.Click += new System.EventHandler(this.menuTroubleshootSendLog_Click);
            // 
            // PrepareDataDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(628, 357);
            this.Controls.Add(this.gboxProgress);
            this.Controls.Add(this.gboxExportFolder);
            this.Controls.Add(this.gboxPreparedFile);
            this.Controls.Add(this.gboxIncludeObjs);
            this.Controls.Add(this.pnlButtons);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "PrepareDataDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Web Model";
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.gboxIncludeObjs.ResumeLayout(false);
            this.gboxIncludeObjs.PerformLayout();
            this.gboxPreparedFile.ResumeLayout(false);
            this.gboxPreparedFile.PerformLayout();
            this.gboxExportFolder.ResumeLayout(false);
            this.gboxExportFolder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtWsTimeout)).EndInit();
            this.gboxProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pboxService)).EndInit();
            this.menuTroubleshoot.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnPrepareData;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnInvokeService;
        private System.Windows.Forms.GroupBox gboxIncludeObjs;
        private System.Windows.Forms.CheckBox cbCodeunits;
        private System.Windows.Forms.CheckBox cbTables;
        private System.Windows.Forms.GroupBox gboxPreparedFile;
        private System.Windows.Forms.Label lblFileData;
        private System.Windows.Forms.TextBox txtFileName;
        private System.ComponentModel.BackgroundWorker workerPrepare;
        private System.ComponentModel.BackgroundWorker workerInvoke;
        private System.Windows.Forms.GroupBox gboxExportFolder;
        private System.Windows.Forms.TextBox txtExportFolder;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.GroupBox gboxProgress;
        private System.Windows.Forms.Label lblProgressData;
        private System.Windows.Forms.ProgressBar pbarTotal;
        private System.Windows.Forms.ProgressBar pbarCurObject;
        private System.Windows.Forms.Label lblCurObject;
        private System.Windows.Forms.PictureBox pboxService;
        private System.Windows.Forms.Label lblClose;
        private System.Windows.Forms.Label lblCancel;
        private System.Windows.Forms.NumericUpDown txtWsTimeout;
        private System.Windows.Forms.Label lblWsTimeout;
        private System.Windows.Forms.Label lblWsTimeoutS;
        private System.Windows.Forms.Button btnTroubleshoot;
        private System.Windows.Forms.ContextMenuStrip menuTroubleshoot;
        private System.Windows.Forms.ToolStripMenuItem menuTroubleshootSendData;
        private System.Windows.Forms.ToolStripMenuItem menuTroubleshootImportModel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuTroubleshootSendLog;
    }
}
