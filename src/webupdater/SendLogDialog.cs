using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater
{
	/// <summary>
	/// Sends the zipped log file with a message to the feedback service.
	/// </summary>
	internal class SendLogDialog : Form
	{
		private Label lblEmail;
		private TextBox txtEmail;
		private Label lblMessage;
		private TextBox txtMessage;
		private Button btnSend;
		private Button btnCancel;

		internal SendLogDialog(string sMessage)
		{
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			txtEmail.Text = AppSettings.FeedbackEmail;
			txtMessage.Text = sMessage;
		}

		private void InitializeComponent()
		{
			this.lblEmail = new Label();
			this.txtEmail = new TextBox();
			this.lblMessage = new Label();
			this.txtMessage = new TextBox();
			this.btnSend = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lblEmail
			// 
			this.lblEmail.Location = new Point(12, 15);
			this.lblEmail.Size = new Size(80, 20);
			this.lblEmail.Text = "E-mail:";
			// 
			// txtEmail
			// 
			this.txtEmail.Location = new Point(96, 12);
			this.txtEmail.Size = new Size(392, 20);
			this.txtEmail.TabIndex = 0;
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new Point(12, 44);
			this.lblMessage.Size = new Size(476, 20);
			this.lblMessage.Text = "Message:";
			// 
			// txtMessage
			// 
			this.txtMessage.Location = new Point(12, 66);
			this.txtMessage.Multiline = true;
			this.txtMessage.ScrollBars = ScrollBars.Vertical;
			this.txtMessage.Size = new Size(476, 180);
			this.txtMessage.TabIndex = 1;
			// 
			// btnSend
			// 
			this.btnSend.Location = new Point(332, 258);
			this.btnSend.Size = new Size(75, 25);
			this.btnSend.TabIndex = 2;
			this.btnSend.Text = "&Send";
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(413, 258);
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// SendLogDialog
			// 
			this.AcceptButton = this.btnSend;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(500, 295);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Send Log File";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			// An error while sending is shown with OK only, so the error box does not open the
			// feedback dialog.
			bool bSkipFeedback = Globals.SkipFeedbackOnError;
			try
			{
				string sLogFile = Globals.GetPersonalLogDir() + Path.DirectorySeparatorChar + "navrepo.log";
				// False with the log file missing means nothing was sent.
				if (!SendFeedbackAction.SendLogFile(txtEmail.Text.Trim(), txtMessage.Text) && !File.Exists(sLogFile))
				{
					throw new FileNotFoundException(null, sLogFile);
				}
				AppSettings.FeedbackEmail = txtEmail.Text.Trim();
				MessageBox.Show(LangUtils.GetResString("feedbackSentSuccess"), Globals.g_appName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
			catch (Exception ex)
			{
				Globals.SkipFeedbackOnError = true;
				Globals.ShowError(ex);
			}
			finally
			{
				Globals.SkipFeedbackOnError = bSkipFeedback;
			}
		}
	}
}
