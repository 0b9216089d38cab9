/*
 * Mirrors local deletions to Google Drive and wipes the Drive trash, as part of the main form.
 * ProcessLocalDeletes takes the queued paths from PendingChanges, redirects them through
 * reparse-point pairs, and widens folder matches to their adjacent descendants in
 * FileList.DocFileInfo. For each path now missing locally, it finds the matching entry, adding the
 * encrypted extension when needed, deletes it on Drive, and removes the deleted entries
 * afterwards. A pause or a network-like failure hands the remaining paths back to PendingChanges
 * and rethrows. WipeTrash needs a paused sync, fetches the trash listing and permanently deletes
 * items older than a given number of days, restoring the paused state in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using text_LC = System.String;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Walks FileList.DocFileInfo from idx and rewrites each entry whose lower-cased path
        /// starts with oldFullPath, replacing oldFullPath with newName. It returns at the first
        /// entry that doesn't match, so idx must be the first entry to rename. Example: old
        /// "docs\a", new "docs\b", entries "docs\a\", "docs\a\x.txt", "music\y": the first two
        /// become "docs\b\" and "docs\b\x.txt", and the loop returns at "music\y".
        /// </summary>
        internal void RenameEntriesWithPrefix(text_LC oldFullPath, string newName, int idx)
        {
            text_LC searchFor = oldFullPath.ToLower();
            int di = idx;
            // while decendant path match not exhausted
            while (di < FileList.DocFileInfo.Count)
            {
                DocFileEntry thisRecord = FileList.DocFileInfo[di];
                string thisPath = thisRecord.FilePath;

                if (thisPath.ToLower().StartsWith(searchFor) | thisPath.ToLower() == searchFor)
                {
                    string replacePath = thisPath.Replace(oldFullPath, newName);
                    // UpdateEntryPaths gets the entry and its rewritten path; the changed record
                    // is then stored back at the same index.
                    UpdateEntryPaths(thisRecord, replacePath);
                    FileList.DocFileInfo[di] = thisRecord; // replace it back into list

                }
                else return; // decendents are always adjacent, so when we see a miss, might as well stop looking
                di++;
            }
        }

        void ProcessLocalDeletes()
        {
            string found_E1_name = "";
            string itemsRemaining = "";
            int deleteCounter = 0;
            // inDeletion is cleared before the settings check, so it is false after any call that
            // doesn't hit a network-like failure during a retried delete.
            inDeletion = false;

            if (!settings.HandleLocalDeletes)
                return;

            // ignoredPaths is reused as this run's work list of lower-cased full local paths, and
            // movedEntries collects audio entries deleted below; both are emptied so earlier runs
            // don't carry over.
            ignoredPaths.Clear();
            movedEntries.Clear();
            //Build list of full paths that need testing
            foreach (text_LC item in PendingChanges.MirrorDeletePaths)
            {
                string thisPath = item.ToLower();
                foreach (var reparseMatch in localFileList.ReparsePointPairs)
                {
                    // A pair whose OldInPath begins the path swaps that prefix for NewInPath, so
                    // the path is tested in its redirected form.
                    if (thisPath.StartsWith(reparseMatch.OldInPath.ToLower()))
                    {
                        thisPath = item.Replace(reparseMatch.OldInPath, reparseMatch.NewInPath);
                    }
                }

                ignoredPaths.Add(thisPath.ToLower());
            }

            // After the copy the queued paths live only in ignoredPaths; the outer catch passes
            // them back with newErrorHandling if a network failure or pause stops the run.
            PendingChanges.Reset();

            int i = 0;
            int j = 0;
            List<DocFileEntry> deletedFileList = new List<DocFileEntry>();

            List<text_LC> ExactFilenamesToDel = new List<text_LC>();
            List<text_LC> possFndRecords = new List<text_LC>();


            i = 0;
            for (i = 0; i < ignoredPaths.Count; i++)
            {

                // The trailing backslash means only entries whose built path also ends in a
                // backslash (folder-style entries) can match exactly below, e.g. "c:\sync\docs" +
                // "\" against SearchPath1 "c:\sync\" + "docs\".
                string thisPath = ignoredPaths[i].ToLower() + "\\";

                j = 0;

                while (j < FileList.DocFileInfo.Count)
                {
                    // The local path is SearchPath1 plus FilePath, or plus TrailOriginalName when
                    // that is set, lower-cased for comparison.
                    string localPath = (settings.SearchPath1 + FileList.DocFileInfo[j].FilePath).ToLower();

                    if (!string.IsNullOrEmpty(FileList.DocFileInfo[j].TrailOriginalName))
                    {
                        localPath = (settings.SearchPath1 + FileList.DocFileInfo[j].TrailOriginalName).ToLower();
                    }

                    string foundRelative = FileList.DocFileInfo[j].FilePath.ToLower();

                    if (thisPath == localPath) // normal path, exact match
                    {
                        // The matched folder's relative path, with its trailing backslash, is
                        // remembered so the encrypted-name check below doesn't treat that folder
                        // as an encrypted file.
                        possFndRecords.Add(FileList.DocFileInfo[j].FilePath.ToLower());

                        // The guard keeps j in range. When the folder is the last entry, j stays
                        // on it, and the loop below adds the folder itself, then stops at the
                        // range check.
                        if (j < FileList.DocFileInfo.Count - 1) j++;

                        // decendents are always adjacent, collect them all
                        while (FileList.DocFileInfo[j].FilePath.ToLower().StartsWith(foundRelative))
                        {
                            string localPath2 = (settings.SearchPath1 + FileList.DocFileInfo[j].FilePath).ToLower();
                            if (!string.IsNullOrEmpty(FileList.DocFileInfo[j].TrailOriginalName))
                            {
                                localPath2 = (settings.SearchPath1 + FileList.DocFileInfo[j].TrailOriginalName).ToLower();
                            }

                            // Each descendant's full local path is queued with any trailing
                            // backslash trimmed, the same form the later search compares against.
                            ExactFilenamesToDel.Add(localPath2.TrimEnd('\\'));
                            if (j >= FileList.DocFileInfo.Count - 1) break;
                            j++;
                        }
                        // After a folder and its descendants are collected, the scan for this
                        // ignored path ends; each ignored path matches at most one folder entry.
                        break;
                    }
                    j++;
                }
            }


            // Descendants not already queued are appended to ignoredPaths, so the delete loop
            // below also visits every child of a deleted folder; the Contains check keeps
            // duplicates out.
            foreach (text_LC pathx in ExactFilenamesToDel)
            {
                string path = pathx;
                if (!ignoredPaths.Contains(path))
                {
                    ignoredPaths.Add(path); //just dup detection
                    LogStatus("deleting instead of moving: " + path);
                }
            }


            try
            {
                i = 0;
                for (i = 0; i < ignoredPaths.Count; i++)
                {
                    string thisFullPath = ignoredPaths[i];
                    if (Alphaleonis.Win32.Filesystem.File.Exists(thisFullPath) == false
                        && Alphaleonis.Win32.Filesystem.Directory.Exists(thisFullPath) == false) //avoid quietly deleting anything that want's to get rebuilt!
                    {

                        LogStatus("attempting delete on Google, searching:" + thisFullPath);
                        // deleteCounter counts paths that reach the Drive search, whether or not a
                        // matching entry is found.
                        deleteCounter++;

                        // On every 15th path (i = 0, 15, 30…), the loop sleeps briefly and pumps
                        // the message loop, so the window keeps processing messages during long
                        // delete runs.
                        if (i % 15 == 0)
                        {
                            Thread.Sleep(10);
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        // Example: SearchPath1 "c:\sync\" and path "c:\sync\docs\a.txt" give the
                        // relative name "docs\a.txt".
                        found_E1_name = thisFullPath.Remove(0, settings.SearchPath1.Length).ToLower();
                        bool tf_e1Encrypted = false;

                        if (IsEncryptedFileName(found_E1_name) & !possFndRecords.Contains(found_E1_name + @"\")) //only process if we didn't get a match on existing record, i.e. we have created this 'encrypted' file
                        {
                            found_E1_name = AddEncryptedExtension(found_E1_name);
                            // With tf_e1Encrypted set, every candidate below is compared with the
                            // encrypted extension added as well, so both sides are in the same
                            // form.
                            tf_e1Encrypted = true;
                            LogStatus(" searching for encrypted file " + found_E1_name);
                        }


                        // Each queued path is a linear scan over every entry. Removals are
                        // deferred to deletedFileList, so the list and the iDoc count stay valid
                        // while indexing.
                        int iDoc = FileList.DocFileInfo.Count;
                        for (int ifindDoc = 0; ifindDoc < iDoc; ifindDoc++)
                        {
                            // A pause surfaces as an exception with the text "User Pause", which
                            // the outer catch recognises, requeues the work and rethrows.
                            if (userPaused) throw (new System.Exception("User Pause")); // non fatal one off thing so no logging

                            DocFileEntry thisDoc = FileList.DocFileInfo[ifindDoc];
                            if (thisDoc.SyncStatus == "deleted")
                            {
                                continue;
                            }

                            text_LC testAgainst = thisDoc.FilePath;
                            // The candidate is TrailOriginalName when set, else FilePath; the
                            // encrypted extension is added only if it isn't already there.
                            if (!string.IsNullOrEmpty(thisDoc.TrailOriginalName))
                            {
                                testAgainst = thisDoc.TrailOriginalName;
                                if (tf_e1Encrypted & !testAgainst.EndsWith(encryptedSuffix))
                                {
                                    testAgainst = AddEncryptedExtension(thisDoc.TrailOriginalName);
                                }
                            }
                            else if (tf_e1Encrypted)
                            {
                                testAgainst = AddEncryptedExtension(thisDoc.FilePath);
                            }
                            // The trimmed, lower-cased candidate must equal found_E1_name exactly,
                            // so a folder entry "docs\" matches a deleted path "docs".
                            if (testAgainst.TrimEnd('\\').ToLower() == found_E1_name)
                            {
                                //found match
                                LogStatus("  Delete - found matching GDoc:" + thisDoc.FilePath);
                                HasUploads = true;

                                itemsRemaining = "";
                                // The counter suffix is shown only when several paths are queued,
                                // e.g. i = 2 of 5 gives "(3 of 5 possible deletions)".
                                if (ignoredPaths.Count > 1)
                                {
                                    itemsRemaining = "\r\n (" + (i + 1) + " of " + ignoredPaths.Count + " possible deletions)";
                                }
                                statusReporter.SetDetailsText(" Mirroring delete or move: " + thisDoc.FilePath + itemsRemaining);


                                try
                                {
                                    // Audio entries, judged by TrailOriginalName, are recorded in
                                    // movedEntries, deleted with false as the third argument and
                                    // marked deleted whatever the call returns. Other entries are
                                    // marked only when DeleteFilePhysically returns true.
                                    if (IsGDocsAudioFile(thisDoc.TrailOriginalName))
                                    {
                                        movedEntries.Add(thisDoc);
                                        bool@bool = driveService.DeleteFilePhysically(thisDoc.FilePath, thisDoc.UnEncPathInside, false);
                                        thisDoc.SyncStatus = "deleted";
                                    }
                                    else if (driveService.DeleteFilePhysically(thisDoc.FilePath, thisDoc.UnEncPathInside, settings.WipeOnDelete))  // delete JUST on Google
                                        thisDoc.SyncStatus = "deleted";
                                }
                                catch (System.Exception efirst)
                                {
                                    // Any first exception leads to exactly one retry of the same
                                    // delete before giving up on this entry.
                                    try
                                    {
                                        LogStatus("First chance exception during delete, retrying. Message: " + efirst.Message);
                                        if (driveService.DeleteFilePhysically(thisDoc.FilePath, thisDoc.UnEncPathInside, settings.WipeOnDelete))  // delete JUST on Google
                                            thisDoc.SyncStatus = "deleted";
                                    }
                                    catch (System.Exception ex)
                                    {
                                        // Messages that look like lost connectivity set inDeletion
                                        // and propagate to the outer catch for requeueing. Any
                                        // other failure is reported, and the scan moves on to the
                                        // next entry.
                                        if (ex.Message.Contains("Execution of request failed") | ex.Message.Contains("not be resolved") | ex.Message.Contains("timed out"))
                                        {
                                            LogStatus("Probable network disconnection during delete - will try again later");
                                            inDeletion = true;
                                            throw ex;
                                        }
                                        else
                                            ReportError(1, ex, "Google Server error deleting file:" + found_E1_name);
                                    }

                                }
                            }


                            // Entries marked deleted here are collected for removal after all
                            // searches. When the changes feed is on and sync is stopping,
                            // FileCount also counts them.
                            if (thisDoc.SyncStatus == "deleted")
                            {
                                deletedFileList.Add(thisDoc);
                                if ((settings.UseChangesFeed == true) & IsSyncStopping)
                                    FileCount++;
                            }
                        }
                    }
                }
                if (deleteCounter > 0)
                {
                    // The hash database is pruned and saved only when at least one path reached
                    // the Drive search.
                    HashDatabase.RemoveMissingEntries(0);
                    SaveHashDatabase();
                }


                // Removal waits until every search is done, so the indexed loops above never see
                // the list shrink.
                foreach (DocFileEntry delfile in deletedFileList)
                {
                    FileList.DocFileInfo.Remove(delfile);
                }
            }
            catch (System.Exception e)
            {
                // On a pause or network-like message, newErrorHandling receives ignoredPaths and
                // the current index i so unfinished paths can be retried. A pause is rethrown as
                // is, and a network error as a generic "Execution of request failed". Other errors
                // are only reported, and the queue stays reset.
                if (e.Message.Contains("Execution of request failed") |
                    e.Message.Contains("User Pause") |
                    e.Message.Contains("not be resolved") |
                    e.Message.Contains("timed out")
                    )
                {
                    PendingChanges.newErrorHandling(ignoredPaths, i);

                    if (e.Message.Contains("User Pause"))
                        throw e;
                    else
                        throw new System.Exception("Execution of request failed");
                }
                else
                    ReportError(1, e, "Deleting file on Google name:" + found_E1_name);
            }

        }

        /// <summary>
        /// With days 0 the user must confirm, and every item deleted before now is wiped. With days
        /// &gt; 0, only items whose DelTimeDtMm is older than now minus days are wiped. For days
        /// 30, an item deleted 45 days ago is wiped and one deleted 10 days ago is kept.
        /// </summary>
        internal void WipeTrash(int days)
        {
            bool needToClose = false;
            try
            {
                if (days == 0)
                    if (MessageBox.Show("Are you sure you want to wipe your trash on Google Drive?\r\n" +
                        "This method is much slower than the web based 'Empty trash' but works for all your files. " +
                        "Try the web method first.", "Wipe Trash?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;

                if (driveService.TrashIsBeingWiped)
                {
                    MessageBox.Show("Already wiping trash", "Pelmetro Already Busy");
                    return;
                }
                // Proceeds only when no action loop is running and userPaused is true, i.e. sync
                // is paused.
                if (ActionLoopRunning | !userPaused)
                {
                    DialogResult result;
                    result = MessageBox.Show("Pelmetro is busy syncing or in sync mode, please pause the sync before wiping trash.", "Pelmetro Already Busy");
                    return;
                }

                // needToClose is set only after every early return, so the finally block restores
                // state only when wiping actually started.
                needToClose = true;

                statusReporter.ResumeSync();
                StopPollTimer();
                FileList.SaveIfChanged();
                ProgressTracker.InitializeRandomHashes();
                Application.DoEvents();
                Thread.Sleep(10);

                // The flag makes a second call return at the check above until the finally block
                // clears it.
                driveService.TrashIsBeingWiped = true;
                statusReporter.Show();
                statusReporter.BringToFront();

                statusReporter.SetMainStatus("Querying Google Trashbin");
                if (days > 0) statusReporter.SetMainStatus("Querying Google Trashbin for Old Trash");
                statusReporter.SetDetailsText("This may take a while...");
                statusReporter.SetPauseButtonText("&Stop");

                // userPaused is cleared so pressing Stop can set it again, which ends the loop
                // through the "User Pause" exception reported by the catch.
                userPaused = false;

                statusReporter.SetProgress(2, 0);
                Application.DoEvents();
                Thread.Sleep(10);
                // This fills driveService.DriveTRASH_List, which the loop below walks.
                driveService.FetchGDtrashBinFileList();

                ListingInProgress = false;

                statusReporter.SetMainStatus("Wiping files");
                statusReporter.SetPauseButtonText("&Stop");
                statusReporter.ShowInfoIcon();
                StopPollTimer();


                int wipeCounter = 1;
                if (driveService.DriveTRASH_List.Count > 0)
                {
                    LogStatus("New Google deletions");
                    foreach (var trash_item in driveService.DriveTRASH_List)
                    {
                        if (userPaused) throw (new System.Exception("User Pause")); // non fatal one off thing so no logging
                        statusReporter.SetMainStatus("Wiping Trash");
                        if (days > 0) statusReporter.SetMainStatus("Wiping Trash older than " + days.ToString() + " days");

                        if (trash_item.DelTimeDtMm < DateTime.Now.AddDays(-1 * days))
                        {
                            LogStatus(" GDel: " + trash_item.FQualFileName);
                            statusReporter.SetDetailsText("Wiping " + trash_item.FQualFileName + "\r\n trash file " + wipeCounter + " of "
                                + driveService.DriveTRASH_List.Count + " possible");
                            // wipeCounter starts at 1 and runs one ahead of the number of items
                            // wiped; it is decremented once after the loop.
                            wipeCounter++;

                            try
                            {
                                driveService.DeleteFilePhysically(trash_item.item_id, true);// permanently delete this file from drive instead of 'drive trash'
                            }
                            catch (System.Exception ex)
                            {
                                // Messages containing 404, 500 or 400 are reported at level 0 and
                                // the item is skipped; any other failure aborts the whole wipe
                                // through the outer catch.
                                if (ex.Message.Contains("404"))
                                {
                                    ReportError(0, ex, "Trash item " + trash_item.FQualFileName + " not found. Ignoring");
                                }
                                else if (ex.Message.Contains("500"))
                                {
                                    ReportError(0, ex, "Trash item " + trash_item.FQualFileName + " Google Server Error (500). Skipping file");
                                }
                                else if (ex.Message.Contains("400"))
                                {
                                    ReportError(0, ex, "Trash item " + trash_item.FQualFileName + " Google Server Error (400). Skipping file");
                                }
                                else
                                    throw (ex);
                            }
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        // Progress divides the one-ahead counter by all listed items, including
                        // kept ones, in integer math: with 10 items and 4 wiped, 100 * 5 / 10 =
                        // 50.
                        statusReporter.SetProgress(3, 100 * wipeCounter / driveService.DriveTRASH_List.Count);
                        if (wipeCounter % 33 == 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }

                    }  // end foreach

                    wipeCounter--; // add 1 trip too many, to the count before sending...
                    string msg = wipeCounter + " of " + driveService.DriveTRASH_List.Count + " Google files and folders wiped";
                    LogStatus(msg);
                    statusReporter.SetDetailsText(msg + "\r\n You can now restart syncing");
                    statusReporter.SetMainStatus("Wiping trash done");
                    statusReporter.ShowCompleteIcon();
                }
                else
                {
                    statusReporter.SetDetailsText("Your trash is empty");
                    statusReporter.SetMainStatus("Nothing to wipe");
                    statusReporter.ShowCompleteIcon();
                    LogStatus("nothing new to list since " + driveService.TrashDeltaUpdateTime);
                }



            }
            catch (System.Exception ex)
            {
                ReportError(1, ex, "Error wiping trash");
            }
            finally
            {
                // When wiping started, the file list is saved and the button is reset to Start
                // with userPaused true, so sync stays paused, and the busy flags are cleared. The
                // lines after this block run even after the early returns above.
                if (needToClose)
                {
                    FileList.SaveIfChanged();
                    ProgressTracker.InitializeRandomHashes();
                    IsSyncStopping = false;
                    statusReporter.SetPauseButtonText("&Start");
                    userPaused = true;
                    driveService.TrashIsBeingWiped = false;
                    ListingInProgress = false;

                }
                IsSyncStopping = false;
                ProgressTracker.InitializeRandomHashes();
                limitedSyncDone = true;
            }
        }

        /// <summary>
        /// Does nothing when the changes feed is in use, sync is stopping and no full scan is
        /// forced. An existing non-empty snapshot is passed through FindGoogleRenamesAndDeletes
        /// before being cleared. The new snapshot is a fresh list sharing the same DocFileEntry
        /// objects as FileList.
        /// </summary>
        void CacheSnapshot(bool checkRenames)
        {
            if (settings.UseChangesFeed & IsSyncStopping & !forceFullScan)
                return;

            // PendingChanges is created if missing before the comparison below runs.
            if (PendingChanges == null)
                PendingChanges = new PendingChanges();

            if (cachedSnapshot.DocFileInfo != null && cachedSnapshot.DocFileInfo.Count != 0)
            {
                FindGoogleRenamesAndDeletes(checkRenames);
                cachedSnapshot.DocFileInfo.Clear();
            }
            cachedSnapshot.DocFileInfo = new List<DocFileEntry>(FileList.DocFileInfo);
        }

        void EmptyHandler()
        {
        }

        /// <summary>
        /// Sets isVerifiedInSearchMarker to false on every entry of the given list; an empty list
        /// is left as is.
        /// </summary>
        void ClearSyncedFlags(LocalFileListGen.FileListSD list)
        {
            foreach (DocFileEntry fleil in list.DocFileInfo)
            {
                fleil.isVerifiedInSearchMarker = false;
            }
        }

    }
}
