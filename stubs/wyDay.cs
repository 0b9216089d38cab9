// Stand-in for wyDay.Controls (the wyUpdate AutomaticUpdater control and its update server, not served).
// It never finds an update: a check reports "up to date" at once, and nothing is ever downloaded,
// installed or started. Only the members the program calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace wyDay.Controls
{
    public delegate void BeforeHandler(object sender, BeforeArgs e);
    public delegate void SuccessHandler(object sender, SuccessArgs e);
    public delegate void FailHandler(object sender, FailArgs e);

    public class BeforeArgs : EventArgs { }

    public class SuccessArgs : EventArgs
    {
        public string Version;
    }

    public class FailArgs : EventArgs
    {
        public string ErrorTitle;
        public string ErrorMessage;
    }

    public enum UpdateStepOn { Nothing, Checking, DownloadingUpdate, ExtractingUpdate, UpdateAvailable, UpdateDownloaded, UpdateReadyToInstall }

    public class Translation
    {
        public string CheckForUpdatesMenu = "Check for updates";
        public string CancelCheckingMenu = "Cancel update check";
        public string CancelUpdatingMenu = "Cancel update";
        public string DownloadUpdateMenu = "Download and update now";
        public string InstallUpdateMenu = "Install update now";
    }

    public class AutomaticUpdater : Control, ISupportInitialize
    {
        public Form ContainerForm;
        public int DaysBetweenChecks;
        public string GUID;
        public int WaitBeforeCheckSecs;
        public string wyUpdateCommandline;
        public string wyUpdateLocation;
        public readonly Translation Translation = new Translation();
        public readonly string Changes = "";
        public readonly bool ClosingForInstall = false;
        // A check ends as soon as it starts, so no step is ever under way.
        public UpdateStepOn UpdateStepOn { get { return UpdateStepOn.Nothing; } }

        public event EventHandler Cancelled, ClosingAborted, ReadyToBeInstalled, UpdateAvailable;
        public event BeforeHandler BeforeChecking, BeforeDownloading;
        public event SuccessHandler UpToDate, UpdateSuccessful;
        public event FailHandler CheckingFailed, DownloadingOrExtractingFailed, UpdateFailed;

        public void BeginInit() { }
        public void EndInit() { }

        public void ForceCheckForUpdate()
        {
            BeforeChecking?.Invoke(this, new BeforeArgs());
            UpToDate?.Invoke(this, new SuccessArgs { Version = Application.ProductVersion });
        }

        // Nothing is ever checking, downloading or ready to install, so there is nothing to cancel or install.
        public void Cancel() { }
        public void InstallNow() { }
    }
}
