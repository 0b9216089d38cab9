using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace PelmeTro
{
	public partial class AccountSettingsForm : Form
	{
		private void cbOfficeSuiteDefault_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.DefaultOfficeSuite = checkEventError.Checked;
			AppController.SaveConfigFile();
		}

		private void cbPdfSuiteDefault_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.DefaultPdfViewer = checkEventEnd.Checked;
			AppController.SaveConfigFile();
		}

		private void cbFileExplorerRightClick_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.RightClickInExplorer = checkEventInfo.Checked;
			AppController.InstallShellExtension();
		}

		private void cbMakeDesktopIcon_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.CreateDesktopShortCut = checkEventStart.Checked;
			AppController.CreateShortcut(AppController.Config.SearchPath1);
		}

		private void cbHotkeyShow_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.RegisterHotkey = checkNotifyEnabled.Checked;
			AppController.RegisterHotKey();
		}

		private void cbAskBeforeProgramUpdate_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.AskBeforeProgramUpdate = checkNotifySound.Checked;
		}

		private void cbAllowConcGoogClient_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.AllowConcurrentGoogleClient = checkCleanupTemp.Checked;
		}

		private void cbAppMergeFiles_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.AppMergeFiles = checkEventsEnabled.Checked;
		}

		private void cbDontShowStatFormDblClick_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox is worded as "don't show", so its state is stored inverted;
			// UpdateFields inverts it back when loading.
			AppController.Config.ShowStatFormOnDblClick = !checkAutoLogin.Checked;
		}

		private void cbDontSHowNewFilePopups_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.ShowNewFilePopups = checkNetworkOne.Checked;
		}

		private void EditSettingsForm_Shown(object sender, EventArgs e)
		{
			UpdateFields();
		}

		private void UpdateFields()
		{
			checkEventDebug.Checked = AppController.Config.StartWithWindows;
			checkEventInfo.Checked = AppController.Config.RightClickInExplorer;
			checkProxyEnabled.Checked = AppController.Config.EnableSharing;
			checkEventError.Checked = AppController.Config.DefaultOfficeSuite;
			checkEventEnd.Checked = AppController.Config.DefaultPdfViewer;
			checkNotifyEnabled.Checked = AppController.Config.RegisterHotkey;
			// HotKeyValue is shown as a character code, so a value of 83 makes the label read
			// "Ctrl+Alt+S".
			checkNotifyEnabled.Text = "Pop up Pelmetro with a hotkey (Ctrl+Alt+" + Convert.ToChar(AppController.Config.HotKeyValue) + ")";
			checkNotifySound.Checked = AppController.Config.AskBeforeProgramUpdate;
			checkEventsEnabled.Checked = AppController.Config.AppMergeFiles;
			checkLogDebug.Checked = AppController.Config.ShowWordRevisions;
			checkEventStart.Checked = AppController.Config.CreateDesktopShortCut;
			checkAutoLogin.Checked = !AppController.Config.ShowStatFormOnDblClick;
			checkNetworkOne.Checked = AppController.Config.ShowNewFilePopups;
			checkCleanupTemp.Checked = AppController.Config.AllowConcurrentGoogleClient;
			Update();
		}

		private void cbShowWordRevisions_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.ShowWordRevisions = checkLogDebug.Checked;
		}

		private void btnBrowseModDocRoot_Click(object sender, EventArgs e)
		{
			// Assigning Checked raises CheckedChanged only when the value actually differs, so
			// loading these fields writes config back (and may map or dismount the drive) only on
			// a real change.
			textSearchPath.Text = AppController.Config.SearchPath1;
			textBackupPath.Text = textSearchPath.Text;
			checkFilterEnabled.Checked = AppController.Config.MapDrive;
			checkNetworkFive.Checked = AppController.Config.RightClickFolderMakesLink;
			checkNetworkSix.Checked = AppController.Config.DownloadGHiddenRootFolders;
			checkSearchRecursive.Checked = AppController.Config.MakeSDSpecificFolders;
			UpdateMapDriveControls();
		}

		private void UpdateMapDriveControls()
		{
			if (AppController.Config.MapDrive)
			{
				comboFilter.Enabled = true;
				// The list is rebuilt from scratch each time. If there is no drive mapper, the
				// combo stays enabled but empty.
				comboFilter.Items.Clear();
				if (AppController.mappedDrives == null)
				{
					return;
				}
				if (!string.IsNullOrEmpty(AppController.mappedDrives.UNCserverName))
				{
					comboFilter.Items.Add(AppController.mappedDrives.UNCserverName);
				}
				AppController.mappedDrives.GetAllAssignedDriveLetters();
				foreach (string allAssignedDriveLetter in AppController.mappedDrives.AllAssignedDriveLetters)
				{
					comboFilter.Items.Add(allAssignedDriveLetter);
				}
				// Only a letter already in the rebuilt list is selected. Because the list was just
				// cleared, this assignment always changes the index and so raises
				// cmbDriveLetter_SelectedIndexChanged, which maps the drive.
				int num = comboFilter.Items.IndexOf(AppController.Config.MapDriveLetter);
				if (num != -1)
				{
					comboFilter.SelectedIndex = num;
					comboFilter.Show();
				}
			}
			else
			{
				comboFilter.Enabled = false;
				comboFilter.Items.Clear();
			}
		}

		private void cbMapDrive_CheckedChanged(object sender, EventArgs e)
		{
			// Config must be set before UpdateMapDriveControls, which branches on Config.MapDrive.
			AppController.Config.MapDrive = checkFilterEnabled.Checked;
			UpdateMapDriveControls();
			AppController.MapOrDismountDrive(AppController.Config.MapDrive);
		}

		private void cbRightClickMakesLink_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.RightClickFolderMakesLink = checkNetworkFive.Checked;
		}

		private void cbDnldHiddenRootFolders_CheckedChanged(object sender, EventArgs e)
		{
			AppController.Config.DownloadGHiddenRootFolders = checkNetworkSix.Checked;
		}

		private void cbSDSpecificFolders_CheckedChanged(object sender, EventArgs e)
		{
			bool made = checkSearchRecursive.Checked;
			AppController.Config.SetMakeSDSpecificFolders(made);
		}

		private void cmbDriveLetter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores the empty selection that follows Items.Clear or an empty entry.
			if (comboFilter.SelectedItem != null && !string.IsNullOrEmpty(comboFilter.SelectedItem.ToString()))
			{
				AppController.Config.MapDriveLetter = comboFilter.SelectedItem.ToString();
				bool num = AppController.MapOrDismountDrive(true);
			}
		}

		private void btnBrowseModDocRoot_Click_1(object sender, EventArgs e)
		{
			if (AppController.Config.PortableVersion)
			{
				// The warning only informs; the folder browser opens whatever the user clicks.
				DialogResult dialogResult = MessageBox.Show("You are running the portable version of Pelmetro. \r\nIt is not recomended that you change this setting, if you do, be careful. \r\nOther PCs will have different drive letter assignments, and your data folder may not be accessible. If you choose a drive folder that is not on this USB stick, then this data will not be stored on the USB stick. The default setting here is safest.\r\nRun Pelmetro with the -OwnSyncPath switch to force your changes", "Portable folders warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			ShowAndCheckFolderBrowser(textSearchPath.Text);
		}

		private void ShowAndCheckFolderBrowser(string strStartPath)
		{
			// Only an explicit No cancels the change.
			if (MessageBox.Show("If you change this main folder, then your next sync may take some time, depending on your network speed and the number of documents to sync.\r\nRather use 'Selective sync' to add or remove other folders.\r\nDo you want to change your main local Pelmetro Google Docs folder?", "Change Sync Folder?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
			{
				isLoading = true;
				folderBrowser.SelectedPath = strStartPath;
				DialogResult dialogResult = folderBrowser.ShowDialog();
				// A cancelled dialog or a disallowed folder leaves every field and setting
				// unchanged.
				if (dialogResult != DialogResult.OK || !AppController.IsSyncFolderAllowed(folderBrowser.SelectedPath))
				{
					return;
				}
				string tB_SearchPath = "";
				// The stored path always ends with a backslash: "D:\Docs" becomes "D:\Docs\",
				// while a root such as "D:\" is kept as is.
				if (!folderBrowser.SelectedPath.EndsWith("\\"))
				{
					tB_SearchPath = folderBrowser.SelectedPath + "\\";
					textSearchPath.Text = folderBrowser.SelectedPath + "\\";
					textBackupPath.Text = folderBrowser.SelectedPath + "\\";
				}
				else
				{
					tB_SearchPath = folderBrowser.SelectedPath;
					textSearchPath.Text = tB_SearchPath;
					textBackupPath.Text = tB_SearchPath;
				}
				if (AppController.Config.IsPathValid(tB_SearchPath))
				{
					// SearchPath1 is assigned first so the shortcut below is created for the new
					// folder.
					AppController.Config.SearchPath1 = tB_SearchPath;
					AppController.Config.CheckLocalExclusionFile(tB_SearchPath);
					AppController.CreateShortcut(AppController.Config.SearchPath1);
					AppController.MapOrDismountDrive(AppController.Config.MapDrive);
				}
				else
				{
					DialogResult dialogResult2 = MessageBox.Show("The path you entered: \r\n" + tB_SearchPath + "\r\nIs not a valid path, or you do not have permission to access it, or it is on an unmapped network drive.\r\nPlease enter or select a valid path.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		internal void ShowOnPage()
		{
			Show();
			pageLogs.Show();
			pageLogs.BringToFront();
			mainTabs.Update();
			Update();
		}

		private void linkGdocsFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string text = "https://docs.google.com";
			AppController.OpenWebbrowser(text);
		}

		private void PopulateAccountComboBox()
		{
			List<string> list = AppController.Config.UserAccountList();
			comboScheduleDay.Items.Clear();
			if (list.Count > 1)
			{
				list.Sort();
			}
			if (list.Count <= 0)
			{
				return;
			}
			foreach (string item in list)
			{
				// Only names containing both '.' and '@' are offered.
				if (item.Contains(".") & item.Contains("@"))
				{
					int num = comboScheduleDay.Items.Add(item);
				}
			}
			comboScheduleDay.SelectedItem = textLogPath.Text;
		}

		private void btnClearCurrentAccount_Click(object sender, LinkLabelLinkClickedEventArgs e)
		{
			AppController.CallClearAccountForm();
		}

		private void tbUserName_Enter(object sender, EventArgs e)
		{
			ShowUsername();
		}

		private void ShowUsername()
		{
			textLogPath.Text = AppController.Config.GUserName;
			if (!isInitialized)
			{
				// Captures the username as it was before any edit, and only until the first
				// accepted change; CheckChangesAccountState compares against it.
				pendingMessage = textLogPath.Text;
			}
			// The password box shows the placeholder rather than the stored password, and
			// ApplyAccountInfo treats any other text as a new password. The placeholder is
			// therefore switched so it never equals the stored password.
			if (AppController.GetStoredPassword() == defaultPassword)
			{
				defaultPassword = "blank_dupe";
			}
			maskedLogLimit.Text = defaultPassword;
			checkLogEnabled.Checked = AppController.Config.UserHasPremierAcct;
			AppController.gClientSettings.GoogAcctVerifiedOK = false;
			isFirstRun = true;
			// Enter no longer triggers a button while the user is typing credentials;
			// ApplyAccountInfo restores it.
			base.AcceptButton = null;
			PopulateAccountComboBox();
			UpdateAccountInfoText();
			if (AppController.Config.UseOAuth)
			{
				textLogPath.Enabled = false;
				maskedLogLimit.Enabled = false;
				// The flag is raised only while checkNetworkFour is set in code, so that
				// assignment can be told apart from a user click.
				isLoaded = true;
				checkNetworkFour.Checked = true;
				isLoaded = false;
				return;
			}
			textLogPath.Enabled = true;
			maskedLogLimit.Enabled = true;
			isLoaded = true;
			checkNetworkFour.Checked = false;
			isLoaded = false;
		}

		private void UpdateAccountInfoText()
		{
			labelEvents.Text = GetAccountInfoText();
		}

		private string GetAccountInfoText()
		{
			string text;
			// The & operators do not short-circuit, so AccountInfo is dereferenced in every
			// condition and must never be null here.
			if (!AppController.Config.UseMay2011API & (AppController.gClientSettings.AccountInfoOK & AppController.gClientSettings.AccountInfo.DataOK))
			{
				if (AppController.gClientSettings.AccountInfo.ErpIsBusiness)
				{
					text = "This is a Google Apps for Business or Education (Premium) type account, " + AppController.GetAccountInfo();
				}
				else if (AppController.gClientSettings.AccountInfo.ErpIsFree)
				{
					text = "This is a limited (free) Google Apps type account, " + AppController.GetAccountInfo();
				}
				else
				{
					text = "This is a standard Google user type account, " + AppController.GetAccountInfo();
				}
			}
			else if (AppController.gClientSettings.AccountInfo.DataOK & AppController.Config.UseMay2011API)
			{
				text = AppController.GetAccountInfo();
			}
			else if (AppController.gClientSettings.AccountInfoOK & !AppController.gClientSettings.AccountInfo.DataOK)
			{
				text = "Logged in, but no account info from Google server";
			}
			else
			{
				text = "No account information available yet";
			}
			return text;
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			ApplyAccountInfo(textLogPath.Text, maskedLogLimit.Text);
		}

		private void ApplyAccountInfo(string strUserNameToVerify, string strPswdToVerify)
		{
			// OAuth accounts have no local password, so nothing is applied.
			if (AppController.Config.UseOAuth)
			{
				return;
			}
			base.AcceptButton = buttonBrowse;
			if (strPswdToVerify != defaultPassword)
			{
				AppController.Config.UseOAuth = false;
				// This question is asked only until the first accepted username change. Answering
				// No adopts the typed text as the placeholder, so a repeated Apply does not ask
				// again.
				if (!isInitialized && MessageBox.Show("Do you want to change the locally stored Google password?", "Change local password", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					defaultPassword = strPswdToVerify;
				}
				else if (AppController.ChangePasswordInConfigFile(strUserNameToVerify, strPswdToVerify))
				{
					AppController.LogIt("password changed successfully");
					// Marks cached account info as stale after the password changes.
					AppController.gClientSettings.AccountInfoOK = false;
				}
				else
				{
					AppController.LogIt("password not changed successfully");
				}
			}
			else
			{
				AppController.LogIt("password not changed");
			}
		}

		private void cbPremierAcct_CheckedChanged(object sender, EventArgs e)
		{
			CheckChangesAccountState();
		}

		private void CheckChangesAccountState()
		{
			// The premier flag is saved for the current user before any username change is
			// handled.
			AppController.Config.SetPremierAcctForUser(checkLogEnabled.Checked);
			if (textLogPath.Text != pendingMessage)
			{
				isInitialized = true;
				if (!isSyncEnabled)
				{
					maskedLogLimit.Text = "";
				}
				// This assignment can re-raise this handler. The nested pass reads back the same
				// flag, so no further event fires.
				checkLogEnabled.Checked = AppController.GetPremierAcctFlagByUsername(textLogPath.Text);
				AppController.Config.CheckExistingToken(pendingMessage);
				AppController.Config.GUserName = pendingMessage;
			}
		}
	}
}
