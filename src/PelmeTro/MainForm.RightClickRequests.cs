/*
 * Takes a path and a command number sent from another process by a right-click request and opens,
 * views, shares or uploads that file or folder through the Google Drive service. HandleIpcUpload
 * checks the path and login, then searches the document list FileList.DocFileInfo for a matching
 * relative path. On a hit it acts on the stored web link. Otherwise it copies the selection under
 * settings.SearchPath1, rebuilds localFileList through LoadFileList, runs the upload and polls
 * FindRecentUpload until the new item shows up. The shared uploadInProgress flag turns away
 * overlapping requests, and the finally block clears it and restores the pause state.
 * ResolveDuplicateUpload swaps the source for an identical copy already in the synced folder.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Alphaleonis.Win32.Filesystem;
using System.Security.Cryptography;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Runs one request to the end on the calling thread, with waits that pump messages through
        /// Application.DoEvents. From the branches below: 0 opens the item's web link, 1 views it,
        /// 2 uploads, 10 shares, 11 tries a playlist and otherwise uploads, 20 uploads with
        /// encryption, and 22 is a view that bypasses the busy check. Errors thrown inside the try
        /// are caught and shown as a balloon and an error report, not passed to the caller.
        /// </summary>
        private void HandleIpcUpload(string message, int command)
        {
            LogStatus("IPC message from other process: "+message);
            // Sleep(0) gives up the rest of the current time slice before any settings or state
            // are touched.
            System.Threading.Thread.Sleep(0);

            if (settings.UseGDriveV2API)
            {
                // This writes to the shared settings object, so it lasts past this call. With
                // MakeDirectUploadDir off, plain file uploads lose their sub-directory at the
                // check further down and land in the root of SearchPath1.
                settings.MakeDirectUploadDir = false;
            }

            // Clearing the flag before the busy check lets this request through even while an
            // earlier upload is still marked in progress. From then on it is handled exactly like
            // command 1.
            if (command == 22)
            {
                uploadInProgress = false;
                command = 1;
            }

            // This return sits before the try, so the finally block does not run and no pause or
            // progress state is changed by a rejected request.
            if (uploadInProgress)
            {
                string busyMessage = "Google servers still busy with previous right click upload";
                LogStatus(busyMessage);
                statusReporter.SetDetailsText(busyMessage);
                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2,
                    "Pelmetro", busyMessage, ToolTipIcon.Info);
                return;
            }

            // Captured before anything changes the pause flag, because the finally block works out
            // the new pause state from it.
            bool wasPaused = userPaused;
            // Set only when a right-click folder upload is added as an external folder link. The
            // polling loop then counts it as success even if the search finds no new file.
            bool folderLinkCreated = false; //sharing link
            // True only for command 10 on a folder when sharing sub-directories are off and
            // right-click folders make links. In that case the folder is added as an external
            // folder and uploaded like a single file.
            bool shareFolderAsLink = false;
            try
            {
                // Set inside the try, so every early return and every exception below passes
                // through the finally block, which clears it again.
                uploadInProgress = true;
                bool found = false;
                bool encrypting = false; //if we are encrypting during file upload
                string path=message;
                // This return is inside the try, so the finally block still clears the busy flag
                // and resets the pause state.
                if (!driveService.IsLoggedIn)
                {
                    ReportError(7, new Exception("Not yet logged in"), 
                        "IPC upload error. Pelmetro needs to be running and logged in before processing this command line.");
                    return;
                }

                // The encrypting variant first needs a password. When one is set, the request is
                // handled as a normal upload (command 2) with the encrypting flag on, which
                // changes the texts and registers the folder for encryption.
                if (command == 20)
                {
                    if (!PromptEncryptionPassword())
                    {
                        ReportError(0, new Exception("No encryption password set"),
                            "You must set a password to encrypt");
                        trayIcon.ShowBalloonTip(
                            settings.TooltipBalloonTime / 2,
                            "Pelmetro", "You must set a password to encrypt", ToolTipIcon.Info);
                        return;
                    }
                    encrypting = true;
                    command = 2;
                }

                // Both operands are evaluated because & is used. Folders are accepted only for
                // sharing, uploading or playlists. A folder sent with command 1, for example,
                // throws here, and the catch block shows the message in a balloon.
                if (Directory.Exists(path) &
                    !(command == 10 | command == 2 |
                      command == 11))
                {
                    throw new Exception("Folders not supported for viewing, select a file or document");
                }

                if (!System.IO.File.Exists(path) &&
                    !Directory.Exists(path))
                {
                    throw new Exception("IPC upload file " + path + " does not exist");
                }

                // Folders get a trailing backslash. Later code trims it off before calling
                // GetFileName, because GetFileName returns an empty string for a path ending in a
                // backslash.
                if (Directory.Exists(path)) path += @"\";

                // While the settings form is open the request is dropped: the progress window is
                // brought forward and nothing is uploaded.
                if (settingsFormOpen)
                {
                    ProgressWindow.Activate();
                    return;
                }

                // Resumes a paused sync and waits, pumping messages, until CleanupPending is
                // cleared. Setting ListingComplete makes the finally block pause again afterwards.
                // This block and the next can both run in one call.
                if (HasSyncedOnce)
                {
                    statusReporter.ResumeSync();
                    ListingComplete = true;

                    while (CleanupPending)
                    {
                        System.Threading.Thread.Sleep(56);
                        Application.DoEvents();
                    }
                }

                // Same resume and wait as above, used when the action loop is running but is not
                // busy with a command.
                if (ActionLoopRunning & !ProcessingCommand)
                {
                    statusReporter.ResumeSync();
                    ListingComplete = true;

                    while (CleanupPending)
                    {
                        System.Threading.Thread.Sleep(56);
                        Application.DoEvents();
                    }
                }

                // A successful playlist ends the request here. On failure the selection falls
                // through and is handled as a plain upload.
                if (command == 11)
                {
                    if (CreatePlaylist(message))
                    {
                        return;
                    }
                    else
                    {
                        command = 2;
                    }
                }

                statusReporter.SetMainStatus("Viewing file");
                statusReporter.SetDetailsText("Opening file " +
                    Path.GetFileName(path) + 
                    " for viewing or editing");

                // For a folder share, shareFolderAsLink decides whether the folder is later added
                // as an external link or copied as a new directory under SearchPath1.
                if (command == 10) //go ahead and start sharing if we don't already have the web link
                {
                    string itemType="file";
                    if (Directory.Exists(path))
                    {
                        itemType = "folder";
                        if (!settings.MakeSharingSubDir &
                            settings.RightClickFolderMakesLink)
                        {
                            shareFolderAsLink = true; 
                        }
                    }
                    statusReporter.SetMainStatus("Sharing " + itemType);
                    statusReporter.SetDetailsText("Sharing " + itemType +
                        " " + Path.GetFileName(path));
                }

                if (command == 2) //upload file
                {
                    string uploadType="file";
                    if (Directory.Exists(path))
                    {
                        uploadType = "folder";
                    }

                    string encryptText="";
                    if (encrypting) encryptText = "and encrypting ";

                    statusReporter.SetMainStatus("Uploading " + 
                        encryptText + uploadType);
                    statusReporter.SetDetailsText("Uploading "+
                        encryptText +uploadType +" " +
                        Path.GetFileName(path));
                }

                // The upload sub-directory defaults to DirectUploadSubDir. It is dropped for
                // single-file uploads when MakeDirectUploadDir is off, so such a file goes
                // straight under SearchPath1.
                string uploadSubDir = settings.DirectUploadSubDir;

                if (!settings.MakeDirectUploadDir & command == 2 &
                    !Directory.Exists(path))
                {
                    uploadSubDir = "";
                }

                // If an identical file already sits at SearchPath1 + uploadSubDir + file name,
                // path now points at that copy instead of the original selection.
                path = ResolveDuplicateUpload(uploadSubDir,
                    path);

                // The lowered path is used for all matching below. A selection reached through a
                // reparse point is rewritten to its target, but only when the rewritten path
                // exists, and only the first such pair is applied.
                string lowerPath = path.ToLower();

                foreach (LocalFileListGen.FileListSD.ReparsePointPair pair
                    in localFileList.ReparsePointPairs)
                {
                    if (lowerPath.StartsWith(pair.LinkPath))
                    {
                        string resolvedPath=lowerPath.Replace(
                            pair.LinkPath,pair.
                            TargetPath);
                        if (File.Exists(resolvedPath) | Directory.Exists(resolvedPath))
                        {
                            lowerPath = resolvedPath.ToLower();
                            break;
                        }
                    }
                }
                
                // Only selections inside SearchPath1, or anywhere on the mapped drive letter when
                // MapDrive is on, are looked up in the document list. Anything else goes straight
                // to the upload branch.
                if (lowerPath.Contains(settings.SearchPath1.ToLower()) |
                    (settings.MapDrive &
                    lowerPath.Contains((settings.MapDriveLetter + 
                    @":\").ToLower())))
                {
                    // SubstringAfter derives relativePath from the lowered path and SearchPath1.
                    // The loop below compares it with each entry's lowered RelativePath and skips
                    // entries with no RelativePath.
                    string relativePath = SubstringAfter(lowerPath,
                        settings.SearchPath1.ToLower());

                    if (FileList.DocFileInfo.Count > 0)
                    {
                        for (int index = 0;
                            index < FileList.DocFileInfo.Count;
                            index++)
                        {
                            if (FileList.DocFileInfo[index].
                                RelativePath != null)
                            {
                                if ( FileList.DocFileInfo[index].
                                    RelativePath.ToLower() == relativePath)
                                {
                                    string webLink;
                                    // A match without a WebLink reports a Google server error but
                                    // does not stop the loop, so later entries with the same
                                    // relative path are still tried.
                                    if (FileList.DocFileInfo[index].WebLink != null)
                                    {
                                        webLink=
                                            FileList.DocFileInfo[index].WebLink;
                                        if (command == 10)
                                        {
                                            ShareDownloadedFile(FileList.
                                                DocFileInfo[index]);
                                        }
                                        else 
                                        if (command == 0)//context menu stuff
                                        {
                                            OpenUrl(webLink);
                                        }
                                        else 
                                        if (command == 1) //view file
                                        {
                                            string docId=
                                                FileList.DocFileInfo[index].DocId;
                                            // Documents that are neither native nor images open in
                                            // the Google Docs viewer, keyed by the id after
                                            // StripTypePrefix. Native documents, images and
                                            // folders open their own web link.
                                            if (!IsNativeDocument(docId) &
                                                !IsImageFile(FileList.DocFileInfo[index].FilePath))
                                            {
                                                OpenUrl("https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" +
                                                    StripTypePrefix(docId));
                                            }
                                            else//folders cannot be previewed
                                            {
                                                OpenUrl(webLink);
                                            }
                                        }
                                        else
                                        if (command == 2)
                                        {
                                            string balloonText = "Upload OK";
                                            // Only a folder directly under SearchPath1 can be
                                            // registered. For example, with SearchPath1 "D:\Sync\"
                                            // and path "D:\Sync\Tax\", folderName becomes "Tax\"
                                            // and the paths match, giving the key "tax". For
                                            // "D:\Sync\A\Tax\" the comparison path "D:\Sync\Tax\"
                                            // differs, so it is refused.
                                            if (encrypting) //right click file encrypt
                                            {//folder must be top level,include destination
                                                string folderName = path.TrimEnd('\\');   //remove \ else LastIndexOf cant find the \
                                                folderName = folderName.Substring(folderName.LastIndexOf('\\') + 1) +
                                                    @"\";
                                                if (path.ToLower() == (settings.SearchPath1 + folderName).ToLower()) //no subdirs plz
                                                {
                                                    string encryptFolderKey = folderName.ToLower().TrimEnd('\\');
                                                    // A new key is added, saved and applied only when
                                                    // the list exists and does not already hold it. The
                                                    // icon and the balloon text are set on every
                                                    // top-level request, even when the key was already
                                                    // there.
                                                    if (settings.RootFoldersToEncrypt != null)
                                                    {
                                                        if (!settings.RootFoldersToEncrypt.Contains(encryptFolderKey))
                                                        {
                                                            settings.RootFoldersToEncrypt.Add(encryptFolderKey);
                                                            settings.SaveSettings();
                                                            SetEncryption(path.TrimEnd('\\'), 
                                                                settings.DoLocalNTFSEncryption);
                                                            ProgressTracker.InitializeRandomHashes();
                                                            IsSyncStopping = false;//watchers will start with next iteration of timer
                                                        }
                                                    }
                                                    CreateEncryptedFolderIcon(folderName);
                                                    balloonText = path + " set for Encryption";
                                                }
                                                else
                                                {
                                                    balloonText = "You can only Encrypt top level folders!";
                                                }
                                            }
                                            else
                                            {
                                                balloonText=Path.GetFileName(path) + " uploaded OK";
                                            }
                                            
                                            trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3,
                                                "Pelmetro", balloonText, ToolTipIcon.Info);
                                        }
                                        // Stops the scan at the first entry with a web link. found
                                        // also skips the whole upload branch below.
                                        found = true;
                                        break;
                                    }
                                    else
                                    {
                                        Exception urlError=new Exception("Direct upload URL not found on Google");
                                        ReportError(0, urlError,
                                            "Google server error");
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached when the selection is outside the synced paths or has no listed entry
                // with a link. It may still exist remotely, which is why the cache check further
                // down looks for the upload sub-directory.
                if (!found) //doc not in our DocFileInfo, so upload
                {   // we might still have not found it, does not mean it is not there
                    //file could be nested deeper in synced folders structure
                    string waitMessage = "Please wait, uploading your selection:\r\n" +
                        Path.GetFileName(path);
                    statusReporter.SetDetailsText(waitMessage);

                    string balloonTitle = Path.GetFileName(
                        path);
                    string plural = "";
                    if (Directory.Exists(path))
                    {
                        balloonTitle = Path.GetFileName(
                            path.TrimEnd('\\')) + @"\";
                        plural = "s";
                    }

                    string encryptSuffix = "";
                    if(encrypting)
                    {
                        encryptSuffix = " and encrypts";
                    }

                    trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3, balloonTitle, 
                        "Please wait while Pelmetro uploads" + encryptSuffix + " your file" +plural, ToolTipIcon.Info);

                    // This default target keeps the upload sub-directory. Folder uploads and
                    // root-level shares replace it below.
                    string relativeTarget = uploadSubDir + Path.GetFileName(path);
                    string targetPath = settings.SearchPath1 + relativeTarget;

                    // selectionDir is the last path segment with a backslash on the end. For
                    // example, "C:\Docs\Photos\" gives "Photos\", and "C:\Docs\a.txt" gives
                    // "a.txt\".
                    string selectionDir = path.TrimEnd('\\'); //last part is dir containing our selection
                    selectionDir = selectionDir.
                        Substring(selectionDir.LastIndexOf('\\') + 1) + @"\";

                    if (Directory.Exists(path))
                    {
                        // Folder uploads are placed directly under SearchPath1 and ignore
                        // uploadSubDir. They are either created as an empty local directory,
                        // filled later by SyncDirectories, or added as an external folder link.
                        if (command == 2)//upload directory
                        {
                            targetPath = settings.SearchPath1 + selectionDir;
                            if (!settings.RightClickFolderMakesLink)
                            {
                                Directory.CreateDirectory(targetPath);
                            }
                            else
                            {
                                AddExternalFolder(path.TrimEnd('\\'));
                                folderLinkCreated = true;
                            }

                            // Same encryption registration as for listed folders. Here the key
                            // comes from selectionDir, and the folder path given to SetEncryption
                            // is built under SearchPath1.
                            if (encrypting) //if right click encrypt
                            {
                                string rootFolderKey= selectionDir.ToLower().TrimEnd('\\');
                                if (settings.RootFoldersToEncrypt != null)
                                {
                                    if (!settings.RootFoldersToEncrypt.Contains(rootFolderKey))
                                    {
                                        settings.RootFoldersToEncrypt.Add(rootFolderKey);
                                        settings.SaveSettings();
                                        SetEncryption(settings.SearchPath1 + rootFolderKey,
                                            settings.DoLocalNTFSEncryption);
                                    }
                                }
                                CreateEncryptedFolderIcon(selectionDir);
                                settings.SaveSettings();
                            }
                        }
                        else //share folder as link
                        {
                            // A folder share either links the original folder or creates a folder
                            // named after the selection under the target path, for the listing to
                            // pick up.
                            if (shareFolderAsLink)
                            {
                                AddExternalFolder(path.TrimEnd('\\'));
                            }
                            else //10 to create weblink
                            {
                                DirectoryInfo createdDirectory = Directory.CreateDirectory(targetPath + selectionDir);
                            }
                        }
                    }
                    else
                    {
                        // Sharing a file with MakeSharingSubDir off copies it to the root of
                        // SearchPath1, not into the upload sub-directory.
                        if (command == 10 & !settings.MakeSharingSubDir)
                        {
                            targetPath = settings.SearchPath1 + Path.GetFileName(path);
                        }
                        CopyFileSafe(path, targetPath, true);
                    }

                    // The return still passes through the finally block, so the busy flag is
                    // cleared even though nothing was uploaded.
                    if (localFileList != null)
                    {
                        localFileList.EnsureStarted(); //it's possible that FL1 hasn't started running yet
                    }
                    else
                    {
                        LogStatus("FL1 is null, cannot IPC upload");
                        return;
                    }

                    string lowerUploadSubDir=uploadSubDir.ToLower();

                    bool alreadyUploaded=false; 
                    // With an empty document list the check below could never find the
                    // sub-directory, so the user is told and the full Google listing is run first,
                    // with pausing lifted.
                    if (FileList.DocFileInfo.Count == 0)
                    {//we are started before FL2, so there is no cache that would prevent reupload.
                        //so we need to populate the cache first
                        trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3,
                            "Pelmetro", "Listing your files on Google, please wait", ToolTipIcon.Info);
                        userPaused = false;
                        LogStatus("IPC direct upload, no files in FL2, filling in from Google");
                        driveService.PrepareDocListing();
                        bool listed = driveService.ListDocuments();
                    }

                    // Looks for a listed entry whose FilePath equals the upload sub-directory,
                    // compared in lower case. With several matches, the last one supplies
                    // cachedEntry and cachedDocId.
                    string cachedDocId = ""; //cache value from this function
                    DocFileEntry cachedEntry = new DocFileEntry();
                    using (var enumerator = FileList.DocFileInfo.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            DocFileEntry entry = enumerator.Current;
                            if (entry.FilePath.ToLower() == lowerUploadSubDir)
                            {
                                alreadyUploaded = true;
                                cachedEntry = entry;
                                cachedDocId =
                                    entry.DocId;
                            }
                        }
                    }

                    // This evaluates as (folder and command 2) or shareFolderAsLink. In both cases
                    // the list is narrowed to the selection folder under SearchPath1, and
                    // uploadSubDir is reset to it.
                    if (Directory.Exists(path) & command == 2 | shareFolderAsLink) //watcher does not watch top level dirs
                    {
                        uploadSubDir = selectionDir;
                        LoadFileList(settings.SearchPath1, 
                            uploadSubDir.TrimEnd('\\'));
                    }

                    // When the chosen command puts the item in the root, the cached sub-directory
                    // entry says nothing about it. The match is therefore discarded and the
                    // fresh-listing path below is used.
                    if (!settings.MakeSharingSubDir & command == 10 |
                        !settings.MakeDirectUploadDir & command == 2) 
                    {
                        alreadyUploaded = false;
                    }

                    //we already have the file
                    //here we have to be careful, as we could be sharing a selection that is in the
                    //root of the synced folders, so we need to run a new temp cache on it.

                    if (alreadyUploaded)
                    {
                        // Rebuilds the list around the existing sub-directory, then narrows it to
                        // the file, or registers the folder under the cached id. The first entry
                        // is then overwritten with the cached entry so the upload reuses the known
                        // remote id.
                        LoadFileList(settings.SearchPath1, 
                            uploadSubDir.TrimEnd('\\'));//does not watch top level dirs
                        if (File.Exists(path))
                        {
                            LoadFileList(settings.SearchPath1 + 
                                uploadSubDir, Path.GetFileName(path));
                        }
                        else if (Directory.Exists(path) & !settings.RightClickFolderMakesLink )
                        {
                            //when you right click upload a folder(to view), the parent folder is in FL2 and we want to keep it there
                            driveService.AddFolderEntry(selectionDir.TrimEnd('\\'),
                                cachedDocId, DateTime.Now, "");
                            ProgressTracker.InitializeRandomHashes();
                        }
                        // DocFileInfo must hold at least one entry after the LoadFileList calls
                        // above for index 0 to exist.
                        localFileList.DocFileInfo[0]=cachedEntry;// copy the file info we cached earlier
                        localFileList.DocFileInfo[0].DocId = cachedDocId;
                        localFileList.DocFileInfo[0].Status = "older+1F";
                    }
                    else //we don't already have the file, spin up the temp LocalFileListGen
                    {
                        // The first LoadFileList call lists the sub-directory under SearchPath1.
                        // The second one lists only the selected name inside it, so the rescan
                        // sees just this one addition.
                        if (!settings.MakeSharingSubDir & command == 10)
                        {
                            uploadSubDir = "";//the file is uploaded, but the link is hosted from the root of our synced folder
                        }                                           //same in the case of a folder
                        LoadFileList(settings.SearchPath1, 
                            uploadSubDir.TrimEnd('\\'));//watcher does not watch top level dirs
                        LoadFileList(settings.SearchPath1 + 
                            uploadSubDir, Path.GetFileName(path));
                    }

                    // remotePath mirrors where the item now sits locally and is passed to
                    // ShareDriveFile. For example, folder "Photos\" with uploadSubDir "Shared\"
                    // gives SearchPath1 + "Shared\Photos\" for a share, but SearchPath1 +
                    // "Photos\" for an upload.
                    string remotePath=
                        settings.SearchPath1+uploadSubDir
                        +Path.GetFileName(path);
                    if (Directory.Exists(path))
                    {
                        remotePath = settings.SearchPath1 + uploadSubDir + selectionDir;
                        if (command == 2)
                        {
                            remotePath = settings.SearchPath1 + selectionDir;
                        }
                    }

                    // The order matters: hashes are built, entries are reset, and the rescan is
                    // prepared. The status of the reused entry is then set again, after the reset,
                    // for the upload pass to see.
                    BuildDocumentHashes();
                    ResetFileEntries(localFileList);
                    localFileList.PrepareRescan(); //get ready to rescan for a single addition, will run when timer ticks
                    if (alreadyUploaded)
                    {
                        localFileList.DocFileInfo[0].Status = "older+1F";
                    }
                    // Taken before the upload starts. The search below looks back two further
                    // minutes from this time, so a slightly earlier server timestamp still
                    // matches.
                    DateTime uploadStart = DateTime.Now;

                    // When CountUploads returns false, the user chose to clear space. The thrown
                    // message is shown as a balloon by the catch block.
                    if (!CountUploads())
                    {
                        throw new Exception("User chose to clear space on rt click upload.  Upload not done.");
                    }

                    // Files and linked folders are uploaded here. A plain folder upload is left to
                    // the regular sync, which SyncDirectories feeds once the folder is found.
                    if (!Directory.Exists(path))
                    {
                        ProcessUploadList();
                    }
                    else
                    {
                        if (shareFolderAsLink)
                        {
                            ProcessUploadList();
                        }
                    }

                    // Searches by title without the extension; for example, "report.docx" is
                    // looked up as "report".
                    string searchTitle = Path.GetFileNameWithoutExtension(
                        Path.GetFileName(path));
                    found = false;
                    int attempt = 0;
                    // Polls at most four times with a five-second sleep after each miss. An item
                    // that never appears therefore costs about twenty seconds before the exception
                    // below.
                    while (!found & attempt < 4)
                    {
                        bool isFolder = false;
                        if (Directory.Exists(path))
                        {
                            isFolder = true;
                        }
                        Google.Apis.Drive.v2.Data.File uploadedFile =
                            driveService.FindRecentUpload(uploadStart.AddMinutes(-2), 
                            searchTitle, isFolder, false, false);
                        attempt++;
                        // Command 0 is checked on its own. The chain below handles commands 1, 2
                        // and 10 and falls through to the wait-and-retry branch.
                        if (uploadedFile != null & command == 0)//context menu stuff
                        {
                            uploadInProgress = false;
                            string alternateLink = uploadedFile.AlternateLink;
                            OpenUrl(alternateLink);
                            found = true;
                        }
                        if (uploadedFile != null & command == 1)
                        {
                            uploadInProgress = false;
                            string viewLink = uploadedFile.AlternateLink;
                            string fileId = uploadedFile.Id;

                            //folders not supported, view of document instead is impossible on Google servers
                            if (!IsNativeDocument(fileId) &
                                !IsImageFile(path))
                            {
                                OpenUrl("https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" +
                                    StripTypePrefix(fileId));
                            }
                            else//folders cannot be previewed
                            {
                                OpenUrl(viewLink);
                            }
                            found = true;
                        }
                        else
                        if (uploadedFile != null & command == 2 | folderLinkCreated)
                        {
                            uploadInProgress = false;
                            found = true;
                            if (Directory.Exists(path))
                            {
                                // With folder links off, the contents of the original folder are
                                // synced into the empty copy created earlier under SearchPath1.
                                if (!settings.RightClickFolderMakesLink)
                                {
                                    SyncDirectories(path, settings.SearchPath1
                                        + selectionDir);
                                }
                                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3,
                                    "Pelmetro", "now uploading " + selectionDir, ToolTipIcon.Info);
                            }
                            else
                            {
                                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 3,
                                    "Pelmetro", Path.GetFileName(path) + " uploaded OK", ToolTipIcon.Info);
                            }
                        }
                        else
                        if (uploadedFile != null & command == 10)
                        {
                            uploadInProgress = false;
                            // ShareDriveFile gets both the local path and the derived remotePath
                            // of the synced copy.
                            bool shared = ShareDriveFile(
                                uploadedFile, path, remotePath);
                            found = true;
                        }
                        else
                        {
                            LogStatus("Waiting for the Google server to index your file, try " + attempt);
                            statusReporter.SetDetailsText("Waiting for the Google server to index your file, try " + attempt);
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                    // Four misses in a row end the request with an error. The catch block below
                    // turns it into a balloon and an error report.
                    if (!found)
                    {
                        throw new Exception("Google server did not accept upload from right click menu");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions whose Source contains "Alpha" only update the status label. Others
                // get an error balloon and a report. An exception with no Source produces no
                // message at all.
                if (ex.Source != null)
                {
                    if (!ex.Source.Contains("Alpha"))
                    {
                        trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2, 
                        "Pelmetro", ex.Message, ToolTipIcon.Error);
                        ReportError(6, ex,
                            "Problem with IPC right click upload");
                    }
                    else
                    {
                        UpdateStatusLabel("right click upload Alpha exception ignored - "+
                            ex.Message);
                    }
                }  
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the busy flag
                // can never stay set after a handled request.
                ProgressTracker.InitializeRandomHashes();
                uploadInProgress = false;
                userPaused = !wasPaused;
                // When a resume block above set ListingComplete, sync is paused again and the flag
                // is cleared. Otherwise a previously synced session reapplies its pause state, and
                // a first run is left unpaused.
                if (ListingComplete)
                {
                    ListingComplete = false;
                    PauseRequested = false;
                    userPaused = true;
                    statusReporter.ApplyPauseState();
                }
                else if (HasSyncedOnce)
                {
                    statusReporter.ApplyPauseState();
                }
                else
                {
                    PauseRequested = false;
                    userPaused = false;
                }
            }
        }

        /// <summary>
        /// Points the shared localFileList at one folder and pattern, builds the list at level
        /// zero, and copies FilePath into RelativePath for entries under SearchPath1.
        /// HandleIpcUpload calls it once for the parent sub-directory and once for the item, and
        /// each call replaces the previous list contents.
        /// </summary>
        private void LoadFileList(string searchPath, 
            string searchPattern)
        {
            localFileList.SearchPath = searchPath;
            localFileList.SearchPattern = searchPattern;
            localFileList.SearchLevel = 0;
            localFileList.FLSettings = settings;
            localFileList.BuildList();

            using (var enumerator = localFileList.DocFileInfo.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DocFileEntry entry = enumerator.Current;
                    if (entry.FilePath.Contains(
                        settings.SearchPath1))
                    {
                        entry.RelativePath=
                            entry.FilePath;
                    }
                    
                }
            }

        }

        /// <summary>
        /// Returns the copy already in the synced folder when its size and SHA-1 hash match the
        /// source; otherwise it returns the source. For example, source "C:\x\a.txt" with subDir
        /// "Up\" and SearchPath1 "D:\Sync\" is checked against "D:\Sync\Up\a.txt". A folder source
        /// ends in a backslash, gives an empty file name, and is returned unchanged.
        /// </summary>
        private string ResolveDuplicateUpload(string subDir, string sourcePath)
        {
            string existingPath = settings.SearchPath1+subDir+Path.GetFileName(sourcePath);
            // The lower-cased form is also tested, although FileInfo and hashing below use the
            // path as built.
            if (File.Exists(existingPath) | File.Exists(existingPath.ToLower()))
            {
                FileInfo existingInfo = new FileInfo(existingPath);
                byte[] sourceHash;
                byte[] existingHash;
                FileInfo sourceInfo = new FileInfo(sourcePath);

                // Only files of equal length are hashed. A different length skips straight to
                // returning the source path.
                if (sourceInfo.Length == existingInfo.Length)
                {
                    using (HashAlgorithm hasher = new SHA1Managed())
                    {
                        using (Stream sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
                        {
                            sourceHash = hasher.ComputeHash(sourceStream);
                        }

                        using (Stream existingStream = new FileStream(existingPath, FileMode.Open, FileAccess.Read))
                        {
                            existingHash = hasher.ComputeHash(existingStream);
                        }
                    }

                    // Any differing byte means different content, and the original selection is
                    // uploaded.
                    for(int i=0;i<sourceHash.Length;i++)
                    {
                        if (sourceHash[i] != //hash bytes are different
                            existingHash[i])
                        {
                            return sourcePath;
                        }
                    }
                    LogStatus("Context upload: Duplicate of "+ sourcePath + " already exists, using existing version");
                    return existingPath;
                }
            }

            return sourcePath;
        }
    }
}
