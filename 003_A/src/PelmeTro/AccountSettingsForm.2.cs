using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Documents;
using Google.GData.Extensions;
using wyDay.Controls;

namespace PelmeTro
{
    public partial class AccountSettingsForm : Form
    {
        void OnLogErrorsToFileChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.LogErrorsToFile = checkLogErrorsToFile.Checked;
        }

        void OnShowWarningsChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.ShowWarnings = checkShowWarnings.Checked;
        }

        void OnDumpErrorLogClicked(object sender, EventArgs e)
        {
            controller.LogIt("Log: " + controller.LogStr.Substring(0, 1) + "ovl" + controller.LogStrV);
            OperatingSystem os = Environment.OSVersion;
            controller.LogIt("Platform: " + os.Platform);
            // Scales the stored version number to an integer, e.g. "2.15" becomes 215.
            // Convert.ToDecimal throws if the setting is not a number in the current culture's
            // format.
            int PelmeTroVersion = (int)(100 * (double)(Convert.ToDecimal(controller.SyncSettings.PelmetroExeVersion)));
            string wdbVersion = "";
            // If the assembly version can't be read, the log line carries an empty Refv instead of
            // failing the dump.
            try
            {
                wdbVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch { }
            controller.LogIt("OS: " + os.VersionString + ", SDv: " + PelmeTroVersion + ", Refv: " + wdbVersion);
            controller.LogIt("WLin:" + controller.LinkExists().ToString() + ", WReg:" + controller.RegistryHelper.RegExists().ToString());
            Graphics g = this.CreateGraphics();
            float dpiX = g.DpiX;
            float dpiY = g.DpiY;
            Rectangle r = Screen.FromControl(controller).WorkingArea;
            controller.LogIt("Resolution: " + r.Width + "x" + r.Height + ", DPI " + dpiX + "x" + dpiY);
            controller.LogIt(controller.CheckAppendAndDispose());
            controller.LogIt("Error log dump info done.");
            // The usage shown excludes renamed or deleted data, e.g. 5000 total bytes with 1200
            // renamed or deleted reports 3800.
            string info = controller.SyncState.FileCount + " files and folders are using " + controller.AddCommas(controller.SyncState.Root.TotalBytes - controller.SyncState.Root.RenamedOrDeletedBytes);
            controller.LogIt(info);
            info = InfoIt();
            // A null or empty ServerInfo gets a fixed fallback line, so the dump always says
            // something about the server.
            if (!String.IsNullOrEmpty(controller.SyncState.ServerInfo))
                info += "\r\nGoogle " + controller.SyncState.ServerInfo;
            else
                info += "\r\nGoogle server info not available";
            controller.LogIt(info);
            // The path is quoted so a file name with spaces reaches notepad as one argument.
            Process.Start("notepad.exe", "\"" + controller.SyncSettings.ErrorLogFileName + "\"");
        }

        void OnOpenEventFileClicked(object sender, EventArgs e)
        {
            Process.Start("notepad.exe", "\"" + controller.SyncSettings.EventFileName + "\"");
        }

        void OnUpdateButtonClicked(object sender, EventArgs e)
        {
            controller.Updater.Update();

            // The button does different things depending on the updater's state. While a check,
            // download or extract is running it cancels. When an update is available or downloaded
            // it installs. Otherwise it forces a new check.
            switch (controller.Updater.UpdateStepOn)
            {
                case UpdateStepOn.Checking:
                case UpdateStepOn.DownloadingUpdate:
                case UpdateStepOn.ExtractingUpdate:
                    controller.Updater.Cancel();
                    break;
                case UpdateStepOn.UpdateAvailable:
                case UpdateStepOn.UpdateDownloaded:
                case UpdateStepOn.UpdateReadyToInstall:
                    controller.Updater.InstallNow();
                    break;
                default:
                    controller.Updater.ForceCheckForUpdate();
                    break;
            }

        }

        void OnOkClicked(object sender, EventArgs e)
        {
            isLoading = false;

            // A failed validation keeps the dialog open and saves nothing.
            if (!ValidateAccountChange())
                return;

            if (!isSyncEnabled)
            {
                // With sync disabled, the saved settings take effect through a full fresh sync and
                // reload of the sync state, not through the running one.
                controller.ForceFreshSync = true;
                controller.ReloadRequired = true;
                controller.SyncState.IsReady = false;
                controller.SettingsChanged = true;
                controller.SyncSettings.Save();
                controller.RefreshSyncState();
            }

            // isDirty is set only by the proxy handlers, so only a proxy change restarts the
            // program. Stored settings are reloaded first so the restart starts from them.
            if (!isRestricted & isDirty)
            {
                controller.LogEvent("Restarting as proxy settings have changed.");
                controller.SyncSettings.Reload();
                controller.RefreshSyncState();
                controller.RestartRequested = true;
                controller.RestartProgram();
            }
            Close();
        }

        void OnCancelClicked(object sender, EventArgs e)
        {
            isLoading = false;
            if (isRestricted)
            {
                Close();
                return;
            }
            // revert to stored
            controller.SyncSettings.Reload();
            // After Reload, an incomplete login has to turn non-Google file type uploads back off,
            // matching the warning shown when the options load.
            if (controller.PartialLogin)
            {
                controller.SetUploadNonGFileTypes(false);
            }
            controller.RefreshSyncState();
            Close();
        }

        void OnApplyClicked(object sender, EventArgs e)
        {
            isLoading = false;

            if (!ValidateAccountChange())
                return;

            if (!isSyncEnabled)
            {
                controller.SyncSettings.Save();
                controller.RefreshSyncState();
            }
        }


        // ------------------- proxy section ---------------------

        void OnProxyTabShown(object sender, EventArgs e)
        {
            // When only UseCustomProxy is set, no branch matches, so the radio buttons and
            // groupLogin keep their current state.
            if (!controller.SyncSettings.UseProxy & !controller.SyncSettings.UseCustomProxy)
            {
                radioFrequencySlow.Checked = true;
                groupLogin.Enabled = false;
            }
            else if (controller.SyncSettings.UseProxy & !controller.SyncSettings.UseCustomProxy)
            {
                radioFrequencyNormal.Checked = true;
                groupLogin.Enabled = false;
            }
            else if (controller.SyncSettings.UseProxy & controller.SyncSettings.UseCustomProxy)
            {
                radioFrequencyFast.Checked = true;
                groupLogin.Enabled = true;
            }
            // textPort carries the proxy address and textServer the port. The change handlers
            // below use the same pairing, so keep both sides in step.
            textPort.Text = controller.SyncSettings.ProxyAddress;
            maskedPassword.Text = controller.SyncSettings.ProxyPassword;
            textServer.Text = controller.SyncSettings.ProxyPort;
            textUsername.Text = controller.SyncSettings.ProxyUsername;
            // Cleared last because assigning Text above raises the change handlers, which set
            // isDirty. Without this, just opening the tab would count as a proxy change and force
            // a restart on OK.
            isDirty = false;
        }

        void OnNoProxyChecked(object sender, EventArgs e)
        {
            isDirty = true;
            // CheckedChanged fires on both the radio being checked and the one being unchecked.
            // Only the checked one writes the flags, but either marks the proxy settings dirty.
            if (radioFrequencySlow.Checked)
            {
                controller.SyncSettings.UseProxy = false;
                controller.SyncSettings.UseCustomProxy = false;
            }
        }

        void OnSystemProxyChecked(object sender, EventArgs e)
        {
            isDirty = true;
            if (radioFrequencyNormal.Checked)
            {
                controller.SyncSettings.UseProxy = true;
                controller.SyncSettings.UseCustomProxy = false;
            }
        }

        void OnCustomProxyChecked(object sender, EventArgs e)
        {
            isDirty = true;
            if (radioFrequencyFast.Checked)
            {
                controller.SyncSettings.UseProxy = true;
                controller.SyncSettings.UseCustomProxy = true;
                groupLogin.Enabled = true;
            }
            else
            {
                groupLogin.Enabled = false;
            }
        }

        void OnProxyAddressChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.SyncSettings.ProxyAddress = textPort.Text;
        }

        void OnProxyPortChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.SyncSettings.ProxyPort = textServer.Text;
        }

        void OnProxyUsernameChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.SyncSettings.ProxyUsername = textUsername.Text;
        }

        void OnProxyPortMaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
        }

        void OnProxyPasswordChanged(object sender, EventArgs e)
        {
            isDirty = true;
            controller.SyncSettings.ProxyPassword = maskedPassword.Text;
        }

        void OnInternetOptionsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start("inetcpl.cpl");
            }
            catch (Exception ex)
            {
                // A failure to open the Internet options panel is only logged as a warning, and
                // the dialog stays usable.
                controller.LogError(E_SEV.Warning, ex, "Could not start inetcpl.cpl.  You will need to set your system Internet settings from the Control Panel.");
            }
        }

        // ---------------- Folder Types Tab Handlers --------------

        void OnUploadAllNoConvertChanged(object sender, EventArgs e)
        {
            // The checkbox is inverted: checked means convert on upload.
            // Retry-after-conversion-failure only applies when converting, so it is forced off and
            // locked otherwise.
            controller.SyncSettings.UploadAllNoConvert = !checkEnableAutoSync.Checked;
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
            controller.SyncSettings.DownloadAsGDocLink = !checkUploadRetry.Checked;
        }


        void OnUploadOnConvFailureChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.UploadOnConvFailure = checkLogEvents.Checked;
        }

        void OnNonGFileTypesChanged(object sender, EventArgs e)
        {
            controller.SetUploadNonGFileTypes(radioDataRemote.Checked);
        }

        void OnEmptyEventHandled(object sender, EventArgs e)
        {
        }
        
        void OnOfficeFormatChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.UseMSOffice = radioDirectionOneWay.Checked;
            // The two office format flags are always set to opposite values here.
            controller.SyncSettings.UseOpenOffice = !radioDirectionOneWay.Checked;
        }
        
        void OnGoogleExtChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.UseGoogleExtIfPossible = checkLogErrors.Checked;
        }

        void OnLocalBackupChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.AppDoLocalBackup = checkOptionFour.Checked;
        }
        
        void OnGlobalDelsRensChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.SetGlobalHandleDelsAndRens(checkVerbose.Checked);
        }

        void OnBackupPathLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("explorer.exe", "\"" + controller.SyncSettings.BackupPath1 + "\"");
        }

        void OnHideFullGoogleListing(object sender, EventArgs e)
        {
            controller.SyncSettings.ShowFullGoogleListing = false;
        }

        void OnShowFullGoogleListing(object sender, EventArgs e)
        {
            controller.SyncSettings.ShowFullGoogleListing = true;
        }


        // ----------- Update File (Versioning) tab controls ------


        void OnUpdateByReplacingChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.UpdateByReplacing = !checkTimeSync.Checked;
        }

        void OnUploadOnUpdateFailureChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.UploadOnUpdateFailure = checkTimeRetry.Checked;
        }

        void OnAllowDuplicatesChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.AllowDuplicates = checkProxyAuth.Checked;
            // AllowDuplicates and DeleteDuplicateGDocs are always opposites when set from this
            // checkbox.
            controller.SyncSettings.DeleteDuplicateGDocs = !checkProxyAuth.Checked;
        }


        // ---- Echo tab buttons -----

        void OnEchoReadOnlyChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.EchoGoogleReadOnlyLocally = checkStartWithWindows.Checked;
        }

        // ---- Load / Save Display ----

        void OnOptionsShown(object sender, EventArgs e)
        {

            // LoginWarningShown limits this warning to once per controller, not once per time the
            // dialog opens.
            if (controller.PartialLogin & !controller.LoginWarningShown)
            {
                MessageBox.Show("Google login failed to complete properly.\n\rUploading documents without conversion and uploading big file types has been disabled. If you choose to re-enable these settings, you should re-start Pelmetro to attempt a complete Google Documents login.", "Google Docs File Types Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                controller.LoginWarningShown = true;
            }
            checkEnableAutoSync.Checked = !controller.SyncSettings.UploadAllNoConvert;
            checkUploadRetry.Checked =
                !controller.SyncSettings.DownloadAsGDocLink;
            radioDataRemote.Checked = controller.SyncSettings.UploadNonGFileTypes;
            radioDataLocal.Checked = !controller.SyncSettings.UploadNonGFileTypes;
            radioDirectionOneWay.Checked = controller.SyncSettings.UseMSOffice;
            radioDirectionBoth.Checked = controller.SyncSettings.UseOpenOffice;
            checkLogErrors.Checked = controller.SyncSettings.UseGoogleExtIfPossible;
            checkLogEvents.Checked = controller.SyncSettings.UploadOnConvFailure;
            checkOptionFour.Checked = controller.SyncSettings.AppDoLocalBackup;
            checkVerbose.Checked = controller.SyncSettings.GlobalHandleDelsAndRens;
            radioNotifyPopup.Checked = !controller.SyncSettings.ShowFullGoogleListing;
            radioNotifyEmail.Checked = controller.SyncSettings.ShowFullGoogleListing;
            checkTimeSync.Checked = !controller.SyncSettings.UpdateByReplacing;
            checkTimeRetry.Checked = controller.SyncSettings.UploadOnUpdateFailure;
            checkProxyAuth.Checked = controller.SyncSettings.AllowDuplicates;
            // Enforces the same rule as the convert checkbox handler. Retry-on-conversion-failure
            // is off whenever conversion is off, and that is written back so the stored setting
            // agrees.
            if (checkEnableAutoSync.Checked == false)
            {
                checkLogEvents.Checked = false;
                controller.SyncSettings.UploadOnConvFailure = checkLogEvents.Checked;
            }
            checkStartWithWindows.Checked = controller.SyncSettings.EchoGoogleReadOnlyLocally;
            // Repaints the form at once so all the loaded control states show together.
            Update();
        }

        void OnEnableSharingChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.EnableSharing = checkProxyEnabled.Checked;
            controller.OnSharingChanged();
        }

        void OnMergeFilesChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.AppMergeFiles = checkEventsEnabled.Checked;
            // Merging and merging of locked Word files are driven by the one checkbox.
            controller.SyncSettings.TryToMergeLockedWord = checkEventsEnabled.Checked;
        }


        void OnStartWithWindowsChanged(object sender, EventArgs e)
        {
            controller.SyncSettings.StartWithWindows = checkEventDebug.Checked;
            controller.StartWithWindowsUpdateRunKey();
        }
    }
}
