/*
 * Fills a two-column list with the registration held in AppSettings when the form loads, and lets
 * the user copy a chosen licence file into the licence manager folder. After a copy the dialog
 * sets a flag and closes itself, so the caller reads NewLicenceRequested after ShowDialog returns.
 * Any error while loading or copying is reported through Globals.ShowError, and the dialog stays
 * as it was.
 */
using System;
using System.IO;
using System.Windows.Forms;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.licmgr
{
	/// <summary>
	/// Shows the registration the settings hold, and takes a new licence file, which the program
	/// reads after a restart.
	/// </summary>
	internal class LicenseInfoDialog : Form
	{
		private ListView lstInfo;
		private ColumnHeader colField;
		private ColumnHeader colValue;
		private Button btnLicenseFile;
		private Button btnClose;
		/// <summary>
		/// Set only after a successful copy; closing by the Close button leaves it false.
		/// </summary>
		private bool bNewLicenceRequested = false;

		internal LicenseInfoDialog()
		{
			this.Icon = ResUtils.GetApplicationIcon();
			InitializeComponent();
			this.Load += new EventHandler(LicenseInfoDialog_Load);
		}

		internal bool NewLicenceRequested
		{
			get { return bNewLicenceRequested; }
		}

		private void LicenseInfoDialog_Load(object sender, EventArgs e)
		{
			try
			{
				DateTime dtExpires = AppSettings.ProExpDate;
				// DateTime.MaxValue shows an empty expiry, and since MaxValue is never before now
				// it never gets the expired suffix.
				string sExpires = (dtExpires == DateTime.MaxValue ? string.Empty : dtExpires.ToShortDateString());
				if (dtExpires < DateTime.Now)
					sExpires += " - " + LangUtils.GetResString("lmLicenseExpired");

				AddInfo("Name", AppSettings.ProRegName);
				AddInfo("E-mail", AppSettings.ProRegEmail);
				AddInfo("Order No.", AppSettings.ProOrderNo);
				AddInfo("Order Date", AppSettings.ProOrderDate.ToShortDateString());
				AddInfo("Quantity", AppSettings.ProRegQty.ToString());
				AddInfo("Vendor", VendorUtils.GetVendorName(AppSettings.ProVendorID));
				AddInfo("Expires", sExpires);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void AddInfo(string sField, string sValue)
		{
			lstInfo.Items.Add(new ListViewItem(new string[] { sField, sValue }));
		}

		private void btnLicenseFile_Click(object sender, EventArgs e)
		{
			try
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Title = LangUtils.GetResString("lmChooseLicenseFile");
				// The picker accepts any typed name, so the code checks existence itself and shows
				// its own message.
				dlg.CheckFileExists = false;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				if (!File.Exists(dlg.FileName))
				{
					Globals.ShowMessage(LangUtils.GetResString("lmFileNotFound"));
					return;
				}
				// The file keeps its name in the licence folder and overwrites an existing file of
				// that name.
				File.Copy(dlg.FileName, Globals.GetLicManagerDir() + Path.DirectorySeparatorChar + Path.GetFileName(dlg.FileName), true);
				bNewLicenceRequested = true;
				// Close on a modal form without a DialogResult yields Cancel, which is why the
				// flag, not the result, reports the new file.
				Close();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void InitializeComponent()
		{
			this.lstInfo = new ListView();
			this.colField = new ColumnHeader();
			this.colValue = new ColumnHeader();
			this.btnLicenseFile = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// 
			// lstInfo
			// 
			this.lstInfo.Columns.AddRange(new ColumnHeader[] { this.colField, this.colValue });
			this.lstInfo.FullRowSelect = true;
			this.lstInfo.HeaderStyle = ColumnHeaderStyle.None;
			this.lstInfo.Location = new System.Drawing.Point(12, 12);
			this.lstInfo.Name = "lstInfo";
			this.lstInfo.Size = new System.Drawing.Size(360, 160);
			this.lstInfo.View = View.Details;
			this.colField.Width = 100;
			this.colValue.Width = 250;
			// 
			// btnLicenseFile
			// 
			this.btnLicenseFile.Location = new System.Drawing.Point(12, 184);
			this.btnLicenseFile.Name = "btnLicenseFile";
			this.btnLicenseFile.Size = new System.Drawing.Size(150, 28);
			this.btnLicenseFile.Text = "New Licence File...";
			this.btnLicenseFile.Click += new EventHandler(this.btnLicenseFile_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(272, 184);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(100, 28);
			this.btnClose.Text = "Close";
			// 
			// LicenseInfoDialog
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(384, 224);
			this.Controls.Add(this.lstInfo);
			this.Controls.Add(this.btnLicenseFile);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseInfoDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "License Information";
			this.ResumeLayout(false);
		}
	}
}
