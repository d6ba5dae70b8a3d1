using System;
using System.Windows.Forms;
using melremex.navrepo.database;

namespace melremex.navrepo.main
{
	internal class ShowRepoFolderDialog : Form
	{
		internal ShowRepoFolderDialog(DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Ignore list, rename / copy / delete in the repository, repository folder, projects and settings");
		}
	}
}
