using System;
using System.Diagnostics;
using System.IO;
using Xunit;

// The program keeps static state (Globals, settings, the main form), so test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace melremex.navrepo.tests
{
	/// <summary>
	/// One USERPROFILE for the whole test run: Globals caches the folder it reads from it.
	/// Every test class touches UserProfile before the program's code.
	/// </summary>
	internal static class TestEnvironment
	{
		internal static readonly string UserProfile = CreateUserProfile();

		// xunit shadow-copies the test assembly, so the path starts from the folder it was built into.
		internal static readonly string RepoRoot = Path.GetFullPath(Path.Combine(
			AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

		private static string CreateUserProfile()
		{
			string sDir = Path.Combine(Path.GetTempPath(), "navrepo-tests-" + Process.GetCurrentProcess().Id);
			Directory.CreateDirectory(sDir);
			Environment.SetEnvironmentVariable("USERPROFILE", sDir);
			return sDir;
		}
	}
}
