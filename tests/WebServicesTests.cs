/*
 * Integration tests that point the program's web service clients at the stub server from the
 * shared fixture and check what arrives on each side. The constructor reloads client settings and
 * sets the proxy setting to the fixture's address. xUnit builds a new instance of this class for
 * each test, so the proxy setting is reset before every test. The tests that read files under the
 * received folder use the fixture's data folder, which all tests in the class share. RunTracker
 * drives the tracker on the test thread by pumping messages until a notice arrives or time runs
 * out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;
using melremex.navrepo.service.update;
using melremex.navrepo.settings;
using melremex.navrepo.tools;
using melremex.navrepo.tracker;
using melremex.navrepo.webupdater;
using melremex.navrepo.webupdater.manuals;

namespace melremex.navrepo.tests
{
	public class WebServicesTests : IClassFixture<WebServicesStub>
	{
		private WebServicesStub stub;

		public WebServicesTests(WebServicesStub stub)
		{
			this.stub = stub;
			ClientSettings.LoadSettings();
			ClientSettings.SetClientSetting("httpProxyUri", stub.ProxyUri);
		}

		[Fact]
		public void CheckForUpdates_ReturnsLatestVersion_AndItsFileLandsInTemp()
		{
			CheckForUpdates ws = new CheckForUpdates();
			ws.Proxy = new WebProxy(stub.ProxyUri);
			// The decoded reply is a pipe-separated list: item 1 holds the version and item 5 the
			// download link.
			string[] items = StringUtils.DecodeBase64(ws.GetVersionInfo(5, 7, "order|mac|host|1.0.0.0|en")).Split('|');
			Assert.Equal("1.0.1.0", items[1]);

			FileDownloader downloader = new FileDownloader(items[5], Globals.GetAppTempDir(true));
			downloader.ProxyUri = stub.ProxyUri;
			string sFile = downloader.StartDownload();
			Assert.Equal(Path.Combine(Globals.GetAppTempDir(true), "navrepo-setup.html"), sFile);
			Assert.True(File.Exists(sFile));
		}

		[Fact]
		public void Tracker_RaisesNotice_ForNewerVersion()
		{
			Assert.Equal("101", RunTracker(30)[0]);
		}

		[Fact]
		public void Tracker_StaysQuiet_WhenServerIsStopped()
		{
			// Disposing the new stub kills its process, so the proxy setting ends up pointing at a
			// port with nothing listening.
			using (WebServicesStub stopped = new WebServicesStub())
			{
				ClientSettings.SetClientSetting("httpProxyUri", stopped.ProxyUri);
			}
			Assert.Null(RunTracker(3));
		}

		[Fact]
		public void SendFeedback_LandsInServerFolder()
		{
			SendFeedbackAction.SendFeedback("user@example.com", "Commit button does nothing", string.Empty, null);
			string sReceived = File.ReadAllText(Directory.GetFiles(Path.Combine(stub.DataDir, "received"), "feedback-*")[0]);
			Assert.Contains("e-mail: user@example.com", sReceived);
			Assert.Contains("Commit button does nothing", sReceived);
		}

		[Fact]
		public void SendLogFile_SendsTheZippedLog()
		{
			// The log is open for the program's logger once a test has started it.
			string sLog = Path.Combine(Globals.GetPersonalLogDir(), "navrepo.log");
			if (!File.Exists(sLog))
				File.WriteAllText(sLog, "a line of the log\n");
			// This test may create the log when it is missing, so SendLogFile has a file to zip
			// and send.
			Assert.True(SendFeedbackAction.SendLogFile("user@example.com", "The scan hangs"));
			string sReceived = Path.Combine(stub.DataDir, "received");
			Assert.Contains("log file: navrepo.log", File.ReadAllText(Directory.GetFiles(sReceived, "log-*.txt")[0]));
			int iObjs;
			Assert.Equal(1, ZipUtils.CountZipFiles(Directory.GetFiles(sReceived, "log-*.zip")[0], out iObjs));
		}

		[Fact]
		public void SendLogFile_SendsNothing_WithoutALogFile()
		{
			string sLog = Path.Combine(Globals.GetPersonalLogDir(), "navrepo.log");
			string sReceived = Path.Combine(stub.DataDir, "received");
			Directory.CreateDirectory(sReceived);
			// The received folder is shared with the other tests, so the count is taken first and
			// only the difference is checked.
			int iSent = Directory.GetFiles(sReceived, "log-*").Length;
			// An empty log is created when needed so the move below cannot fail on a missing file.
			if (!File.Exists(sLog))
				File.WriteAllText(sLog, string.Empty);
			File.Move(sLog, sLog + ".away");
			try
			{
				Assert.False(SendFeedbackAction.SendLogFile("user@example.com", "The scan hangs"));
			}
			finally
			{
				// The finally block restores the log even if the assertion fails, so later tests
				// still find it.
				File.Move(sLog + ".away", sLog);
			}
			Assert.Equal(iSent, Directory.GetFiles(sReceived, "log-*").Length);
		}

		[Fact]
		public void CompareVersions_ComparesPartsAsNumbers()
		{
			// A string comparison would put "10" before "9". This result shows each part is
			// compared as a number.
			Assert.True(Globals.CompareVersions("1.0.9.0", "1.0.10.0") < 0);
			Assert.Equal(0, Globals.CompareVersions("1.0.1.0", "1.0.1.0"));
			// Assert.Throws needs exactly Exception, not a subclass, for versions with different
			// part counts.
			Assert.Throws<Exception>(() => Globals.CompareVersions("1.0", "1.0.1.0"));
		}

		[Fact]
		public void ManualsList_IsDownloadedAndRead()
		{
			// Assert.Single fails unless the parsed list holds exactly one manual, and then
			// returns that manual.
			ManualData manual = Assert.Single(ManualUtils.GetManualsList(FileDownloader.GetServiceContent("manuals", true)));
			Assert.Equal("User manual", manual.Description);
			Assert.Equal("http://www.updates.example/download/manuals/navrepo-manual.html", manual.DownloadLink);
		}

		/// <summary>
		/// Runs the tracker for up to iSeconds, pumping this thread's messages, and returns the
		/// notice's data list, or null when none came.
		/// </summary>
		private static System.Collections.ArrayList RunTracker(int iSeconds)
		{
			System.Collections.ArrayList alData = null;
			Control control = new Control();
			// Reading Handle creates the control's window handle on this thread before the tracker
			// is given the control.
			IntPtr hHandle = control.Handle;
			TrackerController tracker = new TrackerController(control);
			tracker.newUpdatesAvailableHandler = delegate (object sender, ListEventArgs e) { alData = e.DataList; };
			tracker.StartTracker();
			Stopwatch watch = Stopwatch.StartNew();
			while (alData == null && watch.Elapsed.TotalSeconds < iSeconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			tracker.StopTracker();
			// Messages are pumped until the tracker reports it is no longer alive, then the
			// control is disposed.
			while (tracker.IsTrackerAlive())
			{
				Application.DoEvents();
			}
			control.Dispose();
			return alData;
		}
	}
}
