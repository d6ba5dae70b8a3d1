using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.database.providers;
using melremex.navrepo.tools;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Lists the databases of the server in dbInfo. The connection names no database (the login's
	/// default one is used), so the database typed so far need not exist. A failure is shown in
	/// the dialog.
	/// </summary>
	internal class SelectDatabaseDialog : Form
	{
		private string sSelectedDatabase;
		private IDatabaseProvider provider;
		private DatabaseInfo dbInfo;

		internal SelectDatabaseDialog(IDatabaseProvider provider, DatabaseInfo dbInfo)
		{
			this.provider = provider;
			this.dbInfo = dbInfo;
			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
			Load += new EventHandler(SelectDatabaseDialog_Load);
		}

		internal string SelectedDatabase
		{
			get { return sSelectedDatabase; }
			set { sSelectedDatabase = value; }
		}

		private void SelectDatabaseDialog_Load(object sender, EventArgs e)
		{
			try
			{
				List<string> alNames;
				using (IDbConnection conn = provider.GetDbConnecttion(provider.GetDbConnectionString(dbInfo, String.Empty)))
				{
					conn.Open();
					alNames = provider.GetDatabaseNames(conn);
				}
				lstDatabases.Items.AddRange(alNames.ToArray());
				lstDatabases.SelectedItem = sSelectedDatabase;
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
				lblError.Text = ex.Message;
				lblError.Visible = true;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lstDatabases.SelectedItem != null)
				sSelectedDatabase = (string)lstDatabases.SelectedItem;
			DialogResult = DialogResult.OK;
		}

		#region designer
		private ListBox lstDatabases;
		private Label lblError;
		private Button btnOK;
		private Button btnCancel;

		private void InitializeComponent()
		{
			this.lstDatabases = new ListBox();
			this.lblError = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lstDatabases
			// 
			this.lstDatabases.IntegralHeight = false;
			this.lstDatabases.Location = new Point(12, 12);
			this.lstDatabases.Name = "lstDatabases";
			this.lstDatabases.Size = new Size(320, 200);
			this.lstDatabases.TabIndex = 0;
			this.lstDatabases.DoubleClick += new EventHandler(this.btnOK_Click);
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
			// SelectDatabaseDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 302);
			this.Controls.Add(this.lstDatabases);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectDatabaseDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Database";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
