using System;
using System.Windows.Forms;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;

namespace melremex.navrepo.tools
{
	internal static class TreeUtils
	{
		/// <summary>
		/// The database node; it shows the connection when there is one, else the folder name.
		/// </summary>
		internal static TreeNode CreateRootNode(FolderData rootFolder, DatabaseInfo dbInfo)
		{
			string sText = (dbInfo != null && dbInfo.IsValidInfo()) ? dbInfo.ToString() : rootFolder.FolderName;
			return CreateNode(sText, "database", rootFolder);
		}

		/// <summary>
		/// The child node of the type; with folderToCreate a missing one is added, else null is
		/// returned. The parent itself is returned when it is already the type's node.
		/// </summary>
		internal static TreeNode FindNodeForObjType(TreeNode parent, int iObjType, FolderData folderToCreate)
		{
			if (parent.Tag is FolderData && ((FolderData)parent.Tag).ObjType == iObjType) return parent;
			foreach (TreeNode node in parent.Nodes)
			{
				if (node.Tag is FolderData && ((FolderData)node.Tag).ObjType == iObjType) return node;
			}
			if (folderToCreate == null) return null;

			// Image keys of the folder images are the lower-case type names ("table", "codeunit").
			string sImageKey = ((ObjType)iObjType).ToString().ToLowerInvariant();
			if (iObjType == (int)ObjType.TableData) sImageKey = "folders";
			TreeNode newNode = CreateNode(folderToCreate.FolderName, sImageKey, folderToCreate);
			parent.Nodes.Add(newNode);
			return newNode;
		}

		/// <summary>
		/// The child node of the company; an empty company is the parent itself. With
		/// folderToCreate a missing node is added, else null is returned.
		/// </summary>
		internal static TreeNode FindNodeForCompany(TreeNode parent, string sCompany, FolderData folderToCreate)
		{
			if (String.IsNullOrEmpty(sCompany)) return parent;
			foreach (TreeNode node in parent.Nodes)
			{
				if (node.Tag is FolderData && ((FolderData)node.Tag).CompanyName == sCompany) return node;
			}
			if (folderToCreate == null) return null;

			TreeNode newNode = CreateNode(folderToCreate.FolderName, "folder", folderToCreate);
			parent.Nodes.Add(newNode);
			return newNode;
		}

		/// <summary>
		/// Adds the history action at the top of the tree, so the newest action comes first.
		/// </summary>
		internal static TreeNode CreateLogActionNode(HistoryActionData data, TreeView tree)
		{
			string sText = DateUtils.DateTimeToString(data.DatePerformed) + " - " + NavUtils.GetLogActionDescription(data.Action);
			string sImageKey = "log_commit2";
			if (data.Action == LogAction.COMMIT) sImageKey = "log_commit";
			else if (data.Action == LogAction.REVERT) sImageKey = "log_revert";

			TreeNode node = CreateNode(sText, sImageKey, data);
			tree.Nodes.Insert(0, node);
			return node;
		}

		/// <summary>
		/// Adds the object under its history action, marked by the status it was committed with.
		/// The last argument is unused (every caller passes false).
		/// </summary>
		internal static TreeNode CreateObjActionNode(TreeNode parent, ObjectData obj, bool b)
		{
			TreeNode node = CreateNode(obj.ToString(), NavUtils.GetStatusImageKey(obj.StatusCommitted), obj);
			node.BackColor = NavUtils.GetStatusBackColor(obj.StatusCommitted);
			parent.Nodes.Add(node);
			return node;
		}

		private static TreeNode CreateNode(string sText, string sImageKey, object tag)
		{
			TreeNode node = new TreeNode(sText);
			node.ImageKey = sImageKey;
			node.SelectedImageKey = sImageKey;
			node.Tag = tag;
			return node;
		}
	}
}
