/*
 * Drives a two-stage process that turns the database described by dbInfo into a browsable model in
 * a chosen folder. In the prepare stage, workerPrepare lists the database objects and writes
 * catalogue files for tables and codeunits plus an object metadata file into the temp folder. It
 * then zips them into sDataFile, encrypts that file and stores the returned random bytes in
 * AppSettings. In the invoke stage, workerInvoke sends the data file and its .key file to the web
 * service, or takes an imported model file instead, then decrypts the result with those stored
 * bytes and unzips it into the export folder. Button handlers copy control values into fields
 * before starting a worker, and the completion handlers re-enable the buttons.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.licmgr.com;
using melremex.navrepo.main;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.service.modeler;
using melremex.navrepo.webupdater;

#endregion

namespace melremex.navrepo.webmodel
{
    public partial class PrepareDataDialog : Form
    {
        #region Member Variables

        /// <summary>
        /// Connection description used both to build the data file name (server, port, database)
        /// and to read objects and company metadata.
        /// </summary>
        private DatabaseInfo dbInfo;

        /// <summary>
        /// Temp folder set on Load; it holds the data file, the catalogue files while they exist
        /// and the transient WebModel.dat.
        /// </summary>
        private string sDataDir;

        /// <summary>
        /// Full path of the prepared data file, named from server, port and database with a .dat
        /// extension; the invoke stage also reads this path plus ".key".
        /// </summary>
        private string sDataFile;

        /// <summary>
        /// Copied from the text box when invoke starts, so the worker reads a fixed value and never
        /// touches the control.
        /// </summary>
        private string sExportFolder = string.Empty;

        /// <summary>
        /// Snapshot of the Tables check box, taken on the UI thread before workerPrepare starts.
        /// </summary>
        private bool bInclTables;

        /// <summary>
        /// Snapshot of the Codeunits check box, taken at the same point as bInclTables.
        /// </summary>
        private bool bInclCodeunits;

        /// <summary>
        /// Overall percentage written by workerPrepare and applied to pbarTotal only inside
        /// ProgressChanged, so each change is followed by a ReportProgress call to show it.
        /// </summary>
        private int iTotalProgress;

        /// <summary>
        /// Timeout in milliseconds: the NumericUpDown value in seconds times 1000, e.g. the default
        /// 300 gives 300000 and the maximum 999 gives 999000.
        /// </summary>
        private int iWsTimeout;

        /// <summary>
        /// When non-empty, the invoke stage copies this file instead of calling the web service;
        /// the worker clears it after use.
        /// </summary>
        private string sImportModelFile = string.Empty;

        /// <summary>
        /// When true, Load opens the import-model file picker straight away.
        /// </summary>
        private bool bImportModel;

        #endregion

        #region Constructor Methods

        /// <summary>
        /// Initializes a new instance of the PrepareDataDialog class.
        /// </summary>
        public PrepareDataDialog(DatabaseInfo dbInfo, bool bImportModel)
        {
            this.dbInfo = dbInfo;
            this.bImportModel = bImportModel;
            InitializeComponent();
            Icon = ResUtils.GetApplicationIcon();

            // Load reads dbInfo, which is why that field is assigned before the handlers can run.
            this.Load += new EventHandler(PrepareDataDialog_Load);
            this.FormClosing += new FormClosingEventHandler(PrepareDataDialog_FormClosing);

            // DoWork runs on a pool thread; ProgressChanged and RunWorkerCompleted are raised back
            // on the UI thread, which is where all control updates happen.
            this.workerPrepare.DoWork += new DoWorkEventHandler(workerPrepare_DoWork);
            this.workerPrepare.ProgressChanged += new ProgressChangedEventHandler(workerPrepare_ProgressChanged);
            this.workerPrepare.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerPrepare_RunWorkerCompleted);

            this.workerInvoke.DoWork += new DoWorkEventHandler(workerInvoke_DoWork);
            this.workerInvoke.ProgressChanged += new ProgressChangedEventHandler(workerInvoke_ProgressChanged);
            this.workerInvoke.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerInvoke_RunWorkerCompleted);
        }

        #endregion

        #region Event Handlers

        private void PrepareDataDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Paths are built here rather than in the constructor so any failure is reported
                // through ShowError instead of aborting construction.
                sDataDir = Globals.GetAppTempDir(true);
                sDataFile = sDataDir + Path.DirectorySeparatorChar +
                    NavUtils.GetUniqueDbFolderName(
                        dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase) + ".dat";

                txtFileName.Text = sDataFile;
                txtExportFolder.Text = AppSettings.HtmlExportPath;

                // Shows the creation time of an existing data file so the user can decide whether
                // to prepare again or invoke directly.
                if (File.Exists(sDataFile))
                {
                    lblFileData.Text = string.Format(LangUtils.GetResString("prepFileFound"),
                        DateUtils.DateTimeToString(File.GetCreationTime(sDataFile)));
                }
                else
                {
                    lblFileData.Text = LangUtils.GetResString("prepFileNotFound");
                }

                // Import mode goes through the menu handler, which may start the invoke stage at
                // once if a file is chosen.
                if (bImportModel)
                {
                    menuTroubleshootImportModel_Click(sender, e);
                }
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void PrepareDataDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A busy worker is asked to cancel and the close is refused; the user has to close
                // again after the worker finishes.
                if (workerPrepare.IsBusy)
                {
                    workerPrepare.CancelAsync();
                    e.Cancel = true;
                    return;
                }

                if (workerInvoke.IsBusy)
                {
                    workerInvoke.CancelAsync();
                    e.Cancel = true;
                    return;
                }

                // The export path is saved only on a close that actually proceeds.
                AppSettings.HtmlExportPath = txtExportFolder.Text;
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker starts at the current text and its result replaces the text only on
                // OK.
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                dlg.SelectedPath = txtExportFolder.Text;
                dlg.ShowNewFolderButton = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtExportFolder.Text = dlg.SelectedPath;
                }
                dlg.Dispose();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void btnPrepareData_Click(object sender, EventArgs e)
        {
            try
            {
                // Guards against a second start while a run is still in progress.
                if (workerPrepare.IsBusy)
                {
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                }

                // These stay disabled until workerPrepare_RunWorkerCompleted re-enables them,
                // whatever the outcome.
                btnPrepareData.Enabled = false;
                btnInvokeService.Enabled = false;
                btnTroubleshoot.Enabled = false;

                bInclTables = cbTables.Checked;
                bInclCodeunits = cbCodeunits.Checked;

                workerPrepare.RunWorkerAsync();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void btnInvokeService_Click(object sender, EventArgs e)
        {
            try
            {
                // Invoke needs either an existing prepared file or an import file; the export
                // folder check follows.
                if (!File.Exists(sDataFile) && (sImportModelFile == null || sImportModelFile.Length == 0))
                {
                    throw new Exception(LangUtils.GetResString("prepFileNotFound"));
                }
                if (txtExportFolder.Text.Trim().Length == 0)
                {
                    throw new Exception(LangUtils.GetResString("prepNoExportFolder"));
                }
                if (workerInvoke.IsBusy)
                {
                    throw new Exception(LangUtils.GetResString("workerBusy"));
                }

                // The confirmation is asked only on the web service path; an import file skips it.
                if ((sImportModelFile == null || sImportModelFile.Length == 0))
                {
                    string sCaption = LangUtils.GetResString("webModelWarning");
                    if (MessageBox.Show(sCaption, "NavRepository",
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Exclamation) != DialogResult.OK)
                    {
                        return;
                    }
                }

                sExportFolder = txtExportFolder.Text;
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(sExportFolder))
                {
                    Directory.CreateDirectory(sExportFolder);
                }

                this.iWsTimeout = (int)txtWsTimeout.Value * 1000;

                btnPrepareData.Enabled = false;
                btnInvokeService.Enabled = false;
                btnTroubleshoot.Enabled = false;

                // The hidden labels hold the captions, so the Close button reads as Cancel while
                // the service runs; completion restores the lblClose text.
                btnCancel.Text = lblCancel.Text;
                pboxService.Visible = true;

                workerInvoke.RunWorkerAsync();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancels prepare first, then invoke, and closes only when neither worker is busy.
                if (workerPrepare.IsBusy)
                {
                    workerPrepare.CancelAsync();
                }
                else if (workerInvoke.IsBusy)
                {
                    workerInvoke.CancelAsync();
                }
                else
                {
                    Close();
                }
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void btnTroubleshoot_Click(object sender, EventArgs e)
        {
            // Opens the menu just under the button's bottom-left corner.
            menuTroubleshoot.Show(this.btnTroubleshoot.PointToScreen(new Point(0, this.btnTroubleshoot.Size.Height)));
        }

        private void menuTroubleshootSendData_Click(object sender, EventArgs e)
        {
            try
            {
                // Sending needs a prepared file on disk.
                if (!File.Exists(sDataFile))
                {
                    throw new Exception(LangUtils.GetResString("prepFileNotFound"));
                }

                SendDataByEmailDialog dlg = new SendDataByEmailDialog(sDataFile);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void menuTroubleshootImportModel_Click(object sender, EventArgs e)
        {
            // Cleared first, so dismissing the picker leaves the next invoke on the web service
            // path.
            this.sImportModelFile = string.Empty;
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.InitialDirectory = Globals.GetUserDesktopDir();
                // A previously used path preselects that file; otherwise the picker opens on the
                // desktop.
                if (AppSettings.ImportModelFilePath != null && AppSettings.ImportModelFilePath.Length > 0)
                {
                    dlg.FileName = AppSettings.ImportModelFilePath;
                }
                dlg.Multiselect = false;
                dlg.CheckFileExists = true;
                dlg.Filter = "Model data files (*.dat)|*.dat|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.sImportModelFile = dlg.FileName;
                    AppSettings.ImportModelFilePath = this.sImportModelFile;
                    // Starts invoke at once; its checks still apply (the export folder must be
                    // set), and the confirmation is skipped because sImportModelFile is now
                    // non-empty.
                    this.btnInvokeService_Click(sender, e);
                }
                dlg.Dispose();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        private void menuTroubleshootSendLog_Click(object sender, EventArgs e)
        {
            try
            {
                SendLogDialog dlg = new SendLogDialog(LangUtils.GetResString("prepInvokeUnsuccessful"));
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        #endregion

        #region Background Workers

        /// <summary>
        /// Runs the prepare stage on a pool thread and returns the objects that failed to export as
        /// e.Result.
        /// </summary>
        private void workerPrepare_DoWork(object sender, DoWorkEventArgs e)
        {
            List<string> lstExportedFiles = new List<string>();
            List<ObjectErrorData> lstErrObjects = new List<ObjectErrorData>();
            // Reset so the total bar starts empty on a new run.
            iTotalProgress = 0;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Cancellation is checked here only; an OperationCanceledException thrown later
                // inside the try, including from the called managers, also ends as e.Cancel.
                if (workerPrepare.CancellationPending)
                {
                    throw new OperationCanceledException();
                }

                Dictionary<int, ObjNumNameData> dObjs = null;

                // The old file is deleted up front, so a run that stops before zipping leaves no
                // data file and the label then shows it as missing.
                if (File.Exists(sDataFile))
                {
                    File.Delete(sDataFile);
                }

                string sProgressText = LangUtils.GetResString("prepGettingObjs");
                workerPrepare.ReportProgress(0, sProgressText);

                //	1.	Get all objects from the database

                List<ObjNumNameData> objAll = ObjNumNameMgr.GetObjectsList(dbInfo, workerPrepare);

                // Total progress steps through 30, 60, 90 and 100 and stays 0 when the database
                // returned no objects; ReportProgress(0, ...) also resets the current-object bar.
                iTotalProgress = (objAll.Count > 0) ? 30 : 0;
                workerPrepare.ReportProgress(0, sProgressText);

                if (bInclTables)
                {
                    // 2.1.	Export all tables to a catalogue file.
                    int iObjType = 1;
                    // Object type 1 is the one the step comment names as tables; the file name is
                    // the type name plus "s.txt" in the temp folder.
                    dObjs = ObjNumNameMgr.GetObjectsOfType(objAll, iObjType);
                    string sExpObjsFile = sDataDir + Path.DirectorySeparatorChar + NavUtils.GetObjTypeName(iObjType) + "s.txt";
                    lstExportedFiles.Add(sExpObjsFile);
                    // Export errors are collected rather than thrown, so one bad object does not
                    // stop the run.
                    lstErrObjects.AddRange(
                        PrepareDataMgr.ExportObjectsList(
                         dbInfo, workerPrepare, sExpObjsFile, iObjType, dObjs)
                        );
                }

                // Reported even when tables were skipped, so the bar still advances.
                iTotalProgress = (objAll.Count > 0) ? 60 : 0;
                workerPrepare.ReportProgress(0, sProgressText);

                //2.2.	Export all codeunits to a catalogue file.
                if (bInclCodeunits)
                {
                    int iObjType = 5;
                    // dObjs is reused for type 5, which the step comment names as codeunits.
                    dObjs = ObjNumNameMgr.GetObjectsOfType(objAll, iObjType);
                    string sExpObjsFile = sDataDir + Path.DirectorySeparatorChar + NavUtils.GetObjTypeName(iObjType) + "s.txt";
                    lstExportedFiles.Add(sExpObjsFile);
                    lstErrObjects.AddRange(
                        PrepareDataMgr.ExportObjectsList(
                         dbInfo, workerPrepare, sExpObjsFile, iObjType, dObjs)
                        );
                }

                iTotalProgress = (objAll.Count > 0) ? 90 : 0;
                sProgressText = LangUtils.GetResString("prepSavingObjs");
                workerPrepare.ReportProgress(0, sProgressText);

                // The metadata file is written on every run, whatever the check boxes say.
                string sMetadataFile = ObjNumNameMgr.SaveObjectsXml(
                    sDataDir, objAll, dbInfo.dbDatabase, dbInfo.dbCompanyName);
                lstExportedFiles.Add(sMetadataFile);

                //3.	Verify that the files were generated successfully.
                bool bChecked = true;
                // Any missing file clears bChecked, which skips zipping and encryption but still
                // reports done and runs the cleanup.
                foreach (string sExpObjsFile in lstExportedFiles)
                {
                    if (!File.Exists(sExpObjsFile))
                    {
                        bChecked = false;
                    }
                }

                //4.	Compress all generated files into the data file.
                {
                    if (bChecked)
                    {
                        sProgressText = LangUtils.GetResString("prepSavingData");
                        workerPrepare.ReportProgress(0, sProgressText);

                        // The invoke stage later reads sDataFile plus ".key" next to this file.
                        PrepareDataMgr.ZipDataFiles(sDataFile, sDataDir, lstExportedFiles, workerPrepare, null);

                        //5.	Encrypt the resulting file.
                        byte[] rgbRandomData = CryptoTools.EncryptDataFile(sDataFile);

                        // Stored as Base64 because the invoke stage decodes it to decrypt the
                        // returned model; a later prepare replaces it.
                        AppSettings.PrepFileRndData = Convert.ToBase64String(rgbRandomData);
                        AppSettings.PrepFileDateTime = DateTime.Now;
                    }

                    iTotalProgress = (objAll.Count > 0) ? 100 : 0;
                    sProgressText = LangUtils.GetResString("prepDone");
                    workerPrepare.ReportProgress(0, sProgressText);

                    // cleanup temporary files
                    foreach (string sExpObjsFile in lstExportedFiles)
                    {
                        if (File.Exists(sExpObjsFile))
                        {
                            File.Delete(sExpObjsFile);
                        }
                    }

                    e.Result = lstErrObjects;
                }
            }
            catch (OperationCanceledException)
            {
                // Marks the run as cancelled so RunWorkerCompleted skips the result handling.
                e.Cancel = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void workerPrepare_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values go straight into ProgressBar.Value, so reports must stay within 0 to 100 or
            // the setter throws.
            pbarCurObject.Value = e.ProgressPercentage;
            if (e.UserState != null && e.UserState is string)
            {
                this.lblCurObject.Text = (string)e.UserState;
            }
            pbarTotal.Value = iTotalProgress;
        }

        private void workerPrepare_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;

            btnPrepareData.Enabled = true;
            btnInvokeService.Enabled = true;
            btnTroubleshoot.Enabled = true;

            // e.Result is read only on success, because reading it when Error is set rethrows that
            // error.
            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                {
                    Globals.ShowError(e.Error);
                }
                return;
            }

            try
            {
                // Refreshes the label from disk, since the run deleted and possibly recreated the
                // file.
                if (File.Exists(sDataFile))
                {
                    lblFileData.Text = string.Format(LangUtils.GetResString("prepFileFound"),
                        DateUtils.DateTimeToString(File.GetCreationTime(sDataFile)));
                }
                else
                {
                    lblFileData.Text = LangUtils.GetResString("prepFileNotFound");
                }

                List<ObjectErrorData> lstErrObjects = (List<ObjectErrorData>)e.Result;
                // The error dialog appears only when at least one object failed.
                if (lstErrObjects.Count > 0)
                {
                    ObjectErrorsDialog dlg = new ObjectErrorsDialog(lstErrObjects);
                    dlg.ShowDialog(this);
                    dlg.Dispose();
                }
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        /// <summary>
        /// Runs the invoke stage: gets an encrypted model (from the service or an import), then
        /// decrypts and unpacks it into sExportFolder.
        /// </summary>
        private void workerInvoke_DoWork(object sender, DoWorkEventArgs e)
        {
            iTotalProgress = 0;
            // Fixed name in the temp folder; the finally block deletes it on every outcome.
            string sExpModelFile = sDataDir + Path.DirectorySeparatorChar + "WebModel.dat";

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (workerInvoke.CancellationPending)
                {
                    throw new OperationCanceledException();
                }

                //1.	Send the data file and its key to the web service
                if (workerInvoke != null)
                {
                    workerInvoke.ReportProgress(0, LangUtils.GetResString("prepInvokeService"));
                }

                if (this.sImportModelFile == null || this.sImportModelFile.Length == 0)
                {
                    // Reads the prepared data and its key file; either missing throws, and the
                    // error is shown in RunWorkerCompleted.
                    byte[] rgbInputData = File.ReadAllBytes(sDataFile);
                    byte[] rgbCryptoKey = File.ReadAllBytes(sDataFile + ".key");

                    WebModeler l_srvModeler = new WebModeler();
                    // The timeout is only raised, never lowered below the proxy's existing value.
                    if (iWsTimeout > l_srvModeler.Timeout)
                    {
                        l_srvModeler.Timeout = iWsTimeout;
                    }
                    Globals.LogMessage("Invoking web service with timeout " + iWsTimeout);
                    // Hello, create and goodbye are called in that order, and the create result is
                    // written to sExpModelFile.
                    l_srvModeler.GetHelloMessage(LangUtils.GetTwoLetterLang());
                    byte[] rgbOutputData = l_srvModeler.CreateWebModel1(rgbInputData, rgbCryptoKey);
                    l_srvModeler.GetGoodbyeMessage(LangUtils.GetTwoLetterLang());
                    Globals.LogMessage("Invokation of the web service completed successfully");
                    File.WriteAllBytes(sExpModelFile, rgbOutputData);
                }
                else
                {
                    // The case-insensitive compare avoids copying a file onto itself.
                    if (!sImportModelFile.Equals(sExpModelFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        File.Copy(sImportModelFile, sExpModelFile, true);
                    }
                    // Cleared so the next invoke uses the service unless another file is imported.
                    sImportModelFile = string.Empty;
                }

                if (workerInvoke != null)
                {
                    workerInvoke.ReportProgress(1, LangUtils.GetResString("prepUnpackModel"));
                }

                //2.1.	Delete the content of the selected output folder.
                CleanupExportDir(sExportFolder);

                //2.2.	Decrypt the received file with the generated key
                byte[] rgbRandomData = Convert.FromBase64String(AppSettings.PrepFileRndData);
                // Uses the bytes stored by the last prepare for both service output and imported
                // files; if none were stored, FromBase64String throws on null.
                CryptoTools.DecryptDataFile(sExpModelFile, rgbRandomData);

                //2.3.	Extract and save all files into the specified output folder

                PrepareDataMgr.UnzipDataFiles(
                    sExpModelFile, sExportFolder, workerInvoke, null);

                if (workerInvoke != null)
                {
                    workerInvoke.ReportProgress(0, LangUtils.GetResString("prepDone"));
                }
            }
            catch (OperationCanceledException)
            {
                e.Cancel = true;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Delete failures are only logged so they don't replace an exception already
                // propagating from the try.
                if (File.Exists(sExpModelFile))
                {
                    try
                    {
                        File.Delete(sExpModelFile);
                    }
                    catch (Exception l_ex)
                    {
                        Globals.LogError(l_ex);
                    }
                }

                if (workerInvoke != null)
                {
                    // Clears the label once the run ends.
                    workerInvoke.ReportProgress(0, string.Empty);
                }
            }
        }

        /// <summary>
        /// Sets the current-object bar directly, so it must be called on the UI thread.
        /// </summary>
        private void ProgressBarUpdate(int iPercent)
        {
            pbarCurObject.Value = iPercent;
        }

        /// <summary>
        /// Unlike the prepare handler, this never touches pbarTotal.
        /// </summary>
        private void workerInvoke_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbarCurObject.Value = e.ProgressPercentage;
            if (e.UserState != null && e.UserState is string)
            {
                this.lblCurObject.Text = (string)e.UserState;
            }
        }

        private void workerInvoke_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;

            btnPrepareData.Enabled = true;
            btnInvokeService.Enabled = true;
            btnTroubleshoot.Enabled = true;
            // Restores the Close caption and hides the service icon on every outcome, before any
            // error is shown.
            btnCancel.Text = lblClose.Text;
            pboxService.Visible = false;

            if (e.Cancelled || e.Error != null)
            {
                if (e.Error != null)
                {
                    Globals.ShowError(e.Error);
                }
                return;
            }

            //open index.html in the export folder.
            try
            {
                // The index page is opened only after a successful, uncancelled run.
                string sExpIndexFile = sExportFolder + Path.DirectorySeparatorChar + ("index.html");
                WinUtils.RunUrlProcess(sExpIndexFile);
            }
            catch (Exception l_ex)
            {
                Globals.ShowError(l_ex);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Empties a folder recursively but keeps the folder itself: it deletes files (clearing
        /// read-only first), recurses into each subfolder, then removes that subfolder. For
        /// root/a.txt and root/sub/b.css, a.txt goes, then b.css, then sub, leaving root empty.
        /// </summary>
        private static void CleanupExportDir(string sExportDirPath)
        {
            try
            {
                if (Directory.Exists(sExportDirPath))
                {
                    string[] sFileNames = Directory.GetFiles(sExportDirPath);
                    if (sFileNames != null && sFileNames.Length > 0)
                    {
                        FileAttributes l_fa;
                        foreach (string sFileName in sFileNames)
                        {
                            try
                            {
                                // The read-only flag is cleared first because File.Delete refuses
                                // read-only files.
                                l_fa = File.GetAttributes(sFileName);
                                if ((l_fa & FileAttributes.ReadOnly) != 0)
                                {
                                    File.SetAttributes(sFileName, l_fa & ~FileAttributes.ReadOnly);
                                }
                                File.Delete(sFileName);
                            }
                            catch (Exception l_ex)
                            {
                                // A file that can't be deleted is logged and skipped, so the loop
                                // continues.
                                Globals.LogError(l_ex);
                            }
                        }
                    }

                    string[] sSubdirNames = Directory.GetDirectories(sExportDirPath);
                    if (sSubdirNames != null && sSubdirNames.Length > 0)
                    {
                        foreach (string sSibdirName in sSubdirNames)
                        {
                            CleanupExportDir(sSibdirName);
                            try
                            {
                                // Deleting a subfolder that still holds a skipped file throws;
                                // that is logged and the next subfolder is processed.
                                Directory.Delete(sSibdirName);
                            }
                            catch (Exception l_ex)
                            {
                                Globals.LogError(l_ex);
                            }
                        }
                    }
                }
            }
            catch (Exception l_ex)
            {
                Globals.LogError(l_ex);
            }
        }

        #endregion
    }
}
