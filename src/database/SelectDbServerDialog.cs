using System;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.database
{
	/// <summary>
	/// Lists the servers the provider's ADO.NET factory finds on the network. Where they cannot
	/// be listed (Mono has no enumerator), the reason is shown and the typed server is kept.
	/// </summary>
	internal class SelectDbServerDialog : Form
	{
		private string sSelectedServer;
		private string sDbProviderName;

		internal SelectDbServerDialog(string dbProviderName)
		{
			this.sDbProviderName = dbProviderName;
			Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
			Load += new EventHandler(SelectDbServerDialog_Load);
		}

		internal string SelectedServer
		{
			get { return sSelectedServer; }
			set { sSelectedServer = value; }
		}

		private void SelectDbServerDialog_Load(object sender, EventArgs e)
		{
			try
			{
				DbDataSourceEnumerator enumerator = DbProviderFactories.GetFactory(sDbProviderName).CreateDataSourceEnumerator();
				if (enumerator == null)
					throw new NotSupportedException(sDbProviderName);
				foreach (DataRow row in enumerator.GetDataSources().Rows)
				{
					// A named instance is addressed as "server\instance".
					string sServer = row["ServerName"].ToString();
					string sInstance = row["InstanceName"].ToString();
					lstServers.Items.Add(sInstance.Length > 0 ? sServer + @"\" + sInstance : sServer);
				}
				lstServers.SelectedItem = sSelectedServer;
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
			if (lstServers.SelectedItem != null)
				sSelectedServer = (string)lstServers.SelectedItem;
			DialogResult = DialogResult.OK;
		}

		#region designer
		private ListBox lstServers;
		private Label lblError;
		private Button btnOK;
		private Button btnCancel;

		private void InitializeComponent()
		{
			this.lstServers = new ListBox();
			this.lblError = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lstServers
			// 
			this.lstServers.IntegralHeight = false;
			this.lstServers.Location = new Point(12, 12);
			this.lstServers.Name = "lstServers";
			this.lstServers.Size = new Size(320, 200);
			this.lstServers.TabIndex = 0;
			this.lstServers.DoubleClick += new EventHandler(this.btnOK_Click);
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
			// SelectDbServerDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(344, 302);
			this.Controls.Add(this.lstServers);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectDbServerDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Database Server";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
