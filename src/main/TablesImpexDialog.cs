/*
 * Shows four lists of tables (export, import, rename, remove), each under a clickable heading that
 * toggles its panel. The constructor keeps the caller's lists and builds the controls. On Load,
 * each list is sorted, copied into its CheckedListBox, its count is appended to the heading, and
 * its panel is hidden if the list is empty. OK and Cancel both just close the form, and nothing in
 * the class reads the check marks back.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Drawing;
using melremex.navrepo.tools;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.main {
	public class TablesImpexDialog : Form {
		/// <summary>
		/// These are the caller's own list objects; Load sorts them in place, so the caller sees
		/// the new order afterwards.
		/// </summary>
		private List<ObjectData> alExportObjects, alImportObjects, alRenameObjects, alRemoveObjects;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.LinkLabel linkExport;
		private System.Windows.Forms.Panel pnlExport;
		private System.Windows.Forms.CheckedListBox lstExportObjs;
		private System.Windows.Forms.Label lblExportInfo;
		private System.Windows.Forms.LinkLabel linkImport;
		private System.Windows.Forms.Panel pnlImport;
		private System.Windows.Forms.CheckedListBox lstImportObjs;
		private System.Windows.Forms.Label lblImportInfo;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.LinkLabel linkRename;
		private System.Windows.Forms.Panel pnlRename;
		private System.Windows.Forms.CheckedListBox lstRenameObjs;
		private System.Windows.Forms.Label lblRenameInfo;
		private System.Windows.Forms.LinkLabel linkRemove;
		private System.Windows.Forms.Panel pnlRemove;
		private System.Windows.Forms.CheckedListBox lstRemoveObjs;
		private System.Windows.Forms.Label lblRemoveInfo;

		public TablesImpexDialog(List<ObjectData> alExportObjects, List<ObjectData> alImportObjects, List<ObjectData> alRenameObjects, List<ObjectData> alRemoveObjects) {
			this.alExportObjects = alExportObjects;
			this.alImportObjects = alImportObjects;
			this.alRenameObjects = alRenameObjects;
			this.alRemoveObjects = alRemoveObjects;
			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
			// Filling is deferred to Load, which runs once before the form is first shown.
			Load += new EventHandler(CompileObjectsDialog_Load);
		}
		private void CompileObjectsDialog_Load(object sender, EventArgs e) {
			try {
				// For example, three objects turn "Export Tables:" into "Export Tables: - 3 "
				// followed by the localized tipObjects text.
				linkExport.Text += " - " + alExportObjects.Count + " " + LangUtils.GetResString("tipObjects");
				alExportObjects.Sort();
				foreach (ObjectData od in alExportObjects) {
					lstExportObjs.Items.Add(od);
				}
				linkImport.Text += " - " + alImportObjects.Count + " " + LangUtils.GetResString("tipObjects");
				alImportObjects.Sort();
				foreach (ObjectData od in alImportObjects) {
					lstImportObjs.Items.Add(od);
				}
				linkRename.Text += " - " + alRenameObjects.Count + " " + LangUtils.GetResString("tipObjects");
				alRenameObjects.Sort();
				foreach (ObjectData od in alRenameObjects) {
					lstRenameObjs.Items.Add(od);
				}
				linkRemove.Text += " - " + alRemoveObjects.Count + " " + LangUtils.GetResString("tipObjects");
				alRemoveObjects.Sort();
				foreach (ObjectData od in alRemoveObjects) {
					lstRemoveObjs.Items.Add(od);
				}
				// Only the panels of empty lists are hidden; their headings stay visible with a
				// count of 0 and can still expand them.
				pnlExport.Visible = alExportObjects.Count > 0;
				pnlImport.Visible = alImportObjects.Count > 0;
				pnlRename.Visible = alRenameObjects.Count > 0;
				pnlRemove.Visible = alRemoveObjects.Count > 0;
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		/// <summary>
		/// Flips the panel; docking re-stacks the sections below it.
		/// </summary>
		private void linkExport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				pnlExport.Visible = !pnlExport.Visible;
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		private void linkImport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				pnlImport.Visible = !pnlImport.Visible;
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		private void linkRename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				pnlRename.Visible = !pnlRename.Visible;
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		private void linkRemove_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				pnlRemove.Visible = !pnlRemove.Visible;
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		private void btnOK_Click(object sender, EventArgs e) {
			try {
				Close();
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		/// <summary>
		/// btnCancel also has DialogResult.Cancel set, which closes a modal form on its own.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e) {
			try {
				Close();
			} catch(Exception ex) {
				Globals.ShowError(ex);
			}
		}
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Top-docked controls stack in reverse Controls.Add order, so linkExport, added last, sits
		/// at the very top.
		/// </summary>
		private void InitializeComponent() {
			this.linkExport = new System.Windows.Forms.LinkLabel();
			this.pnlExport = new System.Windows.Forms.Panel();
			this.lstExportObjs = new System.Windows.Forms.CheckedListBox();
			this.lblExportInfo = new System.Windows.Forms.Label();
			this.linkImport = new System.Windows.Forms.LinkLabel();
			this.pnlImport = new System.Windows.Forms.Panel();
			this.lstImportObjs = new System.Windows.Forms.CheckedListBox();
			this.lblImportInfo = new System.Windows.Forms.Label();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.linkRename = new System.Windows.Forms.LinkLabel();
			this.pnlRename = new System.Windows.Forms.Panel();
			this.lstRenameObjs = new System.Windows.Forms.CheckedListBox();
			this.lblRenameInfo = new System.Windows.Forms.Label();
			this.linkRemove = new System.Windows.Forms.LinkLabel();
			this.pnlRemove = new System.Windows.Forms.Panel();
			this.lstRemoveObjs = new System.Windows.Forms.CheckedListBox();
			this.lblRemoveInfo = new System.Windows.Forms.Label();
			this.pnlExport.SuspendLayout();
			this.pnlImport.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.pnlRename.SuspendLayout();
			this.pnlRemove.SuspendLayout();
			this.SuspendLayout();
			// 
			// linkExport
			// 
			this.linkExport.BackColor = System.Drawing.Color.Azure;
			this.linkExport.Dock = System.Windows.Forms.DockStyle.Top;
			this.linkExport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkExport.Location = new System.Drawing.Point(0, 0);
			this.linkExport.Name = "linkExport";
			this.linkExport.Size = new System.Drawing.Size(341, 16);
			this.linkExport.TabIndex = 0;
			this.linkExport.TabStop = true;
			this.linkExport.Text = "Export Tables:";
			this.linkExport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkExport_LinkClicked);
			// 
			// pnlExport
			// 
			this.pnlExport.Controls.Add(this.lstExportObjs);
			this.pnlExport.Controls.Add(this.lblExportInfo);
			this.pnlExport.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlExport.Location = new System.Drawing.Point(0, 16);
			this.pnlExport.Name = "pnlExport";
			this.pnlExport.Size = new System.Drawing.Size(341, 113);
			this.pnlExport.TabIndex = 1;
			// 
			// lstExportObjs
			// 
			this.lstExportObjs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstExportObjs.FormattingEnabled = true;
			this.lstExportObjs.Location = new System.Drawing.Point(0, 35);
			this.lstExportObjs.Name = "lstExportObjs";
			this.lstExportObjs.Size = new System.Drawing.Size(341, 72);
			this.lstExportObjs.TabIndex = 3;
			// 
			// lblExportInfo
			// 
			this.lblExportInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblExportInfo.Location = new System.Drawing.Point(0, 0);
			this.lblExportInfo.Name = "lblExportInfo";
			this.lblExportInfo.Size = new System.Drawing.Size(341, 35);
			this.lblExportInfo.TabIndex = 2;
			this.lblExportInfo.Text = "Please export the following tables as FOBs, and send them along with the reposit" +
    "ory archive:";
			// 
			// linkImport
			// 
			this.linkImport.BackColor = System.Drawing.Color.Azure;
			this.linkImport.Dock = System.Windows.Forms.DockStyle.Top;
			this.linkImport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkImport.Location = new System.Drawing.Point(0, 129);
			this.linkImport.Name = "linkImport";
			this.linkImport.Size = new System.Drawing.Size(341, 16);
			this.linkImport.TabIndex = 2;
			this.linkImport.TabStop = true;
			this.linkImport.Text = "Import Tables:";
			this.linkImport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkImport_LinkClicked);
			// 
			// pnlImport
			// 
			this.pnlImport.Controls.Add(this.lstImportObjs);
			this.pnlImport.Controls.Add(this.lblImportInfo);
			this.pnlImport.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlImport.Location = new System.Drawing.Point(0, 145);
			this.pnlImport.Name = "pnlImport";
			this.pnlImport.Size = new System.Drawing.Size(341, 113);
			this.pnlImport.TabIndex = 3;
			// 
			// lstImportObjs
			// 
			this.lstImportObjs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstImportObjs.FormattingEnabled = true;
			this.lstImportObjs.Location = new System.Drawing.Point(0, 37);
			this.lstImportObjs.Name = "lstImportObjs";
			this.lstImportObjs.Size = new System.Drawing.Size(341, 72);
			this.lstImportObjs.TabIndex = 3;
			// 
			// lblImportInfo
			// 
			this.lblImportInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblImportInfo.Location = new System.Drawing.Point(0, 0);
			this.lblImportInfo.Name = "lblImportInfo";
			this.lblImportInfo.Size = new System.Drawing.Size(341, 37);
			this.lblImportInfo.TabIndex = 2;
			this.lblImportInfo.Text = "Please import the FOBs for following tables, and use REPLACE (or CREATE) action w" +
    "hile importing:";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnOK);
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(0, 507);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(341, 32);
			this.pnlButtons.TabIndex = 7;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(181, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(68, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// linkRename
			// 
			this.linkRename.BackColor = System.Drawing.Color.Azure;
			this.linkRename.Dock = System.Windows.Forms.DockStyle.Top;
			this.linkRename.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkRename.Location = new System.Drawing.Point(0, 258);
			this.linkRename.Name = "linkRename";
			this.linkRename.Size = new System.Drawing.Size(341, 16);
			this.linkRename.TabIndex = 9;
			this.linkRename.TabStop = true;
			this.linkRename.Text = "Rename Tables:";
			this.linkRename.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRename_LinkClicked);
			// 
			// pnlRename
			// 
			this.pnlRename.Controls.Add(this.lstRenameObjs);
			this.pnlRename.Controls.Add(this.lblRenameInfo);
			this.pnlRename.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlRename.Location = new System.Drawing.Point(0, 274);
			this.pnlRename.Name = "pnlRename";
			this.pnlRename.Size = new System.Drawing.Size(341, 100);
			this.pnlRename.TabIndex = 10;
			// 
			// lstRenameObjs
			// 
			this.lstRenameObjs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstRenameObjs.FormattingEnabled = true;
			this.lstRenameObjs.Location = new System.Drawing.Point(0, 24);
			this.lstRenameObjs.Name = "lstRenameObjs";
			this.lstRenameObjs.Size = new System.Drawing.Size(341, 72);
			this.lstRenameObjs.TabIndex = 3;
			// 
			// lblRenameInfo
			// 
			this.lblRenameInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblRenameInfo.Location = new System.Drawing.Point(0, 0);
			this.lblRenameInfo.Name = "lblRenameInfo";
			this.lblRenameInfo.Size = new System.Drawing.Size(341, 24);
			this.lblRenameInfo.TabIndex = 2;
			this.lblRenameInfo.Text = "Please rename in C/SIDE the following tables:";
			// 
			// linkRemove
			// 
			this.linkRemove.BackColor = System.Drawing.Color.Azure;
			this.linkRemove.Dock = System.Windows.Forms.DockStyle.Top;
			this.linkRemove.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkRemove.Location = new System.Drawing.Point(0, 374);
			this.linkRemove.Name = "linkRemove";
			this.linkRemove.Size = new System.Drawing.Size(341, 16);
			this.linkRemove.TabIndex = 11;
			this.linkRemove.TabStop = true;
			this.linkRemove.Text = "Remove Tables:";
			this.linkRemove.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkRemove_LinkClicked);
			// 
			// pnlRemove
			// 
			this.pnlRemove.Controls.Add(this.lstRemoveObjs);
			this.pnlRemove.Controls.Add(this.lblRemoveInfo);
			this.pnlRemove.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlRemove.Location = new System.Drawing.Point(0, 390);
			this.pnlRemove.Name = "pnlRemove";
			this.pnlRemove.Size = new System.Drawing.Size(341, 100);
			this.pnlRemove.TabIndex = 12;
			// 
			// lstRemoveObjs
			// 
			this.lstRemoveObjs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstRemoveObjs.FormattingEnabled = true;
			this.lstRemoveObjs.Location = new System.Drawing.Point(0, 24);
			this.lstRemoveObjs.Name = "lstRemoveObjs";
			this.lstRemoveObjs.Size = new System.Drawing.Size(341, 72);
			this.lstRemoveObjs.TabIndex = 3;
			// 
			// lblRemoveInfo
			// 
			this.lblRemoveInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblRemoveInfo.Location = new System.Drawing.Point(0, 0);
			this.lblRemoveInfo.Name = "lblRemoveInfo";
			this.lblRemoveInfo.Size = new System.Drawing.Size(341, 24);
			this.lblRemoveInfo.TabIndex = 2;
			this.lblRemoveInfo.Text = "Please remove in C/SIDE the following tables:";
			// 
			// TablesImpexDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(341, 539);
			this.Controls.Add(this.pnlRemove);
			this.Controls.Add(this.linkRemove);
			this.Controls.Add(this.pnlRename);
			this.Controls.Add(this.linkRename);
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.pnlImport);
			this.Controls.Add(this.linkImport);
			this.Controls.Add(this.pnlExport);
			this.Controls.Add(this.linkExport);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "TablesImpexDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export, Import and Remove Tables";
			this.pnlExport.ResumeLayout(false);
			this.pnlImport.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.pnlRename.ResumeLayout(false);
			this.pnlRemove.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
