using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using LocalFileListGen;
using System.Reflection;
using Microsoft.Win32;
using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.Contacts;
using Google.GData.Documents;
using Pelmetro;

namespace PelmeTro
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        internal bool ValidateDataFolder(string path)
        {
            // Catches drive roots such as "C:\".
            if (path.EndsWith(":\\"))
            {
                System.Windows.Forms.DialogResult rootResult = System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs the root folder on a drive. Pelmetro does not support entire drive syncing yet.\r\nPlease select a valid folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            // Informational only. A Dropbox path is still accepted.
            if (path.ToLower().Contains("dropbox"))
            {
                System.Windows.Forms.DialogResult dropboxResult = System.Windows.Forms.MessageBox.Show("The path you entered: " + path + " may also be being used by Dropbox.\r\nPelmetro works fine along with Dropbox. \r\nIf you are running Dropbox as Administrator, then you may also need to run Pelmetro as Administrator, to see all Dropbox changes to the folder.", "Possible Dropbox Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                // not a failure, only a possible one, so don't return false
            }
            string systemFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System).ToLower();
            // Case-insensitive exact match, so subfolders of the System folder pass.
            if (path.ToLower() == systemFolder)
            {
                System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs the System folder on a drive. Pelmetro does not support System syncing or imaging yet.\r\nPlease select another folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (path.Contains(settings.MapDriveLetter + ":\\") & settings.MapDrive)
            {
                System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs on the mapped Pelmetro network drive.\r\nPlease select another folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        internal void SetDataFolder()
        {
            if (!(ValidateDataFolder(this.dataFolderPath)))
            {
                this.ReportError(9, new System.Exception("Invalid path specified"), "Cannot set up the path " + this.dataFolderPath + " using default instead");
            }
            else {
                string rawPath = this.dataFolderPath;
                // Strips surrounding quotes and adds a trailing backslash. For example,
                // "\"D:\Sync\"" becomes "D:\Sync\".
                string trimmedStart = rawPath.TrimStart(new char[] { '\"' });
                string folder = trimmedStart.TrimEnd(new char[] { '\"' });
                if (! folder.EndsWith("\\"))
                {
                    folder += "\\";
                }
                // SearchPath1 and the dependent setup change only if the new path is accepted.
                // Settings are saved last, after the shortcut and drive mapping.
                if (settings.TrySetSearchPath(folder))
                {
                    settings.SearchPath1 = folder;
                    settings.EnsureBackupPaths(folder);
                    this.CreateDesktopShortcut(settings.SearchPath1);
                    this.EnsureDriveMapped(settings.MapDrive);
                    settings.SaveSettings();
                }
                else
                {
                    this.ReportError(9, new System.Exception("-syncfolder Invalid Data Folder"), "The path you entered: " + folder + "\r\nIs not a valid path, or you do not have permission to access it, or it is on an unmapped network drive.\r\nUsing default instead");
                }
            }
        }
        
        internal void ShowQuotaUsage()
        {
            // Requiring a total above 1 avoids dividing by zero. For example, 5 GB used of 15 GB
            // shows "33.3% of 15 GB used".
            if (this.driveService.QuotaInfo.Succeeded & this.driveService.QuotaInfo.QuotaBytesTotal > 1)
            {
                Double usedPercent = 100.0 * ((Double)(this.driveService.QuotaInfo.QuotaBytesUsed) / (Double)this.driveService.QuotaInfo.QuotaBytesTotal);
                string usedPercentText = String.Format("{0:#0.#}%", usedPercent);
                string totalText = this.FormatByteSize(this.driveService.QuotaInfo.QuotaBytesTotal);
                string usage = usedPercentText + " of " + totalText + " used";
                this.LogStatus(usage);
                this.ShowStatus(usage, true);
                string trashText = this.FormatByteSize(this.driveService.QuotaInfo.QuotaBytesUsedInTrash);
                Double trashPercent = 100.0 * ((Double)(this.driveService.QuotaInfo.QuotaBytesUsedInTrash) / (Double)this.driveService.QuotaInfo.QuotaBytesTotal);
                string trashPercentText = String.Format("{0:#0.#}%", trashPercent); ;
                this.LogStatus("Trash used is " + trashPercentText + " (" + trashText + ")");
                long freeBytes = this.driveService.QuotaInfo.QuotaBytesTotal - this.driveService.QuotaInfo.QuotaBytesUsed;
                this.LogStatus("Space free = " + FormatByteSize(freeBytes));
            }
            else {
                this.ShowStatus("No Quota Info", (bool)(false));
                this.LogStatus("No Quota Info");
            }
        }
        
        internal string GetQuotaSummary()
        {
            if (this.driveService.QuotaInfo.Succeeded & this.driveService.QuotaInfo.QuotaBytesTotal > 1)
            {
                Double usedPercent = 100.0 * ((Double)(this.driveService.QuotaInfo.QuotaBytesUsed) / (Double)this.driveService.QuotaInfo.QuotaBytesTotal);
                string usedPercentText = String.Format("{0:#0.#}%", usedPercent);
                string totalText = this.FormatByteSize(this.driveService.QuotaInfo.QuotaBytesTotal);
                string usage = usedPercentText + " of " + totalText + " used";
                return usage;
            }
            else {
                return "";
            }
        }
        public string FormatByteSize(long byteCount)
        {
            //This method converts (eg) bytes into KB/MB/GB etc
            string[] units = { "TB", "GB", "MB", "kB", "bytes" }; 
            // Starts at 1024^4 (TB) and divides by 1024 for each smaller unit. For example, 1536
            // gives "1.5 kB" and 5 gives "5 bytes".
            long divisor = (long)Math.Pow(1024, units.Length - 1);
            foreach (string unit in units)
            {
                if (byteCount >= divisor)
                {
                    return String.Format("{0:##.#} {1}", decimal.Divide(byteCount, divisor), unit);
                }
                divisor = divisor / 1024;
            }
            // Reached only for zero or negative counts, so a negative free space shows as "0
            // bytes".
            return "0 bytes";
        }
        internal bool CheckStorageSpace()
        {
            if (this.driveService.QuotaInfo.Succeeded & this.driveService.QuotaInfo.QuotaBytesTotal > 1)
            {
                // free space left
                long freeBytes = this.driveService.QuotaInfo.QuotaBytesTotal - this.driveService.QuotaInfo.UsedBytesDrive - this.driveService.QuotaInfo.UsedBytesMail - this.driveService.QuotaInfo.UsedBytesPhotos;
                // QuotaIncrement is the number of bytes selected to upload. It is compared against
                // what is left.
                if (freeBytes < QuotaIncrement)
                {
                    NotificationContext notification = new NotificationContext();
                    notification.Host = this;
                    notification.Message = "You may exceed your storage space quota on Google (Drive + GMail + Photos) if you continue with this sync.\r\n(" + FormatByteSize(QuotaIncrement) + " selected to upload, only " + FormatByteSize(freeBytes) + " free)";
                    string prompt = "\r\nClick OK to sync anyway and ignore space warnings, or Cancel to pause sync and get more space.";
                    notification.Title = "Storage Space Warning";
                    // Once the user clicks OK, ignoreSpaceWarnings stays set, and later calls
                    // return true without asking.
                    if (!ignoreSpaceWarnings)
                    {
                        this.BringToFront();
                        this.Activate();
                        if (System.Windows.Forms.MessageBox.Show(notification.Message + prompt, notification.Title, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            this.Hide();
                            statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(notification.ShowNotification));
                            return false; // dont sync 
                        }
                        else {
                            this.ignoreSpaceWarnings = true;
                            LogStatus("User chose to ignore free space warnings");
                            statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(notification.LogIgnoredNotification));
                        }
                    }
                }
            }
            // Also true when quota info is missing or failed, so sync is never blocked without
            // data.
            return true; // enough space, or the user chose to sync anyway
        }
        internal int ComputeItemQuotaStatus()
        {
            return ComputeItemQuotaStatus(0, 0);
        }
        internal int ComputeItemQuotaStatus(int addedItems, int batchSize)
        {
             /* quotaStatus values:
              0 = no item limit, or under the item limit
              8 = getting close to the item limit (over 80%)
              1 = over the item limit
              */
            int totalItems = FileList.DocFileInfo.Count + addedItems;
            // The warning starts above 80% of the limit, rounded to a whole item count. For
            // example, a limit of 1000 gives 800, so 801 items give 8 and 1001 give 1. Exactly
            // 1000 still gives 8, since only going over counts as exceeded.
            float warnLevel = ((float)(0.8) * this.itemLimit);
            int warnItems = Convert.ToInt32(warnLevel);
            int status = 0;
            if (!(itemLimitEnabled))
            {
                status = 0; // no item limit in use
            }
            else if (itemLimit == -1)
            {
                status = 0;
            }
            else if (totalItems > itemLimit)
            {
                status = 1;
            } // item limit exceeded
            else if (totalItems > warnItems)
            {
                status = 8; // getting close to the item limit - over 80% full
            }
            // Stored for CheckTrialQuotaNotices, which reads quotaStatus rather than calling this
            // again.
            quotaStatus = status;
            // StopThreshold is only set when the quota is enforced and exceeded. It is never reset
            // here.
            if (this.driveService.QuotaEnforced & status == 1)
            {
                StopThreshold = 8; // set exceed value if exceeded
            }
            return status;
        }
        
        private void CheckTrialQuotaNotices()
        {
            if (this.editionName.Contains("trial"))
            {
                if (this.driveService.QuotaEnforced & quotaStatus == 1 & settings.QExceedDlgShwn == false)
                {
                    // QCloseDlgShwn is set too, so the "close to quota" notice never follows the
                    // "exceeded" one. The flags are saved before the message shows, so each notice
                    // appears once.
                    settings.QExceedDlgShwn = true; settings.QCloseDlgShwn = true; settings.SaveSettings();
                    trayIcon.ShowBalloonTip(settings.TooltipBalloonTime, "Pelmetro", "over file quota", ToolTipIcon.Info);
                    ShowQuotaMessage("You have exceeded your syncing quota of " + itemLimit + " files");
                }
                else if (this.driveService.QuotaEnforced & quotaStatus == 8 & settings.QCloseDlgShwn == false)
                {
                    trayIcon.ShowBalloonTip(settings.TooltipBalloonTime, "Pelmetro", "close to file quota", ToolTipIcon.Info);
                    settings.QCloseDlgShwn = true;
                    settings.SaveSettings();
                    ShowQuotaMessage("You may soon exceed your syncing quota of " + itemLimit + " files");
                }
            }
        }
        private void ShowQuotaMessage(string detail)
        {
            QuotaMessage message = new QuotaMessage();
            message.Host = this;
            message.Detail = detail;
            // Runs on the UI thread and blocks the caller until ShowSubWindow returns.
            object result = this.Invoke(new System.Windows.Forms.MethodInvoker(message.ShowSubWindow));
        }
        internal void CheckServerOverloadNotice()
        {
            if (this.editionName.Contains("trial"))
            {
                // Trial only, and shown once ever because of ShownSrvOL.
                if (serverErrorCount > 100 & settings.ShownSrvOL == false)
                {
                    this.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowQuotaWarningBalloon));
                    settings.ShownSrvOL = true;
                    settings.SaveSettings();
                }
            }
        }
        internal void CheckPopUpReminder()
        {
            if (this.editionName.Contains("trial"))
            {
                if (serverErrorCount > 10)
                {
                    // The counter goes up on every call with more than 10 server errors. The popup
                    // shows only when it is 0, 11 or 22, so it appears at most three times.
                    if ((settings.QPopUpShown % 11 == 0) & settings.QPopUpShown < 25)
                    { // Show only now and then - to try not to annoy users too much
                        object result = this.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowQuotaExceededBalloon));
                    }
                    settings.QPopUpShown = settings.QPopUpShown + 1;
                    settings.SaveSettings();
                }
            }
        }
        internal bool ConfirmOnUiThread()
        {
            ConfirmationResult confirmation = new ConfirmationResult();
            confirmation.Host = this;
            confirmation.Flag = false;
            // Invoke is synchronous, so Flag has already been set by CaptureFlag on the UI thread
            // when it is read.
            object result = this.Invoke(new System.Windows.Forms.MethodInvoker(confirmation.CaptureFlag));
            return confirmation.Flag;
        }

        bool CheckUpdateSchedule() // messaging and forced auto update
        {
            // -11 marks the first run. Next(4) gives 0 to 3, so the schedule is pushed back by up
            // to three days.
            if (randomDayOffset == -11) // first app run
            { // user gets a grace delay of 0-3 days
                System.Random random = new System.Random();
                randomDayOffset = random.Next(4);
                versionCheckDate = versionCheckDate.AddDays(randomDayOffset);
            }
            // The oldest window is tested first because the windows overlap. More than 14 days
            // past the check date forces the dialog, 0 to 14 days nags, and up to 2 days before it
            // only checks for updates quietly. Returns true whenever one of these acts.
            if (System.DateTime.Now > versionCheckDate.AddDays(14)) // big popup and forced auto update after 2 weeks
            {
                ShowVersionTooOldDialog(); return true; 
            } 
            else if (System.DateTime.Now > versionCheckDate.AddDays(0))
            {
                NotifyVersionGettingOld(); return true;
            } 
            else if (System.DateTime.Now > versionCheckDate.AddDays(-2))
            {
                updater.ForceCheckForUpdate(); return true;
            }
            return false;
        }

        internal bool CheckVersionExpiry(int age) // messaging and forced auto update
        {
            int yearOffset = 6;
            int one = 1;
            System.DateTime cutoffDate = new System.DateTime(2010 + yearOffset + one + one + 1 + one + 1, 12, 16);
            // Before the cutoff date this always returns false, whatever the age.
            if (System.DateTime.Now < cutoffDate) return false; // forced updates only happen after the cutoff date
            // Integer division means an age of 62 or more forces the update dialog, since 61 / 2
            // is 30. Ages 3 to 61 only nag, and they return false.
            if ((age / 2) > 30) { ShowVersionTooOldDialog(); return true; }
            else if (age > 2) { NotifyVersionGettingOld(); } 
            return false;
        }

        void ShowVersionTooOldDialog() // forced upgrade prompt
        {
            this.Activate();
            if (System.Windows.Forms.MessageBox.Show("This version of Pelmetro is too old to work well with the new Google Drive." +
                 "You should update to a newer version for bug fixes and new feaures.\r\nClick 'OK' to automatically update now." +
                 "\r\nYou can also update by selecting 'Update Pelmetro' from the Windows Start menu, or by downloading the latest " +
                 "version of Pelmetro from www.driveapp.example", "Pelmetro Version Too Old", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Cancel)
            {
                object result = statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowRegistrationWindow));
            }
            else {
                bool updateStarted = this.updater.ForceCheckForUpdate();
                object result = statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(this.ResetAndShowRegistration));
            }
            return;
        }
        
        void NotifyVersionGettingOld()
        {
            // Throttles this prompt to once every two days. The time is recorded after the dialog
            // whatever the user chose.
            if (System.DateTime.Now < this.lastUpdatePromptTime.AddDays(2)) return;
            this.Activate();
            // The sound and balloon are best effort. A failure there must not stop the dialog.
            try { System.Media.SystemSounds.Question.Play(); 
                this.trayIcon.ShowBalloonTip(12000, "Pelmetro needs an update", "This version of Pelmetro is getting old, \r\nand needs an update soon.", System.Windows.Forms.ToolTipIcon.Info);
            } catch { }
            if (TimedMessageBox.Show("This version of Pelmetro is getting old. Google has just updated Google Drive, some features may no longer work " +
                 "unless Pelmetro is updated. You should update to a newer version for bug fixes and new feaures.\r\n" +
                 "Click 'OK' to automatically update now." +
                 "\r\n" +
                 "You can also update by selecting 'Update Pelmetro' from the Windows Start menu, or by downloading the latest " +
                 "version of Pelmetro from www.driveapp.example" +
                 "\r\n\r\n(this dialog box will close in 1 minute and Pelmetro will resume)", "Pelmetro Version Getting Old", 60000, MessageBoxButtons.OKCancel, System.Windows.Forms.DialogResult.None) != System.Windows.Forms.DialogResult.Cancel)
            {
                this.updater.ForceCheckForUpdate();
                object result = statusReporter.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowRegistrationFresh));
            }
            this.lastUpdatePromptTime = DateTime.Now;
        }

        internal string GetAppVersion()
        {
            System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return versionInfo.FileMajorPart + "." + versionInfo.FileMinorPart;
        }
        private void DeleteLegacyFiles()
        {
            #region Delete garbage files
            // Each delete has its own try, so one failure does not skip the other.
            try
            {
                 Alphaleonis.Win32.Filesystem.File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\appsettings.xml");
            }
            catch { }
            try
            {
                 Alphaleonis.Win32.Filesystem.File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\error_logfile.txt");
            }
            catch { }
            #endregion
        }

        internal void LogElapsedTime(string label)
        {
            System.DateTime now = System.DateTime.Now;
            // Ticks are 100 ns, so 10^7 make a second. For example, 25,000,000 ticks log as 2.5.
            float elapsedSeconds = (now.Ticks - (lastTimerTick.Ticks)) / (float)(Math.Pow(10, 7));
            // A zero interval is not logged.
            if (elapsedSeconds != 0) { LogStatus("timer:" + label + ",d=" + elapsedSeconds); }
            lastTimerTick = System.DateTime.Now;
        }

        internal void ShowDebugLogAndExit()
        {
            // Does nothing unless DebugMode is set.
            if (DebugMode)
            { 
                System.Windows.Forms.MessageBox.Show("Pelmetro will now show the error log and then quit.", "Special debug message");
                System.Diagnostics.Process process = System.Diagnostics.Process.Start("notepad.exe", settings.EventFileName);
                System.Threading.Thread.Sleep(1101); System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(1101);
                this.Close(); Application.Exit();
            }
        }

        internal string EscapeNonAscii(string text)
        {
            string escaped = "";
            for (int index = 0; index < text.Length; index++)
            {
                if ((int)(text[index]) < 128) escaped = escaped + text[index].ToString();
                else {
                    string escapeSequence = string.Format("\\u{0:x4}", ((ushort)(text[index])));
                    escaped = escaped + escapeSequence;
                }
            }
            return escaped;
        }

        internal string UnescapeAmpersands(string text)
        {
            // The order matters: "&amp;amp;" must be replaced first. In the other order,
            // "&amp;amp;" would become "&amp;" and stay that way.
            return text.Replace("&amp;amp;", "&").Replace("&amp;", "&");
        }
        internal bool CanSyncItem(DocFileEntry entry)
        {
            if (settings.SyncSharedWithMe)
            {
                return true;
            }
            else
            {
                // When shared items are excluded, only entries owned by the user sync.
                return entry.OwnedByMe;
            }

        }
        internal void AdjustChecksPerFullCheck(int localItemCount)
        {
            //localItemCount is number of local items
            if (settings.CurrentSyncType == SyncType.SyncToLocal)
            {
                // The thresholds are tested in ascending order so the largest one that matches
                // wins. For example, 4000 items give 48. Counts of 1000 or below leave the setting
                // unchanged, except exactly 10.
                if (localItemCount > 1000)
                {
                    settings.LocalChecksPerFullCheck = 20; // Slow Down Local Checking, network usage and delays unnoticeable
                }
                if (localItemCount > 3000)
                {
                    settings.LocalChecksPerFullCheck = 48;
                }
                if (localItemCount > 6000)
                {
                    settings.LocalChecksPerFullCheck = 96;
                }
                if (localItemCount == 10)
                {
                    settings.LocalChecksPerFullCheck = 5;
                }
            }
        }

        internal string GetItemProgressSuffix(int itemNumber)
        {
            string suffix = "";
            int totalItems = 1;
            // A list with 0 or 1 entries counts as unpopulated. The total then stays 1 and the
            // "(item N)" form is used.
            if (cachedSnapshot.DocFileInfo.Count > 1) // Only use the count if the list is actually populated
                totalItems = cachedSnapshot.DocFileInfo.Count;
            else if (ResultFileList.DocFileInfo.Count > 1)
                totalItems = ResultFileList.DocFileInfo.Count;
            
            // Small lists, and item numbers beyond the total, show a count instead of a
            // percentage.
            if (totalItems < 200 | itemNumber > totalItems)
            { 
                suffix = " (item " + itemNumber + ")";
            } 
            else {
                // Truncated, not rounded. For example, item 50 of 400 gives " (12%)".
                int percent = (int)(100.0 * (float)itemNumber / (float)totalItems);
                
                // Only a negative item number can reach this, because larger numbers took the
                // branch above.
                if (percent > 200 | percent < 0)
                { 
                    suffix = " "; 
                } 
                else { 
                    suffix = " (" + percent + "%)"; }
            }
            return suffix;
        }
            
        /// <summary>
        /// Get string value between [first] a and [last] b.
        /// </summary>
        internal string ExtractBetween(string text, string start, string end)
        {
            if (text.Contains(start) && text.Contains(end))
            {
                int startIndex = text.IndexOf(start, 0) + start.Length;
                // The end marker is searched only after the first start marker.
                int endIndex = text.IndexOf(end, startIndex);
                return text.Substring(startIndex, endIndex - startIndex);
            }
            return "";
        }
        /// <summary>
        /// Get string value after [first] a.
        /// </summary>
        internal string ExtractAfter(string text, string start)
        {
            if (text.Contains(start))
            {
                // Everything after the first match. For example, ("key=val", "=") gives "val".
                int startIndex = text.IndexOf(start, 0) + start.Length;
                return text.Substring(startIndex);
            }
            return "";
        }
        /// <summary>
        /// Get string value before [last] b.
        /// </summary>
        internal string ExtractBeforeLast(string text, string end)
        {
            // Unlike the two methods above, this returns the whole text when the marker is absent.
            // For example, ("a.b.c", ".") gives "a.b".
            if (text.Contains(end))
            {
                int endIndex = text.LastIndexOf(end);
                return text.Substring(0, endIndex);
            }
            return text;
        }

        
    }
}
