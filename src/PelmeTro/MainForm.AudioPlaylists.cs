/*
 * Builds streaming playlists for a folder's audio files, and also filters synced file lists
 * against ignore settings, checks downloaded files for Google error pages saved in place of
 * content, and finds or stops a Google Drive desktop client running alongside. Playlist creation
 * maps the selected path through reparse-point pairs or the sync folder, collects audio files
 * under it, and fills the shared PlaylistEntries list with tag data and stream URLs from each
 * file's DocFileEntry. It then writes the playlist files, shares the Drive folder and uploads
 * index.html. LoadPlaylistEntries must run before the writers, which read PlaylistEntries. Several
 * first-run questions are recorded in settings so each dialog appears only once.
 */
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
        /// Removes the entries that the ignore settings name: folders by name, files by name or
        /// extension. The entries are gathered first and removed in a second loop because removing
        /// from the list while a foreach runs over it throws InvalidOperationException.
        /// </summary>
        internal void PruneFileList(FileListSD cdFlist) {
            List<DocFileEntry> ListRemove = new List<DocFileEntry>();
            foreach (DocFileEntry dfi2 in cdFlist.DocFileInfo) {
                string ext = Path.GetExtension(dfi2.FileName);
                if (dfi2.CType == Document.DocumentType.Folder) {
                    string dir = Path.GetFileName(dfi2.FileName).ToLower();
                    if (!IsIgnoredName(dir) && !ContainsIgnoredText(dir)) continue;
                } else {
                    string name = Path.GetFileName(dfi2.FileName).ToLower();
                    if (!IsIgnoredName(name) && !IsIgnoredExtension(ext) && !ContainsIgnoredText(name)) continue;
                }
                ListRemove.Add(dfi2);
            }
            foreach (DocFileEntry ToRemove in ListRemove) {
                cdFlist.DocFileInfo.Remove(ToRemove);
            }
        }
        /// <summary>
        /// Asks the drive service for a change stamp, then hands ResultFileList's last processed
        /// serialized stamp to ShouldUseDeltaSync.
        /// </summary>
        internal void ResetChangeStampAndCheck() {
            driveService.CheckToGetChangeStampForPage();
            ShouldUseDeltaSync(ResultFileList.LastChangeStampProcessedSerialized);
        }
        /// <summary>
        /// True only when the item ends with the suffix and is not equal to it. For example,
        /// ("a.mp3", ".mp3") gives true and (".mp3", ".mp3") gives false. The single &amp;
        /// evaluates both sides.
        /// </summary>
        internal bool IsProperSuffix(string TheItemToCheck, string TheStringToEndWith) {
            if (TheItemToCheck.EndsWith(TheStringToEndWith) & TheItemToCheck != TheStringToEndWith) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Every path that does not throw returns true, so callers learn of a bad download only
        /// through an exception. Only PDF and Unknown entries are examined, and only when a hash
        /// and a nonzero size exist, the setting is on, the file is present and ProgressTracker
        /// reports no match.
        /// </summary>
        internal bool VerifyDownloadedMd5(DocFileEntry dfiNew, string DLPath) {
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
                // A file under 10240 bytes is read whole as text so it can be searched for the
                // error markers below. A larger file is not read; it gets a marker string that the
                // final check turns into a quota exception.
                if (csFi.Length < 10240L) {
                    TextFile = File.ReadAllText(DLPath);
                    // An empty small file is accepted.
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
            // The checks run from most specific to most general, so a body holding both a 403 code
            // and an error object reports the 403 message rather than the generic error one.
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
            // The marker assigned to large files cannot satisfy any of the text checks above, so
            // large mismatching files always end here.
            if (TextFile == "MD5 mismatch on big file") {
                throw new Exception("Possible Google Server download (type) quota exceeded on file " + dfiNew.FileName + ", skipping download to prevent data loss. MD5_1 5");
            }
            // A small file whose text holds none of the known error markers is accepted even
            // though its hash did not match.
            return true;
        }
        internal bool IsGoogleDriveHomeFolderPresent() {
            // HOMEDRIVE followed by HOMEPATH expands to the user's home folder, so for a home of
            // C:\Users\x this checks C:\Users\x\Google Drive.
            string localAppData = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%");
            return System.IO.Directory.Exists(localAppData + "\\Google Drive");
        }
        internal bool IsGoogleDriveInstalled() {
            // Checks for a Google\Drive folder under the Program Files folder that the running
            // process sees.
            string progPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return System.IO.Directory.Exists(progPath + "\\Google\\Drive");
        }
        /// <summary>
        /// If concurrency is allowed, nothing happens. If the question was already asked and
        /// concurrency is not allowed, any client is killed without asking. Otherwise a
        /// detection-only probe runs, and the question is asked only when a client is found. When
        /// no client is running nothing is recorded, so the question can come up on a later call.
        /// </summary>
        internal void HandleConcurrentGoogleClient() {
            if (settings.AllowConcurrentGoogleClient) {
                return;
            }
            if (settings.ShownConcurrentGoogleClientMsg) {
                StopGoogleDriveProcesses(true);
                return;
            }
            if (StopGoogleDriveProcesses(false)) {
                string csCaption = "Stop Google's Google Drive Client?";
                DialogResult dr = MessageBox.Show("Pelmetro detected that Google's Google Drive client is also running." + System.Environment.NewLine + "This double syncing can lead to duplicate files. It is recommended that you allow Pelmetro to stop the Google Drive client (you can always restart it later if you wish)." + System.Environment.NewLine + "Do you want to stop the Google Drive client?", csCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // The flag is set before acting on the answer, so either answer suppresses the
                // dialog on later calls.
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
        /// <summary>
        /// Returns whether any process named googledrivesync was seen, even if killing it failed.
        /// With bKill false it is a pure detection probe. A failed kill is reported and the loop
        /// goes on to other processes. A failure listing processes returns what was found so far.
        /// </summary>
        internal bool StopGoogleDriveProcesses(bool bKill) {
            bool bGDClientRunning = false;
            try {
                Process[] explorers = Process.GetProcesses();
                foreach (Process pl in explorers) {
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
        /// <summary>
        /// The extension is lower-cased and stripped of its dot, then compared exactly with the
        /// GLinkFiles entries. For example, "Song.MP3" becomes "mp3". An empty extension or an
        /// exception gives false.
        /// </summary>
        internal bool IsGDocsAudioFile(string sPath) {
            try {
                string ext = Path.GetExtension(sPath);
                if (!string.IsNullOrEmpty(ext)) {
                    ext = ext.ToLower();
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
        /// <summary>
        /// Returns the 1-based position of the extension in the ordered list: .mp3 gives 1, .ogg
        /// gives 2, .m4a gives 9 and .flv gives 10. Any other extension, an empty one, or a failure
        /// reading it gives 4, the same rank as .flac.
        /// </summary>
        internal int ClassifyAudioFile(string FullFileName, long fileLength) {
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
                i++;
            }
            return iDefault;
        }
        /// <summary>
        /// Returns false only when the folder is not synced and the user answers Yes to uploading
        /// it. Every other outcome returns true, including a cancelled notice and any error.
        /// </summary>
        internal bool CreatePlaylist(string selectedPath) {
            statusReporter.SetMainStatus("Making playlist");
            if (!settings.ShownSharingMessage) {
                DialogResult dr = MessageBox.Show("Pelmetro will create a web page to play your audio from Google and give you the link." + System.Environment.NewLine + "It will also make a Google playlist file in .m3u and .pls format of the audio files in this folder. " + System.Environment.NewLine + System.Environment.NewLine + "You can stream this audio to most media players like iTunes, XBMC, Winamp, iPhone, Android etc.  The audio is streamed live from Google Docs." + System.Environment.NewLine + System.Environment.NewLine + "The audio files are shared to the media player, but protected with a 480bit Google ID. Only share files you have the rights to. This message is only shown the first time you create a playlist.", "Audio streaming playlist creation", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                // The setting is saved before the Cancel check, so the notice is shown once even
                // if the user cancels.
                settings.ShownSharingMessage = true;
                settings.SaveSettings();
                if (dr == DialogResult.Cancel) {
                    return true;
                }
            }
            bool bExists = false;
            // Lookups and prefix checks use the lower-cased path, while selectedPath keeps its
            // case for the folder the playlist files are written to.
            string path = selectedPath.ToLower();
            try {
                // When the path starts with a pair's target folder, that folder is replaced by the
                // platform folder, e.g. d:\music\album with target d:\music and platform
                // c:\sync\music gives c:\sync\music\album. The result is used only if it exists as
                // a file or directory. The first such pair wins.
                foreach (FileListSD.ReparsePointPair FLRPPair in localFileList.ReparsePointPairs) {
                    if (path.StartsWith(FLRPPair.TargetFolder)) {
                        string sRpPlatform = path.Replace(FLRPPair.TargetFolder, FLRPPair.PlatformFolder);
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
                // Neither a reparse mapping nor the sync folder covers the path, so the user is
                // offered an upload instead of a playlist.
                if (!bExists) {
                    DialogResult dr = System.Windows.Forms.MessageBox.Show("This folder is not currently synced with Google Docs. " + System.Environment.NewLine + "Pelmetro can upload this folder for you. Then, after it is uploaded, you can then select to create a playlist. " + System.Environment.NewLine + "Do you want to upload this folder now?", "Folder not synced, upload now?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == System.Windows.Forms.DialogResult.Yes) {
                        return false;
                    }
                    return true;
                }
                List<string> FilesInDojb = new List<string>();
                FilesInDojb = GetAudioFilesInFolder(path);
                // Throwing here lands in the catch below, which shows the message in a balloon and
                // returns true.
                if (FilesInDojb.Count == 0) {
                    throw new Exception("No Google compatible audio files found");
                }
                LoadPlaylistEntries(FilesInDojb);
                // LoadPlaylistEntries already sorted the paths; the entries are sorted again with
                // FolderItemNameComparer, and all the writers use that order.
                PlaylistEntries.Sort(new FolderItemNameComparer());
                // An M3U file needs both playlistFormat "m3u" and the MakeM3UPlaylist setting. The
                // PLS and HTML writers are called every time.
                if (playlistFormat == "m3u") {
                    WriteM3UPlaylist(selectedPath);
                }
                WritePlsPlaylist(selectedPath);
                WriteHtmlPlaylist(selectedPath);
                // The folder entry is looked up with a trailing backslash. A null result would
                // throw inside the try and be handled by the catch.
                DocFileEntry ParentFolder = FindFileInfo(path + "\\");
                if (string.IsNullOrEmpty(ParentFolder.FileId)) {
                    throw new Exception("Playlist folder not found");
                }
                Google.Apis.Drive.v2.Data.File theResultingRootFolderForPlaylist = driveService.GetCachedFolder(ParentFolder.FileId);
                // Grants the "anyone" type the "reader" role on the playlist's Drive folder,
                // matching the sharing notice shown to the user.
                driveService.PermissionInsert(theResultingRootFolderForPlaylist.Id, null, "anyone", "reader", true);
                if (settings.MakeHTMLPlaylist) {
                    string theFolderId = theResultingRootFolderForPlaylist.Id;
                    string fn = "https://googledrive.com/host/" + theFolderId;
                    // Failures while uploading index.html or showing the share dialog are
                    // swallowed, and the playlist still counts as made.
                    try {
                        DialogRunner runner = new DialogRunner();
                        // AbortRequested is cleared only around the index.html upload and then put
                        // back to its earlier value.
                        bool DLTemp = AbortRequested;
                        AbortRequested = false;
                        driveService.UploadFileToFolder(selectedPath + "\\" + "index.html", "index.html", theFolderId, false, System.DateTime.Now, false);
                        AbortRequested = DLTemp;
                        string link = fn;
                        string comp = driveService.GetHashForName(link);
                        string shortenedPath = selectedPath.TrimEnd(new char[] { '\\' });
                        // For example, C:\Sync\Music\Album\ is trimmed to C:\Sync\Music\Album and
                        // cut to Album. Any occurrence of SearchPath1 is then removed.
                        shortenedPath = shortenedPath.Substring(shortenedPath.LastIndexOf('\\') + 1);
                        shortenedPath = shortenedPath.Replace(settings.SearchPath1, "");
                        runner.Dialog = new ShareLinkForm(this, comp, link, shortenedPath);
                        // Control.Invoke runs the dialog on the form's UI thread and blocks until
                        // it returns.
                        this.Invoke(new Action(runner.RunDialog));
                    } catch (Exception) {
                    }
                }
                return true;
            } catch (Exception ex) {
                string emsg = ex.Message;
                // Any message containing "bject" is shown in the balloon as a busy notice, while
                // ReportError still receives the full exception.
                if (ex.Message.Contains("bject")) {
                    emsg = "Pelmetro busy uploading";
                }
                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3, "Pelmetro playlist", emsg, ToolTipIcon.Info);
                ReportError(1, ex, "Error making Google playlist");
                return true;
            }
        }
        /// <summary>
        /// The sync-folder test is a case-insensitive prefix match. The mapped-drive test is a
        /// substring match, so with drive letter Z any path containing "z:\" counts.
        /// </summary>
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
            // Looks only one level down: files directly inside each immediate subfolder, not in
            // the folder itself or deeper. Results are grouped by extension within each subfolder.
            DirectoryInfo nodeCacheDIR1 = new DirectoryInfo(nodeCachePath);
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
        /// <summary>
        /// Runs one recursive search per configured extension and concatenates the results, so the
        /// list is grouped by extension until LoadPlaylistEntries sorts it.
        /// </summary>
        private List<string> GetAudioFilesInFolder(string nodeCachePath) {
            List<string> theFilePaths = new List<string>();
            foreach(string s in settings.GDocsAudioExt) {
                string mType = "*." + s;
                foreach (string sfp in FindFilesRecursive(nodeCachePath, mType)) {
                    theFilePaths.Add(sfp);
                }
            }
            return theFilePaths;
        }
        /// <summary>
        /// Clears and rebuilds the shared PlaylistEntries, sorting the paths first.
        /// </summary>
        private void LoadPlaylistEntries(List<string> fList) {
            PlaylistEntries.Clear();
            fList.Sort();
            DocFileEntry dfi;
            foreach (string sfile in fList) {
                PlaylistEntry csMI = new PlaylistEntry();
                csMI.FilePath = sfile;
                // TagLib reads the file's tags and properties. An exception here is not caught, so
                // one unreadable file ends the whole load; in CreatePlaylist it reaches that
                // method's catch.
                var tagFile = TagLib.File.Create(sfile);
                csMI.Title = tagFile.Tag.Title;
                if (string.IsNullOrEmpty(csMI.Title)) {
                    csMI.Title = Path.GetFileNameWithoutExtension(sfile);
                }
                try {
                    // Convert.ToInt32 rounds the seconds, e.g. 215.6 becomes 216. A conversion
                    // failure stores -1.
                    csMI.DurationSeconds = Convert.ToInt32(tagFile.Properties.Duration.TotalSeconds);
                } catch {
                    csMI.DurationSeconds = -1;
                }
                // Files with no DocFileEntry are left out, so only files known to the sync list
                // reach the playlist.
                dfi = FindFileInfo(sfile);
                if (dfi != null) {
                    string ext2 = "mp3";
                    // The export type is the first configured extension the path ends with, e.g.
                    // "song.ogg" gives "ogg". If none matches it stays "mp3".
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
            // An existing file is deleted so the single append that follows writes a fresh
            // playlist.
            string IndexFilename = playlistSaveFolder + "\\" + "Google Playlist.m3u";
            if (File.Exists(IndexFilename)) {
                File.Delete(IndexFilename);
            }
            // Each entry adds an extended-M3U pair, such as "#EXTINF:216,Title" followed by the
            // stream URL. A duration of -1 is written as is.
            string content = "#EXTM3U" + System.Environment.NewLine;
            foreach (PlaylistEntry csMI in PlaylistEntries) {
                content = content + "#EXTINF:" + csMI.DurationSeconds + "," + csMI.Title + System.Environment.NewLine;
                content = content + csMI.StreamUrl + System.Environment.NewLine;
            }
            File.AppendAllText(IndexFilename, content);
        }
    }
}
