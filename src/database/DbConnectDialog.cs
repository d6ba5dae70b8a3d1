/*
 * Dialog that edits a DatabaseInfo connection record. Load copies the record into the controls,
 * the handlers keep dependent controls consistent, and SetDatabaseInfo validates the controls and
 * copies them back. The bOwnAction flag is raised while the code itself fills controls, so the
 * provider-change and text-change handlers skip their work instead of overwriting the values being
 * loaded; the checkbox handlers don't consult it and still run. Editing the server, port or
 * database rebuilds the local repository folder path and, once a database name is present, writes
 * the record and reloads the company list from the provider. OK writes the record and asks the
 * provider to test the connection; only after that does it save the record through ClientSettings
 * and clear the cancelled flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using melremex.navrepo.database.providers;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.database
{
	public class DbConnectDialog : Form
	{
        // domain variables
        bool isCancelled = true;
        /// <summary>
        /// The record being edited. The caller's instance is changed in place, or Load creates a
        /// new one when null was passed. SetDatabaseInfo writes into it on OK, while a database
        /// name is typed, and before the database picker opens, so a passed-in instance can change
        /// even when the dialog ends cancelled.
        /// </summary>
        private DatabaseInfo dbInfo;

        // additional variables
        bool bOwnAction = false;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlProvider;
        private System.Windows.Forms.ComboBox cmbDatabaseType;
        private System.Windows.Forms.Label lblDbProvider;
        private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.GroupBox gboxDbServer;
        private System.Windows.Forms.Button btnSelectDatabase;
		private System.Windows.Forms.Button btnSelectServer;
		private System.Windows.Forms.CheckBox cbUseSpecPort;
		private System.Windows.Forms.CheckBox cbUseTcpConn;
        private System.Windows.Forms.CheckBox cbUseWinAuth;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtDbPass;
		private System.Windows.Forms.Label lblDbPass;
        private System.Windows.Forms.TextBox txtDbUser;
		private System.Windows.Forms.Label lblDbUser;
        private System.Windows.Forms.TextBox txtDbPort;
		private System.Windows.Forms.Label lblDbPort;
        private System.Windows.Forms.TextBox txtDbServer;
		private System.Windows.Forms.Label lblDbServer;
        private System.Windows.Forms.TextBox txtLocalPath;
        private System.Windows.Forms.Label lblLocalPath;
        private System.Windows.Forms.CheckBox cbSyncTableDataObjs;
        private System.Windows.Forms.CheckBox cbSyncUnmodifiedObjs;
        private System.Windows.Forms.Button btnSelectLocalPath;
        private System.Windows.Forms.CheckBox cbSyncTableObjs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbCompany;
        private System.Windows.Forms.CheckBox cbSyncObjDefs;

        /// <summary>
        /// Starts true and becomes false only after btnOk_Click has tested the connection and saved
        /// settings, so closing the dialog any other way reads as cancelled.
        /// </summary>
        internal bool IsCancelled { get { return this.isCancelled; } }

        /// <summary>
        /// dbInfo may be null, in which case Load creates a fresh record.
        /// </summary>
        public DbConnectDialog(DatabaseInfo dbInfo)
        {
            this.dbInfo = dbInfo;
            this.Icon = ResUtils.GetApplicationIcon();

            InitializeComponent();

            // event handlers
            this.Load += new EventHandler(DbConnectDialog_Load);
            this.Activated += new System.EventHandler(this.DbConnectDialog_Activated);
        }

        /// <summary>
        /// Fills the controls from dbInfo with bOwnAction raised. Setting the provider combo
        /// therefore doesn't trigger the reset to provider defaults in
        /// cmbDatabaseType_SelectedIndexChanged, and the text assignments neither rebuild the local
        /// path nor query companies. An exception is shown and the rest of the filling is skipped;
        /// bOwnAction is lowered afterwards in both cases.
        /// </summary>
        private void DbConnectDialog_Load(object sender, EventArgs e)
        {
            this.bOwnAction = true;

            try
            {
                this.cmbDatabaseType.Items.AddRange(DatabaseProviderFactory.GetDatabaseProviderList().ToArray());

                // create database info object if not already created
                if (dbInfo == null)
                    dbInfo = new DatabaseInfo();

                // fill Provider combobox and set to default
                if (dbInfo.dbProviderName != null && dbInfo.dbProviderName.Length != 0)
                    this.cmbDatabaseType.SelectedItem = dbInfo.dbProviderName;
                else
                    this.cmbDatabaseType.SelectedItem = DatabaseProviderFactory.GetDefaultDatabaseProviderName();

                // fill all fields with values
                this.txtDbServer.Text = dbInfo.dbServer;
                this.txtDbPort.Text = dbInfo.dbPort;

                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbInfo.dbProviderName);
                if (dbInfo.dbPort == null || dbInfo.dbPort.Length == 0)
                    this.txtDbPort.Text = (dbProvider != null) ? dbProvider.GetDefaultPort() : String.Empty;

                this.txtDatabase.Text = dbInfo.dbDatabase;
                this.txtDbUser.Text = dbInfo.dbUser;
                this.txtDbPass.Text = dbInfo.dbPass;
                // Changing these checkboxes fires their CheckedChanged handlers despite
                // bOwnAction, so cbUseTcpConn_CheckedChanged may rewrite the instance suffix in
                // the server box that was just filled.
                this.cbUseWinAuth.Checked = dbInfo.dbUseWinAuth;
                this.cbUseTcpConn.Checked = dbInfo.dbUseTcpConn;
                this.cbUseSpecPort.Checked = dbInfo.dbUseSpecPort;

                // Decides the port box regardless of what was set above: empty when Use Specific
                // Port is unchecked, the stored port when it is checked.
                this.txtDbPort.Text = (cbUseSpecPort.Checked) ? dbInfo.dbPort : String.Empty;

                txtLocalPath.Text = dbInfo.navLocalObjsPath;
                cbSyncUnmodifiedObjs.Checked = dbInfo.navSyncUnmodifiedObjs;
                cbSyncTableDataObjs.Checked = dbInfo.navSyncTableDataObjs;
                cbSyncTableObjs.Checked = dbInfo.navSyncTableObjs;
                cbSyncObjDefs.Checked = dbInfo.navSyncObjDefs;

                // disable / enable relevant fields
                EnableDisableFieldsBySettings();

                // select companies if server & database properly specified
                List<string> companies = (dbProvider != null) ? 
                    (dbInfo.IsValidInfo() ? dbProvider.GetCompaniesList(dbInfo, true) : new List<string>()) : 
                    new List<string>();
                // A blank first entry lets no company be chosen. Companies are requested from the
                // provider only when a provider is found and dbInfo.IsValidInfo() passes;
                // otherwise the blank entry is the only item.
                cmbCompany.Items.Add(String.Empty);
                cmbCompany.Items.AddRange(companies.ToArray());
                cmbCompany.SelectedItem = dbInfo.dbCompanyName;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }

            this.bOwnAction = false;
        }

        /// <summary>
        /// Runs on every activation, including a return from the picker dialogs, and moves focus to
        /// the user box.
        /// </summary>
        private void DbConnectDialog_Activated(object sender, EventArgs e)
        {
            this.txtDbUser.Focus();
        }

        /// <summary>
        /// The port box is editable only when both TCP/IP and Use Specific Port are checked, and
        /// Use Specific Port itself only with TCP/IP. Windows authentication disables user and
        /// password. Only Enabled states change; the values stay as they are.
        /// </summary>
        private void EnableDisableFieldsBySettings()
        {
            this.cbUseSpecPort.Enabled = this.cbUseTcpConn.Checked;
            this.txtDbPort.Enabled = this.cbUseTcpConn.Checked & this.cbUseSpecPort.Checked;

            this.txtDbUser.Enabled = !cbUseWinAuth.Checked;
            this.txtDbPass.Enabled = !cbUseWinAuth.Checked;
        }

        /// <summary>
        /// All checks run before any field is written, so a failed check leaves dbInfo unchanged.
        /// </summary>
        private void SetDatabaseInfo(bool bCheckDatabase, bool bCheckCompany)
        {
            // do some checks
            if (this.cmbDatabaseType.SelectedIndex < 0)
                throw new Exception(LangUtils.GetResString("dbProviderMandatory"));

            // Checks run in the order provider, server, user (skipped under Windows
            // authentication), database, company, so only the first failure is reported, as an
            // Exception carrying a localized message. Every caller here catches it and shows it
            // through Globals.ShowError.
            if (this.txtDbServer.Text.Trim().Length == 0)
                throw new Exception(LangUtils.GetResString("dbServerMandatory"));

            if (!this.cbUseWinAuth.Checked && this.txtDbUser.Text.Trim().Length == 0)
                throw new Exception(LangUtils.GetResString("dbUserMandatory"));

            if (bCheckDatabase && this.txtDatabase.Text.Trim().Length == 0)
                throw new Exception(LangUtils.GetResString("dbDatabaseMandatory"));

            // The blank company entry is a non-null item, so selecting it passes this check; only
            // a combo with nothing selected fails. No caller here passes true.
            if (bCheckCompany && this.cmbCompany.SelectedItem == null)
                throw new Exception(LangUtils.GetResString("dbCompanyMandatory"));

            // set / update database info object
            this.dbInfo.dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
            this.dbInfo.dbServer = this.txtDbServer.Text;
            this.dbInfo.dbPort = this.txtDbPort.Text;
            this.dbInfo.dbUser = this.txtDbUser.Text;
            this.dbInfo.dbPass = this.txtDbPass.Text;
            this.dbInfo.dbDatabase = this.txtDatabase.Text;
            // Stores the empty string when the blank entry is selected, or null when nothing is
            // selected.
            this.dbInfo.dbCompanyName = (String)this.cmbCompany.SelectedItem;
            this.dbInfo.dbUseWinAuth = this.cbUseWinAuth.Checked;
            this.dbInfo.dbUseTcpConn = this.cbUseTcpConn.Checked;
            this.dbInfo.dbUseSpecPort = this.cbUseSpecPort.Checked;

            // Without a specific port the typed port is discarded and the provider default stored
            // instead, or empty when the provider lookup fails. cbUseSpecPort_CheckedChanged shows
            // this stored value if the box is checked again later.
            if (!dbInfo.dbUseSpecPort)
            {
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbInfo.dbProviderName);
                this.dbInfo.dbPort = (dbProvider != null) ? dbProvider.GetDefaultPort() : String.Empty;
            }

            // local repo settings
            this.dbInfo.navLocalObjsPath = txtLocalPath.Text;
            this.dbInfo.navSyncUnmodifiedObjs = cbSyncUnmodifiedObjs.Checked;
            this.dbInfo.navSyncTableDataObjs = cbSyncTableDataObjs.Checked;
            this.dbInfo.navSyncTableObjs = cbSyncTableObjs.Checked;
            this.dbInfo.navSyncObjDefs = cbSyncObjDefs.Checked;
        }

        /// <summary>
        /// Picking a provider resets every connection field to that provider's defaults, with the
        /// server set to localhost. It is ignored while bOwnAction is set (during Load) or when
        /// nothing is selected. Its own flag suppresses the server and port TextChanged rebuild,
        /// but the checkbox assignments still fire their handlers whenever they change a value.
        /// </summary>
        private void cmbDatabaseType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (bOwnAction || this.cmbDatabaseType.SelectedIndex < 0) return;

            try
            {
                bOwnAction = true;

                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);
                if (dbProvider == null) return;

                txtDbServer.Text = "localhost";
                txtDbPort.Text = dbProvider.GetDefaultPort();
                txtDbUser.Text = dbProvider.GetDefaultUsername();
                txtDbPass.Text = dbProvider.GetDefaultPassword();
                cbUseWinAuth.Checked = dbProvider.IsByDefaultUseWinAuth();
                cbUseTcpConn.Checked = dbProvider.IsByDefaultUseTcpConn();
                cbUseSpecPort.Checked = dbProvider.IsByDefaultUseSpecPort();

                // Check "Use TCP/IP" checkbox and add DB instance(s) to the DB server
                string dbInstance = dbProvider.GetDefaultDbInstance();
                string server = txtDbServer.Text;

                // remove DB instance(s) before adding one (if current server is a local one)
                if (NetUtils.IsDbServerLocalHost(server))
                {
                    // Anything after the first backslash is treated as an instance name and
                    // dropped. The provider's default instance is then appended only when it is
                    // non-empty and TCP/IP is off. For example, with instance INST, TCP/IP off
                    // gives localhost\INST and TCP/IP on leaves localhost. Servers that NetUtils
                    // doesn't treat as local are left as typed.
                    int index = server.IndexOf("\\");
                    if (index >= 0) server = server.Substring(0, index);

                    // modify only if Named instances in use / not TCP/IP connection being used
                    server += ((dbInstance != null) && (dbInstance.Length > 0) && !cbUseTcpConn.Checked) ?
                        "\\" + dbInstance : String.Empty;

                    txtDbServer.Text = server;
                }

                EnableDisableFieldsBySettings();
                // Lowered here and in the catch, because while it stays raised, later text edits
                // skip the path and company refresh.
                bOwnAction = false;
            }
            catch (Exception error)
            {
                bOwnAction = false;
                Globals.ShowError(error);
            }
        }

        private void btnSelectServer_Click(object sender, System.EventArgs e)
        {
            try
            {
                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);
                if (dbProvider == null) return;

                // The picker receives dbProvider.GetDbProviderName(), not the description text
                // shown in the combo, and starts on the current server text.
                SelectDbServerDialog dlg = new SelectDbServerDialog(dbProvider.GetDbProviderName());
                dlg.SelectedServer = txtDbServer.Text;
                dlg.ShowDialog(this);
                dlg.Dispose();

                // A null or empty result keeps the current server. A new value fires
                // txtDbServer_TextChanged, which rebuilds the local path and may reload companies.
                string server = dlg.SelectedServer;
                if (server != null && server.Length > 0)
                    txtDbServer.Text = server;
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// Server and port edits reuse the database handler, so a change to any of the three fields
        /// recomputes the local folder name and the company list.
        /// </summary>
        private void txtDbServer_TextChanged(object sender, System.EventArgs e)
        {
            txtDatabase_TextChanged(sender, e);
        }

        private void txtDbPort_TextChanged(object sender, System.EventArgs e)
        {
            txtDatabase_TextChanged(sender, e);
        }

        /// <summary>
        /// First replaces the last segment of the local path with the folder name NavUtils derives
        /// from server, port and database. A blank port, as when Use Specific Port is off, falls
        /// back to the provider default. Example on Windows: C:\repo\old keeps C:\repo\ and appends
        /// the new folder name; a path with no separator is left unchanged.
        /// </summary>
        private void txtDatabase_TextChanged(object sender, System.EventArgs e)
        {
            if (bOwnAction) return;

            try
            {
                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);

                string path = txtLocalPath.Text;
                int index = path.LastIndexOf(Path.DirectorySeparatorChar);
                if (index >= 0)
                {
                    string port = (this.txtDbPort.Text.Trim().Length == 0 && dbProvider != null) ? 
                        dbProvider.GetDefaultPort() : this.txtDbPort.Text.Trim();
                    string folderName = NavUtils.GetUniqueDbFolderName(
                        this.txtDbServer.Text.Trim(), port, this.txtDatabase.Text.Trim());
                    path = path.Substring(0, index) + Path.DirectorySeparatorChar + folderName;
                }
                txtLocalPath.Text = path;

                // Runs only when a database name is present. SetDatabaseInfo(true, false) writes
                // the current fields into dbInfo on each keystroke, and a missing server or user
                // shows an error instead of loading companies.
                if (txtDatabase.Text.Trim().Length > 0)
                {
                    // check if connection ok & select companies
                    SetDatabaseInfo(true, false);

                    List<string> companies = (dbProvider != null) ?
                        (dbInfo.IsValidInfo() ? dbProvider.GetCompaniesList(dbInfo, true) : new List<string>()) : 
                        new List<string>();

                    // The previous company is reselected if one was chosen; otherwise the blank
                    // entry at index 0 is selected.
                    string selCompany = (string)cmbCompany.SelectedItem;
                    cmbCompany.Items.Clear();
                    cmbCompany.Items.Add(String.Empty);
                    cmbCompany.Items.AddRange(companies.ToArray());
                    if (selCompany != null && selCompany.Length > 0)
                        cmbCompany.SelectedItem = selCompany;
                    else cmbCompany.SelectedIndex = 0;
                }
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// Requires provider, server and user but not a database name, then hands the updated
        /// dbInfo to the database picker. A non-empty pick replaces txtDatabase and so triggers the
        /// path and company refresh.
        /// </summary>
        private void btnSelectDatabase_Click(object sender, System.EventArgs e)
        {
            try
            {
                // check if connection can be made & update database info object
                SetDatabaseInfo(false, false);

                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);
                if (dbProvider == null) return;

                SelectDatabaseDialog dlg = new SelectDatabaseDialog(dbProvider, dbInfo);
                dlg.SelectedDatabase = txtDatabase.Text;
                dlg.ShowDialog(this);
                dlg.Dispose();

                string database = dlg.SelectedDatabase;
                if (database != null && database.Length > 0)
                    txtDatabase.Text = database;
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// After a folder is chosen, a trailing separator is added unless the path already ends
        /// with the database name (compared case-insensitively), and then txtDatabase_TextChanged
        /// rebuilds the path. Example on Windows with database Sales: choosing C:\repo gives
        /// C:\repo\ and then C:\repo\ plus the generated folder. Choosing C:\repo\Sales adds
        /// nothing, so the Sales segment itself is replaced by the generated name. Cancelling the
        /// folder dialog changes nothing.
        /// </summary>
        private void btnSelectLocalPath_Click(object sender, System.EventArgs e)
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = txtLocalPath.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtLocalPath.Text = dlg.SelectedPath.Trim();
                    if (txtLocalPath.Text.Length > 0)
                    {
                        // ensure that selected path ends with database name
                        if (txtDatabase.Text.Length == 0 || 
                            !txtLocalPath.Text.EndsWith(txtDatabase.Text, StringComparison.CurrentCultureIgnoreCase))
                            txtLocalPath.Text += Path.DirectorySeparatorChar;
                    }

                    txtDatabase_TextChanged(sender, e);
                }
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        private void cbUseWinAuth_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableDisableFieldsBySettings();
        }

        /// <summary>
        /// Turning TCP/IP off also unchecks Use Specific Port, whose handler then clears the port
        /// box. The server box gets the same instance handling as in
        /// cmbDatabaseType_SelectedIndexChanged: for a local server, TCP/IP on removes the instance
        /// suffix and TCP/IP off appends the provider's default instance.
        /// </summary>
        private void cbUseTcpConn_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // enable / disable relevant fields
                if (!this.cbUseTcpConn.Checked) this.cbUseSpecPort.Checked = false;
                EnableDisableFieldsBySettings();

                // Check "Use TCP/IP" checkbox and add/remove DB instance(s) to the DB server
                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);
                string dbInstance = (dbProvider != null) ? dbProvider.GetDefaultDbInstance() : String.Empty;
                string server = txtDbServer.Text;

                // remove DB instance(s) before adding one (if current server is a local one)
                if (NetUtils.IsDbServerLocalHost(server))
                {
                    int index = server.IndexOf("\\");
                    if (index >= 0) server = server.Substring(0, index);

                    // modify only if Named instances in use / not TCP/IP connection being used
                    server += ((dbInstance != null) && (dbInstance.Length > 0) && !cbUseTcpConn.Checked) ?
                        "\\" + dbInstance : String.Empty;

                    // This assignment fires txtDbServer_TextChanged, which does its work only when
                    // bOwnAction is not set.
                    txtDbServer.Text = server;
                }
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// Checking shows the record's stored port. That is the provider default if the record was
        /// last written without a specific port. Unchecking clears the box.
        /// </summary>
        private void cbUseSpecPort_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // clear/set Port value depending on checkbox
                this.txtDbPort.Text = (cbUseSpecPort.Checked) ? dbInfo.dbPort : String.Empty;

                // enable / disable relevant fields
                EnableDisableFieldsBySettings();
            }
            catch (Exception err)
            {
                Globals.ShowError(err);
            }
        }

        /// <summary>
        /// dbInfo is written before the connection test, so it holds the entered values even if
        /// CheckIfConnectionIsOK throws. In that case the catch restores the cursor, shows the
        /// error and keeps the dialog open. Only a test that returns leads to saving through
        /// ClientSettings and clearing isCancelled.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                // update database info object & check if connection can be established
                SetDatabaseInfo(true, false);
                string dbProviderName = (String)this.cmbDatabaseType.SelectedItem;
                IDatabaseProvider dbProvider = DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbProviderName);
                if (dbProvider == null) return;
                dbProvider.CheckIfConnectionIsOK(dbInfo, dbInfo.dbDatabase);

                this.Cursor = Cursors.Default;

                // connection was well established, so save selected database info & save it as the last one used
                ClientSettings.SetDatabaseInfo(dbInfo);
                ClientSettings.SaveSettings();

                // close dialog
                this.isCancelled = false;
                this.Close();
            }
            catch (Exception error)
            {
                this.Cursor = Cursors.Default;
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// Also reached through Esc, since btnCancel is the form's CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.isCancelled = true;

                // close dialog
                this.Close();
            }
            catch (Exception error)
            {
                Globals.ShowError(error);
            }
        }

        /// <summary>
        /// Releases the designer component container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlProvider = new System.Windows.Forms.Panel();
            this.cmbDatabaseType = new System.Windows.Forms.ComboBox();
            this.lblDbProvider = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.gboxDbServer = new System.Windows.Forms.GroupBox();
            this.cmbCompany = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSyncTableObjs = new System.Windows.Forms.CheckBox();
            this.cbSyncTableDataObjs = new System.Windows.Forms.CheckBox();
            this.cbSyncUnmodifiedObjs = new System.Windows.Forms.CheckBox();
            this.btnSelectLocalPath = new System.Windows.Forms.Button();
            this.txtLocalPath = new System.Windows.Forms.TextBox();
            this.lblLocalPath = new System.Windows.Forms.Label();
            this.btnSelectDatabase = new System.Windows.Forms.Button();
            this.btnSelectServer = new System.Windows.Forms.Button();
            this.cbUseSpecPort = new System.Windows.Forms.CheckBox();
            this.cbUseTcpConn = new System.Windows.Forms.CheckBox();
            this.cbUseWinAuth = new System.Windows.Forms.CheckBox();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDbPass = new System.Windows.Forms.TextBox();
            this.lblDbPass = new System.Windows.Forms.Label();
            this.txtDbUser = new System.Windows.Forms.TextBox();
            this.lblDbUser = new System.Windows.Forms.Label();
            this.txtDbPort = new System.Windows.Forms.TextBox();
            this.lblDbPort = new System.Windows.Forms.Label();
            this.txtDbServer = new System.Windows.Forms.TextBox();
            this.lblDbServer = new System.Windows.Forms.Label();
            this.cbSyncObjDefs = new System.Windows.Forms.CheckBox();
            this.pnlProvider.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.gboxDbServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlProvider
            // 
            this.pnlProvider.Controls.Add(this.cmbDatabaseType);
            this.pnlProvider.Controls.Add(this.lblDbProvider);
            this.pnlProvider.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProvider.Location = new System.Drawing.Point(0, 0);
            this.pnlProvider.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlProvider.Name = "pnlProvider";
            this.pnlProvider.Size = new System.Drawing.Size(427, 54);
            this.pnlProvider.TabIndex = 0;
            // 
            // cmbDatabaseType
            // 
            this.cmbDatabaseType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDatabaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDatabaseType.Font = new System.Drawing.Font("Arial", 9.75F);
            this.cmbDatabaseType.FormattingEnabled = true;
            this.cmbDatabaseType.Location = new System.Drawing.Point(124, 16);
            this.cmbDatabaseType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbDatabaseType.Name = "cmbDatabaseType";
            this.cmbDatabaseType.Size = new System.Drawing.Size(297, 24);
            this.cmbDatabaseType.TabIndex = 1;
            this.cmbDatabaseType.SelectedIndexChanged += new System.EventHandler(this.cmbDatabaseType_SelectedIndexChanged);
            // 
            // lblDbProvider
            // 
            this.lblDbProvider.AutoSize = true;
            this.lblDbProvider.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDbProvider.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDbProvider.Location = new System.Drawing.Point(5, 20);
            this.lblDbProvider.Name = "lblDbProvider";
            this.lblDbProvider.Size = new System.Drawing.Size(99, 16);
            this.lblDbProvider.TabIndex = 2;
            this.lblDbProvider.Text = "Database Type:";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 399);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(427, 47);
            this.pnlButtons.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 9.75F);
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(240, 8);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 35);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Arial", 9.75F);
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOk.Location = new System.Drawing.Point(77, 8);
            this.btnOk.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 35);
            this.btnOk.TabIndex = 37;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gboxDbServer
            // 
            this.gboxDbServer.Controls.Add(this.cbSyncObjDefs);
            this.gboxDbServer.Controls.Add(this.cmbCompany);
            this.gboxDbServer.Controls.Add(this.label1);
            this.gboxDbServer.Controls.Add(this.cbSyncTableObjs);
            this.gboxDbServer.Controls.Add(this.cbSyncTableDataObjs);
            this.gboxDbServer.Controls.Add(this.cbSyncUnmodifiedObjs);
            this.gboxDbServer.Controls.Add(this.btnSelectLocalPath);
            this.gboxDbServer.Controls.Add(this.txtLocalPath);
            this.gboxDbServer.Controls.Add(this.lblLocalPath);
            this.gboxDbServer.Controls.Add(this.btnSelectDatabase);
            this.gboxDbServer.Controls.Add(this.btnSelectServer);
            this.gboxDbServer.Controls.Add(this.cbUseSpecPort);
            this.gboxDbServer.Controls.Add(this.cbUseTcpConn);
            this.gboxDbServer.Controls.Add(this.cbUseWinAuth);
            this.gboxDbServer.Controls.Add(this.txtDatabase);
            this.gboxDbServer.Controls.Add(this.lblDatabase);
            this.gboxDbServer.Controls.Add(this.txtDbPass);
            this.gboxDbServer.Controls.Add(this.lblDbPass);
            this.gboxDbServer.Controls.Add(this.txtDbUser);
            this.gboxDbServer.Controls.Add(this.lblDbUser);
            this.gboxDbServer.Controls.Add(this.txtDbPort);
            this.gboxDbServer.Controls.Add(this.lblDbPort);
            this.gboxDbServer.Controls.Add(this.txtDbServer);
            this.gboxDbServer.Controls.Add(this.lblDbServer);
            this.gboxDbServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gboxDbServer.Location = new System.Drawing.Point(0, 54);
            this.gboxDbServer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gboxDbServer.Name = "gboxDbServer";
            this.gboxDbServer.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gboxDbServer.Size = new System.Drawing.Size(427, 345);
            this.gboxDbServer.TabIndex = 4;
            this.gboxDbServer.TabStop = false;
            // 
            // cmbCompany
            // 
            this.cmbCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompany.Font = new System.Drawing.Font("Arial", 9.75F);
            this.cmbCompany.FormattingEnabled = true;
            this.cmbCompany.Location = new System.Drawing.Point(128, 199);
            this.cmbCompany.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cmbCompany.Name = "cmbCompany";
            this.cmbCompany.Size = new System.Drawing.Size(251, 24);
            this.cmbCompany.TabIndex = 23;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(9, 202);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 16);
            this.label1.TabIndex = 33;
            this.label1.Text = "Company:";
            // 
            // cbSyncTableObjs
            // 
            this.cbSyncTableObjs.AutoSize = true;
            this.cbSyncTableObjs.Font = new System.Drawing.Font("Arial", 9F);
            this.cbSyncTableObjs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbSyncTableObjs.Location = new System.Drawing.Point(222, 281);
            this.cbSyncTableObjs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbSyncTableObjs.Name = "cbSyncTableObjs";
            this.cbSyncTableObjs.Size = new System.Drawing.Size(131, 19);
            this.cbSyncTableObjs.TabIndex = 33;
            this.cbSyncTableObjs.Text = "Sync Table Objects";
            this.cbSyncTableObjs.UseVisualStyleBackColor = true;
            // 
            // cbSyncTableDataObjs
            // 
            this.cbSyncTableDataObjs.AutoSize = true;
            this.cbSyncTableDataObjs.Font = new System.Drawing.Font("Arial", 9F);
            this.cbSyncTableDataObjs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbSyncTableDataObjs.Location = new System.Drawing.Point(13, 308);
            this.cbSyncTableDataObjs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbSyncTableDataObjs.Name = "cbSyncTableDataObjs";
            this.cbSyncTableDataObjs.Size = new System.Drawing.Size(157, 19);
            this.cbSyncTableDataObjs.TabIndex = 31;
            this.cbSyncTableDataObjs.Text = "Sync TableData Objects";
            this.cbSyncTableDataObjs.UseVisualStyleBackColor = true;
            // 
            // cbSyncUnmodifiedObjs
            // 
            this.cbSyncUnmodifiedObjs.AutoSize = true;
            this.cbSyncUnmodifiedObjs.Font = new System.Drawing.Font("Arial", 9F);
            this.cbSyncUnmodifiedObjs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbSyncUnmodifiedObjs.Location = new System.Drawing.Point(13, 281);
            this.cbSyncUnmodifiedObjs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbSyncUnmodifiedObjs.Name = "cbSyncUnmodifiedObjs";
            this.cbSyncUnmodifiedObjs.Size = new System.Drawing.Size(164, 19);
            this.cbSyncUnmodifiedObjs.TabIndex = 29;
            this.cbSyncUnmodifiedObjs.Text = "Sync Unmodified Objects";
            this.cbSyncUnmodifiedObjs.UseVisualStyleBackColor = true;
            // 
            // btnSelectLocalPath
            // 
            this.btnSelectLocalPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectLocalPath.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelectLocalPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectLocalPath.Location = new System.Drawing.Point(387, 240);
            this.btnSelectLocalPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSelectLocalPath.Name = "btnSelectLocalPath";
            this.btnSelectLocalPath.Size = new System.Drawing.Size(30, 22);
            this.btnSelectLocalPath.TabIndex = 27;
            this.btnSelectLocalPath.Text = "...";
            this.btnSelectLocalPath.UseVisualStyleBackColor = true;
            this.btnSelectLocalPath.Click += new System.EventHandler(this.btnSelectLocalPath_Click);
            // 
            // txtLocalPath
            // 
            this.txtLocalPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalPath.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtLocalPath.Location = new System.Drawing.Point(128, 240);
            this.txtLocalPath.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtLocalPath.Name = "txtLocalPath";
            this.txtLocalPath.Size = new System.Drawing.Size(251, 22);
            this.txtLocalPath.TabIndex = 25;
            // 
            // lblLocalPath
            // 
            this.lblLocalPath.AutoSize = true;
            this.lblLocalPath.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblLocalPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLocalPath.Location = new System.Drawing.Point(9, 243);
            this.lblLocalPath.Name = "lblLocalPath";
            this.lblLocalPath.Size = new System.Drawing.Size(109, 16);
            this.lblLocalPath.TabIndex = 22;
            this.lblLocalPath.Text = "Local Repository:";
            // 
            // btnSelectDatabase
            // 
            this.btnSelectDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectDatabase.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelectDatabase.Image = global::melremex.navrepo.Properties.Resources.database_connect;
            this.btnSelectDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectDatabase.Location = new System.Drawing.Point(387, 168);
            this.btnSelectDatabase.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSelectDatabase.Name = "btnSelectDatabase";
            this.btnSelectDatabase.Size = new System.Drawing.Size(30, 28);
            this.btnSelectDatabase.TabIndex = 21;
            this.btnSelectDatabase.UseVisualStyleBackColor = true;
            this.btnSelectDatabase.Click += new System.EventHandler(this.btnSelectDatabase_Click);
            // 
            // btnSelectServer
            // 
            this.btnSelectServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectServer.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelectServer.Image = global::melremex.navrepo.Properties.Resources.search;
            this.btnSelectServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectServer.Location = new System.Drawing.Point(387, 48);
            this.btnSelectServer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSelectServer.Name = "btnSelectServer";
            this.btnSelectServer.Size = new System.Drawing.Size(30, 28);
            this.btnSelectServer.TabIndex = 9;
            this.btnSelectServer.UseVisualStyleBackColor = true;
            this.btnSelectServer.Click += new System.EventHandler(this.btnSelectServer_Click);
            // 
            // cbUseSpecPort
            // 
            this.cbUseSpecPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseSpecPort.AutoSize = true;
            this.cbUseSpecPort.Font = new System.Drawing.Font("Arial", 9F);
            this.cbUseSpecPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbUseSpecPort.Location = new System.Drawing.Point(290, 82);
            this.cbUseSpecPort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbUseSpecPort.Name = "cbUseSpecPort";
            this.cbUseSpecPort.Size = new System.Drawing.Size(120, 19);
            this.cbUseSpecPort.TabIndex = 13;
            this.cbUseSpecPort.Text = "Use Specific Port";
            this.cbUseSpecPort.UseVisualStyleBackColor = true;
            this.cbUseSpecPort.CheckedChanged += new System.EventHandler(this.cbUseSpecPort_CheckedChanged);
            // 
            // cbUseTcpConn
            // 
            this.cbUseTcpConn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseTcpConn.AutoSize = true;
            this.cbUseTcpConn.Font = new System.Drawing.Font("Arial", 9F);
            this.cbUseTcpConn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbUseTcpConn.Location = new System.Drawing.Point(290, 11);
            this.cbUseTcpConn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbUseTcpConn.Name = "cbUseTcpConn";
            this.cbUseTcpConn.Size = new System.Drawing.Size(131, 19);
            this.cbUseTcpConn.TabIndex = 5;
            this.cbUseTcpConn.Text = "Connect via TCP/IP";
            this.cbUseTcpConn.UseVisualStyleBackColor = true;
            this.cbUseTcpConn.CheckedChanged += new System.EventHandler(this.cbUseTcpConn_CheckedChanged);
            // 
            // cbUseWinAuth
            // 
            this.cbUseWinAuth.AutoSize = true;
            this.cbUseWinAuth.Font = new System.Drawing.Font("Arial", 9F);
            this.cbUseWinAuth.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbUseWinAuth.Location = new System.Drawing.Point(13, 11);
            this.cbUseWinAuth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbUseWinAuth.Name = "cbUseWinAuth";
            this.cbUseWinAuth.Size = new System.Drawing.Size(183, 19);
            this.cbUseWinAuth.TabIndex = 3;
            this.cbUseWinAuth.Text = "Use Windows Authentication";
            this.cbUseWinAuth.UseVisualStyleBackColor = true;
            this.cbUseWinAuth.CheckedChanged += new System.EventHandler(this.cbUseWinAuth_CheckedChanged);
            // 
            // txtDatabase
            // 
            this.txtDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatabase.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtDatabase.Location = new System.Drawing.Point(128, 169);
            this.txtDatabase.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(251, 22);
            this.txtDatabase.TabIndex = 19;
            this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDatabase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDatabase.Location = new System.Drawing.Point(9, 173);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(67, 16);
            this.lblDatabase.TabIndex = 10;
            this.lblDatabase.Text = "Database:";
            // 
            // txtDbPass
            // 
            this.txtDbPass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDbPass.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtDbPass.Location = new System.Drawing.Point(128, 139);
            this.txtDbPass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDbPass.Name = "txtDbPass";
            this.txtDbPass.PasswordChar = '●';
            this.txtDbPass.Size = new System.Drawing.Size(251, 22);
            this.txtDbPass.TabIndex = 17;
            // 
            // lblDbPass
            // 
            this.lblDbPass.AutoSize = true;
            this.lblDbPass.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDbPass.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDbPass.Location = new System.Drawing.Point(9, 143);
            this.lblDbPass.Name = "lblDbPass";
            this.lblDbPass.Size = new System.Drawing.Size(69, 16);
            this.lblDbPass.TabIndex = 8;
            this.lblDbPass.Text = "Password:";
            // 
            // txtDbUser
            // 
            this.txtDbUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDbUser.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtDbUser.Location = new System.Drawing.Point(128, 109);
            this.txtDbUser.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDbUser.Name = "txtDbUser";
            this.txtDbUser.Size = new System.Drawing.Size(251, 22);
            this.txtDbUser.TabIndex = 15;
            // 
            // lblDbUser
            // 
            this.lblDbUser.AutoSize = true;
            this.lblDbUser.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDbUser.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDbUser.Location = new System.Drawing.Point(9, 109);
            this.lblDbUser.Name = "lblDbUser";
            this.lblDbUser.Size = new System.Drawing.Size(98, 16);
            this.lblDbUser.TabIndex = 6;
            this.lblDbUser.Text = "Database User:";
            // 
            // txtDbPort
            // 
            this.txtDbPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDbPort.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtDbPort.Location = new System.Drawing.Point(128, 79);
            this.txtDbPort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDbPort.Name = "txtDbPort";
            this.txtDbPort.Size = new System.Drawing.Size(122, 22);
            this.txtDbPort.TabIndex = 11;
            this.txtDbPort.TextChanged += new System.EventHandler(this.txtDbPort_TextChanged);
            // 
            // lblDbPort
            // 
            this.lblDbPort.AutoSize = true;
            this.lblDbPort.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDbPort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDbPort.Location = new System.Drawing.Point(9, 82);
            this.lblDbPort.Name = "lblDbPort";
            this.lblDbPort.Size = new System.Drawing.Size(36, 16);
            this.lblDbPort.TabIndex = 4;
            this.lblDbPort.Text = "Port:";
            // 
            // txtDbServer
            // 
            this.txtDbServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDbServer.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtDbServer.Location = new System.Drawing.Point(128, 49);
            this.txtDbServer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDbServer.Name = "txtDbServer";
            this.txtDbServer.Size = new System.Drawing.Size(251, 22);
            this.txtDbServer.TabIndex = 7;
            this.txtDbServer.TextChanged += new System.EventHandler(this.txtDbServer_TextChanged);
            // 
            // lblDbServer
            // 
            this.lblDbServer.AutoSize = true;
            this.lblDbServer.Font = new System.Drawing.Font("Arial", 9.75F);
            this.lblDbServer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDbServer.Location = new System.Drawing.Point(9, 53);
            this.lblDbServer.Name = "lblDbServer";
            this.lblDbServer.Size = new System.Drawing.Size(48, 16);
            this.lblDbServer.TabIndex = 2;
            this.lblDbServer.Text = "Server:";
            // 
            // cbSyncObjDefs
            // 
            this.cbSyncObjDefs.AutoSize = true;
            this.cbSyncObjDefs.Font = new System.Drawing.Font("Arial", 9F);
            this.cbSyncObjDefs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cbSyncObjDefs.Location = new System.Drawing.Point(222, 308);
            this.cbSyncObjDefs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbSyncObjDefs.Name = "cbSyncObjDefs";
            this.cbSyncObjDefs.Size = new System.Drawing.Size(202, 19);
            this.cbSyncObjDefs.TabIndex = 35;
            this.cbSyncObjDefs.Text = "Sync Object Definitions (as Text)";
            this.cbSyncObjDefs.UseVisualStyleBackColor = true;
            // 
            // DbConnectDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(427, 446);
            this.Controls.Add(this.gboxDbServer);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlProvider);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "DbConnectDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to Database";
            this.pnlProvider.ResumeLayout(false);
            this.pnlProvider.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.gboxDbServer.ResumeLayout(false);
            this.gboxDbServer.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
