/*
 * Handlers for the account and sync tabs of the settings form. They copy stored values from
 * controller.Settings into the controls and write each control change straight back. An account
 * change goes through ValidateAccountChange, which asks the user to confirm. On OK it restarts the
 * program or asks for a manual restart; on Cancel it restores the name held in pendingMessage.
 * Deleting an account removes its roaming AppData folder and overwrites its stored password, and
 * the active account cannot be deleted. Choosing a sync type also sets the local and remote check
 * counts and the check interval.
 */
using System;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem; //AlphaFS (to remove 256char limit)

namespace WindowsFormsApplication1
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// Returns false when the change is refused or cancelled, and true otherwise. When
        /// isInitialized is false it returns true without saving anything. On OK it saves the name
        /// and then either exits or restarts the program.
        /// </summary>
        private bool ValidateAccountChange()
        {
            // The password and confirmation steps run only while isFirstRun is set; otherwise
            // every change is accepted as it stands.
            if (!isFirstRun) return true;

            // The password box must hold text before any username is accepted; an empty box logs
            // the error and blocks the change.
            if (String.IsNullOrEmpty(maskedLogLimit.Text))
            {
                DialogResult result1 = MessageBox.Show("Error: Your password is blank, you need to enter a password for your new username.", "Blank Password", MessageBoxButtons.OK, MessageBoxIcon.Error);
                controller.UpdateLogEvent("Error: password is blank on new username");
                return false;
            }
            if (isInitialized)
            {
                //Global Account name has been changed
                controller.UpdateLogEvent("username changed");
                string sMsg = "You have changed your Google user account.\r\n" +
                    "  Click OK to proceed\r\n  or Cancel to cancel the account change";
                // The extra folder advice appears only when isSyncEnabled is false.
                // ApplySelectedAccount sets it true before calling here, so picks from the account
                // list never show it.
                if (!isSyncEnabled)
                {
                    sMsg += "\r\n\r\n(Depending on why you are changing your username, you may wish to click 'Cancel' and change your local docs folder location before restarting, too.\r\n" +
                            "Doing this will let you assign another folder to your other account.  Don't change the folder if you wish to copy all your files to your new account.)";
                }

                if (MessageBox.Show(sMsg, "Google account user changed",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.OK)
                {
                    // The new name is recorded as the current account before GUserName is switched to it.
                    controller.Settings.SaveUserName(textLogPath.Text);
                    controller.Settings.GUserName = textLogPath.Text;
                    // With & both operands are always evaluated. Defaults are reset only for a
                    // name that was not picked from the list and only outside loading, and the
                    // next line saves the name again after the reset.
                    if (!isSyncEnabled & !isLoading)
                    {
                        controller.Settings.ResetToDefaults();
                    }
                    bool bRes = controller.Settings.SaveUserName(textLogPath.Text); //Save as new now
                    // A switch to a different user, or a pending restart, is not applied while
                    // running. The app exits and the user restarts it. Otherwise the program
                    // restarts itself and loads the new account's settings.
                    if ((controller.FirstViewFromCommandLine == "different_user")|(controller.DoingRestart))
                    {
                        MessageBox.Show("Pelmetro will now exit, please restart Pelmetro to switch to the new account.", "Manual Restart Required"
                            , MessageBoxButtons.OK, MessageBoxIcon.Information);
                        controller.NotifyMenuExit();
                    }
                    else
                    {
                        // DoingRestart is set before the restart call, so any later pass through
                        // this method takes the manual-exit branch above.
                        controller.DoingRestart = true;
                        controller.RestartPelmetroApp();
                    }

                    return true;
                }
                else
                {
                    // Cancel writes pendingMessage back to the text box, the saved name and
                    // GUserName. Clearing isInitialized makes a later call skip the confirmation
                    // and return true, as long as the password box is not empty.
                    textLogPath.Text = pendingMessage;
                    //No, reset the credential back
                    bool bRes = controller.Settings.SaveUserName(pendingMessage);
                    controller.Settings.GUserName = pendingMessage;
                    textLogPath.Text = controller.Settings.GUserName;
                    isInitialized = false;
                    this.Update();

                    // Reloads the account list so it matches the restored name.
                    PopulateAccountComboBox(); //Refresh the combobox and resume

                    return false;
                }
                
            }

            return true;
        }

        private void OnCheckedOptionChanged(object sender, EventArgs e)
        {
            // The premium flag goes through SetPremiumAcct rather than a plain property
            // assignment.
            controller.Settings.SetPremiumAcct(checkLogEnabled.Checked);
        }

        /// <summary>
        /// Puts the chosen list entry into the username box, marks the change as a pick from the
        /// list, and runs CheckChangesAccountState before validation. Any exception, including the
        /// one from a null SelectedItem, is swallowed. The result of ValidateAccountChange is not
        /// used; a cancel is handled inside it.
        /// </summary>
        private void ApplySelectedAccount(object sender, EventArgs e)
        {
            try
            {
                textLogPath.Text = comboScheduleDay.SelectedItem.ToString();
                this.Update();
                isSyncEnabled = true;

                CheckChangesAccountState();
                ValidateAccountChange(); //test the new account
            }
            catch
            {

            }

        }

        private void OnCreateShortcutClicked(object sender, EventArgs e)
        {
            CreateDesktopShortcut();
        }

        /// <summary>
        /// Needs a name containing '@'. For "A.B@C" the shortcut gets the arguments "-u a.b@c" and
        /// the name "a.b", the lowercased part before '@'.
        /// </summary>
        internal void CreateDesktopShortcut()
        {
            // Convert.ToString turns a null selection into an empty string, so the Contains check
            // below cannot throw.
            string cUser = Convert.ToString(comboScheduleDay.SelectedItem);
            if ((!cUser.Contains("@")) | String.IsNullOrEmpty(cUser))
            {
                MessageBox.Show("Invalid Pelmetro account name.", "Cannot create shortcut"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string cParams = "-u " + cUser.ToLower();
            string cName = cUser.Substring(0, cUser.IndexOf('@')).ToLower();
            controller.CreateExeShortcut(Application.ExecutablePath, cParams, cName);

            MessageBox.Show("A shortcut to account: " + cUser + " has been created on your desktop.", "Shortcut created"
                            , MessageBoxButtons.OK, MessageBoxIcon.Information);
            
        }

        private void OnDeleteAccountClicked(object sender, EventArgs e)
        {
            DeleteSelectedAccount();
        }

        /// <summary>
        /// Refuses names without '@' and the active account, compared case-insensitively. After
        /// confirmation it deletes the account's folder under the roaming AppData Pelmetro folder,
        /// then overwrites its stored password.
        /// </summary>
        private void DeleteSelectedAccount()
        {
            string cUser = Convert.ToString(comboScheduleDay.SelectedItem);
            if ((!cUser.Contains("@")) | String.IsNullOrEmpty(cUser))
            {
                DialogResult result1 = MessageBox.Show("Invalid Pelmetro account name to delete.", "Cannot delete account"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Both names are lowercased, so the active account is refused whatever its casing.
            if (cUser.ToLower() == controller.Settings.GUserName.ToLower())
            {
                DialogResult result2 = MessageBox.Show("You are currently connected to Google using: \r\n   " + cUser + "\r\nYou cannot delete the currently active Pelmetro account. " +
                    "Pelmetro needs at least one account to connect to Google. If you wish to delete this account, then first create another one to use instead.", "Cannot delete active account"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The dialog offers only Yes and No, so anything other than No goes on to the
            // deletion.
            if (MessageBox.Show("Are you sure you want to delete Pelmetro account:\r\n  " + cUser + "  ? \r\n" + 
                                "No data on Google will be deleted. No local synced files will be deleted. Only your account settings and password are wiped. "
                            , "Delete Pelmetro Account?"
                            , MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
            {
                return;
            }

            // The path is built from the name exactly as it appears in the list, under the roaming
            // AppData "Pelmetro" folder.
            string appfolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\" + cUser;
            try
            {
                DirectoryInfo d1 = new DirectoryInfo(appfolder);
                // Deletes the folder and everything in it. A missing folder is skipped without an
                // error.
                if (d1.Exists) d1.Delete(true);
            }
            catch (Exception ex)
            {
                // A failed delete is only reported. The password is still overwritten and the list
                // refreshed below.
                MessageBox.Show("Could not delete program data folder " + appfolder + " " + ex.Message, "Error deleting account"
                            , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            controller.OverwritePWwithJunk(cUser);
            // Reloads the list so the deleted account no longer appears.
            PopulateAccountComboBox();


        }

        private void IgnoreEventFour(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Marks the settings form as closed. Unless isRestricted is set, it asks the controller to
        /// restart after the settings close, then lets pending window messages run before and after
        /// a 55 ms pause.
        /// </summary>
        private void OnFormClosedFinishSync(object sender, FormClosedEventArgs e)
        {
            controller.SettingsFormActive = false;
            if ((!isRestricted))
            {
                controller.RestartAfterPrefsClose();
                Application.DoEvents();
                System.Threading.Thread.Sleep(55);
                Application.DoEvents();
            }
        }

        private void IgnoreEventFive(object sender, EventArgs e)
        {
        }

        private void IgnoreEventSix(object sender, EventArgs e)
        {
        }

        private void OnRefreshStatusClicked(object sender, EventArgs e)
        {
            // This handler and OnRefreshSyncClicked both open the quota form.
            controller.ShowQuotaForm();
            
        }

        private void OnRefreshSyncClicked(object sender, EventArgs e)
        {
            controller.ShowQuotaForm();
        }

        /// <summary>
        /// Fills the sync tab from settings. The sync time goes in first so the picker already
        /// holds it when the switch enables or disables the picker.
        /// </summary>
        private void LoadSyncOptions(object sender, EventArgs e)
        {
            checkOptionThree.Checked = controller.Settings.GlobalUploadFiles;
            checkOptionTwo.Checked = controller.Settings.GlobalDownloadFiles;
            checkOptionOne.Checked = controller.Settings.GlobalHandleDelsAndRens;
            checkNetworkThree.Checked = controller.Settings.DoContactBackup;
            try 
            {
                // DateTimePicker.Value throws for dates outside its MinDate and MaxDate range;
                // such a value is ignored and the picker keeps its current time.
                pickerStartDate.Value = controller.Settings.SyncTimeOfDay;
            } catch { }

            // Normal maps to radioTimeManual, Slow to radioTimeAuto, DayTime to radioTimeLocal and
            // Manual to radioTimeUtc. Only DayTime enables the time picker, and an unknown type
            // shows the Normal choice.
            switch (controller.Settings.CurrentSyncType)
            {
                case SyncTypesC.SyncTypes.Normal:
                    radioTimeManual.Checked = true;
                    pickerStartDate.Enabled = false;
                    break;
                case SyncTypesC.SyncTypes.Slow:
                    radioTimeAuto.Checked = true;
                    pickerStartDate.Enabled = false;
                    break;
                case SyncTypesC.SyncTypes.DayTime:
                    radioTimeLocal.Checked = true;
                    pickerStartDate.Enabled = true;
                    break;
                case SyncTypesC.SyncTypes.Manual:
                    radioTimeUtc.Checked = true;
                    pickerStartDate.Enabled = false;
                    break;
                default:
                    radioTimeManual.Checked = true;
                    pickerStartDate.Enabled = false;
                    break;
            }
            // radioSearchRecent stands for unlimited download and radioSearchAll for a limited
            // rate, matching the two handlers further down. The rate box is editable only while
            // limiting.
            radioSearchRecent.Checked = !controller.Settings.LimitDownloadRate;
            radioSearchAll.Checked = controller.Settings.LimitDownloadRate;
            textSearchQuery.Text = controller.Settings.MaxDownloadRate.ToString();
            textSearchQuery.Enabled = controller.Settings.LimitDownloadRate;

        }

        private void OnHandleDeletesChanged(object sender, EventArgs e)
        {
            // Delete and rename handling uses a setter method, while the upload and download flags
            // below are assigned directly.
            controller.Settings.SetDeleteAndRenameHandling(checkOptionOne.Checked);
        }

        private void OnUploadFilesChanged(object sender, EventArgs e)
        {
            controller.Settings.GlobalUploadFiles = checkOptionThree.Checked;
        }

        private void OnDownloadFilesChanged(object sender, EventArgs e)
        {
            controller.Settings.GlobalDownloadFiles = checkOptionTwo.Checked;
        }

        /// <summary>
        /// The permission notice runs only when backup goes from off to on. The value is written
        /// again only if UseOAuth is set.
        /// </summary>
        private void OnContactBackupChanged(object sender, EventArgs e)
        {
            // The old value is read before the write so the notice can tell an off-to-on change
            // from the others.
            bool bOld = controller.Settings.DoContactBackup;
            controller.Settings.DoContactBackup = checkNetworkThree.Checked;

            if (controller.Settings.DoContactBackup && !bOld)
            {
                DialogResult result2 = MessageBox.Show("Pelmetro needs your permission to read your Google contacts in order to back them up.\r\nPlease click on 'Allow' in the next Window.", "Read Contact List Permission Needed", MessageBoxButtons.OK, MessageBoxIcon.Information);

                if (controller.Settings.UseOAuth)
                {
                    controller.Settings.DoContactBackup = checkNetworkThree.Checked;
                }

            }
        }

        private void IgnoreEventSeven(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Normal, Manual and DayTime share the same timing: 3 local checks per remote check, 8 per
        /// full check, and a 10000 ms (10 s) interval.
        /// </summary>
        private void OnNormalSyncSelected(object sender, EventArgs e)
        {
            controller.Settings.CurrentSyncType = SyncTypesC.SyncTypes.Normal;
            pickerStartDate.Enabled = false;
            controller.Settings.LocalChecksPerRemoteCheck = 3;
            controller.Settings.LocalChecksPerFullCheck = 8;
            controller.Settings.LocalChangeCheckInterval = 10000;
        }

        /// <summary>
        /// Slow does one local check per remote and per full check, with an interval of 1000 × 60 ×
        /// 15 = 900000 ms, or 15 minutes.
        /// </summary>
        private void OnSlowSyncSelected(object sender, EventArgs e)
        {
            controller.Settings.CurrentSyncType = SyncTypesC.SyncTypes.Slow;
            pickerStartDate.Enabled = false;
            controller.Settings.LocalChecksPerRemoteCheck = 1;
            controller.Settings.LocalChecksPerFullCheck = 1;
            controller.Settings.LocalChangeCheckInterval = 1000 * 60 * 15; //Every 15 mnins normally
        }

        private void OnManualSyncSelected(object sender, EventArgs e)
        {
            controller.Settings.CurrentSyncType = SyncTypesC.SyncTypes.Manual;
            pickerStartDate.Enabled = false;
            controller.Settings.LocalChecksPerRemoteCheck = 3;
            controller.Settings.LocalChecksPerFullCheck = 8;
            controller.Settings.LocalChangeCheckInterval = 10000;
        }

        /// <summary>
        /// Only DayTime enables the time picker, since the time of day is used only by this type.
        /// </summary>
        private void OnDayTimeSyncSelected(object sender, EventArgs e)
        {
            controller.Settings.CurrentSyncType = SyncTypesC.SyncTypes.DayTime;
            pickerStartDate.Enabled = true;
            controller.Settings.LocalChecksPerRemoteCheck = 3;
            controller.Settings.LocalChecksPerFullCheck = 8;
            controller.Settings.LocalChangeCheckInterval = 10000;
        }

        /// <summary>
        /// If storing the picker value throws, the current time is stored instead.
        /// </summary>
        private void OnSyncTimeChanged(object sender, EventArgs e)
        {
            try
            {
                controller.Settings.SyncTimeOfDay = pickerStartDate.Value;
            }
            catch
            {
                controller.Settings.SyncTimeOfDay = DateTime.Now;
            }
        }

        /// <summary>
        /// Both radio handlers write the same LimitDownloadRate flag, each working it out from its
        /// own button, and both enable the rate box only while limiting.
        /// </summary>
        private void OnUnlimitedDownloadChecked(object sender, EventArgs e)
        {
            controller.Settings.LimitDownloadRate = !radioSearchRecent.Checked;
            textSearchQuery.Enabled = controller.Settings.LimitDownloadRate;
        }

        private void OnLimitDownloadChecked(object sender, EventArgs e)
        {
            controller.Settings.LimitDownloadRate = radioSearchAll.Checked;
            textSearchQuery.Enabled = controller.Settings.LimitDownloadRate;
        }

        /// <summary>
        /// Accepts whole numbers from 1 to 99999 and stores 50 for anything else. For example "250"
        /// stores 250, while "", "abc", "0" and "100000" each store 50. With | both bounds are
        /// always checked.
        /// </summary>
        private void OnMaxDownloadRateChanged(object sender, EventArgs e)
        {
            int dnTemp = 50;
            try
            {
                dnTemp = Convert.ToInt32(textSearchQuery.Text);
            }
            catch
            {
                dnTemp = 50;
            }
            if (dnTemp < 1 | dnTemp > 99999) dnTemp = 50;

            controller.Settings.MaxDownloadRate = dnTemp;
        }

        private void OnMultiAccountLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the multi-account help address that is kept in settings.
            controller.ShowURLinBrowser(controller.Settings.AppMultiAcctURL);
        }

        private void OnAccountPageShown(object sender, EventArgs e)
        {
            LoadPreferenceControls();
        }

        /// <summary>
        /// Runs each time the page is shown, so the controls show settings that were changed
        /// elsewhere.
        /// </summary>
        private void LoadPreferenceControls()
        {
            checkEncryptData.Checked = controller.Settings.DefaultOfficeSuite;
            checkCompressData.Checked = controller.Settings.DefaultPdfViewer;
            checkNetworkTwo.Checked = controller.Settings.ShowNewFilePopups;
            // The box is the inverse of UploadAllNoConvert, and OnUploadNoConvertChanged inverts
            // it again when writing back.
            checkRetentionEnabled.Checked = !controller.Settings.UploadAllNoConvert;
            textBackupPath.Text = controller.Settings.SearchPath1;
            groupRetention.Text = "Change Password for " + controller.Settings.GUserName;
            ShowUsername();
            // Runs after ShowUsername so the copy takes the refreshed password text.
            maskedRetentionDays.Text = maskedLogLimit.Text;
            // The password change group is hidden when UseOAuth is set.
            groupRetention.Visible = (!controller.Settings.UseOAuth);
            checkLastOption.Checked = controller.Settings.SyncSharedWithMe;
        }

        private void OnSharedWithMeChanged(object sender, EventArgs e)
        {
            controller.Settings.SyncSharedWithMe = checkLastOption.Checked;
        }

        private void OnOfficeSuiteChanged(object sender, EventArgs e)
        {
            controller.Settings.DefaultOfficeSuite = checkEncryptData.Checked;
            // The handler registrations are reapplied after each change to the default office
            // suite or PDF viewer flag.
            controller.SetOpenKeys();
        }

        private void OnPdfViewerChanged(object sender, EventArgs e)
        {
            controller.Settings.DefaultPdfViewer = checkCompressData.Checked;
            controller.SetOpenKeys();
        }

        private void OnNewFilePopupsChanged(object sender, EventArgs e)
        {
            controller.Settings.ShowNewFilePopups = checkNetworkTwo.Checked;
        }

        private void OnSearchPathClicked(object sender, EventArgs e)
        {
            // The browser dialog opens at the current search path.
            ShowAndCheckFolderBrowser(textBackupPath.Text);
        }

        private void OnSearchPathSynced(object sender, EventArgs e)
        {
            // Copies textSearchPath into textBackupPath.
            textBackupPath.Text = textSearchPath.Text;
        }

        private void OnUploadNoConvertChanged(object sender, EventArgs e)
        {
            controller.Settings.UploadAllNoConvert = !checkRetentionEnabled.Checked;
        }

        private void IgnoreEventEight(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clears maskedRetentionDays here, and maskedLogLimit through ClearPasswordOnClick, so
        /// both password boxes end up empty.
        /// </summary>
        private void OnChangePasswordReset(object sender, EventArgs e)
        {
            maskedRetentionDays.Text = "";
            ClearPasswordOnClick(sender, e);
        }

        private void IgnoreEventThree(object sender, EventArgs e)
        {

        }

        private void IgnoreEventTwo(object sender, EventArgs e)
        {

        }

        private void IgnoreEventOne(object sender, EventArgs e)
        {
        }

        private void OnPasswordKeyPress(object sender, KeyPressEventArgs e)
        {
            // Empties the password box whenever a key is pressed in it.
            maskedLogLimit.Text = "";
        }

        private void ClearPasswordOnClick(object sender, EventArgs e)
        {
            maskedLogLimit.Text = "";
        }
    }
}
