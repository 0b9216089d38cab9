/*
 * Pushes local changes to Google Docs, rebuilds the pending sync list, and handles the tray icon
 * and its menu. UpdateDoc updates an existing remote document in up to three stages: an in-place
 * update that keeps Google format, then a resumable update, then deleting the remote copy and
 * uploading it again. Flags set by each stage decide whether the next one runs. FileCopyHelpUL
 * creates a new remote folder or file under a parent found by relative path in FL1. Upload
 * failures are sorted by message text, and some of them set RestartSyncFromLogin,
 * ProcessUploadListAbort and ProcessUploadListBusy, which other code reads to stop the upload
 * list. The tray handlers pause sync while the settings form is open, and RestartAfterPrefsClose
 * resumes it according to the sync timing mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using Google.GData.Client;
using Google.GData.Documents;
using System.IO;
using System.Threading;
using System.Reflection;
using LocalFileListGen;
using Google.Documents;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns true when there is nothing to do or an update stage succeeded, and false when
        /// the caller should retry later. The three stages are chained through ConvertUpdateFailed,
        /// ResumableUploadFailed and OverWriteIfWipeFails. Each later stage runs only when the
        /// settings and the flags left by the earlier stages select it.
        /// </summary>
        private bool UpdateDoc(LocalFileListGen.CDocFileInfo DFI)
        {
            bool ConvertUpdateFailed = false;
            bool ResumableUploadFailed = false;
            bool OverWriteIfWipeFails = false;
            // No separator is inserted, so the relative PathFile is appended to SearchPath1
            // exactly as stored. For example, "C:\Sync\" plus "a\b.doc" gives "C:\Sync\a\b.doc".
            String fullPathName = Settings.SearchPath1 + DFI.PathFile;
            // A directory has no content to update, so it is reported as done and is not retried.
            if (Directory.Exists(fullPathName))
            {
                return true;
            }
            // Zero-length files return true so that they are not queued for retry again and again.
            if (DFI.FileSize == 0)
            {
                return true; //no zero length update allowed by Google. :(
            }

            string mtype = GDocs.GetMimeType(fullPathName);
            int m1 = 0;
            HashHelp.CheckMD5(DFI);
            if (m1 != 0)
            {
                UpdateLogEvent(DFI.PathFile + " exact match of remote MD5, ignoring");
                return true;
            }
            // The extension table can override the MIME type found above.
            if (Path.HasExtension(fullPathName))
            {
                FileInfo fi = new FileInfo(fullPathName);

                // FileInfo.Extension includes the leading dot, so ".docx" becomes "DOCX", which is
                // the form of key looked up in DocumentTypes.
                string ext = fi.Extension.ToUpper().Substring(1);
                if (DocumentsService.DocumentTypes.ContainsKey(ext))
                {
                    mtype = (string)DocumentsService.DocumentTypes[ext];
                }
            }

            // The current remote entry is needed both for the read-only check and for its Etag in
            // the resumable update. A null entry returns false so that the file is tried again on
            // a later pass.
            DocumentEntry oe = GDocs.GetDocumentEntry(DFI.fastResID);
            if (oe == null)
            {
                UpdateLogEvent("Could not get document entry for update, will try again later");
                return false;
            }
            // Read-only is reported through ProgramErrorHandler at level 0, and false keeps the
            // file pending.
            if (IsDocEntryReadOnly(oe))
            {
                ProgramErrorHandler(0, new Exception("Attempt to Update Read Only item on Google"),
                    "You may not have permissions to modify " + DFI.PathFile);
                return false;
            }
                
            // Conversion is attempted only when StayInGoogleFormatDespiteNoConvert is set and the
            // remote type is Document, Form, Presentation or Spreadsheet. A Drawing with
            // OverwriteGDrawings set skips conversion and is forced into the replace stage further
            // down.
            bool ConvertToGDocFormat = false;
            if (Settings.StayInGoogleFormatDespiteNoConvert)
            {
                if (DFI.fastDocType == Google.Documents.Document.DocumentType.Document
                    || DFI.fastDocType == Google.Documents.Document.DocumentType.Form
                    || DFI.fastDocType == Google.Documents.Document.DocumentType.Presentation
                    || DFI.fastDocType == Google.Documents.Document.DocumentType.Spreadsheet)
                {
                        ConvertToGDocFormat = true; //converting a local Google format doc or a record
                        UpdateLogEvent("Updating trying to keep Google Docs format on: " + DFI.PathFile);
                }
                else
                {
                    if (DFI.fastDocType == Google.Documents.Document.DocumentType.Drawing
                        && Settings.OverwriteGDrawings)
                    {
                        OverWriteIfWipeFails = true;
                        UpdateLogEvent("OverwriteGDrawings: Cannot keep drawings Google Docs format yet on: " + DFI.PathFile);
                    }

                }
            }
            if (ConvertToGDocFormat && !Directory.Exists(fullPathName))
            {
                StatForm.SetCurrentFileName("Updating", DFI.PathFile, 3, DFI.FileSize);
                UpdateLogEvent("Updating Google Docs format File " + DFI.PathFile);
                if (oe == null)
                {
                    ConvertUpdateFailed = true;
                }
                else
                {
                    // Success is judged by GDocs.GUpdateFileOK after the call, not by the returned
                    // entry. That flag must be read straight after UpdateGFile and before any
                    // other GDocs call.
                    DocumentEntry newEntry = GDocs.UpdateGFile(fullPathName, null, mtype, true, oe, ConvertToGDocFormat);
                }
                if (GDocs.GUpdateFileOK)
                {
                    return true;
                }
                else
                {
                    // A failed conversion falls through to the later stages. Unless
                    // UploadOnConvFailure is set, the final check still returns false, whatever
                    // those stages do.
                    ConvertUpdateFailed = true;
                }
            }

            // The resumable update runs when UpdateByReplacing is off and either the conversion
            // failed with UploadOnConvFailure set or ConvertType is 2, 3 or 6. It also runs when
            // ConvertType is 1 and no conversion was attempted, even if UpdateByReplacing is on.
            if ((!Settings.UpdateByReplacing && ((ConvertUpdateFailed && Settings.UploadOnConvFailure) || DFI.ConvertType == 2 || DFI.ConvertType == 3 || DFI.ConvertType == 6)) || (DFI.ConvertType == 1 && !ConvertToGDocFormat))
            {
                //convert options are only relevant if an actual updated file has been C&P'd in instead of a drawing as a .jpg, for example

                StatForm.SetCurrentFileName("Updating", DFI.PathFile, 3, DFI.FileSize);
                if (oe != null)
                {
                    Document newdocument= new Document();
                    LocalFileListGen.CDocFileInfo parentDFI = new LocalFileListGen.CDocFileInfo();
                    // The parent is looked up by local path in FL1. When it is not found, its
                    // fastResID is null, which UploadGFile receives as the parent id.
                    parentDFI = GetParentFolderDFI(fullPathName);

                    try
                    {
                        // Passing the existing resource id and the Etag taken from the entry makes
                        // this an in-place update of the remote document without conversion.
                        newdocument = GDocs.UploadGFile(fullPathName, parentDFI.fastResID, false, null, DFI.fastResID, oe.Etag);
                    }
                    catch (Exception ex)
                    {
                        UpdateLogEvent("Res update of " + fullPathName + " failed with " + ex.Message + ". May replace");
                        ResumableUploadFailed = true;
                    }
                    // newdocument starts as a fresh Document, so it is null here only when
                    // UploadGFile returned null. Either that or an exception marks the resumable
                    // stage as failed.
                    if (newdocument == null)
                    {
                        UpdateLogEvent("Res update of " + fullPathName + " failed, null new doc, may replace.");
                        ResumableUploadFailed = true;
                    }
                }
                else
                {
                    UpdateLogEvent("ResumableUpdateFailed, no doc ID to update, may retry by replacing...");
                    ResumableUploadFailed = true;
                }
            }

            // Replacement runs whenever UpdateByReplacing is set, after a failed resumable update
            // when UploadOnUpdateFailure is set, or for a drawing flagged above. It deletes the
            // remote copy and uploads the local file again under the same parent.
            if (Settings.UpdateByReplacing || (ResumableUploadFailed && Settings.UploadOnUpdateFailure) || OverWriteIfWipeFails)
            {
                StatForm.SetCurrentFileName("Replacing", DFI.PathFile, 3, DFI.FileSize);
                UpdateLogEvent("Updating by replacing " + DFI.PathFile);
                Document newdocument = new Document();
                bool zombiedoc = false;
                // WipeOnDelete is passed through to WipeGDoc, and its boolean result decides
                // whether the re-upload may go ahead.
                bool WipeWackedOut = GDocs.WipeGDoc(DFI.PathFile, DFI.fastResID, Settings.WipeOnDelete);
                // With ReUpOnDelLock set, a failed deletion still leads to an upload, so the
                // server ends up with two items of the same name.
                if (!WipeWackedOut && Settings.ReUpOnDelLock)
                {
                    zombiedoc = true;
                    //a locked doc remains on the server, This is a Google bug but we may as well re-upload the file as a duplicate
                    UpdateLogEvent("Replacing by deleting failed, might be a zombie lock Google file, uploading duplicate name:" + fullPathName);
                }
                if (WipeWackedOut || zombiedoc)
                {

                    try
                    {
                        LocalFileListGen.CDocFileInfo parentDFI = new LocalFileListGen.CDocFileInfo();
                        parentDFI = GetParentFolderDFI(fullPathName);
                        // Conversion is forced only when this stage was reached because the
                        // conversion update failed and UploadOnConvFailure allowed a fallback.
                        if (ConvertUpdateFailed && Settings.UploadOnConvFailure)
                        {
                            GDocs.UploadGFile(fullPathName, parentDFI.fastResID, true, null, null, null); //force conversion since we are un-updateable.
                        }
                        else
                        {
                            //resumable replacement upload here
                            GDocs.UploadGFile(fullPathName, parentDFI.fastResID, false, null, null, null);
                        }
                    }
                    catch
                    {
                        // Any upload exception is discarded and reported as false, so the file is
                        // retried on a later pass.
                        UpdateLogEvent("Failed updating by replacing " + DFI.PathFile);
                        return false;
                    }
                }
                else
                {
                    UpdateLogEvent("Deletion on server failed for " + DFI.PathFile);
                    return false;
                }
            }

            // Returns true even when the resumable update failed but neither UpdateByReplacing nor
            // UploadOnUpdateFailure allowed a replacement.
            if (ConvertUpdateFailed && !Settings.UploadOnConvFailure)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the file from SearchPath1 to the same relative path under BackupPath1 and passes
        /// FileCopyHelp's result straight back.
        /// </summary>
        private bool BackupRemoteFile(LocalFileListGen.CDocFileInfo DFI)
        {

            String src = Settings.SearchPath1 + DFI.PathFile;
            String Dest = Settings.BackupPath1 + DFI.PathFile;
            bool ok = FileCopyHelp(src, Dest, false);
            return ok;
        }

        /// <summary>
        /// Uploads one local item to Google Docs and fills DFI with the remote details on success.
        /// A destination ending in a backslash is treated as a folder to create; anything else is a
        /// file to upload. Every exception is caught at the end, logged with a diagnostic level and
        /// turned into false. Some kinds of exception also set the flags that abort the upload list
        /// and restart sync from login.
        /// </summary>
        private bool FileCopyHelpUL(string INSrc, string INDst, bool OverWriteDest,
    LocalFileListGen.CDocFileInfo DFI, bool ConvertToGDocFormat)
        {
            String src = Settings.SearchPath1 + INSrc;
            String Dst = Settings.SearchPath2 + INDst;
            String Filename1;
            String Dirname1;
            String direxactguess;
            DocumentEntry de = new DocumentEntry();
            Google.Documents.Document d = new Google.Documents.Document();

            // For folders, SyncStatus "unique" means the folder is to be created, and a status
            // containing "newer" returns true without uploading. Any other folder status leaves
            // both names null, so nothing is uploaded and the method returns true.
            string SyncClick = DFI.SyncStatus;            
            bool ReadonlyDir = false;

            try
            {
                Filename1 = null;
                Dirname1 = null;
                direxactguess = null;
                string exactdirmatch = "";
                ReadonlyDir = false;
                if (INDst.EndsWith(@"\"))
                {
                    //folder
                    if (!Directory.Exists(src))
                    {
                        UpdateLogEvent("Upload directory " +INSrc +" has been deleted, cannot upload");
                        return false;
                    }
                    if (SyncClick == "unique")
                    {
                        // The last path segment becomes the new folder's name and the rest becomes
                        // the parent path. "a\b\" gives "b" under "a\", and a top-level "b\" gives
                        // "b" with an empty parent, which means the root.
                        exactdirmatch = INDst.TrimEnd(@"\".ToCharArray());
                        direxactguess = exactdirmatch.Substring(exactdirmatch.LastIndexOf(@"\") + 1);
                        Dirname1 = exactdirmatch.TrimEnd(direxactguess.ToCharArray());

                        UpdateLogEvent("UL Dir from:" + src + " to GDOC:" + Dirname1 + " " + direxactguess);
                        
                    }
                    else
                    {
                        //directory exists and already checked
                        if (SyncClick.Contains("newer"))
                        {
                            //newer designates are a special case where the timestamp says the directory is newer but by necessity,
                            //we must have found the directory to be by name UNIQUE And NOT a dupe. this means it will
                            // be reported as dirs "newer" yet its a doe-not-exist condition adn we should upload.
                            //otherwise we just return...

                            UpdateLogEvent("not re-uploading existing folder:" + src);

                            return true;
                        }                    
                    }
                }
                else
                {
                    //file
                    if (!File.Exists(src))
                    {
                        UpdateLogEvent("Upload file " + INSrc + " has been deleted, cannot upload");
                        return false;
                    }

                    FileInfo f1 = new FileInfo(src);
                    // For a file, the parent path comes back without a trailing backslash, and a
                    // file at the top level gives an empty parent, which means the root.
                    Dirname1 = Path.GetDirectoryName(INDst).Replace('/', '\\'); // Mono with MONO_IOMAP answers with '/'
                    Filename1 = Path.GetFileName(INDst);
                    UpdateLogEvent("UL File from:" + src + " to GDOC:" + Dirname1 + " " + Filename1);
                }
                LocalFileListGen.CDocFileInfo upFolderDFI = new LocalFileListGen.CDocFileInfo();

                if (!string.IsNullOrEmpty(Dirname1)) ////dir exists or is empty for root
                {
                    // Folder parents already end in a backslash, but file parents need one
                    // appended so they match how folder entries are stored in FL1, for example "a"
                    // becomes "a\".
                    if (direxactguess == null)
                    {
                        Dirname1 += "\\";
                    }
                    // The first FL1 entry whose PathFile equals the parent path is used; if none
                    // matches, upFolderDFI stays a fresh empty record.
                    foreach (LocalFileListGen.CDocFileInfo DFI1 in FL1.DocFileInfo)
                    {
                        if (DFI1.PathFile == Dirname1)
                        {
                            upFolderDFI = DFI1;
                            break;
                        }
                    }
                    if (upFolderDFI != null)
                    {
                        de = GDocs.GetDocumentEntry(upFolderDFI.fastResID);
                        try
                        {
                            // A missing or empty EditUri means the folder is read-only. Any
                            // exception, including a NullReferenceException when no entry came
                            // back, is treated as writable.
                            if (de.EditUri != null)
                            {
                                ReadonlyDir = string.IsNullOrEmpty(de.EditUri.ToString());
                            }
                            else
                            {
                                ReadonlyDir = true;
                            }
                        }
                        catch
                        {
                            ReadonlyDir = false;
                        }
                    }
                }
                // The message contains "permission", so the catch block below classifies this as
                // access denied.
                if (ReadonlyDir)
                {
                    throw new Exception("You have no permission to upload to folder: "
                        + de.Title.Text);
                }

                // An empty PathFile on the parent record means the upload targets the root, so the
                // entry is cleared and new folders get a null parent id.
                if (string.IsNullOrEmpty(upFolderDFI.PathFile))
                {
                    de = null; //root, that upFolderDFI was from stale data
                }

                if (!string.IsNullOrEmpty(direxactguess))
                {
                    try
                    {
                        string parid;
                        if (de == null)
                        {
                            parid = null;
                        }
                        else
                        {
                            parid = de.ResourceId;
                        }
                        // If a parent path was named but no remote entry was found, the upload
                        // fails rather than creating the folder at the root.
                        if (!string.IsNullOrEmpty(Dirname1) & de == null)
                        {
                            throw new Exception("Upload prevented - folder mismatch");
                        }
                        // The remote duplicate check runs before creating the folder. A duplicate
                        // is turned into the "Duplicate upload prevented" message that the catch
                        // blocks recognise.
                        bool dupefound = GDocs.CheckForDupeOnUpload(direxactguess, parid, true, true);
                        if (!dupefound)
                        {
                            Document gdocentry = new Document();
                            gdocentry = GDocs.CreateGfolderFromDE(direxactguess, de);
                            // The new folder's details are copied into DFI. A null resource id
                            // afterwards is treated as a failure, and successful ids are recorded
                            // in CreatedFolderList.
                            GDocs.FillInFLEntryFromGDoc(DFI, gdocentry);
                            if (DFI.fastResID == null)
                            {
                                throw new Exception("Google folder created a null folder");//no valid fastresid, force copy on lack of document id
                            }
                            CreatedFolderList.Add(DFI.fastResID);
                        }
                        else
                        {
                            throw new Exception("Duplicate upload prevented");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Duplicate and mismatch errors are rethrown unchanged for the outer
                        // handler to classify. Any other failure sets the abort and restart flags,
                        // reports at level 7 and rethrows as "Execution of request failed".
                        if (ex.Message.Contains("Duplicate upload prevented") | ex.Message.Contains("folder mismatch"))
                        {
                            throw ex; //didn't create probable dupe
                        }
                        RestartSyncFromLogin = true;
                        ProcessUploadListAbort = true;
                        ProcessUploadListBusy = false;
                        ProgramErrorHandler(7, ex, "Could not create folder, aborting upload. Will retry later");        
                        throw new Exception("Execution of request failed");
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Filename1))
                    {
                        //upload file
                        Document newdocument = new Document();
                        // A file with a named parent that has no resource id raises a "folder
                        // mismatch" message, which is then counted as access denied.
                        if (!string.IsNullOrEmpty(Dirname1) & upFolderDFI.fastResID == null)
                        {
                            throw new Exception("Upload prevented skipped - folder mismatch");
                        }
                        // The remote name is the local file name, and ConvertToGDocFormat from the
                        // caller decides whether Google converts the file.
                        newdocument = GDocs.UploadGFile(src, upFolderDFI.fastResID, ConvertToGDocFormat, Path.GetFileName(INDst), null, null);
                        GDocs.FillInFLEntryFromGDoc(DFI, newdocument);
                    }
                }
            }
            catch (Exception ex)
            {
                // The checks below run in order and do not stop at the first match, so the last
                // matching check sets Extramessage and diag. matched keeps the generic "Execution
                // of request failed" branch from overriding them. Level 7 cases also set the three
                // flags that stop the upload list and restart sync from login.
                string Extramessage = "";
                int diag = 1;
                bool matched = false;
                if (ex.Message.Contains("Duplicate upload prevented") )
                {
                    // When the ampersand bypass applies, the method returns false silently, before
                    // any counter is incremented or any dialog is raised.
                    if (Settings.ByPassGoogleAmpersandBug)
                    {
                        if (INSrc.Contains("&amp;"))
                        {
                            //bypass the server listing error
                            UpdateErrEvent("file " + INSrc + " contains &amp; Google ampersand error bypassed");
                            return false; //do not send any error dialogs
                        }
                    }
                    UploadDuplicateDetectedCount++;
                    UploadRejectCount++;
                    // Each duplicate increments the counter. Once it exceeds
                    // maxUploadDuplicateDetectedCount, for example the fourth duplicate when the
                    // limit is 3, the upload list is aborted and sync restarts.
                    if (UploadDuplicateDetectedCount > Settings.maxUploadDuplicateDetectedCount)
                    {
                        Extramessage = "\nGoogle server list error threshold exceeded. Restarting sync it to prevent duplicates.";
                        RestartSyncFromLogin = true;
                        ProcessUploadListAbort = true;
                        ProcessUploadListBusy = false;
                        diag = 7;
                        matched = true;
                    }
                    else
                    {
                        Extramessage = "\nGoogle server list error detected. Bypassing it to prevent duplicates.";
                        diag = 2;
                        matched = true;
                    }

                }
                // This is an exact match on the message, and matched stays false here.
                if (ex.Message == "maxRejectedPerUpload Exceeded")
                {
                    RestartSyncFromLogin = true;
                    ProcessUploadListAbort = true;
                    ProcessUploadListBusy= false;
                    diag = 7;
                }

                if (ex.Message.Contains("permission"))
                {
                    Extramessage = "\nGoogle access denied. You may not have rights to save to this shared folder.";
                    diag = 2;
                    matched = true;
                    AccessDeniedCounter++;
                    //permissions
                }
                
                if (ex.Message.Contains("folder mismatch"))
                {
                    Extramessage = "\nGoogle access denied. You may not have rights to upload to this shared folder.";
                    diag = 2;
                    matched = true;
                    AccessDeniedCounter++;
                    //permissions
                }


                // HTTP status codes are detected by looking for "400" or "403" anywhere in the
                // inner exception's message text.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException.Message.Contains("400"))
                    {
                        Extramessage = "\nThe file format may be too complex for Google's servers.";
                        UploadRejectCount++;
                        diag = 2;
                        matched = true;
                    }
                    // A 403 stops the upload list and restarts sync, with the server's own message
                    // shown to the user.
                    if (ex.InnerException.Message.Contains("403"))
                    {
                        Extramessage = "\n"+ex.InnerException.Message;
                        RestartSyncFromLogin = true;
                        ProcessUploadListAbort = true;
                        ProcessUploadListBusy = false;
                        diag = 7;
                        matched = true;
                    }
                // Inner messages containing "uthenication" or "transport" abort the list and force
                // re-authentication at level 7.
                if (ex.InnerException.Message.Contains("uthenication") | ex.InnerException.Message.Contains("transport"))
                    {
                        Extramessage = "Possible SSL or TLS Google problem. Will cancel upload and re-authenticate."+ex.InnerException.Message;
                        RestartSyncFromLogin = true;
                        ProcessUploadListAbort = true;
                        ProcessUploadListBusy = false;
                        diag = 7;
                        matched = true;
                    }

                     // Four sleeps of 556 ms, about 2.2 seconds in all, slow the next upload down.
                     // DoEvents between them keeps the UI responsive, and diag keeps whatever
                     // value it already had.
                     if (ex.InnerException.Message.Contains("unreachable") | ex.InnerException.Message.Contains("resolved"))
                    {
                        Extramessage = "Possible network connectivity problem during upload. Slowing down";
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556);
                        Application.DoEvents();
                        Thread.Sleep(556); //should be sufficient time to allow a reconnect or two
                        matched = true;
                    }

                }
                // Only unmatched failures reach this branch; for example, a folder creation error
                // rethrown above ends up here at level 7.
                if (ex.Message.Contains("Execution of request failed") && !matched)
                {
                        Extramessage = " Generic error from Google Server. Pelmetro cancelling upload and will retry later.";
                        RestartSyncFromLogin = true;
                        ProcessUploadListAbort = true;
                        ProcessUploadListBusy = false;
                        diag = 7;
                }

                // While AccessDeniedCounter is at most 4, access-denied errors are reported at
                // level diag with short pauses around them, and a final notice is added when the
                // counter equals 4. Above 4 they go out at level -1. Errors of any other kind are
                // always reported at level diag.
                if (AccessDeniedCounter <= 4)
                {
                    if (ex.Message.Contains("permission") | ex.Message.Contains("folder mismatch"))
                    {
                        Thread.Sleep(556);
                        if (AccessDeniedCounter == 4) //zero based, so 4 = 5th
                        {
                            Extramessage += "\r\nNo more such messages will be shown this sync.";
                        }
                        ProgramErrorHandler(diag, ex, " Upload from: " + src + Extramessage);
                        Application.DoEvents();
                        Thread.Sleep(556);
                    }
                    else
                        ProgramErrorHandler(diag, ex, " Upload from: " + src + Extramessage);
                }
                else
                    if (AccessDeniedCounter > 4 && (ex.Message.Contains("permission") | ex.Message.Contains("folder mismatch")))
                    {
                    ProgramErrorHandler(-1, ex, " Upload from: " + src + Extramessage); //do not launch a dialog but still send error info
                    }
                    else
                        ProgramErrorHandler(diag, ex, " Upload from: " + src + Extramessage);
                
                // Every caught exception ends as false, including the ampersand bypass above,
                // which returns false earlier.
                return false;
            }
            return true;
        }




        /// <summary>
        /// Converts a full local path into the relative form of its parent folder and returns the
        /// matching FL1 record. For example, with SearchPath1 "C:\Sync\", "C:\Sync\a\x.doc" gives
        /// "a\". A file directly under SearchPath1 gives "", so the search is skipped and the null
        /// fastResID returned means the root.
        /// </summary>
        private LocalFileListGen.CDocFileInfo GetParentFolderDFI(string INDst)
        {
            LocalFileListGen.CDocFileInfo retDFI = new CDocFileInfo();
            string presentdir = trimStart(Path.GetDirectoryName(INDst) + @"\", Settings.SearchPath1);
            string FileName1 = Path.GetFileName(INDst);
            if (!string.IsNullOrEmpty(FileName1) & !string.IsNullOrEmpty(presentdir))
            {
                foreach (LocalFileListGen.CDocFileInfo DFI1 in FL1.DocFileInfo)
                {
                    if (DFI1.PathFile == presentdir)
                    {
                        retDFI = DFI1;
                        return retDFI;
                    }
                }
                
            }
            // Callers pass this null fastResID as the parent id, so an unmatched parent uploads to
            // the root.
            retDFI.fastResID = null;
            return retDFI;
        }
        /// <summary>
        /// Removes everything up to the end of the first occurrence of Starting, not only a leading
        /// match, and returns "" when Starting is absent. For example, trimStart("C:\Sync\a\",
        /// "C:\Sync\") returns "a\".
        /// </summary>
        public string trimStart(string strSource, string Starting)
        {
            if (strSource.Contains(Starting))
            {
                int start = 0;
                start = strSource.IndexOf(Starting, 0) + Starting.Length;
                int len = strSource.Length;
                return strSource.Substring(start, len - start);
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Sets FileTime on the given record from the local last-write time of LocalMatchPathFile,
        /// using the current time if that call throws, then appends it to FL3.
        /// </summary>
        private void AddInfoToSyncStruct(LocalFileListGen.CDocFileInfo DFI)
        {
            LocalFileListGen.CDocFileInfo SyncInfoDFI = new LocalFileListGen.CDocFileInfo();
            SyncInfoDFI = DFI;
            
            DateTime fi;
            try
            {
                fi = File.GetLastWriteTime(Settings.SearchPath1 + DFI.LocalMatchPathFile);
            }
            catch
            {
                fi = DateTime.Now;
            }
            SyncInfoDFI.FileTime = fi;
            FL3.DocFileInfo.Add(SyncInfoDFI);

        }
        /// <summary>
        /// The order matters here. The remote listing and HashReduce must come before the FL1/FL2
        /// comparison, and delete or rename handling must come after it. FL3 is cleared and rebuilt
        /// by FillInF3, which reads FailedList, so FailedList is cleared only after that, and FL3
        /// is serialized last.
        /// </summary>
        private void AllGInfoToSyncStruct(bool HandleDels)
        {
            LocalFileListGen.CDocFileInfo SyncInfoDFI = new LocalFileListGen.CDocFileInfo();
            GDocs.ListGDocs();
            GDocs.ProcessGDocsAfterList();
            //get F1 and FL2 for comparison
            HashReduce();
            FileListComparer.FileCompare FC1 = new FileListComparer.FileCompare(this);
            FC1.CompareDocFileList(FL1, FL2);
            if (HandleDels)
            {
                ProcessLocalDelsRens(); //first part of the two stage del process, must happen after compare so nothing on FL3 conflicts here
                HandleRemoteDelsRens(true);
            }
       //Get FL3!
                FL3.DocFileInfo.Clear(); //a slightly lazy way of gurading against double usage of this list
                FillInF3();
                FailedList.DocFileInfo.Clear();
                SerializeF3();
          
        }
        [Obfuscation(Feature= "controlflow;encryptstrings", Exclude = false)]

        private void FillInF3()
        {
            foreach (LocalFileListGen.CDocFileInfo DFI in FL2.DocFileInfo)
            {
                if (DFI.SyncStatus != "unique")
                {
                    foreach (LocalFileListGen.CDocFileInfo DFI2 in FailedList.DocFileInfo)
                    {
                        if (DFI.PathFile == DFI2.PathFile & !DFI.FolderDupe)
                        {
                            //if upload fails, thats OK sometimes, as we will have to resync later anyway.
                            DFI.SyncStatus = "Download_failed";
                            if (LastFeedListWasChangesList)
                            {
                                FL3.DocFileInfo.Add(DFI2);
                            }
                            else
                                //not in change list - the cleanout compare found a changed file, maybe due a Google Error on differing MD5s from identical files
                                // this will be retried on the next cleanout compare...
                            { 
                                FL3.DocFileInfo.Add(DFI2);
                            }
                            UpdateLogEvent("*Bad or new, FL2, redo: " + DFI2.PathFile);
                            HashHelp.ForceFL2Processing();
                        }
                        
                    }
                    // Entries with no local match, or already replaced by their failed entry
                    // above, are not queued.
                    if (!string.IsNullOrEmpty(DFI.LocalMatchPathFile) && DFI.SyncStatus != "Download_failed")
                    {
                        FL3.DocFileInfo.Add(DFI);
                    }
                }
                else
                {
                    UpdateLogEvent("Fill in FL3: unique file? : " + DFI.PathFile + ", or upload only set?" );
                }
            }
        }
        /// <summary>
        /// Copies FileTime from FL3 entries to FailedList entries with the same path. If either
        /// list is null or empty it returns at once, and when FL3 holds several matches the last
        /// one wins.
        /// </summary>
        private void FillInBadFileTimes()
        {
            if (FL3 == null)
            {
                return;
            }
            if (FL3.DocFileInfo == null)
            {
                return;
            }
            if (FL3.DocFileInfo.Count == 0)
            {
                return;
            }
            if (FailedList == null)
            {
                return;
            }
            if (FailedList.DocFileInfo == null)
            {
                return;
            }
            if (FailedList.DocFileInfo.Count == 0)
            {
                return;
            }

            foreach (LocalFileListGen.CDocFileInfo DFI in FailedList.DocFileInfo)
            {
                foreach (LocalFileListGen.CDocFileInfo fDFI in FL3.DocFileInfo)
                
                {
                    if (fDFI.PathFile == DFI.PathFile)
                    {
                        DFI.FileTime = fDFI.FileTime;
                    }
                }


            }
        }

        /// <summary>
        /// Uses the same rule as the folder check in FileCopyHelpUL: a null or empty EditUri means
        /// read-only, and any exception means not read-only.
        /// </summary>
        private bool IsDocEntryReadOnly(DocumentEntry DE)
        {
            bool ReadOnly = false;
            try
            {
                if (DE.EditUri != null)
                {
                    ReadOnly = string.IsNullOrEmpty(DE.EditUri.ToString());
                }
                else
                {
                    ReadOnly = true;
                }
            }
            catch
            {
                ReadOnly = false;
            }
            return ReadOnly;
        }

        /// <summary>
        /// All leading dots are removed and the extension is lowercased, so ".DOC" and "..doc" both
        /// become "doc". The lists are checked in a fixed order (Document, Spreadsheet,
        /// Presentation, Drawing, then "pdf"), so an extension listed twice gets the first type,
        /// and anything unmatched is Unknown.
        /// </summary>
        public Document.DocumentType GetGDocType(string dotext)
        {
            string ext1 = dotext.TrimStart(".".ToCharArray()).ToLower();

            foreach (string ext in Settings.GDocsDocExt)
            {
                if (ext == ext1)
                {
                   return Google.Documents.Document.DocumentType.Document;
                }
            }
            foreach (string ext in Settings.GDocsSpreadExt)
            {
                if (ext == ext1)
                {
                    return Google.Documents.Document.DocumentType.Spreadsheet;
                }
            }
            foreach (string ext in Settings.GDocsPresExt)
            {
                if (ext == ext1)
                {
                    return Google.Documents.Document.DocumentType.Presentation;
                }
            }
            foreach (string ext in Settings.GDocsDrawExt)
            {
                if (ext == ext1)
                {
                    return Google.Documents.Document.DocumentType.Drawing;
                }
            }
            if (ext1 == "pdf")
            {
                return Google.Documents.Document.DocumentType.PDF;
            }
            return Google.Documents.Document.DocumentType.Unknown;
        }

        /// <summary>
        /// An open settings form is brought forward first, then the status form is shown on top of
        /// it.
        /// </summary>
        private void detailedStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
                if (SettingsFormActive)
                {
                    ShowSettingsForm();
                }
                StatForm.Show();
                StatForm.BringToFront();
        }

        /// <summary>
        /// Toggles the main form between hidden with zero opacity and shown, fully opaque and
        /// active.
        /// </summary>
        private void showDebugToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.Opacity = 0;
                this.Hide();
            }
            else
            {
                this.Opacity = 1;
                this.Show();
                this.Activate();
            }
        }

        /// <summary>
        /// Shows the tray balloon only once per installation, because FirstTooltipShown is saved
        /// through DoSerialization straight after it is shown.
        /// </summary>
        public void HandleMinimize()
        {
            if (!Settings.FirstTooltipShown)
            {
                PelmetroNotifyIcon.Visible = true;
                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime, "Pelmetro", "Pelmetro is now running in the system tray.\r\nRight click for options",ToolTipIcon.Info );
                Settings.FirstTooltipShown = true;
                Settings.DoSerialization();
            }
        }

        /// <summary>
        /// Shows the balloon for half the configured tooltip time.
        /// </summary>
        internal void PopUpPostInstallBaloon()
        {
            PelmetroNotifyIcon.Visible = true;
            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime/2, "Pelmetro", "Now running in the system tray\r\nBusy doing your first sync", ToolTipIcon.Info);

        }
        /// <summary>
        /// Does nothing at all when ShowWordErrorTooltipBalloons is off. Otherwise every call
        /// reports the error at level 0, and only the first two calls also show a balloon, because
        /// WordTooltipErrorsShown is incremented before the check.
        /// </summary>
        internal void PopUpWordErrorBaloon(string balTitle, string balMessage)
        {
           if (!Settings.ShowWordErrorTooltipBalloons)
            {
                return;
            }
            WordTooltipErrorsShown++;
            if (WordTooltipErrorsShown > 2)
            {
                ProgramErrorHandler(0, new Exception("locked Word file"),balTitle + " " + balMessage );
                return;
            }
            ProgramErrorHandler(0, new Exception("locked Word file"), balTitle + " " + balMessage);
            PelmetroNotifyIcon.Visible = true;
            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime/2, balTitle, balMessage, ToolTipIcon.Info);

        } 

        private void Exit_Click(object sender, EventArgs e)
        {
            NotifyMenuExit();
        }
        /// <summary>
        /// The tray icon is hidden first so that it does not stay in the notification area after
        /// exit. DoEvents and the short sleeps let that take effect before the form closes and the
        /// application exits.
        /// </summary>
        internal void NotifyMenuExit()
        {
            PelmetroNotifyIcon.Visible = false;
            Application.DoEvents();
            System.Threading.Thread.Sleep(56);
            this.Close();
            System.Threading.Thread.Sleep(25);
            Application.Exit();
        }
        /// <summary>
        /// Reuses the existing settings form, and if Show throws on it (for example because it was
        /// disposed after being closed), a new one is created. It then marks the settings form
        /// active, rechecks the command-line options, forces FL2 processing and clears
        /// DoChangesFeedSync.
        /// </summary>
        internal void ShowSettingsForm()
        {
            if (SettingsForm1 != null)
            {
                SettingsForm1.BringToFront(); 
                try
                {
                    SettingsForm1.Show();
                }
                catch
                {
                    SettingsForm1 = new SettingsForm(this); //there is probably an event available for 
                    //closing the prefs form, to be used instead of checking every time
                    SettingsForm1.Show();
                }
            }
            else
            {
                SettingsForm1 = new SettingsForm(this);
                SettingsForm1.Show();
            }            
            SettingsForm1.ShowLogEvents(false);
            SettingsFormActive = true;
            CheckCommandLineOptions();
            HashHelp.ForceFL2Processing();
            DoChangesFeedSync = false;
        }
        
        private void Preferences_Click(object sender, EventArgs e)
        {
            PauseAndShowSettingsForm(false);
        }

        /// <summary>
        /// RestartSyncAfterSettingsShown records whether sync was running (GeneralPauseAbort not
        /// set) before it is paused here, and RestartAfterPrefsClose reads it later. The pause
        /// button and menu item stay disabled until RestartAfterPrefsClose enables them again.
        /// </summary>
        internal void PauseAndShowSettingsForm(bool ErrorCause)
        {
            RestartSyncAfterSettingsShown = !GeneralPauseAbort; //always reset before starting, then testing for general pause. quasi recursive loop
            Thread.Sleep(10);
            if (!ErrorCause) //error cause processcompleted will hit this twice whilst the brief pauses before it returns
            {                //occur, so dont interrupt it - may consider doing something similar to guard SettingsFormShown
                    StatForm.PauseSyncNow();
                    StatForm.SetText("Sync paused while settings are changed.\r\nClose the preferences window to re-enable sync.");
            }
            else
            {
                StatForm.PauseSyncFromError();
            }           
            Thread.Sleep(55);
            StatForm.PauseGoButtonEnabled(false);
            pauseSyncToolStripMenuItem.Enabled = false;
            Thread.Sleep(55);
            Application.DoEvents();
            Thread.Sleep(55);
            ShowSettingsForm();
            DoChangesFeedSync = false;
            HashHelp.ForceFL2Processing();
        }
        /// <summary>
        /// Re-enables the pause controls and sets JustClosedSettingsForm. Manual and DayTime modes
        /// never restart sync automatically, and DayTime restarts its timer. Other modes restart
        /// only if sync was running before the settings form opened.
        /// </summary>
        internal void RestartAfterPrefsClose()
        {
            UpdateLogEvent("RestartAfterPrefsClose called");
            StatForm.PauseGoButtonEnabled(true);
            pauseSyncToolStripMenuItem.Enabled = true;
            DoChangesFeedSync = false;
            HashHelp.ForceFL2Processing();
            JustClosedSettingsForm = true;
            if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual | Settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual)
                {
                    StatForm.SetText("Sync timing mode set to Manual. \r\nClick Start to start Sync now.");
                }
                else
                {
                    StartTimeOfDayTimer();
                    StatForm.SetText("Sync timing mode set to once a day. \r\nnext sync due at " + Settings.SyncTimeOfDay.ToString() 
                        +"\r\nor click Start to start Sync now.");
                }
                UpdateLogEvent("Not restarting sync cos of Currentsynctype mode");
                RestartSyncAfterSettingsShown = false;
                return;
            }
            if (RestartSyncAfterSettingsShown)
            {
                StatForm.StartSyncNow();
            }
            else
            {
                StatForm.SetText("");
            }
        }

        private void openLocalFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the local sync folder SearchPath1 in Explorer.
            System.Diagnostics.Process.Start("explorer.exe", Settings.SearchPath1);
        }

        private void heloToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowURLinBrowser(Settings.HelpURL);
        }

        /// <summary>
        /// When the settings form is active it takes priority. Otherwise ShowStatFormOnDblClick
        /// chooses between the status form and opening the sync folder in Explorer. Activate may
        /// throw on a disposed form, and that exception is ignored.
        /// </summary>
        private void PelmetroNotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (SettingsFormActive)
            {
                ShowSettingsForm();
                try
                {
                    SettingsForm1.Activate();
                }
                catch //disposed form
                {

                }
            }
            else
            {
                if (Settings.ShowStatFormOnDblClick)
                {
                    StatForm.Activate();
                    StatForm.Show();
                    StatForm.BringToFront();
                }
                else
                {
                    if (PelmetroMenu.Visible)
                    {
                        PelmetroMenu.Hide();
                    }
                    System.Diagnostics.Process.Start("explorer.exe", Settings.SearchPath1);

                }
            }
        }

        private void PelmetroNotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click reporting zero clicks toggles the tray context menu. It is opened
            // through NotifyIcon's non-public ShowContextMenu method via reflection, so that a
            // left click opens it just as a right click does.
            if ((e.Button == MouseButtons.Left) & (e.Clicks == 0))
            {
                if (PelmetroMenu.Visible)
                {
                    PelmetroMenu.Hide();
                }
                else
                {
                    var mi = typeof(NotifyIcon).GetMethod("ShowContextMenu",
                        BindingFlags.Instance | BindingFlags.NonPublic);
                    mi.Invoke(PelmetroNotifyIcon, null);
                }
            }
            else
            {
                // Any other left click hides the menu, brings forward the settings form if it is
                // active, and shows the status form if ShowStatFormOnDblClick is set.
                if (e.Button == MouseButtons.Left)
                {
                    PelmetroMenu.Hide();
                    if (SettingsFormActive)
                    {
                        ShowSettingsForm();
                        try
                        {
                            SettingsForm1.Activate();
                        }
                        catch //disposed form
                        {

                        }
                    }
                    if (Settings.ShowStatFormOnDblClick)
                    {
                        StatForm.Activate();
                        StatForm.Show();
                        StatForm.BringToFront();
                    }
                }

            }
        }
        /// <summary>
        /// In "different_user" mode the tooltip starts with the user name before the first '@',
        /// lowercased. With no '@', Substring throws, the exception is ignored, and the default
        /// text stays in place.
        /// </summary>
        internal void SetNotifyText(string labelText)
        {
            PelmetroNotifyIcon.Text = "Pelmetro\r\n" + labelText;
            if (FirstViewFromCommandLine == "different_user")
            {
                myusernameToolStripMenuItem.Visible = true;
                try
                {
                    var greeting = Settings.GUserName.Substring(0, Settings.GUserName.IndexOf('@')).ToLower();
                    PelmetroNotifyIcon.Text = greeting + "\r\n" + labelText;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// On the first run the text is set directly. Later calls go through Invoke, which runs the
        /// change on the thread that owns the tray menu and waits until it is done.
        /// </summary>
        internal void SetSyncToolStripMenuPauseGo(string PauseStartLabel, bool firstRun)
        {
            if (firstRun)
            {
                pauseSyncToolStripMenuItem.Text =PauseStartLabel;
            }
            else
            {
                this.PelmetroMenu.Invoke(new MethodInvoker(()=> { pauseSyncToolStripMenuItem.Text = PauseStartLabel; }));
            }

        }

        private void pauseSyncToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatForm.PauseOrStartSyncNowToggle();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBoxForm ABF = new AboutBoxForm(this);
            
            ABF.Show();
        }

        /// <summary>
        /// Showing the register item also relabels the invite item as "Free Bonus Quota", and
        /// hiding it relabels the invite item as "Invite a Friend". The change is marshalled to the
        /// menu's thread and followed by a 10 ms sleep.
        /// </summary>
        internal void SetRegisterMenuItemVisibility(bool vis)
        {
          PelmetroMenu.Invoke(new MethodInvoker(() =>
            {
                registerToolStripMenuItem.Visible = vis;
                if (!vis)
                {
                    inviteAfriendToolStripMenuItem.Text = "Invite a Friend";
                }
                else
                {
                    inviteAfriendToolStripMenuItem.Text = "Free Bonus Quota";                    
                }
        }));
            Thread.Sleep(10);
        }

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RegisterPelmetro();
        }

        /// <summary>
        /// Marshals the visibility change to the menu's thread and then sleeps for 10 ms, as the
        /// register item update does.
        /// </summary>
        internal void SetInviteMenuItemVisibility(bool vis)
        {
            PelmetroMenu.Invoke(new MethodInvoker(() =>
            {
                inviteAfriendToolStripMenuItem.Visible = vis;
            }));
            Thread.Sleep(10);
        }
    }
}
