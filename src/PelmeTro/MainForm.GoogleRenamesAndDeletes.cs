/*
 * Reconciles the Google file list (FileList) with a cached snapshot of the previous list to find
 * renames, deletions and edits made during a sync. It then mirrors those changes onto the local
 * folder under settings.SearchPath1. Unmatched snapshot entries can be checked one by one through
 * driveService before MirrorDeletes runs. A separate startup pass compares the last saved result
 * list with the local list so that changes made while the program was closed are handled. The
 * remaining methods do the local work: recycling or deleting paths, recording NTFS reparse points,
 * creating and removing folder links, and adding folders named in a command-line file.
 */
namespace PelmeTro
{

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;


    public partial class MainForm: Form
    {

        /// <summary>
        /// Pairs every current Google entry with snapshot entries and labels each snapshot entry as
        /// DelDupe (same path and size), Renamed (same checksum and resource ID), Orphan, or leaves
        /// it as older-1. Later steps treat the older-1 entries as deletion candidates. Pausing or
        /// a failed list check throws out of the method. The finally block still logs the end time,
        /// and in that case MirrorDeletes is not reached.
        /// </summary>
        private void FindGoogleRenamesAndDeletes(bool detectChanges)
        {
            LogElapsedTime("FindGoogleRenDel start");
            string cachedResourceId = "";
            DocumentDiffer differ = new DocumentDiffer(this);
            // Only when looking for edits made during the sync are the current list's synced flags
            // reset as well.
            if (detectChanges)
            {
                ClearSyncedFlags(FileList);
            }

            ClearSyncedFlags(cachedSnapshot);
            // deletedFiles is emptied here, so the mirror loop below only sees entries added
            // during this call.
            deletedFiles.Clear();
            // Every snapshot entry starts as older-1. An entry that no later step relabels keeps
            // this status and counts as a deletion candidate in the verification pass.
            foreach (var cachedEntry in cachedSnapshot.DocFileInfo)
            {
                cachedEntry.SyncStatus = "older-1";
            }

            try
            {
                bool matched = false;
                foreach (var current in FileList.DocFileInfo)
                {
                    // matched is reset for each current entry. Once a path match sets it, it stays
                    // true for the rest of the inner loop, so later snapshot entries are not
                    // tested as renames of this entry.
                    matched = false;
                    // The pause is checked once per current entry and aborts the whole pass by
                    // throwing.
                    if (userPaused)
                        throw new System.Exception("User Pause");
                    foreach (var cached in cachedSnapshot.DocFileInfo)
                    {
                        // A snapshot entry already paired with an earlier current entry is
                        // skipped, so each snapshot entry is claimed at most once.
                        if (!cached.Processed)
                        {
                            // Both size and path must be equal for a plain match. A file that kept
                            // its path but changed size falls through to the rename test below.
                            if (cached.Size == current.Size && cached.FilePath == current.FilePath)
                            {
                                matched = true;
                                if (detectChanges)
                                {
                                    // Only a newer modification time on Google counts as an edit.
                                    // An equal or older time marks the current entry as processed.
                                    if (current.Modified > cached.Modified)
                                    {
                                        // A newer folder entry is not treated as an edit. It is
                                        // only logged and marked processed.
                                        if (cached.IsFolder)
                                        {
                                            LogStatus("ignoring dupe folder: " + current.FilePath);
                                            current.Processed = true;
                                        }
                                        else if (cached.SyncStatus != "older-1C" & cached.SyncStatus != "merge-olderA")
                                        {
                                            // Reached when the snapshot status is neither older-1C
                                            // nor merge-olderA. The current entry is left
                                            // unprocessed and the snapshot entry is queued in
                                            // RemoteFileList, so the edit gets handled.
                                            LogStatus("Change detected during sync on Google to " + current.FilePath + " " + cached.SyncStatus);
                                            current.Processed = false;
                                            RemoteFileList.DocFileInfo.Add(cached);
                                        }
                                        else
                                        {
                                            // With either of those two statuses, the edit is only
                                            // logged, and the current entry's Processed flag is
                                            // left as it was.
                                            LogStatus("We changed " + current.FilePath + " " + cached.SyncStatus);
                                        }
                                    }
                                    else
                                        current.Processed = true;
                                }

                                // A read-only difference is copied to the local file, and
                                // HasUploads is raised even though no content changed.
                                if (current.ReadOnly != cached.ReadOnly)
                                {
                                    SetReadOnlyBit(settings.SearchPath1 + current.LocalPath, current.ReadOnly);
                                    HasUploads = true;
                                }

                                // Every path match, whatever happened with edits above, retires
                                // the snapshot entry as DelDupe so that it is neither deleted nor
                                // renamed.
                                cached.SyncStatus = "DelDupe";
                                cached.Processed = true;
                            }

                            if (!matched)
                            {
                                // A null resource ID is turned into an empty string before the
                                // comparison. As a result, a snapshot entry without an ID only
                                // matches a current entry whose ID is also an empty string.
                                if (cached.ResourceId != null)
                                {
                                    cachedResourceId = cached.ResourceId;
                                }
                                else
                                {
                                    cachedResourceId = "";
                                }

                                // Because | binds tighter than &&, the test reads (forceFullScan
                                // or equal checksums) and equal resource IDs. So during the
                                // offline pass, any entry with the same resource ID counts as a
                                // rename.
                                if (forceFullScan | cached.Checksum == current.Checksum && cachedResourceId == current.ResourceId)
                                {
                                    cached.SyncStatus = "Renamed";
                                    cached.Processed = true;
                                    // Without a local path, or with rename handling off, the entry
                                    // is still labelled Renamed and processed, but nothing is
                                    // moved on disk.
                                    if (settings.HandleGoogleRenames & !string.IsNullOrEmpty(cached.LocalPath))
                                    {
                                        // Since & binds tighter than |, the parent check runs when
                                        // the entry moved from a subfolder to the root, or when
                                        // IsProperSuffix holds for the two paths.
                                        if (cached.FilePath.Contains("\\") & !current.FilePath.Contains("\\") | IsProperSuffix(cached.FilePath, current.FilePath))
                                        {
                                            // orphanDetected is cleared before the parent check,
                                            // so only a value set during this check leads to the
                                            // Orphan branch.
                                            orphanDetected = false;
                                            bool parentsOk = driveService.CheckParentFolders(current.ResourceId);
                                            if (orphanDetected)
                                            {
                                                orphanDetected = false;
                                                cached.SyncStatus = "Orphan";
                                                ReportError(0, new System.Exception("Google server orphan folder detected."), "Google deleted folder but moved contents to root, for:" + current.FilePath);
                                                // continue moves to the next snapshot entry and
                                                // skips MirrorRename. The entry stays processed as
                                                // Orphan, so it is neither renamed nor deleted.
                                                continue;
                                            }
                                            else if (!parentsOk)
                                            {
                                                ReportError(0, new System.Exception("Google server errors detected"), "Google deleted folder but moved contents to root, for:" + current.FilePath);
                                                continue;
                                            }
                                        }

                                        // MirrorRename receives the old snapshot entry and the new
                                        // current entry after all checks have passed.
                                        MirrorRename(cached, current);
                                    }
                                }
                            }
                        }
                    }
                }

                if (settings.HandleGoogleDeletes)
                {
                    // A pending settings reload does not stop this block. It only logs, and it
                    // later makes IsIgnoredFile exclude every entry from verification.
                    if (ReloadSettingsPending){
                        LogStatus("-IsFileReallyDeleted skipped as UserJustChangedFoldersToIgnore");
                    }

                    foreach (var deleted in deletedFiles)
                    {
                        statusReporter.SetDetailsText("Mirroring Google delete on " + deleted.FilePath);
                        driveService.MirrorDelete(deleted.FilePath, deleted.ResourceId, settings.WipeOnDelete);
                        // Each mirrored deletion is also taken out of the current list, so later
                        // code no longer sees the file.
                        FileList.DocFileInfo.Remove(deleted);
                    }

                    {
                        int state = 0;
                        // Per-file verification runs only when the bypass setting is on and no
                        // settings reload is pending. Otherwise the older-1 entries go to
                        // MirrorDeletes without a check.
                        if (settings.ByPassGoogleDocListIncompleteBug & !ReloadSettingsPending)
                        {
                            foreach (var entry in cachedSnapshot.DocFileInfo)
                            {
                                // The pause is checked before each server call, because each entry
                                // can mean one request.
                                if (userPaused)
                                    throw new System.Exception("User Pause");
                                // Only entries that the matching pass left unlabelled are
                                // verified.
                                if (entry.SyncStatus != "DelDupe" & entry.SyncStatus != "Renamed" & entry.SyncStatus != "Orphan")
                                {
                                    // Folders, ignored roots, root files (when those are ignored)
                                    // and ignored local paths are not sent to the server here.
                                    if (!IsIgnoredFile(entry) && !IsIgnoredPath(entry) && !entry.IsFolder)
                                    {
                                        string resourceId = "";
                                        resourceId = entry.ResourceId;
                                        // Without a resource ID there is nothing to ask the server
                                        // about. The entry is logged and keeps its older-1 status.
                                        if (string.IsNullOrEmpty(resourceId))
                                        {
                                            LogStatus("-IsFileReallyDeleted ResId is null for " + entry.FilePath);
                                        }
                                        else
                                        {
                                            statusReporter.SetDetailsText("Verifying change: " + entry.FilePath);
                                            // The returned value picks the new status. A value not
                                            // tested below (for example 5) leaves the entry as
                                            // older-1.
                                            state = driveService.GetDeletionState(resourceId);
                                            if (state == 1)
                                            {
                                                entry.SyncStatus = "reallyTrashed";
                                                LogStatus("-IsFileReallyDeleted isTrashed for " + entry.FilePath);
                                            }

                                            if (state == 2)
                                            {
                                                entry.SyncStatus = "reallyWiped";
                                                LogStatus("-IsFileReallyDeleted isWiped for " + entry.FilePath);
                                            }

                                            if (state == 3)
                                            {
                                                entry.SyncStatus = "reallyTrashedIgnoreList";
                                                LogStatus("-IsFileReallyDeleted is moved to ignore list, deleting it locally" + entry.FilePath);
                                                ReloadSettingsPending = true;
                                                // Value 3 sets ReloadSettingsPending and stops the
                                                // verification loop at once. Entries not yet checked
                                                // keep older-1 when MirrorDeletes runs.
                                                break;
                                            }

                                            // Value 6 deletes the local copy only if the
                                            // folder-bug bypass is set. Otherwise the entry is
                                            // kept as DelDupe and an error is reported.
                                            if (state == 6)
                                            {
                                                if (settings.BypassGoogleFolderDeleteBug)
                                                {
                                                    entry.SyncStatus = "reallyTrashed";
                                                    LogStatus("Google Drive deleted a collection, but moved contents to root, so Deleting " + entry.FilePath);
                                                }
                                                else
                                                {
                                                    entry.SyncStatus = "DelDupe";
                                                    System.Exception ex = new System.Exception("Pelmetro detected Google folder error");
                                                    ReportError(0, ex, "Google Drive deleted folder, but it moved folder contents (" + entry.FilePath + ") to root folder.");
                                                }
                                            }

                                            // Value 4 is split by ownership: an entry not owned by
                                            // us is trashed locally, and an owned one is kept as
                                            // DelDupe.
                                            if (state == 4 & !entry.OwnedByMe)
                                            {
                                                entry.SyncStatus = "reallyTrashed";
                                                LogStatus("-IsFileReallyDeleted file not owned by us, cannot wipe on Google: " + entry.FilePath);
                                            }

                                            if (state == 4 & entry.OwnedByMe)
                                            {
                                                entry.SyncStatus = "DelDupe";
                                                LogStatus("-IsFileReallyDeleted saved from being deleted: " + entry.FilePath);
                                                if (settings.DetectBadGoogleFileList)
                                                {
                                                    // With list checking on, the random hashes are reset
                                                    // and the throw abandons this pass before
                                                    // MirrorDeletes runs, so nothing from this list is
                                                    // deleted.
                                                    ProgressTracker.InitializeRandomHashes();
                                                    throw new System.Exception("Possible Google Drive List Server error detected, inconsistent values in file list, or file permissions issue, file may have been unshared." + "Restarting sync in a few seconds to prevent data loss or duplicate files." + "Suspect del file: " + entry.FilePath);
                                                }
                                            }

                                            // Value 0 also keeps the file. With list checking on,
                                            // it aborts the pass in the same way as an owned entry
                                            // with value 4.
                                            if (state == 0)
                                            {
                                                entry.SyncStatus = "DelDupe";
                                                LogStatus("-IsFileReallyDeleted saved from being deleted: " + entry.FilePath);
                                                if (settings.DetectBadGoogleFileList)
                                                {
                                                    ProgressTracker.InitializeRandomHashes();
                                                    throw new System.Exception("Possible Google Drive List Server error detected, inconsistent values in file list." + "Restarting sync in a few seconds to prevent data loss or duplicate files." + "Suspect del file: " + entry.FilePath);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // MirrorDeletes receives the whole snapshot with the statuses set above,
                        // including entries that were never verified.
                        MirrorDeletes(cachedSnapshot.DocFileInfo);
                    }
                }
            }
            finally
            {
                LogElapsedTime("FindGoogleRenDel end");
            }

        }

        /// <summary>
        /// The argument is lowercased and extended with _dupe, then compared by a linear scan
        /// against each candidate's DupeKey. For example, Docs\A.txt becomes docs\a.txt_dupe. A
        /// match needs the stored key in that exact lowercase form.
        /// </summary>
        private bool HasDuplicateEntry(string filePath)
        {
            string dupeKey = filePath.ToLower() + "_dupe";
            foreach (var entry in duplicateCandidates)
            {
                if (entry.DupeKey == dupeKey)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true for every entry while a settings reload is pending. Otherwise a path
        /// matches an ignored root folder when it starts with that folder plus a backslash,
        /// compared case-insensitively. So Photos covers photos\a.jpg but not photos2\a.jpg.
        /// </summary>
        private bool IsIgnoredFile(DocFileEntry entry)
        {
            if (ReloadSettingsPending){
                return true;
            }

            string prefix, path;
            path = entry.FilePath.ToLower();
            // When RootFoldersToIgnore is null, the method returns before the root-file rule, so
            // IgnoreRootFiles has no effect in that case.
            if (settings.RootFoldersToIgnore == null)
                return false;
            foreach (var folder in settings.RootFoldersToIgnore)
            {
                prefix = folder.ToLower() + "\\";
                if (path.StartsWith(prefix)) return true;
            }

            // A root file is any non-folder whose path has no backslash.
            if (settings.IgnoreRootFiles && entry.DocumentType != Google.Documents.Document.DocumentType.Folder && !path.Contains("\\"))
                return true;
            return false;
        }

        /// <summary>
        /// An entry with no local path counts as ignored. Otherwise the full local path, lowercased
        /// and without trailing backslashes, must equal an ignoredPaths item exactly. An item
        /// stored with a trailing backslash therefore never matches.
        /// </summary>
        private bool IsIgnoredPath(DocFileEntry entry)
        {
            if (entry.LocalPath == null)
                return true;
            string fullPath = settings.SearchPath1 + entry.LocalPath;
            fullPath = fullPath.ToLower();
            fullPath = fullPath.TrimEnd(new char[]{'\\'});
            foreach (var folder in ignoredPaths)
            {
                if (folder.ToLower() == fullPath)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Returns false only when the feature is off or has already run. In every other case it
        /// returns true, even when a user-name mismatch or an empty document list stopped the
        /// processing.
        /// </summary>
        private bool ProcessOfflineGoogleChanges()
        {
            if (!settings.HandleOfflineGoogleDelRens | offlineDelRensChecked){
                return false;
            }

            // A list saved under another Google account is not compared. The flag is set so that
            // the check is not repeated.
            if (ResultFileList.UserName != settings.GUserName)
            {
                LogStatus("Mismatch between Pelmetro (" + settings.GUserName + ") and data file FL3 (" + ResultFileList.UserName + ") user names. Offline Google deletions and renames will not be processed, as the accounts are different.");
                offlineDelRensChecked = true;
            }
            else if (driveService.DocListLoaded && driveService.DocumentCount == 0)
            {
                LogStatus("No documents found on Google.  Not doing local startup delete mirror.");
                offlineDelRensChecked = true;
            }

            if (settings.HandleOfflineGoogleDelRens & driveService.DocListLoaded & !offlineDelRensChecked)
            {
                LogStatus("Processing Google deletions and renames since last run (HandleOfflineGoogleDelRens)");
                DocumentDiffer differ = new DocumentDiffer(this);
                // The snapshot is loaded with a copy of the saved result list. Adding to or
                // removing from the snapshot leaves ResultFileList's own list unchanged, although
                // both lists hold the same entry objects.
                differ.Compare(localFileList, ResultFileList);
                cachedSnapshot.Reset();
                cachedSnapshot.DocFileInfo = new List<DocFileEntry>(ResultFileList.DocFileInfo);
                try
                {
                    // forceFullScan is raised only around CacheSnapshot and is always lowered in
                    // the finally block. The snapshot is then rebuilt from the current FileList,
                    // so later passes compare against Google's present state.
                    forceFullScan = true;
                    CacheSnapshot(false);
                }
                finally
                {
                    forceFullScan = false;
                    offlineDelRensChecked = true;
                    cachedSnapshot.Reset();
                    cachedSnapshot.DocFileInfo = new List<DocFileEntry>(FileList.DocFileInfo);
                }
            }

            return true;
        }

        /// <summary>
        /// In the .NET Framework, this attribute lets the catch below receive
        /// AccessViolationException, which would otherwise end the process.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]

        internal void RecycleOrDelete(string filePath)
        {
            try
            {
                // Paths with invalid characters or * or ? are reported and skipped.
                // SHFileOperation treats * and ? as wildcards, so such a path could match other
                // files.
                if (driveService.HasInvalidChars(filePath))
                {
                    ReportError(0, new System.Exception("Cannot recycle"), filePath + " contains invalid characters");
                    return;
                }

                if (filePath.Contains("*") | filePath.Contains("?"))
                {
                    ReportError(0, new System.Exception("Cannot recycle"), filePath + " contains invalid characters");
                    return;
                }

                // A path that is neither a file nor a folder is a silent no-op.
                if (!(Alphaleonis.Win32.Filesystem.File.Exists(filePath) | Alphaleonis.Win32.Filesystem.Directory.Exists(filePath)))
                {
                    return;
                }

                // The read-only bit is cleared first, so that a read-only file does not stop the
                // recycle.
                SetReadOnlyBit(filePath, false);
                SendToRecycleBin(filePath);
            }
            catch (System.Exception ex)
            {
                // DeleteLocalPath catches all of its own errors. Exceptions reaching here come
                // from the checks, SetReadOnlyBit and the recycle call above, and the listed
                // kinds fall back to a plain delete.
                if (ex.Message.Contains("DLL") || ex is AccessViolationException || ex is System.IO.IOException)
                {
                    LogStatus("System does not support 32bit recycling, or Long file name, deleting file " + filePath);
                    // DLL-related errors, access violations and IOExceptions, which include a
                    // failed or aborted recycle, fall back to a permanent delete. Any other
                    // exception is rethrown to the caller.
                    DeleteLocalPath(filePath);
                }
                else
                    throw;
            }
        }

        /// <summary>
        /// Native SHFILEOPSTRUCTW layout. The field order and the Unicode charset must match the
        /// shell struct, because the whole struct is passed by reference to SHFileOperationW.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private struct RecycleFileOpStruct
        {
            public IntPtr hwnd;
            public uint wFunc;
            public string pFrom;
            public string pTo;
            public ushort fFlags;
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        /// <summary>
        /// The Unicode entry point is bound explicitly, so long and non-ASCII paths are passed
        /// without conversion.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHFileOperationW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int RecycleFileOperation(ref RecycleFileOpStruct op);

        private static void SendToRecycleBin(string filePath)
        {
            // FO_DELETE with FOF_ALLOWUNDO | FOF_NOCONFIRMATION | FOF_SILENT | FOF_NOERRORUI.
            RecycleFileOpStruct op = new RecycleFileOpStruct();
            op.wFunc = 3;
            // pFrom is a list of paths ended by an extra null. A trailing backslash is trimmed so
            // that a folder path such as C:\x\ is passed as C:\x.
            op.pFrom = filePath.TrimEnd('\\') + "\0\0";
            op.fFlags = 0x40 | 0x10 | 0x4 | 0x400;
            int result = RecycleFileOperation(ref op);
            // A nonzero return or an aborted operation becomes an IOException, which
            // RecycleOrDelete turns into a permanent delete.
            if (result != 0 || op.fAnyOperationsAborted)
                throw new System.IO.IOException("Recycle failed with code " + result + " for " + filePath);
        }

        /// <summary>
        /// A folder is removed recursively. Any other path goes through the file delete, whose
        /// second argument lets AlphaFS remove read-only files. Failures only update the status
        /// label and are never rethrown.
        /// </summary>
        internal void DeleteLocalPath(string filePath)
        {
            try
            {
                if (Alphaleonis.Win32.Filesystem.Directory.Exists(filePath))
                {
                    Alphaleonis.Win32.Filesystem.Directory.Delete(filePath, true);
                }
                else
                {
                    Alphaleonis.Win32.Filesystem.File.Delete(filePath, true);
                }
            }
            catch (System.Exception ex)
            {
                UpdateStatusLabel("Local delete failed on file: " + filePath + ", " + ex.Message);
            }
        }


        /// <summary>
        /// Holds the PendingChanges lock and busy flag for the whole recycle. The finally block
        /// releases both even when RecycleOrDelete rethrows.
        /// </summary>
        internal void RecycleWithLock(string path)
        {
            try
            {
                PendingChanges.Lock();
                PendingChanges.SetBusy(true);
                RecycleOrDelete(path);
            }
            finally
            {
                PendingChanges.Unlock();
                PendingChanges.SetBusy(false);
            }
        }

        /// <summary>
        /// Rebuilds ReparsePointPairs from the reparse points found in the local scan, on NTFS
        /// drives only and only when following them is enabled. Each distinct target is added to
        /// PendingChanges.
        /// </summary>
        private void ScanReparsePoints()
        {
            if (!IsDriveNtfs())
                return;

            var targets = new List<string>();
            if (settings.FollowReparsePoints)
            {
                localFileList.ReparsePointPairs.Clear();
                foreach (var reparsePoint in localFileList.ReparsePointList)
                {
                    try
                    {
                        string target = "";
                        try
                        {
                            target = FileLinkChecker.GetTarget(settings.SearchPath1 + reparsePoint).ToLower();
                            // A link whose path is not an existing folder is turned into a
                            // FileNotFoundException. This is an IOException, so the inner catch
                            // below handles it.
                            if (!Alphaleonis.Win32.Filesystem.Directory.Exists((settings.SearchPath1 + reparsePoint).ToLower()))
                                throw new System.IO.FileNotFoundException();
                        }
                        catch (System.IO.IOException ioEx)
                        {
                            if (!string.IsNullOrEmpty(ioEx.Message))
                            {
                                // Hidden or system links are skipped, whether the error message
                                // says so or the attributes show it. Any other IOException is
                                // rethrown to the outer handler for this link.
                                if (ioEx.Message.Contains("hidden") | ioEx.Message.Contains("system"))
                                {
                                    UpdateStatusLabel("Folder ignored: " + ioEx.Message);
                                    continue;
                                }
                                else if ((Alphaleonis.Win32.Filesystem.File.GetAttributes(settings.SearchPath1 + reparsePoint) & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden | (Alphaleonis.Win32.Filesystem.File.GetAttributes(settings.SearchPath1 + reparsePoint) & System.IO.FileAttributes.System) == System.IO.FileAttributes.System)
                                {
                                    UpdateStatusLabel("Hidden or System Junction folder " + settings.SearchPath1 + reparsePoint + ", ignored: " + ioEx.Message);
                                    continue;
                                }
                                else
                                    throw ioEx;
                            }
                        }

                        if (targets != null)
                        {
                            // Targets are compared in lowercase. The first link to a target wins,
                            // and later links to the same target are only logged.
                            if (targets.Contains(target))
                            {
                                LogStatus("Reparse duplicate target ignored: " + reparsePoint + " = " + target);
                            }
                            else
                            {
                                LogStatus("Reparse: " + reparsePoint + " = " + target);
                                PendingChanges.AddPath(target);
                                targets.Add(target);
                                LocalFileListGen.FileListSD.ReparsePointPair pair = new LocalFileListGen.FileListSD.ReparsePointPair();
                                pair.LinkPath = settings.SearchPath1 + reparsePoint;
                                pair.TargetPath = target;
                                localFileList.ReparsePointPairs.Add(pair);
                            }
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        // An IOException on a link whose name starts with My or my ends the whole
                        // scan without a report. Other failures are reported, and the loop moves
                        // on to the next link.
                        if (reparsePoint.StartsWith("My") | reparsePoint.StartsWith("my"))
                        {
                            return;
                        }

                        ReportError(0, ex, "Symlink error on " + reparsePoint + ". Access may be denied. You may not have rights to read this folder.");
                    }
                    catch (System.Exception ex)
                    {
                        ReportError(0, ex, "General Symlink error on " + reparsePoint);
                    }
                }
            }
        }

        /// <summary>
        /// Creates either a directory symbolic link or a junction at SearchPath1 plus linkPath.
        /// Failures are reported at level 1.
        /// </summary>
        internal void CreateFolderLink(string linkPath, string targetPath, bool useSymbolicLink)
        {
            if (!settings.FollowReparsePoints)
                return;


            try
            {
                if (useSymbolicLink)
                {
                    Alphaleonis.Win32.Filesystem.File.CreateSymbolicLink(settings.SearchPath1 + linkPath, targetPath, Alphaleonis.Win32.Filesystem.SymbolicLinkTarget.Directory);
                }
                else
                {
                    FileLinkChecker.CreateJunction(settings.SearchPath1 + linkPath, targetPath, true);
                }
            }
            catch (System.Exception ex)
            {
                ReportError(1, ex, "Error creating link to folder " + targetPath + " in " + settings.SearchPath1 + linkPath);
                // An error whose message contains 1314 also shows a dialog asking the user to run
                // as administrator.
                if (ex.Message.Contains("1314"))
                {
                    string message = "Pelmetro does not have the correct privileges to make a link to this folder (" + targetPath + "). \nPlease run Pelmetro 'As Administrator' or assign the correct privileges to this user. Then retry selecting this folder.";
                    string caption = "Please run As Administrator";
                    DialogResult result = MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        internal void RemoveFolderLink(string linkPath)
        {
            if (!settings.FollowReparsePoints)
                return;

            // Only links listed in ReparsePointList are removed, and the lookup uses the
            // lowercased path. Errors while deleting the junction are ignored.
            if (localFileList.ReparsePointList.Contains(linkPath.ToLower()))
            {
                try
                {
                    FileLinkChecker.DeleteJunction(settings.SearchPath1 + linkPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Adds each folder listed in the command-line file through AddExternalFolder.
        /// addPathsPending is cleared only after all lines have been read. A missing or empty file
        /// leaves it set, so a later call tries again.
        /// </summary>
        internal void AddPathsFromCommandLine()
        {
            if (!addPathsPending)
                return;

            try
            {
                // Surrounding quotes and spaces are stripped, so a quoted command-line argument
                // such as "C:\list.txt" resolves to the file itself.
                addPathsFile = addPathsFile.TrimStart(new char[]{'"', ' '});
                addPathsFile = addPathsFile.TrimEnd(new char[]{'"', ' '});
                if (!System.IO.File.Exists(addPathsFile))
                    throw new System.IO.FileNotFoundException();
                string[] lines = Alphaleonis.Win32.Filesystem.File.ReadAllLines(addPathsFile);
                if (lines.Length == 0)
                {
                    ReportError(3, new System.Exception("Command Line add paths file empty"), "Command line add paths");
                    return;
                }

                foreach (string line in lines)
                {
                    string path = line.TrimStart(new char[]{'"', ' '});
                    // Trailing backslashes are also trimmed from each folder line. A line is
                    // checked as written first, then again after environment expansion, so
                    // %USERPROFILE%\Music\ becomes the expanded folder without its final
                    // backslash.
                    path = path.TrimEnd(new char[]{'"', ' ', '\\'
                    });
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(path))
                    {
                        path = System.Environment.ExpandEnvironmentVariables(path);
                        if (!Alphaleonis.Win32.Filesystem.Directory.Exists(path))
                        {
                            // A missing folder is reported and skipped. The rest of the lines are
                            // still processed.
                            ReportError(9, new System.IO.FileNotFoundException(), "Add paths from command line: " + path + " does not exist." + System.Environment.NewLine + "Pelmetro will continue adding any other specified paths.");
                            continue;
                        }
                    }

                    LogStatus("Adding Path from command line : " + path);
                    AddExternalFolder(path);
                }

                addPathsPending = false;
            }
            catch (System.Exception ex)
            {
                // Any other failure, including a missing list file, is reported at level 9.
                ReportError(9, ex, "Add paths from command line error");
            }
        }
    }

}
