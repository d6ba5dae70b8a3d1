using System;
using System.Collections.Generic;
using System.ComponentModel;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.main;

namespace melremex.navrepo.logic
{
	internal static class HistoryLogic
	{
		internal static void AddActionToHistory(HistoryActionData data, DatabaseInfo dbInfo, FolderData rootFolder, string sUserName, BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static DateTime GetFirstHistoryDate(DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static List<HistoryActionData> GetHistoryActionsForObject(ObjectData obj, DateTime dtFrom, DateTime dtTill, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static List<HistoryActionData> GetHistoryActionsForPeriod(DateTime dtFrom, DateTime dtTill, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static string GetHistoryObjectText(HistoryActionData data, ObjectData obj, DatabaseInfo dbInfo, FolderData rootFolder, string sTempDir)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static string GetHistoryZipFile(HistoryActionData data, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static HistoryActionData GetLastHistoryActionForObject(ObjectData obj, DateTime dtBefore, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}

		internal static void TrackHistoryFilesToDelete(int iKeepDays, DatabaseInfo dbInfo)
		{
			throw new NotImplementedException("Commit, revert and history through the database's BLOBs; export and import the repository");
		}
	}
}
