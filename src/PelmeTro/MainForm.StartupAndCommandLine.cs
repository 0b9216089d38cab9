/*
 * Runs the main form's start-up sequence and the helpers around it. Startup loads settings, builds
 * the sync, hashing and download services, and takes a per-user named mutex. OnSubFormsCreated
 * then creates the hidden helper windows and calls LoadMainForm, which either resumes tray
 * operation or opens the first-run window. ParseCommandLine turns arguments into fields such as
 * oauthRequested, acceptTermsRequested and pathFallbackUsed, which Startup and LoadMainForm act on
 * later. HashReduce pairs entries of localFileList and FileList by crc, name crc and length, and
 * RemoveUserNonSyncFiles then excludes unpaired entries that fail the user's name, date or size
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Schema;
using Microsoft.Win32;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using System.ServiceProcess;
using AppSettings;
using System.Security.Principal;
using System.Security.AccessControl;

namespace PelmeTro
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns a file name with every character from settings.BadFilePathChars replaced by '_'.
        /// It returns null when driveService still rejects the result, so callers must handle a
        /// null return. For example, if ':' is in the set, "a:b.txt" becomes "a_b.txt".
        /// </summary>
        private string SanitizeFileName(string Input_Filename)
        {
            string lFileName = Input_Filename;
            foreach(char c in settings.BadFilePathChars)
            {
                lFileName = lFileName.Replace(c, '_');
            }
            // The character replacement runs first, so this check only sees names that are already
            // free of the configured bad characters.
            if (driveService.PathIsInvalid(lFileName))
            {
                lFileName = null;
            }
            return lFileName;
        }

        internal void SetFileList(LocalFileListGen.FileListSD input)
        {
        }

        /// <summary>
        /// Pairs local entries with FileList entries and marks unambiguous pairs as synced,
        /// counting them in c. The neighbour checks compare each crc only with the entries directly
        /// before and after it, so duplicate crcs are detected only when equal values sit next to
        /// each other in list order. Both lists are mutated in place, and the user filters run on
        /// both lists afterwards.
        /// </summary>
        internal void HashReduce()
        {
            LogElapsedTime("HashReduce start");
            int c = 0;
            // These count the entries in each list. The lastf1 and lastf1crc flags derived from
            // them stop the f + 1 and fx + 1 look-ahead reads from running past the end of the
            // list.
            int f1c = localFileList.DocFileInfo.Count;
            bool lastf1 = false;
            int f1crc = FileList.DocFileInfo.Count;
            bool lastf1crc = false;
            int f = 0;
            int fx = 0;
            // prevf and prevFxSafe hold the crc of the previously visited entry in each list,
            // starting at 0. They supply the "previous neighbour" half of the uniqueness tests
            // below.
            int prevf = 0;
            int nextf = 0;
            int prevFxSafe = 0;
            int NextFxSafe = 0;
            int N1 = 0;
            int N2 = 0;
            f = 0;
            for (f = 0; f <= (f1c - 1); f++) // for each localFileList file
            {
                lastf1 = (f == (f1c - 1));
                int fcrc = localFileList.DocFileInfo[f].crc;
                fx = 0;
                // Scans the whole of FileList for every local entry, so the cost is the product of
                // the two list sizes.
                for (fx = 0; fx <= (f1crc - 1); fx++) //target: find files in FileList that match localFileList[f]
                {
                    lastf1crc = (fx == (f1crc - 1));
                    int FxCrc = FileList.DocFileInfo[fx].crc;
                    if (FxCrc == fcrc)
                    {
                        N1 = localFileList.DocFileInfo[f].FileNameCrc;
                        N2 = FileList.DocFileInfo[fx].FileNameCrc;

                        // A FileList name crc of 0 means the entry was never hashed, so a content
                        // crc match alone is not enough to pair it.
                        if (N2 != 0 && N1 == N2) //N2 == 0: FileList entry never hashed
                        {
                            // Entries with equal crcs and names but different lengths are not
                            // paired. The loop moves on to the next FileList entry.
                            if (!(localFileList.DocFileInfo[f].FileLength == FileList.DocFileInfo[fx].FileLength))
                            {
                                continue;
                            }

                            // HasMatch is set for every crc, name and length match, even when the
                            // pair turns out to be ambiguous below and is not marked synced.
                            localFileList.DocFileInfo[f].HasMatch = true;
                            FileList.DocFileInfo[fx].HasMatch = true;

                            if (!lastf1)
                            {
                                nextf = localFileList.DocFileInfo[f + 1].crc;
                            }
                            else
                            {
                                nextf = -1;
                            }

                            // A local crc equal to its previous or next neighbour is treated as a
                            // duplicate. Such entries keep HasMatch but are never marked synced.
                            // For example, local crcs [5, 7, 7] leave both 7s unsynced.
                            if (!((fcrc == prevf) || (fcrc == nextf)))
                            {
                                if (!lastf1crc)
                                {
                                    NextFxSafe = FileList.DocFileInfo[fx + 1].crc;
                                }
                                else
                                {
                                    NextFxSafe = -1;
                                }

                                // The same duplicate test is applied on the FileList side. Only
                                // when both sides look unique is the pair marked synced with the
                                // "md5" digest method, and the local name is recorded on the
                                // FileList entry.
                                if (!((FxCrc == prevFxSafe) | (FxCrc == NextFxSafe)))
                                {
                                    localFileList.DocFileInfo[f].IsSynced = true;
                                    localFileList.DocFileInfo[f].DigestMethod = "md5";
                                    FileList.DocFileInfo[fx].IsSynced = true;
                                    FileList.DocFileInfo[fx].DigestMethod = "md5";
                                    FileList.DocFileInfo[fx].MatchedFileName = localFileList.DocFileInfo[f].FileName;
                                    c++;
                                }
                            }
                        }
                    }
                    // This records the crc for the next iteration's "previous" comparison. The
                    // value is not reset between outer iterations, so the first FileList entry is
                    // compared with the last crc seen in the previous pass.
                    prevFxSafe = FxCrc;
                }
                prevf = fcrc;
            }

            LogElapsedTime("HashReduce end");
            LogStatus(string.Format("Hash reduce cleared F1 and F2: {0}", c));
            // The filters run after hash pairing, so entries already paired (IsSynced) are skipped
            // by them.
            RemoveUserNonSyncFiles(localFileList.DocFileInfo);
            RemoveUserNonSyncFiles(FileList.DocFileInfo);
            LogElapsedTime("RemoveUserNonSyncFiles end");

        }

        /// <summary>
        /// Excludes entries the user's filters reject by setting IsSynced and DigestMethod "md5",
        /// the same flags HashReduce sets on paired entries. Folders, entries whose names end in a
        /// backslash, and already-synced entries are left alone. The number of excluded entries is
        /// logged.
        /// </summary>
        private void RemoveUserNonSyncFiles(List<DocFileEntry> input)
        {
            long c = 0;
            // Returns early only when no regex, minimum size, maximum size or date option is
            // enabled. The size test further down is called whenever this early exit is not taken.
            if (!settings.DoRegEx && !settings.DoMinSize)
            {
                if (!settings.DoMaxSize && !settings.DoSyncAge && !settings.DoSyncBefore && !settings.DoSyncAfter)
                {
                    return;
                }
            }
            foreach (DocFileEntry Item in input)
            {
                if (Item.IsSynced == false && Item.DocumentType != Google.Documents.Document.DocumentType.Folder && !Item.FileName.EndsWith(@"\"))
                {
                    // The regex is applied to the bare file name, not the full path. Names that do
                    // not match are excluded, and continue skips the remaining filters for them.
                    if (settings.DoRegEx)
                    {
                        string F1 = Alphaleonis.Win32.Filesystem.Path.GetFileName(Item.FileName);
                        if (!(MatchesFilterRegex(F1)))
                        {
                            Item.IsSynced = true;
                            Item.DigestMethod = "md5";
                            c++;
                            LogStatus("rg ignore:" + Item.FileName);
                            continue;
                        }
                    }
                    if (settings.DoSyncAfter | settings.DoSyncAge | settings.DoSyncBefore)
                    {
                        // A year of 1 is DateTime's default value, meaning no last-access date was
                        // recorded, so the last-modified date is used instead.
                        System.DateTime Dat = Item.LastAccessedDate;
                        if (Dat.Year == 1)
                        {
                            Dat = Item.LastModifiedDate;
                        }
                        if (IsOutsideAgeWindow(Dat))
                        {
                            Item.IsSynced = true;
                            Item.DigestMethod = "md5";
                            c++;
                            LogStatus("date ignore:" + Item.FileName);
                            continue;
                        }
                    }
                    if (IsOutsideSizeLimits(Item.FileSize))
                    {
                        Item.IsSynced = true;
                        Item.DigestMethod = "md5";
                        c++;
                        LogStatus("size ignore:" + Item.FileName);
                    }
                }
            }
            LogStatus("RemoveUserNonSyncFiles count:" + c);
        }
        /// <summary>
        /// Event handler that simply runs Startup.
        /// </summary>
        private void OnStartupRequested(object sender, System.EventArgs e)
        {
            Startup(); 
        }
        /// <summary>
        /// Event-file logging is switched off while settings load and restored from olevfile once
        /// they have loaded. The version banner and .NET checks therefore run before the saved
        /// settings are applied.
        /// </summary>
        internal void Startup() {
            bool olevfile = settings.LogEventsToFile;
            settings.LogEventsToFile = false;
            LogToFile("-- PelmeTro version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " started at " + DateTime.Now.ToLocalTime());
            CheckDebugEnvironment();
            // ReflectionContext-based detection: without .NET 4.5 the user is told, shown a
            // download page, and the process exits with code 0 before anything else is
            // initialised.
            if (!IsNet45OrNewer())
            {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Pelmetro requires the Microsoft .NET 4.5 library to run.\r\nPlease install this library and re-run Pelmetro.", "New Microsoft .NET Library needed", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                OpenUrl("https://www.vendor.example/microsoft-net-4-5-download/");
                this.Close();
                System.Environment.Exit(0);
            }
            LogToFile(GetDotNetVersionInfo());
            startupInfo = GetAppVersion();

            try
            {
                LogToFile("Loading settings config file");
                // Failure here falls back to defaults through the catch block. Both paths call
                // RefreshSettingsAndServices, so later steps always see refreshed settings.
                settings.LoadSettings();
                pendingNewFeatures = settings.GetUpdatePopup();
                RefreshSettingsAndServices();
                settings.LogEventsToFile = olevfile;
            }
            catch (Exception ex)
            {
                ReportError(6, ex, " could not load settings, using default settings. This is normal during the first run and can be ignored.");
                RefreshSettingsAndServices();
            }
            try
            {
                LogToFile("Init GDocs interface");
                // The sync engine must exist before SanitizeFileName or any other driveService
                // call is used.
                driveService = new SyncEngine(this);

                LogToFile("Init misc utils.");
                InitFileListEncryptor();

                fileUtils = new ShellContextMenu(this);
                FillInRegistrySettings();
                // pathFallbackUsed is set by ParseCommandLine when -syncfolder is given, so the
                // command line must be parsed before this point for the override to take effect.
                if (pathFallbackUsed)
                {
                    SetDataFolder();
                }

                settings.EnsureBackupPaths(settings.SearchPath1);
                bool w = EnsureDriveMapped(settings.MapDrive);
                // Paths listed in an -addpaths file are added after backup paths and drive mapping
                // have been set up.
                AddPathsFromCommandLine();

                pathMapper = new SyncStateStore();
                ProgressTracker = new FileChecksumBuilder(this);
                downloadManager = new AuthSyncClient(this);
                HashDatabase = new WindowsFormsApplication1.FL1HashC(this);

                InitialiseEncryption();
                try
                {
                    // Failure here is reported with severity 0 and does not abort the rest of
                    // start-up.
                    BrowserEmulationFixer.FixBrowserFeature();
                }
                catch (Exception ex)
                {
                    ReportError(0, ex, "Fix browser version error");
                }

                // The mutex name is scoped to the Local (session) namespace and to the lower-cased
                // account name, so different accounts get separate mutexes. Keeping it in a field
                // holds it for the form's lifetime. A null GUserName would throw here and land in
                // the catch below.
                String test = "Local\\PelmetroGUser" + settings.GUserName.ToLower();
                singleInstanceMutex = new Mutex(true, test, out bool createdNew);
            }
            catch (Exception ex)
            {
                ReportError(9, ex, " Initialization error");
            }
        }

        /// <summary>
        /// Calling Show then Hide on each helper form creates its window without leaving it on
        /// screen. The icon and the user-name menu item are chosen from AccountStatus and the
        /// display settings.
        /// </summary>
        private void CreateSubForms()
        {
            helperMenu.Show();
            helperMenu.Hide();
            statusReporter = new StatusForm(this);
            syncMenuItem.Enabled = false;
            syncMenuItem.Visible = false;
            settings.LogEventsToFile = false;
            statusReporter.Show();
            statusReporter.Hide();
            trayMenu.Show();
            trayMenu.Hide();
            // Icons are loaded from resources embedded in the executing assembly. The busy icon is
            // blue for a different user and normal otherwise.
            iconNormal = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon_greyed.ico"));
            if (AccountStatus == "different_user")
            {
                busyIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon_blued.ico"));
            }
            if (AccountStatus == "different_user" | showUserNameOverride | settings.ShowUserNameOnTaskbarMenu)
            {
                DifferentUserMenuItem.Visible = true;
                try
                {
                    string userName = settings.GUserName.Substring(0, settings.GUserName.IndexOf('@')).ToLower();
                    if (userName == "my_user_name")
                    {
                        DifferentUserMenuItem.Text = "";
                        DifferentUserMenuItem.Visible = false;
                    }
                    else
                    {
                        DifferentUserMenuItem.Text = userName;
                    }
                }
                catch
                {
                    DifferentUserMenuItem.Visible = false;
                }
            }
            // For the usual account, this block overrides the visibility set above. The item is
            // shown only by showUserNameOverride or the taskbar setting, and it is hidden for the
            // literal account name checked here.
            if (AccountStatus != "different_user")
            {
                busyIcon = new Icon(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.flip_simple_icon.ico"));
                DifferentUserMenuItem.Visible = showUserNameOverride | settings.ShowUserNameOnTaskbarMenu;
                if (settings.ShowUserNameOnTaskbarMenu & settings.GUserName == "my_user_name@gmail.com")
                {
                    DifferentUserMenuItem.Visible = false;
                }
            }
            trayIcon.Visible = false;
        }

        /// <summary>
        /// Initialize the program's GUI
        /// </summary>
        private void OnSubFormsCreated(object sender, EventArgs e)
        {
            // The short sleeps around DoEvents let the newly created helper windows process their
            // pending messages before LoadMainForm runs.
            try
            {
                CreateSubForms();
                Thread.Sleep(56);
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(56);
            }
            catch (Exception e0)
            {
                // Any failure while creating the helper forms is fatal. The exception is shown to
                // the user and the process exits with code 0.
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Error starting Pelmetro - Create sub-forms: " + e0, "Cannot start Pelmetro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Environment.Exit(0);
            }
            LoadMainForm();

        }



        /// <summary>
        /// Keeps the main form invisible (hidden, with opacity 0) and works only through the tray
        /// icon. It then branches on whether the licence has been accepted and the first run is
        /// over.
        /// </summary>
        internal void LoadMainForm()
        {
            this.Hide();
            Visible = false;
            Opacity = 0;



            trayIcon.Visible = true;
            LogStatus("Form1 load");

            try
            {
                LogToFile("Checking licence...");
               
                // An -iacceptterms argument records licence acceptance and clears the first-run
                // flag before the check below. The normal path is therefore taken in the same
                // launch.
                if (acceptTermsRequested)
                {
                    acceptTermsRequested = false;
                    settings.UserAcceptedLicense = true;
                    settings.FirstRunAfterInstall = false;
                    settings.SaveSettings();
                }
                if (settings.UserAcceptedLicense & !settings.FirstRunAfterInstall)
                {
                   
                    // An -oauth argument triggers an interactive sign-in once, and the resulting
                    // settings are saved immediately.
                    if (oauthRequested)
                    {
                        driveService.AuthenticateIntoGoogleAccount();
                        oauthRequested = false;
                        settings.SaveSettings();
                    }
                    trayIcon.Visible = true;
                    Microsoft.Win32.SystemEvents.PowerModeChanged += OnPowerModeChanged;
                    RegisterHotkey();
                    if (pathFallbackUsed)
                    {
                        pathFallbackUsed = false;
                        SetDataFolder();
                    }

                    // The backup paths are ensured again here because SetDataFolder just above may
                    // have changed the data folder.
                    settings.EnsureBackupPaths(settings.SearchPath1);

                    ShowNewFeaturesBalloon();

                    HandleCommandLine(1);

                    Thread.Sleep(55);
                 


                    // Both branches suspend syncing first. Only when a sync is pending is it then
                    // resumed, with ResumeSyncAfterPrefs set so it continues after preferences
                    // close.
                    if (syncPending)
                    {
                        statusReporter.SuspendSync();
                        syncPending = false;
                        ResumeSyncAfterPrefs = true;
                        SetSyncPaused(false);
                    }
                    else
                    {
                        statusReporter.SuspendSync();
                    }


                }
                else
                {


                    //inital program run, first time for user
                    trayIcon.Visible = false;

                    this.BringToFront();
                    Hide();
                    System.Windows.Forms.Application.DoEvents();
                    LogStatus("First run - no lic accepted or setup not started, so running setup");
                    OpenChildWindow();
                }
            }
            catch (Exception ex1)
            {
                string m = ex1.Message;
                // Exceptions whose message contains "wy" are reported as updater failures, and all
                // others as general load errors. Both use severity 9.
                if (!m.Contains("wy"))
                { //generic error, not an updater error so show it
                    ReportError(9, ex1, "General Form1 load error");
                }
                else
                {
                    ReportError(9, ex1, "wyUpdate updater component error. Auto updates will not work.");
                }
            }

        }
        /// <summary>
        /// Builds a single log line from Environment.Version, for example ".NET Version check:
        /// Ver=4.0.30319.42000, build=30319, revis=42000, maj_v= 4; IsNet45OrNewer=True".
        /// </summary>
        internal string GetDotNetVersionInfo() {
            string ver = ".NET Version check: ";
            try
            {
                ver = ver + "Ver=" + Environment.Version.ToString();
                ver = ver + ", build=" + Environment.Version.Build.ToString();
                ver = ver + ", revis=" + Environment.Version.Revision.ToString();
                ver = ver + ", maj_v= " + Environment.Version.Major.ToString();
                
            }
            catch (Exception ex7)
            {
                ver = ver + ", unable to get version, ex = " + ex7.Message.ToString();
            }
            ver = ver + "; IsNet45OrNewer=" + IsNet45OrNewer().ToString();
            return ver;
        }
        internal bool IsUnixPlatform()
        {
            // Compares the raw PlatformID value: 4 is Unix and 6 is MacOSX, and 128 is accepted as
            // well.
            var p = (int)Environment.OSVersion.Platform;
            if ((p == 4) || (p == 6) || (p == 128))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsNet45OrNewer()
        {
            try
            {
                // The ReflectionContext type only exists from .NET 4.5 onwards, so being able to
                // resolve it is used as the version test. Any error counts as false.
                if (Type.GetType("System.Reflection.ReflectionContext") != null)
                    return true;
                else
                { return false; }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Scans every argument in order and sets fields and settings that Startup and LoadMainForm
        /// read later. Options that take a value read the following argument; if it is missing, the
        /// index error is swallowed by that option's empty catch. The value argument is also
        /// scanned itself as a possible option.
        /// </summary>
        internal void ParseCommandLine()
        {
            try
            {

                try
                {
                    if (ProgressWindow != null)                     
                    {
                        ProgressWindow.SetLogOptionsVisible(false);
                    }                      
                }
                catch
                { }

                // An empty argument array makes the [0] access throw, and the outer catch reports
                // it.
                if ((CommandLineArgs != null) && !string.IsNullOrEmpty(CommandLineArgs[0]))
                {

                    for (int i = 0; i <= CommandLineArgs.Length - 1; i++)
                    {
                        string varg = CommandLineArgs[i];
                        if (varg.ToLower().StartsWith("-logevent"))
                        {
                            settings.LogErrorsToFile = true;
                            settings.LogEventsToFile = true;
                            if (ProgressWindow != null)
                            {
                                ProgressWindow.SetLogOptionsVisible(true);
                            }                             
                        }
                        // -logevent is handled before this break, so logging can be enabled while
                        // the settings form is open. All other options are ignored in that case.
                        if (settingsFormOpen == true)
                        {
                            break;
                        }

                        if ((varg.ToLower().Contains("-onlyrunsynconce")))
                        {
                            runSyncOnceOnly = true;
                        }
                        // Any argument starting with "-u" matches here, which also covers "-user".
                        // The next argument becomes the override user name.
                        if (varg.ToLower().StartsWith("-u") | (varg.ToLower().StartsWith("-user")))
                        {
                            try
                            {
                                settings.CommandLineUsername = CommandLineArgs[i + 1];
                                LogStatus("Overriding username with " + settings.CommandLineUsername);
                                commandLineUserSet = true;
                            }
                            catch
                            {
                            }

                        }
                        if (varg.ToLower().StartsWith("-password"))
                        {
                            try
                            {
                                string PassWord = CommandLineArgs[i + 1];
                                // The user name must already be set, either by an earlier -u
                                // argument or from stored settings, so -u has to come before
                                // -password. If either value is empty, only a message box is
                                // shown.
                                if (string.IsNullOrEmpty(settings.CommandLineUsername) | string.IsNullOrEmpty(PassWord))
                                {
                                    MessageBox.Show("Command line setting password to: " + PassWord + " for User " + settings.CommandLineUsername,
                                            "Problem setting username or password ",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Exclamation);
                                }
                                else
                                {
                                    settingPassword = true;
                                    bool x = SaveCredentials(settings.CommandLineUsername, PassWord);
                                    settings.SaveUserName(settings.CommandLineUsername);
                                    settingPassword = false;

                                }
                            }
                            catch
                            {
                            }
                        }
                        if (varg.ToLower().StartsWith("-oauth"))
                        {
                            oauthRequested = true;
                        }
                        if (varg.ToLower().StartsWith("-addpaths"))
                        {
                            try
                            {
                                addPathsFile = CommandLineArgs[i + 1];
                                // Environment variables written as %NAME% are expanded before the
                                // path is stored. addPathsPending marks the file for processing
                                // during start-up.
                                if (addPathsFile.Contains('%'))
                                {
                                    addPathsFile = System.Environment.ExpandEnvironmentVariables(addPathsFile);
                                }
                                LogStatus("Adding paths from file" + addPathsFile);
                                addPathsPending = true;
                            }
                            catch
                            {
                            }
                        }
                        if (varg.ToLower().StartsWith("-syncfolder"))
                        {
                            try
                            {
                                dataFolderPath = CommandLineArgs[i + 1];
                                if (dataFolderPath.Contains('%'))
                                {
                                    dataFolderPath = System.Environment.ExpandEnvironmentVariables(dataFolderPath);
                                }

                                LogStatus("Installation sync folder set to " + dataFolderPath);
                                // pathFallbackUsed makes Startup and LoadMainForm call
                                // SetDataFolder with this path.
                                pathFallbackUsed = true;
                            }
                            catch
                            {
                            }
                        }
                        // This option is an exact match with no leading dash. The following
                        // argument is passed to OpenGoogleLinkFile straight away, during parsing.
                        if (varg.ToLower() == "gopn")
                        {

                            try
                            {
                                string G = CommandLineArgs[i + 1];

                                OpenGoogleLinkFile(G);
                            }
                            catch
                            {
                            }
                        }
                        if (varg.ToLower().StartsWith("-iacceptterms"))
                        {
                            acceptTermsRequested = true;
                        }

                        // These options use Contains rather than StartsWith, so they match
                        // anywhere inside an argument.
                        if (varg.ToLower().Contains("-portable"))
                        {
                            settings.PortableVersion = true;
                            portableMode = true;
                        }
                        if (varg.ToLower().Contains("-ownsyncpath"))
                        {
                            settings.OwnSyncPath = true;

                        }

                        if (varg.ToLower().Contains("-wipevault"))
                        {
                            wipeVaultOnExit = true;

                        }
                    }
                }
            }
            catch (Exception ex2)
            {
                ReportError(9, ex2, "Error parsing logevent commandline");
            }
        }

        /// <summary>
        /// Shows pending feature notes in a tray balloon for 12 seconds. It then clears them from
        /// memory and settings and saves, so they appear once even if the balloon call fails.
        /// </summary>
        private void ShowNewFeaturesBalloon()
        {
            string s = pendingNewFeatures;
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            try
            {
                trayIcon.ShowBalloonTip(12000, "New Pelmetro Features", s, ToolTipIcon.Info);
            }
            catch { }
            pendingNewFeatures = "";
            settings.ClearUpdatePopup();
            settings.SaveSettings();
        }

        /// <summary>
        /// Detect debugger
        /// </summary>
        private void CheckDebugEnvironment()
        {
            try
            {
                // Checks for both a native and a managed debugger. Either one leads to
                // ShowFatalError, which ends the process.
                if (IsDebuggerPresent() | System.Diagnostics.Debugger.IsAttached)
                {
                    string m = "Debug symbols not found";
                    LogStatus(m);
                    ShowFatalError(m, " ");
                    UpdateStatusLabel("9:" + m);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Hides the tray icon so no stale icon remains, shows the message, then exits the process
        /// with code 7.
        /// </summary>
        private void ShowFatalError(string not0, string title)
        {
            trayIcon.Visible = false;
            System.Windows.Forms.MessageBox.Show(not0, title);
            System.Environment.Exit(7);
            System.Windows.Forms.Application.ExitThread();
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(not0);
        }



    }
}
