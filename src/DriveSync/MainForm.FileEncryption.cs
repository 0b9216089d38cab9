/*
 * Performs the local side of folder encryption and its bookkeeping: encrypting and decrypting
 * files, deleting temporary copies while the folder monitor is paused, deleting unencrypted
 * originals online, and resetting status and hash keys of file-list entries. A password change is
 * a persisted cycle: BeginPasswordChange stores the time and a busy flag,
 * MarkFilesForPasswordChange queues earlier uploads for re-upload while the flag is set, and
 * EndPasswordChange clears both; ConfirmPasswordChangeResume lets the user end an unfinished
 * cycle. It also writes or recycles a desktop.ini giving encrypted folders a custom icon.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Alphaleonis.Win32.Filesystem;
using LocalFileListGen;

namespace DriveSync
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Win32 EncryptFile from advapi32 turns on NTFS (EFS) encryption for the named file and
        /// returns false on failure, with the error code kept for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool EncryptFile(string FileName);

        /// <summary>
        /// The folder monitor is paused around the delete; Resume sits in finally so it runs
        /// whether the file existed or not. Failures such as a read-only folder are logged, not
        /// thrown.
        /// </summary>
        internal void DeleteTempFile(string tempFile)
        {
            try
            {
                if (File.Exists(tempFile))
                {
                    State.Pause();
                    Thread.Sleep(0);
                    File.Delete(tempFile);
                }
            }
            catch (Exception ex)
            {
                LogWrite(0, ex, "Could not delete temp encrypted file " + tempFile + ". Folder may be read only.");
            }
            finally
            {
                State.Resume();
            }
        }

        //********************************** file times
        internal void CopyLastWriteTime(string srcFile, string destFile)
        {
            // Any failure, such as a missing file, is swallowed and leaves the destination's time
            // as it was.
            try
            {
                DateTime OrigWriteTime;
                OrigWriteTime = File.GetLastWriteTime(srcFile);
                File.SetLastWriteTime(destFile, OrigWriteTime);
            }
            catch
            {

            }
        }

        //creates encrypted file, but never checks whether encryption for this folder is still enabled.
        internal void EncryptLocalFile(string Plaintext, string Encrypted)
        {
            // AES encryption runs only when the target name ends with Settings.AESExt, followed by
            // loading the MAC from the new file; NTFS encryption of the plaintext is a separate
            // switch. A missing plaintext is logged with a constructed exception and nothing is
            // written.
            if (File.Exists(Plaintext))
            {
                if (Encrypted.EndsWith(Settings.AESExt))
                {
                    EncryptionEngine.EncryptFile(Plaintext, Encrypted);
                    EncryptionEngine.LoadMacFromFile(Encrypted);
                }
                if (Settings.DoLocalNTFSEncryption)
                    SetNtfsEncryption(Plaintext, true);                
            }
            else
            {
                string msg = "File " + Plaintext + " could not be encrypted. Possible bad file format or password";
                LogWrite(0, new Exception("Plaintext file not found"), msg);
            }
        }

        /// <summary>
        /// Decrypts only AESExt names, then optionally NTFS-encrypts the plaintext and copies the
        /// encrypted file's last write time. The bool from DecryptFile is not tested, so callers
        /// react only to exceptions.
        /// </summary>
        internal void DecryptLocalFile(string Encrypted, string Plaintext)
        {
            if (Encrypted.EndsWith(Settings.AESExt))
            {
                bool ado = EncryptionEngine.DecryptFile(Encrypted, Plaintext);
            }
            if (Settings.DoLocalNTFSEncryption)
                SetNtfsEncryption(Plaintext, true);

            CopyLastWriteTime(Encrypted, Plaintext);
        }
        /// <summary>
        /// Decrypts encf into the same path minus the suffix. On failure the partial plaintext is
        /// deleted if no file was at that path before. encf is deleted on every path, and on
        /// success the finally call finds no file.
        /// </summary>
        internal void DecryptDownloadedFile(string encf)
        {
            string Plaintext;
            Plaintext = RemoveEncryptedExtension(encf);
            // Captured before decryption starts, because a failed decrypt can leave a partial file
            // at this path.
            bool plaintextExisted = File.Exists(Plaintext);
            try
            {
                DecryptLocalFile(encf, Plaintext);
                DeleteTempFile(encf);
            }
            catch (Exception ex)
            {
                // Trace from a counter of 0: the first failure makes it 1 and shows a dialog; the
                // second makes it 2, appends the never-again note, bumps it to 3 and saves; the
                // third and later exceed the limit and are only logged at level 3.
                Settings.EncryptionErrorsShown++;
                if (!plaintextExisted)
                    DeleteTempFile(Plaintext);
                if (Settings.EncryptionErrorsShown < 3)
                {
                    string mailbox = "";
                    if (Settings.EncryptionErrorsShown == 2)
                    {
                        mailbox = "\r\nThis warning will not be shown again, and files with the wrong password will be ignored.";
                        Settings.EncryptionErrorsShown++;
                        Settings.UseSaveSettings();
                    }
                    // Chosen by text in the exception message; the counter is 1 or 3 here, so this
                    // branch logs level 9 for the first failure and 7 for the second.
                    if (ex.Message.Contains("Cannot decrypt file, passwords do not match"))
                    {
                        DialogResult EncryptionPassWord = MessageBox.Show("Error downloading file " + encf + ".\r\nThe passwords do not match. If you have changed the password on another PC, then change the file encryption password in Pelmetro on this PC, too.\r\nYou may also not have set a password yet.\r\nSet or change the password in Preferences, Folder, Encryption Menu" + mailbox,
 "Download Decryption Password Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (Settings.EncryptionErrorsShown == 1)
                            LogWrite(9, ex, "File decryption error on file " + encf);
                        else
                            LogWrite(7, ex, "File decryption error on file " + encf);
                    }
                    else if (ex.Message.Contains("file not authentic"))
                    {
                        //good password, corrupt file
                        DialogResult CorruptFile = MessageBox.Show("Error downloading file " + encf + "\r\n" + ex.Message + mailbox,
 "Download Decryption Authentications Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LogWrite(7, ex, "File decryption error on file " + encf);
                    }
                    else
                    {
                        MessageBox.Show("Error downloading file " + encf + "\r\n" + ex.Message + "\r\n"
 + mailbox,
 "Download Decryption Password Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        LogWrite(3, ex, "File decryption error on file " + encf);
                    }
                }
                else
                    LogWrite(3, ex, "File decryption error on file " + encf);
            }
            finally
            {
                DeleteTempFile(encf);
            }
        }

        //if an un-encrypted version is found on the server, delete it
        internal void RemoveUnencryptedOriginal(string NonEncryptFilesFile)
        {
            int TestHashEn2;
            // Returns early when folder encryption is off, with a warning when
            // RemoveUnEncFilesOnUpload is off. Otherwise entries whose Revision equals the hash
            // code of Sha256Hash of the path in its original case, as ResetFileEntries computes
            // it, are compared by exact path.
            if (Settings.DoFolderEncryption == false) return;
            if (Settings.RemoveUnEncFilesOnUpload == false)
            {
                LogWarning("RemoveUnEncFilesOnUpload false. Please reset settings");
                return;
            }
            else
            {
                TestHashEn2 = Sha256Hash(NonEncryptFilesFile).GetHashCode();
                foreach (DocFileEntry fli in FileList.DocFileInfo)
                {
                    DocFileEntry fit = fli;
                    if (fit.Revision == TestHashEn2)
                    {
                        string FlipT = NonEncryptFilesFile;
                        // For document types other than Unknown and PDF the extension is dropped
                        // before comparing, e.g. "Work\Plan.docx" is compared as "Work\Plan".
                        if (fit.DocumentType != Google.Documents.Document.DocumentType.Unknown && fit.DocumentType != Google.Documents.Document.DocumentType.PDF)
                        {
                            FlipT = GetPathWithoutExtension(FlipT);
                        }
                        if (fit.Path == FlipT)
                        {
                            LogWrite("Wiping original un-encrypted file online, step 1 = delete " + fit.Path);
                            // Two delete calls go to the same ResourceId, the second with
                            // Settings.EncryptedWipeOnDelete; exceptions are not caught, and the
                            // loop continues past each match.
                            Drive.DriveDelete(fit.ResourceId, false);
                            LogWrite("Wiping original un-encrypted file online " + fit.Path);
                            bool res = Drive.DriveDelete(fit.ResourceId, Settings.EncryptedWipeOnDelete);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same guards as RemoveUnencryptedOriginal. For entries under an encrypted root, status
        /// "md52" becomes "unique" and IsPending is cleared; other statuses are left alone.
        /// </summary>
        internal void ResetHashMarkers(FileListSD fl)
        {
            if (Settings.DoFolderEncryption == false) return;
            if (Settings.RemoveUnEncFilesOnUpload == false)
            {
                LogWarning("RemoveUnEncFilesOnUpload false. Please reset settings");
                return;
            }
            for (int i = fl.DocFileInfo.Count, j = 0; j < i; j++)
            {
                if (ShouldEncrypt(fl.DocFileInfo[j].Path))
                {
                    if (fl.DocFileInfo[j].SyncStatus == "md52")
                    {
                        fl.DocFileInfo[j].SyncStatus = "unique";
                        fl.DocFileInfo[j].IsPending = false;
                    }
                }
            }
        }
        #region Password Change
        //********************** key reset 
        //marks the start of a password change, so that all files can be re-uploaded with the new password
        internal void BeginPasswordChange()
        {
            // The time and busy flag are saved before InitializeEncryption, so an interrupted
            // change stays flagged and ConfirmPasswordChangeResume can ask about it.
            Settings.TimeOfPasswordChange = DateTime.Now;
            Settings.BusyWithPassWordChange = true;
            Settings.UseSaveSettings();

            InitializeEncryption();
        }
        //files uploaded before the password change are set to re-upload with the new password
        internal void MarkFilesForPasswordChange(FileListSD fl)
        {
            if (Settings.BusyWithPassWordChange)
            {
                int i = fl.DocFileInfo.Count;
                for (int j = 0; j < i; j++)
                {
                    if (ShouldEncrypt(fl.DocFileInfo[j].Path))
                    {
                        // Moving UploadTime to the change time makes this test fail afterwards, so
                        // each entry is queued once. Example: change at 10:00, upload at 09:00;
                        // the entry becomes 10:00 and a later call skips it.
                        if (fl.DocFileInfo[j].UploadTime < Settings.TimeOfPasswordChange)
                        {
                            fl.DocFileInfo[j].UploadTime = Settings.TimeOfPasswordChange;
                            fl.DocFileInfo[j].LastWriteTime = Settings.TimeOfPasswordChange;
                            fl.DocFileInfo[j].SyncStatus = "unique";
                            fl.DocFileInfo[j].IsPending = false;
                            LogWrite("Password changed, setting " +
                                fl.DocFileInfo[j].Path + " to re-upload");
                        }

                    }
                }
            }
        }
        internal void EndPasswordChange()
        {
            // With MinValue no UploadTime can be earlier, so marking would select nothing even if
            // the flag stayed set.
            Settings.TimeOfPasswordChange = DateTime.MinValue;
            Settings.BusyWithPassWordChange = false;
            Settings.UseSaveSettings();
        }
        internal void ConfirmPasswordChangeResume()
        {
            // Acts only when a change was left unfinished; Yes keeps the flag so marking resumes,
            // No logs and ends the change.
            if (Settings.BusyWithPassWordChange)
            {
                if (MessageBox.Show("After you changed your encryption password, Pelmetro was still busy re-encrypting your files on Google when you last quit.\r\nDo you want to continue with the re-encryption with this new password?\r\nOnly answer 'No' if you applied the changes on another PC, otherwise you will lose some encrypted files."
                                   , "Pelmetro: Continue applying password change online?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    LogWrite(0, new Exception("User chose not to re-start password change"), "Possible encryption file loss");
                    EndPasswordChange();
                }
            }
        }
        internal void ApplyFolderIcon(string dirname)
        {
            // dirname must end with a backslash, since desktop.ini is appended directly to it.
            string sdPath = Settings.SearchPath1 + dirname;
            if (Directory.Exists(sdPath) == false)
                return;

            string desktop_ini_filepath = sdPath + "desktop.ini";
            if (File.Exists(desktop_ini_filepath) == false)
            {
                File.AppendAllText(desktop_ini_filepath, "[.ShellClassInfo]" + Environment.NewLine);

                //icon library in the program folder
                int FlagDriveSlashPos = System.Windows.Forms.Application.ExecutablePath.LastIndexOf('\\');
                string ApplicationExeName = System.Windows.Forms.Application.ExecutablePath;
                // Keeps the executable's folder with its final backslash, e.g. "C:\Apps\app.exe"
                // gives "C:\Apps\".
                string IconFolderOnly = ApplicationExeName.Substring(0, FlagDriveSlashPos + 1);
                string IconFileOnly = IconFolderOnly + "SDIconSet.dll";

                File.AppendAllText(desktop_ini_filepath, "IconFile=" +
                    IconFileOnly + Environment.NewLine);
                File.AppendAllText(desktop_ini_filepath, "IconIndex = -122" + Environment.NewLine);
                File.AppendAllText(desktop_ini_filepath, "InfoTip=" +
                    "This folder is encrypted on Google Drive" + Environment.NewLine);
                File.SetAttributes(desktop_ini_filepath, System.IO.FileAttributes.Hidden);
                // Explorer reads desktop.ini only in folders marked read-only or system; the
                // trailing backslash is trimmed to name the folder itself.
                File.SetAttributes(sdPath.TrimEnd('\\'), System.IO.FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Recycles the desktop.ini that ApplyFolderIcon wrote; the folder's read-only attribute
        /// stays as it was.
        /// </summary>
        internal void RemoveFolderIcon(string dirname)
        {
            string result = Settings.SearchPath1 + dirname + "desktop.ini";
            RecycleFileLocked(result);
        }

        internal void ResetFileEntries(FileListSD resultClean)
        {
            // Sorts first, then resets every entry: status "unique", flags cleared, Note the
            // lowercased path, Owner the lowercased path without extension, and Revision from
            // Sha256Hash of the path in original case, unlike the Prepare methods, which hash it
            // lowercased.
            resultClean.SortByPath();
            string temp;
            foreach (DocFileEntry resClean in resultClean.DocFileInfo)
            {                
                resClean.SyncStatus = "unique";
                resClean.Note = resClean.Path.ToLower();
                temp = GetNormalizedPath(resClean.Path);
                resClean.Owner = temp;
                temp = Sha256Hash(resClean.Path);
                resClean.Revision = temp.GetHashCode();
                resClean.IsConverted = false;
                resClean.IsPending = false;
            }
        }

        /// <summary>
        /// Order receives the hash code of each entry's ResourceId; the path is not read.
        /// </summary>
        internal void UpdatePathHashes(FileListSD resultClean)
        {
            foreach (DocFileEntry a in resultClean.DocFileInfo)
            {
                a.Order = a.ResourceId.GetHashCode();
            }
        }
        #endregion

        /// <summary>
        /// "Work\Report.docx" gives "Work\Report" and "Report.docx" gives "Report", since an empty
        /// folder gets no backslash. If GetDirectoryName throws ArgumentException, both parts come
        /// from the RemoveInvalidPathChars version.
        /// </summary>
        internal string GetPathWithoutExtension(string fullPath)
        {
            string cleanPath = fullPath;
            string folder;
            try
            {
                folder = Path.GetDirectoryName(fullPath);
            }
            catch (ArgumentException)
            {
                cleanPath = RemoveInvalidPathChars(fullPath);
                folder = Path.GetDirectoryName(cleanPath);
            }
            if (folder.Length > 0)
                folder += "\\";
            return folder + Path.GetFileNameWithoutExtension(cleanPath);
        }

        /// <summary>
        /// Lowercased form of GetPathWithoutExtension, used as the Owner key in ResetFileEntries.
        /// </summary>
        private string GetNormalizedPath(string fullPath)
        {
            return GetPathWithoutExtension(fullPath).ToLower();
        }
    }
}
