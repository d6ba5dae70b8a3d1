/*
 * Opens with the object's current company, ID, name and version, and lets the company be edited
 * only for table data. OK trims and parses the inputs, then CheckTarget loads the target folder's
 * objects and returns a resource key. A name clash is refused, existing files of the target ID
 * need confirmation, and only then are the RenameTo fields written and the dialog closed with OK.
 * A non-numeric ID throws inside the handler, is shown as an error, and the dialog stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.tools;

namespace melremex.navrepo.main
{
	/// <summary>
	/// Asks the new company, ID, name and version of one repository object. OK stores them in the
	/// object's RenameTo fields; the caller then renames or copies the files.
	/// </summary>
	internal class RenameCopyDialog : Form
	{
		private ObjectData obj;
		private bool bCopyToObject;
		private DatabaseInfo dbInfo;

		internal RenameCopyDialog(ObjectData obj, bool bCopyToObject, DatabaseInfo dbInfo)
		{
			this.obj = obj;
			this.bCopyToObject = bCopyToObject;
			this.dbInfo = dbInfo;

			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();

			this.Text = LangUtils.GetResString(bCopyToObject ? "renDlgTitleCopyTo" : "renDlgTitleRename");
			this.lblObject.Text = obj.ToString();
			this.txtCompany.Text = obj.CompanyName;
			// Only table data lives in company folders
			this.txtCompany.Enabled = (obj.ObjType == (int)ObjType.TableData);
			this.txtID.Text = obj.ObjID.ToString();
			this.txtName.Text = obj.ObjName;
			this.txtVersion.Text = obj.ObjVersion;
		}

		/// <summary>
		/// Checks the target in the repository of dbInfo. Returns "renDlgNameExists" when another
		/// object of the target folder has the name (refused), "renDlgReplaceObj" when files of the
		/// target ID are there (replaced only if confirmed), otherwise null. For a rename the
		/// object itself is no conflict; for a copy it is.
		/// </summary>
		internal static string CheckTarget(ObjectData obj, bool bCopyToObject, DatabaseInfo dbInfo, string sCompany, int iID, string sName)
		{
			FolderData folder = new FolderData();
			folder.ObjType = obj.ObjType;
			folder.CompanyName = sCompany;
			// An empty company means the type folder, named after the object type.
			folder.FolderName = sCompany.Length > 0 ? sCompany : NavUtils.GetObjTypeName(obj.ObjType);
			folder = ObjXmlReader.LoadFolderObjectsXml(folder, dbInfo);

			// True only for a rename that keeps the company; a null company counts as empty.
			bool bSameFolder = !bCopyToObject && sCompany == (obj.CompanyName ?? string.Empty);
			foreach (ObjectData objTo in folder.Objects)
			{
				// Object names are unique per type, compared without case
				if (objTo.ObjID != iID && !(bSameFolder && objTo.ObjID == obj.ObjID)
					&& string.Compare(objTo.ObjName, sName, true) == 0)
					return "renDlgNameExists";
			}

			// Renaming within the same folder while keeping the ID has no other file to replace.
			if (bSameFolder && iID == obj.ObjID)
				return null;
			// Example: target ID 50010 looks for "50010.blb" and "50010.txt" in the folder.
			string sFile = folder.LocalPath + Path.DirectorySeparatorChar + iID;
			if (File.Exists(sFile + ".blb") || File.Exists(sFile + ".txt"))
				return "renDlgReplaceObj";
			return null;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				string sCompany = txtCompany.Text.Trim();
				// Text such as "abc" makes Convert throw, and the catch below shows the error
				// without closing.
				int iID = Convert.ToInt32(txtID.Text.Trim());
				string sName = txtName.Text.Trim();

				string sKey = CheckTarget(obj, bCopyToObject, dbInfo, sCompany, iID, sName);
				// A name clash is only a warning; the user must change the name.
				if (sKey == "renDlgNameExists")
				{
					MessageBox.Show(this, LangUtils.GetResString(sKey), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				// Any other key asks to replace, and anything but Yes keeps the dialog open.
				if (sKey != null && MessageBox.Show(this, LangUtils.GetResString(sKey), this.Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return;

				// Written only after every check passes, so Cancel or a refusal leaves the object
				// unchanged.
				obj.RenameToCompany = sCompany;
				obj.RenameToID = iID;
				obj.RenameToName = sName;
				obj.RenameToVersion = txtVersion.Text.Trim();

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception exc)
			{
				Globals.ShowError(exc);
			}
		}

		#region designer
		private Label lblObject;
		private Label lblCompany;
		private Label lblID;
		private Label lblName;
		private Label lblVersion;
		private TextBox txtCompany;
		private TextBox txtID;
		private TextBox txtName;
		private TextBox txtVersion;
		private Button btnOK;
		private Button btnCancel;

		private void InitializeComponent()
		{
			this.lblObject = new Label();
			this.lblCompany = new Label();
			this.lblID = new Label();
			this.lblName = new Label();
			this.lblVersion = new Label();
			this.txtCompany = new TextBox();
			this.txtID = new TextBox();
			this.txtName = new TextBox();
			this.txtVersion = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lblObject
			// 
			this.lblObject.Location = new Point(12, 12);
			this.lblObject.Name = "lblObject";
			this.lblObject.Size = new Size(380, 20);
			this.lblObject.TabIndex = 0;
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new Point(12, 45);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new Size(90, 20);
			this.lblCompany.TabIndex = 1;
			this.lblCompany.Text = "Company:";
			// 
			// txtCompany
			// 
			this.txtCompany.Location = new Point(108, 42);
			this.txtCompany.Name = "txtCompany";
			this.txtCompany.Size = new Size(284, 22);
			this.txtCompany.TabIndex = 2;
			// 
			// lblID
			// 
			this.lblID.Location = new Point(12, 75);
			this.lblID.Name = "lblID";
			this.lblID.Size = new Size(90, 20);
			this.lblID.TabIndex = 3;
			this.lblID.Text = "ID:";
			// 
			// txtID
			// 
			this.txtID.Location = new Point(108, 72);
			this.txtID.Name = "txtID";
			this.txtID.Size = new Size(100, 22);
			this.txtID.TabIndex = 4;
			// 
			// lblName
			// 
			this.lblName.Location = new Point(12, 105);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(90, 20);
			this.lblName.TabIndex = 5;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new Point(108, 102);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(284, 22);
			this.txtName.TabIndex = 6;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new Point(12, 135);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new Size(90, 20);
			this.lblVersion.TabIndex = 7;
			this.lblVersion.Text = "Version List:";
			// 
			// txtVersion
			// 
			this.txtVersion.Location = new Point(108, 132);
			this.txtVersion.Name = "txtVersion";
			this.txtVersion.Size = new Size(284, 22);
			this.txtVersion.TabIndex = 8;
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(108, 172);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(93, 32);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(210, 172);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(89, 32);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// RenameCopyDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(7F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(404, 216);
			this.Controls.Add(this.lblObject);
			this.Controls.Add(this.lblCompany);
			this.Controls.Add(this.txtCompany);
			this.Controls.Add(this.lblID);
			this.Controls.Add(this.txtID);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.txtVersion);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenameCopyDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
