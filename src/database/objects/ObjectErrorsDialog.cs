/*
 * Fills a three-column list once, in the constructor, with one row per error: the object's text,
 * the message, and a localized yes or no for the warning flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Lists the objects a batch action failed on, with the message and whether it is only a
	/// warning.
	/// </summary>
	internal class ObjectErrorsDialog : Form
	{
		private ListView lvErrors;
		private ColumnHeader colObject;
		private ColumnHeader colMessage;
		private ColumnHeader colWarning;
		private Button btnOK;

		internal ObjectErrorsDialog(List<ObjectErrorData> errors)
		{
			this.Icon = ResUtils.GetApplicationIcon();
			this.InitializeComponent();

			foreach (ObjectErrorData err in errors)
			{
				ListViewItem item = new ListViewItem(err.ObjectData.ToString());
				item.SubItems.Add(err.ErrorMessage);
				item.SubItems.Add(LangUtils.GetResString(err.IsWarningOnly ? "tipYes" : "tipNo"));
				this.lvErrors.Items.Add(item);
			}
			// Runs after InitializeComponent has set the base title, so the error count is
			// appended to that title.
			this.Text += " - " + errors.Count + " " + LangUtils.GetResString("tipObjects");
		}

		private void InitializeComponent()
		{
			this.lvErrors = new System.Windows.Forms.ListView();
			this.colObject = new System.Windows.Forms.ColumnHeader();
			this.colMessage = new System.Windows.Forms.ColumnHeader();
			this.colWarning = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvErrors
			// 
			this.lvErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colObject,
				this.colMessage,
				this.colWarning});
			this.lvErrors.FullRowSelect = true;
			this.lvErrors.Location = new System.Drawing.Point(12, 12);
			this.lvErrors.Name = "lvErrors";
			this.lvErrors.Size = new System.Drawing.Size(560, 300);
			this.lvErrors.TabIndex = 0;
			this.lvErrors.View = System.Windows.Forms.View.Details;
			// 
			// colObject
			// 
			this.colObject.Text = "Object";
			this.colObject.Width = 180;
			// 
			// colMessage
			// 
			this.colMessage.Text = "Message";
			this.colMessage.Width = 300;
			// 
			// colWarning
			// 
			this.colWarning.Text = "Warning";
			this.colWarning.Width = 70;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(497, 322);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// ObjectErrorsDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(584, 359);
			this.Controls.Add(this.lvErrors);
			this.Controls.Add(this.btnOK);
			this.MinimizeBox = false;
			this.Name = "ObjectErrorsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Object Errors";
			this.ResumeLayout(false);
		}
	}
}
