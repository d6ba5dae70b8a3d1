/*
 * Checks a web service for a newer version of the program, shows that version's notes, and
 * downloads and starts its setup file. On load the running assembly's version fills the label and
 * a check starts at once. The service's asynchronous reply sets the latest version, the feature
 * HTML and the download link. Download runs the background worker, which polls a FileDownloader
 * and forwards percentages to the progress bar. When it finishes, the downloaded file is started
 * and the application exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using melremex.navrepo.service.update;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater
{
  public partial class UpdateDialog : Form
  {
    private long lPvID;
    /// <summary>
    /// Set from the service reply; read by btnUpdate_Click and by worker_DoWork on the worker
    /// thread.
    /// </summary>
    private string sDownloadLink;
    /// <summary>
    /// Written on the worker thread and read in worker_RunWorkerCompleted once the worker has
    /// finished.
    /// </summary>
    private string sSetupFilename;
    /// <summary>
    /// True from the start of worker_DoWork until worker_RunWorkerCompleted; while true,
    /// UpdateDialog_FormClosing blocks closing.
    /// </summary>
    private bool bProgress;
    private FileDownloader fileDownloader;

    public UpdateDialog(long lPvID)
      : base()
    {
      this.lPvID = lPvID;
      this.InitializeComponent();
      this.Icon = ResUtils.GetApplicationIcon();
      this.Load += new EventHandler(UpdateDialog_Load);
      this.FormClosing += new FormClosingEventHandler(UpdateDialog_FormClosing);
      this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      this.worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
      this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
    }

    #region Event Handlers
    private void UpdateDialog_Load(object sender, EventArgs e)
    {
      try
      {
        Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        txtCurVersion.Text = version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision;
        txtLastVersion.Text = string.Empty;
        btnCheck_Click(sender, e);
      }
      catch (Exception exc) { Globals.ShowError(exc); }
    }
    private void UpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Every close request is refused during a download, so Cancel only flags cancellation at
      // that time.
      if (bProgress) { e.Cancel = true; }
    }
    private void btnCheck_Click(object sender, System.EventArgs e)
    {
      try
      {
        CheckForUpdates ws = new CheckForUpdates(); 

        System.Net.IWebProxy proxy = NetUtils.GetWebProxy();
        if (proxy != null) { ws.Proxy = proxy; }

        long lVendorID = AppSettings.ProVendorID;
        // The order number travels in a pipe-delimited string, so its own pipes become spaces,
        // e.g. "A|B" becomes "A B", before IP, host name, version and language are appended.
        string sOrderNo = AppSettings.ProOrderNo.Replace('|', ' ').Trim();
        Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        string sVersion = version.ToString();
        sOrderNo += "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|" + sVersion + "|" + LangUtils.OriginalLang;

        ws.GetVersionInfoCompleted += new melremex.navrepo.service.update.GetVersionInfoCompletedEventHandler(ws_GetVersionInfoCompleted);
        ws.GetVersionInfoAsync(5, lVendorID, sOrderNo);
      }
      catch (Exception exc)
      {
        btnUpdate.Enabled = false;
        Globals.ShowError(exc);
      }
    }

    private void ws_GetVersionInfoCompleted(object sender, melremex.navrepo.service.update.GetVersionInfoCompletedEventArgs e)
    {
      try
      {
        // If the call failed, reading Result throws, and the catch below then disables Download.
        string sResult = e.Result;
        List<string> items = new List<string>();
        if (sResult != null && sResult.Length > 0)
        {
          sResult = StringUtils.DecodeBase64(sResult);
          // The decoded reply is split on pipes; a reply without a pipe is kept as a single field.
          if (sResult.IndexOf('|') >= 0) { items.AddRange(sResult.Split("|".ToCharArray())); }
          else { items.Add(sResult); }
        }
        // Field 1 is the latest version, field 3 the notes HTML and field 5 the link; a reply with
        // five fields shows a version and notes but leaves the link empty.
        txtLastVersion.Text = (items.Count >= 2) ? items[1] : string.Empty;
        webFeatures.DocumentText = (items.Count >= 4) ? items[3] : string.Empty;
        sDownloadLink = (items.Count >= 6) ? items[5] : string.Empty;

        // Download is enabled only if a latest version was received and it is newer than the
        // running one.
        btnUpdate.Enabled = (txtLastVersion.Text.Length > 0 && (txtCurVersion.Text != txtLastVersion.Text) && Globals.CompareVersions(txtCurVersion.Text, txtLastVersion.Text) < 0);

      }
      catch (Exception exc)
      {
        btnUpdate.Enabled = false;
        Globals.ShowError(exc);
      }
    }

    private void btnUpdate_Click(object sender, System.EventArgs e)
    {
      try
      {
        if (sDownloadLink == null || sDownloadLink.Length == 0) { throw new Exception(LangUtils.GetResString("updaterNoDownloadLink")); }
        if (worker.IsBusy)  { throw new Exception(LangUtils.GetResString("workerBusy")); }
        // Disabled before the worker starts, so the button cannot be clicked again while a
        // download runs.
        btnUpdate.Enabled = false;
        pbarDownload.Visible = true;
        worker.RunWorkerAsync();
      }
      catch (Exception exc) { Globals.ShowError(exc); }
    }
    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      try
      {
        // During a download Cancel only flags the downloader and keeps the dialog open.
        if (worker.IsBusy && fileDownloader != null)
        {
          fileDownloader.IsDownloadCanceled = true;
          return;
        }
        Close();
      }
      catch (Exception exc) { Globals.ShowError(exc); }
    }

    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        bProgress = true;
        string sDir = Globals.GetAppTempDir(true);
        fileDownloader = new FileDownloader(sDownloadLink, sDir);
        fileDownloader.DownloadProgressChanged += new FileDownloader._delDownloadProgressChanged(fd_DownloadProgressChanged);
        string sHttpUri = AppSettings.HttpProxyUri;
        if (sHttpUri != null && sHttpUri.Length > 0) { fileDownloader.ProxyUri = sHttpUri; }
        // StartDownload returns the target path; the loop below polls every two seconds, so the
        // worker stays busy until the downloader reports it is done.
        this.sSetupFilename = fileDownloader.StartDownload();
        while (fileDownloader.IsDownloading)
        {
          Thread.Sleep(2000);
        }
      }
      catch (Exception) { throw; }
    }

    private void fd_DownloadProgressChanged(FileDownloader thread, int progressPercent, long sizeDownload, long sizeFile)
    {
      // Passes the percentage to the UI thread through ReportProgress, and only while the worker
      // is running.
      if (worker.IsBusy) { worker.ReportProgress(progressPercent); }
    }

    private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      this.pbarDownload.Value = e.ProgressPercentage;
    }
    private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        // Cleared before Close below, otherwise UpdateDialog_FormClosing would cancel that close.
        bProgress = false;
        btnUpdate.Enabled = true;
        if (e.Cancelled) { return; }
        if (e.Error != null) { Globals.ShowError(e.Error); return; }
        if (this.sSetupFilename != null && this.sSetupFilename.Length > 0)
        {
          WinUtils.RunShellProcess(this.sSetupFilename, null);
          this.Close();
          Application.Exit();
        }
      }
      catch (Exception exc) { Globals.ShowError(exc); }
    }
    #endregion
  }
}
