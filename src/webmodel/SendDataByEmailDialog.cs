/*
 * Lets the user fill in recipient, subject and body, then passes them with the data file to Simple
 * MAPI's MAPISendMail, which opens the mail client's own send window and logs on with UI when
 * needed. SendMail builds the unmanaged message: the file descriptor and the optional recipient
 * descriptor are marshaled into HGlobal memory, which is released after the call whatever it
 * returns. The Send button acts on the returned code: a user abort keeps this dialog open
 * silently, any other non-zero code shows an error, and zero reports success and closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.webmodel
{
	/// <summary>
	/// Hands the prepared data file to the system's mail client (Simple MAPI), which shows the
	/// message with the file attached for sending.
	/// </summary>
	internal class SendDataByEmailDialog : Form
	{
		/// <summary>
		/// Field order and types mirror the Simple MAPI message structure, and the marshaler lays
		/// them out in this sequence, so reordering or retyping a field breaks the native call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiMessage
		{
			public int ulReserved;
			public string lpszSubject;
			public string lpszNoteText;
			public string lpszMessageType;
			public string lpszDateReceived;
			public string lpszConversationID;
			public int flFlags;
			public IntPtr lpOriginator;
			public int nRecipCount;
			public IntPtr lpRecips;
			public int nFileCount;
			public IntPtr lpFiles;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiRecipDesc
		{
			public int ulReserved;
			public int ulRecipClass;
			public string lpszName;
			public string lpszAddress;
			public int ulEIDSize;
			public IntPtr lpEntryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private class MapiFileDesc
		{
			public int ulReserved;
			public int flFlags;
			public int nPosition;
			public string lpszPathName;
			public string lpszFileName;
			public IntPtr lpFileType;
		}

		/// <summary>
		/// Ansi entry point of Simple MAPI; with a zero session handle it opens a session of its
		/// own for the call.
		/// </summary>
		[DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

		/// <summary>
		/// Recipient class, send flags and the two result codes that btnSend_Click tells apart.
		/// </summary>
		private const int MAPI_TO = 1;
		private const int MAPI_LOGON_UI = 0x1;
		private const int MAPI_DIALOG = 0x8;
		private const int MAPI_USER_ABORT = 1;
		private const int MAPI_E_LOGIN_FAILURE = 3;

		private string sDataFile;
		private Label lblTo;
		private TextBox txtTo;
		private Label lblSubject;
		private TextBox txtSubject;
		private TextBox txtText;
		private Button btnSend;
		private Button btnCancel;

		internal SendDataByEmailDialog(string sDataFile)
		{
			this.sDataFile = sDataFile;
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
			txtSubject.Text = LangUtils.GetResString("sendDataEmailSubject");
			txtText.Text = LangUtils.GetResString("sendDataEmailText");
		}

		private void InitializeComponent()
		{
			this.lblTo = new Label();
			this.txtTo = new TextBox();
			this.lblSubject = new Label();
			this.txtSubject = new TextBox();
			this.txtText = new TextBox();
			this.btnSend = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// lblTo
			// 
			this.lblTo.Location = new Point(12, 15);
			this.lblTo.Size = new Size(80, 20);
			this.lblTo.Text = "To:";
			// 
			// txtTo
			// 
			this.txtTo.Location = new Point(96, 12);
			this.txtTo.Size = new Size(392, 20);
			this.txtTo.TabIndex = 0;
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new Point(12, 41);
			this.lblSubject.Size = new Size(80, 20);
			this.lblSubject.Text = "Subject:";
			// 
			// txtSubject
			// 
			this.txtSubject.Location = new Point(96, 38);
			this.txtSubject.Size = new Size(392, 20);
			this.txtSubject.TabIndex = 1;
			// 
			// txtText
			// 
			this.txtText.Location = new Point(12, 66);
			this.txtText.Multiline = true;
			this.txtText.ScrollBars = ScrollBars.Vertical;
			this.txtText.Size = new Size(476, 180);
			this.txtText.TabIndex = 2;
			// 
			// btnSend
			// 
			this.btnSend.Location = new Point(332, 258);
			this.btnSend.Size = new Size(75, 25);
			this.btnSend.TabIndex = 3;
			this.btnSend.Text = "&Send";
			this.btnSend.Click += new EventHandler(this.btnSend_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(413, 258);
			this.btnCancel.Size = new Size(75, 25);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// SendDataByEmailDialog
			// 
			this.AcceptButton = this.btnSend;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(500, 295);
			this.Controls.Add(this.lblTo);
			this.Controls.Add(this.txtTo);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.txtSubject);
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Send Data by E-mail";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnSend_Click(object sender, EventArgs e)
		{
			try
			{
				// Handle is passed as the parent window, so the mail client's dialog is owned by
				// this form.
				int iResult = SendMail(Handle, txtTo.Text.Trim(), txtSubject.Text, txtText.Text, sDataFile);
				// The user closing the mail client's window is no failure; this dialog stays open.
				if (iResult == MAPI_USER_ABORT)
				{
					return;
				}
				if (iResult != 0)
				{
					MessageBox.Show(LangUtils.GetResString(iResult == MAPI_E_LOGIN_FAILURE ? "sendDataEmailLogonFailed" : "sendDataEmailSendFailed"),
						Globals.g_appName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				MessageBox.Show(LangUtils.GetResString("sendDataEmailSuccess"), Globals.g_appName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Close();
			}
			catch (Exception l_ex)
			{
				Globals.ShowError(l_ex);
			}
		}

		/// <summary>
		/// Sends the file through MAPISendMail, to sTo when given, and returns its result code.
		/// </summary>
		internal static int SendMail(IntPtr hWnd, string sTo, string sSubject, string sText, string sFile)
		{
			MapiMessage msg = new MapiMessage();
			msg.lpszSubject = sSubject;
			msg.lpszNoteText = sText;

			MapiFileDesc file = new MapiFileDesc();
			// A position of -1 tells MAPI not to place the attachment inside the note text.
			file.nPosition = -1;
			file.lpszPathName = sFile;
			file.lpszFileName = Path.GetFileName(sFile);
			msg.nFileCount = 1;
			// The message holds only a pointer, so the descriptor is copied into unmanaged memory;
			// false because the block is fresh and has no old strings to free.
			msg.lpFiles = Marshal.AllocHGlobal(Marshal.SizeOf(file));
			Marshal.StructureToPtr(file, msg.lpFiles, false);

			// An empty address leaves nRecipCount 0 and lpRecips zero, so the mail window opens
			// with no recipient filled in.
			if (sTo.Length > 0)
			{
				MapiRecipDesc recip = new MapiRecipDesc();
				recip.ulRecipClass = MAPI_TO;
				recip.lpszName = sTo;
				// The SMTP: prefix makes MAPI take the text as a literal address instead of
				// resolving it as a name.
				recip.lpszAddress = "SMTP:" + sTo;
				msg.nRecipCount = 1;
				msg.lpRecips = Marshal.AllocHGlobal(Marshal.SizeOf(recip));
				Marshal.StructureToPtr(recip, msg.lpRecips, false);
			}

			try
			{
				return MAPISendMail(IntPtr.Zero, hWnd, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
			}
			finally
			{
				// DestroyStructure frees the strings that StructureToPtr allocated, before the
				// block itself is freed.
				Marshal.DestroyStructure(msg.lpFiles, typeof(MapiFileDesc));
				Marshal.FreeHGlobal(msg.lpFiles);
				// lpRecips stays zero when no recipient was given, so only a block that was
				// allocated is released.
				if (msg.lpRecips != IntPtr.Zero)
				{
					Marshal.DestroyStructure(msg.lpRecips, typeof(MapiRecipDesc));
					Marshal.FreeHGlobal(msg.lpRecips);
				}
			}
		}
	}
}
