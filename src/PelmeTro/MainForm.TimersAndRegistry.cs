/*
 * Decides on a recurring timer when to start a sync, schedules daily syncs, and manages the
 * program's shell, startup, shortcut and drive-letter integration on Windows. Each local-check
 * tick either skips, defers a sync by one tick through syncNextTime, starts the sync thread on
 * local or remote changes, forces a full sync every so many ticks, or rearms the timer.
 * busyBackoff counts ticks since the last sync and drives the remote and full-check cadence. Daily
 * mode uses a threading timer set from SyncTimeOfDay plus a one-minute polling timer that matches
 * the clock against it. The registry methods return early when AccountStatus is "different_user"
 * and report errors instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// When ShouldSkipCheck or ActionLoopRunning aborts the tick, the handler returns before
        /// stopping localCheckTimer, so ticks keep arriving. Once it stops the timer, it restarts
        /// it only on paths that start no sync; every path that calls StartSyncThread returns with
        /// the timer still stopped.
        /// </summary>
        private void OnLocalCheckTimer(object sender, ElapsedEventArgs e)
        {
            LogStatus("GDocsCheck");
            if (ShouldSkipCheck())
            {
                return;
            }
            if (ActionLoopRunning)
            {
                LogStatus("GDocsCheck called while Main Loop Busy!");
                return;
            }
            // Stopping here keeps further ticks from arriving while this one runs its checks.
            localCheckTimer.Enabled = false;
            localCheckTimer.Stop();
            bool changesFound = false;
            // A sync deferred by the previous tick runs now and resets the tick counter.
            if (syncNextTime)
            {
                syncNextTime = false;
                busyBackoff = 0;
                OnFormClosed();
                LogRenameSummary();
                StartSyncThread();
                return;
            }
            LogStatus("?local changes?" + busyBackoff);
            if (HasPendingRenames())
            {
                OnFormClosed();
                LogRenameSummary();
                statusReporter.SetDetailsText("New changes on this PC");
                statusReporter.SetMainStatus("Preparing to sync");
                statusReporter.ShowSyncingIcon();
                LogStatus(" syncnexttime = true");
                // The remote and full-check branches below both require !syncNextTime, so unless
                // the merge check starts a sync, this tick ends by rearming the timer and the next
                // tick takes the branch above.
                syncNextTime = true;
            }
            if (settings.CheckWordFileChangedOnline & settings.AppMergeFiles)
            {
                if (TryProcessLocalChanges())
                {
                    busyBackoff = 0;
                    StartSyncThread();
                    return;
                }
            }
            busyBackoff++;
            // Only reached when busyBackoff was negative before the increment; starting from -2,
            // the next two ticks give -1 and 0 and both hold off, and the tick after that gives 1
            // and runs the checks below.
            if (busyBackoff <= 0)
            {
                LogStatus("PeriodicGDocsCheck no local, changes detected, holdoff, lcc = " + busyBackoff + "as just synced");
                localCheckTimer.Enabled = true;
                localCheckTimer.Start();
                return;
            }
            // With LocalChecksPerRemoteCheck = 5, remote changes are checked on ticks 5, 10, 15
            // and so on, and only after a first sync, with remote checks enabled and no drive sync
            // in progress. The non-short-circuit & evaluates every operand.
            if (((((busyBackoff % settings.LocalChecksPerRemoteCheck) == 0) & !syncNextTime) & (HasSyncedOnce & driveService.RemoteChecksEnabled & !driveService.SyncInProgress)))
            {
                LogStatus("?remote changes?" + busyBackoff);
                // The detail text is saved so that it can be restored after the check; if the
                // check throws, HandleSyncError runs instead and the text is not restored.
                string message = statusReporter.LastDetailText;
                statusReporter.SetDetailsText("Checking for changes on Google");
                try
                {
                    // The legacy change tracker is asked only when the V2 check is disabled or
                    // finds nothing.
                    changesFound = CanCheckRemoteV2();
                    if (!changesFound)
                    {
                        changesFound = driveService.HasRemoteChanges(changeTracker);
                    }
                    statusReporter.SetDetailsText(message);
                }
                catch (Exception ex)
                {
                    HandleSyncError(ex);
                }
                // After an exception changesFound is still false, because neither call returned
                // true, so no sync starts from this branch.
                if (changesFound)
                {
                    busyBackoff = 0;
                    StartSyncThread();
                    return;
                }
            }
            // With LocalChecksPerFullCheck = 12, a sync starts on tick 12 even when nothing was
            // detected, unless an earlier branch on that tick already started one.
            if (((busyBackoff % settings.LocalChecksPerFullCheck) == 0 & !syncNextTime))
            {
                LogStatus(" full sync anyway, 1 per minute," + busyBackoff);
                busyBackoff = 0;
                Fl2HashUnchanged = true;
                StartSyncThread();
                return;
            }
            // Every path that set changesFound to true has returned already, so reaching this line
            // always rearms the timer.
            if (!changesFound)
            {
                LogStatus("PeriodicGDocsCheck no local (or remote) changes detected");
                localCheckTimer.Enabled = true;
                localCheckTimer.Start();
            }
        }
        /// <summary>
        /// A pending RestartFromLogin wins over both pause conditions: it clears itself and
        /// userPaused and lets the tick run even while the settings form is open.
        /// </summary>
        private bool ShouldSkipCheck()
        {
            if (this.RestartFromLogin)
            {
                RestartFromLogin = false;
                LogStatus("CheckSettingsOrAbort, RestartSyncFromLogin");
                userPaused = false;
                return false;
            }
            if (settingsFormOpen)
            {
                LogStatus("CheckSettingsOrAbort, SettingsForm active");
                return true;
            }
            if (userPaused)
            {
                LogStatus("CheckSettingsOrAbort, GeneralPauseAbort active");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets all four check timestamps to the same current time.
        /// </summary>
        private void ResetCheckTimes()
        {
            lastLocalCheck = DateTime.Now;
            lastRemoteCheck = DateTime.Now;
            lastFullCheck = DateTime.Now;
            lastStatusCheck = DateTime.Now;
        }
        /// <summary>
        /// The &amp;&amp; skips the drive service call when the V2 API setting is off.
        /// </summary>
        private bool CanCheckRemoteV2()
        {
            return settings.UseGDriveV2API && driveService.HasRemoteChangesV2();
        }
        /// <summary>
        /// Only sets the status before the first sync, and only in Manual or DayTime mode.
        /// </summary>
        private void LogInitialising()
        {
            if (HasSyncedOnce)
            {
                return;
            }
            if (settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual | settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                statusReporter.SetMainStatus("Initializing Pelmetro");
            }
        }
        /// <summary>
        /// Returns true only on the first call in Manual or DayTime mode. Setting HasSyncedOnce
        /// makes this method and LogInitialising no-ops afterwards, and those modes turn off the
        /// remote checks made by the local-check timer.
        /// </summary>
        private bool InitialiseSyncMode()
        {
            if (HasSyncedOnce)
            {
                return false;
            }
            if (settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual)
            {
                statusReporter.ShowSyncMessage("No sync yet");
                statusReporter.SetDetailsText("Pelmetro initialized OK. Sync timing mode set to Manual. " + "\r\n" + "Click Start to start Sync now.");
                HasSyncedOnce = true;
                driveService.RemoteChecksEnabled = false;
                return true;
            }
            if (settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                statusReporter.ShowSyncMessage("Waiting for once a day sync");
                ScheduleDailySync();
                statusReporter.SetDetailsText("Pelmetro initialized OK. Sync timing mode set to once a day. " + "\r\n" + "next sync due at " + settings.SyncTimeOfDay + "\r\n" + "or click Start to start Sync now.");
                HasSyncedOnce = true;
                driveService.RemoteChecksEnabled = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves SyncTimeOfDay to its next occurrence with seconds dropped and saves it, then arms
        /// the threading timer. Example: now 14:30 with a stored 09:15 gives tomorrow at 09:15 and
        /// a due time of about 18h45m.
        /// </summary>
        private void ScheduleDailySync()
        {
            DateTime now = DateTime.Now;
            DateTime nextSync;
            // The comparison uses the stored value's full time of day including seconds, while the
            // new value always has zero seconds.
            if (now.TimeOfDay > settings.SyncTimeOfDay.TimeOfDay)
            {
                nextSync = DateTime.Now.Date.AddDays(1.0);
                nextSync = new DateTime(nextSync.Year, nextSync.Month, nextSync.Day, settings.SyncTimeOfDay.Hour, settings.SyncTimeOfDay.Minute, 0);
                settings.SyncTimeOfDay = nextSync;
                settings.SaveSettings();
            }
            else
            {
                nextSync = new DateTime(now.Year, now.Month, now.Day, settings.SyncTimeOfDay.Hour, settings.SyncTimeOfDay.Minute, 0);
                settings.SyncTimeOfDay = nextSync;
                settings.SaveSettings();
            }
            TimeSpan dueTime = nextSync - now;
            // Today's candidate can fall before now: stored 09:15:40 and now 09:15:20 give
            // 09:15:00 and a due time of -20 s. That case is replaced by two minutes, which also
            // keeps a negative due time out of Timer.Change.
            if (dueTime.TotalSeconds < 1)
            {
                dueTime = TimeSpan.FromMinutes(2.0);
            }
            // The timer is created once, and later calls only reschedule it through Change. After
            // the first firing it repeats every TimedSyncHourInterval hours.
            if (timedSyncTimer == null)
            {
                TimerCallback callback = new TimerCallback(OnDailyTimerFired);
                timedSyncTimer = new System.Threading.Timer(callback, null, dueTime, TimeSpan.FromHours(settings.TimedSyncHourInterval));
                LogStatus("GDocsOnceADayTimer 2 initialised. SyncDueTime=" + dueTime + ", period=" + TimeSpan.FromHours(settings.TimedSyncHourInterval));
            }
            timedSyncTimer.Change(dueTime, TimeSpan.FromHours(settings.TimedSyncHourInterval));
            LogStatus(string.Concat(new object[]
            {
                "GDocsOnceADayTimer 2 set to ", nextSync.ToLongTimeString(), ", period=", TimeSpan.FromHours((double)settings.TimedSyncHourInterval)
            }));
        }
        /// <summary>
        /// Runs on a thread-pool thread. A firing while the action loop is busy is only logged and
        /// not queued, so the next attempt comes from the timer's period.
        /// </summary>
        public void OnDailyTimerFired(object state)
        {
            LogStatus("Starting Sync from Timer 2 at: " + DateTime.Now);
            if (!ActionLoopRunning)
            {
                statusReporter.SuspendSync();
                return;
            }
            LogStatus("Sync not started as still busy");
        }
        /// <summary>
        /// The Elapsed handler is attached only when the timer is created, so repeated calls never
        /// add a second handler; a running timer is left as it is.
        /// </summary>
        private void StartDailyTimer()
        {
            if (dailyTimer == null)
            {
                dailyTimer = new System.Timers.Timer(60000.0);
                dailyTimer.Interval = 60000.0;
                dailyTimer.Elapsed += OnDailyTimerElapsed;
                dailyTimer.Enabled = false;
                LogStatus("GDocsOnceADayTimer initialised");
            }
            if (!dailyTimer.Enabled)
            {
                dailyTimer.Enabled = true;
                dailyTimer.Start();
                return;
            }
            LogStatus("StartGDocsOnceADayTimer: timer is already running");
        }
        /// <summary>
        /// Ticks every 60 s and matches when the clock is within 70 s of SyncTimeOfDay, a window
        /// about 140 s wide. The timer is disabled on the first match, so one window starts at most
        /// one sync. The comparison includes the date, so it matches only on the day stored in
        /// SyncTimeOfDay.
        /// </summary>
        private void OnDailyTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (CompareSeconds(DateTime.Now, settings.SyncTimeOfDay, 70) == 0)
            {
                dailyTimer.Enabled = false;
                dailyTimer.Stop();
                LogStatus("Starting Sync from Timer at: " + DateTime.Now);
                statusReporter.SuspendSync();
            }
        }
        /// <summary>
        /// Returns 0 within the tolerance, otherwise 1 when second is later and -1 when it is
        /// earlier. The cast truncates toward zero, so 69.9 s becomes 69 and counts as a match with
        /// tolerance 70; first 10:00:00 and second 10:01:30 give 90, which returns 1.
        /// </summary>
        private static int CompareSeconds(DateTime first, DateTime second, int toleranceSeconds)
        {
            long num = (long)(second - first).TotalSeconds;
            if (Math.Abs(num) < toleranceSeconds)
            {
                return 0;
            }
            return Math.Sign(num);
        }
        /// <summary>
        /// Starts the configured program without waiting for it, and only when its path is set. A
        /// launch failure is reported, not thrown.
        /// </summary>
        internal void RunAfterSyncApp()
        {
            if (settings.RunAppAfterSync)
            {
                try
                {
                    if (!string.IsNullOrEmpty(settings.AfterSyncFullExePathToRun))
                    {
                        Process process = Process.Start(settings.AfterSyncFullExePathToRun, settings.AfterSyncArguments);
                    }
                    return;
                }
                catch (Exception ex)
                {
                    ReportError(1, ex, "RunAppAfterSync: Could not run " + settings.AfterSyncFullExePathToRun + " ,arguments=" + settings.AfterSyncArguments);
                    return;
                }
            }
        }
        /// <summary>
        /// Process.Start on a URL relies on the shell's association; on a Win32Exception it falls
        /// back to IExplore.exe, and an exception from that fallback is not caught here.
        /// </summary>
        internal void OpenUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception)
            {
                Process.Start("IExplore.exe", url);
            }
        }
        /// <summary>
        /// Each step except RegisterHotkey is shown catching its own exceptions, so one failed step
        /// does not stop the later ones. The outer catch covers anything that still escapes.
        /// </summary>
        internal void FillInRegistrySettings()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                SetOpenKeys();
                SetStartupKey();
                SetRightClickKeys();
                CreateDesktopShortcut(settings.SearchPath1);
                RegisterHotkey();
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "FillInRegistrySettings. Problem setting registry keys");
            }
        }
        internal void SetOpenKeys()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                // The configured extensions are stored without a leading dot, which is added here.
                foreach (string current in settings.MSandOOShellExtensions)
                {
                    fileUtils.RegisterFileType("." + current, settings.DefaultOfficeSuite, "Pelmetro.Office");
                }
                fileUtils.RegisterFileType(".pdf", settings.DefaultPdfViewer, "Pelmetro.pdf");
                fileUtils.RegisterFileTypeWithIcon(".gdoc", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gdoc", -123);
                fileUtils.RegisterFileTypeWithIcon(".gdraw", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gdraw", -124);
                fileUtils.RegisterFileTypeWithIcon(".gform", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gform", -125);
                fileUtils.RegisterFileTypeWithIcon(".gsheet", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gsheet", -126);
                fileUtils.RegisterFileTypeWithIcon(".gslides", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gslides", -127);
                fileUtils.RegisterFileTypeWithIcon(".gmap", settings.OpenGDocsFormatInPelmetro, "GoogleDrive.gslides", -128);
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "SetOpenKeys: Problem setting registry keys");
            }
        }
        /// <summary>
        /// For each Office extension and .pdf, removes the registration made under the program's
        /// own name and then restores the previous handler. The Google Drive types registered in
        /// SetOpenKeys are left untouched.
        /// </summary>
        private void UnregisterAllOpenContexts()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                foreach (string extension in settings.MSandOOShellExtensions)
                {
                    fileUtils.RegisterFileType("." + extension, false, "Pelmetro.Office");
                    fileUtils.RestorePreviousHandler("." + extension);
                }
                fileUtils.RegisterFileType(".pdf", false, "Pelmetro.pdf");
                fileUtils.RestorePreviousHandler(".pdf");
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "UnregisterAllOpenContexts: Problem clearing registry keys");
            }
        }
        /// <summary>
        /// Adds or removes the startup entry to match StartWithWindows; a failure is reported at
        /// level 0 and the setting is ignored.
        /// </summary>
        internal void SetStartupKey()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                if (settings.StartWithWindows)
                {
                    fileUtils.AddToStartup();
                    return;
                }
                fileUtils.RemoveFromStartup();
            }
            catch (Exception ex)
            {
                ReportError(0, ex, "Error setting startup registry key, ignoring setting. ");
            }
        }
        /// <summary>
        /// Three independent settings each add or remove their own verbs. RemoveDocsShellEntries
        /// runs in both branches, and when enabling it runs before the verbs are registered.
        /// </summary>
        internal void SetRightClickKeys()
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                if (settings.RightClickInExplorer)
                {
                    fileUtils.RemoveDocsShellEntries();
                    fileUtils.RegisterViewVerb();
                    fileUtils.RegisterUploadVerb();
                    fileUtils.RegisterEncryptVerb();
                }
                else
                {
                    fileUtils.UnregisterViewVerb();
                    fileUtils.UnregisterUploadVerb();
                    fileUtils.RemoveDocsShellEntries();
                    fileUtils.UnregisterEncryptVerb();
                }
                if (settings.EnableSharing)
                {
                    fileUtils.RegisterShareVerb();
                }
                else
                {
                    fileUtils.UnregisterShareVerb();
                }
                if (settings.RightClickFolderPlaylistOption)
                {
                    fileUtils.RegisterPlaylistVerb();
                }
                else
                {
                    fileUtils.UnregisterPlaylistVerb();
                }
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "SetRightClickKeys: registry error");
            }
        }
        /// <summary>
        /// Matches by substring, not equality: ".docx" counts as an Office file when the list holds
        /// "doc". Any exception is treated as not an Office file.
        /// </summary>
        internal bool IsOfficeFile(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    return false;
                }
                string extension = Alphaleonis.Win32.Filesystem.Path.GetExtension(filePath);
                string[] officeExtensions = settings.MSOfficeAndMiscExtensions;
                foreach (string officeExtension in officeExtensions)
                {
                    if (extension.Contains(officeExtension))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        internal void CreateDesktopShortcut(string targetPath)
        {
            if (AccountStatus == "different_user")
            {
                return;
            }
            try
            {
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                if (!desktopPath.Contains("Desktop"))
                {
                    return;
                }
                int desktopIndex = desktopPath.IndexOf("Desktop");
                string linksPath = desktopPath.Remove(desktopIndex) + "Links\\";
                CreateShortcut(linksPath, targetPath, !settings.ShowInFavourites);
                CreateShortcut(desktopPath + "\\", targetPath, !settings.CreateDesktopShortCut);
            }
            catch (Exception ex)
            {
                ReportError(0, ex, "Error creating desktop shortcut");
            }
        }
        private void CreateShortcut(string shortcutFolder, string targetPath, bool remove)
        {
        }
        internal void RegisterOpenContext(string extension, string arguments, string progId)
        {
        }
        /// <summary>
        /// If the letter already maps to SearchPath1, the method only records that mapping and
        /// returns true. Otherwise it unmaps any mapping it recorded earlier and, when map is true,
        /// maps the letter only if it is free. The letter check ignores case. It returns false when
        /// the letter is in use or an exception occurs.
        /// </summary>
        internal bool EnsureDriveMapped(bool map)
        {
            try
            {
                if (driveMapper == null)
                {
                    driveMapper = new NetworkDriveMapper();
                }
                if (map & NetworkDriveMapper.GetMappedPath(settings.MapDriveLetter + ":") == settings.SearchPath1)
                {
                    driveMapper.DriveLetter = settings.MapDriveLetter;
                    driveMapper.MappedPath = settings.SearchPath1;
                    return true;
                }
                if (!string.IsNullOrEmpty(driveMapper.DriveLetter))
                {
                    NetworkDriveMapper.UnmapDrive(driveMapper.DriveLetter + ":", driveMapper.MappedPath);
                    driveMapper.DriveLetter = "";
                    driveMapper.MappedPath = "";
                }
                if (!map)
                {
                    return true;
                }
                driveMapper.RefreshAvailableDrives();
                bool letterAvailable = false;
                string[] availableLetters = driveMapper.AvailableDriveLetters;
                foreach (string letter in availableLetters)
                {
                    if (letter.ToUpper() == settings.MapDriveLetter.ToUpper())
                    {
                        letterAvailable = true;
                        break;
                    }
                }
                if (!letterAvailable)
                {
                    LogStatus("Could not map drive " + settings.MapDriveLetter.ToUpper() + ": as the drive letter is already in use");
                    return false;
                }
                string mapResult = NetworkDriveMapper.MapDrive(settings.MapDriveLetter.ToUpper() + ":", settings.SearchPath1);
                driveMapper.DriveLetter = settings.MapDriveLetter.ToUpper();
                driveMapper.MappedPath = settings.SearchPath1;
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "Error during drive letter mapping");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Passing false only removes the mapping recorded by EnsureDriveMapped.
        /// </summary>
        internal void RemapDrive()
        {
            bool mapped = EnsureDriveMapped(false);
        }
        /// <summary>
        /// A failed lookup is reported and returns the fallback of DateTime.MinValue plus 2010
        /// years, the same value the method starts from.
        /// </summary>
        internal DateTime GetFileWriteTime(string filePath)
        {
            DateTime writeTime = default(DateTime);
            DateTime minValue = DateTime.MinValue;
            writeTime = minValue.AddYears(2010);
            try
            {
                writeTime = Alphaleonis.Win32.Filesystem.File.GetLastWriteTime(filePath);
            }
            catch (Exception ex)
            {
                ReportError(0, ex, "File " + filePath + " has an invalid time");
                minValue = DateTime.MinValue;
                writeTime = minValue.AddYears(2010);
            }
            return writeTime;
        }
    }
}
