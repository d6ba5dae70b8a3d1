/*
 * Exports object definitions one at a time through a COM designer into a single UTF-8 text file,
 * and packs or unpacks file sets as zip archives, reporting progress through a BackgroundWorker.
 * The export walks object IDs in ascending order and turns per-object failures into error records
 * instead of stopping. It releases the COM designer however the loop ends. Zipping writes to a
 * temporary file first and replaces the target archive only once that file is complete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using melremex.navrepo.database;
using melremex.navrepo.database.objects;
using melremex.navrepo.database.providers.navcom;
using melremex.navrepo.logic;
using melremex.navrepo.main;
using melremex.navrepo.tools;

namespace melremex.navrepo.webmodel
{
    class PrepareDataMgr
    {
        #region Export objects
        
        internal static List<ObjectErrorData> ExportObjectsList(DatabaseInfo dbInfo, BackgroundWorker worker, string sExportFile, 
                int iObjType, Dictionary<int, ObjNumNameData> hmObjs)
        {
            List<ObjectErrorData> alErrors = new List<ObjectErrorData>();
            
            // Sorting the keys makes the output list objects in ascending ID order, whatever order
            // the dictionary holds them in.
            List<int> alObjIds = new List<int>(hmObjs.Keys);
            alObjIds.Sort();
            
            // With nothing to export, the method returns before any designer is obtained or any
            // file is created, so an existing export file is left untouched.
            if (alObjIds.Count == 0)
                return alErrors;

            ObjType eObjType = (ObjType)iObjType;
            string sObjTypeName = NavUtils.GetObjTypeName(iObjType);
            
            IObjectDesigner objDesigner = null;
            
            try
            {
                objDesigner = NavComService.GetObjDesigner(dbInfo);
                // A null designer also ends the export with an empty error list and no file
                // written.
                if (objDesigner == null)
                    return alErrors;
                
                int iExported = 0;
                int lAllObjsCount = alObjIds.Count;
                
                // Passing false overwrites any existing file rather than appending to it.
                using (StreamWriter sw = new StreamWriter(sExportFile, false, Encoding.UTF8))
                {
                    foreach (int iObjID in alObjIds)
                    {
                        // Cancellation throws out of the loop. The finally block still releases
                        // the designer, and the file keeps whatever was written up to that point.
                        if (worker.CancellationPending)
                            throw new OperationCanceledException();
                        
                        ObjNumNameData ndItem = hmObjs[iObjID];
                        string sObjName = ndItem != null ? ndItem.ObjName : string.Empty;
                        string sMsg = sObjTypeName + " " + iObjID + " - " + sObjName;
                        
                        try
                        {
                            // Clean object name.
                            string sData = NavComService.ExportObjectDef(objDesigner, eObjType, iObjID);
                            sData = ObjPropChanges.FixObjectNameAsNeeded(sData, sObjName);
                            
                            // Each definition is followed by a line break, so consecutive objects
                            // start on new lines.
                            sw.Write(sData);
                            sw.WriteLine();
                            
                            // Mark this object as exported
                            if (ndItem != null)
                                ndItem.Exported = true;
                        }
                        catch (Exception ex)
                        {
                            // A failed object becomes an error record and the loop moves on. Only
                            // an entry whose dictionary value is null rethrows, which aborts the
                            // whole export.
                            if (ndItem != null)
                            {
                                ObjectErrorData objError = new ObjectErrorData();
                                objError.ObjectData = new ObjectData();
                                objError.ObjectData.ObjType = ndItem.ObjType;
                                objError.ObjectData.CompanyName = ndItem.Company;
                                objError.ObjectData.ObjID = ndItem.ObjID;
                                objError.ObjectData.ObjName = ndItem.ObjName;
                                objError.ErrorMessage = ex.Message;
                                objError.ErrorException = ex;
                                alErrors.Add(objError);
                            }
                            else
                            {
                                throw ex;
                            }
                        }
                        
                        iExported++;
                        // Integer percentage of objects processed, counting failures too; for 3
                        // objects the reports are 33, 66 and 100.
                        int iOperationProgress = (iExported * 100) / lAllObjsCount;
                        worker.ReportProgress(iOperationProgress, sMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (objDesigner != null)
                {
                    // Releasing the runtime callable wrapper here frees the COM designer on
                    // success, error or cancellation alike.
                    Marshal.ReleaseComObject(objDesigner);
                    objDesigner = null;
                }
            }
            
            return alErrors;
        }
        
        #endregion
        
        #region Zip and unzip files to/from a data package
        
        internal static void ZipDataFiles(string sZipFile, string sBasePath, List<string> alFileNames, BackgroundWorker worker, 
                RepoScanDialog dlgProgress)
        {
            // GetTempFileName creates an empty file, which OpenOrCreate then opens for writing.
            string sTempZipFile = Path.GetTempFileName();
            
            ZipInputStream isTempZip = null;
            FileStream fsTemp = null;
            
            try
            {
                fsTemp = new FileStream(sTempZipFile, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
                
                using (ZipOutputStream osZip = new ZipOutputStream(fsTemp))
                {
                    // SharpZipLib compression levels run from 0 to 9, and 6 is a middle setting
                    // between size and speed.
                    osZip.SetLevel(6);
                    ZipUtils.ZipFiles(isTempZip, sBasePath, alFileNames, osZip, worker, dlgProgress);
                    osZip.Finish();
                    osZip.Close();
                }
                
                fsTemp.Close();
                fsTemp = null;
                
                if (isTempZip != null)
                    isTempZip.Close();
                isTempZip = null;
                
                // The old archive is removed only after the new one is fully written, so a failure
                // while zipping leaves it in place.
                if (File.Exists(sZipFile))
                    File.Delete(sZipFile);
                
                File.Copy(sTempZipFile, sZipFile);
                File.Delete(sTempZipFile);
            }
            finally
            {
                if (fsTemp != null) fsTemp.Close();
                // Removes the temporary file when an exception skipped the copy-and-delete step.
                if (File.Exists(sTempZipFile)) File.Delete(sTempZipFile);
            }
        }
        
        internal static void UnzipDataFiles(string sZipFile, string sDestDir, BackgroundWorker worker, RepoScanDialog dlgProgress)
        {
            int iFileCount;
            
            // CountZipFiles returns the file count (the unzip progress maximum) and passes the object count out.
            int iZipOrigSize = ZipUtils.CountZipFiles(sZipFile, out iFileCount);
            
            ZipInputStream isTempZip = new ZipInputStream(new FileStream(sZipFile, FileMode.Open));
            
            try
            {
                ZipUtils.UnzipFiles(isTempZip, sDestDir, true, worker, dlgProgress, iZipOrigSize);
            }
            finally
            {
                // Closing here runs whether extraction completes or throws.
                isTempZip.Close();
            }
        }
        
        #endregion
    }
}
