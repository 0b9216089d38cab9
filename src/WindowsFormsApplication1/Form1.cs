/*
 * Integrates the sync client with the Windows shell and reports account limits, as one part of the
 * partial main form. Registry file handlers, startup and right-click entries are switched on or
 * off to match the current Settings. Desktop and Links shortcuts, and a drive letter mapped to the
 * sync folder, are created or removed the same way. Quota figures from GDocs.AccountData are
 * formatted for the log and menus and checked against the bytes queued for upload. The license
 * file count is checked against LicFileLimit. Most setup methods return at once when
 * FirstViewFromCommandLine is "different_user", so that mode leaves the registry and shortcuts
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LocalFileListGen;

using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Web;
using AESCryptoLib;
using wyDay.Controls;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Operation code and flag bits passed in an SHFILEOPSTRUCT to SHFileOperation: a delete
        /// that goes to the Recycle Bin with no confirmation prompt.
        /// </summary>
        private const int FO_DELETE = 3;
        private const int FOF_ALLOWUNDO = 64;
        private const int FOF_NOCONFIRMATION = 16;

        /// <summary>
        /// Plain flags and counters for sync progress and timing. They are not volatile, unlike the
        /// group further down, so they are meant to be read and written from one thread.
        /// </summary>
        private bool CommandlineStage1Done;
        private bool CommandlineStage2Done;
        private bool CommandlineStage2Busy;
        private bool MainThreadInitialised;
        private bool FirstSyncDone;
        private bool SyncNextTime;
        private bool SyncReasonJustTimer;
        private bool BusyDoingUpload;
        internal bool GoogleServerBusyWithRecursDel;
        private int GoogleBusyDeletingErrors;
        private bool ThisSyncCompletedWithoutErrors;
        private bool LastMirrorGoogleReadOnly;
        private bool LastErrWasDocList;
        private int LocalCheckCounter;
        private int GarbageCollectCounter;
        private DateTime LastGDocsCheckTime;
        private DateTime LastGDelCheckTime;
        private DateTime LastLocalCheckTime;
        private DateTime LastFeedCheckTime;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button btnLoadF3;
        private System.Windows.Forms.Button btnSort2;
        private System.Windows.Forms.Button btnDSerz;
        private System.Windows.Forms.Button btnSerialize;
        private System.Windows.Forms.Button btnDrawList;
        private System.Windows.Forms.Button btnCompare;
        private System.Windows.Forms.ListView listView2;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader FileName;
        private System.Windows.Forms.ColumnHeader FileTime;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btndlF2;
        private System.Windows.Forms.RichTextBox messageRTextBox;
        private System.Windows.Forms.ProgressBar progressBarDL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar progressBarUL;
        private System.Windows.Forms.Button btnULF1;
        private System.Windows.Forms.ColumnHeader ConvF;
        private System.Windows.Forms.Button btnGLogin;
        private System.Windows.Forms.Button btnGetDocList;
        private System.Windows.Forms.Button btnTestCreateDoc;
        private System.Windows.Forms.Button btnAbortThreads;
        private System.Windows.Forms.Button btnKillThr;
        private System.Windows.Forms.Button btnW32TS;
        private System.Windows.Forms.Button btnResUp;
        private System.Windows.Forms.Button btnResUpD;
        private System.Windows.Forms.Button btnTestAuth;
        private System.Windows.Forms.Button btnTestArbUp;
        private System.Windows.Forms.Button btnSerF3eof;
        private System.Windows.Forms.Button btnShowDelRen;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnInitLoop;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button appsettings_default;
        private System.Windows.Forms.Button appsettings_dser;
        private System.Windows.Forms.Button appsettings_ser;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxUserName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MaskedTextBox maskedTextBoxPassWord;
        private System.Windows.Forms.CheckBox checkBoxPremiumAcct;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Button btnGetPW;
        private System.Windows.Forms.Button btnStorePW;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button btnShowEnv;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.Button btnShowSetupForm;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button btnCheckForNewOnGDocs;
        private System.Windows.Forms.Button btnAskMerge;
        private System.Windows.Forms.NotifyIcon PelmetroNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip PelmetroMenu;
        private System.Windows.Forms.ToolStripMenuItem Preferences;
        private System.Windows.Forms.ToolStripMenuItem Exit;
        private System.Windows.Forms.ToolStripMenuItem detailedStatusToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem showDebugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gooToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuRecentGoogle;
        private System.Windows.Forms.ToolStripMenuItem noSyncYetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem noSyncYetToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem noSyncYetToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem noSyncYetToolStripMenuItem3;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem openLocalFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem heloToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseSyncToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem findInGoogleDocsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        internal AutomaticUpdater automaticUpdater1;
        private System.Windows.Forms.ToolStripMenuItem showQuotaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncSummaryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forceSyncNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem documentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem presentationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spreadsheetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem formToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem drawinToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem emailToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem calendarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fromTemplateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem registerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem projectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpPagesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fAQToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forumsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inviteAfriendToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moreInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem myusernameToolStripMenuItem;
        private System.Windows.Forms.Button btnChangeFeed;

        /// <summary>
        /// Byte and file totals for the current sync pass. FL1NewBytesUsedOnGoogle is what
        /// CheckWithinQuota compares with free quota, and newFL2FilesToCopy is the default download
        /// count in IsFileCountExceeded.
        /// </summary>
        internal long FL1BytesToCopy;
        private long FL1NewBytesUsedOnGoogle;
        private int LicServerExpired2;
        private int DLErrCounter;
        private int ULErrCounter;
        internal int UploadRejectCount;
        internal int UploadDuplicateDetectedCount;
        internal int AccessDeniedCounter;
        private int FL2FilesToCopy;
        private int newFL2FilesToCopy;
        private DialogResult UserMergeRememberedAnswer;
        private int FL1FilesToCopy;
        private int newFL1FilesToCopy;
        private bool RestartSyncAfterSettingsShown;
        private int WordTooltipErrorsShown;
        private FileList FL1;
        private FileList FL3;
        private FileList oldFL2;
        private FileList NewOnFL2;
        private FileList FailedList;
        internal List<CDocFileInfo> GBugRootWipeList;
        internal List<CDocFileInfo> DupeList;
        internal FileList FL2;
        internal List<string> CreatedFolderList;
        internal GDocsIF GDocs;
        internal Authentication GDirectAuth;
        internal AESUtils FileListAES;
        internal AESUtils EncryptedStorageAES;
        internal RegistryHelpers RegTools;
        internal VolumeUtils VolumeUtils1;
        internal FileIconLoaderC FileIconLoader;
        internal HashHelpC HashHelp;
        internal AuthSyncIFC AuthSyncIF;
        public FL1HashC FL1Hash;
        private static LocalDelRenC LocalDelRen;
        private bool DoingStartupDelRen;
        internal string[] CommandLine;
        public System.Runtime.Remoting.Channels.Ipc.IpcServerChannel serverChannel;

        /// <summary>
        /// Flags that the upload, download, login and doc-list worker threads share with the UI
        /// thread. They are volatile so each thread sees the latest write without taking a lock;
        /// the Abort and Kill flags ask a running worker to stop.
        /// </summary>
        internal volatile bool ProcessUploadListBusy;
        private volatile bool ProcessDownLoadListBusy;
        internal volatile bool ProcessDownLoadListAbort;
        internal volatile bool ProcessDownLoadListKill;
        internal volatile bool ProcessUploadListAbort;
        internal volatile bool GetDocListBusy;
        internal volatile bool GetDocListCallbackDone;
        internal volatile bool GetDocListAbort;
        internal volatile bool DocListPostDone;
        internal volatile bool MainLoopThreadBusy;
        internal volatile bool ResUpBusy;
        internal volatile bool ResUpError;
        internal volatile bool LoginThreadBusy;
        internal volatile bool IPCUploadBusy;
        internal volatile bool DidUpOrDownloadRenDel;
        internal volatile bool RestartSyncFromLogin;
        internal volatile bool CriticalDownloadFailure;
        internal volatile bool SettingsFormActive;
        internal volatile bool RunningWhenPowerDown;
        internal volatile bool SelectiveSyncCancel;
        internal volatile bool UserJustChangedFoldersToIgnore;
        internal volatile bool NetworkErrorDuringGDelete;
        internal volatile bool InstallUpdateAfterThisSync;
        internal volatile bool GotDocListOK;
        internal volatile bool IPCInterruptedMainLoop;
        internal volatile bool ListGDocsBusy;

        /// <summary>
        /// License state fields. IsFileCountExceeded writes LicFileCountExceeded and may raise
        /// LicServerExpired2 to 8.
        /// </summary>
        internal bool CriticalLoginError;
        private bool ClosedAlready;
        private bool WipeFromVault;
        private System.Threading.Thread PULthread;
        private System.Threading.Thread PDLthread;
        private System.Threading.Thread LoginThread;
        internal bool DoingRestart;
        internal bool JustAutomaticallyUpdated;
        internal bool IgnoreSpaceWarnings;
        private bool OnlyRunSyncOnce;
        private bool PremAcctBeingTreatedAsNormal;
        internal bool ShowSettingsAfterSetup;
        internal bool AllowFidlin;
        internal bool GotAuthFromAppspot;
        internal bool GotAuthFromSDAuth;
        internal bool LicServerExpired;
        internal bool LicServerRunAsTrial;
        internal int LicFileCountExceeded;
        internal int LicServerShownWarningsCount;
        internal int LicFilesSharedWithMe;
        internal int LicServerOverFileLimit;
        internal bool Pir8;
        internal bool ThisIsABeta;
        private bool LicExpiredBalloonShown;
        private bool LicThanksBalloonShown;
        internal bool LicOldLicServer;
        internal bool ForceFullSyncOnLicExpired;
        internal int LastLicState;
        internal bool CommandLineUserOverride;
        internal bool OneWordMergePopupShown;
        internal bool CmdLinePortableVersion;
        public bool LoginTestOnly;
        public bool GDirectFailed;
        public bool GDirectFailedWarningShown;
        private short m_HotkeyID;
        private bool LastTimeSyncWentOK;
        internal long LastChangeStampProcessed;
        internal long MinChangeStampsExpected;
        internal bool ProcessReLoginDelsRens;
        internal bool LastFeedListWasChangesList;
        internal bool JustClosedSettingsForm;
        private System.Threading.Timer TimeSyncTimer;
        private System.Timers.Timer GDocsPollTimer;
        private System.Timers.Timer GDocsOnceADayTimer;
        private System.Threading.Timer GDocsOnceADayTimer2;
        private System.Threading.Mutex GUserMutex;
        internal StatusForm StatForm;
        internal SettingsForm SettingsForm1;
        internal QuotaUsedForm QuotaUsedForm1;
        public bool KernDebug;
        private Icon GreyedIcon;
        private Icon RunningIcon;
        private Form1.ListGDocsDelegate doclistDeleg;
        private bool OfflineGoogleDelRensAlreadyChecked;
        private System.Threading.Thread FileSysWatcherThread;

        /// <summary>
        /// Reports whether a debugger is attached to this process.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "IsDebuggerPresent")]
        private static extern bool IsDebuggerPresent();

        /// <summary>
        /// Asks the Windows Time service to resync the clock.
        /// </summary>
        [DllImport("w32time.dll", EntryPoint = "W32TimeSyncNow")]
        private static extern int W32TimeSyncNow(string pwszComputer, int Blocking, int Flags);

        /// <summary>
        /// Shell file operation; used with the FO_ and FOF_ constants above so that deletes go to
        /// the Recycle Bin.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Auto)]
        private static extern int SHFileOperation(ref Form1.SHFILEOPSTRUCT FileOp);

        /// <summary>
        /// Tells whether a path refers to a network location.
        /// </summary>
        [DllImport("shlwapi.dll", EntryPoint = "PathIsNetworkPath")]
        private static extern bool PathIsNetworkPath(string Path);

        /// <summary>
        /// Opens a URL with the user's default handler. Process.Start throws Win32Exception when no
        /// program is associated with the URL, so in that case Internet Explorer is started
        /// directly with the URL as its argument.
        /// </summary>
        internal void ShowURLinBrowser(string URLtoShow)
        {
            try
            {
                Process.Start(URLtoShow);
            }
            catch (Win32Exception)
            {
                // no default browser association, fall back to IE
                Process.Start("IExplore.exe", URLtoShow);
            }
        }

        /// <summary>
        /// Applies every shell-integration setting in turn: file-open handlers, run at startup,
        /// right-click entries, the folder shortcuts, then the global hotkey. Each helper catches
        /// its own errors, so this outer catch mostly reports failures from the last two calls.
        /// </summary>
        internal void FillInRegistrySettings()
        {
            // A second user's instance started from the command line must not rewrite the shared
            // registry keys and shortcuts.
            if (FirstViewFromCommandLine == "different_user")
                return;

            try
            {
                SetOpenKeys();

                SetStartupKeys();

                SetRightClickKeys();

                // Make stuff
                CreateDeskTopShortCut(Settings.SearchPath1);

                RegisterHotKey(); // see form1 events
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "FillInRegistrySettings. Problem setting registry keys");
            }
        }

        /// <summary>
        /// Registers this program as the open handler for each configured office extension and for
        /// PDF, using the suite and viewer chosen in Settings. UnregisterAllOpenContexts undoes it.
        /// </summary>
        internal void SetOpenKeys()
        {
            if (FirstViewFromCommandLine == "different_user")
                return;
            try
            {
                // The extensions are stored without a leading dot, so the dot is added here, e.g.
                // "docx" becomes ".docx".
                foreach (string extn in Settings.MSandOOShellExtensions)
                {
                    // add primary extensions
                    RegTools.RegisterToOpenExt("." + extn, Settings.DefaultOfficeSuite, "Pelmetro.Office");
                }
                RegTools.RegisterToOpenExt(".pdf", Settings.DefaultPdfViewer, "Pelmetro.pdf");
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "SetOpenKeys: Problem setting registry keys");
            }
        }

        /// <summary>
        /// Removes this program as the open handler for the office extensions and PDF, giving each
        /// one back to its earlier handler.
        /// </summary>
        private void UnregisterAllOpenContexts()
        {
            if (FirstViewFromCommandLine == "different_user")
                return;

            try
            {
                foreach (string extn in Settings.MSandOOShellExtensions)
                {
                    RegTools.RegisterToOpenExt("." + extn, false, "Pelmetro.Office");
                    // For each extension the Pelmetro handler is removed before the previous one is
                    // restored, so the restored handler does not get overwritten.
                    RegTools.RestorePreviousHandler("." + extn);
                }
                RegTools.RegisterToOpenExt(".pdf", false, "Pelmetro.pdf");
                RegTools.RestorePreviousHandler(".pdf");
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "UnregisterAllOpenContexts: Problem clearing registry keys");
            }
            
        }

        /// <summary>
        /// Makes the run-at-Windows-startup registry entry match Settings.StartWithWindows, adding
        /// or removing it.
        /// </summary>
        internal void SetStartupKeys()
        {
            if (FirstViewFromCommandLine == "different_user")
                return;

            try
            {
                if (Settings.StartWithWindows == true)
                {
                    RegTools.StartPelmeTroWithWindows();
                }
                else
                {
                    RegTools.NoStartPelmeTroWithWindows();
                }
            }
            catch (Exception ex)
            {
                // Severity 0 is used here, unlike the 1 used by the other registry helpers, so a
                // failed startup key is only reported and the setting is left unapplied.
                ProgramErrorHandler(0, ex, "Error setting startup registry key, ignoring setting. ");
            }
        }

        /// <summary>
        /// Makes each Explorer context-menu entry match its setting. Every entry is added when its
        /// flag is true and removed when false, so turning an option off also clears keys written
        /// earlier.
        /// </summary>
        internal void SetRightClickKeys() // checks if defaults are all set
        {
            if (FirstViewFromCommandLine == "different_user")
                return;

            try
            {
                // if flag true, then set regkeys
                if (Settings.RightClickInExplorer == true)
                {
                    RegTools.AddContextClick();
                    RegTools.AddContextUploadClick();
                }
                else
                {
                    RegTools.RemoveContextClick();
                    RegTools.RemoveContextUploadClick();
                }

                if (Settings.EnableSharing == true)
                {
                    RegTools.AddContextShareClick();
                }
                else
                {
                    RegTools.RemoveContextShareClick();
                }

                if (Settings.RightClickFolderPlaylistOption == true)
                {
                    RegTools.AddContextPlaylistClick();
                }
                else
                {
                    RegTools.RemoveContextPlaylistClick();
                }
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "SetRightClickKeys: registry error");
            }

        }

        /// <summary>
        /// Returns true when the file's extension contains any entry of
        /// Settings.MSOfficeAndMiscExtensions as a substring. The test is not an exact match: if
        /// the list held "doc", both "a.doc" and "a.docx" would match. Case is not folded.
        /// </summary>
        internal Boolean IsKnownExtension(string FileNameToCheck)
        {
            string theExt = System.IO.Path.GetExtension(FileNameToCheck);
            foreach (string extn in Settings.MSOfficeAndMiscExtensions)
            {
                if (theExt.Contains(extn))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Places or removes the folder shortcut in the user's Links folder, which depends on
        /// Settings.ShowInFavourites, and on the desktop, which depends on
        /// Settings.CreateDesktopShortCut. Both point at DataDir.
        /// </summary>
        internal void CreateDeskTopShortCut(string DataDir)
        {

            if (FirstViewFromCommandLine == "different_user")
                return;

            try
            {
                // The Links folder path is found from the desktop path. With a desktop path of
                // C:\Users\x\Desktop, everything from "Desktop" on is removed, giving C:\Users\x\
                // and then C:\Users\x\Links\.
                string DtPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                // bail if can't build shortcut
                if (!(DtPath.Contains("Desktop")))
                    return;

                int loc = DtPath.IndexOf("Desktop");
                string Wdir = DtPath.Remove(loc);
                string LinksPath = Wdir + @"Links\";

                // The settings mean "create", while the helper's flag means "delete", so each
                // setting is negated here.
                MakeMyGDLinkShortCut(LinksPath, DataDir, !Settings.ShowInFavourites);
                MakeMyGDLinkShortCut(DtPath + @"\", DataDir, !Settings.CreateDesktopShortCut);
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(0, ex, "Error creating desktop shortcut");
            }
        }

        /// <summary>
        /// Deletes any existing shortcut named MyGoogleDocs in LinksPath, then creates a fresh one
        /// unless DeleteShortcut is true. Because the old link is always removed first, calling
        /// this again rebuilds the shortcut with the current target and icon. LinksPath must end
        /// with a backslash, since the file name is appended to it directly.
        /// </summary>
        private void MakeMyGDLinkShortCut(string LinksPath, string DataDir, bool DeleteShortcut)
        {
            // If the target folder does not exist, nothing is created or deleted, and nothing is
            // reported.
            if (Directory.Exists(LinksPath) != true)
                return;

            try
            {
                if (File.Exists(LinksPath + MyGoogleDocs + ".lnk") == true)
                    File.Delete(LinksPath + MyGoogleDocs + ".lnk");

                if (DeleteShortcut == true)
                    return;

                IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut MyShortcut;

                MyShortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(LinksPath + MyGoogleDocs + ".lnk");

                MyShortcut.TargetPath = DataDir;
                MyShortcut.Description = MyGoogleDocs;
                // The icon file is looked up in the beta subfolder beside the running executable.
                MyShortcut.IconLocation = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\" + Settings.BetaSubDirName + @"\" +  PelmetroFolderIcon;

                MyShortcut.Save();
            }
            catch (Exception ex)
            {
                // Shortcut failures are reported only after the first full sync, so setup runs
                // stay quiet about them.
                if (Settings.FirstFullSyncDone == true)
                    ProgramErrorHandler(0, ex, "Problem creating or deleting shortcut");
            }
        }

        /// <summary>
        /// Creates a desktop shortcut named after JustUserName that starts ExePath with the given
        /// command-line arguments. Unlike the folder shortcuts, errors here are passed back to the
        /// caller, including the case where no desktop folder is found.
        /// </summary>
        internal void CreateExeShortcut(string ExePath, string CommandLine, string JustUserName)
        {
            try
            {
                string DtPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                // bail if can't build shortcut
                if (DtPath.Contains("Desktop") == false)
                    throw new Exception("could not find desktop folder");

                IWshRuntimeLibrary.WshShellClass shell = new IWshRuntimeLibrary.WshShellClass();
                IWshRuntimeLibrary.IWshShortcut MyShortcut;
                MyShortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(DtPath + "\\" + JustUserName + ".lnk");

                // have to do this like this as you have to pass the exe and the params seperately... wonder why?
                MyShortcut.TargetPath = ExePath;
                MyShortcut.Arguments = CommandLine;
                MyShortcut.Description = JustUserName;
                MyShortcut.IconLocation = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\" + Settings.BetaSubDirName + @"\" + PelmetroFileIcon;
                MyShortcut.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Maps or unmaps Settings.MapDriveLetter to the sync folder (SearchPath1).
        /// VolumeUtils1.CurrentDrive and CurrentMapFolder record the mapping this instance made, so
        /// it can be undone later. Returns false only when the letter is taken or an error occurs;
        /// returns true when mapping was turned off or succeeded.
        /// </summary>
        internal bool MapGDrive(bool MapDrive)
        {
            try
            {
                if (VolumeUtils1 == null)
                    VolumeUtils1 = new VolumeUtils();

                // If the letter already points at the sync folder, the stored state is updated and
                // the mapping is left in place instead of being rebuilt.
                if (MapDrive == true)
                {
                    // check for the mapping existing before remapping
                    if (VolumeUtils.DriveIsMappedTo(Settings.MapDriveLetter + ":") == Settings.SearchPath1)
                    {// mapping already exists
                        VolumeUtils1.CurrentDrive = Settings.MapDriveLetter;
                        VolumeUtils1.CurrentMapFolder = Settings.SearchPath1;
                        return true;
                    }
                }

                // else unmap first
                if (String.IsNullOrEmpty(VolumeUtils1.CurrentDrive) == false)
                { // already something mapped, so clear that first
                    VolumeUtils.UnmapFolderFromDrive(VolumeUtils1.CurrentDrive + ":", VolumeUtils1.CurrentMapFolder);
                    VolumeUtils1.CurrentDrive = "";
                    VolumeUtils1.CurrentMapFolder = "";
                }


                if (MapDrive == false)// that's it if mappig is off
                { return true; }// job done... no mapping


                // availableDrives is rebuilt so the letter check below sees the drives present
                // now.
                VolumeUtils1.BuildDriveList();
                // is our drive available?
                bool DriveOK = false;
                foreach (string adrv in VolumeUtils1.availableDrives)
                {
                    // strings must be same case for equals comparison
                    if (adrv.ToUpper() == Settings.MapDriveLetter.ToUpper())
                    {
                        DriveOK = true;
                        break;
                    }
                }
                if (DriveOK != true)
                {
                    UpdateLogEvent("Could not map drive " + Settings.MapDriveLetter.ToUpper() + ": as the drive letter is already in use");
                    return false; // c'mon!
                }

                // The letter is stored in upper case, so a later unmap uses the same form it was
                // mapped with.
                VolumeUtils.MapFolderToDrive(Settings.MapDriveLetter.ToUpper() + ":", Settings.SearchPath1);
                VolumeUtils1.CurrentDrive = Settings.MapDriveLetter.ToUpper();
                VolumeUtils1.CurrentMapFolder = Settings.SearchPath1;
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(1, ex, "Error during drive letter mapping");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes this instance's drive mapping, if any, through the unmap branch of MapGDrive.
        /// </summary>
        internal void UnmapGDrive()
        {
            MapGDrive(false);
        }

        /// <summary>
        /// Returns the file's last-write time. If reading it throws, the error is logged and a
        /// fixed early time is returned, built from DateTime.MinValue plus 2010 years. Because that
        /// time is old, the local copy is treated as outdated and a download is forced.
        /// </summary>
        internal DateTime SafeGetFileLastWriteTime(string PathFileIn)
        {
            DateTime SafeDate = DateTime.MinValue;
            SafeDate = SafeDate.AddYears(2010); // a good safe date for problems

            try
            {
                var gg = File.GetLastWriteTime(PathFileIn);
                return gg;
            }
            catch (Exception ex)
            {
                ProgramErrorHandler(0, ex, "File " + PathFileIn + " has an invalid time");
                // return a date on the old side, so a download is forced

                SafeDate = DateTime.MinValue;
                SafeDate = SafeDate.AddYears(2010); // a good safe date for problems
                return SafeDate;
            }
        }


        /// <summary>
        /// Checks a proposed sync folder and explains any refusal in a message box. A drive root
        /// (ending ":\"), the Windows system folder, and a path on the mapped drive letter are
        /// refused. A path containing the other sync tool's folder name only produces an
        /// information message and is still accepted.
        /// </summary>
        internal Boolean IsSelectedFolderLegal(string Folder)
        {
            // not just the root directory of a drive
            if (Folder.EndsWith(@":\") == true)
            {
                MessageBox.Show("The path you entered: " + Folder + "\r\nIs the root folder on a drive. Pelmetro does not support entire drive syncing yet.\r\nPlease select a valid folder.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (Folder.ToLower().Contains("dropbox"))
            {
                MessageBox.Show("The path you entered: " + Folder + " may also be being used by Dropbox.\r\nPelmetro works fine along with Dropbox. \r\nIf you are running Dropbox as Administrator, then you may also need to run Pelmetro as Administrator, to see all Dropbox changes to the folder.", 
"Possible Dropbox Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // not the system directory
            string Windir = Environment.GetFolderPath(Environment.SpecialFolder.System);
            Windir = Windir.ToLower();

            // Only the system folder itself is refused, since the comparison is exact; its
            // subfolders are not caught by this test.
            if (Folder.ToLower() == Windir)
            {
                MessageBox.Show("The path you entered: " + Folder + "\r\nIs the System folder on a drive. Pelmetro does not support System syncing or imaging yet.\r\nPlease select another folder.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        
            // not the mapped drive folder
            if (Folder.Contains (Settings.MapDriveLetter+@":\") & Settings.MapDrive )
            {
                MessageBox.Show("The path you entered: " + Folder + "\r\nIs on the mapped Pelmetro network drive.\r\nPlease select another folder.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Writes the quota summary, trash usage and free space to the log and updates the quota
        /// menu text. The quotaBytesTotal &gt; 1 test skips accounts without a usable total, which
        /// would otherwise make the percentages divide by zero or mean nothing.
        /// </summary>
        internal void DumpSpace()
        {
            if (GDocs.AccountData.ReadMetaDataOK & (GDocs.AccountData.quotaBytesTotal > 1))
            {
                // Example: 5 GB used of 15 GB gives 33.333..., which the "#0.#" format shows as
                // "33.3%".
                double Pcent = 100 * ((double)GDocs.AccountData.quotaBytesUsed / (double)GDocs.AccountData.quotaBytesTotal);
                string sPcent = string.Format("{0:#0.#}%", Pcent);
                string sTotal = FormatBytes(GDocs.AccountData.quotaBytesTotal);
                string sSummary = sPcent + " of " + sTotal + " used";

                UpdateLogEvent(sSummary);
                SetQuotaMenuText(sSummary, true);

                //show the amount used in Trash
                string sTrashUsed = FormatBytes(GDocs.AccountData.quotaBytesUsedInTrash);
                double Pcent2 = 100 * ((double)GDocs.AccountData.quotaBytesUsedInTrash / (double)GDocs.AccountData.quotaBytesTotal);
                string sPcent2 = string.Format("{0:#0.#}%", Pcent2);
                UpdateLogEvent("Trash used is " + sPcent2 + " (" + sTrashUsed + ")");

                //show the free space
                Int64 FreeSpace = GDocs.AccountData.quotaBytesTotal - GDocs.AccountData.quotaBytesUsed;
                UpdateLogEvent("Space free = " + (FormatBytes (FreeSpace)));
            }
            else
            {
                SetQuotaMenuText("No Quota Info", false);
                UpdateLogEvent("No Quota Info");
            }
        }

        /// <summary>
        /// Builds the same "x% of total used" text as DumpSpace without logging or touching the
        /// menu. Returns an empty string when there is no quota data.
        /// </summary>
        internal string DisplaySpaceUsed() // same as Dumpspace but no log entry
        {
            //returns string showing the DisplaySpaceUsed
            string sSummary = "";

            if (GDocs.AccountData.ReadMetaDataOK & (GDocs.AccountData.quotaBytesTotal > 1))
            {
                double Pcent = 100 * ((double)GDocs.AccountData.quotaBytesUsed / (double)GDocs.AccountData.quotaBytesTotal);
                string sPcent = string.Format("{0:#0.#}%", Pcent);
                string sTotal = FormatBytes(GDocs.AccountData.quotaBytesTotal);
                sSummary = sPcent + " of " + sTotal + " used";
            }

            return (sSummary);
        }

        /// <summary>
        /// Scales a byte count to the largest unit it reaches, starting at 1024^4 for TB and
        /// dividing by 1024 for each smaller unit. Example: 1536 fails the TB, GB and MB tests,
        /// then passes at 1024 and gives "1.5 kB". A count of 500 reaches the "bytes" step where
        /// the divisor is 1, giving "500 bytes". Zero or negative input falls through to "0 bytes".
        /// </summary>
        public string FormatBytes(Int64 bytes)
        {
            string[] Suffix = { "TB", "GB", "MB", "kB", "bytes" };
            Int64 mod = (Int64)Math.Pow(1024, Suffix.Length - 1);
            foreach (string s in Suffix)
            {
                if (bytes >= mod)
                {
                    return string.Format("{0:##.#} {1}", decimal.Divide(bytes, mod), s);
                }
                mod /= 1024;
            }
            return "0 bytes";
        }

        /// <summary>
        /// Warns when the bytes queued for upload (FL1NewBytesUsedOnGoogle) exceed free quota.
        /// Returns false only when the user cancels, and true when the quota is unknown, when there
        /// is room, or when the user continues. Example: 2 GB queued with 1 GB free shows the
        /// dialog.
        /// </summary>
        internal Boolean CheckWithinQuota()
        {// returns false if checked and NO SPACE... otherwise true
            if (GDocs.AccountData.ReadMetaDataOK & (GDocs.AccountData.quotaBytesTotal > 1))
            {
                // if filesize too large or recordcount exceeded, then ask and exit if user cancels
                Int64 FreeSpace = GDocs.AccountData.quotaBytesTotal - GDocs.AccountData.quotaBytesUsed;
                if (FreeSpace < FL1NewBytesUsedOnGoogle)
                {
                    string MsgText = "You may exceed your storage space quota on Google Docs if you continue with this sync.\r\n("
                        + FormatBytes(FL1NewBytesUsedOnGoogle) + " selected to upload, only " + FormatBytes(FreeSpace) + " free)";
                    string NoSpaceText = "\r\nClick OK to sync anyway and ignore space warnings, or Cancel to pause sync and get more space.";
                    string MsgTitle = "Storage Space Warning";

                    // Once the user chooses OK, IgnoreSpaceWarnings stays set, so later checks
                    // pass without asking again.
                    if (IgnoreSpaceWarnings == false)
                    {
                        this.BringToFront(); // this should give focus (fails for some reason)
                        Activate(); // this should also give focus
                        DialogResult dResult = MessageBox.Show (MsgText + NoSpaceText, 
                            MsgTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                        if (dResult == DialogResult.Cancel)
                        {
                            Hide();
                            // show the form... should get focus
                            StatForm.Invoke( new MethodInvoker(() => { StatForm.PauseSyncNow(); 
                            StatForm.SyncBad(0, MsgTitle, MsgText);
                            StatForm.Show();
                                ShowQuotaForm(); }));
                            return false;
                        }
                        else
                        {
                            IgnoreSpaceWarnings = true;
                            UpdateLogEvent("User chose to ignore free space warnings");
                            StatForm.Invoke(new MethodInvoker(() =>
                            {
                                StatForm.SyncBad(0, MsgTitle + " Ignored", MsgText);
                            }));
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the current count with no extra uploads and the default download count.
        /// </summary>
        internal int IsFileCountExceeded()
        {
            return IsFileCountExceeded(0, 0);
        }

        /// <summary>
        /// Counts FL2 entries plus ULCount against the trial license limit. Returns 0 when the
        /// license is not a trial or LicFileLimit is -1 (no limit), 1 when the count is above the
        /// limit, and 8 when it is above 80% of the limit. Example: with a limit of 1000 the
        /// warning mark is 800, so 850 items return 8 and 1001 return 1. The result is also stored
        /// in LicFileCountExceeded.
        /// </summary>
        internal int IsFileCountExceeded (int ULCount, int DLCount)
        {
            if (ULCount == 0)
                ULCount = 0;
            if (DLCount == 0)
                DLCount = newFL2FilesToCopy;

            int dd = FL2.DocFileInfo.Count;
            dd += ULCount;

            // set warning at 80% of max allocation
            float WarningHighWaterMark = 0.8f * LicFileLimit;
            int HighWaterMark = Convert.ToInt32(WarningHighWaterMark);

            // return 0 = not exceeded
            // return 1 = exceeded
            // return 8 = over the warning level
            int LicExpiredRetn = 0;

            if (LicServerRunAsTrial == false)
            { LicExpiredRetn = 0; }

            else if (LicFileLimit == -1)
            { LicExpiredRetn = 0; }

            else if (dd > LicFileLimit)
            { LicExpiredRetn = 1; }// exceeded, so lock the filesystem down to read only

            else if (dd > HighWaterMark)
            { LicExpiredRetn = 8; }// close to the limit, warn only

            LicFileCountExceeded = LicExpiredRetn;
            
            string onreal = "= " + LicExpiredRetn + " total items = " + dd;

            // don't wipe local even if this comes up
            if (GDocs.loggedIn == true & LicExpiredRetn == 1)
                LicServerExpired2 = 8;

            WarningHighWaterMark = 0.33f * WarningHighWaterMark;
            onreal += WarningHighWaterMark.ToString();

            return LicExpiredRetn;
        }

    }
}
