/*
 * A settings window that reads and writes the settings object held by the MainForm passed to its
 * constructor. LoadSettingsIntoControls copies stored values into checkboxes and a combo box. The
 * change handlers here write each control's value straight back into those settings, with no
 * separate apply step. The reset path restores defaults, saves them, clears the drive's acctHashed
 * flag, refreshes the file lists, optionally recycles the two sync cache files, and then moves to
 * the folders page. ShowSetupTab and ShowSyncOptions let the main form choose what the window
 * shows before it opens.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Windows.Forms;
using System.Net.Sockets;
using ListViewItem = System.Windows.Forms.ListViewItem;
using Google.GData.Client;
using Google.GData.Documents;
using Google.Apis.Drive.v2.Data;

namespace DriveSync
{
    public partial class AccountSettingsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// The owning main form, which provides Settings, Drive, SaveSettings, RefreshFileLists and
        /// RecycleFile. Every handler goes through it, so it must be set before any control event
        /// can run; the constructor assigns it right after the controls are built.
        /// </summary>
        private MainForm appEngine;
        private bool isLoaded;
        private bool isDirty;
        private bool isLocked;
        /// <summary>
        /// Set to true by ShowSetupTab when the form is reduced to the welcome page.
        /// </summary>
        private bool isSetupMode;
        /// <summary>
        /// Set to true by ShowSyncOptions.
        /// </summary>
        private bool isAdvancedShown;
        private bool isSyncing;
        private bool isUpdatingUi;
        private bool isFormReady;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The tab control holding every page. ShowSetupTab empties it down to one page, and the
        /// reset handler selects index 2 in it.
        /// </summary>
        private System.Windows.Forms.TabControl mainTabs;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabAccount;
        private System.Windows.Forms.TabPage tabFolders;
        private System.Windows.Forms.TabPage tabWelcome;
        private System.Windows.Forms.TabPage tabAbout;
        private System.Windows.Forms.GroupBox groupSyncMode;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonAction1;
        private System.Windows.Forms.Button buttonAction2;
        private System.Windows.Forms.Label labelHint1;
        private System.Windows.Forms.GroupBox groupFrequency;
        private System.Windows.Forms.RadioButton radioFrequencyDaily;
        private System.Windows.Forms.RadioButton radioFrequencyWeekly;
        private System.Windows.Forms.RadioButton radioFrequencyMonthly;
        private System.Windows.Forms.GroupBox groupCredentials;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.MaskedTextBox maskedPassword;
        private System.Windows.Forms.TextBox textUsername;
        private System.Windows.Forms.TextBox textServer;
        private System.Windows.Forms.TextBox textPort;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.LinkLabel linkHelp;
        private System.Windows.Forms.Label labelNote;
        private System.Windows.Forms.GroupBox groupOfflineMode;
        private System.Windows.Forms.RadioButton radioOfflineOn;
        private System.Windows.Forms.RadioButton radioOfflineOff;
        private System.Windows.Forms.GroupBox groupNotifications;
        private System.Windows.Forms.CheckBox checkNotifyEnabled;
        private System.Windows.Forms.GroupBox groupLogging;
        private System.Windows.Forms.RadioButton radioLogDetailed;
        private System.Windows.Forms.RadioButton radioLogSimple;
        private System.Windows.Forms.CheckBox checkLogVerbose;
        private System.Windows.Forms.CheckBox checkLogTrace;
        private System.Windows.Forms.CheckBox checkLogWarnings;
        private System.Windows.Forms.GroupBox groupBypass;
        private System.Windows.Forms.CheckBox checkBypassNote;
        private System.Windows.Forms.GroupBox groupFileCache;
        private System.Windows.Forms.GroupBox groupAdvanced;
        private System.Windows.Forms.Label labelAdvancedNote;
        private System.Windows.Forms.Button buttonResetSettings;
        private System.Windows.Forms.GroupBox groupSearchPath;
        private System.Windows.Forms.Button buttonBrowsePath;
        private System.Windows.Forms.TextBox textSearchPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowser;
        private System.Windows.Forms.LinkLabel linkOpenEventLog;
        /// <summary>
        /// Items are compared as strings: LoadSettingsIntoControls and OnSameTimeWindowChanged both
        /// select by the number's ToString(). The handler keeps the stored value between 10 and
        /// 300, falling back to 60.
        /// </summary>
        private System.Windows.Forms.ComboBox comboSameTimeWindow;
        private System.Windows.Forms.Label labelSameTimeWindow;
        private System.Windows.Forms.TabPage tabLogs;
        private System.Windows.Forms.LinkLabel linkOpenLog;
        private System.Windows.Forms.Label labelLogPath;
        private System.Windows.Forms.MaskedTextBox maskedLogLimit;
        private System.Windows.Forms.LinkLabel linkSecondary;
        /// <summary>
        /// The MD5 setting is loaded into and read from checkCheckMd52, not this checkbox.
        /// </summary>
        private System.Windows.Forms.CheckBox checkCheckMd5;
        private System.Windows.Forms.TextBox textLogFolder;
        private System.Windows.Forms.Label labelMisc;
        private System.Windows.Forms.GroupBox groupStartup;
        private System.Windows.Forms.CheckBox checkStartWithWindows;
        private System.Windows.Forms.CheckBox checkLogErrors;
        private System.Windows.Forms.CheckBox checkLogEvents;
        private System.Windows.Forms.GroupBox groupDebug;
        private System.Windows.Forms.Label labelDebug;
        private System.Windows.Forms.Button buttonDebugA;
        internal System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonDebugB;
        private System.Windows.Forms.Button buttonDebugC;
        private System.Windows.Forms.Label labelDebugB;
        private System.Windows.Forms.CheckBox checkDebugA;
        private System.Windows.Forms.GroupBox groupDebugOptions;
        private System.Windows.Forms.CheckBox checkDebugB;
        private System.Windows.Forms.CheckBox checkDebugC;
        private System.Windows.Forms.CheckBox checkDebugD;
        private System.Windows.Forms.CheckBox checkDebugE;
        private System.Windows.Forms.CheckBox checkDebugF;
        private System.Windows.Forms.Label labelDebugC;
        private System.Windows.Forms.GroupBox groupDebugOutput;
        private System.Windows.Forms.ComboBox comboDebugLevel;
        private System.Windows.Forms.CheckBox checkDebugG;
        private System.Windows.Forms.Label labelDebugD;
        private System.Windows.Forms.Label labelDebugE;
        private System.Windows.Forms.GroupBox groupDebugSub;
        private System.Windows.Forms.Label labelDebugF;
        private System.Windows.Forms.Label labelDebugG;
        private System.Windows.Forms.ComboBox comboDebugMode;
        private System.Windows.Forms.Label labelDebugH;
        private System.Windows.Forms.Label labelDebugI;
        private System.Windows.Forms.GroupBox groupDebugSub2;
        private System.Windows.Forms.CheckBox checkDebugH;
        private System.Windows.Forms.Label labelDebugJ;
        private System.Windows.Forms.RadioButton radioDebugA;
        private System.Windows.Forms.RadioButton radioDebugB;
        private System.Windows.Forms.CheckBox checkDebugI;
        private System.Windows.Forms.TabPage tabSyncOptions;
        private System.Windows.Forms.Label labelSyncOptions;
        private System.Windows.Forms.GroupBox groupSyncOptions;
        private System.Windows.Forms.CheckBox checkSyncOptA;
        private System.Windows.Forms.CheckBox checkSyncOptB;
        private System.Windows.Forms.CheckBox checkSyncOptC;
        private System.Windows.Forms.CheckBox checkBypassGoogleBug;
        private System.Windows.Forms.Button buttonSyncNow;
        private System.Windows.Forms.Button buttonSyncCancel;
        private System.Windows.Forms.DateTimePicker dateLastSync;
        private System.Windows.Forms.GroupBox groupSyncInterval;
        private System.Windows.Forms.RadioButton radioIntervalA;
        private System.Windows.Forms.RadioButton radioIntervalB;
        private System.Windows.Forms.RadioButton radioIntervalC;
        private System.Windows.Forms.RadioButton radioIntervalD;
        private System.Windows.Forms.CheckBox checkSyncOnStart;
        private System.Windows.Forms.CheckBox checkSyncOnResume;
        private System.Windows.Forms.GroupBox groupSyncDetails;
        private System.Windows.Forms.LinkLabel linkSyncDetails;
        private System.Windows.Forms.CheckBox checkSyncKeepOld;
        private System.Windows.Forms.CheckBox checkSyncSkipHidden;
        private System.Windows.Forms.TabPage tabSyncHistory;
        private System.Windows.Forms.CheckBox checkHistoryA;
        private System.Windows.Forms.CheckBox checkHistoryB;
        private System.Windows.Forms.Label labelHistory;
        private System.Windows.Forms.GroupBox groupHistory;
        private System.Windows.Forms.Button buttonHistoryClear;
        private System.Windows.Forms.TextBox textHistoryFilter;
        private System.Windows.Forms.GroupBox groupHistoryA;
        private System.Windows.Forms.GroupBox groupHistoryB;
        private System.Windows.Forms.MaskedTextBox maskedHistoryLimit;
        private System.Windows.Forms.Label labelHistoryLimit;
        private System.Windows.Forms.CheckBox checkHistoryC;
        private System.Windows.Forms.PictureBox pictureIconA;
        private System.Windows.Forms.PictureBox pictureIconB;
        private System.Windows.Forms.PictureBox pictureIconC;
        private System.Windows.Forms.PictureBox pictureIconD;
        private System.Windows.Forms.PictureBox pictureIconE;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.Button buttonIconRefresh;
        private System.Windows.Forms.CheckBox checkIconEnable;
        private System.Windows.Forms.GroupBox groupIcons;
        private System.Windows.Forms.Button buttonIconA;
        private System.Windows.Forms.Label labelIcon;
        private System.Windows.Forms.Button buttonIconB;
        private System.Windows.Forms.Button buttonIconC;
        private System.Windows.Forms.Label labelIconB;
        private System.Windows.Forms.Button buttonIconD;
        private System.Windows.Forms.Label labelIconC;
        private System.Windows.Forms.CheckBox checkIconOption;
        private System.Windows.Forms.GroupBox groupIconOptions;
        private System.Windows.Forms.PictureBox pictureIconF;
        private System.Windows.Forms.Button buttonIconE;
        private System.Windows.Forms.Label labelIconD;
        private System.Windows.Forms.GroupBox groupIconExtra;
        private System.Windows.Forms.Button buttonIconF;
        private System.Windows.Forms.Label labelIconE;
        private System.Windows.Forms.GroupBox groupIconOther;
        private System.Windows.Forms.PictureBox pictureIconG;
        private System.Windows.Forms.Label labelIconF;
        private System.Windows.Forms.Button buttonIconG;
        private System.Windows.Forms.Button buttonIconH;
        private System.Windows.Forms.Label labelIconG;
        private System.Windows.Forms.PictureBox pictureIconH;
        private System.Windows.Forms.Button buttonIconI;
        private System.Windows.Forms.Label labelIconH;
        private System.Windows.Forms.ToolTip toolTipHelp;
        private System.Windows.Forms.CheckBox checkIconOptA;
        private System.Windows.Forms.PictureBox pictureIconI;
        private System.Windows.Forms.CheckBox checkIconOptB;
        private System.Windows.Forms.CheckBox checkIconOptC;
        private System.Windows.Forms.Label labelIconI;
        private System.Windows.Forms.CheckBox checkIconOptD;
        private System.Windows.Forms.CheckBox checkIconOptE;
        private System.Windows.Forms.CheckBox checkIconOptF;
        private System.Windows.Forms.GroupBox groupIconSize;
        private System.Windows.Forms.Label labelIconSize;
        private System.Windows.Forms.TextBox textIconSize;
        private System.Windows.Forms.RadioButton radioIconSizeA;
        private System.Windows.Forms.RadioButton radioIconSizeB;
        private System.Windows.Forms.CheckBox checkShowWarnings;
        private System.Windows.Forms.CheckBox checkPrimary;
        private System.Windows.Forms.Button buttonSyncAdvanced;
        private System.Windows.Forms.TabPage tabAdvanced;
        private System.Windows.Forms.Label labelAdvancedA;
        private System.Windows.Forms.GroupBox groupAdvancedA;
        private System.Windows.Forms.TextBox textAdvancedA;
        private System.Windows.Forms.Label labelAdvancedB;
        private System.Windows.Forms.TextBox textAdvancedB;
        private System.Windows.Forms.Label labelAdvancedC;
        private System.Windows.Forms.TextBox textAdvancedC;
        private System.Windows.Forms.Label labelAdvancedD;
        private System.Windows.Forms.DateTimePicker dateFrom;
        private System.Windows.Forms.DateTimePicker dateTo;
        private System.Windows.Forms.CheckBox checkAdvancedA;
        private System.Windows.Forms.CheckBox checkAdvancedB;
        private System.Windows.Forms.GroupBox groupAdvancedB;
        private System.Windows.Forms.GroupBox groupAdvancedC;
        private System.Windows.Forms.CheckBox checkAdvancedC;
        private System.Windows.Forms.CheckBox checkAdvancedD;
        private System.Windows.Forms.NumericUpDown numericAdvancedA;
        private System.Windows.Forms.CheckBox checkAdvancedE;
        private System.Windows.Forms.Label labelAdvancedE;
        private System.Windows.Forms.NumericUpDown numericAdvancedB;
        private System.Windows.Forms.Label labelAdvancedF;
        private System.Windows.Forms.NumericUpDown numericAdvancedC;
        private System.Windows.Forms.Label labelAdvancedG;
        private System.Windows.Forms.CheckBox checkAdvancedF;
        private System.Windows.Forms.TextBox patternTextBox;
        private System.Windows.Forms.Button buttonAdvancedB;
        /// <summary>
        /// The checkbox that LoadSettingsIntoControls fills and OnCheckMd5Changed reads for
        /// DoCheckMD5AfterDownloading.
        /// </summary>
        private System.Windows.Forms.CheckBox checkCheckMd52;
        private System.Windows.Forms.CheckBox checkAdvancedH;
        private System.Windows.Forms.CheckBox checkAdvancedI;
        private System.Windows.Forms.PictureBox pictureAdvanced;
        private System.Windows.Forms.CheckBox checkAdvancedJ;

        string placeholderPassword = "blankpass";
        string lastPassword = "";

        /// <summary>
        /// InitializeComponent must run first so the control fields exist. Then the main form is
        /// stored and its InitFromStart is called, so that call runs each time a settings window is
        /// constructed.
        /// </summary>
        public AccountSettingsForm(MainForm mainForm)
        {
            InitializeComponent();
            appEngine = mainForm;
            appEngine.InitFromStart();
        }

        /// <summary>
        /// Removes every page from the tab control and adds back only the welcome page, so the
        /// window shows that single tab. The removed pages are still referenced by their fields and
        /// are not disposed here.
        /// </summary>
        internal void ShowSetupTab()
        {
            isSetupMode = true;
            mainTabs.TabPages.Clear();
            mainTabs.TabPages.Add(tabWelcome);
        }

        /// <summary>
        /// BringToFront only changes the page's z-order among its siblings. It does not set
        /// mainTabs.SelectedIndex or SelectedTab.
        /// </summary>
        internal void ShowSyncOptions()
        {
            isAdvancedShown = true;
            tabSyncOptions.BringToFront();
        }

        private void OnSettingsPageLoad(object sender, EventArgs e)
        {

        }

        private void OnSyncPageLoad(object sender, EventArgs e)
        {

        }

        private void OnPanelPaint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to a form or control event. It
        /// copies six values from the settings into controls. If the change handlers are wired to
        /// these controls, each assignment fires them and writes the same value back into the
        /// settings.
        /// </summary>
        void LoadSettingsIntoControls(object sender, EventArgs e)
        {
            checkLogEvents.Checked = appEngine.Settings.LogEventsToFile;
            checkLogErrors.Checked = appEngine.Settings.LogErrorsToFile;

            // SameTimeWindow is an int, and the combo is matched by its text. For example, a
            // stored 60 selects the item "60".
            comboSameTimeWindow.SelectedItem = appEngine.Settings.SameTimeWindow.ToString();
            // If OnBypassGoogleBugChanged is attached to this checkbox, loading a stored false
            // over a checked box fires it and shows its warning dialog.
            checkBypassGoogleBug.Checked = appEngine.Settings.ByPassGoogleDocListIncompleteBug;

            checkShowWarnings.Checked = appEngine.Settings.ShowWarnings;
            checkCheckMd52.Checked = appEngine.Settings.DoCheckMD5AfterDownloading;
        }

        /// <summary>
        /// Writes the checkbox state into the settings immediately; nothing is saved to disk here.
        /// </summary>
        private void OnCheckMd5Changed(object sender, EventArgs e)
        {
            appEngine.Settings.DoCheckMD5AfterDownloading = checkCheckMd52.Checked;
        }

        /// <summary>
        /// Reads the selected item, forces it into the 10..300 range, stores it and reselects the
        /// normalized text.
        /// </summary>
        private void OnSameTimeWindowChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 on a null selection returns 0, which the range check below turns
            // into 60. A non-numeric item throws and falls back to 60 in the catch.
            int time;
            try
            {
                time = Convert.ToInt32(comboSameTimeWindow.SelectedItem);
            }
            catch
            {
                time = 60;
            }

            // Both bounds are inclusive. For example, "5" becomes 60, "300" is kept, and "301"
            // becomes 60.
            if (time > 300 || time < 10)
                time = 60;

            appEngine.Settings.SameTimeWindow = time;
            // Writes the normalized value back, so an out-of-range choice shows as "60". If this
            // handler is attached to the combo's selection event, the reassignment fires it once
            // more; that pass computes the same value, which stops the repeat.
            comboSameTimeWindow.SelectedItem = time.ToString();

            // Repaints any invalidated parts of the form at once instead of waiting for the
            // message loop.
            this.Update();
        }

        /// <summary>
        /// Asks for confirmation, resets and saves settings, then optionally clears caches and
        /// shows the folders page. Answering No at the first prompt leaves everything untouched.
        /// </summary>
        private void OnResetSettingsClicked(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to reset settings back to their default values?"
                + "\r\nNo files will be deleted, but some may be re-downloaded on the next sync."
                + "\r\nOnly your username and password will not be reset.",
                                            "Reset Program Settings?",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                            == System.Windows.Forms.DialogResult.No)
                return;

            // Defaults are applied and saved before anything else, so the saved settings are
            // already reset even if a later step throws.
            appEngine.Settings.SetInitialBaseSettings();
            appEngine.SaveSettings();
            // Cleared after the reset so the Drive object no longer treats the account as hashed.
            appEngine.Drive.acctHashed = false;

            // Rebuilds the file lists from the settings that were just reset.
            appEngine.RefreshFileLists();
            this.Update();

            if (MessageBox.Show("Do you also want to reset the synchronization caches?", "Clear file cache?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // These file names are read after SetInitialBaseSettings, so they are the values
                // the reset produced.
                appEngine.RecycleFile(appEngine.Settings.SyncConfigFileName);
                appEngine.RecycleFile(appEngine.Settings.SyncConfigFileName1);
            }

            // The dialog result is not used; the dialog only informs.
            DialogResult dr = MessageBox.Show("Your settings have been set back their default values.\r\nYou may wish to set your Google Docs data folder now.\r\nOnly your username and password have not been reset.", "Settings have been reset", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Selects tab index 2 and fills textSearchPath and textHistoryFilter from SearchPath1,
            // so both show the path the reset left in place.
            tabFolders.BringToFront();
            mainTabs.SelectedIndex = 2;
            textSearchPath.Text = appEngine.Settings.SearchPath1;
            textHistoryFilter.Text = textSearchPath.Text;
            tabFolders.Show();
            mainTabs.Update();
            this.Update();
        }

        /// <summary>
        /// The same cache prompt as in the reset path, but standalone. It recycles the two sync
        /// files only on Yes, and does not save settings or refresh file lists.
        /// </summary>
        private void OnClearCacheClicked(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you want to reset the synchronization caches?", "Clear file cache?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                appEngine.RecycleFile(appEngine.Settings.SyncConfigFileName);
                appEngine.RecycleFile(appEngine.Settings.SyncConfigFileName1);
            }
        }



        /// <summary>
        /// The new value is stored before the check below, so unchecking takes effect even though a
        /// warning follows. The warning has only an OK button, so the user cannot undo the change
        /// from it.
        /// </summary>
        private void OnBypassGoogleBugChanged(object sender, EventArgs e)
        {
            appEngine.Settings.ByPassGoogleDocListIncompleteBug = checkBypassGoogleBug.Checked;
            // The warning appears only when the option is turned off; turning it on shows nothing.
            if (!appEngine.Settings.ByPassGoogleDocListIncompleteBug)
            {
                DialogResult dr = MessageBox.Show("This option bypasses May and October 2011 Google server errors. When it is enabled, random file duplication and deletions are prevented, but syncs are slower. " +
                    "\r\nDisabling it is not recommended until Google fixes the errors.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }



        /// <summary>
        /// Writes the checkbox state into LogEventsToFile at once.
        /// </summary>
        private void OnLogEventsChanged(object sender, EventArgs e)
        {
            appEngine.Settings.LogEventsToFile = checkLogEvents.Checked;
        }

        /// <summary>
        /// Opens the event log file named in the settings with Notepad. The path is passed as
        /// Notepad's argument exactly as stored.
        /// </summary>
        private void OnOpenEventLogClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("notepad.exe", appEngine.Settings.EventFileName);
        }

        /// <summary>
        /// Shows or hides checkLogEvents and buttonDebugC together. It does not change any setting,
        /// so a hidden checkbox keeps its stored value.
        /// </summary>
        internal void SetOfflineControlsVisible(bool checkvalue)
        {
            checkLogEvents.Visible = checkvalue;
            buttonDebugC.Visible = checkvalue;
        }
    }
}
