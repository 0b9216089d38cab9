/*
 * Event handlers for the settings form. Most copy each control's state into controller.Settings as
 * it changes, and the tab loaders read the settings back into the controls. Proxy edits mark the
 * form dirty, and OK then reloads the settings and restarts the app unless the form is in
 * restricted mode. OK and Apply validate the account change first and, when sync is off, save the
 * settings and push them to the controller; Cancel reloads the stored settings. The diagnostic
 * buttons write platform, version, screen and account details to the log and open log files in
 * Notepad.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using wyDay.Controls;

namespace WindowsFormsApplication1
{
    public partial class SettingsForm : Form
    {
        void OnLogErrorsToFileChanged(object sender, EventArgs e)
        {
            controller.Settings.LogErrorsToFile = checkLogErrorsToFile.Checked;
        }

        void OnShowWarningsChanged(object sender, EventArgs e)
        {
            controller.Settings.ShowWarnings = checkShowWarnings.Checked;
        }

        void OnDumpErrorLogClicked(object sender, EventArgs e)
        {
            OperatingSystem os = Environment.OSVersion;
            controller.UpdateLogEvent("Platform: " + os.Platform);
            // The version is scaled by 100 and truncated through double, so 1.25 gives 125 and
            // 1.257 gives 125, because 125.7 is cut rather than rounded.
            int PelmeTroVersion = (int)(100 * (double)(Convert.ToDecimal(controller.Settings.PelmetroExeVersion)));
            string wdbVersion = "";
            // If reading the assembly version throws, the failure is swallowed and the log line
            // carries an empty version.
            try
            {
                wdbVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch { }
            controller.UpdateLogEvent("OS: " + os.VersionString + ", SDv: " + PelmeTroVersion + ", Refv: " + wdbVersion);
            // The DPI comes from a Graphics object for this form, and the resolution comes from
            // the working area of the screen showing the controller, which excludes the taskbar.
            Graphics g = this.CreateGraphics();
            float dpiX = g.DpiX;
            float dpiY = g.DpiY;
            Rectangle r = Screen.FromControl(controller).WorkingArea;
            controller.UpdateLogEvent("Resolution: " + r.Width + "x" + r.Height + ", DPI " + dpiX + "x" + dpiY);
            controller.UpdateLogEvent("Error log dump info done.");
            // The free-space and account details are logged after the header lines, and only then
            // is the error log opened. The file name is quoted so that a path with spaces reaches
            // Notepad as one argument.
            controller.DumpSpace();
            controller.UpdateLogEvent(GetAccountInfoText());
            Process.Start("notepad.exe", "\"" + controller.Settings.ErrorLogFileName + "\"");
        }

        void OnOpenEventFileClicked(object sender, EventArgs e)
        {
            Process.Start("notepad.exe", "\"" + controller.Settings.EventFileName + "\"");
        }

        void OnUpdateButtonClicked(object sender, EventArgs e)
        {
            // The same button acts on whatever step the updater is on. A running check, download
            // or extraction is cancelled, a found or downloaded update is installed, and any other
            // step starts a forced check.
            controller.automaticUpdater1.Update();

            switch (controller.automaticUpdater1.UpdateStepOn)
            {
                case UpdateStepOn.Checking:
                case UpdateStepOn.DownloadingUpdate:
                case UpdateStepOn.ExtractingUpdate:
                    controller.automaticUpdater1.Cancel();
                    break;
                case UpdateStepOn.UpdateAvailable:
                case UpdateStepOn.UpdateDownloaded:
                case UpdateStepOn.UpdateReadyToInstall:
                    controller.automaticUpdater1.InstallNow();
                    break;
                default:
                    controller.automaticUpdater1.ForceCheckForUpdate();
                    break;
            }

        }

        void OnOkClicked(object sender, EventArgs e)
        {
            isLoading = false;

            // If validation fails, the form stays open and nothing is saved or restarted.
            if (!ValidateAccountChange())
                return;

            if (!isSyncEnabled)
            {
                // With sync disabled, the settings are saved and handed to the running objects.
                // Closing the form then forces a full pass (RestartAfterPrefsClose).
                controller.Settings.DoSerialization();
                controller.UpdateSettings();
            }

            // Both operands are plain bools, so the non-short-circuit & gives the same result as
            // &&. Only proxy edits set isDirty, so only they trigger the restart. Settings are
            // reloaded from storage and DoingRestart is set before RestartPelmetroApp is called.
            if (!isRestricted & isDirty)
            {
                controller.LogEvent("Restarting as proxy settings have changed.");
                controller.Settings.LoadSettings();
                controller.UpdateSettings();
                controller.DoingRestart = true;
                controller.RestartPelmetroApp();
            }
            Close();
        }

        void OnCancelClicked(object sender, EventArgs e)
        {
            isLoading = false;
            // In restricted mode the form closes without reloading, so no settings are reverted.
            if (isRestricted)
            {
                Close();
                return;
            }
            // revert to stored
            controller.Settings.LoadSettings();
            controller.UpdateSettings();
            // After the reload, an incomplete login has to turn non-Google file type uploads back
            // off, matching the warning shown when the options load.
            if (controller.GDirectFailed)
            {
                controller.SetGDirectFeatures(false);
            }
            Close();
        }

        void OnApplyClicked(object sender, EventArgs e)
        {
            isLoading = false;

            if (!ValidateAccountChange())
                return;

            // Apply mirrors OK's save step, but it neither restarts on proxy changes nor closes
            // the form.
            if (!isSyncEnabled)
            {
                controller.Settings.DoSerialization();
                controller.UpdateSettings();
            }
        }


        // ------------------- proxy section ---------------------

        void OnProxyTabShown(object sender, EventArgs e)
        {
            // Neither flag selects the first radio with the login group off, UseProxy alone
            // selects the second, and both flags select the third with the login group on.
            // UseCustomProxy without UseProxy matches no branch, so the radios keep their current
            // state.
            if (!controller.Settings.UseProxy & !controller.Settings.UseCustomProxy)
            {
                radioFrequencySlow.Checked = true;
                groupLogin.Enabled = false;
            }
            else if (controller.Settings.UseProxy & !controller.Settings.UseCustomProxy)
            {
                radioFrequencyNormal.Checked = true;
                groupLogin.Enabled = false;
            }
            else if (controller.Settings.UseProxy & controller.Settings.UseCustomProxy)
            {
                radioFrequencyFast.Checked = true;
                groupLogin.Enabled = true;
            }
            // ProxyAddress goes into textPort and ProxyPort into textServer. This is the same
            // pairing the address and port change handlers use when they write back.
            textPort.Text = controller.Settings.ProxyAddress;
            maskedPassword.Text = controller.Settings.ProxyPassword;
            textServer.Text = controller.Settings.ProxyPort;
            textUsername.Text = controller.Settings.ProxyUsername;
            // Filling the text boxes above can run their change handlers, which set isDirty.
            // Clearing it last means a freshly shown tab does not count as an edit.
            isDirty = false;
        }

        void OnNoProxyChecked(object sender, EventArgs e)
        {
            // isDirty is set whether this button was checked or unchecked, but the flags are
            // written only when it is the checked one.
            isDirty = true;
            if (radioFrequencySlow.Checked)
            {
                controller.Settings.UseProxy = false;
                controller.Settings.UseCustomProxy = false;
            }
        }

        void OnSystemProxyChecked(object sender, EventArgs e)
        {
            isDirty = true;
            if (radioFrequencyNormal.Checked)
            {
                controller.Settings.UseProxy = true;
                controller.Settings.UseCustomProxy = false;
            }
        }

        void OnCustomProxyChecked(object sender, EventArgs e)
        {
            isDirty = true;
            if (radioFrequencyFast.Checked)
            {
                controller.Settings.UseProxy = true;
                controller.Settings.UseCustomProxy = true;
                groupLogin.Enabled = true;
            }
            else
            {
                // Leaving the custom choice disables the login fields again.
                groupLogin.Enabled = false;
            }
        }

        void OnProxyAddressChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.Settings.ProxyAddress = textPort.Text;
        }

        void OnProxyPortChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.Settings.ProxyPort = textServer.Text;
        }

        void OnProxyUsernameChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.Settings.ProxyUsername = textUsername.Text;
        }

        void OnProxyPortMaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
        }

        void OnProxyPasswordChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.Settings.ProxyPassword = maskedPassword.Text;
        }

        void OnInternetOptionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The Internet Options control panel applet is started. If that fails, the error
                // goes to ProgramErrorHandler with code 0 and the given message.
                Process.Start("inetcpl.cpl");
            }
            catch (Exception ex)
            {
                controller.ProgramErrorHandler(0, ex, "Could not start inetcpl.cpl.  You will need to set your system Internet settings from the Control Panel.");
            }
        }

        // ---------------- Folder Types Tab Handlers --------------

        void OnUploadAllNoConvertChanged(object sender, EventArgs e)
        {
            // The checkbox shows the inverse of UploadAllNoConvert. Unchecking it also clears and
            // locks checkLogEvents, and checking it re-enables checkLogEvents and forces it on.
            controller.Settings.UploadAllNoConvert = !checkEnableAutoSync.Checked;
            if (checkEnableAutoSync.Checked == false)
            {
                checkLogEvents.Checked = false;
                checkLogEvents.Enabled = false;
            }
            else
            {
                checkLogEvents.Enabled = true;
                checkLogEvents.Checked = true;
            }
        }

        void OnDownloadAsGDocLinkChanged(object sender, EventArgs e)
        {
            // The setting is stored as the inverse of the checkbox, matching how OnOptionsShown
            // loads it.
            controller.Settings.DownloadAsGDocLink = !checkUploadRetry.Checked;
        }


        void OnUploadOnConvFailureChanged(object sender, EventArgs e)
        {
            controller.Settings.UploadOnConvFailure = checkLogEvents.Checked;
        }

        void OnNonGFileTypesChanged(object sender, EventArgs e)
        {
            // The controller applies the remote radio's state, and OnOptionsShown later reads it
            // back through UploadNonGFileTypes.
            controller.SetGDirectFeatures(radioDataRemote.Checked);
        }

        void OnEmptyEventHandled(object sender, EventArgs e)
        {
        }
        
        void OnOfficeFormatChanged(object sender, EventArgs e)
        {
            // The two office flags are always written as opposites from one radio.
            controller.Settings.UseMSOffice = radioDirectionOneWay.Checked;
            controller.Settings.UseOpenOffice = !radioDirectionOneWay.Checked;
        }
        
        void OnGoogleExtChanged(object sender, EventArgs e)
        {
            controller.Settings.UseGoogleExtIfPossible = checkLogErrors.Checked;
        }

        void OnLocalBackupChanged(object sender, EventArgs e)
        {
            controller.Settings.AppDoLocalBackup = checkOptionFour.Checked;
        }
        
        void OnGlobalDelsRensChanged(object sender, EventArgs e)
        {
            // The setting is written through SetDeleteAndRenameHandling and read back as
            // GlobalHandleDelsAndRens.
            controller.Settings.SetDeleteAndRenameHandling(checkVerbose.Checked);
        }

        void OnBackupPathLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Explorer opens the first backup path, quoted to keep any spaces intact.
            Process.Start("explorer.exe", "\"" + controller.Settings.BackupPath1 + "\"");
        }

        void OnHideFullGoogleListing(object sender, EventArgs e)
        {
            // These two handlers write fixed values without checking the sender's state.
            controller.Settings.ShowFullGoogleListing = false;
        }

        void OnShowFullGoogleListing(object sender, EventArgs e)
        {
            controller.Settings.ShowFullGoogleListing = true;
        }


        // ----------- Update File (Versioning) tab controls ------


        void OnUpdateByReplacingChanged(object sender, EventArgs e)
        {
            // The setting is stored inverted, as OnOptionsShown expects.
            controller.Settings.UpdateByReplacing = !checkTimeSync.Checked;
        }

        void OnUploadOnUpdateFailureChanged(object sender, EventArgs e)
        {
            controller.Settings.UploadOnUpdateFailure = checkTimeRetry.Checked;
        }

        void OnAllowDuplicatesChanged(object sender, EventArgs e)
        {
            controller.Settings.AllowDuplicates = checkProxyAuth.Checked;
            // Allowing duplicates and deleting duplicate documents are kept opposite.
            controller.Settings.DeleteDuplicateGDocs = !checkProxyAuth.Checked;
        }


        // ---- Echo tab buttons -----

        void OnEchoReadOnlyChanged(object sender, EventArgs e)
        {
            controller.Settings.EchoGoogleReadOnlyLocally = checkStartWithWindows.Checked;
        }

        // ---- Load / Save Display ----

        void OnOptionsShown(object sender, EventArgs e)
        {

            // The warning shows at most once while GDirectFailedWarningShown stays set on the
            // controller.
            if (controller.GDirectFailed & !controller.GDirectFailedWarningShown)
            {
                MessageBox.Show("Google login failed to complete properly.\n\rUploading documents without conversion and uploading big file types has been disabled. If you choose to re-enable these settings, you should re-start Pelmetro to attempt a complete Google Documents login.", "Google Docs File Types Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                controller.GDirectFailedWarningShown = true;
            }
            // Each inverted assignment here matches an inversion in that control's change handler,
            // so a load followed by a save leaves the settings unchanged.
            checkEnableAutoSync.Checked = !controller.Settings.UploadAllNoConvert;
            checkUploadRetry.Checked =
                !controller.Settings.DownloadAsGDocLink;
            radioDataRemote.Checked = controller.Settings.UploadNonGFileTypes;
            radioDataLocal.Checked = !controller.Settings.UploadNonGFileTypes;
            radioDirectionOneWay.Checked = controller.Settings.UseMSOffice;
            radioDirectionBoth.Checked = controller.Settings.UseOpenOffice;
            checkLogErrors.Checked = controller.Settings.UseGoogleExtIfPossible;
            checkLogEvents.Checked = controller.Settings.UploadOnConvFailure;
            checkOptionFour.Checked = controller.Settings.AppDoLocalBackup;
            checkVerbose.Checked = controller.Settings.GlobalHandleDelsAndRens;
            radioNotifyPopup.Checked = !controller.Settings.ShowFullGoogleListing;
            radioNotifyEmail.Checked = controller.Settings.ShowFullGoogleListing;
            checkTimeSync.Checked = !controller.Settings.UpdateByReplacing;
            checkTimeRetry.Checked = controller.Settings.UploadOnUpdateFailure;
            checkProxyAuth.Checked = controller.Settings.AllowDuplicates;
            // When uploads without conversion are off, the conversion-failure upload is forced off
            // too, and the setting is written directly so that it matches the cleared box.
            if (checkEnableAutoSync.Checked == false)
            {
                checkLogEvents.Checked = false;
                controller.Settings.UploadOnConvFailure = checkLogEvents.Checked;
            }
            checkStartWithWindows.Checked = controller.Settings.EchoGoogleReadOnlyLocally;
            // Control.Update repaints the form's invalidated areas right away, so the loaded
            // values appear at once.
            Update();
        }

        void OnEnableSharingChanged(object sender, EventArgs e)
        {
            controller.Settings.EnableSharing = checkProxyEnabled.Checked;
            // After EnableSharing changes, SetRightClickKeys is called so the controller can apply
            // the new value.
            controller.SetRightClickKeys();
        }

        void OnMergeFilesChanged(object sender, EventArgs e)
        {
            controller.Settings.AppMergeFiles = checkEventsEnabled.Checked;
            // One checkbox drives both merge settings, so they always hold the same value.
            controller.Settings.TryToMergeLockedWord = checkEventsEnabled.Checked;
        }


        void OnStartWithWindowsChanged(object sender, EventArgs e)
        {
            controller.Settings.StartWithWindows = checkEventDebug.Checked;
            // SetStartupKeys is called right after the flag changes, so the controller can apply
            // the new startup choice.
            controller.SetStartupKeys();
        }

        void buttonSelectiveSync_Click(object sender, EventArgs e)
        {
            controller.ShowSelectiveSync();
        }

        // Fills every tab still in mainTabs from its settings, in tab order. ShowOnlyProxyTab
        // leaves only the proxy tab, so only that one is filled then. The General tab has no
        // handler of its own.
        void SettingsForm_Shown(object sender, EventArgs e)
        {
            if (mainTabs.TabPages.Contains(pageLogs)) OnAccountPageShown(sender, e);
            if (mainTabs.TabPages.Contains(pageSetup)) btnBrowseModDocRoot_Click(sender, e);
            if (mainTabs.TabPages.Contains(pageSync)) LoadSyncOptions(sender, e);
            if (mainTabs.TabPages.Contains(pageOptions)) OnOptionsShown(sender, e);
            if (mainTabs.TabPages.Contains(pageSearch)) EditSettingsForm_Shown(sender, e);
            if (mainTabs.TabPages.Contains(pageAdvanced)) LoadLogOptions(sender, e);
            if (mainTabs.TabPages.Contains(pageRestricted)) OnProxyTabShown(sender, e);
        }
    }
}
