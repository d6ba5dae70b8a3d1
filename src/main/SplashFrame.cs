/*
 * Shows a borderless, centred window with the application name and the executing assembly's
 * version. In about mode, clicks on the form or either label and key presses all close it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using melremex.navrepo.tools;

namespace melremex.navrepo.main
{
	/// <summary>
	/// The splash window at start; in about mode a dialog that any click or key closes.
	/// </summary>
	internal class SplashFrame : Form
	{
		private Label lblName;
		private Label lblVersion;

		internal SplashFrame(bool bAboutMode)
		{
			// Must run first: it creates the labels that the next lines fill.
			InitializeComponent();
			Version ver = Assembly.GetExecutingAssembly().GetName().Version;
			lblName.Text = Globals.g_appName;
			lblVersion.Text = ver.ToString();
			if (bAboutMode)
			{
				this.Click += new EventHandler(this.SplashFrame_Close);
				lblName.Click += new EventHandler(this.SplashFrame_Close);
				lblVersion.Click += new EventHandler(this.SplashFrame_Close);
				// KeyPreview, set in InitializeComponent, makes the form get KeyDown before its
				// child controls do.
				this.KeyDown += new KeyEventHandler(this.SplashFrame_Close);
			}
		}

		private void InitializeComponent()
		{
			this.lblName = new Label();
			this.lblVersion = new Label();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new Font(FontFamily.GenericSansSerif, 18F, FontStyle.Bold);
			this.lblName.Location = new Point(20, 40);
			this.lblName.Size = new Size(320, 36);
			this.lblName.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new Point(20, 90);
			this.lblVersion.Size = new Size(320, 20);
			this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// SplashFrame
			// 
			this.BackColor = Color.White;
			this.ClientSize = new Size(360, 160);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblVersion);
			this.FormBorderStyle = FormBorderStyle.None;
			this.KeyPreview = true;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = Globals.g_appName;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// One handler serves both event types, because KeyEventArgs derives from EventArgs.
		/// </summary>
		private void SplashFrame_Close(object sender, EventArgs e)
		{
			Close();
		}
	}
}
