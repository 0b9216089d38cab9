/*
 * Handles the account and sync tabs of the settings form. Event handlers copy each control's state
 * straight into appEngine._syncManager, and the loader methods copy the manager's values back into
 * the controls. Account switching runs through ValidateNewAccountPassword, which asks the user to
 * confirm and then either commits the new username or restores lastPassword and reloads the
 * account list. Shortcut creation and account deletion both read the selected item of
 * comboDebugMode and stop unless it contains '@'. The flags isLocked, isLoaded, isUpdatingUi and
 * isDirty are shared with the rest of the partial class and decide which prompts appear and
 * whether a login refresh runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.Permissions;
using System.ServiceProcess;

using System.Runtime.Remoting;
using Google.GData.Client;

using Google.GData.Extensions;
using Google.GData.Contacts;
using Google.Contacts;

using System.Collections.Generic;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;

namespace DriveSync
{
    public partial class AccountSettingsForm:Form
    {
        /// <summary>
        /// Returns true when the account change may go ahead and false when it must stop. An
        /// unlocked form passes at once. A blank password fails. When isLoaded is false, no prompt
        /// is shown and the result is true.
        /// </summary>
        private bool ValidateNewAccountPassword()
        {
            // true if OK
            // false if something wrong

            if (!isLocked) { return true; }

            // check for empty password
            if (string.IsNullOrEmpty(maskedLogLimit.Text)) {
                // The error is both shown to the user and written to the debug file, and the
                // caller gets false so it does not go on.
                MessageBox.Show("Error: Your password is blank, you need to enter a password for your new username.", "Blank Password",MessageBoxButtons.OK, MessageBoxIcon.Error); ;
               appEngine.WriteToDebugFile("Error: password is blank on new username");
                return false; }

            // The confirmation dialog only appears once the form has finished loading, so filling
            // the controls at startup does not trigger it.
            if (isLoaded)
            {
                appEngine.WriteToDebugFile("username changed");
                // prevent transferring to new account with files
                string sMsg = "You have changed your Google user account." + 
                    "\r\n"+ "  Click OK to proceed" + 
                    "\r\n"+ "  or Cancel to cancel the account change";

                // The extra paragraph about the local folder is added only when the change was
                // typed. OnAccountSelected sets isUpdatingUi, so picking from the list gives the
                // short message.
                if (!isUpdatingUi)
                {
                    sMsg = sMsg + "\r\n\r\n"+
                            "(Depending on why you are changing your username, you may wish" + 
                            " to click 'Cancel'" + " and change your local docs folder location" + 
                            " before restarting, too." + "\r\n"+ "Doing this will let you assign" + 
                            " another folder to your other account."+ 
                            "  Don't change the folder if" +" you wish to copy all your files to your new account.)";
                }

                DialogResult dr = MessageBox.Show(sMsg, "Google account user changed", MessageBoxButtons.OKCancel, MessageBoxIcon.Information); ;
                // On OK the new name in textLogFolder becomes the manager's GUserName before any
                // refresh or restart decision is made.
                if (dr == DialogResult.OK)
                {
                    // assign new username
                    appEngine._syncManager.ValidateGoogleAcct(textLogFolder.Text);
                    appEngine._syncManager.GUserName = textLogFolder.Text;
                    
                    // assign new Google account for new connections
                    if (!isUpdatingUi & !isDirty)
                    {
                        // A login refresh runs only when isUpdatingUi and isDirty are both false.
                        // Both operands of the & are always evaluated.
                        appEngine._syncManager.AccountLoginRefresh();
                    }
                    
                    bool bRes = appEngine._syncManager.ValidateGoogleAcct(textLogFolder.Text);

                    // For new-user
                    if (appEngine.sParam1Command == "different_user" | appEngine.bForceManualRestart == true)
                    {
                        // For user restart
                        DialogResult dr1 = MessageBox.Show("Pelmetro will now exit, please restart Pelmetro to switch to the new account.",
                        "Manual Restart Required",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // The application exits when the start command was "different_user" or a
                        // manual restart is forced. Otherwise control returns to the normal menu
                        // with the engine waiting for a GUI command.
                        appEngine.CloseApplication();
                    }
                    else
                    {
                        appEngine.bWaitingForCommandFromGUI = true;
                        appEngine.ShowNormalMenu();
                    }

                    return true;
                }
                else
                {
                    // set username back and DON'T allow continue
                    textLogFolder.Text = lastPassword;
                    // The Cancel path puts the previous name from lastPassword back into the text
                    // box and the manager. It then re-reads GUserName into the box, so the box
                    // shows what the manager holds.
                    bool bRes = appEngine._syncManager.ValidateGoogleAcct(lastPassword);
                    appEngine._syncManager.GUserName = lastPassword;

                    textLogFolder.Text = appEngine._syncManager.GUserName;
                    // Clearing isLoaded means a later call returns true without prompting, until
                    // something sets the flag again. GetAccountList then refills the account list.
                    isLoaded = false;
                    this.Update();
                    GetAccountList();

                    return false;
                }
            }
            
            return true;
        }

      
        private void OnAutoStartChanged(object sender, EventArgs e)
        {
            // Auto-start follows the checkbox immediately on every change, with no confirmation
            // step.
            appEngine._syncManager.MakeAutoStartup(checkCheckMd5.Checked);
        }

        /// <summary>
        /// Empty handler: it is attached to a control event but takes no action.
        /// </summary>
        private void OnNoOpEventA(object sender, EventArgs e)
        {
            
        }

        private void OnPasswordKeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key press empties the password field, whatever key was pressed.
            maskedLogLimit.Text = "";
        }
      

        private void OnNoOpEventB(object sender, EventArgs e)
        {
            
        }

       

        //===============================
        private void OnPasswordFieldCleared(object sender, EventArgs e)
        {
            // Also called from OnChangePasswordClick to clear this field along with the
            // history-tab password box.
            maskedLogLimit.Text = "";
        }

        private void OnNoOpEventC(object sender, EventArgs e)
        {
            
        }

        private void OnAccountSelected(object sender, EventArgs e)
        {
            try
            {
                // A null SelectedItem throws here, and the empty catch below swallows it, so
                // nothing further runs for that selection.
                textLogFolder.Text = comboDebugMode.SelectedItem.ToString();
                this.Update();
                // isUpdatingUi is set before validation so the prompt skips the folder advice and
                // the login refresh. This handler leaves it true afterward.
                isUpdatingUi = true;
                // The new account's settings are pointed to before validation. The result of
                // ValidateNewAccountPassword is not acted on here.
                PointToNewAcctSettings();
                bool result = ValidateNewAccountPassword();
            }
            catch {}
        }

        private void OnCreateShortcutClick2(object sender, EventArgs e)
        {
            CreateDesktopShortcut();
        }

        /// <summary>
        /// Creates a desktop shortcut that starts the executable with "-u" and the selected
        /// account. For an item whose text before '@' is "Work", the arguments are "-u " plus the
        /// whole item lowercased, and the shortcut prefix is "work".
        /// </summary>
        internal void CreateDesktopShortcut()
        {
            // no special settings, just -u for username on command line
            string sAcctName = Convert.ToString(comboDebugMode.SelectedItem);

            // Convert.ToString turns a null selection into an empty string, which has no '@' and
            // is rejected. The | operator evaluates both checks.
            if (!sAcctName.Contains("@") | string.IsNullOrEmpty(sAcctName))
            {
                DialogResult dct = MessageBox.Show("Invalid Pelmetro account name.", "Cannot create shortcut", MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                return;
            }

            string sArgs = "-u " + sAcctName.ToLower();

            // The prefix is the text before the first '@'. The check above guarantees IndexOf
            // finds one, so Substring gets a valid length.
            string sShortcutPrefix = sAcctName.Substring(0, sAcctName.IndexOf('@')).ToLower();

            appEngine.AddShortcutToDesktop(Application.ExecutablePath, sArgs, sShortcutPrefix);

            DialogResult dc = MessageBox.Show("A shortcut to account: " + sAcctName + " has been created on your desktop.", "Shortcut created", MessageBoxButtons.OK, MessageBoxIcon.Information); ;

        }

        private void OnDeleteAccountClick(object sender, EventArgs e)
        {
            DeleteSelectedAccount();
        }

        /// <summary>
        /// Deletes the selected account only after three guards pass: the name must contain '@', it
        /// must not be the active account, and the user must answer Yes. Only then are its local
        /// data folder and stored account removed.
        /// </summary>
        private void DeleteSelectedAccount()
        {
            string sAcctName = Convert.ToString(comboDebugMode.SelectedItem);

            // validate the account name first
            if (!sAcctName.Contains("@") | string.IsNullOrEmpty(sAcctName))
            {
                DialogResult dc =  MessageBox.Show("Invalid Pelmetro account name to delete.", "Cannot delete account", MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                return;
            }

            // The comparison ignores case by lowercasing both sides, so "A@B" matches "a@b" and
            // the active account can never be deleted.
            if (sAcctName.ToLower() == appEngine._syncManager.GUserName.ToLower())
            {
                DialogResult dc = MessageBox.Show("You are currently connected to Google using: " + "\r\n" +
                    "   "+ sAcctName +"\r\n" +
                    "You cannot delete the currently active Pelmetro account." + " Pelmetro needs at least one account to connect to Google." + 
                    " If you wish to delete this account, then first create another one to use instead." , "Cannot delete active account", MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                return;
            }

            DialogResult dc2 = MessageBox.Show("Are you sure you want to delete Pelmetro account:" + "\r\n" + 
                "  "+ sAcctName + "  ? " + "\r\n"+ "No data on Google will be deleted. No local synced files will be deleted. Only your account settings and password are wiped. ",
                "Delete Pelmetro Account?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Any answer other than No proceeds. With a YesNo dialog that means Yes.
            if (dc2 == DialogResult.No)
            { return; }
            // else it was chosen, and ok to remove

            // delete app data folder
            string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro" + "\\" + sAcctName;

            try
            {
                Alphaleonis.Win32.Filesystem.DirectoryInfo di = new Alphaleonis.Win32.Filesystem.DirectoryInfo(DataFolder);
                // The folder is deleted recursively only if it exists. A failure is reported, but
                // the account removal below still runs.
                if (di.Exists) { di.Delete(true); }
            }
            catch (Exception ex)
            {
                DialogResult dc = MessageBox.Show("Could not delete program data folder " + DataFolder +" " + ex.Message, "Error deleting account", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            

            // delete this username
            bool bRes = appEngine.DeleteGoogleAccount(sAcctName);

            // repopulate the acct cmboxes
            GetAccountList();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
           
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // formIsOpen is cleared first, so the engine knows the form is gone even in setup
            // mode.
            appEngine.formIsOpen = false;
            if (!isSetupMode)
            {
                // Outside setup mode the menu is shown. Pending messages are then pumped twice
                // around a 55 ms sleep, which blocks the UI thread for that time.
                appEngine.ShowMenu();
                Application.DoEvents();
                System.Threading.Thread.Sleep(55);
                Application.DoEvents();
            }
        }

        private void OnNoOpEventD(object sender, EventArgs e)
        {

        }

      

        private void OnNoOpEventE(object sender, EventArgs e)
        {

        }

        private void OnRefreshSettingsClick(object sender, EventArgs e)
        {
            // Both the refresh and reset-view buttons call the same RefreshSettings.
            appEngine.RefreshSettings();
        }

        
        private void OnResetViewClick(object sender, EventArgs e)
        {
            appEngine.RefreshSettings();
        }
        //=============================
        
        private void LoadSyncSettingsIntoControls(object sender, EventArgs e)
        {
            // Each checkbox mirrors one manager flag. The contact-backup flag is shown on
            // checkIconOptC.
            checkSyncOptC.Checked = appEngine._syncManager.GlobalUploadFiles;
            checkSyncOptB.Checked = appEngine._syncManager.GlobalDownloadFiles;
            checkSyncOptA.Checked = appEngine._syncManager.GlobalHandleDelsAndRens;
            checkIconOptC.Checked = appEngine._syncManager.DoContactBackup;

            try
            {
                // Setting the picker's Value throws when the time lies outside its MinDate and
                // MaxDate. The empty catch then leaves the previous value in place.
                dateLastSync.Value = appEngine._syncManager.SyncTimeOfDay;
            }
            catch {}

            // Only DayTime enables the time picker. Any sync type not listed falls back to showing
            // the Normal radio button.
            switch (appEngine._syncManager.CurrentSyncType)
            {
                case DriveSync.SyncTypesC.SyncTypes.Normal:
                    radioIntervalB.Checked = true;
                    dateLastSync.Enabled = false;
                    break;
                case DriveSync.SyncTypesC.SyncTypes.Slow:
                    radioIntervalA.Checked = true;
                    dateLastSync.Enabled = false;
                    break;
                case DriveSync.SyncTypesC.SyncTypes.DayTime:
                    radioIntervalD.Checked = true;
                    dateLastSync.Enabled = true;
                    break;
                case DriveSync.SyncTypesC.SyncTypes.Manual:
                    radioIntervalC.Checked = true;
                    dateLastSync.Enabled = false;
                    break;
                default:
                    radioIntervalB.Checked = true;
                    dateLastSync.Enabled = false;
                    break;
            }

            // The two radio buttons show opposite states of LimitDownloadRate, and the rate box is
            // editable only while limiting is on.
            radioIconSizeB.Checked = !appEngine._syncManager.LimitDownloadRate;
            radioIconSizeA.Checked = appEngine._syncManager.LimitDownloadRate;
            textIconSize.Text = appEngine._syncManager.MaxDownloadRate.ToString();
            textIconSize.Enabled = appEngine._syncManager.LimitDownloadRate;
        }
        

        private void OnDownloadFilesChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.GlobalDownloadFiles = checkSyncOptB.Checked;
        }

        private void OnUploadFilesChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.GlobalUploadFiles = checkSyncOptC.Checked;
        }

      

        private void OnHandleDeletesChanged(object sender, EventArgs e)
        {
            // Handling of deletes and renames is set through a method rather than a property,
            // unlike the other sync flags.
            appEngine._syncManager.SetGlobalHandleDelsAndRens(checkSyncOptA.Checked);
        }

        private void OnContactBackupChanged(object sender, EventArgs e)
        {
            // The prior value is kept so the permission notice appears only when backup changes
            // from off to on, not every time the box is ticked.
            bool bPrior = appEngine._syncManager.DoContactBackup;
            
             appEngine._syncManager.DoContactBackup = checkIconOptC.Checked;

            if (appEngine._syncManager.DoContactBackup)
            {
                if (!bPrior)
                {
                    DialogResult dr1 = MessageBox.Show("Pelmetro needs your permission to read your Google contacts in order to back them up." +
                        "\r\n" + "Please click on 'Allow' in the next Window.",
                        "Read Contact List Permission Needed",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // UpdateOAuthState is called after the user is told to click Allow. The flag
                    // is written again from the checkbox only if the manager then uses OAuth.
                    UpdateOAuthState();

                    if (appEngine._syncManager.UseOAuth)
                        appEngine._syncManager.DoContactBackup = checkIconOptC.Checked;
                }
               

            }
        }

        private void OnNoOpEventF(object sender, EventArgs e)
        {
            
        }
        

        private void OnNormalSyncSelected(object sender, EventArgs e)
        {
            appEngine._syncManager.CurrentSyncType
                = DriveSync.SyncTypesC.SyncTypes.Normal;
            dateLastSync.Enabled = false;

            // Normal runs 3 local checks per remote check, 8 per full check, and uses a local
            // interval of 10000.
            appEngine._syncManager.LocalChecksPerRemoteCheck = 3;
            appEngine._syncManager.LocalChecksPerFullCheck = 8;
            appEngine._syncManager.LocalChangeCheckInterval = 10000;
        }

        private void OnSlowSyncSelected(object sender, EventArgs e)
        {
            appEngine._syncManager.CurrentSyncType
                = DriveSync.SyncTypesC.SyncTypes.Slow;
            dateLastSync.Enabled = false;

            appEngine._syncManager.LocalChecksPerRemoteCheck = 1;
            appEngine._syncManager.LocalChecksPerFullCheck = 1;
            // Slow sets both check ratios to 1 and an interval of 900000, which is 90 times
            // Normal's 10000.
            appEngine._syncManager.LocalChangeCheckInterval = 900000;
        }

        private void OnManualSyncSelected(object sender, EventArgs e)
        {
            appEngine._syncManager.CurrentSyncType
                = DriveSync.SyncTypesC.SyncTypes.Manual;
            dateLastSync.Enabled = false;

            // Manual uses the same counts and interval as Normal. Only CurrentSyncType differs.
            appEngine._syncManager.LocalChecksPerRemoteCheck = 3;
            appEngine._syncManager.LocalChecksPerFullCheck = 8;
            appEngine._syncManager.LocalChangeCheckInterval = 10000;
        }

        private void OnDayTimeSyncSelected(object sender, EventArgs e)
        {
            appEngine._syncManager.CurrentSyncType
                = DriveSync.SyncTypesC.SyncTypes.DayTime;
            // DayTime is the only mode that enables the time picker. Its counts match Normal.
            dateLastSync.Enabled = true;

            appEngine._syncManager.LocalChecksPerRemoteCheck = 3;
            appEngine._syncManager.LocalChecksPerFullCheck = 8;
            appEngine._syncManager.LocalChangeCheckInterval = 10000;
        }

        private void OnSyncTimeChanged(object sender, EventArgs e)
        {
            try
            {
                appEngine._syncManager.SyncTimeOfDay = dateLastSync.Value;

            }
            catch
            {
                // If reading or storing the picker value throws, the sync time falls back to the
                // current time.
                appEngine._syncManager.SyncTimeOfDay = DateTime.Now;
            }
        }

        private void OnLimitDownloadRateUnchecked(object sender, EventArgs e)
        {
            // Each of the two radio handlers works out the flag from its own button. Unchecking B
            // or checking A both turn limiting on.
            appEngine._syncManager.LimitDownloadRate = !radioIconSizeB.Checked;
            textIconSize.Enabled = appEngine._syncManager.LimitDownloadRate;
        }

        private void OnLimitDownloadRateChecked(object sender, EventArgs e)
        {
            appEngine._syncManager.LimitDownloadRate = radioIconSizeA.Checked;
            textIconSize.Enabled = appEngine._syncManager.LimitDownloadRate;
        }

        private void OnMaxDownloadRateChanged(object sender, EventArgs e)
        {
            int rateVal = 50;
            try
            {
                // Non-numeric text, such as "" or "abc", throws here and becomes 50.
                rateVal = Convert.ToInt32(textIconSize.Text);
            }
            catch
            {
                rateVal = 50;
            }

            // Values outside 1..99999 are also replaced with 50. For example, "0" gives 50 and
            // "250" is kept as 250.
            if (rateVal < 1 | rateVal > 99999)
            {
                rateVal = 50;
            }

            appEngine._syncManager.MaxDownloadRate = rateVal;

        }

    

        private void OnMultiAccountLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the multi-account help URL held by the manager in the default browser.
            appEngine.OpenLinkWithDefaultBrowser(appEngine._syncManager.AppMultiAcctURL);
        }

        // form settings methods
        private void OnOptionsTabShown(object sender, EventArgs e)
        {
            LoadFileOptionsIntoControls();
        }
       
        private void LoadFileOptionsIntoControls()
        {
            // The suite and PDF checkboxes show manager flags directly. checkHistoryC shows the
            // inverse of UploadAllNoConvert.
            checkHistoryB.Checked = appEngine._syncManager.DefaultOfficeSuite;
            checkHistoryA.Checked = appEngine._syncManager.DefaultPdfViewer;
            checkIconOptB.Checked = appEngine._syncManager.ShowNewFilePopups;
            checkHistoryC.Checked = !appEngine._syncManager.UploadAllNoConvert;
            
            textHistoryFilter.Text = appEngine._syncManager.SearchPath1;

            groupHistoryB.Text = "Change Password for " + appEngine._syncManager.GUserName;
            // PointToUnWrittenChanges runs before the password is copied into the history tab's
            // box.
            PointToUnWrittenChanges();

            maskedHistoryLimit.Text = maskedLogLimit.Text;

            // The change-password group is hidden whenever the manager uses OAuth.
            groupHistoryB.Visible = !appEngine._syncManager.UseOAuth;

            checkAdvancedJ.Checked = appEngine._syncManager.SyncSharedWithMe;
        }

        private void OnSharedWithMeChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.SyncSharedWithMe = checkAdvancedJ.Checked;
        }

        private void OnDefaultOfficeSuiteChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.DefaultOfficeSuite = checkHistoryB.Checked;
            // Changing the office-suite flag, or the PDF flag below, calls the same
            // registry-mapping update, so both settings apply at once.
            appEngine.UpdateOfficeRegKeyMappingToUseDefaultOfficeSuite();
        }

        private void OnDefaultPdfViewerChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.DefaultPdfViewer = checkHistoryA.Checked;
            appEngine.UpdateOfficeRegKeyMappingToUseDefaultOfficeSuite();
        }

        private void OnShowNewFilePopupsChanged(object sender, EventArgs e)
        {
            appEngine._syncManager.ShowNewFilePopups = checkIconOptB.Checked;
        }

        private void OnSearchPathApplyClick(object sender, EventArgs e)
        {
            // The search path is saved only when Apply is clicked. Editing the box alone stores
            // nothing.
            SaveExtAppVarSearchPath1(textHistoryFilter.Text);
        }

        private void OnSearchPathPicked(object sender, EventArgs e)
        {
            // Picking a path copies it into the text box without saving it, so Apply is still
            // needed.
            textHistoryFilter.Text = textSearchPath.Text;
        }

        private void OnUploadAllNoConvertChanged(object sender, EventArgs e)
        {
            // The checkbox is stored inverted, matching how LoadFileOptionsIntoControls shows it.
            appEngine._syncManager.UploadAllNoConvert = !checkHistoryC.Checked;
        }

        private void OnNoOpEventG(object sender, EventArgs e)
        {

        }

        private void OnChangePasswordClick(object sender, EventArgs e)
        {
            // Clears the history-tab password box, then reuses OnPasswordFieldCleared to clear the
            // account-tab password field.
            maskedHistoryLimit.Text = "";
            OnPasswordFieldCleared(sender, e);
        }
    }
}
