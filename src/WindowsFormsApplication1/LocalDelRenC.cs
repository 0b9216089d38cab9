using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Tracks local deletes, renames and edits under watched folders in static lists and counters,
    /// which the upload side drains and, on a failed send, refills.
    /// </summary>
    class LocalDelRenC : object
    {
        public string MainWatchingPath;

        private List<FileSystemWatcher> watcherList = new List<FileSystemWatcher>();

        public static List<String> LocalDelPF = new List<String>();
        private static readonly object delLock = new object();

        public static List<LocalDelRenC.LocalRenC> LocalRen = new List<LocalDelRenC.LocalRenC>();
        private static readonly object renLock = new object();

        public static String LastPFRen = "";
        public static String LastPFDel = "";
        public static uint DelCount = 0;
        public static uint RenCount = 0;
        public static uint ChangeCount = 0;

        private static volatile String CurrentPFilename = "";

        // The program's spelling of each watched folder, by the full path its watcher was given.
        private static Dictionary<string, string> WatchedAs = new Dictionary<string, string>();

        public static volatile bool IgnoreEvents = false;

        private static String[] MSOfficeAndMiscExtensions = {  "doc", "docx", "xls", "xlsx", "ppt", "pps" , "pdf", "txt", "html", "htm", "rtf", "csv", "tsv", "tsb", "ods", "odt" };



        public void AddWatcher(String PathToWatch)
        {
            // Paths are lowercased and the watcher gets the full path without a trailing
            // backslash (Mono's watcher raises no events for a path holding one); the duplicate
            // check below and RemoveWatcher compare like with like.
            PathToWatch = PathToWatch.ToLower().TrimEnd('\\');
            string FullPath = Path.GetFullPath(PathToWatch);

            foreach (FileSystemWatcher fw in watcherList)
            {
                if (fw.Path == FullPath)
                {
                    return;
                }
            }


            try
            {
                FileSystemWatcher NewWatcher = new FileSystemWatcher();
                NewWatcher.Path = FullPath;
                WatchedAs[FullPath] = PathToWatch;
                // 32768 bytes is a larger buffer than the default, so a burst of changes is less
                // likely to overflow and drop events.
                NewWatcher.InternalBufferSize = 32768;
                // LastAccess is included, so merely opening a file can raise Changed; OnChanged
                // filters the sync system's own file via CurrentPFilename.
                NewWatcher.NotifyFilter = ((System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.DirectoryName) | System.IO.NotifyFilters.LastWrite|System.IO.NotifyFilters.LastAccess);
                NewWatcher.Filter = "*.*";
                NewWatcher.IncludeSubdirectories = true;

                // Adding any watcher clears the last-seen paths and all three counters, but not
                // the queued delete and rename lists.
                LastPFRen = "";
                LastPFDel = "";
                ChangeCount = DelCount = RenCount = 0;

                NewWatcher.Deleted += new FileSystemEventHandler(OnDeleted);
                NewWatcher.Renamed += new RenamedEventHandler(OnRenamed);
                NewWatcher.Changed += new FileSystemEventHandler(OnChanged);

                // The new watcher is not raising events yet; StartWatchers turns it on.
                watcherList.Add(NewWatcher);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public void RemoveWatcher(String PathToWatch)
        {
            PathToWatch = Path.GetFullPath(PathToWatch.ToLower().TrimEnd('\\'));

            foreach (FileSystemWatcher fw in watcherList)
            {
                if (fw.Path == PathToWatch)
                {
                    fw.EnableRaisingEvents = false;
                    // Removing from the list being enumerated is only allowed because the loop
                    // breaks straight after.
                    watcherList.Remove(fw);
                    break;
                }
            }
        }


        public void StartWatchers()
        {
            // Watchers whose folder no longer exists are dropped before toggling, so a deleted
            // sync folder is not re-enabled.
            RemoveDeadWatchers();
            foreach (FileSystemWatcher fw in watcherList)
            {
                if (fw != null) fw.EnableRaisingEvents = true;
            }
            // Cleared only after every watcher is enabled, and set in StopWatchers only after
            // every watcher is disabled.
            IgnoreEvents = false;
        }


        public void StopWatchers()
        {
            RemoveDeadWatchers();
            foreach (FileSystemWatcher fw in watcherList)
            {
                if (fw != null) fw.EnableRaisingEvents = false;
            }
            IgnoreEvents = true;
        }


        private void RemoveDeadWatchers()
        {
            List<FileSystemWatcher> removeList = new List<FileSystemWatcher>();
            foreach (FileSystemWatcher fw in watcherList)
            {
                // Removal is collected in a second list because a List cannot be changed while it
                // is enumerated.
                if (!Directory.Exists(fw.Path))
                {
                    removeList.Add(fw);

                }
            }
            foreach (FileSystemWatcher fw in removeList)
            {
                watcherList.Remove(fw);
            }
        }


        public void ResetRen()
        {
            lock (renLock)
            {
                LastPFRen = "";
                LocalRen.Clear();
                RenCount = 0;
            }
        }


        public void ResetDel()
        {
            lock (delLock)
            {
                LastPFDel = "";
                LocalDelPF.Clear();
                DelCount = 0;
            }
        }


        public void ResetChange()
        {
            ChangeCount = 0;
        }


        public void SetIgnoreEvents(bool inIgNore)
        {
            IgnoreEvents = inIgNore;
        }



        private static void OnDeleted(object source, FileSystemEventArgs e)
        {
            if (IgnoreEvents) return;
            string FullPath = ProgramPath(source, e.FullPath);

            try
            {
                // Only the single most recent path is remembered, so a repeat delete is dropped
                // only when no other delete came between.
                if (LocalDelRenC.LastPFDel == FullPath) return; // drop the 2nd delete event (only works if the delete events come in quicker than other pelmetro events.


                if (IsIgnoredFile(FullPath)) return;

                // Order of the queue is the order events arrived; AddDelFailuresBack appends
                // failures at the end, after any newer deletes.
                lock (delLock)
                {
                    LocalDelRenC.LocalDelPF.Add(FullPath);
                    LocalDelRenC.LastPFDel = FullPath;
                    DelCount++;
                }
            }
            catch (Exception)
            {

            }
        }


        //called if a delt fails to send to the web for any reason
        internal static void AddDelFailuresBack(List<string> OldDels, int startCount)
        {
            // Items before startCount are taken as already sent; a startCount at or past the
            // list's end adds nothing.
            for (int q = startCount; q < OldDels.Count; q++)
            {
                lock (delLock)
                {
                    LocalDelRenC.LocalDelPF.Add(OldDels[q]);
                    LocalDelRenC.DelCount++;
                }
            }
        }



        private static void OnRenamed(object source, RenamedEventArgs e)
        {
            if (IgnoreEvents) return;
            string FullPath = ProgramPath(source, e.FullPath), OldFullPath = ProgramPath(source, e.OldFullPath);

            try
            {
                if (LocalDelRenC.LastPFRen == FullPath) return; // drop the 2nd rename event

                // Office programs save by writing a temp file and renaming it over the real one,
                // so such a rename counts as an edit even though the temp old name then stops it
                // from being queued as a rename.
                if (IsIgnoredOfficeTmpFile(OldFullPath) && IsKnownExtension(FullPath)) //word etc
                {
                    LocalDelRenC.ChangeCount++; //if you rename the tmp to a real name, we assume you edited it and saved it.
                }


                if (IsIgnoredFile(FullPath)) return;
                if (IsIgnoredFile(OldFullPath)) return;

                LocalDelRenC.LocalRenC lren = new LocalDelRenC.LocalRenC();
                lren.OldPFName = OldFullPath;
                lren.NewPFName = FullPath;
                lock (renLock)
                {
                    LocalDelRenC.LocalRen.Add(lren);
                    LocalDelRenC.LastPFRen = FullPath;
                    LocalDelRenC.RenCount++;
                }
            }
            catch (Exception)
            {

            }
        }


        //called if a ren fails to send to the web for any reason
        internal static void AddRenFailuresBack(List<LocalDelRenC.LocalRenC> OldRens, int startCount)
        {
            for (int q = startCount; q < OldRens.Count; q++)
            {
                lock (renLock)
                {
                    LocalDelRenC.LocalRen.Add(OldRens[q]);
                    LocalDelRenC.RenCount++;
                }
            }
        }


        internal static void SetCurrentPFilename(String inPF)
        {
            LocalDelRenC.CurrentPFilename = inPF; //ignores events from syncdoc's own access to files (eg version check update exe)
        }



        private static void OnChanged(object source, FileSystemEventArgs e)
        {
            if (IgnoreEvents) return;
            string FullPath = ProgramPath(source, e.FullPath);

            // A rename or delete of a path is usually followed by Changed events for the same
            // path; these are not counted twice.
            if (LocalDelRenC.LastPFRen == FullPath) return; //don't count if we just uploaded this as a rename
            if (LocalDelRenC.LastPFDel == FullPath) return; //don't count if we just uploaded this as a delete
            if (LocalDelRenC.CurrentPFilename == FullPath) return; // don't count if the sync system just opened it internall
            if (IsIgnoredFile(FullPath)) return;
            LocalDelRenC.ChangeCount++;
        }


        // Under Mono the watcher reports a path under its full path with '/' separators; the
        // program compares event paths with paths spelled the way it spells its folders.
        private static string ProgramPath(object source, string EventPath)
        {
            string watched = ((FileSystemWatcher)source).Path;
            return WatchedAs[watched] + EventPath.Substring(watched.Length).Replace('/', '\\');
        }


        private static Boolean IsIgnoredFile(String FileNameToCheck)
        {
            String f = FileNameToCheck.ToLower();

            if (f.Contains(".sdbak")) return true;
            if (f.Contains("_pelmetro_backup_")) return true;
            // Substring tests, so a name like "a.tmpl" or "report~$x.doc" is also ignored.
            if (f.Contains(".tmp")) return true;                    // ignores all .TMP files
            if (f.Contains("~$")) return true;                      // ignores all ~$* files
            if (f.Contains("originalsbackup")) return true;                  // mac

            return false;
        }



        private static Boolean IsIgnoredOfficeTmpFile(String FileNameToCheck)
        {

            String f = FileNameToCheck.ToLower();

            if (f.Contains(".tmp")) return true;                    // ignores all .TMP files
            if (f.Contains("~$")) return true;                      // ignores all ~$* files

            return false;
        }


        private static Boolean IsKnownExtension(String FileNameToCheck)
        {

            String g = System.IO.Path.GetExtension(FileNameToCheck).ToLower();

            foreach (String ext in MSOfficeAndMiscExtensions)
            {
                // Contains rather than equality, so ".docx" matches "doc" and ".xlsm" matches
                // "xls"; the extension is lowered first, so ".DOC" matches too.
                if (g.Contains(ext)) return true;
            }

            // An empty extension is treated as a folder, so an extensionless file also passes.
            if (String.IsNullOrEmpty(g)) return true; //its a folder

            return false;

        }



        public class LocalRenC
        {
            public String OldPFName;
            public String NewPFName;
        }
    }
}
