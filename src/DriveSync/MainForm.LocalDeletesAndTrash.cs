/*
 * Mirrors local file and folder deletions onto Google Drive, rewrites cached paths after a rename,
 * wipes the Drive trash and keeps a snapshot of the file list. ProcessLocalDeletes takes the paths
 * the folder monitor reported as deleted and rebases them through the reparse-point table. It
 * widens deleted folders to the cached Drive entries beneath them, deletes the Drive entries whose
 * files are gone from disk, and only then removes those entries from FileList.DocFileInfo. On
 * network errors or a user stop it requeues the remaining paths and rethrows. Most methods share
 * FileList.DocFileInfo, the IsEnabled stop flag and the Logger2 progress window.
 */
using Alphaleonis.Win32.Filesystem;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Download;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.GData.Client;
using Google.GData.Client.ResumableUpload;
using Google.GData.Contacts;
using Google.GData.Documents;
using IWshRuntimeLibrary;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DriveSync
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        //Alphaleonis is a wrapper library which extends the file list length from 256 to 32,767 chars

        internal void UpdateEntry(DocFileEntry entry, string strNewTitle)
        {
            // Rewrites the entry in place for a new relative path. Note and DisplayName take the
            // lowercased title and Owner the lowercased title without its extension. Revision is
            // the hash of the parent path in its given casing, Path keeps the original casing, and
            // IsConverted and IsPending are cleared.
            entry.Note = strNewTitle.ToLower();
            string strTemp = GetPathWithoutExtension(strNewTitle.ToLower());
            entry.Owner = strTemp;
            strTemp = GetParentPath(strNewTitle);
            entry.Revision = strTemp.GetHashCode();
            entry.DisplayName = strNewTitle.ToLower();
            entry.Path = strNewTitle;
            entry.IsConverted = false;
            entry.IsPending = false;
        }

        void ProcessLocalDeletes()
        {
            string name = "";
            string strmessage = "";
            int counter = 0;
            // Reset before the settings check, so IsSorted is false even when local deletes are
            // disabled; only a probable network drop during a delete sets it true.
            IsSorted = false;
            if (!(Settings.HandleLocalDeletes)) // handle deletes
            {
                return;
            }

            // Both lists are form fields rebuilt from scratch on each run; excludedFolders holds
            // lowercased full paths from here on.
            excludedFolders.Clear();
            DeletedEntries.Clear();
            foreach (string deletedPath in FolderMonitor.DeletedPaths)
            {
                string lowerPath = deletedPath.ToLower();

                //if the file that is about to be deleted has a base path that is in the reparse point table the rebase the deleted onto the target base

                foreach (var item in localFileList.ReparsePointPairs)
                {
                    // The match is case-insensitive, but Replace is case-sensitive and works on
                    // deletedPath as reported. The rebase therefore only changes the path where
                    // the casing of TargetPath matches, and a later matching pair overwrites an
                    // earlier result.
                    if (lowerPath.StartsWith(item.TargetPath.ToLower()))
                    {
                        lowerPath = deletedPath.Replace(item.TargetPath, item.LinkPath);
                    }
                }

                excludedFolders.Add((lowerPath).ToLower());
            }

            State.ClearDeleteHistory();


            int z = 0;
            int v = 0;
            //Create a list of all locally deleted files and folders which we can use to compare to the Google deleted ones
            var SourceTable = new List<string>();
            var TargetTable = new List<DocFileEntry>();
            var KeptTable = new List<string>();
            for (z = 0; z <= excludedFolders.Count - 1; z++) // BASEPATH SEARCH
            {
                //Handles the situation when a folder is removed on Google
                //we get the parents first, then the child objects.
                //To solve this we need to identify if the folder we are deleting 
                //is the parent of any other Google objects that have not yet been included in the delete list
                //as these will be processed after the parent has been deleted.
                string folderPath = excludedFolders[z].ToLower() + "\\";

                // Folder entries carry a trailing backslash, so the deleted path plus "\\" is
                // compared with SearchPath1 plus the entry's DisplayName, or its Path when
                // DisplayName is empty.
                for (v = 0; v <= FileList.DocFileInfo.Count - 1; v++)
                {
                    string fullPath;
                    fullPath = (Settings.SearchPath1 + FileList.DocFileInfo[v].Path).ToLower();
                    if (!string.IsNullOrEmpty(FileList.DocFileInfo[v].DisplayName))
                    {
                        fullPath = (Settings.SearchPath1 + FileList.DocFileInfo[v].DisplayName).ToLower();
                    }
                    var parentPath = FileList.DocFileInfo[v].Path.ToLower();
                    if (folderPath == fullPath)
                    {
                        // Remembering the folder's own Path lets the delete pass below skip the
                        // encrypted-extension lookup for this folder.
                        KeptTable.Add(FileList.DocFileInfo[v].Path.ToLower());
                        if (v < FileList.DocFileInfo.Count - 1)
                        {
                            v += 1;
                        }
                        // Relies on every entry under a folder directly following it in
                        // FileList.DocFileInfo. For example, with "a\", "a\x.txt", "a\b\", "b.txt"
                        // and "a\" deleted, the loop collects "a\x.txt" and "a\b\" and stops at
                        // "b.txt".
                        while (FileList.DocFileInfo[v].Path.ToLower().StartsWith(parentPath) & v < FileList.DocFileInfo.Count)
                        {
                            string childPath = (Settings.SearchPath1 + FileList.DocFileInfo[v].Path).ToLower();
                            if (!string.IsNullOrEmpty(FileList.DocFileInfo[v].DisplayName))
                            {
                                childPath = (Settings.SearchPath1 + FileList.DocFileInfo[v].DisplayName).ToLower();
                            }
                            // Children are stored as lowercased full paths, the same form as
                            // excludedFolders, so the Contains check below can compare them
                            // directly.
                            SourceTable.Add(childPath);
                            if (v >= FileList.DocFileInfo.Count - 1)
                            {
                                break;
                            }
                            v += 1;
                        }

                        // Only the first matching folder entry is expanded for each deleted path.
                        break;
                    }
                }
            }
            foreach (var item in SourceTable)
            {
                // Children are appended after the reported paths, so each parent folder is handled
                // before the entries beneath it, and a child that was already reported is not
                // added twice.
                if (!excludedFolders.Contains(item))
                {
                    excludedFolders.Add(item);
                    AppendText("deleting instead of moving: " + item);
                }
            }


            try
            {
                // Does the file still exist locally?  If so, don't delete it on Google.

                for (z = 0; z < excludedFolders.Count; z++) 
                {
                    var deletePath = excludedFolders[z];

                    if (!(Alphaleonis.Win32.Filesystem.File.Exists(deletePath)))
                    {
                        if (!(Alphaleonis.Win32.Filesystem.Directory.Exists(deletePath)))
                        {
                            AppendText("attempting delete on Google, searching:" + deletePath);
                            // counter counts paths that are gone from disk; a non-zero count later
                            // triggers the hash database cleanup.
                            counter += 1;

                            // z indexes excludedFolders, including paths skipped because they
                            // still exist, so the message pump runs on every fifteenth index
                            // rather than every fifteenth delete.
                            if (z % 15 == 0)
                            {
                                Thread.Sleep(10); // occasionally sleep
                                Application.DoEvents();
                                Thread.Sleep(10);
                            }

                            // Gives the path relative to the sync root, e.g. SearchPath1
                            // "c:\sync\" and "c:\sync\docs\a.txt" give "docs\a.txt". A path
                            // shorter than SearchPath1 makes Remove throw, and the outer catch
                            // hands that to LowLevelExceptionHandler.
                            name = deletePath.Remove(0, Settings.SearchPath1.Length).ToLower();

                            bool IsEncrypted = false;


                            // The non-short-circuit & always calls ShouldEncrypt; a folder matched
                            // in the first pass keeps its plain name because KeptTable holds it
                            // with a trailing backslash.
                            if ((ShouldEncrypt(name)) & (!KeptTable.Contains(name + "\\")))
                            {
                                name = AddEncryptedExtension(name);
                                IsEncrypted = true;
                                AppendText(" searching for encrypted file " + name);
                            }

                            // entryCount is read once, which holds because nothing is removed from
                            // the list inside the loop; removals wait in TargetTable.
                            for (int entryCount = FileList.DocFileInfo.Count, R = 0; R <= entryCount - 1; R++)
                            {
                                // A true IsEnabled here means the sync was stopped. The "User
                                // Pause" message is what the outer catch recognises to requeue the
                                // paths and rethrow.
                                if (IsEnabled)
                                {
                                    throw new Exception("User Pause");
                                }

                                DocFileEntry entry = FileList.DocFileInfo[R];
                                // Entries already marked deleted are skipped, so a path listed
                                // twice cannot delete the same Drive entry twice.
                                if (entry.SyncStatus != "deleted")
                                {
                                    var specificPath = entry.Path;
                                    if (!String.IsNullOrEmpty(entry.DisplayName))
                                    {
                                        specificPath = entry.DisplayName;

                                        // The suffix is appended only when it is missing, so
                                        // stored names with or without the encrypted extension
                                        // both compare equal to an encrypted name.
                                        if (IsEncrypted & (!specificPath.EndsWith(EncryptedExtension)))
                                        {
                                            specificPath = AddEncryptedExtension(entry.DisplayName);
                                        }
                                    }
                                    else if (IsEncrypted)
                                    {
                                        specificPath = AddEncryptedExtension(entry.Path);
                                    }

                                    // The trailing backslash is trimmed so folder entries compare
                                    // with name, which has none. There is no break after a match,
                                    // so every entry with this path is deleted.
                                    if ((specificPath.TrimEnd(new[] { '\\' }).ToLower() == name))
                                    {
                                        AppendText("  Delete - found matching GDoc:" + entry.Path);
                                        DeletionFound = true;
                                        strmessage = "";
                                        if (excludedFolders.Count > 1)
                                            strmessage = "\r\n (" + (z + 1) + " of " + excludedFolders.Count + " possible deletions)";
                                        Logger2.SetMessage(" Mirroring delete or move: " + entry.Path + strmessage);
                                        try
                                        {
                                            // When CanDelete is true the entry is recorded in
                                            // DeletedEntries, deleted with wipe off, and marked
                                            // deleted whatever DeleteFile returns. Otherwise
                                            // WipeOnDelete is honoured and the entry is marked
                                            // only when DeleteFile returns true.
                                            if (CanDelete(entry.DisplayName))
                                            {
                                                DeletedEntries.Add(entry);
                                                var deleted = Drive.DeleteFile(entry.Path, entry.ResourceId, false);

                                                entry.SyncStatus = "deleted";
                                            }
                                            else if (Drive.DeleteFile(entry.Path, entry.ResourceId, Settings.WipeOnDelete))
                                            {
                                                entry.SyncStatus = "deleted";
                                            }
                                        }
                                        catch (Exception ex20)
                                        {
                                            try
                                            {
                                                // Exactly one retry, using the WipeOnDelete setting
                                                // even when the first attempt used the CanDelete
                                                // branch.
                                                AppendText("First chance exception during delete, retrying. Message: " + ex20.Message);
                                                if (Drive.DeleteFile(entry.Path, entry.ResourceId, Settings.WipeOnDelete))
                                                {
                                                    entry.SyncStatus = "deleted";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // A network-looking failure sets IsSorted and goes
                                                // to the outer catch, which requeues the paths. Any
                                                // other failure is logged, the entry stays unmarked
                                                // and the scan moves on.
                                                if ((ex.Message.Contains("Execution of request failed")) | (ex.Message.Contains("not be resolved")) | (ex.Message.Contains("timed out")))
                                                {
                                                    AppendText("Probable network disconnection during delete - will try again later");
                                                    IsSorted = true;
                                                    throw ex;
                                                }
                                                LowLevelExceptionHandler(1, ex, "Google Server error deleting file:" + name);
                                            }
                                        }
                                    }

                                    if (entry.SyncStatus == "deleted")
                                    {
                                        // Only entries marked in this pass reach here, because the
                                        // block sits inside the check for not-yet-deleted entries;
                                        // with the changes feed active each one also adds one to
                                        // BytesTotal.
                                        TargetTable.Add(entry);
                                        if ((Settings.UseChangesFeed & (ChangesFeedActive)))
                                        {
                                            BytesTotal += 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                



                // The hash database is pruned and saved only when at least one path was missing
                // from disk.
                if (counter > 0)
                {
                    var oNextAt = FileHashDb.RemoveMissingFiles(0);
                    SaveHashDb();
                }

                foreach (var entry in TargetTable)
                {
                    // Removing after the scan keeps the indices used above valid. On an exception
                    // these removals are skipped, but the entries keep their "deleted" status and
                    // are ignored by a later run.
                    var removed = FileList.DocFileInfo.Remove(entry);
                }

            }
            catch (Exception ex0all)
            {
                if ((ex0all.Message.Contains("Execution of request failed")) | (ex0all.Message.Contains("User Pause")) | (ex0all.Message.Contains("not be resolved")) | ex0all.Message.Contains("timed out"))
                {
                    // The whole excludedFolders list is handed back to the monitor along with the
                    // index z that the scan had reached.
                    FolderMonitor.AppendDeletedPaths(excludedFolders, z);
                    //these may be parents of others - re queue the delete list.
                    
                    // throw a wrench into the works to cause the delete thread to error out and retry
                    if (ex0all.Message.Contains("User Pause"))
                    {
                        throw ex0all;
                    }
                            
                    // Any network-type message is rethrown as "Execution of request failed", so
                    // the caller sees either that message or "User Pause".
                    throw new Exception("Execution of request failed");
                    
                }
                else
                {
                    // Other errors are logged and swallowed, and nothing is requeued.
                    LowLevelExceptionHandler(1, ex0all, "Deleting file on Google name:" + name);
                }
            }
        }

        /// <summary>
        /// Renames a contiguous run of entries from searchStart whose Path starts with oldPath,
        /// ignoring case. For example, oldPath "docs\a\" and NewPath "docs\b\" turn "Docs\A\x.txt"
        /// into "docs\b\x.txt", keeping the casing of the tail.
        /// </summary>
        internal void RenamePathPrefix(string oldPath, string NewPath, int searchStart)
        {
            string oldpathl = oldPath.ToLower();
            int z = searchStart;
            while (z < FileList.DocFileInfo.Count)
            {
                DocFileEntry entry = FileList.DocFileInfo[z];

                if (entry.Path.ToLower().StartsWith(oldpathl) | entry.Path.ToLower() == oldpathl)
                {
                    var NewTitle = NewPath + entry.Path.Substring(oldpathl.Length);
                    UpdateEntry(entry, NewTitle);
                    FileList.DocFileInfo[z] = entry;
                }
                else
                {
                    // Stops at the first entry outside the prefix, so entries under oldPath must
                    // sit together starting at searchStart; later ones are left unchanged.
                    break;
                    //This search is completed!
                }

                z += 1;
            }
        }

        /// <summary>
        /// oldfilesonly is an age threshold in days. Zero asks for confirmation and wipes every
        /// trash item, while a positive value wipes only items last written more than that many
        /// days ago.
        /// </summary>
        internal void WipeTrash(int oldfilesonly)
        {
            bool IsUserCancelled = false;
            try
            {
                if ((oldfilesonly == 0))
                {
                    if (MessageBox.Show("Are you sure you want to wipe your trash on Google Drive?" + Environment.NewLine + "This method is much slower than the web based 'Empty trash' but works for all your files. Try the web method first.", "Wipe Trash?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }
                }


                // These checks run before IsUserCancelled is set, so their early returns skip the
                // restoring block in finally. The unconditional part of finally still runs for
                // them.
                if ((Drive.IsWipingTrash))
                {
                    DialogResult busyResult = MessageBox.Show("Already wiping trash", "Pelmetro Already Busy");
                    return;
                }

                if ((IsSearching | !IsEnabled))
                {
                    DialogResult syncingResult = MessageBox.Show("Pelmetro is busy syncing or in sync mode, please pause the sync before wiping trash.", "Pelmetro Already Busy");
                    return;
                }
                // Set once all checks have passed; it tells finally that the sync state was
                // changed here and must be restored.
                IsUserCancelled = true;

                Logger2.ResetProgress();
                UpdateStatusDisplay();
                // The cached list and change detector are cleared before wiping and again in
                // finally, so no entries gathered before or during the wipe remain.
                FileList.ClearFileEntries();
                ChangeDetector.Reset();
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
                Drive.IsWipingTrash = true;
                Logger2.Show();
                Logger2.BringToFront();
                Logger2.SetCaption("Querying Google Trashbin");
                if (oldfilesonly > 0)
                {
                    Logger2.SetCaption("Querying Google Trashbin for Old Trash");
                }
                Logger2.SetMessage("This may take a while...");
                Logger2.SetButtonText("&Stop");

                // From here on, IsEnabled turning true is the stop request that the loop below
                // checks for.
                IsEnabled = false; // USER PAUSE
                Logger2.SetProgress(2, 0);
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
                // Fills Drive.TrashItems, which the rest of the method reads.
                Drive.FetchTrashList();
                IsPaused = false;
                Logger2.SetCaption("Wiping files");
                Logger2.SetButtonText("&Stop");
                Logger2.ShowProgress();
                UpdateStatusDisplay();

                // z starts at 1 and rises only when an item is wiped, so the number wiped is z -
                // 1.
                int z=1;

                
                if (Drive.TrashItems.Count > 0)
                {
                    AppendText("New Google deletions");
                    foreach (DriveService.PendingUpload trashItem in Drive.TrashItems)
                    {
                        if (IsEnabled)
                        {
                            // The stop is caught by this method's own catch and logged as an
                            // error; finally then restores the sync state.
                            throw new Exception("User Pause");
                        }
                        Logger2.SetCaption("Wiping Trash");
                        if (oldfilesonly > 0)
                        {
                            Logger2.SetCaption("Wiping Trash older than " + oldfilesonly.ToString() + " days");
                        }

                        // With 0 days any item written before now qualifies; with 30, only items
                        // last written more than 30 days ago are wiped.
                        if (trashItem.LastWriteTime < (System.DateTime.Now).AddDays(-1 * oldfilesonly))
                        {
                            AppendText(" GDel: " + trashItem.OriginalTitle);
                            Logger2.SetMessage("Wiping " + trashItem.OriginalTitle + Environment.NewLine + " trash file " + z + " of " + Drive.TrashItems.Count + " possible");
                            z += 1;
                            try
                            {
                                Drive.DeleteFile(trashItem.ResourceId, true);
                            }
                            catch (Exception ex)
                            {
                                // 404, 500 and 400 responses are logged at level 0 and the item is
                                // skipped. Any other error ends the whole wipe through the catch
                                // below.
                                if (ex.Message.Contains("404"))
                                {
                                    LowLevelExceptionHandler(0, ex, "Trash item " + trashItem.OriginalTitle + " not found. Ignoring");
                                }
                                else if (ex.Message.Contains("500"))
                                {
                                    LowLevelExceptionHandler(0, ex, "Trash item " + trashItem.OriginalTitle + " Google Server Error (500). Skipping file");
                                }
                                else if (ex.Message.Contains("400"))
                                {
                                    LowLevelExceptionHandler(0, ex, "Trash item " + trashItem.OriginalTitle + " Google Server Error (400). Skipping file");
                                }
                                else
                                {
                                    throw ex;
                                }
                            }

                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(10);


                        }

                        // Count is non-zero inside this branch, so the division is safe. The
                        // percentage follows the wiped counter rather than the loop position; e.g.
                        // 10 items with 4 wiped so far give z 5, so 50.
                        Logger2.SetProgress(3, (100 * z / Drive.TrashItems.Count));  
                        //Progress bar update
                        if (z % 33 == 0)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(10);
                        }
                    }
                    // Removes the starting offset of 1 so the message reports the number of items
                    // actually wiped.
                    z -= 1;
                    string zout = String.Format("{0} of {1} Google files and folders wiped", z, Drive.TrashItems.Count);
                    AppendText(zout);
                    Logger2.SetMessage(zout + Environment.NewLine + " You can now restart syncing");
                    Logger2.SetCaption("Wiping trash done");
                    Logger2.EndProgress();
                }
                else
                {
                    Logger2.SetMessage("Your trash is empty");
                    Logger2.SetCaption("Nothing to wipe");
                    Logger2.EndProgress();
                    AppendText("nothing new to list since " + Drive.DriveDeltaStart);
                }

                return;

            }
            catch (Exception ex)
            {
                LowLevelExceptionHandler(1, ex, "Error wiping trash");
                return;
            }
            finally
            {
                if (IsUserCancelled)
                {
                    // Restores the state changed at the start of the wipe and re-enables syncing,
                    // whether the wipe finished, failed or was stopped.
                    FileList.ClearFileEntries();
                    ChangeDetector.Reset();
                    ChangesFeedActive = false;
                    Logger2.SetButtonText("&Start");
                    IsEnabled = true;
                    Drive.IsWipingTrash = false;
                    IsPaused = false;
                }
                // These run on every exit, including the early returns after the confirmation and
                // busy checks.
                ChangesFeedActive = false;
                ChangeDetector.Reset();
                ConfirmDelete = true;
            }
        }

        /// <summary>
        /// Hands the previous snapshot to ProcessGoogleChanges, then stores a copy of the current
        /// FileList as the next snapshot. Under an active changes feed it does nothing unless
        /// forceRescan is set.
        /// </summary>
        private void SaveFileListSnapshot(bool bAlsoCheckin)
        {
            if ((Settings.UseChangesFeed & (ChangesFeedActive)) && (!forceRescan))
            {
                return;
            }

            if (State == null)
            {
                // Creates a monitor only when none exists yet, so State is not null from here on.
                State = new FolderMonitor();
            }

            if (ArchiveFileList.DocFileInfo != null)
            {
                if (ArchiveFileList.DocFileInfo.Count != 0)
                {
                    // ProcessGoogleChanges runs while ArchiveFileList still holds the previous
                    // snapshot, which is cleared only afterwards.
                    ProcessGoogleChanges(bAlsoCheckin);
                    ArchiveFileList.DocFileInfo.Clear();
                }
            }

            // new List copies the items into a separate list, so adding or removing entries in
            // FileList later does not change the archive.
            ArchiveFileList.DocFileInfo = new List<DocFileEntry>(FileList.DocFileInfo);
        }

        private void EmptyHandler()
        {
        }

        /// <summary>
        /// Clears IsMarked on every entry of the given list.
        /// </summary>
        private void ClearEntryFlags(LocalFileListGen.FileListSD fileList)
        {
            foreach (DocFileEntry entry in fileList.DocFileInfo)
            {
                entry.IsMarked = false;
            }
        }
    }
}
