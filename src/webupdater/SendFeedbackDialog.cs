/*
 * Collects a reply address and a message, shows the exception's full text read-only when one is
 * given, and on Send passes both together with the original message and exception to
 * SendFeedbackAction. Send is virtual so a subclass can send something else through the same form.
 * The address is stored as the default for next time only after a send succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.webupdater
{
	/// <summary>
	/// Sends a message, and the error the dialog was opened for, to the feedback service.
	/// </summary>
	internal class SendFeedbackDialog : Form
	{
		private Label lblEmail;
		private TextBox txtEmail;
		private Label lblMessage;
		private TextBox txtMessage;
		private Label lblError;
		private TextBox txtError;
		private Button btnSend;
		private Button btnCancel;
		private string sError;
		private Exception exError;

		internal SendFeedbackDialog(string sEmail, string sMessage, Exception ex)
		{
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			// sError keeps the message the dialog was opened with, which is sent alongside
			// whatever the user edits it into.
			this.sError = sMessage != null ? sMessage : string.Empty;
			this.exError = ex;
			txtEmail.Text = (sEmail != null && sEmail.Length > 0) ? sEmail : AppSettings.FeedbackEmail;
			txtMessage.Text = sMessage;
			// Send stays disabled while the message is blank or whitespace; txtMessage_TextChanged
			// keeps this in step as the user types.
			btnSend.Enabled = txtMessage.Text.Trim().Length > 0;
			if (ex != null)
			{
				txtError.Text = ex.ToString();
			}
			else
			{
				// Without an exception the message box takes the room of the error box.
				lblError.Visible = false;
				txtError.Visible = false;
				// The message box stretches down to where the error box ended: from top 66 to
				// bottom 356 it grows from 150 to 290 pixels.
				txtMessage.Height = txtError.Bottom - txtMessage.Top;
			}
		}

		private void InitializeComponent()
		{
			this.lblEmail = new Label();
			this.txtEmail = new TextBox();
			this.lblMessage = new Label();
			this.txtMessage = new TextBox();
			this.lblError = new Label();
			this.txtError = new TextBox();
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
			this.txtMessage.Size = new Size(476, 150);
			this.txtMessage.TabIndex = 1;
			this.txtMessage.TextChanged += new EventHandler(this.txtMessage_TextChanged);
			// 
			// lblError
			// 
			this.lblError.Location = new Point(12, 224);
			this.lblError.Size = new Size(476, 20);
			this.lblError.Text = "Error:";
			// 
			// txtError
			// 
			this.txtError.Location = new Point(12, 246);
			this.txtError.Multiline = true;
			this.txtError.ReadOnly = true;
			this.txtError.ScrollBars = ScrollBars.Both;
			this.txtError.Size = new Size(476, 110);
			this.txtError.TabIndex = 2;
			this.txtError.WordWrap = false;
			// 
			// btnSend
			// 
			this.btnSend.Location = new Point(332, 368);
			this.btnSend.Size = new Size(75, 25);
			this.btnSend.TabIndex = 3;
			this.btnSend.Text = "&Send";
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(413, 368);
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// SendFeedbackDialog
			// 
			this.AcceptButton = this.btnSend;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(500, 405);
			this.Controls.Add(this.lblEmail);
			this.Controls.Add(this.txtEmail);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtMessage);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Send Feedback";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void txtMessage_TextChanged(object sender, EventArgs e)
		{
			btnSend.Enabled = txtMessage.Text.Trim().Length > 0;
		}

		protected virtual void Send(string sEmail, string sMessage)
		{
			SendFeedbackAction.SendFeedback(sEmail, sMessage, sError, exError);
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			// An error while sending is shown with OK only, so the error box does not open this
			// dialog again.
			bool bSkipFeedback = Globals.SkipFeedbackOnError;
			try
			{
				Send(txtEmail.Text.Trim(), txtMessage.Text);
				// The address is saved only after Send returned without throwing.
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
				// The previous flag is restored whether sending failed or not, so later error
				// boxes behave as before.
				Globals.SkipFeedbackOnError = bSkipFeedback;
			}
		}
	}
}
