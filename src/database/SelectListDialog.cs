/*
 * Shared base for the pick-one dialogs. A subclass supplies LoadItems, which runs when the form
 * loads. Its entries fill the list, and the value set through SelectedItem beforehand is
 * highlighted. OK or a double-click takes the highlighted entry; with nothing highlighted, or on
 * Cancel, the earlier value stays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.database
{
	/// <summary>
	/// A list to choose one entry from, the server and database dialogs' common part. Where the
	/// list cannot be filled, the reason is shown and the entry typed so far is kept.
	/// </summary>
	internal abstract class SelectListDialog : Form
	{
		private string sSelectedItem;

		protected SelectListDialog(string sTitle)
		{
			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
			Text = sTitle;
			Load += new EventHandler(SelectListDialog_Load);
		}

		protected string SelectedItem
		{
			get { return sSelectedItem; }
			set { sSelectedItem = value; }
		}

		protected abstract List<string> LoadItems();

		private void SelectListDialog_Load(object sender, EventArgs e)
		{
			try
			{
				lstItems.Items.AddRange(LoadItems().ToArray());
				// Must follow AddRange, since only an entry already in the list can be selected.
				lstItems.SelectedItem = sSelectedItem;
			}
			catch (Exception ex)
			{
				// Any exception from LoadItems is logged and shown in red, and the dialog stays
				// open for Cancel.
				Globals.LogError(ex);
				lblError.Text = ex.Message;
				lblError.Visible = true;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lstItems.SelectedItem != null)
				sSelectedItem = (string)lstItems.SelectedItem;
			DialogResult = DialogResult.OK;
		}

		#region designer
		private ListBox lstItems;
		private Label lblError;
		private Button btnOK;
		private Button btnCancel;

		private void InitializeComponent()
		{
			this.lstItems = new ListBox();
			this.lblError = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lstItems
			// 
			this.lstItems.IntegralHeight = false;
			this.lstItems.Location = new Point(12, 12);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new Size(320, 200);
			this.lstItems.TabIndex = 0;
			this.lstItems.DoubleClick += new EventHandler(this.btnOK_Click);
			// 
			// lblError
			// 
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(12, 218);
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size(320, 36);
			this.lblError.Visible = false;
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(148, 262);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(89, 28);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(243, 262);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(89, 28);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// SelectListDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 302);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
