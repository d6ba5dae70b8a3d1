/*
 * Dialog for viewing, reordering, deleting and choosing saved projects held by the global project
 * manager. Load copies the manager's project list so that closing without OK can put that copy
 * back. Deletions are only queued until OK, which applies them and saves the projects to XML.
 * Select records the chosen row and then runs the OK path, so the caller reads SelectedProject
 * after the dialog closes. PopulateProjects rebuilds the grid after every change, hiding queued
 * deletions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using melremex.navrepo.tools;

namespace melremex.navrepo.projectmgr
{
	/// <summary>
	/// Summary description for ProjectManagerDialog.
	/// </summary>
	public class ProjectManagerDialog : System.Windows.Forms.Form
	{
		// Private data
		private ProjectManager projectManager;
		/// <summary>
		/// Set only by the OK path, before Close, so FormClosing can tell OK from Cancel, Escape or
		/// the close box.
		/// </summary>
		private bool bClosedWithOK;

		/// <summary>
		/// Shallow copy of the manager's Projects list taken at Load. FormClosing hands it back to
		/// the manager when the dialog is not closed with OK.
		/// </summary>
		private List<ProjectData> alSavedProjects = new List<ProjectData>();
		/// <summary>
		/// Projects the user deleted in this session. They are hidden from the grid but only
		/// removed from the manager when OK is pressed.
		/// </summary>
		private List<ProjectData> alDeleteProjects = new List<ProjectData>();
		private ProjectData selectedProject;

		#region VS created stuff
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Panel pnlPrjButtons;
		private System.Windows.Forms.Button btnPrjMoveDn;
		private System.Windows.Forms.Button btnPrjMoveUp;
		private System.Windows.Forms.Button btnPrjDelete;
		private System.Windows.Forms.Button btnPrjEdit;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox gboxProjects;
		private System.Windows.Forms.DataGridView gridProjects;
		private System.Windows.Forms.DataGridViewTextBoxColumn colServer;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDatabase;
		private System.Windows.Forms.DataGridViewTextBoxColumn colCompany;
		private System.Windows.Forms.Button btnPrjSelect;

		public ProjectManagerDialog()
		{
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			
			this.Load += 
				new EventHandler(this.ProjectManagerDialog_Load);
			this.FormClosing += 
				new FormClosingEventHandler(this.ProjectManagerDialog_FormClosing);
			this.gridProjects.DoubleClick += 
				new EventHandler(this.gridProjects_DoubleClick);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Form Event Handlers

		private void ProjectManagerDialog_Load(object sender, EventArgs e)
		{
			try
			{
				this.projectManager = Globals.PrjManager;
				if (this.projectManager != null)
				{
					// AddRange copies the list of references, not the ProjectData objects
					// themselves.
					this.alSavedProjects.AddRange(this.projectManager.Projects);
				}
				this.PopulateProjects(false);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void ProjectManagerDialog_FormClosing(
			object sender, 
			FormClosingEventArgs e)
		{
			try
			{
				if (this.bClosedWithOK == false && this.projectManager != null)
				{
					// Replaces the manager's list with the Load-time copy, discarding changes such
					// as moves made while the dialog was open.
					this.projectManager.Projects = this.alSavedProjects;
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void gridProjects_DoubleClick(object sender, EventArgs e)
		{
			this.btnPrjSelect_Click(sender, e);
		}
		#endregion

		#region Private data refreshing
		private void PopulateProjects(bool bKeepSelProject)
		{
			try
			{
				// The selected project is read before Rows.Clear, because clearing the grid drops
				// the selection.
				ProjectData selectedProj = null;
				if (bKeepSelProject == true && gridProjects.SelectedRows.Count > 0)
				{
					selectedProj = (ProjectData) gridProjects.SelectedRows[0].Tag;
				}
				
				this.gridProjects.Rows.Clear();
				// With no manager or no projects, the grid stays empty and the method returns
				// before the buttons are updated.
				if (this.projectManager == null)
				{
					return;
				}

				List<ProjectData> lstProjects = this.projectManager.Projects;
				if (lstProjects == null || lstProjects.Count == 0)
				{
					return;
				}
				
				bool bSelSelected = false;
				foreach (ProjectData prjData in lstProjects)
				{
					// Rows for queued deletions are left out, so deleting a project removes it
					// from view at once.
					if (this.alDeleteProjects.Contains(prjData) == false)
					{
						int row = this.gridProjects.Rows.Add();
						DataGridViewRow gridRow = this.gridProjects.Rows[row];
						gridRow.Cells["colServer"].Value = prjData.Server;
						gridRow.Cells["colDatabase"].Value = prjData.Database;
						gridRow.Cells["colCompany"].Value = prjData.Company;
						gridRow.Tag = prjData;
						
						// Matches the previously selected project with Equals and makes that row
						// current again, for example after it moves up from index 2 to index 1.
						if (bKeepSelProject == true && selectedProj != null && prjData.Equals(selectedProj))
						{
							gridProjects.CurrentCell = gridProjects.Rows[row].Cells[0];
							bSelSelected = true;
						}
					}
				}
				
				// Falls back to the first row. If every project is queued for deletion, no row
				// exists and all project buttons are disabled.
				if (bSelSelected == false && gridProjects.Rows.Count > 0)
				{
					gridProjects.CurrentCell = gridProjects.Rows[0].Cells[0];
					bSelSelected = true;
				}

				this.btnPrjSelect.Enabled = bSelSelected;
				this.btnPrjEdit.Enabled = bSelSelected;
				this.btnPrjDelete.Enabled = bSelSelected;
				this.btnPrjMoveUp.Enabled = bSelSelected;
				this.btnPrjMoveDn.Enabled = bSelSelected;
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		#endregion

		#region Event Handling Methods
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Queued deletions are applied and saved only here. If a deletion or the save
				// throws, bClosedWithOK stays false and the dialog remains open.
				if (this.projectManager != null)
				{
					foreach (ProjectData prjData in alDeleteProjects)
					{
						this.projectManager.DeleteProject(prjData);
					}
					this.projectManager.SaveProjectsXml();
				}
				// Must be set before Close, since Close raises FormClosing, which checks this
				// flag.
				this.bClosedWithOK = true;
				this.Close();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.bClosedWithOK = false;
				this.Close();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		/// <summary>
		/// Null unless Select was used with a row selected. Callers read it after the dialog has
		/// closed.
		/// </summary>
		internal ProjectData SelectedProject 
		{ // Make read-only
			get
			{
				return this.selectedProject;
			}
		}

		private void btnPrjSelect_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.selectedProject = null;
				if (gridProjects.SelectedRows.Count > 0)
				{
					this.selectedProject = (ProjectData) gridProjects.SelectedRows[0].Tag;
				}
				// Reuses the OK path, so choosing a project also commits queued deletions and
				// saves.
				btnOK_Click(sender, e);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnPrjEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridProjects.SelectedRows.Count > 0)
				{
					ProjectData proj = (ProjectData) gridProjects.SelectedRows[0].Tag;
					// Opens the project in a modal dialog and disposes it once that dialog closes.
					ProjectDataDialog prjDataDlg = new ProjectDataDialog();
					prjDataDlg.SetProject(proj);
					prjDataDlg.ShowDialog(this);
					prjDataDlg.Dispose();
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnPrjDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridProjects.SelectedRows.Count > 0)
				{
					ProjectData proj = (ProjectData) this.gridProjects.SelectedRows[0].Tag;
					this.alDeleteProjects.Add(proj);
					PopulateProjects(false);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnPrjMoveUp_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridProjects.SelectedRows.Count > 0)
				{
					ProjectData proj = (ProjectData) this.gridProjects.SelectedRows[0].Tag;
					// No null check on projectManager is needed here, since rows only exist when
					// the manager is present. PopulateProjects(true) keeps the moved project
					// selected.
					this.projectManager.MoveProjectUp(proj);
					PopulateProjects(true);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void btnPrjMoveDn_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridProjects.SelectedRows.Count > 0)
				{
					ProjectData proj = (ProjectData) this.gridProjects.SelectedRows[0].Tag;
					this.projectManager.MoveProjectDown(proj);
					PopulateProjects(true);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlPrjButtons = new System.Windows.Forms.Panel();
			this.btnPrjSelect = new System.Windows.Forms.Button();
			this.btnPrjMoveDn = new System.Windows.Forms.Button();
			this.btnPrjMoveUp = new System.Windows.Forms.Button();
			this.btnPrjDelete = new System.Windows.Forms.Button();
			this.btnPrjEdit = new System.Windows.Forms.Button();
			this.gboxProjects = new System.Windows.Forms.GroupBox();
			this.gridProjects = new System.Windows.Forms.DataGridView();
			this.colServer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDatabase = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCompany = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlButtons.SuspendLayout();
			this.pnlPrjButtons.SuspendLayout();
			this.gboxProjects.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridProjects)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 337);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(725, 44);
			this.pnlButtons.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(409, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 35);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += 
				new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(227, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 35);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "&OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += 
				new System.EventHandler(this.btnOK_Click);
			// 
			// pnlPrjButtons
			// 
			this.pnlPrjButtons.Controls.Add(this.btnPrjSelect);
			this.pnlPrjButtons.Controls.Add(this.btnPrjMoveDn);
			this.pnlPrjButtons.Controls.Add(this.btnPrjMoveUp);
			this.pnlPrjButtons.Controls.Add(this.btnPrjDelete);
			this.pnlPrjButtons.Controls.Add(this.btnPrjEdit);
			this.pnlPrjButtons.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlPrjButtons.Location = new System.Drawing.Point(628, 0);
			this.pnlPrjButtons.Name = "pnlPrjButtons";
			this.pnlPrjButtons.Size = new System.Drawing.Size(97, 337);
			this.pnlPrjButtons.TabIndex = 1;
			// 
			// btnPrjSelect
			// 
			this.btnPrjSelect.Location = new System.Drawing.Point(6, 10);
			this.btnPrjSelect.Name = "btnPrjSelect";
			this.btnPrjSelect.Size = new System.Drawing.Size(88, 27);
			this.btnPrjSelect.TabIndex = 0;
			this.btnPrjSelect.Text = "&Select";
			this.btnPrjSelect.UseVisualStyleBackColor = true;
			this.btnPrjSelect.Click += 
				new System.EventHandler(this.btnPrjSelect_Click);
			// 
			// btnPrjMoveDn
			// 
			this.btnPrjMoveDn.Location = new System.Drawing.Point(6, 160);
			this.btnPrjMoveDn.Name = "btnPrjMoveDn";
			this.btnPrjMoveDn.Size = new System.Drawing.Size(88, 27);
			this.btnPrjMoveDn.TabIndex = 4;
			this.btnPrjMoveDn.Text = "Move D&own";
			this.btnPrjMoveDn.UseVisualStyleBackColor = true;
			this.btnPrjMoveDn.Click += 
				new System.EventHandler(this.btnPrjMoveDn_Click);
			// 
			// btnPrjMoveUp
			// 
			this.btnPrjMoveUp.Location = new System.Drawing.Point(6, 127);
			this.btnPrjMoveUp.Name = "btnPrjMoveUp";
			this.btnPrjMoveUp.Size = new System.Drawing.Size(88, 27);
			this.btnPrjMoveUp.TabIndex = 3;
			this.btnPrjMoveUp.Text = "Move &Up";
			this.btnPrjMoveUp.UseVisualStyleBackColor = true;
			this.btnPrjMoveUp.Click += 
				new System.EventHandler(this.btnPrjMoveUp_Click);
			// 
			// btnPrjDelete
			// 
			this.btnPrjDelete.Location = new System.Drawing.Point(6, 76);
			this.btnPrjDelete.Name = "btnPrjDelete";
			this.btnPrjDelete.Size = new System.Drawing.Size(88, 27);
			this.btnPrjDelete.TabIndex = 2;
			this.btnPrjDelete.Text = "&Delete";
			this.btnPrjDelete.UseVisualStyleBackColor = true;
			this.btnPrjDelete.Click += 
				new System.EventHandler(this.btnPrjDelete_Click);
			// 
			// btnPrjEdit
			// 
			this.btnPrjEdit.Location = new System.Drawing.Point(6, 43);
			this.btnPrjEdit.Name = "btnPrjEdit";
			this.btnPrjEdit.Size = new System.Drawing.Size(88, 27);
			this.btnPrjEdit.TabIndex = 1;
			this.btnPrjEdit.Text = "&View";
			this.btnPrjEdit.UseVisualStyleBackColor = true;
			this.btnPrjEdit.Click += 
				new System.EventHandler(this.btnPrjEdit_Click);
			// 
			// gboxProjects
			// 
			this.gboxProjects.Controls.Add(this.gridProjects);
			this.gboxProjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxProjects.Location = new System.Drawing.Point(0, 0);
			this.gboxProjects.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxProjects.Name = "gboxProjects";
			this.gboxProjects.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gboxProjects.Size = new System.Drawing.Size(628, 337);
			this.gboxProjects.TabIndex = 3;
			this.gboxProjects.TabStop = false;
			this.gboxProjects.Text = "Projects:";
			// 
			// gridProjects
			// 
			this.gridProjects.AllowUserToAddRows = false;
			this.gridProjects.AllowUserToDeleteRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.AntiqueWhite;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridProjects.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.gridProjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridProjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colServer,
            this.colDatabase,
            this.colCompany});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridProjects.DefaultCellStyle = dataGridViewCellStyle2;
			this.gridProjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridProjects.EnableHeadersVisualStyles = false;
			this.gridProjects.Location = new System.Drawing.Point(3, 19);
			this.gridProjects.MultiSelect = false;
			this.gridProjects.Name = "gridProjects";
			this.gridProjects.ReadOnly = true;
			this.gridProjects.RowHeadersWidth = 25;
			this.gridProjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridProjects.Size = new System.Drawing.Size(622, 314);
			this.gridProjects.TabIndex = 1;
			// 
			// colServer
			// 
			this.colServer.FillWeight = 120F;
			this.colServer.HeaderText = "Server";
			this.colServer.Name = "colServer";
			this.colServer.ReadOnly = true;
			this.colServer.Width = 120;
			// 
			// colDatabase
			// 
			this.colDatabase.FillWeight = 200F;
			this.colDatabase.HeaderText = "Database";
			this.colDatabase.Name = "colDatabase";
			this.colDatabase.ReadOnly = true;
			this.colDatabase.Width = 200;
			// 
			// colCompany
			// 
			this.colCompany.FillWeight = 250F;
			this.colCompany.HeaderText = "Company";
			this.colCompany.Name = "colCompany";
			this.colCompany.ReadOnly = true;
			this.colCompany.Width = 250;
			// 
			// ProjectManagerDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(725, 381);
			this.Controls.Add(this.gboxProjects);
			this.Controls.Add(this.pnlPrjButtons);
			this.Controls.Add(this.pnlButtons);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "ProjectManagerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Manager";
			this.pnlButtons.ResumeLayout(false);
			this.pnlPrjButtons.ResumeLayout(false);
			this.gboxProjects.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridProjects)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
