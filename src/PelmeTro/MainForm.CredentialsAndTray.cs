using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        public class PlaylistEntry
        {
            public string FilePath;
            public string Title;
            public int DurationSeconds = 0;
            public string StreamUrl;
            public string DocId;
        }
        internal class DocLink
        {
            internal string Title;
            internal string Url;
            internal string Description;
            internal System.Drawing.Image Image;
        }

        /// <summary>
        /// This orders by FilePath with a culture-sensitive, case-sensitive comparison; a null
        /// FilePath sorts before any string.
        /// </summary>
        public class FolderItemNameComparer : System.Collections.Generic.IComparer<PlaylistEntry>
        {
            public int Compare(PlaylistEntry t1, PlaylistEntry t2)
            {
                return string.Compare(t1.FilePath, t2.FilePath);
            }
        }

        #region Add folders From Right CLick
        internal void AddExternalFolder(string folderPath)
        {
            try
            {
                // This is set before the NTFS check because IsDriveNtfs turns it back off for a
                // non-NTFS or unknown drive.
                settings.FollowReparsePoints = true;
                // check to see that sync path and target are both on NTFS volumes, or this will not work correctly
                if (!IsDriveNtfs())
                {
                    ReportError(9, new Exception("File system not NTFS"), "Pelmetro needs an NTFS file system to add folders outside your main folder.");
                    return;
                }

                // put some validation here, not copy certain folders
                if (!ValidateDataFolder(folderPath)) // this checks to see if they copied something they shouldn't. There are other checks lower down - this one checks for no such folders exist.
                {
                    return; // stop here if it's one of these
                }

                // check to see if it's a network folder.
                int osMajorVersion = Environment.OSVersion.Version.Major;
                bool isNetworkFolder = false; // indicates it's a network or potential network drive.
                // The single | runs the Win32 check even for paths that start with "\\", so mapped
                // drives are caught as well as UNC paths.
                if (folderPath.StartsWith(@"\\") | (IsNetworkPath(folderPath))) // command line call gets StartsWith wrong - sometimes
                {
                    // Major version 5 is XP; anything above it may sync a network folder after a
                    // warning, and the folder is flagged for CreateFolderLink.
                    if (osMajorVersion > 5) // Vista or later
                    {
                        ReportError(3, new Exception("Network Warning"), "The folder you selected is on a Network. Pelmetro will sync this folder.  Syncing will stop if the network is disconnected, or you lose rights to access the network.");
                        isNetworkFolder = true;
                    }
                    else
                    {
                        ReportError(9, new Exception("XP Network Warning"), folderPath + " is a network path. This feature is only supported on Windows Vista and later. Please sync a local folder.");
                        return;
                    }
                }

                // check to see if it's in the same root
                string lowerPath = folderPath.ToLower() + "\\";
                if (lowerPath == settings.SearchPath1.ToLower() | lowerPath.Contains(settings.SearchPath1.ToLower()) | settings.SearchPath1.ToLower().Contains(lowerPath)) // check to see if it's in the already synced root
                {
                    ReportError(3, new Exception("Folder already in Sync path"), "You are already syncing folder " + folderPath + " or it is the parent of the synced folder.");
                    return;
                }

                // check to see if there is a folder already in the root folder with that name
                string folderName = folderPath;
                // Trailing backslashes are trimmed first, so "D:\Work\Reports\" yields "Reports"
                // and not an empty name.
                folderName = folderName.TrimEnd(new char[] { '\\' });
                folderName = folderName.Substring(folderName.LastIndexOf('\\') + 1);
                // The name is joined to SearchPath1 by plain concatenation, so the root is
                // expected to end with a backslash. A file of the same name blocks the link just
                // as a folder does.
                if ((Alphaleonis.Win32.Filesystem.Directory.Exists(settings.SearchPath1 + folderName) == true) | (Alphaleonis.Win32.Filesystem.File.Exists(settings.SearchPath1 + folderName) == true))
                {
                    ReportError(3, new Exception("Folder already synced"), "You are already syncing a file or folder called " + folderName);
                    return;
                }

                // got this far - must be legit. Let's add it in.
                // At this point, we could still have a CD-RW or removable disk give us a notice to enter more data.
                try
                {
                    // Removable or not-ready media can raise IOException here or in
                    // CreateFolderLink; that case gets its own message. Any other exception falls
                    // to the outer handler.
                    if (LinkChecker.IsReparsePoint(folderPath)) // a bit more checking for junctions and reparse points
                    {
                        ReportError(3, new Exception("Folder is a Link"), "The item you selected: " + folderPath + "  Is a link, not a real folder. Please select a folder.");
                        return;
                    }
                    CreateFolderLink(folderName, folderPath, isNetworkFolder);
                }
                catch (IOException ex)
                {
                    ReportError(3, ex, "You cannot sync this folder: " + folderPath + "This might be because it is on a removable drive and is not permanent. ");
                    return;
                }
            }
            catch (Exception ex)
            {
                ReportError(1, ex, "Error adding external folder");
            }
        }
        #endregion

        internal bool IsDriveNtfs()
        {
            try
            {
                // Only the sync root's drive is checked, as its first three characters (for
                // example "C:\"). A path shorter than 3 characters throws here and ends in the
                // catch below, returning false.
                string drive = settings.SearchPath1.Substring(0, 3);
                if (String.IsNullOrEmpty(drive))
                {
                    settings.FollowReparsePoints = false; // no safe links, prevents Pelmetro changing other folders.
                    return false; // it's a must have - can't sync if we don't know what drive it's on.
                }
                DriveInfo di = new DriveInfo(drive);
                // Junctions need NTFS, and the comparison is exact and case-sensitive. An unready
                // drive throws when its format is read and counts as not NTFS.
                if (di.DriveFormat != "NTFS")
                {
                    settings.FollowReparsePoints = false; // no safe links, prevents Pelmetro changing other folders.
                    return false; // it's not NTFS, so doesn't have junctions / links needed.
                }
                else
                {
                    return true;
                }
            }
            catch (Exception) // any error means assume it's not an NTFS drive
            {
                settings.FollowReparsePoints = false; // no safe links, prevents Pelmetro changing other folders.
                return false;
            }

        }

        // test if it's a network path, helps determine which way to try and sync it.
        internal bool IsNetworkPath(string path)
        {
            return PathIsNetworkPath(path); // call the win api to check.
        }
        #region "Setup screen code" - new for 2.2.7

        internal bool SaveCredentials(string userName, string password)
        {
            return WriteCredential(userName, password, settings.CredManPrefix);
        }
        internal bool SaveEncryptedCredentials(string userName, string password) //added v2.9.7 for oAuth override going back password
        {
            return WriteCredential(userName, password, settings.CredManPrefixEnc);
        }
        internal bool SaveOAuthCredentials(string userName, string token) //added v2.9.7 for oAuth
        {
            return WriteCredential(userName, token, settings.CredManPrefixOAuth);
        }

        private bool WriteCredential(string userName, string password, string credPrefix)
        {
            // first check for bad input - no username, password > 150 chars (won't fit)
            if (String.IsNullOrEmpty(userName) | !userName.Contains("@") | !userName.Contains(".") | userName == "my_user_name@gmail.com")
            {
                if (settings.UseOAuth)
                {
                    return false;
                }
                DialogResult dr = MessageBox.Show("Error: Your user name is not valid or you did not grant access.\r\nPlease try authorizing again or, if you have no account, sign up for a gmail account by clicking on the sign up link.", "Invalid Username", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogStatus("Error: username is blank or has no @ or .");
                return false;
            }
            if (String.IsNullOrEmpty(password))
            {
                DialogResult dr = MessageBox.Show("Error: Your password is blank, you need to enter a password", "Blank Password", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogStatus("Error: password is blank");
                return false;
            }
            // The limit is 150 characters of password; the stored value is 10 characters longer
            // because of the separator.
            if (password.Length > 150)
            {
                DialogResult dr = MessageBox.Show("Error: password is too long (> 150 characters). It cannot be stored.\r\nPlease use a shorter password", "Password Too Long", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogStatus("Error: password is too long (> 150 chars) it cannot be stored");
                return false;
            }

            // The separator is one character of the base64 MD5 of the user name followed by
            // "123456789", cut to 10 characters, so it is always exactly 10 characters long. For
            // example, if that hash character is 'k', the separator is "k123456789" and the
            // password "pw" is stored as "k123456789pw". ReadCredentialByPrefix strips exactly
            // these 10 characters back off.
            string separator = (ComputeMd5Hash(userName).Substring(5, 1) + "123456789").Substring(0, 10); //always 10 chars
            string store_password = separator + password; // the 10 char separator goes in front of the stored password
            int rv = CredentialStore.WriteCred(credPrefix + userName, store_password);
            if (rv != 0)
            {
                String errorMessage = "Error: storing user credentials, " + credPrefix + ", failed with code " + rv.ToString();
                DialogResult dr = MessageBox.Show(errorMessage + "\r\nPlease contact your system administrator for permissions", "CredMan WriteCred Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                LogStatus(errorMessage);
                return false;
            }
            LogStatus("Successfully stored " + credPrefix + " credentials for user " + userName);
            // While settingPassword is set, only the credential is written; the user name,
            // settings and services are left unchanged. GUserName is lowered after SaveUserName,
            // so the saved name keeps the case as typed.
            if (!settingPassword)
            {
                bool userNameSaved = settings.SaveUserName(userName);
                settings.GUserName = userName.ToLower(); // do this here and not in Save., so I get a chance to do a lower case check
                RefreshSettingsAndServices();
                settings.SaveSettings();
            }
            return true;
        }

        private void RefreshCredentialStatus(object sender, EventArgs e) // test button to read the stored credentials
        {
            credentialStatusLabel.Text = ReadCredential(); // update condition with the password
        }
        /// <summary>
        /// This overwrites the stored password: the 10-character prefix is "J", one hash character
        /// and "12345678" (for example "Jk12345678"), followed by the filler. A later
        /// ReadCredential therefore returns the filler text. It returns true only when WriteCred
        /// returns 0.
        /// </summary>
        internal bool VerifyCredentialStorage(string userName) // overwrites the stored password with filler
        {
            string prefix = "J" + ComputeMd5Hash(userName).Substring(5, 1) + "123456789";
            string filler = "5Some1rubbish2here3to4overwrite";
            string store_password = prefix.Substring(0, 10) + filler; //needed to more clearly separate all stored password check bits              
            int nRetVal = CredentialStore.WriteCred(settings.CredManPrefix + userName, store_password); //overwrite password with a new one.
            if (nRetVal != 0)
            {
                return false;
            }
            return true;
        }

        internal string ReadCredential()
        {
            return ReadCredentialByPrefix(settings.CredManPrefix);
        }
        internal string ReadEncryptedCredential() // used to test the "TLS_Encrypted_Password" in credman (when user has no password entered)
        {
            return ReadCredentialByPrefix(settings.CredManPrefixEnc);
        }
        internal string ReadOAuthCredential() // used to test to see if oAuth tokens are already valid.
        {
            return ReadCredentialByPrefix(settings.CredManPrefixOAuth);
        }

        private string ReadCredentialByPrefix(string credPrefix)
        {
            string storedValue ="";
            try 
            { 
                storedValue = CredentialStore.ReadCred(credPrefix + settings.GUserName);
                // Every stored value is expected to begin with the 10-character separator. A value
                // shorter than 10 characters makes Substring throw ArgumentOutOfRangeException,
                // and that is handled below as an entry in the old, unprefixed format.
                string separator = storedValue.Substring(0, 10);
                return storedValue.Substring(10);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                if (String.IsNullOrEmpty(storedValue))
                {
                    // An exception thrown inside this catch is not caught by the general handler
                    // below, so an empty stored value propagates to the caller instead of
                    // returning null.
                    throw ex; // stops current option - once Pelmetro update credman entry, we'll see error 1168 and a deja-vu box
                }
                // The raw value is written back under the main prefix with a separator added. It
                // is returned as it is, so this call still yields the password.
                bool saved = SaveCredentials(settings.GUserName, storedValue); // put the password in without the separator to make sure all users end up with the new format
                LogStatus("Updating credman version");
                return storedValue; // note we just wrote in this password, so no need to write it again.
            }
            catch (Exception ex) // this should be the deja-vu / 1168 error
            {
                if (credPrefix == settings.CredManPrefixEnc) // allow to continue without error
                {
                    return null;
                }
                if (credPrefix == settings.CredManPrefixOAuth) // allow to continue without error
                {
                    ReportError(1, ex, "ReadCred get key OAuth, Google authentication key empty.");                   
                    return null;
                }
                if (settings.UseOAuth)
                {
                    return null; // this is likely
                }
                if (ex.Message.Contains("1168")) // if the password is empty, at run time, show the prompt after a warning
                {
                    // don't keep prompting all the time.
                    if (!settingsFormOpen) // only once
                    {
                        settingsFormOpen = true;
                        ReportError(9, ex, "ReadCred, Username has no password, please enter one for " + settings.GUserName);
                        Invoke(new MethodInvoker(ShowPasswordPrompt));
                    }
                    // Every read that fails with 1168 pauses the caller about 1.1 s (2 x 556 ms),
                    // even when the prompt is not shown again.
                    Thread.Sleep(556);
                    Application.DoEvents();
                    Thread.Sleep(556);
                }
                else
                {
                    ReportError(9, ex, "ReadCred Error - could not read your credentials from Windows Credman service." + 
                        "Please re-enter your account and password in Pelmetro Preferences, Account Settings"); // some other error stops this AND the deja-vu box
                }
                return null;
            }
        }
        #endregion


        private void OnReconnectClick(object sender, EventArgs e) // this should work even if not password changed.
        {
            ApplyAccountSettings();
            return;
        }
        internal bool ApplyAccountSettings()
        {
            string apps_username = settings.GUserName; // can't log out of admin account if it's the username in use.
            // Login failures are swallowed; the outcome is taken only from IsAuthenticated.
            try
            {
                string store_password = ReadCredential();
                driveService.Login(apps_username, store_password); // try setting and re-getting entire credential set before it's used.
                store_password = "Username";
            }
            catch
            {
            }
            if (!driveService.IsAuthenticated)
            {
                return false;
            }
            driveService.RefreshAccountInfo();
            settings.SetPremierAccount(driveService.AccountInfo.IsPremier);
            // IsAuthenticated is cleared after the account info and premier flag have been read.
            // The true result reports the login that just succeeded.
            driveService.IsAuthenticated = false;
            return true;
        }

        internal bool RequestExit()
        {
            // ExitRequested is set before the login thread starts so that the worker sees it.
            ExitRequested = true; // exit the worker thread without triggering close now
            // don't allow max number of tries to affect shutdown - we don't care if this bogs and we exit anyway.
            StartLoginThread();
            // This polls every 100 ms and pumps messages so the form stays responsive. It waits
            // for as long as IsBusy stays true.
            while (IsBusy)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            // now do same thing for downloading worker
            if (!driveService.IsAuthenticated)
            {
                return false;
            }
            driveService.IsAuthenticated = false;
            return true;
        }

        #region "MD5 encryption programs"
        /// <summary>
        /// MD5 gives 16 bytes, and base64 of 16 bytes is always 24 characters, so the Substring(5,
        /// 1) calls in WriteCredential and VerifyCredentialStorage never run out of range. ASCII
        /// encoding turns any non-ASCII character into '?', so names that differ only in such
        /// characters hash alike.
        /// </summary>
        public string ComputeMd5Hash(string userName)
        {
            byte[] bytValue = System.Text.Encoding.ASCII.GetBytes(userName);
            return Convert.ToBase64String(new System.Security.Cryptography.MD5CryptoServiceProvider().ComputeHash(bytValue));
        }

        #endregion

        private void InitPrimaryProgress()
        {
            this.fileProgress.Maximum = (this.primaryMaximum);
            int quotaStatus = this.ComputeItemQuotaStatus();
        }
        private void InitSecondaryProgress() // update the 2nd progress bar maximum
        {
            // The bar's Value must stay within 0..FilesToUpload; ProgressBar throws if Value is
            // set above Maximum or if Maximum is negative.
            this.UploadProgressBar.Maximum = FilesToUpload; // 2.6.6 Bugfix, I don't think we ever need the +1 here. Ride the bull (progress) til the end!
        }

        #region "System Tray Icon juggling for \"flicker\" and tooltips"
        // The 2 programs below are for showing the progress panel
        private void ShowRegistrationAlert()
        {
            this.statusReporter.Show();
            this.statusReporter.BringToFront();
            System.Media.SystemSounds.Exclamation.Play(); // This hopefully gets someone's attention who needs to register this version when they hit a wall with big Google docs.
        }
        private void BringMainToFront()
        {
            this.Activate();
            this.BringToFront();
        }
        private void ShowTrayIconNormal() // in sync icon thread
        {
            trayIcon.Icon = this.iconNormal;
            trayIcon.Visible = true; // make sure it's visible
            this.Update(); // new for 2.2.6 - needed to refresh in case the "invoke" trick above is making this update.
        }
        private void ShowTrayIconBusy() // out of sync icon thread.
        {
            //new for 2.6 - gives a slow pulse to the out of sync icon to let user know it's still working.
            trayIcon.Icon = this.busyIcon; // updating icon
            trayIcon.Visible = true; // make sure it's visible
            if (driveService.IsAuthenticated)
            {
                int iconStep;
                if (this.ExpectedTrayVisible == trayIcon.Visible) // flip between Pelmetro icon and updating icon
                    iconStep = 2;
                else
                    iconStep = 0;

                trayIcon.Icon = this.busyIcon; // updating icon
                // This gives 4 x iconStep, so StopThreshold is 8 when the expected visibility
                // matches and 0 otherwise.
                StopThreshold = iconStep * 3 + iconStep;
            }
            this.Update(); // new for 2.2.6 - needed to refresh in case the "invoke" trick above is making this update.
        }

        private void RedrawForm()
        {
            this.Refresh();
        }
        #endregion

        #region "Make the form invisible"
        /// <summary>
        /// Opacity 0, a 1x1 size and a 2x2 MaximumSize keep the form unseen even if something shows
        /// it again. Any failure here is ignored.
        /// </summary>
        private void HideToTray() // Using "old style VB. Net hide" caused some problems on startup. ShowInTaskbar is an alternate method.
        {
            try
            {
                this.Hide();
                this.Visible = false;
                this.Opacity = 0;
                this.Size = new System.Drawing.Size(1, 1);
                this.ShowInTaskbar = false;
                this.MaximumSize = new Size(2, 2);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void OnTrayShowRequested()
        {
            this.ExitApplication();
        }
        private void ShowQuotaExceededBalloon() // 2.9.1 - try we enforce license automatically.
        {
            this.trayIcon.ShowBalloonTip(settings.TooltipBalloonTime + 3, "Pelmetro file quota exceeded", 
                "Please visit the Pelmetro web site\r\nto register this copy.", ToolTipIcon.Info);
        }
        private void ShowRegistrationFresh() // license expired
        {
            this.statusReporter.ResumeSync();
            this.statusReporter.Show();
            this.statusReporter.Activate();
        }
        private void ShowLicenseUpdateNotice() // 2.9.1 no longer used since it intefered with registration.
        {
            this.statusReporter.SetMainStatus(("Busy with Pelmetro licence update..."));
            this.statusReporter.SetDetailsText(
            "When upgrade is complete, you will receive an email confirming \r\n" + 
            "your purchase. Once you have this email, click on Start. Your \r\n" +
            "copy of Pelmetro will be registered and you will have full access\r\n" +
            "to all the powerful new features!");
            this.statusReporter.Show();
            this.statusReporter.BringToFront();
        }
        // the 2 programs below access the "add license" form
        private void ShowSetupDialog()
        {
            SetupDialog isf = new SetupDialog(this);
            // ShowDialog blocks until the setup dialog closes.
            DialogResult result1 = isf.ShowDialog();
            isf.BringToFront();
            isf.Activate();
        }
        private void ShowSetupDialogQuiet()
        {
            SetupDialog isf = new SetupDialog(this);
            DialogResult result1 = isf.ShowDialog();
            isf.BringToFront();
            isf.Activate();
        }
        #region "new for 1.6.4 - make sure context request is removed when a file is added."
        private void HideTrayMenu() // plain jane hides it
        {
            helperMenu.Visible = false;
            helperMenu.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Sync is paused before the window opens, so no sync work goes on while the credential is
        /// missing.
        /// </summary>
        private void ShowPasswordPrompt() // update text and icons for dejavu error
        {
            SetSyncPaused(true);
            this.ProgressWindow.ShowForm();
        }

    }
}
