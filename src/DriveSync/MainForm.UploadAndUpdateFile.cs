/*
 * Uploads or updates local files on Google Drive, and registers a global hotkey that toggles the
 * tray menu. UploadFile starts a new upload or an update through Drive and polls until the
 * transfer ends or IsDownloading is set. It then either registers the result or sorts the failure
 * by its message text, raising error counters and, in severe cases, stopping the sync by setting
 * IsConnected and IsDownloading to true and IsRunning to false. UpdateFile decides for each entry
 * whether to skip it, update the existing Drive file in place, or delete it and upload a
 * replacement, and it calls UploadFile for each transfer. RegisterHotkey and UnregisterHotkey
 * manage an atom-based hotkey id, which WndProc matches against incoming WM_HOTKEY messages.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;

namespace DriveSync {
    public partial class MainForm : Form {

        //  - Upload a local file to Google. Returns true on success.
        //  - parameter file == null uploads a new file, otherwise the given file is updated
        internal bool UploadFile(String localPath,
                                      String title,
                                      String resourceId,
                                      bool convert,
                                      DateTime dateModified,
                                      Google.Apis.Drive.v2.Data.File file,
                                      DocFileEntry entry)
        {
            // Exceptions raised in this block, including the two thrown on purpose below, go to
            // the catch, which classifies them and returns false.
            try {
                // A null file makes StartUpload create a new Drive file from title, resourceId and
                // dateModified. Otherwise StartUpdate gets the existing Drive file and no title or
                // date.
                if (file == null) {
                    var q = Drive.StartUpload(localPath,
                                                       title,
                                                       resourceId,
                                                       convert,
                                                       dateModified);
                } else {
                    var r = Drive.StartUpdate(localPath,
                                                       convert,
                                                       file);
                }
                // Drive runs the transfer on its own. This loop polls every millisecond until
                // Drive.IsUploading drops or other code sets IsDownloading to abort, so it blocks
                // the calling thread for the whole transfer.
                while (IsDownloading == false && Drive.IsUploading == true) {
                    // Wait for upload finish or explicit abort call
                    Thread.Sleep(1);
                }

                // Once the wait ends, the shared CancelSource is cancelled. The thread then pauses
                // about 165 ms in total and pumps the Windows message queue once, so UploadResult
                // and the fault fields are read only after this pause.
                CancelSource.Cancel();
                Thread.Sleep(55);
                Thread.SpinWait(3);
                Thread.Sleep(55);
                Application.DoEvents();
                Thread.SpinWait(3);
                Thread.Sleep(55);

                // A non-null UploadResult counts as success. For a new upload, its data is copied
                // into a PendingUpload and registered against entry. Updates of an existing file
                // register nothing.
                if (Drive.UploadResult != null) {
                    if (file == null) {
                        DriveService.PendingUpload pending
                            = new DriveService.PendingUpload();
                        Drive.FillPendingUpload(
                                                Drive.UploadResult, pending
                                            );
                        Drive.RegisterPendingUpload(entry, pending);
                    }

                } else {
                    // Upload and update exceptions are logged separately, but only an update
                    // exception is rethrown. It then reaches the catch with its own message, and
                    // because TaskFaulted is true it goes to the interruption branch there.
                    if (Drive.TaskFaulted == true) {  // Task Faulted
                        if (Drive.UploadTaskException != null && Drive.UploadTaskException.Message != null) {
                            LogWarning("Upload Task Exception: " + Drive.UploadTaskException.Message);
                        }
                        if (Drive.UpdateTaskException != null) {
                            if (Drive.UpdateTaskException.Message != null) {
                                LogWarning("Update Task N Exception: "
                                        + Drive.UpdateTaskException.Message);
                                throw Drive.UpdateTaskException;
                            }
                        }
                    }
                    // When IsDownloading is already true, the wait was cut short by an abort. No
                    // exception is thrown then, so the method returns false without an upload
                    // result.
                    if (IsDownloading == false) {
                        // The catch matches this exact message text again, so changing it here
                        // changes how the failure is classified and reported.
                        throw new Exception("GD2: Upload error. Possible network timeout");
                    }
                    return false;
                }
            } catch (Exception eu) {

                // The checks below run in sequence and do not exclude one another: a later match
                // overwrites the message and logLevelV2 set by an earlier one. Level 7 marks a
                // panic abort, and detected records that some rule matched.
                String      message     = "";
                int         logLevelV2  = 1;
                bool        detected    = false; // any notification at all

                // folder mismatch due to Google server folder failure
                if (eu.Message.Contains("GD2: Google Drive could not find a parent folder")) {
                    // FolderCount counts folder and permission failures and is never reset in this
                    // method. It drives the throttling of reports at the end of the catch.
                    message = "\nGoogle Drive v2 folder mismatch. You may not have rights to upload to this shared folder.";
                    logLevelV2 = 2;
                    detected = true;
                    FolderCount++;
                 }

                // true upload interruption error, cancel and resynch
                if (eu.Message.Contains("GD2: Upload error. Possible network timeout") |
                    Drive.TaskFaulted == true) {
                    // This branch handles the timeout exception thrown above, or any exception
                    // while Drive.TaskFaulted is set. Only the generic case raises MatchCount; a
                    // message containing "access" is reported as a locked file and is not counted.
                    // The thread then sleeps about 1.5 s before classification continues.
                    if (eu.Message.Contains("access")) {
                        message = "\nFile is in use by another program.";
                    } else {
                        message = "\nGoogle Drive v2 generic upload error. Your network might be down.";
                        MatchCount++;
                    }
                    logLevelV2 = 2; // non visual warning 1
                    detected = true;
                    Thread.Sleep(1556);
                    // Example: with UploadTaskErrCountMax at 3, the fourth generic upload error
                    // counted raises MatchCount to 4 and escalates to a panic abort.
                    if (MatchCount > Settings.UploadTaskErrCountMax) {
                        message = "\nGD2: Google server list error threshold exceeded. Restarting sync/";
                        // This is the abort pattern repeated below. Setting IsDownloading to true
                        // also makes the polling loop above exit at once on any later call, and
                        // that call then returns false without throwing the timeout exception.
                        IsConnected = true;
                        IsDownloading = true;
                        IsRunning = false;
                        logLevelV2 = 7; // PanicAbort
                        detected = true;
                    }
                }

                // Duplicate detection reported by the upload
                if (eu.Message.Contains("Duplicate upload prevented")) {
                      // When ByPassGoogleAmpersandBug is on and the local path contains the
                      // literal text &amp;, the duplicate is only logged. The method then returns
                      // false before any counter changes.
                      if (Settings.ByPassGoogleAmpersandBug & localPath.Contains("&amp;"))
                      {
                        LogWarning("file "+localPath+" contains &amp; Google ampersand error bypassed");
                        return false;
                      }
                      
                      // Each reported duplicate raises both DuplicateUploadCount and
                      // FormatErrorCount. Example: with maxUploadDuplicateDetectedCount at 2, the
                      // first and second duplicates only prepare a warning and the third aborts
                      // the sync.
                      DuplicateUploadCount++;
                    FormatErrorCount++; 
                    if (DuplicateUploadCount > Settings.maxUploadDuplicateDetectedCount) {
                        message = "\nGoogle server list error threshold exceeded. Restarting sync it to prevent duplicates.";
                        IsConnected = true;
                        IsDownloading = true;
                        IsRunning = false;
                        logLevelV2 = 7; // PanicAbort
                        detected = true;
                    } else {
                        message = "\nGoogle server list error detected. Bypassing it to prevent duplicates.";
                        logLevelV2 = 2; // non visual warning 1
                        detected = true;
                    }
                }

                // This rule needs an exact message match. Unlike the other abort cases, it leaves
                // detected false and the message unchanged.
                if (eu.Message == "maxRejectedPerUpload Exceeded") {
                    IsConnected = true;
                    IsDownloading = true;
                    IsRunning = false;
                    logLevelV2 = 7; // PanicAbort  
                }

                // Permission and folder-mismatch texts raise the same counter as the parent-folder
                // case above, so all three share the report throttling below.
                if (eu.Message.Contains("permission")) {
                    message = "\nGoogle access denied. You may not have rights to save to this shared folder.";
                    logLevelV2 = 2; // non visual warning 1
                    detected = true;
                    FolderCount++;
                }
                if (eu.Message.Contains("folder mismatch")) {// permission
                    message = "\nGoogle access denied. You may not have rights to upload to this shared folder.";
                    logLevelV2 = 2; // non visual warning 1
                    detected = true;
                    FolderCount++;
                }

                // These rules look for status codes and transport failures as substrings of the
                // inner message. A message that merely contains 400 or 403 somewhere else also
                // matches.
                if (eu.InnerException != null) {
                    if (eu.InnerException.Message.Contains("400")) {
                        message = "\nThe file format may be too complex for Google's servers.";
                        FormatErrorCount++;
                        logLevelV2 = 2;
                        detected = true;
                    }
                    // A 403 replaces the message with the inner text and aborts the sync.
                    if (eu.InnerException.Message.Contains("403")) {
                        message = "\n" + eu.InnerException.Message;
                        IsConnected = true;
                        IsDownloading = true;
                        IsRunning = false;
                        logLevelV2 = 7; // PanicAbort  
                        detected = true;
                    }
                    // The substrings are matched exactly as written. Outer messages about a
                    // kept-alive connection closed by the server are excluded here and fall to the
                    // connectivity rule below.
                    if ((eu.InnerException.Message.Contains("uthenication") | eu.InnerException.Message.Contains("transport")) & !eu.Message.Contains("kept alive was closed by the server")) {
                        message = "Possible SSL or TLS Google problem. Will cancel upload and re-authenticate." + eu.InnerException.Message;
                        IsConnected = true;
                        IsDownloading = true;
                        IsRunning = false;
                        logLevelV2 = 7; // PanicAbort  
                        detected = true;
                    }
                    // A connectivity problem slows the caller by about 2.2 s, in four sleeps with
                    // message pumping between them. It neither aborts the sync nor changes
                    // logLevelV2.
                    if (eu.InnerException.Message.Contains("unreachable") | eu.InnerException.Message.Contains("resolved") | eu.Message.Contains("timed out") | eu.Message.Contains("was closed")) {
                        message = "Possible network connectivity problem during upload. Slowing down";
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        detected = true;
                    }
                }
                // This rule is only a fallback: a request failure that no earlier rule recognized
                // aborts the sync.
                if (eu.Message.Contains("Execution of request failed") & !detected) {
                    message = " Generic error from Google Server. Pelmetro cancelling upload and will retry later.";
                    IsConnected = true;
                    IsDownloading = true;
                    IsRunning = false;
                    logLevelV2 = 7; // PanicAbort  
                }
                // Only folder, permission and timeout failures reach ReportError here; the other
                // classifications above only adjust counters, flags and sleeps. Example: the first
                // four folder or permission failures are reported at logLevelV2, and the fourth
                // carries a note that no more will be shown. From the fifth on, these and timeout
                // errors are reported at level -1.
                if (FolderCount <= 4) {
                    if (eu.Message.Contains("permission") |
                        eu.Message.Contains("folder mismatch") |
                        eu.Message.Contains("GD2: Google Drive could not find a parent folder")) {
                        Thread.Sleep(556);
                        if (FolderCount == 4) {
                            message += "\r\nNo more such messages will be shown this sync.";
                        }
                        ReportError(logLevelV2, eu, " Upload from: " +
                            localPath + message);
                        Application.DoEvents();
                        Thread.Sleep(556);
                    }
                } else if (FolderCount > 4) {
                    if (eu.Message.Contains("permission") |    // to no show excessive online access denied messages when operating offline.
                        eu.Message.Contains("folder mismatch") |
                        eu.Message.Contains("GD2: Google Drive could not find a parent folder") |
                        eu.Message.Contains("GD2: Upload error. Possible network timeout")) {
                        ReportError(-1, eu, " Upload from: " +
                            localPath + message);
                    }
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Brings one changed local entry up to Google Drive. Returns true when the entry was
        /// handled or skipped, and false when a retry is needed or the update could not be done.
        /// The steps run in order: skip checks, an optional Google-format update, an optional
        /// in-place update, then an optional delete and re-upload.
        /// </summary>
        private bool UpdateFile(DocFileEntry entry) {
            bool                                              resumableRes        = false;
            String      localPath   = null;
            // needsOnlyRUpdate marks a Google-format update attempt, and needsOnlyRCreate marks
            // that this attempt failed. updateFailed marks a failed in-place update, and
            // replaceDrawing marks a drawing that must be replaced rather than updated.
            bool                                              needsOnlyRCreate    = false;
            bool                                needsOnlyRUpdate = false;
            bool                                updateFailed     = false;
            bool                                replaceDrawing   = false;

            // The entry path is appended directly to SearchPath1 with no separator added.
            localPath   = Settings.SearchPath1           + entry.Path;

            // Folders need no content upload and count as done.
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(localPath) == true)
                return true;

            if (entry.Size == 0L) // skip zero length files, possibly permission overwritten
                return true; // not an error, false may initiate retries.

            // Whats on local system?
            Drive.CheckLocalFile(localPath);
            if (resumableRes == true & ChangeDetector.MatchesRemote(entry, "")) {
                LogMessage(entry.Path + " exact match of remote MD5, ignoring");
                return true;
            }

            if (Alphaleonis.Win32.Filesystem.Path.HasExtension(localPath)) {
                var      fi     = new Alphaleonis.Win32.Filesystem.FileInfo(localPath);
                String   ext2   = fi.Extension.ToUpper().Substring(1);

                if (Google.GData.Documents.DocumentsService.DocumentTypes.ContainsKey(ext2)) {
                    string          docType = (string)Google.GData.Documents.DocumentsService.DocumentTypes[ext2];
                }
            }

            // If a stored hash is present (non-zero) and equals the hash code of Drive's MD5
            // string, the contents already match. BytesTotal then drops by one and nothing is
            // uploaded.
            Google.Apis.Drive.v2.Data.File driveFile = Drive.GetFile(entry.ResourceId);
            if (driveFile != null && entry.HashedMd5 != 0 && driveFile.Md5Checksum != null) {
                if (driveFile.Md5Checksum.GetHashCode() == entry.HashedMd5) {
                    BytesTotal--;
                    return true;
                }
            }

            if (driveFile == null) {
                LogMessage("Could not get document entry for update, will try again later");
                return false; // signal stop and retry recentUpdate conditions
            }

            // Only an explicit Editable value of false blocks the update; a missing value lets it
            // proceed.
            if (driveFile.Editable.HasValue == true) {
                if (driveFile.Editable.Value == false) {
                    ReportError(0, new Exception("Attempt to Update Read Only item on Google"), "You may not have permissions to modify " +
                        entry.Path);
                    return false;
                }
            }

            if (IsGLinkFile(entry.Path)) { // When Uploading Link files.... Don't! Because they would probably overwrite their parent and only target. They don't have necessary resource info.
                LogMessage("Skipping update on GLink File:" + entry.Path);
                BytesTotal--;
                return true;
            }

            // With StayInGoogleFormatDespiteNoConvert set, native Docs, Forms, Presentations and
            // Spreadsheets are first updated with conversion turned on. Drawings are marked for
            // replacement only when OverwriteGDrawings is also set.
            if (Settings.StayInGoogleFormatDespiteNoConvert == true) {
                if (entry.DocumentType == Google.Documents.Document.DocumentType.Document ||
                    entry.DocumentType == Google.Documents.Document.DocumentType.Form ||
                    entry.DocumentType == Google.Documents.Document.DocumentType.Presentation ||
                    entry.DocumentType == Google.Documents.Document.DocumentType.Spreadsheet) {
                    needsOnlyRUpdate = true;
                    LogMessage("Updating trying to keep Google Docs format on: " + entry.Path);
                }

                // overwriting google user drawings overwites it graphic data without resizing placement of an embedded image in rest of that drawing.
                if (entry.DocumentType == Google.Documents.Document.DocumentType.Drawing &
                    Settings.OverwriteGDrawings == true) {
                    replaceDrawing = true;
                    LogMessage("OverwriteGDrawings: Cannot keep drawings Google Docs format yet on: " + entry.Path);
                }
            }
            if (needsOnlyRUpdate & !Alphaleonis.Win32.Filesystem.Directory.Exists(localPath)) {
                Logger2.AddEntry("Updating", entry.Path, 3, entry.Size);    // newUpdate
                LogMessage("Updating Google Docs format File " + entry.Path);
                if (driveFile == null) {  // Force recreation
                    needsOnlyRCreate = true;
                } else {                  // Normal update of google object
                    // Passes needsOnlyRUpdate, which is true here, as the convert flag along with
                    // the fetched driveFile, so UploadFile takes its update path. A false result
                    // sets needsOnlyRCreate for the later steps.
                    if (UploadFile(localPath,
                                            null, null, needsOnlyRUpdate, DateTime.Now, driveFile, null) == true) {
                        return true;
                    } else {
                        needsOnlyRCreate = true;
                        // we get here usually when google format conversion fails.
                    }
                }
            }

            // update google object to preserve version ID chain, if possible.
            if ((Settings.UpdateByReplacing == false |
                 Settings.KeepEncVersionHistory == true &
                 (needsOnlyRCreate & Settings.UploadOnConvFailure |
                  entry.ConversionType == 2 | entry.ConversionType == 3 | entry.ConversionType == 6) |
                 entry.ConversionType == 1 & !needsOnlyRUpdate) &&
                Settings.KeepEncVersionHistory == true
            ) {
                // The condition above always requires KeepEncVersionHistory. Because & binds
                // tighter than |, it then holds when UpdateByReplacing is off, or when a failed
                // conversion may be uploaded, or when ConversionType is 2, 3 or 6, or when
                // ConversionType is 1 and no Google-format update was tried. The update is then
                // done in place with conversion off.
                Logger2.AddEntry("Updating", entry.Path, 3, entry.Size);    // newUpdate
                if (driveFile != null) {
                    bool newgdoc = false;
                    var localEntry = new DocFileEntry();
                    localEntry = metafileNF(localPath);
                    try {
                          newgdoc = UploadFile(localPath, null, null, false, DateTime.Now, driveFile, null);
                    } catch (Exception  eu) {
                        LogMessage("Res update of " + localPath + " failed with " + eu.Message + ". May replace");
                        updateFailed = true;
                    }

                    // Both a thrown exception and a false return set updateFailed, which the
                    // replace step below reads together with UploadOnUpdateFailure.
                    if (newgdoc == false) {
                        LogMessage("Res update of " + localPath + " failed, null new doc, may replace.");
                        updateFailed = true;
                    }
                } else {
                    LogMessage("ResumableUpdateFailed, no doc ID to update, may retry by replacing...");
                    updateFailed = true;
                }
            }
            // Replacement runs when UpdateByReplacing is set, when version history is not kept,
            // when the in-place update failed and UploadOnUpdateFailure allows it, or when a
            // drawing must be overwritten. The two conditions do not exclude each other, so both
            // blocks can run for one entry.
            if (Settings.UpdateByReplacing |
                !Settings.KeepEncVersionHistory |
                updateFailed & Settings.UploadOnUpdateFailure |
                replaceDrawing) { // by replacing, it kills prior versions and recent update permissions
                Logger2.AddEntry("Replacing", entry.Path, 3, entry.Size);    // newUpdate
                LogMessage("Updating by replacing " + entry.Path);
                var docEntry = new Google.Documents.Document();
                bool deletErrBlk = false;
                bool deleted     = Drive.DeleteFile(entry.Path, entry.ResourceId, Settings.WipeOnDelete);

                // With ReUpOnDelLock set, a failed delete is treated as done and the upload
                // proceeds anyway. The old Drive file then stays beside a new file with the same
                // title.
                if (!deleted && Settings.ReUpOnDelLock) {
                    deleted =  deletErrBlk = true;
                    LogMessage("Replacing by deleting failed, might be a zombie lock Google file, uploading duplicate name:" +localPath);
                }
                if (deleted | deletErrBlk) {
                    try { // after deleting on Google, now upload a replacement
                        var localEntry = new DocFileEntry();
                        localEntry = metafileNF(localPath);
                        // The replacement is a new upload with a null file. It keeps the old Drive
                        // title, takes its resource id from the local metadata and its modified
                        // time from the local file in UTC, and passes entry so the pending upload
                        // is registered for it. Conversion is on only when a Google-format update
                        // failed and UploadOnConvFailure is set.
                        var fi = new Alphaleonis.Win32.Filesystem.FileInfo(localPath);
                        DateTime lastMod = fi.LastWriteTimeUtc;
                        bool replaced;
                        if (needsOnlyRCreate && Settings.UploadOnConvFailure)
                            replaced = UploadFile(localPath, driveFile.Title,
                                localEntry.ResourceId, true, lastMod, null, entry);
                        else
                            replaced = UploadFile(localPath, driveFile.Title,
                                localEntry.ResourceId, false, lastMod, null, entry);
                        if (!replaced) {
                            LogMessage("Failed updating by replacing " + entry.Path);
                            return false;
                        }
                    } catch { // exception to this is handled in separate subflow
                        LogMessage("Failed updating by replacing " + entry.Path);
                        return false;
                    }
                } else {
                    LogMessage("Deletion on server failed for " + entry.Path);
                    return false;
                }
            }
            // Even after the steps above, a failed Google-format conversion without
            // UploadOnConvFailure returns false.
            if (needsOnlyRCreate && !Settings.UploadOnConvFailure)
                return false; // cannot upload due to failed conversion and no upload on conversion failure preference

            return true;
        }

        /// <summary>
        /// Does nothing when CurrentUser is the literal different_user. When the RegisterHotkey
        /// setting is off, it removes any earlier registration instead.
        /// </summary>
        internal void RegisterHotkey () {
            if (CurrentUser == "different_user")
                return;
            if (!Settings.RegisterHotkey) {
                UnregisterHotkey(); // unreg previously set hotkey
                return;
            }
            try {
                // The atom name joins the managed thread id, as eight hex digits, with the form's
                // type name. The atom that GlobalAddAtom returns becomes the hotkey id used by
                // WndProc and UnregisterHotkey. Modifier 0x0003 combines the Win32 Alt and Control
                // flags with the key in HotKeyValue.
                var combineAppName = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.GetType().FullName;
                HotKeyId = HotKeyNative.GlobalAddAtom(combineAppName);
                HotKeyNative.RegisterHotKey(this.Handle, HotKeyId, 0x0003, Settings.HotKeyValue);
            } catch (Exception eu) {
                ReportError(1, eu, "Register Hotkey");
            }
        }

        internal void UnregisterHotkey () {
            if (CurrentUser == "different_user")
                return;
            try {
                // Removes the registration and then the atom behind HotKeyId. Both results are
                // ignored, and failures that throw are reported at level 0.
                bool    suc = HotKeyNative.UnregisterHotKey(this.Handle, HotKeyId);
                short   gaErrorCode = HotKeyNative.GlobalDeleteAtom(HotKeyId);
            } catch (Exception eu) {
                ReportError(0, eu, "Unregister Hotkey");
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message msg) {
            const int WM_HOTKEY = 0x0312;
            switch (msg.Msg) {
            // If our hot key was pressed, toggle the tray menu
            case WM_HOTKEY:
                // For WM_HOTKEY, wParam carries the id given to RegisterHotKey; it is narrowed to
                // short to compare with HotKeyId. A match toggles the tray menu and activates the
                // form first when showing it. Hotkey messages are never passed on to the base
                // handler.
                if ((short)(int)msg.WParam == HotKeyId) {
                    if (TrayMenu.Visible) {
                        TrayMenu.Hide();
                    } else {
                        this.Activate();
                        TrayMenu.Show();
                        TrayMenu.Focus();
                        TrayMenu.BringToFront();
                        TrayMenu.Select();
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
