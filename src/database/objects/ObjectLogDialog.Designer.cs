namespace melremex.navrepo.database.objects
{
	partial class ObjectLogDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectLogDialog));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.menuOutput = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuOutputShowLog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuOutputRevertToBatch = new System.Windows.Forms.ToolStripMenuItem();
			this.imgOutput = new System.Windows.Forms.ImageList(this.components);
			this.menuObject = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuObjectShowChanges = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectShowChangesToCurrent = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuObjectRevertToVersion = new System.Windows.Forms.ToolStripMenuItem();
			this.menuObjectRevertAllToVersion = new System.Windows.Forms.ToolStripMenuItem();
			this.workerRevert = new System.ComponentModel.BackgroundWorker();
			this.treeOutput = new System.Windows.Forms.TreeView();
			this.gboxHisObjects = new System.Windows.Forms.GroupBox();
			this.pBar = new System.Windows.Forms.ProgressBar();
			this.gboxObjLog = new System.Windows.Forms.GroupBox();
			this.gridObjects = new System.Windows.Forms.DataGridView();
			this.colDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colGrpAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.menuOutput.SuspendLayout();
			this.menuObject.SuspendLayout();
			this.gboxHisObjects.SuspendLayout();
			this.gboxObjLog.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridObjects)).BeginInit();
			this.SuspendLayout();
			// 
			// menuOutput
			// 
			this.menuOutput.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOutputShowLog,
            this.toolStripSeparator2,
            this.menuOutputRevertToBatch});
			this.menuOutput.Name = "menuOutput";
			this.menuOutput.Size = new System.Drawing.Size(174, 54);
			// 
			// menuOutputShowLog
			// 
			this.menuOutputShowLog.Name = "menuOutputShowLog";
			this.menuOutputShowLog.Size = new System.Drawing.Size(173, 22);
			this.menuOutputShowLog.Text = "Show Object Log";
			this.menuOutputShowLog.Click += new System.EventHandler(this.menuOutputShowLog_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(170, 6);
			// 
			// menuOutputRevertToBatch
			// 
			this.menuOutputRevertToBatch.Name = "menuOutputRevertToBatch";
			this.menuOutputRevertToBatch.Size = new System.Drawing.Size(173, 22);
			this.menuOutputRevertToBatch.Text = "Revert to Batch...";
			this.menuOutputRevertToBatch.Click += new System.EventHandler(this.menuOutputRevertToBatch_Click);
			// 
			// imgOutput
			// 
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
			// 
			// menuObject
			// 
			this.menuObject.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuObjectShowChanges,
            this.menuObjectShowChangesToCurrent,
            this.toolStripSeparator1,
            this.menuObjectRevertToVersion,
            this.menuObjectRevertAllToVersion});
			this.menuObject.Name = "menuObject";
			this.menuObject.Size = new System.Drawing.Size(253, 98);
			// 
			// menuObjectShowChanges
			// 
			this.menuObjectShowChanges.Name = "menuObjectShowChanges";
			this.menuObjectShowChanges.Size = new System.Drawing.Size(252, 22);
			this.menuObjectShowChanges.Text = "View Changes...";
			this.menuObjectShowChanges.Click += new System.EventHandler(this.menuObjectShowChanges_Click);
			// 
			// menuObjectShowChangesToCurrent
			// 
			this.menuObjectShowChangesToCurrent.Name = "menuObjectShowChangesToCurrent";
			this.menuObjectShowChangesToCurrent.Size = new System.Drawing.Size(252, 22);
			this.menuObjectShowChangesToCurrent.Text = "View Changes to Current Object...";
			this.menuObjectShowChangesToCurrent.Click += new System.EventHandler(this.menuObjectShowChangesToCurrent_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(249, 6);
			// 
			// menuObjectRevertToVersion
			// 
			this.menuObjectRevertToVersion.Name = "menuObjectRevertToVersion";
			this.menuObjectRevertToVersion.Size = new System.Drawing.Size(252, 22);
			this.menuObjectRevertToVersion.Text = "Revert to Object";
			this.menuObjectRevertToVersion.Click += new System.EventHandler(this.menuObjectRevertToObject_Click);
			// 
			// menuObjectRevertAllToVersion
			// 
			this.menuObjectRevertAllToVersion.Name = "menuObjectRevertAllToVersion";
			this.menuObjectRevertAllToVersion.Size = new System.Drawing.Size(252, 22);
			this.menuObjectRevertAllToVersion.Text = "Revert to Batch";
			this.menuObjectRevertAllToVersion.Click += new System.EventHandler(this.menuObjectRevertToBatch_Click);
			// 
			// workerRevert
			// 
			this.workerRevert.WorkerReportsProgress = true;
			this.workerRevert.WorkerSupportsCancellation = true;
			// 
			// treeOutput
			// 
			this.treeOutput.ContextMenuStrip = this.menuOutput;
			this.treeOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeOutput.ImageIndex = 0;
			this.treeOutput.ImageList = this.imgOutput;
			this.treeOutput.Location = new System.Drawing.Point(3, 18);
			this.treeOutput.Name = "treeOutput";
			this.treeOutput.SelectedImageIndex = 0;
			this.treeOutput.Size = new System.Drawing.Size(877, 122);
			this.treeOutput.TabIndex = 1;
			// 
			// gboxHisObjects
			// 
			this.gboxHisObjects.Controls.Add(this.treeOutput);
			this.gboxHisObjects.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gboxHisObjects.Location = new System.Drawing.Point(0, 179);
			this.gboxHisObjects.Name = "gboxHisObjects";
			this.gboxHisObjects.Size = new System.Drawing.Size(883, 143);
			this.gboxHisObjects.TabIndex = 1;
			this.gboxHisObjects.TabStop = false;
			this.gboxHisObjects.Text = "Batch Action:";
			// 
			// pBar
			// 
			this.pBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pBar.Location = new System.Drawing.Point(0, 156);
			this.pBar.Name = "pBar";
			this.pBar.Size = new System.Drawing.Size(883, 23);
			this.pBar.TabIndex = 2;
			this.pBar.Visible = false;
			// 
			// gboxObjLog
			// 
			this.gboxObjLog.Controls.Add(this.gridObjects);
			this.gboxObjLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxObjLog.Location = new System.Drawing.Point(0, 0);
			this.gboxObjLog.Name = "gboxObjLog";
			this.gboxObjLog.Size = new System.Drawing.Size(883, 156);
			this.gboxObjLog.TabIndex = 3;
			this.gboxObjLog.TabStop = false;
			this.gboxObjLog.Text = "Object Log:";
			// 
			// gridObjects
			// 
			this.gridObjects.AllowUserToAddRows = false;
			this.gridObjects.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.AntiqueWhite;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridObjects.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colDate,
            this.colVersion,
            this.colGrpAction,
            this.colStatus,
            this.colAction,
            this.colUser});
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
			this.gridObjects.Location = new System.Drawing.Point(3, 18);
			this.gridObjects.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gridObjects.MultiSelect = false;
			this.gridObjects.Name = "gridObjects";
			this.gridObjects.ReadOnly = true;
			this.gridObjects.RowHeadersWidth = 25;
			this.gridObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridObjects.Size = new System.Drawing.Size(877, 135);
			this.gridObjects.TabIndex = 3;
			// 
			// colDate
			// 
			this.colDate.FillWeight = 140F;
			this.colDate.HeaderText = "Date/Time";
			this.colDate.Name = "colDate";
			this.colDate.ReadOnly = true;
			this.colDate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colDate.Width = 140;
			// 
			// colVersion
			// 
			this.colVersion.HeaderText = "Version";
			this.colVersion.Name = "colVersion";
			this.colVersion.ReadOnly = true;
			// 
			// colGrpAction
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			this.colGrpAction.DefaultCellStyle = dataGridViewCellStyle3;
			this.colGrpAction.HeaderText = "BatchAction";
			this.colGrpAction.Name = "colGrpAction";
			this.colGrpAction.ReadOnly = true;
			// 
			// colStatus
			// 
			this.colStatus.FillWeight = 170F;
			this.colStatus.HeaderText = "Object Status";
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			this.colStatus.Width = 170;
			// 
			// colAction
			// 
			this.colAction.FillWeight = 170F;
			this.colAction.HeaderText = "Object Action";
			this.colAction.Name = "colAction";
			this.colAction.ReadOnly = true;
			this.colAction.Width = 170;
			// 
			// colUser
			// 
			this.colUser.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colUser.HeaderText = "User";
			this.colUser.Name = "colUser";
			this.colUser.ReadOnly = true;
			// 
			// ObjectLogDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(883, 322);
			this.Controls.Add(this.gboxObjLog);
			this.Controls.Add(this.pBar);
			this.Controls.Add(this.gboxHisObjects);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "ObjectLogDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Object Log";
			this.menuOutput.ResumeLayout(false);
			this.menuObject.ResumeLayout(false);
			this.gboxHisObjects.ResumeLayout(false);
			this.gboxObjLog.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridObjects)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ImageList imgOutput;
		private System.Windows.Forms.ContextMenuStrip menuObject;
		private System.Windows.Forms.ToolStripMenuItem menuObjectShowChanges;
		private System.Windows.Forms.ToolStripMenuItem menuObjectShowChangesToCurrent;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuObjectRevertToVersion;
		private System.Windows.Forms.ToolStripMenuItem menuObjectRevertAllToVersion;
		private System.Windows.Forms.ContextMenuStrip menuOutput;
		private System.Windows.Forms.ToolStripMenuItem menuOutputShowLog;
		private System.ComponentModel.BackgroundWorker workerRevert;
		private System.Windows.Forms.TreeView treeOutput;
		private System.Windows.Forms.GroupBox gboxHisObjects;
		private System.Windows.Forms.ProgressBar pBar;
		private System.Windows.Forms.GroupBox gboxObjLog;
		private System.Windows.Forms.DataGridView gridObjects;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuOutputRevertToBatch;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDate;
		private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
		private System.Windows.Forms.DataGridViewTextBoxColumn colGrpAction;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAction;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUser;
	}
}
