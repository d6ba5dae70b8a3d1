using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using melremex.navrepo.main;
using melremex.navrepo.projectmgr;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo
{
	internal static class Program
	{
		/// <summary>
		/// The start: one instance at a time; the mutex is owned by this (the UI) thread and
		/// handed to the main window, which releases it before a restart.
		/// </summary>
		[STAThread]
		internal static void Main()
		{
			bool bCreated;
			// Mono's named mutexes do not reach other processes; a lock on a file of the user folder
			// does, there and on Windows.
			using (Mutex appMutex = new Mutex(true, Globals.g_appName, out bCreated))
			using (FileStream lockFile = new FileStream(Globals.GetPersonalUserDir() + Path.DirectorySeparatorChar + "navrepo.lock",
				FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				if (!bCreated)
					return;
				// A restarted program may start before the old one has ended, so it waits a moment.
				for (int i = 0; ; i++)
				{
					try
					{
						lockFile.Lock(0, 1);
						break;
					}
					catch (IOException)
					{
						if (i == 50)
							return;
						Thread.Sleep(100);
					}
				}

				using (Stream config = typeof(Program).Assembly.GetManifestResourceStream("melremex.navrepo.log4net.config"))
				{
					XmlConfigurator.Configure(LogManager.GetRepository(typeof(Program).Assembly), config);
				}

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				ClientSettings.LoadSettings();
				Globals.PrjManager = new ProjectManager();
				Globals.PrjManager.LoadProjectsXml();

				MainFrame frame = new MainFrame(appMutex);
				Globals.mainForm = frame;
				// Mono sends the quit message to the main window of the loop, which may be gone by
				// then; a loop without one gets it, and ends once the main window is closed.
				ApplicationContext context = new ApplicationContext();
				Application.Idle += delegate { if (frame.IsDisposed) context.ExitThread(); };
				frame.Show();
				Application.Run(context);

				ClientSettings.SaveSettings();
				Globals.PrjManager.SaveProjectsXml();
			}
		}
	}
}
