using System;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.tools
{
	internal static class TreeUtils
	{
		internal static TreeNode CreateRootNode(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static TreeNode FindNodeForObjType(TreeNode parent, int iObjType, FolderData folderToCreate)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static TreeNode FindNodeForCompany(TreeNode parent, string sCompany, FolderData folderToCreate)
		{
			throw new NotImplementedException("SQL Server stand-in; connect to a database, scan it and browse its objects");
		}

		internal static TreeNode CreateLogActionNode(HistoryActionData data, TreeView tree)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static TreeNode CreateObjActionNode(TreeNode parent, ObjectData obj, bool b)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}
	}
}
