/*
 * On load the manuals list is fetched as XML from the service, parsed into ManualData items and
 * shown one row each, every row keeping its data in Tag. Selecting a row enables Download, which
 * fetches the linked file into the manuals folder through the configured proxy and hands the saved
 * path to the shell to open. Any failure, including an empty answer or an empty path, is shown as
 * an error and leaves the dialog open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.webupdater.manuals;

namespace melremex.navrepo.webupdater
{
	/// <summary>
	/// Lists the manuals offered by the download site; the chosen one is downloaded into the
	/// manuals folder and opened.
	/// </summary>
	internal class ShowManualsDialog : Form
	{
		private ListView lvManuals;
		private ColumnHeader colDescription;
		private ColumnHeader colVersion;
		private ColumnHeader colDate;
		private Button btnDownload;
		private Button btnClose;

		internal ShowManualsDialog()
		{
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			// The list is filled on Load rather than here, so the fetch runs only when the dialog
			// is shown, not when it is built.
			this.Load += new EventHandler(this.ShowManualsDialog_Load);
		}

		private void InitializeComponent()
		{
			this.lvManuals = new ListView();
			this.colDescription = new ColumnHeader();
			this.colVersion = new ColumnHeader();
			this.colDate = new ColumnHeader();
			this.btnDownload = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			// 
			// lvManuals
			// 
			this.lvManuals.Columns.AddRange(new ColumnHeader[] { this.colDescription, this.colVersion, this.colDate });
			this.lvManuals.FullRowSelect = true;
			this.lvManuals.HideSelection = false;
			this.lvManuals.Location = new Point(12, 12);
			this.lvManuals.MultiSelect = false;
			this.lvManuals.Size = new Size(476, 200);
			this.lvManuals.TabIndex = 0;
			this.lvManuals.View = View.Details;
			this.lvManuals.SelectedIndexChanged += new EventHandler(this.lvManuals_SelectedIndexChanged);
			// 
			// colDescription
			// 
			this.colDescription.Text = "Manual";
			this.colDescription.Width = 280;
			// 
			// colVersion
			// 
			this.colVersion.Text = "Version";
			this.colVersion.Width = 80;
			// 
			// colDate
			// 
			this.colDate.Text = "Date";
			this.colDate.Width = 90;
			// 
			// btnDownload
			// 
			this.btnDownload.Enabled = false;
			this.btnDownload.Location = new Point(332, 224);
			this.btnDownload.Size = new Size(75, 25);
			this.btnDownload.TabIndex = 1;
			this.btnDownload.Text = "&Download";
			this.btnDownload.Click += new EventHandler(this.btnDownload_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new Point(413, 224);
			this.btnClose.Size = new Size(75, 25);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			// 
			// ShowManualsDialog
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(500, 261);
			this.Controls.Add(this.lvManuals);
			this.Controls.Add(this.btnDownload);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Manuals";
			this.ResumeLayout(false);
		}

		private void ShowManualsDialog_Load(object sender, EventArgs e)
		{
			try
			{
				// The downloader logs why the site was not reached and returns nothing.
				string sManualsXml = FileDownloader.GetServiceContent("manuals", true);
				// An empty answer is turned into an exception so that it reaches the same error
				// display as the other failures.
				if (sManualsXml.Length == 0)
				{
					throw new FileNotFoundException(null, "manuals_5.dat");
				}
				foreach (ManualData manual in ManualUtils.GetManualsList(sManualsXml))
				{
					ListViewItem item = new ListViewItem(new string[] { manual.Description, manual.Version, manual.VersionDate.ToShortDateString() });
					item.Tag = manual;
					lvManuals.Items.Add(item);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void lvManuals_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnDownload.Enabled = lvManuals.SelectedItems.Count > 0;
		}

		private void btnDownload_Click(object sender, EventArgs e)
		{
			try
			{
				// Index 0 exists here: Download is enabled only while a row is selected, and with
				// MultiSelect off it is the only one.
				ManualData manual = (ManualData)lvManuals.SelectedItems[0].Tag;
				FileDownloader downloader = new FileDownloader(manual.DownloadLink, Globals.GetAppManualsDir());
				downloader.ProxyUri = AppSettings.HttpProxyUri;
				string sFile = downloader.StartDownload();
				// The downloader logs the cause and returns an empty path.
				if (sFile.Length == 0)
				{
					throw new FileNotFoundException(null, manual.DownloadLink);
				}
				// The saved path goes to the shell, so the system's viewer for that file type
				// opens the manual.
				WinUtils.RunUrlProcess(sFile);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
	}
}
