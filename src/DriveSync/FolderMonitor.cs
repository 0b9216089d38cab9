using System;
using System.Collections.Generic;
using System.IO;

namespace DriveSync
{
   //all the file system events that occur on the watched folders

   class FolderMonitor
    {
        public string CurrentFolder; 


        /// <summary>
        /// The same event handlers are attached to every watcher, so all the counters and lists
        /// below are shared by all watched folders.
        /// </summary>
        private List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();
        
        //full paths of locally deleted files
        public static List<string> DeletedPaths = new List<string>();
        private static readonly object deleteLock = new object();
        //path whose change events are ignored
        private static volatile string ignoredPath = "";
        public static volatile bool IsPaused = false;
        public static volatile bool SkipOriginalBackups = true;

        /// <summary>
        /// The most recent path is kept to drop the duplicate event that follows for the same path.
        /// </summary>
        public static string LastRenamedPath;
        public static string LastDeletedPath;
        public static uint DeletedCount;
        public static uint RenamedCount;
        public static uint ChangedCount;

        private static string[] documentExtensions = { "doc", "docx", "xls", "xlsx", "ppt", "pps", "pdf", "txt", "html", "htm", "rtf", "csv", "tsv", "tsb", "ods", "odt" };

        public class RenameRecord
        {
            public string OldPath;
            public string NewPath;
        }
        public static List<RenameRecord> PendingRenames = new List<RenameRecord>();
        private static readonly object renameLock = new object();
        //starts file monitoring to detect local changes
        public void AddWatch(string folderPath)
        {
            // Lowercasing and a trailing backslash make "C:\Docs" and "c:\docs\" match the Path
            // already stored on a watcher.
            folderPath = folderPath.ToLower();
            if (!folderPath.EndsWith("\\")) folderPath += "\\";
            foreach (FileSystemWatcher existingWatcher in watchers)
            {
                if (existingWatcher.Path == folderPath)
                {
                    return;
                }
            }

            try
            {
                FileSystemWatcher watcher = new FileSystemWatcher();
                watcher.Path = folderPath;
                // 32768 bytes is four times the default 8 KB buffer. Events beyond what the buffer
                // holds are lost.
                watcher.InternalBufferSize = 32768;
                watcher.NotifyFilter =
                NotifyFilters.FileName | NotifyFilters.DirectoryName
                | NotifyFilters.LastWrite | NotifyFilters.LastAccess;
                watcher.Filter = "*.*";
                watcher.IncludeSubdirectories = true;
                // The counters and last paths are static, so adding any folder resets them for all
                // folders.
                LastRenamedPath = "";
                LastDeletedPath = "";
                ChangedCount = RenamedCount = DeletedCount = 0;

                watcher.Deleted += OnDeleted;
                watcher.Renamed += OnRenamed;
                watcher.Changed += OnChanged;
                // The new watcher raises no events until Resume enables it.
                watchers.Add(watcher);
            }
            catch (System.Exception x)
            {
                throw x;
            }
        }

        //stop monitoring a specific folder
        public void RemoveWatch(string folderPath)
        {
            folderPath = folderPath.ToLower();
            if (!folderPath.EndsWith("\\")) folderPath += "\\";
            foreach (FileSystemWatcher watcher in watchers)
            {
                if (watcher.Path == folderPath)
                {
                    watcher.EnableRaisingEvents = false;
                    // Removing inside the foreach works only because the loop returns at once.
                    watchers.Remove(watcher);
                    return;
                }
            }
        }

        //enable folder monitoring
        public void Resume()
        {
            // Enabling a watcher whose folder is gone throws, so missing folders are dropped
            // first.
            RemoveMissingWatchers();
            foreach (FileSystemWatcher watcher in watchers)
            {
                if (watcher != null) watcher.EnableRaisingEvents = true;
            }
            IsPaused = false;
        }

        //disable folder monitoring
        public void Pause()
        {
            RemoveMissingWatchers();
            foreach (FileSystemWatcher watcher in watchers)
            {
                if (watcher != null) watcher.EnableRaisingEvents = false;
            }
            IsPaused = true;
        }

        private void RemoveMissingWatchers()
        {
            // Collected first, then removed, because changing the list inside its own foreach
            // throws.
            List<FileSystemWatcher> missingWatchers = new List<FileSystemWatcher>();
            foreach (FileSystemWatcher watcher in watchers)
            {
                FileSystemWatcher f = watcher;
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(f.Path))
                {
                    missingWatchers.Add(f);
                }
            }

            foreach (FileSystemWatcher watcher in missingWatchers)
            {
                watchers.Remove(watcher);
            }
        }


        /// <summary>
        /// Clearing the last path also lets a rename to the same path be queued again.
        /// </summary>
        public void ClearRenameHistory()
        {
            lock (renameLock)
            {
                LastRenamedPath = "";
                PendingRenames.Clear();
                RenamedCount = 0;
            }
        }

