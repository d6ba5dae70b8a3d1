/*
 * Runs the main window's long import, commit and revert jobs on BackgroundWorker components and
 * handles its Navision, View, Utilities, Options and Help menus. Each job follows the same path: a
 * menu handler or caller builds an argument object and a RepoScanDialog, DoWork runs the job off
 * the UI thread, ProgressChanged mirrors progress into the status bar, and RunWorkerCompleted
 * reports the outcome. RunWorkerCompleted then usually hands the same dialog to workerScan for a
 * re-scan. The shared bWorkerProgress flag is set inside each DoWork and cleared in each
 * RunWorkerCompleted, so only one job runs at a time. Menu handlers that change the database,
 * project or sync flags persist settings first and then start workerScan.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using melremex.navrepo.database;
using melremex.navrepo.settings;
using melremex.navrepo.tools;

using melremex.navrepo.database.objects;
using melremex.navrepo.logic;
using melremex.navrepo.projectmgr;
using melremex.navrepo.webupdater;
using melremex.navrepo.webmodel;

namespace melremex.navrepo.main
{
	public partial class MainFrame : Form
	{
		#region Import Repository

		/// <summary>
		/// Imports objects from the zip named in the ImportExportData argument into rootFolder. It
		/// returns the same data object as the result, with alObjects filled in. Any failure closes
		/// the progress dialog here, on the worker side, and is rethrown. RunWorkerCompleted then
		/// receives it as e.Error.
		/// </summary>
		private void workerImport_DoWork(object sender, DoWorkEventArgs e)
		{
			ImportExportData idata = (ImportExportData)e.Argument;
			RepoScanDialog dlgProgress = idata.dlgProgress;
			try
			{
				// The busy check happens inside the try block. The "workerBusy" exception is
				// therefore caught by the general catch below, which closes this job's dialog
				// before the message reaches RunWorkerCompleted.
				if (bWorkerProgress) throw new Exception(LangUtils.GetResString("workerBusy"));
				bWorkerProgress = true;
				Cursor.Current = Cursors.WaitCursor;

				// Throwing OperationCanceledException lets a cancel request that arrived before
				// the work started end in the catch that sets e.Cancel.
				if (workerImport.CancellationPending) throw new OperationCanceledException();

				ImportExportActions imp = new ImportExportActions();
				// The file and object counts were read from the zip before the worker started.
				// They are passed on so the import can report progress against the same totals the
				// dialog maximum was set from.
				idata.alObjects = imp.ImportObjects(idata.sZipFileName, rootFolder, idata.bWholeRepository, 
					workerImport, idata.dlgProgress, idata.iFileCount, idata.iObjCount);

				e.Result = idata;
			}
			catch (OperationCanceledException)
			{
				// With e.Cancel set, RunWorkerCompleted sees e.Cancelled and skips both the
				// success message and the re-scan.
				e.Cancel = true;
			}
			catch (ObjectDisposedException)
			{
				if (dlgProgress != null) dlgProgress.CloseDialog();
				throw;
			}
			catch (InvalidOperationException)
			{
				if (dlgProgress != null) dlgProgress.CloseDialog();
				throw;
			}
			catch (Exception)
			{
				// The progress dialog is closed before the exception is rethrown, here as in the
				// two catches above. The rethrown exception reaches RunWorkerCompleted as e.Error
				// and is shown there.
				if (dlgProgress != null)
				{
					dlgProgress.CloseDialog();
					dlgProgress = null;
				}
				throw;
			}
		}

		/// <summary>
		/// Runs on the UI thread. It shows the percentage in the status bar and, only when the
		/// worker reported an ObjectData as user state, that object's text as the status message.
		/// </summary>
		private void workerImport_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			Globals.ShowStatusProgress(e.ProgressPercentage);
			if (e.UserState != null && e.UserState is ObjectData)
			{
				ObjectData obj = (ObjectData)e.UserState;
				Globals.ShowStatusMsg(obj.ToString());
			}
		}

		/// <summary>
		/// Always clears bWorkerProgress and the wait cursor first, even on error or cancel, so
		/// later jobs are not blocked.
		/// </summary>
		private void workerImport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bWorkerProgress = false;
			Cursor.Current = Cursors.Default;

			// A cancelled run and a failed run both stop here. Only the failed run shows an error,
			// because cancelling is not treated as a failure.
			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null) Globals.ShowError(e.Error);
				return;
			}
			try
			{
				ImportExportData idata = (ImportExportData)e.Result;

				int iObjCount = idata.iObjCount;
				// The count shown is iObjCount, which was counted from the zip before the import.
				// It is not the size of alObjects. For example, a zip counted as 120 objects
				// reports 120 even if fewer ended up in alObjects.
				Globals.ShowMessage(string.Format(LangUtils.GetResString("importSuccessful"), iObjCount));

				// A re-scan is started only when something was imported. It reuses the import's
				// progress dialog, which the scan worker receives as its argument.
				if (idata.alObjects != null && idata.alObjects.Count > 0)
				{
					workerScan.RunWorkerAsync(idata.dlgProgress); // re-scan the objects
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		#endregion

		#region Commit Objects

		/// <summary>
		/// Commits the objects in a WorkerCommitData, or, when bUpdateRepoObjsOnly is set, only
		/// updates the repository copies of unchanged objects. Per-object failures come back in
		/// args.alObjErrors through the out parameter and do not abort the run. Only exceptions
		/// abort it.
		/// </summary>
		private void workerCommit_DoWork(object sender, DoWorkEventArgs e)
		{
			WorkerCommitData args = (WorkerCommitData) e.Argument;
			// A null argument ends the job with a null result. RunWorkerCompleted treats that as
			// nothing to do after resetting the busy flag.
			if (args == null) return;
			try
			{
				if (bWorkerProgress) throw new Exception(LangUtils.GetResString("workerBusy"));
				bWorkerProgress = true;
				Cursor.Current = Cursors.WaitCursor;

				List<ObjectData> alObjects = args.alObjects;
				// An empty or missing object list returns without setting e.Result. The completed
				// handler then sees a null result and only resets the busy state.
				if (alObjects == null || alObjects.Count == 0) return;

				if (workerCommit.CancellationPending) throw new OperationCanceledException();

				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				if (!args.bUpdateRepoObjsOnly)
				{
					// In a full commit, the objects that actually changed are returned and later
					// written to the output log as COMMIT entries.
					args.alChangedObjs = RepositoryLogic.CommitActions(dbInfo, rootFolder, alObjects, out args.alObjErrors,
						                workerCommit, args.dlgProgress);

					// The dialog is only given a new message here, not closed. It stays open for
					// the re-scan that RunWorkerCompleted may start with it.
					if (args.dlgProgress != null)
						args.dlgProgress.SetMessage(LangUtils.GetResString("commitAddToRev"));
				}
				else
				{
					RepositoryLogic.UpdateUnchangedRepoObjs(dbInfo, rootFolder, alObjects, out args.alObjErrors,
						                workerCommit, args.dlgProgress);
				}

				e.Result = args;
			}
			catch (OperationCanceledException)
			{
				e.Cancel = true;
			}
			catch (Exception)
			{
				// On failure the dialog is closed and cleared before rethrowing. The finally block
				// below then finds it null and does not close it a second time.
				if (args.dlgProgress != null)
				{
					args.dlgProgress.CloseDialog();
					args.dlgProgress = null;
				}
				throw;
			}
			finally
			{
				// When only the selected rows will be refreshed, no re-scan follows. In that case
				// the worker closes the dialog itself, whether the job succeeded or not.
				if (args.bUpdateOnlySelRows && args.dlgProgress != null)
				{
					args.dlgProgress.CloseDialog();
					args.dlgProgress = null;
				}
			}
		}

		private void workerCommit_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			Globals.ShowStatusProgress(e.ProgressPercentage);
			if (e.UserState != null && e.UserState is ObjectData)
			{
				ObjectData obj = (ObjectData)e.UserState;
				Globals.ShowStatusMsg(obj.ToString());
			}
		}

		/// <summary>
		/// Clears the busy flag and cursor, then on success logs the committed objects. It
		/// refreshes either the selected rows or the whole repository through workerScan, and
		/// finally lists any per-object errors.
		/// </summary>
		private void workerCommit_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bWorkerProgress = false;
			Cursor.Current = Cursors.Default;

			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null) Globals.ShowError(e.Error);
				return;
			}

			try
			{
				WorkerCommitData args = (WorkerCommitData) e.Result;
				if (args == null) return;

				if (!args.bUpdateRepoObjsOnly)
				{
					// The update-only mode changes nothing that needs logging, so output is
					// written only for a real commit.
					AddToOutput(LogAction.COMMIT, args.alChangedObjs, null, null);
				}
				if (args.bUpdateOnlySelRows)
				{ 
					UpdateSelectedRows(); 
				}
				else
				{
					// The dialog passed here is the one kept open by DoWork. It is null only if
					// DoWork's error path cleared it, and that path does not reach this branch.
					workerScan.RunWorkerAsync(args.dlgProgress); // re-scan the objects
				}

				// Errors are shown after the refresh has been started, so the re-scan runs while
				// the modal error list is open.
				if (args.alObjErrors.Count > 0)
				{
					ObjectErrorsDialog dlg = new ObjectErrorsDialog(args.alObjErrors);
					dlg.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		#endregion

		#region Revert Objects

		/// <summary>
		/// Reverts the listed objects, either to their committed state or, when sZipFile is given,
		/// to the versions in that archive. As in the commit worker, per-object problems are
		/// collected and the dialog is closed here only on failure or for a selected-rows-only
		/// refresh.
		/// </summary>
		private void workerRevert_DoWork(object sender, DoWorkEventArgs e)
		{
			WorkerRevertData args = (WorkerRevertData) e.Argument;
			if (args == null) return;
			try
			{
				if (bWorkerProgress) throw new Exception(LangUtils.GetResString("workerBusy"));
				bWorkerProgress = true;
				Cursor.Current = Cursors.WaitCursor;

				List<ObjectData> alObjects = args.alObjects;
				if (alObjects == null || alObjects.Count == 0) return;

				if (workerRevert.CancellationPending) throw new OperationCanceledException();

				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				// A null or empty zip name both select the revert-to-committed path.
				if (args.sZipFile == null || args.sZipFile.Length == 0)
				{
					args.alObjErrors = RepositoryLogic.RevertToCommitted(dbInfo, rootFolder, alObjects, true, 
						               workerRevert, args.dlgProgress);
				}
				else
				{
					args.alObjErrors = RepositoryLogic.RevertToArchive(dbInfo, rootFolder, alObjects, args.sZipFile, 
						               true, workerRevert, args.dlgProgress);
				}

				// The changed list starts as a copy of all requested objects, minus every object
				// that reported an error. For example, 5 objects with 2 errors leave 3 changed
				// objects to log. List.Remove only takes out the first match, and it does nothing
				// when the object is not in the list.
				args.alChangedObjs = new List<ObjectData>(alObjects);
				foreach (ObjectErrorData item in args.alObjErrors) args.alChangedObjs.Remove(item.ObjectData);
				e.Result = args;
			}
			catch(OperationCanceledException)
			{
				e.Cancel = true;
			}
			catch (Exception)
			{
				if (args.dlgProgress != null)
				{
					args.dlgProgress.CloseDialog();
					args.dlgProgress = null;
				}
				throw;
			}
			finally
			{
				if (args.bUpdateOnlySelRows && args.dlgProgress != null)
				{
					args.dlgProgress.CloseDialog();
					args.dlgProgress = null;
				}
			}
		}

		private void workerRevert_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			Globals.ShowStatusProgress(e.ProgressPercentage);
			if (e.UserState != null && e.UserState is ObjectData)
			{
				ObjectData obj = (ObjectData)e.UserState;
				Globals.ShowStatusMsg(obj.ToString());
			}
		}

		/// <summary>
		/// Mirrors the commit completion. The difference is that every successful revert is logged,
		/// as REVERT entries for the objects that reverted without error.
		/// </summary>
		private void workerRevert_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			bWorkerProgress = false;
			Cursor.Current = Cursors.Default;

			if (e.Cancelled || e.Error != null)
			{
				if (e.Error != null) Globals.ShowError(e.Error);
				return;
			}

			try
			{
				WorkerRevertData args = (WorkerRevertData) e.Result;
				if (args == null) return;

				AddToOutput(LogAction.REVERT, args.alChangedObjs, null, null);
				if (args.bUpdateOnlySelRows)
				{ 
					UpdateSelectedRows();
				}
				else
				{
					workerScan.RunWorkerAsync(args.dlgProgress); // re-scan the objects
				}

				if (args.alObjErrors.Count > 0)
				{
					ObjectErrorsDialog dlg = new ObjectErrorsDialog(args.alObjErrors);
					dlg.ShowDialog(this);
					dlg.Dispose();
				}
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		#endregion

		#region Navision Menu

        /// <summary>
        /// Runs each time the Navision menu opens, so its state always reflects the current
        /// connection and project list. Database-dependent items are enabled only when
        /// GetDatabaseInfo returns valid info.
        /// </summary>
        private void menuNavision_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                bool b = dbInfo != null && dbInfo.IsValidInfo();
                menuNavisionDatabaseProps.Enabled = b;
                menuNavisionRepositoryFolder.Enabled = b;
                menuNavisionExportRepository.Enabled = b;
                menuNavisionImportRepository.Enabled = b;

                List<ProjectData> projects = projectManager.Projects;

                // All three recent-project slots are hidden first, then shown one by one according
                // to the list length. For example, with 2 projects, slots 1 and 2 are shown and
                // slot 3 stays hidden. With no projects, the "more projects" item and its
                // separator are hidden too.
                menuNavisionOpenProject1.Visible = false; 
                menuNavisionOpenProject2.Visible = false;
                menuNavisionOpenProject3.Visible = false;
                menuNavisionMoreProjects.Visible = projects.Count > 0;
                sepOpenProject.Visible = projects.Count > 0;

                if (projects.Count > 0)
                {
                    ProjectData project = projects[0];
                    menuNavisionOpenProject1.Text = project.ToString();
                    // The ProjectData is stored in Tag so the matching click handler can open it
                    // without looking the list up again.
                    menuNavisionOpenProject1.Tag = project;
                    menuNavisionOpenProject1.Visible = true;
                }
                if (projects.Count > 1)
                {
                    ProjectData project = projects[1];
                    menuNavisionOpenProject2.Text = project.ToString();
                    menuNavisionOpenProject2.Tag = project;
                    menuNavisionOpenProject2.Visible = true;
                }
                if (projects.Count > 2)
                {
                    ProjectData project = projects[2];
                    menuNavisionOpenProject3.Text = project.ToString();
                    menuNavisionOpenProject3.Tag = project;
                    menuNavisionOpenProject3.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the connect dialog with no existing database info. Unless the dialog was
        /// cancelled, it starts a repository scan and rebuilds the output.
        /// </summary>
        private void menuNavisionConnect_Click(object sender, EventArgs e)
		{
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = null;
                DbConnectDialog conDlg = new DbConnectDialog(dbInfo);
                conDlg.ShowDialog(this);
                conDlg.Dispose();

                // The busy state is checked again after the modal dialog closes, because a job
                // could have started while it was open.
                if (!conDlg.IsCancelled && !IsWorkerInProgress())
                {
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress); // scan the repo items
                    RebuildOutput(); // rebuild the output
                }

                // A splash window left over from startup is closed once, after the first connect
                // attempt. Clearing the field makes later calls skip it.
                if (splash != null && splash.IsHandleCreated)
                {
                    splash.Close();
                    splash = null;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
		}

        /// <summary>
        /// Same flow as connecting, except the dialog starts from the current database info. The
        /// busy state is not checked again after the dialog.
        /// </summary>
        private void menuNavisionDatabaseProps_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                DbConnectDialog conDlg = new DbConnectDialog(dbInfo);
                conDlg.ShowDialog(this);
                conDlg.Dispose();
                if (!conDlg.IsCancelled)
                {
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress); // scan the repo items
                    RebuildOutput(); // rebuild the output
                }

                if (splash != null && splash.IsHandleCreated)
                {
                    splash.Close();
                    splash = null;
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Shows the repository folder dialog only when the current database info is valid. Nothing
        /// is re-scanned afterwards.
        /// </summary>
        private void menuNavisionRepositoryFolder_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                ShowRepoFolderDialog rptDlg = new ShowRepoFolderDialog(dbInfo);
                rptDlg.ShowDialog(this);
                rptDlg.Dispose();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuNavisionRebuildArchive_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Exports every object found under rootFolder to a zip chosen by the user. Nothing happens
        /// if there are no objects, if the database info is invalid, or if the user gives no file
        /// name.
        /// </summary>
        private void menuNavisionExportRepository_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                List<ObjectData> allObjs = NavUtils.GetAllObjects(rootFolder);
                if (allObjs.Count == 0) return;

                string sZipFile = ImportExportActions.GetExportZipName(true, dbInfo, this);
                if (sZipFile == null || sZipFile.Length == 0) return;

                RepoScanDialog dlgProgress = new RepoScanDialog();
                // The dialog maximum is the object count, so export progress is measured in
                // objects.
                dlgProgress.SetMaximum(allObjs.Count);
                dlgProgress.Show(this);

                ImportExportData exp = new ImportExportData();
                exp.sZipFileName     = sZipFile;
                exp.bWholeRepository = true;
                exp.alObjects        = allObjs;
                exp.dlgProgress      = dlgProgress;

                // The export runs on workerExport, which receives the dialog and the object list
                // in the data object.
                workerExport.RunWorkerAsync(exp);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Imports a whole repository from a user-chosen zip. The zip is read once here to count
        /// its files and objects before the worker starts.
        /// </summary>
        private void menuNavisionImportRepository_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                string sZipFile = ImportExportActions.GetImportZipName(true, dbInfo, this);
                if (sZipFile == null || sZipFile.Length == 0) return;

				int iObjCount;
			    // CountZipFiles returns the file count and gives the object count through the out
			    // parameter. The dialog maximum uses the file count, and the success message later
			    // uses the object count.
			    int iFileCount = ZipUtils.CountZipFiles(sZipFile, out iObjCount);

                ImportExportData exp = new ImportExportData();
                exp.sZipFileName     = sZipFile;
                exp.bWholeRepository = true;
				exp.iFileCount       = iFileCount;
                exp.iObjCount        = iObjCount;

				RepoScanDialog dlgProgress = new RepoScanDialog();
				dlgProgress.SetMaximum(iFileCount);
				dlgProgress.Show(this);
				exp.dlgProgress      = dlgProgress;

                workerImport.RunWorkerAsync(exp);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// The Tag was filled when the menu opened. If it is null, SetCurrentProject returns
        /// without doing anything.
        /// </summary>
        private void menuNavisionOpenProject1_Click(object sender, EventArgs e)
        {
            ProjectData project = (ProjectData) menuNavisionOpenProject1.Tag;
            SetCurrentProject(project);
        }

        private void menuNavisionOpenProject2_Click(object sender, EventArgs e)
        {
            ProjectData project = (ProjectData) menuNavisionOpenProject2.Tag;
            SetCurrentProject(project);
        }

        private void menuNavisionOpenProject3_Click(object sender, EventArgs e)
        {
            ProjectData project = (ProjectData) menuNavisionOpenProject3.Tag;
            SetCurrentProject(project);
        }

	    /// <summary>
	    /// Switches the active project. Current settings are saved before the switch and settings
	    /// are loaded after it, so each project keeps its own values. The new project's repository
	    /// is then re-scanned and the output rebuilt. A null project is ignored.
	    /// </summary>
	    private void SetCurrentProject(ProjectData prj)
	    {
            if (prj == null) return;
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                ClientSettings.SaveSettings();
                projectManager.SetCurrentProject(prj);
                ClientSettings.LoadSettings();

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                workerScan.RunWorkerAsync(dlgProgress); // scan the repo items

                RebuildOutput();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Opens the project manager. Only a project chosen there triggers a switch, and
        /// SetCurrentProject checks the busy state again before switching.
        /// </summary>
        private void menuNavisionMoreProjects_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                ProjectManagerDialog dlg = new ProjectManagerDialog();
                dlg.ShowDialog(this);
                if (dlg.SelectedProject != null)
                {
                    SetCurrentProject(dlg.SelectedProject);
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuNavisionExit_Click(object sender, EventArgs e)
        {
            try
            {
                Application.Exit();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

		#endregion
		
		#region View Menu

        /// <summary>
        /// Recomputes the View menu each time it opens. The sync check marks come from the current
        /// database info and are unchecked when none exists. The two display filters come from
        /// AppSettings.
        /// </summary>
        private void menuView_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();

                bool b = dbInfo != null && dbInfo.IsValidInfo();
                menuViewRefresh.Enabled = b;
                menuViewSyncUnmodifiedObjs.Enabled = b;
                menuViewSyncTableDataObjs.Enabled = b;
                menuViewSyncTableObjs.Enabled = b;
                menuViewSyncObjDefs.Enabled = b;

                menuViewOnlyFoldersObjs.Enabled = b;
                menuViewUnchangedObjs.Enabled = b;
                menuViewIgnoredObjects.Enabled = b;

                menuViewSyncUnmodifiedObjs.Checked = (dbInfo != null && dbInfo.navSyncUnmodifiedObjs);
                menuViewSyncTableDataObjs.Checked  = (dbInfo != null && dbInfo.navSyncTableDataObjs);
                menuViewSyncTableObjs.Checked      = (dbInfo != null && dbInfo.navSyncTableObjs);
                menuViewSyncObjDefs.Checked        = (dbInfo != null && dbInfo.navSyncObjDefs);

                menuViewOnlyFoldersObjs.Checked = AppSettings.IsShowFolderObjectsOnly;
                menuViewUnchangedObjs.Checked = AppSettings.IsShowUnchangedObjects;
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Starts a full re-scan with a fresh progress dialog, unless a job is already running.
        /// </summary>
        private void menuViewRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                workerScan.RunWorkerAsync(dlgProgress); // scan the repo items
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Flips the sync flag, writes the info back through SetDatabaseInfo, saves the settings
        /// and re-scans so the list reflects the new flag. The two table sync handlers below follow
        /// the same steps.
        /// </summary>
        private void menuViewSyncUnmodifiedObjs_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                dbInfo.navSyncUnmodifiedObjs = !dbInfo.navSyncUnmodifiedObjs;
                ClientSettings.SetDatabaseInfo(dbInfo);
                ClientSettings.SaveSettings();

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                workerScan.RunWorkerAsync(dlgProgress); // re-scan repo objects
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewSyncTableDataObjs_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                dbInfo.navSyncTableDataObjs = !dbInfo.navSyncTableDataObjs;
                ClientSettings.SetDatabaseInfo(dbInfo);
                ClientSettings.SaveSettings();

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                workerScan.RunWorkerAsync(dlgProgress); // re-scan repo objects
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewSyncTableObjs_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                dbInfo.navSyncTableObjs = !dbInfo.navSyncTableObjs;
                ClientSettings.SetDatabaseInfo(dbInfo);
                ClientSettings.SaveSettings();

                RepoScanDialog dlgProgress = new RepoScanDialog();
                dlgProgress.Show(this);
                workerScan.RunWorkerAsync(dlgProgress); // re-scan repo objects
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Unlike the other sync toggles, this one does not check the busy state and does not start
        /// a re-scan. It only flips and saves the flag.
        /// </summary>
        private void menuViewSyncObjDefs_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                dbInfo.navSyncObjDefs = !dbInfo.navSyncObjDefs;
                ClientSettings.SetDatabaseInfo(dbInfo);
                ClientSettings.SaveSettings();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// Toggles a display-only filter and redraws through RebuildScreen instead of starting a
        /// scan.
        /// </summary>
        private void menuViewChildFoldersObjs_Click(object sender, EventArgs e)
        {
            try
            {
                AppSettings.IsShowFolderObjectsOnly = !AppSettings.IsShowFolderObjectsOnly;
                ClientSettings.SaveSettings();

                RebuildScreen(false, true);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        private void menuViewUnchangedObjs_Click(object sender, EventArgs e)
        {
            try
            {
                AppSettings.IsShowUnchangedObjects = !AppSettings.IsShowUnchangedObjects;
                ClientSettings.SaveSettings();

                RebuildScreen(false, true);
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

		/// <summary>
		/// Does nothing without an ignore manager. A re-scan starts only when the dialog is
		/// confirmed with OK and reports that something changed.
		/// </summary>
		private void menuViewIgnoredObjects_Click(object sender, EventArgs e)
		{
			if (ignoreManager == null) return;
			try
			{
                if (IsWorkerInProgress()) throw new Exception(LangUtils.GetResString("workerBusy"));

				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				if (dbInfo == null || !dbInfo.IsValidInfo()) return;

				IgnoredObjectsDialog dlg = new IgnoredObjectsDialog(ignoreManager, rootFolder, dbInfo);
				if (dlg.ShowDialog(this) == DialogResult.OK && dlg.IsAnythingChanged)
				{
                    RepoScanDialog dlgProgress = new RepoScanDialog();
                    dlgProgress.Show(this);
                    workerScan.RunWorkerAsync(dlgProgress); // re-scan repo objects
				}
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}
		
		#endregion
		
		#region Utilities Menu

		/// <summary>
		/// The create and import web-model items open the same dialog and differ only in the
		/// boolean passed with the database info.
		/// </summary>
		private void menuUtilitiesCreateWebModel_Click(object sender, EventArgs e)
		{
			try
			{
				DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
				if (dbInfo == null || !dbInfo.IsValidInfo()) return;

				PrepareDataDialog dlg = new PrepareDataDialog(dbInfo, false);
				dlg.ShowDialog(this);
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

        private void menuUtilitiesImportWebModel_Click(object sender, EventArgs e)
        {
            try
            {
                DatabaseInfo dbInfo = ClientSettings.GetDatabaseInfo();
                if (dbInfo == null || !dbInfo.IsValidInfo()) return;

                PrepareDataDialog dlg = new PrepareDataDialog(dbInfo, true);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

		#endregion

		#region Options Menu

		/// <summary>
		/// When the settings are confirmed with OK, the screen is redrawn and the history-day
		/// picker's maximum is reset to the configured number of days to keep.
		/// </summary>
		private void menuOptionsSettings_Click(object sender, EventArgs e)
		{
            try
            {
                SettingsDialog dlg = new SettingsDialog();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    RebuildScreen(false, true); // rebuild the output (like if more obj. types have been selected)
                    numHistoryDays.Maximum = AppSettings.KeepHistoryDays;
                }
                dlg.Dispose();
            }
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
        }

        private void menuOptionsCheckUpdates_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateDialog dlg = new UpdateDialog(0L);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

        /// <summary>
        /// If the license dialog asks for a new licence, appMutex is released before
        /// Application.Restart. This way the mutex is no longer held by this process when the new
        /// instance starts.
        /// </summary>
        private void menuOptionsLicenseInfo_Click(object sender, EventArgs e)
        {
            try
            {
                melremex.navrepo.licmgr.LicenseInfoDialog dlg = new melremex.navrepo.licmgr.LicenseInfoDialog();
                dlg.ShowDialog(this);
                dlg.Dispose();
                if (dlg.NewLicenceRequested)
                {
                    appMutex.ReleaseMutex();
                    Application.Restart();
                }
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }


		#endregion

		#region Help Menu

        private void menuHelpShowManuals_Click(object sender, EventArgs e)
        {
            try
            {   
                ShowManualsDialog dlg = new ShowManualsDialog();
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            catch (Exception ex)
            {
                Globals.ShowError(ex);
            }
        }

		private void menuHelpSendFeedback_Click(object sender, EventArgs e)
		{
			try
			{
                SendFeedbackDialog dlg = new SendFeedbackDialog(null, null, null);
				dlg.ShowDialog(this);
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void menuHelpSendLog_Click(object sender, EventArgs e)
		{
			try
			{
				SendLogDialog dlg = new SendLogDialog(null);
				dlg.ShowDialog(this);
				dlg.Dispose();
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
		}

		private void menuHelpAbout_Click(object sender, EventArgs e)
		{
			try
			{
				SplashFrame dlg = new SplashFrame(true);
				dlg.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Globals.ShowError(ex);
			}
        }
        #endregion

        /// <summary>
        /// The toolbar connect button uses the database-properties flow, which starts from the
        /// current database info, not the empty connect flow.
        /// </summary>
        private void btnNavisionConnect_Click(object sender, EventArgs e)
        {
            menuNavisionDatabaseProps_Click(sender, e);
        }

        /// <summary>
        /// The toolbar refresh button runs the same handler as View, Refresh, including its busy
        /// check.
        /// </summary>
        private void btnViewRefresh_Click(object sender, EventArgs e)
        {
            menuViewRefresh_Click(sender, e);
        }
	}
}
