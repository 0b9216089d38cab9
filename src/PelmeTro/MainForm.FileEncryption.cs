/*
 * Decides which Drive paths belong to encrypted root folders, meaning a lowercased first path
 * segment that appears in settings.RootFoldersToEncrypt, and uses that test to rename file-list
 * entries between plain and suffixed names, rebuilding their lowercase path, key and hash
 * together. It also encrypts and decrypts local files, cleans up temporary and duplicate copies
 * locally and on Drive, and builds the extension-free path keys that entries are matched on. A
 * password change runs as a sequence: BeginPasswordChange persists a time and a busy flag,
 * MarkChangedFilesForUpload stamps older files in encrypted roots on each pass, and
 * EndPasswordChange clears both. CheckPendingPasswordChange lets the user end a change that was
 * still busy at the last quit.
 */
using System;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
namespace PelmeTro
{
    /// <summary>
    /// Encrypted Google Drive file support, with encryption
    /// on a file by file basis. Files can also be un-encrypted
    /// and encrypted in place.
    /// 
    /// This file has all the routines dealing with just existance and updates.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Checks whether a file lies in a root folder that is to be encrypted
        /// </summary>
        /// <param name="gEntry">path of a Drive file</param>
        /// <param name="e">the Drive file entry</param>
        internal bool encrpytionFileExists(string gEntry, DocFileEntry e)
        {
            // The DocFileEntry argument is passed nowhere; the result comes only from the path,
            // through the single-argument overload.
            bool ret;

            ret = encrpytionFileExists(gEntry);

            return ret;
        }

        internal bool encrpytionFileExists(string gEntry)
        { 
            // With no configured list, every path returns false.
            if (settings.RootFoldersToEncrypt == null) return false;

            // A trailing backslash marks a folder entry, and a folder is never reported as
            // encrypted here.
            if (gEntry.EndsWith("\\")) return false;

            // Paths accepted by IsGDocsAudioFile are logged and never counted as encrypted,
            // whatever their root.
            if (IsGDocsAudioFile(gEntry))
            {
                LogStatus("ENC g file online : " + gEntry);
                return false;
            }

            // GetRootFolder gives the lowercased first segment, so "Work\\a.txt" yields "work". A
            // path with no backslash gives null and matches no list entry. The == comparison is
            // exact, so list entries must be stored in lower case; AutoAddEncryptedFolders adds
            // them that way.
            string rootFolder = GetRootFolder(gEntry);

            foreach (string folder in settings.RootFoldersToEncrypt)
            {
                if (folder == rootFolder) return true;
            }

            return false;

        }

        /// <summary>
        /// Append extension to encrypted file name, 
        /// avoiding a double extension
        /// </summary>
        /// <param name="orgFileName"> full path of an unencrypted file</param>
        /// <returns>full path name of an encrypted file</returns>
        internal string AddEncryptedExtension(string orgFileName)
        {
            // Adding the suffix is idempotent: a name that already ends with it comes back
            // unchanged, so repeated calls never stack two suffixes.
            if (orgFileName.EndsWith(encryptedSuffix)) return orgFileName;

            return orgFileName + encryptedSuffix;

        }

        /// <summary>
        /// Strip off extension of encrypted file name
        /// </summary>
        /// <param name="encFileName"> full path of an encrypted file</param>
        /// <returns>full path name of the unencrypted file</returns>
        internal string RemoveEncryptedExtension(string encFileName)
        {
            // Names without the suffix are returned as they are, so calling this on a plain name
            // has no effect.
            if (encFileName.EndsWith(encryptedSuffix))
            {
                return ExtractBeforeLast(encFileName, encryptedSuffix);
            }

            return encFileName;

        }


