/*
 * Detects changes made on Google Drive by pairing each entry of the current remote list (FileList)
 * with the archived list from the previous pass (ArchiveFileList), and mirrors renames and
 * deletions onto the local folder under SearchPath1. ProcessGoogleChanges records each archive
 * entry's outcome as a SyncStatus string, verifies unpaired entries against Google one by one, and
 * then hands the whole archive to MirrorGoogleDeletes. ProcessOfflineGoogleChanges temporarily
 * swaps the archive for SharedFileList and sets forceRescan, which loosens rename matching, around
 * SaveFileListSnapshot. It then restores the archive from FileList. The remaining helpers recycle
 * or delete local paths, and build or remove folder junctions and symbolic links.
 */
namespace DriveSync
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Lifetime;
    using System.Windows.Forms;
    using Alphaleonis.Win32.Filesystem;
    using AppSettings;
    using Google.Apis.Auth.OAuth2;
    using Google.Apis.Drive.v2;
    using Google.Apis.Drive.v2.Data;
    using Google.Apis.Services;
    using LocalFileListGen;
    using Google.Documents;
    using Google.GData.Client;

    public partial class MainForm : Form
    {
        // Methods

        private void ProcessGoogleChanges(bool duringSync)
        {
            this.LogTrace("FindGoogleRenDel start");
            string resourceId = "";
            new DocFileComparer(this);
            // ClearEntryFlags always runs on the archive, and on the current list only during
            // sync, before IsMarked is tested below.
            if (duringSync)
            {
                this.ClearEntryFlags(this.FileList);
            }
            this.ClearEntryFlags(this.ArchiveFileList);
            // FoundFiles is emptied at the start of each pass. Later, when HandleGoogleDeletes is
            // set, each entry in it is deleted through Drive and removed from FileList.
            this.FoundFiles.Clear();
            foreach (DocFileEntry c2 in this.ArchiveFileList.DocFileInfo)
            {
                // Every archive entry not marked "older-1C" or "merge-olderA" starts as "older-1". Only entries that end the loop without
                // "DelDupe", "Renamed" or "Orphan" become deletion candidates below.
                if ((c2.SyncStatus != "older-1C") && (c2.SyncStatus != "merge-olderA"))
                {
                    c2.SyncStatus = "older-1";
                }
            }
            try
            {
                bool matched = false;
                // For each current Google entry, the archive is scanned for a partner. The same
                // Revision and Path means the item still exists (DelDupe). Otherwise, the same
                // ResourceId, plus the same Order unless forceRescan is set, means it was renamed
                // or moved (Renamed).
                foreach (DocFileEntry co in this.FileList.DocFileInfo)
                {
                    matched = false;
                    // IsEnabled is checked once per current entry. The thrown "User Pause"
                    // exception leaves the method through the finally block, so nothing is
                    // mirrored for this pass.
                    if (this.IsEnabled)
                    {
                        throw new Exception("User Pause");
                    }
                    foreach (DocFileEntry co2 in this.ArchiveFileList.DocFileInfo)
                    {
                        // Every path that claims an archive entry sets IsMarked, so each archive
                        // entry pairs with at most one current entry.
                        if (co2.IsMarked)
                        {
                            continue;
                        }
                        if ((co2.Revision == co.Revision) && (co2.Path == co.Path))
                        {
                            matched = true;
                            if (duringSync)
                            {
                                // This block runs only during sync. If Google's copy is newer than
                                // the archived one, a shared entry marks the current entry to be
                                // ignored. An archive entry not already tagged older-1C or
                                // merge-olderA is queued in backupFileList. A tagged one is only
                                // logged. If Google's copy is not newer, the current entry is
                                // marked.
                                if (co.LastWriteTime > co2.LastWriteTime)
                                {
                                    if (co2.IsShared)
                                    {
                                        this.LogMessage("ignoring dupe folder: " + co.Path);
                                        co.IsMarked = true;
                                    }
                                    else if ((co2.SyncStatus != "older-1C") && (co2.SyncStatus != "merge-olderA"))
                                    {
                                        this.LogMessage(((("Change detected during sync on Google to " + co.Path) + " ") + co2.SyncStatus));
                                        co.IsMarked = false;
                                        this.backupFileList.DocFileInfo.Add(co2);
                                    }
                                    else
                                    {
                                        this.LogMessage((("We changed " + co.Path) + " ") + co2.SyncStatus);
                                    }
                                }
                                else
                                {
                                    co.IsMarked = true;
                                }
                            }
                            // A read-only difference is copied onto the local item at SearchPath1
                            // + DisplayName. DeletionFound is also raised.
                            if (co.IsReadOnly != co2.IsReadOnly)
                            {
                                this.SetReadOnly(this.Settings.SearchPath1 + co.DisplayName, co.IsReadOnly);
                                this.DeletionFound = true;
                            }
                            // DelDupe keeps this archive entry out of the delete candidates
                            // checked later.
                            co2.SyncStatus = "DelDupe";
                            co2.IsMarked = true;
                        }
                        // After a match, every later archive entry is skipped for this current
                        // entry, so the rename test never runs for it.
                        if (matched)
                        {
                            continue;
                        }
                        // A null archive ResourceId becomes an empty string, so the equality test
                        // below does not compare against null.
                        resourceId = co2.ResourceId;
                        if (co2.ResourceId != null)
                        {
                            resourceId = co2.ResourceId;
                        }
                        else
                        {
                            resourceId = "";
                        }
                        // The non-short-circuit | evaluates both operands. With forceRescan set,
                        // only the ResourceId has to agree.
                        if ((this.forceRescan | (co2.Order == co.Order)) && (resourceId == co.ResourceId))
                        {
                            co2.SyncStatus = "Renamed";
                            co2.IsMarked = true;
                            // With renames disabled, or no DisplayName, the entry is still tagged
                            // Renamed and marked. That keeps it from deletion, but nothing is
                            // renamed locally.
                            if (!this.Settings.HandleGoogleRenames || string.IsNullOrEmpty(co2.DisplayName))
                            {
                                continue;
                            }
                            // The parent check runs when an item moved from a subfolder to the
                            // root (old path has a backslash, new one has none) or IsParentChanged
                            // reports a new parent.
                            if ((co2.Path.Contains(@"\") && !co.Path.Contains(@"\")) || this.IsParentChanged(co2.Path, co.Path))
                            {
                                // IsReadOnly is cleared before CheckParentFolder and tested after
                                // it. If it is set afterwards, the entry becomes Orphan and is not
                                // renamed.
                                this.IsReadOnly = false;
                                bool folderOk = this.Drive.CheckParentFolder(co.ResourceId);
                                if (this.IsReadOnly)
                                {
                                    this.IsReadOnly = false;
                                    co2.SyncStatus = "Orphan";
                                    this.ReportError(0, new Exception("Google server orphan folder detected."), "Google deleted folder but moved contents to root, for:" + co.Path);
                                    continue;
                                }
                                // On a failed parent check the entry stays tagged Renamed, so it
                                // is neither renamed nor deleted locally.
                                if (!folderOk)
                                {
                                    this.ReportError(0, new Exception("Google server errors detected"), "Google deleted folder but moved contents to root, for:" + co.Path);
                                    continue;
                                }
                            }
                            // MirrorRenameLocally receives the archived entry (old name) first and
                            // the current entry (new name) second.
                            this.MirrorRenameLocally(co2, co);
                        }
                    }
                }
                if (this.Settings.HandleGoogleDeletes)
                {
                    // With IsFullscreen set, this only logs here. The same flag also skips the
                    // verification loop below and makes IsIgnoredEntry return true for every
                    // entry.
                    if (this.IsFullscreen)
                    {
                        this.LogMessage("-IsFileReallyDeleted skipped as UserJustChangedFoldersToIgnore");
                    }
                    foreach (DocFileEntry co3 in this.FoundFiles)
                    {
                        this.Logger2.SetStatus("Mirroring Google delete on " + co3.Path);
                        this.Drive.MirrorDelete(co3.Path, co3.ResourceId, this.Settings.WipeOnDelete);
                        this.FileList.DocFileInfo.Remove(co3);
                    }
                    int deleteState = 0;
                    // The single & evaluates both flags. Verification runs only when the bypass
                    // setting is on and IsFullscreen is false.
                    if (this.Settings.ByPassGoogleDocListIncompleteBug & !this.IsFullscreen)
                    {
                        foreach (DocFileEntry co4 in this.ArchiveFileList.DocFileInfo)
                        {
                            if (this.IsEnabled)
                            {
                                throw new Exception("User Pause");
                            }
                            // Candidates are archive entries whose status is anything other than
                            // DelDupe, Renamed or Orphan. That includes the older-1 set at the
                            // start, as well as older-1C and merge-olderA entries left unpaired.
                            // Ignored, excluded and shared entries are left alone.
                            if (((((co4.SyncStatus != "DelDupe") && (co4.SyncStatus != "Renamed")) && ((co4.SyncStatus != "Orphan") && !this.IsIgnoredEntry(co4))) && !this.IsInIgnoredPaths(co4)) && !co4.IsShared)
                            {
                                string resId = "";
                                resId = co4.ResourceId;
                                // An entry with no resource id cannot be checked on Google. Its
                                // status is left as it was.
                                if (string.IsNullOrEmpty(resId))
                                {
                                    this.LogMessage("-IsFileReallyDeleted ResId is null for " + co4.Path);
                                    continue;
                                }
                                this.Logger2.SetStatus("Verifying change: " + co4.Path);
                                // IsFileReallyDeleted returns a state code. The checks below turn
                                // codes 1, 2, 3, 4 and 6 into a delete status, and 0 or 4 into a
                                // rescue. Any other code leaves the status unchanged.
                                deleteState = this.Drive.IsFileReallyDeleted(resId);
                                if (deleteState == 1)
                                {
                                    co4.SyncStatus = "reallyTrashed";
                                    this.LogMessage("-IsFileReallyDeleted isTrashed for " + co4.Path);
                                }
                                if (deleteState == 2)
                                {
                                    co4.SyncStatus = "reallyWiped";
                                    this.LogMessage("-IsFileReallyDeleted isWiped for " + co4.Path);
                                }
                                if (deleteState == 3)
                                {
                                    co4.SyncStatus = "reallyTrashedIgnoreList";
                                    this.LogMessage("-IsFileReallyDeleted is moved to ignore list, deleting it locally" + co4.Path);
                                    // Code 3 sets IsFullscreen and breaks out, so every remaining
                                    // archive entry keeps its current status for
                                    // MirrorGoogleDeletes.
                                    this.IsFullscreen = true;
                                    break;
                                }
                                if (deleteState == 6)
                                {
                                    // For code 6, BypassGoogleFolderDeleteBug decides the outcome.
                                    // When it is on, the entry is deleted locally. When it is off,
                                    // the entry is kept as DelDupe and an error is reported.
                                    if (this.Settings.BypassGoogleFolderDeleteBug)
                                    {
                                        co4.SyncStatus = "reallyTrashed";
                                        this.LogMessage("Google Drive deleted a collection, but moved contents to root, so Deleting " + co4.Path);
                                    }
                                    else
                                    {
                                        co4.SyncStatus = "DelDupe";
                                        Exception exception = new Exception("Pelmetro detected Google folder error");
                                        this.ReportError(0, exception, "Google Drive deleted folder, but it moved folder contents (" + co4.Path + ") to root folder.");
                                        continue;
                                    }
                                }
                                // For code 4, ownership decides the outcome. An entry not owned by
                                // the user is treated as trashed. An owned one is kept.
                                if ((deleteState == 4) && (!co4.OwnedByUser))
                                {
                                    co4.SyncStatus = "reallyTrashed";
                                    this.LogMessage("-IsFileReallyDeleted file not owned by us, cannot wipe on Google: " + co4.Path);
                                }
                                if ((deleteState == 4) && co4.OwnedByUser)
                                {
                                    co4.SyncStatus = "DelDupe";
                                    this.LogMessage("-IsFileReallyDeleted saved from being deleted: " + co4.Path);
                                    // Throwing here leaves the try block before
                                    // MirrorGoogleDeletes, so no deletion at all is mirrored in
                                    // this pass. ChangeDetector is asked to restart the sync
                                    // first.
                                    if (this.Settings.DetectBadGoogleFileList)
                                    {
                                        this.ChangeDetector.RequestRestart();
                                        throw new Exception("Possible Google Drive List Server error detected, inconsistent values in file list, or file permissions issue, file may have been unshared." +
                                            "Restarting sync in a few seconds to prevent data loss or duplicate files." + 
                                            "Suspect del file: " + co4.Path);
                                    }
                                }
                                // Code 0 is handled like an owned code 4. The entry is kept, and
                                // with DetectBadGoogleFileList set, the pass is aborted and a
                                // restart requested.
                                if (deleteState == 0)
                                {
                                    co4.SyncStatus = "DelDupe";
                                    this.LogMessage("-IsFileReallyDeleted saved from being deleted: " + co4.Path);
                                    if (this.Settings.DetectBadGoogleFileList)
                                    {
                                        this.ChangeDetector.RequestRestart();
                                        throw new Exception("Possible Google Drive List Server error detected, inconsistent values in file list." + 
                                            "Restarting sync in a few seconds to prevent data loss or duplicate files." + 
                                            "Suspect del file: " + co4.Path);
                                    }
                                }
                            }
                        }
                    }
                    // The whole archive is passed on, carrying the SyncStatus values set above.
                    this.MirrorGoogleDeletes(this.ArchiveFileList.DocFileInfo);
                }
            }
            finally
            {
                this.LogTrace("FindGoogleRenDel end");
            }
        }

        /// <summary>
        /// Returns true if any pending entry's Note equals the lowercased path plus "_dupe". For
        /// example, Docs\A.txt looks for docs\a.txt_dupe. The Note comparison itself is
        /// case-sensitive.
        /// </summary>
        private bool HasDupeEntry(string path)
        {
            string dupeNote = path.ToLower() + "_dupe";
            foreach (DocFileEntry co in this.PendingFiles)
            {
                if (co.Note == dupeNote)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether an archive entry is left out of Google delete verification.
        /// </summary>
        private bool IsIgnoredEntry(DocFileEntry entry)
        {
            if (this.IsFullscreen)
            {
                return true;
            }
            string path = entry.Path.ToLower();
            // A null RootFoldersToIgnore returns false before the IgnoreRootFiles rule is reached.
            if (this.Settings.RootFoldersToIgnore == null)
            {
                return false;
            }
            foreach (string folder in this.Settings.RootFoldersToIgnore)
            {
                // The trailing backslash makes the test match only contents. For example, the
                // ignored folder Work matches work\a.txt, but not workshop\a.txt or the folder
                // work itself.
                string prefix = folder.ToLower() + @"\";
                if (path.StartsWith(prefix))
                {
                    return true;
                }
            }
            // With IgnoreRootFiles set, any non-folder whose path has no backslash, meaning it
            // sits at the root, is ignored.
            if ((this.Settings.IgnoreRootFiles && (entry.DocumentType != Google.Documents.Document.DocumentType.Folder)) && !path.Contains(@"\"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the entry's local path exactly equals one of excludedFolders, ignoring
        /// case. An entry with no DisplayName is also treated as excluded.
        /// </summary>
        private bool IsInIgnoredPaths(DocFileEntry entry)
        {
            if (entry.DisplayName == null)
            {
                return true;
            }
            string fullPath = this.Settings.SearchPath1 + entry.DisplayName;
            fullPath = fullPath.ToLower();
            // Trailing backslashes are trimmed, so a folder path such as C:\Sync\Docs\ compares
            // equal to C:\Sync\Docs. Only the exact folder matches, not its children.
            fullPath = fullPath.TrimEnd(new char[] { '\\' });
            foreach (string excluded in this.excludedFolders)
            {
                if (excluded.ToLower() == fullPath)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only when HandleOfflineGoogleDelRens is off or isResizing is already set.
        /// isResizing acts as a latch, so the offline pass runs at most once until something clears
        /// it.
        /// </summary>
        private bool ProcessOfflineGoogleChanges()
        {
            if (!this.Settings.HandleOfflineGoogleDelRens | this.isResizing)
            {
                return false;
            }
            // When the stored list belongs to a different account, isResizing is latched so later
            // calls return false without comparing.
            if (this.SharedFileList.UserName != this.Settings.GUserName)
            {
                this.LogMessage(((("Mismatch between Pelmetro (" + this.Settings.GUserName) + ") and data file FL3 (" + this.SharedFileList.UserName) + ") user names. Offline Google deletions and renames will not be processed, as the accounts are different."));
                this.isResizing = true;
            }
            else if (this.Drive.IsListComplete && (this.Drive.DocumentCount == 0))
            {
                this.LogMessage("No documents found on Google.  Not doing local startup delete mirror.");
                this.isResizing = true;
            }
            // An incomplete listing returns true without latching isResizing, so a later call can
            // retry once the list is complete.
            if ((!this.Settings.HandleOfflineGoogleDelRens || !this.Drive.IsListComplete) || this.isResizing)
            {
                return true;
            }
            this.LogMessage("Processing Google deletions and renames since last run (HandleOfflineGoogleDelRens)");
            DocFileComparer comparer = new DocFileComparer(this);
            comparer.CompareDocFileList(this.localFileList, this.SharedFileList);
            this.ArchiveFileList.ClearFileEntries();
            // The archive becomes a new list holding the SharedFileList entries, so the snapshot
            // compares against the stored state.
            this.ArchiveFileList.DocFileInfo = new List<DocFileEntry>(this.SharedFileList.DocFileInfo);
            try
            {
                // forceRescan drops the Order test in rename matching while the snapshot runs.
                this.forceRescan = true;
                this.SaveFileListSnapshot(false);
            }
            finally
            {
                // The finally block restores the archive from FileList and latches isResizing even
                // if the snapshot throws.
                this.forceRescan = false;
                this.isResizing = true;
                this.ArchiveFileList.ClearFileEntries();
                this.ArchiveFileList.DocFileInfo = new List<DocFileEntry>(this.FileList.DocFileInfo);
            }
            return true;
        }

        /// <summary>
        /// The attribute allows the catch below to receive AccessViolationException, which .NET
        /// otherwise does not deliver to managed catch blocks.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        internal void RecycleFile(string path)
        {
            try
            {
                // Paths with invalid characters or wildcards are reported and left untouched. A
                // path that does not exist is silently skipped.
                if (this.Drive.HasInvalidChars(path))
                {
                    this.ReportError(0, new Exception("Cannot recycle"), path + " contains invalid characters");
                }
                else if (path.Contains("*") | path.Contains("?"))
                {
                    this.ReportError(0, new Exception("Cannot recycle"), path + " contains invalid characters");
                }
                else if (Alphaleonis.Win32.Filesystem.File.Exists(path) | Alphaleonis.Win32.Filesystem.Directory.Exists(path))
                {
                    // The read-only attribute is cleared first, before the shell operation runs.
                    this.SetReadOnly(path, false);
                    NativeRecord lpFileOp;
                    lpFileOp = new NativeRecord();
                    lpFileOp.Flags = 3;
                    lpFileOp.Id = 80;
                    bool HasExt = Alphaleonis.Win32.Filesystem.Path.HasExtension(path);
                    if (path.EndsWith(@"\"))
                    {
                        path = path.TrimEnd(new char[] { '\\' });
                    }
                    //The actual file/folder to be deleted  must end with a null char
                    lpFileOp.Title = path + "\0" + "\0";
                    int iRet = SHFileOperation(ref lpFileOp);
                }
            }
            catch (Exception exception)
            {
                // Only failures mentioning a DLL, access violations and IOException fall back to a
                // permanent DeleteLocal. All others are rethrown with their original stack.
                if (!exception.Message.Contains("DLL") && !(exception is AccessViolationException) && !(exception is IOException))
                {
                    throw;
                }
                this.LogMessage("System does not support 32bit recycling, or Long file name, deleting file " + path);
                this.DeleteLocal(path);
            }
        }

        /// <summary>
        /// Deletes a directory recursively, or otherwise a file, without recycling. Failures are
        /// logged as warnings and never thrown to the caller.
        /// </summary>
        internal void DeleteLocal(string path)
        {
            try
            {
                if (Alphaleonis.Win32.Filesystem.Directory.Exists(path))
                {
                    Alphaleonis.Win32.Filesystem.Directory.Delete(path, true);
                }
                else
                {
                    Alphaleonis.Win32.Filesystem.File.Delete(path, true);
                }
            }
            catch (Exception exception)
            {
                this.LogWarning("Local delete failed on file: " + path + ", " + exception.Message);
            }
        }

        /// <summary>
        /// State is paused around the recycle and resumed in finally, even when RecycleFile throws.
        /// </summary>
        internal void RecycleFileLocked(string path)
        {
            try
            {
                State.Pause();
                State.SetPaused(true);
                this.RecycleFile(path);
            }
            finally
            {
                State.Resume();
                State.SetPaused(false);
            }
        }

        /// <summary>
        /// Rebuilds ReparsePointPairs from ReparsePointList when FollowReparsePoints is set. Each
        /// link folder under SearchPath1 is resolved to its lowercased target, and that target is
        /// added to State's watches.
        /// </summary>
        private void ResolveReparsePoints()
        {
            if (!this.CanResolveReparsePoints())
            {
                return;
            }
            // This list holds the targets already seen. When two links point at the same target,
            // only the first is watched and recorded.
            List<string> list = new List<string>();
            if (this.Settings.FollowReparsePoints)
            {
                this.localFileList.ReparsePointPairs.Clear();
                foreach (string folder in this.localFileList.ReparsePointList)
                {
                    try
                    {
                        string _target = "";
                        try
                        {
                            _target = JunctionHelper.GetTarget(this.Settings.SearchPath1 + folder).ToLower();
                            // A link folder that no longer exists raises FileNotFoundException, an
                            // IOException handled by the catch just below.
                            if (!Alphaleonis.Win32.Filesystem.Directory.Exists((this.Settings.SearchPath1 + folder).ToLower()))
                            {
                                throw new FileNotFoundException();
                            }
                        }
                        catch (IOException exception)
                        {
                            if (!string.IsNullOrEmpty(exception.Message))
                            {
                                // Errors mentioning hidden or system, or links carrying the Hidden
                                // or System attribute, skip that folder. Any other IOException is
                                // rethrown to the outer catch.
                                if ((exception.Message.Contains("hidden") | exception.Message.Contains("system")))
                                {
                                    //ignore these ones.
                                    this.LogWarning("Folder ignored: " + exception.Message);
                                    continue;
                                }
                                else if (((Alphaleonis.Win32.Filesystem.File.GetAttributes(this.Settings.SearchPath1 + folder) & FileAttributes.Hidden) == FileAttributes.Hidden) |
                                    ((Alphaleonis.Win32.Filesystem.File.GetAttributes(this.Settings.SearchPath1 + folder) & FileAttributes.System) == FileAttributes.System))
                                {
                                    this.LogWarning("Hidden or System Junction folder " + this.Settings.SearchPath1 + folder +
                                        ", ignored: " + exception.Message);
                                    continue;
                                }
                                throw exception;
                            }
                        }
                        if (list.Contains(_target))
                        {
                            this.LogMessage("Reparse duplicate target ignored: " + folder + " = " + _target);
                            continue;
                        }
                        this.LogMessage("Reparse: " + folder + " = " + _target);
                        State.AddWatch(_target);
                        list.Add(_target);
                        LocalFileListGen.FileListSD.ReparsePointPair item = new LocalFileListGen.FileListSD.ReparsePointPair();
                        item.LinkPath = this.Settings.SearchPath1 + folder;
                        item.TargetPath = _target;
                        this.localFileList.ReparsePointPairs.Add(item);
                    }
                    catch (IOException exception2)
                    {
                        // An IOException on a folder whose name starts with My or my returns from
                        // the method entirely, so later folders in the list are not resolved.
                        if (folder.StartsWith("My") || folder.StartsWith("my"))
                        {
                            return;
                        }
                        this.ReportError(0, exception2, "Symlink error on " + folder + ". Access may be denied. You may not have rights to read this folder.");
                        continue;
                    }
                    catch (Exception exception3)
                    {
                        this.ReportError(0, exception3, "General Symlink error on " + folder);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a symbolic link or a junction at SearchPath1 + linkPath pointing to targetPath.
        /// It does nothing unless FollowReparsePoints is set.
        /// </summary>
        internal void CreateFolderLink(string linkPath, string targetPath, bool useSymbolicLink)
        {
            if (!this.Settings.FollowReparsePoints)
            {
                return;
            }
            try
            {
                if (useSymbolicLink)
                {
                    Alphaleonis.Win32.Filesystem.File.CreateSymbolicLink(this.Settings.SearchPath1 + linkPath, targetPath, Alphaleonis.Win32.Filesystem.SymbolicLinkTarget.Directory);
                }
                else
                {
                    JunctionHelper.Create(this.Settings.SearchPath1 + linkPath, targetPath, true);
                }
            }
            catch (Exception exception)
            {
                this.ReportError(1, exception, "Error creating link to folder " + targetPath + " in " + this.Settings.SearchPath1 + linkPath);
                // Beyond the error report, a failure whose message contains 1314 also shows a
                // dialog asking the user to run with administrator rights.
                if (exception.Message.Contains("1314"))
                {
                    string text = "Pelmetro does not have the correct privileges to make a link to this folder (" + targetPath + "). \nPlease run Pelmetro 'As Administrator' or assign the correct privileges to this user. Then retry selecting this folder.";
                    string caption = "Please run As Administrator";
                    DialogResult result = MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Deletes the junction only if the lowercased linkPath is listed in ReparsePointList. Any
        /// exception from the delete is swallowed.
        /// </summary>
        internal void RemoveFolderLink(string linkPath)
        {
            if (!this.Settings.FollowReparsePoints)
            {
                return;
            }
            if (this.localFileList.ReparsePointList.Contains(linkPath.ToLower()))
            {
                try
                {
                    JunctionHelper.Delete(this.Settings.SearchPath1 + linkPath);
                }
                catch
                {
                }
            }
        }
    }
}
