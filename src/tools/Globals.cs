/*
 * Static helpers shared across a Windows Forms app: they hold references that other code assigns
 * (main form, status label, progress bar, project manager), write to a log4net logger, show
 * message boxes, build folders under the user profile and compare dotted version strings. Status
 * updates do nothing until both mainForm and the matching status control are set, and they are
 * marshalled onto the form's thread with Invoke. Each error path logs first, then shows a dialog,
 * then echoes the text to the status bar, and can then open a feedback dialog. Most folder getters
 * build on GetAppUserDir, which tests write access once and caches the result.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using log4net;

using melremex.navrepo.projectmgr.logic;
using melremex.navrepo.projectmgr;
using melremex.navrepo.webupdater;
using melremex.navrepo.main;

namespace melremex.navrepo.tools
{
	/// <summary>
	/// All members are static, so every caller shares one copy of this state for the whole process.
	/// </summary>
	internal class Globals
	{
        internal const int g_appPeID = 5;
        internal const string g_appName = "NavRepository";
        internal const string g_appDirName = "NavRepository";

        /// <summary>
        /// Target of the Invoke calls in ShowStatusMsg and ShowStatusProgress; while it is null,
        /// status updates are skipped.
        /// </summary>
        private static MainFrame g_frmMain = null;
        internal static MainFrame mainForm
        {
            get { return g_frmMain; }
            set { g_frmMain = value; }
        }

        private static bool _bAppQuitting = false;
        internal static bool appQuitting
        {
            get { return _bAppQuitting; }
            set { _bAppQuitting = value; }
        }

		/// <summary>
		/// Both this label and mainForm must be assigned before ShowStatusMsg changes anything.
		/// </summary>
		private static ToolStripStatusLabel	_lblStatus = null;
        internal static ToolStripStatusLabel lblStatus
        {
            get { return _lblStatus; }
            set { _lblStatus = value; }
        }

		private static ToolStripProgressBar _pbarStatus = null;
        internal static ToolStripProgressBar pbarStatus
        {
            get { return _pbarStatus; }
            set { _pbarStatus = value; }
        }

	    /// <summary>
	    /// Set to 5 each time the status label or progress bar is updated; other code reads and
	    /// changes it through tmrStatusCtr.
	    /// </summary>
	    private static int			iTmrStatusCtr = 0;
        internal static int			tmrStatusCtr
        {
            get { return iTmrStatusCtr; }
            set { iTmrStatusCtr = value; }
        }

		/// <summary>
		/// A named logger created once when the class initialises; every Log* and Show* method
		/// writes through it.
		/// </summary>
		private static readonly ILog 		logger = LogManager.GetLogger(g_appName);
        internal static ILog				MainLogger
        {
            get { return logger; }
        }

        private static ProjectManager		prjManager = null;
        internal static ProjectManager		PrjManager
        {
            get { return prjManager; }
            set { prjManager = value; }
        }

        /// <summary>
        /// When true, error dialogs show only an OK button and never offer the feedback dialog.
        /// </summary>
        private static bool bSkipFeedbackOnError = false;
        internal static bool SkipFeedbackOnError
        {
            get { return bSkipFeedbackOnError; }
            set { bSkipFeedbackOnError = value; }
        }

        private static int iErrorCount = 0;


        /// <summary>
        /// The message is logged before any UI is shown, so it is recorded even if the dialog or
        /// the status update fails.
        /// </summary>
        internal static void ShowError(string sMessage)
		{
			// Log error
			logger.Error(sMessage);
			bool bSendFeedback = false;

			// Show to user
            if (!bSkipFeedbackOnError)
            {
                // Yes is the default button here, so pressing Enter accepts sending feedback.
                bSendFeedback = 
                    (MessageBox.Show(
                        sMessage + "\n\n" + LangUtils.GetResString("errAskSendToDept"),
                        g_appName, 
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1)
                        == DialogResult.Yes);
            }
            else
            {
                MessageBox.Show(
                    sMessage,
                    g_appName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
            // Runs after the modal box closes, and before any feedback dialog opens.
            ShowStatusMsg(sMessage);

			if ( bSendFeedback )
			{
                iErrorCount = 0;

				string emailAddr = "";

				// The dialog is shown modally and disposed right after it closes; no exception is
				// passed in this overload.
				SendFeedbackDialog feedbackDlg = 
					new SendFeedbackDialog(emailAddr,  sMessage, null);
				
				feedbackDlg.ShowDialog();					
				feedbackDlg.Dispose();
			}

		}

        /// <summary>
        /// Passing a null message makes the text shown consist only of the exception details.
        /// </summary>
        internal static void ShowError(Exception ex)
        {
            ShowError(null, ex);
        }

        /// <summary>
        /// Builds the shown text from the optional message plus the exception chain. For example, a
        /// message of "Save failed" with a Win32Exception "Access is denied" whose code is 5 and no
        /// inner exception becomes "Save failed", a newline, then "Access is denied, Error code:
        /// 5".
        /// </summary>
        internal static void ShowError(string sMessage, Exception ex)
        {            
			string sMsg = (sMessage != null ? sMessage : string.Empty);
			// Kept because ex is reassigned while walking inner exceptions; the feedback dialog
			// gets the outermost exception.
			Exception sendException = ex;
			// Log error
			if ( ex != null )
			{
				logger.Error(sMsg, ex);
			}
			else
			{
                logger.Error(sMsg);
			}

			if ( ex != null )
			{
				// The newline is added only when a message precedes it, so a null message does not
				// leave a leading blank line.
				sMsg += (sMsg.Length > 0 ? Environment.NewLine : string.Empty) + ex.Message;
				if ( ex is Win32Exception ) 
				{
					sMsg += ", Error code: " + ((Win32Exception)ex).NativeErrorCode;
				}
				else if ( ex is System.Reflection.ReflectionTypeLoadException )
				{
					sMsg += ", Loader exceptions: \n";
					Exception[] lExceptions = ((System.Reflection.ReflectionTypeLoadException)ex).LoaderExceptions;
					System.Type[] lTypes = ((System.Reflection.ReflectionTypeLoadException)ex).Types;

					for ( int i = 0; i < lExceptions.Length; i++ )
					{
						Exception exInner = lExceptions[i];
						// LoaderExceptions do not line up with Types, so the type name comes from the
						// TypeLoadException itself; any other loader exception is printed as "null".
						string sTypeName = exInner is TypeLoadException ? ((TypeLoadException)exInner).TypeName : null;
                        sMsg += "  " + exInner.Message + ", Type: " + (sTypeName != null ? sTypeName : "null") + "\n";
					}
				}	

				// Each inner exception's message is appended after a blank line, from outermost to
				// innermost.
				ex = ex.InnerException;
				while ( ex != null )
				{
					sMsg += "\n\n" + ex.Message;
					ex = ex.InnerException;
				}
			}

			bool bSendFeedback = false;

			// Show to user
            if (!bSkipFeedbackOnError)
            {
                // The shown text may be long for loader exceptions, since every loader failure
                // adds its own line.
                bSendFeedback =
                    (MessageBox.Show(
                        sMsg + "\n\n" + LangUtils.GetResString("errAskSendToDept"),
                        g_appName,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1)
                        == DialogResult.Yes);
            }
            else
            {
                MessageBox.Show(
                    sMsg,
                    g_appName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
            ShowStatusMsg(sMsg);

			if ( bSendFeedback )
			{
                iErrorCount = 0;

				string emailAddr = "";

				SendFeedbackDialog feedbackDlg =
                    new SendFeedbackDialog(emailAddr, sMsg, sendException);

                feedbackDlg.ShowDialog();
                feedbackDlg.Dispose();
			}
		}

        /// <summary>
        /// Logs at error level with an empty message, so the log entry rests on the exception
        /// alone.
        /// </summary>
        internal static void LogError(Exception ex)
		{
			// Log error
			logger.Error("", ex);
		}

        internal static void LogError(string sMessage, Exception ex)
        {
            // Log error
            logger.Error(sMessage, ex);
        }

        /// <summary>
        /// Logged at warning level even though the box uses the information icon.
        /// </summary>
        internal static void ShowMessage(string sMessage)
		{
			logger.Warn(sMessage);

			// Show to user
			MessageBox.Show(
				sMessage, 
                g_appName,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);
            ShowStatusMsg(sMessage);
        }

        internal static void LogMessage(string sMessage)
		{
			logger.Warn(sMessage);
		}

        internal static void LogInfoMessage(string sMessage)
        {
            logger.Info(sMessage);
        }

        internal static void LogDebugMessage(string sMessage)
		{
            logger.Debug(sMessage);
		}

        /// <summary>
        /// Button2 (No) is the default, so pressing Enter answers no; only an explicit Yes returns
        /// true.
        /// </summary>
        internal static bool ShowQuestion(string sMessage)
        {
            DialogResult dlgRes = MessageBox.Show(
                sMessage, g_appName, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2);

            return (dlgRes == DialogResult.Yes);
        }

        internal static bool AskAreYouSure()
        {
            return ShowQuestion(LangUtils.GetResString("areYouSure"));
        }

        /// <summary>
        /// Proves write access by creating the folder if needed, then writing, flushing, closing
        /// and deleting a randomly named file. Any failure along the way, including a file that
        /// still exists after deletion, is logged and turns into false instead of an exception.
        /// </summary>
        internal static bool CheckUserDirAccess(string sUserDir)
        {
            try
            {
                if (!System.IO.Directory.Exists(sUserDir))
                {
                    System.IO.Directory.CreateDirectory(sUserDir);
                }
                string sTest = sUserDir + Path.DirectorySeparatorChar + Path.GetRandomFileName();
                StreamWriter sw = File.CreateText(sTest);
                sw.WriteLine("test write");
                sw.Flush();
                sw.Close();
                File.Delete(sTest);
                if (File.Exists(sTest))
                {
                    throw new Exception("Can't delete test file: " + sTest);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Cache for GetAppUserDir; empty means not yet resolved or the last check failed.
        /// </summary>
        private static string sAppUserDir = string.Empty;

        /// <summary>
        /// Resolves the profile path with the app folder name on the first call and keeps it only
        /// if CheckUserDirAccess succeeds; on failure it throws. Every folder getter below except
        /// GetAppExecDir, GetPersonalUserDir and its log folder calls this, so they share the same
        /// exception.
        /// </summary>
        internal static string GetAppUserDir()
        {
            if ( sAppUserDir == null || sAppUserDir.Length == 0 )
            {
                sAppUserDir = Environment.GetEnvironmentVariable("USERPROFILE");
                sAppUserDir += Path.DirectorySeparatorChar + g_appDirName;
                if (!CheckUserDirAccess(sAppUserDir))
                {
                    // Not cached, so the next call checks the folder again.
                    string sDir = sAppUserDir;
                    sAppUserDir = string.Empty;
                    throw new Exception("Error creating application folder: " + sDir);
                }
            }
            return sAppUserDir;
        }

        /// <summary>
        /// Each of these getters appends a fixed subfolder name to the app user folder and creates
        /// it on demand, so callers can write to it straight away.
        /// </summary>
        internal static string GetDefaultRepositoryDir()
        {
            string sDefRepo = GetAppUserDir() + Path.DirectorySeparatorChar + "repository";
            if (!Directory.Exists(sDefRepo))
            {
                Directory.CreateDirectory(sDefRepo);
            }
            return sDefRepo;
        }

        internal static string GetOutputHistoryDir()
        {
            string sOutDir = GetAppUserDir() + Path.DirectorySeparatorChar + "history";
            if (!Directory.Exists(sOutDir))
            {
                Directory.CreateDirectory(sOutDir);
            }
            return sOutDir;
        }

        /// <summary>
        /// Uses the folder of the running assembly's file, not the current working directory.
        /// </summary>
        internal static string GetAppExecDir()
        {
            FileInfo fiExe = new FileInfo(Assembly.GetExecutingAssembly().Location);
            string sExecDir = fiExe.DirectoryName;
            if (!Directory.Exists(sExecDir))
            {
                Directory.CreateDirectory(sExecDir);
            }
            return sExecDir;
        }

        /// <summary>
        /// With bTempRoot true, every call returns the same shared temp folder; with false, each
        /// call creates and returns a new randomly named subfolder under it.
        /// </summary>
        internal static string GetAppTempDir(bool bTempRoot)
        {
            string sTempDir = GetAppUserDir() + Path.DirectorySeparatorChar + "temp";
            if (!bTempRoot)
            {
                sTempDir += Path.DirectorySeparatorChar + Path.GetRandomFileName();
            }
            if (!Directory.Exists(sTempDir))
            {
                Directory.CreateDirectory(sTempDir);
            }
            return sTempDir;
        }

        internal static string GetAppManualsDir()
        {
            string sManualsDir = GetAppUserDir() + Path.DirectorySeparatorChar + "manuals";
            if (!Directory.Exists(sManualsDir))
            {
                Directory.CreateDirectory(sManualsDir);
            }
            return sManualsDir;
        }
        internal static string GetLicManagerDir()
        {
            string sLicDir = GetAppUserDir() + Path.DirectorySeparatorChar + "lic";
            if (!Directory.Exists(sLicDir))
            {
                Directory.CreateDirectory(sLicDir);
            }
            return sLicDir;
        }

        internal static string GetUserMyDocumentsDir()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        internal static string GetUserDesktopDir()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        /// <summary>
        /// Builds the same profile-based path as GetAppUserDir but only creates it, with no write
        /// test and no caching, so it works when GetAppUserDir would throw.
        /// </summary>
        internal static string GetPersonalUserDir()
        {
            string sUserDir = Environment.GetEnvironmentVariable("USERPROFILE");
            sUserDir += Path.DirectorySeparatorChar + g_appDirName;
            if (!Directory.Exists(sUserDir))
            {
                Directory.CreateDirectory(sUserDir);
            }
            return sUserDir;
        }

        internal static string GetPersonalLogDir()
        {
            string sLogDir = Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "log";
            if (!Directory.Exists(sLogDir))
            {
                Directory.CreateDirectory(sLogDir);
            }
            return sLogDir;
        }

        /// <summary>
        /// Invoke blocks until the UI thread has applied the text; exceptions it throws, such as
        /// when the form has no handle yet, are ignored so reporting never fails the caller.
        /// </summary>
        internal static void ShowStatusMsg(string sMessage)
        {
            if (lblStatus != null && mainForm != null)
            {
                try
                {
                    mainForm.Invoke(new SetStatusMessageHandler(SetStatusMessage), new object[] { sMessage });
                }
                catch (Exception)
                {
                }
            }
        }

        private delegate void SetStatusMessageHandler(string sMessage);
        /// <summary>
        /// Keeps only the first line. For example, "Disk full\nDetails" has its newline at index 9,
        /// so the substring of length 10 is trimmed to "Disk full". A null message throws inside
        /// the try and is logged.
        /// </summary>
        private static void SetStatusMessage(string sMessage)
        {
            try
            {
                int i = sMessage.IndexOf('\n');
                if (i >= 0) sMessage = sMessage.Substring(0, i + 1).Trim();
                lblStatus.Text = sMessage;
                iTmrStatusCtr = 5;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

        }
        /// <summary>
        /// Same pattern as ShowStatusMsg, but also needs pbarStatus to be set.
        /// </summary>
        internal static void ShowStatusProgress(int iProgress)
        {
            if (pbarStatus != null && mainForm != null)
            {
                try
                {
                    mainForm.Invoke(new SetStatusProgressHandler(SetStatusProgress), new object[] { iProgress });
                }
                catch (Exception)
                {
                }
            }
        }

        private delegate void SetStatusProgressHandler(int iProgress);
        private static void SetStatusProgress(int iProgress)
		{
            try
            {
                // A value outside the bar's Minimum to Maximum range throws here and is logged,
                // not rethrown.
                pbarStatus.Value = iProgress;
                iTmrStatusCtr = 5;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
		}

		/// <summary>
		/// Compares dot-separated numeric parts from left to right and returns -1, 0 or 1 at the
		/// first difference. For example, "1.2.10" against "1.2.9" compares 10 with 9 and returns
		/// 1, whereas plain string comparison would order them the other way.
		/// </summary>
		internal static int CompareVersions(string sVer1, string sVer2)
		{
			string[] arrVer1 = sVer1.Split(".".ToCharArray());
			string[] arrVer2 = sVer2.Split(".".ToCharArray());
			// Strings with different part counts, such as "1.2" and "1.2.0", throw here instead of
			// being padded.
			if ( arrVer1.Length != arrVer2.Length )
			{
				throw new Exception("Version strings should have equal number of parts: (" + sVer1 + "," + sVer2 + ")");
			}
			for ( int i = 0; i < arrVer1.Length; i++ )
			{
				// int.Parse throws on parts that are empty or not numeric, such as those in "1..2"
				// or "1.2a".
				int iVer1 = int.Parse(arrVer1[i]);
				int iVer2 = int.Parse(arrVer2[i]);
				if ( iVer1 < iVer2 )
				{
					return -1;
				}
				else if ( iVer1 > iVer2 )
				{
					return 1;
				}
				// Continue to compare next part
			}
			return 0;
		}
	}
}
