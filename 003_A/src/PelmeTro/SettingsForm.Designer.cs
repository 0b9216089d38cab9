using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    // The controls of the settings window, built in code: one tab per group of settings that the
    // handlers in AccountSettingsForm*.cs read and write. Each tab's Tag holds the handler that
    // fills it; when the window is shown, only the tabs still in mainTabs are filled
    // (ShowOnlyProxyTab leaves the proxy tab alone).
    public partial class SettingsForm
    {
        private void InitializeComponent()
        {
            mainTabs = new TabControl { Dock = DockStyle.Fill };
            folderBrowser = new FolderBrowserDialog();

            textLogPath = new TextBox { Width = 300 };
            textLogPath.Leave += cbPremierAcct_CheckedChanged;
            maskedLogLimit = new MaskedTextBox { Width = 300, UseSystemPasswordChar = true };
            maskedLogLimit.Click += ClearPasswordOnClick;
            comboScheduleDay = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };
            comboScheduleDay.SelectionChangeCommitted += ApplySelectedAccount;
            labelEvents = new Label { AutoSize = true };
            Page(pageLogs = new TabPage(), "Account", OnAccountPageShown, Caption("Google user name"), textLogPath, Caption("Password"), maskedLogLimit,
                checkLogEnabled = Check("Google Apps (premium) account", cbPremierAcct_CheckedChanged),
                checkNetworkFour = new CheckBox { Text = "Signed in by Google authorization (OAuth)", AutoSize = true, Enabled = false },
                Btn("Store password", btnApply_Click), Caption("Pelmetro accounts on this computer"), comboScheduleDay,
                Btn("Desktop shortcut to this account", OnCreateShortcutClicked), Btn("Delete this account", OnDeleteAccountClicked),
                Link("Set up another account", btnClearCurrentAccount_Click), Link("Using more than one account", OnMultiAccountLinkClicked),
                labelEvents, Btn("Google space used...", OnRefreshStatusClicked));

            textBackupPath = new TextBox { Width = 400 };
            maskedRetentionDays = new MaskedTextBox { Width = 300, UseSystemPasswordChar = true };
            maskedRetentionDays.Click += OnChangePasswordReset;
            Page(pageAccount = new TabPage(), "General", null, Caption("Local sync folder"), textBackupPath, Btn("Change...", OnSearchPathClicked),
                checkRetentionEnabled = Check("Convert new Office files to Google Docs format", OnUploadNoConvertChanged),
                checkEncryptData = Check("Make Google Docs my default office suite", OnOfficeSuiteChanged),
                checkCompressData = Check("Make Google Docs my default PDF viewer", OnPdfViewerChanged),
                checkNetworkTwo = Check("Show a popup for new files", OnNewFilePopupsChanged),
                checkLastOption = Check("Sync files shared with me", OnSharedWithMeChanged),
                groupRetention = Group("Change Password", maskedRetentionDays));

            textSearchPath = new TextBox { Width = 400 };
            textSearchPath.TextChanged += OnSearchPathSynced;
            comboFilter = new ComboBox { Width = 60, DropDownStyle = ComboBoxStyle.DropDownList };
            comboFilter.SelectedIndexChanged += cmbDriveLetter_SelectedIndexChanged;
            Page(pageSetup = new TabPage(), "Folders", btnBrowseModDocRoot_Click, Caption("Local Google Docs folder"), textSearchPath,
                Btn("Change...", btnBrowseModDocRoot_Click_1), Btn("Selective sync...", (s, e) => controller.ShowSelectiveSync()),
                checkFilterEnabled = Check("Map the folder to a drive letter", cbMapDrive_CheckedChanged), comboFilter,
                checkNetworkFive = Check("Right-click on a folder links it instead of copying it", cbRightClickMakesLink_CheckedChanged),
                checkNetworkSix = Check("Download hidden Google root folders", cbDnldHiddenRootFolders_CheckedChanged),
                checkSearchRecursive = Check("Keep Pelmetro's own folders inside the sync folder", cbSDSpecificFolders_CheckedChanged),
                Link("Open Google Docs", linkGdocsFolder_LinkClicked));

            pickerStartDate = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true, Width = 120 };
            pickerStartDate.ValueChanged += OnSyncTimeChanged;
            textSearchQuery = new TextBox { Width = 80 };
            textSearchQuery.TextChanged += OnMaxDownloadRateChanged;
            Page(pageSync = new TabPage(), "Sync", LoadSyncOptions,
                checkOptionThree = Check("Upload local changes", OnUploadFilesChanged),
                checkOptionTwo = Check("Download Google changes", OnDownloadFilesChanged),
                checkOptionOne = Check("Sync deletes and renames", OnHandleDeletesChanged),
                Group("Sync timing", radioTimeManual = Radio("Normal", OnNormalSyncSelected, null), radioTimeAuto = Radio("Slow (every 15 minutes)", OnSlowSyncSelected, null),
                    radioTimeUtc = Radio("Manual", OnManualSyncSelected, null), radioTimeLocal = Radio("Once a day at", OnDayTimeSyncSelected, null), pickerStartDate),
                Group("Download rate", radioSearchRecent = Radio("Unlimited", null, OnUnlimitedDownloadChecked),
                    radioSearchAll = Radio("Limit to (kB/s)", null, OnLimitDownloadChecked), textSearchQuery),
                checkNetworkThree = Check("Back up Google contacts", OnContactBackupChanged));

            Page(pageOptions = new TabPage(), "File types", OnOptionsShown,
                checkEnableAutoSync = Check("Convert Office files to Google format on upload", OnUploadAllNoConvertChanged),
                checkLogEvents = Check("Upload unconverted when conversion fails", OnUploadOnConvFailureChanged),
                checkUploadRetry = Check("Download Google documents as files, not links", OnDownloadAsGDocLinkChanged),
                Group("File types", radioDataLocal = Radio("Only Google Docs file types", null, null), radioDataRemote = Radio("All file types", null, OnNonGFileTypesChanged)),
                Group("Download format", radioDirectionOneWay = Radio("Microsoft Office", null, OnOfficeFormatChanged), radioDirectionBoth = Radio("OpenOffice", null, null)),
                checkLogErrors = Check("Use Google file extensions where possible", OnGoogleExtChanged),
                checkOptionFour = Check("Back up local files before they are replaced", OnLocalBackupChanged),
                checkVerbose = Check("Handle deletes and renames", OnGlobalDelsRensChanged),
                Group("Google listing", radioNotifyPopup = Radio("Short", OnHideFullGoogleListing, null), radioNotifyEmail = Radio("Full", OnShowFullGoogleListing, null)),
                checkTimeSync = Check("Keep Google versions when updating (do not replace)", OnUpdateByReplacingChanged),
                checkTimeRetry = Check("Upload as new when an update fails", OnUploadOnUpdateFailureChanged),
                checkProxyAuth = Check("Allow duplicate Google files", OnAllowDuplicatesChanged),
                checkStartWithWindows = Check("Make Google read-only files read-only here", OnEchoReadOnlyChanged),
                Link("Open the backup folder", OnBackupPathLinkClicked));

            Page(pageSearch = new TabPage(), "Windows", EditSettingsForm_Shown,
                checkEventDebug = Check("Start with Windows", OnStartWithWindowsChanged),
                checkEventInfo = Check("Explorer right-click menu", cbFileExplorerRightClick_CheckedChanged),
                checkProxyEnabled = Check("Enable sharing", OnEnableSharingChanged),
                checkEventError = Check("Default office suite", cbOfficeSuiteDefault_CheckedChanged),
                checkEventEnd = Check("Default PDF viewer", cbPdfSuiteDefault_CheckedChanged),
                checkNotifyEnabled = Check("Pop up Pelmetro with a hotkey", cbHotkeyShow_CheckedChanged),
                checkNotifySound = Check("Ask before updating Pelmetro", cbAskBeforeProgramUpdate_CheckedChanged),
                checkEventsEnabled = Check("Merge Word documents changed on both sides", OnMergeFilesChanged),
                checkLogDebug = Check("Show Word revisions after a merge", cbShowWordRevisions_CheckedChanged),
                checkEventStart = Check("Desktop shortcut to the sync folder", cbMakeDesktopIcon_CheckedChanged),
                checkAutoLogin = Check("Do not open the status window on double-click", cbDontShowStatFormDblClick_CheckedChanged),
                checkNetworkOne = Check("Show a popup for new files", cbDontSHowNewFilePopups_CheckedChanged),
                checkCleanupTemp = Check("Allow the Google Drive client to run as well", cbAllowConcGoogClient_CheckedChanged));

            comboSyncWindow = new ComboBox { Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            comboSyncWindow.Items.AddRange(new object[] { "10", "30", "60", "120", "300" });
            comboSyncWindow.SelectedIndexChanged += OnSyncWindowChanged;
            labUpdateStatus = new Label { AutoSize = true };
            Page(pageAdvanced = new TabPage(), "Advanced", LoadLogOptions,
                checkLogEventsToFile = Check("Log events to file", OnLogEventsChanged), buttonShowEvents = Btn("Show event log", OnOpenEventFileClicked),
                checkLogErrorsToFile = Check("Log errors to file", OnLogErrorsToFileChanged), Btn("Show error log", OnDumpErrorLogClicked),
                checkShowWarnings = Check("Show warnings", OnShowWarningsChanged),
                checkDownloadMd5 = Check("Check MD5 after downloading", OnMd5CheckChanged),
                checkBypassGoogleBug = Check("Bypass incomplete Google listings", OnBypassBugChanged),
                Caption("Same-time window (seconds)"), comboSyncWindow,
                Btn("Reset settings", OnResetSettingsClicked), Btn("Clear sync cache", OnClearCacheClicked),
                Btn("Check for updates", OnUpdateButtonClicked), labUpdateStatus);

            textPort = new TextBox { Width = 200 };
            textPort.TextChanged += OnProxyAddressChanged;
            textServer = new TextBox { Width = 80 };
            textServer.TextChanged += OnProxyPortChanged;
            textUsername = new TextBox { Width = 200 };
            textUsername.TextChanged += OnProxyUsernameChanged;
            maskedPassword = new MaskedTextBox { Width = 200, UseSystemPasswordChar = true };
            maskedPassword.TextChanged += OnProxyPasswordChanged;
            Page(pageRestricted = new TabPage(), "Proxy", OnProxyTabShown,
                Group("Proxy", radioFrequencySlow = Radio("No proxy", null, OnNoProxyChecked), radioFrequencyNormal = Radio("Use the system proxy", null, OnSystemProxyChecked),
                    radioFrequencyFast = Radio("Use this proxy", null, OnCustomProxyChecked)),
                groupLogin = Group("Custom proxy", Caption("Address"), textPort, Caption("Port"), textServer, Caption("User name"), textUsername, Caption("Password"), maskedPassword),
                Link("Internet options", OnInternetOptionsLinkClicked));

            Button cancel = Btn("Cancel", OnCancelClicked);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { Btn("Apply", OnApplyClicked), cancel, buttonBrowse = Btn("OK", OnOkClicked) });
            Controls.Add(mainTabs);
            Controls.Add(buttons);
            AcceptButton = buttonBrowse;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(600, 560);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Pelmetro Preferences";
            Shown += (s, e) => { foreach (TabPage page in mainTabs.TabPages) (page.Tag as EventHandler)?.Invoke(s, e); };
            FormClosed += OnFormClosedFinishSync;
        }

        void Page(TabPage page, string title, EventHandler fill, params Control[] controls)
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            flow.Controls.AddRange(controls);
            page.Text = title;
            page.Tag = fill;
            page.Controls.Add(flow);
            mainTabs.TabPages.Add(page);
        }

        static GroupBox Group(string title, params Control[] controls)
        {
            FlowLayoutPanel flow = new FlowLayoutPanel { Location = new System.Drawing.Point(6, 18), FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
            flow.Controls.AddRange(controls);
            GroupBox box = new GroupBox { Text = title, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            box.Controls.Add(flow);
            return box;
        }

        static CheckBox Check(string text, EventHandler changed)
        {
            CheckBox box = new CheckBox { Text = text, AutoSize = true };
            box.CheckedChanged += changed;
            return box;
        }

        // Handlers that set a mode without reading the button go on Click, the others on CheckedChanged.
        static RadioButton Radio(string text, EventHandler click, EventHandler changed)
        {
            RadioButton radio = new RadioButton { Text = text, AutoSize = true };
            radio.Click += click;
            radio.CheckedChanged += changed;
            return radio;
        }

        static Button Btn(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        static LinkLabel Link(string text, LinkLabelLinkClickedEventHandler click)
        {
            LinkLabel link = new LinkLabel { Text = text, AutoSize = true };
            link.LinkClicked += click;
            return link;
        }

        static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true };
        }
    }
}
