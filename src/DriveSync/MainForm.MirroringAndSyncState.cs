/*
 * Mirrors remote renames and deletions onto the local sync folder, and saves and loads the two XML
 * sync-state files. MirrorRenameLocally and MirrorGoogleDeletes both pause State while they change
 * the disk and resume it in a finally block. Both use IsInsideSyncFolder to reject names that
 * resolve outside Settings.SearchPath1, and both set DeletionFound after a local move or file
 * recycle. ApplyWipesToFileList then drops the matching wiped or deleted entries from FileList.
 * The Save/Load pairs encrypt through a delete-on-close temp file when IsTabVisible is true, and
 * otherwise write plain XML followed by an ASCII comment. EncryptRootFolders runs the AES setup
 * steps in order and then applies NTFS encryption to the configured root folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DriveSync {
    public partial class MainForm : System.Windows.Forms.Form {

        #region " Private Members "

        /// <summary>
        /// Moves the local item named by FL3WMatch.DisplayName (relative to SearchPath1) to
        /// newfileToUpload.Path, and may rewrite newfileToUpload.Path and DisplayName along the
        /// way. It returns false when rename handling is off or anything throws. It returns true
        /// otherwise, even when neither move branch ran because the source was missing or the
        /// target already existed.
        /// </summary>
        internal bool MirrorRenameLocally(DocFileEntry FL3WMatch, DocFileEntry newfileToUpload) {
            Log("Google Rename, mirroring locally on:" + FL3WMatch.DisplayName + "  to  " + newfileToUpload.Path);

            // Holds the full upload path when the encrypted extension is stripped below, so that
            // path can be put back after the move.
            string tregex = "";
            if (!Settings.HandleGoogleRenames) {
                Log("HandleGoogleRenames says ignore rename");
                return false;
            }
            try {
                string KeepType = "";
                if (string.IsNullOrEmpty(FL3WMatch.DisplayName)) {
                    throw new Exception("rename local match empty");
                }
                // Both names are checked because either could contain ".." segments that leave the
                // root; the thrown exception lands in the catch, which reports it and returns
                // false.
                if (!IsInsideSyncFolder(FL3WMatch.DisplayName) || !IsInsideSyncFolder(newfileToUpload.Path)) {
                    throw new Exception("rename path outside sync folder");
                }
                // For encrypted non-folder items the local name lacks the encrypted extension, so
                // the move target is the stripped name while tregex keeps the full one.
                if (ShouldEncrypt(FL3WMatch.DisplayName) && FL3WMatch.DocumentType != Google.Documents.Document.DocumentType.Folder) {
                    tregex = newfileToUpload.Path;
                    newfileToUpload.Path = RemoveEncryptedExtension(newfileToUpload.Path);
                }
                if (Settings.KeepExtOnRename) {
                    string tfm = Alphaleonis.Win32.Filesystem.Path.GetExtension(FL3WMatch.DisplayName);
                    string tfu = Alphaleonis.Win32.Filesystem.Path.GetExtension(newfileToUpload.Path);
                    // Example: old local name "notes.txt" and new remote name "notes" with no
                    // extension; if isKnown(".txt") holds, the target becomes "notes.txt" and
                    // KeepType remembers "notes".
                    if (isKnown(tfm) & string.IsNullOrEmpty(tfu)) {
                        KeepType = newfileToUpload.Path;
                        newfileToUpload.Path = newfileToUpload.Path + tfm;
                        Log("  known type, keeping ext " + newfileToUpload.Path);
                    }
                }
                // Pausing happens inside the try so the finally always resumes; the early return
                // for HandleGoogleRenames comes before the try, so it never resumes without a
                // pause.
                State.Pause();
                State.SetPaused(true);

                // The file is moved only when the source exists and the target does not, so an
                // existing local file is never overwritten; the target's parent folder is created
                // first if missing.
                if (Alphaleonis.Win32.Filesystem.File.Exists(Settings.SearchPath1 + FL3WMatch.DisplayName) & !System.IO.File.Exists(Settings.SearchPath1 + newfileToUpload.Path)) {
                    string td = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(Settings.SearchPath1 + newfileToUpload.Path);
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(td)) {
                        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(td);
                    }
                    // Read-only flags on both names are cleared before the move.
                    SetReadOnly(Settings.SearchPath1 + newfileToUpload.Path, false);
                    SetReadOnly(Settings.SearchPath1 + FL3WMatch.DisplayName, false);
                    Alphaleonis.Win32.Filesystem.File.Move(Settings.SearchPath1 + FL3WMatch.DisplayName, Settings.SearchPath1 + newfileToUpload.Path);
                    // DisplayName records the local name actually used, including any kept
                    // extension, while Path goes back to the name without it.
                    newfileToUpload.DisplayName = newfileToUpload.Path;
                    if (!string.IsNullOrEmpty(KeepType)) {
                        // keep the old type
                        newfileToUpload.Path = KeepType;
                    }
                    DeletionFound = true;
                } else if (Alphaleonis.Win32.Filesystem.Directory.Exists(Settings.SearchPath1 + FL3WMatch.DisplayName) & !Alphaleonis.Win32.Filesystem.Directory.Exists(Settings.SearchPath1 + newfileToUpload.Path)) {
                    SetReadOnly(Settings.SearchPath1 + newfileToUpload.Path, false);
                    SetReadOnly(Settings.SearchPath1 + FL3WMatch.DisplayName, false);
                    Alphaleonis.Win32.Filesystem.Directory.Move(Settings.SearchPath1 + FL3WMatch.DisplayName, Settings.SearchPath1 + newfileToUpload.Path);
                    newfileToUpload.DisplayName = newfileToUpload.Path;
                    DeletionFound = true;
                }

                // When both tregex and KeepType were set, this overrides both Path and the
                // DisplayName assigned after the move.
                if (!string.IsNullOrEmpty(tregex)) {
                    // restore the original path
                    newfileToUpload.Path = tregex;
                    newfileToUpload.DisplayName = tregex;
                }

                return true;
            } catch (Exception ex) {
                // The name is left out when empty, which is the case that raised the first
                // exception in the try.
                if (string.IsNullOrEmpty(FL3WMatch.DisplayName)) {
                    PopErr(1, ex, "Google rename failed of local file");
                } else {
                    PopErr(1, ex, "Google rename failed of local file " + FL3WMatch.DisplayName);
                }
                return false;
            } finally {
                State.Resume();
                State.SetPaused(false);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// mirrors google deletes on local FS
        /// </summary>
        internal void MirrorGoogleDeletes(List<DocFileEntry> GFilesInfoAll) {
            // Files are recycled as they are met; folder entries are only collected and removed
            // after every file, deepest first. Returns at once when HandleGoogleDeletes is off.
            if (Settings.HandleGoogleDeletes == false) {
                return;
            }
            // Counts recycled files; it is read only in the threshold test at the end.
            int totFilesD = 0;
            try {
                State.Pause();
                State.SetPaused(true);
                List<string> Dirs = new List<string>();
                foreach (DocFileEntry gfile in GFilesInfoAll) {
                    // Only these six statuses count as deletions; entries with any other status
                    // are left alone.
                    if (gfile.SyncStatus == "reallyTrashed" || gfile.SyncStatus == "reallyWiped" || gfile.SyncStatus == "reallyTrashedIgnoreList" || gfile.SyncStatus == "to_wipe" || gfile.SyncStatus == "to_delete" || gfile.SyncStatus == "Orphan") {
                        // A Path ending in a backslash marks a folder entry.
                        if (!gfile.Path.EndsWith(@"\")) {
                            // file
                            if (!string.IsNullOrEmpty(gfile.DisplayName) & !HasDupeEntry(gfile.Path) && IsInsideSyncFolder(gfile.DisplayName)) {
                                // Reached only for a non-empty name that stays inside the sync
                                // folder and whose Path has no duplicate entry.
                                Log("Google Del file, mirroring locally on: " + gfile.Path);
                                Logger2.addItem("Syncing Google delete locally on " + gfile.Path);
                                try {
                                    if (Alphaleonis.Win32.Filesystem.File.Exists(Settings.SearchPath1 + gfile.DisplayName)) {
                                        Log("  found local match to recycle: " + Settings.SearchPath1 + gfile.DisplayName);
                                        // When the path should be encrypted, the local file is
                                        // recycled only if its DisplayName carries
                                        // EncryptedExtension; for other paths it is recycled
                                        // unconditionally.
                                        if (ShouldEncrypt(gfile.Path)) {
                                            // name unencrypted, data encrypted
                                            if (gfile.DisplayName.EndsWith(EncryptedExtension)) {
                                                RecycleFile(Settings.SearchPath1 + gfile.DisplayName);
                                                DeletionFound = true;
                                                totFilesD += 1;
                                            }
                                        } else {
                                            // bug in ver 3.10.41.273 encrypted only data under requested name, then fixed it to correct name in later version...
                                            Log("  ver 3.10 bug");
                                            RecycleFile(Settings.SearchPath1 + gfile.DisplayName);
                                            DeletionFound = true;
                                            totFilesD += 1;
                                        }
                                    } else if (ShouldEncrypt(gfile.Path) && IsInsideSyncFolder(RemoveEncryptedExtension(gfile.DisplayName))) {
                                        // could not find the name as given, so strip the encrypted extension to find the local match
                                        string matchingEName = RemoveEncryptedExtension(gfile.DisplayName);
                                        Log("  found local encrypted match to recycle: " + Settings.SearchPath1 + matchingEName);
                                        RecycleFile(Settings.SearchPath1 + matchingEName);
                                        DeletionFound = true;
                                        totFilesD += 1;
                                    }
                                    // A file still present after recycling is deleted outright for
                                    // unencrypted paths but only logged for encrypted ones. An
                                    // encrypted-path file whose DisplayName lacks the extension is
                                    // never recycled above, so it also reaches the logged branch.
                                    if (Alphaleonis.Win32.Filesystem.File.Exists(Settings.SearchPath1 + gfile.DisplayName)) {
                                        // if it still exists, there was probably an error deleting
                                        if (!ShouldEncrypt(gfile.Path)) {
                                            Log("could not recycle, so deleting " + Settings.SearchPath1 + gfile.DisplayName);
                                            Alphaleonis.Win32.Filesystem.File.Delete(Settings.SearchPath1 + gfile.DisplayName, true);
                                        } else {
                                            Log("skipped erroneously deleted ENC file " + Settings.SearchPath1 + gfile.DisplayName);
                                        }
                                    }
                                } catch (Exception ex) {
                                    PopErr(1, ex, "Google delete failed of local file");
                                }
                            }
                        } else {
                            // Folders are only queued here, as absolute paths, so they are removed
                            // after the files inside them.
                            if (!string.IsNullOrEmpty(gfile.DisplayName) && IsInsideSyncFolder(gfile.DisplayName)) {
                                Dirs.Add(Settings.SearchPath1 + gfile.DisplayName);
                            } else {
                                Log("Google del dir error, no local match");
                            }
                        }
                    }
                }
                if (Dirs.Count > 0) {
                    // A parent path sorts before any path it prefixes, such as "A\" before "A\B\",
                    // so walking the sorted list backwards removes "A\B\" before "A\".
                    Dirs.Sort();
                    // reverse to make sure subdirs get removed before parent dirs
                    for (int i = Dirs.Count - 1; i >= 0; i += -1) {
                        string matchingFDirname = Dirs[i];
                        Log("Google Del dir, mirroring locally on: " + matchingFDirname);
                        try {
                            // Folders that no longer exist, for example because a parent was
                            // already removed, are skipped silently; folder removals do not touch
                            // DeletionFound or totFilesD.
                            if (Alphaleonis.Win32.Filesystem.Directory.Exists(matchingFDirname)) {
                                Log("  found local match to delete: " + matchingFDirname);
                                Logger2.addItem("Mirroring Google delete: " + matchingFDirname);

                                RecycleFile(matchingFDirname);
                            }
                        } catch (Exception ex) {
                            PopErr(1, ex, "Google delete failed of local folder");
                        }
                    }
                }
                // IsDirectoryValid becomes true only when more folders than
                // GoogleServerRecursDelThreshDir were queued, since the right-hand clause also
                // requires that. Example: with a threshold of 5, six queued folders set it and
                // five do not, whatever totFilesD is.
                if (Dirs.Count > Settings.GoogleServerRecursDelThreshDir | (Dirs.Count > Settings.GoogleServerRecursDelThreshDir & totFilesD > Settings.GoogleServerRecursDelThreshFile)) {
                    IsDirectoryValid = true;
                }
            } finally {
                State.Resume();
                State.SetPaused(false);
                Application.DoEvents();
            }
        }


        /// <summary>
        /// Resolves the root and the candidate to absolute paths, each ending in exactly one
        /// separator, and requires the candidate to be strictly longer and to start with the root,
        /// ignoring case. Example: root "C:\Sync\" with "..\Other" gives "C:\Other\" and false, and
        /// an empty name resolves to the root itself and also gives false. An empty SearchPath1
        /// falls back to the current directory, and any path exception gives false.
        /// </summary>
        private bool IsInsideSyncFolder(string relativePath) {
            try {
                string root = Alphaleonis.Win32.Filesystem.Path.GetFullPath(string.IsNullOrEmpty(Settings.SearchPath1) ? "." : Settings.SearchPath1).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Alphaleonis.Win32.Filesystem.Path.GetFullPath(Settings.SearchPath1 + relativePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// removes wiped and deleted entries from FL3W
        /// </summary>
        internal void ApplyWipesToFileList(List<DocFileEntry> GFilesInfoAll) {
            // "to_wipe" entries are matched through FindInGoogleList and "to_delete" entries
            // through FindInLocalList, and either match is removed from FileList.DocFileInfo.
            // Entries with no match and other statuses are ignored.
            foreach (DocFileEntry gfile in GFilesInfoAll) {
                if (gfile.SyncStatus == "to_wipe") {
                    DocFileEntry FL3SMatch = Drive.FindInGoogleList(gfile);
                    if (FL3SMatch != null) {
                        bool dummy = this.FileList.DocFileInfo.Remove(FL3SMatch);
                    }
                } else if (gfile.SyncStatus == "to_delete") {
                    DocFileEntry FL3WMatch = Drive.FindInLocalList(gfile);
                    if (FL3WMatch != null) {
                        this.FileList.DocFileInfo.Remove(FL3WMatch);
                    }
                }
            }
        }
        #endregion

        #region " Serialization "

        /// <summary>
        /// Serializes FL3S
        /// </summary>
        internal void SaveFileList() {
            // Writes SharedFileList to SyncConfigFileName. The user name and processed change
            // stamp are set before the empty-list check, so they are updated in memory even when
            // nothing is written.
            System.IO.Stream stream = null;
            System.IO.FileStream fsTemp = null;
            string fileName = Settings.SyncConfigFileName;
            string str = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";

            if (SharedFileList == null) {
                Log("FL3 empty, nothing serialized");
                return;
            }
            SharedFileList.UserName = Settings.GUserName;
            if (IsPortable) {
                // In portable mode BytesProcessed is stored as the processed change stamp;
                // otherwise the drive's LastChangeStamp is used.
                SharedFileList.LastChangeStampProcessedSerialized = BytesProcessed;
            } else {
                SharedFileList.LastChangeStampProcessedSerialized = Drive.LastChangeStamp;
            }

            try {
                if (SharedFileList == null || SharedFileList.DocFileInfo.Count == 0) {
                    Log("FL3 empty, nothing serialized");
                    return;
                }

                // FileMode.Create truncates the existing status file before the new content is
                // written.
                stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                fsTemp = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);

                // Fills DFISerialized for the serializer; it is cleared once the file is written,
                // but stays filled if an exception jumps to the catch.
                SharedFileList.SaveToSerialized();

                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(LocalFileListGen.FileListSD));
                // Encrypted mode serializes into the temp file, rewinds it, encrypts it into the
                // target, and then reads the MAC back from the finished file. Plain mode writes
                // XML and then appends the warning comment after the root element.
                if (IsTabVisible) {
                    xmlSerializer.Serialize(fsTemp, SharedFileList);
                    fsTemp.Seek(0, System.IO.SeekOrigin.Begin);
                    FileCrypto.EncryptStream(fsTemp, stream);
                    stream.Close();
                    fsTemp.Close();
                    FileCrypto.LoadMacFromFile(fileName);
                } else {
                    xmlSerializer.Serialize(stream, SharedFileList);
                    var encoding = new System.Text.ASCIIEncoding();
                    stream.Write(encoding.GetBytes(str), 0, encoding.GetByteCount(str));
                }
                // In encrypted mode both streams are already closed; a second Close on a closed
                // FileStream has no effect, so these lines only matter for plain mode.
                SharedFileList.DFISerialized.Clear();
                fsTemp.Close();
                stream.Close();
            } catch (Exception ex) {
                PopErr(9, ex, "Writing sync status file: " + fileName);
            }
        }

        /// <summary>
        /// Fills serializedDFI from SyncConfigFileName, decrypting first when IsTabVisible. On
        /// success it rebuilds the entries with LoadFromSerialized and returns true. A read failure
        /// returns false quietly on a first run (after refreshing lists and saving settings) or
        /// when Drive.GoogleFiles is empty, and is reported otherwise.
        /// </summary>
        private bool LoadFileList(ref LocalFileListGen.FileListSD serializedDFI) {
            string fileName = Settings.SyncConfigFileName;
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(LocalFileListGen.FileListSD));
            try {
                if (!IsTabVisible) {
                    using (System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open)) {
                        serializedDFI = (LocalFileListGen.FileListSD)xmlSerializer.Deserialize(stream);
                    }
                }
                else {
                    // The finally closes both streams even when decryption or parsing fails; the
                    // exception still reaches the outer catch.
                    System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                    System.IO.FileStream fsTemp = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
                    try {
                        FileCrypto.DecryptStream(stream, fsTemp);
                        fsTemp.Seek(0, System.IO.SeekOrigin.Begin);
                        serializedDFI = (LocalFileListGen.FileListSD)xmlSerializer.Deserialize(fsTemp);
                    } finally {
                        fsTemp.Close();
                        stream.Close();
                    }
                }
            } catch (Exception ex2) {
                int sl = 6;
                if (!Settings.FirstFullSyncDone) {
                    RefreshFileLists();
                    Settings.Save();
                    updateInfoLabel("First run. No data_FL3.db file present yet, ignoring.");
                    sl = 0;
                    return false;
                }
                if (Drive.GoogleFiles.Count == 0) {
                    //just mutt about the same error
                    sl = 0;
                    return false;
                }
                PopErr(sl, ex2, "Loading or parsing sync status file: " + fileName);
                return false;
            }
            serializedDFI.LoadFromSerialized();
            serializedDFI.DFISerialized.Clear();
            // A first run also refreshes the lists and saves settings after a successful load.
            if (!Settings.FirstFullSyncDone) {
                RefreshFileLists();
                Settings.Save();
            }
            return true;
        }

        /// <summary>
        /// Serializes hash of local files as F1
        /// </summary>
        internal void SaveHashDb() {
            // Skips writing when IsDirty is false. IsDirty is cleared only after a successful
            // write, so a failed or skipped write is retried on the next call, including when the
            // hash list is empty.
            if (!FileHashDb.IsDirty) {
                Log("FL1Hash.HashDBDirty = false, not serializing F1");
                return;
            } else {
                Log("FL1Hash.HashDBDirty is dirty, serializing F1");
            }
            System.IO.Stream stream = null;
            System.IO.FileStream fsTemp = null;
            string fileName = Settings.SyncConfigFileName1;
            string str = "<!--  This file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";

            try {
                if ((FileHashDb.F1HashDB == null) || (FileHashDb.F1HashDB.Count == 0)) {
                    Log("FL1 Hash list empty, nothing serialized");
                    return;
                }

                stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
                fsTemp = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);

                // Same layout as SaveFileList: encrypted via a temp file when IsTabVisible,
                // otherwise plain XML with a trailing comment.
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WindowsFormsApplication1.FL1HashC));
                if (IsTabVisible) {
                    xmlSerializer.Serialize(fsTemp, FileHashDb);
                    long l = fsTemp.Seek(0, System.IO.SeekOrigin.Begin);
                    FileCrypto.EncryptStream(fsTemp, stream);
                    stream.Close();
                    fsTemp.Close();
                    FileCrypto.LoadMacFromFile(fileName);
                } else {
                    xmlSerializer.Serialize(stream, FileHashDb);
                    var encoding = new System.Text.ASCIIEncoding();
                    stream.Write(encoding.GetBytes(str), 0, encoding.GetByteCount(str));
                }
                fsTemp.Close();
                stream.Close();

                FileHashDb.IsDirty = false;
            } catch (Exception ex) {
                PopErr(9, ex, "Writing sync hash file: " + fileName);
            }
        }

        /// <summary>
        /// Mirrors LoadFileList for the hash file; SetMainForm(this) links each freshly
        /// deserialized object back to this form. Failures stay quiet on a first run or when
        /// localFileList has no entries, and are reported otherwise.
        /// </summary>
        private bool LoadHashDb(ref WindowsFormsApplication1.FL1HashC serializedDFI) {
            string fileName = Settings.SyncConfigFileName1;
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WindowsFormsApplication1.FL1HashC));
            try {
                if (!IsTabVisible) {
                    using (System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open)) {
                        serializedDFI = (WindowsFormsApplication1.FL1HashC)xmlSerializer.Deserialize(stream);
                        serializedDFI.SetMainForm(this);
                    }
                }
                else {
                    System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                    System.IO.FileStream fsTemp = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
                    try {
                        FileCrypto.DecryptStream(stream, fsTemp);
                        long l = fsTemp.Seek(0, System.IO.SeekOrigin.Begin);
                        serializedDFI = (WindowsFormsApplication1.FL1HashC)xmlSerializer.Deserialize(fsTemp);
                        serializedDFI.SetMainForm(this);
                    } finally {
                        fsTemp.Close();
                        stream.Close();
                    }
                }
            } catch (Exception ex2) {
                int sl = 6;
                if (!Settings.FirstFullSyncDone) {
                    RefreshFileLists();
                    Settings.Save();
                    updateInfoLabel("First run. No data_FL1.db file present yet, ignoring.");
                    sl = 0;
                    return false;
                }
                if (localFileList.DocFileInfo.Count == 0) {
                    //just mutt about the same error
                    sl = 0;
                    return false;
                }
                PopErr(sl, ex2, "Loading or parsing local sync status file: " + fileName);
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Order matters here: LoadAesSettings sets the extension and MIME type used by the
        /// encryption helpers, and InitializeEncryption builds EncryptionEngine before
        /// ConfirmPasswordChangeResume runs.
        /// </summary>
        internal void EncryptRootFolders() {
            LoadAesSettings();
            InitializeEncryption();
            ConfirmPasswordChangeResume();

            // Perform folder level NTFS encryption
            if (Settings.DoLocalNTFSEncryption & Settings.RootFoldersToEncrypt != null) {
                // Each configured root folder, taken relative to SearchPath1, gets NTFS encryption
                // switched on.
                foreach ( string s in Settings.RootFoldersToEncrypt) {
                    string tFolder = s;
                    SetNtfsEncryption(Settings.SearchPath1 + tFolder, true);
                }
            }
        }


        internal void LoadAesSettings() {
            // Copies the AES extension and MIME type from settings into the form's fields.
            EncryptedExtension = Settings.AESExt;
            AesMimeType = Settings.AESMimeType;
        }

        /// <summary>
        /// Initialize global encryption using user encryption password settings.
        /// </summary>
        internal void InitializeEncryption() {
            // An empty password turns DoFolderEncryption off and only raises an error when root
            // folders are set for encryption. An engine is still built, using a fixed fallback
            // secret.
            string ESecret = GetEncryptionPassword();
            if (string.IsNullOrEmpty(ESecret)) {
                if (Settings.RootFoldersToEncrypt != null && Settings.RootFoldersToEncrypt.Count != 0) {
                    PopErr(7, new Exception("No encryption password set"), "Please set an encryption password.");
                }
                ESecret = "none";
                // Dont even try to use it...
                Settings.DoFolderEncryption = false;
            } else {
                Settings.DoFolderEncryption = true;
            }
            string EVecString = "IV_PLACEHOLDER16";
            string ESalt = "SALT_PLACEHOLDER";
            try {
                // If the constructor throws, the error is reported and EncryptionEngine keeps
                // whatever value it held before.
                EncryptionEngine = new FileEncryptor(ESecret, EVecString, ESalt);
            } catch (Exception ex3) {
                PopErr(7, ex3, "could not InitialiseFileEncryption");
            }
        }
    }
}
