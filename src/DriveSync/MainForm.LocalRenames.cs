/*
 * Keeps the tray menu and the local-to-Drive rename flow in step for the main form. UI changes
 * from worker code go through small call objects whose methods run via TrayMenu.Invoke or
 * listContextMenu.Invoke, so controls are only touched on the thread that owns them. The
 * recent-documents menu is built from FileList, and each of its four slots opens its stored link.
 * Local folder watching goes through a FolderMonitor on Settings.SearchPath1. Its pending renames
 * can be collapsed, and ApplyLocalRenames matches each one to a Drive entry by relative path and
 * renames it there, handing unfinished renames back to FolderMonitor when a recoverable error
 * stops the run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using LocalFileListGen;


namespace DriveSync
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Packs the flag into a BonusQuotaButtonVisibility and runs its SetBonusButtonVisible
        /// through TrayMenu.Invoke, which blocks until the UI thread has done it; the 10 ms sleep
        /// then yields the calling thread.
        /// </summary>
        internal void SetUiBusy(bool showBonus)
        {
            BonusQuotaButtonVisibility visibility = new BonusQuotaButtonVisibility();
            visibility.Owner = this;
            visibility.ShowBonus = showBonus;
            object result = TrayMenu.Invoke(new MethodInvoker(visibility.SetBonusButtonVisible));
            Thread.Sleep(10);
        }

        /// <summary>
        /// Rebuilds DocEntries for the recent-documents menu. With no documents the list is left
        /// empty; otherwise it holds exactly four slots. Any exception is reported through
        /// SendDebug rather than thrown.
        /// </summary>
        internal void FindMostRecentGDocs()
        {
            try
            {
                DocEntries.Clear();
                // The single | evaluates both tests. When Drive is off or there are no documents,
                // ClearRecentDocItems runs on the context menu's thread.
                if (!Drive.UseGDrive | Drive.DocCount == 0)
                {
                    DocEntries.Clear();
                    listContextMenu.Invoke(new MethodInvoker(ClearRecentDocItems));
                }
                else
                {
                    int MaxItems = FileList.DocFileInfo.Count;
                    FindRecentState recentState = new FindRecentState();
                    recentState.Owner = this;
                    recentState.ItemCount = MaxItems;
                    // TotalGDocs caps the filled slots at four, e.g. 10 documents give 4 and 2
                    // documents give 2.
                    int TotalGDocs = MaxItems > 4 ? 4 : MaxItems;

                    DocEntries.Clear();
                    // Four placeholders with empty links come first, so indexes 0 to 3 are always
                    // present and unfilled slots do nothing when clicked.
                    for (int m1 = 0; m1 < 4; m1++)
                    {
                        RecentDocEntry doc = new RecentDocEntry();
                        doc.DocDirectory = "";
                        doc.GDocLink = "";

                        DocEntries.Add(doc);
                    }
                    FileList.SortByLastWriteTime();
                    // The list is read from its end after sorting: n = 1 takes index MaxItems - 1
                    // into slot 0, n = 2 takes MaxItems - 2 into slot 1, and so on.
                    for (int n = 1; n < TotalGDocs + 1; n++)
                    {
                        RecentDocEntry doc = new RecentDocEntry();
                        doc.DocPathFile = FileList.DocFileInfo[MaxItems - n].Path;
                        doc.DocDirectory = Alphaleonis.Win32.Filesystem.Path.GetFileName(FileList.DocFileInfo[MaxItems - n].Path);
                        // An empty file name means the path ends in a separator, so the last
                        // folder name is shown instead. For "C:\A\B\", ThenPath is "C:\A\B" and
                        // ThenName is "C:\A". Removing that plus one separator gives "B", shown as
                        // "B\".
                        if (String.IsNullOrEmpty(doc.DocDirectory))
                        {
                            string ThenPath = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(FileList.DocFileInfo[MaxItems - n].Path);
                            string ThenName = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(ThenPath);
                            if (!String.IsNullOrEmpty(ThenName))
                            {
                                doc.DocDirectory = ThenPath.Remove(0, ThenName.Length + 1);
                            }
                            else
                            {
                                doc.DocDirectory = ThenPath;
                            }
                            doc.DocDirectory = doc.DocDirectory + @"\";
                        }
                        try
                        {
                            // Description holds the entry's link; if reading it throws, the docs
                            // home address is used instead.
                            doc.GDocLink = FileList.DocFileInfo[MaxItems - n].Description;
                        }
                        catch
                        {
                            doc.GDocLink = "https://docs.google.com";
                        }
                        doc.Icon = Logger.GetFileIcon(doc.DocPathFile, false);
                        DocEntries[n - 1] = doc;

                    }
                    // Path order is restored before PresentQuotaItems runs on the context menu's
                    // thread, with ItemCount set to the full document count.
                    FileList.SortByPath();
                    listContextMenu.Invoke(new MethodInvoker(recentState.PresentQuotaItems));
                    Thread.Sleep(0);
                }
            }

            catch (Exception ex0)
            {
                SendDebug(0, ex0, "FindMostRecentGDocs error.");
            }

        }


        private void OnUnusedEvent(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the link in slot 0 to 3. Out-of-range indexes, an empty list and slots with an
        /// empty link are ignored.
        /// </summary>
        private void OpenRecentDoc(int LocalArrayNumber)
        {
            if (DocEntries != null && LocalArrayNumber < 4 && LocalArrayNumber >= 0 && DocEntries.Count>0)
            {
                if (!String.IsNullOrEmpty(DocEntries[LocalArrayNumber].GDocLink))
                {
                    NavigateToUrl(DocEntries[LocalArrayNumber].GDocLink);
                }
            }
        }
        /// <summary>
        /// The four handlers below map menu items to slots 0 to 3.
        /// </summary>
        private void OpenRecentDocFirst(object sender, EventArgs e)
        {
            OpenRecentDoc(0);
        }

        private void OpenRecentDocSecond(object sender, EventArgs e)
        {
            OpenRecentDoc(1);
        }

        private void OpenRecentDocThird(object sender, EventArgs e)
        {
            OpenRecentDoc(2);
        }

        private void OpenRecentDocFourth(object sender, EventArgs e)
        {
            OpenRecentDoc(3);
        }


        private void OpenGoogleDriveWeb(object sender, EventArgs e)
        {


            string base_url = "";

            string UrlPostFix = "";
            string CaseNumber = "";
            // Nothing opens unless Drive is in use.
            if (!Drive.UseGDrive )
            {
                return;
            }
            if (Settings.UserHasPremierAcct | Drive.OurGDrive.IsSpecialUser)
            {

                int EmailLoc = Settings.GUserName.IndexOf("@");
                UrlPostFix = "/a/" + Settings.GUserName.Substring(EmailLoc + 1);

            }

            base_url = "https://docs.google.com" + UrlPostFix + "/" + CaseNumber + "#advanced-search/view=2";
            base_url = "https://drive.google.com/drive/my-drive";
            // Opens the address assigned last, the My Drive page.
            NavigateToUrl(base_url);

        }

        /// <summary>
        /// This and the three helpers after it share one pattern: copy the arguments into a call
        /// object and run its method through TrayMenu.Invoke, so the label, text, image or progress
        /// control changes on the UI thread.
        /// </summary>
        private void ShowStatusMessage(string statusText, bool isVisible)
        {
            StatusCall call = new StatusCall();
            call.Owner = this;
            call.IsVisible = isVisible;
            call.StatusText = statusText;
            object result = TrayMenu.Invoke(new MethodInvoker(call.UpdateStatusLabel));
        }

        internal void ShowMessage(string statusText)
        {
            MessageCall call = new MessageCall();
            call.Owner = this;
            call.StatusText = statusText;
            object result = TrayMenu.Invoke(new MethodInvoker(call.SetStatusText));
        }

        internal void SetThumbnail(Image statImage)
        {
            ImageCall call = new ImageCall();
            call.Owner = this;
            call.StatusImage = statImage;
            TrayMenu.Invoke(new MethodInvoker(call.SetStatusImage));
        }

        internal void SetProgressVisible(bool isToolVisible)
        {
            ProgressCall call = new ProgressCall();
            call.Owner = this;
            call.IsToolVisible = isToolVisible;
            object result = TrayMenu.Invoke(new MethodInvoker(call.SetToolVisible));
        }

        /// <summary>
        /// Passes the event straight to HandleRenameRequest.
        /// </summary>
        private void OnRenameRequested(object sender, EventArgs e)
        {
            HandleRenameRequest(sender, e);
        }

        private void OnSaveLogClick(object sender, EventArgs e)
        {
            Logger2.SaveLog();
        }

        /// <summary>
        /// Creates the monitor on first use. Later calls re-add a watch only when the search path
        /// has changed, compared case-insensitively by lowercasing both sides. The backup setting
        /// is applied and the monitor resumed on every call. DoEvents lets pending UI messages run.
        /// </summary>
        private void InitializeChangeSet()
        {
            if (State == null)
            {
                State = new FolderMonitor();
                State.CurrentFolder = Settings.SearchPath1;
                State.AddWatch(Settings.SearchPath1);
            }
            else if (State.CurrentFolder.ToLower() != Settings.SearchPath1.ToLower())
            {
                State.CurrentFolder = Settings.SearchPath1;
                State.AddWatch(Settings.SearchPath1);
            }
            State.SetSkipOriginalBackups(Settings.MakeOriginalsBackupInRoot);
            State.Resume();
            Application.DoEvents();

        }
        /// <summary>
        /// Writes the monitor's counts, deleted paths and pending renames to the debug text without
        /// changing them.
        /// </summary>
        private void LogChanges()
        {
            DebugText(FolderMonitor.DeletedCount + " new Deletions:");
            foreach (string snm in FolderMonitor.DeletedPaths)
            {
                DebugText("Del: " + snm);
            };
            DebugText(FolderMonitor.RenamedCount + " new Renames:");
            for (int i = 0; (i < FolderMonitor.PendingRenames.Count); i = (i + 1))
            {
                FolderMonitor.RenameRecord cRen = FolderMonitor.PendingRenames[i];
                DebugText("Old:" + cRen.OldPath + ", New:" + cRen.NewPath);
            }

            DebugText(FolderMonitor.ChangedCount + " new changes");
        }
        private void ResetPlaceholder()
        {
        }
        /// <summary>
        /// Merges chained renames in FolderMonitor.PendingRenames in place; RenLocalList is the
        /// same list object, not a copy. For A→B, B→C, C→D, with i = 0 the entry at j = 1 turns the
        /// first record into A→C, then j = 2 matches C and makes it A→D. Each absorbed record gets
        /// the placeholder on both paths, so later passes skip it.
        /// </summary>
        private void CollapseChainedRenames()
        {

            string sHolder = "_!sd_to_remove!";
            List<FolderMonitor.RenameRecord> ListToRemove = new List<FolderMonitor.RenameRecord>();
            List<FolderMonitor.RenameRecord> RenLocalList = FolderMonitor.PendingRenames;
            int Mx = RenLocalList.Count;
            FolderMonitor.RenameRecord cRen1;
            for (int i = 0; i < Mx; i++)
            {

                cRen1 = RenLocalList[i];
                for (int j = i + 1; j < Mx; j++)
                {
                    FolderMonitor.RenameRecord cRen2 = RenLocalList[j];
                    if (cRen2.NewPath != sHolder)
                    {
                        if (cRen1.NewPath == cRen2.OldPath)
                        {
                            cRen1.NewPath = cRen2.NewPath;
                            cRen2.OldPath = sHolder;
                            cRen2.NewPath = sHolder;
                            ListToRemove.Add(cRen2);
                        }
                    }
                }
            }
            // Absorbed records are removed only after both loops, because removing inside them
            // would shift the indexes the loops still use up to Mx.
            foreach (FolderMonitor.RenameRecord cRen in ListToRemove)
            {
                FolderMonitor.RenameRecord cLRP = cRen;
                bool dbl = FolderMonitor.PendingRenames.Remove(cLRP);
            }
        }

        /// <summary>
        /// Returns true when any rename, deletion or change is counted. On true, only
        /// ResetChangedCount is called here.
        /// </summary>
        internal bool HasPendingChanges()
        {
            if ((((FolderMonitor.RenamedCount + FolderMonitor.DeletedCount) + FolderMonitor.ChangedCount) > 0))
            {
                State.ResetChangedCount();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replays local renames on Drive. Each pending rename is matched to a document entry by
        /// its path relative to SearchPath1, the Drive title is updated, and the local entry is
        /// then brought in line.
        /// </summary>
        private void ApplyLocalRenames()
        {
            string sShortPath = "";

            if (!Settings.HandleLocalRenames)
            {
                return;
            }

            // The renames are copied into a local list before the monitor's history is cleared.
            // This run keeps working on its own list, and the index reached can be handed back
            // with it on failure.
            List<FolderMonitor.RenameRecord> RenLocalList = new List<FolderMonitor.RenameRecord>();
            foreach (FolderMonitor.RenameRecord cRen in FolderMonitor.PendingRenames)
            {
                RenLocalList.Add(cRen);
                DebugText(" ++renlist: " + cRen.OldPath + " to " + cRen.NewPath);
            }

            State.ClearRenameHistory();

            int i = 0;
            try
            {
                for (i = 0; (i < RenLocalList.Count); i = (i + 1))
                {
                    FolderMonitor.RenameRecord cRen = RenLocalList[i];
                    // A path under a reparse target is rewritten to use the link path, e.g.
                    // "D:\real\x" with target "D:\real" and link "C:\Sync\lnk" becomes
                    // "C:\Sync\lnk\x". Matching against the document list relies on this form.
                    foreach (FileListSD.ReparsePointPair rpncMkr in localFileList.ReparsePointPairs)
                    {
                        if (cRen.OldPath.StartsWith(rpncMkr.TargetPath))
                        {
                            cRen.OldPath = cRen.OldPath.Replace(rpncMkr.TargetPath, rpncMkr.LinkPath);
                        }
                        if (cRen.NewPath.StartsWith(rpncMkr.TargetPath))
                        {
                            cRen.NewPath = cRen.NewPath.Replace(rpncMkr.TargetPath, rpncMkr.LinkPath);
                        }
                    }
                    DebugText("attempting rename on Google, searching, Old:" + cRen.OldPath + ", New:" + cRen.NewPath);

                    // Relies on OldPath starting with SearchPath1, e.g. "C:\Sync" and
                    // "C:\Sync\a.txt" give "\a.txt". A shorter path makes Remove throw.
                    sShortPath = cRen.OldPath.Remove(0, Settings.SearchPath1.Length);
                    string lsShortPath = sShortPath.ToLower();
                    if (Settings.RootFoldersToEncrypt != null)
                    {
                        // A renamed root folder in the encryption list is replaced by its new
                        // lowercase relative name, and the settings are saved at once.
                        if (Settings.RootFoldersToEncrypt.Contains(lsShortPath))
                        {
                            bool bdel = Settings.RootFoldersToEncrypt.Remove(lsShortPath);
                            string lsNew = cRen.NewPath.Remove(0, Settings.SearchPath1.Length);
                            lsNew = lsNew.ToLower();
                            Settings.RootFoldersToEncrypt.Add(lsNew);
                            Settings.SaveAppSettings();
                            DebugText("Renamed RootFolderToEncrypt from " + lsShortPath + " to " + lsNew + " will miss encrypted renames inside this for this rename run");
                        }
                    }


                    bool RenIsEncrypted = false;
                    // A rename counts as encrypted only when the relative path should be encrypted
                    // and the new path is not an existing directory.
                    if (ShouldEncrypt(sShortPath) && !Alphaleonis.Win32.Filesystem.Directory.Exists(cRen.NewPath))
                    {
                        RenIsEncrypted = true;
                        DebugText(" searching for encrypted file " + sShortPath);
                    }


                    // Every document entry is checked. DisplayName is preferred over Path, and
                    // when the rename is encrypted the encrypted extension is added to both sides
                    // before they are compared.
                    for (int j = 0; j < FileList.DocFileInfo.Count; j++)
                    {
                        // A true IsEnabled aborts with "User Pause". The outer catch recognises
                        // that message, hands the renames back, and rethrows it.
                        if (IsEnabled) { throw new Exception("User Pause"); }

                        DocFileEntry DocFileFile = FileList.DocFileInfo[j];

                        string ClientPath = DocFileFile.Path;
                        if (!String.IsNullOrEmpty(DocFileFile.DisplayName))
                        {
                            ClientPath = DocFileFile.DisplayName;

                            if (RenIsEncrypted & !ClientPath.EndsWith(EncryptedExtension))
                            {
                                ClientPath = this.AddEncryptedExtension(DocFileFile.DisplayName);
                            }
                        }
                        else
                        {
                            if (RenIsEncrypted)
                            {
                                ClientPath = this.AddEncryptedExtension(DocFileFile.Path);
                            }
                        }

                        // The EndsWith check means the extension is added to sShortPath only once,
                        // not on each pass of the loop.
                        if (RenIsEncrypted & !sShortPath.EndsWith(EncryptedExtension))
                        {
                            sShortPath = this.AddEncryptedExtension(sShortPath);
                        }
                        // Trailing backslashes are trimmed so folder entries stored as "\dir\"
                        // match "\dir".
                        if (ClientPath.TrimEnd('\\') == sShortPath)
                        {
                            if (RenIsEncrypted & !cRen.NewPath.EndsWith(EncryptedExtension))
                            {
                                cRen.NewPath = this.AddEncryptedExtension(cRen.NewPath);
                                DebugText(" added enc extension");

                            }
                            DebugText("  Rename - found matching GDoc.  Updating name from " + DocFileFile.Path + " to " + Path.GetFileName(cRen.NewPath));
                            DeletionFound = true;
                            Logger2.AlertUser_bkg("Renaming: " + DocFileFile.Path + " to " + Path.GetFileName(cRen.NewPath));
                            try
                            {
                                RenameDriveFile(DocFileFile, Path.GetFileName(cRen.NewPath));
                                if (Settings.UseChangesFeed & ChangesFeedActive)
                                {
                                    BytesTotal = BytesTotal + 1L;
                                }

                                // The entry is re-read from Drive. It counts as renamed only when
                                // the returned title equals the new file name.
                                Google.Apis.Drive.v2.Data.File deRen = this.Drive.ReinitInfo(DocFileFile.ResourceId);

                                if (deRen != null)
                                {
                                    if (deRen.Title == Path.GetFileName(cRen.NewPath))
                                    {
                                        string sNP = FixUNCTruncatedNames(cRen.NewPath.ToLower(), Settings.SearchPath1.ToLower());
                                        // Folders get a trailing backslash. RenamePathPrefix then
                                        // rewrites the paths under the old prefix, and the search
                                        // stops.
                                        if (DocFileFile.DocumentType == Google.Documents.Document.DocumentType.Folder)
                                        {
                                            sNP = sNP + @"\";
                                            RenamePathPrefix(DocFileFile.Path, sNP, j);
                                            break;

                                        }
                                        // Files get their entry updated and written back at index
                                        // j.
                                        UpdateEntry(DocFileFile, sNP);
                                        FileList.DocFileInfo[j] = DocFileFile;

                                    }
                                    else
                                    {
                                        ReportError("rename failed on DFI2.PathFile to PFRen.NewPFName");
                                    }

                                }
                                else
                                {
                                    ReportError("rename failed on DFI2.PathFile to PFRen.NewPFName, deRen null");
                                }
                                // Only the first matching entry is renamed for each rename record.
                                break;
                            }
                            catch (Exception ex1)
                            {
                                // On a failed request, a successful list comparison is taken as a
                                // simultaneous edit on Google and the search stops. If the
                                // comparison also throws, the original exception goes up.
                                if (ex1.Message.Contains("Execution of request failed"))
                                {
                                    try
                                    {

                                        List<string> NewFilesFound =
                                                                        Drive.DoesGoogleFilelistMatchGoogleDocs(true);
                                        DebugText("User edit on Google and simultaneous local rename ");
                                        break;
                                    }
                                    catch (Exception)
                                    {
                                        DebugText("Probable network disconnection during rename - will try again later");
                                        throw ex1;
                                    }
                                }
                                // These messages go on to the outer handler. Any other error is
                                // reported through SendDebug, and matching continues with the next
                                // entry.
                                if (ex1.Message.Contains("User Pause")
                                    | ex1.Message.Contains("timed out")
                                    | ex1.Message.Contains("Ren DE null")
                                    | ex1.Message.Contains("Update title failed"))
                                {
                                    throw ex1;
                                }
                                SendDebug(1, ex1, "Google Server error renaming file:" + DocFileFile.Path);

                            }

                        }

                    }

                }
            }

            catch (Exception ex)
            {
                // For recoverable messages, the local list and the index i of the rename in
                // progress go to AppendRenames. "User Pause" is rethrown as is, and the rest
                // become one "Execution of request failed" exception. Any other exception is only
                // passed to SendDebug.
                if (ex.Message.Contains("Execution of request failed")
                    | ex.Message.Contains("User Pause")
                    | ex.Message.Contains("timed out")
                    | ex.Message.Contains("Ren DE null")
                    | ex.Message.Contains("Update title failed"))
                {
                    FolderMonitor.AppendRenames(RenLocalList, i);
                    if (ex.Message.Contains("User Pause"))
                    {
                        throw ex;
                    }
                    throw new Exception("Execution of request failed");
                }
                else
                {
                    SendDebug(1, ex, "Renaming file on google name:" + sShortPath);
                }

            }

        }

        /// <summary>
        /// Calls Update_DocTitle only when UseGDriveV2API is set; otherwise it returns without
        /// contacting Drive.
        /// </summary>
        private void RenameDriveFile(DocFileEntry DocFileFile, string FileName)
        {

            if (Settings.UseGDriveV2API)
            {
                Drive.Update_DocTitle(DocFileFile.ResourceId, FileName);
                return;

            }

        }


    }
}
