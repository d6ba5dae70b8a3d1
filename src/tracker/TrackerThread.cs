using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using melremex.navrepo.service.update;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tracker
{
	/// <summary>
	/// The services thread: asks the update service for the latest version at start and once a
	/// day after that, and tells the form when a newer one is out. A failed check is only logged.
	/// </summary>
	internal class TrackerThread
	{
		private static readonly TimeSpan checkInterval = TimeSpan.FromDays(1);

		private ManualResetEvent evStop;
		private ManualResetEvent evStopped;
		private TrackerController controller;
		private Control control;

		internal TrackerThread(ManualResetEvent evStop, ManualResetEvent evStopped, TrackerController controller, Control control)
		{
			this.evStop = evStop;
			this.evStopped = evStopped;
			this.controller = controller;
			this.control = control;
		}

		internal void Run()
		{
			// A background thread never keeps the program alive after the main window is gone.
			Thread.CurrentThread.IsBackground = true;
			try
			{
				do
				{
					CheckForUpdates();
				}
				while (!evStop.WaitOne(checkInterval));
			}
			finally
			{
				evStopped.Set();
			}
		}

		private void CheckForUpdates()
		{
			try
			{
				CheckForUpdates ws = new CheckForUpdates();
				System.Net.IWebProxy proxy = NetUtils.GetWebProxy();
				if (proxy != null) { ws.Proxy = proxy; }

				string sVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				string sOrderNo = AppSettings.ProOrderNo.Replace('|', ' ').Trim();
				sOrderNo += "|" + NetUtils.GetLocalHostIP() + "|" + NetUtils.GetLocalHostName() + "|" + sVersion + "|" + LangUtils.OriginalLang;

				string sResult = ws.GetVersionInfo(Globals.g_appPeID, AppSettings.ProVendorID, sOrderNo);
				if (sResult == null || sResult.Length == 0)
					return;
				// The answer is "id|version|...": the update dialog shows the rest, the form
				// needs the version's ID.
				string[] items = StringUtils.DecodeBase64(sResult).Split('|');
				if (items.Length < 2 || Globals.CompareVersions(sVersion, items[1]) >= 0)
					return;

				NewUpdatesAvailableHandler handler = controller.newUpdatesAvailableHandler;
				if (handler != null && !evStop.WaitOne(0))
				{
					control.Invoke(handler, controller, new ListEventArgs(new ArrayList(new object[] { items[0] })));
				}
			}
			catch (Exception ex)
			{
				Globals.LogError(ex);
			}
		}
	}
}
