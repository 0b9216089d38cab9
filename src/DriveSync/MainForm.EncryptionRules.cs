/*
 * Decides which synced paths fall under folders chosen for encryption and rewrites file-list
 * entries to match. ShouldEncrypt compares the lowercased first path segment from GetRootFolder
 * with Settings.RootFoldersToEncrypt, and the other methods build on it. The Prepare methods add
 * or strip EncryptedExtension in place and rebuild the Note, Owner and Revision keys that
 * WipeOnlineDuplicate later matches. AutoAddEncryptedFolders grows the folder list and saves
 * settings when it changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Alphaleonis.Win32.Filesystem;

namespace DriveSync
{
    using AppSettings;
    using LocalFileListGen;

    public partial class MainForm : Form
    {
        #region encryption
        /// <summary>
        /// Ignores the entry; only the path decides.
        /// </summary>
        internal bool ShouldEncrypt(string PlaintextFile, DocFileEntry fileEntry)
        {
            return ShouldEncrypt(PlaintextFile);
        }

        //true if the file lies in a folder marked for encryption, false otherwise
        internal bool ShouldEncrypt(string PlaintextFile)
        {
            string a;
            if (Settings.RootFoldersToEncrypt == null) return false;
            // Paths ending in a backslash are treated as folders and never encrypted.
            if (PlaintextFile.EndsWith("\\")) 
                return false;
            // Paths for which GDriveOrNotGdoc4 is true are logged and excluded before the folder
            // test.
            if (GDriveOrNotGdoc4(PlaintextFile))
            {
                LogWrite("ENC g file online : " + PlaintextFile);
                return false;
            }

            // Matching with == is case-sensitive and GetRootFolder lowercases, so only lowercase
            // list entries can match; "Work\Notes\a.txt" gives "work".
            a = GetRootFolder(PlaintextFile);
            foreach (string folder in Settings.RootFoldersToEncrypt)
            {
                if (folder == a)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// A path already ending with the suffix is returned unchanged, so repeated calls never
        /// double it.
        /// </summary>
        internal string AddEncryptedExtension(string PlaintextFile)
        {
            if (PlaintextFile.EndsWith(EncryptedExtension))
                return PlaintextFile;
            else
                return (PlaintextFile + EncryptedExtension);
        }
        internal string RemoveEncryptedExtension(string PlaintextFile)
        {
            if (PlaintextFile.EndsWith(EncryptedExtension))
                    return TrimSuffix(PlaintextFile, EncryptedExtension);
                else
                    return PlaintextFile;
        }

        /// <summary>
        /// Runs only with DoFolderEncryption on and edits fl's entries in place: each one under an
        /// encrypted root gets the suffix, Note becomes the lowercased new path, Owner its
        /// Sha256Hash and Revision that string's GetHashCode.
        /// </summary>
        internal void PrepareEncryptedEntries(FileListSD fl)
        {
            if (Settings.DoFolderEncryption == false) return;
            List<DocFileEntry> result;
            int i;
            string temp;
            int resCount;
            result = fl.DocFileInfo;
            resCount = result.Count;
            for (i = 0; i < resCount; i++)
            {
                if (ShouldEncrypt(result[i].Path))
                {
                    result[i].Path = AddEncryptedExtension(result[i].Path);
                    temp = result[i].Path.ToLower();
                    result[i].Note = temp;
                    temp = Sha256Hash(temp);
                    result[i].Owner = temp;
                    result[i].Revision = temp.GetHashCode();
                }
            }
        }
        /// <summary>
        /// Mirror of PrepareEncryptedEntries: after stripping the suffix the keys come from the
        /// plain lowercased path, the same text WipeOnlineDuplicate hashes.
        /// </summary>
        internal void PrepareDecryptedEntries(FileListSD fl)
        {
            if (Settings.DoFolderEncryption == false) return;
            List<DocFileEntry> result;
            int i;
            string temp;
            int resCount;
            result = fl.DocFileInfo;
            resCount = result.Count;
            for (i = 0; i < resCount; i++)
            {
                if (ShouldEncrypt(result[i].Path))
                {
                    result[i].Path = RemoveEncryptedExtension(result[i].Path);
                    temp = result[i].Path.ToLower();
                    result[i].Note = temp;
                    temp = Sha256Hash(temp);
                    result[i].Owner = temp;
                    result[i].Revision = temp.GetHashCode();
                }
            }
        }
        #endregion

        #region WIPE
        /// <summary>
        /// Returns true when the encrypted online entry filenew has a plain counterpart in
        /// FileList; it then deletes the online copy and recycles any local file named by its
        /// DisplayName under SearchPath1. A Revision match is only a prefilter, confirmed by
        /// comparing the lowercased local path plus the suffix with the lowercased online path.
        /// </summary>
        internal bool WipeOnlineDuplicate(DocFileEntry filenew)
        {
            string UpperLowerLeft = filenew.Path;
            int UpperLowerLeftHash = Sha256Hash(RemoveEncryptedExtension(UpperLowerLeft).ToLower()).GetHashCode();
            foreach (DocFileEntry fli in FileList.DocFileInfo)
            {
                if (fli.Revision == UpperLowerLeftHash)
                {
                    if (fli.Path.ToLower() + EncryptedExtension == UpperLowerLeft.ToLower())
                    {
                        LogWrite("Wiping encrypted file " + filenew.Path + " online, not downloading it " + fli.Path + " already exists");
                        Logger2.AddEntry("Cleaning up old online encrypted file " + filenew.Path);
                        // A failed server delete is only logged; the recycle and the true return
                        // still follow.
                        try
                        {
                            bool res = Drive.DriveDelete(filenew.ResourceId, Settings.WipeOnDelete);
                        }
                        catch (Exception ex)
                        {
                            LogWrite(0, ex, "Google server error deleting encrypted file");
                        }

                        if (File.Exists(Settings.SearchPath1 + filenew.DisplayName))
                        {
                            RecycleFileLocked(Settings.SearchPath1 + filenew.DisplayName);
                        }

                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        //add encrypted folder to the folders to encrypt
        internal void AutoAddEncryptedFolders(FileListSD flo)
        {
            string FlkA;
            bool updateSettings = false;
            List<DocFileEntry> result;
            int resCount;
            int i;
            // Runs only with AutoSelectEncryptedFolders and DoFolderEncryption on. Each entry
            // whose Note ends with the suffix, whose root is not listed yet and which the user
            // owns (or shared encryption is allowed) adds its root. ShouldEncrypt reads the live
            // list, so later entries of an added root are skipped.
            if (Settings.AutoSelectEncryptedFolders && Settings.DoFolderEncryption)
            {
                result = flo.DocFileInfo;
                resCount = result.Count;
                for (i = 0; i < resCount; i++)
                {
                    if (result[i].Note.EndsWith(EncryptedExtension) && ShouldEncrypt(result[i].Path) == false)
                    {
                        if (result[i].OwnedByUser == true || Settings.AllowSharedFolderEncryption)
                        {
                            FlkA = GetRootFolder(result[i].Path);
                            if (FlkA != null)
                            {
                                if (Settings.RootFoldersToEncrypt == null)
                                {
                                    Settings.RootFoldersToEncrypt = new List<string>();
                                    Settings.RootFoldersToEncrypt.Add(FlkA);
                                    LogWrite("CheckAutoAddEncFolder added : " + FlkA);
                                    updateSettings = true;
                                }
                                else if (Settings.RootFoldersToEncrypt.Contains(FlkA) == false)
                                {
                                    Settings.RootFoldersToEncrypt.Add(FlkA);
                                    LogWrite("CheckAutoAddEncFolder added : " + FlkA);
                                    updateSettings = true;
                                }
                            }
                        }
                    }
                }
            }
            // Saved once, and only if a folder was added.
            if (updateSettings)
                Settings.UseSaveSettings();
        }

        //first folder in, not necessarily top level
        private string GetRootFolder(string FullName)
        {
            // A name with no backslash, such as "a.txt", yields null.
            if (FullName.Contains('\\'))
            {
                int found = FullName.IndexOf('\\');
                string  result = FullName.Substring(0, found);
                return result.ToLower();
            }
            else
                return null;
        }
    }
}
