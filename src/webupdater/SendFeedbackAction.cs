/*
 * Sends diagnostic data to the Feedback web service. SendFeedback and SendLogFile build their
 * payload the same way. The stored order number is joined by '|' with the local IP, host name,
 * assembly version and original language. The user's message is capped at 5000 characters and then
 * followed by OS, user and database details. SendFeedback sends an error text. SendLogFile zips a
 * temporary copy of the personal log, sends it as base64, deletes the zip, and returns whether
 * zipping succeeded.
 */
using System;
using System.IO;
using System.Reflection;
using melremex.navrepo.database;
using melremex.navrepo.service.feedback;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater {
	internal class SendFeedbackAction {

        internal static void SendFeedback(string sEmail, string sFeedbackMessage, string sErrorMessage, Exception exToSend) {
			long iProVendorID = AppSettings.ProVendorID;
			// '|' separates the fields appended below, so it is blanked here: "A|B " becomes "A
			// B", then "A B|ip|host|version|lang".
			string sProOrderNo = AppSettings.ProOrderNo.Replace('|', ' ').Trim();

			string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			sProOrderNo += "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|" + sVersion + "|" + LangUtils.OriginalLang;

			// The cap applies before the local info is appended, so the final message can be
			// longer than 5000 characters.
			string sFeedbackMessage_Final = sFeedbackMessage.Length > 5000 ? sFeedbackMessage.Substring(0, 5000) : sFeedbackMessage;
			string sErrorMessage_Final = sErrorMessage.Length > 5000 ? sErrorMessage.Substring(0, 5000) : sErrorMessage;

			DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
			String sAppendLocalInfo = "OS: " + WinUtils.GetOSName() + ", User logged: " + NetUtils.GetHostAndUser();
			// With no database info, the appended block ends with an empty line.
			sAppendLocalInfo += "\r\n" + (dbInfo != null ? dbInfo.ToString() : string.Empty);

			sFeedbackMessage_Final = sFeedbackMessage_Final + "\r\n\r\n" + sAppendLocalInfo;

			Feedback fbService = new Feedback();
			System.Net.IWebProxy webProxy = NetUtils.GetWebProxy();
			// The service keeps its own proxy setting unless NetUtils returns one.
			if (webProxy != null) {
				fbService.Proxy = webProxy;
			}
			var sFeedbackMsgBytes64 = StringUtils.EncodeBase64(sFeedbackMessage_Final.Trim());
			// When an exception is given, its full ToString text is sent uncapped in place of the
			// error message.
			var sErrorMsgBytes64 = StringUtils.EncodeBase64(exToSend != null ? exToSend.ToString() : sErrorMessage_Final);
			fbService.SendFeedback(5, iProVendorID, sProOrderNo, sEmail, sFeedbackMsgBytes64, sErrorMsgBytes64);
		}

		internal static bool SendLogFile(string sEmail, string sFeedbackMessage) {
			long iProVendorID = AppSettings.ProVendorID;
			string sProOrderNo = AppSettings.ProOrderNo.Replace('|', ' ').Trim();
			string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			sProOrderNo += "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|" + sVersion + "|" + LangUtils.OriginalLang;

			string sFeedbackMessage_Final = sFeedbackMessage.Length > 5000 ? sFeedbackMessage.Substring(0, 5000) : sFeedbackMessage;

			DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
            String strAppendLocalInfo = "OS: " + WinUtils.GetOSName() + ", User logged: " + NetUtils.GetHostAndUser();
			strAppendLocalInfo += "\r\n" + (dbInfo != null ? dbInfo.ToString() : string.Empty);

			sFeedbackMessage_Final = sFeedbackMessage_Final + "\r\n\r\n" + strAppendLocalInfo;

			String sLogFileName = Globals.GetPersonalLogDir() + Path.DirectorySeparatorChar + "navrepo.log";
			// Without a log file, nothing is sent and the result is false.
			if (!File.Exists(sLogFileName)) {
				return false;
			}

            string sLogFileCopy = Globals.GetAppTempDir(true) + Path.DirectorySeparatorChar + Path.GetFileName(sLogFileName);
			// The log is zipped from a copy in the temp directory; overwrite is true, so a copy
			// left by an earlier call is replaced.
			File.Copy(sLogFileName, sLogFileCopy, true);
			string sCompressedFile = Globals.GetAppTempDir(true) + Path.DirectorySeparatorChar + FileUtils.GetFileNameNoExt(sLogFileCopy) + ".zip";
			bool bZipResult = ZipUtils.ZipSingleFile(sLogFileCopy, sCompressedFile, null);

			Feedback fbService = new Feedback();
			System.Net.IWebProxy webProxy = NetUtils.GetWebProxy();
			if (webProxy != null) {
				fbService.Proxy = webProxy;
			}
			var sFeedbackMsgBytes64 = StringUtils.EncodeBase64(sFeedbackMessage_Final.Trim());
			// If zipping fails, the request is still sent, with an empty log, and the method
			// returns false.
			string sLogFileAsB64 = bZipResult ? Convert.ToBase64String(File.ReadAllBytes(sCompressedFile)) : String.Empty;
			fbService.SendLog(5, iProVendorID, sProOrderNo, sEmail, sFeedbackMsgBytes64, sLogFileAsB64, Path.GetFileName(sLogFileName));

			try {
				// A failed delete is only logged, so it does not change the result.
				File.Delete(sCompressedFile);
			} catch (Exception ex) {
				Globals.LogError(ex);
			}

			return bZipResult;
		}
	}
}
