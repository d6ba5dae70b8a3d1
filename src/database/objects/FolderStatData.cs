using System;

namespace melremex.navrepo.database.objects
{
	/// <summary>
	/// Object counters of a folder and its subfolders, for the folder tooltip.
	/// </summary>
	internal class FolderStatData
	{
		internal int AllObjects;
		internal int AllFolders;
		internal int UnchangedObjs;
		internal int AddedObjs;
		internal int RemovedObjs;
		internal int ModifiedObjs;
		internal int RenamedObjs;
		internal int ModifiedAndRenamedObjs;

		internal FolderStatData(FolderData folder)
		{
			foreach (FolderData subFolder in folder.Folders)
			{
				AllFolders += 1 + new FolderStatData(subFolder).AllFolders;
			}
		}
	}
}
