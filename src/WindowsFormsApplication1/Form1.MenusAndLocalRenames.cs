/*
 * Handles the direct Google login and turns non-Google file support on or off based on the cookies
 * and token it returns. Also holds debug buttons and settings reload, shutdown and restart steps,
 * and tray-menu items that open Google web apps under the user's domain prefix. The rest carries
 * local renames over to Google: a folder watcher collects local deletions and renames in static
 * lists on LocalDelRenC. HandleLocalRenames copies and resets those lists, finds each renamed path
 * in FL2.DocFileInfo, and renames the matching Google document. When the changes feed is in use,
 * it also rewrites the entry's in-memory path and hash fields so the rename does not look like a
 * new local change.
 */
using LocalFileListGen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Google.GData.Client;
using Google.GData.Documents;
using Google.Documents;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Serialization.Formatters;
using System.Net.NetworkInformation;
using System.Reflection;
using wyDay.Controls;
using System.Xml.XPath;
using System.Net.Mime;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds a new Authentication into GDirectAuth and then takes one of two routes. In
        /// licence-check mode it only calls GetAuthFromAppspot and returns. Otherwise it logs in
        /// with Auth2Gdocs and checks the returned cookies and token by account type. On failure it
        /// disables non-Google file support through SetGDirectFeatures(false) and sets
        /// GDirectFailed.
        /// </summary>
        private void GDirectLogin(string Username, string Password, bool JustCheckLicence)
        {
            try
            {
                GDirectAuth = new Authentication(this, Username, Password);

                if (JustCheckLicence == false)
                {
                    UpdateLogEvent("UploadGDirect set, logging in directly...");
                    GDirectAuth.Auth2Gdocs();
                }
                else
                {
                    UpdateLogEvent("UploadGDirect NOT set, just checking authsync");
                    try
                    {
                        // GotAuthFromAppspot is read just below. The catch forces it to false, so
                        // a thrown exception is reported twice: once here and once by the check
                        // that follows.
                        GDirectAuth.GetAuthFromAppspot();
                    }

                    catch (Exception Ex)
                    {
                        ProgramErrorHandler(1, Ex, "Google OAuth error, retrying");
                        GotAuthFromAppspot = false;
                    }

                    if (GotAuthFromAppspot == false)
                    {
                        Exception X1 = new Exception("Google Auth Error");
                        ProgramErrorHandler(1, X1, "Google OAuth error, retrying");
                    }

                    // Licence-check mode returns before any cookie check, so it never sets
                    // GDirectFailed or changes the upload settings.
                    return;
                }

                Password = ""; // get rid of the password ASAP

                string HelpText = "Try verifying your account by logging in using a web browser, perhaps entering a " +
                    "CAPCTHA, and then restarting Pelmetro. PelmeTro will continue working, but uploading of big files " +
                    "and non-Google filetypes will be disabled. \r\n" +
                    "If the error persists visit www.pelmetro.com for an updated version.";

                // Selects the help text that ProgramErrorHandler shows. It stays 0 in the free
                // Apps branch and becomes 9 or 7 in the final branch.
                int HelpMessageIndex = 0;

                if (Settings.UploadNonGFileTypes == true)
                {
                    HelpMessageIndex = 0;
                }

                // Account kinds are tested in order: free Apps, then premium, then all others.
                // Only the last kind also requires the SID cookie and the Google token.
                if (GDocs.AccountData.IsFreeAppsAcct == true)
                {
                    if (GDirectAuth.Writely_SID == null)
                    {
                        Exception X1 = new Exception("Google direct authentication failed (WRITELYH missing).");
                        ProgramErrorHandler(HelpMessageIndex, X1, "Authentication WRITELYH missing. \n" + HelpText);

                        // CriticalLoginError must be decided before SetGDirectFeatures(false),
                        // because that call clears UploadNonGFileTypes and the test would then
                        // always be false.
                        if (Settings.UploadNonGFileTypes == true) { CriticalLoginError = true; }
                        SetGDirectFeatures(false);

                        GDirectFailed = true;
                    }
                    else
                    {
                        UpdateLogEvent("Free Apps direct login authentication OK.");
                    }
                }

                else if (GDocs.AccountData.IsPremiumAccount == true)
                {
                    if (GDirectAuth.Writely_SID == null)
                    {
                        // A premium account with a missing cookie is recorded as premium and
                        // logged with help index 1. Features stay enabled and GDirectFailed is not
                        // set.
                        Settings.SetPremiumAcct(GDocs.AccountData.IsPremiumAccount);
                        Exception X1 = new Exception("Google direct authentication failed (WRITELYH missing). Premium account OK.");
                        ProgramErrorHandler(1, X1, "Authentication WRITELYH missing. \n" + HelpText);
                        UpdateLogEvent("TreatPremiumAsNormal set, but no cookies, so resumable uploads will work the Google way");
                    }
                    else
                    {
                        UpdateLogEvent("Premium login authentication OK.");
                    }
                }
                else
                {
                    // Null is checked here before the next branch calls ToString on the same
                    // properties, which would throw on a null cookie.
                    if ((GDirectAuth.Writely_SID == null) | (GDirectAuth.SID == null))
                    {
                        // Index 9 with CriticalLoginError applies when the user depended on
                        // non-Google or unconverted uploads. Otherwise index 7 gives the milder
                        // retry-later message.
                        if (Settings.UploadNonGFileTypes | Settings.UploadAllNoConvert)
                        {
                            HelpMessageIndex = 9;
                            CriticalLoginError = true;
                        }
                        else
                        {
                            HelpMessageIndex = 7; // file upload - retry later message
                        }

                        Exception X1 = new Exception("Google direct authentication failed (WRITELYH missing).");
                        ProgramErrorHandler(HelpMessageIndex, X1, "Authentication writeley SI missing. \n" + HelpText);
                        SetGDirectFeatures(false);

                        GDirectFailed = true;

                        // Only this branch calls Settings.DoSerialization after turning these
                        // options off. The empty-cookie and missing-token branches do not call it.
                        Settings.UploadNonGFileTypes = false;
                        Settings.UploadAllNoConvert = false;
                        Settings.DoSerialization();
                    }
                    else if (string.IsNullOrEmpty(GDirectAuth.Writely_SID.ToString()) | string.IsNullOrEmpty(GDirectAuth.SID.ToString()))
                    {
                        if (Settings.UploadNonGFileTypes | Settings.UploadAllNoConvert)
                        {
                            HelpMessageIndex = 9;
                            CriticalLoginError = true;
                        }
                        else
                        {
                            HelpMessageIndex = 7; // file upload - retry later message
                        }
                        Exception X1 = new Exception("Google direct authentication failed (SID cookies empty).");
                        ProgramErrorHandler(HelpMessageIndex, X1, "Authentication SID cookies empty. \n" + HelpText);
                        SetGDirectFeatures(false);

                        GDirectFailed = true;
                    }
                    else if (string.IsNullOrEmpty(GDirectAuth.GoogleToken))
                    {
                        if (Settings.UploadNonGFileTypes | Settings.UploadAllNoConvert)
                        {
                            HelpMessageIndex = 9;
                            CriticalLoginError = true; // don't retry this
                        }
                        else
                        {
                            HelpMessageIndex = 7; // file upload - retry later message
                        }
                        Exception X1 = new Exception("Google direct authentication failed (token ob).");
                        ProgramErrorHandler(HelpMessageIndex, X1, "Authentication token missing.\n" + HelpText);
                        SetGDirectFeatures(false);

                        GDirectFailed = true;
                    }
                    else
                    {
                        UpdateLogEvent("Direct login authentication and token retrieval succeeded.");
                    }

                    // The limited-mode status text is shown only for the retry-later case. Index 9
                    // failures set CriticalLoginError instead.
                    if ((GDirectFailed == true) && (HelpMessageIndex == 7))
                    {
                        StatForm.SetMain("Partial login failure - running in limited mode");
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // An aborted login thread only clears LoginThreadBusy, leaving features and
                // GDirectFailed as they were. The runtime rethrows ThreadAbortException when this
                // catch ends.
                LoginThreadBusy = false;
            }
            catch (Exception ex)
            {
                // Any other login exception is treated like a failed direct login: features off,
                // GDirectFailed set, and a report with help index 6.
                LoginThreadBusy = false;
                SetGDirectFeatures(false);
                GDirectFailed = true;
                ProgramErrorHandler(6, ex, "GDirect login error");
            }
        }

        // used to control the non-Google file types, called from an event or UI
        internal void SetGDirectFeatures(bool val)
        {
            // All four flags always move together. Passing true re-enables every one of them,
            // including the download option.
            Settings.UploadOnConvFailure = val;
            Settings.UploadNonGFileTypes = val;
            Settings.DownloadNonGFileTypes = val;
            Settings.UploadAllNoConvert = val;
            if (val == false)
            {
                UpdateLogEvent("Gdirect and non-Google filetypes support disabled");
            }
            else
            {
                UpdateLogEvent("Gdirect and non-Google filetypes support enabled");
            }
        }


        private void btnTestArbUp_Click(object sender, EventArgs e)
        {
            LogEvent("test upload 1");
            // Debug upload of a fixed local file. The second call passes the resource ID returned
            // by the first as its third argument, so the two results can be compared in the log.
            string forceBinResID = GDirectAuth.UploadFileBin(@"c:\tmp\Dir1\NOconv_bookmarks.doc", "NOconv_bookmarks.doc", null, true);
            LogEvent(forceBinResID);
            this.Refresh();
            LogEvent("test upload 2");
            string forceBinResID2 = GDirectAuth.UploadFileBin(@"c:\tmp\Dir1\NOconv_bookmarks.doc", "NOconv_bookmarks.doc", forceBinResID, true);
            LogEvent(forceBinResID2);
        }


        private void btnSerF3eof_Click(object sender, EventArgs e)
        {
            // two step serialize: make a version of current list in FL3.DocFileInfo, 
            // using parameter " false" here for doing just one list (not running old merge code also)

            AllGInfoToSyncStruct(false);
        }

        private void btnShowDelRen_Click(object sender, EventArgs e)
        {
            // Logs the counts and entries the local watcher has collected so far.
            CleanupRenames();
            ShowDelRen();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            WipeGoogleTrash(0);
        }

        private void btnInitLoop_Click(object sender, EventArgs e)
        {
            StartInitMainThread();
        }

        private void appsettings_ser_Click(object sender, EventArgs e)
        {
            Settings.DoSerialization();
            // The log shows DontDelWarning around each save, load or reset, so a round trip can be
            // checked by eye.
            UpdateLogEvent("Serialization test: " + Settings.DontDelWarning);
         }

        private void appsettings_dser_Click(object sender, EventArgs e)
        {
            Settings.LoadSettings();
            // UpdateSettings must follow LoadSettings so the form and every file list point at the
            // current settings instance.
            UpdateSettings();
            UpdateLogEvent("De-Serialization test: " + Settings.DontDelWarning);
        }

        private void appsettings_default_Click(object sender, EventArgs e)
        {
            UpdateLogEvent("Serialization pre reset test: " + Settings.DontDelWarning);

            Settings.ResetToDefaults();
            UpdateSettings();

            UpdateLogEvent("Serialization post reset test: " + Settings.DontDelWarning);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            GDocs.TestSettings();
        }

        internal void UpdateSettings()
        {
            // Settings is reassigned from AppSettingsC.Instance, and each holder that already
            // exists is asked to renew its own reference. The null checks let this run before the
            // lists or GDocs have been created.
            Settings = AppSettings.AppSettingsC.Instance;

            // reset these references to it as well
            if (GDocs != null)
            { GDocs.RenewSettings(); }
            if (FL1 != null)
            { FL1.RenewSettings(); }
            if (FL2 != null)
            { FL2.RenewSettings(); }
            if (FL3 != null)
            { FL3.RenewSettings(); }
            if (oldFL2 != null)
            { oldFL2.RenewSettings(); }
        }

        private void btnShowEnv_Click(object sender, EventArgs e)
        {
            // Logs every Environment.SpecialFolder value with its resolved path, one line per
            // value.
            foreach (Environment.SpecialFolder folder in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                string path = Environment.GetFolderPath(folder);
                LogEvent(folder + "=" + path);
            }
        }

        private void btnAutoUpdate_Click(object sender, EventArgs e)
        {
        }

        private void btnShowSetupForm_Click(object sender, EventArgs e)
        {
            ContinueSetup();
        }

        private void ContinueSetup()
        {
            // Each call opens a new, non-modal setup form. BringToFront and Activate pull it in
            // front of other windows and give it focus.
            SetupAccountForm WizardSetupAccountForm = new SetupAccountForm(this);
            WizardSetupAccountForm.Show();
            WizardSetupAccountForm.BringToFront();
            WizardSetupAccountForm.Activate();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            this.TestLoginThreaded();
        }

        private void button6_Click(object sender, EventArgs e)
        {
        }

        private void button7_Click(object sender, EventArgs e)
        {
            ShowSettingsForm();
        }

        private void btnCheckForNewOnGDocs_Click(object sender, EventArgs e)
        {
            CheckForNewOnGDocs();
        }

        private void btnAskMerge_Click(object sender, EventArgs e)
        {
            AskUserIfWordMerge("filename.doc");
        }

        internal void ShowPelmeTroMenu(int x, int y)
        {
            //optional, shows default size without context menu, you can skip this
            PelmetroMenu.Bounds = new Rectangle(x, y, PelmetroMenu.Size.Width, PelmetroMenu.Size.Height);

            PelmetroMenu.Show();
        }

        internal void RestartPelmetroApp()
        {
            // Restart shutdown order: the IPC channel is released first, and a failure there is
            // only logged. Then the drive is unmapped, the hotkey and file associations are
            // removed, threads are signalled, then killed after a 50 ms pause, and the application
            // restarts.
            UpdateLogEvent("Restarting Pelmetro...");
            try
            {
                UpdateLogEvent("unregistering channel");
                ChannelServices.UnregisterChannel(serverChannel);
            }
            catch (Exception X)
            {
                UpdateLogEvent("unregistering channel failed: " + X.Message);
            }
            UpdateLogEvent("unmapping drive");
            UnmapGDrive();

            UpdateLogEvent("unregistering hotkey");
            // need to unregister anyway before we kill the app.
            UnRegisterHotKey();

            UpdateLogEvent("un-registering Pelmetro from the registry associations");
            UnregisterAllOpenContexts();

            UpdateLogEvent("Aborting any non GUI threads");
            SignalAbortAllGThreads();
            // The short pause gives signalled threads a chance to finish before KillThreads runs.
            Thread.Sleep(50);

            if (JustAutomaticallyUpdated == true)
            {
                UpdateLogEvent("Form 1 closing for restart");
            }
            UpdateLogEvent("Restarting");
            KillThreads();
            Thread.Sleep(50);
            Application.Restart();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ClosedAlready is set just after the channel is released, so a repeated FormClosing
            // returns at once instead of tearing down twice.
            if (ClosedAlready)
                return;

            try
            {
                UpdateLogEvent("unregistering channel");
                ChannelServices.UnregisterChannel(serverChannel);
            }
            catch (Exception X)
            {
                UpdateLogEvent("unregistering channel failed: " + X.Message);
            }

            ClosedAlready = true;

            // When the updater is closing the app to install, all local cleanup below is skipped.
            if (automaticUpdater1.ClosingForInstall == false)
            {
                UpdateLogEvent("unmapping drive");
                UnmapGDrive();

                UpdateLogEvent("unregistering hotkey");
                // need to unregister anyway before we kill the app.
                UnRegisterHotKey();

                UpdateLogEvent("un-registering Pelmetro from the registry associations");
                UnregisterAllOpenContexts();

                // The vault is overwritten only for the portable version with WipeFromVault set.
                // The user name is lowercased in the same way as the log line above.
                if (Settings.PortableVersion == true & WipeFromVault == true)
                {
                    UpdateLogEvent("Wiping credentials from vault for " + Settings.GUserName.ToLower());
                    OverwritePWwithJunk(Settings.GUserName.ToLower());
                }

                UpdateLogEvent("Aborting or killing any non GUI threads");
                SignalAbortAllGThreads();
                KillThreads();

                if (JustAutomaticallyUpdated == true)
                {
                    UpdateLogEvent("Form 1 closing for auto-update");
                }

                Thread.Sleep(50);
                // Inside this block ClosingForInstall is already false, so the outcome depends on
                // JustAutomaticallyUpdated. Environment.Exit(0) then ends the process outright
                // unless a restart is in progress.
                if ((automaticUpdater1.ClosingForInstall == false) & (JustAutomaticallyUpdated == false))
                { 
                    Application.Exit();
                if (DoingRestart == false) { Environment.Exit(0); }
                // stop hanging around after mainform doesn't close
                }
            // Logged only when the process was not ended above, that is after an automatic update
            // or during a restart.
            UpdateLogEvent(" but not dead yet - still wating for buggy wyUpdate component...");
            }
        }


        private void HideDebugFormInRelease()
        {
            // Invoke runs the block on the UI thread and waits for it. The form is hidden, made
            // fully transparent, shrunk to 1x1 with a 2x2 maximum, and removed from the taskbar,
            // so it stays invisible even if shown again later.
            this.Invoke(new MethodInvoker(() =>
            {
                this.Hide();
                this.Visible = false;
                this.Opacity = 0.0f;
                this.Size = new System.Drawing.Size(1, 1);
                this.ShowInTaskbar = false;
                this.MaximumSize = new System.Drawing.Size(2, 2);
            }));
            // Sleep(0) gives up the rest of this thread's time slice to other ready threads.
            Thread.Sleep(0);
        }

        private void showQuotaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowQuotaForm();
        }

        internal void ShowQuotaForm()
        {
            // The existing quota form is reused if possible. If refreshing or showing it throws,
            // for example because the earlier form was closed and disposed, a fresh one replaces
            // it.
            if (QuotaUsedForm1 != null)
            {
                QuotaUsedForm1.BringToFront();
                try
                {
                    QuotaUsedForm1.FillInFields();
                    QuotaUsedForm1.Show();
                }                    
                catch
                {
                    QuotaUsedForm1 = new QuotaUsedForm(this);
                    QuotaUsedForm1.FillInFields();
                    QuotaUsedForm1.Show();
                }
            }
            else
            {
                QuotaUsedForm1 = new QuotaUsedForm(this);
                QuotaUsedForm1.FillInFields();
                QuotaUsedForm1.Show();
            }
        }

        internal void ShowSelectiveSync()
        {
            try
            {
                SelectiveSync SelectiveSyncFrm = new SelectiveSync(this);
                // The cancel flag is cleared before the modal dialog opens, so a cancel from an
                // earlier session does not carry over. ShowDialog blocks until the dialog closes.
                SelectiveSyncCancel = false;
                SelectiveSyncFrm.Activate();
                SelectiveSyncFrm.ShowDialog();
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(9, ex, "Error during selective sync");
            }
        }

        private void automaticUpdater1_UpdateSuccessful(object sender, wyDay.Controls.SuccessArgs e)
        {
            // Logs the version reported by the updater next to the version of the running
            // assembly, so a mismatch is visible.
            UpdateLogEvent("Pelmetro successfully updated to version " + e.Version + "(" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")" + e.ToString());

            try
            {
                // The balloon shows for 5000 ms. Any failure to show it is swallowed, so a
                // successful update is never reported as an error.
                PelmetroNotifyIcon.ShowBalloonTip(5000, "Update successful", "Pelmetro version " + e.Version, System.Windows.Forms.ToolTipIcon.Info);
            }
            catch
            {}
      }

        internal void CreateNewDocInBrowser(string UriType)
        {
            string NewDocURL = "";
            // The domain prefix sits between host and path. For a premier user whose name ends in
            // @school.edu, "/document/create" becomes "/a/school.edu/document/create" on the docs
            // host.
            NewDocURL = "https://docs.google.com" + GetPremiumURI() + UriType;
            ShowURLinBrowser(NewDocURL);
        }

        internal void CreateNewSheetInBrowser(string UriType)
        {
            string NewSheetURL = "";
            NewSheetURL = "https://spreadsheets.google.com" + GetPremiumURI() + UriType;
            ShowURLinBrowser(NewSheetURL);
        }

        // some URL change so have to use this func to get right one
        internal string GetPremiumURI()
        {
            string PremiumURI = "";
            // Adds the "/a/domain" prefix for premier, free Apps, or premium-treated-as-normal
            // accounts. The domain is the text after the first "@", lowercased. It is left off for
            // googlemail.com, gmail.com, and any domain of 3 characters or fewer. With no "@",
            // IndexOf gives -1, so the whole lowercased user name becomes the domain.
            if (Settings.UserHasPremierAcct == true | GDocs.AccountData.IsFreeAppsAcct == true | PremAcctBeingTreatedAsNormal == true)
            {
                int pos1 = Settings.GUserName.IndexOf("@");
                string UserDomain = Settings.GUserName.Substring(pos1 + 1).ToLower();
                if (UserDomain != "googlemail.com" & UserDomain != "gmail.com" & UserDomain.Length > 3)
                    PremiumURI = "/a/" + UserDomain;
            }
            return PremiumURI;
        }

        private void documentToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            CreateNewDocInBrowser("/document/create");
        }

        private void presentationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewDocInBrowser("/DocAction?action=new_presentation");
        }

        private void spreadsheetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewSheetInBrowser("/ccc?new");
        }

        private void formToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewSheetInBrowser("/newform");
        }

        private void drawinToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewDocInBrowser("/drawings/create");
        }

        private void emailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mail uses the same domain prefix, so Apps users land on their own domain's compose
            // page.
            string EmailURL = "https://mail.google.com" + GetPremiumURI() + "/mail/?shva=1#compose";
            ShowURLinBrowser(EmailURL);
        }

        private void calendarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(GetPremiumURI()) == true)
            {
                ShowURLinBrowser("https://www.google.com/calendar/render");
            }
            else  // GetPremiumURI() w no preceding "/a", for that uri.  and cant pass empty URI to string subscript
            {
                // Substring(2) drops the leading "/a": "/a/school.edu" becomes "/school.edu",
                // which is appended to the hosted calendar path. The empty-prefix case takes the
                // branch above because Substring(2) on an empty string would throw.
                ShowURLinBrowser("http://www.google.com/calendar/hosted" + GetPremiumURI().Substring(2));
            }
        }

        private void projectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowURLinBrowser("https://mail.google.com/tasks/canvas?pli=1");
        }

        private void fromTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateNewDocInBrowser("/templates");
        }

        // used by cmd line options to create templates
        internal void CreateDocFromCmdLine(string message)
        {
            // The argument is matched exactly and case-sensitively against the same targets the
            // menu items use. Any other value is reported with help index 1 and the list of valid
            // options.
            switch (message)
            {
                case "doc":
                    CreateNewDocInBrowser("/document/create");
                    break;
                case "sheet":
                    CreateNewSheetInBrowser("/ccc?new");
                    break;
                case "presentation":
                    CreateNewDocInBrowser("/DocAction?action=new_presentation");
                    break;
                case "email":
                    ShowURLinBrowser("https://mail.google.com" + GetPremiumURI() + "/mail/?shva=1#compose");
                    break;
                case "calendar":
                    if (String.IsNullOrEmpty(GetPremiumURI()) == true)
                    {
                        ShowURLinBrowser("https://www.google.com/calendar/render");
                    }
                    else  // GetPremiumURI() w no preceding "/a", for that uri.  and cant pass empty URI to string subscript
                    {
                        ShowURLinBrowser("http://www.google.com/calendar/hosted" + GetPremiumURI().Substring(2));
                    }
                    break;
                default: ProgramErrorHandler(1, new Exception("unknown create command line"), "options are -create doc, presentation, sheet, email, calendar");
                    break;
            }
        }

       private void helpPagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowURLinBrowser(Settings.HelpURL);
        }

        private void fAQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowURLinBrowser(Settings.FAQURL);
        }

        private void forumsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowURLinBrowser(Settings.ForumsURL);
        }

        private void inviteAfriendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InviteAFriend();
        }

        private void moreInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowQuotaForm();
        }

        private void btnChangeFeed_Click(object sender, EventArgs e)
        {
            GDocs.TestGetChangesFeed();
        }

        private void StartLocalDirWatcher()
        {
            // The first call creates the watcher for SearchPath1. Later calls add a watcher only
            // when SearchPath1 differs from the recorded path ignoring case. StartWatchers runs on
            // every call.
            if (LocalDelRen == null)
            {
                LocalDelRen = new LocalDelRenC();
                LocalDelRen.MainWatchingPath = Settings.SearchPath1;
                LocalDelRen.AddWatcher(Settings.SearchPath1);
            }
            else if (LocalDelRen.MainWatchingPath.ToLower() != Settings.SearchPath1.ToLower())
            {
                LocalDelRen.MainWatchingPath = Settings.SearchPath1;
                LocalDelRen.AddWatcher(Settings.SearchPath1);
            }
            LocalDelRen.StartWatchers();

            // Processes pending window messages so the UI stays responsive after the watchers
            // start.
            Application.DoEvents();
        }

        private void ShowDelRen()
        {
            // Counts and lists come from static members of LocalDelRenC, so they cover every
            // watcher instance.
            UpdateLogEvent(LocalDelRenC.DelCount + " new Deletions:");
            foreach (string s in LocalDelRenC.LocalDelPF)
            {
                UpdateLogEvent("Del: " + s);
            }

            UpdateLogEvent(LocalDelRenC.RenCount + " new Renames:");
            foreach (LocalDelRenC.LocalRenC s in LocalDelRenC.LocalRen)
            {
                UpdateLogEvent("Old:" + s.OldPFName + ", New:" + s.NewPFName);
            }

            UpdateLogEvent(LocalDelRenC.ChangeCount + " new changes");
        }

        private void CleanupRenames()
        {
        }

        /// <summary>
        /// Collapses chained renames. If one entry renames A to B and a later one B to C, the first
        /// becomes A to C. The second is marked with remString on both names and queued for
        /// removal. Because the first entry's updated new name is used in later comparisons, a
        /// further C to D entry collapses into it as well, giving A to D.
        /// </summary>
        private void RationalizeRenames()
        {
            string remString = "_!sd_to_remove!";
            List<LocalDelRenC.LocalRenC> RenamesTorem = new List<LocalDelRenC.LocalRenC>();

            // Count is read once, and the list is not changed inside the loops, so every index
            // stays valid until the removal pass.
            int Count = LocalDelRenC.LocalRen.Count;
            for ( int i=0; i<Count; i++)
            {
                LocalDelRenC.LocalRenC LRName1 = LocalDelRenC.LocalRen[i];
                for (int j = i+1; j < Count; j++)
                {
                    LocalDelRenC.LocalRenC LRName2 = LocalDelRenC.LocalRen[j];

                    //           2nd list should never contain "!todel!", but just in case
                    if (LRName2.NewPFName == remString)
                    { continue; }

                    if (LRName1.NewPFName == LRName2.OldPFName)
                    { 
                        // if the 2nd list is a composite, breakup 1st and add a dummy to remove the 2nd, then do one rename 
                        LRName1.NewPFName = LRName2.NewPFName;
                        LRName2.OldPFName = remString;
                        LRName2.NewPFName = remString;
                        RenamesTorem.Add(LRName2);
                    }
                }
            }
            // do removal of redundant rens in side loop to avoid outofrange problems for i in the side loop
            foreach (LocalDelRenC.LocalRenC LRN in RenamesTorem)
            {
            // Marked entries are removed only after both loops finish.
            LocalDelRenC.LocalRen.Remove(LRN);
            }
        }

        internal bool AreThereLocalChanges()
        {
            // Sums the watcher's change, deletion and rename counters. Any nonzero total means
            // local work is pending.
            uint TotalLocalChanges = LocalDelRenC.ChangeCount + LocalDelRenC.DelCount + LocalDelRenC.RenCount;
            if (TotalLocalChanges > 0)
            {
                // Resetting here makes this query consume the change signal, so callers should act
                // on a true result.
                LocalDelRen.ResetChange();
                return true;
            }
            return false;
        }

        private void HandleLocalRenames()
        {
            // Kept outside the try so the outer error report can name the path being searched.
            string SearchName = "";

            if (Settings.HandleLocalRenames == false)
            {
                return;
            }

            // must store these in temp copy before reinstantiating FL1.  problems if google rename completes during this function
            List<LocalDelRenC.LocalRenC> LocalRenTemp = new List<LocalDelRenC.LocalRenC>();
            foreach (LocalDelRenC.LocalRenC PFRen in LocalDelRenC.LocalRen)
            {
                LocalRenTemp.Add(PFRen);
                UpdateLogEvent(" ++renlist: " + PFRen.OldPFName + " to " + PFRen.NewPFName);
            }
            // The reset runs only after every entry has been copied into LocalRenTemp, so none of
            // the current renames are lost by it.
            LocalDelRen.ResetRen();

            // Declared outside the try so the outer catch can pass the index of the rename in
            // progress to AddRenFailuresBack.
            int i = 0;
            try
            {
                for (i = 0; i < LocalRenTemp.Count; i++)
                {
                    LocalDelRenC.LocalRenC PFRen = LocalRenTemp[i];

                    foreach (LocalFileListGen.FileList.ReparsePtC rpp in FL1.ReparsePointPairs)
                    {
                        // Maps watched reparse-point targets back to their local names. For
                        // example, target "D:\store" with local name "C:\sync\store" turns
                        // "D:\store\a.txt" into "C:\sync\store\a.txt". Replace affects every
                        // occurrence of the target text, not just the prefix.
                        if (PFRen.OldPFName.StartsWith(rpp.TargetPath)) { PFRen.OldPFName = PFRen.OldPFName.Replace(rpp.TargetPath, rpp.LocalName); }
                        if (PFRen.NewPFName.StartsWith(rpp.TargetPath)) { PFRen.NewPFName = PFRen.NewPFName.Replace(rpp.TargetPath, rpp.LocalName); }
                    }

                    UpdateLogEvent("attempting rename on Google, searching, Old:" + PFRen.OldPFName + ", New:" + PFRen.NewPFName);

                    // Strips the sync root. With SearchPath1 "C:\sync", "C:\sync\docs\a.txt"
                    // becomes "\docs\a.txt". An old path shorter than the root makes Remove throw,
                    // and the outer catch reports it.
                    SearchName = PFRen.OldPFName.Remove(0, Settings.SearchPath1.Length);

                    for (int DFI2Index = 0; DFI2Index < FL2.DocFileInfo.Count; DFI2Index++)
                    {
                        // allow the user to stop this if its taking too long, in case of some bug
                        if (GeneralPauseAbort == true)
                        {
                            // The outer catch recognises this message text and re-queues the
                            // remaining renames.
                            throw new System.Exception("User Pause");
                        }

                        LocalFileListGen.CDocFileInfo DFI2 = FL2.DocFileInfo[DFI2Index];
                        string localPF = DFI2.PathFile;
                        // LocalMatchPathFile, when set, takes precedence over PathFile as the
                        // entry's local path.
                        if (string.IsNullOrEmpty(DFI2.LocalMatchPathFile) == false)
                        { localPF = DFI2.LocalMatchPathFile; }

                        // TrimEnd lets a folder entry stored with a trailing backslash match a
                        // search name without one.
                        if (string.Equals(localPF.TrimEnd('\\'), SearchName, StringComparison.OrdinalIgnoreCase)) // so if its a search for a folder, it will find it.
                        {
                            UpdateLogEvent("  Rename - found matching GDoc.  Updating name from " + DFI2.PathFile + " to " + Path.GetFileName(PFRen.NewPFName));
                            // Set before the Google call, so it is true even if the rename then
                            // fails.
                            DidUpOrDownloadRenDel = true;
                            StatForm.SetText("Renaming: " + DFI2.PathFile + " to " + Path.GetFileName(PFRen.NewPFName) );

                            try
                            {
                                // Only the file name part of the new path is sent. A move to a
                                // different folder changes only the title.
                                RenameGoogleFile(DFI2, Path.GetFileName(PFRen.NewPFName));

                                // if changesfeed is in use, incr this otherwise it will wait for ever for latest  rename change to arrive
                                if ((Settings.UseChangesFeed == true) && (DoChangesFeedSync == true))
                                {
                                    // One extra change stamp is expected for this rename. Without
                                    // it, sync would keep waiting for a change that the counter
                                    // never allowed for.
                                    MinChangeStampsExpected++;

                                    // rename the in memory structures to match, and wont change lastwritetime it seems, which would
                                    // otherwise cause a reupload
                                    string pfrennew2 = "";

                                    // Reads the entry fresh, bypassing any cache, to confirm the
                                    // title really changed before the in-memory paths are
                                    // rewritten.
                                    Google.GData.Documents.DocumentEntry deRen = GDocs.GetDocumentEntryNoCache(DFI2.fastResID, true);
                                    if (deRen != null) // watch out for trashed files, may get caught in and orphans warning
                                    {
                                        if (deRen.Title.Text.ToString() == Path.GetFileName(PFRen.NewPFName))
                                        {
                                            // Both arguments are lowercased, so the rebuilt
                                            // in-memory path is derived from lowercase text.
                                            pfrennew2 = getFrom(PFRen.NewPFName.ToLower(), Settings.SearchPath1.ToLower());

                                            if (DFI2.fastDocType == Google.Documents.Document.DocumentType.Folder)
                                            {
                                                // Folder paths carry a trailing backslash.
                                                // ReplaceRenChildrenPath starts at this entry's own
                                                // index, so it rewrites the folder itself and then
                                                // its contiguous children.
                                                pfrennew2 = pfrennew2 + '\\';

                                                ReplaceRenChildrenPath(DFI2.PathFile, pfrennew2, DFI2Index);
                                                break; // break out of this loop
                                            }
                                            else
                                            {
                                                ReplacePathFileAndHashes(DFI2, pfrennew2);
                                                // Stores the updated entry back at its index in
                                                // FL2.DocFileInfo.
                                                FL2.DocFileInfo[DFI2Index] = DFI2;
                                            }
                                        }
                                        else
                                        { UpdateErrEvent("rename failed on DFI2.PathFile to PFRen.NewPFName"); }
                                    }
                                    else
                                    { UpdateErrEvent("rename failed on DFI2.PathFile to PFRen.NewPFName, deRen null"); }
                                }

                                // if more than one doc has the same name locally, do only first match, assume its a 2 way sync issue.
                                break;

                            }
                            catch (Exception Ex)
                            {
                                // trap simultaneous edit case, and changes feed not playing ball
                                if (Ex.Message.Contains("Execution of request failed"))
                                {
                                    // On a failed request the last document is fetched again. If
                                    // that works, the case is treated as a Google edit made at the
                                    // same time as the local rename, and this rename is dropped.
                                    // If it also fails, the original exception goes to the outer
                                    // catch.
                                    try
                                    {
                                        // retrieve what failed
                                        GDocs.GetLastDocument(DateTime.Now.AddYears(-10), "*", true, false, false);
                                        UpdateLogEvent("User edit on Google and simultaneous local rename ");
                                        // ie assume google have downloded action on local file is the same as the local rename.
                                        break; // quit trying for google rename on this name
                                    }
                                    catch (Exception)
                                    {
                                        UpdateLogEvent("Probable network disconnection during rename - will try again later");
                                        // abort the whole routine
                                        throw Ex;
                                    }
                                }
                                else
                                { ProgramErrorHandler(1, Ex, "Google Server error renaming file:" + DFI2.PathFile); }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Network failures and user pauses hand the copied renames and the current index
                // back to LocalDelRenC and rethrow, so a later run can retry. Any other error is
                // only reported, and the remaining copied renames are not handed back.
                if (Ex.Message.Contains("Execution of request failed") | Ex.Message.Contains("User Pause"))
                {
                    // Restore local rel to original status
                    LocalDelRenC.AddRenFailuresBack(LocalRenTemp, i);
                    throw Ex;
                }
                ProgramErrorHandler(1, Ex, "Renaming file on google name:" + SearchName);
            }
        }

        /// <summary>
        /// Looks up the Google entry by its resource ID and sets the new title. Nothing happens if
        /// the lookup returns null.
        /// </summary>
        private void RenameGoogleFile(LocalFileListGen.CDocFileInfo DFI2, string NewName)
        {
            Google.GData.Documents.DocumentEntry deRen = new Google.GData.Documents.DocumentEntry();
            deRen = GDocs.GetDocumentEntry(DFI2.fastResID);

            if (deRen != null)
            {
                // The first attempt sends the entry's ETag. If UpdateTitle returns null, it waits
                // 1556 ms and retries with "*", which in HTTP If-Match matches any current
                // version. The second result is not checked.
                if (GDocs.UpdateTitle(deRen, NewName, deRen.Etag) == null)
                {
                    Thread.Sleep(1556);
                    GDocs.UpdateTitle(deRen, NewName, "*");
                }
            }
        }

        // get this from PopulateDFIx
        internal void ReplacePathFileAndHashes(LocalFileListGen.CDocFileInfo DFI2, string inPF)
        {
            DFI2.fastLowerPF = inPF.ToLower();
            string DowncasedStrippedPath = StripExt(inPF.ToLower());
            DFI2.fastStrippedOfExt = DowncasedStrippedPath;
            // The hash is taken from StripAllExtLC of the original-case path, while
            // fastStrippedOfExt comes from StripExt of the lowercased path.
            DowncasedStrippedPath = StripAllExtLC(inPF);
            DFI2.fastStrippedOfExtHash = DowncasedStrippedPath.GetHashCode();

            DFI2.LocalMatchPathFile = inPF.ToLower();
            DFI2.PathFile = inPF;

            DFI2.IgnoreAsHashMatch = false;
            DFI2.HashMatch = false;
        }

        /// <summary>
        /// Walks forward from the renamed folder's index and rewrites each entry whose lowercased
        /// path starts with the old folder path. It stops at the first entry that does not match.
        /// </summary>
        internal void ReplaceRenChildrenPath(string oldName, string newName, int DFI2StartIndex)
        {
            string cmpOldName = oldName.ToLower();
            for (int DFI2Counter = DFI2StartIndex; DFI2Counter < FL2.DocFileInfo.Count; DFI2Counter++)
            {
                LocalFileListGen.CDocFileInfo DFI2 = FL2.DocFileInfo[DFI2Counter];
                if (DFI2.PathFile.ToLower().StartsWith(cmpOldName) | DFI2.PathFile.ToLower() == cmpOldName)
                {
                    // Keeps the original-case remainder after the old prefix. With old "\docs\"
                    // and new "\papers\", "\Docs\a.txt" becomes "\papers\a.txt".
                    string newPF = newName + DFI2.PathFile.Substring(cmpOldName.Length);
                    ReplacePathFileAndHashes(DFI2, newPF);
                    FL2.DocFileInfo[DFI2Counter] = DFI2;
                }
                else
                {
                    // jump out, children folders must be contiguous in array (need to span parent folder dates to make them truly hierarchical)
                    return;
                }

            }

        }
    }
}
