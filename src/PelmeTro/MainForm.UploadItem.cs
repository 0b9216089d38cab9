/*
 * Shows auto-updater progress in a progress window and uploads one local folder or file to Google
 * Drive, turning any failure into counters, flags and an error report. The updater handlers write
 * status text through SetStatusText and SetUpdateStatus, and decide whether a ready update
 * installs now or waits until ActionLoopRunning clears. UploadItem builds the local path from
 * settings.SearchPath1 and checks that the item still exists. It then finds the remote parent by
 * matching FilePath in localFileList.DocFileInfo and checks the parent's Editable flag before it
 * moves a link, creates a folder or uploads a file. The error counters, AbortRequested,
 * IsUploading and RestartFromLogin persist across calls; this file only raises them and never
 * resets them.
 */
namespace PelmeTro {
   public partial class MainForm : System.Windows.Forms.Form {
       /// <summary>
       /// Raised for each detected duplicate upload and for each inner exception whose message
       /// contains "400".
       /// </summary>
       internal int FormatErrorCount = 0;
       /// <summary>
       /// Compared with settings.maxUploadDuplicateDetectedCount; once it goes past that value, a
       /// duplicate forces a restart at level 7.
       /// </summary>
       internal int DuplicateErrorCount = 0;
       /// <summary>
       /// Counts permission, folder-mismatch and missing-parent failures; past 4, those failures
       /// are reported at level -1.
       /// </summary>
       internal int PermissionErrorCount = 0;
       /// <summary>
       /// Counts generic upload failures whose message lacks "access"; once it exceeds
       /// settings.UploadTaskErrCountMax, the sync is flagged to restart.
       /// </summary>
       internal int ConvertedCount = 0;
       /// <summary>
       /// Its DocFileInfo list is scanned in order, and the first entry whose FilePath equals the
       /// remote parent path, including its trailing backslash, is taken as the parent.
       /// </summary>
       LocalFileListGen.FileListSD localFileList;
       /// <summary>
       /// Candidates for a link move, matched to an upload by lowercased file name only; a matched
       /// entry is marked "moved" so that it is used at most once.
       /// </summary>
       internal System.Collections.Generic.List<DocFileEntry> movedEntries;
       /// <summary>
       /// Receives the Drive resource id of each folder that UploadItem creates.
       /// </summary>
       internal System.Collections.Generic.List<string> UploadPaths;
       internal DriveService driveService;
       /// <summary>
       /// Set to false by every error path that also sets AbortRequested.
       /// </summary>
       internal volatile bool IsUploading = false;
       /// <summary>
       /// Cancelled once the polling loop for a non-empty upload ends, whether the upload finished
       /// or AbortRequested stopped the wait.
       /// </summary>
       internal volatile System.Threading.CancellationTokenSource cancellationSource = null;
       /// <summary>
       /// Polled while a file upload runs; setting it from elsewhere ends the wait. Error paths set
       /// it together with RestartFromLogin.
       /// </summary>
       internal volatile bool AbortRequested = false;
       internal volatile bool ActionLoopRunning = false;
       /// <summary>
       /// Raised together with AbortRequested on every fatal upload error and on folder-creation
       /// failure.
       /// </summary>
       internal volatile bool RestartFromLogin;
       /// <summary>
       /// Set when an update is ready while ActionLoopRunning is true, so that the install waits
       /// for the current sync to finish.
       /// </summary>
       internal volatile bool UpdateInstallPending;
       internal bool InstallingUpdate;
       /// <summary>
       /// Lowered by one for each link file that is skipped rather than uploaded.
       /// </summary>
       internal long FileCount = 0;
       /// <summary>
       /// May be null; both status setters then return without doing anything.
       /// </summary>
       internal AccountSettingsForm ProgressWindow;
       internal wyDay.Controls.AutomaticUpdater updater;
       internal AppSettings.AppSettingsC settings;

