/*
 * Handles the main form's logging to the log box and event file, fetching the server document
 * list, stopping worker threads, syncing the PC clock and logging in. Worker code reaches the UI
 * through Invoke on the form or TextBoxLog, and most of these UI helpers swallow the failures that
 * occur once the form is disposed. Startup runs DoLogin, then SyncDocuments, then an optional
 * clock sync that, once it succeeds, starts a repeating timer. SyncDocuments either compares a
 * saved list through the changes feed or starts an asynchronous full fetch that finishes in
 * OnDocListFetched, and both paths end with ListingInProgress cleared and ResumeRequested set.
 * Stopping moves from flags and cancellation sources in AbortWorkers to Thread.Abort in
 * KillWorkerThreads.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ServiceProcess;

using Alphaleonis.Win32.Filesystem;

namespace PelmeTro
{
    public partial class MainForm : System.Windows.Forms.Form
    {

        #region "UI stuff"

        //writes a line to the log box, and to the event file if enabled
        public void LogToFile(string message) {
            // Invoke runs AppendLogLine synchronously on the UI thread, so the box line is written
            // before the file line; once the form handle is gone Invoke throws, which lands in the
            // catch below and also skips the file write.
            LogTextAppender appender = new LogTextAppender();
            appender.Host = this;
            appender.Text = message;

            try
            {
                Invoke(new MethodInvoker(appender.AppendLogLine));

                if (settings.LogEventsToFile)
                {
                    // File resolves to the AlphaFS type from the using above; each call appends
                    // one line with a newline to the event file.
                    File.AppendAllText(settings.EventFileName, appender.Text + Environment.NewLine);
                }
            }
            // catch any exceptions, as at program closedown it gets disposed before the last event is logged
            catch (Exception) {
                // A failure of either the UI write or the file write ends here; BeginInvoke queues
                // the notice without blocking, and the nested try covers the box being disposed
                // between the check and the call.
                try {
                    if (!TextBoxLog.IsDisposed) {
                        TextBoxLog.BeginInvoke(new MethodInvoker(delegate { TextBoxLog.AppendText("Cannot write to log file. "); }));
                    }
                }
                catch (Exception) {
                    // the log box is gone, nothing more can be shown
                }
            }
        }

        //logs a status event, only if logging is enabled (always in debug mode)
        public void LogStatus(string message) {
            LogFileWriter writer = new LogFileWriter();
            writer.Host = this;
            writer.Text = message;

            // Debug mode switches file logging on in the shared settings object itself, so it
            // stays on and is written out by any later settings.Save, such as the one in
            // RunStartupTasks.
            if (DebugMode) {
                settings.LogEventsToFile = true;
            }

            // With file logging off the message is dropped without any UI call.
            if (!settings.LogEventsToFile) {
                return;
            }

            try {
                TextBoxLog.Invoke(new MethodInvoker(writer.AppendToEventLog));
            }
            // catch any exceptions, as at program closedown it gets disposed before the last event is logged
            catch {
                // don't do anything
            }
        }

        //constantly updates the last status message
        public void UpdateStatusLabel(string message) {
            // The message goes to the writer's AppendToErrorLog on the UI thread; Invoke blocks
            // the caller until it finishes, and any failure, including a disposed box, is ignored.
            ErrorFileWriter writer = new ErrorFileWriter();
            writer.Host = this;
            writer.Text = message;

            try {
                TextBoxLog.Invoke(new MethodInvoker(writer.AppendToErrorLog));
            }
            catch
            {
                //nothing
            }
        }

        //set the NotifyIcon back to the normal display
        internal void RefreshDisplay()
        {
            try
            {
                // ShowTrayIconNormal has to run on the UI thread; if the form handle is missing or
                // disposed, Invoke throws and the tray icon is left unchanged.
                Invoke(new MethodInvoker(ShowTrayIconNormal));
            }
            catch (Exception)//eg Invalid operation
            {
                // nothing - just don't change it I guess 
            }
        }

        //set the NotifyIcon to the busy display
        internal void UpdateWindowState()
        {
            try
            {
                Invoke(new MethodInvoker(ShowTrayIconBusy));
            }
            catch (Exception)//eg Invalid operation
            {
                // nothing - just don't change it I guess 
            }

            // Only while logged in: the threshold is level cubed, so matching tray visibility
            // gives 2*(2*2)=8 and a mismatch gives 0; when logged out StopThreshold keeps its
            // previous value.
            if (driveService.IsLoggedIn)
            {
                int level = ExpectedTrayVisible == trayIcon.Visible ? 2 : 0;
                StopThreshold = level * (level * level);
            }
        }

        public void UpdateLog() {
            // Blocks until RedrawForm has run on the UI thread; exceptions here propagate to
            // callers such as DoLogin and StopAllWorkers.
            TextBoxLog.Invoke(new MethodInvoker(RedrawForm));
        }

        #endregion


        #region "synchronise documents"

        private void OnSyncRequested2(object sender, EventArgs e) {
            SyncDocuments();
        }

        //gets the document list, either from the changes feed or in full
        private void SyncDocuments() {
            // The non-short-circuit & evaluates both flags; the changes feed is tried only when
            // IsSyncStopping and settings.UseChangesFeed are both true.
            bool useChangesFeed = IsSyncStopping & settings.UseChangesFeed;

            // ListingInProgress keeps listings from overlapping; while one runs, a new request is
            // only logged.
            if (!ListingInProgress) {

                if (useChangesFeed) {
                    // The delta path needs a saved list that loads into FileList and a change
                    // stamp that ShouldUseDeltaSync accepts; failing either falls through to the
                    // full fetch below in the same call.
                    if (!LoadSyncStatus(ref FileList)) {
                        LogStatus("Could not load FL2, doing full sync");
                        useChangesFeed = false;
                    }
                    else if (!ShouldUseDeltaSync(FileList.LastChangeStampProcessedSerialized)) {
                        LogStatus("Could not load FL2 change stamp, doing full sync");
                        useChangesFeed = false;
                    }
                    else {
                        // The accepted stamp becomes the feed's starting point, and the folder
                        // cache is loaded instead of rebuilt from a full listing.
                        FeedChangeStamp = FileList.LastChangeStampProcessedSerialized;
                        driveService.BeginDeltaSync();
                        driveService.LoadFolderCache();

                        // The diff of local files against the saved list supplies the change count
                        // for CheckVersionExpiry; the flags below are set directly because no
                        // async callback follows on this path.
                        DocumentDiffer differ = new DocumentDiffer(this);
                        differ.Compare(localFileList, FileList);
                        CheckVersionExpiry(differ.ChangeCount);
                        CacheSnapshot(false);

                        InitialListDone = true;
                        ListingInProgress = false;
                        ResumeRequested = true;
                        RedoFailedFiles = false;
                    }
                }

                if (!useChangesFeed) {
                    //full doc list, fetched asynchronously
                    getDocListCaller = new GetDocListDelegate(driveService.GetDocList);
                    // Both document lists are emptied before the fetch begins, so it starts from
                    // empty lists.
                    FileList.DocFileInfo.Clear();
                    driveService.DocList.Clear();
                    // Delegate BeginInvoke runs GetDocList on a thread-pool thread and passes the
                    // delegate as async state, which OnDocListFetched needs for EndInvoke; this
                    // form of BeginInvoke works only on .NET Framework.
                    getDocListCaller.BeginInvoke(new AsyncCallback(OnDocListFetched), getDocListCaller);
                    return;
                }
            }
            else {
                LogStatus("Cannot start doc list thread - it is already busy");
            }
        }

        //called when the async doc list fetch has completed
        public void OnDocListFetched(IAsyncResult ar) {
            try {
                // A null result throws into the outer catch, where its message doesn't match the
                // server-error text, so it is reported with code 7 and the session is marked
                // logged out.
                if (ar == null) {
                    throw new ArgumentException("GetDocListDone: ar is null");
                }

                GetDocListDelegate caller = ar.AsyncState as GetDocListDelegate;

                try {
                    // EndInvoke rethrows any exception from GetDocList; that case logs out and
                    // returns early, and the finally block still runs.
                    caller.EndInvoke(ar);
                }
                catch (Exception err) {
                    ReportError(6, err, "Error getting initial doc list");
                    driveService.IsLoggedIn = false;
                    ListingInProgress = false;
                    ResumeRequested = true;
                    return;
                }

                // Parents are resolved after the folder tree is built, and the list is sorted
                // before it becomes FileList's document list and feeds the count and hash steps.
                if (driveService.DocCount > 0) {
                    driveService.BuildFolderTree(false);
                    driveService.ResolveParents();
                    driveService.SortDocs(driveService.DocList);
                    FileList.DocFileInfo = driveService.DocList;

                    ProgressTracker.Reset();
                    ResetFileEntries(FileList);
                    SetFileList(FileList);
                    pendingDocCount = CountPendingDocs();
                    RunWithoutDupeCheck();
                    HashReduce();

                    // Saves the folder cache built above and clears PendingChanges once the full
                    // list has replaced the document list.
                    driveService.SaveFolderCache();
                    driveService.PendingChanges.Clear();

                    DocumentDiffer differ = new DocumentDiffer(this);
                    differ.Compare(localFileList, FileList);
                    CheckVersionExpiry(differ.ChangeCount);
                    CacheSnapshot(false);
                }
                else {
                    // An empty server listing still counts as a completed initial list.
                    FileList.DocFileInfo.Clear();
                    LogStatus("Logged in OK but no documents on the server");
                }

                InitialListDone = true;
            }
            catch (Exception err) {
                InitialListDone = false;

                // Errors whose message contains the server-error text are reported with code 2 and
                // keep the login; any other error is code 7 and marks the session logged out.
                if (err.Message.Contains("Google Doc List Server error")) {
                    ReportError(2, err, "GetDocListDone callback");
                }
                else {
                    ReportError(7, err, "GetDocListDone callback");
                    driveService.IsLoggedIn = false;
                }
            }
            finally {
                // Runs on every path, including the early return, so a failure here does not leave
                // ListingInProgress set.
                ListingInProgress = false;
                ResumeRequested = true;
            }
        }

        #endregion


        #region "stop and abort worker threads"

        private void OnStatusPanelClick(object sender, EventArgs e) {
        }

        private void OnAbortClicked(object sender, EventArgs e) {
            AbortWorkers();
        }

        //signal all threads to stop
        internal void AbortWorkers() {
            StopPollTimer();
            LogStatus("Signal abort threads clicked");

            // Flags go from gentlest to strongest, user pause, pause, download pause with its
            // cancellation, then abort with its cancellation, with 10 ms sleeps between; nothing
            // here waits for a thread to finish.
            userPaused = true;
            Thread.Sleep(10);
            PauseRequested = true;
            Thread.Sleep(10);

            UserPausedDownload = true;
            if (downloadCancellation != null) {
                downloadCancellation.Cancel();
            }
            Thread.Sleep(10);

            AbortRequested = true;
            if (cancellationSource != null) {
                cancellationSource.Cancel();
            }
            Thread.Sleep(10);

            // DoEvents pumps pending UI messages, so workers blocked in Invoke while logging their
            // shutdown can complete.
            Application.DoEvents();
            Thread.Sleep(10);
        }

        private void OnRestartClicked(object sender, EventArgs e) {
            StopAllWorkers();
        }

        internal void StopAllWorkers() {
            // Flags first, then about 312 ms of sleeps and a log redraw give the threads a chance
            // to exit before KillWorkerThreads aborts any still alive.
            AbortWorkers();
            Thread.Sleep(156);
            Application.DoEvents();
            UpdateLog();
            Thread.Sleep(156);
            KillWorkerThreads();
        }

        //kills the upload and download threads if they are still running
        private void KillWorkerThreads() {
            // Only a live thread is aborted; on .NET Framework Abort raises ThreadAbortException
            // inside it, and the upload cancellation is signalled again afterwards.
            if (uploadThread != null) {
                if (uploadThread.IsAlive) {
                    uploadThread.Abort();
                    IsUploading = false;

                    if (cancellationSource != null) {
                        cancellationSource.Cancel();
                    }

                    Thread.Sleep(55);
                    LogToFile("Upload thread killed");
                }
            }

            if (downloadThread != null) {
                if (downloadThread.IsAlive) {
                    if (downloadCancellation != null) {
                        downloadCancellation.Cancel();
                    }

                    // For downloads the cancellation and flags come first and the thread gets a
                    // full second to notice them; downloadAborting is set only for that window.
                    downloadAborting = true;
                    driveService.DownloadActive = false;
                    Thread.Sleep(1000);

                    downloadThread.Abort();
                    downloadAborting = false;
                    downloadRunning = false;
                    LogToFile("Download thread killed");
                }
            }
        }

        internal void RequestStop() {
            StopAllWorkers();
        }

        #endregion


        #region "time sync"

        //syncs the PC clock, starting the windows time service if needed
        private void SyncTimeNow() {
            LogStatus("Time syncing...");

            try {
                // Results 0 and 1 skip the retries; otherwise a second attempt passes 6 instead of
                // 3 as the last argument, and only if that fails is the time service started for a
                // third try.
                int result = SyncClock(null, 1, 3);

                if (result != 0 & result != 1) {
                    LogStatus("Timesync returned " + result + " retrying");
                    result = SyncClock(null, 1, 6);

                    if (result != 0) {
                        LogStatus("second timesync failed with code " + result.ToString() + ", attempting to start time service, w32time...");

                        if (!TryStartService("w32time", 10000)) {
                            LogStatus("Error: could not start Windows time service");
                        }
                        else {
                            LogStatus("w32time started OK");
                            result = SyncClock(null, 1, 3);
                            LogStatus("Timesync returned " + result + " not retrying");
                        }
                    }
                }

                // Only 0 counts as success, so a first result of 1, which skipped the retries, is
                // still logged as a failure.
                if (result != 0) {
                    LogStatus("Timesync failed");
                    LogStatus("Timesync failed (code " + result + ").  This could be caused by lack admin priviledges or network access");
                    timeSyncOK = false;
                }
                else {
                    LogStatus("Timesync OK");
                    timeSyncOK = true;
                }
            }
            catch (Exception err) {
                // Exceptions whose message mentions DLL are logged and swallowed; every other
                // exception clears timeSyncOK and is rethrown to the caller.
                if (!err.Message.Contains("DLL")) {
                    timeSyncOK = false;
                    throw;
                }

                timeSyncOK = false;
                LogStatus("DLL problem in w32time sync");
            }
        }

        private void OnTimeSyncClicked(object sender, EventArgs e) {
            SyncTimeNow();
        }

        //timer callback
        private void OnPeriodicTimeSync(object state) {
            // Skipped while ActionLoopRunning is set, so a periodic sync never runs alongside the
            // main loop; the next tick tries again.
            if (ActionLoopRunning) {
                LogStatus("Periodic time sync called, but main thread busy, ignoring");
                return;
            }

            LogStatus("Periodic time sync called");
            SyncTimeNow();
        }

        //starts a windows service and waits for it to run
        private bool TryStartService(string serviceName, int timeoutMilliseconds) {
            // Any exception from Start or WaitForStatus, including a timeout after
            // timeoutMilliseconds, is logged and returns false; true means the service reported
            // Running in time.
            ServiceController service = new ServiceController(serviceName);

            try {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception) {
                LogStatus("Error, could not start Network Time Sync service");
                return false;
            }

            return true;
        }

        #endregion


        #region "startup and login"

        private void OnStartupRequested2(object sender, EventArgs e) {
            RunStartupTasks();
        }

        //log in, get the doc list and do the time sync
        private void RunStartupTasks() {
            // Login runs on this thread first; the listing and time sync below depend on
            // driveService.IsLoggedIn and on the user not having paused.
            ExitRequested = false;
            DoLogin();

            long lastStamp = GetLastChangeStamp();
            ShouldUseDeltaSync(lastStamp);

            if (driveService.IsLoggedIn & !userPaused) {
                SyncDocuments();

                if (settings.TimeSyncAtStartup) {
                    // The skip window is half the timer interval: TimeSyncInterval is in
                    // milliseconds, so dividing by 2000 gives half of it in seconds, e.g.
                    // 3,600,000 ms gives 1800 s, skipping a sync made in the last 30 minutes.
                    DateTime recentLimit = DateTime.Now.AddSeconds(-1L * settings.TimeSyncInterval / 2000L);

                    if (DateTime.Compare(settings.LastTimeSyncTime, recentLimit) < 0) {
                        SyncTimeNow();
                    }
                    else {
                        LogStatus("Skipping time sync as last time sync recent");
                        // A recent sync counts as success, so the block below still stamps the
                        // time and starts the timer.
                        timeSyncOK = true;
                    }
                }

                // On success the sync time is stored and settings saved; the timer is created only
                // once, with both its first delay and its period set to TimeSyncInterval.
                if (timeSyncOK) {
                    settings.LastTimeSyncTime = DateTime.Now;
                    RefreshSettingsAndServices();
                    settings.Save();

                    if (timeSyncTimer == null) {
                        timeSyncTimer = new System.Threading.Timer(new TimerCallback(OnPeriodicTimeSync), null,
                            settings.TimeSyncInterval, settings.TimeSyncInterval);
                        return;
                    }
                }
            }
            else {
                LogStatus("Login failed, no internet connectivity, or bad password");
            }
        }

        public void StartLoginThread() {
            // IsBusy allows one login at a time; DoLogin clears it when it finishes or finds no
            // password.
            if (!IsBusy) {
                LogStatus("Login thread started");
                loginThread = new Thread(new ThreadStart(DoLogin));
                loginThread.IsBackground = true;
                IsBusy = true;
                loginThread.Start();
                return;
            }

            LogStatus("Login thread is already busy");
        }

        public void StopLoginThread() {
            if (!IsBusy) {
                return;
            }

            // IsBusy is cleared before the short waits, and any login thread still alive after
            // them is aborted.
            IsBusy = false;
            Thread.Sleep(50);
            Application.DoEvents();
            Thread.Sleep(50);

            if (loginThread != null) {
                if (loginThread.IsAlive) {
                    loginThread.Abort();
                    IsUploading = false;
                    LogToFile("LoginThread thread killed");
                }
            }
        }

        //logs in to Google Docs, and to the direct upload service if set
        internal void DoLogin() {
            // The user name is lower-cased; with OAuth the password stays empty, otherwise a
            // missing stored credential ends the login and releases IsBusy.
            string userName = settings.GUserName.ToLower();
            string password = "";

            if (!settings.UseOAuth) {
                password = ReadCredential();

                if (string.IsNullOrEmpty(password)) {
                    LogStatus("No password, not logged in.");
                    IsBusy = false;
                    return;
                }
            }

            // Login is skipped when already logged in, but the direct-login step below still runs
            // on each call.
            if (!driveService.IsLoggedIn) {
                LogStatus("Logging in as " + userName);
                UpdateLog();
                driveService.Login(userName, password);

                if (driveService.IsLoggedIn) {
                    LogStatus("Logged in to Google Docs OK");
                    driveService.LoadAccountInfo();
                    // The account's premium flag is stored, then forced to false when
                    // TreatPremiumAsNormal is set; isGoogleAppsUser becomes true only for a
                    // premium account in that case and is cleared when the setting is off.
                    settings.SetPremium(driveService.AccountInfo.IsPremium);

                    if (settings.TreatPremiumAsNormal) {
                        settings.SetPremium(false);

                        if (driveService.AccountInfo.IsPremium) {
                            isGoogleAppsUser = true;
                        }

                        LogStatus("TreatPremiumAsNormal set, resumable uploads will work OK");
                    }
                    else {
                        isGoogleAppsUser = false;
                        LogStatus("TreatPremiumAsNormal NOT set, resumable uploads disabled, using Google API");
                    }
                }
            }

            // With UploadGDirect set, UseMay2011API picks check-only or a setup that only creates
            // the authenticator; without UploadGDirect the check-only form runs, and ExitRequested
            // blocks both.
            if (driveService.IsLoggedIn & settings.UploadGDirect & !ExitRequested) {
                if (settings.UseMay2011API) {
                    StartDirectLogin(userName, password, true);
                    LogStatus("GDirL ignored, UsedMay2011 set");
                }
                else {
                    StartDirectLogin(userName, password, false);
                    LogStatus("GDirL AOK");
                }
            }
            else if (driveService.IsLoggedIn & !ExitRequested) {
                StartDirectLogin(userName, password, true);
            }

            LogStatus("Is Premium Account = " + driveService.AccountInfo.IsPremium.ToString());
            ShowQuotaUsage();
            // IsBusy and ExitRequested are both cleared at the end, ready for the next login
            // request.
            IsBusy = false;
            ExitRequested = false;
        }

        private void OnUnusedClick(object sender, EventArgs e) {
        }

        private void OnOpenFirstDocument(object sender, EventArgs e) {
            // Opens the first entry of FileList's document list, so the list must hold at least
            // one document.
            driveService.OpenDocument(FileList.DocFileInfo[0]);
        }

        private void OnSpareClick(object sender, EventArgs e) {
        }

        //sets up the direct server login, and checks the auth if only checking
        private void StartDirectLogin(string userName, string password, bool checkOnly) {
            // Each call replaces any earlier authenticator; with checkOnly false nothing else
            // happens here.
            serverAuthenticator = new ServerAuthenticator(this, userName, password);

            if (!checkOnly) {
                LogStatus("UploadGDirect set, logging in directly...");
                return;
            }

            LogStatus("UploadGDirect NOT set, just checking authsync");

            try {
                // If Authenticate throws, authOK is cleared, so the check below reports the auth
                // error a second time.
                serverAuthenticator.Authenticate();
            }
            catch (Exception err) {
                ReportError(1, err, "Google OAuth error, retrying");
                authOK = false;
            }

            if (!authOK) {
                ReportError(1, new Exception("Google Auth Error"), "Google OAuth error, retrying");
            }
        }

        #endregion


        #region "misc settings and buttons"

        //turns support for non-Google file types on or off
        internal void SetNonGoogleFileSupport(bool enabled) {
            // All four non-Google file-type settings take the same value; only the log message
            // differs between on and off.
            settings.UploadOnConvFailure = enabled;
            settings.UploadNonGFileTypes = enabled;
            settings.DownloadNonGFileTypes = enabled;
            settings.UploadAllNoConvert = enabled;

            if (!enabled) {
                LogStatus("Gdirect and non-Google filetypes support disabled");
                return;
            }

            LogStatus("Gdirect and non-Google filetypes support enabled");
        }

        private void OnTestUpload1Clicked(object sender, EventArgs e) {
            LogToFile("test upload 1");
        }

        private void OnDisableSyncClicked(object sender, EventArgs e) {
            RefreshFileLists(false);
        }

        private void OnReloadClicked(object sender, EventArgs e) {
            // Calls OnFormClosed and then LogRenameSummary, in that order.
            OnFormClosed();
            LogRenameSummary();
        }

        private void OnStartSyncClicked(object sender, EventArgs e) {
            WipeTrash(0);
        }

        private void OnExitClicked(object sender, EventArgs e) {
            // Routes this click to StartSyncThread.
            StartSyncThread();
        }

        #endregion

    }
}
