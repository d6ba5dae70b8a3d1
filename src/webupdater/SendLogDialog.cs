using System;
using System.IO;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater
{
	/// <summary>
	/// Sends the zipped log file with a message to the feedback service.
	/// </summary>
	internal class SendLogDialog : SendFeedbackDialog
	{
		internal SendLogDialog(string sMessage) : base(null, sMessage, null)
		{
			this.Text = "Send Log File";
		}

		protected override void Send(string sEmail, string sMessage)
		{
			string sLogFile = Globals.GetPersonalLogDir() + Path.DirectorySeparatorChar + "navrepo.log";
			// False with the log file missing means nothing was sent.
			if (!SendFeedbackAction.SendLogFile(sEmail, sMessage) && !File.Exists(sLogFile))
			{
				throw new FileNotFoundException(null, sLogFile);
			}
		}
	}
}
