/*
 * Handles the upload half of a sync over FL1. CountFilesToUpload tallies mismatched entries by
 * SyncStatus, ConvertType and account settings, sets the upload bar's Maximum and FL1BytesToCopy,
 * and returns whether CheckWithinQuota passes. ProcessUploadList walks FL1 again, relying on that
 * Maximum and on FL1BytesToCopy. It sends unique entries through UploadDoc and changed ones
 * through UpdateDoc, counts successes and errors, and marks each handled entry's SyncStatus.
 * UploadDoc picks the remote name and convert flag from ConvertType before handing off to
 * FileCopyHelpUL.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace WindowsFormsApplication1
{
    partial class Form1
    {
        bool CountFilesToUpload()
        {
            int FLcounterMax = 0;
            long TotalBytesFL1 = 0;
            long FL1BytesToConvert = 0;

            FL1FilesToCopy = 0;
            FL1BytesToCopy = 0;
            FL1NewBytesUsedOnGoogle = 0;
            newFL1FilesToCopy = 0;

            CreatedFolderList.Clear();
            //create a list of folders to create, Google really doesn't know/care about them

            foreach (LocalFileListGen.CDocFileInfo DFI1 in FL1.DocFileInfo)
            {
                if (DFI1.HashMatch == false)
                {
                    // ConvertType 2 entries skip these rules and are counted by the separate check
                    // below, so only other types add to FLcounterMax and TotalBytesFL1.
                    if (DFI1.ConvertType != 2)
                    {
                        string upstatus = DFI1.SyncStatus;
                        FLcounterMax++;
                        TotalBytesFL1 += DFI1.FileSize;

                        if (upstatus == "unique")
                        {
                            newFL1FilesToCopy++;
                        }
                        // Overwrite-all is tested first, so it counts every such entry, folders
                        // included, with its size.
                        if (Settings.AppOverwriteAllRemote == true)
                        {
                            FL1FilesToCopy = FL1FilesToCopy + 1;
                            FL1BytesToCopy += DFI1.FileSize;

                        }
                        else if (DFI1.PathFile.EndsWith("\\"))
                        {
                            // A path ending in a backslash is a folder: it counts only when unique
                            // and adds no bytes.
                            if (upstatus == "unique")
                                FL1FilesToCopy += 1;
                        }
                        else if (upstatus == "unique" | upstatus == "newer-1" | upstatus == "newer-1C")
                        {
                            FL1FilesToCopy = FL1FilesToCopy + 1;
                            FL1BytesToCopy += DFI1.FileSize;
                            // Only ConvertType 1 bytes, when conversion is allowed, go into
                            // FL1BytesToConvert, which is later subtracted for the quota estimate.
                            if (DFI1.ConvertType == 1 && Settings.UploadAllNoConvert == false)
                                FL1BytesToConvert += DFI1.FileSize;
                        }
                        else if (Settings.AppDoTimeOWMerge == true && upstatus == "merge-newestA")
                        {
                            FL1FilesToCopy = FL1FilesToCopy + 1;
                            FL1BytesToCopy += DFI1.FileSize;
                        }
                    }
                    // In the test below, && binds tighter than || and | binds tighter than &&. So
                    // it reads as (premier account and (UploadNonGFileTypes or
                    // UploadAllNoConvert)) or (UploadGDirect and (UploadNonGFileTypes or
                    // UploadAllNoConvert)).
                    if (DFI1.ConvertType == 2)
                        if (Settings.UserHasPremierAcct == true && ((Settings.UploadNonGFileTypes == true) | (Settings.UploadAllNoConvert == true)) ||
                            ((Settings.UploadGDirect == true) && ((Settings.UploadNonGFileTypes == true)) | Settings.UploadAllNoConvert == true))
                        {
                            {
                                string upstatus = DFI1.SyncStatus;
                                if (upstatus == "unique" | upstatus == "newer-1" | upstatus == "newer-1C" | Settings.AppOverwriteAllRemote == true)
                                {
                                    FL1FilesToCopy = FL1FilesToCopy + 1;
                                    FL1BytesToCopy += DFI1.FileSize;
                                }
                            }
                        }
                }
            }

            progressBarUL.Invoke((MethodInvoker)delegate { progressBarUL.Maximum = FL1FilesToCopy; });
            UpdateLogEvent("Counted " + FL1FilesToCopy + " files and folders to upload out of " + FLcounterMax + " possible.  (  " + FL1BytesToCopy + " bytes out of " + TotalBytesFL1 + " possible)");
            if (FL1FilesToCopy > 0)
                DidUpOrDownloadRenDel = true;
            // Convertible bytes are left out of the quota estimate: for example, 1,000 bytes to
            // copy with 300 convertible gives 700.
            FL1NewBytesUsedOnGoogle = FL1BytesToCopy - FL1BytesToConvert;
            string debugstr = String.Format("{0} convertable file bytes, gives used increment on GDocs of {1}", FL1BytesToConvert, FL1NewBytesUsedOnGoogle);
            UpdateLogEvent(debugstr);

            StatForm.SetTotalFiles(FL1FilesToCopy, FL1BytesToCopy);   //set for later statistical display

            // Invoke runs CheckWithinQuota synchronously on the UI thread, so WithinQuota is set
            // before it is returned.
            bool WithinQuota = false;
            //need to release quota after last ops, hence method
            this.Invoke((MethodInvoker)
                        delegate
                        {
                            WithinQuota = CheckWithinQuota();
                        }
                        );

            return WithinQuota;
        }

        void ProcessUploadList()
        {
            int uploadCounter = 0;
            DateTime startupload = new DateTime();
            startupload = DateTime.Now;
            ULErrCounter = 0;
            int nFileCounter = 0;
            int uploadCount = 0;
            UploadRejectCount = 0;
            UploadDuplicateDetectedCount = 0;
            ProcessUploadListBusy = true;
            ProcessUploadListAbort = false;
            AccessDeniedCounter = 0;
            UpdateLogEvent("Starting upload");

            try
            {

                foreach (LocalFileListGen.CDocFileInfo DFI1 in FL1.DocFileInfo)
                {
                    if (ProcessUploadListAbort)
                    {
                        UpdateLogEvent("ProcessUploadListAbort signalled, aborting...");
                        break;
                    }
                    if (DFI1.HashMatch == false)
                    {
                        // ConvertType 4 entries are reported and skipped without touching the
                        // counters or the progress bar.
                        if (DFI1.ConvertType == 4)
                        {
                            Exception e = new Exception("File too big for Google Error");
                            ProgramErrorHandler(0, e, "Maximum size Google File size is 10GB. File ignored: " + DFI1.PathFile);
                        }
                        else
                        {
                            string upstatus = DFI1.SyncStatus;
                            if (upstatus == "unique")
                            {
                                // For unique entries, uploadCount counts every success, folders
                                // included, and feeds IsFileCountExceeded; uploadCounter counts
                                // only non-folder successes.
                                if (UploadDoc(DFI1, true))
                                {
                                    DFI1.SyncStatus = DFI1.SyncStatus + "_done_ok";
                                    if (DFI1.fastDocType != Google.Documents.Document.DocumentType.Folder)
                                        uploadCounter++;
                                    uploadCount++;
                                    // MinChangeStampsExpected grows for each uploaded file, but
                                    // not for folder paths ending in a backslash.
                                    if (!DFI1.PathFile.EndsWith("\\"))
                                        MinChangeStampsExpected++;
                                }
                                else
                                {
                                    ULErrCounter = ULErrCounter + 1;
                                }
                            }
                            else if (Settings.AppOverwriteAllRemote | upstatus == "newer-1" | upstatus == "newer-1C")
                            {
                                if (UpdateDoc(DFI1))
                                {
                                    DFI1.SyncStatus = DFI1.SyncStatus + "_done";
                                    if (DFI1.fastDocType != Google.Documents.Document.DocumentType.Folder)
                                    {
                                        if (!DFI1.PathFile.EndsWith("\\"))
                                            MinChangeStampsExpected++;
                                        uploadCounter++;
                                    }
                                }
                                else
                                {
                                    ULErrCounter = ULErrCounter + 1;
                                }
                            }
                            else if (Settings.AppDoTimeOWMerge == true && upstatus == "merge-newestA")
                            {
                                string ext = System.IO.Path.GetExtension(DFI1.PathFile);
                                bool IsWordAllowed = false;
                                if ((ext.ToLower() == ".docx") | (ext.ToLower() == ".doc"))
                                    IsWordAllowed = true;
                                // Word files are left alone here when AppMergeFiles is on. Any
                                // other file, or any file with merging off, is pushed with
                                // UpdateDoc.
                                if ((IsWordAllowed == false && Settings.AppMergeFiles == true) | (Settings.AppMergeFiles == false))
                                {
                                    if (UpdateDoc(DFI1))
                                    {
                                        DFI1.SyncStatus = DFI1.SyncStatus + "_done";
                                        if (DFI1.fastDocType != Google.Documents.Document.DocumentType.Folder)
                                        {
                                            uploadCounter++;
                                            MinChangeStampsExpected++;
                                        }
                                    }
                                    else
                                    {
                                        ULErrCounter = ULErrCounter + 1;
                                    }
                                }
                            }
                            else
                            {
                                // Unhandled statuses get a decrement that the increment after the
                                // checks cancels, so the progress bar does not advance for them.
                                nFileCounter--;
                            }

                            if (ProcessUploadListAbort)
                            {
                                UpdateLogEvent("ProcessUploadListAbort signalled, aborting...");
                                break;
                            }

                            int LicMax = 2;
                            // LicMax + 6 is 8, the same value ProcessDownloadList tests. The loop
                            // stops here only after at least one non-folder upload or update, and
                            // it turns off DoChangesFeedSync.
                            if (ProcessUploadListAbort == false && LicServerExpired2 == LicMax + 6 && uploadCounter > 0)
                            {
                                UpdateProgressUL(nFileCounter);

                                DoChangesFeedSync = false;
                                break;
                            }

                            // Runs after every handled entry, with the count of unique uploads so
                            // far.
                            IsFileCountExceeded(uploadCount, 0);
                            nFileCounter = nFileCounter + 1;
                            UpdateProgressUL(nFileCounter);
                            CheckAndDisplayQuotaWarning();
                        }
                    }
                }
                DateTime enduploaddateTime = DateTime.Now;
                // Ticks are 100 ns, so dividing by 10^7 gives seconds. For example, 25,000,000
                // ticks is 2.5 s, and with FL1BytesToCopy at 500,000 the logged rate is 0.001 *
                // 500,000 / 2.5 = 200 kBytes/sec. The rate is based on FL1BytesToCopy from the
                // count.
                float DifferenceTicks = (enduploaddateTime.Ticks - startupload.Ticks) / (float)Math.Pow(10, 7);
                if (DifferenceTicks != 0)
                    UpdateLogEvent("Doc Upload time " + DifferenceTicks + ",  " + String.Format("{0:F2}", 0.001 * FL1BytesToCopy / DifferenceTicks) + " kBytes/sec");
                UpdateLogEvent("Upload Complete, " + ULErrCounter + " errors");
            }
            catch (System.Threading.ThreadAbortException)
            {
                // The runtime rethrows ThreadAbortException at the end of this block, so the
                // timing and completion lines are skipped; the busy flag is cleared here and again
                // in finally.
                ProcessUploadListBusy = false;
            }
            catch (Exception e)
            {
                // Other errors are reported only while MainLoopThreadBusy is true; otherwise they
                // are dropped.
                if (MainLoopThreadBusy == true)
                    ProgramErrorHandler(1, e, "ProcessUploadList Error");
            }
            finally
            {
                ProcessUploadListBusy = false;
            }
        }

        void UpdateProgressUL(int value)
        {
            // Both bounds are checked because ProgressBar.Value throws outside Minimum..Maximum.
            if (value <= this.progressBarUL.Maximum & value >= this.progressBarUL.Minimum)
                progressBarUL.Invoke((MethodInvoker)delegate { progressBarUL.Value = value; });
        }

        /// <summary>
        /// Chooses the remote name and convert flag for a new upload, hands the copy to
        /// FileCopyHelpUL and returns its result. ConsumeForceConvertEntry is called for every
        /// upload, but its result is used only on the UploadAllNoConvert route. ConvertType values
        /// not listed return false, which ProcessUploadList counts as an error.
        /// </summary>
        bool UploadDoc(LocalFileListGen.CDocFileInfo DFI1, bool OverWriteDest)
        {
            int DFI1TypeConv = 0;
            StatForm.SetCurrentFileName("Uploading", DFI1.PathFile, (int) LocalFileListGen.sdStats.scUpload, DFI1.FileSize);
            bool SpecialConvert = Settings.ConsumeForceConvertEntry(DFI1.PathFile);

            // && binds tighter than ||, so UploadAllNoConvert with either a premier account or
            // UploadGDirect sends every type under its own name, with SpecialConvert as the
            // convert flag.
            if (Settings.UserHasPremierAcct && Settings.UploadAllNoConvert == true || Settings.UploadGDirect && Settings.UploadAllNoConvert == true)
            {
                string fromFN1 = DFI1.PathFile;
                string ToFN1 = DFI1.PathFile;
                return FileCopyHelpUL(fromFN1, ToFN1, true, DFI1, SpecialConvert);
            }
            else
            {

                DFI1TypeConv = DFI1.ConvertType;
                // ConvertType 0 keeps its name and is sent with the convert flag off.
                if (DFI1TypeConv == 0)
                {
                    string fromFN1 = DFI1.PathFile;
                    string ToFN1 = DFI1.PathFile;
                    return FileCopyHelpUL(fromFN1, ToFN1, true, DFI1, false);
                }
                else if (DFI1TypeConv == 1)
                {
                    string fromFN1 = DFI1.PathFile;
                    string ToFN1 = DFI1.PathFile;
                    // With StripExtension on, a name whose StripExt result still has an extension,
                    // with StripDottyNames off, takes the double-extension rule below; otherwise
                    // the remote name is StripExt of the path.
                    if (Settings.StripExtension == true)
                    {
                        if (System.IO.Path.HasExtension (StripExt (DFI1.PathFile) ) && Settings.StripDottyNames == false)
                        {
                            string ToFN2 = System.IO.Path.GetExtension(ToFN1);
                            // If GetGDocType of the extension is neither Document nor
                            // Presentation, the extension is appended again, so report.csv becomes
                            // report.csv.csv.
                            if (!(GetGDocType(ToFN2) == Google.Documents.Document.DocumentType.Document | GetGDocType(ToFN2) == Google.Documents.Document.DocumentType.Presentation))
                                ToFN1 += System.IO.Path.GetExtension(ToFN1);
                        }
                        else
                            ToFN1 = StripExt(DFI1.PathFile);
                    }
                    else
                    {
                        string ToFN2 = System.IO.Path.GetExtension(ToFN1);
                        if (!(GetGDocType(ToFN2) == Google.Documents.Document.DocumentType.Document | GetGDocType(ToFN2) == Google.Documents.Document.DocumentType.Presentation))
                            ToFN1 += System.IO.Path.GetExtension(ToFN1);
                    }

                    return FileCopyHelpUL(fromFN1, ToFN1, true, DFI1, true);
                }
                else if ((Settings.UserHasPremierAcct || Settings.UploadGDirect) && (DFI1TypeConv == 2 && Settings.UploadOnConvFailure || DFI1TypeConv == 3 && Settings.UploadNonGFileTypes))
                {
                    string fromFN1 = DFI1.PathFile;
                    string ToFN1 = DFI1.PathFile;
                    return FileCopyHelpUL(fromFN1, ToFN1, true, DFI1, false);
                }
                else if (DFI1TypeConv == 6)
                {
                    // ConvertType 6 keeps its name and is sent with the convert flag on.
                    string fromFN1 = DFI1.PathFile;
                    string ToFN1 = DFI1.PathFile;
                    return FileCopyHelpUL(fromFN1, ToFN1, true, DFI1, true);
                }
            }
                return false;
        }
    }
}
