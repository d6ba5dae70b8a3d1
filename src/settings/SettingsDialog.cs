/*
 * Shows a modal settings form. When the form loads, it copies values from AppSettings into
 * controls on three tabs. On OK, it writes the edited values back to AppSettings and persists them
 * through ClientSettings.SaveSettings. Cancel closes the form without touching AppSettings. An
 * unlimited history is stored as int.MaxValue. The repository path is locked once the chosen
 * folder already holds subdirectories.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace melremex.navrepo.settings
{
    public class SettingsDialog : Form
    {
        private IContainer components;
        private Panel pnlButtons;
        private Button btnCancel;
        private Button btnOK;
        private TabControl tabOptions;
        private TabPage tabGeneral;
        private CheckBox cbShowUnchangedObjects;
        private CheckBox cbShowFolderObjectsOnly;
        private Button btnSelectRepositoryPath;
        private TextBox txtRepositoryPath;
        private Label lblLocalPath;
        private CheckBox cbLimitHistory;
        private Label label1;
        private NumericUpDown numKeepHistoryDays;
        private TabPage tabProxy;
        private GroupBox gboxProxyUrl;
        private TextBox txtHttpProxyUrl;
        private TabPage tabFunctions;
        private CheckBox cbIncObjVersion;
        private CheckBox cbAllowObjCopy;
        private CheckBox cbAllowObjRename;
        private CheckBox cbAllowObjDelete;

        public SettingsDialog()
        {
            Icon = melremex.navrepo.tools.ResUtils.GetApplicationIcon();

            InitializeComponent();
            // The Load handler is attached after InitializeComponent, so every control it fills
            // already exists when it runs.
            this.Load += new EventHandler(SettingsDialog_Load);
            // The proxy address is normalized when the text box loses focus, so OK always reads a
            // URL with a scheme.
            txtHttpProxyUrl.LostFocus += new EventHandler(txtHttpProxyUrl_LostFocus); 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlButtons = new Panel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.tabOptions = new TabControl();
            this.tabGeneral = new TabPage();
            this.label1 = new Label();
            this.numKeepHistoryDays = new NumericUpDown();
            this.cbLimitHistory = new CheckBox();
            this.cbShowUnchangedObjects = new CheckBox();
            this.cbShowFolderObjectsOnly = new CheckBox();
            this.btnSelectRepositoryPath = new Button();
            this.txtRepositoryPath = new TextBox();
            this.lblLocalPath = new Label();
            this.tabFunctions = new TabPage();
            this.cbAllowObjDelete = new CheckBox();
            this.cbAllowObjRename = new CheckBox();
            this.cbAllowObjCopy = new CheckBox();
            this.cbIncObjVersion = new CheckBox();
            this.tabProxy = new TabPage();
            this.gboxProxyUrl = new GroupBox();
            this.txtHttpProxyUrl = new TextBox();
            this.pnlButtons.SuspendLayout();
            this.tabOptions.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((ISupportInitialize)this.numKeepHistoryDays).BeginInit();
            this.tabFunctions.SuspendLayout();
            this.tabProxy.SuspendLayout();
            this.gboxProxyUrl.SuspendLayout();
            this.SuspendLayout();

            // pnlButtons
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Location = new Point(0, 183);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(474, 45);
            this.pnlButtons.TabIndex = 0;

            // btnCancel
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(270, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(93, 34);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(btnCancel_Click);

            // btnOK
            this.btnOK.Location = new Point(96, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(93, 34);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(btnOK_Click);

            // tabOptions
            this.tabOptions.Controls.Add(this.tabGeneral);
            this.tabOptions.Controls.Add(this.tabFunctions);
            this.tabOptions.Controls.Add(this.tabProxy);
            this.tabOptions.Dock = DockStyle.Fill;
            this.tabOptions.Location = new Point(0, 0);
            this.tabOptions.Name = "tabOptions";
            this.tabOptions.SelectedIndex = 0;
            this.tabOptions.Size = new Size(474, 183);
            this.tabOptions.TabIndex = 1;

            // tabGeneral
            this.tabGeneral.Controls.Add(this.label1);
            this.tabGeneral.Controls.Add(this.numKeepHistoryDays);
            this.tabGeneral.Controls.Add(this.cbLimitHistory);
            this.tabGeneral.Controls.Add(this.cbShowUnchangedObjects);
            this.tabGeneral.Controls.Add(this.cbShowFolderObjectsOnly);
            this.tabGeneral.Controls.Add(this.btnSelectRepositoryPath);
            this.tabGeneral.Controls.Add(this.txtRepositoryPath);
            this.tabGeneral.Controls.Add(this.lblLocalPath);
            this.tabGeneral.Location = new Point(4, 25);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new Padding(3);
            this.tabGeneral.Size = new Size(466, 154);
            this.tabGeneral.TabIndex = 0;
            this.tabGeneral.Text = "General";
            this.tabGeneral.UseVisualStyleBackColor = true;

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(195, 116);
            this.label1.Name = "label1";
            this.label1.Size = new Size(36, 16);
            this.label1.TabIndex = 34;
            this.label1.Text = "days";

            // numKeepHistoryDays
            this.numKeepHistoryDays.Location = new Point(123, 113);
            this.numKeepHistoryDays.Name = "numKeepHistoryDays";
            this.numKeepHistoryDays.Size = new Size(66, 22);
            this.numKeepHistoryDays.TabIndex = 33;

            // cbLimitHistory
            this.cbLimitHistory.AutoSize = true;
            this.cbLimitHistory.Font = new Font("Arial", 9f);
            this.cbLimitHistory.ImeMode = ImeMode.NoControl;
            this.cbLimitHistory.Location = new Point(11, 116);
            this.cbLimitHistory.Margin = new Padding(3, 4, 3, 4);
            this.cbLimitHistory.Name = "cbLimitHistory";
            this.cbLimitHistory.Size = new Size(105, 19);
            this.cbLimitHistory.TabIndex = 32;
            this.cbLimitHistory.Text = "Limit history to";
            this.cbLimitHistory.UseVisualStyleBackColor = true;
            this.cbLimitHistory.CheckedChanged += new EventHandler(cbKeepHistory_CheckedChanged);

            // cbShowUnchangedObjects
            this.cbShowUnchangedObjects.AutoSize = true;
            this.cbShowUnchangedObjects.Font = new Font("Arial", 9f);
            this.cbShowUnchangedObjects.ImeMode = ImeMode.NoControl;
            this.cbShowUnchangedObjects.Location = new Point(11, 89);
            this.cbShowUnchangedObjects.Margin = new Padding(3, 4, 3, 4);
            this.cbShowUnchangedObjects.Name = "cbShowUnchangedObjects";
            this.cbShowUnchangedObjects.Size = new Size(165, 19);
            this.cbShowUnchangedObjects.TabIndex = 31;
            this.cbShowUnchangedObjects.Text = "Show unchanged objects";
            this.cbShowUnchangedObjects.UseVisualStyleBackColor = true;

            // cbShowFolderObjectsOnly
            this.cbShowFolderObjectsOnly.AutoSize = true;
            this.cbShowFolderObjectsOnly.Font = new Font("Arial", 9f);
            this.cbShowFolderObjectsOnly.ImeMode = ImeMode.NoControl;
            this.cbShowFolderObjectsOnly.Location = new Point(11, 62);
            this.cbShowFolderObjectsOnly.Margin = new Padding(3, 4, 3, 4);
            this.cbShowFolderObjectsOnly.Name = "cbShowFolderObjectsOnly";
            this.cbShowFolderObjectsOnly.Size = new Size(315, 19);
            this.cbShowFolderObjectsOnly.TabIndex = 30;
            this.cbShowFolderObjectsOnly.Text = "Show only objects of currently selected type/company";
            this.cbShowFolderObjectsOnly.UseVisualStyleBackColor = true;

            // btnSelectRepositoryPath
            this.btnSelectRepositoryPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSelectRepositoryPath.FlatStyle = FlatStyle.Popup;
            this.btnSelectRepositoryPath.ImeMode = ImeMode.NoControl;
            this.btnSelectRepositoryPath.Location = new Point(428, 17);
            this.btnSelectRepositoryPath.Margin = new Padding(3, 4, 3, 4);
            this.btnSelectRepositoryPath.Name = "btnSelectRepositoryPath";
            this.btnSelectRepositoryPath.Size = new Size(30, 22);
            this.btnSelectRepositoryPath.TabIndex = 29;
            this.btnSelectRepositoryPath.Text = "...";
            this.btnSelectRepositoryPath.UseVisualStyleBackColor = true;
            this.btnSelectRepositoryPath.Click += new EventHandler(btnSelectRepositoryPath_Click);

            // txtRepositoryPath
            this.txtRepositoryPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtRepositoryPath.Font = new Font("Arial", 9.75f);
            this.txtRepositoryPath.Location = new Point(123, 17);
            this.txtRepositoryPath.Margin = new Padding(3, 4, 3, 4);
            this.txtRepositoryPath.Name = "txtRepositoryPath";
            this.txtRepositoryPath.Size = new Size(299, 22);
            this.txtRepositoryPath.TabIndex = 28;

            // lblLocalPath
            this.lblLocalPath.AutoSize = true;
            this.lblLocalPath.Font = new Font("Arial", 9.75f);
            this.lblLocalPath.ImeMode = ImeMode.NoControl;
            this.lblLocalPath.Location = new Point(8, 17);
            this.lblLocalPath.Name = "lblLocalPath";
            this.lblLocalPath.Size = new Size(109, 16);
            this.lblLocalPath.TabIndex = 27;
            this.lblLocalPath.Text = "Local Repository:";

            // tabFunctions
            this.tabFunctions.Controls.Add(this.cbAllowObjDelete);
            this.tabFunctions.Controls.Add(this.cbAllowObjRename);
            this.tabFunctions.Controls.Add(this.cbAllowObjCopy);
            this.tabFunctions.Controls.Add(this.cbIncObjVersion);
            this.tabFunctions.Location = new Point(4, 25);
            this.tabFunctions.Name = "tabFunctions";
            this.tabFunctions.Size = new Size(466, 154);
            this.tabFunctions.TabIndex = 2;
            this.tabFunctions.Text = "Options";
            this.tabFunctions.UseVisualStyleBackColor = true;

            // cbAllowObjDelete
            this.cbAllowObjDelete.AutoSize = true;
            this.cbAllowObjDelete.Font = new Font("Arial", 9f);
            this.cbAllowObjDelete.ImeMode = ImeMode.NoControl;
            this.cbAllowObjDelete.Location = new Point(8, 94);
            this.cbAllowObjDelete.Margin = new Padding(3, 4, 3, 4);
            this.cbAllowObjDelete.Name = "cbAllowObjDelete";
            this.cbAllowObjDelete.Size = new Size(265, 19);
            this.cbAllowObjDelete.TabIndex = 39;
            this.cbAllowObjDelete.Text = "Enable Delete-Repository-Object command";
            this.cbAllowObjDelete.UseVisualStyleBackColor = true;

            // cbAllowObjRename
            this.cbAllowObjRename.AutoSize = true;
            this.cbAllowObjRename.Font = new Font("Arial", 9f);
            this.cbAllowObjRename.ImeMode = ImeMode.NoControl;
            this.cbAllowObjRename.Location = new Point(8, 67);
            this.cbAllowObjRename.Margin = new Padding(3, 4, 3, 4);
            this.cbAllowObjRename.Name = "cbAllowObjRename";
            this.cbAllowObjRename.Size = new Size(277, 19);
            this.cbAllowObjRename.TabIndex = 38;
            this.cbAllowObjRename.Text = "Enable Rename-Repository-Object command";
            this.cbAllowObjRename.UseVisualStyleBackColor = true;

            // cbAllowObjCopy
            this.cbAllowObjCopy.AutoSize = true;
            this.cbAllowObjCopy.Font = new Font("Arial", 9f);
            this.cbAllowObjCopy.ImeMode = ImeMode.NoControl;
            this.cbAllowObjCopy.Location = new Point(8, 40);
            this.cbAllowObjCopy.Margin = new Padding(3, 4, 3, 4);
            this.cbAllowObjCopy.Name = "cbAllowObjCopy";
            this.cbAllowObjCopy.Size = new Size(271, 19);
            this.cbAllowObjCopy.TabIndex = 37;
            this.cbAllowObjCopy.Text = "Enable Copy-to-Repository-Object command";
            this.cbAllowObjCopy.UseVisualStyleBackColor = true;

            // cbIncObjVersion
            this.cbIncObjVersion.AutoSize = true;
            this.cbIncObjVersion.Font = new Font("Arial", 9f);
            this.cbIncObjVersion.ImeMode = ImeMode.NoControl;
            this.cbIncObjVersion.Location = new Point(8, 13);
            this.cbIncObjVersion.Margin = new Padding(3, 4, 3, 4);
            this.cbIncObjVersion.Name = "cbIncObjVersion";
            this.cbIncObjVersion.Size = new Size(369, 19);
            this.cbIncObjVersion.TabIndex = 36;
            this.cbIncObjVersion.Text = "Increment version of modified database object(s) automatically";
            this.cbIncObjVersion.UseVisualStyleBackColor = true;

            // tabProxy
            this.tabProxy.Controls.Add(this.gboxProxyUrl);
            this.tabProxy.Location = new Point(4, 25);
            this.tabProxy.Name = "tabProxy";
            this.tabProxy.Size = new Size(466, 154);
            this.tabProxy.TabIndex = 1;
            this.tabProxy.Text = "Proxy";
            this.tabProxy.UseVisualStyleBackColor = true;

            // gboxProxyUrl
            this.gboxProxyUrl.Controls.Add(this.txtHttpProxyUrl);
            this.gboxProxyUrl.Dock = DockStyle.Fill;
            this.gboxProxyUrl.Location = new Point(0, 0);
            this.gboxProxyUrl.Name = "gboxProxyUrl";
            this.gboxProxyUrl.Size = new Size(466, 154);
            this.gboxProxyUrl.TabIndex = 3;
            this.gboxProxyUrl.TabStop = false;
            this.gboxProxyUrl.Text = "Http Proxy URL, if present (for the file downloads and product updates):";

            // txtHttpProxyUrl
            this.txtHttpProxyUrl.Dock = DockStyle.Top;
            this.txtHttpProxyUrl.Location = new Point(3, 18);
            this.txtHttpProxyUrl.Name = "txtHttpProxyUrl";
            this.txtHttpProxyUrl.Size = new Size(460, 22);
            this.txtHttpProxyUrl.TabIndex = 11;

            // SettingsDialog
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(474, 228);
            this.Controls.Add(this.tabOptions);
            this.Controls.Add(this.pnlButtons);
            this.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "SettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.pnlButtons.ResumeLayout(false);
            this.tabOptions.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((ISupportInitialize)this.numKeepHistoryDays).EndInit();
            this.tabFunctions.ResumeLayout(false);
            this.tabFunctions.PerformLayout();
            this.tabProxy.ResumeLayout(false);
            this.gboxProxyUrl.ResumeLayout(false);
            this.gboxProxyUrl.PerformLayout();
            this.ResumeLayout(false);
        }

        private void SettingsDialog_Load(object sender, EventArgs e)
        {
            try
            {
                txtRepositoryPath.Text = AppSettings.BaseRepositoryPath;
                cbShowFolderObjectsOnly.Checked = AppSettings.IsShowFolderObjectsOnly;
                cbShowUnchangedObjects.Checked = AppSettings.IsShowUnchangedObjects;

                int iKeepHistoryDays = AppSettings.KeepHistoryDays;
                // Setting NumericUpDown.Value outside Minimum..Maximum throws, so the stored days
                // are clamped first. No range is set in InitializeComponent, so the defaults of
                // 0..100 apply. For example, a stored int.MaxValue displays as 100.
                if (iKeepHistoryDays < (int)numKeepHistoryDays.Minimum)
                {
                    numKeepHistoryDays.Value = numKeepHistoryDays.Minimum;
                }
                else if (iKeepHistoryDays > (int)numKeepHistoryDays.Maximum)
                {
                    numKeepHistoryDays.Value = numKeepHistoryDays.Maximum;
                }
                else
                {
                    numKeepHistoryDays.Value = iKeepHistoryDays;
                }
                // int.MaxValue is the sentinel for no limit. Any other stored value, including one
                // that was clamped, checks the box.
                cbLimitHistory.Checked = iKeepHistoryDays == int.MaxValue ? false : true;
                numKeepHistoryDays.Enabled = cbLimitHistory.Checked;

                // A path that exists and already contains subdirectories is made read-only.
                // btnOK_Click checks ReadOnly to skip saving it, so only a missing or empty folder
                // can be changed.
                if (System.IO.Directory.Exists(txtRepositoryPath.Text) && System.IO.Directory.GetDirectories(txtRepositoryPath.Text).Length > 0)
                {
                    lblLocalPath.Enabled = false;
                    txtRepositoryPath.ReadOnly = true;
                    btnSelectRepositoryPath.Enabled = false;
                }

                txtHttpProxyUrl.Text = AppSettings.HttpProxyUri;
                cbIncObjVersion.Checked = AppSettings.IsIncrementObjVersion;
                cbAllowObjCopy.Checked = AppSettings.IsAllowObjCopyTo;
                cbAllowObjRename.Checked= AppSettings.IsAllowObjRename;
                cbAllowObjDelete.Checked = AppSettings.IsAllowObjDelete;
            }
            catch (Exception ex)
            {
                melremex.navrepo.tools.Globals.ShowError(ex);
            }
        }

        private void btnSelectRepositoryPath_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = txtRepositoryPath.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The selected path is trimmed before it replaces the text. If the browser is
                    // cancelled, the text is left unchanged.
                    txtRepositoryPath.Text = dlg.SelectedPath.Trim();
                }
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                melremex.navrepo.tools.Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Keeps the day counter usable only while a limit is chosen, matching the state set at
        /// load.
        /// </summary>
        private void cbKeepHistory_CheckedChanged(object sender, EventArgs e)
        {
            numKeepHistoryDays.Enabled = cbLimitHistory.Checked;
        }

        private void txtHttpProxyUrl_LostFocus(object sender, EventArgs e)
        {
            if (txtHttpProxyUrl.Text.Trim().Length > 0 && !txtHttpProxyUrl.Text.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase)
                && !txtHttpProxyUrl.Text.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase))
            {
                txtHttpProxyUrl.Text = "http://" + txtHttpProxyUrl.Text;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // ReadOnly is set only by the load check above, so a locked repository path keeps
                // its existing setting.
                if (!txtRepositoryPath.ReadOnly)
                {
                    AppSettings.BaseRepositoryPath = txtRepositoryPath.Text;
                }
                AppSettings.IsShowFolderObjectsOnly = cbShowFolderObjectsOnly.Checked;
                AppSettings.IsShowUnchangedObjects = cbShowUnchangedObjects.Checked;

                // Unchecking stores int.MaxValue, the same sentinel that the load handler turns
                // back into an unchecked box.
                if (cbLimitHistory.Checked)
                {
                    AppSettings.KeepHistoryDays = (int)numKeepHistoryDays.Value;
                }
                else
                {
                    AppSettings.KeepHistoryDays = int.MaxValue;
                }

                AppSettings.HttpProxyUri = txtHttpProxyUrl.Text.Trim();
                AppSettings.IsIncrementObjVersion = cbIncObjVersion.Checked;
                AppSettings.IsAllowObjCopyTo = cbAllowObjCopy.Checked;
                AppSettings.IsAllowObjRename = cbAllowObjRename.Checked;
                AppSettings.IsAllowObjDelete = cbAllowObjDelete.Checked;

                // Every AppSettings property is assigned before this call. If saving throws, the
                // error is shown and the dialog stays open, but the in-memory values have already
                // changed.
                ClientSettings.SaveSettings();

                // Setting DialogResult to OK lets the caller of ShowDialog tell a confirmed save
                // from a cancel.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                melremex.navrepo.tools.Globals.ShowError(ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // btnCancel is also the form's CancelButton, so pressing Escape runs this same
                // handler.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                melremex.navrepo.tools.Globals.ShowError(ex);
            }
        }
    }
}