        /// <summary>
        /// Change all the root encrypted files fields
        /// to include the encrypted extension
        /// </summary>
        /// <param name="gd"></param>
        internal void EncryptFileList(LocalFileListGen.FileListSD gd)
        {
            // When folder encryption is off, the whole pass is skipped and the names stay as they
            // are.
            if (settings.DoFolderEncryption == false) return;

            string newPathLwr;
            string newKey;
            // The count is read once; the loop edits entries in place and neither adds nor removes
            // any.
            int ie = gd.DocFileInfo.Count;

            for (int i = 0; i < ie; i++)
            {
                // The test looks only at the root folder, so it gives the same answer before and
                // after the suffix is added. DecryptFileList relies on this to find the same
                // entries again.
                if (encrpytionFileExists(gd.DocFileInfo[i].FilePath))
                {
                    // FilePath, FilePathLower, FileKey and KeyHash must change together. Lookups
                    // such as RemoveUnencryptedOnlineFile match on KeyHash built from
                    // GetFullPathKey, so a stale hash would leave the entry unfindable.
                    gd.DocFileInfo[i].FilePath  = AddEncryptedExtension(gd.DocFileInfo[i].FilePath);
                    newPathLwr = gd.DocFileInfo[i].FilePath.ToLower();
                    gd.DocFileInfo[i].FilePathLower = newPathLwr;
                    newKey = GetFullPathKey(newPathLwr);
                    gd.DocFileInfo[i].FileKey = newKey;
                    // KeyHash is a string.GetHashCode value. It is compared only with hashes
                    // computed the same way in the same process.
                    gd.DocFileInfo[i].KeyHash = newKey.GetHashCode();
                }
            }
        }


        //===============================================================
        //                       Crypted file name stuff
        //===============================================================
        // For local file name ops we use the \\?\ prefixed API's because we want
        // to handle super long paths  32,767 characters wide
        //===============================================================
        /// <summary>
        /// Change all the encrypted files fields
        /// back to the unencrypted name
        /// </summary>
        internal void DecryptFileList(LocalFileListGen.FileListSD gd)
        {
            if (settings.DoFolderEncryption == false) return;

            int ie = gd.DocFileInfo.Count;
            string newLwr;
            string newKey;

            for (int i = 0; i < ie; i++)
            {
                // The root-folder test ignores the suffix. Entries renamed by EncryptFileList are
                // found again here, and entries that lack the suffix keep their path but still get
                // their key and hash rebuilt.
                if (encrpytionFileExists(gd.DocFileInfo[i].FilePath))
                {
                    gd.DocFileInfo[i].FilePath = RemoveEncryptedExtension(gd.DocFileInfo[i].FilePath);
                    newLwr = gd.DocFileInfo[i].FilePath.ToLower();
                    gd.DocFileInfo[i].FilePathLower = newLwr;
                    newKey = GetFullPathKey(newLwr);
                    gd.DocFileInfo[i].FileKey = newKey;
                    gd.DocFileInfo[i].KeyHash = newKey.GetHashCode();
                }
            }
        }

