/*
 * Uploads or updates one local file on Google Drive v2, and manages a global hotkey that toggles
 * the tray menu. UpdateExistingFile uses settings and the entry's stored state to decide whether a
 * changed file is skipped, updated in place, kept in Google format, or deleted and uploaded again;
 * each of those routes goes through UploadFile. UploadFile starts the transfer on the shared
 * driveService and polls it until it is idle or an abort is requested. It then turns any failure
 * into error counters, status messages and the RestartFromLogin, AbortRequested and IsUploading
 * flags that stop the sync. RegisterHotkey and UnregisterHotkey must use the same hotKeyId that
 * WndProc compares incoming hotkey messages against.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Runtime;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;
using Google.GData.Client.ResumableUpload;
using Google.GData.Documents;
using Google.Documents;
using Google.Apis.Drive;
using Google.Apis.Auth;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using System.Security.Permissions;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Alphaleonis.Win32.Filesystem;
using Alphaleonis.Win32;
using File = System.IO.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace PelmeTro

{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 WM_HOTKEY message id, checked in WndProc.
        /// </summary>
        private const int WmHotKey = 0x0312;

        /// <summary>
        /// Error counters for the sync. UploadFile increments them and compares
        /// DuplicateErrorCount, ConvertedCount and PermissionErrorCount against limits; nothing
        /// here resets them.
        /// </summary>
        internal int FormatErrorCount;
        internal int DuplicateErrorCount;
        internal int PermissionErrorCount;
        /// <summary>
        /// UploadFile increments this on each generic upload error, not on conversions, and
        /// restarts the sync once it passes settings.UploadTaskErrCountMax.
        /// </summary>
        internal int ConvertedCount;
        internal DriveService driveService;

        internal FileChecksumBuilder ProgressTracker;
        /// <summary>
        /// Volatile, so each read in UploadFile's polling loop sees the latest value rather than a
        /// cached one.
        /// </summary>
        internal volatile bool IsUploading;
        internal volatile CancellationTokenSource cancellationSource;
        internal volatile bool AbortRequested;
        internal volatile bool RestartFromLogin;
        /// <summary>
        /// Atom returned by GlobalAddAtom; it is both the registered hotkey id and the value
        /// WndProc matches against WParam.
        /// </summary>
        private short hotKeyId;
        /// <summary>
        /// UpdateExistingFile decrements this for entries it skips as unchanged or as a skipped
        /// type.
        /// </summary>
        internal long FileCount;
        internal StatusForm statusReporter;

        private ContextMenuStrip trayMenu;

        internal AppSettings.AppSettingsC settings;
        internal string AccountStatus;
        /// <summary>
        /// Runs one blocking upload or update and returns true on success. On any failure it
        /// classifies the error, adjusts counters and stop flags, and returns false rather than
        /// throwing.
        /// </summary>
        internal bool UploadFile(string localPath, string title, string parentId, bool convert, DateTime modifiedTime, Google.Apis.Drive.v2.Data.File existingFile, DocFileEntry docFileEntry)
        {
            try
            {
                // A null existingFile means a new file under parentId with the given title.
                // Otherwise the remote file's content is replaced, and title, parentId and
                // modifiedTime are not passed.
                if (existingFile == null)
                {
                    driveService.UploadNewFile(localPath, title, parentId, convert, modifiedTime);
                }
                else
                {
                    driveService.UpdateFile(localPath, convert, existingFile);
                }

                // Waits in 1 ms steps until driveService reports it is idle. Setting
                // AbortRequested ends the wait even while the transfer is still running.
                while (AbortRequested == false)
                {
                    if (driveService.IsBusy == false)
                    {
                        break;
                    }

                    Thread.Sleep(1);
                }

                // Runs after the loop whether the transfer finished or was aborted.
                cancellationSource.Cancel();

                // Short pauses, with a DoEvents between them, wait about 165 ms in total and let
                // the UI process queued messages before UploadedFile is read.
                Thread.Sleep(55);
                Thread.SpinWait(3);
                Thread.Sleep(55);
                Application.DoEvents();
                Thread.SpinWait(3);
                Thread.Sleep(55);

                // A new file's result is filled into a FileEntry and stored against docFileEntry.
                // An update of an existing file leaves the stored entry as it is.
                if (driveService.UploadedFile != null)
                {
                    if (existingFile == null)
                    {
                        var fileEntry = new DriveService.FileEntry();
                        driveService.FillFileEntry(driveService.UploadedFile, fileEntry);
                        driveService.StoreFileEntry(docFileEntry, fileEntry);
                    }
                }
                else
                {
                    // An upload exception is only shown in the status label. An update exception
                    // is shown and then rethrown.
                    if (driveService.TaskFaulted)
                    {
                        if (driveService.UploadTaskException != null)
                        {
                            if (driveService.UploadTaskException.Message != null)
                            {
                                UpdateStatusLabel("Upload Task Exception: " +
                                                                 driveService
                                                                     .UploadTaskException.Message);
                            }
                        }

                        if (driveService.UpdateTaskException != null)
                        {
                            if (driveService.UpdateTaskException.Message != null)
                            {
                                UpdateStatusLabel("Update Task N Exception: " +
                                                                 driveService
                                                                     .UpdateTaskException.Message);
                                // Thrown inside the try, so the catch below classifies it like any
                                // other failure and the method returns false.
                                throw driveService.UpdateTaskException;
                            }
                        }
                    }

                    // With no result and no abort, this message is the text the catch matches as a
                    // generic upload error. An aborted transfer returns true.
                    if (AbortRequested == false)
                    {
                        throw new Exception("GD2: Upload error. Possible network timeout");
                    }
                }
            }
            catch (Exception e)
            {
                // The checks run in order, and each may overwrite errorText and criticality, so
                // when a message matches several, the last match wins. Criticality 7 always comes
                // with setting RestartFromLogin and AbortRequested and clearing IsUploading.
                string errorText = "";
                int criticality = 1;
                bool handled = false;

                if (e.Message.Contains("GD2: Google Drive could not find a parent folder"))
                {
                    errorText =
                        "\nGoogle Drive v2 folder mismatch. You may not have rights to upload to this shared folder.";
                    criticality = 2;

                    handled = true;
                    PermissionErrorCount++;
                }

                // Also taken whenever driveService.TaskFaulted is still set, whatever the message
                // says.
                if (e.Message.Contains("GD2: Upload error. Possible network timeout") ||
                    driveService.TaskFaulted)
                {
                    if (e.Message.Contains("access"))
                    {
                        errorText = "\nFile is in use by another program.";
                    }
                    else
                    {
                        errorText =
                            "\nGoogle Drive v2 generic upload error. Your network might be down.";
                        ConvertedCount++;
                    }

                    criticality = 2;
                    handled = true;
                    // Pauses about 1.5 s before the next upload is attempted.
                    Thread.Sleep(1556);
                    // The check runs even on the file-in-use branch, which does not increment the
                    // counter. With a limit of 5, the sixth generic error stops the sync.
                    if (ConvertedCount > settings.UploadTaskErrCountMax)
                    {
                        errorText =
                            "\nGD2: Google server list error threshold exceeded. Restarting sync/";
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        criticality = 7;
                        handled = true;
                    }
                }

                // With the bypass on, a path containing "&amp;" returns at once. No counter
                // changes and nothing is reported.
                if (e.Message.Contains("Duplicate upload prevented"))
                {
                    if (settings.ByPassGoogleAmpersandBug &&
                        localPath.Contains("&amp;"))
                    {
                        UpdateStatusLabel("file " + localPath +
                                                         " contains &amp; Google ampersand error bypassed");
                        return false;
                    }

                    // Each prevented duplicate counts both as a duplicate and as a format error.
                    DuplicateErrorCount++;
                    FormatErrorCount++;

                    // With maxUploadDuplicateDetectedCount 3, the first three duplicates are
                    // bypassed and the fourth restarts the sync.
                    if (DuplicateErrorCount > settings.maxUploadDuplicateDetectedCount)
                    {
                        errorText =
                            "\nGoogle server list error threshold exceeded. Restarting sync it to prevent duplicates.";
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        criticality = 7;
                        handled = true;
                    }
                    else
                    {
                        errorText =
                            "\nGoogle server list error detected. Bypassing it to prevent duplicates.";
                        criticality = 2;
                        handled = true;
                    }
                }

                // An exact match only. It sets the stop flags but leaves errorText and handled
                // unchanged.
                if (e.Message == "maxRejectedPerUpload Exceeded")
                {
                    RestartFromLogin = true;
                    AbortRequested = true;
                    IsUploading = false;
                    criticality = 7;
                }

                if (e.Message.Contains("permission"))
                {
                    errorText =
                        "\nGoogle access denied. You may not have rights to save to this shared folder.";
                    criticality = 2;
                    handled = true;
                    PermissionErrorCount++;
                }

                if (e.Message.Contains("folder mismatch"))
                {
                    errorText =
                        "\nGoogle access denied. You may not have rights to upload to this shared folder.";
                    criticality = 2;
                    handled = true;
                    PermissionErrorCount++;
                }

                // HTTP status codes and transport failures are recognized by substrings of the
                // inner exception's message.
                if (e.InnerException != null)
                {
                    if (e.InnerException.Message.Contains("400"))
                    {
                        errorText =
                            "\nThe file format may be too complex for Google's servers.";
                        FormatErrorCount++;
                        criticality = 2;
                        handled = true;
                    }

                    if (e.InnerException.Message.Contains("403"))
                    {
                        errorText = "\n" + e.InnerException.Message;
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        criticality = 7;
                        handled = true;
                    }

                    // The substrings are matched as written. A message about the server closing a
                    // kept-alive connection is left to the connectivity check below.
                    if ((e.InnerException.Message.Contains("uthenication") ||
                         e.InnerException.Message.Contains("transport")) &&
                        !e.Message.Contains("kept alive was closed by the server"))
                    {
                        errorText =
                            "Possible SSL or TLS Google problem. Will cancel upload and re-authenticate." +
                            e.InnerException.Message;
                        RestartFromLogin = true;
                        AbortRequested = true;
                        IsUploading = false;
                        criticality = 7;
                        handled = true;
                    }

                    // Waits about 2.2 s (4 × 556 ms) with DoEvents in between. The stop flags and
                    // criticality are left as they are, so the sync continues more slowly.
                    if (e.InnerException.Message.Contains("unreachable") ||
                       e.InnerException.Message.Contains("resolved") ||
                       e.Message.Contains("timed out") || e.Message.Contains("was closed"))
                    {
                        errorText =
                            "Possible network connectivity problem during upload. Slowing down";
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        handled = true;
                    }
                }

                // A fallback used only when no earlier check marked the error handled.
                if (e.Message.Contains("Execution of request failed") && handled == false)
                {
                    errorText =
                        " Generic error from Google Server. Pelmetro cancelling upload and will retry later.";
                    RestartFromLogin = true;
                    AbortRequested = true;
                    IsUploading = false;
                    criticality = 7;
                }

                // Only permission-type failures are passed to ReportError. The first four use
                // their criticality, with a note added on the fourth. After that, level -1 is
                // used, which also covers the generic timeout message. Any other failure returns
                // false with no report beyond status labels set above.
                if (PermissionErrorCount <= 4)
                {
                    if (e.Message.Contains("permission") || e.Message.Contains("folder mismatch") ||
                        e.Message.Contains("GD2: Google Drive could not find a parent folder"))
                    {
                        Thread.Sleep(556);
                        // For example, a fourth permission failure is reported with the extra
                        // note, and a fifth goes to the branch below.
                        if (PermissionErrorCount == 4)
                        {
                            errorText += "\r\nNo more such messages will be shown this sync.";
                        }

                        ReportError(criticality, e,
                            " Upload from: " + localPath + errorText);
                        Application.DoEvents();
                        Thread.Sleep(556);
                    }
                }
                else if (PermissionErrorCount > 4)
                {
                    if (e.Message.Contains("permission") || e.Message.Contains("folder mismatch") ||
                        e.Message.Contains("GD2: Google Drive could not find a parent folder") ||
                        e.Message.Contains("GD2: Upload error. Possible network timeout"))
                    {
                        ReportError(-1, e,
                            " Upload from: " + localPath + errorText);
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Brings the Drive copy of one changed local file up to date. Returns true when the entry
        /// is finished (updated, unchanged or skipped) and false when it could not be completed.
        /// </summary>
        private bool UpdateExistingFile(DocFileEntry docFileEntry)
        {
            bool checkMd5 = false;
            String localPath;
            bool convertFailed = false;
            bool updateFailed = false;
            bool replaceDrawing = false;
            // Plain concatenation: with SearchPath1 "C:\Sync" and FilePath "\a.doc", this gives
            // "C:\Sync\a.doc", so FilePath must carry the leading separator.
            localPath = settings.SearchPath1 + docFileEntry.FilePath;

            // Directories and zero-size entries are treated as done without contacting the server.
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(
                (localPath)))
            {
                return true;
            }

            if (docFileEntry.Size == 0)
            {
                return true;
            }

            string gFilePath = driveService.GetGooglePath((string)localPath);

            if (checkMd5 & ProgressTracker.MatchesLocalFile(docFileEntry, ""))
            {
                LogStatus(docFileEntry.FilePath +
                                               " exact match of remote MD5, ignoring");
                return true;
            }

            string docType;

            if (Path.HasExtension(localPath))
            {
                var fileInfo = new FileInfo(localPath);
                string ext = fileInfo.Extension.ToUpper().Substring(1);

                if (DocumentsService.DocumentTypes.ContainsKey(ext))
                {
                    docType = (string)DocumentsService.DocumentTypes[ext];
                }
            }

            // Fetched once and reused by every later step, including as the target of in-place
            // updates and as the source of the title for re-uploads.
            Google.Apis.Drive.v2.Data.File docEntry = driveService.GetFile(docFileEntry.ResourceId);

            // A stored hash of 0 skips this check. Otherwise the stored value is compared with
            // GetHashCode of the remote Md5Checksum string, and a match counts the file as
            // unchanged.
            if (docFileEntry.Md5Hash != 0)
            {
                if (docEntry != null && null != docEntry.Md5Checksum)
                {
                    if (docEntry.Md5Checksum.GetHashCode() == docFileEntry.Md5Hash)
                    {
                        FileCount--;
                        return true;
                    }
                }
            }

            if (docEntry == null)
            {
                LogStatus("Could not get document entry for update, will try again later");
                return false;
            }

            // A null Editable is treated as editable; only an explicit false stops the update.
            if (null != docEntry.Editable)
            {
                if (!docEntry.Editable.Value)
                {
                    ReportError(0, new Exception("Attempt to Update Read Only item on Google"),
                        "You may not have permissions to modify " + docFileEntry.FilePath);
                    return false;
                }
            }

            if (IsGDocsAudioFile(docFileEntry.FilePath))
            {
                LogStatus("Skipping update on GLink File:" + docFileEntry.FilePath);
                FileCount--;
                return true;
            }

            // When this is set, the first update attempt converts the content so the file stays a
            // native Google document.
            bool keepGoogleFormat = false;

            if (settings.StayInGoogleFormatDespiteNoConvert)
            {
                // Only these four native types are kept. A drawing is instead marked for
                // replacement when OverwriteGDrawings is on.
                if (docFileEntry.DocType == Google.Documents.Document.DocumentType.Document |
                    docFileEntry.DocType == Google.Documents.Document.DocumentType.Form |
                    docFileEntry.DocType == Google.Documents.Document.DocumentType.Presentation |
                    docFileEntry.DocType == Google.Documents.Document.DocumentType.Spreadsheet)
                {
                    keepGoogleFormat = true;
                    LogStatus("Updating trying to keep Google Docs format on: " +
                                                   docFileEntry.FilePath);
                }

                if (docFileEntry.DocType == Google.Documents.Document.DocumentType.Drawing &&
                    settings.OverwriteGDrawings)
                {
                    replaceDrawing = true;
                    LogStatus(
                        "OverwriteGDrawings: Cannot keep drawings Google Docs format yet on: " +
                        docFileEntry.FilePath);
                }
            }

            // On success the method ends here. On failure, convertFailed can route the file to an
            // in-place or replacing upload below.
            if (keepGoogleFormat && !Directory.Exists(localPath))
            {
                statusReporter.UpdateFileProgress("Updating", docFileEntry.FilePath, 3,
                    docFileEntry.Size);
                LogStatus("Updating Google Docs format File " + docFileEntry.FilePath);

                if (docEntry == null)
                {
                    convertFailed = true;
                }
                else
                {
                    if (UploadFile(localPath, null, null, keepGoogleFormat, DateTime.Now, docEntry, null))
                    {
                        return true;
                    }
                    convertFailed = true;
                }
            }

            // Requires KeepEncVersionHistory. With it set, any of these routes the file here:
            // UpdateByReplacing off, a failed conversion with UploadOnConvFailure, UpdateMode 2, 3
            // or 6, or UpdateMode 1 without keepGoogleFormat. For example, UpdateByReplacing on
            // with UpdateMode 2 still updates in place.
            if (
                (!settings.UpdateByReplacing ||
                 (settings.KeepEncVersionHistory &&
                  (convertFailed && settings.UploadOnConvFailure ||
                   docFileEntry.UpdateMode == 2 ||
                   docFileEntry.UpdateMode == 3 ||
                   docFileEntry.UpdateMode == 6)) ||
                 (docFileEntry.UpdateMode == 1 && !keepGoogleFormat)) &&
                settings.KeepEncVersionHistory)
            {
                statusReporter.UpdateFileProgress("Updating", docFileEntry.FilePath, 3,
                    docFileEntry.Size);
                if (docEntry != null)
                {
                    bool resumedUpdate = false;
                    DocFileEntry unusedEntry = new DocFileEntry();
                    GetFileInfoByPath(localPath);

                    try
                    {
                        // An unconverted in-place update of the fetched remote file.
                        resumedUpdate = UploadFile(localPath, null, null, false, DateTime.Now, docEntry, null);
                    }
                    catch (Exception e)
                    {
                        LogStatus("Res update of " + localPath + " failed with " + e.Message +
                                                       ". May replace");
                        updateFailed = true;
                    }

                    // A failed update leads to replacement only if UploadOnUpdateFailure is set.
                    if (!resumedUpdate)
                    {
                        LogStatus("Res update of " + localPath + " failed, null new doc, may replace.");
                        updateFailed = true;
                    }
                }
                else
                {
                    LogStatus("ResumableUpdateFailed, no doc ID to update, may retry by replacing...");
                    updateFailed = true;
                }
            }

            // A successful in-place update does not return above, so this block still runs
            // whenever its own condition holds, such as when UpdateByReplacing is on.
            if (settings.UpdateByReplacing || !settings.KeepEncVersionHistory || (updateFailed & settings.UploadOnUpdateFailure) || replaceDrawing)
            {
                statusReporter.UpdateFileProgress("Replacing", docFileEntry.FilePath, 3,
                    docFileEntry.Size);
                LogStatus("Updating by replacing " + docFileEntry.FilePath);
                Document entry = new Google.Documents.Document();
                bool uploadDespiteLock = false;
                // The remote file is removed first, and a new one is uploaded in its place.
                bool deleted = driveService.DeleteFile(docFileEntry.FilePath, docFileEntry.ResourceId,
                    (bool)settings.WipeOnDelete);

                // With ReUpOnDelLock, a failed delete still leads to an upload, which can leave
                // two remote files with the same name.
                if (!deleted && settings.ReUpOnDelLock)
                {
                    uploadDespiteLock = true;
                    LogStatus(
                        "Replacing by deleting failed, might be a zombie lock Google file, uploading duplicate name:" +
                        localPath);
                }

                if (deleted || uploadDespiteLock)
                {
                    try
                    {
                        DocFileEntry localEntry = new DocFileEntry();
                        // The ResourceId from GetFileInfoByPath for localPath is passed as the
                        // parent id. The local last write time in UTC becomes the modified time.
                        localEntry = GetFileInfoByPath(localPath);
                        FileInfo fileInfo3 = new FileInfo(localPath);
                        DateTime lastWriteUtc = fileInfo3.LastWriteTimeUtc;

                        // Conversion is requested only when the earlier conversion failed and
                        // UploadOnConvFailure allows a converting upload. Passing docFileEntry
                        // lets UploadFile store the new file's entry.
                        if (convertFailed && settings.UploadOnConvFailure)
                        {
                            bool uploaded = UploadFile(localPath, docEntry.Title, localEntry.ResourceId, true, lastWriteUtc, null, docFileEntry);
                            if (!uploaded)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            bool uploaded = UploadFile(localPath, docEntry.Title, localEntry.ResourceId, false, lastWriteUtc, null, docFileEntry);
                            if (!uploaded)
                            {
                                return false;
                            }
                        }
                    }
                    catch
                    {
                        LogStatus("Failed updating by replacing " + docFileEntry.FilePath);
                        return false;
                    }
                }
                else
                {
                    LogStatus("Deletion on server failed for " + docFileEntry.FilePath);
                    return false;
                }
            }

            // A failed conversion with UploadOnConvFailure off is reported as unfinished, even if
            // a later route succeeded.
            if (convertFailed && !settings.UploadOnConvFailure)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does nothing for the "different_user" status, and unregisters instead when the setting
        /// is off. The atom name is the thread id in 8 hex digits followed by the form's type name;
        /// for example, thread 1 gives "00000001" followed by that name.
        /// </summary>
        internal void RegisterHotkey()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }

            if (settings.RegisterHotkey == false)
            {
                UnregisterHotkey(); return;
            }

            try
            {
                string atomString = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.GetType().FullName;
                hotKeyId = NativeHotKey.GlobalAddAtom(atomString);
                NativeHotKey.RegisterHotkey(this.Handle, hotKeyId, 3, settings.HotKeyValue);
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "Register Hotkey");
            }
        }

        /// <summary>
        /// Removes the hotkey registration and then releases the atom that served as its id.
        /// Failures are reported at level 0.
        /// </summary>
        internal void UnregisterHotkey()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                NativeHotKey.UnregisterHotKey(this.Handle, hotKeyId);
                NativeHotKey.GlobalDeleteAtom(hotKeyId);
            }
            catch (Exception ex)
            {
                ReportError(0, ex, "Unregister Hotkey");
            }
        }

        /// <summary>
        /// Toggles the tray menu when this form's hotkey is pressed. Messages other than WM_HOTKEY
        /// go to the base class, while WM_HOTKEY with another id is neither handled nor passed on.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message msg)
        {
            int messageId = msg.Msg;

            if (messageId == WmHotKey)
            {
                // For WM_HOTKEY, WParam holds the id given at registration, so it is compared with
                // hotKeyId.
                if ((short)msg.WParam == hotKeyId)
                {
                    if (trayMenu.Visible)
                    {
                        trayMenu.Hide();
                    }
                    else
                    {
                       Activate();

                        trayMenu.Show();
                        trayMenu.Focus();
                        trayMenu.BringToFront();
                        trayMenu.Select();
                    }
                    return;
                }
            }
            else
            {
                base.WndProc(ref msg);
            }
        }

    }
}
