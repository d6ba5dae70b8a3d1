using System;
using System.Windows.Forms;

namespace melremex.navrepo.projectmgr
{
	internal class ProjectDataDialog : Form
	{
		internal ProjectDataDialog()
		{
			throw new NotImplementedException("Ignore list, rename / copy / delete in the repository, repository folder, projects and settings");
		}

		internal void SetProject(ProjectData project)
		{
			throw new NotImplementedException("Ignore list, rename / copy / delete in the repository, repository folder, projects and settings");
		}
	}
}
