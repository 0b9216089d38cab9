using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using LocalFileListGen;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        private const string MyGoogleDocs = "My Google Docs";
        private const string PelmetroFolderIcon = "pelmetro_folder.ico";
        private const string PelmetroFileIcon = "pelmetro_file.ico";

        /// <summary>
        /// The error places hand on to the int version as their criticality.
        /// </summary>
        public void ProgramErrorHandler(eErrorPlaces Place, Exception ex, string erMsg)
        {
            ProgramErrorHandler((int)Place, ex, erMsg);
        }

        /// <summary>
        /// Function to remove the namespace in the Document ID, which is the name of the file.
        /// Passed back to the calling function.
        /// </summary>
        internal string StripResIDColon(string in_filename)
        {
            int num = in_filename.IndexOf(":");
            // Only a colon within the first 16 characters counts as a prefix. For example,
            // "document:Report" gives "Report", while a name with no colon, or one whose first colon is
            // past index 15, comes back unchanged.
            if (num > 15 | num == -1)
                return in_filename;
            else
                return in_filename.Substring(num + 1);
        }

        internal bool IsGEditableType(string in_filename)
        {
            // The match is case-sensitive and looks anywhere in the name, not only at the start.
            return in_filename.Contains("document:") | in_filename.Contains("presentation:") | in_filename.Contains("spreadsheet:") | in_filename.Contains("drawing:") | in_filename.Contains("folder:");
        }

        internal bool IsGoogleImage(string sFilename)
        {
            string extension = Path.GetExtension(sFilename).ToLower();
            if (extension == ".jpg" | extension == ".jpeg" | extension == ".bmp" | extension == ".png" | extension == ".gif" | extension == ".svg")
                return true;
            return false;
        }

        internal void SetReadOnlyBit(string full_folder_path, bool in_isreadonly)
        {
            // File.Exists is false for directories, so folders are left unchanged.
            if (!File.Exists(full_folder_path))
                return;
            try
            {
                FileAttributes attributes = File.GetAttributes(full_folder_path);
                // XOR would toggle the bit, so it runs only when ReadOnly is already set and must be
                // cleared.
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && !in_isreadonly)
                    File.SetAttributes(full_folder_path, attributes ^ FileAttributes.ReadOnly);
                if (in_isreadonly)
                    File.SetAttributes(full_folder_path, attributes | FileAttributes.ReadOnly);
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "Error on read only bit set " + in_isreadonly.ToString() + " on file " + full_folder_path);
            }
        }

        /// <summary>Sets the read-only bits (Folder list)</summary>
        internal void SetAllReadOnlyBits()
        {
            foreach (CDocFileInfo docFileInfoSd in FL2.DocFileInfo)
            {
                // Names ending in a backslash are skipped. The two parts are joined with no separator
                // added, so SearchPath1 or PathFile has to supply it.
                if (!string.IsNullOrEmpty(docFileInfoSd.PathFile) && !docFileInfoSd.PathFile.EndsWith("\\"))
                    SetReadOnlyBit(Settings.SearchPath1 + docFileInfoSd.PathFile, docFileInfoSd.ReadOnly);
            }
        }

        internal void ClearAllReadOnlyBits()
        {
            foreach (CDocFileInfo docFileInfoSd in FL2.DocFileInfo)
            {
                if (!string.IsNullOrEmpty(docFileInfoSd.PathFile) && !docFileInfoSd.PathFile.EndsWith("\\"))
                    SetReadOnlyBit(Settings.SearchPath1 + docFileInfoSd.PathFile, false);
            }
        }

        internal void CreateSharedFolder()
        {
            Settings.CreateSharingFolder(Settings.SearchPath1);
        }

        internal void ReprocessCommandLine(int ii)
        {
            if (CommandLine == null)
                return;
            if (ii == 1 & !CommandlineStage1Done)
            {
                CommandlineStage1Done = true;
                if (CommandLine.Length > 1 && CommandLine[0] == "create" && CommandLine[1] != null)
                {
                    try
                    {
                        string lower = CommandLine[1].ToLower();
                        // Blanking both arguments after reading them means the second phase, which tests
                        // CommandLine[0], cannot match this command again.
                        CommandLine[0] = "";
                        CommandLine[1] = "";
                        UpdateLogEvent("create doc from cmd line " + lower);
                        CreateDocFromCmdLine(lower);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // A call with ii == 1 always returns here, so view, open, upload and share run only
            // in the ii == 2 phase and only once.
            if (ii != 2 | CommandlineStage2Done)
                return;
            if (CommandLine.Length > 1 && (CommandLine[0] == "view" | CommandLine[0] == "open" | CommandLine[0] == "upload" | CommandLine[0] == "share") && CommandLine[1] != null)
            {
                try
                {
                    CommandlineStage2Busy = true;
                    string lower = CommandLine[1].ToLower();
                    UpdateLogEvent("doc from cmd line " + lower + ", " + CommandLine[0]);
                    IPCProcess(CommandLine[0], lower);
                    // FL2 was listed before the verb ran: listed again in full (the change stamp is
                    // not loaded yet) and matched with FL1, it holds what the verb put on Google, so
                    // this pass does not upload it again.
                    GDocs.MLListGDocs();
                    GDocs.ProcessGDocsAfterList();
                    HashReduce();
                    new FileListComparer.FileCompare(this).CompareDocFileList(FL1, FL2);
                }
                catch (Exception)
                {
                }
            }
            // Set even when no command matched, so a later ii == 2 call does nothing.
            CommandlineStage2Busy = false;
            CommandlineStage2Done = true;
        }

        internal void CopyDirectory(string in_strSourceFolder, string in_strDestFolder)
        {
            string str = StatForm.GetPauseBtnText();
            StatForm.SetPauseBtn("Stop");
            // CopyDirectoryTree stops after the current file or subfolder once BusyCopyingFoldersLocally
            // is cleared, which lets the Stop button cancel the copy.
            StatForm.BusyCopyingFoldersLocally = true;
            try
            {
                DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(in_strSourceFolder);
                DirectoryInfo destDirectoryInfo = new DirectoryInfo(in_strDestFolder);
                CopyDirectoryTree(sourceDirectoryInfo, destDirectoryInfo);
                StatForm.SetText("Your files will be synced now...");
                Thread.Sleep(556);
                Thread.Sleep(556);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                StatForm.SetPauseBtn(str);
            }
        }

        /// <summary>Copies source to destination folder, and all subfolders</summary>
        private void CopyDirectoryTree(DirectoryInfo sourceDirectoryInfo, DirectoryInfo destDirectoryInfo)
        {
            string str = "";
            try
            {
                // Case-insensitive comparison, so copying a folder onto itself is skipped even when the
                // casing differs.
                if (sourceDirectoryInfo.FullName.ToLower() == destDirectoryInfo.FullName.ToLower())
                    return;
                if (!Directory.Exists(destDirectoryInfo.FullName))
                    Directory.CreateDirectory(destDirectoryInfo.FullName);
                foreach (FileInfo fileInfo in sourceDirectoryInfo.GetFiles())
                {
                    str = "Copying locally:\r\n " + destDirectoryInfo.FullName + "\\" + fileInfo.Name + "\r\nThis will be uploaded to Google at the next sync";
                    StatForm.SetText(str);
                    // Existing files in the destination are overwritten.
                    fileInfo.CopyTo(Path.Combine(new string[2]
                    {
                        destDirectoryInfo.ToString(),
                        fileInfo.Name
                    }), true);
                    if (!StatForm.BusyCopyingFoldersLocally)
                        return;
                }
                foreach (DirectoryInfo sourceDirInfo in sourceDirectoryInfo.GetDirectories())
                {
                    DirectoryInfo destDirectoryInfo1 = destDirectoryInfo.CreateSubdirectory(sourceDirInfo.Name);
                    CopyDirectoryTree(sourceDirInfo, destDirectoryInfo1);
                    // Cancellation inside the recursive call is seen here too, so it also stops the
                    // remaining sibling folders.
                    if (!StatForm.BusyCopyingFoldersLocally)
                        return;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void CheckLicExpired()
        {
            int num1;
            if (LicServerExpired == PelmetroNotifyIcon.Visible)
                num1 = 2;
            else
                num1 = 0;
            // num1 is 2 or 0, so LicServerExpired2 becomes 2 * 2 * 2 = 8 when the tray icon's visibility
            // matches LicServerExpired, and 0 otherwise.
            LicServerExpired2 = num1 * (num1 * num1);
        }

        /// <summary>Sends the user to finish the registration.</summary>
        internal void RegisterPelmetro()
        {
            GotAuthFromAppspot = false;
            GotAuthFromSDAuth = false;
            StatForm.PauseSyncNow();
            Thread.Sleep(10);
            StatForm.SetMain("Busy with Pelmetro registration...");
            StatForm.SetText("When registration is complete, you will receive an email confirming \r\nyour purchase. Once you have this email, click on Start. Your \r\ncopy of Pelmetro will be registered and you will have full access\r\nto all the powerful features!");
            StatForm.Show();
            StatForm.BringToFront();
            Thread.Sleep(10);
            ShowURLinBrowser("http://www.vendor.example/register");
        }

        /// <summary>Opens the invite page</summary>
        internal void InviteAFriend()
        {
            ShowURLinBrowser("http://www.vendor.example/invite");
        }

        /// <summary>Stores the quota used and the file total in the settings.</summary>
        internal void FillInUsageInfo()
        {
            Settings.GQuotaBytesUsed = GDocs.AccountData.quotaBytesUsed;
            Settings.GFilesTotal = GDocs.NumDocsListed;
            Settings.DoSerialization();
        }

        internal void ShowLicExpiredBalloon()
        {
            if (LicExpiredBalloonShown)
                return;
            // The flag is set before the UI call, so a repeated call made while the balloon is showing
            // does nothing.
            LicExpiredBalloonShown = true;
            this.Invoke(new MethodInvoker(ShowExpiredBalloon));
        }

        internal void ShowLicThanksBalloon()
        {
            if (LicThanksBalloonShown)
                return;
            LicThanksBalloonShown = true;
            this.Invoke(new MethodInvoker(ShowRegisteredBalloon));
        }

        internal void CheckDaysRemainingPopup(int in_days)
        {
            // Shows the note only for 4 to 7 days left, and only once, because the shown flag is
            // persisted.
            if (in_days >= 8 | in_days <= 3 | Settings.Expire7DayNoteShown)
                return;
            ShowExpiryNote(in_days.ToString() + " days");
            Settings.Expire7DayNoteShown = true;
            Settings.DoSerialization();
        }

        internal void CheckDaysRemainingDialog(int in_days)
        {
            // 19 to 21 days shows the register dialog. Otherwise 0 to 3 days shows it once more. Each
            // flag is saved before its dialog opens.
            if (in_days < 22 & in_days > 18 & !Settings.Expire21DayNoteShown)
            {
                Settings.Expire21DayNoteShown = true;
                Settings.DoSerialization();
                this.Invoke(new MethodInvoker(ShowSetupDialog));
            }
            else
            {
                if (in_days >= 4 | in_days <= -1 | Settings.Expire3DayNoteShown)
                    return;
                Settings.Expire3DayNoteShown = true;
                Settings.DoSerialization();
                this.Invoke(new MethodInvoker(ShowSetupDialog));
            }
        }

        internal void ShowExpiryNote(string in_days)
        {
            // The timeout is the configured balloon time plus 9, so 5 gives 14.
            this.Invoke(new MethodInvoker(delegate
            {
                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime + 9, "Pelmetro will expire in " + in_days, "Please visit the Pelmetro web site\r\nto register this copy.", ToolTipIcon.Info);
            }));
        }

        private void CheckAndDisplayQuotaWarning()
        {
            if (LicServerLicType.Contains("trial"))
            {
                if (GDocs.loggedIn & LicFileCountExceeded == 1 & Settings.QExceedDlgShwn == false)
                {
                    // QCloseDlgShwn is set too, so the "close to quota" notice never follows the
                    // "exceeded" one. The flags are saved before the message shows, so each notice
                    // appears once.
                    Settings.QExceedDlgShwn = true; Settings.QCloseDlgShwn = true; Settings.DoSerialization();
                    PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime, "Pelmetro", "over file quota", ToolTipIcon.Info);
                    ShowQuotaMessage("You have exceeded your syncing quota of " + LicFileLimit + " files");
                }
                else if (GDocs.loggedIn & LicFileCountExceeded == 8 & Settings.QCloseDlgShwn == false)
                {
                    PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime, "Pelmetro", "close to file quota", ToolTipIcon.Info);
                    Settings.QCloseDlgShwn = true;
                    Settings.DoSerialization();
                    ShowQuotaMessage("You may soon exceed your syncing quota of " + LicFileLimit + " files");
                }
            }
        }

        // Shows the quota detail in a message box.
        private void ShowQuotaMessage(string detail)
        {
            // Runs on the UI thread and blocks the caller until the message is closed.
            this.Invoke(new MethodInvoker(delegate
            {
                MessageBox.Show(detail, "Pelmetro file quota", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }));
        }

        internal void PopupServerSaysOverQuota()
        {
            if (LicServerLicType.Contains("trial"))
            {
                // Trial only, and shown once ever because of ShownSrvOL.
                if (LicServerOverFileLimit > 100 & Settings.ShownSrvOL == false)
                {
                    this.Invoke(new MethodInvoker(this.ShowQuotaWarningBalloon));
                    Settings.ShownSrvOL = true;
                    Settings.DoSerialization();
                }
            }
        }

        bool CheckEvalExpired() // messaging and forced auto update
        {
            // -11 marks the first run. Next(4) gives 0 to 3, so the expiry is pushed back by up
            // to three days.
            if (LicCheckJitter == -11) // first app run
            { // user gets a grace delay of 0-3 days
                System.Random random = new System.Random();
                LicCheckJitter = random.Next(4);
                ProgramExpireDate = ProgramExpireDate.AddDays(LicCheckJitter);
            }
            // The oldest window is tested first because the windows overlap. More than 14 days
            // past the expiry date forces the dialog, 0 to 14 days nags, and up to 2 days before it
            // only checks for updates quietly. Returns true whenever one of these acts.
            if (System.DateTime.Now > ProgramExpireDate.AddDays(14)) // big popup and forced auto update after 2 weeks
            {
                ShowVersionTooOldDialog(); return true;
            }
            else if (System.DateTime.Now > ProgramExpireDate.AddDays(0))
            {
                NotifyVersionGettingOld(); return true;
            }
            else if (System.DateTime.Now > ProgramExpireDate.AddDays(-2))
            {
                automaticUpdater1.ForceCheckForUpdate(); return true;
            }
            return false;
        }

        internal bool CheckFL2LicenceExpired(int age) // messaging and forced auto update
        {
            // Before the expiry date this always returns false, whatever the count of files edited
            // on Google after it.
            if (System.DateTime.Now < ProgramExpireDate) return false; // forced updates only happen after the expiry date
            // Integer division means a count of 62 or more forces the update dialog, since 61 / 2
            // is 30. Counts 3 to 61 only nag, and they return false.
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
                StatForm.Invoke(new System.Windows.Forms.MethodInvoker(this.ShowRegistrationWindow));
            }
            else
            {
                automaticUpdater1.ForceCheckForUpdate();
                StatForm.Invoke(new System.Windows.Forms.MethodInvoker(this.ResetAndShowRegistration));
            }
            return;
        }

        void NotifyVersionGettingOld()
        {
            // Throttles this prompt to once every two days. The time is recorded after the dialog
            // whatever the user chose.
            if (System.DateTime.Now < OldWarningShownTime.AddDays(2)) return;
            this.Activate();
            // The sound and balloon are best effort. A failure there must not stop the dialog.
            try
            {
                System.Media.SystemSounds.Question.Play();
                PelmetroNotifyIcon.ShowBalloonTip(12000, "Pelmetro needs an update", "This version of Pelmetro is getting old, \r\nand needs an update soon.", System.Windows.Forms.ToolTipIcon.Info);
            }
            catch { }
            if (PelmeTro.TimedMessageBox.Show("This version of Pelmetro is getting old. Google has just updated Google Drive, some features may no longer work " +
                 "unless Pelmetro is updated. You should update to a newer version for bug fixes and new feaures.\r\n" +
                 "Click 'OK' to automatically update now." +
                 "\r\n" +
                 "You can also update by selecting 'Update Pelmetro' from the Windows Start menu, or by downloading the latest " +
                 "version of Pelmetro from www.driveapp.example" +
                 "\r\n\r\n(this dialog box will close in 1 minute and Pelmetro will resume)", "Pelmetro Version Getting Old", 60000, MessageBoxButtons.OKCancel, System.Windows.Forms.DialogResult.None) != System.Windows.Forms.DialogResult.Cancel)
            {
                automaticUpdater1.ForceCheckForUpdate();
                StatForm.Invoke(new System.Windows.Forms.MethodInvoker(this.ResetAndShowRegistration));
            }
            OldWarningShownTime = DateTime.Now;
        }

        internal string GetShortFileVersionString()
        {
            System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return versionInfo.FileMajorPart + "." + versionInfo.FileMinorPart;
        }

        internal void Marktime(string label)
        {
            mark_end = System.DateTime.Now;
            // Ticks are 100 ns, so 10^7 make a second. For example, 25,000,000 ticks log as 2.5.
            float elapsedSeconds = (mark_end.Ticks - (mark_start.Ticks)) / (float)(Math.Pow(10, 7));
            // A zero interval is not logged.
            if (elapsedSeconds != 0) { UpdateLogEvent("timer:" + label + ",d=" + elapsedSeconds); }
            mark_start = System.DateTime.Now;
        }

        internal bool CheckSyncSharedWithMe(CDocFileInfo entry)
        {
            if (Settings.SyncSharedWithMe)
            {
                return true;
            }
            else
            {
                // When shared items are excluded, only entries owned by the user sync.
                return entry.IOwnDoc;
            }

        }

        internal void AdjustSyncInterval(int localItemCount)
        {
            //localItemCount is number of local items
            if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Normal)
            {
                // The thresholds are tested in ascending order so the largest one that matches
                // wins. For example, 4000 items give 48. Counts of 1000 or below leave the setting
                // unchanged, except exactly 10.
                if (localItemCount > 1000)
                {
                    Settings.LocalChecksPerFullCheck = 20; // Slow Down Local Checking, network usage and delays unnoticeable
                }
                if (localItemCount > 3000)
                {
                    Settings.LocalChecksPerFullCheck = 48;
                }
                if (localItemCount > 6000)
                {
                    Settings.LocalChecksPerFullCheck = 96;
                }
                if (localItemCount == 10)
                {
                    Settings.LocalChecksPerFullCheck = 5;
                }
            }
        }

        /// <summary>
        /// Get string value between [first] a and [last] b.
        /// </summary>
        internal string getBetween(string text, string start, string end)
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
        internal string getFrom(string text, string start)
        {
            if (text.Contains(start))
            {
                // Everything after the first match. For example, ("key=val", "=") gives "val".
                int startIndex = text.IndexOf(start, 0) + start.Length;
                return text.Substring(startIndex);
            }
            return "";
        }

        internal bool CheckOpenWord()
        {
            try
            {
                WordApplication.SDWordApp gpp = new WordApplication.SDWordApp(false);
                if (!gpp.IsConnected)
                {
                    return false;
                }
                List<string> phList = new List<string>();
                phList = gpp.ListOpenDocs();
                if (phList.Count > 0)
                {
                    foreach (string ph in phList)
                    {
                        string phl = ph.ToLower();
                        // TargetPath is compared against a lowered path, so it only matches if
                        // stored in lower case. Only the first matching pair is applied.
                        foreach (FileList.ReparsePtC rpp_loop in FL1.ReparsePointPairs)
                        {
                            if (phl.StartsWith(rpp_loop.TargetPath))
                            {
                                phl = phl.Replace(rpp_loop.TargetPath, rpp_loop.LocalName);
                                break;
                            }
                        }
                        if (phl.StartsWith(Settings.SearchPath1.ToLower()))
                        {
                            // This leaves the path relative to SearchPath1, for example
                            // "c:\sync\docs\a.doc" with SearchPath1 "c:\sync\" gives "docs\a.doc",
                            // which is then compared with each entry's LocalMatchPathFile.
                            phl = phl.Substring(Settings.SearchPath1.Length);
                            foreach (CDocFileInfo dff2 in FL2.DocFileInfo)
                            {
                                if (dff2.LocalMatchPathFile != null)
                                {
                                    if (dff2.LocalMatchPathFile.ToLower() == phl)
                                    {
                                        if (GDocs.CheckWordDocChanged(dff2))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Returns DoChangesFeedSync, which stays true only when the stamp is non-zero, the change
        /// delta is within MaxItemsForChangesSync, no settings-form restart is pending, and none of
        /// the later checks apply. Each later check clears it and re-seeds the random hashes, so their
        /// order does not matter for the result.
        /// </summary>
        internal bool SetDoChangesFeedSync(long dbChgStamp)
        {
            if (dbChgStamp != 0L)
            {
                // Example: server change stamp 1500 and stored stamp 1000 give a delta of 500. With
                // MaxItemsForChangesSync at 400 this falls through to a full sync.
                long cDelta = GDocs.MetaDataLargestChangestamp - dbChgStamp;
                if (cDelta > Settings.MaxItemsForChangesSync)
                {
                    DoChangesFeedSync = false;
                    HashHelp.ForceFL2Processing();
                    string s = "Doing full sync, cs delta, exceeded = " + cDelta.ToString();
                    UpdateLogEvent(s);
                    UpdateErrEvent(s);
                }
                else
                {
                    // A settings-form restart forces one full pass and clears itself, so the next call
                    // can return true again.
                    if (JustClosedSettingsForm)
                    {
                        JustClosedSettingsForm = false;
                        DoChangesFeedSync = false;
                        HashHelp.ForceFL2Processing();
                    }
                    else
                    {
                        DoChangesFeedSync = true;
                    }
                }
            }
            if (dbChgStamp == 0L)
            {
                DoChangesFeedSync = false;
                HashHelp.ForceFL2Processing();
                string s = "Doing full sync, could not load FL3 change stamp";
                UpdateLogEvent(s);
                UpdateErrEvent(s);
            }
            if (ForceFullSyncOnLicExpired)
            {
                DoChangesFeedSync = false;
                HashHelp.ForceFL2Processing();
                DoChangesFeedSync = false;
            }
            if (Settings.DeleteDuplicateGDocs)
            {
                HashHelp.ForceFL2Processing();
                DoChangesFeedSync = false;
                string s = "Doing full sync, as set to delete duplicate docs";
                UpdateLogEvent(s);
                UpdateErrEvent(s);
            }
            if (!Settings.AllowDuplicates)
            {
                HashHelp.ForceFL2Processing();
                DoChangesFeedSync = false;
                string s = "Doing full slow sync as set not to allow duplicates.";
                UpdateLogEvent(s);
                UpdateErrEvent(s);
            }
            if (dbChgStamp <= 0L)
            {
                DoChangesFeedSync = false;
                HashHelp.ForceFL2Processing();
                string s = "Doing full sync, FL3 change stamp <= 0";
                UpdateLogEvent(s);
                UpdateErrEvent(s);
            }
            return DoChangesFeedSync;
        }

        private void textBoxUserName_Leave(object sender, EventArgs e)
        {
            // Only "@gmail.com" unchecks the box. Text lacking "@" or "." changes neither the box
            // nor GUserName.
            if (textBoxUserName.Text.Contains("@gmail.com")) // these we know can never do Google Apps
            {
                checkBoxPremiumAcct.Checked = false; // uncheck the Google Apps box only if username strongly implies not a google apps account
                Settings.GUserName = textBoxUserName.Text.ToLower();
                return; // stop processing now.
            }
            if (textBoxUserName.Text.Contains("@") & textBoxUserName.Text.Contains("."))
            {
                checkBoxPremiumAcct.Checked = true; // check the Google Apps box if they typed a valid looking username
                Settings.GUserName = textBoxUserName.Text.ToLower();
            }
        }

        internal bool ValidateUsername(string userName) // This function is extremely useful in testing "Sign On As Different User" and provides minimal username check
        {
            bool isGoogleApps = false; // this is the Google apps flag - set to true to support google apps
            // Gmail and googlemail addresses count as not Google Apps. Any other address with "@"
            // and "." counts as Apps. For anything else the user only gets a warning, GUserName is
            // left unchanged, and false is returned.
            if (userName.Contains("@gmail.com") | userName.Contains("@googlemail.") | userName.Contains("@google-mail."))
            {
                isGoogleApps = false; // uncheck the Google Apps box only if username strongly implies not a google apps account
                Settings.GUserName = userName.ToLower();
            }
            else if (userName.Contains("@") & userName.Contains("."))
            {
                isGoogleApps = true; // check the Google Apps box if they typed a valid looking username
                Settings.GUserName = userName.ToLower();
            }
            else
            {
                DialogResult dr = MessageBox.Show("The Google username you entered (" + userName + ") is probably not a vaild username.\r\nValid names are normally of the form: \t\n username@gmail.com or username@domain.com", "Setup Username May Be Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return isGoogleApps;
        }

        internal void ShowAccountProtectionDialog() // show the privacy information bull screen
        {
            DialogResult dr = MessageBox.Show("Your credentials are stored and transmitted securely:\r\nPelmetro uses the secure Windows Credential Manager on your PC or Windows domain controller to securely store your credentials. Pelmetro does not store your credentials on our servers, or anywhere on the Internet.  When communicating your credentials to Google's servers, TLS (SSL) encryption and authentication is used.\r\nPlease see the Pelmetro website for more information.", "Privacy and Security Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        private void tabPage3_Enter(object sender, EventArgs e)
        {
            textBoxUserName.Text = Settings.GUserName; // copy in the current username
        }
        private void btnStorePW_Click(object sender, EventArgs e)
        {
            StoreCreds(textBoxUserName.Text, maskedTextBoxPassWord.Text);
        }

        private void ShowQuotaWarningBalloon() // allow for over quota error to interrupt dir scan - 2.9.9
        {
            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime + 9, "Over Pelmetro file quota",
                "Please visit the Pelmetro web site\r\nto register this copy.", ToolTipIcon.Info);
        }
        private void ShowRegistrationWindow() // quota exceeded
        {
            StatForm.Show();
            StatForm.Activate();
        }
        private void ResetAndShowRegistration() // licence expired
        {
            StatForm.PauseSyncNow();
            StatForm.Show();
            StatForm.Activate();
        }
        private void ShowExpiredBalloon() // lic expired - also moved from main form
        {
            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime + 3, "Pelmetro expired",
                "Please visit the Pelmetro web site\r\nto register this copy.", ToolTipIcon.Info);
        }
        private void ShowRegisteredBalloon() // registered
        {
            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime + 6, "Thank you for registering!",
                "You now have full access to all \r\nthe powerful Pelmetro features.", ToolTipIcon.Info);
        }
        // Tells how many days are left and offers the register page.
        private void ShowSetupDialog()
        {
            if (MessageBox.Show("Pelmetro will expire in " + LicDaysToExpiry + " days.\r\nClick OK to register this copy.", "Pelmetro licence", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                RegisterPelmetro();
        }
    }

    /// <summary>
    /// Criticality passed on to ProgramErrorHandler for each place an error is reported from.
    /// </summary>
    public enum eErrorPlaces
    {
        General = 0,
        RtClk = 6,
        IPC = 7,
        GetPW = 9
    }

    [Flags]
    internal enum KeyModifiers : uint
    {
        Alt = 1,
        Ctrl = 2
    }

    internal static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        internal static extern short GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll")]
        internal static extern short GlobalDeleteAtom(short nAtom);

        [DllImport("user32.dll")]
        internal static extern bool RegisterHotKey(IntPtr hWnd, short id, uint fsModifiers, int vk);

        [DllImport("user32.dll")]
        internal static extern bool UnregisterHotKey(IntPtr hWnd, short id);
    }
}
