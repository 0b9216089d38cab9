/*
 * Holds the program's settings in one static object, saves it to and loads it from an XML file in
 * a per-account data folder, and creates the folders the settings point to. LoadSettings uses
 * InitializeDataPaths to find the file, deserializes a second object, runs UpgradeSettings on it
 * and then makes it the static Instance; DoSerialization writes an object back, and
 * ResetToDefaults swaps in a fresh one. UserAccountSetupDone picks the account from UserList.xml
 * or a command-line name, and resets the account when a RunWiz.txt marker is present.
 * InitializeSearchPath, TrySetSearchPath, EnsureBackupPaths and CreateSharingFolder build the
 * sync, backup, direct-upload and sharing folders. Several methods read flags from the object they
 * run on but write paths onto the static instance, and these are the same object only when called
 * through Instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using System.IO;

using System.Xml.Serialization;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using File = Alphaleonis.Win32.Filesystem.File;



namespace AppSettings
{
        /// <summary>
        /// XmlSerializer writes only the public fields to appsettings.xml. Private fields such as
        /// the default path names, the force-convert list and the popup text, and the internal
        /// CommandLineUsername, are never saved, so a loaded object starts with their initializer
        /// values.
        /// </summary>
        [Serializable]
        public class AppSettingsC
        {

            // these settings are peristent between installs -- set on every program run
            public string DontDelWarning = "-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE. EDIT AT YOUR OWN RISK. RESET SETTINGS IN PREFS ADVANCED MENU TO RESTORE DEFAULTS IN THIS FILE --";
            /// <summary>
            /// With this placeholder still in place, InitializeDataPaths uses the shared "setup"
            /// folder. Once an account is set up, InitializeDataPaths overwrites this field from
            /// UserInfo.CurrentUserName, and LoadSettings lowercases the loaded value.
            /// </summary>
            public string GUserName = "my_user_name@gmail.com";
            public bool ShowUserNameOnTaskbarMenu = true;

            public string CredManPrefix = "Pelmetro\\";

            public string CredManPrefixOAuth = "PelmetroOAuth\\";

            public string CredManPrefixEnc = "PelmetroEnc\\";

            /// <summary>
            /// Holds "major.minor" of the executable that last saved the file, e.g. "6.964".
            /// UpgradeSettings parses it as a number with invariant culture. The empty default does
            /// not parse, so a file without a version gets no upgrade steps.
            /// </summary>
            public string PelmetroExeVersion = "";

            /// <summary>
            /// ResetToDefaults carries this over, together with FirstFullSyncDone and
            /// UserAcceptedLicense.
            /// </summary>
            public bool FirstRunAfterInstall = true;
            // need to specify as instance var and not just in constructor since OnLoad deserialize will reconstruct instance variable
            static AppSettingsC instance = new AppSettingsC();
            /// <summary>
            /// LoadSettings fills this and UpgradeSettings edits it before it becomes the static
            /// instance. It stays referenced from the object that did the loading.
            /// </summary>
            AppSettingsC temp_instance; // instance read from disk		

            // Prefs Dlg Psting and flags
            public bool StartWithWindows = true;
            public bool RightClickInExplorer = true;
            public bool RightClickFolderPlaylistOption = true;
            // if true, a .lnk file pointing to the destination folder will be created, instead of the folder itself
            public bool RightClickFolderMakesLink = true;
            public bool MakePLSPlaylist = true;
            public bool MakeM3UPlaylist = true;
            public bool MakeHTMLPlaylist = true;
            public bool AddHTML5PlayerToPlaylist = true;
            public bool EnableSharing = true;
            public bool ShareLinkToSearchEngines = true;
            public bool ViewHTMLasWebPage = true;

            public bool AskBeforeProgramUpdate = false;
            public bool UserAcceptedLicense = false;
            public bool ShownSharingMessage = false;
            public bool FirstFullSyncDone = false;
            public bool AllowConcurrentGoogleClient = false;
            public bool ShownConcurrentGoogleClientMsg = false;

            public bool EmbedFlashPlayerWithPlaylist = false;
            public bool SendToInExplorer = false;
            public bool DefaultOfficeSuite = false;
            public bool DefaultPdfViewer = false;
            public bool RegisterHotkey = false;
            public bool CreateDesktopShortCut = true;
            public bool ShowInFavourites = true;
            public int HotKeyValue = 83; // default is S
            public bool ShowAdvancedSettings = false;
            public bool AdminHasLockedSettings = false;
            public bool ShowNewFilePopups = false;

            public bool CheckWordFileChangedOnline = false;
            public bool ShowWordRevisions = false;

            public bool AppMergeFiles = true;
            public bool AppDoTimeOWMerge = true;
            public bool AppOverWriteOnMergeFail = true;
            public bool TryToMergeLockedWord = true;
            public bool OverwriteGDrawings = true;
            public bool AppOverwriteAllLocal = false;
            public bool AppOverwriteAllRemote = false;
            public bool ShowWordErrorTooltipBalloons = true;
            public bool AppDoLocalBackup = true;
            public bool IgnoreLocal0ByteFiles = true;
            public bool IgnorePathTooLongFiles = false;
            public bool FollowReparsePoints = true;
            public bool EchoGoogleReadOnlyLocally = true;

            public bool UseMay2011API = true;
            public bool UseMay2011APIForConvert = false;
            public bool UseGDriveV2API = true;
            public bool UseOAuth = false;
            public bool ForceOAuth = true;
            public bool FixGoogleDate = true;
            public bool FixGoogleFolderDate = false;
            public bool FixGoogleVerPrune = true;
            public bool UploadAllNoConvert = true;
            public bool StayInGoogleFormatDespiteNoConvert = true;
            public bool ForcePDFToDoc = false;
            public bool UserHasPremierAcct = false;
            public bool UploadNonGFileTypes = true;
            public bool DownloadNonGFileTypes = true;
            public bool UploadGDirect = true;
            public bool TreatPremiumAsNormal = true;
            public bool UploadAudioIsBin = false;
            public bool UploadHidden = true;
            public bool DownloadGHiddenRootFiles = false;
            public bool DownloadGHiddenRootFolders = false;
            public bool DownloadAsGDocLink = false;

            public bool DownloadAsGDocLinkIfOfficeExists = false;
            public bool UploadOnUpdateFailure = false; 
            public bool UpdateByReplacing = false;
            public bool WipeOnDelete = false;
            public int UploadTaskErrCountMax = 15;
            public bool BypassGoogleReportRootBug = false;
            public bool DoStrictDupePrevention = false; 
            public bool DeleteDuplicateGDocs = false; 
            public bool DoCheckMD5AfterDownloading = true;
            public bool OpenGDocsFormatInPelmetro = true;
            public bool DirectFolderUpload = true;
            public bool DeleteOrphansOnDLAttempt = false; 
            public bool RetryNexttimeGoogleREJECTEDErrors = true;
            public int maxRejectedPerUpload = 5;
            public bool UploadOnConvFailure = true; 

            public bool ForceUpdateon412 = true;
            public bool BypassBigPdfTimeoutBug = true;
            public bool BypassGoogleFolderDeleteBug = true;

            public bool ByPassGoogleNotDelConverted = true;

            public bool ByPassGoogleAmpersandBug = true;

            public bool DetectGoogleRecursDels = true;
            public int GoogleServerRecursDelThreshDir = 5;
            public int GoogleServerRecursDelThreshFile = 10;
            public int GoogleServerRecursDelIgnore = 3;

            public bool DownloadEncryptedFormatFiles = false;

            // Protect against previous duplicate uploads
            public bool DoDupePrevention = true;
            public bool DetectDuplicatesBeforeUpload = true;
            public int maxUploadDuplicateDetectedCount = 25;
            public bool AllowDuplicates = true;

            // Try to detect an unreliable return of our Gdoclist query
            public bool DetectBadGoogleFileList = true;

            public bool SearchFileContents = true;
            public int SearchMax = 15;
            public int GDocListPageSize = 1000;
            public int GDriveListMaxPageSize = 990;
            public int GContactsPageSize = 9999;

            public bool DoResUpload = true;
            public bool GlobalUploadFiles = true;
            public bool GlobalDownloadFiles = true;
            public ulong UMinFileSize = 0;
            public ulong UMaxFileSize = 10000000000;
            public bool SyncSharedWithMe = true;
            public bool DoContactBackup = false;
            public DateTime LastContactsBackupTime;
            public bool DoFullSyncOnUpgrade = false;

            public string ProxyUsername = "";
            public string ProxyPassword = "";
            public string ProxyAddress = "10.1.1.123";    // 10.1.1.123
            public string ProxyPort = "3128";
            public bool ShowHiddenFiles = false;

            public bool UseMSOffice = true;
            public bool UseGoogleExtIfPossible = true;
            public bool ForceOffice2007Ext = true;

            public bool DoUploadSince = false;
            public bool DoDownloadSince = false;
            public DateTime OnlyUploadSince;
            public DateTime OnlyUploadBefore;

            public bool DoSyncBefore = false;
            public DateTime IgnoreBefore;
            public DateTime OnlyDownloadSince;
            public DateTime OnlyDownloadBefore;

            public bool DoSyncAfter = false;
            public DateTime IgnoreAfter;
            public bool DoSyncAge = false;
            public uint IgnoreFileAgeDays = 0;
            public bool DoMinSize = false;
            public bool DoMaxSize = false;

            public bool ShowFullGoogleListing = true;

            public bool ShowCollectionsSharedWithMeAlsoInMySubfolders = false;

            public bool DoTeamDrives = false;

            // Prefs Dlg Psting and flags
            public bool UseProxy = false;
            public bool UseCustomProxy = false;
            public bool UseOpenOffice = false;
            public bool ShowStatFormOnDblClick = false;
            public bool StripExtension = false;
            public bool StripDottyNames = false;
            public bool DupeCheckTypes = false;
            public bool ReUpOnDelLock = false;

            // News Dlg Psting and flags
            public bool IgnoreLockedUpdateErrors = true;
            public int MaxForbidden403Errors = 25;
            public int Max403ErrorsPriorReAuth = 5;
            public bool IgnoreFinalChunkErrors = true;
            public bool LocalFSisDirty = false;

            // GDrive sync times
            public long LocalChangeCheckInterval = 10000; // =10 seconds
            public int LocalChecksPerRemoteCheck = 3;
            public int LocalChecksPerFullCheck = 8;
            public int GDelCheckRate = 1;

            // Timed Sync times
            public int TimedSyncHourInterval = 24;
            public long TimeSyncInterval = 10800000;
            public bool TimeSyncAtStartup = true;
            public DateTime SyncTimeOfDay;
            public DateTime LastTimeSyncTime;
            public SyncTypesC.SyncTypes CurrentSyncType;

            // Start this early to match file times with google timing
            public int SameTimeWindow = 60;

            // We can set the search path to anything OR we can try our best to get to my docs, continue to buid sync data file relative to this
            private string DefaultSearchPath1 = "My Google Docs\\";
            /// <summary>
            /// Empty until InitializeSearchPath fills it with the default folder under My
            /// Documents, or under the executable's folder in the portable version.
            /// TrySetSearchPath does not store its argument here.
            /// </summary>
            public string SearchPath1;
            // if true, the corresponding .g_sync.backup file is always saved to the root of our sync dir
            public bool MakeOriginalsBackupInRoot = false;
            /// <summary>
            /// These relative names end in a separator and are appended directly to a base path.
            /// InitializeDataPaths adds them to the account data folder and EnsureBackupPaths to
            /// the sync folder, so "D:\Sync\" gives "D:\Sync\OriginalsBackup\".
            /// </summary>
            private string DefaultBackupPath1 = "OriginalsBackup\\";
            public string BackupPath1;
            private string DefaultBackupPathMerge =  "OriginalsBackup\\MergeTemp\\";
            public string BackupPathMerge;
            public bool DownloadToTempFile = true;
            public bool MakeDirectUploadDir = false;
            /// <summary>
            /// Appended directly to the sync path, so it must keep its trailing separator.
            /// EnsureBackupPaths creates this folder only when MakeDirectUploadDir is set.
            /// </summary>
            public string DirectUploadSubDir = "DirectUploads\\";
            public bool MakeSharingSubDir = false;
            /// <summary>
            /// Also the start of the force-convert stubs that CreateSharingFolder queues, e.g.
            /// "Public Share\Help on sharing files.txt".
            /// </summary>
            public string SharingSubDir = "Public Share\\";
            // subfolder of the program folder holding the shortcut icons; callers add the '\' on both sides
            public string BetaSubDirName = "Beta";

            public bool MakeSDSpecificFolders = false;
            public string SearchPath2 = "c:\\tmp\\Dir2\\";
            public bool PortableVersion = false;
            public bool OwnSyncPath = false;

            // Stat form
            public bool ShownSrvOL = false;

            public bool MapDrive = true;
            public string MapDriveLetter = "G";

            // Logs
            public bool LogEventsToFile = false;
            public bool ShowInnerException = false;
            /// <summary>
            /// Relative defaults. InitializeDataPaths replaces both log names on the static
            /// instance with absolute paths in the account folder, and PruneBackupFiles measures
            /// the error log at that path.
            /// </summary>
            public string EventFileName = @"logfile.txt";
            public bool LogErrorsToFile = true;
            public string ErrorLogFileName = @"error_logfile.txt";
            public int ErrorLevelFilter = 9;
            public bool ShowWarnings = false;

            // Tooltips
            public bool FirstTooltipShown = false;
            public int TooltipBalloonTime = 9000;
            public int TooltipNewDocTime = 5500;
            public bool Expire21DayNoteShown = false;
            public bool Expire7DayNoteShown = false;
            public bool Expire3DayNoteShown = false;
            public bool QExceedDlgShwn = false;
            public bool QCloseDlgShwn = false;
            public int QPopUpShown = 0;

            // sync config file
            public string SyncConfigFileName = "data_FL3.db";
            public string SyncConfigFileName1 = "data_FL1.db";
            public string PelmetroConfigFileName = "appsettings.xml";

            // syncing toggles
            public bool ByPassGoogleDocListIncompleteBug = true;
            public bool GlobalHandleDelsAndRens = true;
            public bool IgnoreRootFiles = false;
            public bool HandleLocalDeletes = true;
            public bool HandleLocalRenames = true;
            public bool HandleGoogleDeletes = true;
            public bool HandleGoogleRenames = true;
            public bool HandleOfflineGoogleDelRens = true;
            public bool KeepExtOnRename = true;
            public bool MoveOriginalsToRecycleBinOnDownload = false;
            public bool LimitDownloadRate = false;
            public bool GetLimitsFromMetadataFeed = false;
            public bool UseChangesFeed = true;
            public long MaxItemsForChangesSync = 50000;
            public long MaxDownloadRate = 50;
            public long GQuotaBytesUsed = 0;
            public long GFilesTotal = 0;

            public bool DoRegEx = false;

            // added encryption

            // Prefs Dlg Psting and flags
            public bool DoFolderEncryption = false;
            public bool UseNonEncMimeType = false;

            // key Prefs Pswd and flags
            public bool BusyWithPassWordChange = false;

            public bool SharedEncryptWarningShown = false;
            public bool DoLocalNTFSEncryption = true;
            public bool AllowSharedFolderEncryption = false;
            public int EncryptionErrorsShown = 0;
            public bool EncryptedWipeOnDelete = true;
            public bool RemoveUnEncFilesOnUpload = true;
            public bool KeepEncVersionHistory = true;
            /// <summary>
            /// Defaults to the moment this object is built, so after ResetToDefaults it holds the
            /// reset time. A loaded file replaces it with the stored value.
            /// </summary>
            public DateTime TimeOfPasswordChange = DateTime.Now;


            public string AfterSyncFullExePathToRun = "";
            public string AfterSyncArguments = "";
            public bool RunAppAfterSync = false;

            /// <summary>
            /// Only InitializeSearchPath sets this, and only to true, when it has just created the
            /// default sync folder. TrySetSearchPath reads it to decide whether that empty default
            /// folder may be removed.
            /// </summary>
            private bool JustCreatedSearchPath = false;
            /// <summary>
            /// UpgradeSettings sets this on the object running LoadSettings, not on the loaded
            /// object that becomes Instance. Read and clear it through that same object.
            /// </summary>
            private string JustUpdatedPopup = "";

            // Helps identify and warn user about incompatible file extensions on various platforms
            public String[] MSOfficeExtensions = {"doc", "docx", "xls", "xlsx", "ppt", "pps", "pptx"};
            public String[] MSandOOShellExtensions = { "doc", "docx", "xls", "xlsx", "ppt", "pps", "pptx", "ods", "odt" };
            public String[] MSOfficeAndMiscExtensions = {"doc", "docx", "xls", "xlsx", "ppt", "pps", "pptx", "pdf", "txt", "html", "htm", "rtf", "csv", "tsv", "tsb", "ods", "odt"};
            public String[] OnlyOOAndMiscExtensions = { "ppt", "pps", "pdf", "txt", "html", "htm", "rtf", "csv", "tsv", "tsb", "ods", "odt" };
            public String[] GDocsDocExt = { "doc", "docx", "txt", "html", "htm", "rtf", "odt", "sxw" };
            public String[] GDocsSpreadExt = { "xls", "xlsx", "ods", "csv", "tsv", "tsb" };
            public String[] GDocsPresExt = { "ppt", "pps", "pptx" };
            public String[] GDocsDrawExt = { "jpg", "jpeg", "svg", "png" };
            public String[] GDocsAudioExt = { "mp3", "ogg", "wav" };
            // we update these File extensions only via Google Drive API with included content
            public String[] GLinkFiles = { "gdoc", "gdraw", "gform", "gmap", "gsheet", "gslides" };
            /// <summary>
            /// CreateSharingFolder fills this with sync-relative paths, and
            /// ConsumeForceConvertEntry removes them one at a time. Being private it is never
            /// saved, so pending entries last only as long as this object.
            /// </summary>
            private List<string> ForceConvertToGDocsFormat = new List<string>(); // any folder or file mallenge to ensure a gdocs upload is preformed with converion
            public uint MaxGDocSize = 50000000; // 50MB
            /// <summary>
            /// 20 * 1,048,576 = 20,971,520 bytes. MaxGDocSize above is a plain 50,000,000 bytes,
            /// while MaxGPptSize below is 52,428,800.
            /// </summary>
            public uint MaxGXlsSize = 20 * 1048576; // 20MB
            public uint MaxGPptSize = 50 * 1048576; // 50MB
            /// <summary>
            /// 1000 * 1,024,000 = 1,024,000,000, which still fits in a uint, whose maximum is
            /// 4,294,967,295.
            /// </summary>
            public uint MaxGPdfSize = 1000 * 1024000; // 1000MB
            public long MaxGFileSize = 5120000000000; // 5TB
            /// <summary>
            /// 256 * 2048 = 524,288 bytes; the next line gives 512 * 2048 = 1,048,576 bytes.
            /// </summary>
            public int ResumableDirectChunkSize = 256*2048; // 512K
            public int ResumablePremiumChunkSize = 512*2048; // 1M
            /// <summary>
            /// 5 * 2,097,152 = 10,485,760 bytes, for both the downloader and the uploader.
            /// </summary>
            public int DownloaderChunkSize = 5*2097152;  // 10M
            public int UploaderChunkSize = 5*2097152;  // 10M

            /// <summary>
            /// InitializeDataPaths replaces each of these with '_' when turning a user name into a
            /// folder name. The backslash is not in this list and is replaced separately there.
            /// </summary>
            public char[] BadFilePathChars = { '?', '<', '>', '|', '/', '*', ':', '\"' };

            public String HelpURL = "http://www.product-site.example/help";
            public String FAQURL = "http://www.product-site.example/help/faq-help-and-answers";
            public String ForumsURL = "http://www.product-site.example/help/forums";
            public String TOSURL = "http://www.product-site.example/terms.html";
            public String PelmetroURL = "http://www.product-site.example";
            public String EncryptionHelpURL = "http://www.product-site.example/encryption-settings-help";

            public String AppSpecURLGuide = "http://www.product-site.example/2011/05/two-step-authentication-support/";
            public String AppMultiAcctURL = "https://www.product-site.example/how-to-use-multiple-accounts-with-google-drive";
            public String ShareHelpURL = "https://docs.google.com/support/bin/answer.py?answer=180199";
            public String OAuthHelpURL = "http://www.product-site.example/google-drive-permissions-oauth-migration/#permissions";

            // Ignore functionality
            public List<string> RootFoldersToIgnore = new List<string>();
            // Any file with at least one of these extensions will be ignored
            public string[] ExtensionsToIgnore = { ".lnk", ".tmp" };
            public string[] FileAndFolderNamesToIgnore = { "desktop.ini", ".dropbox.cache", "thumbs.db"};
            public string[] IgnoreFilesContainingTheseStrings = { ".sdbak", ".sdtmp", "_pelmetro_backup_", "~$" };
            public string FileOrFolderMatchRegex = ".";

            public List<string> RootFoldersToEncrypt = new List<string>();
            public bool AutoSelectEncryptedFolders = true;
            public string[] KnownEncryptedExtensions = { ".g_encrypt_aes256" };
            public string AESExt = ".g_encrypt_aes256";
            public string AESMimeType = "application/pkcs7-mime";


            /// <summary>
            /// Private, so outside code reaches settings only through Instance. ResetToDefaults,
            /// inside the class, still builds fresh objects with it.
            /// </summary>
            private AppSettingsC()
            {
                   
            }

        // singleton access
        public static AppSettingsC Instance
        {
            get
            {
                // Returns whichever object is current at the time of the call. After LoadSettings
                // or ResetToDefaults this is a different object from one returned earlier.
                return instance;
            }
        }

        /// <summary>
        /// Public, so it is also saved inside appsettings.xml. The name that chooses the account
        /// folder comes from UserList.xml, though: UserAccountSetupDone replaces this whole object
        /// when it reads that file.
        /// </summary>
        public UserInfoC UserInfo = new UserInfoC();

        /// <summary>
        /// Holds only the file name. UserAccountSetupDone and SaveUserName place it under
        /// AppData\Pelmetro, or under the executable's folder in the portable version.
        /// </summary>
        private string UserListFile = "UserList.xml";

        /// <summary>
        /// Internal, so XmlSerializer skips it. LoadSettings copies it onto the loaded object so it
        /// survives the swap.
        /// </summary>
        internal string CommandLineUsername = "";

        // Serialization of instance object
        public void DoSerialization()
        {
            // UserAccountSetupDone has side effects, so a save can also trigger the RunWiz.txt
            // account reset. Without a set-up account nothing is written.
            if (!UserAccountSetupDone()) return;

            // InitializeDataPaths sets PelmetroConfigFileName on the static instance, but the
            // stream below opens this object's PelmetroConfigFileName. The two match when this
            // method is called through Instance.
            InitializeDataPaths();
            // Stamping the running version means the next LoadSettings runs no upgrade steps
            // unless the executable changes in between.
            PelmetroExeVersion = GetExeVersion();

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppSettingsC));
                // FileMode.Create truncates an existing file, and FileShare.None blocks other
                // opens while writing. A failure partway can leave a partial file behind.
                using (Stream stream = new FileStream(PelmetroConfigFileName,
                                                        FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    serializer.Serialize(stream, this);
                }
            }
            catch (Exception e)
            {
                // Keeps only the message of the original error; its type and stack are lost to the
                // caller.
                throw new Exception("Settings serialization failed with error: " + e.Message);
            }


        }


        // DeSerialize from disk	
        public void LoadSettings()
        {
            // any commandline params were set in only 1 place
            string tmpCommandLineUsername = CommandLineUsername;
            // These two values come from this object's memory, not from the file. The values read
            // from disk are overwritten with them further down.
            bool SavedPortable = PortableVersion;
            // Points PelmetroConfigFileName at the current account's folder before the file is
            // opened.
            InitializeDataPaths();
            

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppSettingsC));

                try
                {
                    using (Stream stream = new FileStream(PelmetroConfigFileName,
                                                            FileMode.Open))
                    {
                        // Builds a separate object. Neither this object nor the static instance
                        // changes until the assignment below.
                        temp_instance = (AppSettingsC)serializer.Deserialize(stream);
                    }


                    // Has to run before the promotion below, because it edits temp_instance and
                    // compares its stored version with the running one.
                    bool DidReplace = UpgradeSettings();

                    temp_instance.GUserName = temp_instance.GUserName.ToLower();

                    // Tests this object's PortableVersion and OwnSyncPath, not the loaded ones. In
                    // the portable version without a user-chosen sync path, the search and backup
                    // paths are recomputed from the executable's location and copied over the
                    // stored ones.
                    if (PortableVersion & !OwnSyncPath)
                    {
                        
                        this.InitializeDataPaths();       
                        this.InitializeSearchPath();
                        
                        // portable version lwts user set their own files - lets not force these on them - ever!
                        temp_instance.SearchPath1 = SearchPath1;
                        temp_instance.BackupPath1 = BackupPath1;
                        temp_instance.BackupPathMerge = BackupPathMerge;
                    }


                    // From here on Instance returns the loaded object. This object, if it was the
                    // previous instance, keeps its old values.
                    instance = temp_instance;
                    // commandline params were set in only 1 place
                    CommandLineUsername = tmpCommandLineUsername;
                    // The file never carries this field, so it is set on both objects.
                    temp_instance.CommandLineUsername = tmpCommandLineUsername;

                    // Puts the in-memory portable flag back over whatever the file held, on both
                    // objects.
                    PortableVersion = SavedPortable;
                    temp_instance.PortableVersion = SavedPortable;
                }


                catch (Exception e)
                {
                    // pointing to a bad file, lets get out of there
                    if (!PortableVersion)
                        ResetToDefaults(); // do not reset installer stuff

                    // Any exception from opening, parsing or upgrading in the block above lands
                    // here. DoSerialization runs on this object, not on the fresh instance
                    // ResetToDefaults just made; in the portable version nothing is reset, so this
                    // object's current values are saved. The caller then gets an exception
                    // although a file was written.
                    DoSerialization();
                    throw new Exception("Settings de-serialization failed, using default settings. Error: " + e.Message);
                }
            }
            catch (FileNotFoundException)
            {
                // it is OK to not have a config file on first run

            }

        }

        /// <summary>
        /// Applies one-time changes to temp_instance when the running "major.minor" is numerically
        /// higher than the stored one. Matching blocks run in ascending order: a file saved by 5.90
        /// and loaded under 6.964 passes the 5.95, 5.99, 6.5, 6.87, 6.963 and 6.964 blocks.
        /// JustUpdatedPopup ends as "Performance upgrade", the text of the last block. Returns true
        /// only when an upgrade ran; an equal or older version, or a stored version that does not
        /// parse, gives false.
        /// </summary>
        bool UpgradeSettings()
        {
            try
            {
                // Cleared first, so a load with no upgrade leaves no message from an earlier load.
                JustUpdatedPopup = "";

                // With invariant culture, "6.5" parses with a dot on every system locale. An empty
                // or non-numeric value throws and ends in the empty catch, so no upgrade steps
                // run.
                double tmpfileversion = Convert.ToDouble(temp_instance.PelmetroExeVersion, CultureInfo.InvariantCulture);

                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string CurrVersion = myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart;

                if (Convert.ToDouble(CurrVersion, CultureInfo.InvariantCulture) > tmpfileversion)
                {
                    // Besides the loaded object, this block copies the loaded backup paths onto
                    // this object and onto the static instance, which has not been replaced yet at
                    // this point.
                    if (tmpfileversion < 5.68)
                    {
                        JustUpdatedPopup = "More folder flexibility, \r\nand other upgrades...";
                        temp_instance.MakeSDSpecificFolders = true;
                        temp_instance.MakeDirectUploadDir = true;
                        temp_instance.MakeOriginalsBackupInRoot = true;
                        temp_instance.MakeSharingSubDir = true;
                        BackupPath1 = temp_instance.BackupPath1;
                        BackupPathMerge = temp_instance.BackupPathMerge;
                        instance.BackupPathMerge = temp_instance.BackupPathMerge;
                        instance.BackupPath1 = temp_instance.BackupPath1;
                    }

                    if (tmpfileversion < 5.84)
                    {
                        // 50 * 1,024,000 = 51,200,000 bytes.
                        uint halfMeg = 1024000;
                        temp_instance.MaxGDocSize = (50 * halfMeg);
                        temp_instance.MaxGFileSize = 5120000000000;
                        temp_instance.MaxItemsForChangesSync = 20000;
                    }

                    if (tmpfileversion < 5.95)
                    {
                        JustUpdatedPopup = "Google compatibility and\r\n performance upgrades...";
                        temp_instance.UseGDriveV2API = true;
                    }

                    if (tmpfileversion < 5.99)
                    {
                        JustUpdatedPopup = "Memory, speed, stability\r\n and other upgrades...";
                    }

                    if (tmpfileversion < 6.5)
                    {
                        JustUpdatedPopup = "Combatibility, speed \r\n and other upgrades...";
                        temp_instance.DoFullSyncOnUpgrade = true;
                    }
                    if (tmpfileversion < 6.87)
                    {
                        JustUpdatedPopup = "Memory, speed, usability\r\n and other upgrades...";
                    }
                    if (tmpfileversion < 6.963)
                    {
                        temp_instance.DeleteOrphansOnDLAttempt = false;
                        temp_instance.BypassGoogleReportRootBug = false;
                        JustUpdatedPopup = "Combatibility, speed \r\n and other upgrades...";
                    }
                    if (tmpfileversion < 6.964)
                    {
                        temp_instance.DoTeamDrives = false;
                        JustUpdatedPopup = "Performance upgrade";
                    }


                    // Bumped only on an upgrade. DoSerialization later overwrites it with the running
                    // version in any case.
                    temp_instance.PelmetroExeVersion = CurrVersion;
                    
                    return true;
                }
            }
            catch { };
            return false;
        }
        /// <summary>
        /// After this, GetJustUpdatedMessage returns "" until another load runs an upgrade.
        /// </summary>
        internal void ClearJustUpdatedPopup()
        {
            JustUpdatedPopup = "";
        }

        /// <summary>
        /// Returns "" when the last load ran no upgrade or the message was cleared.
        /// </summary>
        internal string GetJustUpdatedMessage()
        {
            return JustUpdatedPopup;
        }

        /// <summary>
        /// Replaces the static singleton with a fresh object and carries over only the user name,
        /// the command-line user name and the three one-time flags. Everything else returns to its
        /// default, PortableVersion and OwnSyncPath included. This object is not changed, so callers
        /// still holding it keep the old values.
        /// </summary>
        public void ResetToDefaults()
        {
            // Save settings which are only set by installer & one-time wizard execution
            string oldUserName = instance.GUserName;
            string oldCommandLineUsername = instance.CommandLineUsername;
            bool RunWiz_Txt_DidntExisted = instance.FirstRunAfterInstall;
            bool FullsyncDone_Txt_DidntExisted = instance.FirstFullSyncDone;
            bool AcceptSW_Txt_DidntExisted = instance.UserAcceptedLicense;

            // New up an instance
            instance = new AppSettingsC();

            // Restore previously stored settings
            instance.UserInfo.CurrentUserName = oldUserName;
            // GUserName and UserInfo both get the old name. InitializeDataPaths below copies
            // UserInfo.CurrentUserName into GUserName, so it picks the same account folder.
            instance.GUserName = oldUserName;
            instance.CommandLineUsername = oldCommandLineUsername;
            instance.FirstRunAfterInstall = RunWiz_Txt_DidntExisted;
            instance.FirstFullSyncDone = FullsyncDone_Txt_DidntExisted;
            instance.UserAcceptedLicense = AcceptSW_Txt_DidntExisted;

            // this is needed in cases where the settings file is entirely erased
            instance.InitializeDataPaths();
            // SearchPath1 is empty on the fresh object, so InitializeSearchPath sets it back to
            // the default folder and creates that folder if missing.
            instance.InitializeSearchPath();
            instance.PelmetroExeVersion = GetExeVersion();
        }


        internal string GetExeVersion()
        {
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            return (myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart);
        }
        // these are default settings if nothing is specified, also can be set from preferences dialog 
        public void InitializeDataPaths()
        {
            // true if no user account is set up yet
            bool bFirstRunWizHasRun = false;

            // The account data folder is AppData\Pelmetro\<name>\, or <exe
            // folder>\Pelmetro\<name>\ in the portable version. This method creates it and points
            // the static instance's config, sync database and log file names into it. Before an
            // account exists, <name> is "setup".
            string BaseDocPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\";

            if (PortableVersion)
            {
                // if portable ver, then set base doc path to the application path so it is all on 1 drive
                int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                BaseDocPath = Application.ExecutablePath.Substring(0, exeNameIndex) + "\\Pelmetro\\";

            }
            // Called for its answer, but it also resets the account when the RunWiz.txt marker is
            // present.
            if (!UserAccountSetupDone())
            {
                bFirstRunWizHasRun = true;
            }

            if (!bFirstRunWizHasRun)
            {
                // The folder follows UserInfo.CurrentUserName, as set by UserAccountSetupDone or
                // SaveUserName, and GUserName is overwritten to match.
                GUserName = UserInfo.CurrentUserName;

                string userName = GUserName;
                if (GUserName == "my_user_name@gmail.com")
                    userName = "setup";
                else
                {
                    foreach (char c in BadFilePathChars)
                    {
                        userName = userName.Replace(c.ToString(), "_");
                    }
                    // '\' char needs substr
                    userName = userName.Replace("\\", "_");
                }
                BaseDocPath = BaseDocPath + userName + "\\";
            }
            else
            {
                // no user account setup yet
                BaseDocPath = BaseDocPath + "setup\\";
            }
            try
            {
                // Creates the account folder if missing. Any exception in this block goes to the
                // catch below.
                DirectoryInfo dirPelmetro = new DirectoryInfo(BaseDocPath);

                if (!dirPelmetro.Exists)
                    dirPelmetro.Create();

                // This object's backup paths are set, and the folders created, under the data
                // folder only when backups are not kept in the sync folder. Otherwise
                // EnsureBackupPaths sets them.
                if (MakeOriginalsBackupInRoot == false)
                {
                    BackupPath1 = BaseDocPath + DefaultBackupPath1;
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(BackupPath1))
                    {
                        DirectoryInfo mkdir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(BackupPath1);
                    }
                    BackupPathMerge = BaseDocPath + DefaultBackupPathMerge;
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(BackupPathMerge))
                    {
                        Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(BackupPathMerge);
                    }
                }
            }
            catch (Exception e)
            {
                // Any folder-creation exception shows this dialog and opens the download page,
                // then rethrows with the folder path. The caller still sees the failure.
                MessageBox.Show("Pelmetro requires the Microsoft .NET 4.5.2 library to run.\r\nPlease install this library and re-run Pelmetro.", "Newer Microsoft .NET Library needed", MessageBoxButtons.OK, MessageBoxIcon.Information);
                System.Diagnostics.Process.Start("https://www.microsoft.com/en-us/download/details.aspx?id=42642");
                throw new Exception("Could not create program data folder " + BaseDocPath + " " + e.Message);
            }

            // These are written onto the static instance, not onto this object.
            instance.SyncConfigFileName = BaseDocPath + "data_FL3.db";
            instance.SyncConfigFileName1 = BaseDocPath + "data_FL1.db";
            instance.PelmetroConfigFileName = BaseDocPath + "appsettings.xml";
            instance.EventFileName = BaseDocPath + "logfile.txt";
            instance.ErrorLogFileName = BaseDocPath + "error_logfile.txt";

            // This reads the static instance's flag, while the block above read this object's
            // MakeOriginalsBackupInRoot. With specific folders off, the static instance's backup
            // paths always sit under the data folder.
            if (instance.MakeSDSpecificFolders == false)
            {
                instance.BackupPath1 = BaseDocPath + DefaultBackupPath1;
                instance.BackupPathMerge = BaseDocPath + DefaultBackupPathMerge;
            }

            // Runs last, so instance.ErrorLogFileName already holds the absolute path that
            // PruneBackupFiles checks.
            this.PruneBackupFiles();
        }



        /// <summary>
        /// Sets SearchPath1 to "My Google Docs\" under My Documents, or under the executable's
        /// folder in the portable version, when it is empty or when running portable, and creates
        /// that folder if missing. Only a folder created here sets JustCreatedSearchPath.
        /// </summary>
        public void InitializeSearchPath()
        {
            string BaseDocPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\";

            if (PortableVersion)
            {
                // if portable ver, then set base doc path to the application path so it is all on 1 drive
                int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                BaseDocPath = Application.ExecutablePath.Substring(0, exeNameIndex) + "\\";

            }
            // The portable version always recomputes, so a stored path from another location is
            // replaced.
            if (string.IsNullOrEmpty(SearchPath1) | PortableVersion)
            {
                SearchPath1 = BaseDocPath + DefaultSearchPath1;
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(SearchPath1))
                {
                    DirectoryInfo mkdir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(SearchPath1);
                    JustCreatedSearchPath = true;
                }
            }
            // When the default folder was just created, backup folders are skipped here.
            // TrySetSearchPath creates them for the path it is given.
            if (!JustCreatedSearchPath)
                EnsureBackupPaths(SearchPath1);
            // Portable runs reach EnsureBackupPaths here even when the call above already ran. The
            // second run finds the folders already present.
            if (PortableVersion)
                EnsureBackupPaths(SearchPath1);
        }



        /// <summary>
        /// Creates SyncPath and its backup, direct-upload and sharing folders, returning false on
        /// any failure there. It does not store SyncPath in SearchPath1. SyncPath must end with a
        /// separator, because EnsureBackupPaths appends subfolder names directly.
        /// </summary>
        internal bool TrySetSearchPath(string SyncPath)
        {
            // mkdir if they don't already exist
            try
            {
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(SyncPath))
                {
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(SyncPath);

                }
                EnsureBackupPaths(SyncPath);
            }
            catch (Exception)
            {
                return false;
            }

            // if a default sync folder was just created in My Documents and a different path is chosen, remove it when it is empty
            string mySyncPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\" + DefaultSearchPath1;
            if (JustCreatedSearchPath & (SyncPath.ToLower() != mySyncPath.ToLower()))
            {
                if (Alphaleonis.Win32.Filesystem.Directory.Exists(mySyncPath))
                {
                    string[] subDirs = Alphaleonis.Win32.Filesystem.Directory.GetDirectories(mySyncPath);
                    string[] files = Alphaleonis.Win32.Filesystem.Directory.GetFiles(mySyncPath);
                    // Unlike the folder creation above, errors from listing or deleting here are
                    // not caught and reach the caller.
                    if (subDirs.Length == 0 & files.Length == 0)
                    {
                        Alphaleonis.Win32.Filesystem.Directory.Delete(mySyncPath);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the subfolders of a sync folder and repoints BackupPathMerge into it, and
        /// BackupPath1 too when backups live in the root. UserSyncPath must end with a separator:
        /// "D:\Sync\" gives "D:\Sync\OriginalsBackup\MergeTemp\". Returns at once without a set-up
        /// account or with an empty path.
        /// </summary>
        public void EnsureBackupPaths(string UserSyncPath)
        {
            // mkdeves is never changed below, so every block in this method runs whatever its
            // paired emptiness check gives.
            bool mkdeves = true;

            if (!UserAccountSetupDone())
                return;

            if (string.IsNullOrEmpty(UserSyncPath))
                return;

            if ((mkdeves || string.IsNullOrEmpty(BackupPath1)) && MakeOriginalsBackupInRoot)
            {
                // mkdir if they don't already exist
                BackupPath1 = UserSyncPath + DefaultBackupPath1;
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(BackupPath1))
                {
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(BackupPath1);
                }
            }

            // building the merge path
            if (mkdeves || string.IsNullOrEmpty(BackupPathMerge))
            {
                // mkdir if they don't already exist
                BackupPathMerge = UserSyncPath + DefaultBackupPathMerge;
                // BackupPathMerge is repointed even when MakeOriginalsBackupInRoot is off, but the
                // folder is created only when it is on.
                if (MakeOriginalsBackupInRoot && !Alphaleonis.Win32.Filesystem.Directory.Exists(BackupPathMerge))
                {
                    DirectoryInfo mkdir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(BackupPathMerge);
                }
            }

            if (mkdeves || string.IsNullOrEmpty(DirectUploadSubDir))
            {
                // mkdir if they don't already exist
                string directUploadPath = UserSyncPath + DirectUploadSubDir;
                if (MakeDirectUploadDir)
                {
                    if (!Alphaleonis.Win32.Filesystem.Directory.Exists(directUploadPath))
                    {
                        DirectoryInfo mkdir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(directUploadPath);
                    }
                }
            }
            if (mkdeves || string.IsNullOrEmpty(SharingSubDir))
            {
                // CreateSharingFolder does its own checks on account, path and sharing flags.
                CreateSharingFolder(UserSyncPath);

            }

        }

        /// <summary>
        /// Creates UserSyncPath + SharingSubDir with a desktop.ini for a custom icon and tooltip, a
        /// help file, and a Photos subfolder with its own help file, each only if missing; then it
        /// marks the folder read-only. Newly written help files are queued in
        /// ForceConvertToGDocsFormat by sync-relative path. Returns at once without a set-up
        /// account, with an empty path, or when EnableSharing or MakeSharingSubDir is off. Any
        /// exception ends the method quietly, and files already written stay.
        /// </summary>
        internal void CreateSharingFolder(string UserSyncPath)
        {

            // The non-short-circuit | means UserAccountSetupDone, with its side effects, runs even
            // when the other tests already decide the return.
            if (!UserAccountSetupDone() | string.IsNullOrEmpty(UserSyncPath) | !EnableSharing)
                return;

            if (!MakeSharingSubDir)
                return;

            string sharingPath = UserSyncPath + SharingSubDir;

            string StarterHelpFileName = "Help on sharing files.txt";
            string StarterPhotoHelpFileName = "Help on Photos.txt";

            if (!EnableSharing)
                return;

            try
            {
                // make sure the Public share dir exists
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(sharingPath))
                {
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(sharingPath);

                }

                // set the shell properties for a quick share folder
                string desktopIni = sharingPath + "desktop.ini";
                // Written only when absent, so an existing desktop.ini is never changed. The first
                // AppendAllText call creates the file.
                if (!Alphaleonis.Win32.Filesystem.File.Exists(desktopIni))
                {
                    //The ini-file must start with the [.ShellClassInfo] section, followed by the respective key [=value] pairs:
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(desktopIni, "[.ShellClassInfo]" + System.Environment.NewLine);

                    // NB: need true path up to last '\' separator
                    int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                    // exeNameIndex + 1 keeps the trailing '\', so the DLL path is the executable's
                    // folder followed by the file name.
                    string SDIconPath = Application.ExecutablePath.Substring(0, exeNameIndex + 1) + "SDIconSet.dll";

                    Alphaleonis.Win32.Filesystem.File.AppendAllText(desktopIni, "IconFile=" + SDIconPath + System.Environment.NewLine);
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(desktopIni, "IconIndex = -113" + System.Environment.NewLine);
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(desktopIni, "InfoTip=A public folder to share your files and folders" + System.Environment.NewLine);

                    // Hides desktop.ini. This call sets the attributes to Hidden alone, replacing
                    // any others.
                    Alphaleonis.Win32.Filesystem.File.SetAttributes(desktopIni, System.IO.FileAttributes.Hidden);
                }

                // now make some helpful initial share folders and files
                string helpPath = sharingPath + StarterHelpFileName;
                string text;
                // Each help file is written only when missing, so later runs never append to it
                // again.
                if (!System.IO.File.Exists(helpPath))
                {
                    text = "Sharing is simple: Any file or folder you copy in here will be shared on Google Docs when you sync. ";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "These files and folders are copied onto Google's servers and are available even when your PC is offline.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "You can also right click on any file and select 'Share in Google Docs' to share it. ";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text);
                    text = "This method also gives you a link to the file. You can can share the link with others, so they can access your shared file on the web. You can also set usage and visibility rights.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "You can share folders in exactly the same way as files.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "Only files in this folder are shared by default. You can disable all sharing in the Preferences menu. If you are a Google Apps customer, your domain settings will determine share scope.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "For help, visit http://www.product-site.example/help";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine);

                    text = "Enjoy Pelmetro!";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine);

                    // The stub is relative to the sync folder, e.g. "Public Share\Help on sharing
                    // files.txt". ConsumeForceConvertEntry must be given exactly this form to
                    // match.
                    ForceConvertToGDocsFormat.Add(SharingSubDir + StarterHelpFileName);

                }

                // and within sharing add a photos folder with a help file
                string photoFolder = sharingPath + "Photos";
                if (!Alphaleonis.Win32.Filesystem.Directory.Exists(photoFolder))
                {
                    DirectoryInfo mkdir = Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(photoFolder);

                }
                helpPath = photoFolder + "\\" + StarterPhotoHelpFileName;
                if (!System.IO.File.Exists(helpPath))
                {
                    text = "You can use this folder as a quick and easy way to share photos.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "Any photos or albums you copy in this folder are shared online.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine + System.Environment.NewLine);

                    text = "Google Docs lets you create and sort albums, view images online and create slideshows and photo galleries. For more advanced features, try Picasa.";
                    Alphaleonis.Win32.Filesystem.File.AppendAllText(helpPath, text + System.Environment.NewLine);

                    ForceConvertToGDocsFormat.Add(SharingSubDir + "Photos\\" + StarterPhotoHelpFileName);
                }

                // Windows applies a folder's desktop.ini only when the folder has the read-only or
                // system attribute. The trailing '\' is trimmed so the call targets the folder
                // itself. This replaces the folder's other attributes.
                Alphaleonis.Win32.Filesystem.File.SetAttributes(sharingPath.TrimEnd(new Char[] { '\\' }), System.IO.FileAttributes.ReadOnly);

            }
            catch
            { // container does not exist, just eat it

            }
        }

        /// <summary>
        /// Returns true once per queued entry and removes it, so a stub is reported only on the
        /// first request. Matching is exact and case-sensitive, and a stub queued twice is reported
        /// twice. Unknown stubs and an empty queue return false.
        /// </summary>
        internal bool ConsumeForceConvertEntry(string stub)
        {
            if (ForceConvertToGDocsFormat == null)
                return false;

            if (ForceConvertToGDocsFormat.Count == 0)
                return false;

            if (ForceConvertToGDocsFormat.Contains(stub))
            {
                ForceConvertToGDocsFormat.Remove(stub); // so it doesn't convert on every sync run
                return true;
            }

            return false;
        }


        /// <summary>
        /// Not a pure check. When the RunWiz.txt marker exists in AppData\Pelmetro, it is deleted,
        /// the current and command-line user names are cleared, UserList.xml is moved to
        /// UserList.xml.backup, the setup folder's appsettings.xml is deleted, and false is
        /// returned so a new account gets set up. Any caller can trigger this, including
        /// DoSerialization and InitializeDataPaths. Without the marker, true means UserList.xml was
        /// read, or, outside the portable version, that a command-line user name of more than three
        /// characters was given.
        /// </summary>
        bool UserAccountSetupDone()
        {
            // The marker and the user list moved below are always under AppData, even in the
            // portable version. The user list read further down is under the executable's folder
            // when portable.
            string RunWizTxtFileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro\\" + "RunWiz.txt";

            string filename;
            if (File.Exists(RunWizTxtFileName))
            {
                try
                {
                    File.Delete(RunWizTxtFileName);

                    // Checked again after deleting, so the reset runs only once the marker is
                    // really gone. A later call then does not repeat it.
                    if (!System.IO.File.Exists(RunWizTxtFileName))
                    {
                        UserInfo.CurrentUserName = "";

                        CommandLineUsername = "";

                        // backs up the user list so a new account gets set up
                        filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro\\" + "UserList.xml";
                        string backupfilename = filename + ".backup";
                        // If any of these three steps throws, control skips the return and falls
                        // through to the checks below, with both names already cleared.
                        try
                        {
                            // An existing backup is deleted first, so the move has a free target.
                            if (File.Exists(backupfilename)) File.Delete(backupfilename);
                            if (File.Exists(filename)) File.Move(filename, backupfilename);
                            File.Delete(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro\\setup\\" + "appsettings.xml");

                            return false;
                        }

                        catch (Exception)
                        {
                            // File may be there, there could be a permissions issue
                        }
                    }
                }
                catch
                {
                }
            }

            // if we get to this point and we have a user name in the portable version, we can use it
            if (CommandLineUsername.Length > 3)
            {
                // A command-line name needs at least four characters: "a@bc" counts and "abc" does
                // not. Outside the portable version it is accepted without reading UserList.xml.
                UserInfo.CurrentUserName = CommandLineUsername;

                if (!PortableVersion)
                    return true;
            }

            filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro\\" + UserListFile;
            if (PortableVersion)
            {
                // if portable ver, then set base doc path to the application path so it is all on 1 drive
                int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                filename = Application.ExecutablePath.Substring(0, exeNameIndex) + "\\" + "Pelmetro\\" + UserListFile;
            }
            try
            {
                // Deserializing replaces the whole UserInfo object. Any exception while opening or
                // reading the file, a missing file included, returns false.
                XmlSerializer serializer = new XmlSerializer(typeof(UserInfoC));
                try
                {
                    using (Stream stream = new FileStream(filename,
                                    FileMode.Open))
                    {
                        UserInfo = (UserInfoC)serializer.Deserialize(stream);
                    }
                }
                catch (Exception)
                {
                    return false;
                }

            }
            catch (FileNotFoundException)
            {
            }
            // last minute check
            if (CommandLineUsername.Length > 3)
                UserInfo.CurrentUserName = CommandLineUsername;
            // Reached only after UserList.xml was read. The check just above lets a command-line
            // name of four or more characters override the name from the file.
            return true;
        }

        // create a UserDate file to track the current username in use
        internal bool SaveUserName(string myUserName)
        {
            // The name is set in memory before writing, so it stays set even if the write fails.
            // The Pelmetro folder must already exist, since FileStream does not create folders, and
            // FileMode.Create replaces the whole list.
            string filename = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "Pelmetro\\" + UserListFile;
            if (PortableVersion)
            {
                // if portable ver, then set base doc path to the application path so it is all on 1 drive
                int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                filename = Application.ExecutablePath.Substring(0, exeNameIndex) + "\\" + "Pelmetro\\" + UserListFile;
            }
            UserInfo.CurrentUserName = myUserName;
            
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UserInfoC));
                
                using (Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    serializer.Serialize(stream, UserInfo);
                }

            }
            catch (Exception e)
            {
                throw new Exception("Username serialization failed with error: " + e.Message);
                
            }
            // Success is the only way to return, since failures throw instead. Callers never see
            // false.
            return true;
        }



        internal List<string> GetAccountFolders()
        {
            // Finds any directories that contain appsettings files
            string BaseDocPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\";

            if (PortableVersion)
            {
                // if portable ver, then set base doc path to the application path so it is all on 1 drive
                int exeNameIndex = Application.ExecutablePath.LastIndexOf('\\');
                BaseDocPath = Application.ExecutablePath.Substring(0, exeNameIndex) + "\\" + "Pelmetro\\";

            }

            DirectoryInfo rootdir = new DirectoryInfo(BaseDocPath);

            // Searches all subfolders, so each appsettings.xml at any depth adds one entry,
            // keeping its inner separators.
            FileInfo[] fi = rootdir.GetFiles("appsettings.xml", SearchOption.AllDirectories);
            List<string> SubDirList = new List<string>();

            foreach (FileInfo fiTemp in fi)
            {
                SubDirList.Add(GetTextAfterMarker(fiTemp.DirectoryName.Replace('/', '\\'), BaseDocPath.Replace('/', '\\')).ToLower()); // both spelled with '\' (Mono answers with '/')
            }
            return SubDirList;

        }
        /// <summary>
        /// Returns what follows the first occurrence of shorterstring, or "" when it is absent;
        /// matching is case-sensitive. For example, ("C:\D\Pelmetro\bob", "C:\D\Pelmetro\") gives
        /// "bob".
        /// </summary>
        public string GetTextAfterMarker(string longerstring, string shorterstring)
        {
            // An empty marker is found at index 0, so the whole longer string comes back. A null
            // argument throws.
            if (!longerstring.Contains(shorterstring))
                return "";
            int startindex = (longerstring.IndexOf(shorterstring, 0) + (shorterstring.Length));
            int endindex = longerstring.Length;
            return longerstring.Substring(startindex, endindex - startindex);
        }


        internal void SetDeleteAndRenameHandling(bool flag)
        {
            // The global switch and all five local and remote delete and rename switches take the
            // same value.
            GlobalHandleDelsAndRens = flag;
            HandleLocalDeletes = flag;
            HandleLocalRenames = flag;
            HandleGoogleDeletes = flag;
            HandleGoogleRenames = flag;
            HandleOfflineGoogleDelRens = flag;
        }


        internal void SetSpecificFoldersMode(bool flag)
        {
            // Turns the four folder-layout flags on or off together. Switching off also forces
            // RightClickFolderMakesLink on, while switching on leaves it as it was.
            if (!flag)
                RightClickFolderMakesLink = true;
            MakeSDSpecificFolders = flag;
            MakeDirectUploadDir = flag;
            MakeOriginalsBackupInRoot = flag;
            MakeSharingSubDir = flag;
        }
        internal void SetPremiumAcct(bool value)
        {
            // A premium account turns UploadGDirect and DoResUpload off, and a normal account
            // turns both on.
            UserHasPremierAcct = value;
            UploadGDirect = !value;
            DoResUpload = !value;
        }

  
        // move an oversized error log aside
        void PruneBackupFiles()
        {
            // An error log over 1,024,000 bytes is moved to old_error_logfile.txt, replacing any
            // earlier one, so at most one older log is kept. A 1,500,000-byte log is moved, and a
            // 900,000-byte log stays. The target folder is AppData\Pelmetro plus GUserName as it
            // stands.
            try
            {
                string oldLogFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\" + GUserName + "\\";
                string oldExLiteLog = "old_error_logfile.txt";

                // Uses the static instance's log path, which InitializeDataPaths set just before
                // the call. Any failure ends in the empty catch and leaves the log where it is.
                FileInfo myLog = new FileInfo(instance.ErrorLogFileName);
                if (myLog.Length > 1024000)
                {
                    if (File.Exists(oldLogFolder + oldExLiteLog))
                        File.Delete(oldLogFolder + oldExLiteLog);
                    myLog.MoveTo(oldLogFolder + oldExLiteLog);
                }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Holds the current account name. SaveUserName writes it alone to UserList.xml and
        /// UserAccountSetupDone reads it back; it is also nested inside appsettings.xml through the
        /// UserInfo field.
        /// </summary>
        [Serializable]
        public class UserInfoC
        {
            public string CurrentUserName = "";

            /// <summary>
            /// XmlSerializer needs a parameterless constructor to create this object when reading.
            /// </summary>
            public UserInfoC()
            {
            }
        }
    }
}
