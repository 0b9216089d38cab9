/*
 * Settings-form event handlers that copy each option checkbox into controller.Settings and, for
 * some options, call a controller method at once to apply or save the change. UpdateFields and the
 * folder loader go the other way and fill the controls from Settings. UpdateMapDriveControls
 * rebuilds the drive-letter combo from VolumeUtils1. A new sync folder must pass a Yes/No prompt,
 * the folder browser, IsSelectedFolderLegal and TrySetSearchPath before it is stored. The account
 * handlers share the fields pendingMessage, isInitialized, defaultPassword and isLoaded to decide
 * whether a username or password was really changed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace WindowsFormsApplication1
{
	public partial class SettingsForm : Form
	{
		private void cbOfficeSuiteDefault_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.DefaultOfficeSuite = checkEventError.Checked;
			// Saves right away, after the property is set, so the saved data holds the new choice.
			// The property-only handlers further down do not save here.
			controller.Settings.DoSerialization();
		}

		private void cbPdfSuiteDefault_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.DefaultPdfViewer = checkEventEnd.Checked;
			controller.Settings.DoSerialization();
		}

		private void cbFileExplorerRightClick_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.RightClickInExplorer = checkEventInfo.Checked;
			// The property is set before this call, which takes no argument, so Settings already
			// holds the new choice when it runs.
			controller.SetRightClickKeys();
		}

		private void cbMakeDesktopIcon_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.CreateDesktopShortCut = checkEventStart.Checked;
			// The shortcut call gets the current search path as its argument.
			controller.CreateDeskTopShortCut(controller.Settings.SearchPath1);
		}

		private void cbHotkeyShow_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.RegisterHotkey = checkNotifyEnabled.Checked;
			controller.RegisterHotKey();
		}

		private void cbAskBeforeProgramUpdate_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.AskBeforeProgramUpdate = checkNotifySound.Checked;
		}

		private void cbAllowConcGoogClient_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.AllowConcurrentGoogleClient = checkCleanupTemp.Checked;
		}

		private void cbAppMergeFiles_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.AppMergeFiles = checkEventsEnabled.Checked;
		}

		private void cbDontShowStatFormDblClick_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox means "don't show", so its state is inverted here and again when
			// UpdateFields fills it.
			controller.Settings.ShowStatFormOnDblClick = !checkAutoLogin.Checked;
		}

		private void cbDontSHowNewFilePopups_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.ShowNewFilePopups = checkNetworkOne.Checked;
		}

		private void EditSettingsForm_Shown(object sender, EventArgs e)
		{
			// Fields are refilled each time the form is shown, so values changed since the last
			// showing appear.
			UpdateFields();
		}

		private void UpdateFields()
		{
			checkEventDebug.Checked = controller.Settings.StartWithWindows;
			checkEventInfo.Checked = controller.Settings.RightClickInExplorer;
			checkProxyEnabled.Checked = controller.Settings.EnableSharing;
			checkEventError.Checked = controller.Settings.DefaultOfficeSuite;
			checkEventEnd.Checked = controller.Settings.DefaultPdfViewer;
			checkNotifyEnabled.Checked = controller.Settings.RegisterHotkey;
			// Convert.ToChar turns the stored key value into its character. For example, a value
			// of 80 gives the label text ending in "Ctrl+Alt+P)".
			checkNotifyEnabled.Text = "Pop up Pelmetro with a hotkey (Ctrl+Alt+" + Convert.ToChar(controller.Settings.HotKeyValue) + ")";
			checkNotifySound.Checked = controller.Settings.AskBeforeProgramUpdate;
			checkEventsEnabled.Checked = controller.Settings.AppMergeFiles;
			checkLogDebug.Checked = controller.Settings.ShowWordRevisions;
			checkEventStart.Checked = controller.Settings.CreateDesktopShortCut;
			checkAutoLogin.Checked = !controller.Settings.ShowStatFormOnDblClick;
			checkNetworkOne.Checked = controller.Settings.ShowNewFilePopups;
			checkCleanupTemp.Checked = controller.Settings.AllowConcurrentGoogleClient;
			Update();
		}

		private void cbShowWordRevisions_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.ShowWordRevisions = checkLogDebug.Checked;
		}

		private void btnBrowseModDocRoot_Click(object sender, EventArgs e)
		{
			textSearchPath.Text = controller.Settings.SearchPath1;
			// Both path boxes show the same search path.
			textBackupPath.Text = textSearchPath.Text;
			// Setting Checked raises CheckedChanged when the value differs, so any attached
			// handler runs during this load.
			checkFilterEnabled.Checked = controller.Settings.MapDrive;
			checkNetworkFive.Checked = controller.Settings.RightClickFolderMakesLink;
			checkNetworkSix.Checked = controller.Settings.DownloadGHiddenRootFolders;
			checkSearchRecursive.Checked = controller.Settings.MakeSDSpecificFolders;
			UpdateMapDriveControls();
		}

		private void UpdateMapDriveControls()
		{
			// When mapping is on, the combo is enabled and rebuilt from an empty list each time.
			if (controller.Settings.MapDrive)
			{
				comboFilter.Enabled = true;
				comboFilter.Items.Clear();
				if (controller.VolumeUtils1 == null)
				{
					// With no volume helper, the combo stays enabled but empty.
					return;
				}
				if (!string.IsNullOrEmpty(controller.VolumeUtils1.CurrentDrive))
				{
					comboFilter.Items.Add(controller.VolumeUtils1.CurrentDrive);
				}
				try
				{
					// BuildDriveList fills availableDrives, which the loop below reads. It must
					// therefore run first.
					controller.VolumeUtils1.BuildDriveList();
				}
				catch (Exception ex)
				{
					// Reported as MapGDrive reports it; the combo then stays empty.
					controller.ProgramErrorHandler(1, ex, "Error during drive letter mapping");
					return;
				}
				foreach (string allAssignedDriveLetter in controller.VolumeUtils1.availableDrives)
				{
					comboFilter.Items.Add(allAssignedDriveLetter);
				}
				// IndexOf returns -1 when the stored letter is not in the list, and then nothing
				// is selected.
				int num = comboFilter.Items.IndexOf(controller.Settings.MapDriveLetter);
				if (num != -1)
				{
					// Setting SelectedIndex raises SelectedIndexChanged, so an attached handler
					// may store the letter and remap here.
					comboFilter.SelectedIndex = num;
					comboFilter.Show();
				}
			}
			else
			{
				// When mapping is off, the combo is disabled and emptied.
				comboFilter.Enabled = false;
				comboFilter.Items.Clear();
			}
		}

		private void cbMapDrive_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.MapDrive = checkFilterEnabled.Checked;
			// The combo is refreshed before the mapping call, which gets the flag that was just
			// stored.
			UpdateMapDriveControls();
			controller.MapGDrive(controller.Settings.MapDrive);
		}

		private void cbRightClickMakesLink_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.RightClickFolderMakesLink = checkNetworkFive.Checked;
		}

		private void cbDnldHiddenRootFolders_CheckedChanged(object sender, EventArgs e)
		{
			controller.Settings.DownloadGHiddenRootFolders = checkNetworkSix.Checked;
		}

		private void cbSDSpecificFolders_CheckedChanged(object sender, EventArgs e)
		{
			bool made = checkSearchRecursive.Checked;
			controller.Settings.SetSpecificFoldersMode(made);
		}

		private void cmbDriveLetter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Guards against no selection or an empty entry, for example after Items.Clear leaves
			// SelectedItem null.
			if (comboFilter.SelectedItem != null && !string.IsNullOrEmpty(comboFilter.SelectedItem.ToString()))
			{
				controller.Settings.MapDriveLetter = comboFilter.SelectedItem.ToString();
				bool num = controller.MapGDrive(true);
			}
		}

		private void btnBrowseModDocRoot_Click_1(object sender, EventArgs e)
		{
			if (controller.Settings.PortableVersion)
			{
				// The warning has only an OK button, so the browse goes ahead after it in every
				// case.
				DialogResult dialogResult = MessageBox.Show("You are running the portable version of Pelmetro. \r\nIt is not recomended that you change this setting, if you do, be careful. \r\nOther PCs will have different drive letter assignments, and your data folder may not be accessible. If you choose a drive folder that is not on this USB stick, then this data will not be stored on the USB stick. The default setting here is safest.\r\nRun Pelmetro with the -OwnSyncPath switch to force your changes", "Portable folders warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			ShowAndCheckFolderBrowser(textSearchPath.Text);
		}

		private void ShowAndCheckFolderBrowser(string strStartPath)
		{
			if (MessageBox.Show("If you change this main folder, then your next sync may take some time, depending on your network speed and the number of documents to sync.\r\nRather use 'Selective sync' to add or remove other folders.\r\nDo you want to change your main local Pelmetro Google Docs folder?", "Change Sync Folder?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
			{
				isLoading = true;
				folderBrowser.SelectedPath = strStartPath;
				DialogResult dialogResult = folderBrowser.ShowDialog();
				// A cancelled dialog or a folder that IsSelectedFolderLegal rejects returns with
				// nothing changed.
				if (dialogResult != DialogResult.OK || !controller.IsSelectedFolderLegal(folderBrowser.SelectedPath))
				{
					return;
				}
				string tB_SearchPath = "";
				// Adds a trailing backslash. "D:\Docs" becomes "D:\Docs\", while "D:\" is kept as
				// it is.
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
				// The text boxes were set above, before this check. Settings takes the path only
				// when TrySetSearchPath succeeds.
				if (controller.Settings.TrySetSearchPath(tB_SearchPath))
				{
					// After the path is stored, the backup paths, the shortcut and the drive
					// mapping are brought in line with it.
					controller.Settings.SearchPath1 = tB_SearchPath;
					controller.Settings.EnsureBackupPaths(tB_SearchPath);
					controller.CreateDeskTopShortCut(controller.Settings.SearchPath1);
					controller.MapGDrive(controller.Settings.MapDrive);
				}
				else
				{
					DialogResult dialogResult2 = MessageBox.Show("The path you entered: \r\n" + tB_SearchPath + "\r\nIs not a valid path, or you do not have permission to access it, or it is on an unmapped network drive.\r\nPlease enter or select a valid path.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		internal void ShowBasicSettings()
		{
			Show();
			// Opens the form with the pageLogs page brought to the front.
			pageLogs.Show();
			pageLogs.BringToFront();
			mainTabs.Update();
			Update();
		}

		private void linkGdocsFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string text = "https://docs.google.com";
			controller.ShowURLinBrowser(text);
		}

		private void PopulateAccountComboBox()
		{
			List<string> list = controller.Settings.GetAccountFolders();
			comboScheduleDay.Items.Clear();
			// Sorts only when there are two or more entries, and returns when the list is empty.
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
				// Only names holding both "." and "@" are listed. For example, "a.b@host" is added
				// and "backup" is skipped.
				if (item.Contains(".") & item.Contains("@"))
				{
					int num = comboScheduleDay.Items.Add(item);
				}
			}
			comboScheduleDay.SelectedItem = textLogPath.Text;
		}

		private void btnClearCurrentAccount_Click(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Each click opens a new, non-modal account setup form.
			new SetupAccountForm(controller).Show();
		}

		private void tbUserName_Enter(object sender, EventArgs e)
		{
			ShowUsername();
		}

		private void ShowUsername()
		{
			textLogPath.Text = controller.Settings.GUserName;
			// Until isInitialized is set, pendingMessage records the username shown, and
			// CheckChangesAccountState compares against it.
			if (!isInitialized)
			{
				pendingMessage = textLogPath.Text;
			}
			// Keeps the placeholder different from the stored password, because ApplyAccountInfo
			// treats a password equal to the placeholder as unchanged.
			if (controller.GetPassWord() == defaultPassword)
			{
				defaultPassword = "blank_dupe";
			}
			maskedLogLimit.Text = defaultPassword;
			checkLogEnabled.Checked = controller.Settings.UserHasPremierAcct;
			isFirstRun = true;
			base.AcceptButton = null;
			PopulateAccountComboBox();
			UpdateAccountInfoText();
			// With OAuth, the username and password boxes are disabled and the OAuth checkbox is
			// ticked.
			if (controller.Settings.UseOAuth)
			{
				textLogPath.Enabled = false;
				maskedLogLimit.Enabled = false;
				// isLoaded is true only around the change to checkNetworkFour made from code, and
				// is reset right after it.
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

		/// <summary>
		/// The order of the branches matters. For example, logged in with metadata read and
		/// UseMay2011API false gives the premium, free or standard text plus the space used.
		/// </summary>
		private string GetAccountInfoText()
		{
			string text;
			// The & operators do not short-circuit, so AccountData is dereferenced in every
			// condition and must never be null here.
			if (!controller.Settings.UseMay2011API & (controller.GDocs.loggedIn & controller.GDocs.AccountData.ReadMetaDataOK))
			{
				if (controller.GDocs.AccountData.IsPremiumAccount)
				{
					text = "This is a Google Apps for Business or Education (Premium) type account, " + controller.DisplaySpaceUsed();
				}
				else if (controller.GDocs.AccountData.IsFreeAppsAcct)
				{
					text = "This is a limited (free) Google Apps type account, " + controller.DisplaySpaceUsed();
				}
				else
				{
					text = "This is a standard Google user type account, " + controller.DisplaySpaceUsed();
				}
			}
			else if (controller.GDocs.AccountData.ReadMetaDataOK & controller.Settings.UseMay2011API)
			{
				// With UseMay2011API set, only the space-used text is shown, without an account
				// type.
				text = controller.DisplaySpaceUsed();
			}
			else if (controller.GDocs.loggedIn & !controller.GDocs.AccountData.ReadMetaDataOK)
			{
				text = "Logged in, but no account info from Google server";
			}
			else
			{
				// This also covers the case of not logged in, metadata read and UseMay2011API
				// false.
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
			// With OAuth, no password is applied.
			if (controller.Settings.UseOAuth)
			{
				return;
			}
			// Restores an accept button, which ShowUsername cleared.
			base.AcceptButton = buttonBrowse;
			// A password box still holding the placeholder means no new password was typed.
			if (strPswdToVerify != defaultPassword)
			{
				controller.Settings.UseOAuth = false;
				// The prompt appears only before isInitialized. Answering No makes the typed text
				// the new placeholder, so applying it again counts as unchanged.
				if (!isInitialized && MessageBox.Show("Do you want to change the locally stored Google password?", "Change local password", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					defaultPassword = strPswdToVerify;
				}
				else if (controller.StoreCreds(strUserNameToVerify, strPswdToVerify))
				{
					controller.UpdateLogEvent("password changed successfully");
					// Logs out, so the next pass logs in again with the new password.
					controller.GDocs.loggedIn = false;
				}
				else
				{
					controller.UpdateLogEvent("password not changed successfully");
				}
			}
			else
			{
				controller.UpdateLogEvent("password not changed");
			}
		}

		private void cbPremierAcct_CheckedChanged(object sender, EventArgs e)
		{
			CheckChangesAccountState();
		}

		private void CheckChangesAccountState()
		{
			// The premium flag is stored first in every case.
			controller.Settings.SetPremiumAcct(checkLogEnabled.Checked);
			// Acts only when the username differs from the one recorded at first display.
			if (textLogPath.Text != pendingMessage)
			{
				// Setting isInitialized skips the password prompt in ApplyAccountInfo and stops
				// ShowUsername from updating pendingMessage.
				isInitialized = true;
				if (!isSyncEnabled)
				{
					// The password box is cleared unless isSyncEnabled is set.
					maskedLogLimit.Text = "";
				}
				// The premium checkbox is then set to the result of ValidateUsername.
				checkLogEnabled.Checked = controller.ValidateUsername(textLogPath.Text);
				controller.Settings.GUserName = pendingMessage;
			}
		}
	}
}