        /// <summary>
        /// Scans for entries whose lowercase path ends with the encrypted suffix but whose root is
        /// not yet listed, and adds that root. This way later encryption tests treat the other
        /// files in that folder as encrypted too.
        /// </summary>
        internal void AutoAddEncryptedFolders(LocalFileListGen.FileListSD gd)
        {
            bool doSave = false;  // to do a global save iff we auto add to the encrypted root folder list

            if (settings.AutoSelectEncryptedFolders && settings.DoFolderEncryption)
            {
                int ie = gd.DocFileInfo.Count;
                for (int i = 0; i < ie; i++)
                {
                    // file is encrypted, its root is not already in the list
                    if (gd.DocFileInfo[i].FilePathLower.EndsWith(encryptedSuffix) && (encrpytionFileExists(gd.DocFileInfo[i].FilePath) == false))
                    {
                        // check if user is owner of the file, or shared folders may be encrypted
                        {
                            // Shared files can add a root only when AllowSharedFolderEncryption is
                            // set; otherwise the file must be owned by the user.
                            if (gd.DocFileInfo[i].IsOwner || (settings.AllowSharedFolderEncryption))
                            {
                                // A null root means the file sits at the top level with no folder,
                                // so there is nothing to add.
                                string rootFolder = GetRootFolder(gd.DocFileInfo[i].FilePath);  // root name lower case
                                if (rootFolder != null)
                                {
                                    // The first addition creates the list. Once a root is added,
                                    // encrpytionFileExists returns true for later entries in the
                                    // same root, so the outer test skips them, and the Contains
                                    // check guards the remaining repeats.
                                    if (settings.RootFoldersToEncrypt == null)
                                    {
                                        settings.RootFoldersToEncrypt = new List<string>();
                                        settings.RootFoldersToEncrypt.Add(rootFolder);
                                        LogStatus("CheckAutoAddEncFolder added : " + rootFolder);
                                        doSave = true;
                                    }
                                    else if (settings.RootFoldersToEncrypt.Contains(rootFolder) == false)
                                    {
                                        settings.RootFoldersToEncrypt.Add(rootFolder);
                                        LogStatus("CheckAutoAddEncFolder added : " + rootFolder);
                                        doSave = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Settings are saved once after the loop, however many roots were added.
            if (doSave)
            {
                settings.SaveSettings();
            }
        }

        /// <summary>
        /// Only the first backslash counts; forward slashes are not treated as separators. For
        /// example, "Work\\Notes\\a.txt" gives "work" and "a.txt" gives null.
        /// </summary>
        private string GetRootFolder(string gEntry)
        {
            if (gEntry.Contains<char>('\\'))
            {
                int pindex = gEntry.IndexOf('\\');
                return gEntry.Substring(0, pindex).ToLower();
            }
            else return null;
        }
        /// <summary>
        /// Deletes the file if it is there
        /// </summary>
        /// <param name="fileName"></param>
        internal void DeleteTempFile(string fileName)
        {
            // The acquired flag records whether this call took the mutex, so finally releases it
            // only in that case.
            bool acquired = false;
            try
            {
                // A missing file is a silent no-op, and the mutex is taken only when there is
                // something to delete.
                if (File.Exists(fileName))
                {
                    // Deletion waits on PendingChanges. Any exception, including one from Delete,
                    // is reported at level 0, and the mutex is still released in finally.
                    PendingChanges.WaitOne();
                    acquired = true;
                    Thread.Sleep(0);

                    File.Delete(fileName);
                }
            }
            catch (Exception ec)
            {
                ReportError(0, ec, "Could not delete temp encrypted file " + fileName + ". Folder may be read only.");

            }
            finally { if (acquired) PendingChanges.ReleaseMutex(); }
        }

        internal void CopyLastWriteTime(string encLoadingPath, string EncCyptedfilePath)
        {
            try
            {
                //copy file modified times.
                DateTime origTime = File.GetLastWriteTime(encLoadingPath);
                // Failures are swallowed: a missing source or a locked target leaves the target's
                // time unchanged and reports nothing.
                File.SetLastWriteTime(EncCyptedfilePath, origTime);
            }
            catch { }
        }

        internal void EncryptLocalFile(string unencryptedPath, string encryptedPath)
        {


            // A missing plaintext is reported and nothing is written.
            if (File.Exists(unencryptedPath) == false)
            {
                string msg = "File " + unencryptedPath + " could not be encrypted. Possible bad file format or password";
                ReportError(0, new Exception("Plaintext file not found"), msg);
                return;
            }

            // Only targets ending in settings.AESExt go through Encryptor, which also records the
            // time of the encrypted output. Other targets skip file encryption, although NTFS
            // encryption below can still apply.
            if (encryptedPath.EndsWith(settings.AESExt))
            {
                Encryptor.DoEncryptFile(unencryptedPath, encryptedPath);
                Encryptor.SaveTime(encryptedPath);
            }
            if (settings.DoLocalNTFSEncryption)
            {

                // NTFS encryption is set on the plaintext file, not on the encrypted output.
                SetEncryption(unencryptedPath, true);
            }



        }

        /// <summary>
        /// File decrypt from EncryptedPath into unencryptedPath
        /// </summary>
        /// <param name="EncryptedPath">path where the encrypted file is in disk</param>
        /// <param name="unencryptedPath">where the file should be written to</param>
        internal void DecryptLocalFile(string EncryptedPath, string unencryptedPath)
        {
            // Without the AESExt ending, no file is written, but the NTFS step and the time copy
            // still run on unencryptedPath.
            if (EncryptedPath.EndsWith(settings.AESExt))
            {
                Encryptor.DoDecryptFile(EncryptedPath, unencryptedPath);
            }

            if (settings.DoLocalNTFSEncryption)
            {
                SetEncryption(unencryptedPath, true);
            }

            // The plaintext takes the encrypted file's last write time; CopyLastWriteTime ignores
            // any failure.
            CopyLastWriteTime(EncryptedPath, unencryptedPath);
        }

        internal void DecryptDownloadedFile(string encLoadingPath)
        {

            // The target is the downloaded temp path without the encrypted suffix, so "x\\a.txt"
            // plus the suffix becomes "x\\a.txt".
            string unencryptedPath = RemoveEncryptedExtension(encLoadingPath);

            try
            {
                // Exceptions from the decryptor or SetEncryption land in the catch below.
                DecryptLocalFile(encLoadingPath, unencryptedPath); // decrypt and overwrite unencrypted version with temp file
                DeleteTempFile(encLoadingPath);  //delete

            }
            catch (Exception e)
            {
                // The persisted counter limits dialogs. The first failure makes it 1 and shows a
                // dialog. The second makes it 2, shows a dialog with the extra notice, then bumps
                // it to 3 and saves. Every later failure only reaches ReportError at level 3.
                settings.EncryptionErrorsShown++;

                // Removes any partial plaintext that may have been written before the failure.
                DeleteTempFile(unencryptedPath); // delete just in case there was a file written, despite the error
                if (settings.EncryptionErrorsShown < 3)
                {


                    string extra = "";
                    if (settings.EncryptionErrorsShown == 2)
                    {
                        extra = "\r\nThis warning will not be shown again, and files with the wrong password will be ignored.";
                        // Raising the counter to 3 and saving keeps the "will not be shown again"
                        // notice true across restarts.
                        settings.EncryptionErrorsShown++; // just to serialise the extra info
                        settings.SaveSettings();
                    }
                    // The branch is chosen by matching text in the exception message, so a change
                    // in that wording sends the error to the generic branch.
                    if (e.Message.Contains("Cannot decrypt file, passwords do not match"))
                    {

                        System.Windows.Forms.MessageBox.Show("Error downloading file " + encLoadingPath + ".\r\nThe passwords do not match. " +
                            "If you have changed the password on another PC, then change the file encryption password in Pelmetro on this PC, too." +
                            "\r\nYou may also not have set a password yet." +
            "\r\nSet or change the password in Preferences, Folder, Encryption Menu" + extra, "Download Decryption Password Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // On a password mismatch, the first failure is reported with code 9 and
                        // the second with code 7, because the counter has already been bumped to 3
                        // by then.
                        if (settings.EncryptionErrorsShown == 1)
                        {
                            ReportError(9, e, "File decryption error on file " + encLoadingPath);
                        }
                        else
                        {
                            ReportError(7, e, "File decryption error on file " + encLoadingPath);
                        }
                    }
                    else if (e.Message.Contains("file not authentic"))
                    {
                        System.Windows.Forms.MessageBox.Show("Error downloading file " + encLoadingPath + "\r\n" + e.Message + extra, "Download Decryption Authentications Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ReportError(7, e, "File decryption error on file " + encLoadingPath);
                    }
                    else
                    {



                        System.Windows.Forms.MessageBox.Show("Error downloading file " + encLoadingPath + "\r\n" + e.Message + "\r\n" + extra, "Download Decryption Password Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ReportError(3, e, "File decryption error on file " + encLoadingPath);
                    }

                }
                else
                {
                    ReportError(3, e, "File decryption error on file " + encLoadingPath);
                }

            }
            finally
            {
                // The temp file is removed whether or not decryption succeeded; if it is already
                // gone, DeleteTempFile does nothing.
                DeleteTempFile(encLoadingPath);  //delete just in case
            }
        }

        /// <summary>
        /// Deletes the original un-encrypted copy of a file online.
        /// </summary>
        /// <param name="filename"></param>
        internal void RemoveUnencryptedOnlineFile(string filename)
        {
            // Both DoFolderEncryption and RemoveUnEncFilesOnUpload must be set; otherwise nothing
            // is removed online.
            if (settings.DoFolderEncryption == false) return;

            if (settings.RemoveUnEncFilesOnUpload == false)
            {
                UpdateStatusLabel("RemoveUnEncFilesOnUpload false. Please reset settings");
                return;
            }

            // The hash is a coarse filter, since GetFullPathKey drops every extension. The exact
            // path comparison below decides the match.
            int newPathHC = GetFullPathKey(filename).GetHashCode();
            foreach (DocFileEntry de5 in FileList.DocFileInfo)
            {
                if (de5.KeyHash == newPathHC)
                {

                    string chk = filename;
                    {
                        // For entries with a known DocType other than PDF, the name is compared
                        // with its last extension stripped, so "Docs\\Plan.docx" becomes
                        // "Docs\\Plan". The comparison that follows is exact and case-sensitive.
                        if (de5.DocType != Google.Documents.Document.DocumentType.Unknown && de5.DocType != Google.Documents.Document.DocumentType.PDF)
                        {
                            chk = StripFileExtension(chk);
                        }
                        if (de5.FilePath == chk)
                        {

                            LogStatus("Wiping original un-encrypted file online, step 1 = delete " + de5.FilePath);
                            // The same Id is removed first with false, then again with
                            // settings.EncryptedWipeOnDelete.
                            driveService.Remove(de5.Id, false);

                            LogStatus("Wiping original un-encrypted file online " + de5.FilePath);
                            driveService.Remove(de5.Id, settings.EncryptedWipeOnDelete);

                        }
                    }
                }
            }

        }
        

        /// <summary>
        /// See if there is an unencrypted file in the FileList matching this encrypted file. If there is, delete the
        /// encrypted file online and its local copy.
        /// </summary>
        /// <param name="dbfile"></param>
        /// <returns></returns>
        internal bool RemoveDuplicateEncryptedOnline(DocFileEntry dbfile)
        {

            // A match needs an entry whose lowercased path plus the suffix equals this entry's
            // lowercased path, meaning a plain file already exists beside the encrypted one.
            string filenameext = dbfile.FilePath;
            int newPathHC = GetFullPathKey(filenameext).GetHashCode();
            foreach (DocFileEntry de5 in FileList.DocFileInfo)
            {
                if (de5.KeyHash == newPathHC)
                {
                    if (de5.FilePath.ToLower() + encryptedSuffix == filenameext.ToLower())
                    {
                        LogStatus("Wiping encrypted file " + dbfile.FilePath + " online, not downloading it " + de5.FilePath + " already exists");
                        statusReporter.SetDetailsText("Cleaning up old online encrypted file " + dbfile.FilePath);

                        try
                        {
                            // A Drive error is reported but does not stop the local cleanup or the
                            // true result.
                            driveService.Remove(dbfile.Id, settings.WipeOnDelete);
                        }

                        catch (Exception e)
                        {
                            ReportError(0, e, "Google server error deleting encrypted file");
                        }
                        // The local copy lives at SearchPath1 + LocalPath and is recycled rather
                        // than deleted outright.
                        if (File.Exists(settings.SearchPath1 + dbfile.LocalPath))
                        {
                            RecycleWithLock(settings.SearchPath1 + dbfile.LocalPath);
                        }

                        // Returns at the first match; true means this encrypted file has been
                        // handled and is not to be downloaded.
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// For entries in encrypted roots whose Checksum is exactly "md52", sets Checksum to
        /// "unique" and clears HasChecksum. Other checksum values are left alone.
        /// </summary>
        internal void MarkFilesForReupload(LocalFileListGen.FileListSD gd)
        {
            if (settings.DoFolderEncryption == false) return;

            if (settings.RemoveUnEncFilesOnUpload == false)
            {
                UpdateStatusLabel("RemoveUnEncFilesOnUpload false. Please reset settings");
                return;
            }
            int ie = gd.DocFileInfo.Count;
            for (int i = 0; i < ie; i++)
            {
                if (encrpytionFileExists(gd.DocFileInfo[i].FilePath))
                {
                    if (gd.DocFileInfo[i].Checksum == "md52")
                    {
                        gd.DocFileInfo[i].Checksum = "unique";
                        gd.DocFileInfo[i].HasChecksum = false;
                    }

                }
            }

        }

        /// <summary>
        /// The time and busy flag are saved before InitialiseFileEncryption runs. An interrupted
        /// change is then still flagged on the next start, where CheckPendingPasswordChange finds
        /// it.
        /// </summary>
        internal void BeginPasswordChange()
        {
            settings.TimeOfPasswordChange = DateTime.Now;
            settings.BusyWithPassWordChange = true;
            settings.SaveSettings();
            InitialiseFileEncryption();
        }

        internal void MarkChangedFilesForUpload(LocalFileListGen.FileListSD gd)
        {
            if (settings.BusyWithPassWordChange == false) return;


            int ie = gd.DocFileInfo.Count;
            for (int i = 0; i < ie; i++)
            {
                if (encrpytionFileExists(gd.DocFileInfo[i].FilePath))
                {
                    // Each stamped entry also gets Checksum "unique" and HasChecksum cleared.
                    // Entries already at or after the change time are left alone.
                    if (gd.DocFileInfo[i].LastWriteTime < settings.TimeOfPasswordChange)  // make sure we dont loop because all files are set to the change time
                    {
                        gd.DocFileInfo[i].LastWriteTime = settings.TimeOfPasswordChange;
                        gd.DocFileInfo[i].ModifiedTime = settings.TimeOfPasswordChange;
                        gd.DocFileInfo[i].Checksum = "unique";
                        gd.DocFileInfo[i].HasChecksum = false;
                        LogStatus("Password changed, setting " + gd.DocFileInfo[i].FilePath + " to re-upload");

                    }

                }
            }
        }

        /// <summary>
        /// Resetting the time to MinValue and clearing the flag makes MarkChangedFilesForUpload
        /// return at once from then on.
        /// </summary>
        internal void EndPasswordChange()
        {

            settings.TimeOfPasswordChange = DateTime.MinValue;
            settings.BusyWithPassWordChange = false;
            settings.SaveSettings();

        }

        /// <summary>
        /// Answering No ends the change through EndPasswordChange. Answering Yes leaves the busy
        /// flag set, so the next passes keep marking files.
        /// </summary>
        internal void CheckPendingPasswordChange()
        {
            if (settings.BusyWithPassWordChange)
            {
                if (System.Windows.Forms.MessageBox.Show("After you changed your encryption password, Pelmetro was still busy re-encrypting your files " +
                    "on Google when you last quit.\r\nDo you want to continue with the re-encryption with this new password?" +
                    "\r\nOnly answer 'No' if you applied the changes on another PC, otherwise you will lose some encrypted files.", "Pelmetro: Continue applying password change online?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    ReportError(0, new Exception("User chose not to re-start password change"), "Possible encryption file loss");
                    EndPasswordChange();

                }

            }
        }

        /// <summary>
        /// serverlwrPath is appended directly, so it must end with a backslash for desktop.ini to
        /// land inside the folder. An existing desktop.ini is left untouched.
        /// </summary>
        internal void CreateEncryptedFolderIcon(string serverlwrPath)
        {
            string clientPath = settings.SearchPath1 + serverlwrPath;
            if (Directory.Exists(clientPath))
            {
                string flagFile = clientPath + "desktop.ini";
                if (File.Exists(flagFile) == false)
                {
                    File.AppendAllText(flagFile, "[.ShellClassInfo]" + System.Environment.NewLine);
                    int appIndex = Application.ExecutablePath.LastIndexOf('\\');
                    // The icon library is expected in the executable's own folder; the IconIndex
                    // line is written as it stands.
                    string strIconPath = Application.ExecutablePath.Substring(0, appIndex + 1) + "SDIconSet.dll";
                    File.AppendAllText(flagFile, "IconFile=" + strIconPath + System.Environment.NewLine);
                    File.AppendAllText(flagFile, "IconIndex = -122" + System.Environment.NewLine);
                    File.AppendAllText(flagFile, "InfoTip=This folder is encrypted on Google Drive" + System.Environment.NewLine);

                    // desktop.ini is hidden, and the folder, with its trailing backslash trimmed,
                    // is marked ReadOnly, which Windows Explorer needs before it applies a
                    // folder's desktop.ini.
                    File.SetAttributes(flagFile, System.IO.FileAttributes.Hidden);
                    File.SetAttributes(clientPath.TrimEnd('\\'), System.IO.FileAttributes.ReadOnly);
                }
            }
        }

        internal void RemoveEncryptedFolderIcon(string serverlwrPath)
        {
            string removeFlagFile = settings.SearchPath1 + serverlwrPath + "desktop.ini";
            // Only desktop.ini is recycled; the folder's ReadOnly attribute is not cleared here.
            RecycleWithLock(removeFlagFile);
       }

        //===============================================

        internal void ResetFileEntries(LocalFileListGen.FileListSD gd)
        {

            // gd.UpdateAllKeys runs first, and the per-entry loop then overwrites the path-derived
            // fields.
            gd.UpdateAllKeys();

            string newKey;
            foreach (DocFileEntry dbfile in gd.DocFileInfo)
            {
                dbfile.Checksum = "unique";
                dbfile.FilePathLower = dbfile.FilePath.ToLower();
                // FileKey has only the last extension stripped, while KeyHash comes from
                // GetFullPathKey, which strips all of them. For "Docs\\a.tar.gz", FileKey is
                // "docs\\a.tar" and the hash is of "docs\\a".
                newKey = GetLowerStrippedPath(dbfile.FilePath);
                dbfile.FileKey = newKey;
                newKey = GetFullPathKey(dbfile.FilePath);
                dbfile.KeyHash = newKey.GetHashCode();
                // Clearing Handled and the checksum makes every entry go through processing again.
                dbfile.Handled = false;
                dbfile.HasChecksum = false;
            }
            
        }

        internal void UpdatePathHashes(LocalFileListGen.FileListSD gd)
        {
            foreach (DocFileEntry dbfile in gd.DocFileInfo)
            {
                // Only IdHash is refreshed; the path keys stay as they are.
                dbfile.IdHash = dbfile.Id.GetHashCode();
            }
        }

        /// <summary>
        /// Removes the last extension from the path
        /// </summary>
        internal string StripFileExtension(string path)
        {
            // Invalid path characters make GetDirectoryName throw ArgumentException. The path is
            // then sanitized and the result is built from the sanitized form.
            string cleanPath = path;
            string dir;
            try
            {
                dir = Path.GetDirectoryName(path);
            }
            catch (ArgumentException)
            {
                cleanPath = SanitizeFileName(path);
                dir = Path.GetDirectoryName(cleanPath);
            }
            // A top-level name has an empty directory, so no backslash is added; "a.txt" gives "a"
            // and "Docs\\Plan.v2.docx" gives "Docs\\Plan.v2".
            if (dir.Length > 0)
            {
                dir += "\\";
            }
            return dir + Path.GetFileNameWithoutExtension(cleanPath);
        }

        private string GetLowerStrippedPath(string path)
        {
            return StripFileExtension(path).ToLower();
        }

        /// <summary>
        /// Lower case path with all extensions removed from the file name
        /// </summary>
        internal string GetFullPathKey(string path)
        {
            // Same directory handling as StripFileExtension, but every dotted part is removed and
            // the result is lowercased. "Docs\\Plan.v2.docx" goes to "Plan.v2", then "Plan",
            // giving "docs\\plan".
            string cleanPath = path;
            string dir;
            try
            {
                dir = Path.GetDirectoryName(path);
            }
            catch (ArgumentException)
            {
                cleanPath = SanitizeFileName(path);
                dir = Path.GetDirectoryName(cleanPath);
            }
            if (dir.Length > 0)
            {
                dir += "\\";
            }
            string name = Path.GetFileNameWithoutExtension(cleanPath);
            // Each pass removes one dotted part, so the loop ends. A name that starts with a dot,
            // such as ".config", ends up empty, leaving only the directory as the key.
            while (name.Contains("."))
            {
                name = Path.GetFileNameWithoutExtension(name);
            }
            return (dir + name).ToLower();
        }
    }
}
