using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Drives the program's windows from a test: waits for them and clicks their buttons and menu
	/// items on their own thread.
	/// </summary>
	internal static class UiDriver
	{
		internal static T WaitFor<T>(Func<T> get) where T : class
		{
			for (int i = 0; i < 300; i++)
			{
				T t = get();
				if (t != null) return t;
				Thread.Sleep(100);
			}
			throw new TimeoutException();
		}

		internal static void Click(Form form, string sName)
		{
			form.Invoke(new MethodInvoker(() =>
			{
				object item = form.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
				if (item is Button)
					((Button)item).PerformClick();
				else
					((ToolStripItem)item).PerformClick();
			}));
		}
	}
}
