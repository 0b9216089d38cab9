/*
 * Runs the tray's recent-documents menu, its status items, audio playlist creation and the
 * Ctrl+Alt hotkey. FindMostRecentGDocs sorts the remote file list FL2 by file time, copies its
 * last four entries into RecentGUIDocList and puts FL2 back in path order; the four click handlers
 * then read those slots. MakePlaylist resolves a folder to a synced local path, gathers audio
 * files recursively, pairs each with an FL2 entry through FindFL2Match, writes .m3u and .pls files
 * of download links and shares the folder by link. RegisterHotKey and WndProc share m_HotkeyID.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.IO;
using System.IO.Pipes;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using AppSettings;
using LocalFileListGen;
using Google.GData.Client;
using Google.GData.Documents;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Every menu change goes through contextMenuRecentGoogle.Invoke, which runs it on the
        /// thread that owns the menu.
        /// </summary>
        internal void FindMostRecentGDocs()
        {

            RecentGUIDocList.Clear();

            // When not logged in or nothing is listed, the slots stay empty and the menu is hidden
            // and disabled. With a count of 0, the click handler indexes no slot.
            if ((GDocs.loggedIn == false) || (GDocs.NumDocsListed == 0))
            {
                RecentGUIDocList.Clear();
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => contextMenuRecentGoogle.Visible = false));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => contextMenuRecentGoogle.Enabled = false));
                return;
            }

            // Counts FL2 entries rather than GDocs.NumDocsListed, capped at four; e.g. 10 entries
            // gives 4 and 2 entries gives 2.
            int DocsListed = FL2.DocFileInfo.Count;
            int NumInListToCheck = DocsListed;
            if (NumInListToCheck > 4) { NumInListToCheck = 4; }

            // Ensure 4 objs exist to start
            int MaxRecentsToSearch = 4;
            // Four empty slots are made first so indexes 0 to 3 always exist. Any slot left
            // unfilled keeps an empty URI, which the click handler treats as nothing to open.
            RecentGUIDocList.Clear();
            for (int i = 0; i < MaxRecentsToSearch; i++)
            {
                RecentGUIDocListC tObj = new RecentGUIDocListC();
                tObj.ShortName = "";
                tObj.URI = "";
                RecentGUIDocList.Add(tObj);
            }
            // After this sort the loop takes the last entries, reading index DocsListed - i; e.g.
            // with 10 entries, i = 1..4 reads indexes 9, 8, 7, 6 into slots 0..3.
            FL2.SortbyFileTime();

            // Now find the last 4 docs
            for (int i = 1; i < NumInListToCheck+1; i++)
            {
                RecentGUIDocListC tObj = new RecentGUIDocListC();
                tObj.FullLocalPathFile=FL2.DocFileInfo[DocsListed - i].PathFile;
                tObj.ShortName = Path.GetFileName(FL2.DocFileInfo[DocsListed - i].PathFile);
                // A path ending in '\' has no file name and is shown by its last folder name plus
                // '\'. E.g. docs\music\ gives the directory docs\music and its parent docs, so the
                // name is music\. With no parent, the whole directory part is used.
                if (String.IsNullOrEmpty(tObj.ShortName)) // then this is a folder, as filename is empty
                {
                    string tts1 = Path.GetDirectoryName(FL2.DocFileInfo[DocsListed - i].PathFile);
                    string tts2 = Path.GetDirectoryName(tts1);
                    if (!String.IsNullOrEmpty(tts2))
                    { tObj.ShortName = tts1.Remove(0, (tts2).Length + 1); }
                    else
                    { tObj.ShortName = tts1; }
                    tObj.ShortName = tObj.ShortName + "\\";
                }
                // If reading AlternateUri throws, the Google Docs home page is used as the link
                // instead.
                try
                { tObj.URI = FL2.DocFileInfo[DocsListed - i].AlternateUri; }
                catch
                { tObj.URI = "https://docs.google.com"; }
                tObj.Icon = FileIconLoader.GetFileIcon(tObj.FullLocalPathFile, false);
                  
                RecentGUIDocList[i-1] = tObj;
            }
            // FL2 is put back in path order once the four entries have been copied.
            FL2.SortbyPathFile();

            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => contextMenuRecentGoogle.Enabled = true));
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem1.Visible = true));
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem1.Visible = false));
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem2.Visible = false));
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem3.Visible = false));

            // Slot 0 is always written to the first item. Items 1 to 3 are shown only when FL2 has
            // more than 1, 2 or 3 entries, matching how many slots the loop filled.
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem.Text = RecentGUIDocList[0].ShortName));
            contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem.Image = RecentGUIDocList[0].Icon));

            if (DocsListed > 1)
            {
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem1.Visible = true));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem1.Text = RecentGUIDocList[1].ShortName));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem1.Image = RecentGUIDocList[1].Icon));
            }
            if (DocsListed > 2)
            {
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem2.Visible = true));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem2.Text = RecentGUIDocList[2].ShortName));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem2.Image = RecentGUIDocList[2].Icon));
            }
            if (DocsListed > 3)
            {
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem3.Visible = true));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem3.Text = RecentGUIDocList[3].ShortName));
                contextMenuRecentGoogle.Invoke(new MethodInvoker(() => noSyncYetToolStripMenuItem3.Image = RecentGUIDocList[3].Icon));
            }

            Thread.Sleep(0); // give lower priority tasks a slice
        }

        private void gooToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the slot's link only for an index from 0 to 3, a non-empty list and a non-empty
        /// URI; anything else does nothing.
        /// </summary>
        private void OpenRecentDocFromToolTip(int ToolTipNumber)
        {
            if ((RecentGUIDocList != null) & (ToolTipNumber < 4) && (ToolTipNumber >= 0) && (RecentGUIDocList.Count > 0) && (!String.IsNullOrEmpty(RecentGUIDocList[ToolTipNumber].URI)))
            { ShowURLinBrowser(RecentGUIDocList[ToolTipNumber].URI); }
            
        }
        private void noSyncYetToolStripMenuItem_Click(object sender, EventArgs e)
        { OpenRecentDocFromToolTip(0); }
        private void noSyncYetToolStripMenuItem1_Click(object sender, EventArgs e)
        { OpenRecentDocFromToolTip(1); }
        private void noSyncYetToolStripMenuItem2_Click(object sender, EventArgs e)
        { OpenRecentDocFromToolTip(2); }
        private void noSyncYetToolStripMenuItem3_Click(object sender, EventArgs e)
        { OpenRecentDocFromToolTip(3); }


        private void findInGoogleDocsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string PathGDocs = "";
            string PathGDriveExtra = "";

            if (GDocs.loggedIn == false) { return; }

            bool more = AppSettingsC.Instance.ShowFullGoogleListing;

            if (Settings.UserHasPremierAcct || GDocs.AccountData.IsFreeAppsAcct)
            {
                int pos = Settings.GUserName.IndexOf("@");
                PathGDriveExtra = "/a/" + Settings.GUserName.Substring(pos + 1);
            }
            
            PathGDocs = "https://docs.google.com" + PathGDriveExtra + "/" + "" + "#advanced-search/view=2";
            ShowURLinBrowser(PathGDocs);
        }

        /// <summary>
        /// The quota item belongs to PelmetroMenu, so the update is marshalled through that menu.
        /// </summary>
        private void SetQuotaMenuText(string Text, bool Visible)
        {
            PelmetroMenu.Invoke(new MethodInvoker(() => showQuotaToolStripMenuItem.Visible = Visible));
            PelmetroMenu.Invoke(new MethodInvoker(() => showQuotaToolStripMenuItem.Text = Text));

        }

        /// <summary>
        /// Like SetQuotaMenuText, these setters marshal through PelmetroMenu.Invoke, so they can be
        /// called from threads that do not own the menu.
        /// </summary>
        internal void SetSDMenuTitle(string Text)
        {
            PelmetroMenu.Invoke(new MethodInvoker(() => syncSummaryToolStripMenuItem.Text = Text));

        }

        internal void SetSDMenuIcon(Image SDIcon)
        {
            PelmetroMenu.Invoke(new MethodInvoker(() => syncSummaryToolStripMenuItem.Image = SDIcon));

        }

        internal void ShowForceSyncMenuItem(bool forceSyncVis)
        {
            PelmetroMenu.Invoke(new MethodInvoker(() => forceSyncNowToolStripMenuItem.Visible = forceSyncVis));
        }

        private void syncSummaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            detailedStatusToolStripMenuItem_Click(sender, e); // set sysncsuymmary menu to do a detailed status
        }

        private void forceSyncNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatForm.StartSyncNow();
            return;
        }

        /// <summary>
        /// Returns false only when the folder is not synced and the user answers Yes to uploading
        /// it. Every other path returns true, including cancel, success, a No answer and any error.
        /// </summary>
        internal bool MakePlaylist(string Folder)
        {
            StatForm.SetMain("Making playlist");
            // The sharing notice is shown once: the flag is set whether the user picks OK or
            // Cancel, and Cancel ends here with true.
            if (!Settings.ShownSharingMessage)
            {
                string aMessage = "Pelmetro will create a Google playlist file in .m3u and .pls format of the audio files in this folder. " + Environment.NewLine + Environment.NewLine + "You can stream this audio to most media players like iTunes, XBMC, Winamp, iPhone, Android etc.  The audio is streamed live from Google Docs." + Environment.NewLine + Environment.NewLine + "The audio files are shared to the media player, but protected with a 480bit Google ID. Only share files you have the rights to. This message is only shown the first time you create a playlist.";
                DialogResult result1 = MessageBox.Show(aMessage, "Audio streaming playlist creation", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                Settings.ShownSharingMessage = true;
                if (result1 == DialogResult.Cancel)
                { return true; }
            }

            bool TryUpload=false;

            // Determine whether we are dealing with a local path or a google path
            string PathPlusSep = Folder.ToLower();
            bool SyncedLocally = false;
            try
            {
                // If the lower-cased folder starts with a reparse target, that text is replaced by
                // the local link name, and the result is used when it exists. E.g. target d:\data
                // with local name c:\sync\data turns d:\data\music into c:\sync\data\music.
                foreach (FileList.ReparsePtC RPair in FL1.ReparsePointPairs)
                {
                    if (PathPlusSep.StartsWith(RPair.TargetPath))
                    {
                        string TryMatch = PathPlusSep.Replace(RPair.TargetPath, RPair.LocalName);
                        if (System.IO.File.Exists(TryMatch) || System.IO.Directory.Exists(TryMatch))
                        {
                            PathPlusSep = TryMatch.ToLower();
                            SyncedLocally = true;
                            break;
                        }
                    }
                } // end foreach

                // Otherwise the folder counts as synced when it is under SearchPath1 or contains
                // the mapped drive root.
                if (!SyncedLocally)
                { SyncedLocally = IsPelmetroSyncedFile(PathPlusSep); }

                if (!SyncedLocally)
                {
                    // query if they want it uploaded d
                    DialogResult result1 = MessageBox.Show("This folder is not currently synced with Google Docs. " + Environment.NewLine + "Pelmetro can upload this folder for you. Then, after it is uploaded, you can then select to create a playlist. " + Environment.NewLine + "Do you want to upload this folder now?", "Folder not synced, upload now?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result1 == DialogResult.Yes)
                        { TryUpload = false; }
                    else 
                        { TryUpload = true; }
                    return TryUpload;
                }

                // Find all files
                List<string> MusicPaths = GetMusicFiles(PathPlusSep);
                // An empty result is raised as an exception so that the catch shows its text in a
                // balloon.
                if (MusicPaths.Count == 0)
                { throw new System.Exception("No Google compatible audio files found"); }

                // FillInMusicInfo keeps only files that match an FL2 entry, so the playlist can
                // hold fewer tracks than were found. The list is then sorted with
                // MusicInfoPathFileComparer before writing.
                FillInMusicInfo(MusicPaths);
                MusicInfo.Sort(new MusicInfoPathFileComparer());

                // Both files are written into Folder as passed in, not into the resolved local
                // path.
                if (PlaylistType == "m3u") { MakeM3uPlaylist(Folder); }
                MakePLSPlaylist(Folder);

                // The folder itself is looked up with a trailing '\', the same form folder entries
                // take in FL2. An empty resource ID means there was no match.
                LocalFileListGen.CDocFileInfo TryFind = FindFL2Match(PathPlusSep + "\\");
                if (String.IsNullOrEmpty(TryFind.fastResID)) { throw new System.Exception("Playlist folder not found"); }

                Google.GData.Documents.DocumentEntry TryMatchingGDocs = GDocs.GetDocumentEntry(TryFind.fastResID);
                // Gives reader access to anyone with the link on the matched folder entry.
                GDocs.SetACLAnyoneWithLink(TryMatchingGDocs, "reader", false);
                TryUpload = true;
                
            }
            catch (Exception p)
            {
                string UserMessage = p.Message;
                // A message containing "bject" is shown as busy uploading. The balloon lasts a
                // third of the usual tooltip time, and the method still returns true.
                if (p.Message.Contains("bject")) { UserMessage = "Pelmetro busy uploading"; }

                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 3, "Pelmetro playlist", UserMessage, ToolTipIcon.Info);
                ProgramErrorHandler(1, p, "Error making Google playlist");
                TryUpload = true;
            }
            return TryUpload;
        }


        /// <summary>
        /// A case-insensitive prefix test against SearchPath1. The mapped-drive test uses Contains,
        /// so with drive letter G any path containing g:\ counts as synced.
        /// </summary>
        private bool IsPelmetroSyncedFile(string PathIn)
        {
            string LPIn = PathIn.ToLower();
            if (LPIn.StartsWith(Settings.SearchPath1.ToLower())) { return true; }
            if (Settings.MapDrive && (LPIn.Contains((Settings.MapDriveLetter + ":\\").ToLower()))) { return true; }

            return false;
        }

        private List<string> GetMusicFilesNonRecur(string FolderLC)
        {
          List<string> MusicPaths = new List<string>();  
          System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(FolderLC);
          System.IO.DirectoryInfo[] diArr = di.GetDirectories();
            foreach (var dri in diArr)
            {
                foreach (string ext in Settings.GDocsAudioExt)
                {
                    string GDocsSearchPattern = "." + ext;
                    System.IO.FileInfo[] fileNames = di.GetFiles("*" + GDocsSearchPattern);
                    foreach (System.IO.FileInfo sName in fileNames)
                    {
                       MusicPaths.Add(sName.FullName);
                    }
                }
            }
            return MusicPaths;
        }
        /// <summary>
        /// One recursive search per extension in GDocsAudioExt, so the results come grouped by
        /// extension; MakePlaylist sorts them afterwards.
        /// </summary>
        private List<string> GetMusicFiles(string FolderLC)
        {
            List<string> MusicPaths = new List<string>();
            foreach (string ext in Settings.GDocsAudioExt)
            {
                List<string> MusicPathsSub = GetFilesRecursive(FolderLC, "*." + ext);
                foreach (string str in MusicPathsSub)
                {
                    MusicPaths.Add(str);
                }
            }
            return MusicPaths;
        }

        /// <summary>
        /// Reads each file's tags. A missing title falls back to the file name without extension,
        /// and a duration that cannot be converted gives -1. Files with no FL2 match are left out,
        /// and a tag-reading exception reaches MakePlaylist's catch.
        /// </summary>
        private void FillInMusicInfo(List<string> MusicPaths)
        {
            MusicInfo.Clear();
            foreach (string mp in MusicPaths)
            {
                MusicInfoC MI = new MusicInfoC();
                MI.PathFile = mp;
                TagLib.File fv = TagLib.File.Create(mp);
                MI.Title = fv.Tag.Title;
                if (string.IsNullOrEmpty(MI.Title))
                {
                    MI.Title = Path.GetFileNameWithoutExtension(mp);
                }
                try { MI.Seconds = Convert.ToInt32(fv.Properties.Duration.TotalSeconds); }
                catch { MI.Seconds = -1; }

                CDocFileInfo TryFind = FindFL2Match(mp);
                if (TryFind != null && !String.IsNullOrEmpty(TryFind.fastResID))
                {

                    // The export format is the first extension in GDocsAudioExt that the
                    // lower-cased path ends with, defaulting to mp3; e.g. song.ogg, with ogg
                    // listed, gives &export=ogg.
                    string aXT = "mp3";
                    foreach (string XT in Settings.GDocsAudioExt)
                    {
                        if (mp.ToLower().EndsWith(XT))
                        {
                            aXT = XT;
                            break;
                        }
                    }

                    MI.Link = "http://docs.google.com/uc?id=" + StripResIDColon(TryFind.fastResID) + "&export=" + aXT;
                    MI.ResID = StripResIDColon(TryFind.fastResID);
                    MusicInfo.Add(MI);
                }
            }
        }

        /// <summary>
        /// Deletes any earlier file, then writes one #EXTINF line and one link line per track; e.g.
        /// a 215-second track titled Intro gives #EXTINF:215,Intro. AppendAllText on the
        /// just-deleted path creates the file fresh.
        /// </summary>
        internal void MakeM3uPlaylist(String Folder)
        {
            string FileOut = Folder + "\\Google Playlist.m3u";
            if (System.IO.File.Exists(FileOut)) { System.IO.File.Delete(FileOut); }
            string PLtext = "#EXTM3U" + Environment.NewLine;
            foreach (MusicInfoC mi in MusicInfo)
            {
                // Playlist:
                PLtext = PLtext + "#EXTINF:" + mi.Seconds + "," + mi.Title + Environment.NewLine;
                PLtext = PLtext + mi.Link + Environment.NewLine;
                
            }
  
            System.IO.File.AppendAllText(FileOut, PLtext);
            
        }

        /// <summary>
        /// Tracks are numbered from 1, each with File, Title and Length lines and a blank line. The
        /// footer records the count, e.g. NumberOfEntries=2 for two tracks, followed by Version=2.
        /// </summary>
        internal void MakePLSPlaylist(String Folder)
        {
            string FileOut = Folder + "\\Google Playlist.pls";
            if (System.IO.File.Exists(FileOut)) { System.IO.File.Delete(FileOut); }
            string PLtext = "[playlist]" + Environment.NewLine;
            int cnt = 0;
            foreach (MusicInfoC mi in MusicInfo)
            {
                cnt++;
                PLtext = PLtext + "File" + cnt + "=" + mi.Link + Environment.NewLine;
                PLtext = PLtext + "Title" + cnt + "=" + mi.Title + Environment.NewLine;
                PLtext = PLtext + "Length" + cnt + "=" + mi.Seconds + Environment.NewLine;
                PLtext = PLtext + Environment.NewLine;
            }
            PLtext = PLtext + "NumberOfEntries="+ cnt + Environment.NewLine;
            PLtext = PLtext + "Version=2"  + Environment.NewLine;
            System.IO.File.AppendAllText(FileOut, PLtext);
            
        }

        /// <summary>
        /// Returns a new empty entry, never null, when nothing matches, so callers test fastResID.
        /// E.g. with SearchPath1 C:\Sync, c:\sync\music\a.mp3 becomes \music\a.mp3 before it is
        /// compared.
        /// </summary>
        internal CDocFileInfo FindFL2Match(string FullPathIn)
        {
            CDocFileInfo DFI = new CDocFileInfo();

            // The incoming path is already lower case, so the root is lowered for the test. The
            // original root length still gives the right cut.
            // Mono lists a folder's files joined with '/', which FL2's paths spell '\'.
            if (FullPathIn.StartsWith(Settings.SearchPath1.ToLower())) { FullPathIn = FullPathIn.Substring(Settings.SearchPath1.Length).Replace('/', '\\'); }
            string PathLessExt = StripExt(FullPathIn).ToLower();
            PathLessExt = StripAllExtLC(PathLessExt);
            // The hash of the extension-free path is a cheap first filter; only entries with the
            // same stored hash get the full case-insensitive path comparison.
            int HashPLE = PathLessExt.GetHashCode();
            foreach (LocalFileListGen.CDocFileInfo TestDFI in FL2.DocFileInfo)
            {
                if (TestDFI.fastStrippedOfExtHash == HashPLE)
                {
                    if (TestDFI.PathFile.ToLower() == FullPathIn.ToLower())
                    { return TestDFI; }
                }
            }
            return DFI;
        }



        /// <summary>
        /// Walks the tree with an explicit stack instead of recursion, depth-first with the
        /// last-pushed subfolder first. A folder whose listing throws is skipped from that point,
        /// including its subtree, while the walk goes on.
        /// </summary>
        public List<string> GetFilesRecursive(string Folder, string SearchPattern)
        {
            var result = new List<string>();
            var stack = new Stack<string>();

            stack.Push(Folder);

            while (stack.Count > 0)
            {
                var dir = stack.Pop();

                try
                {
                    result.AddRange(Directory.GetFiles(dir, SearchPattern));
                    foreach (string dn in Directory.GetDirectories(dir)) {
                        stack.Push(dn);
                    }
                
                }
                catch { }


            }

            return result;


        }




        /// <summary>
        /// Skipped for a different_user view; when the setting is off, any existing hotkey is
        /// removed instead. The atom name joins the thread ID as eight hex digits with the form's
        /// type name; e.g. thread 1 gives 00000001 followed by the name. The returned atom is the
        /// ID that WndProc compares.
        /// </summary>
        internal void RegisterHotKey()
        {
            if (FirstViewFromCommandLine == "different_user") { return; }

            if (Settings.RegisterHotkey == false)
            {
                UnRegisterHotKey();
                return;
            }
            // a unique (system wide) atom identifying the hotkey 
            try
            {
                int ManagedTID = Thread.CurrentThread.ManagedThreadId;
                string shortAtomName = ManagedTID.ToString("X8") + this.GetType().FullName;
                m_HotkeyID = NativeMethods.GlobalAddAtom(shortAtomName);
                NativeMethods.RegisterHotKey(this.Handle, m_HotkeyID, (uint)(KeyModifiers.Ctrl | KeyModifiers.Alt), Settings.HotKeyValue);
            }
            catch (System.Exception p) { ProgramErrorHandler(1, p, "Register Hotkey"); }
        }

        /// <summary>
        /// Releases the hotkey and its atom using the ID saved by RegisterHotKey. A failure is
        /// reported at level 0.
        /// </summary>
        internal void UnRegisterHotKey()
        {
            if (FirstViewFromCommandLine == "different_user") { return; }
            try
            {
                NativeMethods.UnregisterHotKey(this.Handle, m_HotkeyID);
                NativeMethods.GlobalDeleteAtom(m_HotkeyID);
            }
            catch (System.Exception p) { ProgramErrorHandler(0, p, "Unregister Hotkey"); }
        }

        /// <summary>
        /// Handles only WM_HOTKEY with this form's ID. The message toggles the menu: it hides the
        /// menu if shown, and otherwise activates the form and shows and focuses it. WM_HOTKEY
        /// never reaches the base handler, while every other message does.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message msg)
        {
            const int WM_HOTKEY = 0x0312;
            switch (msg.Msg)
            {
                case WM_HOTKEY:
                    {

                        if ((short)msg.WParam == m_HotkeyID)
                        {
                            if (PelmetroMenu.Visible == true)
                            {
                                PelmetroMenu.Hide();
                                break;
                            }
                            this.Activate();
                            PelmetroMenu.Show();
                            PelmetroMenu.Focus();
                            PelmetroMenu.BringToFront();
                            PelmetroMenu.Select();
                        }
                    }
                    break;
                default:
                    base.WndProc(ref msg);
                    break;
            }
        }
    }
}
