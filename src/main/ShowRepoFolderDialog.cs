/*
 * Shows the database's local objects path read-only, with the database appended to the title. Open
 * passes the path to WinUtils.RunUrlProcess, and errors go to Globals.ShowError.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.tools;

namespace melremex.navrepo.main
{
	/// <summary>
	/// Shows the repository folder of the database, so it can be copied or opened.
	/// </summary>
	internal class ShowRepoFolderDialog : Form
	{
		internal ShowRepoFolderDialog(DatabaseInfo dbInfo)
		{
			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();

			this.Text += " - " + dbInfo.ToString();
			this.txtPath.Text = dbInfo.navLocalObjsPath;
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			try
			{
				// Enter also runs this, since Open is the accept button.
				WinUtils.RunUrlProcess(txtPath.Text);
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		#region designer
		private Label lblPath;
		private TextBox txtPath;
		private Button btnOpen;
		private Button btnClose;

		private void InitializeComponent()
		{
			this.lblPath = new Label();
			this.txtPath = new TextBox();
			this.btnOpen = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// 
			// lblPath
			// 
			this.lblPath.Location = new Point(12, 12);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new Size(480, 20);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "The objects of the database are kept in this folder:";
			// 
			// txtPath
			// 
			this.txtPath.Location = new Point(12, 36);
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.Size = new Size(480, 22);
			this.txtPath.TabIndex = 1;
			// 
			// btnOpen
			// 
			this.btnOpen.Location = new Point(150, 72);
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Size = new Size(110, 32);
			this.btnOpen.TabIndex = 2;
			this.btnOpen.Text = "Open Folder";
			this.btnOpen.UseVisualStyleBackColor = true;
			this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(270, 72);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(89, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// ShowRepoFolderDialog
			// 
			this.AcceptButton = this.btnOpen;
			this.AutoScaleDimensions = new SizeF(7F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(504, 116);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnOpen);
			this.Controls.Add(this.btnClose);
			this.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShowRepoFolderDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Database Repository Folder";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
