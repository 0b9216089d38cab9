/*
 * Prepares and runs document sync for the main form and reports errors from it.
 * PrepareLocalFileList scans the local search path and attaches stored MD5 hashes, and it creates
 * the other file lists and collections the comparers use when they are missing. RunFullSync loads
 * the saved sync status: when it loads, local, remote (FileList) and result lists are compared
 * three ways; otherwise a two-way compare runs. Power events pause sync on suspend and restart it
 * on resume only if it had been running. Busy flags keep a second download or upload thread from
 * starting, and ReportError maps an exception to a severity that decides where it is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using LocalFileListGen;
using Microsoft.Win32;
using WindowsFormsApplication1;

namespace PelmeTro
{
    public partial class MainForm : Form
    {

        private void OnPowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            string newMode = e.Mode.ToString();
            // Ignoring a repeat of the same mode means only the first Suspend records whether sync
            // was running, and only the first Resume can restart it.
            if (newMode == lastPowerMode)
            {
                LogStatus("Power mode NOT changing to " + e.Mode.ToString() + " as this was same as the previous mode.");
                return;
            }
            lastPowerMode = newMode;
                
            LogStatus("Power mode changing to " + e.Mode.ToString());
            try
            {
                if (e.Mode == PowerModes.Suspend)
                {
                
                    // A sync the user paused stays paused after wake, because Resume restarts only
                    // when this flag is true.
                    if (! userPaused)
                    {
                        runningWhenPowerDown = true;
                        LogStatus("RunningWhenPowerDown set");
                    }
                    else
                    {
                        runningWhenPowerDown = false;
                        LogStatus("RunningWhenPowerDown cleared");
                    }
    
                    LogStatus("Pausing sync and logging out for power down");
                    updater.Cancel();
                    LogStatus("Pausing sync at " + DateTime.Now.ToLocalTime().ToString());
                    statusReporter.PauseSync();
                    // Three short sleep and DoEvents pairs, about 60 ms in all, let the UI thread
                    // process the pause and status updates before the machine sleeps.
                    Thread.Sleep(20);
                    Application.DoEvents();
                    Thread.Sleep(20);
                    Application.DoEvents();
                    Thread.Sleep(20);
                    Application.DoEvents();
    
                    LogStatus("Powered down at " + DateTime.Now.ToLocalTime().ToString());
                    UpdateStatusLabel("Powered down at "+ DateTime.Now.ToLocalTime().ToString());
                    Thread.Sleep(0);
                    LogStatus("zzz");
                }

                else if (e.Mode == PowerModes.Resume)
                {
                    LogStatus("Power resumed at " + DateTime.Now.ToLocalTime().ToString());
                    UpdateStatusLabel("Power resumed at " + DateTime.Now.ToLocalTime().ToString());
                    // The flag is cleared afterwards either way, so a later Resume with no Suspend
                    // before it does not restart sync.
                    if (runningWhenPowerDown)
                    {
                        LogStatus("Resuming sync after power up");
                        // The shared cancel flag is cleared before the wait of about 11 s, so the
                        // resumed sync is not cancelled at once.
                        SyncState.Cancelled = false;
                        WaitAndPumpEvents();
                        UpdateStatusLabel("Resuming sync after power up at " + DateTime.Now.ToLocalTime().ToString());
                        LogStatus("GPA = " + userPaused.ToString());
                        statusReporter.ResumeSync();
                        LogStatus("GPA2 = " + userPaused.ToString());
                    }
                    runningWhenPowerDown = false;
                }
            }
            catch (Exception ex)
            {
                int level = 9;
                // A "User Pause" message is treated as the user pausing: sync is paused, the poll
                // timer stopped, the action loop marked stopped, and level 1 is reported instead
                // of 9, which ReportError titles "Warning".
                if (ex.Message.Contains("User Pause"))
                {
                    statusReporter.PauseSync();
                    StopPollTimer();
                    ActionLoopRunning = false;
                    level = 1;
            
                }
                ReportError(level, ex, "Problem during power state change");
            }
    
        }

        /// <summary>
        /// Blocks the calling thread for 20 × 556 ms, about 11.1 s, and pumps messages after each
        /// step so the form keeps repainting.
        /// </summary>
        private void WaitAndPumpEvents()
        {
            for (int idx = 0; idx < 20; idx++)
            {
                Thread.Sleep(556);
                Application.DoEvents();
            }
        }

    
        /// <summary>
        /// If the cipher cannot be built, encryption is switched off and startup goes on;
        /// SyncConfigCipher keeps whatever value it had.
        /// </summary>
        private void InitFileListEncryptor()
        {
            String topLevelKey = "$inc_Main";
            String randKey = "YOUR_FILE_LIST_KEY";
            String randStart = "r@nd";
            try
            {
                SyncConfigCipher = new FileListEncryptor(topLevelKey, randKey, randStart);
            }
            catch
            {
                LogStatus("Failed to create file list encryptor");
                useEncryption = false;
            }
        }
        
        private void OnSyncRequested(object sender, System.EventArgs e)
        {
            PrepareLocalFileList();
            OnPlaceholder(sender, e);
        }
        
        /// <summary>
        /// Reuses localFileList by clearing it and pointing it at SearchPath1, or creates it on the
        /// first call. The hash database is loaded only on that first call, before
        /// BuildDocumentHashes reads it. Of the other lists and collections, only ResultFileList is
        /// cleared, so the contents of the rest carry over between calls.
        /// </summary>
        internal void PrepareLocalFileList()
        {
            bool firstTime = false;
            if (localFileList!=null)
            {
                localFileList.ClearEntries();
                localFileList.SearchPath = settings.SearchPath1;
                localFileList.SearchPattern = "*.*";
            }
            else
            {
                localFileList = new FileListSD{ SearchPath = (settings.SearchPath1), SearchPattern = "*.*", SearchLevel = 0 , FLSettings=settings };
                firstTime = true;
            }
            
          
            // The scan comes first and hashing after it, because BuildDocumentHashes walks the
            // entries BuildList produced.
            localFileList.BuildList();
            ScanReparsePoints();
            if (firstTime)
            {
                bool ok = LoadHashDatabase(ref HashDatabase);
            }
            BuildDocumentHashes();
    
            ResetFileEntries(localFileList);
    
            localFileList.FinishList();
    
            // FileList is created with the settings only once; later calls keep its entries.
            if (FileList==null)
            {
                FileList = new FileListSD { FLSettings=settings };
    
            }
            if (ResultFileList != null)
            {
                ResultFileList.ClearEntries();
            }
            else
            {
                ResultFileList = new FileListSD();
            }
            if (cachedSnapshot == null)
                cachedSnapshot = new FileListSD();
            if (savedFileList == null)
                savedFileList = new FileListSD();
            if (RemoteFileList == null)
                RemoteFileList = new FileListSD();
            if (duplicateCandidates == null)
                duplicateCandidates = new List<DocFileEntry>();
            if (movedEntries == null)
                movedEntries = new List<DocFileEntry>();
            if (deletedFiles == null)
                deletedFiles = new List<DocFileEntry>();
            if (UploadPaths == null)
                UploadPaths = new List<String>();
        }
    
        /// <summary>
        /// For each scanned entry, the SearchPath1 prefix is stripped from FilePath, the result is
        /// copied to DisplayPath, and the stored MD5 is looked up by the rooted path. Example: root
        /// "C:\Docs" and FilePath "C:\Docs\a.txt" give the lookup key "C:\Docs\a.txt" and FilePath
        /// "\a.txt".
        /// </summary>
        private void BuildDocumentHashes()
        {
            F1HashEntry hashEntry = new F1HashEntry{};
    
            // The current detail text is saved so it can be restored after the progress messages.
            String currentSyncwin = statusReporter.DetailText;
            HashDatabase.ProgressCounter = 1;
            string tail = "";
            foreach(DocFileEntry docPath in localFileList.DocFileInfo)
            {
                string pathWithoutRoot = docPath.FilePath;
                if (!pathWithoutRoot.Contains(settings.SearchPath1))
                    pathWithoutRoot = settings.SearchPath1 + docPath.FilePath;
                try
                {
                    
                        // If FilePath is shorter than the root, Remove throws and the catch leaves
                        // the path unchanged; an empty tail, where the path equals the root, also
                        // leaves it unchanged.
                        tail = docPath.FilePath.Remove(0, settings.SearchPath1.Length);
                    
                    if (!String.IsNullOrEmpty(tail))
                        docPath.FilePath = tail;
                }
                catch (ArgumentOutOfRangeException)
                {
                 
                }
    
                docPath.DisplayPath = docPath.FilePath;
    
                // Entries with no match in the database keep their existing Md5Hash.
                hashEntry = HashDatabase.FindEntry(pathWithoutRoot);
                if (hashEntry != null)
                    docPath.Md5Hash = hashEntry.HashedMD5;
    
                // Status text is refreshed only when ProgressCounter is a multiple of 10, which
                // limits UI updates.
                if (HashDatabase.ProgressCounter % 10 == 0)
                {
                    statusReporter.SetStatusText("Please wait for database update");
                    statusReporter.SetDetailText("Entry " + HashDatabase.ProgressCounter + " of " +
                        localFileList.DocFileInfo.Count + "\r\n " + tail);
    
                }
            }
    
            // The database is written back only when the counter is above 50.
            if (HashDatabase.ProgressCounter > 50)
            {
                SaveHashDatabase();
            }
    
            statusReporter.SetDetailText(currentSyncwin);
            statusReporter.SetStatusText("Syncing...");
    
            LogInitialising();
        }
        
        /// <summary>
        /// Rescans like PrepareLocalFileList but expects localFileList to exist already. It neither
        /// loads the hash database nor creates the other lists, and it calls FinishList before
        /// ResetFileEntries.
        /// </summary>
        private void RefreshLocalFileList()
        {
            if (localFileList != null)
            {
                localFileList.ClearEntries();
                localFileList.SearchPath = settings.SearchPath1;
                localFileList.SearchPattern = "*.*";
            }

    
            localFileList.BuildList();
            ScanReparsePoints();
            BuildDocumentHashes();
    
            localFileList.FinishList();
    
            ResetFileEntries(localFileList);
    
    
        }
        
        /// <summary>
        /// Two-way compare of the local scan against FileList.
        /// </summary>
        private void OnCompareRequested(object sender, System.EventArgs e)
        {
            DocumentDiffer differ = new DocumentDiffer(this);
            differ.Compare(localFileList, FileList);
        }
        
        private void OnPlaceholder(object sender, System.EventArgs e)
        {
        }
        
        private void OnResumeSync(object sender, System.EventArgs e)
        {
            SaveSyncStatus();
        }
        
        /// <summary>
        /// Loads the saved status into a cleared or new ResultFileList. Unlike RunFullSync, which
        /// only raises FeedChangeStamp, this overwrites it with the loaded stamp.
        /// </summary>
        private void OnLoadSyncStamp(object sender, System.EventArgs e)
        {
            if (ResultFileList!=null)
            {
                ResultFileList.ClearEntries();
            }
            else
            {
                ResultFileList = new FileListSD { SearchPath = (settings.SearchPath1), SearchPattern = "*.*", SearchLevel = 0 };
            }
            bool ok = LoadSyncStatus(ref ResultFileList);
            FeedChangeStamp = ResultFileList.LastChangeStampProcessedSerialized;
        }
        
        /// <summary>
        /// Both localFileList and FileList must already exist.
        /// </summary>
        private void ResetFileLists(object sender, System.EventArgs e)
        {
            localFileList.ResetEntries();
            FileList.ResetEntries();

        }
        
        /// <summary>
        /// DupeCheckTypes is switched off in the shared settings before FileList is processed, so
        /// it stays off for later runs.
        /// </summary>
        public void RunWithoutDupeCheck()
        {
            DocumentDiffer differ = new DocumentDiffer(this);
            settings.DupeCheckTypes = false;
            differ.ProcessList(FileList, false);
        }
        
        /// <summary>
        /// Counts the FileList entries not yet processed and keeps the count in pendingDocCount.
        /// Example: 5 entries with 2 processed returns 3; a null list or null entries returns 0.
        /// </summary>
        internal int CountPendingDocs()
        {
            pendingDocCount = 0;
            if (FileList == null)
                return 0;
            if (FileList.DocFileInfo == null)
                return 0;
            foreach (DocFileEntry doc in FileList.DocFileInfo)
            {
                if (!doc.IsProcessed)
                    pendingDocCount++;
            }
            return pendingDocCount;
        }
        
        private void OnFullSyncRequested(object sender, System.EventArgs e)
        {
            RunFullSync();
        }
    
    
        /// <summary>
        /// Walks the FileList entries whose type is Unknown and that were modified before 1 January
        /// 2005; any exception is shown on the status label.
        /// </summary>
        internal void FixupBlankDocTypes()
        {
            DateTime since = new DateTime(2005, 1, 1);
    
            try
            {
    
                foreach (DocFileEntry oneFile in FileList.DocFileInfo)
                {
                    if (oneFile.DocType == Google.Documents.Document.DocumentType.Unknown)
                    {
                        if (oneFile.Modified < since)
                            oneFile.DocType = Google.Documents.Document.DocumentType.Unknown;
                    }
                }
    
            }
            catch (Exception ex)
            {
                UpdateStatusLabel("FixupBlanksInFL2: " + ex.Message);
            }
    
        }
    
       
        /// <summary>
        /// When saved status loads, FeedChangeStamp is raised to the saved stamp if that is larger,
        /// never lowered. Then result entries are reset, offline changes applied, the local list
        /// rescanned and reduced, and the three-way compare timed. Without saved status, the
        /// existing local list is reduced and compared two ways.
        /// </summary>
        private void RunFullSync()
        {
            if (ResultFileList != null)
            {
                ResultFileList.ClearEntries();


            }
            else
            {

                ResultFileList = new FileListSD { SearchPath = (settings.SearchPath1), SearchPattern = "*.*", SearchLevel = 0 };

            }
            if (LoadSyncStatus(ref ResultFileList))
            {
                if (FeedChangeStamp<ResultFileList.LastChangeStampProcessedSerialized)
                    FeedChangeStamp = ResultFileList.LastChangeStampProcessedSerialized;
                DocumentDiffer differ = new DocumentDiffer(this);
                ResetFileEntries(ResultFileList);
                bool compareFl = ProcessOfflineGoogleChanges();
                RefreshLocalFileList();
                HashReduce();

                DateTime startTime  = DateTime.Now;
                
                differ.CompareThreeWay(localFileList, FileList, ResultFileList);

                DateTime endTime = DateTime.Now;
                // Ticks are 100 ns, so dividing by 10^7 gives seconds. Example: 25,000,000 ticks
                // is 2.5 s, and 1000 local docs then log 400 docs/sec; the zero check avoids
                // dividing by zero.
                float tt = (float)((endTime.Ticks - startTime.Ticks) / (Math.Pow(10.0, 7)));

                if (tt != 0)
                LogStatus("Total 3 doc list cmp time " + tt + ",  " +   localFileList.DocFileInfo.Count / tt + " F1 docs/sec");
                
                CheckVersionExpiry(differ.ExpiryValue);
            }
            else
            {
                LogStatus("Sync File (F3) not found, doing sync without it");
                HashReduce();
    
                DocumentDiffer differ = new DocumentDiffer(this);
                differ.Compare(localFileList, FileList);
            }
    
        }
    
        /// <summary>
        /// Clears or creates ResultFileList as a side effect and returns 0 when the saved status
        /// does not load.
        /// </summary>
        private long GetLastChangeStamp()
        {
            if (ResultFileList != null)
            {
                ResultFileList.ClearEntries();


            }
            else
            {

                ResultFileList = new FileListSD { SearchPath = (settings.SearchPath1), SearchPattern = "*.*", SearchLevel = 0 };

            }
            if (LoadSyncStatus(ref ResultFileList))
            {
                return ResultFileList.LastChangeStampProcessedSerialized;
            }
            return 0;
        }


        private void OnStartDownload(object sender, System.EventArgs e)
        {
            StartDownloadThread();
        }
    
        /// <summary>
        /// downloadRunning is set before the thread starts so a second call is refused. It runs as
        /// a foreground thread, so the process does not exit while it runs, and the files are
        /// counted first.
        /// </summary>
        private void StartDownloadThread()
        {
            if (!downloadRunning)

            {
                downloadRunning = true;
                downloadAborted = false;
                CountFilesToDownload();
                downloadThread = new Thread(ProcessDownloadList);
                downloadThread.IsBackground = false;
                downloadThread.Start();
            }
            else
            {
                LogStatus("Cannot start download thread - it is already busy");
            }
        }
    
        private void OnStartUpload(object sender, System.EventArgs e)
        {
            StartUploadThread();
        }

    
        /// <summary>
        /// IsUploading is set before counting. If CountUploads returns false, AbortRequested is
        /// set, the flag is cleared and no thread starts. A call while busy logs and then throws,
        /// so callers must handle it.
        /// </summary>
        private void StartUploadThread()
        {
            if (! IsUploading)
    
            {
                IsUploading = true;
                if (CountUploads())
                {
                    uploadThread = new Thread(ProcessUploadList);
                    uploadThread.IsBackground = false;
                    uploadThread.Start();
                }
                else
                {
                    AbortRequested = true;
                    IsUploading = false;
                }
    
            }
            else
            {
                LogStatus("Cannot start upload thread - it is already busy");
                throw new Exception("Cannot start upload thread - Google server still busy with previous upload");
            }
        }
    
        /// <summary>
        /// Builds the message as "context. message" by default, or as "context\nmessage" when
        /// events go to file or the context is empty. With ShowInnerException the type, inner
        /// exception and source are added.
        /// </summary>
        public void ReportError(int errorLevel, Exception ex, string context)
        {
            ErrorReport report = new ErrorReport();
            report.Host = this;
            report.Level = errorLevel;
            ActionLoopStarted = false;
    
            report.Message = context + ". " + ex.Message;
            if ((settings.LogEventsToFile) | string.IsNullOrEmpty(context))
                report.Message = context
                                                 + "\n"
                                                 +
                   ex.Message;
            if (settings.ShowInnerException)
            {
                report.Message = context
                                               + "\n"
                                               + ex.Message
                                               +"  "
                                               + ex.GetType()
                .ToString();
                try
                {
                    report.Message +=
                               " \nInner: " +
    
                            ex.InnerException +
    
                            "\n Source: " +
    
                        ex.Source;
                }
    
                catch
                {
                }
            }
            string details = context
                                                       + "\n"
                + ex.Message+"  "
                + ex.GetType()
                    .ToString() +
    
                                                       " : sd criticality=" + report.Level;
            // Text naming a particular updater, checked case-insensitively, drops the level to 1;
            // the Windows missing-message-text error drops it to 0.
            if (details.ToLower().Contains("wyupdate"))
            {
                UpdateStatusLabel("wyUpdate criticality adjustment from " + report.Level);

                report.Level = 1;
            }
            if (details.Contains("The system cannot find message text for message number"))
            {
                report.Level = 0;
            }
            try
            {
                details +=
                                                   " \nInner: " +
    
                        ex.InnerException +
    
                        "\n Source: " +
    
                    ex.Source;
            }
            catch
            {
            }
            UpdateStatusLabel(details + " : sd criticality=" + report.Level);
            LogStatus("Error:" + details);
            // When an exit is requested, only the context is shown in a box and the method
            // returns, skipping titles, tray and status window; if the box throws, reporting goes
            // on.
            if (ExitRequested)
            {
                try
                {
                    System.Windows.Forms.MessageBox.Show(context, "Account test problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch
                {
    
                }
            }
    
            // Titles by level: above 8 is "Error", 6 to 8 is "Will retry sync shortly", 0 to 5 is
            // "Warning", and a negative level stays "Error". Example: 9 gives Error, 7 gives
            // retry, 1 gives Warning.
            report.Title = "Error";
            if (report.Level > 8)
            {
                report.Title = "Error";
    
            }
            else if (report.Level >= 6)
            {
                report.Title = "Will retry sync shortly";
    
            }
            else if (report.Level >= 0)
                report.Title = "Warning";

            // At level 7 the log entry is written through statusReporter.Invoke, which runs it on
            // that control's UI thread.
            if (report.Level == 7)
            {
                try
                {
                    if (report.Message == "Pelmetro error, sync paused.")
                        report.Message = report.Message + "\r\n" + ex.Message;
    
                    statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(report.WriteLogEntry));
                }
                catch
                {
    
                }
            }
            // At or above the filter, a run-once sync exits with code 1. Otherwise it shows a 3 s
            // tray balloon, resets and writes the log, and shows the registration alert on the UI
            // thread, with a message box if Invoke throws, then brings the main form forward.
            if (report.Level >= settings.ErrorLevelFilter)
            {
                if (runSyncOnceOnly)
                    Environment.Exit(1);
    
                try
                {
                    trayIcon.ShowBalloonTip(3000, "Pelmetro Error", "Sync Paused", ToolTipIcon.Warning);
                }
                catch
                {
    
    
                }
                try
                {
                    if (report.Message == "Pelmetro error, sync paused.")
                        report.Message = report.Message + "\r\n" + ex.Message;
                    statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(report.ResetAndWriteLogEntry));
                }
                    
                catch
                {
                }
                try
                {
                    statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(ShowRegistrationAlert));
                }
    
                catch
                {
                    System.Windows.Forms.MessageBox.Show(report.Message, "Pelmetro " + report.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
    
                }
                try
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(BringMainToFront));
                    Thread.Sleep(0);
                }
                catch
                {
                }
            }
    
    
            // Paused state is shown only at or above the filter, and the error itself at any
            // level; "User Pause" messages also show the user-paused state.
            try
            {
                if (report.Level >= settings.ErrorLevelFilter)
                    statusReporter.ShowPausedState();
    
                statusReporter.ShowError(report.Level, report.Title, report.Message);
                if (ex.Message.Contains("User Pause"))
                    statusReporter.ShowUserPaused();
            }
            catch
            {
            }
    
            // Short sleeps around DoEvents let the UI repaint the new state before the caller
            // continues.
            try
            {
                Thread.Sleep(10);
                Application.DoEvents();
                Thread.Sleep(10);
            }
            catch { }
        }

    }
}
