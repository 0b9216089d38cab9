/*
 * Runs one pass of the sync cycle. It refuses to start while the settings form is open or a trash
 * listing is active, and it resets the per-pass flags. Then it takes one of two paths: log in and
 * take the initial listing, or process pending deletes and renames, query the document list and
 * diff local against remote. After that it runs the full sync, optional upload and download
 * threads polled until they finish, a verify phase, and periodic housekeeping keyed on loopCount.
 * Early exits, including user pauses, are thrown as exceptions whose message names the cause, and
 * the catch hands them to HandleSyncError.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        private void RunActionLoop()
        {
            try
            {
                // On the true branch nothing clears ActionLoopRunning directly, but the finally
                // block still runs on this return and clears it.
                switch (settingsFormOpen)
                {
                    case true:
                        LogStatus(
                            "SettingsFormActive is true, but Actionloop called, quitting Actionloop");
                        return;
                    default:
                        if (driveService.DoTrashListing)
                        {
                            LogStatus(
                                "DoTrashListing is true, but Actionloop called, quitting Actionloop");
                            ActionLoopRunning = false;
                            return;
                        }

                        // lastEchoReadOnly is captured only before the first completed sync, so
                        // the comparison near the end detects a change in
                        // EchoGoogleReadOnlyLocally made since then and reapplies or clears
                        // read-only flags once.
                        if (!HasSyncedOnce)
                            lastEchoReadOnly = settings.EchoGoogleReadOnlyLocally;
                        // DoFullSyncOnUpgrade is cleared and saved only near the end of a pass
                        // that throws nothing, so a pass that fails requests the full sync again
                        // next time.
                        if (settings.DoFullSyncOnUpgrade)
                        {
                            FullSyncRequested = true;
                            UpdateStatusLabel("DoFullSyncOnUpgrade start");
                        }
                        // These flags are set by other code during the pass and checked inside the
                        // polling loops below, so they are cleared first; a value left over from
                        // the previous pass would otherwise abort this one at once.
                        ActionLoopIdle = false;
                        ListingComplete = false;
                        userPaused = false;
                        RestartFromLogin = false;
                        CriticalDownloadFailed = false;
                        RedoFailedFiles = false;
                        RecursiveDeleteDetected = false;
                        LoginRetryRequested = false;
                        ActionLoopStarted = true;
                        HasUploads = false;
                        UpdateWindowState();
                        driveService.ErrorList.Clear();
                        Thread.Sleep(10);
                        LogStatus("--- ActionLoop start: " + DateTime.Now);
                        statusReporter.BeginSync();
                        LogInitialising();
                        InvokeOnUiThread();
                        PendingChanges.Reset();
                        PrepareLocalFileList();
                        StopPollTimer();
                        CheckDebugEnvironment();
                        InvokeOnUiThread();
                        // Cleared here so that the check after login only passes if the login and
                        // listing work in this pass set it again.
                        InitialListDone = false;
                        // Login path: taken on the first pass and whenever LoggedIn has been
                        // cleared, for example by the every-35th-pass check further down.
                        if (!driveService.LoggedIn)
                        {
                            statusReporter.SetDetailsText("Logging in to Google Drive as " +
                                settings.GUserName);
                            statusReporter.SetProgress(0, 25);
                            RunStartupTasks();
                            // A login retry ends the pass quietly with a return instead of an
                            // exception, so HandleSyncError is not called.
                            if (LoginRetryRequested)
                            {
                                LoginRetryRequested = false;
                                StopPollTimer();
                                ActionLoopRunning = false;
                                return;
                            }
                            if (!driveService.LoggedIn)
                            {
                                LogStatus("Could not login, or initial doc list failed");
                                throw new Exception("Execution of request failed");
                            }
                            statusReporter.SetDetailsText("Querying Google Drive Server");
                            statusReporter.SetProgress(0, 80);
                            // Waits with no timeout, pumping the Windows message queue every 100
                            // ms, until the listing flag drops.
                            while (ListingInProgress)
                            {
                                Application.DoEvents();
                                Thread.Sleep(100);
                            }
                            if (PauseRequested)
                                throw new Exception("User Pause");
                            // Also waits with no timeout, until something sets ResumeRequested; it
                            // is reset straight after so the next login waits again.
                            while (!ResumeRequested)
                            {
                                Application.DoEvents();
                                Thread.Sleep(100);
                            }
                            ResumeRequested = false;
                            HandleCommandLine(2);
                            if (PauseRequested)
                                throw new Exception("User Pause");
                            ResetCheckTimes();
                            if (!string.IsNullOrEmpty(AccountStatus))
                            {
                                LogStatus("First instance command line upload: " +
                                                                  AccountStatus);
                                // A non-empty AccountStatus other than "different_user" is passed
                                // as the argument of an -upload command and then cleared;
                                // "different_user" is only logged and stays set.
                                if (!(AccountStatus == "different_user"))
                                {
                                    HandleCommand("-upload", AccountStatus);
                                    AccountStatus = "";
                                }
                            }
                            if (!InitialListDone)
                                throw new
                                    Exception("Could not get initial Document List. Will try again in a few seconds");
                            if (HasSyncedOnce)
                            {
                                LogStatus("ProcessLocalDelsRens after logout and login");
                                ProcessingLocalDeletes = true;
                                ProcessGoogleDeletesAndRenames();
                                ProcessingLocalDeletes = false;
                            }
                            // When InitialiseSyncMode returns true the pass stops after login and
                            // listing, skipping the sync phases below.
                            if (InitialiseSyncMode())
                            {
                                LogStatus("StopAfterLoginAndList for timed or manual sync.");
                                return;
                            }
                            LogStatus("OfflineGoogleDelRensAlreadyChecked = false, after logout and login");
                            offlineDelRensChecked = false;
                        }
                        else
                        {
                            // Already logged in: pending deletes and renames are drained before
                            // the remote list is queried, so the diff below sees their results.
                            UpdateTrayState();
                            statusReporter.SetDetailsText("Processing Google changes");
                            statusReporter.SetProgress(1, 10);
                            ProcessGoogleDeletesAndRenames();
                            statusReporter.SetDetailsText("Querying Google Documents");
                            statusReporter.SetProgress(2, 0);
                            if (userPaused)
                                throw new Exception("User Pause");
                            driveService.QueryDocumentList();
                            ResetCheckTimes();
                            // When the server reports no changes, a detected recursive delete
                            // makes the pass retry later while busyRetryCount is below
                            // GoogleServerRecursDelIgnore. Once that limit is reached, the counter
                            // is reset and the pass syncs anyway. Otherwise an unchanged FL2 hash
                            // backs up contacts and ends the pass early through the catch.
                            if (!driveService.HasChanges())
                            {
                                if (RecursiveDeleteDetected)
                                {
                                    RecursiveDeleteDetected = false;
                                    if (busyRetryCount <
                                        settings.GoogleServerRecursDelIgnore)
                                        throw new Exception("Google Server busy deleting");
                                    LogStatus(
                                        "Google Server busy deleting, but max GoogleServerRecursDelIgnore exceeded, syncing anyway");
                                    busyRetryCount = 0;
                                }
                                else if (Fl2HashUnchanged)
                                {
                                    Fl2HashUnchanged = false;
                                    BackupContacts();
                                    throw new Exception("FL2 Hash no change");
                                }
                            }
                            // Cleared whether or not it was used above, so a stale value cannot
                            // skip a later pass.
                            Fl2HashUnchanged = false;
                            if (userPaused)
                                throw new Exception("User Pause");
                            statusReporter.SetDetailsText("Processing Google queries");
                            // The diff compares localFileList, built by PrepareLocalFileList at
                            // the start of the pass, with the remote FileList.
                            HashReduce();
                            DocumentDiffer documentDiffer =
                                new DocumentDiffer(this);
                            documentDiffer.CompareLists(localFileList,
                                FileList);
                            // If the diff leaves deletes or renames pending, the pass restarts so
                            // that the next pass drains them in ProcessGoogleDeletesAndRenames
                            // before diffing again.
                            ThrowIfLocalDeletesPending();
                            statusReporter.SetDetailsText("Processing local changes");
                            statusReporter.SetProgress(2, 50);
                            CacheSnapshot(false);
                            CheckVersionExpiry(documentDiffer.VersionAge);
                        }
                        if (userPaused)
                            throw new Exception("User Pause");
                        // loopCount is zero only before the first completed pass; the same check
                        // also runs every 35th pass in the housekeeping below.
                        if (loopCount == 0)
                            HandleConcurrentGoogleClient();
                        RunFullSync();
                        if (userPaused)
                            throw new Exception("User Pause");
                        UpdateTrayState();
                        ShowQuotaUsage();
                        CheckLateExpiry(lastLocalCheck2);
                        if (userPaused)
                            throw new Exception("User Pause");
                        // storageWarning stays true while the upload thread runs. The loop polls
                        // every 50 ms so a restart request or a pause interrupts the wait. After
                        // the loop, the thread gets up to 10 seconds to end before its flags are
                        // checked once more.
                        if (settings.GlobalUploadFiles)
                        {
                            statusReporter.SetDetailsText("Uploading your files to Google");
                            statusReporter.SetProgress(3, 0);
                            UpdateTrayState();
                            ComputeItemQuotaStatus();
                            storageWarning = true;
                            StartUploadThread();
                            while (IsUploading)
                            {
                                if (RestartFromLogin)
                                    throw new Exception("RestartSyncFromLogin");
                                if (userPaused)
                                    throw new Exception("User Pause");
                                Thread.Sleep(50);
                            }
                            uploadThread.Join(10000);
                            storageWarning = false;
                            if (RestartFromLogin)
                                throw new Exception("RestartSyncFromLogin");
                            if (AbortRequested)
                                throw new Exception("User Pause");
                            // The password change is ended only after the upload phase ends with
                            // no restart or abort.
                            if (settings.BusyWithPassWordChange)
                            {
                                LogStatus("Clearing password change, all went OK");
                                EndPasswordChange();
                            }
                        }
                        // Mirrors the upload phase: polls every 50 ms for a critical failure or a
                        // pause. A pause during download is then read from UserPausedDownload.
                        // FinishDownloads runs only if neither is set.
                        if (settings.GlobalDownloadFiles)
                        {
                            statusReporter.SetDetailsText("Downloading Google files to your PC");
                            statusReporter.SetProgress(4, 0);
                            StartDownloadThread();
                            while (downloadRunning)
                            {
                                if (CriticalDownloadFailed)
                                    throw new Exception("Critical Download Failure");
                                if (userPaused)
                                    throw new Exception("User Pause");
                                Thread.Sleep(50);
                            }
                            bool timeout = downloadThread.Join(10000);
                            if (CriticalDownloadFailed)
                                throw new Exception("Critical Download Failure");
                            if (UserPausedDownload)
                                throw new Exception("User Pause");
                            driveService.FinishDownloads();
                        }
                        // The non-short-circuit | gives the same result as ||. Verification runs
                        // after any upload, or on the first sync, so local times and lists reflect
                        // what was sent.
                        if (HasUploads | !HasSyncedOnce)
                        {
                            statusReporter.SetDetailsText("Verifying sync");
                            statusReporter.SetProgress(5, 3);
                            CopyModifiedTimes();
                            PrepareLocalFileList();
                            // The stored change stamp moves to the server's largest stamp when
                            // none is stored yet or failed files are not being redone. Otherwise
                            // the previous stamp is kept.
                            if (FeedChangeStamp == 0L | !RedoFailedFiles)
                            {
                                FeedChangeStamp = driveService.LargestChangeStamp;
                                LogStatus(
                                    "All OK, LastFeedListWasChangesList, false, setting FL3 change stamp to " +
                                    FeedChangeStamp);
                            }
                            // ChangesListSync is true only for the duration of this
                            // RefreshFileLists call.
                            ChangesListSync = true;
                            RefreshFileLists(true);
                            ChangesListSync = false;
                            if (!HasSyncedOnce)
                                HasSyncedOnce = true;
                            if (settings.UseChangesFeed)
                                IsSyncStopping = true;
                        }
                        else
                        {
                            LogStatus("No ups or downs changes, no need to F3");
                        }
                        statusReporter.ShowUpToDate();
                        FindMostRecentGDocs();
                        SetPauseMenuEnabledAsync(true);
                        // After uploads busyBackoff becomes negative. For example, SameTimeWindow
                        // 5 and LocalChangeCheckInterval 2000 give Ceiling(5000 / 2000) = 3, so
                        // busyBackoff = -(3 + 1) = -4; with no uploads it is reset to 0.
                        if (HasUploads)
                        {
                            double a =
                                Math.Ceiling(1000.0 * (double)settings.SameTimeWindow /
                                             (double)settings.LocalChangeCheckInterval);
                            int num = -1 * ((int)a + 1);
                            busyBackoff = num;
                        }
                        else
                        {
                            busyBackoff = 0;
                        }
                        SaveHashDatabase();
                        settings.FirstFullSyncDone = true;
                        if (lastEchoReadOnly != settings.EchoGoogleReadOnlyLocally)
                        {
                            lastEchoReadOnly = settings.EchoGoogleReadOnlyLocally;
                            if (settings.EchoGoogleReadOnlyLocally)
                            {
                                statusReporter.SetDetailsText(
                                    "Mirroring Google file permissions locally...");
                                ApplyReadOnlyFlags();
                            }
                            else
                            {
                                statusReporter.SetDetailsText(
                                    "Clearing mirror of Google file permissions locally...");
                                ClearReadOnlyFlags();
                            }
                            statusReporter.SetDetailsText("");
                        }
                        BackupContacts();
                        LogStatus("--- ActionLoop end");
                        // loopCount counts only passes that reach this point without throwing.
                        // Every 10th pass collects garbage, the 2nd confirms on the UI thread, and
                        // every 7th prunes the hash database and refreshes quota.
                        loopCount++;
                        if (loopCount % 10 == 0)
                        {
                            statusReporter.SetDetailsText(
                                "Doing some memory housekeeping...");
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            bool result = ConfirmOnUiThread();
                            statusReporter.ShowUpToDate();
                        }
                        if (loopCount == 2)
                        {
                            bool result2 = ConfirmOnUiThread();
                        }
                        if (loopCount % 7 == 0)
                        {
                            statusReporter.SetDetailsText(
                                "Doing some database housekeeping...");
                            HashDatabase.RemoveMissingEntries(0);
                            statusReporter.ShowUpToDate();
                            UpdateQuotaInfo();
                            // Multiples of 70 are multiples of 7, so this nested test runs on pass
                            // 7 and every 70th pass.
                            if (loopCount == 7 | loopCount % 70 == 0)
                            {
                                string receiveBaseDir = driveService.GetUserDirectory(
                                    settings.GUserName);
                                CheckServerOverloadNotice();
                            }
                            // Every 35th pass clears LoggedIn and LicenseCheckDone and requests a
                            // full sync, so the next pass takes the login path again.
                            if (loopCount % 35 == 0)
                            {
                                HandleConcurrentGoogleClient();
                                LogStatus("...Lic check...");
                                driveService.LoggedIn = false;
                                LicenseCheckDone = false;
                                FullSyncRequested = true;
                            }
                        }
                        if (settings.DoFullSyncOnUpgrade)
                        {
                            settings.DoFullSyncOnUpgrade = false;
                            settings.SaveSettings();
                            UpdateStatusLabel("DoFullSyncOnUpgrade unset");
                        }
                        LogStatus("start timer");
                        InstallUpdateIfReady();
                        // In run-once mode no next sync is scheduled here; the after-sync app runs
                        // and the tray is shown on the UI thread through Invoke. Otherwise retry
                        // state is reset, the loop is marked idle and the next sync is scheduled.
                        if (runSyncOnceOnly)
                        {
                            RunAfterSyncApp();
                            Application.DoEvents();
                            Thread.Sleep(56);
                            Invoke(new MethodInvoker(OnTrayShowRequested));
                            Thread.Sleep(56);
                        }
                        else
                        {
                            busyRetryCount = 0;
                            NotifyUser = false;
                            ReloadSettingsPending = false;
                            ActionLoopIdle = true;
                            RunAfterSyncApp();
                            ScheduleSync();
                            ActionLoopRunning = false;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Every early exit above, including user pauses, arrives here; HandleSyncError
                // gets the exception, whose message names the cause.
                ActionLoopRunning = false;
                HandleSyncError(ex);
            }
            finally
            {
                // Runs on every exit, including the returns and the exceptions, so
                // ActionLoopRunning is always false when the method returns.
                if (settings.AllowDuplicates)
                    settings.DeleteDuplicateGDocs = false;
                CleanupPending = false;
                ActionLoopRunning = false;
            }
        }

        /// <summary>
        /// InstallingUpdate is set before InstallNow is called, and the pending flag is cleared
        /// only after InstallNow returns.
        /// </summary>
        private void InstallUpdateIfReady()
        {
            if (!UpdateInstallPending)
                return;
            SetUpdateStatus("Update is now being installed. Pelmetro may restart...");
            InstallingUpdate = true;
            updater.InstallNow();
            UpdateInstallPending = false;
        }

        /// <summary>
        /// When deletes and renames are not handled, the pending counts are zeroed so nothing
        /// queued is carried into later passes.
        /// </summary>
        private void ProcessGoogleDeletesAndRenames()
        {
            if (!settings.GlobalHandleDelsAndRens)
            {
                PendingChanges.DeleteCount = 0u;
                PendingChanges.RenameCount = 0u;
                return;
            }
            statusReporter.SetDetailsText("Processing changes");
            int num = 0;
            // Each round drains renames first, then deletes, and repeats while either count is
            // non-zero, since processing one can leave more pending. num reaches 6 on the sixth
            // round and breaks, so at most six rounds run.
            while (PendingChanges.DeleteCount != 0u | PendingChanges.RenameCount != 0u)
            {
                // The inner loops rely on ProcessLocalRenames and ProcessLocalDeletes lowering the
                // unsigned counts until they reach zero.
                while (PendingChanges.RenameCount > 0u)
                {
                    RemoveDuplicateRenames();
                    ProcessLocalRenames();
                }
                statusReporter.SetProgress(1, 50);
                while (PendingChanges.DeleteCount > 0u)
                    ProcessLocalDeletes();
                num++;
                if (num > 5)
                    break;
            }
        }

        /// <summary>
        /// Throws only when deletes and renames are handled and at least one is still pending; the
        /// message is what HandleSyncError receives.
        /// </summary>
        private void ThrowIfLocalDeletesPending()
        {
            if (!settings.GlobalHandleDelsAndRens)
                return;
            if (PendingChanges.DeleteCount != 0u |
                PendingChanges.RenameCount != 0u)
                throw new Exception("Restarting sync to process local deletions or renames");
        }
    }
}
