/*
 * Validates and applies the user's data folder, reports cloud storage quota, and checks item and
 * space limits before a sync, alongside a few string and progress-text helpers. SetDataFolder
 * calls ValidateDataFolder on the quote-trimmed path before normalising it and passing it to
 * settings. The quota methods read driveService.QuotaInfo and use it only when it succeeded and
 * reports more than one byte in total. CheckStorageSpace keeps the ignoreSpaceWarnings flag so
 * that one OK stops later prompts. ComputeItemQuotaStatus writes quotaStatus and may raise
 * StopThreshold.
 */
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
        /// <summary>
        /// Returns false for a drive root such as "D:\", for an exact case-insensitive match with
        /// the System folder, or for a path containing the mapped drive's root while mapping is on.
        /// A path containing "dropbox" only shows an information box and still passes. A subfolder
        /// of the System folder is not an exact match, so it passes.
        /// </summary>
        internal bool ValidateDataFolder(string path)
        {
            if (path.EndsWith(":\\"))
            {
                System.Windows.Forms.DialogResult rootResult = System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs the root folder on a drive. Pelmetro does not support entire drive syncing yet.\r\nPlease select a valid folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            if (path.ToLower().Contains("dropbox"))
            {
                System.Windows.Forms.DialogResult dropboxResult = System.Windows.Forms.MessageBox.Show("The path you entered: " + path + " may also be being used by Dropbox.\r\nPelmetro works fine along with Dropbox. \r\nIf you are running Dropbox as Administrator, then you may also need to run Pelmetro as Administrator, to see all Dropbox changes to the folder.", "Possible Dropbox Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                // not a failure, only a possible one, so don't return false
            }
            string systemFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System).ToLower();
            if (path.ToLower() == systemFolder)
            {
                System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs the System folder on a drive. Pelmetro does not support System syncing or imaging yet.\r\nPlease select another folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            // Both operands of the non-short-circuit & are evaluated, and the result is the same
            // as with &&. The letter check matches anywhere in the path, so with letter P any path
            // containing "P:\" is rejected.
            if (path.Contains(settings.MapDriveLetter + ":\\") & settings.MapDrive)
            {
                System.Windows.Forms.MessageBox.Show("The path you entered: " + path + "\r\nIs on the mapped Pelmetro network drive.\r\nPlease select another folder.", "Invalid Data Folder", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        internal void SetDataFolder()
        {
            // Validation sees the path without surrounding double quotes, as a quoted command-line
            // argument would have them. On failure only error 9 is reported, and the stored
            // settings are left unchanged.
            if (!(ValidateDataFolder(this.dataFolderPath.Trim(new char[] { '\"' }))))
            {
                this.ReportError(9, new System.Exception("Invalid path specified"), "Cannot set up the path " + this.dataFolderPath + " using default instead");
            }
            else {
                string rawPath = this.dataFolderPath;
                // Quotes are stripped from each end separately. Example: "\"C:\Data\"" becomes
                // C:\Data and then C:\Data\ below.
                string trimmedStart = rawPath.TrimStart(new char[] { '\"' });
                string folder = trimmedStart.TrimEnd(new char[] { '\"' });
                // Ensures exactly one trailing separator is added when missing: C:\Data becomes
                // C:\Data\, while C:\Data\ is kept as is.
                if (! folder.EndsWith("\\"))
                {
                    folder += "\\";
                }
                // Settings are changed only if TrySetSearchPath accepts the folder. SaveSettings
                // runs last so the stored settings include the backup paths and drive-mapping
                // state set before it.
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
            // The total must exceed 1 so the divisions below never divide by zero. Example: 5 GB
            // used of 15 GB gives 33.3%.
            if (this.driveService.QuotaInfo.Succeeded & this.driveService.QuotaInfo.QuotaBytesTotal > 1)
            {
                Double usedPercent = 100.0 * ((Double)(this.driveService.QuotaInfo.QuotaBytesUsed) / (Double)this.driveService.QuotaInfo.QuotaBytesTotal);
                // "#0.#" keeps at least one integer digit and at most one decimal: 33.333 gives
                // "33.3%" and 50 gives "50%".
                string usedPercentText = String.Format("{0:#0.#}%", usedPercent);
                string totalText = this.FormatByteSize(this.driveService.QuotaInfo.QuotaBytesTotal);
                string usage = usedPercentText + " of " + totalText + " used";
                this.LogStatus(usage);
                this.ShowStatus(usage, true);
                string trashText = this.FormatByteSize(this.driveService.QuotaInfo.QuotaBytesUsedInTrash);
                Double trashPercent = 100.0 * ((Double)(this.driveService.QuotaInfo.QuotaBytesUsedInTrash) / (Double)this.driveService.QuotaInfo.QuotaBytesTotal);
                string trashPercentText = String.Format("{0:#0.#}%", trashPercent); ;
                this.LogStatus("Trash used is " + trashPercentText + " (" + trashText + ")");
                // Free space here is the total minus the overall used bytes. CheckStorageSpace
                // instead subtracts the Drive, Mail and Photos figures separately.
                long freeBytes = this.driveService.QuotaInfo.QuotaBytesTotal - this.driveService.QuotaInfo.QuotaBytesUsed;
                this.LogStatus("Space free = " + FormatByteSize(freeBytes));
            }
            else {
                this.ShowStatus("No Quota Info", (bool)(false));
                this.LogStatus("No Quota Info");
            }
        }
        
        /// <summary>
        /// Produces the same "x% of y used" text as ShowQuotaUsage without logging it, and returns
        /// an empty string when quota info is unavailable.
        /// </summary>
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
        /// <summary>
        /// Starts with the TB divisor and divides by 1024 per step, returning at the first unit the
        /// count reaches. Example: 1,572,864 is below 1024^4 and 1024^3 but at least 1024^2, so the
        /// result is "1.5 MB". Whole values drop the decimal, so 1024 gives "1 kB". Zero and
        /// negative counts reach none of the units and fall through to "0 bytes".
        /// </summary>
        public string FormatByteSize(long byteCount)
        {
            //This method converts (eg) bytes into KB/MB/GB etc
            string[] units = { "TB", "GB", "MB", "kB", "bytes" }; 
            // 1024 raised to the 4th power is exact as a double, so the cast to long loses
            // nothing.
            long divisor = (long)Math.Pow(1024, units.Length - 1);
            foreach (string unit in units)
            {
                if (byteCount >= divisor)
                {
                    return String.Format("{0:##.#} {1}", decimal.Divide(byteCount, divisor), unit);
                }
                divisor = divisor / 1024;
            }
            return "0 bytes";
        }
        internal bool CheckStorageSpace()
        {
            if (this.driveService.QuotaInfo.Succeeded & this.driveService.QuotaInfo.QuotaBytesTotal > 1)
            {
                // free space left
                long freeBytes = this.driveService.QuotaInfo.QuotaBytesTotal - this.driveService.QuotaInfo.UsedBytesDrive - this.driveService.QuotaInfo.UsedBytesMail - this.driveService.QuotaInfo.UsedBytesPhotos;
                // QuotaIncrement is the amount the warning text reports as selected to upload. The
                // prompt appears only when free space falls below it.
                if (freeBytes < QuotaIncrement)
                {
                    NotificationContext notification = new NotificationContext();
                    notification.Host = this;
                    notification.Message = "You may exceed your storage space quota on Google (Drive + GMail + Photos) if you continue with this sync.\r\n(" + FormatByteSize(QuotaIncrement) + " selected to upload, only " + FormatByteSize(freeBytes) + " free)";
                    string prompt = "\r\nClick OK to sync anyway and ignore space warnings, or Cancel to pause sync and get more space.";
                    notification.Title = "Storage Space Warning";
                    // After the user has pressed OK once, no further dialog is shown and the
                    // method returns true.
                    if (!ignoreSpaceWarnings)
                    {
                        // Raises the form so the modal warning is not hidden behind other windows.
                        this.BringToFront();
                        this.Activate();
                        if (System.Windows.Forms.MessageBox.Show(notification.Message + prompt, notification.Title, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                        {
                            // On Cancel the form is hidden, the notification is shown through
                            // statusReporter's thread, and false tells the caller not to sync.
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
            // Also reached when quota info is unavailable, so a missing quota never blocks a sync.
            return true; // enough space, or the user chose to sync anyway
        }
        internal int ComputeItemQuotaStatus()
        {
            return ComputeItemQuotaStatus(0, 0);
        }
        /// <summary>
        /// 0 and 1 are returned as documented, and 8 is returned when the count is above 80% of the
        /// limit. The count is the current file list plus addedItems. An itemLimit of -1, or a
        /// disabled limit, always gives 0.
        /// </summary>
        internal int ComputeItemQuotaStatus(int addedItems, int batchSize)
        {
             /* quotaStatus values:
              0 = no item limit, or under the item limit
              8 = getting close to the item limit (over 80%)
              1 = over the item limit
              */
            int totalItems = FileList.DocFileInfo.Count + addedItems;
            // Example: itemLimit 1000 gives warnItems 800, so 801 items give 8, exactly 1000 items
            // still give 8, and 1001 give 1.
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
            // The result is stored in the quotaStatus field as well as returned.
            quotaStatus = status;
            // StopThreshold is set only when the service enforces the quota and the limit is
            // exceeded. Nothing here lowers it again.
            if (this.driveService.QuotaEnforced & status == 1)
            {
                StopThreshold = 8; // set exceed value if exceeded
            }
            return status;
        }
        
        /// <summary>
        /// Applies only to trial editions after more than 10 server errors. The counter rises and
        /// is saved on every such call, but the balloon shows only at counts 0, 11 and 22, so at
        /// most three times.
        /// </summary>
        internal void CheckPopUpReminder()
        {
            if (this.editionName.Contains("trial"))
            {
                if (serverErrorCount > 10)
                {
                    if ((settings.QPopUpShown % 11 == 0) & settings.QPopUpShown < 25)
                    { // Show only now and then - to try not to annoy users too much
                        object result = this.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowQuotaExceededBalloon));
                    }
                    settings.QPopUpShown = settings.QPopUpShown + 1;
                    settings.SaveSettings();
                }
            }
        }
        /// <summary>
        /// Flag starts false, so false is returned unless CaptureFlag sets it. Control.Invoke
        /// blocks until CaptureFlag has run on the UI thread, so Flag is read only after it is set.
        /// </summary>
        internal bool ConfirmOnUiThread()
        {
            ConfirmationResult confirmation = new ConfirmationResult();
            confirmation.Host = this;
            confirmation.Flag = false;
            object result = this.Invoke(new System.Windows.Forms.MethodInvoker(confirmation.CaptureFlag));
            return confirmation.Flag;
        }

        /// <summary>
        /// Each deletion has its own empty catch, so a failure on the first file does not skip the
        /// second.
        /// </summary>
        private void DeleteLegacyFiles()
        {
            #region Delete garbage files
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

        /// <summary>
        /// Does nothing unless DebugMode is set. The sleeps around DoEvents give Notepad time to
        /// open the event file before the form closes and the application exits.
        /// </summary>
        internal void ShowDebugLogAndExit()
        {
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

        /// <summary>
        /// The total comes from cachedSnapshot, then ResultFileList, and falls back to 1 when
        /// neither list has more than one entry. Lists under 200 items, or an item number past the
        /// total, show " (item n)". Otherwise a truncated percentage is shown, so item 50 of 400
        /// gives " (12%)", and a negative item number gives a single space.
        /// </summary>
        internal string GetItemProgressSuffix(int itemNumber)
        {
            string suffix = "";
            int totalItems = 1;
            if (cachedSnapshot.DocFileInfo.Count > 1) // Only use the count if the list is actually populated
                totalItems = cachedSnapshot.DocFileInfo.Count;
            else if (ResultFileList.DocFileInfo.Count > 1)
                totalItems = ResultFileList.DocFileInfo.Count;
            
            if (totalItems < 200 | itemNumber > totalItems)
            { 
                suffix = " (item " + itemNumber + ")";
            } 
            else {
                int percent = (int)(100.0 * (float)itemNumber / (float)totalItems);
                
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
        /// Get string value before [last] b.
        /// </summary>
        internal string ExtractBeforeLast(string text, string end)
        {
            // Cuts at the last occurrence, so "a.b.c" with "." gives "a.b". When the separator is
            // absent, the text is returned unchanged.
            if (text.Contains(end))
            {
                int endIndex = text.LastIndexOf(end);
                return text.Substring(0, endIndex);
            }
            return text;
        }

        
    }
}
