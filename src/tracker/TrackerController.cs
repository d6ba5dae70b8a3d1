/*
 * Runs a tracker on one background thread and lets callers start it, signal it to stop, and ask
 * whether it is running. StartTracker resets both manual-reset events and starts a thread. That
 * thread builds a TrackerThread with both events, this controller and the UI control, and runs it.
 * When Run returns, the thread clears trackerThread, which IsTrackerAlive reports on.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace melremex.navrepo.tracker {
	class TrackerController {
		internal NewUpdatesAvailableHandler newUpdatesAvailableHandler = null;
		internal TrackerFinishedHandler    trackerFinishedHandler = null;
		Control control;

		private ManualResetEvent m_EventStopThread;
		private ManualResetEvent m_EventThreadStopped;
		private Thread           trackerThread;

		internal TrackerController(Control control) {
			this.control = control;
			this.m_EventStopThread = new ManualResetEvent(false);
			this.m_EventThreadStopped = new ManualResetEvent(false);
		}

		internal void StartTracker() {
			// Only one tracker at a time: a new start throws until the running TrackerThread.Run
			// returns and clears the field.
			if (trackerThread != null) {
				throw new Exception("Please stop the previous tracker first!");
			}
			m_EventStopThread.Reset();
			m_EventThreadStopped.Reset();

			trackerThread = new Thread(new ThreadStart(this.TrackerThreadFunction));
			trackerThread.Name = "NavRepo Services";
			// The worker copies the caller's culture settings so that formatting and UI text on it
			// match the starting thread.
			trackerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
			trackerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
			trackerThread.Start();
		}

		internal void StopTracker() {
			if (trackerThread != null) {
				// Only sets the stop event and returns at once; trackerThread stays set until Run
				// returns.
				m_EventStopThread.Set();
			}
		}

		internal bool IsTrackerAlive() {
			return (trackerThread != null);
		}

		private void TrackerThreadFunction() {
			TrackerThread localThread = new TrackerThread(this.m_EventStopThread, this.m_EventThreadStopped, this, control);
			localThread.Run();
			trackerThread = null;
		}
	}
}
