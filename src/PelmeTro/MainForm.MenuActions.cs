/*
 * Event handlers and helpers for the main tray form's menus. The settings test handlers save, load
 * or reset the shared settings object and then push it to the sync engine and file lists. The
 * window helpers reuse a stored status or OAuth browser form where they can and make a new one
 * when showing the old one throws. Restart and closing take down the IPC channel, drive mapping,
 * hotkey, registry associations and worker threads in a fixed order before the process ends. The
 * Google helpers add a hosted-domain path segment for non-Gmail accounts, and FindDocFileEntry
 * looks up a document entry by its id.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using AlphaFS = Alphaleonis.Win32.Filesystem;
using System.Xml.Serialization;
using System.Drawing;
using System.Threading;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// File lists kept beside FileList below; RefreshSettingsAndServices updates each one that
        /// is not null.
        /// </summary>
        private LocalFileListGen.FileListSD localFileList;
        private LocalFileListGen.FileListSD ResultFileList;
        private LocalFileListGen.FileListSD cachedSnapshot;
        internal LocalFileListGen.FileListSD FileList;
        internal SyncEngine driveService;
        public IpcServerChannel ipcChannel; // IPC channel, can only operate within same computer
        /// <summary>
        /// Declared volatile so a write on one thread is seen by reads on other threads without
        /// locking.
        /// </summary>
        internal volatile bool isSelectiveSyncActive;
        private bool isShutdownStarted; // true if already closing
        private bool wipeVaultOnExit; // true if the vault appears usable (portable or not)
        internal bool skipProcessExit; // if true then don't kill the app on closing
        internal bool InstallingUpdate; // true if closing for installation of updates
        private bool isGoogleAppsUser;
        internal bool HasHelpTopic; // true if cmd line is a url
        internal string HelpTopic; // cmd line URL
        /// <summary>
        /// Status window kept for reuse by ShowStatusForm, which replaces it when showing it
        /// throws.
        /// </summary>
        internal QuotaUsedForm statusForm;
        internal SearchForm PreferencesWindow;
        /// <summary>
        /// Modal window kept for reuse by ShowEncryptionDialog, which replaces it when showing it
        /// throws.
        /// </summary>
        internal OAuthBrowserForm encryptionDialog;
        private System.ComponentModel.IContainer components;
        private NotifyIcon trayIcon;
        private ContextMenuStrip trayMenu;
        internal wyDay.Controls.AutomaticUpdater updater; // for checking and downloading updates
        /// <summary>
        /// RefreshSettingsAndServices replaces this with the shared AppSettingsC.Instance.
        /// </summary>
        internal AppSettings.AppSettingsC settings;



        /// <summary>
        /// Saves the current settings and logs DontDelWarning, so the value can be compared after
        /// the load and reset handlers below.
        /// </summary>
        private void SerializeSettingsClick(object sender, EventArgs e)
        {
            settings.SaveSettings();
            LogStatus("Serialization test: " + settings.DontDelWarning);
        }

        /// <summary>
        /// Load comes before refresh because the refresh re-reads the shared instance and passes it
        /// on to each service.
        /// </summary>
        private void DeserializeSettingsClick(object sender, EventArgs e)
        {
            settings.LoadSettings();
            RefreshSettingsAndServices();
            LogStatus("De-Serialization test: " + settings.DontDelWarning);
        }

        /// <summary>
        /// Logs DontDelWarning before and after the reset, so the change made by ResetToDefaults
        /// shows in the log.
        /// </summary>
        private void ResetSerializationClick(object sender, EventArgs e)
        {
            LogStatus("Serialization pre reset test: " + settings.DontDelWarning);
            settings.ResetToDefaults();
            RefreshSettingsAndServices();
            LogStatus("Serialization post reset test: " + settings.DontDelWarning);
        }

        private void RunSyncEngineClick(object sender, EventArgs e)
        {
            driveService.Run();
        }

        /// <summary>
        /// Re-reads the shared settings, then calls RefreshSettings on the sync engine and on each
        /// file list. Each one is null-checked because any of them may not exist yet, and a null
        /// one is skipped.
        /// </summary>
        internal void RefreshSettingsAndServices()
        {
            settings = AppSettings.AppSettingsC.Instance; // re-read settings
            if (driveService != null)
            {
                driveService.RefreshSettings();
            }
            if (localFileList != null)
            {
                localFileList.RefreshSettings();
            }
            if (FileList != null)
            {
                FileList.RefreshSettings();
            }
            if (ResultFileList != null)
            {
                ResultFileList.RefreshSettings();
            }
            if (cachedSnapshot != null)
            {
                cachedSnapshot.RefreshSettings();
            }
        }


        /// <summary>
        /// Logs every value of the SpecialFolder enum as name=path. A folder that does not exist on
        /// this machine logs an empty path.
        /// </summary>
        private void LogSpecialFolders(object sender, EventArgs e)
        {
            var folders = Enum.GetValues(typeof(Environment.SpecialFolder)).GetEnumerator();
            while (folders.MoveNext())
            {
                Environment.SpecialFolder sf = (Environment.SpecialFolder)folders.Current;
                string specialFolderPath = Environment.GetFolderPath(sf);
                LogToFile(sf + "=" + specialFolderPath);
            }
        }

        private void HandleNoOpClick(object sender, EventArgs e)
        {
        }

        private void OpenChildWindowClick(object sender, EventArgs e)
        {
            OpenChildWindow();
        }

        /// <summary>
        /// Makes a new non-modal setup window on each call and does not keep a reference to it;
        /// BringToFront and Activate give it focus over other windows.
        /// </summary>
        private void OpenChildWindow()
        {
            var setupForm = new SetupAccountForm(this);
            setupForm.Show();
            setupForm.BringToFront();
            setupForm.Activate();
        }


        /// <summary>
        /// Hands the exit over to RequestExit.
        /// </summary>
        private void InvokeFileAction(object sender, EventArgs e)
        {
            RequestExit();
        }

        private void HandleEmptyClick(object sender, EventArgs e)
        {
        }


        private void RunCleanupClick(object sender, EventArgs e)
        {
            ShowProgressWindow();
        }

        private void CheckConnectionClick(object sender, EventArgs e)
        {
            bool b = CanCheckRemoteV2();
        }

        private void ConfirmDocumentOpen(object sender, EventArgs e)
        {
            DialogResult a = AskUserIfChanged("filename.doc");
        }


        /// <summary>
        /// Sets Bounds with the menu's current width and height, so only its position changes
        /// before it is shown.
        /// </summary>
        internal void SetTrayMenuLocation(int x, int y)
        {
            trayMenu.Bounds =
                   new System.Drawing.Rectangle(x, y,
                   trayMenu.Size.Width, trayMenu.Size.Height);
            trayMenu.Show();
        }

        /// <summary>
        /// Teardown order before a restart. A failure to unregister the IPC channel is logged and
        /// ignored so the other steps still run. Then the drive is unmapped, the hotkey and
        /// registry associations are removed, and workers are aborted and killed with short pauses
        /// in between before Application.Restart.
        /// </summary>
        internal void RestartApplication()
        {
            LogStatus("Restarting Pelmetro...");
            try
            {
                LogStatus("unregistering channel");
                ChannelServices.UnregisterChannel(ipcChannel);
            }
            catch (Exception exx)
            {
                LogStatus("unregistering channel failed: " + exx.Message);
            }
            LogStatus("unmapping drive");
            RemapDrive();
            LogStatus("unregistering hotkey");
            UnregisterHotkey();
            LogStatus("un-registering Pelmetro from the registry associations");
            UnregisterAllOpenContexts();
            LogStatus("Aborting any non GUI threads");
            AbortWorkers();

            // Gives aborted threads 50 ms before KillWorkerThreads runs.
            Thread.Sleep(50);
            if (InstallingUpdate) { LogStatus("Form 1 closing for restart"); }
            LogStatus("Restarting");
            KillWorkerThreads();
            Thread.Sleep(50);
            Application.Restart();
        }

        /// <summary>
        /// Runs the same teardown as RestartApplication. The flag below makes later calls return at
        /// once, and it is set only after the attempt to unregister the channel.
        /// </summary>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (isShutdownStarted) { return; } // so that we don't repeat
            try
            {
                LogStatus("unregistering channel");
                ChannelServices.UnregisterChannel(ipcChannel);
            }
            catch (Exception exx)
            {
                LogStatus("unregistering channel failed: " + exx.Message);
            }
            isShutdownStarted = true;
            // When the updater is closing the app to install, every step below is skipped.
            if (!updater.ClosingForInstall)
            {
                LogStatus("unmapping drive");
                RemapDrive();
                LogStatus("unregistering hotkey");
                UnregisterHotkey();
                LogStatus("un-registering Pelmetro from the registry associations");
                UnregisterAllOpenContexts();
                // The credential check runs only for the portable version and only when
                // wipeVaultOnExit is set; it is passed the lower-cased user name.
                if (settings.PortableVersion & wipeVaultOnExit)
                {
                    LogStatus("Wiping credentials from vault for " + settings.GUserName.ToLower());
                    bool b = VerifyCredentialStorage(settings.GUserName.ToLower());
                }
                LogStatus("Aborting or killing any non GUI threads");
                AbortWorkers();
                KillWorkerThreads();

                if (InstallingUpdate) { LogStatus("Form 1 closing for auto-update"); }
                Thread.Sleep(50);
                // The app exits only when neither update flag is set. Environment.Exit(0) then
                // ends the process unless skipProcessExit asks to leave it running.
                if (!updater.ClosingForInstall & !InstallingUpdate)
                {
                    Application.Exit();
                    if (!skipProcessExit)
                    {
                        Environment.Exit(0);
                    }
                }

                // Reached when the process was not ended above: an update install is pending or
                // skipProcessExit is set.
                LogStatus(" but not dead yet - still wating for buggy wyUpdate component...");
            }
        }

        /// <summary>
        /// Runs HideToTray on the UI thread through Invoke. Any exception, for example from a form
        /// whose handle is gone, is ignored.
        /// </summary>
        private void InvokeOnUiThread()
        {
            try { var b = Invoke(new MethodInvoker(HideToTray)); Thread.Sleep(0); } catch (Exception) { }
        }

        private void ShowStatusFormClick(object sender, EventArgs e)
        {
            ShowStatusForm();
        }

        /// <summary>
        /// Reuses the stored window. If refreshing or showing it throws, for example because it was
        /// disposed after being closed, a new one is made and shown instead. BringToFront is called
        /// outside the try.
        /// </summary>
        internal void ShowStatusForm()
        {
            if (statusForm != null)
            {
                statusForm.BringToFront();
                try { statusForm.UpdateQuotaDisplay(); statusForm.Show(); } catch {
                    statusForm = new QuotaUsedForm(this);
                    statusForm.UpdateQuotaDisplay();
                    statusForm.Show();
                }
            }
            else
            {
                statusForm = new QuotaUsedForm(this);
                statusForm.UpdateQuotaDisplay();
                statusForm.Show();
            }
        }

        internal void ShowSelectiveSync()
        {
            ShowSelectiveSync("selsync");
        }

        /// <summary>
        /// Opens the dialog modally, so this call blocks until it is closed. Any failure is
        /// reported with code 9.
        /// </summary>
        internal void ShowSelectiveSync(string mode)
        {
            try
            {
                var selectiveSyncForm = new SelectiveSyncForm(this, mode);
                isSelectiveSyncActive = false; // This fixes problem where Form1 not launched and sel sync window not brought in front.
                selectiveSyncForm.Activate();
                selectiveSyncForm.ShowDialog();
            }
            catch (Exception exx)
            {
                ReportError(9, exx, "Error during selective sync");
            }
        }

        /// <summary>
        /// A disposed form is reported with code 0 and a message that no password is set. Other
        /// errors are reported with code 9.
        /// </summary>
        internal void ShowEncryptionSettings()
        {
            try
            {
                var encryptionForm = new EncryptionSettingsForm(this);
                encryptionForm.Activate();
                DialogResult d = encryptionForm.ShowDialog();
            }
            catch (ObjectDisposedException eOD)
            {
                ReportError(0, eOD, "No password set, file encryption will not work");
            }
            catch (Exception exx)
            {
                ReportError(9, exx, "Error during enc settings");
            }
        }

        /// <summary>
        /// Shows the manual OAuth dialog on the UI thread and returns the access code typed into
        /// it. Invoke is synchronous, so AccessCode is read only after the dialog closes. Returns
        /// an empty string when any exception is caught.
        /// </summary>
        internal string ShowOAuthManager(string accessLink)
        {
            try
            {
                // login using manual OAuth win forms embedded browser...
                var shower = new DialogShower();
                shower.Dialog = new ManualOAuthForm(this);
                shower.Dialog.AccessLink = accessLink;
                object o = Invoke(new Action(shower.ShowDialogNow));
                return shower.Dialog.AccessCode;
            }
            catch (ObjectDisposedException eOD)
            {
                ReportError(0, eOD, "Error showing ManOAuthForm");
            }
            catch (Exception exx)
            {
                ReportError(9, exx, "Error during ManOAuthForm settings");
            }
            return "";
        }


        /// <summary>
        /// Logs the new version and the running assembly version, then shows a 5000 ms tray
        /// balloon. A failure to show it is ignored.
        /// </summary>
        private void OnUpdateSuccess(object sender, wyDay.Controls.SuccessArgs e)
        {
            // if successful
            LogStatus("Pelmetro successfully updated to version " + e.Version + "(" + Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")" + e.ToString());
            try
            {
                trayIcon.ShowBalloonTip(5000, "Update successful", "Pelmetro version " + e.Version, ToolTipIcon.Info);
            }
            catch { }
        }


        internal void OpenDocsPath(string path)
        {
            string ua="";
            ua = "https://docs.google.com" + GetAccountPathSuffix() + path;
            OpenUrl(ua);
        }

        internal void OpenSpreadsheetsPath(string path)
        {
            string ua="";
            ua = "https://spreadsheets.google.com" + GetAccountPathSuffix() + path;
            OpenUrl(ua);
        }

        internal string GetAccountPathSuffix()
        {
            string ua = "";

            if (settings.UserHasPremierAcct | driveService.Session.IsHostedAccount | isGoogleAppsUser)
            {
                int a = settings.GUserName.IndexOf("@");
                string ub = settings.GUserName.Substring(a + 1).ToLower(); // gets the domain alone
                if (ub != "googlemail.com" & ub != "gmail.com" & ub.Length > 3)
                {
                    ua = "/a/" + ub;
                }
            }
            return ua;
        }


        private void CreateDocumentClick(object sender, EventArgs e)
        {
            OpenDocsPath("/document/create"); // finally create a word doc @ docs.google.com
        }

        private void CreatePresentationClick(object sender, EventArgs e)
        {
            OpenDocsPath("/presentation/create?usp=drive_sync&authuser=0");
        }

        private void CreateSpreadsheetClick(object sender, EventArgs e)
        {
            OpenSpreadsheetsPath("/ccc?new");
        }

        private void CreateFormClick(object sender, EventArgs e)
        {
            OpenSpreadsheetsPath("/newform");
        }

        private void CreateDrawingClick(object sender, EventArgs e)
        {
            OpenDocsPath("/drawings/create");
        }

        private void ComposeMailClick(object sender, EventArgs e)
        {
            OpenUrl("https://mail.google.com" + GetAccountPathSuffix() + "/mail/?shva=1#compose");
        }

        private void OpenCalendarClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(GetAccountPathSuffix()))
            {
                OpenUrl("https://www.google.com/calendar/render");
            }
            else
            {
                OpenUrl("http://www.google.com/calendar/hosted" + GetAccountPathSuffix().Substring(2));
            }
        }

        private void OpenTasksClick(object sender, EventArgs e)
        {
            OpenUrl("https://mail.google.com/tasks/canvas?pli=1");
        }

        private void OpenTemplatesClick(object sender, EventArgs e)
        {
            OpenDocsPath("/templates");
        }

        /// <summary>
        /// Maps a command-line create word to the same URLs as the menu handlers. Matching is exact
        /// and case-sensitive; any other word is reported with code 1.
        /// </summary>
        internal void OpenCreateCommand(string command)
        { // in response to create command line
            switch (command)
            {
                case "doc":
                    OpenDocsPath("/document/create");
                    break;
                case "sheet":
                    OpenSpreadsheetsPath("/ccc?new");
                    break;
                case "presentation":
                    OpenDocsPath("/presentation/create?usp=drive_sync&authuser=0");
                    break;
                case "email":
                    OpenUrl("https://mail.google.com" + GetAccountPathSuffix() + "/mail/?shva=1#compose");
                    break;
                case "calendar":
                    if (string.IsNullOrEmpty(GetAccountPathSuffix()))
                    {
                        OpenUrl("https://www.google.com/calendar/render");
                    }
                    else
                    {
                        OpenUrl("http://www.google.com/calendar/hosted" + GetAccountPathSuffix().Substring(2));
                    }
                    break;
                default:
                    ReportError(1, new Exception("unknown create command line"), "options are -create doc, presentation, sheet, email, calendar");
                    break;
            }
        }

        /// <summary>
        /// A command-line HelpTopic is opened only when HasHelpTopic is set and the topic is longer
        /// than 3 characters. Otherwise the help URL from settings is opened.
        /// </summary>
        private void OpenHelpClick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(HelpTopic)) // not initialized by cmd line, so...
            {
                OpenUrl(settings.HelpURL);
            }
            else // initialized by cmd line, so...
            {
                if (HelpTopic.Length > 3 & HasHelpTopic) // cmd line is a url
                {
                    OpenUrl(HelpTopic);
                }
                else
                {
                    OpenUrl(settings.HelpURL);
                }
            }
        }

        private void OpenFaqClick(object sender, EventArgs e)
        {
            OpenUrl(settings.FAQURL);
        }

        private void OpenForumsClick(object sender, EventArgs e)
        {
            OpenUrl(settings.ForumsURL);
        }

        /// <summary>
        /// Opens the invite page through OpenInvitePage.
        /// </summary>
        private void RunUpdateCheckClick(object sender, EventArgs e)
        {
            OpenInvitePage();
        }

        private void OpenStatusFromMenu(object sender, EventArgs e)
        {
            ShowStatusForm();
        }

        /// <summary>
        /// Shows the tray menu at the mouse pointer, opening upward and to the right.
        /// </summary>
        private void ShowTrayMenu(object sender, CancelEventArgs e)
        {
            trayMenu.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
        }

        private void OnSyncEngineResume(object sender, EventArgs e)
        {
            driveService.Resume();
        }

        private void OnSyncEngineStop(object sender, EventArgs e)
        {
            driveService.Stop();
        }


        /// <summary>
        /// Scans FileList in order and compares the stored DocIdHash before the full string, so
        /// most entries are rejected by an int compare. For a match, DocIdHash must hold the same
        /// string hash of DocId. Returns null when no entry matches. docId and FileList must not be
        /// null.
        /// </summary>
        internal DocFileEntry FindDocFileEntry(string docId)
        {
            var obj = docId.GetHashCode();
            foreach (DocFileEntry f in FileList.DocFileInfo)
            {
                if (obj == f.DocIdHash)
                {
                    if (docId == f.DocId)
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Works like ShowStatusForm but shows the window modally. If ShowDialog throws on the
        /// stored form, a new one is made and shown.
        /// </summary>
        internal void ShowEncryptionDialog()
        {
            if (encryptionDialog != null)
            {
                encryptionDialog.BringToFront();
                try { encryptionDialog.ShowDialog(); } catch {
                    encryptionDialog = new OAuthBrowserForm(this);
                    encryptionDialog.ShowDialog();
                }
            }
            else
            {
                encryptionDialog = new OAuthBrowserForm(this);
                DialogResult res = encryptionDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Standard form disposal: the designer's components container is disposed only on an
        /// explicit dispose, and the base class disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }
    }
}
