namespace WindowsFormsApplication1
{
    // The controls of the settings window: one tab per group of settings that the handlers in
    // AccountSettingsForm*.cs read and write. When the window is shown, SettingsForm_Shown fills
    // each tab still in mainTabs from its settings handler (ShowOnlyProxyTab leaves only the proxy
    // tab, so only that one is filled then).
    partial class SettingsForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.pageLogs = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelAccountTab = new System.Windows.Forms.FlowLayoutPanel();
            this.labelGoogleUserName = new System.Windows.Forms.Label();
            this.textLogPath = new System.Windows.Forms.TextBox();
            this.labelGooglePassword = new System.Windows.Forms.Label();
            this.maskedLogLimit = new System.Windows.Forms.MaskedTextBox();
            this.checkLogEnabled = new System.Windows.Forms.CheckBox();
            this.checkNetworkFour = new System.Windows.Forms.CheckBox();
            this.buttonStorePassword = new System.Windows.Forms.Button();
            this.labelAccounts = new System.Windows.Forms.Label();
            this.comboScheduleDay = new System.Windows.Forms.ComboBox();
            this.buttonAccountShortcut = new System.Windows.Forms.Button();
            this.buttonDeleteAccount = new System.Windows.Forms.Button();
            this.linkAnotherAccount = new System.Windows.Forms.LinkLabel();
            this.linkMultipleAccounts = new System.Windows.Forms.LinkLabel();
            this.labelEvents = new System.Windows.Forms.Label();
            this.buttonSpaceUsed = new System.Windows.Forms.Button();
            this.pageAccount = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelGeneralTab = new System.Windows.Forms.FlowLayoutPanel();
            this.labelLocalSyncFolder = new System.Windows.Forms.Label();
            this.textBackupPath = new System.Windows.Forms.TextBox();
            this.buttonChangeSyncFolder = new System.Windows.Forms.Button();
            this.checkRetentionEnabled = new System.Windows.Forms.CheckBox();
            this.checkEncryptData = new System.Windows.Forms.CheckBox();
            this.checkCompressData = new System.Windows.Forms.CheckBox();
            this.checkNetworkTwo = new System.Windows.Forms.CheckBox();
            this.checkLastOption = new System.Windows.Forms.CheckBox();
            this.groupRetention = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelChangePassword = new System.Windows.Forms.FlowLayoutPanel();
            this.maskedRetentionDays = new System.Windows.Forms.MaskedTextBox();
            this.pageSetup = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelFoldersTab = new System.Windows.Forms.FlowLayoutPanel();
            this.labelGoogleDocsFolder = new System.Windows.Forms.Label();
            this.textSearchPath = new System.Windows.Forms.TextBox();
            this.buttonChangeDocsFolder = new System.Windows.Forms.Button();
            this.buttonSelectiveSync = new System.Windows.Forms.Button();
            this.checkFilterEnabled = new System.Windows.Forms.CheckBox();
            this.comboFilter = new System.Windows.Forms.ComboBox();
            this.checkNetworkFive = new System.Windows.Forms.CheckBox();
            this.checkNetworkSix = new System.Windows.Forms.CheckBox();
            this.checkSearchRecursive = new System.Windows.Forms.CheckBox();
            this.linkOpenGoogleDocs = new System.Windows.Forms.LinkLabel();
            this.pageSync = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelSyncTab = new System.Windows.Forms.FlowLayoutPanel();
            this.checkOptionThree = new System.Windows.Forms.CheckBox();
            this.checkOptionTwo = new System.Windows.Forms.CheckBox();
            this.checkOptionOne = new System.Windows.Forms.CheckBox();
            this.groupBoxSyncTiming = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelSyncTiming = new System.Windows.Forms.FlowLayoutPanel();
            this.radioTimeManual = new System.Windows.Forms.RadioButton();
            this.radioTimeAuto = new System.Windows.Forms.RadioButton();
            this.radioTimeUtc = new System.Windows.Forms.RadioButton();
            this.radioTimeLocal = new System.Windows.Forms.RadioButton();
            this.pickerStartDate = new System.Windows.Forms.DateTimePicker();
            this.groupBoxDownloadRate = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelDownloadRate = new System.Windows.Forms.FlowLayoutPanel();
            this.radioSearchRecent = new System.Windows.Forms.RadioButton();
            this.radioSearchAll = new System.Windows.Forms.RadioButton();
            this.textSearchQuery = new System.Windows.Forms.TextBox();
            this.checkNetworkThree = new System.Windows.Forms.CheckBox();
            this.pageOptions = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelFileTypesTab = new System.Windows.Forms.FlowLayoutPanel();
            this.checkEnableAutoSync = new System.Windows.Forms.CheckBox();
            this.checkLogEvents = new System.Windows.Forms.CheckBox();
            this.checkUploadRetry = new System.Windows.Forms.CheckBox();
            this.groupBoxFileTypes = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelFileTypes = new System.Windows.Forms.FlowLayoutPanel();
            this.radioDataLocal = new System.Windows.Forms.RadioButton();
            this.radioDataRemote = new System.Windows.Forms.RadioButton();
            this.groupBoxDownloadFormat = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelDownloadFormat = new System.Windows.Forms.FlowLayoutPanel();
            this.radioDirectionOneWay = new System.Windows.Forms.RadioButton();
            this.radioDirectionBoth = new System.Windows.Forms.RadioButton();
            this.checkLogErrors = new System.Windows.Forms.CheckBox();
            this.checkOptionFour = new System.Windows.Forms.CheckBox();
            this.checkVerbose = new System.Windows.Forms.CheckBox();
            this.groupBoxGoogleListing = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelGoogleListing = new System.Windows.Forms.FlowLayoutPanel();
            this.radioNotifyPopup = new System.Windows.Forms.RadioButton();
            this.radioNotifyEmail = new System.Windows.Forms.RadioButton();
            this.checkTimeSync = new System.Windows.Forms.CheckBox();
            this.checkTimeRetry = new System.Windows.Forms.CheckBox();
            this.checkProxyAuth = new System.Windows.Forms.CheckBox();
            this.checkStartWithWindows = new System.Windows.Forms.CheckBox();
            this.linkBackupFolder = new System.Windows.Forms.LinkLabel();
            this.pageSearch = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelWindowsTab = new System.Windows.Forms.FlowLayoutPanel();
            this.checkEventDebug = new System.Windows.Forms.CheckBox();
            this.checkEventInfo = new System.Windows.Forms.CheckBox();
            this.checkProxyEnabled = new System.Windows.Forms.CheckBox();
            this.checkEventError = new System.Windows.Forms.CheckBox();
            this.checkEventEnd = new System.Windows.Forms.CheckBox();
            this.checkNotifyEnabled = new System.Windows.Forms.CheckBox();
            this.checkNotifySound = new System.Windows.Forms.CheckBox();
            this.checkEventsEnabled = new System.Windows.Forms.CheckBox();
            this.checkLogDebug = new System.Windows.Forms.CheckBox();
            this.checkEventStart = new System.Windows.Forms.CheckBox();
            this.checkAutoLogin = new System.Windows.Forms.CheckBox();
            this.checkNetworkOne = new System.Windows.Forms.CheckBox();
            this.checkCleanupTemp = new System.Windows.Forms.CheckBox();
            this.pageAdvanced = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelAdvancedTab = new System.Windows.Forms.FlowLayoutPanel();
            this.checkLogEventsToFile = new System.Windows.Forms.CheckBox();
            this.buttonShowEvents = new System.Windows.Forms.Button();
            this.checkLogErrorsToFile = new System.Windows.Forms.CheckBox();
            this.buttonShowErrorLog = new System.Windows.Forms.Button();
            this.checkShowWarnings = new System.Windows.Forms.CheckBox();
            this.checkDownloadMd5 = new System.Windows.Forms.CheckBox();
            this.checkBypassGoogleBug = new System.Windows.Forms.CheckBox();
            this.labelSameTimeWindow = new System.Windows.Forms.Label();
            this.comboSyncWindow = new System.Windows.Forms.ComboBox();
            this.buttonResetSettings = new System.Windows.Forms.Button();
            this.buttonClearCache = new System.Windows.Forms.Button();
            this.buttonCheckForUpdates = new System.Windows.Forms.Button();
            this.labUpdateStatus = new System.Windows.Forms.Label();
            this.pageRestricted = new System.Windows.Forms.TabPage();
            this.flowLayoutPanelProxyTab = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxProxy = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelProxy = new System.Windows.Forms.FlowLayoutPanel();
            this.radioFrequencySlow = new System.Windows.Forms.RadioButton();
            this.radioFrequencyNormal = new System.Windows.Forms.RadioButton();
            this.radioFrequencyFast = new System.Windows.Forms.RadioButton();
            this.groupLogin = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelCustomProxy = new System.Windows.Forms.FlowLayoutPanel();
            this.labelProxyAddress = new System.Windows.Forms.Label();
            this.textPort = new System.Windows.Forms.TextBox();
            this.labelProxyPort = new System.Windows.Forms.Label();
            this.textServer = new System.Windows.Forms.TextBox();
            this.labelProxyUserName = new System.Windows.Forms.Label();
            this.textUsername = new System.Windows.Forms.TextBox();
            this.labelProxyPassword = new System.Windows.Forms.Label();
            this.maskedPassword = new System.Windows.Forms.MaskedTextBox();
            this.linkInternetOptions = new System.Windows.Forms.LinkLabel();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.flowLayoutPanelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.mainTabs.SuspendLayout();
            this.pageLogs.SuspendLayout();
            this.flowLayoutPanelAccountTab.SuspendLayout();
            this.pageAccount.SuspendLayout();
            this.flowLayoutPanelGeneralTab.SuspendLayout();
            this.groupRetention.SuspendLayout();
            this.flowLayoutPanelChangePassword.SuspendLayout();
            this.pageSetup.SuspendLayout();
            this.flowLayoutPanelFoldersTab.SuspendLayout();
            this.pageSync.SuspendLayout();
            this.flowLayoutPanelSyncTab.SuspendLayout();
            this.groupBoxSyncTiming.SuspendLayout();
            this.flowLayoutPanelSyncTiming.SuspendLayout();
            this.groupBoxDownloadRate.SuspendLayout();
            this.flowLayoutPanelDownloadRate.SuspendLayout();
            this.pageOptions.SuspendLayout();
            this.flowLayoutPanelFileTypesTab.SuspendLayout();
            this.groupBoxFileTypes.SuspendLayout();
            this.flowLayoutPanelFileTypes.SuspendLayout();
            this.groupBoxDownloadFormat.SuspendLayout();
            this.flowLayoutPanelDownloadFormat.SuspendLayout();
            this.groupBoxGoogleListing.SuspendLayout();
            this.flowLayoutPanelGoogleListing.SuspendLayout();
            this.pageSearch.SuspendLayout();
            this.flowLayoutPanelWindowsTab.SuspendLayout();
            this.pageAdvanced.SuspendLayout();
            this.flowLayoutPanelAdvancedTab.SuspendLayout();
            this.pageRestricted.SuspendLayout();
            this.flowLayoutPanelProxyTab.SuspendLayout();
            this.groupBoxProxy.SuspendLayout();
            this.flowLayoutPanelProxy.SuspendLayout();
            this.groupLogin.SuspendLayout();
            this.flowLayoutPanelCustomProxy.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTabs
            // 
            this.mainTabs.Controls.Add(this.pageLogs);
            this.mainTabs.Controls.Add(this.pageAccount);
            this.mainTabs.Controls.Add(this.pageSetup);
            this.mainTabs.Controls.Add(this.pageSync);
            this.mainTabs.Controls.Add(this.pageOptions);
            this.mainTabs.Controls.Add(this.pageSearch);
            this.mainTabs.Controls.Add(this.pageAdvanced);
            this.mainTabs.Controls.Add(this.pageRestricted);
            this.mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabs.Name = "mainTabs";
            // 
            // pageLogs
            // 
            this.pageLogs.Controls.Add(this.flowLayoutPanelAccountTab);
            this.pageLogs.Name = "pageLogs";
            this.pageLogs.Text = "Account";
            this.pageLogs.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelAccountTab
            // 
            this.flowLayoutPanelAccountTab.AutoScroll = true;
            this.flowLayoutPanelAccountTab.Controls.Add(this.labelGoogleUserName);
            this.flowLayoutPanelAccountTab.Controls.Add(this.textLogPath);
            this.flowLayoutPanelAccountTab.Controls.Add(this.labelGooglePassword);
            this.flowLayoutPanelAccountTab.Controls.Add(this.maskedLogLimit);
            this.flowLayoutPanelAccountTab.Controls.Add(this.checkLogEnabled);
            this.flowLayoutPanelAccountTab.Controls.Add(this.checkNetworkFour);
            this.flowLayoutPanelAccountTab.Controls.Add(this.buttonStorePassword);
            this.flowLayoutPanelAccountTab.Controls.Add(this.labelAccounts);
            this.flowLayoutPanelAccountTab.Controls.Add(this.comboScheduleDay);
            this.flowLayoutPanelAccountTab.Controls.Add(this.buttonAccountShortcut);
            this.flowLayoutPanelAccountTab.Controls.Add(this.buttonDeleteAccount);
            this.flowLayoutPanelAccountTab.Controls.Add(this.linkAnotherAccount);
            this.flowLayoutPanelAccountTab.Controls.Add(this.linkMultipleAccounts);
            this.flowLayoutPanelAccountTab.Controls.Add(this.labelEvents);
            this.flowLayoutPanelAccountTab.Controls.Add(this.buttonSpaceUsed);
            this.flowLayoutPanelAccountTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelAccountTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelAccountTab.Name = "flowLayoutPanelAccountTab";
            this.flowLayoutPanelAccountTab.WrapContents = false;
            // 
            // labelGoogleUserName
            // 
            this.labelGoogleUserName.AutoSize = true;
            this.labelGoogleUserName.Name = "labelGoogleUserName";
            this.labelGoogleUserName.Text = "Google user name";
            // 
            // textLogPath
            // 
            this.textLogPath.Name = "textLogPath";
            this.textLogPath.Size = new System.Drawing.Size(300, 20);
            this.textLogPath.Leave += new System.EventHandler(this.cbPremierAcct_CheckedChanged);
            // 
            // labelGooglePassword
            // 
            this.labelGooglePassword.AutoSize = true;
            this.labelGooglePassword.Name = "labelGooglePassword";
            this.labelGooglePassword.Text = "Password";
            // 
            // maskedLogLimit
            // 
            this.maskedLogLimit.Name = "maskedLogLimit";
            this.maskedLogLimit.Size = new System.Drawing.Size(300, 20);
            this.maskedLogLimit.UseSystemPasswordChar = true;
            this.maskedLogLimit.Click += new System.EventHandler(this.ClearPasswordOnClick);
            // 
            // checkLogEnabled
            // 
            this.checkLogEnabled.AutoSize = true;
            this.checkLogEnabled.Name = "checkLogEnabled";
            this.checkLogEnabled.Text = "Google Apps (premium) account";
            this.checkLogEnabled.UseVisualStyleBackColor = true;
            this.checkLogEnabled.CheckedChanged += new System.EventHandler(this.cbPremierAcct_CheckedChanged);
            // 
            // checkNetworkFour
            // 
            this.checkNetworkFour.AutoSize = true;
            this.checkNetworkFour.Enabled = false;
            this.checkNetworkFour.Name = "checkNetworkFour";
            this.checkNetworkFour.Text = "Signed in by Google authorization (OAuth)";
            this.checkNetworkFour.UseVisualStyleBackColor = true;
            // 
            // buttonStorePassword
            // 
            this.buttonStorePassword.AutoSize = true;
            this.buttonStorePassword.Name = "buttonStorePassword";
            this.buttonStorePassword.Text = "Store password";
            this.buttonStorePassword.UseVisualStyleBackColor = true;
            this.buttonStorePassword.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // labelAccounts
            // 
            this.labelAccounts.AutoSize = true;
            this.labelAccounts.Name = "labelAccounts";
            this.labelAccounts.Text = "Pelmetro accounts on this computer";
            // 
            // comboScheduleDay
            // 
            this.comboScheduleDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboScheduleDay.Name = "comboScheduleDay";
            this.comboScheduleDay.Size = new System.Drawing.Size(300, 21);
            this.comboScheduleDay.SelectionChangeCommitted += new System.EventHandler(this.ApplySelectedAccount);
            // 
            // buttonAccountShortcut
            // 
            this.buttonAccountShortcut.AutoSize = true;
            this.buttonAccountShortcut.Name = "buttonAccountShortcut";
            this.buttonAccountShortcut.Text = "Desktop shortcut to this account";
            this.buttonAccountShortcut.UseVisualStyleBackColor = true;
            this.buttonAccountShortcut.Click += new System.EventHandler(this.OnCreateShortcutClicked);
            // 
            // buttonDeleteAccount
            // 
            this.buttonDeleteAccount.AutoSize = true;
            this.buttonDeleteAccount.Name = "buttonDeleteAccount";
            this.buttonDeleteAccount.Text = "Delete this account";
            this.buttonDeleteAccount.UseVisualStyleBackColor = true;
            this.buttonDeleteAccount.Click += new System.EventHandler(this.OnDeleteAccountClicked);
            // 
            // linkAnotherAccount
            // 
            this.linkAnotherAccount.AutoSize = true;
            this.linkAnotherAccount.Name = "linkAnotherAccount";
            this.linkAnotherAccount.Text = "Set up another account";
            this.linkAnotherAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnClearCurrentAccount_Click);
            // 
            // linkMultipleAccounts
            // 
            this.linkMultipleAccounts.AutoSize = true;
            this.linkMultipleAccounts.Name = "linkMultipleAccounts";
            this.linkMultipleAccounts.Text = "Using more than one account";
            this.linkMultipleAccounts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnMultiAccountLinkClicked);
            // 
            // labelEvents
            // 
            this.labelEvents.AutoSize = true;
            this.labelEvents.Name = "labelEvents";
            // 
            // buttonSpaceUsed
            // 
            this.buttonSpaceUsed.AutoSize = true;
            this.buttonSpaceUsed.Name = "buttonSpaceUsed";
            this.buttonSpaceUsed.Text = "Google space used...";
            this.buttonSpaceUsed.UseVisualStyleBackColor = true;
            this.buttonSpaceUsed.Click += new System.EventHandler(this.OnRefreshStatusClicked);
            // 
            // pageAccount
            // 
            this.pageAccount.Controls.Add(this.flowLayoutPanelGeneralTab);
            this.pageAccount.Name = "pageAccount";
            this.pageAccount.Text = "General";
            this.pageAccount.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelGeneralTab
            // 
            this.flowLayoutPanelGeneralTab.AutoScroll = true;
            this.flowLayoutPanelGeneralTab.Controls.Add(this.labelLocalSyncFolder);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.textBackupPath);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.buttonChangeSyncFolder);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.checkRetentionEnabled);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.checkEncryptData);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.checkCompressData);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.checkNetworkTwo);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.checkLastOption);
            this.flowLayoutPanelGeneralTab.Controls.Add(this.groupRetention);
            this.flowLayoutPanelGeneralTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelGeneralTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelGeneralTab.Name = "flowLayoutPanelGeneralTab";
            this.flowLayoutPanelGeneralTab.WrapContents = false;
            // 
            // labelLocalSyncFolder
            // 
            this.labelLocalSyncFolder.AutoSize = true;
            this.labelLocalSyncFolder.Name = "labelLocalSyncFolder";
            this.labelLocalSyncFolder.Text = "Local sync folder";
            // 
            // textBackupPath
            // 
            this.textBackupPath.Name = "textBackupPath";
            this.textBackupPath.Size = new System.Drawing.Size(400, 20);
            // 
            // buttonChangeSyncFolder
            // 
            this.buttonChangeSyncFolder.AutoSize = true;
            this.buttonChangeSyncFolder.Name = "buttonChangeSyncFolder";
            this.buttonChangeSyncFolder.Text = "Change...";
            this.buttonChangeSyncFolder.UseVisualStyleBackColor = true;
            this.buttonChangeSyncFolder.Click += new System.EventHandler(this.OnSearchPathClicked);
            // 
            // checkRetentionEnabled
            // 
            this.checkRetentionEnabled.AutoSize = true;
            this.checkRetentionEnabled.Name = "checkRetentionEnabled";
            this.checkRetentionEnabled.Text = "Convert new Office files to Google Docs format";
            this.checkRetentionEnabled.UseVisualStyleBackColor = true;
            this.checkRetentionEnabled.CheckedChanged += new System.EventHandler(this.OnUploadNoConvertChanged);
            // 
            // checkEncryptData
            // 
            this.checkEncryptData.AutoSize = true;
            this.checkEncryptData.Name = "checkEncryptData";
            this.checkEncryptData.Text = "Make Google Docs my default office suite";
            this.checkEncryptData.UseVisualStyleBackColor = true;
            this.checkEncryptData.CheckedChanged += new System.EventHandler(this.OnOfficeSuiteChanged);
            // 
            // checkCompressData
            // 
            this.checkCompressData.AutoSize = true;
            this.checkCompressData.Name = "checkCompressData";
            this.checkCompressData.Text = "Make Google Docs my default PDF viewer";
            this.checkCompressData.UseVisualStyleBackColor = true;
            this.checkCompressData.CheckedChanged += new System.EventHandler(this.OnPdfViewerChanged);
            // 
            // checkNetworkTwo
            // 
            this.checkNetworkTwo.AutoSize = true;
            this.checkNetworkTwo.Name = "checkNetworkTwo";
            this.checkNetworkTwo.Text = "Show a popup for new files";
            this.checkNetworkTwo.UseVisualStyleBackColor = true;
            this.checkNetworkTwo.CheckedChanged += new System.EventHandler(this.OnNewFilePopupsChanged);
            // 
            // checkLastOption
            // 
            this.checkLastOption.AutoSize = true;
            this.checkLastOption.Name = "checkLastOption";
            this.checkLastOption.Text = "Sync files shared with me";
            this.checkLastOption.UseVisualStyleBackColor = true;
            this.checkLastOption.CheckedChanged += new System.EventHandler(this.OnSharedWithMeChanged);
            // 
            // groupRetention
            // 
            this.groupRetention.AutoSize = true;
            this.groupRetention.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupRetention.Controls.Add(this.flowLayoutPanelChangePassword);
            this.groupRetention.Name = "groupRetention";
            this.groupRetention.Text = "Change Password";
            // 
            // flowLayoutPanelChangePassword
            // 
            this.flowLayoutPanelChangePassword.AutoSize = true;
            this.flowLayoutPanelChangePassword.Controls.Add(this.maskedRetentionDays);
            this.flowLayoutPanelChangePassword.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelChangePassword.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelChangePassword.Name = "flowLayoutPanelChangePassword";
            this.flowLayoutPanelChangePassword.WrapContents = false;
            // 
            // maskedRetentionDays
            // 
            this.maskedRetentionDays.Name = "maskedRetentionDays";
            this.maskedRetentionDays.Size = new System.Drawing.Size(300, 20);
            this.maskedRetentionDays.UseSystemPasswordChar = true;
            this.maskedRetentionDays.Click += new System.EventHandler(this.OnChangePasswordReset);
            // 
            // pageSetup
            // 
            this.pageSetup.Controls.Add(this.flowLayoutPanelFoldersTab);
            this.pageSetup.Name = "pageSetup";
            this.pageSetup.Text = "Folders";
            this.pageSetup.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelFoldersTab
            // 
            this.flowLayoutPanelFoldersTab.AutoScroll = true;
            this.flowLayoutPanelFoldersTab.Controls.Add(this.labelGoogleDocsFolder);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.textSearchPath);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.buttonChangeDocsFolder);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.buttonSelectiveSync);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.checkFilterEnabled);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.comboFilter);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.checkNetworkFive);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.checkNetworkSix);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.checkSearchRecursive);
            this.flowLayoutPanelFoldersTab.Controls.Add(this.linkOpenGoogleDocs);
            this.flowLayoutPanelFoldersTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelFoldersTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelFoldersTab.Name = "flowLayoutPanelFoldersTab";
            this.flowLayoutPanelFoldersTab.WrapContents = false;
            // 
            // labelGoogleDocsFolder
            // 
            this.labelGoogleDocsFolder.AutoSize = true;
            this.labelGoogleDocsFolder.Name = "labelGoogleDocsFolder";
            this.labelGoogleDocsFolder.Text = "Local Google Docs folder";
            // 
            // textSearchPath
            // 
            this.textSearchPath.Name = "textSearchPath";
            this.textSearchPath.Size = new System.Drawing.Size(400, 20);
            this.textSearchPath.TextChanged += new System.EventHandler(this.OnSearchPathSynced);
            // 
            // buttonChangeDocsFolder
            // 
            this.buttonChangeDocsFolder.AutoSize = true;
            this.buttonChangeDocsFolder.Name = "buttonChangeDocsFolder";
            this.buttonChangeDocsFolder.Text = "Change...";
            this.buttonChangeDocsFolder.UseVisualStyleBackColor = true;
            this.buttonChangeDocsFolder.Click += new System.EventHandler(this.btnBrowseModDocRoot_Click_1);
            // 
            // buttonSelectiveSync
            // 
            this.buttonSelectiveSync.AutoSize = true;
            this.buttonSelectiveSync.Name = "buttonSelectiveSync";
            this.buttonSelectiveSync.Text = "Selective sync...";
            this.buttonSelectiveSync.UseVisualStyleBackColor = true;
            this.buttonSelectiveSync.Click += new System.EventHandler(this.buttonSelectiveSync_Click);
            // 
            // checkFilterEnabled
            // 
            this.checkFilterEnabled.AutoSize = true;
            this.checkFilterEnabled.Name = "checkFilterEnabled";
            this.checkFilterEnabled.Text = "Map the folder to a drive letter";
            this.checkFilterEnabled.UseVisualStyleBackColor = true;
            this.checkFilterEnabled.CheckedChanged += new System.EventHandler(this.cbMapDrive_CheckedChanged);
            // 
            // comboFilter
            // 
            this.comboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFilter.Name = "comboFilter";
            this.comboFilter.Size = new System.Drawing.Size(60, 21);
            this.comboFilter.SelectedIndexChanged += new System.EventHandler(this.cmbDriveLetter_SelectedIndexChanged);
            // 
            // checkNetworkFive
            // 
            this.checkNetworkFive.AutoSize = true;
            this.checkNetworkFive.Name = "checkNetworkFive";
            this.checkNetworkFive.Text = "Right-click on a folder links it instead of copying it";
            this.checkNetworkFive.UseVisualStyleBackColor = true;
            this.checkNetworkFive.CheckedChanged += new System.EventHandler(this.cbRightClickMakesLink_CheckedChanged);
            // 
            // checkNetworkSix
            // 
            this.checkNetworkSix.AutoSize = true;
            this.checkNetworkSix.Name = "checkNetworkSix";
            this.checkNetworkSix.Text = "Download hidden Google root folders";
            this.checkNetworkSix.UseVisualStyleBackColor = true;
            this.checkNetworkSix.CheckedChanged += new System.EventHandler(this.cbDnldHiddenRootFolders_CheckedChanged);
            // 
            // checkSearchRecursive
            // 
            this.checkSearchRecursive.AutoSize = true;
            this.checkSearchRecursive.Name = "checkSearchRecursive";
            this.checkSearchRecursive.Text = "Keep Pelmetro's own folders inside the sync folder";
            this.checkSearchRecursive.UseVisualStyleBackColor = true;
            this.checkSearchRecursive.CheckedChanged += new System.EventHandler(this.cbSDSpecificFolders_CheckedChanged);
            // 
            // linkOpenGoogleDocs
            // 
            this.linkOpenGoogleDocs.AutoSize = true;
            this.linkOpenGoogleDocs.Name = "linkOpenGoogleDocs";
            this.linkOpenGoogleDocs.Text = "Open Google Docs";
            this.linkOpenGoogleDocs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGdocsFolder_LinkClicked);
            // 
            // pageSync
            // 
            this.pageSync.Controls.Add(this.flowLayoutPanelSyncTab);
            this.pageSync.Name = "pageSync";
            this.pageSync.Text = "Sync";
            this.pageSync.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelSyncTab
            // 
            this.flowLayoutPanelSyncTab.AutoScroll = true;
            this.flowLayoutPanelSyncTab.Controls.Add(this.checkOptionThree);
            this.flowLayoutPanelSyncTab.Controls.Add(this.checkOptionTwo);
            this.flowLayoutPanelSyncTab.Controls.Add(this.checkOptionOne);
            this.flowLayoutPanelSyncTab.Controls.Add(this.groupBoxSyncTiming);
            this.flowLayoutPanelSyncTab.Controls.Add(this.groupBoxDownloadRate);
            this.flowLayoutPanelSyncTab.Controls.Add(this.checkNetworkThree);
            this.flowLayoutPanelSyncTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelSyncTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelSyncTab.Name = "flowLayoutPanelSyncTab";
            this.flowLayoutPanelSyncTab.WrapContents = false;
            // 
            // checkOptionThree
            // 
            this.checkOptionThree.AutoSize = true;
            this.checkOptionThree.Name = "checkOptionThree";
            this.checkOptionThree.Text = "Upload local changes";
            this.checkOptionThree.UseVisualStyleBackColor = true;
            this.checkOptionThree.CheckedChanged += new System.EventHandler(this.OnUploadFilesChanged);
            // 
            // checkOptionTwo
            // 
            this.checkOptionTwo.AutoSize = true;
            this.checkOptionTwo.Name = "checkOptionTwo";
            this.checkOptionTwo.Text = "Download Google changes";
            this.checkOptionTwo.UseVisualStyleBackColor = true;
            this.checkOptionTwo.CheckedChanged += new System.EventHandler(this.OnDownloadFilesChanged);
            // 
            // checkOptionOne
            // 
            this.checkOptionOne.AutoSize = true;
            this.checkOptionOne.Name = "checkOptionOne";
            this.checkOptionOne.Text = "Sync deletes and renames";
            this.checkOptionOne.UseVisualStyleBackColor = true;
            this.checkOptionOne.CheckedChanged += new System.EventHandler(this.OnHandleDeletesChanged);
            // 
            // groupBoxSyncTiming
            // 
            this.groupBoxSyncTiming.AutoSize = true;
            this.groupBoxSyncTiming.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxSyncTiming.Controls.Add(this.flowLayoutPanelSyncTiming);
            this.groupBoxSyncTiming.Name = "groupBoxSyncTiming";
            this.groupBoxSyncTiming.Text = "Sync timing";
            // 
            // flowLayoutPanelSyncTiming
            // 
            this.flowLayoutPanelSyncTiming.AutoSize = true;
            this.flowLayoutPanelSyncTiming.Controls.Add(this.radioTimeManual);
            this.flowLayoutPanelSyncTiming.Controls.Add(this.radioTimeAuto);
            this.flowLayoutPanelSyncTiming.Controls.Add(this.radioTimeUtc);
            this.flowLayoutPanelSyncTiming.Controls.Add(this.radioTimeLocal);
            this.flowLayoutPanelSyncTiming.Controls.Add(this.pickerStartDate);
            this.flowLayoutPanelSyncTiming.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelSyncTiming.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelSyncTiming.Name = "flowLayoutPanelSyncTiming";
            this.flowLayoutPanelSyncTiming.WrapContents = false;
            // 
            // radioTimeManual
            // 
            this.radioTimeManual.AutoSize = true;
            this.radioTimeManual.Name = "radioTimeManual";
            this.radioTimeManual.Text = "Normal";
            this.radioTimeManual.UseVisualStyleBackColor = true;
            this.radioTimeManual.Click += new System.EventHandler(this.OnNormalSyncSelected);
            // 
            // radioTimeAuto
            // 
            this.radioTimeAuto.AutoSize = true;
            this.radioTimeAuto.Name = "radioTimeAuto";
            this.radioTimeAuto.Text = "Slow (every 15 minutes)";
            this.radioTimeAuto.UseVisualStyleBackColor = true;
            this.radioTimeAuto.Click += new System.EventHandler(this.OnSlowSyncSelected);
            // 
            // radioTimeUtc
            // 
            this.radioTimeUtc.AutoSize = true;
            this.radioTimeUtc.Name = "radioTimeUtc";
            this.radioTimeUtc.Text = "Manual";
            this.radioTimeUtc.UseVisualStyleBackColor = true;
            this.radioTimeUtc.Click += new System.EventHandler(this.OnManualSyncSelected);
            // 
            // radioTimeLocal
            // 
            this.radioTimeLocal.AutoSize = true;
            this.radioTimeLocal.Name = "radioTimeLocal";
            this.radioTimeLocal.Text = "Once a day at";
            this.radioTimeLocal.UseVisualStyleBackColor = true;
            this.radioTimeLocal.Click += new System.EventHandler(this.OnDayTimeSyncSelected);
            // 
            // pickerStartDate
            // 
            this.pickerStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.pickerStartDate.Name = "pickerStartDate";
            this.pickerStartDate.ShowUpDown = true;
            this.pickerStartDate.Size = new System.Drawing.Size(120, 20);
            this.pickerStartDate.ValueChanged += new System.EventHandler(this.OnSyncTimeChanged);
            // 
            // groupBoxDownloadRate
            // 
            this.groupBoxDownloadRate.AutoSize = true;
            this.groupBoxDownloadRate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxDownloadRate.Controls.Add(this.flowLayoutPanelDownloadRate);
            this.groupBoxDownloadRate.Name = "groupBoxDownloadRate";
            this.groupBoxDownloadRate.Text = "Download rate";
            // 
            // flowLayoutPanelDownloadRate
            // 
            this.flowLayoutPanelDownloadRate.AutoSize = true;
            this.flowLayoutPanelDownloadRate.Controls.Add(this.radioSearchRecent);
            this.flowLayoutPanelDownloadRate.Controls.Add(this.radioSearchAll);
            this.flowLayoutPanelDownloadRate.Controls.Add(this.textSearchQuery);
            this.flowLayoutPanelDownloadRate.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelDownloadRate.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelDownloadRate.Name = "flowLayoutPanelDownloadRate";
            this.flowLayoutPanelDownloadRate.WrapContents = false;
            // 
            // radioSearchRecent
            // 
            this.radioSearchRecent.AutoSize = true;
            this.radioSearchRecent.Name = "radioSearchRecent";
            this.radioSearchRecent.Text = "Unlimited";
            this.radioSearchRecent.UseVisualStyleBackColor = true;
            this.radioSearchRecent.CheckedChanged += new System.EventHandler(this.OnUnlimitedDownloadChecked);
            // 
            // radioSearchAll
            // 
            this.radioSearchAll.AutoSize = true;
            this.radioSearchAll.Name = "radioSearchAll";
            this.radioSearchAll.Text = "Limit to (kB/s)";
            this.radioSearchAll.UseVisualStyleBackColor = true;
            this.radioSearchAll.CheckedChanged += new System.EventHandler(this.OnLimitDownloadChecked);
            // 
            // textSearchQuery
            // 
            this.textSearchQuery.Name = "textSearchQuery";
            this.textSearchQuery.Size = new System.Drawing.Size(80, 20);
            this.textSearchQuery.TextChanged += new System.EventHandler(this.OnMaxDownloadRateChanged);
            // 
            // checkNetworkThree
            // 
            this.checkNetworkThree.AutoSize = true;
            this.checkNetworkThree.Name = "checkNetworkThree";
            this.checkNetworkThree.Text = "Back up Google contacts";
            this.checkNetworkThree.UseVisualStyleBackColor = true;
            this.checkNetworkThree.CheckedChanged += new System.EventHandler(this.OnContactBackupChanged);
            // 
            // pageOptions
            // 
            this.pageOptions.Controls.Add(this.flowLayoutPanelFileTypesTab);
            this.pageOptions.Name = "pageOptions";
            this.pageOptions.Text = "File types";
            this.pageOptions.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelFileTypesTab
            // 
            this.flowLayoutPanelFileTypesTab.AutoScroll = true;
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkEnableAutoSync);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkLogEvents);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkUploadRetry);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.groupBoxFileTypes);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.groupBoxDownloadFormat);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkLogErrors);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkOptionFour);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkVerbose);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.groupBoxGoogleListing);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkTimeSync);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkTimeRetry);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkProxyAuth);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.checkStartWithWindows);
            this.flowLayoutPanelFileTypesTab.Controls.Add(this.linkBackupFolder);
            this.flowLayoutPanelFileTypesTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelFileTypesTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelFileTypesTab.Name = "flowLayoutPanelFileTypesTab";
            this.flowLayoutPanelFileTypesTab.WrapContents = false;
            // 
            // checkEnableAutoSync
            // 
            this.checkEnableAutoSync.AutoSize = true;
            this.checkEnableAutoSync.Name = "checkEnableAutoSync";
            this.checkEnableAutoSync.Text = "Convert Office files to Google format on upload";
            this.checkEnableAutoSync.UseVisualStyleBackColor = true;
            this.checkEnableAutoSync.CheckedChanged += new System.EventHandler(this.OnUploadAllNoConvertChanged);
            // 
            // checkLogEvents
            // 
            this.checkLogEvents.AutoSize = true;
            this.checkLogEvents.Name = "checkLogEvents";
            this.checkLogEvents.Text = "Upload unconverted when conversion fails";
            this.checkLogEvents.UseVisualStyleBackColor = true;
            this.checkLogEvents.CheckedChanged += new System.EventHandler(this.OnUploadOnConvFailureChanged);
            // 
            // checkUploadRetry
            // 
            this.checkUploadRetry.AutoSize = true;
            this.checkUploadRetry.Name = "checkUploadRetry";
            this.checkUploadRetry.Text = "Download Google documents as files, not links";
            this.checkUploadRetry.UseVisualStyleBackColor = true;
            this.checkUploadRetry.CheckedChanged += new System.EventHandler(this.OnDownloadAsGDocLinkChanged);
            // 
            // groupBoxFileTypes
            // 
            this.groupBoxFileTypes.AutoSize = true;
            this.groupBoxFileTypes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxFileTypes.Controls.Add(this.flowLayoutPanelFileTypes);
            this.groupBoxFileTypes.Name = "groupBoxFileTypes";
            this.groupBoxFileTypes.Text = "File types";
            // 
            // flowLayoutPanelFileTypes
            // 
            this.flowLayoutPanelFileTypes.AutoSize = true;
            this.flowLayoutPanelFileTypes.Controls.Add(this.radioDataLocal);
            this.flowLayoutPanelFileTypes.Controls.Add(this.radioDataRemote);
            this.flowLayoutPanelFileTypes.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelFileTypes.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelFileTypes.Name = "flowLayoutPanelFileTypes";
            this.flowLayoutPanelFileTypes.WrapContents = false;
            // 
            // radioDataLocal
            // 
            this.radioDataLocal.AutoSize = true;
            this.radioDataLocal.Name = "radioDataLocal";
            this.radioDataLocal.Text = "Only Google Docs file types";
            this.radioDataLocal.UseVisualStyleBackColor = true;
            // 
            // radioDataRemote
            // 
            this.radioDataRemote.AutoSize = true;
            this.radioDataRemote.Name = "radioDataRemote";
            this.radioDataRemote.Text = "All file types";
            this.radioDataRemote.UseVisualStyleBackColor = true;
            this.radioDataRemote.CheckedChanged += new System.EventHandler(this.OnNonGFileTypesChanged);
            // 
            // groupBoxDownloadFormat
            // 
            this.groupBoxDownloadFormat.AutoSize = true;
            this.groupBoxDownloadFormat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxDownloadFormat.Controls.Add(this.flowLayoutPanelDownloadFormat);
            this.groupBoxDownloadFormat.Name = "groupBoxDownloadFormat";
            this.groupBoxDownloadFormat.Text = "Download format";
            // 
            // flowLayoutPanelDownloadFormat
            // 
            this.flowLayoutPanelDownloadFormat.AutoSize = true;
            this.flowLayoutPanelDownloadFormat.Controls.Add(this.radioDirectionOneWay);
            this.flowLayoutPanelDownloadFormat.Controls.Add(this.radioDirectionBoth);
            this.flowLayoutPanelDownloadFormat.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelDownloadFormat.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelDownloadFormat.Name = "flowLayoutPanelDownloadFormat";
            this.flowLayoutPanelDownloadFormat.WrapContents = false;
            // 
            // radioDirectionOneWay
            // 
            this.radioDirectionOneWay.AutoSize = true;
            this.radioDirectionOneWay.Name = "radioDirectionOneWay";
            this.radioDirectionOneWay.Text = "Microsoft Office";
            this.radioDirectionOneWay.UseVisualStyleBackColor = true;
            this.radioDirectionOneWay.CheckedChanged += new System.EventHandler(this.OnOfficeFormatChanged);
            // 
            // radioDirectionBoth
            // 
            this.radioDirectionBoth.AutoSize = true;
            this.radioDirectionBoth.Name = "radioDirectionBoth";
            this.radioDirectionBoth.Text = "OpenOffice";
            this.radioDirectionBoth.UseVisualStyleBackColor = true;
            // 
            // checkLogErrors
            // 
            this.checkLogErrors.AutoSize = true;
            this.checkLogErrors.Name = "checkLogErrors";
            this.checkLogErrors.Text = "Use Google file extensions where possible";
            this.checkLogErrors.UseVisualStyleBackColor = true;
            this.checkLogErrors.CheckedChanged += new System.EventHandler(this.OnGoogleExtChanged);
            // 
            // checkOptionFour
            // 
            this.checkOptionFour.AutoSize = true;
            this.checkOptionFour.Name = "checkOptionFour";
            this.checkOptionFour.Text = "Back up local files before they are replaced";
            this.checkOptionFour.UseVisualStyleBackColor = true;
            this.checkOptionFour.CheckedChanged += new System.EventHandler(this.OnLocalBackupChanged);
            // 
            // checkVerbose
            // 
            this.checkVerbose.AutoSize = true;
            this.checkVerbose.Name = "checkVerbose";
            this.checkVerbose.Text = "Handle deletes and renames";
            this.checkVerbose.UseVisualStyleBackColor = true;
            this.checkVerbose.CheckedChanged += new System.EventHandler(this.OnGlobalDelsRensChanged);
            // 
            // groupBoxGoogleListing
            // 
            this.groupBoxGoogleListing.AutoSize = true;
            this.groupBoxGoogleListing.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxGoogleListing.Controls.Add(this.flowLayoutPanelGoogleListing);
            this.groupBoxGoogleListing.Name = "groupBoxGoogleListing";
            this.groupBoxGoogleListing.Text = "Google listing";
            // 
            // flowLayoutPanelGoogleListing
            // 
            this.flowLayoutPanelGoogleListing.AutoSize = true;
            this.flowLayoutPanelGoogleListing.Controls.Add(this.radioNotifyPopup);
            this.flowLayoutPanelGoogleListing.Controls.Add(this.radioNotifyEmail);
            this.flowLayoutPanelGoogleListing.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelGoogleListing.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelGoogleListing.Name = "flowLayoutPanelGoogleListing";
            this.flowLayoutPanelGoogleListing.WrapContents = false;
            // 
            // radioNotifyPopup
            // 
            this.radioNotifyPopup.AutoSize = true;
            this.radioNotifyPopup.Name = "radioNotifyPopup";
            this.radioNotifyPopup.Text = "Short";
            this.radioNotifyPopup.UseVisualStyleBackColor = true;
            this.radioNotifyPopup.Click += new System.EventHandler(this.OnHideFullGoogleListing);
            // 
            // radioNotifyEmail
            // 
            this.radioNotifyEmail.AutoSize = true;
            this.radioNotifyEmail.Name = "radioNotifyEmail";
            this.radioNotifyEmail.Text = "Full";
            this.radioNotifyEmail.UseVisualStyleBackColor = true;
            this.radioNotifyEmail.Click += new System.EventHandler(this.OnShowFullGoogleListing);
            // 
            // checkTimeSync
            // 
            this.checkTimeSync.AutoSize = true;
            this.checkTimeSync.Name = "checkTimeSync";
            this.checkTimeSync.Text = "Keep Google versions when updating (do not replace)";
            this.checkTimeSync.UseVisualStyleBackColor = true;
            this.checkTimeSync.CheckedChanged += new System.EventHandler(this.OnUpdateByReplacingChanged);
            // 
            // checkTimeRetry
            // 
            this.checkTimeRetry.AutoSize = true;
            this.checkTimeRetry.Name = "checkTimeRetry";
            this.checkTimeRetry.Text = "Upload as new when an update fails";
            this.checkTimeRetry.UseVisualStyleBackColor = true;
            this.checkTimeRetry.CheckedChanged += new System.EventHandler(this.OnUploadOnUpdateFailureChanged);
            // 
            // checkProxyAuth
            // 
            this.checkProxyAuth.AutoSize = true;
            this.checkProxyAuth.Name = "checkProxyAuth";
            this.checkProxyAuth.Text = "Allow duplicate Google files";
            this.checkProxyAuth.UseVisualStyleBackColor = true;
            this.checkProxyAuth.CheckedChanged += new System.EventHandler(this.OnAllowDuplicatesChanged);
            // 
            // checkStartWithWindows
            // 
            this.checkStartWithWindows.AutoSize = true;
            this.checkStartWithWindows.Name = "checkStartWithWindows";
            this.checkStartWithWindows.Text = "Make Google read-only files read-only here";
            this.checkStartWithWindows.UseVisualStyleBackColor = true;
            this.checkStartWithWindows.CheckedChanged += new System.EventHandler(this.OnEchoReadOnlyChanged);
            // 
            // linkBackupFolder
            // 
            this.linkBackupFolder.AutoSize = true;
            this.linkBackupFolder.Name = "linkBackupFolder";
            this.linkBackupFolder.Text = "Open the backup folder";
            this.linkBackupFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnBackupPathLinkClicked);
            // 
            // pageSearch
            // 
            this.pageSearch.Controls.Add(this.flowLayoutPanelWindowsTab);
            this.pageSearch.Name = "pageSearch";
            this.pageSearch.Text = "Windows";
            this.pageSearch.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelWindowsTab
            // 
            this.flowLayoutPanelWindowsTab.AutoScroll = true;
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventDebug);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventInfo);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkProxyEnabled);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventError);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventEnd);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkNotifyEnabled);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkNotifySound);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventsEnabled);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkLogDebug);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkEventStart);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkAutoLogin);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkNetworkOne);
            this.flowLayoutPanelWindowsTab.Controls.Add(this.checkCleanupTemp);
            this.flowLayoutPanelWindowsTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelWindowsTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelWindowsTab.Name = "flowLayoutPanelWindowsTab";
            this.flowLayoutPanelWindowsTab.WrapContents = false;
            // 
            // checkEventDebug
            // 
            this.checkEventDebug.AutoSize = true;
            this.checkEventDebug.Name = "checkEventDebug";
            this.checkEventDebug.Text = "Start with Windows";
            this.checkEventDebug.UseVisualStyleBackColor = true;
            this.checkEventDebug.CheckedChanged += new System.EventHandler(this.OnStartWithWindowsChanged);
            // 
            // checkEventInfo
            // 
            this.checkEventInfo.AutoSize = true;
            this.checkEventInfo.Name = "checkEventInfo";
            this.checkEventInfo.Text = "Explorer right-click menu";
            this.checkEventInfo.UseVisualStyleBackColor = true;
            this.checkEventInfo.CheckedChanged += new System.EventHandler(this.cbFileExplorerRightClick_CheckedChanged);
            // 
            // checkProxyEnabled
            // 
            this.checkProxyEnabled.AutoSize = true;
            this.checkProxyEnabled.Name = "checkProxyEnabled";
            this.checkProxyEnabled.Text = "Enable sharing";
            this.checkProxyEnabled.UseVisualStyleBackColor = true;
            this.checkProxyEnabled.CheckedChanged += new System.EventHandler(this.OnEnableSharingChanged);
            // 
            // checkEventError
            // 
            this.checkEventError.AutoSize = true;
            this.checkEventError.Name = "checkEventError";
            this.checkEventError.Text = "Default office suite";
            this.checkEventError.UseVisualStyleBackColor = true;
            this.checkEventError.CheckedChanged += new System.EventHandler(this.cbOfficeSuiteDefault_CheckedChanged);
            // 
            // checkEventEnd
            // 
            this.checkEventEnd.AutoSize = true;
            this.checkEventEnd.Name = "checkEventEnd";
            this.checkEventEnd.Text = "Default PDF viewer";
            this.checkEventEnd.UseVisualStyleBackColor = true;
            this.checkEventEnd.CheckedChanged += new System.EventHandler(this.cbPdfSuiteDefault_CheckedChanged);
            // 
            // checkNotifyEnabled
            // 
            this.checkNotifyEnabled.AutoSize = true;
            this.checkNotifyEnabled.Name = "checkNotifyEnabled";
            this.checkNotifyEnabled.Text = "Pop up Pelmetro with a hotkey";
            this.checkNotifyEnabled.UseVisualStyleBackColor = true;
            this.checkNotifyEnabled.CheckedChanged += new System.EventHandler(this.cbHotkeyShow_CheckedChanged);
            // 
            // checkNotifySound
            // 
            this.checkNotifySound.AutoSize = true;
            this.checkNotifySound.Name = "checkNotifySound";
            this.checkNotifySound.Text = "Ask before updating Pelmetro";
            this.checkNotifySound.UseVisualStyleBackColor = true;
            this.checkNotifySound.CheckedChanged += new System.EventHandler(this.cbAskBeforeProgramUpdate_CheckedChanged);
            // 
            // checkEventsEnabled
            // 
            this.checkEventsEnabled.AutoSize = true;
            this.checkEventsEnabled.Name = "checkEventsEnabled";
            this.checkEventsEnabled.Text = "Merge Word documents changed on both sides";
            this.checkEventsEnabled.UseVisualStyleBackColor = true;
            this.checkEventsEnabled.CheckedChanged += new System.EventHandler(this.OnMergeFilesChanged);
            // 
            // checkLogDebug
            // 
            this.checkLogDebug.AutoSize = true;
            this.checkLogDebug.Name = "checkLogDebug";
            this.checkLogDebug.Text = "Show Word revisions after a merge";
            this.checkLogDebug.UseVisualStyleBackColor = true;
            this.checkLogDebug.CheckedChanged += new System.EventHandler(this.cbShowWordRevisions_CheckedChanged);
            // 
            // checkEventStart
            // 
            this.checkEventStart.AutoSize = true;
            this.checkEventStart.Name = "checkEventStart";
            this.checkEventStart.Text = "Desktop shortcut to the sync folder";
            this.checkEventStart.UseVisualStyleBackColor = true;
            this.checkEventStart.CheckedChanged += new System.EventHandler(this.cbMakeDesktopIcon_CheckedChanged);
            // 
            // checkAutoLogin
            // 
            this.checkAutoLogin.AutoSize = true;
            this.checkAutoLogin.Name = "checkAutoLogin";
            this.checkAutoLogin.Text = "Do not open the status window on double-click";
            this.checkAutoLogin.UseVisualStyleBackColor = true;
            this.checkAutoLogin.CheckedChanged += new System.EventHandler(this.cbDontShowStatFormDblClick_CheckedChanged);
            // 
            // checkNetworkOne
            // 
            this.checkNetworkOne.AutoSize = true;
            this.checkNetworkOne.Name = "checkNetworkOne";
            this.checkNetworkOne.Text = "Show a popup for new files";
            this.checkNetworkOne.UseVisualStyleBackColor = true;
            this.checkNetworkOne.CheckedChanged += new System.EventHandler(this.cbDontSHowNewFilePopups_CheckedChanged);
            // 
            // checkCleanupTemp
            // 
            this.checkCleanupTemp.AutoSize = true;
            this.checkCleanupTemp.Name = "checkCleanupTemp";
            this.checkCleanupTemp.Text = "Allow the Google Drive client to run as well";
            this.checkCleanupTemp.UseVisualStyleBackColor = true;
            this.checkCleanupTemp.CheckedChanged += new System.EventHandler(this.cbAllowConcGoogClient_CheckedChanged);
            // 
            // pageAdvanced
            // 
            this.pageAdvanced.Controls.Add(this.flowLayoutPanelAdvancedTab);
            this.pageAdvanced.Name = "pageAdvanced";
            this.pageAdvanced.Text = "Advanced";
            this.pageAdvanced.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelAdvancedTab
            // 
            this.flowLayoutPanelAdvancedTab.AutoScroll = true;
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.checkLogEventsToFile);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.buttonShowEvents);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.checkLogErrorsToFile);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.buttonShowErrorLog);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.checkShowWarnings);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.checkDownloadMd5);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.checkBypassGoogleBug);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.labelSameTimeWindow);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.comboSyncWindow);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.buttonResetSettings);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.buttonClearCache);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.buttonCheckForUpdates);
            this.flowLayoutPanelAdvancedTab.Controls.Add(this.labUpdateStatus);
            this.flowLayoutPanelAdvancedTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelAdvancedTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelAdvancedTab.Name = "flowLayoutPanelAdvancedTab";
            this.flowLayoutPanelAdvancedTab.WrapContents = false;
            // 
            // checkLogEventsToFile
            // 
            this.checkLogEventsToFile.AutoSize = true;
            this.checkLogEventsToFile.Name = "checkLogEventsToFile";
            this.checkLogEventsToFile.Text = "Log events to file";
            this.checkLogEventsToFile.UseVisualStyleBackColor = true;
            this.checkLogEventsToFile.CheckedChanged += new System.EventHandler(this.OnLogEventsChanged);
            // 
            // buttonShowEvents
            // 
            this.buttonShowEvents.AutoSize = true;
            this.buttonShowEvents.Name = "buttonShowEvents";
            this.buttonShowEvents.Text = "Show event log";
            this.buttonShowEvents.UseVisualStyleBackColor = true;
            this.buttonShowEvents.Click += new System.EventHandler(this.OnOpenEventFileClicked);
            // 
            // checkLogErrorsToFile
            // 
            this.checkLogErrorsToFile.AutoSize = true;
            this.checkLogErrorsToFile.Name = "checkLogErrorsToFile";
            this.checkLogErrorsToFile.Text = "Log errors to file";
            this.checkLogErrorsToFile.UseVisualStyleBackColor = true;
            this.checkLogErrorsToFile.CheckedChanged += new System.EventHandler(this.OnLogErrorsToFileChanged);
            // 
            // buttonShowErrorLog
            // 
            this.buttonShowErrorLog.AutoSize = true;
            this.buttonShowErrorLog.Name = "buttonShowErrorLog";
            this.buttonShowErrorLog.Text = "Show error log";
            this.buttonShowErrorLog.UseVisualStyleBackColor = true;
            this.buttonShowErrorLog.Click += new System.EventHandler(this.OnDumpErrorLogClicked);
            // 
            // checkShowWarnings
            // 
            this.checkShowWarnings.AutoSize = true;
            this.checkShowWarnings.Name = "checkShowWarnings";
            this.checkShowWarnings.Text = "Show warnings";
            this.checkShowWarnings.UseVisualStyleBackColor = true;
            this.checkShowWarnings.CheckedChanged += new System.EventHandler(this.OnShowWarningsChanged);
            // 
            // checkDownloadMd5
            // 
            this.checkDownloadMd5.AutoSize = true;
            this.checkDownloadMd5.Name = "checkDownloadMd5";
            this.checkDownloadMd5.Text = "Check MD5 after downloading";
            this.checkDownloadMd5.UseVisualStyleBackColor = true;
            this.checkDownloadMd5.CheckedChanged += new System.EventHandler(this.OnMd5CheckChanged);
            // 
            // checkBypassGoogleBug
            // 
            this.checkBypassGoogleBug.AutoSize = true;
            this.checkBypassGoogleBug.Name = "checkBypassGoogleBug";
            this.checkBypassGoogleBug.Text = "Bypass incomplete Google listings";
            this.checkBypassGoogleBug.UseVisualStyleBackColor = true;
            this.checkBypassGoogleBug.CheckedChanged += new System.EventHandler(this.OnBypassBugChanged);
            // 
            // labelSameTimeWindow
            // 
            this.labelSameTimeWindow.AutoSize = true;
            this.labelSameTimeWindow.Name = "labelSameTimeWindow";
            this.labelSameTimeWindow.Text = "Same-time window (seconds)";
            // 
            // comboSyncWindow
            // 
            this.comboSyncWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSyncWindow.Items.AddRange(new object[] {
            "10",
            "30",
            "60",
            "120",
            "300"});
            this.comboSyncWindow.Name = "comboSyncWindow";
            this.comboSyncWindow.Size = new System.Drawing.Size(80, 21);
            this.comboSyncWindow.SelectedIndexChanged += new System.EventHandler(this.OnSyncWindowChanged);
            // 
            // buttonResetSettings
            // 
            this.buttonResetSettings.AutoSize = true;
            this.buttonResetSettings.Name = "buttonResetSettings";
            this.buttonResetSettings.Text = "Reset settings";
            this.buttonResetSettings.UseVisualStyleBackColor = true;
            this.buttonResetSettings.Click += new System.EventHandler(this.OnResetSettingsClicked);
            // 
            // buttonClearCache
            // 
            this.buttonClearCache.AutoSize = true;
            this.buttonClearCache.Name = "buttonClearCache";
            this.buttonClearCache.Text = "Clear sync cache";
            this.buttonClearCache.UseVisualStyleBackColor = true;
            this.buttonClearCache.Click += new System.EventHandler(this.OnClearCacheClicked);
            // 
            // buttonCheckForUpdates
            // 
            this.buttonCheckForUpdates.AutoSize = true;
            this.buttonCheckForUpdates.Name = "buttonCheckForUpdates";
            this.buttonCheckForUpdates.Text = "Check for updates";
            this.buttonCheckForUpdates.UseVisualStyleBackColor = true;
            this.buttonCheckForUpdates.Click += new System.EventHandler(this.OnUpdateButtonClicked);
            // 
            // labUpdateStatus
            // 
            this.labUpdateStatus.AutoSize = true;
            this.labUpdateStatus.Name = "labUpdateStatus";
            // 
            // pageRestricted
            // 
            this.pageRestricted.Controls.Add(this.flowLayoutPanelProxyTab);
            this.pageRestricted.Name = "pageRestricted";
            this.pageRestricted.Text = "Proxy";
            this.pageRestricted.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanelProxyTab
            // 
            this.flowLayoutPanelProxyTab.AutoScroll = true;
            this.flowLayoutPanelProxyTab.Controls.Add(this.groupBoxProxy);
            this.flowLayoutPanelProxyTab.Controls.Add(this.groupLogin);
            this.flowLayoutPanelProxyTab.Controls.Add(this.linkInternetOptions);
            this.flowLayoutPanelProxyTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelProxyTab.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelProxyTab.Name = "flowLayoutPanelProxyTab";
            this.flowLayoutPanelProxyTab.WrapContents = false;
            // 
            // groupBoxProxy
            // 
            this.groupBoxProxy.AutoSize = true;
            this.groupBoxProxy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxProxy.Controls.Add(this.flowLayoutPanelProxy);
            this.groupBoxProxy.Name = "groupBoxProxy";
            this.groupBoxProxy.Text = "Proxy";
            // 
            // flowLayoutPanelProxy
            // 
            this.flowLayoutPanelProxy.AutoSize = true;
            this.flowLayoutPanelProxy.Controls.Add(this.radioFrequencySlow);
            this.flowLayoutPanelProxy.Controls.Add(this.radioFrequencyNormal);
            this.flowLayoutPanelProxy.Controls.Add(this.radioFrequencyFast);
            this.flowLayoutPanelProxy.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelProxy.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelProxy.Name = "flowLayoutPanelProxy";
            this.flowLayoutPanelProxy.WrapContents = false;
            // 
            // radioFrequencySlow
            // 
            this.radioFrequencySlow.AutoSize = true;
            this.radioFrequencySlow.Name = "radioFrequencySlow";
            this.radioFrequencySlow.Text = "No proxy";
            this.radioFrequencySlow.UseVisualStyleBackColor = true;
            this.radioFrequencySlow.CheckedChanged += new System.EventHandler(this.OnNoProxyChecked);
            // 
            // radioFrequencyNormal
            // 
            this.radioFrequencyNormal.AutoSize = true;
            this.radioFrequencyNormal.Name = "radioFrequencyNormal";
            this.radioFrequencyNormal.Text = "Use the system proxy";
            this.radioFrequencyNormal.UseVisualStyleBackColor = true;
            this.radioFrequencyNormal.CheckedChanged += new System.EventHandler(this.OnSystemProxyChecked);
            // 
            // radioFrequencyFast
            // 
            this.radioFrequencyFast.AutoSize = true;
            this.radioFrequencyFast.Name = "radioFrequencyFast";
            this.radioFrequencyFast.Text = "Use this proxy";
            this.radioFrequencyFast.UseVisualStyleBackColor = true;
            this.radioFrequencyFast.CheckedChanged += new System.EventHandler(this.OnCustomProxyChecked);
            // 
            // groupLogin
            // 
            this.groupLogin.AutoSize = true;
            this.groupLogin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupLogin.Controls.Add(this.flowLayoutPanelCustomProxy);
            this.groupLogin.Name = "groupLogin";
            this.groupLogin.Text = "Custom proxy";
            // 
            // flowLayoutPanelCustomProxy
            // 
            this.flowLayoutPanelCustomProxy.AutoSize = true;
            this.flowLayoutPanelCustomProxy.Controls.Add(this.labelProxyAddress);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.textPort);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.labelProxyPort);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.textServer);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.labelProxyUserName);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.textUsername);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.labelProxyPassword);
            this.flowLayoutPanelCustomProxy.Controls.Add(this.maskedPassword);
            this.flowLayoutPanelCustomProxy.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelCustomProxy.Location = new System.Drawing.Point(6, 18);
            this.flowLayoutPanelCustomProxy.Name = "flowLayoutPanelCustomProxy";
            this.flowLayoutPanelCustomProxy.WrapContents = false;
            // 
            // labelProxyAddress
            // 
            this.labelProxyAddress.AutoSize = true;
            this.labelProxyAddress.Name = "labelProxyAddress";
            this.labelProxyAddress.Text = "Address";
            // 
            // textPort
            // 
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(200, 20);
            this.textPort.TextChanged += new System.EventHandler(this.OnProxyAddressChanged);
            // 
            // labelProxyPort
            // 
            this.labelProxyPort.AutoSize = true;
            this.labelProxyPort.Name = "labelProxyPort";
            this.labelProxyPort.Text = "Port";
            // 
            // textServer
            // 
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(80, 20);
            this.textServer.TextChanged += new System.EventHandler(this.OnProxyPortChanged);
            // 
            // labelProxyUserName
            // 
            this.labelProxyUserName.AutoSize = true;
            this.labelProxyUserName.Name = "labelProxyUserName";
            this.labelProxyUserName.Text = "User name";
            // 
            // textUsername
            // 
            this.textUsername.Name = "textUsername";
            this.textUsername.Size = new System.Drawing.Size(200, 20);
            this.textUsername.TextChanged += new System.EventHandler(this.OnProxyUsernameChanged);
            // 
            // labelProxyPassword
            // 
            this.labelProxyPassword.AutoSize = true;
            this.labelProxyPassword.Name = "labelProxyPassword";
            this.labelProxyPassword.Text = "Password";
            // 
            // maskedPassword
            // 
            this.maskedPassword.Name = "maskedPassword";
            this.maskedPassword.Size = new System.Drawing.Size(200, 20);
            this.maskedPassword.UseSystemPasswordChar = true;
            this.maskedPassword.TextChanged += new System.EventHandler(this.OnProxyPasswordChanged);
            // 
            // linkInternetOptions
            // 
            this.linkInternetOptions.AutoSize = true;
            this.linkInternetOptions.Name = "linkInternetOptions";
            this.linkInternetOptions.Text = "Internet options";
            this.linkInternetOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnInternetOptionsLinkClicked);
            // 
            // flowLayoutPanelButtons
            // 
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonApply);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonBrowse);
            this.flowLayoutPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // buttonApply
            // 
            this.buttonApply.AutoSize = true;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.OnApplyClicked);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AutoSize = true;
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Text = "OK";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.OnOkClicked);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.buttonBrowse;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(600, 560);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.flowLayoutPanelButtons);
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelmetro Preferences";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosedFinishSync);
            this.Shown += new System.EventHandler(this.SettingsForm_Shown);
            this.mainTabs.ResumeLayout(false);
            this.pageLogs.ResumeLayout(false);
            this.flowLayoutPanelAccountTab.ResumeLayout(false);
            this.flowLayoutPanelAccountTab.PerformLayout();
            this.pageAccount.ResumeLayout(false);
            this.flowLayoutPanelGeneralTab.ResumeLayout(false);
            this.flowLayoutPanelGeneralTab.PerformLayout();
            this.groupRetention.ResumeLayout(false);
            this.groupRetention.PerformLayout();
            this.flowLayoutPanelChangePassword.ResumeLayout(false);
            this.flowLayoutPanelChangePassword.PerformLayout();
            this.pageSetup.ResumeLayout(false);
            this.flowLayoutPanelFoldersTab.ResumeLayout(false);
            this.flowLayoutPanelFoldersTab.PerformLayout();
            this.pageSync.ResumeLayout(false);
            this.flowLayoutPanelSyncTab.ResumeLayout(false);
            this.flowLayoutPanelSyncTab.PerformLayout();
            this.groupBoxSyncTiming.ResumeLayout(false);
            this.groupBoxSyncTiming.PerformLayout();
            this.flowLayoutPanelSyncTiming.ResumeLayout(false);
            this.flowLayoutPanelSyncTiming.PerformLayout();
            this.groupBoxDownloadRate.ResumeLayout(false);
            this.groupBoxDownloadRate.PerformLayout();
            this.flowLayoutPanelDownloadRate.ResumeLayout(false);
            this.flowLayoutPanelDownloadRate.PerformLayout();
            this.pageOptions.ResumeLayout(false);
            this.flowLayoutPanelFileTypesTab.ResumeLayout(false);
            this.flowLayoutPanelFileTypesTab.PerformLayout();
            this.groupBoxFileTypes.ResumeLayout(false);
            this.groupBoxFileTypes.PerformLayout();
            this.flowLayoutPanelFileTypes.ResumeLayout(false);
            this.flowLayoutPanelFileTypes.PerformLayout();
            this.groupBoxDownloadFormat.ResumeLayout(false);
            this.groupBoxDownloadFormat.PerformLayout();
            this.flowLayoutPanelDownloadFormat.ResumeLayout(false);
            this.flowLayoutPanelDownloadFormat.PerformLayout();
            this.groupBoxGoogleListing.ResumeLayout(false);
            this.groupBoxGoogleListing.PerformLayout();
            this.flowLayoutPanelGoogleListing.ResumeLayout(false);
            this.flowLayoutPanelGoogleListing.PerformLayout();
            this.pageSearch.ResumeLayout(false);
            this.flowLayoutPanelWindowsTab.ResumeLayout(false);
            this.flowLayoutPanelWindowsTab.PerformLayout();
            this.pageAdvanced.ResumeLayout(false);
            this.flowLayoutPanelAdvancedTab.ResumeLayout(false);
            this.flowLayoutPanelAdvancedTab.PerformLayout();
            this.pageRestricted.ResumeLayout(false);
            this.flowLayoutPanelProxyTab.ResumeLayout(false);
            this.flowLayoutPanelProxyTab.PerformLayout();
            this.groupBoxProxy.ResumeLayout(false);
            this.groupBoxProxy.PerformLayout();
            this.flowLayoutPanelProxy.ResumeLayout(false);
            this.flowLayoutPanelProxy.PerformLayout();
            this.groupLogin.ResumeLayout(false);
            this.groupLogin.PerformLayout();
            this.flowLayoutPanelCustomProxy.ResumeLayout(false);
            this.flowLayoutPanelCustomProxy.PerformLayout();
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAccountTab;
        private System.Windows.Forms.Label labelGoogleUserName;
        private System.Windows.Forms.Label labelGooglePassword;
        private System.Windows.Forms.Button buttonStorePassword;
        private System.Windows.Forms.Label labelAccounts;
        private System.Windows.Forms.Button buttonAccountShortcut;
        private System.Windows.Forms.Button buttonDeleteAccount;
        private System.Windows.Forms.LinkLabel linkAnotherAccount;
        private System.Windows.Forms.LinkLabel linkMultipleAccounts;
        private System.Windows.Forms.Button buttonSpaceUsed;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGeneralTab;
        private System.Windows.Forms.Label labelLocalSyncFolder;
        private System.Windows.Forms.Button buttonChangeSyncFolder;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelChangePassword;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFoldersTab;
        private System.Windows.Forms.Label labelGoogleDocsFolder;
        private System.Windows.Forms.Button buttonChangeDocsFolder;
        private System.Windows.Forms.Button buttonSelectiveSync;
        private System.Windows.Forms.LinkLabel linkOpenGoogleDocs;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSyncTab;
        private System.Windows.Forms.GroupBox groupBoxSyncTiming;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelSyncTiming;
        private System.Windows.Forms.GroupBox groupBoxDownloadRate;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDownloadRate;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFileTypesTab;
        private System.Windows.Forms.GroupBox groupBoxFileTypes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFileTypes;
        private System.Windows.Forms.GroupBox groupBoxDownloadFormat;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDownloadFormat;
        private System.Windows.Forms.GroupBox groupBoxGoogleListing;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelGoogleListing;
        private System.Windows.Forms.LinkLabel linkBackupFolder;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelWindowsTab;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelAdvancedTab;
        private System.Windows.Forms.Button buttonShowErrorLog;
        private System.Windows.Forms.Label labelSameTimeWindow;
        private System.Windows.Forms.Button buttonResetSettings;
        private System.Windows.Forms.Button buttonClearCache;
        private System.Windows.Forms.Button buttonCheckForUpdates;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelProxyTab;
        private System.Windows.Forms.GroupBox groupBoxProxy;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelProxy;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCustomProxy;
        private System.Windows.Forms.Label labelProxyAddress;
        private System.Windows.Forms.Label labelProxyPort;
        private System.Windows.Forms.Label labelProxyUserName;
        private System.Windows.Forms.Label labelProxyPassword;
        private System.Windows.Forms.LinkLabel linkInternetOptions;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelButtons;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonCancel;
    }
}
