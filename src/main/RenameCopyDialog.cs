using System;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.main
{
	internal class RenameCopyDialog : Form
	{
		internal RenameCopyDialog(ObjectData obj, bool bCopyToObject, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Ignore list, rename / copy / delete in the repository, repository folder, projects and settings");
		}
	}
}
