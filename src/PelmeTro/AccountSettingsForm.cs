/*
 * A settings dialog that reads options from the main form's Settings object into its controls and
 * writes each change straight back as the user edits, with no separate save step in this code. The
 * constructor stops the main form's Google Docs poll timer as soon as the dialog is created. The
 * reset handler runs a fixed sequence on the main form: reset the settings, refresh them, refill
 * registry values, then mark the Google session logged out. It then optionally recycles both sync
 * config files and switches to the setup tab. Callers can narrow the dialog to a single tab or
 * jump to the advanced page before showing it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;

namespace WindowsFormsApplication1
{
	public partial class SettingsForm : Form
	{
		/// <summary>
		/// The main form that every handler works through for Settings, GDocs, Recycle and the
		/// refresh calls; it is assigned once in the constructor.
		/// </summary>
		Form1 controller;

		/// <summary>
		/// Of these flags, the code here sets only isRestricted (in ShowOnlyProxyTab) and
		/// isAdvancedShown (in ShowAdvancedPage).
		/// </summary>
		bool isInitialized, isLoading, isFirstRun, isRestricted, isAdvancedShown, isDirty, isSyncEnabled, isLoaded;

		IContainer components;
		TabControl mainTabs;
		TabPage pageAccount;
		TabPage pageSync;
		TabPage pageSetup;
		TabPage pageRestricted;
		TabPage pageAbout;
		GroupBox groupSyncMode;
		Button buttonBrowse;
		Button buttonSave;
		Button buttonTest;
		Label labelStatus;
		GroupBox groupSyncFrequency;
		RadioButton radioFrequencyFast;
		RadioButton radioFrequencyNormal;
		RadioButton radioFrequencySlow;
		GroupBox groupLogin;
		Label labelUsername;
		Label labelPassword;
		Label labelServer;
		MaskedTextBox maskedPassword;
		TextBox textUsername;
		TextBox textServer;
		TextBox textPort;
		Label labelPort;
		LinkLabel linkHelp;
		Label labelHelp;
		GroupBox groupDataFolder;
		RadioButton radioDataLocal;
		RadioButton radioDataRemote;
		GroupBox groupOptions;
		CheckBox checkEnableAutoSync;
		GroupBox groupSyncDirection;
		RadioButton radioDirectionBoth;
		RadioButton radioDirectionOneWay;
		CheckBox checkLogEvents;
		CheckBox checkLogErrors;
		CheckBox checkOptionFour;
		GroupBox groupDebug;
		CheckBox checkVerbose;
		GroupBox groupMisc;
		GroupBox groupAdvanced;
		Label labelAdvancedNote;
		Button buttonAdvancedOk;
		GroupBox groupSearchPath;
		Button buttonBrowsePath;
		TextBox textSearchPath;
		FolderBrowserDialog folderBrowser;
		LinkLabel linkDocsFolder;
		ComboBox comboSyncWindow;
		Label labelSyncWindow;
		TabPage pageLogs;
		LinkLabel linkLogs;
		Label labelLogPath;
		MaskedTextBox maskedLogLimit;
		LinkLabel linkLogFile;
		CheckBox checkLogEnabled;
		TextBox textLogPath;
		Label labelLogNote;
		GroupBox groupLogOptions;
		CheckBox checkLogDebug;
		CheckBox checkLogErrorsToFile;
		CheckBox checkLogEventsToFile;
		GroupBox groupLogFile;
		Label labelLogSize;
		Button buttonLogClear;
		internal Label labUpdateStatus;
		Button buttonOpenLogs;
		Button buttonShowEvents;
		Label labelEvents;
		CheckBox checkEventsEnabled;
		GroupBox groupEvents;
		CheckBox checkEventStart;
		CheckBox checkEventEnd;
		CheckBox checkEventError;
		CheckBox checkEventInfo;
		CheckBox checkEventDebug;
		Label labelEventFilter;
		GroupBox groupFilter;
		ComboBox comboFilter;
		CheckBox checkFilterEnabled;
		Label labelFilterNote;
		Label labelFilterHint;
		GroupBox groupSchedule;
		Label labelScheduleStart;
		Label labelScheduleEnd;
		ComboBox comboScheduleDay;
		Label labelScheduleTime;
		Label labelScheduleNote;
		GroupBox groupNotify;
		CheckBox checkNotifyEnabled;
		Label labelNotifyNote;
		RadioButton radioNotifyEmail;
		RadioButton radioNotifyPopup;
		CheckBox checkNotifySound;
		TabPage pageAdvanced;
		Label labelAdvancedTitle;
		GroupBox groupAdvancedOptions;
		CheckBox checkOptionOne;
		CheckBox checkOptionTwo;
		CheckBox checkOptionThree;
		CheckBox checkBypassGoogleBug;
		Button buttonAdvancedApply;
		Button buttonAdvancedCancel;
		DateTimePicker pickerStartDate;
		GroupBox groupTimeMode;
		RadioButton radioTimeAuto;
		RadioButton radioTimeManual;
		RadioButton radioTimeUtc;
		RadioButton radioTimeLocal;
		CheckBox checkTimeSync;
		CheckBox checkTimeRetry;
		GroupBox groupProxy;
		LinkLabel linkProxy;
		CheckBox checkProxyEnabled;
		CheckBox checkProxyAuth;
		TabPage pageOptions;
		CheckBox checkCompressData;
		CheckBox checkEncryptData;
		Label labelEncryptNote;
		GroupBox groupEncryption;
		Button buttonGenerateKey;
		TextBox textBackupPath;
		GroupBox groupBackup;
		GroupBox groupRetention;
		MaskedTextBox maskedRetentionDays;
		Label labelRetentionDays;
		CheckBox checkRetentionEnabled;
		PictureBox pictureLogo;
		PictureBox pictureBanner;
		PictureBox pictureStatus;
		PictureBox pictureWarning;
		PictureBox pictureHelp;
		ImageList iconList;
		Button buttonReset;
		CheckBox checkAutoLogin;
		GroupBox groupAccountSecurity;
		Button buttonChangePassword;
		Label labelChangePassword;
		Button buttonCheckUpdates;
		Button buttonOpenFolder;
		Label labelFolderNote;
		Button buttonSyncNow;
		Label labelVersion;
		CheckBox checkStartWithWindows;
		GroupBox groupStartup;
		PictureBox pictureIcon;
		Button buttonExit;
		Label labelExitNote;
		GroupBox groupPaths;
		Button buttonPathBrowse;
		Label labelPathNote;
		GroupBox groupNetwork;
		PictureBox pictureNetwork;
		Label labelNetworkNote;
		Button buttonTestNetwork;
		Button buttonNetworkApply;
		Label labelNetworkStatus;
		PictureBox pictureNetworkStatus;
		Button buttonNetworkReset;
		Label labelNetworkHint;
		ToolTip tooltip;
		CheckBox checkNetworkOne;
		PictureBox pictureNetworkIcon;
		CheckBox checkNetworkTwo;
		CheckBox checkNetworkThree;
		Label labelNetworkTitle;
		CheckBox checkNetworkFour;
		CheckBox checkNetworkFive;
		CheckBox checkNetworkSix;
		GroupBox groupSearch;
		Label labelSearchPath;
		TextBox textSearchQuery;
		RadioButton radioSearchAll;
		RadioButton radioSearchRecent;
		CheckBox checkShowWarnings;
		CheckBox checkSearchRecursive;
		Button buttonSearchApply;
		TabPage pageSearch;
		Label labelSearchTitle;
		GroupBox groupSearchFilters;
		TextBox textFilterOne;
		Label labelFilterOne;
		TextBox textFilterTwo;
		Label labelFilterTwo;
		TextBox textFilterThree;
		Label labelFilterThree;
		DateTimePicker pickerFrom;
		DateTimePicker pickerTo;
		CheckBox checkIncludeHidden;
		CheckBox checkIncludeSystem;
		GroupBox groupDates;
		GroupBox groupLimits;
		CheckBox checkLimitOne;
		CheckBox checkLimitTwo;
		NumericUpDown numericMaxFiles;
		CheckBox checkLimitThree;
		Label labelMaxFiles;
		NumericUpDown numericMaxSize;
		Label labelMaxSize;
		NumericUpDown numericTimeout;
		Label labelTimeout;
		CheckBox checkRetryOnFail;
		TextBox patternTextBox;
		Button buttonRetry;
		CheckBox checkDownloadMd5;
		CheckBox checkUploadRetry;
		CheckBox checkCleanupTemp;
		PictureBox pictureTemp;
		CheckBox checkLastOption;
		
		string defaultPassword = "blankpass", pendingMessage = "";

		/// <summary>
		/// InitializeComponent must run first so the controls exist before any handler can fire.
		/// Nothing in this class restarts the poll timer once it is stopped here.
		/// </summary>
		public SettingsForm(Form1 mainForm)
		{
			InitializeComponent();

			controller = mainForm;

			controller.StopGDocsPollTimer();
		}

		/// <summary>
		/// Removes every tab page and adds back only pageRestricted, so after this call the dialog
		/// shows that single tab.
		/// </summary>
		internal void ShowOnlyProxyTab()
		{
			isRestricted = true;

			mainTabs.TabPages.Clear();

			mainTabs.TabPages.Add(pageRestricted);
		}

		/// <summary>
		/// Selecting pageAdvanced through SelectedTab is what makes it the visible tab.
		/// BringToFront only changes its z-order.
		/// </summary>
		internal void ShowAdvancedPage()
		{
			isAdvancedShown = true;

			pageAdvanced.BringToFront();
			mainTabs.SelectedTab = pageAdvanced;
		}

		private void OnFormLoad(Object sender, EventArgs e)
		{
		}

		private void OnTabChanged(Object sender, EventArgs e)
		{
		}

		private void OnPanelPaint(Object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// Copies six stored values into their controls: four checkboxes, the bypass checkbox and
		/// the sync-window combo. The combo is matched by the string form of SameTimeWindow, so its
		/// items must be strings.
		/// </summary>
		private void LoadLogOptions(Object sender, EventArgs e)
		{
			checkLogEventsToFile.Checked = controller.Settings.LogEventsToFile;
			checkLogErrorsToFile.Checked = controller.Settings.LogErrorsToFile;

			comboSyncWindow.SelectedItem = controller.Settings.SameTimeWindow.ToString();

			checkBypassGoogleBug.Checked = controller.Settings.ByPassGoogleDocListIncompleteBug;

			checkShowWarnings.Checked = controller.Settings.ShowWarnings;
			checkDownloadMd5.Checked = controller.Settings.DoCheckMD5AfterDownloading;
		}

		/// <summary>
		/// Writes through to the setting on every toggle, so the value takes effect without
		/// pressing a save button.
		/// </summary>
		private void OnMd5CheckChanged(Object sender, EventArgs e)
		{
			controller.Settings.DoCheckMD5AfterDownloading = checkDownloadMd5.Checked;
		}

		/// <summary>
		/// Keeps SameTimeWindow between 10 and 300, with 60 as the fallback. For example, "abc"
		/// throws and becomes 60, "500" is above 300 and becomes 60, and "30" stays 30.
		/// </summary>
		private void OnSyncWindowChanged(Object sender, EventArgs e)
		{
			int window;

			try
			{
				// Convert.ToInt32 returns 0 for a null item, which then fails the lower bound and
				// becomes 60.
				window = Convert.ToInt32(comboSyncWindow.SelectedItem);
			}
			catch
			{
				window = 60;
			}

			if (window > 300 | window < 10)
			{
				window = 60;
			}

			// The clamped value is stored first and then shown in the combo. Running this handler
			// again on the shown value leaves it unchanged, because that value is already in
			// range.
			controller.Settings.SameTimeWindow = window;
			comboSyncWindow.SelectedItem = window.ToString();

			Update();
		}

		private void OnResetSettingsClicked(Object sender, EventArgs e)
		{
			// Answering No returns before any setting, session or cache is touched.
			if (MessageBox.Show("Do you want to reset settings back to their default values?\r\nNo files will be deleted, but some may be re-downloaded on the next sync.\r\nOnly your username and password will not be reset.",
				"Reset Program Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// ResetToDefaults replaces the settings object, so UpdateSettings picks it up before
			// FillInRegistrySettings works from the reset values.
			controller.Settings.ResetToDefaults();
			controller.UpdateSettings();
			controller.FillInRegistrySettings();

			// Marks the Google session as logged out, so the next pass logs in again with the
			// reset settings.
			controller.GDocs.loggedIn = false;
			// Update repaints the dialog so it shows the reset values before the second question
			// appears.
			Update();

			// Clearing the caches is a separate choice. Declining it keeps both sync config files
			// while the settings stay reset.
			if (MessageBox.Show("Do you also want to reset the synchronization caches?", "Clear file cache?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				controller.Recycle(controller.Settings.SyncConfigFileName);
				controller.Recycle(controller.Settings.SyncConfigFileName1);
			}

			MessageBox.Show("Your settings have been set back their default values.\r\nYou may wish to set your Google Docs data folder now.\r\nOnly your username and password have not been reset.",
				"Settings have been reset", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

			pageSetup.BringToFront();

			// Picks the tab by position, so index 2 means the third page in the tab collection's
			// current order.
			mainTabs.SelectedIndex = 2;

			// Both path boxes take the reset SearchPath1 value, so the backup path box starts
			// equal to the search path.
			textSearchPath.Text = controller.Settings.SearchPath1;
			textBackupPath.Text = textSearchPath.Text;

			pageSetup.Show();
			mainTabs.Update();

			Update();
		}

		/// <summary>
		/// Runs the same two Recycle calls as the optional step in the reset handler, without
		/// resetting any settings.
		/// </summary>
		private void OnClearCacheClicked(Object sender, EventArgs e)
		{
			if (MessageBox.Show("Do you want to reset the synchronization caches?", "Clear file cache?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				controller.Recycle(controller.Settings.SyncConfigFileName);
				controller.Recycle(controller.Settings.SyncConfigFileName1);
			}
		}

		/// <summary>
		/// Stores the new value before warning. The warning shows only when the option is turned
		/// off; turning it on shows nothing.
		/// </summary>
		private void OnBypassBugChanged(Object sender, EventArgs e)
		{
			controller.Settings.ByPassGoogleDocListIncompleteBug = checkBypassGoogleBug.Checked;

			if (controller.Settings.ByPassGoogleDocListIncompleteBug == false)
			{
				MessageBox.Show("This option bypasses May and October 2011 Google server errors. When it is enabled, random file duplication and deletions are prevented, but syncs are slower. \r\nDisabling it is not recommended until Google fixes the errors.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Opens the event file named in the settings in Notepad, passing the file name as
		/// Notepad's argument.
		/// </summary>
		private void OnEventFileLinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("notepad.exe", controller.Settings.EventFileName);
		}

		/// <summary>
		/// Writes through immediately, like the MD5 checkbox handler.
		/// </summary>
		private void OnLogEventsChanged(Object sender, EventArgs e)
		{
			controller.Settings.LogEventsToFile = checkLogEventsToFile.Checked;
		}

		/// <summary>
		/// Shows or hides the event-logging checkbox and its button together, so neither one
		/// appears without the other.
		/// </summary>
		internal void ShowLogEvents(bool visible)
		{
			checkLogEventsToFile.Visible = visible;
			buttonShowEvents.Visible = visible;
		}
	}
}
