/*
 * Shares Drive files and downloads the files listed for sync. Sharing starts from either a Drive
 * file object or a downloaded list entry. It asks the user for an access role through
 * PromptSharingRole, then either opens the browser sharing page or publishes the file and shows
 * its link in a ShareLinkForm run on the UI thread. Downloads take two passes over
 * FileList.DocFileInfo. CountFilesToDownload sets the progress maximum and totals from each
 * entry's SyncAction and the settings, then ProcessDownloadList walks the same list and downloads,
 * backs up, merges or skips each file. Successes go into ResultFileList and failures into
 * RemoteFileList.
 */
using System;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        // shares a drive file and shows its link when the file is published
        internal bool ShareDriveFile(Google.Apis.Drive.v2.Data.File sfFileToShare, string localPath, string emailAddress)
        {
            // Used for both dialogs and status text; folders get a trailing backslash so the user
            // can tell them from files.
            string shortName;
            string searchEngineUrl = "";
            string linkAddress = "";

            statusReporter.SetMainStatus("Sharing file");

            // The default link is the Drive page for the file; it is replaced below by the
            // hosted-page address when the HTML option applies.
            linkAddress = sfFileToShare.AlternateLink;

            // show an html file as a web page when its folder holds an index.html
            if (settings.ViewHTMLasWebPage & HasIndexHtml(localPath) == true)
            {
                // The hosted address is built from the id after StripTypePrefix, not from the raw
                // Drive id.
                string sfID_b64 = StripTypePrefix(sfFileToShare.Id);
                linkAddress = "https://googledrive.com/host/" + sfID_b64;
            }

            // The path is tested on the local disk, so localPath must be the local copy of the
            // Drive file.
            if (Directory.Exists(localPath) == false)
            {
                shortName = Path.GetFileName(localPath);
                statusReporter.SetDetailsText("Sharing file " + shortName);
            }
            else
            {
                string fname = localPath.TrimEnd('\\');
                // Takes the last path segment, e.g. "C:\docs\reports\" is trimmed to
                // "C:\docs\reports" and becomes "reports\".
                shortName = fname.Substring(fname.LastIndexOf('\\') + 1) + "\\";
                statusReporter.SetDetailsText("Sharing folder " + shortName);
            }

            if (settings.ShareLinkToSearchEngines)
            {
                // Computed before the role prompt because the search-engine branch below shows the
                // link before publishing.
                searchEngineUrl = driveService.GetSearchEngineUrl(linkAddress);
            }

            // choose reader or writer access, or the advanced sharing page
            string emailrole = PromptSharingRole(shortName);

            // A null or empty role means the dialog was cancelled or gave no usable role, and
            // nothing is published.
            if (string.IsNullOrEmpty(emailrole)) { return false; } // cancelled

            // The advanced choice hands all sharing to the browser page; the method reports
            // success without publishing anything itself.
            if (emailrole == "advanced")
            {
                OpenShareDialog(sfFileToShare.Id);
                return true;
            }

            bool bPublished = false;

            if (settings.ShareLinkToSearchEngines)
            {
                DialogHolderA ald1 = new DialogHolderA();
                ald1.Dialog = new ShareLinkForm(this, searchEngineUrl, linkAddress, shortName);
                // Invoke runs the dialog on the UI thread and blocks this thread until ShowLink
                // returns, so the link is shown before the publish call starts.
                this.Invoke(new Action(ald1.ShowLink));
                // In this branch the returned value is the publish result, even though the link
                // was already shown.
                bPublished = driveService.PublishFileWeb(sfFileToShare.Id, emailrole);
            }
            else
            {
                bPublished = driveService.PublishFileWeb(sfFileToShare.Id, emailrole);
                // Without search-engine sharing, the link is only shown once publishing succeeds.
                if (bPublished)
                {
                    DialogHolderB ald2 = new DialogHolderB();
                    string urlAddress2 = sfFileToShare.AlternateLink;
                    // The hosted-page address is rebuilt here because this branch does not use
                    // linkAddress from above.
                    if (settings.ViewHTMLasWebPage & HasIndexHtml(localPath) == true)
                    {
                        string sfID_b64 = StripTypePrefix(sfFileToShare.Id);
                        urlAddress2 = "https://googledrive.com/host/" + sfID_b64;
                    }
                    // The search-engine address is derived from the final link just before the
                    // dialog needs it.
                    searchEngineUrl = driveService.GetSearchEngineUrl(urlAddress2);
                    ald2.Dialog = new ShareLinkForm(this, searchEngineUrl, urlAddress2, shortName);
                    this.Invoke(new Action(ald2.ShowPublishedLink));
                }
            }

            // True only when PublishFileWeb succeeded, except for the advanced path, which
            // returned true earlier.
            return bPublished;
        }

        /// <summary>
        /// Looks only at the parent folder of the given path, e.g. "C:\site\page.html" checks
        /// "C:\site" for a file named index.html.
        /// </summary>
        private bool HasIndexHtml(string path)
        {
            if (Directory.GetFiles(Path.GetDirectoryName(path), "index.html").Length == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Shares a file from the download list; FilePath is relative and is joined to
        /// settings.SearchPath1 to reach the local copy.
        /// </summary>
        internal bool ShareDownloadedFile(DocFileEntry sfFileToShare)
        {
            string searchEngineUrl = "";
            statusReporter.SetMainStatus("Sharing file");
            statusReporter.SetDetailsText("Sharing file " + Path.GetFileName(sfFileToShare.FilePath));
            string link_urlAddress = sfFileToShare.AlternateLink;

            // show an html file as a web page when its folder holds an index.html
            if (settings.ViewHTMLasWebPage & HasIndexHtml(settings.SearchPath1 + sfFileToShare.FilePath) == true)
            {
                string sfID_b64 = StripTypePrefix(sfFileToShare.FileId);
                link_urlAddress = "https://googledrive.com/host/" + sfID_b64;
            }

            if (settings.ShareLinkToSearchEngines)
            {
                searchEngineUrl = driveService.GetSearchEngineUrl(link_urlAddress);
            }

            // Path.GetFileName returns an empty string for a path ending in a backslash, which
            // marks a folder entry.
            string shortFileName = Path.GetFileName(sfFileToShare.FilePath);
            if (string.IsNullOrEmpty(shortFileName))
            {
                // it must be a directory
                shortFileName = Path.GetFileName(sfFileToShare.FilePath.TrimEnd(new[] { '\\' }));
                shortFileName += "\\";
            }
            // choose reader or writer access, or the advanced sharing page
            string emailrole = PromptSharingRole(shortFileName);

            if (string.IsNullOrEmpty(emailrole)) { return false; }

            if (emailrole == "advanced")
            {
                OpenShareDialog(sfFileToShare.FileId);
                return true;
            }

            // The entry is fetched from Drive so the publish call uses the id of the file as Drive
            // reports it.
            Google.Apis.Drive.v2.Data.File eDocEntryToShare = driveService.GetFile(sfFileToShare.FileId);
            if (eDocEntryToShare != null)
            {
                if (settings.ShareLinkToSearchEngines)
                {
                    DialogHolderC ald3 = new DialogHolderC();
                    ald3.Dialog = new ShareLinkForm(this, searchEngineUrl, link_urlAddress, shortFileName);
                    object o = this.Invoke(new Action(ald3.ShowLink));
                    // The publish result is not used, so this branch returns true whatever the
                    // result.
                    bool bPublished = driveService.PublishFileWeb(eDocEntryToShare.Id, emailrole);
                }
                else
                {
                    // Outside search-engine mode the link dialog appears only after a successful
                    // publish.
                    if (driveService.PublishFileWeb(eDocEntryToShare.Id, emailrole))
                    {
                        DialogHolderD ald4 = new DialogHolderD();
                        string urlAddress2 = sfFileToShare.AlternateLink;
                        if (settings.ViewHTMLasWebPage & HasIndexHtml(settings.SearchPath1 + sfFileToShare.FilePath) == true)
                        {
                            string sfID_b64 = StripTypePrefix(sfFileToShare.FileId);
                            urlAddress2 = "https://googledrive.com/host/" + sfID_b64;
                        }
                        searchEngineUrl = driveService.GetSearchEngineUrl(urlAddress2);
                        ald4.Dialog = new ShareLinkForm(this, searchEngineUrl, urlAddress2, shortFileName);
                        object o = this.Invoke(new Action(ald4.ShowPublishedLink));
                    }
                }
            }
            else
            {
                // A missing Drive entry is reported as error code 6, and the method still returns
                // true.
                Exception ex = new Exception("File sharing could not find document entry");
                ReportError(6, ex, "Sharing error");
            }
            // Every path that got past the role prompt returns true, whether or not publishing
            // worked.
            return true;
        }

        /// <summary>
        /// Shows the modal role dialog and returns "reader", "writer" or "advanced", or null for
        /// any other AccessLevel, including a cancelled dialog.
        /// </summary>
        string PromptSharingRole(string filename)
        {
            SharingTypeForm frmsg = new SharingTypeForm(this, filename);

            DialogResult dr = frmsg.ShowDialog();
            if (frmsg.AccessLevel == null)
            {
                return null;
            }
            if (frmsg.AccessLevel == "advanced")
            {
                return frmsg.AccessLevel;
            }
            else if (frmsg.AccessLevel == "reader" | frmsg.AccessLevel == "writer")
            {
                return frmsg.AccessLevel;
            }

            return null;
        }

        /// <summary>
        /// Opens the Drive sharing settings page in the browser for the document id after its type
        /// prefix is stripped.
        /// </summary>
        internal void OpenShareDialog(string docId)
        {
            string idString = StripTypePrefix(docId);

            OpenUrl("https://drive.google.com/sharing/share?shareUiType=default&authuser=0&foreignService=googledrivesync&subapp=10&shareProtocolVersion=2&gaiaService=wise&theme=2&client=desktop&command=settings&hl=en_US&popupWindowsEnabled=false&id=" + idString);
        }

        /// <summary>
        /// Opens the Docs share page for the document id after the same prefix stripping.
        /// </summary>
        void OpenDocsShareDialog(string docId)
        {
            string idString = StripTypePrefix(docId);

            OpenUrl("https://docs.google.com/share?id=" + idString);
        }

        /// <summary>
        /// Reads a small text link file, pulls out its web address and opens it in the browser.
        /// </summary>
        internal void OpenGoogleLinkFile(string link_file_address)
        {
            string read_url = "";
            string link_str = "";

            try
            {
                FileInfo finfo = new FileInfo(link_file_address);
                // Files over 10240 bytes are ignored without any error report.
                if (finfo.Length > 10240)
                {
                    // too large to be a Google link file
                    return;
                }
                link_str = File.ReadAllText(link_file_address);

                if (string.IsNullOrEmpty(link_str))
                {
                    Exception ex = new Exception("Google link file empty");
                    ReportError(1, ex, "File: " + link_file_address);
                    return;
                }
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "File: " + link_file_address);
                return;
            }

            // The address is taken from the text between the "url": " marker and the following ",
            // "doc_id marker, so the link file must list url before doc_id.
            read_url = ExtractBetween(link_str, "url\": \"", "\", \"doc_id");

            LogToFile("opening google format link via command line:" + read_url);

            // only open web addresses read from the link file
            Uri linkUri;
            // Only an absolute http or https address gets past this check; anything else,
            // including a failed extraction, returns silently.
            if (!Uri.TryCreate(read_url, UriKind.Absolute, out linkUri) || (linkUri.Scheme != Uri.UriSchemeHttps && linkUri.Scheme != Uri.UriSchemeHttp))
            {
                return;
            }
            OpenUrl(read_url);
        }

        /// <summary>
        /// Returns true if an encryption credential already exists or the user enters a new
        /// password, and false if the password dialog gives none.
        /// </summary>
        bool PromptEncryptionPassword()
        {
            string passS = ReadEncryptedCredential();

            bool processPwd = false;

            if (passS == null)
            {
                NewPasswordForm gfepass = new NewPasswordForm(false);
                gfepass.Activate();
                // Modal, so the result is read only after the user closes the password dialog.
                gfepass.ShowDialog();

                if (string.IsNullOrEmpty(gfepass.ResultPassword) == false)
                {
                    bool bsuccess = SaveEncryptedCredentials(settings.GUserName, gfepass.ResultPassword);
                    System.Threading.Thread.Sleep(55);

                    bool bworked = SaveEncryptedCredentials(settings.GUserName, gfepass.ResultPassword);
                    System.Threading.Thread.Sleep(55);
                    // The credential is saved first so InitialiseFileEncryption runs with it
                    // already stored; then folder encryption is switched on and persisted.
                    InitialiseFileEncryption();
                    settings.DoFolderEncryption = true;
                    // Resetting the shown-error count lets encryption errors appear again under
                    // the new password.
                    settings.EncryptionErrorsShown = 0;
                    settings.SaveSettings();
                    gfepass.ResultPassword = "pelmetropelmetropelmetro";
                    gfepass.ResultPassword = "";
                    processPwd = true;
                }
                else
                {
                    gfepass.Close();
                    processPwd = false;
                }
            }
            else
            {
                processPwd = true;
            }
            return processPwd;
        }

        /// <summary>
        /// Sets primaryMaximum to the number of files chosen for download and lct to their bytes,
        /// while TotalRecords and totalBytes count every entry, folders included.
        /// </summary>
        void CountFilesToDownload()
        {
            int TotalRecords = 0;
            long totalBytes = 0;
            primaryMaximum = 0;
            defaultBatchSize = 0;
            long lct = 0;
            string PelmeTroAction;
            foreach (DocFileEntry drfi in FileList.DocFileInfo)
            {
                PelmeTroAction = drfi.SyncAction;

                TotalRecords++;
                totalBytes += drfi.FileSize;
                // skip any sub dirs
                if (drfi.IsFolder == false)
                {
                    if (PelmeTroAction == "unique")
                    {
                        // defaultBatchSize counts only files that exist only on the remote side.
                        this.defaultBatchSize++;
                    }

                    // With overwrite-all, every file is counted whatever its SyncAction.
                    if (settings.AppOverwriteAllLocal)
                    {
                        this.primaryMaximum++;
                        lct += drfi.FileSize;
                    }
                    else
                    {
                        // E.g. a "unique" 100-byte file and a "merge-olderA" 50-byte file with
                        // merging off give primaryMaximum 1 and lct 100.
                        if (PelmeTroAction == "unique" || PelmeTroAction == "newer+1" || PelmeTroAction == "newest-D")
                        {
                            this.primaryMaximum++;
                            lct += drfi.FileSize;
                        }
                        else if (settings.AppMergeFiles & (PelmeTroAction == "merge-olderA" | PelmeTroAction == "merge-newestB"))
                        {
                            this.primaryMaximum++;
                            lct += drfi.FileSize;
                        }
                        else if (settings.AppDoTimeOWMerge & PelmeTroAction == "merge-newestB")
                        {
                            this.primaryMaximum++;
                            lct += drfi.FileSize;
                        }
                    }
                }
            }

            // The progress bar is set up on its owning thread once primaryMaximum is known.
            object o = UploadProgressBar.Invoke(new MethodInvoker(InitPrimaryProgress));

            LogStatus("Counted " + primaryMaximum + " files and folders to download out of " + TotalRecords + " possible.  (  " + lct + " bytes out of " + totalBytes + " possible)");
            if (primaryMaximum > 0)
            {
                // HasUploads is only ever set to true here, never cleared.
                this.HasUploads = true;
            }
            statusReporter.SetSyncTotals(primaryMaximum, lct);
        }

        /// <summary>
        /// Runs the download pass; on return downloadRunning is false, failedCount holds the
        /// failures, and Forbidden403Errors has been logged and reset.
        /// </summary>
        void ProcessDownloadList()
        {
            string PelmeTroAction;
            int processed = 0;
            int aRecord = 0;
            bool forcebreak = false;
            failedCount = 0;
            bool transferfile = false;
            bool skip = false;
            bool was_word_merge = false;
            driveService.Forbidden403Errors = 0;
            this.downloadRunning = true;
            UserPausedDownload = false;
            try
            {
                LogStatus("Starting download");
                // RemoteFileList is cleared so that after this pass it holds only the clones of
                // entries that failed here.
                RemoteFileList.DocFileInfo.Clear();
                foreach (DocFileEntry drfi in FileList.DocFileInfo)
                {
                    // A pause set from elsewhere stops the loop before the next entry, leaving the
                    // rest unprocessed.
                    if (this.UserPausedDownload)
                    {
                        LogStatus("ProcessDownLoadListAbort signalled");
                        break;
                    }
                    // Names with the encrypted suffix that ISEncryptedFileAdvanced does not accept
                    // are removed as online duplicates or skipped unless encrypted-format
                    // downloads are on.
                    if (drfi.FilePath.EndsWith(encryptedSuffix) && (!ISEncryptedFileAdvanced(drfi.FilePath, drfi)))
                    {
                        if (RemoveDuplicateEncryptedOnline(drfi)) { continue; }

                        if (settings.DownloadEncryptedFormatFiles == false)
                        {
                            LogStatus("skipping downloading encrypted file " + drfi.FilePath);
                            continue;
                        }
                    }
                    // folders are not downloaded
                    if (drfi.IsFolder)
                    {
                        continue;
                    }
                    if ((!drfi.IsFolder) & (processed > 2) & forcebreak)
                    {
                        forcebreak = true;
                        PendingChanges.SetStatus(drfi.FilePath);
                        break;
                    }
                    skip = false;
                    transferfile = false;
                    was_word_merge = false;
                    PelmeTroAction = drfi.SyncAction;
                    if (CanSyncItem(drfi))
                    {
                        // The Word check applies only to entries that also exist locally, since a
                        // "unique" entry has no local copy.
                        if (PelmeTroAction != "unique" & string.IsNullOrEmpty(drfi.LocalPath) == false)
                        {
                            // local word documents are merged instead of overwritten
                            string docext = Path.GetExtension(drfi.LocalPath);
                            // The extension test ignores case, so ".DOCX" also counts.
                            if (docext.ToLower() == ".docx" | docext.ToLower() == ".doc")
                            {
                                was_word_merge = true;
                            }
                        }

                        // When non-Google types are not downloaded, an unknown-type file is
                        // treated as done without any transfer.
                        if (drfi.DocumentType == Google.Documents.Document.DocumentType.Unknown & !settings.DownloadNonGFileTypes)
                        {
                            transferfile = true;
                        }
                        else if (PelmeTroAction == "unique")
                        {
                            // aRecord counts download attempts and is decremented again on
                            // failure, so it ends as the count of successful transfers that passed
                            // this branch.
                            aRecord++;
                            LogStatus("Downloading " + drfi.FilePath);
                            transferfile = DownloadFile(drfi, true);
                        }
                        else if ((PelmeTroAction == "newer+1") | (PelmeTroAction == "newest-D") | settings.AppOverwriteAllLocal)
                        {
                            LogStatus("Backing up " + drfi.LocalPath + " then Downloading " + drfi.FilePath);
                            transferfile = ProcessDocument(drfi);
                        }
                        else if (settings.AppMergeFiles & (PelmeTroAction == "merge-olderA" | PelmeTroAction == "merge-newestB") & was_word_merge)
                        {
                            LogStatus("Do Word Merge, backing up " + drfi.LocalPath + " then Downloading (and merging with) " + drfi.FilePath);
                            // The local file is backed up before the merge so a failed merge does
                            // not lose local edits.
                            bool backedUp = BackupLocalFile(drfi);
                            PendingChanges.SetStatus(drfi.LocalPath);
                            transferfile = MergeWithWord(drfi);

                            // If the merge fails and overwrite-on-merge-fail is set, the file is
                            // replaced by the newest version through ProcessDocument.
                            if (!transferfile & settings.AppOverWriteOnMergeFail)
                            {
                                Exception exg1 = new Exception("Word Merge Failure");
                                ReportError(1, exg1, "App Over Write On Merge Fail set, you might only have Office 2003 which can't read .docx files. Trying overwriting with newest file");

                                LogStatus("Word Overwrite Merge, backing up " + drfi.LocalPath + " then Downloading " + drfi.FilePath);
                                transferfile = ProcessDocument(drfi);
                            }

                            if (transferfile)
                            {
                                // changeTracker keeps the last entry that was merged or
                                // overwritten after a merge.
                                changeTracker = drfi;
                            }
                        }
                        else if (settings.AppDoTimeOWMerge & PelmeTroAction == "merge-newestB" & !drfi.LocalIsNewer)
                        {
                            LogStatus("DoTimeOWMerge, backing up " + drfi.LocalPath + " then Downloading " + drfi.FilePath);
                            transferfile = ProcessDocument(drfi);
                        }
                        else
                        {
                            // Entries matching no rule leave the loop without counting as
                            // processed or failed.
                            skip = true;
                        }

                        if (!skip)
                        {
                            if (drfi.FilePath.EndsWith(encryptedSuffix))
                            {
                                // Only files that ISEncryptedFileAdvanced accepts are decrypted in
                                // place under SearchPath1.
                                if (ISEncryptedFileAdvanced(drfi.FilePath, drfi))
                                {
                                    DecryptDownloadedFile(settings.SearchPath1 + drfi.FilePath);
                                }
                            }
                            processed++;

                            if (transferfile)
                            {
                                ResultFileList.DocFileInfo.Add(drfi);
                                // Appends a marker, e.g. "unique" becomes "unique_done".
                                drfi.SyncAction += "_done";
                            }
                            else
                            {
                                failedCount++;
                                aRecord--;
                                // The action is set before cloning, so the copy in RemoteFileList
                                // carries "Download_failed".
                                drfi.SyncAction = "Download_failed";
                                DocFileEntry dfi = new DocFileEntry();
                                dfi = (DocFileEntry)drfi.Clone();
                                RemoteFileList.DocFileInfo.Add(dfi);
                            }
                        }

                        UpdateProgress(processed);

                        PendingChanges.SetStatus("");

                        // A StopThreshold of 8 ends the pass after the current entry.
                        if (StopThreshold == 8)
                        {
                            UpdateProgress(processed);
                            forcebreak = true;
                            PendingChanges.SetStatus(" ");
                            break;
                        }
                        int chckelapse = ComputeItemQuotaStatus(0, aRecord);
                    }
                }
            }
            catch (Exception ex) { ReportError(1, ex, "General download warning: " + ex.Message); }
            finally
            {
                // Cleared in finally so an exception does not leave the download flagged as
                // running; the exception itself is only reported, not rethrown.
                this.downloadRunning = false;
            }
            LogStatus("Download Complete, " + failedCount + " errors");
            if (driveService.Forbidden403Errors != 0)
            {
                LogStatus(" and Forbidden403Errors = " + driveService.Forbidden403Errors);
            }
            // Reset after logging so the next pass starts counting 403 errors from zero.
            driveService.Forbidden403Errors = 0;
        }

        void UpdateProgress(int count)
        {
            ProgressUpdater updater = new ProgressUpdater();
            updater.Host = this;
            updater.Progress = count;
            // Counts above the bar's maximum are dropped rather than sent to the control.
            if (updater.Progress <= fileProgress.Maximum)
            {
                // The value is applied on the progress bar's own thread through ApplyProgress.
                fileProgress.Invoke(new MethodInvoker(updater.ApplyProgress));
            }
        }

        bool DownloadFile(DocFileEntry dr, bool post)
        {
            statusReporter.UpdateFileProgress("Downloading", dr.FilePath, 4, dr.FileSize);

            // The entry is written under settings.SearchPath1; success is read from the service's
            // LastDownloadSucceeded flag, not from a return value.
            driveService.DownloadEntry(dr, settings.SearchPath1);
            return driveService.LastDownloadSucceeded;
        }
    }
}
