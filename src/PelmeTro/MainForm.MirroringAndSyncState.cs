/*
 * Mirrors remote renames and deletions onto the local sync folder and saves or loads the sync
 * state files. MirrorRename and MirrorDeletes turn remote entries into moves and recycles under
 * settings.SearchPath1. They check each path with IsInsideSyncRoot, wrap the work in
 * PendingChanges BeginUpdate/SetBusy, and set HasUploads when local content changed.
 * RemoveWipedFiles then drops handled entries from FileList. The Save/Load pairs write
 * ResultFileList and HashDatabase as XML, routing them through a delete-on-close temp file and
 * SyncConfigCipher when useEncryption is set. InitialiseEncryption supplies encryptedSuffix and
 * Encryptor, which the encrypted-path handling relies on.
 */
namespace PelmeTro {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Messaging;
    using System.ServiceProcess;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using AppSettings;
    using Google.Documents;
    using Google.GData.Client;
    using LocalFileListGen;
    using WindowsFormsApplication1;

    public partial class MainForm : Form {
        private FileListSD localFileList;
        private FileListSD ResultFileList;
        internal FileListSD FileList;
        internal SyncEngine driveService;
        internal FileListEncryptor SyncConfigCipher;
        internal FileListEncryptor Encryptor;
        public FL1HashC HashDatabase;
        /// <summary>
        /// Static, so every MainForm instance shares one PendingChanges; the mirror methods bracket
        /// their work with BeginUpdate/SetBusy on it.
        /// </summary>
        private static PendingChanges PendingChanges;
        /// <summary>
        /// Volatile so a write made here is seen by reads on other threads without a lock; set
        /// whenever a mirror operation changed local content.
        /// </summary>
        internal volatile bool HasUploads;
        /// <summary>
        /// Saved as the processed change stamp in place of driveService.LastChangeStamp when
        /// RedoFailedFiles is set.
        /// </summary>
        internal long FeedChangeStamp;
        internal bool RedoFailedFiles;
        internal StatusForm statusReporter;
        /// <summary>
        /// Set by MirrorDeletes when the number of directory deletions queued in one call exceeds
        /// the configured threshold; never cleared here.
        /// </summary>
        internal bool RecursiveDeleteDetected;
        /// <summary>
        /// Copied from settings.AESExt by LoadEncryptionSettings and used to tell encrypted local
        /// names apart from plaintext ones.
        /// </summary>
        internal string encryptedSuffix;
        internal string EncryptedMimeType;
        internal AppSettingsC settings;
        private bool useEncryption;

