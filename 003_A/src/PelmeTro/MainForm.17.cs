using Alphaleonis.Win32.Filesystem;
using Google.Documents;
using LocalFileListGen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
namespace PelmeTro {
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The entries are gathered first and removed in a second loop because removing from the
        /// list while a foreach runs over it throws InvalidOperationException.
        /// </summary>
        internal void PruneFileList(FileListSD cdFlist) {
            List<DocFileEntry> ListRemove = new List<DocFileEntry>();
            foreach (DocFileEntry dfi2 in cdFlist.DocFileInfo) {
                string ext = Path.GetExtension(dfi2.FileName);
                if (dfi2.CType == Document.DocumentType.Folder) {
                    string dir = Path.GetFileName(dfi2.FileName);
                } else {
                    Path.GetFileName(dfi2.FileName);
                }
                ListRemove.Add(dfi2);
            }
            foreach (DocFileEntry ToRemove in ListRemove) {
                cdFlist.DocFileInfo.Remove(ToRemove);
            }
        }
        internal bool TryProcessLocalChanges() {
            try {
                WordDocumentHelper gpp = new WordDocumentHelper(false);
                if (!gpp.IsConnected) {
                    return false;
                }
                List<string> phList = new List<string>();
                phList = gpp.GetOpenDocumentPaths();
                if (phList.Count > 0) {
                    foreach (string ph in phList) {
                        string phl = ph.ToLower();
                        // TargetFolder is compared against a lowered path, so it only matches if
                        // stored in lower case. Only the first matching pair is applied.
                        foreach (FileListSD.ReparsePointPair rpp_loop in localFileList.ReparsePointPairs) {
                            if (phl.StartsWith(rpp_loop.TargetFolder)) {
                                phl = phl.Replace(rpp_loop.TargetFolder, rpp_loop.PlatformFolder);
                                break;
                            }
                        }
                        if (phl.StartsWith(settings.SearchPath1.ToLower())) {
                            // This leaves the path relative to SearchPath1, for example
                            // "c:\sync\docs" with SearchPath1 "c:\sync" gives "\docs", which is
                            // then compared with each entry's ParentFolder.
                            phl = phl.Substring(settings.SearchPath1.Length);
                            foreach (DocFileEntry dff2 in FileList.DocFileInfo) {
                                if (dff2.ParentFolder != null) {
                                    if (dff2.ParentFolder.ToLower() == phl) {
                                        if (driveService.IsFileInPlatformFolder(dff2)) {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
            }
            return false;
        }
        /// <summary>
        /// Returns IsSyncStopping, which stays true only when the stamp is non-zero, the change
        /// delta is within MaxItemsForChangesSync, no restart is pending, and none of the later
        /// checks apply. Each later check clears it and re-seeds the random hashes, so their order
        /// does not matter for the result.
        /// </summary>
        internal bool ShouldUseDeltaSync(long dbChgStamp) {
            if (dbChgStamp != 0L) {
                // Example: pageChgStampForCS 1500 and stored stamp 1000 give a delta of 500. With
                // MaxItemsForChangesSync at 400 this falls through to a full sync.
                long cDelta = driveService.pageChgStampForCS - dbChgStamp;
                if (cDelta > settings.MaxItemsForChangesSync) {
                    IsSyncStopping = false;
                    ProgressTracker.InitializeRandomHashes();
                    string s = "Doing full sync, cs delta, exceeded = " + cDelta.ToString();
                    LogStatus(s);
                    UpdateStatusLabel(s);
                } else {
                    // A pending restart forces one full pass and clears itself, so the next call
                    // can return true again.
                    if (SyncRestartPending) {
                        SyncRestartPending = false;
                        IsSyncStopping = false;
                        ProgressTracker.InitializeRandomHashes();
                    } else {
                        IsSyncStopping = true;
                    }
                }
            }
            if (dbChgStamp == 0L) {
                IsSyncStopping = false;
                ProgressTracker.InitializeRandomHashes();
                string s = "Doing full sync, could not load FL3 change stamp";
                LogStatus(s);
                UpdateStatusLabel(s);
            }
            if (FullSyncRequested) {
                IsSyncStopping = false;
                ProgressTracker.InitializeRandomHashes();
                string s = "Doing full sync, NextSyncIsFullF2Sync set.";
                LogStatus(s);
                UpdateStatusLabel(s);
                FullSyncRequested = false;
            }
            if (limitedSyncDone) {
                IsSyncStopping = false;
                ProgressTracker.InitializeRandomHashes();
                IsSyncStopping = false;
            }
            if (settings.DeleteDuplicateGDocs) {
                ProgressTracker.InitializeRandomHashes();
                IsSyncStopping = false;
                string s = "Doing full sync, as set to delete duplicate docs";
                LogStatus(s);
                UpdateStatusLabel(s);
            }
            if (!settings.AllowDuplicates) {
                ProgressTracker.InitializeRandomHashes();
                IsSyncStopping = false;
                string s = "Doing full slow sync as set not to allow duplicates.";
                LogStatus(s);
                UpdateStatusLabel(s);
            }
            if (dbChgStamp <= 0L) {
                IsSyncStopping = false;
                ProgressTracker.InitializeRandomHashes();
                string s = "Doing full sync, FL3 change stamp <= 0";
                LogStatus(s);
                UpdateStatusLabel(s);
            }
            return IsSyncStopping;
        }
        internal void ResetChangeStampAndCheck() {
            driveService.CheckToGetChangeStampForPage();
            ShouldUseDeltaSync(ResultFileList.LastChangeStampProcessedSerialized);
        }
        internal bool IsProperSuffix(string TheItemToCheck, string TheStringToEndWith) {
            // The non-short-circuit & evaluates both sides, so a null TheItemToCheck throws.
            // ("a.txt", ".txt") gives true, while (".txt", ".txt") gives false because the whole
            // string is not a proper suffix.
            if (TheItemToCheck.EndsWith(TheStringToEndWith) & TheItemToCheck != TheStringToEndWith) {
                return true;
            }
            return false;
        }
        internal bool VerifyDownloadedMd5(DocFileEntry dfiNew, string DLPath) {
            // Only PDF and Unknown types are checked. Every path that cannot check returns true,
            // so a false result never comes back; a bad download is reported only by throwing.
            if (dfiNew.CType != Document.DocumentType.PDF && dfiNew.CType != Document.DocumentType.Unknown) {
                return true;
            }
            if (dfiNew.Hash == null) {
                LogStatus("CheckMD5AfterDownloading not possible, MD5 6a - no DFI2 MD5");
                return true;
            }
            if (dfiNew.FileSizeInBytes == 0) {
                LogStatus("CheckMD5AfterDownloading not possible, MD5 6b - no DFI2 MD5");
                return true;
            }
            if (!settings.DoCheckMD5AfterDownloading) {
                return true;
            }
            if (!File.Exists(DLPath)) {
                return true;
            }
            if (ProgressTracker.MatchesLocalFile(dfiNew, DLPath)) {
                return true;
            }
            string TextFile = "";
            try {
                FileInfo csFi = new FileInfo(DLPath);
                // Files under 10240 bytes are read whole and searched for server error text.
                // Larger files are not read; the sentinel string is stored instead and throws
                // below.
                if (csFi.Length < 10240L) {
                    TextFile = File.ReadAllText(DLPath);
                    if (string.IsNullOrEmpty(TextFile)) {
                        return true;
                    }
                } else {
                    TextFile = "MD5 mismatch on big file";
                }
            } catch (Exception ex) {
                UpdateStatusLabel("CheckMD5AfterDownloading, " + ex.Message);
                return true;
            }
            // The 403 and quota checks come before the generic "error" check so those cases get
            // their own message. Any match throws, so the caller never treats an error page as the
            // downloaded content.
            if (TextFile.Contains("\"code\": 403")) {
                throw new Exception("Google Server 40x on download on file " + dfiNew.FileName + ", skipping download to prevent data loss. MD5_1 1");
            }
            if (TextFile.Contains("The download quota for this file has been exceeded")) {
                throw new Exception("Google Server download (type) quota exceeded on file " + dfiNew.FileName + ", skipping download to prevent data loss. MD5_1 2");
            }
            if (TextFile.Contains("\"error\": {")) {
                string ErrString = "";
                ErrString = ExtractBetween(TextFile, "\"error\": {", "}");
                throw new Exception("Google Server download error " + ErrString + ", on file " + dfiNew.FileName + ", skipping download to prevent data loss. MD5_1 3");
            }
            if (TextFile.Contains("Sorry, the file you have requested does not exist") || TextFile.Contains("Google Drive -- Page Not Found")) {
                throw new Exception("Google Server could not find file " + dfiNew.FileName + " to download. Restarting sync. MD5_2");
            }
            // This is an exact match on the sentinel set above, so it only fires for files of
            // 10240 bytes or more that did not match the hash.
            if (TextFile == "MD5 mismatch on big file") {
                throw new Exception("Possible Google Server download (type) quota exceeded on file " + dfiNew.FileName + ", skipping download to prevent data loss. MD5_1 5");
            }
            return true;
        }
        internal bool IsGoogleDriveHomeFolderPresent() {
            // Example: HOMEDRIVE "C:" and HOMEPATH "\Users\name" give "C:\Users\name", then
            // "\Google Drive" is appended.
            string localAppData = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
            return System.IO.Directory.Exists(localAppData + "\\Google Drive");
        }
        internal bool IsGoogleDriveInstalled() {
            string progPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return System.IO.Directory.Exists(progPath + "\\Google\\Drive");
        }
        internal void HandleConcurrentGoogleClient() {
            if (settings.AllowConcurrentGoogleClient) {
                return;
            }
            // Once the message has been shown, later calls stop the client without asking again.
            // They only get here while AllowConcurrentGoogleClient is false.
            if (settings.ShownConcurrentGoogleClientMsg) {
                StopGoogleDriveProcesses(true);
                return;
            }
            // Passing false only detects the client, so the prompt appears only when it is
            // actually running.
            if (StopGoogleDriveProcesses(false)) {
                string csCaption = "Stop Google's Google Drive Client?";
                DialogResult dr = MessageBox.Show("Pelmetro detected that Google's Google Drive client is also running." + System.Environment.NewLine + "This double syncing can lead to duplicate files. It is recommended that you allow Pelmetro to stop the Google Drive client (you can always restart it later if you wish)." + System.Environment.NewLine + "Do you want to stop the Google Drive client?", csCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // This is set before the answer is read, so the prompt is shown at most once
                // whichever button is chosen.
                settings.ShownConcurrentGoogleClientMsg = true;
                if (dr == System.Windows.Forms.DialogResult.Yes) {
                    settings.AllowConcurrentGoogleClient = false;
                    StopGoogleDriveProcesses(true);
                } else {
                    settings.AllowConcurrentGoogleClient = true;
                    UpdateStatusLabel("Google Drive allowed to sync same folder. Duplicates will result.");
                }
            }
        }
        internal bool StopGoogleDriveProcesses(bool bKill) {
            bool bGDClientRunning = false;
            try {
                Process[] explorers = Process.GetProcesses();
                foreach (Process pl in explorers) {
                    // ProcessName has no ".exe" suffix. The result is true whenever a matching
                    // process was seen, even if killing it failed.
                    if (pl.ProcessName == "googledrivesync") {
                        bGDClientRunning = true;
                        if (bKill) {
                            try {
                                pl.Kill();
                            } catch (Exception ex) {
                                UpdateStatusLabel("could not kill process, " + ex.Message);
                            }
                        }
                    }
                }
            } catch (Exception e) {
                UpdateStatusLabel("Process List " + e.Message);
            }
            return bGDClientRunning;
        }
        internal bool IsGDocsAudioFile(string sPath) {
            try {
                string ext = Path.GetExtension(sPath);
                if (!string.IsNullOrEmpty(ext)) {
                    ext = ext.ToLower();
                    // Settings entries are compared without the dot and in lower case, so
                    // "Song.MP3" matches "mp3".
                    ext = ext.Replace(".", "");
                    foreach (string sGlinkExt in settings.GLinkFiles) {
                        if (sGlinkExt == ext) {
                            return true;
                        }
                    }
                }
            } catch (Exception) {
                return false;
            }
            return false;
        }
        internal int ClassifyAudioFile(string FullFileName, long fileLength) {
            // 4 is returned when the extension cannot be read, is missing or is not in the list.
            int iDefault = 4;
            string[] ordered = new string[] { ".mp3", ".ogg", ".wma", ".flac", ".aax", ".mp4", ".mkv", ".avi", ".m4a", ".flv" };
            string ext;
            try {
                ext = Alphaleonis.Win32.Filesystem.Path.GetExtension(FullFileName);
            } catch {
                return iDefault;
            }
            if (string.IsNullOrEmpty(ext)) {
                return iDefault;
            }
            ext = ext.ToLower();
            int i = 1;
            foreach (string s in ordered) {
                if (ext == s) {
                    return i;
                }
            }
            return iDefault;
        }
        /// <summary>
        /// Returns false only when the user asks to upload an unsynced folder. Cancel, success and
        /// every caught error return true.
        /// </summary>
        internal bool CreatePlaylist(string selectedPath) {
            statusReporter.SetMainStatus("Making playlist");
            if (!settings.ShownSharingMessage) {
                DialogResult dr = MessageBox.Show("Pelmetro will create a web page to play your audio from Google and give you the link." + System.Environment.NewLine + "It will also make a Google playlist file in .m3u and .pls format of the audio files in this folder. " + System.Environment.NewLine + System.Environment.NewLine + "You can stream this audio to most media players like iTunes, XBMC, Winamp, iPhone, Android etc.  The audio is streamed live from Google Docs." + System.Environment.NewLine + System.Environment.NewLine + "The audio files are shared to the media player, but protected with a 480bit Google ID. Only share files you have the rights to. This message is only shown the first time you create a playlist.", "Audio streaming playlist creation", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                settings.ShownSharingMessage = true;
                settings.SaveSettings();
                if (dr == DialogResult.Cancel) {
                    return true;
                }
            }
            bool bExists = false;
            string path = selectedPath.ToLower();
            try {
                foreach (FileListSD.ReparsePointPair FLRPPair in localFileList.ReparsePointPairs) {
                    if (path.StartsWith(FLRPPair.TargetFolder)) {
                        string sRpPlatform = path.Replace(FLRPPair.TargetFolder, FLRPPair.PlatformFolder);
                        // A mapped path is used only if it exists on disk; otherwise the next pair
                        // is tried and then the sync-folder check.
                        if (Alphaleonis.Win32.Filesystem.File.Exists(sRpPlatform) | Alphaleonis.Win32.Filesystem.Directory.Exists(sRpPlatform)) {
                            path = sRpPlatform.ToLower();
                            bExists = true;
                            break;
                        }
                    }
                }
                if (!bExists) {
                    bExists = IsPathUnderSyncFolder(path);
                }
                if (!bExists) {
                    DialogResult dr = System.Windows.Forms.MessageBox.Show("This folder is not currently synced with Google Docs. " + System.Environment.NewLine + "Pelmetro can upload this folder for you. Then, after it is uploaded, you can then select to create a playlist. " + System.Environment.NewLine + "Do you want to upload this folder now?", "Folder not synced, upload now?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == System.Windows.Forms.DialogResult.Yes) {
                        return false;
                    }
                    return true;
                }
                List<string> FilesInDojb = new List<string>();
                FilesInDojb = GetAudioFilesInFolder(path);
                if (FilesInDojb.Count == 0) {
                    throw new Exception("No Google compatible audio files found");
                }
                LoadPlaylistEntries(FilesInDojb);
                PlaylistEntries.Sort(new FolderItemNameComparer());
                // The M3U file needs both this format and MakeM3UPlaylist. The PLS and HTML
                // writers are always called.
                if (playlistFormat == "m3u") {
                    WriteM3UPlaylist(selectedPath);
                }
                WritePlsPlaylist(selectedPath);
                WriteHtmlPlaylist(selectedPath);
                DocFileEntry ParentFolder = FindFileInfo(path + "\\");
                if (string.IsNullOrEmpty(ParentFolder.FileId)) {
                    throw new Exception("Playlist folder not found");
                }
                Google.Apis.Drive.v2.Data.File theResultingRootFolderForPlaylist = driveService.GetCachedFolder(ParentFolder.FileId);
                // Gives anyone with the link read access to the folder, so media players can
                // stream its files without signing in.
                driveService.PermissionInsert(theResultingRootFolderForPlaylist.Id, null, "anyone", "reader", true);
                if (settings.MakeHTMLPlaylist) {
                    string theFolderId = theResultingRootFolderForPlaylist.Id;
                    string fn = "https://googledrive.com/host/" + theFolderId;
                    try {
                        DialogRunner runner = new DialogRunner();
                        // AbortRequested is saved and cleared so the index.html upload runs even
                        // while an abort is pending. It is then put back.
                        bool DLTemp = AbortRequested;
                        AbortRequested = false;
                        driveService.UploadFileToFolder(selectedPath + "\\" + "index.html", "index.html", theFolderId, false, System.DateTime.Now, false);
                        AbortRequested = DLTemp;
                        string link = fn;
                        string comp = driveService.GetHashForName(link);
                        string shortenedPath = selectedPath.TrimEnd(new char[] { '\\' });
                        // Keeps the last path segment, for example "C:\Sync\Music\" becomes
                        // "Music".
                        shortenedPath = shortenedPath.Substring(shortenedPath.LastIndexOf('\\') + 1);
                        shortenedPath = shortenedPath.Replace(settings.SearchPath1, "");
                        runner.Dialog = new ShareLinkForm(this, comp, link, shortenedPath);
                        this.Invoke(new Action(runner.RunDialog));
                    } catch (Exception) {
                    }
                }
                return true;
            } catch (Exception ex) {
                string emsg = ex.Message;
                // Matches messages containing "object" or "Object" and shows them as a busy
                // message instead.
                if (ex.Message.Contains("bject")) {
                    emsg = "Pelmetro busy uploading";
                }
                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3, "Pelmetro playlist", emsg, ToolTipIcon.Info);
                ReportError(1, ex, "Error making Google playlist");
                return true;
            }
        }
        private bool IsPathUnderSyncFolder(string path) {
            string PathLcl = path.ToLower();
            if (PathLcl.StartsWith(settings.SearchPath1.ToLower())) {
                return true;
            }
            if (settings.MapDrive) {
                if (PathLcl.Contains((settings.MapDriveLetter + ":\\").ToLower())) {
                    return true;
                }
            }
            return false;
        }
        private List<string> GetAudioFilesInSubfolders(string nodeCachePath) {
            List<string> theFilePaths = new List<string>();
            DirectoryInfo nodeCacheDIR1 = new DirectoryInfo(nodeCachePath);
            // Only the immediate subfolders are searched; files in nodeCachePath itself and deeper
            // levels are not included.
            DirectoryInfo[] nodeCacheDIRs = nodeCacheDIR1.GetDirectories();
            foreach (DirectoryInfo nodeCacheDIR in nodeCacheDIRs) {
                foreach (string s in settings.GDocsAudioExt) {
                    string mType = "." + s;
                    FileInfo[] nodeCacheFIs = nodeCacheDIR.GetFiles("*" + mType);
                    foreach (FileInfo nodeCacheFI in nodeCacheFIs) {
                        theFilePaths.Add(nodeCacheFI.FullName);
                    }
                }
            }
            return theFilePaths;
        }
        private List<string> GetAudioFilesInFolder(string nodeCachePath) {
            List<string> theFilePaths = new List<string>();
            foreach(string s in settings.GDocsAudioExt) {
                string mType = "*." + s;
                // Results are grouped by the order of GDocsAudioExt. The caller sorts them
                // afterwards.
                foreach (string sfp in FindFilesRecursive(nodeCachePath, mType)) {
                    theFilePaths.Add(sfp);
                }
            }
            return theFilePaths;
        }
        private void LoadPlaylistEntries(List<string> fList) {
            PlaylistEntries.Clear();
            // Sorts the caller's list in place.
            fList.Sort();
            DocFileEntry dfi;
            foreach (string sfile in fList) {
                PlaylistEntry csMI = new PlaylistEntry();
                csMI.FilePath = sfile;
                // TagLib throws for unreadable or unsupported files. That ends the whole playlist
                // run in the caller's catch.
                var tagFile = TagLib.File.Create(sfile);
                csMI.Title = tagFile.Tag.Title;
                if (string.IsNullOrEmpty(csMI.Title)) {
                    csMI.Title = Path.GetFileNameWithoutExtension(sfile);
                }
                try {
                    csMI.DurationSeconds = Convert.ToInt32(tagFile.Properties.Duration.TotalSeconds);
                } catch {
                    // -1 is the M3U convention for an unknown length.
                    csMI.DurationSeconds = -1;
                }
                dfi = FindFileInfo(sfile);
                // Files with no file list entry have no online id, so they are left out of the
                // playlist.
                if (dfi != null) {
                    string ext2 = "mp3";
                    // Uses the first configured extension the file name ends with, or "mp3" if
                    // none match.
                    foreach (string s in settings.GDocsAudioExt) {
                        if (sfile.ToLower().EndsWith(s)) {
                            ext2 = s;
                            break;
                        }
                    }
                    csMI.StreamUrl = "http://docs.google.com/uc?id=" + StripTypePrefix(dfi.FileId) + "&export=" + ext2;
                    csMI.DocId = StripTypePrefix(dfi.FileId);
                    PlaylistEntries.Add(csMI);
                }
            }
        }
        internal void WriteM3UPlaylist(string playlistSaveFolder) {
            if (!settings.MakeM3UPlaylist) {
                return;
            }
            string IndexFilename = playlistSaveFolder + "\\" + "Google Playlist.m3u";
            // Deleted first because AppendAllText would otherwise add to an existing playlist.
            if (File.Exists(IndexFilename)) {
                File.Delete(IndexFilename);
            }
            string content = "#EXTM3U" + System.Environment.NewLine;
            foreach (PlaylistEntry csMI in PlaylistEntries) {
                // Example line: "#EXTINF:215,Title", followed by the stream URL on the next line.
                content = content + "#EXTINF:" + csMI.DurationSeconds + "," + csMI.Title + System.Environment.NewLine;
                content = content + csMI.StreamUrl + System.Environment.NewLine;
            }
            File.AppendAllText(IndexFilename, content);
        }
    }
}
