/*
 * Carries out the download half of a sync over FL2. ProcessDownloadList walks each entry whose
 * hash differs and, from its SyncStatus and the settings, either fetches a new file, backs up and
 * replaces an existing one, or merges it with the local Word copy. Successes go into FL3 and
 * clones of failures into FailedList. BackupThenCopy renames the local file to .sdbak, downloads
 * through DownloadDoc, then restores or discards that rename. DoWordMerge fetches the remote copy
 * into BackupPathMerge and has Word merge it into the local file, and FileCopyHelp does the copies
 * behind BackupLocalFile and RestoreLocalFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace WindowsFormsApplication1
{
    partial class Form1
    {


        void ProcessDownloadList()
        {
            int nFileCounter = 0;
            int downloadCounter = 0;
            bool abortedButContinueUpload = false;
            DLErrCounter = 0;
            bool NoDL = false;
            bool EchoOnly = false;
            bool MergeWord = false;
            // Reset so that the count logged at the end covers only this pass; it is cleared again
            // after logging.
            GDocs.Forbidden403Errors = 0;

            ProcessDownLoadListBusy = true;
            ProcessDownLoadListAbort = false;

            try
            {
                UpdateLogEvent("Starting download");

                 // FailedList is emptied so it holds only this pass's failures.
                 FailedList.DocFileInfo.Clear ();
                foreach (LocalFileListGen.CDocFileInfo DFI2 in FL2.DocFileInfo)
                {
                    // Abort is checked only between entries, so a download already in progress
                    // finishes first.
                    if (ProcessDownLoadListAbort)
                    {
                        UpdateLogEvent("ProcessDownLoadListAbort signalled");
                        break;
                    }
                    if (DFI2.HashMatch == true)
                    {
                        if (Settings.EchoGoogleReadOnlyLocally && DFI2.LocalMatchPathFile != null)
                        {
                        }
                    }
                    else //process all cases where hashes do not match
                    {
                        if (DFI2.HashMatch == false & nFileCounter > 2 & abortedButContinueUpload == true)
                        {
                            abortedButContinueUpload = true;
                            LocalDelRenC.SetCurrentPFilename(DFI2.PathFile);
                            break;
                        }

                        NoDL = false; EchoOnly = false; MergeWord = false;

                        string sStatus = DFI2.SyncStatus;

                        // Only entries for which CheckSyncSharedWithMe returns true are acted on;
                        // the rest are passed over with no progress update.
                        if (CheckSyncSharedWithMe(DFI2))
                        {
                            // MergeWord marks a matched local .doc or .docx. The merge branch
                            // below requires it, so other file types with merge statuses fall
                            // through to the TimeOW or echo-only branches.
                            if (sStatus != "unique" & !string.IsNullOrEmpty(DFI2.LocalMatchPathFile))
                            {
                                string localExt = System.IO.Path.GetExtension(DFI2.LocalMatchPathFile);
                                if (localExt.ToLower() == ".docx" | localExt.ToLower() == ".doc")
                                    MergeWord = true;
                            }

                            // With DownloadNonGFileTypes off, entries of Unknown type get NoDL =
                            // true, which selects the do-nothing branch.
                            if ((DFI2.fastDocType == Google.Documents.Document.DocumentType.Unknown) &&
                                    (Settings.DownloadNonGFileTypes == false))
                                NoDL = true;


                            // what to do with file?
                            if (NoDL)
                            {
                                //don't download this, just ignore it
                            }
                            else if (sStatus == "unique")
                            {
                                downloadCounter++;
                                UpdateLogEvent("Downloading " + DFI2.PathFile);
                                NoDL = DownloadDoc(DFI2, true);
                            }
                            else if ((sStatus == "newer+1") | (sStatus == "newest-D") | (Settings.AppOverwriteAllLocal == true))
                            {
                                UpdateLogEvent("Backing up " + DFI2.LocalMatchPathFile + " then Downloading " + DFI2.PathFile);
                                // A unique status was handled above, so overwrite-all here covers
                                // every other status, merge statuses included, before the merge
                                // branches are reached.
                                NoDL = BackupThenCopy(DFI2);
                            }
                            else if (((Settings.AppMergeFiles == true) && ((sStatus == "merge-olderA") | (sStatus == "merge-newestB"))) && (MergeWord == true))
                            {
                                UpdateLogEvent("Do Word Merge, backing up " + DFI2.LocalMatchPathFile + " then Downloading (and merging with) " + DFI2.PathFile);
                                // Copies the local file into BackupPath1, when local backup is on,
                                // before Word changes it.
                                BackupLocalFile(DFI2);

                                // Marks the local file as current for LocalDelRenC while Word
                                // works on it; the name is cleared after the entry is processed.
                                LocalDelRenC.SetCurrentPFilename(DFI2.LocalMatchPathFile);
                                NoDL = DoWordMerge(DFI2);
                                // When the merge fails and AppOverWriteOnMergeFail is set, a plain
                                // backup-and-overwrite runs instead, and NoDL takes that result.
                                if (!NoDL & Settings.AppOverWriteOnMergeFail)
                                {
                                    Exception e = new Exception("Word Merge Failure");
                                    ProgramErrorHandler(1, e, "App Over Write On Merge Fail set, you might only have Office 2003 which can't read .docx files. Trying overwriting with newest file");
                                    UpdateLogEvent("Word Overwrite Merge, backing up " + DFI2.LocalMatchPathFile + " then Downloading " + DFI2.PathFile);
                                    NoDL = BackupThenCopy(DFI2);
                                }
                                // LastWordMergeDFI2 keeps the latest entry that ended in a
                                // successful merge or fallback overwrite.
                                if (NoDL)
                                    LastWordMergeDFI2 = DFI2;

                            }
                            else if (Settings.AppDoTimeOWMerge == true && sStatus == "merge-newestB" && DFI2.FolderDupe == false)
                                // TimeOW ( congruence merge) Merge turned on
                            {
                                UpdateLogEvent("DoTimeOWMerge, backing up " + DFI2.LocalMatchPathFile + " then Downloading " + DFI2.PathFile);
                                NoDL = BackupThenCopy(DFI2);
                            }
                            else //some other case that this program does not handle, or a merge Word signalled and word refused
                            {
                                // EchoOnly skips the counters and FL3 below, but the progress bar
                                // is still refreshed.
                                EchoOnly = true;
                            }

                            // NoDL now holds the branch result, with true meaning success. A file
                            // skipped above as Unknown type also arrives here with NoDL still
                            // true, so it too is added to FL3 and marked _done. Only the echo-only
                            // case bypasses this bookkeeping.
                            if (EchoOnly == false)
                            {
                                //FL3 stores the files to set in FileSyncState 
                                nFileCounter = nFileCounter + 1;
                                if (NoDL == true)
                                {
                                    FL3.DocFileInfo.Add(DFI2);
                                    DFI2.SyncStatus = DFI2.SyncStatus + "_done";
                                }
                                else
                                {
                                    // A failure adds to DLErrCounter, decrements downloadCounter
                                    // and leaves a clone of the entry in FailedList with status
                                    // Download_failed.
                                    DLErrCounter = DLErrCounter + 1;
                                    downloadCounter--;
                                    DFI2.SyncStatus = "Download_failed";

                                    LocalFileListGen.CDocFileInfo newDFI2 = new LocalFileListGen.CDocFileInfo();
                                    newDFI2 = (LocalFileListGen.CDocFileInfo)DFI2.Clone();
                                    FailedList.DocFileInfo.Add(newDFI2);
                                }
                            }
                            UpdateProgressDL(nFileCounter);
                            LocalDelRenC.SetCurrentPFilename("");

                            // When LicServerExpired2 equals 8, the loop stops after this entry;
                            // the current name is set to a single space rather than cleared.
                            if (LicServerExpired2 == 8)
                            {
                                UpdateProgressDL(nFileCounter);
                                abortedButContinueUpload = true;
                                LocalDelRenC.SetCurrentPFilename(" ");
                                break;

                            }
                            // Runs after every handled entry, with the running downloadCounter.
                            IsFileCountExceeded(0, downloadCounter);

                       }
                    }
                }
            }
            finally
            {
                // The busy flag drops even when an exception escapes the loop; the completion log
                // lines below are then not reached.
                ProcessDownLoadListBusy = false;
            }
            UpdateLogEvent("Download Complete, " + DLErrCounter + " errors");
            if (GDocs.Forbidden403Errors != 0)
                UpdateLogEvent(" and Forbidden403Errors = " + GDocs.Forbidden403Errors);

            GDocs.Forbidden403Errors = 0;
        }

        /// <summary>
        /// Values above the bar's Maximum are ignored, since ProgressBar.Value throws outside
        /// Minimum..Maximum. The assignment is marshalled to the UI thread.
        /// </summary>
        void UpdateProgressDL(int value)
        {
            if (value <= this.progressBarDL.Maximum)
                progressBarDL.Invoke((MethodInvoker)delegate { progressBarDL.Value = value; });
        }

        /// <summary>
        /// Downloads into the local root Settings.SearchPath1 and reports success through
        /// GDocs.GDownLoadOK, read right after DownloadGFileOrDoc returns.
        /// </summary>
        bool DownloadDoc(LocalFileListGen.CDocFileInfo DFI2, bool OverWriteDest)
        {
            StatForm.SetCurrentFileName ("Downloading", DFI2.PathFile, (int) LocalFileListGen.sdStats.scDiLoad, DFI2.FileSize);
            GDocs.DownloadGFileOrDoc(DFI2, Settings.SearchPath1);
                return GDocs.GDownLoadOK;
        }

        /// <summary>
        /// Replaces a matched local file with the remote version. It copies the local file to the
        /// backup folder, renames it to name.sdbak and downloads. On failure it renames the .sdbak
        /// back; on success it moves the .sdbak to the backup-suffix name and recycles or deletes
        /// it. A matched folder is not renamed, only flagged, and skips that cleanup. When the
        /// rename fails on a Word file and TryToMergeLockedWord is set, a copy open in Word is
        /// merged instead. Returns true once the new content is in place.
        /// </summary>
        bool BackupThenCopy(LocalFileListGen.CDocFileInfo DFI)
        {
            bool BAKwasFolder = false;

            // An empty match path leaves nothing to back up, so the entry fails without
            // downloading.
            if (string.IsNullOrEmpty(DFI.LocalMatchPathFile))
            {
                UpdateLogEvent("Backup: Error: local matching file is blank, but file is not unique");
                return false;
            }
            //Need to rename old file

            string fnBak = Settings.SearchPath1 + DFI.LocalMatchPathFile;
            bool BackupSuccess = BackupLocalFile(DFI);
            if (BackupSuccess == true)
            {
                try
                {
                    fnBak = Settings.SearchPath1 + DFI.LocalMatchPathFile;
                    SetReadOnlyBit(fnBak, false);
                    // A folder is left in place; BAKwasFolder lets the download go ahead and skips
                    // the later rename-and-recycle step.
                    if ((System.IO.File.GetAttributes(fnBak) & System.IO.FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        // A leftover .sdbak from an earlier run is removed first, because
                        // File.Move fails when the target exists.
                        if (System.IO.File.Exists(fnBak + ".sdbak") == true)
                        {
                            SetReadOnlyBit(fnBak + ".sdbak", false);
                            System.IO.File.Delete(fnBak + ".sdbak");
                        }
                        System.IO.File.Move(fnBak, fnBak + ".sdbak");
                    }
                    else
                        BAKwasFolder = true;
                    UpdateLogEvent("File " + DFI.LocalMatchPathFile + " backed up (and deleted)");
                }
                catch (Exception e)
                {
                    //  IOException: The file exists.
                    //  FileNotFoundException: The path does not exist or is read-only.
                    //  UnauthorizedAccessException: The file is in use.
                    string fileExt = System.IO.Path.GetExtension(DFI.LocalMatchPathFile).ToLower();
                    // The rename can fail while Word has the document open. With
                    // TryToMergeLockedWord set, Word's open documents are listed and one whose
                    // full path matches, ignoring case, is merged in place.
                    if ((fileExt == ".doc" | fileExt == ".docx") & Settings.TryToMergeLockedWord)
                    {
                        try
                        {
                            WordApplication.SDWordApp locWord = new WordApplication.SDWordApp();
                            List<string> locFnList = new List<string>();
                            locFnList = locWord.ListOpenDocs();

                            bool DocFound = false;
                            if (locFnList.Count > 0)
                            {
                                foreach (string locFn in locFnList)
                                {
                                    if (locFn.ToLower() == (Settings.SearchPath1 + DFI.LocalMatchPathFile).ToLower())
                                    {
                                        // A failed merge is reported as a failure.
                                        if (!DoWordMerge(DFI))
                                            return false;
                                        // A successful merge marks the document found; the loop
                                        // goes on checking the remaining names.
                                        DocFound = true;
                                    }
                                }
                                if (DocFound == true)
                                {
                                    // A merge counts as success and returns before DownloadDoc, so
                                    // there is no .sdbak to clean up.
                                    LastWordMergeDFI2 = DFI;
                                    return true;
                                }
                                else
                                {
                                    ProgramErrorHandler(1, e, "TryToMergeLockedWord failed " + DFI.LocalMatchPathFile + " single user may have multiple WINWORD.EXE instances open, or the file is locked or read-only");
                                    PopUpWordErrorBaloon("Pelmetro Word Merge", "Error file locked\r\n " + DFI.LocalMatchPathFile);
                                    return false;
                                }

                            }
                            else
                            {
                                // When Word lists no open documents, the lock is reported as held
                                // elsewhere and the entry fails.
                                ProgramErrorHandler(1, e, "TryToMergeLockedWord failed " + DFI.LocalMatchPathFile + " not open by this user in Word");
                                PopUpWordErrorBaloon("Pelmetro Word Merge", DFI.LocalMatchPathFile + "\r\n file Locked or open by another local user");
                                return false;
                            }
                        }
                        catch (Exception e2)
                        {
                            // The report carries the original rename exception e together with
                            // e2's message from the Word attempt.
                            ProgramErrorHandler(1, e, "TryToMergeLockedWord failed " + DFI.LocalMatchPathFile + ". Word not run successfully.  Error " + e2.Message);
                            PopUpWordErrorBaloon("Pelmetro Word Merge", DFI.LocalMatchPathFile + "\r\n Word failure");
                            return false;
                        }
                    }
                    else
                    {
                        // For non-Word files, or with TryToMergeLockedWord off, the entry fails
                        // and the local file has not been renamed.
                        ProgramErrorHandler(1, e, "Finding or Deleting file: " + Settings.SearchPath1 + DFI.LocalMatchPathFile + " file might be locked or in use by another program.");
                        return false;
                    }
                }
            }
            else
            {
                UpdateLogEvent("ERROR: File " + DFI.LocalMatchPathFile + " could not be backed up, download skipped.");
                return false;
            }

            // Reached when the rename succeeded.
            bool tempSuccess = DownloadDoc(DFI, true);
            if (tempSuccess == false)
            {
                try
                {
                    // The download failed, so moving the .sdbak back restores the local file under
                    // its own name.
                    System.IO.File.Move(fnBak + ".sdbak", fnBak);         //try to revert
                    UpdateLogEvent("ERROR: File " + DFI.LocalMatchPathFile + " download failed.  Backup file restored.");
                }
                catch (Exception e)
                {
                    ProgramErrorHandler(1, e, "Could not restore file " + fnBak);
                }
                return false;
            }

            if (BAKwasFolder == false)
            {
                // For example, "C:\d\a.docx" becomes "C:\d\a_pelmetro_backup_.docx". The extension
                // keeps its dot after the suffix.
                string fnBakRecycle = System.IO.Path.GetDirectoryName(fnBak) + "\\" +
                            System.IO.Path.GetFileNameWithoutExtension(fnBak) + "_pelmetro_backup_" +
                            System.IO.Path.GetExtension(fnBak);
                try
                {
                    // Read-only bits are cleared on both names so that neither the move nor the
                    // later delete is refused.
                    SetReadOnlyBit(fnBakRecycle, false);
                    SetReadOnlyBit(fnBak + ".sdbak", false);
                    System.IO.File.Move(fnBak + ".sdbak", fnBakRecycle);
                    if (Settings.MoveOriginalsToRecycleBinOnDownload)
                    {
                        // MoveOriginalsToRecycleBinOnDownload chooses between recycling and
                        // deleting. Either way, the old content leaves the sync folder, and
                        // BackupPath1 keeps a copy when local backup is on.
                        Recycle(fnBakRecycle);
                    }
                    else
                    {
                        SetReadOnlyBit(fnBakRecycle, false);
                        System.IO.File.Delete(fnBakRecycle);
                    }
                }
                catch (Exception e)
                {
                    // A cleanup failure is only logged; the method still returns true because the
                    // download itself succeeded.
                    ProgramErrorHandler(1, e, "Recycling backup file: " + fnBakRecycle + ".sdbak file may be read only or locked");
                }
                return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Fetches the remote version into Settings.BackupPathMerge, then has Word merge it into
        /// the local file under SearchPath1 and recycles the fetched copy. Returns false if the
        /// fetch fails or Word throws.
        /// </summary>
        bool DoWordMerge(LocalFileListGen.CDocFileInfo DFI)
        {
            string locMergeFN = Settings.SearchPath1 + DFI.LocalMatchPathFile;

            string StatFormString = "Doing MS Word merge:\r\n  " + DFI.LocalMatchPathFile;
            StatForm.SetText(StatFormString);
            // Once OneWordMergePopupShown is set, later merges skip the balloon, which is shown
            // for half the usual tooltip time; the status form text still updates on every merge.
            if (this.OneWordMergePopupShown == false)
            {
                OneWordMergePopupShown = true;
                PelmetroNotifyIcon.ShowBalloonTip((Settings.TooltipBalloonTime / 2), "Pelmetro", StatFormString, ToolTipIcon.Info);
            }


            GDocs.DownloadGFileOrDoc(DFI, Settings.BackupPathMerge);

            // The merge reads the fetched copy at the same relative path under BackupPathMerge.
            string driveMergeFN = Settings.BackupPathMerge + DFI.LocalMatchPathFile;
            if (GDocs.GDownLoadOK == false)
            {
                UpdateLogEvent("Error: Failed to download " + DFI.PathFile + " ,merge not done");
                return false;
            }
            try
            {
                WordApplication.SDWordApp locApp = new WordApplication.SDWordApp();
                // Cleared before Merge, so a non-empty value afterwards means the user declined
                // this file during the merge.
                locApp.SDLastIgnoreUpdateName = "";
                locApp.SDAuthorName = Settings.GUserName;
                locApp.SDCommentsToAppend = ("Synced by Pelmetro \r\noriginal Google Docs author " + DFI.Author);

                locApp.Merge(locMergeFN, driveMergeFN, Settings.ShowWordRevisions, this);
                if (!string.IsNullOrEmpty(locApp.SDLastIgnoreUpdateName))
                    UpdateLogEvent("User chose not to merge file " + locApp.SDLastIgnoreUpdateName + " Pelmetro won't ask again.");
                locApp.Quit();
                // Quit and Recycle run only when Merge returns normally; on an exception the catch
                // logs it and returns false.
                Recycle(driveMergeFN);
            }
            catch (Exception e)
            {
                UpdateLogEvent("Error: MS Word failed on merge of " + DFI.PathFile + " ,merge not done, full error:" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Invoke runs the delegate synchronously on the UI thread, so myRes holds the answer when
        /// it is returned. The form is topmost only while the box is shown, with Yes as the
        /// default.
        /// </summary>
        public DialogResult AskUserIfWordMergeMBox(string Doc1)
        {
            DialogResult myRes = DialogResult.None;
            this.Invoke((MethodInvoker) delegate
            {
                this.BringToFront();
                this.SetTopLevel(true);
                TopMost = true;
                string sMessageBoxText = "Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(" + Doc1 + ") \r\nDo you want to merge the local and Google Docs versions?";
                string sCaption = "Do you want to merge documents?";

                DialogResult dgRes = MessageBox.Show(sMessageBoxText, sCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                TopMost = false;

                myRes = dgRes;
            }
                );

            return myRes;
        }

        public DialogResult AskUserIfWordMerge(string Doc1)
        {
            // Only one name is remembered: the last document flagged with DoNotAskAgain gets
            // UserMergeRememberedAnswer without a dialog.
            if (Doc1 == LastFileToIgnore)
            {
                return UserMergeRememberedAnswer;
            }
            else
            {
            this.Invoke((MethodInvoker)delegate
            {
                this.BringToFront();
                this.SetTopLevel(true);
                TopMost = true;
                string sMessageBoxText = "Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(" + Doc1 + ") \r\nDo you want to merge the local and Google Docs versions?";

                AskUserIfWordMergeForm AskUser1 = new AskUserIfWordMergeForm(sMessageBoxText);
                try
                {
                    // The answer is stored in the shared field, so both the return after Invoke
                    // and later calls for LastFileToIgnore read the most recent answer.
                    UserMergeRememberedAnswer = AskUser1.ShowDialog();
                }
                finally
                {
                    // TopMost is reset even when ShowDialog throws.
                    TopMost = false;
                }

                //Remember filename choice if set
                if (AskUser1.DoNotAskAgain)
                {
                    LastFileToIgnore = Doc1;
                }

            }
                );

            return UserMergeRememberedAnswer;
            }
        }

        /// <summary>
        /// Copies the local match to the same relative path under BackupPath1 without overwriting.
        /// It returns true when local backup is off, so BackupThenCopy can proceed; an existing
        /// backup is kept by FileCopyHelp's IOException handling and also counts as success.
        /// </summary>
        bool BackupLocalFile(LocalFileListGen.CDocFileInfo DFI)
        {
            if (Settings.AppDoLocalBackup == false)
                return true;
            else
            {
                //comes in as full filepath with directory path attached to match FLfileinfo

                string fromFN = Settings.SearchPath1 + DFI.LocalMatchPathFile;
                string toFN = Settings.BackupPath1 + DFI.LocalMatchPathFile;

                bool tempret = FileCopyHelp(fromFN, toFN, false);

                return tempret;
            }
        }

        public bool RestoreLocalFile(LocalFileListGen.CDocFileInfo DFI)
        {
                // Same relative path as the backup; the backup replaces the local file.
                string fromFN = Settings.BackupPath1 + DFI.LocalMatchPathFile;
                string toFN = Settings.SearchPath1 + DFI.LocalMatchPathFile;

                // Overwrite is on here, unlike the backup copy, so the restore replaces a local
                // file that already exists.
                bool tempret = FileCopyHelp(fromFN, toFN, true);

                return tempret;
        }

        /// <summary>
        /// Copies Src to Dst and carries over Src's last write time. A path ending in a backslash
        /// is taken as a folder, and only the destination directory is created. Returns false on
        /// any error not handled below, including a timestamp copy that fails after the file was
        /// already copied.
        /// </summary>
        bool FileCopyHelp(string Src, string Dst, bool OverWriteDest)
        {
            try
            {
                if (Src.EndsWith("\\"))
                {
                    if (!System.IO.Directory.Exists(Dst))
                        System.IO.Directory.CreateDirectory(Dst);
                }
                else
                {
                    try
                    {
                        SetReadOnlyBit(Src, false);
                        SetReadOnlyBit(Dst, false);
                        // With OverWriteDest false, File.Copy throws IOException when Dst exists,
                        // which the handler below treats as success.
                        System.IO.File.Copy(Src, Dst, OverWriteDest);
                        try { System.IO.File.SetLastWriteTime(Dst, System.IO.File.GetLastWriteTime(Src)); }
                        catch { throw new Exception ("File " + Src + " has an invalid time."); }

                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        // DirectoryNotFoundException derives from IOException, so it must be
                        // caught first. The missing parent folder of Dst is created and the copy
                        // retried once, without overwrite since the folder is new. Errors in the
                        // retry go to the outer handler.
                        System.IO.FileInfo f = new System.IO.FileInfo(Dst);
                        System.IO.Directory.CreateDirectory(f.DirectoryName);
                        SetReadOnlyBit(Src, false);
                        SetReadOnlyBit(Dst, false);
                        System.IO.File.Copy(Src, Dst);
                        UpdateLogEvent("DL File copied from:" + Src + " to " + Dst);
                        try { System.IO.File.SetLastWriteTime(Dst, System.IO.File.GetLastWriteTime(Src)); }
                        catch { throw new Exception("File " + Src + " has an invalid time."); }
                    }
                    catch (System.IO.IOException)
                    {
                        // Any other IOException counts as success if Dst exists, keeping the older
                        // backup; it fails only when Dst is absent.
                        if (System.IO.File.Exists(Dst))
                        {
                            UpdateLogEvent("Destination (backup) file " + Dst + " already exists or it is locked or read-only.  Old backup file retained.");
                        }
                        else
                        {
                            UpdateLogEvent("ERROR: IO Error writing destination (backup) file " + Dst);
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches the timestamp rethrows and failed retries, reports them and turns them
                // into false.
                ProgramErrorHandler(1, e, "  Copy from: " + Src + " to " + Dst);
                return false;
            }
            return true;
        }
    }
}
