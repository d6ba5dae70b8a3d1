/*
 * Read-only dialog for one project's server, database, company and settings file. Call SetProject
 * after construction and before the dialog is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using melremex.navrepo.tools;

namespace melremex.navrepo.projectmgr
{
	/// <summary>
	/// Shows one remembered project. The fields are read-only: the project's settings snapshot
	/// belongs to its server, database and company.
	/// </summary>
	internal class ProjectDataDialog : Form
	{
		internal ProjectDataDialog()
		{
			this.Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
		}

		internal void SetProject(ProjectData project)
		{
			// Appends to the caption set by InitializeComponent, so a second call adds a second
			// suffix.
			this.Text += " - " + project.ToString();
			this.txtServer.Text = project.Server;
			this.txtDatabase.Text = project.Database;
			this.txtCompany.Text = project.Company;
			this.txtConfigFile.Text = project.ConfigFile;
		}

		#region designer
		private Label lblServer;
		private Label lblDatabase;
		private Label lblCompany;
		private Label lblConfigFile;
		private TextBox txtServer;
		private TextBox txtDatabase;
		private TextBox txtCompany;
		private TextBox txtConfigFile;
		/// <summary>
		/// Doubles as AcceptButton and CancelButton, so Enter, Escape and a click all close with
		/// Cancel.
		/// </summary>
		private Button btnClose;

		private void InitializeComponent()
		{
			this.lblServer = new Label();
			this.lblDatabase = new Label();
			this.lblCompany = new Label();
			this.lblConfigFile = new Label();
			this.txtServer = new TextBox();
			this.txtDatabase = new TextBox();
			this.txtCompany = new TextBox();
			this.txtConfigFile = new TextBox();
			this.btnClose = new Button();
			this.SuspendLayout();
			// 
			// lblServer
			// 
			this.lblServer.Location = new Point(12, 15);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new Size(90, 20);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Server:";
			// 
			// txtServer
			// 
			this.txtServer.Location = new Point(108, 12);
			this.txtServer.Name = "txtServer";
			this.txtServer.ReadOnly = true;
			this.txtServer.Size = new Size(284, 22);
			this.txtServer.TabIndex = 1;
			// 
			// lblDatabase
			// 
			this.lblDatabase.Location = new Point(12, 45);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Size = new Size(90, 20);
			this.lblDatabase.TabIndex = 2;
			this.lblDatabase.Text = "Database:";
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new Point(108, 42);
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.ReadOnly = true;
			this.txtDatabase.Size = new Size(284, 22);
			this.txtDatabase.TabIndex = 3;
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new Point(12, 75);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new Size(90, 20);
			this.lblCompany.TabIndex = 4;
			this.lblCompany.Text = "Company:";
			// 
			// txtCompany
			// 
			this.txtCompany.Location = new Point(108, 72);
			this.txtCompany.Name = "txtCompany";
			this.txtCompany.ReadOnly = true;
			this.txtCompany.Size = new Size(284, 22);
			this.txtCompany.TabIndex = 5;
			// 
			// lblConfigFile
			// 
			this.lblConfigFile.Location = new Point(12, 105);
			this.lblConfigFile.Name = "lblConfigFile";
			this.lblConfigFile.Size = new Size(90, 20);
			this.lblConfigFile.TabIndex = 6;
			this.lblConfigFile.Text = "Settings file:";
			// 
			// txtConfigFile
			// 
			this.txtConfigFile.Location = new Point(108, 102);
			this.txtConfigFile.Name = "txtConfigFile";
			this.txtConfigFile.ReadOnly = true;
			this.txtConfigFile.Size = new Size(284, 22);
			this.txtConfigFile.TabIndex = 7;
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(158, 142);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(89, 32);
			this.btnClose.TabIndex = 8;
			this.btnClose.Text = "&Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// ProjectDataDialog
			// 
			this.AcceptButton = this.btnClose;
			this.AutoScaleDimensions = new SizeF(7F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(404, 186);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.lblDatabase);
			this.Controls.Add(this.txtDatabase);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.txtCompany);
			this.Controls.Add(this.lblConfigFile);
			this.Controls.Add(this.txtConfigFile);
			this.Controls.Add(this.btnClose);
			this.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectDataDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Project";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
