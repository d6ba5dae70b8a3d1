/*
 * Restores objects from history zip archives into the database and the local repository. Both
 * public revert entry points end in RevertArchiveObjects. It unpacks the selected files to a fresh
 * temporary directory, writes each object to the database, saves it back to the repository and
 * marks it committed. Per-object problems are collected as ObjectErrorData rather than stopping
 * the run. Progress goes to an optional BackgroundWorker and, throttled by the shared
 * dtUpdateStatRefresh timestamp, to an optional dialog on the main form's thread.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;

using melremex.navrepo.database;
using melremex.navrepo.database.dataset;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers;
using melremex.navrepo.main;
using melremex.navrepo.localdb;
using melremex.navrepo.logic;
using melremex.navrepo.settings;
using melremex.navrepo.settings.objects;
using melremex.navrepo.tools;

using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace melremex.navrepo.logic
{
	class ReverterActions
	{
		/// <summary>
		/// Time of the last dialog refresh, shared by both loops that update the dialog. Only its
		/// seconds field is compared.
		/// </summary>
		private static DateTime dtUpdateStatRefresh;

		/// <summary>
		/// Reverts each object to its most recent history entry, making one archive call per
		/// object. Objects with no history entry, or whose zip file is missing, are skipped without
		/// any error.
		/// </summary>
		internal static List<ObjectErrorData> RevertToCommittedObjects(
			List<ObjectData> alObjects, FolderData rootFolder, 
			DatabaseInfo dbInfo, BackgroundWorker worker, melremex.navrepo.main.RepoScanDialog dlgProgress)
		{
			List<ObjectErrorData> alErrors = new List<ObjectErrorData>();
			int count = alObjects.Count;
			int iLastProgrPerc = -1;

			if (worker != null) 
			{
				Globals.ShowStatusMsg(LangUtils.GetResString("revertStarted"));
				worker.ReportProgress(0, null);
			}
			
			for (int iIndex = 0; iIndex < count; iIndex++) 
			{
				ObjectData objData = alObjects[iIndex];

				if (worker != null && worker.CancellationPending) 
				{
					throw new System.OperationCanceledException();
				}

				// DateTime.Now as the cutoff selects the latest action recorded so far.
				HistoryActionData histData = 
					HistoryLogic.GetLastHistoryActionForObject(
					objData, DateTime.Now, dbInfo);

				if (histData != null)
				{
					string sZipFileName = HistoryLogic.GetHistoryZipFile(histData, dbInfo);
					if (sZipFileName != null &&
						sZipFileName.Length > 0 &&
						File.Exists(sZipFileName))
					{
						List<ObjectData> alTemp = new List<ObjectData>();
						alTemp.Add(objData);
						// Worker and dialog are withheld, so the inner call reports no progress of
						// its own. Each call still unpacks its own temporary copy and saves the
						// folder configs.
						List<ObjectErrorData> alRes = RevertArchiveObjects(
							alTemp, rootFolder, 
							dbInfo, sZipFileName, null, null);
						alErrors.AddRange(alRes);

						// Uses the zero-based index, so with 4 objects the reports are 0, 25, 50
						// and 75. 100 is never sent from here, and skipped objects report nothing.
						int iProgrPerc = (int)System.Math.Round((iIndex * 100.0 / count));
						if (iProgrPerc != iLastProgrPerc) 
						{
							iLastProgrPerc = iProgrPerc;
							if (worker != null) 
							{
								worker.ReportProgress(iProgrPerc, objData);
							}
						}

						// show in progress dialog
						if (dlgProgress != null) 
						{
							// Refreshes only when the clock's seconds field differs from the one
							// stored at the last refresh, which keeps dialog updates to about one
							// per second.
							if (ReverterActions.dtUpdateStatRefresh.Second != DateTime.Now.Second) 
							{
								ReverterActions.dtUpdateStatRefresh = DateTime.Now;

								string message = objData.ToString();
							
								// Control.Invoke runs UpdateProgress on the main form's thread and
								// blocks this worker until the update returns.
								Globals.mainForm.Invoke(
									new UpdateProgressHandler(UpdateProgress), 
									new object[] { dlgProgress, message, iIndex });
							}
						}
					}
				}
			}

			return alErrors;
		}

		/// <summary>
		/// Reverts objects to the state stored in one history action's archive. A null list means
		/// every object recorded in that action.
		/// </summary>
		internal static List<ObjectErrorData> RevertToHistoryObjects(
			HistoryActionData action, List<ObjectData> alObjects, FolderData rootFolder, 
			DatabaseInfo dbInfo, BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			List<ObjectErrorData> alErrors = new List<ObjectErrorData>();

			if (worker != null) 
			{
				Globals.ShowStatusMsg(LangUtils.GetResString("revertStarted"));
				worker.ReportProgress(0, null);
			}

			// if nothing to revert else use the selected
			if (alObjects == null) 
			{
				alObjects = new List<ObjectData>(action.Objects);
			}

			string sZipFileName = HistoryLogic.GetHistoryZipFile(action, dbInfo);
			// The errors returned by the archive revert replace the empty list created above.
			alErrors = RevertArchiveObjects(
				alObjects, rootFolder, dbInfo, sZipFileName, worker, dlgProgress);

			return alErrors;
		}

		/// <summary>
		/// The provider named in dbInfo must be registered; otherwise an exception is thrown before
		/// any file or connection is touched.
		/// </summary>
		internal static List<ObjectErrorData> RevertArchiveObjects(
			List<ObjectData> alArchObjects, FolderData rootFolder, 
			DatabaseInfo dbInfo, string sZipFile, BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			List<ObjectErrorData> alErrors = new List<ObjectErrorData>();
			Dictionary<string, FolderData> htFolderObjsCache = new Dictionary<string, FolderData>();

			// get the provider
			IDatabaseProvider dbProvider = 
				DatabaseProviderFactory.GetDatabaseProviderByDescrName(dbInfo.dbProviderName);
			if (dbProvider == null) 
			{
				throw new Exception("No database provider configured!");
			}

			string sDbConnString = dbProvider.GetDbConnectionString(dbInfo, dbInfo.dbDatabase);

			// create temporary directory for unzipping files
			string sTempDir = Path.GetTempPath() + Path.GetRandomFileName();
			// A random name per call keeps repeated reverts from sharing unpacked files. The outer
			// finally deletes the directory recursively, even after a failure or cancellation.
			Directory.CreateDirectory(sTempDir);

			try 
			{
				// unpack files to temporary directory
				List<string> alHistFileNames = NavUtils.ObjectsToFilesList(alArchObjects, rootFolder, false);
				string sBaseRepPath = dbInfo.navLocalObjsPath;

				Globals.ShowStatusMsg(LangUtils.GetResString("revertUnzipping"));
				// Extracts the archive entries for the files derived from the selected objects
				// into the temporary directory, passing the repository base path along.
				UnzipArchiveFiles(sZipFile, alHistFileNames, sBaseRepPath, sTempDir, worker, dlgProgress);

				if (worker != null && worker.CancellationPending) 
				{
					throw new System.OperationCanceledException();
				}

				// create the objects for reverting
				List<ObjectData> alResObjects = new List<ObjectData>();
				// Each object is replaced by its counterpart in rootFolder, matched by type,
				// company and ID. An object with no counterpart is dropped silently and gets no
				// error.
				foreach (ObjectData objDat in alArchObjects) 
				{
					ObjectData fsObj = NavUtils.GetObjectData(
						rootFolder, objDat.ObjType, objDat.CompanyName, objDat.ObjID);
					if (fsObj != null) 
					{
						alResObjects.Add(fsObj);
					}
				}
			
				IDbConnection connDB = dbProvider.GetDbConnecttion(sDbConnString);
				try 
				{
					// A null connection is passed on to RepositoryActions without being opened.
					if (connDB != null) connDB.Open();
				
					int iLastProgrPerc = -1;
					int iTotalCount = alResObjects.Count;
					int iStatUpdIndex = 0;

					if (worker != null) 
					{
						Globals.ShowStatusMsg(LangUtils.GetResString("revertStarted"));
						worker.ReportProgress(0, null);
					}

					RepositoryActions repActions = new RepositoryActions(dbProvider, connDB, dbInfo);

					foreach(ObjectData objData in alResObjects) 
					{
						// check if we need canceling
						if (worker != null && worker.CancellationPending) 
						{
							throw new System.OperationCanceledException();
						}

						// get the main folder object
						FolderData folder = NavUtils.GetFolder(
							rootFolder, objData.ObjType, objData.CompanyName);

						// check it was cached
						string fldName = folder.ObjType + "_" + folder.CompanyName;
						// Each folder's object XML is read from the temporary directory once and
						// then reused, keyed by object type, an underscore and the company name.
						if (!htFolderObjsCache.ContainsKey(fldName)) 
						{
							htFolderObjsCache[fldName] = 
								ObjXmlReader.LoadFileObjectsXml(sTempDir, folder);
						}
						FolderData fsFolder = htFolderObjsCache[fldName];
						ObjectData fsObject = fsFolder.GetObject(objData.ObjID);

						// check data for errors
						ObjectErrorData curError = null;
						try
						{
							// An object listed in the folder XML but with neither file present is
							// an error. An object missing from the XML is only a warning.
							if (fsObject != null) 
							{
								string objBlobFile = fsFolder.LocalPath 
									+ Path.DirectorySeparatorChar 
									+ fsObject.GetObjFileNameBlob();
								string objTextFile = fsFolder.LocalPath 
									+ Path.DirectorySeparatorChar 
									+ fsObject.GetObjFileNameText();
								if (File.Exists(objBlobFile) ||
									File.Exists(objTextFile)) 
								{
									if (File.Exists(objBlobFile)) 
									{
										objData.BlobData = File.ReadAllBytes(objBlobFile);
									}
									if (File.Exists(objTextFile)) 
									{
										objData.TextData = 
											File.ReadAllText(objTextFile, Encoding.UTF8);
									}

									// copy fs properties to database object
									objData.CopyFsObjProps(fsObject);

									// A warning counts as success for the steps below. A real
									// error leaves the object's flags and repository files
									// untouched.
									curError = repActions.SaveObjectToDatabase(folder, objData);
									if (curError == null || curError.IsWarningOnly) 
									{
										// update database existance flag
										objData.IsExistOnDB = true;
										
										// save to repository
										FileScanner.SaveObjectToRepository(
											folder, objData, rootFolder, dbInfo);

										// update filesystem existance flag
										objData.IsExistOnFS = true;
										folder.IsToSaveFolderXml = true;

										// update repository file
										objData.Action = (int)ObjAction.DO_NOTHING;
										// Action is set to DO_NOTHING before SetRepositoryProps
										// runs, so the stored properties carry that action.
										RepositoryActions.SetRepositoryProps(objData, false);

										// set to committed
										objData.SetObjectAsCommitted();
									}
								} 
								else 
								{
									curError = repActions.CreateError(
										folder, objData, 
										LangUtils.GetResString("revertMissingObject"), null);
									curError.ObjectAction = ObjAction.REVERT;
								}
							} 
							else 
							{
								curError = repActions.CreateError(
									folder, objData, 
									LangUtils.GetResString("revertMissingObject"), null);
								curError.ObjectAction = ObjAction.REVERT;
								curError.IsWarningOnly = true;
							}
						} 
						catch (Exception ex) 
						{
							// An exception from one object becomes that object's error entry and
							// the loop moves on. Cancellation is thrown outside this try, so it
							// ends the whole run.
							curError = repActions.CreateError(folder, objData, ex.Message, ex);
						}
						if (curError != null) 
						{
							alErrors.Add(curError);
						}

						// The counter is increased before dividing, so the last object reports
						// 100; for example, 3 objects give 33, 67 and 100. With no objects the
						// loop body never runs, so there is no division by zero.
						iStatUpdIndex++;
						int iProgrPerc = 
							(int)System.Math.Round((iStatUpdIndex * 100.0 / iTotalCount));
						if (iProgrPerc != iLastProgrPerc) 
						{
							iLastProgrPerc = iProgrPerc;
							if (worker != null) 
							{
								worker.ReportProgress(iProgrPerc, objData);
							}
						}

						// show in progress dialog
						if (dlgProgress != null) 
						{
							if (ReverterActions.dtUpdateStatRefresh.Second 
								!= DateTime.Now.Second) 
							{
								ReverterActions.dtUpdateStatRefresh = DateTime.Now;

								String message = objData.ToString();
						
								// Here the dialog receives the processed count, not a percentage.
								Globals.mainForm.Invoke(
									new UpdateProgressHandler(UpdateProgress), 
									new object[] { dlgProgress, message, (iStatUpdIndex) });
							}
						}
					}

					// finish import
					repActions.FinishActions();
					repActions = null;
				}
				finally
				{
					// close connection
					if (connDB != null) connDB.Dispose();
				}
			} 
			catch (Exception) 
			{
				throw;
			}
			finally 
			{
				// remove files from temporary directory
				Directory.Delete(sTempDir, true);
			}
			
			// explicitely save folder configuration (new committed timestamp not saved automatically)
			List<string> alSavedFolders = new List<string>();
			// Reached only when nothing was thrown, so a cancelled or failed run writes neither
			// folder configs nor object XML.
			RepositoryLogic.SaveChangedFolderConfigs(rootFolder, alSavedFolders);
			// and also save all objects files
			ObjXmlWriter.SaveAllObjectsXml(rootFolder);

			return alErrors;
		}

		private static void UnzipArchiveFiles(
			string sZipFile, List<string> alFileNames, 
			string sBaseRepPath, string sDestPath, 
			BackgroundWorker worker, RepoScanDialog dlgProgress)
		{
			// The using block disposes the zip stream when extraction finishes or throws.
			using (ZipInputStream s = new ZipInputStream(new FileStream(sZipFile, FileMode.Open))) 
			{
				ZipUtils.UnzipFiles(s, sBaseRepPath, alFileNames, sDestPath, true, worker, dlgProgress);
			}
		}

		/// <summary>
		/// Checks for a .rev file in the user's application folder, named from the server, port and
		/// database. IsBeforeCommitAvailable does the same for a .lst file.
		/// </summary>
		internal static bool IsAfterCommitAvailable(DatabaseInfo dbInfo) 
		{
			string sFile = Globals.GetAppUserDir() + Path.DirectorySeparatorChar
				+ NavUtils.GetUniqueDbFolderName(dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase) 
				+ ".rev";
			return (File.Exists(sFile));
		}

		internal static bool IsBeforeCommitAvailable(DatabaseInfo dbInfo) 
		{
			string sFile = Globals.GetAppUserDir() + Path.DirectorySeparatorChar
				+ NavUtils.GetUniqueDbFolderName(dbInfo.dbServer, dbInfo.dbPort, dbInfo.dbDatabase) 
				+ ".lst";
			return (File.Exists(sFile));
		}

		/// <summary>
		/// Errors raised by the dialog are shown to the user rather than propagating back through
		/// Invoke to the worker thread.
		/// </summary>
		private static void UpdateProgress(
			RepoScanDialog dlgProgress, string sMessage, int iIndex) 
		{
			try
			{
				if (dlgProgress != null)
				{
					dlgProgress.SetMessage(sMessage);
					dlgProgress.SetProgress(iIndex);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private delegate void UpdateProgressHandler(
			RepoScanDialog dlgProgress, string sMessage, int iIndex);
	}
}
