/*
 * Declares the main window's fields shared across its partial files: startup objects, tree and
 * grid state, and flags. The worker-progress flag is volatile, so other threads read its latest
 * value.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using melremex.navrepo.projectmgr;
using melremex.navrepo.tools;
using melremex.navrepo.tracker;

namespace melremex.navrepo.main
{
	public partial class MainFrame
	{
		private Mutex appMutex;
		private ProjectManager projectManager;
		private SplashFrame splash;
		private TrackerController tracker;
		private bool bFirstActivate = false;
		private bool bFrameInitialized = false;
		private bool bOwnAction = false;
		private volatile bool bWorkerProgress = false;
		private DataGridComparer columnSorter;
		private DateTime dtUpdateStatRefresh = DateTime.Now;
		private TreeNode nodeClicked;
		private TreeNode nodeOutputClicked;
	}
}
