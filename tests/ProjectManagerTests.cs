/*
 * Tests the project list that ProjectManager keeps in the personal user folder. The current
 * database from settings.xml is added ahead of the existing projects and survives a save and load.
 * Moves stop at the ends of the list. Deleting a project also removes its settings file. The
 * constructor requires TestEnvironment.UserProfile, so the files are written into the test
 * profile.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using melremex.navrepo.projectmgr;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

namespace melremex.navrepo.tests
{
	/// <summary>
	/// The remembered projects of the Project Manager (job 6).
	/// </summary>
	public class ProjectManagerTests
	{
		public ProjectManagerTests()
		{
			Assert.NotNull(TestEnvironment.UserProfile);
		}

		private static ProjectData NewProject(string sDatabase)
		{
			ProjectData prj = new ProjectData();
			prj.Server = "srv";
			prj.Database = sDatabase;
			prj.Company = string.Empty;
			// The config file is named after the database, so every project gets its own file in
			// the personal folder.
			prj.ConfigFile = "settings-" + sDatabase + ".xml";
			return prj;
		}

		[Fact]
		public void CurrentProjectIsSavedAndLoadedBack()
		{
			string sDir = Globals.GetPersonalUserDir();
			// The settings name database Sales and company Main, which ToString shows as "Sales -
			// Main".
			File.WriteAllText(Path.Combine(sDir, "settings.xml"),
				"<settings><database server=\"srv\" database=\"Sales\" company=\"Main\"/></settings>");
			ClientSettings.LoadSettings();

			ProjectManager pm = new ProjectManager();
			pm.Projects.Add(NewProject("Other"));
			// The current project goes ahead of "Other", and after saving a config file exists for
			// it.
			pm.AddCurrentProject();
			pm.SaveProjectsXml();

			ProjectManager pmLoaded = new ProjectManager();
			pmLoaded.LoadProjectsXml();
			Assert.Equal(new[] { "Sales - Main", "Other" }, pmLoaded.Projects.ConvertAll(p => p.ToString()));
			Assert.True(File.Exists(Path.Combine(sDir, pmLoaded.Projects[0].ConfigFile)));
		}

		[Fact]
		public void MoveStopsAtTheEnds()
		{
			ProjectManager pm = new ProjectManager();
			ProjectData prjA = NewProject("A");
			ProjectData prjB = NewProject("B");
			pm.Projects.AddRange(new[] { prjA, prjB });

			// Moving the first project up changes nothing. The first move down swaps the two
			// projects, and the second move down, at the end of the list, changes nothing, leaving
			// B, A.
			pm.MoveProjectUp(prjA);
			pm.MoveProjectDown(prjA);
			pm.MoveProjectDown(prjA);

			Assert.Equal(new List<ProjectData> { prjB, prjA }, pm.Projects);
		}

		[Fact]
		public void DeleteRemovesTheProjectAndItsSettingsFile()
		{
			ProjectManager pm = new ProjectManager();
			ProjectData prj = NewProject("Gone");
			pm.Projects.Add(prj);
			string sFile = Path.Combine(Globals.GetPersonalUserDir(), prj.ConfigFile);
			File.WriteAllText(sFile, "<settings/>");

			pm.DeleteProject(prj);

			Assert.Empty(pm.Projects);
			Assert.False(File.Exists(sFile));
		}
	}
}
