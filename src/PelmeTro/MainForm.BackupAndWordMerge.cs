using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// TotalBytes is set by CountUploads and includes converted files. QuotaIncrement is
        /// TotalBytes minus the converted bytes.
        /// </summary>
        internal long TotalBytes;   // upload running total in Bytes
        private long QuotaIncrement;    // upload bytes that count toward the storage quota
        private DialogResult lastDialogResult;  // for FMyMessageBox
        private int FilesToUpload;     // Number of files to upload
        private int UniqueFileCount;     // Number of unique files in list
        private LocalFileListGen.FileListSD localFileList = null;
        internal List<String> UploadPaths = new List<string>();
        internal SyncClient driveService = null;
        internal volatile bool HasUploads;  // Sync-> Upload
        internal bool balloonShown = false;
        internal StatusForm statusReporter;
        private System.Windows.Forms.ProgressBar UploadProgressBar;
        private System.Windows.Forms.NotifyIcon trayIcon;
        /// <summary>
        /// Set only when a locked, open Word file was merged instead of downloaded.
        /// </summary>
        internal DocFileEntry changeTracker;  // the remote file that last had a word merge in it
        /// <summary>
        /// AskUserIfChanged compares prompts against this text to decide whether to reuse the last
        /// answer.
        /// </summary>
        private string lastPromptMessage = "Pelmetro is already running.  Use the System Tray to make changes or to close the app.";
        internal AppSettings.AppSettingsC settings = null;

        // display a form to get the results
        public DialogResult AskUser(string DocumentName)
        {
            DialogResult resdlg = DialogResult.None;
            // Invoke runs the delegate on the UI thread and blocks until it finishes, so resdlg is
            // assigned before the return below.
            this.Invoke(new MethodInvoker(delegate()
            {
                lastDialogResult = DialogResult.No;  // reset

                FMyMessageBox fmy = new FMyMessageBox();
                // if the app ini section has ShowOQdialogs = 0 then just return default
                lock (settings)
                {
                    // This returns only from the delegate. lastDialogResult stays No and no dialog
                    // is shown.
                    if (!settings.AppShowQuestionDialogs) return;
                }

                fmy.Setup(this, DocumentName, Path.GetFileName(localFileList.Shortname));
                if (fmy.ShowDialog(this) == DialogResult.OK)
                {
                    // The user's choice is kept in lastDialogResult, which is returned.
                    lastDialogResult = fmy.Result;
                }
                else
                {
                    resdlg = DialogResult.No;
                }
                resdlg = lastDialogResult;
            }));
            return resdlg;
        }

        public DialogResult AskUserIfChanged(string DocumentName)
        {
            // dont asnc here as the user needs to choose something when closing
            if (DocumentName == lastPromptMessage)
                return lastDialogResult;

            object ItemToReturn = this.Invoke(new MethodInvoker(delegate()
            {

                // Invoke is synchronous, so lastDialogResult holds this answer by the time it is
                // returned.
                lastDialogResult = MessageBox.Show(this, DocumentName, "Pelmetro", MessageBoxButtons.YesNo);

            }));

            return lastDialogResult;
        }

        // copy filename1 to backup directory, only used with OverWriteOlder files in order to save an old version of the file
        // if that old version still exists. 
        private bool BackupLocalFile(DocFileEntry entry)
        {
            // With backup turned off this reports success, so ProcessDocument still renames and
            // replaces the local file.
            if (!settings.AppDoLocalBackup) return true;

            // Plain concatenation, so SearchPath1 and BackupPath1 must end with a separator.
            // Example: C:\Docs\ + sub\a.docx gives C:\Docs\sub\a.docx.
            string sourcePath = settings.SearchPath1 + entry.LocalFileName;
            string backupPath = settings.BackupPath1 + entry.LocalFileName;
            return CopyFileSafe(sourcePath, backupPath, false);
        }

        // copy the remote file before modification
        public bool RestoreFromBackup(DocFileEntry entry)
        {
            string backupPath = settings.BackupPath1 + entry.LocalFileName;
            string sourcePath = settings.SearchPath1 + entry.LocalFileName;
            // Same relative path as BackupLocalFile; the backup replaces the local file.
            return CopyFileSafe(backupPath, sourcePath, true);
        }

        // copy filename1 to backup directory
        private bool CopyFileSafe(string sourceFile, string destFile, bool overwrite)
        {

            try
            {
                // A trailing backslash marks a folder entry. Only the destination folder is
                // created and nothing is copied.
                if (sourceFile.EndsWith("\\"))
                {
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(destFile))
                    {
                        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(destFile);
                    }
                }
                else
                {
                    try
                    {
                        // Both read-only bits are cleared so the copy and the timestamp update can
                        // write to the destination.
                        SetReadOnlyBit(sourceFile, false);
                        SetReadOnlyBit(destFile, false);
                        Alphaleonis.Win32.Filesystem.File.Copy(sourceFile, destFile, overwrite);


                        try
                        {
                            Alphaleonis.Win32.Filesystem.File.SetLastWriteTime(destFile, Alphaleonis.Win32.Filesystem.File.GetLastWriteTime(sourceFile));
                        }
                        catch
                        {
                            // A failure to copy the timestamp becomes a plain Exception. The
                            // IOException handlers do not catch it, so the outer catch reports it
                            // and returns false.
                            throw new Exception("File " + sourceFile + " has an invalid time.");
                        }


                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        Alphaleonis.Win32.Filesystem.FileInfo gfi = new Alphaleonis.Win32.Filesystem.FileInfo(destFile);
                        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(gfi.DirectoryName);

                        SetReadOnlyBit(sourceFile, false);
                        SetReadOnlyBit(destFile, false);
                        Alphaleonis.Win32.Filesystem.File.Copy(sourceFile, destFile);
                        LogStatus("DL File copied from:" + sourceFile + " to " + destFile);

                        // Now try to preserve the last write time:
                        try
                        {
                            Alphaleonis.Win32.Filesystem.File.SetLastWriteTime(destFile, Alphaleonis.Win32.Filesystem.File.GetLastWriteTime(sourceFile));
                        }
                        catch
                        {
                            throw new Exception("File " + sourceFile + " has an invalid time.");
                        }
                    }
                    catch (System.IO.IOException)
                    {
                        if (Alphaleonis.Win32.Filesystem.File.Exists(destFile))
                        {
                            LogStatus("Destination (backup) file " + destFile + " already exists or it is locked or read-only.  Old backup file retained.");
                            return true;
                        }
                        else
                        {
                            LogStatus("ERROR: IO Error writing destination (backup) file " + destFile);
                            return false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ReportError(1, ex, "  Copy from: " + sourceFile + " to " + destFile);
                return false;
            }
            return true;
        }

        // Back up the local file, download the remote one and discard the old local copy.
        // A locked Word file that is open in Word gets a Word merge instead.
        private bool ProcessDocument(DocFileEntry entry)
        {
            string localPath;
            bool isFolder = false;

            // If local filename is empty then there was no document in the remote list with a .csv name and the same document name (not id) foud
            // in a folder (not root directory)
            // in theory we should never get here
            if (string.IsNullOrEmpty(entry.LocalFileName))
            {
                LogStatus("Backup: Error: local matching file is blank, but file is not unique");

                return false;
            }

            localPath = settings.SearchPath1 + entry.LocalFileName;

            // Local file backup
            if (BackupLocalFile(entry))
            {

                try
                {
                    localPath = settings.SearchPath1 + entry.LocalFileName;

                    SetReadOnlyBit(localPath, false);

                    if ((Alphaleonis.Win32.Filesystem.File.GetAttributes(localPath) & FileAttributes.Directory) != FileAttributes.Directory)
                    {

                        // delete or move and delete the server file in local folder only if it's not read only, locked etc
                        if (Alphaleonis.Win32.Filesystem.File.Exists(localPath + ".sdbak"))
                        {
                            SetReadOnlyBit(localPath + ".sdbak", false);
                            Alphaleonis.Win32.Filesystem.File.Delete(localPath + ".sdbak");
                        }
                        // File.Move fails when the target exists, so any stale .sdbak is deleted
                        // first. The renamed .sdbak copy is what gets restored if the download
                        // fails, or recycled once it succeeds.
                        Alphaleonis.Win32.Filesystem.File.Move(localPath, localPath + ".sdbak");
                    }
                    else
                        isFolder = true;
                    LogStatus("File " + entry.LocalFileName + " backed up (and deleted)");
                }
                catch (Exception fex)
                {

                    // this is here for Word related exceptions only.  If Word calls us with merge in progress, we can try and fix it by merging and closing.
                    // Don't try MS Word code if it's not a Word file
                    string ext = Alphaleonis.Win32.Filesystem.Path.GetExtension(entry.LocalFileName).ToLower();
                    if ((ext == ".doc" || ext == ".docx") && settings.TryToMergeLockedWord)
                    {
                        try
                        {
                            WordDocumentHelper wordHelper = new WordDocumentHelper();

                            List<string> openDocuments = new List<string>();
                            openDocuments = wordHelper.GetOpenDocumentPaths();
                            bool isopen = false;
                            if (openDocuments.Count > 0)
                            {
                                foreach (string s in openDocuments)
                                {
                                    // Open Word paths are compared with the full local path,
                                    // ignoring case.
                                    if (s.ToLower() == (settings.SearchPath1 + entry.LocalFileName).ToLower())
                                    {
                                        if (MergeWithWord(entry))
                                            isopen = true;
                                    }
                                }
                                // A matched open document is merged and the method returns at
                                // once, so the download and basket steps below never run for it.
                                if (isopen)
                                {
                                    changeTracker = entry;  // record that we had a critical error with a Word file - that way we delete the same version of the file we merged
                                    return true;
                                }

                                // If we had a merge attempt and it failed then warn the user.
                                ReportError(1, fex, "TryToMergeLockedWord failed " + entry.LocalFileName + " single user may have multiple WINWORD.EXE instances open, or the file is locked or read-only");

                                ShowWordErrorTooltip("Pelmetro Word Merge", "Error file locked\r\n " + entry.LocalFileName);
                                return false;
                            }
                            else
                            {
                                ReportError(1, fex, "TryToMergeLockedWord failed " + entry.LocalFileName + " not open by this user in Word");

                                ShowWordErrorTooltip("Pelmetro Word Merge", entry.LocalFileName + "\r\n file Locked or open by another local user");
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportError(1, fex, "TryToMergeLockedWord failed " + entry.LocalFileName + ". Word not run successfully.  Error " + ex.Message);

                            ShowWordErrorTooltip("Pelmetro Word Merge", entry.LocalFileName + "\r\n Word failure");
                            return false;
                        }

                    }

                    // If we get here its a Word file and we don't want to try locked Word merging or its not a Word file
                    // This simply means we can't delete the file on the server (download) because it's locked
                    // or something else
                    ReportError(1, fex, "Finding or Deleting file: " + settings.SearchPath1 + entry.LocalFileName + " file might be locked or in use by another program.");

                    return false;


                }
            }
            else
            {
                LogStatus("ERROR: Backup of " + entry.LocalFileName + " failed, download skipped.");
                return false;
            }

            // download the file, and move the old one to the backup dir
            if (!DownloadFile(entry, true))
            {
                // download failed and if we had renamed an existing local file then the download merge failed.
                // so move the file back to its correct filename.
                // we send true to say overwrite because it might have failed during the actual download 
                try
                {
                    // Puts the renamed original back under its own name. For a folder, or when the
                    // rename was skipped, there is no .sdbak, so the Move throws and the failure
                    // is only reported.
                    Alphaleonis.Win32.Filesystem.File.Move(localPath + ".sdbak", localPath);
                    LogStatus("ERROR: File " + entry.LocalFileName + " download failed.  Backup file restored.");
                }
                catch (Exception exf)
                {
                    ReportError(1, exf, "Could not restore file " + localPath);

                }
                return false;
            }

            if (!isFolder)
            {
                // local file move to local basket move to recycle bin (to mimic the remote file)
                string fnameBasket = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(localPath) + "\\" + Alphaleonis.Win32.Filesystem.Path.GetFileNameWithoutExtension(localPath) + "_pelmetro_backup_" + Alphaleonis.Win32.Filesystem.Path.GetExtension(localPath);

                // The download has already succeeded here, so a failure to move, recycle or delete
                // the old copy is swallowed and the method still returns true.
                try
                {
                    SetReadOnlyBit(fnameBasket, false);
                    SetReadOnlyBit(localPath + ".sdbak", false);
                    Alphaleonis.Win32.Filesystem.File.Move(localPath + ".sdbak", fnameBasket);
                    if (settings.MoveOriginalsToRecycleBinOnDownload)
                    {
                        RecycleOrDelete(fnameBasket);
                    }
                    else
                    {
                        SetReadOnlyBit(fnameBasket, false);
                        Alphaleonis.Win32.Filesystem.File.Delete(fnameBasket);
                    }
                }
                catch (Exception) { }
            }
            return true;
        }

        // Do an MS Word merge on a file that is open in Word
        private bool MergeWithWord(DocFileEntry entry)
        {

            string text = settings.SearchPath1 + entry.LocalFileName;
            string text2 = "Doing MS Word merge:\r\n  " + entry.LocalFileName;
            statusReporter.SetDetailsText(text2);

            // baloon only once
            if (!balloonShown)
            {
                this.balloonShown = true;
                // Shown only on the first merge of the run, for half the normal balloon time.
                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2, "Pelmetro", text2, ToolTipIcon.Info);
            }
            // Success is read from DownloadSucceeded after the call, not from a return value.
            driveService.DownloadToFolder(entry, settings.BackupPathMerge);

            string mergePath = settings.BackupPathMerge + entry.LocalFileName;

            if (!driveService.DownloadSucceeded)
            {
                LogStatus("Error: Failed to download " + entry.FilePath + " ,merge not done");
                return false;
            }

            try
            {
                WordDocumentHelper wordHelper = new WordDocumentHelper();
                // Cleared before merging, so a non-empty value afterwards was set during this
                // merge.
                wordHelper.SkippedFilePath = "";
                wordHelper.DefaultAuthor = (settings.GUserName);
                wordHelper.DefaultComments = "Synced by Pelmetro \r\noriginal Google Docs author " + entry.Author;
                wordHelper.MergeDocument(text, mergePath, settings.ShowWordRevisions, this);

                if (!string.IsNullOrEmpty(wordHelper.SkippedFilePath))
                {
                    // User chose not to merge a file and don't ask anymore - typically because the original remote 
                    // file online was changed so the merge is invalidate
                    LogStatus("User chose not to merge file " + wordHelper.SkippedFilePath + " Pelmetro won't ask again.");
                }
                wordHelper.CloseApplication();
                RecycleOrDelete(mergePath);
            }
            catch (Exception ex)
            {
                LogStatus("Error: MS Word failed on merge of " + entry.FilePath + " ,merge not done, full error:" + ex.Message);
                return false;
            }
            return true;
        }

        // Count the files, folders and bytes that will be uploaded
        private bool CountUploads()
        {
            int totcount = 0;
            long totbytes = 0;
            long GConvertedBytes = 0;
            // All counters are reset first so that repeated counts do not accumulate.
            FilesToUpload = 0;
            this.TotalBytes = 0;
            this.QuotaIncrement = 0;
            this.UniqueFileCount = 0;
            this.UploadPaths.Clear();

            foreach (DocFileEntry files in localFileList.DocFileInfo)
            {

                if (!files.IsExcluded)
                {
                    // ConversionType 2 entries skip this block and are counted only by the block
                    // below. The possible totals, totcount and totbytes, therefore leave them out.
                    if (files.ConversionType != 2)
                    {
                        string what = files.Status;
                        totcount++;
                        totbytes += files.Bytes;

                        if (what == "unique") this.UniqueFileCount++;   // keep count of unique files for 'status report' before upload or sync

                        // if OverWriteAll Remote is on then upload all (w/conversions)
                        // if OW is off dont upload remote folders - this saves gigs of bandwidth.
                        if (settings.AppOverwriteAllRemote)
                        {
                            this.FilesToUpload++;
                            this.TotalBytes = TotalBytes + files.Bytes;
                        }
                        else
                            if (files.FilePath.EndsWith("\\"))
                            {
                                if (what == "unique")
                                {
                                    this.FilesToUpload++;
                                    // Don't need to count total bytes of folders because they aren't uploaded
                                }
                            }
                            else
                                if (what == "unique" | what == "newer-1" | what == "newer-1C")
                                {
                                    this.FilesToUpload++;
                                    this.TotalBytes = TotalBytes + files.Bytes;
                                    // Calculate the number of bytes in convertable (or CNV) uploaded files - these files are exempted from byte
                                    // count toward google docs storage quota
                                    if ((files.ConversionType == 1) & !settings.UploadAllNoConvert)
                                    {
                                        GConvertedBytes = GConvertedBytes + files.Bytes;
                                    }
                                }
                                else
                                    if (settings.AppDoTimeOWMerge & (what == "merge-newestA"))
                                    {
                                        this.FilesToUpload++;
                                        this.TotalBytes = TotalBytes + files.Bytes;
                                    }
                    }

                    // convert NCV (Non-Converted) files such as PDF, txt, xps etc.
                    if (files.ConversionType == 2)
                    {
                        // Equivalent to (UserHasPremierAcct or UploadGDirect) and
                        // (UploadNonGFileTypes or UploadAllNoConvert). The non-short-circuit
                        // operators are harmless because nothing here has side effects.
                        if (
                                (settings.UserHasPremierAcct & (settings.UploadNonGFileTypes | settings.UploadAllNoConvert)) |
                                (settings.UploadGDirect & (settings.UploadNonGFileTypes | settings.UploadAllNoConvert))
                            )
                        {
                            string what = files.Status;

                            // convert anything that is unique, newer1 & newer 1C (changed ids) 
                            if (what == "unique" | what == "newer-1" | what == "newer-1C" | settings.AppOverwriteAllRemote)
                            {
                                this.FilesToUpload++;
                                this.TotalBytes = TotalBytes + files.Bytes;
                            }
                        }
                    }
                }
            }
            // Control changes are marshalled onto the UI thread.
            UploadProgressBar.Invoke(new MethodInvoker(InitSecondaryProgress));
            LogStatus("Counted " + this.FilesToUpload + " files and folders to upload out of " + totcount + " possible.  (  " + this.TotalBytes + " bytes out of " + totbytes + " possible)");
            // HasUploads is only ever set here, never cleared. It is volatile because it is read
            // from other threads.
            if (FilesToUpload > 0) HasUploads = true;  // flag that ANY sync or upload has happened
            // Example: TotalBytes 10,000 with 4,000 converted bytes gives a QuotaIncrement of
            // 6,000.
            QuotaIncrement = TotalBytes - GConvertedBytes;
            string logmsg = String.Format("{0} convertable file bytes, gives used increment on GDocs of {1}", GConvertedBytes, QuotaIncrement);
            LogStatus(logmsg);
            statusReporter.SetSyncTotals(FilesToUpload, TotalBytes);

            bool result = false;
            this.Invoke(new MethodInvoker(delegate()
            {
                // Maximum is set before Value is raised, because a ProgressBar throws when Value
                // goes above Maximum.
                UploadProgressBar.Maximum = localFileList.DocFileInfo.Count + G.ProgressIncrement;
                UploadProgressBar.Value += G.ProgressIncrement;
            }));
            return result;
        }
    }
}