        public void ClearDeleteHistory()
        {
            lock (deleteLock)
            {
                LastDeletedPath = "";
                DeletedPaths.Clear();
                DeletedCount = 0;
            }
        }

        public void ResetChangedCount()
        {
            ChangedCount = 0;
        }

        //stop watching for file events to avoid syncing conflicts
        public void SetPaused(bool paused)
        {
            IsPaused = paused;
        }

        //file deletion event
        private static void OnDeleted(object sender, FileSystemEventArgs e)
        {

            if (IsPaused) return;

            try
            {
                //file events happen in coupled of two. only one event should be propagated
                if (LastDeletedPath == e.FullPath) return;

                if (IsTemporaryFile(e.FullPath)) return;

                lock (deleteLock)
                {
                    DeletedPaths.Add(e.FullPath);
                    LastDeletedPath = e.FullPath;
                    DeletedCount++;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Adds entries from startIndex to the end. A startIndex at or past Count adds nothing.
        /// </summary>
        internal static void AppendDeletedPaths(List<string> paths, int startIndex)
        {
            int i = startIndex;
            while (i < paths.Count)
            {
                lock (deleteLock)
                {
                    DeletedPaths.Add(paths[i]);
                    DeletedCount++;
                }
                i++;
            }
        }

        //file rename event
        private static void OnRenamed(object sender, RenamedEventArgs e)
        {

            if (IsPaused) return;

            try
            {
                if (LastRenamedPath == e.FullPath) return;
                string oldPath = "";
                try
                {
                    oldPath = e.OldFullPath;
                }
                catch (PathTooLongException)
                {
                    // The watcher's Path always ends in a backslash, so the relative OldName can
                    // be appended directly.
                    oldPath = ((FileSystemWatcher)sender).Path + e.OldName;
                }

                // A temporary file renamed onto a document name carries new content, so it counts
                // as an edit. Both checks always run, because "&" does not short-circuit.
                if (IsTempName(oldPath)
                & IsDocumentExtension(e.FullPath)) ChangedCount++;

                // Such a rename is never queued, because its old path is temporary.
                if (IsTemporaryFile(e.FullPath)) return;
                if (IsTemporaryFile(oldPath)) return;

                RenameRecord record = new RenameRecord();
                record.OldPath = oldPath;
                record.NewPath = e.FullPath;
                lock (renameLock)
                {
                    PendingRenames.Add(record);
                    LastRenamedPath = e.FullPath;
                    RenamedCount++;
                }
            }
            catch (System.Exception)
            {
            }
        }

        internal static void AppendRenames(List<RenameRecord> renames, int startIndex)
        {
            for (int i = startIndex; i < renames.Count; i++)
            {
                lock (renameLock)
                {
                    PendingRenames.Add(renames[i]);
                    RenamedCount++;
                }
            }
        }

        internal static void SetIgnoredPath(string path)
        {
            ignoredPath = path;
        }

        //file change event
        private static void OnChanged(object sender, FileSystemEventArgs e)
        {
            if (IsPaused) return;
            // Changes to a path that was just renamed or deleted, or to the ignored path, are not
            // counted.
            if (LastRenamedPath == e.FullPath) return;
            if (LastDeletedPath == e.FullPath) return;
            if (ignoredPath == e.FullPath) return;

            if (IsTemporaryFile(e.FullPath)) return;

            ChangedCount++;

        }

        public void SetSkipOriginalBackups(bool skip)
        {
            SkipOriginalBackups = skip;
        }

        //check if the file is temporary, which should not be synced
        private static bool IsTemporaryFile(string path)
        {
            // This is a substring match anywhere in the path, so "c:\a.tmpl\x.doc" counts as
            // temporary because of ".tmp".
            string lowerPath = path.ToLower();
            if (lowerPath.Contains(".sdbak")) return true;
            if (lowerPath.Contains(".sdtmp")) return true;
            if (lowerPath.Contains("_pelmetro_backup_")) return true;
            if (lowerPath.Contains(".tmp")) return true;
            if (lowerPath.Contains("~$")) return true;
            if (lowerPath.Contains("originalsbackup") && SkipOriginalBackups) return true;
            return false;
        }

        /// <summary>
        /// This is narrower than IsTemporaryFile and covers only ".tmp" and "~$" names.
        /// </summary>
        private static bool IsTempName(string path)
        {
            string lowerPath = path.ToLower();
            if (lowerPath.Contains(".tmp")) return true;
            if (lowerPath.Contains("~$")) return true;
            return false;
        }

        //check if the file extension is a supported document type
        private static bool IsDocumentExtension(string path)
        {

            string fileExtension = Alphaleonis.Win32.Filesystem.Path.GetExtension(path).ToLower();
            foreach (string extension in documentExtensions)
            {
                // The extension keeps its dot, is lowered, and is matched by substring, so ".DOCM"
                // matches through "doc".
                if (fileExtension.Contains(extension)) return true;
            }

            // Files without an extension are treated as documents.
            if (String.IsNullOrEmpty(fileExtension)) return true;
            return false;
        }

    }
}
