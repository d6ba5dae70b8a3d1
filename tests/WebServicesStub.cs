using System;
using System.Diagnostics;
using System.IO;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// Runs stubs/webservices/webservices.py on a free loopback port with a temp copy of its sample
	/// data folder. The program reaches it as its HTTP proxy.
	/// </summary>
	public class WebServicesStub : IDisposable
	{
		private Process process;

		internal string DataDir { get; private set; }
		internal string ProxyUri { get; private set; }

		public WebServicesStub()
		{
			string sStubDir = Path.Combine(TestEnvironment.RepoRoot, "stubs", "webservices");
			DataDir = Path.Combine(Path.GetTempPath(), "navrepo-ws-" + Guid.NewGuid().ToString("N"));
			foreach (string sFile in Directory.GetFiles(Path.Combine(sStubDir, "data"), "*", SearchOption.AllDirectories))
			{
				string sTarget = DataDir + sFile.Substring(Path.Combine(sStubDir, "data").Length);
				Directory.CreateDirectory(Path.GetDirectoryName(sTarget));
				File.Copy(sFile, sTarget);
			}

			ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(sStubDir, "webservices.py") + "\" 0 \"" + DataDir + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			process = Process.Start(info);
			process.ErrorDataReceived += delegate { };
			process.BeginErrorReadLine();
			// The first line is the port, printed once the server listens.
			ProxyUri = "http://127.0.0.1:" + process.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			process.Kill();
			process.WaitForExit();
			Directory.Delete(DataDir, true);
		}
	}
}
