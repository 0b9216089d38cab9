namespace DriveSync
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		private void SerializationTestClick(object sender, System.EventArgs e)
		{
			Settings.Serialize();
			Log("Serialization test: " + Settings.DontDelWarning);
		}
		private void DeserializationTestClick(object sender, System.EventArgs e)
		{
			Settings.Deserialize();
			RefreshFileLists();
			Log("De-Serialization test: " + Settings.DontDelWarning);
		}
		private void PreResetSerializationTestClick(object sender, System.EventArgs e)
		{
			Log("Serialization pre reset test: " + Settings.DontDelWarning);
			Settings.ResetToDefaults();
			RefreshFileLists();
			Log("Serialization post reset test: " + Settings.DontDelWarning);
		}
		private void ClearSyncCacheClick(object sender, System.EventArgs e)
		{
			Drive.ClearCache();
		}
		internal void RefreshFileLists()
		{
			Settings = AppSettings.AppSettingsC.Instance;

			if (Drive != null) {
				Drive.ReloadSettings();
			}
			if (localFileList != null) {
				localFileList.ReloadSettings();
			}
			if (FileList != null) {
				FileList.ReloadSettings();
			}
			if (SharedFileList != null) {
				SharedFileList.ReloadSettings();
			}
			if (ArchiveFileList != null) {
				ArchiveFileList.ReloadSettings();
			}
		}
		private void LogSpecialFolders(object sender, System.EventArgs e)
		{
			foreach (System.Environment.SpecialFolder folder in System.Enum.GetValues(typeof(System.Environment.SpecialFolder))) {
				string folderPath = System.Environment.GetFolderPath(folder);
				LogDetail(folder + "=" + folderPath);
			}
		}

		private void OnNoOpClick(object sender, System.EventArgs e)
		{
		}

		private void OpenInfoFormClick(object sender, System.EventArgs e)
		{
			ShowInfoForm();
		}

		private void ShowInfoForm()
		{
			InfoForm infoForm = new InfoForm(this);
			infoForm.Show();
			infoForm.BringToFront();
			infoForm.Activate();
		}
		private void RunCleanupClick(object sender, System.EventArgs e)
		{
			RunCleanup();
		}

		private void OnPlaceholderClick(object sender, System.EventArgs e)
		{
		}

		private void RunDiagnosticsClick(object sender, System.EventArgs e)
		{
			RunDiagnostics();
		}

		private void RunPremiumCheckClick(object sender, System.EventArgs e)
		{
			bool isPremium = CheckPremiumStatus();
		}

		private void ShowDocumentPickerClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.DialogResult result = ShowDocumentPicker("filename.doc");
		}

		internal void PositionTrayMenu(int x, int y)
		{
			TrayMenu.Bounds = new System.Drawing.Rectangle(x, y, TrayMenu.Size.Width, TrayMenu.Size.Height);
			TrayMenu.Show();
		}

		internal void RestartApplication()
		{
			Log("Restarting Pelmetro...");
			try {
				Log("unregistering channel");
				System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(IpcChannel);
			} catch (System.Exception ex) {
				Log("unregistering channel failed: " + ex.Message);
			}
			Log("unmapping drive");
			UnmapDrive();
			Log("unregistering hotkey");
			UnregisterHotkey();
			Log("un-registering Pelmetro from the registry associations");
			UnregisterAssociations();
			Log("Aborting any non GUI threads");
			AbortWorkerThreads();
			System.Threading.Thread.Sleep(50);
			if (IsMainFormClosing) {
				Log("Form 1 closing for restart");
			}
			Log("Restarting");
			FinalizeShutdown();
			System.Threading.Thread.Sleep(50);
			System.Windows.Forms.Application.Restart();
		}

		private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (CloseHandled) {
				return;
			}
			try {
				Log("unregistering channel");
				System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(IpcChannel);
			} catch (System.Exception ex) {
				Log("unregistering channel failed: " + ex.Message);
			}
			CloseHandled = true;
			if (!(AutoUpdater.ClosingForInstall)) {
				Log("unmapping drive");
				UnmapDrive();
				Log("unregistering hotkey");
				UnregisterHotkey();
				Log("un-registering Pelmetro from the registry associations");
				UnregisterAssociations();
				if (Settings.PortableVersion & WipeVaultOnClose) {
					Log("Wiping credentials from vault for " + Settings.GUserName.ToLower());
					bool wiped = WipeVaultCredentials(Settings.GUserName.ToLower());
				}
				Log("Aborting or killing any non GUI threads");
				AbortWorkerThreads();
				FinalizeShutdown();
				if (IsMainFormClosing) {
					Log("Form 1 closing for auto-update");
				}
				System.Threading.Thread.Sleep(50);
				if (!AutoUpdater.ClosingForInstall & !IsMainFormClosing) {
					System.Windows.Forms.Application.Exit();
					if (!(ShowHiddenFiles)) {
						System.Environment.Exit(0);
					}
				}
				Log(" but not dead yet - still wating for buggy wyUpdate component...");
			}
		}
		private void RefreshOnUiThread()
		{
			try {
				this.Invoke(new System.Windows.Forms.MethodInvoker(RefreshUi));
				System.Threading.Thread.Sleep(0);
			} catch (System.Exception) {
			}
		}
		private void ShowStatusFormClick(object sender, System.EventArgs e)
		{
			ShowStatusForm();
		}

		internal void ShowStatusForm()
		{
			if (StatusForm != null) {
				StatusForm.BringToFront();
				try {
					StatusForm.RefreshStatus();
					StatusForm.Show();
				} catch {
					StatusForm = new StatusForm(this);
					StatusForm.RefreshStatus();
					StatusForm.Show();
				}
			} else {
				StatusForm = new StatusForm(this);
				StatusForm.RefreshStatus();
				StatusForm.Show();
			}
		}

		internal void OpenSelectiveSync()
		{
			OpenSelectiveSync("selsync");
		}

		internal void OpenSelectiveSync(string mode)
		{
			try {
				SelectiveSyncForm f = new SelectiveSyncForm(this, mode);
				IsHidden = false;
				f.Activate();
				System.Windows.Forms.DialogResult result = f.ShowDialog();
			} catch (System.Exception ex) {
				ReportError(9, ex, "Error during selective sync");
			}
		}

		internal void OpenEncryptionSettings()
		{
			try {
				EncryptionForm form = new EncryptionForm(this);
				form.Activate();
				form.ShowDialog();
			} catch (System.ObjectDisposedException disposedEx) {
				ReportError(0, disposedEx, "No password set, file encryption will not work");
			} catch (System.Exception ex) {
				ReportError(9, ex, "Error during enc settings");
			}
		}

		internal string RequestOAuthToken(string authUrl)
		{
			try {
				MainForm.DialogShower shower = new MainForm.DialogShower();
				shower.Dialog = new ManualOAuthForm(this);
				shower.Dialog.AuthUrl = authUrl;
				this.Invoke(new System.Action(shower.ShowDialog));
				return shower.Dialog.AccessCode;
			} catch (System.ObjectDisposedException disposedEx) {
				ReportError(0, disposedEx, "Error showing ManOAuthForm");
			} catch (System.Exception ex) {
				ReportError(9, ex, "Error during ManOAuthForm settings");
			}
			return "";
		}
		private void OnUpdateSuccess(object sender, wyDay.Controls.SuccessArgs e)
		{
			Log("Pelmetro successfully updated to version " + e.Version + "(" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")" + e.ToString());
			try {
				trayIcon.ShowBalloonTip(5000, "Update successful", "Pelmetro version " + e.Version, System.Windows.Forms.ToolTipIcon.Info);
			} catch {
			}
		}
		internal void OpenGoogleDocsPath(string path)
		{
			string url = "";

			url = "https://docs.google.com" + GetDomainPathSegment() + path;
			OpenUrl(url);
		}
		internal void OpenGoogleSheetsPath(string path)
		{
			string url = "";
			url = "https://spreadsheets.google.com" + GetDomainPathSegment() + path;
			OpenUrl(url);
		}
		internal string GetDomainPathSegment()
		{
			string segment = "";
			if (Settings.UserHasPremierAcct | Drive.UserInfo.IsDomainUser | IsGoogleAppsUser) {
				int atIndex = Settings.GUserName.IndexOf("@");
				string domain = Settings.GUserName.Substring(atIndex + 1).ToLower();
				if (!(domain == "googlemail.com" || domain == "gmail.com" || domain.Length < 4)) {
					segment = "/a/" + domain;
				}
			}
			return segment;
		}
		private void OpenNewDocumentClick(object sender, System.EventArgs e)
		{
			OpenGoogleDocsPath("/document/create");
		}
		private void OpenNewPresentationClick(object sender, System.EventArgs e)
		{
			OpenGoogleDocsPath("/presentation/create?usp=drive_sync&authuser=0");
		}
		private void OpenNewSheetClick(object sender, System.EventArgs e)
		{
			OpenGoogleSheetsPath("/ccc?new");
		}
		private void OpenNewFormClick(object sender, System.EventArgs e)
		{
			OpenGoogleSheetsPath("/newform");
		}
		private void OpenNewDrawingClick(object sender, System.EventArgs e)
		{
			OpenGoogleDocsPath("/drawings/create");
		}
		private void ComposeMailClick(object sender, System.EventArgs e)
		{
			OpenUrl("https://mail.google.com" + GetDomainPathSegment() + "/mail/?shva=1#compose");
		}
		private void OpenCalendarClick(object sender, System.EventArgs e)
		{
			if (string.IsNullOrEmpty(GetDomainPathSegment())) {
				OpenUrl("https://www.google.com/calendar/render");
				return;
			}
			OpenUrl("http://www.google.com/calendar/hosted" + GetDomainPathSegment().Substring(2));
		}
		private void OpenTasksClick(object sender, System.EventArgs e)
		{
			OpenUrl("https://mail.google.com/tasks/canvas?pli=1");
		}
		private void OpenTemplatesClick(object sender, System.EventArgs e)
		{
			OpenGoogleDocsPath("/templates");
		}
		internal void OpenCreateCommand(string command)
		{
			switch (command) {
				case "doc":
					OpenGoogleDocsPath("/document/create");
					return;
				case "sheet":
					OpenGoogleSheetsPath("/ccc?new");
					return;
				case "presentation":
					OpenGoogleDocsPath("/presentation/create?usp=drive_sync&authuser=0");
					return;
				case "email":
					OpenUrl("https://mail.google.com" + GetDomainPathSegment() + "/mail/?shva=1#compose");
					return;
				case "calendar":
					if (string.IsNullOrEmpty(GetDomainPathSegment())) {
						OpenUrl("https://www.google.com/calendar/render");
						return;
					}
					OpenUrl("http://www.google.com/calendar/hosted" + GetDomainPathSegment().Substring(2));
					return;
				default:
					ReportError(1, new System.Exception("unknown create command line"), "options are -create doc, presentation, sheet, email, calendar");
					return;
			}
		}
		private void OpenHelpClick(object sender, System.EventArgs e)
		{
			if (!string.IsNullOrEmpty(CustomHelpUrl) && CustomHelpUrl.Length > 3 & AllowDuplicates) {
				OpenUrl(CustomHelpUrl);
				return;
			}
			OpenUrl(Settings.HelpURL);
		}
		private void OpenFaqClick(object sender, System.EventArgs e)
		{
			OpenUrl(Settings.FAQURL);
		}
		private void OpenForumsClick(object sender, System.EventArgs e)
		{
			OpenUrl(Settings.ForumsURL);
		}
		private void RunSupportClick(object sender, System.EventArgs e)
		{
			RunSupport();
		}
		private void OnTrayMenuStatusClick(object sender, System.EventArgs e)
		{
			ShowStatusForm();
		}
		private void ShowTrayMenu(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TrayMenu.Show(System.Windows.Forms.Cursor.Position, System.Windows.Forms.ToolStripDropDownDirection.AboveRight);
		}
		private void OnSyncFolderClick(object sender, System.EventArgs e)
		{
			Drive.OpenSyncFolder();
		}
		private void OnSyncStatusClick(object sender, System.EventArgs e)
		{
			Drive.ShowSyncStatus();
		}
		internal DocFileEntry FindDocFileByPath(string path)
		{
			int hash = path.GetHashCode();
			foreach (DocFileEntry entry in FileList.DocFileInfo) {
				if (hash == entry.Order) {
					if (path == entry.ResourceId) {
						return entry;
					}
				}

			}
			return null;
		}
		internal void ShowEncryptionDialog()
		{
			if (CachedDialog != null) {
				EncryptionDialog.BringToFront();
				try {
					System.Windows.Forms.DialogResult result = EncryptionDialog.ShowDialog();
				} catch {
					EncryptionDialog = new EncryptionSettingsForm(this);
					EncryptionDialog.ShowDialog();
				}
			} else {
				EncryptionDialog = new EncryptionSettingsForm(this);
				System.Windows.Forms.DialogResult result = EncryptionDialog.ShowDialog();
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && Components != null) {
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
