/*
 * Lists the objects that could not be reverted to their locally saved state, in one read-only
 * dialog. The constructor keeps the caller's list, and the Load handler sorts it and fills the
 * list box. The title gets a count suffix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using melremex.navrepo.tools;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.main
{
	/// <summary>
	/// Summary description for RevertMissedObjsDialog.
	/// </summary>
	public class RevertMissedObjsDialog : System.Windows.Forms.Form
	{
		#region VS created stuff
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox gboxObjects;
		private System.Windows.Forms.Label lblInfo;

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

		#region Form Initialization Methods

		private void InitializeComponent()
		{
			this.gboxObjects = new System.Windows.Forms.GroupBox();
			this.lstObjects = new System.Windows.Forms.ListBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.gboxObjects.SuspendLayout();
			this.SuspendLayout();
			// 
			// gboxObjects
			// 
			this.gboxObjects.Controls.Add(this.lstObjects);
			this.gboxObjects.Controls.Add(this.lblInfo);
			this.gboxObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gboxObjects.Location = new System.Drawing.Point(0, 0);
			this.gboxObjects.Name = "gboxObjects";
			this.gboxObjects.Size = new System.Drawing.Size(341, 334);
			this.gboxObjects.TabIndex = 0;
			this.gboxObjects.TabStop = false;
			// 
			// lstObjects
			// 
			this.lstObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lstObjects.FormattingEnabled = true;
			this.lstObjects.ItemHeight = 16;
			this.lstObjects.Location = new System.Drawing.Point(3, 70);
			this.lstObjects.Name = "lstObjects";
			this.lstObjects.Size = new System.Drawing.Size(335, 260);
			this.lstObjects.TabIndex = 1;
			// 
			// lblInfo
			// 
			this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblInfo.Location = new System.Drawing.Point(3, 18);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(335, 52);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "The following objects could not be reverted to locally saved state. Probably thes" +
				"e objects are missing in the local archive:";
			// 
			// RevertMissedObjsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(341, 334);
			this.Controls.Add(this.gboxObjects);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "RevertMissedObjsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Non-Reverted Objects";
			this.gboxObjects.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// The list is stored before InitializeComponent and before Load is wired, so it is ready
		/// when the form is first shown.
		/// </summary>
		public RevertMissedObjsDialog(List<ObjectData> alObjects)
		{
			this.alObjects = alObjects;
			this.Icon = ResUtils.GetApplicationIcon();
			
			this.InitializeComponent();
			
			this.Load += 
				new EventHandler(this.RevertMissedObjsDialog_Load);
		}

		private void RevertMissedObjsDialog_Load(object sender, EventArgs e)
		{
			try
			{
				// Builds a title suffix such as " - 3 " followed by the localized "tipObjects"
				// text.
				this.Text += " - " + this.alObjects.Count + " " +
					LangUtils.GetResString("tipObjects");
					
				// Sorts the caller's own list in place with the default comparer. If ObjectData
				// cannot be compared, this throws, and the catch below reports the error.
				this.alObjects.Sort();
				foreach (ObjectData objData in this.alObjects)
				{
					this.lstObjects.Items.Add(objData);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		#endregion

		#region Private Data
		List<ObjectData> alObjects;
		private System.Windows.Forms.ListBox lstObjects;
		#endregion
	}
}
