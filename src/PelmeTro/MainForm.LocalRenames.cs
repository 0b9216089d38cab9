/*
 * Keeps a four-slot list of recent Drive documents for the tray menu, pushes status, log,
 * thumbnail and button changes onto the UI thread, and applies locally detected renames to the
 * matching Google Drive entries. Each UI update wraps its arguments in a small helper object whose
 * Host is this form, then calls Invoke on that object's apply method. PrepareRenameTracker points
 * the tracker at the first search path and starts it. The tracker's static lists renlist_New and
 * deletedNew are then read by LogRenameSummary, RemoveDuplicateRenames and ProcessLocalRenames.
 * ProcessLocalRenames matches each rename to an entry in FileList.DocFileInfo, renames it
 * remotely, checks the new title and then rewrites the local paths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The list is rebuilt as four placeholder slots, which are then filled from the end of
        /// DocFileInfo, so the last entry lands in slot 0. With 6 entries, i runs 1..4 and reads
        /// indices 5, 4, 3 and 2 into slots 0..3. With 2 entries, slots 2 and 3 stay blank. Any
        /// exception goes to ReportError instead of reaching the caller.
        /// </summary>
        internal void FindMostRecentGDocs()
        {
            try
            {

                recentDocs.Clear();
                // With no initialized service or no files, the list stays empty and the tray menu
                // is hidden on the helper menu's UI thread.
                if (!driveService.isInitialized || driveService.GDataFileCount == 0)
                {
                    recentDocs.Clear();
                    this.helperMenu.Invoke((MethodInvoker)HideTrayMenu);
                }
                else
                {
                    PageLoadState pageState = new PageLoadState();
                    pageState.Host = this;
                    pageState.ItemCount = FileList.DocFileInfo.Count;
                    // Capped at four to match the fixed slot count and the four OpenRecentDoc
                    // handlers.
                    int entries = (pageState.ItemCount > 4) ? 4 : pageState.ItemCount;
                    recentDocs.Clear();
                    // Blank placeholders make the recentDocs[i - 1] assignment below a valid index
                    // even when fewer than four entries exist. Their empty PersistentID makes
                    // OpenRecentDoc ignore them.
                    for (int i = 0; i < 4; i++)
                    {
                        DocLink BPrevDoc = new DocLink();
                        BPrevDoc.Filename = "";
                        BPrevDoc.PersistentID = "";
                        recentDocs.Add(BPrevDoc);
                    }

                    FileList.CleanDocFiles();
                    for (int i = 1; i < entries + 1; i++)
                    {
                        DocLink BPrevDoc = new DocLink();
                        BPrevDoc.FullGPath = FileList.DocFileInfo[pageState.ItemCount - i].PathFile; //keep full path not just dir
                        BPrevDoc.Filename = Path.GetFileName(FileList.DocFileInfo[pageState.ItemCount - i].PathFile);
                        // An empty file name means the path ends in a separator. The display name
                        // becomes the last folder segment plus a backslash. For "a\b\c\" the
                        // folder is "a\b\c" and the parent is "a\b" (length 3), so 4 characters
                        // are removed, giving "c" and then "c\". Without a parent, the whole
                        // folder string is used.
                        if (string.IsNullOrEmpty(BPrevDoc.Filename))
                        { //must be a folder
                            string foldername = Path.GetDirectoryName(FileList.DocFileInfo[pageState.ItemCount - i].PathFile);
                            string parentfolder = Path.GetDirectoryName(foldername);
                            if (!string.IsNullOrEmpty(parentfolder))
                                BPrevDoc.Filename = foldername.Remove(0, parentfolder.Length + 1);
                            else
                                BPrevDoc.Filename = foldername;
                            BPrevDoc.Filename = BPrevDoc.Filename + "\\";
                        }


                        // If reading PersistentAddr throws, the slot falls back to the Docs home
                        // address, so the menu item still opens a page.
                        try
                        {
                            { BPrevDoc.PersistentID = FileList.DocFileInfo[pageState.ItemCount - i].PersistentAddr; }
                        }
                        catch
                        {
                            BPrevDoc.PersistentID = "https://docs.google.com";
                        }
                        BPrevDoc.FolderIndic = pathMapper.IsFolder(BPrevDoc.FullGPath, false);
                        recentDocs[i - 1] = BPrevDoc;
                    }
                    FileList.DisposeDocFilesCleanup();
                    // Invoke runs RefreshRecentItems on the menu's UI thread and waits for it to
                    // finish before this method continues.
                    this.helperMenu.Invoke((MethodInvoker)pageState.RefreshRecentItems);
                    Thread.Sleep(0);
                }
            }
            catch (Exception Ex)
            {
                ReportError(0, Ex, "FindMostRecentGDocs error.");

            }
        }

        private void OnFormShown(object sender, EventArgs e)
        {
        }

        #region "Most Recent GDrive ContextMenus"

        /// <summary>
        /// Only indices 0..3 are accepted, matching the four menu handlers. A slot whose
        /// PersistentID is empty, such as a placeholder, opens nothing.
        /// </summary>
        private void OpenRecentDoc(int indexmrd)
        {
            if (this.recentDocs != null & indexmrd < 4 & indexmrd >= 0 & this.recentDocs.Count > 0)
            {
                if (!string.IsNullOrEmpty(this.recentDocs[indexmrd].PersistentID))
                {
                    OpenUrl(this.recentDocs[indexmrd].PersistentID);
                }
            }
        }
        private void OpenRecentDocFirst(object RPsender, System.EventArgs RPe)
        {
            OpenRecentDoc(0);
        }
        private void OpenRecentDocSecond(object RPsender, System.EventArgs RPe)
        {
            OpenRecentDoc(1);
        }
        private void OpenRecentDocThird(object RPsender, System.EventArgs RPe)
        {
            OpenRecentDoc(2);
        }
        private void OpenRecentDocFourth(object RPsender, System.EventArgs RPe)
        {
            OpenRecentDoc(3);
        }
        #endregion

        #region "Setup Context Menu "

        /// <summary>
        /// Does nothing until driveService is initialized; otherwise it opens the Drive home page
        /// through OpenUrl.
        /// </summary>
        private void OpenGoogleDriveHome(object sender, EventArgs e)
        {
            if (driveService.isInitialized == false)
            {
                return;
            }

            string domainext = "";
            string linkfileid = "";

            if (settings.UserHasPremierAcct | driveService.Account.testDomainUsers)
            {
                int ei = settings.GUserName.IndexOf("@");
                domainext = "/a/" + this.settings.GUserName.Substring(ei + 1);
            }

            string gdriveURL = "https://docs.google.com" + domainext + "/" + linkfileid + "#advanced-search/view=2";
            gdriveURL = "https://drive.google.com/drive/my-drive";

            OpenUrl(gdriveURL);
        }
        #endregion

        /// <summary>
        /// Invoke is synchronous, so the caller blocks until the label change has been applied on
        /// the tray menu's thread. AppendLog, SetThumbnail and SetButtonsEnabled follow the same
        /// pattern with their own helper types.
        /// </summary>
        private void ShowStatus(string text, bool visible)
        {
            StatusLabelUpdater labelUpdater = new StatusLabelUpdater();
            labelUpdater.Host = this;
            labelUpdater.Visible = visible;
            labelUpdater.Text = text;
            object setctx_refresh = this.trayMenu.Invoke((MethodInvoker)labelUpdater.ApplyStatusLabel);
        }

        internal void AppendLog(string text)
        {
            LogMessage logMessage = new LogMessage();
            logMessage.Host = this;
            logMessage.Text = text;
            this.trayMenu.Invoke((MethodInvoker)logMessage.ApplyStatusText);
        }

        internal void SetThumbnail(System.Drawing.Image image)
        {
            StatusImageSetter imageSetter = new StatusImageSetter();
            imageSetter.Host = this;
            imageSetter.Image = image;
            this.trayMenu.Invoke((MethodInvoker)imageSetter.ApplyStatusImage);
        }

        internal void SetButtonsEnabled(bool enabled)
        {
            ButtonStateUpdate buttonState = new ButtonStateUpdate();
            buttonState.Host = this;
            // The enabled flag is passed through the helper's Visible property, and the apply
            // method changes panel visibility.
            buttonState.Visible = enabled;
            this.trayMenu.Invoke((MethodInvoker)buttonState.ApplyPanelVisibility);
        }

        private void OnRunClicked(object sender, EventArgs e)
        {
            OnStatusMenuClick(sender, e);
        }

        private void OnResetClicked(object sender, EventArgs e)
        {
            // The reset button suspends syncing through statusReporter.
            statusReporter.SuspendSync();
        }

        #region "Local Renames"

        /// <summary>
        /// The tracker is created on the first call. Its root is replaced only when SearchPath1
        /// differs by more than letter case, so a case-only change keeps the existing root. Every
        /// call reapplies the backup-in-root setting and calls Start. DoEvents then lets queued UI
        /// messages run.
        /// </summary>
        private void PrepareRenameTracker()
        {
            if (PendingChanges == null)
            {
                PendingChanges = new BusyIndicator();
                PendingChanges.RootPath = settings.SearchPath1;
                PendingChanges.SetRootPath(settings.SearchPath1);
            }
            else if (PendingChanges.RootPath.ToLower() != settings.SearchPath1.ToLower())
            {
                PendingChanges.RootPath = settings.SearchPath1;
                PendingChanges.SetRootPath(settings.SearchPath1);
            }
            PendingChanges.SetBackupInRoot(settings.MakeOriginalsBackupInRoot);
            PendingChanges.Start();
            Application.DoEvents();
        }

        /// <summary>
        /// Prints each of the three static counters as read, followed by the items of deletedNew
        /// and renlist_New.
        /// </summary>
        private void LogRenameSummary()
        {
            LogStatus(BusyIndicator.NewDeletionCount + " new Deletions:");
            foreach (string deleted in BusyIndicator.deletedNew)
            {
                LogStatus("Del: " + deleted);
            }
            LogStatus(BusyIndicator.NewRenameCount + " new Renames:");
            foreach (BusyIndicator.RenamePair renamed in BusyIndicator.renlist_New)
            {
                LogStatus("Old:" + renamed.oldPFName + ", New:" + renamed.NewPFName);
            }
            LogStatus(BusyIndicator.NewChangeCount + " new changes");
        }

        private void OnFormClosed()
        {
        }

        /// <summary>
        /// Folds chained renames into one. When a later pair's old name equals an earlier pair's
        /// new name, the earlier pair takes the later new name, and the later pair is marked with
        /// the sentinel on both sides and queued for removal. A→B followed by B→C becomes A→C, and
        /// B→C is removed. The loops compare against the count taken before them, and removal waits
        /// until the loops end.
        /// </summary>
        private void RemoveDuplicateRenames()
        {
            var pathString = "_!sd_to_remove!";
            var rplacedoldrenlistitems = new List<BusyIndicator.RenamePair>();
            int rln = BusyIndicator.renlist_New.Count;

            for (int ri1 = 0; ri1 < rln; ri1++)
            {
                var RL1 = BusyIndicator.renlist_New[ri1];
                for (int ri2 = ri1 + 1; ri2 < rln; ri2++)
                {
                    var RL2 = BusyIndicator.renlist_New[ri2];
                    // Pairs already marked are skipped, so they cannot be chained into another
                    // pair.
                    if (RL2.NewPFName == pathString)
                    {
                        continue;
                    }
                    if (RL1.NewPFName == RL2.oldPFName)
                    {
                        RL1.NewPFName = RL2.NewPFName;
                        RL2.oldPFName = pathString;
                        RL2.NewPFName = pathString;
                        rplacedoldrenlistitems.Add(RL2);
                    }
                }
            }

            foreach (BusyIndicator.RenamePair RL3 in rplacedoldrenlistitems)
            {
                bool wasRemoved;
                wasRemoved = BusyIndicator.renlist_New.Remove(RL3);
            }
        }


        /// <summary>
        /// Returns true when the sum of the three static counters is positive, and also shows the
        /// pending dot. PendingChanges must already exist at that point, which PrepareRenameTracker
        /// ensures.
        /// </summary>
        internal bool HasPendingRenames()
        {
            if ((BusyIndicator.NewChangeCount + BusyIndicator.NewDeletionCount + BusyIndicator.NewRenameCount) > 0)
            {
                PendingChanges.ShowPendingDot();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns at once when local rename handling is turned off. The pairs in renlist_New are
        /// copied into renlisttoremove before work starts. ri1 is declared outside the try so the
        /// catch knows which pair was being processed when an error occurred.
        /// </summary>
        private void ProcessLocalRenames()
        {
            string RPRenamingMsg = "";
            if (settings.HandleLocalRenames == false)
            {
                return;
            }


            var renlisttoremove = new List<BusyIndicator.RenamePair>();
            BusyIndicator.RenamePair RL1;
            int ri1;
            foreach (var RL1_loopVariable in BusyIndicator.renlist_New)
            {
                RL1 = RL1_loopVariable;

                renlisttoremove.Add(RL1);

                LogStatus(" ++renlist: " + RL1.oldPFName + " to " + RL1.NewPFName);
            }

            PendingChanges.showSyncingDot();

            ri1 = 0;
            try
            {
                for (ri1 = 0; ri1 < renlisttoremove.Count; ri1++)
                {
                    RL1 = renlisttoremove[ri1];
                    // Paths under a reparse point are rewritten to its target so they can be
                    // compared with the stored document paths. Replace changes every occurrence of
                    // the reparse path, not just the leading one.
                    foreach (var reparsePair in localFileList.ReparsePointPairs)
                    {
                        if (RL1.oldPFName.StartsWith(reparsePair.ReparsePath))
                        {
                            RL1.oldPFName = RL1.oldPFName.Replace(reparsePair.ReparsePath, reparsePair.TargetPath);
                        }
                        if (RL1.NewPFName.StartsWith(reparsePair.ReparsePath))
                        {
                            RL1.NewPFName = RL1.NewPFName.Replace(reparsePair.ReparsePath, reparsePair.TargetPath);
                        }
                    }
                    LogStatus("attempting rename on Google, searching, Old:" + RL1.oldPFName + ", New:" + RL1.NewPFName);

                    // Makes the old path relative to the root: with root "C:\Sync" and old path
                    // "C:\Sync\Docs", the result is "\Docs". If the old path is shorter than the
                    // root, Remove throws, and the outer catch reports the error.
                    RPRenamingMsg = RL1.oldPFName.Remove(0, settings.SearchPath1.Length);
                    string lowerRenamingMsg = RPRenamingMsg.ToLower();
                    if (settings.RootFoldersToEncrypt != null)
                    {
                        // When the renamed item is listed as a root folder to encrypt, stored as a
                        // lowercase relative path, that entry is replaced by the new lowercase
                        // relative name. Settings are saved immediately.
                        if (settings.RootFoldersToEncrypt.Contains(lowerRenamingMsg))
                        {
                            settings.RootFoldersToEncrypt.Remove(lowerRenamingMsg);
                            string newRootFolder = RL1.NewPFName.Remove(0, settings.SearchPath1.Length);
                            newRootFolder = newRootFolder.ToLower();
                            settings.RootFoldersToEncrypt.Add(newRootFolder);
                            settings.SaveSettings();
                            LogStatus("Renamed RootFolderToEncrypt from " + lowerRenamingMsg + " to " + newRootFolder + " will miss encrypted renames inside this for this rename run");
                        }
                    }
                    var doEncrypted = false;
                    // The encrypted search applies only when the old path is encrypted and the new
                    // path is not an existing directory.
                    if (IsEncryptedPath(RPRenamingMsg) && // old file was encrypted
                        (Directory.Exists(RL1.NewPFName) == false) // the new path is not a folder
                        ) { doEncrypted = true;
                        LogStatus(" searching for encrypted file " + RPRenamingMsg);
                    }

                    for (int i = 0; i < FileList.DocFileInfo.Count; i++)
                    {
                        // Pause is checked for every entry. The "User Pause" exception reaches the
                        // outer catch, which rolls back the move counters and rethrows it.
                        if (userPaused)
                        {
                            throw new Exception("User Pause");
                        }
                        var DF2 = FileList.DocFileInfo[i];
                        var pathfile = DF2.PathFile;
                        // The decrypted path is compared when one is present. In encrypted mode,
                        // the encrypted suffix is added to whichever path is used, unless it
                        // already ends with it.
                        if (!string.IsNullOrEmpty(DF2.PathFileDecrypt))
                        {
                            pathfile = DF2.PathFileDecrypt;
                            
                            if (doEncrypted & pathfile.EndsWith(encryptedSuffix) == false)

                            {                                pathfile = AddEncryptedExtension(DF2.PathFileDecrypt);
                            }


                        }
                        else
                        {
                            if (doEncrypted)
                            {
                                pathfile = AddEncryptedExtension(DF2.PathFile);
                            }
                        }
                        //doencrypted => add the extension to the old name
                        if (doEncrypted & (RPRenamingMsg.EndsWith(encryptedSuffix) == false))
                        {
                            RPRenamingMsg = AddEncryptedExtension(RPRenamingMsg);
                        }

                        // Trailing backslashes on stored folder paths are trimmed so folders can
                        // match. The comparison is exact and case-sensitive.
                        if (pathfile.TrimEnd('\\') == RPRenamingMsg)
                        {
                            //found a matching GDoc. Rename it!
                            if (doEncrypted)
                            {
                                RL1.NewPFName = AddEncryptedExtension(RL1.NewPFName);
                                LogStatus(" added enc extension");
                            }
                            LogStatus("  Rename - found matching GDoc.  Updating name from " + DF2.PathFile + " to " + Path.GetFileName(RL1.NewPFName));


                            HasUploads = true;
                            statusReporter.SetDetailsText("Renaming: " + DF2.PathFile + " to " + Path.GetFileName(RL1.NewPFName));
                            try
                            {
                                RenameOnGoogle(DF2, Path.GetFileName(RL1.NewPFName));

                                // FileCount is incremented only when the changes feed is in use
                                // and sync is stopping.
                                if (settings.UseChangesFeed & IsSyncStopping)
                                { FileCount++; }

                                Google.Apis.Drive.v2.Data.File deRen = null;

                                // Reads the cached remote file and compares its Title with the new
                                // leaf name to confirm the rename.
                                deRen = driveService.fetchcachedRemoteFile(DF2.DocId);
                                if (deRen != null)
                                {
                                    //Confirm rename worked
                                    if (deRen.Title == Path.GetFileName(RL1.NewPFName))
                                    {
                                        string newPathFile;
                                        // Both strings are lowercased so the prefix is found
                                        // whatever the case. The stored path keeps the original
                                        // case of the new name.
                                        newPathFile = ExtractAfter(RL1.NewPFName.ToLower(), settings.SearchPath1.ToLower());
                                        // Only the length of the lowercased remainder is used:
                                        // that many trailing characters are taken from the new
                                        // name in its original case. A remainder "\docs\plan.txt"
                                        // of length 14 taken from "C:\Sync\Docs\Plan.txt" gives
                                        // "\Docs\Plan.txt".
                                        newPathFile = RL1.NewPFName.Substring(RL1.NewPFName.Length - newPathFile.Length);

                                        // A folder gets a trailing backslash, and the entries
                                        // under its old path are renamed by prefix from index i.
                                        // The break then ends the scan for this pair.
                                        if (DF2.PersistentIsFolder == Google.Documents.Document.DocumentType.Folder)
                                        {
                                            newPathFile = newPathFile + "\\";
                                            RenameEntriesWithPrefix(DF2.PathFile, newPathFile, i);
                                            break;

                                        }
                                        else
                                        { // File
                                            // A file entry has all its path forms updated and is
                                            // written back into DocFileInfo at the same index.
                                            UpdateEntryPaths(DF2, newPathFile);
                                            FileList.DocFileInfo[i] = DF2; //update - can't modify properties in a foreach
                                        }
                                    }
                                    else
                                    {
                                        UpdateStatusLabel("rename failed on DFI2.PathFile to PFRen.NewPFName");
                                    }

                                }
                                else
                                {
                                    UpdateStatusLabel("rename failed on DFI2.PathFile to PFRen.NewPFName, deRen null");

                                }

                                //the file found, will be updated so break - we don't need to update more than once
                                break;
                            }

                            catch (Exception ex)
                            {
                                // For a failed request, a forced update check decides the outcome.
                                // If the check succeeds, the failure is treated as a remote edit
                                // made during the local rename, and the scan for this pair stops.
                                // If the check throws, the original exception goes to the outer
                                // catch.
                                if (ex.Message.Contains("Execution of request failed")) {
                                    try{
                                        var updatedFilesEventargs1 = driveService.FindGDataFileUpdates(true);
                                        LogStatus("User edit on Google and simultaneous local rename ");
                                        break;
                                    }
                                    catch (Exception)  {
                                        LogStatus("Probable network disconnection during rename - will try again later");
                                        throw ex;
                                    }
                                }
                                // These messages are rethrown to the outer catch. Any other error
                                // is reported, and the scan goes on with the next entry.
                                if (ex.Message.Contains("User Pause") || ex.Message.Contains("timed out") || 
                                    ex.Message.Contains("Ren DE null") || ex.Message.Contains("Update title failed"))
                                {
                                    throw ex;
                                }
                                else
                                {
                                    ReportError(1, ex, "Google Server error renaming file:" + DF2.PathFile);
                                }

                            }

                        }

                    }

                }

            }
            catch (Exception ex)
            {
                // For the recognised messages, the move counters are rolled back for the copied
                // list starting from index ri1. "User Pause" is rethrown unchanged, and the others
                // are rethrown as "Execution of request failed". Any other error is reported and
                // not rethrown.
                if (ex.Message.Contains("Execution of request failed") || ex.Message.Contains("User Pause") || 
                    ex.Message.Contains("timed out") || ex.Message.Contains("Ren DE null") || ex.Message.Contains("Update title failed"))
                {
                    
                    BusyIndicator.decrementLocalMovesDone(renlisttoremove, ri1);
                    if (ex.Message.Contains("User Pause"))
                    {
                        throw ex;
                    }
                    else
                    {
                        throw new Exception(("Execution of request failed"));
                    }
                }
                else
                {
                    ReportError(1, ex, "Renaming file on google name:" + RPRenamingMsg);
                }
            }
        }

        /// <summary>
        /// Calls RenameFile only when UseGDriveV2API is set; otherwise it returns without any
        /// remote call.
        /// </summary>
        private void RenameOnGoogle(DocFileEntry DF2, string NewPFName)
        {
            if (settings.UseGDriveV2API)
            {
                driveService.RenameFile(DF2.DocId, NewPFName);
                return;
            }
        }
        /// <summary>
        /// Points every path field at the new name. The lowercase path goes into PathFileLower, the
        /// lowercase name without its extension into UploadedChecksum, and the hash of the
        /// full-path key into KeyFileChecksum. Both removed flags are cleared.
        /// </summary>
        internal void UpdateEntryPaths(DocFileEntry df2, string newname)
        {
            df2.PathFileLower = newname.ToLower();
            string upc = StripFileExtension(newname.ToLower());
            df2.UploadedChecksum = upc;
            upc = GetFullPathKey(newname);
            df2.KeyFileChecksum = upc.GetHashCode();
            df2.PathFileDecrypt = newname;
            df2.PathFile = newname;

            df2.LocalMorDremovedFlag = false;
            df2.RemoteMorDremovedFlag = false;

        }
    #endregion
    }
}