        /// <summary>
        /// Returns true when renames are handled and no exception occurred, even if neither the
        /// file nor the directory branch moved anything because the target already existed. Returns
        /// false when the setting is off or any step throws. On success, newEntry.LocalPath is
        /// updated to the new relative path.
        /// </summary>
        internal bool MirrorRename(DocFileEntry oldEntry, DocFileEntry newEntry) {
            this.LogStatus("Google Rename, mirroring locally on:" + oldEntry.LocalPath + "  to  " + newEntry.FilePath);
            string encryptedName = "";
            if (!this.settings.HandleGoogleRenames) {
                this.LogStatus("HandleGoogleRenames says ignore rename");
            } else {
                try {
                    string nameWithoutExt = "";
                    // An empty LocalPath means no local counterpart was matched; throwing sends it
                    // to the catch, which reports the error and returns false.
                    if (string.IsNullOrEmpty(oldEntry.LocalPath)) {
                        throw new Exception("rename local match empty");
                    }
                    if (!this.IsInsideSyncRoot(oldEntry.LocalPath) || !this.IsInsideSyncRoot(newEntry.FilePath)) {
                        throw new Exception("rename path outside sync folder");
                    }
                    // For an encrypted file, the remote name carries the encrypted suffix while
                    // the local file does not. The remote name is kept in encryptedName, and the
                    // suffix is stripped so the move targets the plaintext name, e.g.
                    // "d\a.txt<suffix>" becomes "d\a.txt". The full name is restored at the end.
                    if (this.IsEncryptedPath(oldEntry.LocalPath) && (oldEntry.DocumentType != Google.Documents.Document.DocumentType.Folder)) {
                        encryptedName = newEntry.FilePath;
                        newEntry.FilePath = this.RemoveEncryptedExtension(newEntry.FilePath);
                    }
                    // Example: local "Report.docx" renamed remotely to "Report". The local file is
                    // moved to "Report.docx", and after the move FilePath is reset to "Report", so
                    // only LocalPath carries the kept extension.
                    if (this.settings.KeepExtOnRename) {
                        string oldExt = Alphaleonis.Win32.Filesystem.Path.GetExtension(oldEntry.LocalPath);
                        string newExt = Alphaleonis.Win32.Filesystem.Path.GetExtension(newEntry.FilePath);
                        if (this.IsOfficeFile(oldExt) && string.IsNullOrEmpty(newExt)) {
                            nameWithoutExt = newEntry.FilePath;
                            newEntry.FilePath = newEntry.FilePath + oldExt;
                            this.LogStatus("  known type, keeping ext " + newEntry.FilePath);
                        }
                    }
                    // Paired with EndUpdate/SetBusy(false) in the finally block, so the busy state
                    // is cleared on both the success and the failure path.
                    MainForm.PendingChanges.BeginUpdate();
                    MainForm.PendingChanges.SetBusy(true);
                    // A file is moved only when the source exists and the target does not; an
                    // existing target is never overwritten. If neither branch matches, no move
                    // happens but the method still returns true.
                    if (Alphaleonis.Win32.Filesystem.File.Exists(this.settings.SearchPath1 + oldEntry.LocalPath) && !System.IO.File.Exists(this.settings.SearchPath1 + newEntry.FilePath)) {
                        string path = Alphaleonis.Win32.Filesystem.Path.GetDirectoryName(this.settings.SearchPath1 + newEntry.FilePath);
                        // The new name may sit in a folder that does not exist locally yet; it is
                        // created first so File.Move has a parent directory.
                        if (!Alphaleonis.Win32.Filesystem.Directory.Exists(path)) {
                            Alphaleonis.Win32.Filesystem.DirectoryInfo createdDir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(path);
                        }
                        // The read-only attribute is cleared on both paths before moving.
                        this.SetReadOnlyBit(this.settings.SearchPath1 + newEntry.FilePath, false);
                        this.SetReadOnlyBit(this.settings.SearchPath1 + oldEntry.LocalPath, false);
                        Alphaleonis.Win32.Filesystem.File.Move(this.settings.SearchPath1 + oldEntry.LocalPath, this.settings.SearchPath1 + newEntry.FilePath);
                        newEntry.LocalPath = newEntry.FilePath;
                        if (!string.IsNullOrEmpty(nameWithoutExt)) {
                            newEntry.FilePath = nameWithoutExt;
                        }
                        this.HasUploads = true;
                    } else if (Alphaleonis.Win32.Filesystem.Directory.Exists(this.settings.SearchPath1 + oldEntry.LocalPath) && !Alphaleonis.Win32.Filesystem.Directory.Exists(this.settings.SearchPath1 + newEntry.FilePath)) {
                        this.SetReadOnlyBit(this.settings.SearchPath1 + newEntry.FilePath, false);
                        this.SetReadOnlyBit(this.settings.SearchPath1 + oldEntry.LocalPath, false);
                        Alphaleonis.Win32.Filesystem.Directory.Move(this.settings.SearchPath1 + oldEntry.LocalPath, this.settings.SearchPath1 + newEntry.FilePath);
                        newEntry.LocalPath = newEntry.FilePath;
                        this.HasUploads = true;
                    }
                    // Puts the suffixed remote name back into both FilePath and LocalPath for
                    // encrypted files. This also overwrites the LocalPath set by the move branch.
                    if (!string.IsNullOrEmpty(encryptedName)) {
                        newEntry.FilePath = encryptedName;
                        newEntry.LocalPath = encryptedName;
                    }
                    return true;
                } catch (Exception exception1) {
                    // The local path is added to the message only when one is known.
                    if (string.IsNullOrEmpty(oldEntry.LocalPath)) {
                        this.ReportError(1, exception1, "Google rename failed of local file");
                        return false;
                    }
                    this.ReportError(1, exception1, "Google rename failed of local file " + oldEntry.LocalPath);
                    return false;
                } finally {
                    MainForm.PendingChanges.EndUpdate();
                    MainForm.PendingChanges.SetBusy(false);
                    // Pumps pending window messages so the UI updates after the busy state ends.
                    Application.DoEvents();
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing unless HandleGoogleDeletes is set. For each entry in a deleted, trashed,
        /// wiped or orphan status, files are recycled at once. Directories (FilePath ending in a
        /// backslash) are queued and removed afterwards, deepest first, so a folder is handled
        /// after its contents. A failure on one entry is reported and the loop goes on with the
        /// next.
        /// </summary>
        internal void MirrorDeletes(List<DocFileEntry> entries) {
            if (this.settings.HandleGoogleDeletes) {
                try {
                    MainForm.PendingChanges.BeginUpdate();
                    MainForm.PendingChanges.SetBusy(true);
                    List<string> list = new List<string>();
                    int fileCount = 0;
                    foreach (DocFileEntry item in entries) {
                        DocFileEntry entry = item;
                        // The mix of | and || on these bool comparisons gives the same result as
                        // plain ORs; any one matching status selects the entry.
                        if (((entry.Status == "reallyTrashed") | (entry.Status == "reallyWiped")) | (entry.Status == "reallyTrashedIgnoreList") || ((entry.Status == "to_wipe") || (entry.Status == "to_delete")) || (entry.Status == "Orphan")) {
                            if (!entry.FilePath.EndsWith(@"\")) {
                                // Entries with no local match, or whose FilePath HasDuplicateEntry
                                // reports as duplicated, are skipped without touching the disk.
                                if (string.IsNullOrEmpty(entry.LocalPath) || this.HasDuplicateEntry(entry.FilePath)) {
                                    continue;
                                }
                                this.LogStatus("Google Del file, mirroring locally on: " + entry.FilePath);
                                this.statusReporter.SetDetailsText("Syncing Google delete locally on " + entry.FilePath);
                                try {
                                    if (!this.IsInsideSyncRoot(entry.LocalPath)) {
                                        this.LogStatus("  local match outside sync folder, skipped: " + entry.LocalPath);
                                        continue;
                                    }
                                    if (Alphaleonis.Win32.Filesystem.File.Exists(this.settings.SearchPath1 + entry.LocalPath)) {
                                        this.LogStatus("  found local match to recycle: " + this.settings.SearchPath1 + entry.LocalPath);
                                        // When the remote path is encrypted, the local file is
                                        // recycled only if its own name also ends with
                                        // encryptedSuffix.
                                        if (this.IsEncryptedPath(entry.FilePath)) {
                                            if (entry.LocalPath.EndsWith(this.encryptedSuffix)) {
                                                this.RecycleOrDelete(this.settings.SearchPath1 + entry.LocalPath);
                                                this.HasUploads = true;
                                                fileCount++;
                                            }
                                        } else {
                                            this.LogStatus("  ver 3.10 bug");
                                            this.RecycleOrDelete(this.settings.SearchPath1 + entry.LocalPath);
                                            this.HasUploads = true;
                                            fileCount++;
                                        }
                                    } else if (this.IsEncryptedPath(entry.FilePath)) {
                                        string decryptedPath = this.RemoveEncryptedExtension(entry.LocalPath);
                                        this.LogStatus("  found local encrypted match to recycle: " + this.settings.SearchPath1 + decryptedPath);
                                        this.RecycleOrDelete(this.settings.SearchPath1 + decryptedPath);
                                        this.HasUploads = true;
                                        fileCount++;
                                    }
                                    // Fallback if the file is still present after RecycleOrDelete.
                                    // Plaintext files are hard-deleted with the read-only
                                    // attribute ignored. Encrypted ones are only logged and left
                                    // in place.
                                    if (Alphaleonis.Win32.Filesystem.File.Exists(this.settings.SearchPath1 + entry.LocalPath)) {
                                        if (!this.IsEncryptedPath(entry.FilePath)) {
                                            this.LogStatus("could not recycle, so deleting " + this.settings.SearchPath1 + entry.LocalPath);
                                            Alphaleonis.Win32.Filesystem.File.Delete(this.settings.SearchPath1 + entry.LocalPath, true);
                                        } else {
                                            this.LogStatus("skipped erroneously deleted ENC file " + this.settings.SearchPath1 + entry.LocalPath);
                                        }
                                    }
                                } catch (Exception exception1) {
                                    this.ReportError(1, exception1, "Google delete failed of local file");
                                }
                                // Files always continue here, so only directory entries reach the
                                // queue below.
                                continue;
                            }
                            if (!string.IsNullOrEmpty(entry.LocalPath)) {
                                if (this.IsInsideSyncRoot(entry.LocalPath)) {
                                    list.Add(this.settings.SearchPath1 + entry.LocalPath);
                                } else {
                                    this.LogStatus("Google del dir skipped, local match outside sync folder: " + entry.LocalPath);
                                }
                            } else {
                                this.LogStatus("Google del dir error, no local match");
                            }
                        }
                    }
                    if (list.Count > 0) {
                        // After sorting, a parent path comes before its children ("C:\S\a" before
                        // "C:\S\a\b"). Walking the list backwards therefore removes "a\b" before
                        // "a".
                        list.Sort();
                        for (int i = list.Count - 1; i >= 0; i--) {
                            string dir = list[i];
                            this.LogStatus("Google Del dir, mirroring locally on: " + dir);
                            try {
                                if (Alphaleonis.Win32.Filesystem.Directory.Exists(dir)) {
                                    this.LogStatus("  found local match to delete: " + dir);
                                    this.statusReporter.SetDetailsText("Mirroring Google delete: " + dir);
                                    this.RecycleOrDelete(dir);
                                }
                            } catch (Exception exception2) {
                                this.ReportError(1, exception2, "Google delete failed of local folder");
                            }
                        }
                    }
                    // The count includes every queued directory, even those no longer on disk.
                    // Example: with GoogleServerRecursDelThreshDir at 10, queuing 11 directories
                    // sets the flag.
                    if ((list.Count > this.settings.GoogleServerRecursDelThreshDir) || ((list.Count > this.settings.GoogleServerRecursDelThreshDir) && (fileCount > this.settings.GoogleServerRecursDelThreshFile))) {
                        this.RecursiveDeleteDetected = true;
                    }
                } finally {
                    MainForm.PendingChanges.EndUpdate();
                    MainForm.PendingChanges.SetBusy(false);
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Both the root and root+relative are resolved with GetFullPath so ".." segments collapse
        /// before comparing. Example: root "C:\Sync" with "..\Other\x" resolves to "C:\Other\x",
        /// which does not start with "C:\Sync\", so the result is false. The appended separator
        /// stops "C:\SyncOld\x" from matching "C:\Sync". An empty root falls back to the current
        /// directory. Any path error returns false.
        /// </summary>
        private bool IsInsideSyncRoot(string relativePath) {
            try {
                string root = Alphaleonis.Win32.Filesystem.Path.GetFullPath(string.IsNullOrEmpty(this.settings.SearchPath1) ? "." : this.settings.SearchPath1);
                string full = Alphaleonis.Win32.Filesystem.Path.GetFullPath(this.settings.SearchPath1 + relativePath);
                string rootWithSep = root.TrimEnd('\\', '/') + @"\";
                return full.StartsWith(rootWithSep, StringComparison.OrdinalIgnoreCase);
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Only "to_wipe" and "to_delete" entries are acted on. Each is looked up through
        /// driveService, and the matching object is removed from FileList.DocFileInfo. Lookups that
        /// return null, and entries with other statuses, leave the list unchanged.
        /// </summary>
        internal void RemoveWipedFiles(List<DocFileEntry> entries) {
            foreach (DocFileEntry item in entries) {
                DocFileEntry entry = item;
                if (entry.Status == "to_wipe") {
                    DocFileEntry wiped = this.driveService.FindWipedFileInfo(entry);
                    if (wiped != null) {
                        bool removed = this.FileList.DocFileInfo.Remove(wiped);
                    }
                } else if (entry.Status == "to_delete") {
                    DocFileEntry deleted = this.driveService.FindFileInfo(entry);
                    if (deleted != null) {
                        bool removed = this.FileList.DocFileInfo.Remove(deleted);
                    }
                }
            }
        }

        internal void SaveSyncStatus() {
            string path = this.settings.SyncConfigFileName;
            string header = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";
            this.ResultFileList.UserName = this.settings.GUserName;
            // With RedoFailedFiles set, the stored stamp is FeedChangeStamp rather than the
            // service's latest stamp.
            if (this.RedoFailedFiles) {
                this.ResultFileList.LastChangeStampProcessedSerialized = this.FeedChangeStamp;
            } else {
                this.ResultFileList.LastChangeStampProcessedSerialized = this.driveService.LastChangeStamp;
            }
            try {
                // An empty list returns before the file is opened, so the existing sync status
                // file keeps its previous contents.
                if ((this.ResultFileList == null) || (this.ResultFileList.DocFileInfo.Count == 0)) {
                    this.LogStatus("FL3 empty, nothing serialized");
                    return;
                }
                Stream stream;
                // FileMode.Create truncates the status file. The temp stream below is
                // DeleteOnClose, so its intermediate XML is removed from disk once closed.
                stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                FileStream stream2 = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 0x1000, FileOptions.DeleteOnClose);
                this.ResultFileList.PrepareForSerialize();
                XmlSerializer serializer = new XmlSerializer(typeof(FileListSD));
                // Encrypted mode serializes to the temp file, rewinds it, encrypts it into the
                // target and then calls SecureFile on the written file. Plain mode serializes
                // straight to the target and appends the header comment after the XML.
                if (this.useEncryption) {
                    serializer.Serialize(stream2, this.ResultFileList);
                    stream2.Seek(0L, SeekOrigin.Begin);
                    this.SyncConfigCipher.EncryptStream(stream2, stream);
                    stream.Close();
                    stream2.Close();
                    this.SyncConfigCipher.SecureFile(path);
                } else {
                    serializer.Serialize(stream, this.ResultFileList);
                    ASCIIEncoding encoding = new ASCIIEncoding();
                    stream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                }
                // DFISerialized is emptied after each write; PrepareForSerialize is called before
                // serializing.
                this.ResultFileList.DFISerialized.Clear();
                stream2.Close();
                stream.Close();
            } catch (Exception exception1) {
                // Any I/O, serialization or cipher failure is reported at level 9 and the method
                // returns normally.
                this.ReportError(9, exception1, "Writing sync status file: " + path);
            }
        }

        /// <summary>
        /// Replaces fileList through the ref parameter and returns true only when the file was read
        /// and parsed. After parsing, RestoreAfterDeserialize runs and DFISerialized is cleared.
        /// </summary>
        private bool LoadSyncStatus(ref FileListSD fileList) {
            string path = this.settings.SyncConfigFileName;
            XmlSerializer serializer = new XmlSerializer(typeof(FileListSD));
            try {
                Stream stream;
                if (this.useEncryption) {
                    Stream stream2 = new FileStream(path, FileMode.Open);
                    FileStream stream3 = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 0x1000, FileOptions.DeleteOnClose);
                    try {
                        this.SyncConfigCipher.DecryptStream(stream2, stream3);
                        stream3.Seek(0L, SeekOrigin.Begin);
                        fileList = (FileListSD) serializer.Deserialize(stream3);
                    } finally {
                        stream3.Close();
                        stream2.Close();
                    }
                } else {
                    stream = new FileStream(path, FileMode.Open);
                    try {
                        fileList = (FileListSD) serializer.Deserialize(stream);
                    } finally {
                        stream.Close();
                    }
                }
            } catch (Exception exception1) {
                // All failures return false. Before the first full sync, a missing or unreadable
                // file is treated as a first run: settings are refreshed and saved, and only the
                // status label changes. Afterwards, an error is reported at level 6 only when
                // driveService.RemoteFiles is non-empty.
                int level = 6;
                if (!this.settings.FirstFullSyncDone) {
                    this.RefreshSettingsAndServices();
                    this.settings.SaveSettings();
                    this.UpdateStatusLabel("First run. No data_FL3.db file present yet, ignoring.");
                    return false;
                }
                if (this.driveService.RemoteFiles.Count != 0) {
                    this.ReportError(level, exception1, "Loading or parsing sync status file: " + path);
                    return false;
                }
                return false;
            }
            fileList.RestoreAfterDeserialize();
            fileList.DFISerialized.Clear();
            // Settings are also refreshed and saved after a successful load while
            // FirstFullSyncDone is still false.
            if (!this.settings.FirstFullSyncDone) {
                this.RefreshSettingsAndServices();
                this.settings.SaveSettings();
            }
            return true;
        }

        /// <summary>
        /// Writes only when HashDatabase.IsDirty is set. IsDirty is cleared only after a successful
        /// write, so an empty database or a failed write keeps it set and a later call tries again.
        /// </summary>
        internal void SaveHashDatabase() {
            if (this.HashDatabase.IsDirty) {
                this.LogStatus("FL1Hash.HashDBDirty is dirty, serializing F1");
                string path = this.settings.SyncConfigFileName1;
                string header = "<!--  This file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";
                try {
                    if ((this.HashDatabase.F1HashDB == null) || (this.HashDatabase.F1HashDB.Count == 0)) {
                        this.LogStatus("FL1 Hash list empty, nothing serialized");
                    } else {
                        Stream stream;
                        stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
                        FileStream stream2 = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 0x1000, FileOptions.DeleteOnClose);
                        XmlSerializer serializer = new XmlSerializer(typeof(FL1HashC));
                        // Same two modes as SaveSyncStatus: the encrypted path goes through the
                        // delete-on-close temp file and SyncConfigCipher, and the plain path
                        // appends the header comment after the XML.
                        if (this.useEncryption) {
                            serializer.Serialize(stream2, this.HashDatabase);
                            long position = stream2.Seek(0L, SeekOrigin.Begin);
                            this.SyncConfigCipher.EncryptStream(stream2, stream);
                            stream.Close();
                            stream2.Close();
                            this.SyncConfigCipher.SecureFile(path);
                        } else {
                            serializer.Serialize(stream, this.HashDatabase);
                            ASCIIEncoding encoding = new ASCIIEncoding();
                            stream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));
                        }
                        stream2.Close();
                        stream.Close();
                        this.HashDatabase.IsDirty = false;
                    }
                } catch (Exception exception1) {
                    this.ReportError(9, exception1, "Writing sync hash file: " + path);
                }
            } else {
                this.LogStatus("FL1Hash.HashDBDirty = false, not serializing F1");
            }
        }

        /// <summary>
        /// XML deserialization builds a new FL1HashC, so SetMainForm is called on it before the
        /// method returns true.
        /// </summary>
        private bool LoadHashDatabase(ref FL1HashC hashDatabase) {
            string path = this.settings.SyncConfigFileName1;
            XmlSerializer serializer = new XmlSerializer(typeof(FL1HashC));
            try {
                Stream stream;
                if (!this.useEncryption) {
                    stream = new FileStream(path, FileMode.Open);
                    try {
                        hashDatabase = (FL1HashC) serializer.Deserialize(stream);
                        hashDatabase.SetMainForm(this);
                    } finally {
                        stream.Dispose();
                    }
                } else {
                    Stream stream2 = new FileStream(path, FileMode.Open);
                    FileStream stream3 = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 0x1000, FileOptions.DeleteOnClose);
                    try {
                        this.SyncConfigCipher.DecryptStream(stream2, stream3);
                        long position = stream3.Seek(0L, SeekOrigin.Begin);
                        hashDatabase = (FL1HashC) serializer.Deserialize(stream3);
                        hashDatabase.SetMainForm(this);
                    } finally {
                        stream3.Close();
                        stream2.Close();
                    }
                }
            } catch (Exception exception1) {
                // As in LoadSyncStatus, a failure before the first full sync is treated as a first
                // run. Otherwise it is reported at level 6 only when localFileList has entries;
                // either way the result is false.
                int level = 6;
                if (!this.settings.FirstFullSyncDone) {
                    this.RefreshSettingsAndServices();
                    this.settings.SaveSettings();
                    this.UpdateStatusLabel("First run. No data_FL1.db file present yet, ignoring.");
                    return false;
                }
                if (this.localFileList.DocFileInfo.Count != 0) {
                    this.ReportError(level, exception1, "Loading or parsing local sync status file: " + path);
                    return false;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Order matters: the suffix and MIME type are loaded before Encryptor is built, and
        /// CheckPendingPasswordChange runs after it. NTFS encryption is then applied to each
        /// RootFoldersToEncrypt entry under SearchPath1, only when DoLocalNTFSEncryption is set and
        /// the list exists.
        /// </summary>
        internal void InitialiseEncryption() {
            this.LoadEncryptionSettings();
            this.InitialiseFileEncryption();
            this.CheckPendingPasswordChange();
            if (this.settings.DoLocalNTFSEncryption && (this.settings.RootFoldersToEncrypt != null)) {
                foreach (string str in this.settings.RootFoldersToEncrypt) {
                    this.SetEncryption(this.settings.SearchPath1 + str, true);
                }
            }
        }

        internal void LoadEncryptionSettings() {
            this.encryptedSuffix = this.settings.AESExt;
            this.EncryptedMimeType = this.settings.AESMimeType;
        }

        internal void InitialiseFileEncryption() {
            // With no stored password, an error is raised only when encrypted root folders are
            // configured. A fixed fallback password is used and DoFolderEncryption is turned off,
            // so Encryptor is still built either way.
            string password = this.ReadEncryptedCredential();
            if (string.IsNullOrEmpty(password)) {
                if ((this.settings.RootFoldersToEncrypt != null) && (this.settings.RootFoldersToEncrypt.Count != 0)) {
                    this.ReportError(7, new Exception("No encryption password set"), "Please set an encryption password.");
                }
                password = "none";
                this.settings.DoFolderEncryption = false;
            } else {
                this.settings.DoFolderEncryption = true;
            }
            string salt = "SALT_PLACEHOLDER";
            string iv = "<iv>";
            // A constructor failure is reported at level 7 and leaves the previous Encryptor value
            // in place.
            try {
                this.Encryptor = new FileListEncryptor(password, salt, iv);
            } catch (Exception exception1) {
                this.ReportError(7, exception1, "could not InitialiseFileEncryption");
            }
        }
    }
}
