/*
 * Mirrors deletions and renames between the local sync folder and Google Docs, and also handles
 * trash wiping, recycling, folder links and updater status text for the main form. HandleLocalDels
 * takes the paths the local watcher recorded as deleted, adds the contents of deleted folders from
 * the Google list FL2, and wipes each Google entry whose local file is gone. HandleRemoteDelsRens
 * and FindGoogleRenDel compare the fresh FL2 with the snapshot oldFL2 from the previous pass,
 * using SyncStatus strings to mark each old entry as kept, renamed or still missing. Missing
 * entries can be checked against Google before DeleteFiles gets the list. oldFL2 must be refreshed
 * after every pass, and DoStartupDelRen briefly swaps in the saved list FL3 to run the same
 * comparison for changes made while the program was offline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
#region Used for updater
using System.IO;
using System.Reflection;
using Google.Documents;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net.Cache;
using Google.GData.Client;
using Google.GData.Documents;
using wyDay.Controls;
#endregion

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        #region Sync routines for local file changes

        /// <summary>
        /// Sends local deletions to Google. The recorded paths are copied into LocalDelCopy, each
        /// lowercased and with any link target prefix mapped back to its link name. Deleted folders
        /// are then expanded to their listed contents. Every path that no longer exists on disk is
        /// wiped on Google. A network failure or user pause puts the unprocessed paths back and
        /// rethrows. Any other failure goes to ProgramErrorHandler. LocalDelCopy is kept after the
        /// call, and CheckRecentlyDeletedLocally reads it later.
        /// </summary>
        private void HandleLocalDels()
        {
            string FiName = "";
            string Mover = "";
            int i = 0;
            int delCount=0;
            // Cleared on every call so the flag reflects only this pass. The inner retry handler
            // sets it before rethrowing.
            NetworkErrorDuringGDelete = false;

            if (Settings.HandleLocalDeletes == false)
                return;

            // LocalDelCopy is rebuilt from scratch and holds lowercased full paths. The
            // containment and equality checks below rely on that.
            LocalDelCopy.Clear();
            foreach (string del in LocalDelRenC.LocalDelPF)
            {
                //bug research - match name case for local delete mirror
                string newDel = del.ToLower();
                //replace reparse point target paths with their local link names
                foreach (LocalFileListGen.FileList.ReparsePtC rpPair in FL1.ReparsePointPairs)
                {
                    // The test and the replacement are both done on the lowercased name, so
                    // earlier replacements are kept. The result is lowercased again below.
                    if (newDel.StartsWith(rpPair.TargetPath.ToLower()))
                        newDel = newDel.Replace(rpPair.TargetPath.ToLower(), rpPair.LocalName);
                }
                // Lowercased again because the replacement inserts LocalName in its original case.
                LocalDelCopy.Add(newDel.ToLower());
            }
            // Clears the recorded deletions now that they are copied. Failed ones are only
            // returned through AddDelFailuresBack in the outer catch.
            LocalDelRen.ResetDel();

            //Because of case sensitivity issues, need to get the correct 
            //case names from the google file list compare against this and
            //use them in the delete calls as the Google API is case sensitive
            //when it comes to deletes.
            //Also, in the case of deleting a folder, need to build a complete
            //list of its contents first before making deletes.

            //First, build a list of the contents of deleted folders to delete as well

            List<string> specListDel = new List<string>();
            // Fills only when the changes feed is in use, so those entries can be dropped from FL2
            // at the end instead of waiting for a full relisting.
            List<LocalFileListGen.CDocFileInfo> deletedDocs = new List<LocalFileListGen.CDocFileInfo>();

            // The trailing backslash added below means only folder entries can match, since
            // compDoc must then also end in a backslash. Example: a deleted "c:\sync\docs" becomes
            // "c:\sync\docs\", which matches the FL2 entry "docs\".
            for (i = 0; i < LocalDelCopy.Count; i++)
            {
                string curDel = LocalDelCopy[i].ToLower() + "\\";
                for (int j = 0; j < FL2.DocFileInfo.Count; j++)
                {
                    // LocalMatchPathFile wins over PathFile when present, because the local name
                    // can differ from the Google name.
                    string compDoc = (Settings.SearchPath1 + FL2.DocFileInfo[j].PathFile).ToLower();
                    if (!String.IsNullOrEmpty(FL2.DocFileInfo[j].LocalMatchPathFile))
                        compDoc = (Settings.SearchPath1 + FL2.DocFileInfo[j].LocalMatchPathFile).ToLower();
                    // The prefix for the contents scan is always the Google PathFile, even when
                    // the folder was matched through its local name.
                    string lastDoc = FL2.DocFileInfo[j].PathFile.ToLower();
                    if (curDel == compDoc)
                    {
                        // Moves past the folder itself to the first entry that may be one of its
                        // children.
                        if (j < FL2.DocFileInfo.Count - 1)
                            j++;

                        // This assumes FL2 is ordered so that a folder's contents directly follow
                        // it. The walk stops at the first entry outside the prefix. Example: after
                        // "docs\", the entries "docs\a.txt" and "docs\sub\b.txt" are collected,
                        // and "extra.txt" ends the walk.
                        while (FL2.DocFileInfo[j].PathFile.ToLower().StartsWith(lastDoc) & j < FL2.DocFileInfo.Count)
                        {
                            //Now build the populated local file name
                            string localDelName = (Settings.SearchPath1 + FL2.DocFileInfo[j].PathFile).ToLower();
                            if (!String.IsNullOrEmpty(FL2.DocFileInfo[j].LocalMatchPathFile))
                                localDelName = (Settings.SearchPath1 + FL2.DocFileInfo[j].LocalMatchPathFile).ToLower();

                            //Add the names to the deletion super-list
                            specListDel.Add(localDelName);

                            // Stops at the last FL2 entry instead of stepping past the end of the
                            // list.
                            if (j >= FL2.DocFileInfo.Count - 1)
                            {
                                break;
                            }
                            j++;
                        }
                        // Only the first FL2 entry matching a deleted folder is expanded.
                        break;
                    }
                    
                }

            }

            // Contents are appended after the original deletions, so the index loop below reaches
            // them too. The Contains check keeps a path from appearing twice when its deletion was
            // also recorded on its own.
            foreach (string folderItem in specListDel)
            {
                if (!LocalDelCopy.Contains(folderItem))
                {
                    LocalDelCopy.Add(folderItem);
                    UpdateLogEvent("deleting instead of moving: " + folderItem);
                }
            }

            try
            {
                // i is declared outside the try so the catch can tell AddDelFailuresBack where
                // processing stopped.
                for (i = 0; i < LocalDelCopy.Count; i++)
                {
                    string filename = LocalDelCopy[i];
                    // Skips paths that still exist, such as items that were moved or recreated
                    // since their deletion was recorded. Only items that are really gone are wiped
                    // on Google.
                    if (!System.IO.File.Exists(filename) & !System.IO.Directory.Exists(filename))
                    {
                        UpdateLogEvent("attempting delete on Google, searching:" + filename);
                        delCount ++;

                        #region slow down for CPU
                        // On every 15th item (i = 0, 15, 30 …) the thread sleeps twice for 10 ms
                        // and pumps window messages, so the UI stays responsive during long runs.
                        if ((i % 15) == 0)
                        {
                            Thread.Sleep(10);
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                        #endregion

                        //get rid of \ for comparison
                        FiName = filename.Remove(0, Settings.SearchPath1.Length).ToLower().TrimEnd('\\');

                        //loop through all Gdoc entries for a match - maybe more than 1
                        int MaxL = FL2.DocFileInfo.Count;
                        // Every FL2 entry is checked, because more than one Google entry can have
                        // the same name, and each match is wiped.
                        for (int xxx = 0; xxx < MaxL; xxx++)
                        {
                            // The thrown message is recognised by the outer catch, which puts the
                            // remaining deletions back.
                            if (GeneralPauseAbort)
                                throw (new System.Exception("User Pause"));

                            LocalFileListGen.CDocFileInfo aDoc = FL2.DocFileInfo[xxx];
                            // Entries wiped in an earlier iteration are skipped. This also means
                            // an entry reaches the changes feed check below as "deleted" only in
                            // the iteration that wiped it.
                            if (aDoc.SyncStatus == "deleted")
                                continue;

                            string Name = aDoc.PathFile;
                            if (!String.IsNullOrEmpty(aDoc.LocalMatchPathFile))
                                Name = aDoc.LocalMatchPathFile;
                            // Built the same way as FiName so the comparison does not depend on
                            // case or a trailing backslash.
                            string s1 = Name.TrimEnd('\\').ToLower();
                            if (s1 == FiName)
                            {
                                UpdateLogEvent("  Delete - found matching GDoc:" + aDoc.PathFile);

                                DidUpOrDownloadRenDel = true;
                                Mover = "";
                                // The counter suffix is shown only when there is more than one
                                // candidate. Example: the third of five reads "(3 of 5 possible
                                // deletions)".
                                if (LocalDelCopy.Count > 1)
                                    Mover = "\r\n (" + (i + 1) + " of " + LocalDelCopy.Count + " possible deletions)";

                                StatForm.SetText(" Mirroring delete: " + aDoc.PathFile + Mover);

                                try
                                {
                                    // SyncStatus changes only when WipeGDoc returns true. A false
                                    // result leaves the entry to be matched again on a later pass.
                                    if (GDocs.WipeGDoc(aDoc.PathFile,aDoc.fastResID, Settings.WipeOnDelete))
                                        aDoc.SyncStatus = "deleted";
                                }
                                catch (System.Exception te)
                                {
                                    // *** probably failing as part of a folder deletion, do redundant retry to double confirm.

                                    try
                                    {
                                        UpdateLogEvent("First chance exception during delete, retrying. Message: " + te.Message);
                                        if (GDocs.WipeGDoc(aDoc.PathFile, aDoc.fastResID, Settings.WipeOnDelete))
                                            aDoc.SyncStatus = "deleted";
                                    }
                                    catch (System.Exception x)
                                    {
                                        // These two message fragments are the ones treated as
                                        // connection loss. The rethrow reaches the outer catch,
                                        // which puts the failed paths back for a later retry.
                                        if ((x.Message.Contains("Execution of request failed")) | (x.Message.Contains("not be resolved")))
                                        {
                                            UpdateLogEvent("Probable network disconnection during delete - will try again later");
                                            NetworkErrorDuringGDelete = true;
                                            throw x; // skip overall list updating
                                        }
                                        else
                                            ProgramErrorHandler(1, x, "Google Server error deleting file:" + FiName);
                                    }
                                }

                            }

                            // remember deletions made during a changes feed sync so they can be removed from the Google file list

                            if (((Settings.UseChangesFeed) & (DoChangesFeedSync)) & aDoc.SyncStatus == "deleted")
                            {
                                // The counter grows once for each remote deletion made here.
                                deletedDocs.Add(aDoc);
                                MinChangeStampsExpected++;
                            }

                        } //loop through F2 - we might have needed to check this more than once
                    }

                } //loop through items to delete in LocalDelCopy
                // The local hash data and FL1 are refreshed only if at least one vanished path was
                // processed in this pass.
                if (delCount > 0)
                {
                    FL1Hash.CleanF1HashDB(0);
                    SerializeF1();

                }


                // remove the deleted entries from the Google file list

                if (((Settings.UseChangesFeed) & (DoChangesFeedSync)) | ProcessReLoginDelsRens)
                {
                    foreach (LocalFileListGen.CDocFileInfo deldoc in deletedDocs)
                    {
                        // Runs after the loops have finished, because removing entries from FL2
                        // during the index loop above would shift the positions it walks.
                        FL2.DocFileInfo.Remove(deldoc);
                    }
                }
            }
            catch (System.Exception x)
            {
                // Only connection loss and user pause are rethrown, after the paths from index i
                // onward are returned for the next pass. Every other error is reported, and the
                // method returns normally.
                if ((x.Message.Contains("Execution of request failed")) | (x.Message.Contains("not be resolved")) | (x.Message.Contains("User Pause")))
                {
                    LocalDelRenC.AddDelFailuresBack(LocalDelCopy, i);
                    throw x; // skip overall list updating
                }

                ProgramErrorHandler(1,x, "Deleting file on Google name:" + FiName);
            }

        }
        #endregion

        #region routine to wipe trash bin
        /// <summary>
        /// Permanently deletes Google trash entries whose FileTime is older than OlderThanDays
        /// days. A value of 0 asks for confirmation first and sets the cutoff to the current time.
        /// Sync must already be paused. The method takes over the status form, lists the trash
        /// through GDocs, and wipes the matching entries one by one. The finally block then clears
        /// FL2 again and leaves sync paused.
        /// </summary>
        internal void WipeGoogleTrash(int OlderThanDays)
        {

            DialogResult DialogResult1;
            // Set only once every guard has passed, so the finally cleanup does not run when the
            // method returns early.
            bool AlreadyStoppedSync = false;

            try
            {
                if (OlderThanDays == 0)
                {
                    DialogResult1 = MessageBox.Show("Are you sure you want to wipe your trash on Google Docs?\r\nThis method is much slower than the web based 'Empty trash' but works for all your files. Try the web method first.", "Wipe Trash?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult1 == DialogResult.No)
                        return;
                }

                if (GDocs.DoTrashListing)
                {
                    MessageBox.Show("Already wiping trash", "Pelmetro Already Busy");
                    return;

                }

                // Continues only when the main loop is idle and the user has already paused
                // (GeneralPauseAbort true). Otherwise it returns without changing anything.
                if ((MainLoopThreadBusy) | !GeneralPauseAbort)
                {
                    MessageBox.Show("Pelmetro is busy syncing or in sync mode, please pause the sync before wiping trash.", "Pelmetro Already Busy");
                    return;
                }

                AlreadyStoppedSync = true;

                StatForm.PauseSyncNow();  //can be busy on a callback otherwise

                StopGDocsPollTimer();

                // Clearing FL2 and processing that state before the trash is listed keeps the
                // normal sync from treating trashed items as remote deletions to mirror locally.
                FL2.Wipe();  //prevent whole process of moving files to trash on local side
                HashHelp.ForceFL2Processing();  //give it the change to process the wipe

                Application.DoEvents();
                Thread.Sleep(10); 


                // This flag both guards against a second run and makes the listing call below
                // collect trash entries into fast_all.
                GDocs.DoTrashListing = true;
                StatForm.Show();
                StatForm.BringToFront();
                StatForm.SetMain("Querying Google Trashbin");
                if (OlderThanDays > 0)
                    StatForm.SetMain("Querying Google Trashbin for Old Trash");
                StatForm.SetText("This may take a while...");
                StatForm.SetPauseBtn("&Stop");
                // Reused as the stop request for this run. The Stop button sets it, and the loop
                // then throws "User Pause" into the catch.
                GeneralPauseAbort = false;
                StatForm.SetProgress(2, 0);

                Application.DoEvents();
                Thread.Sleep(10);


                GDocs.MLListGDocs();   //blocking call

                //not using this for trash listing. Clear it to release it from hostage condition.
                GetDocListBusy = false;

                StatForm.SetMain("Wiping files");
                StatForm.SetPauseBtn("&Stop");
                StatForm.ShowInfoIcon();
                StopGDocsPollTimer();

                // i is one more than the number wiped so far. The first message shows "1 of N",
                // and the count is adjusted after the loop.
                int i=1;  //don't go zero based.

                if (GDocs.fast_all.Count > 0)
                {
                    UpdateLogEvent("New Google deletions");

                    foreach (GDocsIF.fastDocList fadoc in GDocs.fast_all)
                    {
                        if (GeneralPauseAbort)
                            throw (new System.Exception("User Pause"));

                        StatForm.SetMain("Wiping Trash");
                        if (OlderThanDays > 0)
                            StatForm.SetMain("Wiping Trash older than " + OlderThanDays + " days"); 
                        // The cutoff is now minus OlderThanDays. Example: with 7, only entries
                        // last changed more than a week ago are wiped. With 0 the cutoff is the
                        // current time, so nearly every entry qualifies.
                        if (fadoc.FileTime < DateTime.Now.AddDays(-1 * OlderThanDays))
                        {
                            UpdateLogEvent(" GDel: " + fadoc.Title);
                            StatForm.SetText("Wiping " + fadoc.Title + "\r\n trash file " + i + " of " + GDocs.fast_all.Count +
                                " possible");
                            i = i + 1;

                            // Each entry is wiped by resource ID only.
                            GDocs.WipeGDoc(fadoc.fastResID, true);

                            Application.DoEvents();
                            Thread.Sleep(10);
                        }

                        // Progress follows wiped entries, not loop position. Example: 10 wiped out
                        // of 50 listed gives i = 11 and shows 22%.
                        StatForm.SetProgress(3, (100 * i / GDocs.fast_all.Count));
                        if ((i % 33) == 0)
                        {
                            Application.DoEvents();
                            Thread.Sleep(10);
                        }
                    }
                    // After the loop, i becomes the actual number of entries wiped.
                    i = i - 1;  //necessary for zero based referencing

                    {
                        string y = i + " of " + GDocs.fast_all.Count + " Google files and folders wiped";

                        UpdateLogEvent(y);
                        StatForm.SetText(y + "\r\n You can now restart syncing");
                        StatForm.SetMain("Wiping trash done");
                        StatForm.ShowTickIcon();
                    }
                }
                else
                {
                    StatForm.SetText("Your trash is empty");
                    StatForm.SetMain("Nothing to wipe");
                    StatForm.ShowTickIcon();

                    // With no entries listed, only the listing time is logged.
                    UpdateLogEvent("nothing new to list since " + GDocs.ListGDocsSince);
                }
            }
            catch (System.Exception e)
            {
                // A user stop also ends here, because the "User Pause" exception is not treated
                // differently from other errors.
                ProgramErrorHandler(1, e, "Error wiping trash");
            }
            finally
            {
                // The flags are restored on success, error and stop alike. Sync is left paused,
                // with the button showing Start, so the user restarts it.
                if (AlreadyStoppedSync)
                {
                    FL2.Wipe();  //prevent whole process of moving files to trash on local side
                    HashHelp.ForceFL2Processing();  //give it the change to process the wipe
                    StatForm.SetPauseBtn("&Start");
                    GeneralPauseAbort = true;

                    GDocs.DoTrashListing = false;

                    GetDocListBusy = false;
                }

            }
        }
        #endregion //wipe trash bin


        #region Sync routines for remote file changes
        /// <summary>
        /// Detects Google-side deletions and renames by comparing FL2 with the previous snapshot,
        /// then takes a fresh snapshot. It is skipped while the changes feed drives sync, except
        /// during the startup comparison. AlsoFindNewF2 is passed to FindGoogleRenDel, where it
        /// turns on the check for entries changed on Google during the pass.
        /// </summary>
        private void HandleRemoteDelsRens(bool AlsoFindNewF2)
        {
            //Check out status to see if we should skip remote Dels during Googlechanges routines

            if ((Settings.UseChangesFeed) & (DoChangesFeedSync) & (DoingStartupDelRen == false))
            {
                return;
            }

            // Created here on first use because FindGoogleRenDel's ignore and delete checks may
            // need it.
            if (LocalDelRen == null)
                LocalDelRen = new LocalDelRenC();


            // On the first pass there is no snapshot, so nothing is compared and only the snapshot
            // is taken.
            if (oldFL2.DocFileInfo != null && oldFL2.DocFileInfo.Count > 0)
            {
                FindGoogleRenDel(AlsoFindNewF2);
                oldFL2.DocFileInfo.Clear();
            }

            // always refresh oldFL2
            oldFL2.DocFileInfo = new List<LocalFileListGen.CDocFileInfo>(FL2.DocFileInfo);

        }

        [Obfuscation(Feature = "controlflow;encryptstrings")]
        private void FillinFastStructsForRenDel()
        {

        }



        /// <summary>
        /// Clears the per-entry done flag on every entry of the given list so FindGoogleRenDel can
        /// mark entries again during this pass.
        /// </summary>
        private void SetAlreadyDone(LocalFileListGen.FileList FL)
        {
            foreach (LocalFileListGen.CDocFileInfo L2doc in FL.DocFileInfo)
            {
                L2doc.fastAlreadyDone = false;
            }
        }

        // we compare the new F2 against the old F2 to see if it is 
        // missing items that indicate an NON local delete or rename.

        [Obfuscation(Feature = "controlflow;encryptstrings")]
        private void FindGoogleRenDel(bool AlsoFindNewF2)
        {
            // Matches each new FL2 entry against the old snapshot. Old entries with the same
            // stripped-name hash and PathFile become "DelDupe" (still present). Old entries with
            // the same resource ID but a different name become "Renamed" and are renamed locally.
            // Anything else keeps "older-1" or its special status. If remote deletions are
            // handled, root-moved items are wiped, unmatched entries can be verified with Google,
            // and the old list is passed to DeleteFiles. Exceptions are not caught here, so pause
            // and detected server errors go to the caller.
            bool found;
            string fat;
            string ScratchS = "";

            Marktime("FindGoogleRenDel start");

            new FileListComparer.FileCompare(this);

            //set flags
            if (AlsoFindNewF2)
                SetAlreadyDone(FL2);
            SetAlreadyDone(oldFL2);

            // Refilled during matching with items Google moved to root when their folder was
            // deleted. They are wiped after the matching loop.
            GBugRootWipeList.Clear();

            // Every old entry not marked "older-1C" or "merge-olderA" starts as "older-1". Anything
            // still in that state after matching is treated as a candidate for deletion.
            foreach (LocalFileListGen.CDocFileInfo oldD in oldFL2.DocFileInfo)
                if (oldD.SyncStatus != "older-1C" & oldD.SyncStatus != "merge-olderA")
                    oldD.SyncStatus = "older-1";


            try
            {
                // found is reset for each new entry but not for each old entry. Once a match is
                // seen, the rename test is skipped for the old entries after it in that inner
                // pass.
                found=false;
                foreach (LocalFileListGen.CDocFileInfo newDoc in FL2.DocFileInfo)
                {
                    found=false;
                    if (GeneralPauseAbort)
                        throw (new System.Exception("User Pause"));


                    foreach (LocalFileListGen.CDocFileInfo oldDoc in oldFL2.DocFileInfo)
                    {

                        // the Google Doc file list can return 2 entries for the same copy on rare occasions,
                        // so the pathfile names are compared as well for confirmation

                        if (oldDoc.fastAlreadyDone == false)
                        {
                            // Before the exact PathFile comparison, the precomputed hash
                            // comparison cheaply rejects most pairs.
                            if (oldDoc.fastStrippedOfExtHash == newDoc.fastStrippedOfExtHash && oldDoc.PathFile == newDoc.PathFile)
                            {
                                found = true;  //signal this item is not deleted or renamed, reset in that case
                                
                                // but were we newer ! SyncStatus is a bit of a confusing catch all but useful

                                if (AlsoFindNewF2)
                                {
                                    // A newer Google FileTime means the file changed during this
                                    // sync. Unless the change came from this program (older-1C or
                                    // merge-olderA) or the entry is a duplicate folder, the old
                                    // entry is queued in FailedList so it can be synced again
                                    // after the queues are processed.
                                    if (newDoc.FileTime > oldDoc.FileTime)
                                    {
                                        if (oldDoc.FolderDupe)
                                {
                                            UpdateLogEvent("ignoring dupe folder: " + newDoc.PathFile);
                                    newDoc.fastAlreadyDone = true;
                                        }
                                        else if (oldDoc.SyncStatus == "older-1C" | oldDoc.SyncStatus == "merge-olderA")
                                        {
                                            UpdateLogEvent("We changed " + newDoc.PathFile + " " + oldDoc.SyncStatus);
                                        }
                                        else
                                        {
                                            UpdateLogEvent("Change detected during sync on Google to " + newDoc.PathFile + " " + oldDoc.SyncStatus);
                                    //mark it so we can resync after queues are done processing
                                    newDoc.fastAlreadyDone = false;
                                    FailedList.DocFileInfo.Add(oldDoc);
                                        }
                                    }
                                    else
                                        newDoc.fastAlreadyDone = true; // not newer, nothing to resync
                                }

                                //mirror read-only changes straight to the local file
                                if (newDoc.ReadOnly != oldDoc.ReadOnly)
                                {
                                    // The read-only flag is applied to the local path built from
                                    // LocalMatchPathFile, not from the Google PathFile.
                                    SetReadOnlyBit((Settings.SearchPath1 + newDoc.LocalMatchPathFile), newDoc.ReadOnly);
                                    DidUpOrDownloadRenDel = true;
                                }

                                // "DelDupe" marks the old entry as still present. The verification
                                // loop and the list passed to DeleteFiles both look for this
                                // status.
                                oldDoc.SyncStatus = "DelDupe";  // it was new not deleted/renamed
                                oldDoc.fastAlreadyDone = true;
                            }

                            if (!found)
                            { 

                                //now to the complex second half of the problem if file not found...

                                fat = oldDoc.fastResID;

                                // fat is normalised so that a null resource ID compares as an
                                // empty string.
                                if (oldDoc.fastResID != null)
                                    fat = oldDoc.fastResID;
                                else
                                    fat = "";

                                //compare to see if the names are different with the same resid = renamed

                                if ((DoingStartupDelRen | (oldDoc.fastResIDHash == newDoc.fastResIDHash)) && (fat == newDoc.fastResID))
                                {
                                    oldDoc.SyncStatus = "Renamed";
                                    oldDoc.fastAlreadyDone = true;
                                    // A rename is mirrored only when Google renames are handled
                                    // and the entry has a local counterpart to rename.
                                    if (Settings.HandleGoogleRenames == true & (!String.IsNullOrEmpty(oldDoc.LocalMatchPathFile)))
                                    {
                                        //bugfix to handle unreported move of folder to root create case
                                        if ((oldDoc.PathFile.Contains("\\") & !newDoc.PathFile.Contains("\\")))
                                        {
                                            bool YesRenameIt = true;
                                            Thread.Sleep(556);

                                            DocumentEntry gde = GDocs.GetDocumentEntryNoCache(newDoc.fastResID, false);
                                            // If Google still lists a parent folder for the entry,
                                            // the move to root is not confirmed, so the deletion
                                            // state of the file is checked next.
                                            if (gde.ParentFolders.Count > 0)
                                            {
                                                HashHelp.ForceFL2Processing();
                                                int killed = GDocs.IsFileReallyDeleted(newDoc.fastResID);
                                                // Codes 1 and 2 are the trashed and wiped results,
                                                // as logged in the verification loop below, and 6 is
                                                // the folder-deleted-contents-moved-to-root case. In
                                                // all three the entry is not renamed locally.
                                                if ((killed == 6) | (killed == 1) | (killed == 2))
                                                {
                                                    if (Settings.BypassGoogleFolderDeleteBug)
                                                    {
                                                        ScratchS = "Google Docs deleted a folder, but moved its contents to root, so deleting later. \r\n"
                                                            + newDoc.PathFile + " code: " + killed;
                                                        UpdateLogEvent(ScratchS);
                                                        StatForm.SetText(ScratchS);
                                                        GBugRootWipeList.Add(newDoc);
                                                    }
                                                    else
                                                        ProgramErrorHandler(0, new System.Exception("Google delete errors detected"), "Google deleted folder but moved contents to root, for:" + newDoc.PathFile);
                                                    YesRenameIt = false;

                                                }
                                                else
                                                {
                                                    // Any other code aborts the whole comparison. The
                                                    // exception leaves this method and skips
                                                    // DeleteFiles, so no local change is made from this
                                                    // list.
                                                    throw (new System.Exception("Google Doc List Server error. Root error " + killed + " detected. Google reports files moved to root folder that are not. Restarting sync in a few seconds to protect your files.\r\nError move: " + oldDoc.PathFile + " to: " + newDoc.PathFile));
                                                }
                                            }

                                            if (YesRenameIt)
                                                RenameFile(oldDoc, newDoc);

                                        }
                                        else
                                        {
                                            // An ordinary rename, or a move that is not into root,
                                            // is mirrored directly.
                                            RenameFile(oldDoc, newDoc);
                                        }
                                    }
                                }

                            }
                        }
                    } //search through old Google file list for last sync

                } //search through new Google file list for last sync


                // Everything from here on, including wiping root-moved items, verification and
                // DeleteFiles, runs only when Google deletions are handled.
                if (Settings.HandleGoogleDeletes == true)
                {
                    // take care of different google deletion styles

                    if (UserJustChangedFoldersToIgnore)
                        UpdateLogEvent("-IsFileReallyDeleted skipped as UserJustChangedFoldersToIgnore");

                    foreach (LocalFileListGen.CDocFileInfo checkWilib in GBugRootWipeList)
                    {
                        // delete items that Google moved to root after deleting their folder

                        StatForm.SetText("Mirroring Google delete on " + checkWilib.PathFile);
                        GDocs.WipeGDoc(checkWilib.PathFile, checkWilib.fastResID, Settings.WipeOnDelete);

                        // Each wiped entry is also dropped from FL2 so it is not listed as
                        // present.
                        FL2.DocFileInfo.Remove(checkWilib);
                    }

                    int killedValue = 0;

                    // verify with Google whether files missing from the new list were really deleted

                    if (Settings.ByPassGoogleDocListIncompleteBug & (!UserJustChangedFoldersToIgnore))
                    {
                        foreach (LocalFileListGen.CDocFileInfo xc1 in oldFL2.DocFileInfo)
                        {
                            if (GeneralPauseAbort)
                                throw (new System.Exception("User Pause"));

                            // Entries still present, renamed, newly ignored, deleted locally, or
                            // duplicate folders are left alone. Only the remaining unmatched
                            // entries are checked with Google.
                            if (xc1.SyncStatus == "DelDupe" | xc1.SyncStatus == "Renamed" |
                                CheckRecentlyAddedToIgnoreList(xc1) |
                                CheckRecentlyDeletedLocally(xc1) |
                                xc1.FolderDupe)
                            {
                                //do nothing
                            }
                            else
                            {
                                string rid = "";
                                rid = xc1.fastResID;
                                // Without a resource ID the entry cannot be checked. It keeps its
                                // "older-1" status and is still passed to DeleteFiles.
                                if (String.IsNullOrEmpty(rid))
                                {
                                    UpdateLogEvent("-IsFileReallyDeleted ResId is null for " + xc1.PathFile);
                                }
                                else
                                {
                                    StatForm.SetText("Verifying change: " + xc1.PathFile);

                                    killedValue = GDocs.IsFileReallyDeleted(rid);

                                    if (killedValue == 1)
                                    {
                                        xc1.SyncStatus = "reallyTrashed";
                                        UpdateLogEvent("-IsFileReallyDeleted isTrashed for " + xc1.PathFile);
                                    }

                                    if (killedValue == 2)
                                    {
                                        xc1.SyncStatus = "reallyWiped";
                                        UpdateLogEvent("-IsFileReallyDeleted isWiped for " + xc1.PathFile);
                                    }

                                    if (killedValue == 3)
                                    {
                                        xc1.SyncStatus = "reallyTrashedIgnoreList";
                                        UpdateLogEvent("-IsFileReallyDeleted is moved to ignore list, deleting it locally" + xc1.PathFile);
                                        UserJustChangedFoldersToIgnore = true;
                                        // Ends verification for all remaining entries. The ignore
                                        // flag set above also makes CheckRecentlyAddedToIgnoreList
                                        // return true for every entry after this.
                                        break;
                                    }

                                    if (killedValue == 6)
                                    {
                                        if (Settings.BypassGoogleFolderDeleteBug)
                                        {
                                            xc1.SyncStatus = "reallyTrashed";
                                            UpdateLogEvent("Google Docs deleted a collection, but moved contents to root, so Deleting " + xc1.PathFile);
                                        }
                                        else
                                        {
                                            // Without the bypass setting the entry is marked
                                            // present, so it is kept locally, and the folder error
                                            // is reported.
                                            xc1.SyncStatus = "DelDupe";
                                            Exception NewX = new System.Exception("Pelmetro detected Google folder error");
                                            ProgramErrorHandler(0, NewX, "Google Docs deleted folder, but it moved folder contents (" + xc1.PathFile + ") to root folder.");
                                        }
                                    }

                                    //still listed on Google, but not owned by us
                                    if (killedValue == 0 & !xc1.IOwnDoc)
                                    {
                                        xc1.SyncStatus = "reallyTrashed";   
                                        UpdateLogEvent("-IsFileReallyDeleted file not owned by us, cannot wipe on Google: " + xc1.PathFile);
                                    }

                                    if (killedValue == 0 & (xc1.IOwnDoc == true))
                                    {
                                        xc1.SyncStatus = "DelDupe";
                                        UpdateLogEvent("-IsFileReallyDeleted saved from being deleted: " + xc1.PathFile);

                                        // An owned file that is missing from the list but still
                                        // exists on Google points to an incomplete listing. With
                                        // this setting the pass is aborted before DeleteFiles
                                        // runs.
                                        if (Settings.DetectBadGoogleFileList)
                                        {
                                            HashHelp.ForceFL2Processing();
                                            throw (new System.Exception("Possible Google Doc List Server error detected, inconsistent values in file list, or file permissions issue. Restarting sync in a few seconds to prevent data loss or duplicate files." +
                                                "Suspect file: " + xc1.PathFile));
                                        }
                                        //allow it to be undeleted
                                    }

                                }


                            }


                        } // loop through FL2
                    }

                    // The whole old list is passed in, and each entry's SyncStatus, set above,
                    // shows what happened to it.
                    DeleteFiles(oldFL2.DocFileInfo);

                } //Handle remote deletes switch
        }
            finally
            {
                // Logged even when the comparison ends by exception, so the timing entries stay
                // paired.
                Marktime("FindGoogleRenDel end");
            }

        }

        /// <summary>
        /// Tells whether DupeList holds a duplicate marker for the path. The marker is the
        /// lowercased path with "_dupe" appended. Example: "Docs\A.txt" is looked up as
        /// "docs\a.txt_dupe" against fastLowerPF.
        /// </summary>
        private bool IsADuplicateFile(string PathFile)
        {
            string CompareS;

            CompareS = PathFile.ToLower() + "_dupe";

            foreach (LocalFileListGen.CDocFileInfo DupeDoc in DupeList)
            {
                if (DupeDoc.fastLowerPF == CompareS)
                    return true;
            }

            return false;
        }

        // true if the item is in a folder the user chose to ignore, or is an ignored root level file
        private bool CheckRecentlyAddedToIgnoreList(LocalFileListGen.CDocFileInfo oldDoc)
        {
            // While the ignore list has just changed, every entry counts as ignored, so none of
            // them is checked or deleted.
            if (UserJustChangedFoldersToIgnore)
                return true;

            string checkValue = oldDoc.PathFile.ToLower();

            if (Settings.RootFoldersToIgnore == null)
                return false;

            foreach (string s in Settings.RootFoldersToIgnore)
            {
                // The backslash is added so that only paths inside the folder match. Example:
                // ignoring "Music" matches "music\song.mp3" but not "musicbox\x".
                string senc = s.ToLower() + "\\";
                if (checkValue.StartsWith(senc))
                    return true;
            }


            if (Settings.IgnoreRootFiles == true )
            {
                //special case if user selected ignore root level files, 
                //we have to make sure not to ignore folders at root level
                if (oldDoc.fastDocType != Google.Documents.Document.DocumentType.Folder)
                {
                    // A non-folder path without a backslash sits at root level.
                    if (checkValue.Contains("\\") == false)
                        return true;
                }
            }

            return false;
        }

        // true if the item has no local match or its local copy was just deleted
        private bool CheckRecentlyDeletedLocally(LocalFileListGen.CDocFileInfo oldDoc)
        {
            // Gives true for an entry with no local counterpart, or one whose full lowercased
            // local path, with the trailing backslash trimmed, equals a path in LocalDelCopy from
            // the latest HandleLocalDels call.
            if (oldDoc.LocalMatchPathFile == null)
                return true;  //no local match means it was just deleted

            // hack for compare
            string checkValue = Settings.SearchPath1 + oldDoc.LocalMatchPathFile;

            checkValue = checkValue.ToLower();
            {
                string s = checkValue;
                checkValue = s.TrimEnd('\\');
            }

            foreach (string LocalDeconst in LocalDelCopy)
            {
                if (LocalDeconst.ToLower() == checkValue)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the deletion and rename comparison once per session against FL3, the Google list
        /// saved at the last run. It gives false only when the feature is off or the check is
        /// already done. An account mismatch or an empty Google listing marks the check as done
        /// without comparing, and still gives true.
        /// </summary>
        private bool DoStartupDelRen()
        {
            //FL3 holds the Google file list saved at the last run.
            //It is compared here against the current lists to mirror
            //deletions and renames made on Google while offline.

            if ((Settings.HandleOfflineGoogleDelRens == false) | (OfflineGoogleDelRensAlreadyChecked))
                return false;

            if (FL3.UserName != Settings.GUserName)
            {
                UpdateLogEvent("Mismatch between Pelmetro (" + Settings.GUserName + ") and data file FL3 (" + FL3.UserName + ") user names. Offline Google deletions and renames will not be processed, as the accounts are different.");
                OfflineGoogleDelRensAlreadyChecked = true;
            }
            else if (GDocs.loggedIn && GDocs.NumDocsListed == 0)
            {
                UpdateLogEvent("No documents found on Google.  Not doing local startup delete mirror.");
                OfflineGoogleDelRensAlreadyChecked = true;
            }

            // Runs only when logged in and neither earlier check marked the work as done.
            if (Settings.HandleOfflineGoogleDelRens & GDocs.loggedIn & (!OfflineGoogleDelRensAlreadyChecked))
            {
                UpdateLogEvent("Processing Google deletions and renames since last run (HandleOfflineGoogleDelRens)");

                FileListComparer.FileCompare diffs = new FileListComparer.FileCompare(this);
                diffs.CompareDocFileList(FL1, FL3);

                // oldFL2 briefly holds a copy of FL3, so HandleRemoteDelsRens compares the current
                // FL2 with the saved list instead of the last in-session snapshot.
                oldFL2.Wipe();

                oldFL2.DocFileInfo = new List<LocalFileListGen.CDocFileInfo>(FL3.DocFileInfo);  //FL3 was in fact "OldFL2" before but both lists get serialized
                try
                {
                    // This flag lets HandleRemoteDelsRens get past its changes feed early return,
                    // and it relaxes the rename test in FindGoogleRenDel to match on resource ID
                    // alone.
                    DoingStartupDelRen = true;
                    HandleRemoteDelsRens(false);  // false is important.  We can't disregard files that are supposed to be in F2, but were just 
                    // renamed on the local disk during the offline period
                }
                finally
                {
                    // These steps also run if the comparison throws, so the check is not repeated,
                    // and oldFL2 goes back to a copy of the live FL2.
                    DoingStartupDelRen = false;
                    OfflineGoogleDelRensAlreadyChecked = true;
                    oldFL2.Wipe();  //reset back to the real FL2 for this variable for next trip
                    oldFL2.DocFileInfo = new List<LocalFileListGen.CDocFileInfo>(FL2.DocFileInfo);
                }
                
            }

            return true;
        }

        #endregion

        #region utility routines
        //UI
        internal void Recycle(String PathFile)
        {
            // Shell file operation values: FO_DELETE with FOF_ALLOWUNDO sends the item to the
            // Recycle Bin instead of deleting it outright, and FOF_NOCONFIRMATION suppresses the
            // shell's prompt.
            const int FO_DELETE = 3;
            const int FOF_ALLOWUNDO = 0x40;
            const int FOF_NOCONFIRMATION = 0x10;

            try
            {
                //invalid file attempt
                if (GDocs.IsUnfixableBadName(PathFile))
                {
                    ProgramErrorHandler(0, new System.Exception("Cannot recycle"), PathFile + " contains invalid characters");
                    return;
                }

                // specicial case bug fix
                if (PathFile.Contains("*") | PathFile.Contains("?"))
                { 
                    ProgramErrorHandler(0, new System.Exception("Cannot recycle"), PathFile + " contains invalid characters");
                    return;
                }


                // A path that exists as neither file nor folder is a no-op.
                if (!(System.IO.File.Exists(PathFile) | System.IO.Directory.Exists(PathFile)))
                    return;


                SetReadOnlyBit(PathFile, false);  // Recycle Hangs on read-only files

                // Recycle file, build parameter array

                SHFILEOPSTRUCT fileop = new SHFILEOPSTRUCT();
                fileop.wFunc = FO_DELETE;
                fileop.fFlags = FOF_ALLOWUNDO | FOF_NOCONFIRMATION;

                // The trailing backslash is removed so a folder path names the folder itself.
                if (PathFile.EndsWith("\\"))
                {
                    string temp2 = PathFile.TrimEnd('\\');
                    PathFile = temp2;
                }

                // SHFileOperation reads pFrom as a list of names ended by a double null, so two
                // terminators are appended.
                fileop.pFrom = PathFile + '\0' + '\0';

                // Call OS recycle
                SHFileOperation(ref fileop);
            }
            catch (System.Exception e)
            {
                // Only exceptions whose message mentions a DLL fall back to a permanent delete.
                // Every other exception is rethrown to the caller.
                if (e.Message.Contains("DLL"))  //problem on some 32 bit systems, no string
                {
                    UpdateLogEvent("System does not support 32bit recycling, deleting file " + PathFile); 
                    System.IO.File.Delete(PathFile);
                }
                else
                    throw e;
            }

        }
        #endregion

        #region Dynamic Symlink support
        //UI
        private void HandleReparsePoints()
        {
            // Rebuilds FL1.ReparsePointPairs from FL1.ReparsePointList. Each link under the sync
            // folder is resolved to its lowercased target, a watcher is added for each distinct
            // target, and the link name is recorded against it. HandleLocalDels uses these pairs
            // to map deleted target paths back to link names. Nothing is done unless the sync
            // folder is on NTFS.
            if (!CheckNTFS())
                return;

            List<string> targets = new List<string>();

            if (Settings.FollowReparsePoints == true)
            {
                FL1.ReparsePointPairs.Clear();
                foreach (string rpPath in FL1.ReparsePointList)
                {
                    try
                    {
                        string target = "";

                        try
                        {
                            // A link whose path is not an existing directory is turned into an
                            // IOException, so it goes through the hidden and system checks below.
                            target = JunctionPointUtils.JunctionPoint.GetTarget(Settings.SearchPath1 + rpPath).ToLower();
                            if (!System.IO.Directory.Exists((Settings.SearchPath1 + rpPath).ToLower()))
                                throw (new System.IO.FileNotFoundException());
                        }
                        catch (System.IO.IOException e)
                        {
                            if (!String.IsNullOrEmpty(e.Message))
                            {
                                // Hidden or system links are skipped, detected either from the
                                // exception message or from the link's own attributes. Other IO
                                // errors reach the outer handler.
                                if (e.Message.Contains("hidden") | e.Message.Contains("system"))
                                {
                                    UpdateErrEvent("Folder ignored: " + e.Message);
                                    continue;
                                }
                                else if (((File.GetAttributes(Settings.SearchPath1 + rpPath) & FileAttributes.Hidden) == FileAttributes.Hidden) |
                                            ((File.GetAttributes(Settings.SearchPath1 + rpPath) & FileAttributes.System) == FileAttributes.System))
                                {
                                    UpdateErrEvent("Hidden or System Junction folder " + Settings.SearchPath1 + rpPath + ", ignored: " + e.Message);
                                    continue;
                                }
                                else
                                    throw e;
                            }
                        }

                        if (targets != null)
                        {
                            // When two links point to the same target, only the first is watched
                            // and mapped. Later ones are logged and skipped.
                            if (targets.Contains(target))
                                UpdateLogEvent("Reparse duplicate target ignored: " + rpPath + " = " + target);
                            else
                            {
                                UpdateLogEvent("Reparse: " + rpPath + " = " + target);
                                LocalDelRen.AddWatcher(target);   //force a local folder watcher since it's not in the range of the main sync folder
                                targets.Add(target);

                                LocalFileListGen.FileList.ReparsePtC newEntry = new LocalFileListGen.FileList.ReparsePtC();
                                newEntry.LocalName = Settings.SearchPath1 + rpPath;
                                newEntry.TargetPath = target;
                                FL1.ReparsePointPairs.Add(newEntry);
                            }
                        }
                    }

                    catch (System.IO.IOException ee)
                    {
                        // An IO error on a link whose name starts with "My" or "my" returns from
                        // the whole method, so the links after it in the list are not processed in
                        // this call.
                        if (rpPath.StartsWith("My") | rpPath.StartsWith("my"))
                            //access denied reparse folders in documents list
                            return;
                        else
                        ProgramErrorHandler (0, ee, "Symlink error on " + rpPath + ". Access may be denied. You may not have rights to read this folder.");
                    }

                    catch (System.Exception hx)
                    {
                        ProgramErrorHandler(0, hx, "General Symlink error on " + rpPath);
                    }
                }
            }
        }

        /// <summary>
        /// Creates either a symbolic link or a junction at the relative LocalName under the sync
        /// folder, pointing to TargetPath. It does nothing when links are not followed. A failure
        /// is reported, not thrown.
        /// </summary>
        internal void AddReparsePoint(string LocalName, string TargetPath, bool UseSymlinks)
        {
            if (Settings.FollowReparsePoints == false)
                return;

            try
            {
                if (UseSymlinks)
                    JunctionPointUtils.JunctionPoint.CreateSymLink(Settings.SearchPath1 + LocalName, TargetPath);
                else
                    JunctionPointUtils.JunctionPoint.Create(Settings.SearchPath1 + LocalName, TargetPath, true);
            }
            catch (System.Exception ln)
            {
                ProgramErrorHandler(1, ln, "Error creating link to folder " + TargetPath + " in " +
                        Settings.SearchPath1 + LocalName);
            }

        }
        /// <summary>
        /// Removes the link only if its lowercased name is among the known links. Delete errors are
        /// ignored.
        /// </summary>
        internal void RemoveReparsePoint(string LocalName)
        {
            if (Settings.FollowReparsePoints == false)
                return;

            if (FL1.ReparsePointList.Contains(LocalName.ToLower()))
            {
                try
                {
                    JunctionPointUtils.JunctionPoint.Delete(Settings.SearchPath1 + LocalName);
                }
                catch
                {
                    // this can fail if there is nothing to delete.
                }
            }
        }

        /// <summary>
        /// Treats the first three characters of the sync path as the drive root, for example "C:\".
        /// Any drive that is not NTFS, and any failure such as a path that is too short or an
        /// unreadable drive, turns off link following in the settings and gives false.
        /// </summary>
        internal bool CheckNTFS()
        {
            try
            {
                string compS = Settings.SearchPath1.Substring(0, 3);
                if (String.IsNullOrEmpty(compS))
                {
                    Settings.FollowReparsePoints = false;
                    return false;
                }

                System.IO.DriveInfo di = new System.IO.DriveInfo(compS);

                if (di.DriveFormat != "NTFS")
                {
                    Settings.FollowReparsePoints = false;
                    return false;
                }
                return true;
            }
            catch (System.Exception )
            {
                Settings.FollowReparsePoints = false;
                return false;
            }
        }
        #endregion //dynamic symlink

        #region network utilities
        /// <summary>
        /// Delegates to PathIsNetworkPath with the path unchanged.
        /// </summary>
        internal bool CheckNetworkPath(string Path)
        {
            return PathIsNetworkPath(Path);
        }
        #endregion

     #region updater utility routines
        /// <summary>
        /// Does nothing while the settings form has not been created. An exception from a form
        /// closed during an updater callback is swallowed.
        /// </summary>
        internal void SetUpdateButtonText(string Text)
        {
            if (SettingsForm1 == null)
                return;
            try
            {
                SettingsForm1.labUpdateStatus.Text = Text;
            }
            catch (System.Exception) //if closed out during callback
            {
            }
        }
        /// <summary>
        /// Writes the same status label as SetUpdateButtonText and also logs the text. Errors are
        /// ignored in the same way.
        /// </summary>
        internal void SetUpdateText(string Text)
        {
         if (SettingsForm1 == null)
                return;
            try
            {
                SettingsForm1.labUpdateStatus.Text = Text;
                UpdateLogEvent("SetUpateText: " + Text);
            }
            catch (System.Exception) //if closed out during callback
            {
            }
        }
        #endregion
   
        /// <summary>
        /// Each updater handler calls SetUpdateButtonText and then SetUpdateText. Both write the
        /// same label, so the label ends up with the status message, and only that message is
        /// logged.
        /// </summary>
        private void automaticUpdater1_Cancelled(object sender, EventArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CheckForUpdatesMenu);
            SetUpdateText("Update cancelled");
        }

        /// <summary>
        /// Before a check, the caption becomes the cancel-checking entry and the status reads
        /// "Checking for updates...".
        /// </summary>
        private void automaticUpdater1_BeforeChecking(object sender, BeforeArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CancelCheckingMenu);
            SetUpdateText("Checking for updates...");
        }

        /// <summary>
        /// Before a download, the caption becomes the cancel-updating entry and the download is
        /// announced.
        /// </summary>
        private void automaticUpdater1_BeforeDownloading(object sender, BeforeArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.CancelUpdatingMenu);
            SetUpdateText("Downloading update ...");
        }

        /// <summary>
        /// When an update is found, the caption becomes the download entry and the status reports
        /// that an update is available.
        /// </summary>
        private void automaticUpdater1_UpdateAvailable(object sender, EventArgs e)
        {
            SetUpdateButtonText(automaticUpdater1.Translation.DownloadUpdateMenu);
            SetUpdateText("Update is available");
        }
    }
}
