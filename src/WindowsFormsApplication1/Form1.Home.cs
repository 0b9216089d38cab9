/*
 * Builds the hidden tray form and starts the app. Both constructors run the designer setup and
 * stop there when the auto-updater is closing the app to install. Otherwise command-line switches
 * are parsed first, and Form1Constructor then loads settings and creates the helper objects in
 * order. On load, CreateSubForms prepares the status form, the menus and the tray icon, and
 * RunPelmeTro either starts sync or continues setup. GeneralPauseAbort and RunningWhenPowerDown
 * are shared with the power handler, which pauses sync on suspend and restarts it on resume only
 * if it had been running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.IO.Pipes;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using LocalFileListGen;
using Google.GData.Client;
using Google.GData.Documents;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// Declared volatile so that a write from one thread is seen by reads on another. It starts
        /// as true. The power handler reads false as meaning sync was running at the moment of
        /// suspend.
        /// </summary>
        internal volatile bool GeneralPauseAbort = true;
        internal bool ShowPaused = true;
        private DateTime OldWarningShownTime = new DateTime();
        private DateTime mark_start = System.DateTime.Now;
        private DateTime mark_end = System.DateTime.Now;
        private int MaxLocalChangePeriodsBeforeSync = 3;
        private bool EncryptFileList = true;

        internal LocalFileListGen.CDocFileInfo LastWordMergeDFI2 = new LocalFileListGen.CDocFileInfo();
        private string LastFileToIgnore = "";
        /// <summary>
        /// Rebuilt by FindMostRecentGDocs as four slots. Slot i feeds the i-th recent-document tray
        /// item and its click handler.
        /// </summary>
        internal List<RecentGUIDocListC> RecentGUIDocList = new List<RecentGUIDocListC>();
        /// <summary>
        /// Filled by FillInMusicInfo with one entry per audio file that matched a remote resource,
        /// then read by both playlist writers.
        /// </summary>
        private List<MusicInfoC> MusicInfo = new List<MusicInfoC>();
        /// <summary>
        /// When this is "m3u", MakePlaylist writes an .m3u file in addition to the .pls file it
        /// always writes.
        /// </summary>
        private string PlaylistType = "m3u"; // or "pls"

        // Pelmetro settings (See AppSettings)
        internal AppSettings.AppSettingsC Settings = AppSettings.AppSettingsC.Instance;

        // user details
        internal string FirstViewFromCommandLine = "";
        internal string LicServUsername = "";
        internal string LicServExpiredReason = "";
        internal int LicFileLimit = -1;
        internal int LicDaysToExpiry = -1;
        internal string LicServerLicType = "none";
        internal bool LicShowRegister = true;

        /// <summary>
        /// Set from settings during start-up. ShowUpdatedMessage shows it once and then clears both
        /// this field and the stored copy.
        /// </summary>
        private string JustUpdatedMessage = "";
        internal string ShortVerNo = "";
        internal bool DoChangesFeedSync = true;
        
        DateTime ProgramExpireDate = new DateTime(2012, 4, 30);

        int LicCheckJitter = -11;

                
        /// <summary>
        /// Parameterless start: no switches are parsed, and Form1Constructor runs only when the
        /// updater is not closing the app for an install.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            if (automaticUpdater1.ClosingForInstall == false)
            { Form1Constructor(); }

        }
        /// <summary>
        /// Runs the start-up that the constructor skipped because an install-close was pending,
        /// once that close has been abandoned.
        /// </summary>
        private void automaticUpdater1_ClosingAborted(object sender, EventArgs e)
        {
            // if we have still initialised.
            Form1Constructor();
        }


        /// <summary>
        /// Switches are stored and parsed before Form1Constructor, so flags such as -logevent,
        /// -user and -portable are already set when it starts. Nothing runs when the updater is
        /// closing for an install.
        /// </summary>
        public Form1(string[] commands)
        {
            InitializeComponent();
            if (automaticUpdater1.ClosingForInstall == false)
            {
                CommandLine = commands;
                CheckCommandLineOptions();

                Form1Constructor();
            }
        }


        /// <summary>
        /// Two guarded stages. A settings failure is reported and start-up goes on with default
        /// settings. A failure in the second stage is reported, and every helper after the failing
        /// line stays unset.
        /// </summary>
        internal void Form1Constructor()
        {
            // --- cmd line already parsed. Put this other stuff first! -----

            bool origLogError = Settings.LogEventsToFile;
            Settings.LogEventsToFile = false; // we can't save logs yet as directories won't be created
            LogEvent("-- PelmeTro version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " started at " + DateTime.Now.ToLocalTime());

            // Runs before settings load, so a detected debugger ends the process before any other
            // start-up work.
            CheckBeingDebugged();

            ShortVerNo = GetShortFileVersionString();

            // --- load settings ----
            try
            {
                LogEvent("Loading settings config file");
                Settings.LoadSettings();     // do the settings file
                // Read straight after loading so the pending post-update text is kept for
                // ShowUpdatedMessage, which shows it and clears it later.
                JustUpdatedMessage = Settings.GetJustUpdatedMessage();
                UpdateSettings();
                // Only reached when loading succeeds; if LoadSettings throws, file logging stays
                // off.
                Settings.LogEventsToFile = origLogError; // reset logging if it was true, now that we have loaded the settings
            }
            catch (Exception p) { ProgramErrorHandler(6, p, " could not load settings, using default settings. This is normal during the first run and can be ignored."); }
	
            try
            {
                LogEvent("Init GDocs interface");
                GDocs = new GDocsIF(this);
                LogEvent("Init misc utils.");
                InitialiseFileListEncrytion();
                RegTools = new RegistryHelpers(this);
                FillInRegistrySettings();
                // Called again in RunPelmeTro on the normal-running path.
                Settings.EnsureBackupPaths(Settings.SearchPath1);
                MapGDrive(Settings.MapDrive);
                FileIconLoader = new FileIconLoaderC();
                HashHelp = new HashHelpC(this);
                AuthSyncIF = new AuthSyncIFC(this);
                FL1Hash = new FL1HashC(this);
                // The name puts the lower-cased account name under the Local\ namespace, so the
                // same account in the same session maps to one mutex whatever its case. The mutex
                // is requested as owned on creation, and createdNew reports whether this call
                // created it.
                string GUserMutexName = "Local\\PelmetroGUser" + Settings.GUserName.ToLower();
                bool createdNew;         // to force use of just one per gmail account/copy
                GUserMutex = new System.Threading.Mutex(true, GUserMutexName, out createdNew);

            }
            catch (Exception p) { ProgramErrorHandler(9, p, " Initialization error"); }

        }

        /// <summary>
        /// Called from Form1_Load. Each menu and form is shown and hidden once so its window exists
        /// before first real use, and the tray icon for the running state is chosen.
        /// </summary>
        private void CreateSubForms()
        {
            contextMenuRecentGoogle.Show(); // Speed up menu display
            contextMenuRecentGoogle.Hide();

            StatForm = new StatusForm(this);
            showDebugToolStripMenuItem.Enabled = false;
            showDebugToolStripMenuItem.Visible = false;

            // Turns file logging off again, even when the loaded settings or -logevent had turned
            // it on.
            Settings.LogEventsToFile = false;

            StatForm.Show();
            StatForm.Hide();
            PelmetroMenu.Show();
            PelmetroMenu.Hide();

            GreyedIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon_greyed.ico"));
            if (FirstViewFromCommandLine == "different_user")
            {
                RunningIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon_blued.ico"));
                myusernameToolStripMenuItem.Visible = true;
                try
                {
                    string shortname = Settings.GUserName.Substring(0, (Settings.GUserName.IndexOf('@'))).ToLower();
                    myusernameToolStripMenuItem.Text = shortname;
                }
                catch { myusernameToolStripMenuItem.Visible = false; }
            }
            else
            {
                RunningIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon.ico"));
                myusernameToolStripMenuItem.Visible = false;
            }
            // Kept hidden here; RunPelmeTro makes it visible.
            PelmetroNotifyIcon.Visible = false;

        }

        /// <summary>
        /// Any failure while building the sub-forms shows the error and ends the process with exit
        /// code 0, so RunPelmeTro runs only once they exist.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                CreateSubForms();

                // Two short pauses around DoEvents let the window messages queued by the show and
                // hide calls be handled before start-up goes on.
                System.Threading.Thread.Sleep(56);
                Application.DoEvents();
                System.Threading.Thread.Sleep(56);
                
            }
            catch (System.Exception p)
            {
                MessageBox.Show("Error starting Pelmetro - Create sub-forms: " + p, "Cannot start Pelmetro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Environment.Exit(0);
            }
            RunPelmeTro();
        }

        /// <summary>
        /// Hides the form three ways (hidden, not visible, zero opacity) so only the tray icon
        /// shows, then chooses between normal running and setup.
        /// </summary>
        internal void RunPelmeTro()
        {
            this.Hide();
            this.Visible = false;
            this.Opacity = 0;
            PelmetroNotifyIcon.Visible = true;
            UpdateLogEvent("Form1 load");
            try
            {
                LogEvent("Checking licence...");
                // Normal running needs both an accepted licence and a start that is not the first
                // after install. Otherwise the tray icon is hidden and ContinueSetup takes over.
                if ((Settings.UserAcceptedLicense) && (!Settings.FirstRunAfterInstall))
                {
                    PelmetroNotifyIcon.Visible = true;
                    // Attached only on this path, so power events are not handled while setup
                    // runs.
                    Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

                    RegisterHotKey();

                    Settings.EnsureBackupPaths(Settings.SearchPath1);
                    ShowUpdatedMessage();
                    ReprocessCommandLine(1);


                    System.Threading.Thread.Sleep(55);

                    // When a settings view was requested, sync is started and the flag is cleared
                    // so this happens only once. RestartSyncAfterSettingsShown is then set before
                    // PauseAndShowSettingsForm(false) is called.
                    if (ShowSettingsAfterSetup)
                    {
                        StatForm.StartSyncNow();
                        ShowSettingsAfterSetup = false;
                        RestartSyncAfterSettingsShown = true;
                        PauseAndShowSettingsForm(false);
                    }
                    else
                    {
                        StatForm.StartSyncNow();
                    }
                }
                else
                {
                    PelmetroNotifyIcon.Visible = false;
                    this.BringToFront();
                    this.Hide();
                    Application.DoEvents();
                    UpdateLogEvent("First run - no lic accepted or setup not started, so running setup");
                    ContinueSetup();
                }
                
            }
            catch (Exception p)
            {
                // Errors whose message contains "wy" are reported as an updater component error,
                // and all others as a general load error; both use level 9.
                if (!p.Message.Contains("wy")) 
                { ProgramErrorHandler(9, p, "General Form1 load error"); }
                else
                { ProgramErrorHandler(9, p, "wyUpdate updater component error. Auto updates will not work."); } 
                
            }
        }

        /// <summary>
        /// Each argument is matched by lower-cased substring, so one argument can hit more than one
        /// test; e.g. "-user" contains "-u" and is caught by the combined username test.
        /// </summary>
        internal void CheckCommandLineOptions()
        {
            // Process command line arguments.
            try
            {
                try
                {
                    // The settings form's log view is turned off first and turned back on only
                    // when -logevent is present. A failure here is ignored.
                    if (SettingsForm1 != null) { SettingsForm1.ShowLogEvents(false); }
                }
                catch { }

                // Nothing is parsed when there are no arguments or the first one is empty.
                if (CommandLine != null && CommandLine.Length > 0 && !String.IsNullOrEmpty(CommandLine[0]))
                {
                    for (int i = 0; i < CommandLine.Length; i++)
                    {
                        String cST = CommandLine[i];
                        if (cST.ToLower().Contains("-logevent")) { Settings.LogErrorsToFile = true; Settings.LogEventsToFile = true; if (SettingsForm1 != null) { SettingsForm1.ShowLogEvents(true); } }
                        // While the settings form is active, scanning ends right after the first
                        // argument's -logevent check, so every other switch is ignored.
                        if (SettingsFormActive) { return; }
                        if (cST.ToLower().Contains("-onlyrunsynconce")) { OnlyRunSyncOnce = true; }
                        // The argument after -u or -user becomes the username. When the switch is
                        // the last argument, the index is out of range, the empty catch swallows
                        // the error and no override is recorded.
                        if (cST.ToLower().Contains("-u") | cST.ToLower().Contains("-user"))
                        {
                            try
                            {
                                Settings.CommandLineUsername = CommandLine[i + 1];
                                UpdateLogEvent("Overriding username with " + Settings.CommandLineUsername);
                                CommandLineUserOverride = true;
                            }
                            catch { }
                        }
                        if (cST.ToLower().Contains("-portable")) { Settings.PortableVersion = true;
                                                                    CmdLinePortableVersion = true;
                        }
                        if (cST.ToLower().Contains("-wipevault")) { WipeFromVault = true; }
                            
                    }

                }
            }
            catch (System.Exception p) { ProgramErrorHandler(9, p, "Error parsing logevent commandline"); }
        }

        /// <summary>
        /// Shows the post-update text once as a 9-second balloon; empty text means there is nothing
        /// to do. The settings are cleared and saved afterwards, so the text does not show on the
        /// next start even if the balloon call failed.
        /// </summary>
        private void ShowUpdatedMessage()
        {
            // Returns NULL if no popup requested.
            string popupMessage = JustUpdatedMessage;
            if (String.IsNullOrEmpty(popupMessage)) { return; }
            try { PelmetroNotifyIcon.ShowBalloonTip(9000, "New Pelmetro Feature", popupMessage, ToolTipIcon.Info); }
            catch { }
            JustUpdatedMessage = "";
            Settings.ClearJustUpdatedPopup();
            Settings.DoSerialization();
        }

        /// <summary>
        /// When either the native check or Debugger.IsAttached reports a debugger, the message is
        /// logged and QuitOnDebugee ends the process. Any exception from the checks is ignored.
        /// </summary>
        private void CheckBeingDebugged()
        {

            try
            {   // Check we aren't accidentally being debugged 
                if (IsDebuggerPresent() || System.Diagnostics.Debugger.IsAttached)
                {
                    string DBGmsg = "Debug symbols not found";
                    UpdateLogEvent(DBGmsg);
                    QuitOnDebugee(DBGmsg, " ");
                    UpdateErrEvent("9:" + DBGmsg);
                }
            }
            catch { }

        }
        
        

        /// <summary>
        /// The tray icon is hidden before the message box, so it is gone from the tray when the
        /// process exits with code 7.
        /// </summary>
        private void QuitOnDebugee(String msg, String title)
        {
            PelmetroNotifyIcon.Visible = false;
            MessageBox.Show(msg, title);
            Environment.Exit(7);
            Application.ExitThread();
            MessageBox.Show(msg); // as /Application.ExitThread() doesnt ALWAYS work
        }


        /// <summary>
        /// The last power mode handled, as text. A repeat event for the same mode is logged and
        /// ignored.
        /// </summary>
        private String CurrentPowerMode = "";
        private List <String> LocalDelCopy = new List<string>(); 

        /// <summary>
        /// On suspend, records whether sync was running, cancels the updater and pauses sync. On
        /// resume, restarts sync only if it was running at suspend.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            String newPowerMode = e.Mode.ToString();
            if (newPowerMode == CurrentPowerMode)
            {
                UpdateLogEvent("Power mode NOT changing to " + e.Mode.ToString() + " as this was same as the previous mode.");
                return;
            }
            CurrentPowerMode = newPowerMode;

            UpdateLogEvent("Power mode changing to " + e.Mode.ToString());


            try
            {
                if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
                {
                    // GeneralPauseAbort being false means sync is running, so this flag tells the
                    // resume branch whether to restart it.
                    if (!GeneralPauseAbort)
                    {
                        RunningWhenPowerDown = true;
                        UpdateLogEvent("RunningWhenPowerDown set");
                    }
                    else
                    {
                        RunningWhenPowerDown = false;
                        UpdateLogEvent("RunningWhenPowerDown cleared");
                    }

                    UpdateLogEvent("Pausing sync and logging out for power down");
                    automaticUpdater1.Cancel();
                    UpdateLogEvent("Pausing sync at " + DateTime.Now.ToLocalTime());
                    StatForm.PauseSyncNow();

                    // Three rounds of a 20 ms sleep and DoEvents, about 60 ms in all, let the UI
                    // handle messages raised by the pause before the machine sleeps.
                    Thread.Sleep(20);
                    Application.DoEvents();
                    Thread.Sleep(20);
                    Application.DoEvents();
                    Thread.Sleep(20);
                    Application.DoEvents();

                    UpdateLogEvent("Powered down at " + DateTime.Now.ToLocalTime());
                    UpdateErrEvent("Powered down at " + DateTime.Now.ToLocalTime());
                    Thread.Sleep(0);
                    UpdateLogEvent("zzz");
                }
                else if (e.Mode == Microsoft.Win32.PowerModes.Resume)
                {
                    UpdateLogEvent("Power resumed at " + DateTime.Now.ToLocalTime());
                    UpdateErrEvent("Power resumed at " + DateTime.Now.ToLocalTime());
                    if (RunningWhenPowerDown)
                    {
                        UpdateLogEvent("Resuming sync after power up");
                        // Login is marked as lost so that the next sync signs in again after the
                        // wake-up delay.
                        GDocs.loggedIn = false; // Force login to be redone
                        SlowWakeup();
                        UpdateErrEvent("Resuming sync after power up at " + DateTime.Now.ToLocalTime());

                        UpdateLogEvent("GPA = "+GeneralPauseAbort.ToString());
                        StatForm.StartSyncNow();
                        UpdateLogEvent("GPA2 = "+GeneralPauseAbort.ToString());
                    }
                    // Cleared on every resume so that a later resume cannot restart sync because
                    // of an old suspend.
                    RunningWhenPowerDown = false;
                }
            }
            catch (Exception p) 
            {
                int iErr = 9;
                // A "User Pause" exception stops sync, the poll timer and the busy flag, and is
                // reported at level 1 instead of 9.
                if (p.Message.Contains("User Pause")) { StatForm.PauseSyncNow(); StopGDocsPollTimer();  MainLoopThreadBusy = false; iErr = 1; }            
                ProgramErrorHandler(iErr, p, "Problem during power state change"); 
            }

        }
    }
}
