/*
 * Shows a message and a progress bar for background work. Each setter, when called off the UI
 * thread, queues itself onto that thread with BeginInvoke and returns without waiting, so calls
 * run in order but later. SetMaximum turns a negative maximum into 0, and SetProgress clamps into
 * the bar's range, so 150 with a maximum of 100 shows 100.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.main
{
	/// <summary>
	/// Progress window of the workers. Its methods may be called from any thread.
	/// </summary>
	internal class RepoScanDialog : Form
	{
		private Label lblMessage;
		private ProgressBar pbarProgress;
		private object argument;

		internal RepoScanDialog()
		{
			InitializeComponent();
			this.Icon = ResUtils.GetApplicationIcon();
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.pbarProgress = new ProgressBar();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.AutoEllipsis = true;
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(376, 20);
			// 
			// pbarProgress
			// 
			this.pbarProgress.Location = new Point(12, 40);
			this.pbarProgress.Size = new Size(376, 20);
			// 
			// RepoScanDialog
			// 
			this.ClientSize = new Size(400, 72);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.pbarProgress);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Globals.g_appName;
			this.ResumeLayout(false);
		}

		internal object Argument
		{
			get { return argument; }
			set { argument = value; }
		}

		internal void SetMaximum(int max)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<int>(SetMaximum), max);
				return;
			}
			pbarProgress.Maximum = Math.Max(max, 0);
		}

		internal void SetProgress(int value)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<int>(SetProgress), value);
				return;
			}
			pbarProgress.Value = Math.Max(pbarProgress.Minimum, Math.Min(value, pbarProgress.Maximum));
		}

		internal void SetMessage(string msg)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<string>(SetMessage), msg);
				return;
			}
			lblMessage.Text = msg;
		}

		internal void CloseDialog()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(CloseDialog));
				return;
			}
			Close();
		}
	}
}