        /// <summary>
        /// Any exception from setting the label text is swallowed, so a status update never
        /// interrupts an update or an upload.
        /// </summary>
        internal void SetStatusText(string text)
        {
            if (ProgressWindow == null)
            {
                return;
            }
            try
            {
                ProgressWindow.labelInfo.Text = text;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Writes the same label as SetStatusText and also logs the text. The handlers below call
        /// both setters back to back, so this fixed English message replaces the updater's
        /// translated caption at once.
        /// </summary>
        internal void SetUpdateStatus(string text)
        {
            if (ProgressWindow == null)
            {
                return;
            }
            try
            {
                ProgressWindow.labelInfo.Text = text;
                LogStatus("SetUpateText: " + text);
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Each updater event handler writes the matching translated menu caption and then
        /// overwrites it with a plain status message.
        /// </summary>
        private void OnUpdateCancelled(object sender, System.EventArgs e)
        {
            SetStatusText(updater.Translation.CheckForUpdatesMenu);
            SetUpdateStatus("Update cancelled");
        }
        private void OnUpdateChecking(object sender, wyDay.Controls.BeforeArgs e)
        {
            SetStatusText(updater.Translation.CancelCheckingMenu);
            SetUpdateStatus("Checking for updates...");
        }
        private void OnUpdateDownloading(object sender, wyDay.Controls.BeforeArgs e)
        {
            SetStatusText(updater.Translation.CancelUpdatingMenu);
            SetUpdateStatus("Downloading update ...");
        }
        private void OnUpdateAvailable(object sender, System.EventArgs e)
        {
            SetStatusText(updater.Translation.DownloadUpdateMenu);
            SetUpdateStatus("Update is available");
        }
        /// <summary>
        /// Asks the user only when AskBeforeProgramUpdate is set; otherwise the answer counts as
        /// Yes.
        /// </summary>
        private void OnReadyToInstall(object sender, System.EventArgs e)
        {
            SetStatusText(updater.Translation.InstallUpdateMenu);
            string message = "There is a Pelmetro update ready to install.  Do you want to install it now?\r\nUpdate details: " + updater.Changes;
            System.Windows.Forms.DialogResult result;
            if (settings.AskBeforeProgramUpdate)
            {
                result = System.Windows.Forms.MessageBox.Show(message, "Pelmetro: Do you want to update now?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            }
            else
            {
                result = System.Windows.Forms.DialogResult.Yes;
            }
            InstallingUpdate = true;
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // Installing during a running sync is deferred: the error is reported at level 0
                // and UpdateInstallPending is set instead of calling InstallNow.
                if (ActionLoopRunning)
                {
                    ReportError(0, new System.Exception ("About to install update"), "Program update ready. Will install update when this sync is done.");
                    UpdateInstallPending = true;
                }
                else
                {
                    SetUpdateStatus("Update is now being installed. Pelmetro may restart...");
                    InstallingUpdate = true;
                    updater.InstallNow();
                }
            }
            else
            {
                // On No, this only informs the user; this handler schedules nothing.
                System.Windows.Forms.MessageBox.Show("Pelmetro will update after you next quit the program.", "Pelmetro Update Postponed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }
        private void OnUpToDate(object sender, wyDay.Controls.SuccessArgs e)
        {
            SetStatusText(updater.Translation.CheckForUpdatesMenu);
            // The shown version is that of the executing assembly.
            SetUpdateStatus("You have the latest version (" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")");
        }
        private void OnUpdateCheckFailed(object sender, wyDay.Controls.FailArgs e)
        {
            SetStatusText(updater.Translation.CheckForUpdatesMenu);
            SetUpdateStatus("Update checking failed " + e.ErrorTitle);
            // A failed check is reported at level 0, while a failed download below is reported at
            // level 1.
            ReportError(0, new System.Exception ("Update checking Failed"), "\r\nError: " + e.ErrorTitle + " : " + e.ErrorMessage);
        }
        private void OnUpdateDownloadFailed(object sender, wyDay.Controls.FailArgs e)
        {
            SetStatusText(updater.Translation.CheckForUpdatesMenu);
            SetUpdateStatus("Update failed to download or extract.");
            ReportError(1, new System.Exception ("Auto update failure"), "Program update failed to download or extract correctly, will retry in a few minutes.\r\nError: " + e.ErrorTitle + ",details: " + e.ErrorMessage);
        }
        /// <summary>
        /// Returns true on success and also when it skips re-uploading an existing folder, skips an
        /// unmoved link file or moves a link. Returns false when the local item is gone, when a
        /// duplicate is bypassed for "&amp;amp;", and after any caught exception. A remotePath
        /// ending in a backslash means a folder. docEntry receives the new Drive metadata through
        /// ApplyFileEntry.
        /// </summary>
        private bool UploadItem(string localRelativePath, string remotePath, bool replaceExisting, DocFileEntry docEntry, bool convertToGoogleFormat)
        {

            // Plain concatenation, so either SearchPath1 must end with a separator or
            // localRelativePath must begin with one.
            string localPath = settings.SearchPath1 + localRelativePath;
            string entryStatus = docEntry.Status;
            bool linkMoved = false;
            string movedLinkId = "";
            new Google.Documents.Document();
            Google.Apis.Drive.v2.Data.File parentFolder = new Google.Apis.Drive.v2.Data.File();
            Google.Apis.Drive.v2.Data.File createdFolder;
            Google.Apis.Drive.v2.Data.File copy;
            string fileName = null;
            string folderName = null;
            string parentPath = null;
            bool MyNoPermissions = false;
            bool needsRefresh;
            try
            {
                // A trailing backslash on the remote path marks a folder; anything else is handled
                // as a file.
                if (remotePath.EndsWith("\\"))
                {//its a directory
 

                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(localPath))
                    {
                        LogStatus("Upload directory " + localRelativePath + " has been deleted, cannot upload");
                        needsRefresh = false;
                        return needsRefresh;
                    }

                    // Only folders with status "unique" get created. With any status other than
                    // "unique" or one containing "newer", folderName and parentPath stay null,
                    // both create branches are skipped and the method returns true.
                    if (entryStatus == "unique")
                    {
                        // Example: "A\B\C\" trims to "A\B\C", giving folderName "C" and parentPath
                        // "A\B\". TrimEnd stops at the backslash because the trim set holds only
                        // the folder name's characters. For a top-level "C\", LastIndexOf returns
                        // -1, so parentPath becomes empty and the parent lookup is skipped.
                        string trimmedPath = remotePath.TrimEnd(new char[] { '\\' });
                        folderName = trimmedPath.Substring(trimmedPath.LastIndexOf("\\") + 1);
                        parentPath = trimmedPath.TrimEnd(folderName.ToCharArray());
                        LogStatus("UL Dir from:" + localPath + " to GDOC:" + parentPath + " " + folderName);
                    }
                    else if (entryStatus.Contains("newer"))
                    {
                        //don't re-upload folders
                        LogStatus("not re-uploading existing folder:" + localPath);
                        needsRefresh = true;
                        return needsRefresh;
                    }
                }
                else
                {
                    //has to be a file
                    if (!Alphaleonis.Win32.Filesystem.File.Exists(localPath))
                    {
                        LogStatus("Upload file " + localRelativePath + " has been deleted, cannot upload");
                        needsRefresh = false;
                        return needsRefresh;
                    }
                    // Files accepted by IsGDocsAudioFile are never uploaded as content here: they
                    // are only handled when a moved entry with the same file name exists.
                    if (IsGDocsAudioFile(localPath))
                    {//check for a link move here  
                        string linkFileName = Alphaleonis.Win32.Filesystem.Path.GetFileName(localRelativePath).ToLower();
                        if (movedEntries != null)
                        {
                            foreach (DocFileEntry movedEntry in movedEntries)
                            {
                                // Matching uses the file name alone, so several moved entries can
                                // match. Each unmoved match is marked, and the last one supplies
                                // movedLinkId.
                                if (Alphaleonis.Win32.Filesystem.Path.GetFileName(settings.SearchPath1 + movedEntry.LocalPath).ToLower() == linkFileName)
                                {
                                    if (movedEntry.Status != "moved")
                                    {
                                        movedEntry.Status = "moved";
                                        linkMoved = true;
                                        movedLinkId = movedEntry.ResourceId;
                                    }
                                    LogStatus("GLink move detected: UL File from:" + movedEntry.LocalPath + " to GDOC:" + localRelativePath);
                                }
                            }
                        }
                        if (!linkMoved)
                        {//link has to either be processed, or you will not detect any down file updates
                            // parentPath and fileName are still unset here, so they appear empty
                            // in this log line.
                            LogStatus("GLink skipped: UL File from:" + localPath + " to GDOC:" + parentPath + " " + fileName);
                            FileCount--;
                            needsRefresh = true;
                            return needsRefresh;
                        }
                    }
                    Alphaleonis.Win32.Filesystem.FileInfo localFileInfo = new Alphaleonis.Win32.Filesystem.FileInfo(localPath);
                    parentPath = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(remotePath);
                    fileName = Alphaleonis.Win32.Filesystem.Path.GetFileName(remotePath);
                    LogStatus("UL File from:" + localPath + " to GDOC:" + parentPath + " " + fileName);
                }
                DocFileEntry parentEntry = new DocFileEntry();
                if (!string.IsNullOrEmpty(parentPath))
                {
                    // Folder parent paths already end in a backslash from the TrimEnd above; only
                    // file parent paths need one added to match FilePath.
                    if (folderName == null)
                    {
                        parentPath = parentPath + "\\";
                    }
                    foreach (DocFileEntry candidate in localFileList.DocFileInfo)
                    {
                        if (candidate.FilePath == parentPath)
                        {
                            parentEntry = candidate;
                            break;
                        }
                    }
                    if (parentEntry != null)
                    {
                        // A null result throws the "GD2: Google Drive could not find a parent
                        // folder" message, which the catch counts as a permission error.
                        parentFolder = driveService.GetFile(parentEntry.ResourceId);
                        if (parentFolder == null)
                        {
                            throw new System.Exception("GD2: Google Drive could not find a parent folder for file " + localPath + ", even though it reported one existed, possible folder mismatch. Will retry sync.");
                        }
                        try
                        {
                            // A missing Editable value counts as no permission, while an exception
                            // while reading it counts as permitted.
                            if (parentFolder.Editable != null)
                            {
                                MyNoPermissions = (bool)!parentFolder.Editable.GetValueOrDefault();
                            }
                            else
                            {
                                MyNoPermissions = true;
                            }
                        }
                        catch
                        {
                            MyNoPermissions = false;
                        }
                    }
                }
                if (MyNoPermissions)
                {
                    // The text contains "permission", so the catch reports it under the
                    // access-denied branch.
                    throw new System.Exception("You have no permission to upload to folder: " + parentEntry.FilePath);
                }
                // A detected link move calls MoveLink under the parent's resource id and returns
                // true with no upload. If the moved entry had no ResourceId, the link file falls
                // through to a normal upload.
                if ((parentEntry != null) && (linkMoved))
                {
                    if (!string.IsNullOrEmpty(movedLinkId))
                    {
                        driveService.MoveLink(movedLinkId, parentEntry.ResourceId, localRelativePath); //move link
                        needsRefresh = true;
                        return needsRefresh;
                    }
                }
                // A parent entry with no FilePath stands for the root, so parentFolder is cleared
                // and parentId below becomes null.
                if (string.IsNullOrEmpty(parentEntry.FilePath))
                { //blank vault parent
                    parentFolder = null;
                }
                if (!string.IsNullOrEmpty(folderName))
                {//are you creating a folder?
                    try
                    {
                        string parentId = parentFolder?.Id;
                        // A parent path was given but no parent folder was resolved, so the upload
                        // is stopped; the catch below rethrows this message unchanged.
                        if (!string.IsNullOrEmpty(parentPath)
                            &&
                            parentFolder == null)
                        { //blank parent
                            throw new System.Exception("Upload prevented - folder mismatch");
                        }

                        // If an item with this name already exists under the parent, "Duplicate
                        // upload prevented" is thrown instead of creating a second folder.
                        if (!driveService.ItemExists(folderName,
                            parentId, true, true))
                        {
                            Alphaleonis.Win32.Filesystem.DirectoryInfo directoryInfo = new Alphaleonis.Win32.Filesystem.DirectoryInfo(localPath);
                            System.DateTime folderTime;
                            try
                            {
                                // If the local write time can't be read, the current time is used
                                // as the folder time.
                                folderTime = directoryInfo.LastWriteTimeUtc;
                            }
                            catch
                            {
                                folderTime = System.DateTime.Now;
                            }
                            DriveService.FileEntry folderEntry;
                            try
                            {
                                // CreateFolder runs at most three times. A first exception leads
                                // to a second attempt after 556 ms, and a null result leads to one
                                // more attempt. An exception from the second or third call reaches
                                // the catch below.
                                createdFolder = driveService.CreateFolder(folderName, parentId, folderTime, "");
                            }
                            catch (System.Exception ex)
                            {
                                UpdateStatusLabel("GD2:Folder creation first pass exception " + ex.Message + " on folder " + folderName + ", retrying");
                                System.Threading.Thread.Sleep(556);
                                createdFolder = driveService.CreateFolder(folderName, parentId, folderTime, "");
                            }
                            if (createdFolder == null)
                            {
                                UpdateStatusLabel("GD2:Folder creation first pass exception on folder " + folderName + ", retrying");
                                System.Threading.Thread.Sleep(556);
                                createdFolder = driveService.CreateFolder(folderName, parentId, folderTime, "");
                            }
                            if (createdFolder == null)
                            {
                                throw new System.Exception("Google folder created a null folder");
                            }
                            folderEntry = new DriveService.FileEntry();
                            // FillFileEntry converts the Drive folder into a FileEntry, and
                            // ApplyFileEntry copies it into docEntry; a null ResourceId afterwards
                            // counts as failure.
                            driveService.FillFileEntry(createdFolder, folderEntry);
                            driveService.ApplyFileEntry(docEntry, folderEntry);
                            if (docEntry.ResourceId == null)
                            {
                                throw new System.Exception("DFI: Google v2 folder created a null folder");
                            }
                            UploadPaths.Add(docEntry.ResourceId);
                        }
                        else
                        {
                            throw new System.Exception("Duplicate upload prevented");
                        }
                    }
                    catch (System.Exception folderException)
                    {

                        // Duplicate and mismatch errors pass through unchanged. Any other folder
                        // error flags a restart, is reported at level 7 and becomes "Execution of
                        // request failed", which the outer catch reports again at level 7 unless
                        // an earlier branch there handled it.
                        if (folderException.Message.Contains("Duplicate upload prevented") | folderException.Message.Contains("folder mismatch"))
                            throw folderException;
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        ReportError(7, folderException, "Could not create folder, aborting upload. Will retry later");
                        throw new System.Exception("Execution of request failed");
                    }
                }
                else if (!string.IsNullOrEmpty(fileName))
                { //file
                    // Same guard as for folders: a non-empty parent path whose entry has no
                    // ResourceId means the parent was not found.
                    if (!string.IsNullOrEmpty(parentPath) // if not blank
            && parentEntry.ResourceId == null)
                    { //blank parent
                        throw new System.Exception("Upload prevented skipped - folder mismatch");
                    }

                    // With parentPath empty, parentEntry is the fresh object created above, so
                    // setting its ResourceId to the account root affects only this call.
                    if (string.IsNullOrEmpty(parentEntry.ResourceId))
                    { //blank parent
                        parentEntry.ResourceId = driveService.AccountInfo.RootFolderId;
                    }
                    // The duplicate check passes convertToGoogleFormat, so a converted upload is
                    // checked in the same way it will be stored.
                    if (driveService.ItemExists(Alphaleonis.Win32.Filesystem.Path.GetFileName(remotePath),
                        parentEntry.ResourceId, false, convertToGoogleFormat)) { throw new System.Exception("Duplicate upload prevented"); }
                    Alphaleonis.Win32.Filesystem.FileInfo fileInfo = new Alphaleonis.Win32.Filesystem.FileInfo(localPath);
                    System.DateTime lastWriteUtc = fileInfo.LastWriteTimeUtc;
                    long fileLength = fileInfo.Length;
                    // Zero-length files are sent synchronously through UploadEmptyFile; isEmpty is
                    // always true on this path.
                    if (fileLength == 0)
                    {
                        bool isEmpty = false;
                        if (fileLength == 0)
                        {
                            isEmpty = true;
                        }
                        copy = driveService.UploadEmptyFile(localPath, Alphaleonis.Win32.Filesystem.Path.GetFileName(remotePath), parentEntry.ResourceId, convertToGoogleFormat, lastWriteUtc, isEmpty);
                        DriveService.FileEntry fileEntry = new DriveService.FileEntry();
                        driveService.FillFileEntry(copy, fileEntry); driveService.ApplyFileEntry(docEntry, fileEntry);
                    }
                    else
                    {
                        // The returned task is not awaited. Instead, the loop polls
                        // UploadInProgress about every millisecond until the upload ends or
                        // AbortRequested is set.
                        System.Threading.Tasks.Task uploadTask = driveService.StartUpload(localPath, Alphaleonis.Win32.Filesystem.Path.GetFileName(remotePath), parentEntry.ResourceId, convertToGoogleFormat, lastWriteUtc);
                        while (!AbortRequested && driveService.UploadInProgress)
                        {
                            System.Threading.Thread.Sleep(1);
                        }
                        // After cancelling, about 165 ms of sleeps, with one DoEvents call, pass
                        // before UploadedFile is read.
                        cancellationSource.Cancel();
                        System.Threading.Thread.Sleep(55); System.Threading.Thread.SpinWait(3); System.Threading.Thread.Sleep(55); System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.SpinWait(3); System.Threading.Thread.Sleep(55);

                        if (driveService.UploadedFile != null)
                        {
                            DriveService.FileEntry fileEntry = new DriveService.FileEntry();
                            driveService.FillFileEntry(driveService.UploadedFile, fileEntry);
                            driveService.ApplyFileEntry(docEntry, fileEntry);
                        }
                        else
                        {
                            // An inner exception is rethrown as it is. Without one, a generic
                            // timeout is thrown unless AbortRequested is set; in that case the
                            // method falls through and returns true.
                            if (driveService.UploadFailed)
                            {
                                if (driveService.UploadTaskException != null)
                                    if (driveService.UploadTaskException.Message != null)
                                        UpdateStatusLabel("Upload Task Exception: " + driveService.UploadTaskException.Message);
                                if (driveService.UploadInnerException != null)
                                {
                                    if (driveService.UploadInnerException.Message != null)
                                    {
                                        UpdateStatusLabel("Upload Task N Exception: " + driveService.UploadInnerException.Message);
                                        throw driveService.UploadInnerException;
                                    }
                                }
                            }
                            if (!AbortRequested)
                            {
                                throw new System.Exception("GD2: Upload error. Possible network timeout");
                            }
                        }
                    }
                }
            }



            catch (System.Exception uploadException)
            {
                // Branches are tested in order, and a later match overwrites detail and errorLevel
                // set by an earlier one. handled only matters for the "Execution of request
                // failed" test at the end.
                string detail = "";

                int errorLevel = 1;
                bool handled = false;

                if (uploadException.Message.Contains("GD2: Google Drive could not find a parent folder"))
                {
                    detail = "\nGoogle Drive v2 folder mismatch. You may not have rights to upload to this shared folder.";
                    errorLevel = 2;
                    handled = true;
                    PermissionErrorCount++;
                }
                // Matches the timeout thrown above and also any exception raised while
                // driveService.UploadFailed is set. Every match waits 1556 ms. Example: with
                // UploadTaskErrCountMax 3, the fourth counted error switches to a level 7 restart.
                if (uploadException.Message.Contains("GD2: Upload error. Possible network timeout") | driveService.UploadFailed)
                { //general upload error

                    // A message containing "access" is treated as a file locked by another program
                    // and does not raise ConvertedCount, though the threshold is still checked.
                    if (uploadException.Message.Contains("access"))
                    {
                        detail = "\nFile is in use by another program.";

                    }
                    else
                    {
                        detail = "\nGoogle Drive v2 generic upload error. Your network might be down.";

                        ConvertedCount++;

                    }
                    errorLevel = 2;
                    handled = true;
                    System.Threading.Thread.Sleep(1556);
                    if (ConvertedCount > settings.UploadTaskErrCountMax)
                    {
                        detail = "\nGD2: Google server list error threshold exceeded. Restarting sync/";
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        errorLevel = 7;
                        handled = true;
                    }
                }


                if (uploadException.Message.Contains("Duplicate upload prevented"))
                {
                    // With the bypass setting on, a path containing "&amp;" returns false here,
                    // and nothing is counted or reported.
                    if (settings.ByPassGoogleAmpersandBug & localRelativePath.Contains("&amp;"))
                    {
                        UpdateStatusLabel("file " + localRelativePath + " contains &amp; Google ampersand error bypassed");
                        needsRefresh = false;
                        return needsRefresh;
                    }
                    else
                    {
                        DuplicateErrorCount++;
                        FormatErrorCount++;
                        // Example: with maxUploadDuplicateDetectedCount 5, duplicates one to five
                        // are reported at level 2 and the sixth forces a restart at level 7.
                        if (DuplicateErrorCount > settings.maxUploadDuplicateDetectedCount)
                        {
                            detail = "\nGoogle server list error threshold exceeded. Restarting sync it to prevent duplicates.";
                            RestartFromLogin = true;
                            AbortRequested = true;
                            IsUploading = false;
                            errorLevel = 7;
                            handled = true;
                        }
                        else
                        {
                            detail = "\nGoogle server list error detected. Bypassing it to prevent duplicates.";
                            errorLevel = 2;
                            handled = true;
                        }

                    }
                }
                // An exact match, not a substring test; it sets neither detail nor handled, and
                // errorLevel becomes 7.
                if (uploadException.Message == "maxRejectedPerUpload Exceeded")
                {
                    RestartFromLogin = true;
                    AbortRequested = true;
                    IsUploading = false;
                    errorLevel = 7;
                }
                if (uploadException.Message.Contains("permission"))
                {
                    detail = "\nGoogle access denied. You may not have rights to save to this shared folder.";
                    errorLevel = 2;
                    handled = true;
                    PermissionErrorCount++;
                }

                // Catches both mismatch messages thrown earlier, from the folder branch and the
                // file branch.
                if (uploadException.Message.Contains("folder mismatch"))
                {
                    detail = "\nGoogle access denied. You may not have rights to upload to this shared folder.";
                    errorLevel = 2;
                    handled = true;
                    PermissionErrorCount++;
                }


                // These tests read the inner exception's message. Because a later match overrides
                // an earlier one, an inner message containing both "400" and "transport" ends at
                // level 7.
                if (uploadException.InnerException != null)
                {

                    if (uploadException.InnerException.Message.Contains("400"))
                    {
                        detail = "\nThe file format may be too complex for Google's servers.";
                        FormatErrorCount++;
                        errorLevel = 2;
                        handled = true;
                    }

                    if (uploadException.InnerException.Message.Contains("403"))
                    {
                        // The inner message becomes the whole detail, and the sync is flagged to
                        // restart.
                        detail = "\n" + uploadException.InnerException.Message;
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        errorLevel = 7;
                        handled = true;
                    }
                    // The "uthenication" substring is matched as written. A "kept alive was closed
                    // by the server" outer message is excluded here and falls to the network
                    // branch below.
                    if ((uploadException.InnerException.Message.Contains("uthenication") | uploadException.InnerException.Message.Contains("transport"))
                        & !uploadException.Message.Contains("kept alive was closed by the server"))
                    {
                        detail = "Possible SSL or TLS Google problem. Will cancel upload and re-authenticate." + uploadException.InnerException.Message;
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        errorLevel = 7;
                        handled = true;
                    }
                    // Mixes inner and outer message tests. It pauses about 2.2 s with window
                    // messages pumped in between, marks the error handled and leaves errorLevel as
                    // it was, which is 1 when nothing else matched.
                    if (uploadException.InnerException.Message.Contains("unreachable") | uploadException.InnerException.Message.Contains("resolved") | uploadException.Message.Contains("timed out") | uploadException.Message.Contains("was closed"))
                    {//these are probably network-related recoverables
                        detail = "Possible network connectivity problem during upload. Slowing down";
                        System.Threading.Thread.Sleep(556);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(556);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(556);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(556);

                        handled = true;
                    }
                }
                // A catch-all for the folder-creation failure rethrown above when no earlier
                // branch handled it.
                if (uploadException.Message.Contains("Execution of request failed") & !handled)
                {
                    detail = " Generic error from Google Server. Pelmetro cancelling upload and will retry later.";
                    RestartFromLogin = true;
                    AbortRequested = true;
                    IsUploading = false;

                    errorLevel = 7;
                }
                // Permission-type failures are limited: the first four are shown at errorLevel, each
                // with pauses of about 1.1 s, and the fourth carries the notice. Other kinds are
                // reported at errorLevel.
                if (PermissionErrorCount <= 4)
                {
                    // These three message kinds are the ones that raise PermissionErrorCount
                    // above; the timeout message is not part of this test while the count is 4 or
                    // less.
                    if (uploadException.Message.Contains("permission")
                        | uploadException.Message.Contains("folder mismatch")
                        | uploadException.Message.Contains("GD2: Google Drive could not find a parent folder")
                        )
                    {
                        System.Threading.Thread.Sleep(556);
                        if (PermissionErrorCount == 4)
                        {
                            detail += "\r\nNo more such messages will be shown this sync.";
                        }
                        ReportError(errorLevel, uploadException, " Upload from: " + localPath + detail);
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(556);

                    }
                    else
                    {
                        ReportError(errorLevel, uploadException, " Upload from: " + localPath + detail);
                    }
                }
                else
                {
                    // Past the threshold, the generic timeout joins the permission kinds at level
                    // -1, while before it, a timeout is reported at errorLevel.
                    if (PermissionErrorCount > 4)
                    {
                        if (uploadException.Message.Contains("permission")
                        | uploadException.Message.Contains("folder mismatch")
                        | uploadException.Message.Contains("GD2: Google Drive could not find a parent folder")
                        | uploadException.Message.Contains("GD2: Upload error. Possible network timeout"))
                        {
                            // After four permission errors, these are reported at level -1.
                            // Other errors are reported at errorLevel.
                            ReportError(-1, uploadException, " Upload from: " + localPath + detail);
                        }
                        else
                        {
                            ReportError(errorLevel, uploadException, " Upload from: " + localPath + detail);
                        }
                    }
                }

                // Every caught exception ends here, returning false, including those that flagged
                // a restart.
                needsRefresh = false;
                return needsRefresh;
            }
            // Reached after a successful folder creation or upload, and after an aborted upload
            // that left no inner exception.
            return true;
        }
    }
}
