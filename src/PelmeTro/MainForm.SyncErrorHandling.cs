/*
 * Classifies failures from a sync cycle and decides how the main form recovers, and starts,
 * schedules and stops the work that runs those cycles. StartSyncThread queues RunSyncWork on the
 * thread pool, which marks the action loop as running and enters RunActionLoop. HandleSyncError
 * matches an exception first by type, then by substrings of its message and inner message, and
 * usually drops the login, reports through ReportError and calls ScheduleSync before clearing
 * ActionLoopRunning. ScheduleSync picks the next step from the sync mode, licence and credential
 * state, ending in a daily schedule, a manual stop, a limited-sync stop or the lazily created
 * local change timer, which StopPollTimer and ResumeFastPolling also act on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        #region private variables

        /// <summary>
        /// Only compared with 8, in ScheduleSync; at that value a cycle ends in the limited-sync
        /// state instead of starting the local change timer.
        /// </summary>
        private int StopThreshold;
        /// <summary>
        /// Its DocFileInfo count sets the local checks per full check when HandleSyncError sees a
        /// no-change result.
        /// </summary>
        internal LocalFileListGen.FileListSD FileList;               

        #endregion

        #region internal variables

        internal SyncEngine driveService;
        /// <summary>
        /// Set true on the pool thread in RunSyncWork, and every path through HandleSyncError ends
        /// with it cleared; StartSyncThread queues no new work while it is true. volatile makes a
        /// write on one thread visible to reads on the UI, pool and timer threads.
        /// </summary>
        internal volatile bool ActionLoopRunning;
        internal volatile bool RestartFromLogin;
        internal volatile bool settingsFormOpen;
        /// <summary>
        /// Cleared when a cycle ends with no file list change.
        /// </summary>
        internal volatile bool ReloadSettingsPending;
        internal volatile bool inDeletion;
        /// <summary>
        /// When set, the next handled error installs the update before anything else, then clears
        /// it.
        /// </summary>
        internal volatile bool UpdateInstallPending;
        internal volatile bool ListingComplete;
        /// <summary>
        /// Set together with RestartFromLogin by the integrity-check, restart-request and repeated
        /// list-error branches.
        /// </summary>
        internal volatile bool FullSyncRequested;
        internal bool InstallingUpdate;
        /// <summary>
        /// When true, ScheduleSync ends the cycle through the expired-licence path and never
        /// reaches the timer.
        /// </summary>
        internal bool ExpectedTrayVisible;
        /// <summary>
        /// While false, the stop paths in ScheduleSync update the status text and clear
        /// IsSyncStopping; once true, those paths return without touching the display.
        /// </summary>
        internal bool expiryNotified;
        internal bool limitedSyncDone;        

        #endregion

        #region private variables
        /// <summary>
        /// Null until ScheduleSync first reaches the timer step; StopPollTimer and
        /// ResumeFastPolling do nothing while it is null.
        /// </summary>
        private System.Timers.Timer localCheckTimer;
        #endregion

        #region internal variables

        internal StatusForm statusReporter;
        internal wyDay.Controls.AutomaticUpdater updater;

        #endregion

        #region private variables

        private bool initialised;              
        /// <summary>
        /// Only adds a storage note to the not-authorized message in the 401/403 branch.
        /// </summary>
        private bool storageWarning;              
        private int busyRetryCount;               
        /// <summary>
        /// Picks "OK" or "with errors" for ScheduleSync's messages and lets a manual-mode cycle end
        /// without the timer; the no-change branch is the only place here that sets it.
        /// </summary>
        private bool ActionLoopIdle;               
        /// <summary>
        /// Toggled by the list-error branch, so the response alternates between a plain report and
        /// a forced re-login.
        /// </summary>
        private bool NotifyUser;               
        private int busyBackoff;
        /// <summary>
        /// Tests run in a fixed order and the first matching branch mostly returns, so a new case
        /// must sit above any broader substring check that would also match its message. Most
        /// branches follow one pattern: set RestartFromLogin, drop the login, report, ScheduleSync,
        /// then clear ActionLoopRunning last.
        /// </summary>
        private void HandleSyncError(Exception ex)
        {
            // Stays "none" when there is no inner message or the exception is an
            // OutOfMemoryException, so the inner-message tests in the server-error branch then
            // only see this placeholder.
            string innerException = "none";
            // Runs before any classification, so a pending update is installed whatever the error
            // turns out to be.
            if (this.UpdateInstallPending)
            {
                this.SetUpdateStatus("Update is now being installed. Pelmetro may restart...");
                this.InstallingUpdate = true;
                this.updater.InstallNow();
                this.UpdateInstallPending = false;
            }
            // Applied to every error; the no-change branch later replaces it with the document
            // count.
            this.AdjustChecksPerFullCheck(10);
            // This and the ArgumentException case below recover the same way: force a fresh login
            // and retry through ScheduleSync.
            if (ex is InvalidOperationException)
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Attempting recovery");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            if (ex is ArgumentException)
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Attempting recovery");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            // The message box is modal and blocks this thread until dismissed; there is no return,
            // so the message checks below still classify the error afterwards.
            if (ex is OutOfMemoryException)
            {
                MessageBox.Show("Your system does not have enough RAM memory to sync. Close some other apps to free memory, or run the 64 bit version of Pelmetro from the Start menu shortcut, or download the 64 bit version from out website.", "Not enough Memory", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.ReportError(9, ex, "Out of Memory");
            }
            else if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
            {
                innerException = ex.InnerException.Message;
            }
            // Both 401/403 cases return from this block. A 407 match and a 503 both report and
            // reschedule, then carry on into the message checks below.
            if (ex.InnerException != null)
            {
                if (ex.InnerException.Message.Contains("407"))
                {
                    this.ReportError(9, ex, "Main error: Your proxy server reports you are not authorized (407 proxy server error).\r\nCheck your Proxy username and password. ");
                }
                if (ex.InnerException.Message.Contains("401") | ex.InnerException.Message.Contains("403"))
                {
                    if (this.driveService.LoggedIn)
                    {
                        this.driveService.LoggedIn = false;
                        this.ReportError(0, ex, "Authentication failed, your session may have expired, trying to log in again.");
                        this.ScheduleSync();
                        this.ActionLoopRunning = false;
                        return;
                    }
                    else
                    {
                        string storageNote = "";
                        if (this.storageWarning)
                        {
                            storageNote = "You may also have run out of storage space on your account";
                        }
                        this.ReportError(9, ex, "Main error: Google reports you are not authorized (401 or 403 server error).\r\nCheck your username and password credentials are correct. " + storageNote);
                        this.driveService.LoggedIn = false;
                        this.driveService.CredentialsWrong = true;
                        this.driveService.LoginRequired = true;
                        this.ActionLoopRunning = false;
                        return;
                    }
                }
                else if (ex.InnerException.Message.Contains("503") | ex.Message.Contains("503"))
                {
                    if (this.inDeletion)
                    {
                        this.ReportError(7, ex, "Google temporary server error (503 Service Unavailable) during deletion, retrying in a minute...");
                    }
                    else
                    {
                        this.driveService.LoggedIn = false;
                        this.ReportError(7, ex, "Google temporary server error (503 Service Unavailable). Stopping this sync and re-authenticating in a minute...");
                    }
                    this.ScheduleSync();
                    this.ActionLoopRunning = false;
                }
            }
            bool flag = false;
            // Any exception thrown while reading the messages is swallowed, leaving flag as it
            // was.
            try
            {
                if (ex.Message.Contains("The operation has timed out"))
                {
                    flag = true;
                }
                if ((!flag) && ex.InnerException != null && ex.InnerException.Message.Contains("The operation has timed out"))
                {
                    flag = true;
                }
            }
            catch
            {
            }
            string objectErrorNote = "";
            // The non-short-circuit | evaluates both tests; either a NullReferenceException or
            // that text in any message counts as a timeout, with a note added to the report.
            if ((ex is NullReferenceException) | ex.Message.Contains("Object reference not set to an instance of an object."))
            {
                objectErrorNote = ", or Google server object error";
                flag = true;
            }
            // Timeouts keep the current login and only reschedule, unlike most branches below.
            if (flag)
            {
                this.ReportError(0, ex, "Google Drive timed out after contact. Network might have gone down" + objectErrorNote + ". Will retry in a few seconds...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                this.RefreshDisplay();
                return;
            }
            else if ((ex.Message.Contains("Execution of request failed") | ex.Message.Contains("not be resolved")) & !this.driveService.CredentialsWrong)
            {
                this.ReportError(0, ex, "Could not contact Google servers. Network might be down. Will retry in a few seconds...");
                this.LogStatus("Probably no network connectivity - main error: Execution of request failed or google.com found");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                this.RefreshDisplay();
                return;
            }
            else if (this.driveService.CredentialsWrong)
            {
                this.StopPollTimer();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("User Pause"))
            {
                if (!this.ListingComplete)
                {
                    this.statusReporter.ResumeSync();
                    this.StopPollTimer();
                    this.ActionLoopRunning = false;
                    return;
                }
                this.StopPollTimer();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("FL2 Hash no change"))
            {
                this.AdjustChecksPerFullCheck(this.FileList.DocFileInfo.Count);
                this.LogStatus("FL2 Hash no change Settings.LocalChecksPerFullCheck = " + this.settings.LocalChecksPerFullCheck);
                this.ScheduleSync();
                this.statusReporter.ShowUpToDate();
                this.ReloadSettingsPending = false;
                this.ActionLoopIdle = true;
                this.InstallUpdateIfReady();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Google Server busy deleting"))
            {
                this.ReportError(0, ex, "The Google server is busy with deletions, Pelmetro will resume once the server is not busy.");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                this.busyRetryCount++;
                this.busyBackoff = -4;
                return;
            }
            else if (ex.Message.Contains("Cannot start upload thread"))
            {
                this.ReportError(0, ex, "The Google server is busy, Pelmetro will resume uploading once the server is not busy.");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("MaxForbidden403Errors exceeded") | ex.Message.Contains("Critical Download Failure"))
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google server exceeded maximum of " + this.settings.MaxForbidden403Errors + " Forbidden (403) errors allowed per download.\r\nStopping this sync and re-authenticating in a minute...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Could not get initial Document List") | ex.Message.Contains("Could not get Document List"))
            {
                // Once listing has completed, a list failure only reschedules and keeps the
                // current login.
                if (!this.ListingComplete)
                {
                    this.RestartFromLogin = true;
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "There was a Google Server error while listing your Google Documents. Pelmetro will retry in a minute...");
                }
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("ListGDocs already Busy"))
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google reported that it is too busy. Stopping this sync and re-trying in a minute...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("A task was canceled"))
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google server unable to resume. Stopping this sync and re-trying in a minute...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("integrity check"))
            {
                this.FullSyncRequested = true;
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google changes feed integrity check failed. Stopping this sync and re-starting in a minute with non-changes feed...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Google.Apis.Requests.RequestError") || ex.Message.Contains("Reason[internalError]") || ex.Message.Contains("Reason[backendError]") || ex.Message.Contains("Google.GoogleApiException") || innerException.Contains("Google.Apis.Requests.RequestError") || innerException.Contains("Reason[internalError]") || innerException.Contains("Reason[backendError]") || innerException.Contains("Google.GoogleApiException"))
            {
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google Server error. Server might be too busy, or syncing backend. Stopping this sync and re-starting in a minute...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("RestartSyncFromLogin"))
            {
                this.FullSyncRequested = true;
                this.RestartFromLogin = true;
                this.driveService.LoggedIn = false;
                this.ReportError(7, ex, "Google reported credentials (SSL) problem during upload. Stopping this sync and re-authenticating in a minute...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Restarting sync to process local deletions or renames"))
            {
                this.ReportError(1, ex, "restarting sync in a few moments...");
                this.statusReporter.SetDetailsText("Restarting sync to process local deletions or renames...");
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Google Doc List Server error") || ex.Message.Contains("Google Drive List Server error") || ex.Message.Contains("inconsistent"))
            {
                if (this.NotifyUser)
                {
                    this.FullSyncRequested = true;
                    this.RestartFromLogin = true;
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "Multiple Google Doc List Incorrect, re-authenticating");
                    this.NotifyUser = false;
                }
                else
                {
                    this.ReportError(3, ex, "Google Doc List Incorrect (1)");
                    this.NotifyUser = true;
                }
                this.ScheduleSync();
                this.ActionLoopRunning = false;
                return;
            }
            else if (ex.Message.Contains("Parsing failed"))
            {
                bool handled = false;
                if (ex.InnerException != null)
                {
                    // An inner message mentioning memory stops the sync without ScheduleSync, so
                    // no retry is queued from here; handled then skips the reschedule below.
                    if (ex.InnerException.Message.ToLower().Contains("memory"))
                    {
                        this.driveService.LoggedIn = false;
                        this.ReportError(7, ex, "Google server sent a loop in the feed data, causing an out of memory error. A, a folder may not directly or indirectly contain itself, please check for loops in your folder structure.Stopping this sync.");
                        // Collects garbage after a parse failure before the next attempt.
                        GC.Collect();
                        this.ActionLoopRunning = false;
                        handled = true;
                    }
                }
                if (!handled)
                {
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "Google server sent incomplete feed data, possibly caused by network connection dropped or credentials expiry. Stopping this sync and re-authenticating in a minute...");
                    GC.Collect();
                    this.ScheduleSync();
                    this.ActionLoopRunning = false;
                    return;
                }
            }
            else
            {
                // Three last known messages restart from login; anything else reaches the generic
                // stop below.
                if (ex.Message.Contains("NullReferenceException"))
                {
                    this.RestartFromLogin = true;
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "Google Doc List NullReferenceException");
                    this.ScheduleSync();
                    this.ActionLoopRunning = false;
                    return;
                }
                else if (ex.Message.Contains("Change stamp = 0"))
                {
                    this.RestartFromLogin = true;
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "Could not do delta sync, doing full sync instead");
                    this.ScheduleSync();
                    this.ActionLoopRunning = false;
                    return;
                }
                else if (ex.Message.Contains("An error occurred while sending the request"))
                {
                    this.RestartFromLogin = true;
                    this.driveService.LoggedIn = false;
                    this.ReportError(7, ex, "Possible network error, restarting sync.");
                    this.ScheduleSync();
                    this.ActionLoopRunning = false;
                    return;
                }
                // Unmatched errors stop the timer without rescheduling, leaving sync paused.
                this.ReportError(9, ex, "Pelmetro error, sync paused. Main error: ");
                this.StopPollTimer();
                this.ActionLoopRunning = false;
            }
        }
        #endregion
        /// <summary>
        /// Runs the one-time rename tracker setup on first use, then queues the sync loop unless
        /// one is already running; errors from either step are reported at level 9.
        /// </summary>
        internal void StartSyncThread()
        {
            // The short sleeps around DoEvents let the UI message queue drain before work is
            // queued.
            Thread.Sleep(55);
            Application.DoEvents();
            Thread.Sleep(55);
            try
            {
                // initialised is set only after PrepareRenameTracker returns, so a throw there
                // makes the next call try again.
                if (!this.initialised)
                {
                    this.PrepareRenameTracker();
                    this.initialised = true;
                }
                if (this.ActionLoopRunning)
                {
                    this.LogStatus("Cannot start init main thread - it is already busy");
                }
                else
                {
                    // The loop runs on a pool thread, not the UI thread.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunSyncWork));
                }
            }
            catch (Exception ex)
            {
                this.ReportError(9, ex, "Pelmetro main initialization error");
            }
        }

        /// <summary>
        /// Pool-thread entry point; it marks the loop running before entering RunActionLoop.
        /// </summary>
        private void RunSyncWork(object state)
        {
            this.ActionLoopRunning = true;
            this.RunActionLoop();
        }

        /// <summary>
        /// Checks run in order and the first that applies returns: skip check, daily mode, manual
        /// mode after an idle cycle, expiry, bad credentials, limited sync; only then is the local
        /// change timer started. Example: manual mode with ActionLoopIdle false passes the manual
        /// test and goes on to start the timer.
        /// </summary>
        private void ScheduleSync()
        {
            if (ShouldSkipCheck())
            {
                return;
            }
            string expiredMessage = "Pelmetro licence expired, automatic sync disabled.\r\nPlease right click on the Pelmetro taskbar icon to register Pelmetro,\r\nor click Start to start Sync now.";
            string limitedMessage = "Limited sync complete";
            string resultText = "OK";
            // resultText is "with errors" unless the last cycle ended idle.
            if (!this.ActionLoopIdle)
            {
                resultText = "with errors";
            }
            // Daily mode always ends here; the next run comes from ScheduleDailySync and not from
            // the poll timer.
            if (this.settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                this.statusReporter.ResumeSync();
                this.statusReporter.ShowSyncMessage("Once a day sync completed " + resultText);
                this.ScheduleDailySync();
                this.statusReporter.SetDetailsText("Once a day sync completed " + resultText + " at " + DateTime.Now.ToString() + "\r\nNext sync due at " + this.settings.SyncTimeOfDay + "\r\nor click Start to start Sync now.");
                return;
            }
            if ((this.settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual) & this.ActionLoopIdle)
            {
                this.statusReporter.ResumeSync();
                this.statusReporter.ShowSyncMessage("Manual sync completed " + resultText);
                this.statusReporter.SetDetailsText("Pelmetro completed " + resultText + " at " + DateTime.Now.ToString() + "\r\nSync timing mode set to Manual. \r\nClick Start to start Sync now.");
                return;
            }
            // Expiry path: clears the loop flag and, until expiry is notified, shows the expired
            // message and notice.
            if (!this.ShouldSkipCheck() & this.ExpectedTrayVisible)
            {
                this.ActionLoopRunning = false;
                this.statusReporter.ResumeSync();
                GC.Collect();
                if (!this.expiryNotified)
                {
                    this.statusReporter.SetDetailsText(expiredMessage);
                    this.statusReporter.SetMainStatus(limitedMessage);
                    this.ShowExpiredNotice();
                    this.IsSyncStopping = false;
                }
                return;
            }
            if (this.driveService.CredentialsWrong)
            {
                this.LogStatus("StartGDocsPollTimer: cannot start event timer, credentials are wrong");
                return;
            }
            // This check and the trash-listing check only log; the timer is still started below.
            if (this.settingsFormOpen)
            {
                this.LogStatus("StartGDocsPollTimer: Cannot start timer, settings form active");
            }
            if (this.driveService.ListingTrash)
            {
                this.LogStatus("StartGDocsPollTimer: Cannot start timer, doing trash listing");
            }
            this.limitedSyncDone = false;
            // The | and & here evaluate both operands; the CredentialsWrong half is always true at
            // this point because that case returned above.
            if (((!this.driveService.CredentialsWrong) & (this.StopThreshold == 8)))
            {
                this.ActionLoopRunning = false;
                this.statusReporter.ResumeSync();
                GC.Collect();
                if (!this.expiryNotified)
                {
                    this.statusReporter.SetMainStatus("Limited sync complete, please register");
                    this.IsSyncStopping = false;
                    this.limitedSyncDone = true;
                }
                return;
            }
            if (this.localCheckTimer == null)
            {
                // Created once with the configured interval and its Elapsed handler;
                // System.Timers.Timer raises Elapsed on a pool thread.
                this.localCheckTimer = new System.Timers.Timer((double)this.settings.LocalChangeCheckInterval);
                this.localCheckTimer.Interval = (double)this.settings.LocalChangeCheckInterval;
                this.localCheckTimer.Elapsed += OnLocalCheckTimer;
                this.localCheckTimer.Enabled = false;
                this.LogStatus("GDocsPollTimer initialised");
            }
            // A running timer is left alone, so repeated calls neither reset its interval nor its
            // fast-poll budget.
            if (!this.localCheckTimer.Enabled)
            {
                this.localCheckTimer.Interval = (double)this.settings.LocalChangeCheckInterval;
                // Each timer start grants one switch to fast polling through ResumeFastPolling.
                this.fastPollsLeft = 1;
                this.localCheckTimer.Enabled = true;
                this.localCheckTimer.Start();
            }
            else
            {
                this.LogStatus("StartGDocsPollTimer: timer is already running");
            }
            this.UpdateWindowState();
        }
        /// <summary>
        /// Safe to call before the timer exists; a timer already stopped only gets a log line.
        /// </summary>
        internal void StopPollTimer()
        {
            if (this.localCheckTimer == null)
            {
                return;
            }
            if (this.localCheckTimer.Enabled)
            {
                this.localCheckTimer.Enabled = false;
                this.localCheckTimer.Stop();
                return;
            }
            this.localCheckTimer.Enabled = false;
            this.LogStatus("StopGDocsPollTimer: timer is already stopped");
        }

        #region private variables

        /// <summary>
        /// Set to 1 whenever ScheduleSync starts the timer and decremented by ResumeFastPolling.
        /// </summary>
        private int fastPollsLeft;

        #endregion
        #region internal variables

        internal AppSettings.AppSettingsC settings;
        /// <summary>
        /// Cleared on the ScheduleSync stop paths while expiry has not been notified.
        /// </summary>
        internal bool IsSyncStopping;

        #endregion
        /// <summary>
        /// Only acts on a running timer with fast polls left. Example: after ScheduleSync starts
        /// the timer fastPollsLeft is 1, so the first call switches to a 10-second interval and
        /// drops it to 0, and later calls change nothing until the timer is started again.
        /// </summary>
        public void ResumeFastPolling(int count)
        {
            if (this.localCheckTimer == null || !this.localCheckTimer.Enabled)
            {
                return;
            }
            if (this.fastPollsLeft > 0)
            {
                // Setting Interval on a running System.Timers.Timer restarts its countdown from
                // the new value.
                this.localCheckTimer.Interval = 10000.0;
                this.localCheckTimer.Enabled = true;
                this.fastPollsLeft--;
            }
        }
    }
}
