using Alphaleonis.Win32.Filesystem;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using FileAttributes = System.IO.FileAttributes;

namespace PelmeTro
{
  /// <summary>
  /// Main Pelmetro form.
  /// </summary>
  public partial class MainForm : Form
  {
    /// <summary>
    /// Function to remove the namespace in the Document ID, which is the name of the file.
    /// Passed back to the calling function.
    /// </summary>
    internal string StripTypePrefix(string in_filename)
    {
      int num = in_filename.IndexOf(":");
      // Only a colon within the first 16 characters counts as a prefix. For example,
      // "document:Report" gives "Report", while a name with no colon, or one whose first colon is
      // past index 15, comes back unchanged.
      if (num > 15 | num == -1)
        return in_filename;
      else
        return in_filename.Substring(num + 1);
    }

    internal bool IsNativeDocument(string in_filename)
    {
      // The match is case-sensitive and looks anywhere in the name, not only at the start.
      return in_filename.Contains("document:") | in_filename.Contains("presentation:") | in_filename.Contains("spreadsheet:") | in_filename.Contains("drawing:") | in_filename.Contains("folder:");
    }

    internal bool IsImageFile(string sFilename)
    {
      string extension = Path.GetExtension(sFilename).ToLower();
      if (extension == ".jpg" | extension == ".jpeg" | extension == ".bmp" | extension == ".png" | extension == ".gif" | extension == ".svg")
        return true;
      return false;
    }

    internal void SetReadOnlyBit(string full_folder_path, bool in_isreadonly)
    {
      // File.Exists is false for directories, so folders are left unchanged.
      if (!File.Exists(full_folder_path))
        return;
      try
      {
        FileAttributes attributes = File.GetAttributes(full_folder_path);
        // XOR would toggle the bit, so it runs only when ReadOnly is already set and must be
        // cleared.
        if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && !in_isreadonly)
          File.SetAttributes(full_folder_path, attributes ^ FileAttributes.ReadOnly);
        if (in_isreadonly)
          File.SetAttributes(full_folder_path, attributes | FileAttributes.ReadOnly);
      }
      catch (Exception ex)
      {
        ReportError(1, ex, "Error on read only bit set " + in_isreadonly.ToString() + " on file " + full_folder_path);
      }
    }

    internal void SetHiddenBit(string full_folder_path, bool in_ishidden)
    {
      if (!File.Exists(full_folder_path))
        return;
      try
      {
        FileAttributes attributes = File.GetAttributes(full_folder_path);
        if ((attributes & FileAttributes.Hidden) == FileAttributes.Hidden && !in_ishidden)
          File.SetAttributes(full_folder_path, attributes ^ FileAttributes.Hidden);
        if (in_ishidden)
          File.SetAttributes(full_folder_path, attributes | FileAttributes.Hidden);
      }
      catch (Exception ex)
      {
        ReportError(1, ex, "Error on Hidden bit set " + in_ishidden.ToString() + " on file " + full_folder_path);
      }
    }

    internal void SetEncryption(string full_folder_path, bool in_isEncrypt)
    {
      // Because & binds tighter than ||, this returns when the path is neither a file nor a
      // directory, or when the drive is not NTFS.
      if (!File.Exists(full_folder_path) & !Directory.Exists(full_folder_path) || !IsDriveNtfs())
        return;
      try
      {
        if (PendingChanges != null)
        {
          PendingChanges.CheckKey();
          PendingChanges.setKeyChecked(true);
        }
        if (in_isEncrypt)
          EncryptFile(full_folder_path);
        else
          DecryptFile(full_folder_path);
      }
      catch (Exception ex)
      {
        ReportError(1, ex, "Error " + ex + " on Encrypt bit set on file " + full_folder_path);
      }
      finally
      {
        // Always undoes the CheckKey/setKeyChecked(true) pair above, even when encryption throws.
        if (PendingChanges != null)
        {
          PendingChanges.CleanupCS();
          PendingChanges.setKeyChecked(false);
        }
      }
    }

    internal void PauseWatcher()
    {
      try
      {
        if (PendingChanges != null)
        {
          PendingChanges.CheckKey();
          PendingChanges.setKeyChecked(true);
        }
      }
      catch (Exception)
      {
        // If CheckKey fails, the pause is rolled back so the watcher is not left half-paused.
        if (PendingChanges == null)
          return;
        PendingChanges.CleanupCS();
        PendingChanges.setKeyChecked(false);
      }
    }

    internal void ResumeWatcher()
    {
      try
      {
        if (PendingChanges != null)
        {
          PendingChanges.CleanupCS();
          PendingChanges.setKeyChecked(false);
        }
      }
      catch (Exception)
      {
        // Mirror of PauseWatcher: if releasing fails, the paused state is restored.
        if (PendingChanges == null)
          return;
        PendingChanges.CheckKey();
        PendingChanges.setKeyChecked(true);
      }
    }

    /// <summary>Sets the read-only bits (Folder list)</summary>
    internal void ApplyReadOnlyFlags()
    {
      foreach (DocFileEntry docFileInfoSd in this.FileList.DocFileInfo)
      {
        // Names ending in a backslash are skipped. The two parts are joined with no separator
        // added, so SearchPath1 or FolderName has to supply it.
        if (!string.IsNullOrEmpty(docFileInfoSd.FolderName) && !docFileInfoSd.FolderName.EndsWith("\\"))
          SetReadOnlyBit(this.settings.SearchPath1 + docFileInfoSd.FolderName, docFileInfoSd.IsReadOnly);
      }
    }

    internal void ClearReadOnlyFlags()
    {
      foreach (DocFileEntry docFileInfoSd in this.FileList.DocFileInfo)
      {
        if (!string.IsNullOrEmpty(docFileInfoSd.FolderName) && !docFileInfoSd.FolderName.EndsWith("\\"))
          SetReadOnlyBit(this.settings.SearchPath1 + docFileInfoSd.FolderName, false);
      }
    }

    internal void RefreshSearchPath()
    {
      this.settings.CreateSharingFolder(this.settings.SearchPath1);
    }

    internal void HandleCommandLine(int ii)
    {
      if (this.CommandLineArgs == null)
        return;
      if (ii == 1 & !this.CommandLineHandled)
      {
        this.CommandLineHandled = true;
        if (this.CommandLineArgs.Length > 1 && this.CommandLineArgs[0] == "create" && this.CommandLineArgs[1] != null)
        {
          try
          {
            string lower = this.CommandLineArgs[1].ToLower();
            // Blanking both arguments after reading them means the second phase, which tests
            // CommandLineArgs[0], cannot match this command again.
            this.CommandLineArgs[0] = "";
            this.CommandLineArgs[1] = "";
            this.LogStatus("create doc from cmd line " + lower);
            this.OpenCreateCommand(lower);
          }
          catch (Exception)
          {
          }
        }
      }
      // A call with ii == 1 always returns here, so view, open, upload, encrypt and share run only
      // in the ii == 2 phase and only once.
      if (ii != 2 | this.ViewCommandHandled)
        return;
      if (this.CommandLineArgs.Length > 1 && (this.CommandLineArgs[0] == "view" | this.CommandLineArgs[0] == "open" | this.CommandLineArgs[0] == "upload" | this.CommandLineArgs[0] == "encrypt" | this.CommandLineArgs[0] == "share") && this.CommandLineArgs[1] != null)
      {
        try
        {
          this.ProcessingCommand = true;
          string lower = this.CommandLineArgs[1].ToLower();
          this.LogStatus("doc from cmd line " + lower + ", " + this.CommandLineArgs[0]);
          this.HandleCommand(this.CommandLineArgs[0], lower);
        }
        catch (Exception)
        {
        }
      }
      // Set even when no command matched, so a later ii == 2 call does nothing.
      this.ProcessingCommand = false;
      this.ViewCommandHandled = true;
    }

    internal void SyncDirectories(string in_strSourceFolder, string in_strDestFolder)
    {
      string str = this.statusReporter.GetPauseButtonText();
      this.statusReporter.SetPauseButtonText("Stop");
      // CopyDirectoryTree stops after the current file or subfolder once ClickPending is cleared,
      // which lets the Stop button cancel the copy.
      this.statusReporter.ClickPending = true;
      try
      {
        DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(in_strSourceFolder);
        DirectoryInfo destDirectoryInfo = new DirectoryInfo(in_strDestFolder);
        this.CopyDirectoryTree(sourceDirectoryInfo, destDirectoryInfo);
        this.statusReporter.SetDetailsText("Your files will be synced now...");
        Thread.Sleep(556);
        Thread.Sleep(556);
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        this.statusReporter.SetPauseButtonText(str);
      }
    }

    /// <summary>Copies source to destination folder, and all subfolders</summary>
    private void CopyDirectoryTree(DirectoryInfo sourceDirectoryInfo, DirectoryInfo destDirectoryInfo)
    {
      string str = "";
      try
      {
        // Case-insensitive comparison, so copying a folder onto itself is skipped even when the
        // casing differs.
        if (sourceDirectoryInfo.FullName.ToLower() == destDirectoryInfo.FullName.ToLower())
          return;
        if (!Directory.Exists(destDirectoryInfo.FullName))
          Directory.CreateDirectory(destDirectoryInfo.FullName);
        foreach (FileInfo fileInfo in sourceDirectoryInfo.GetFiles())
        {
          str = "Copying locally:\r\n " + destDirectoryInfo.FullName + "\\" + fileInfo.Name + "\r\nThis will be uploaded to Google at the next sync";
          this.statusReporter.SetDetailsText(str);
          // Existing files in the destination are overwritten.
          fileInfo.CopyTo(Path.Combine(new string[2]
          {
            destDirectoryInfo.ToString(),
            fileInfo.Name
          }), true);
          if (!this.statusReporter.ClickPending)
            return;
        }
        foreach (DirectoryInfo sourceDirInfo in sourceDirectoryInfo.GetDirectories())
        {
          DirectoryInfo destDirectoryInfo1 = destDirectoryInfo.CreateSubdirectory(sourceDirInfo.Name);
          this.CopyDirectoryTree(sourceDirInfo, destDirectoryInfo1);
          // Cancellation inside the recursive call is seen here too, so it also stops the
          // remaining sibling folders.
          if (!this.statusReporter.ClickPending)
            return;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    internal void UpdateTrayState()
    {
      int num1;
      if (this.ExpectedTrayVisible == this.trayIcon.Visible)
        num1 = 2;
      else
        num1 = 0;
      // num1 is 2 or 0, so StopThreshold becomes 2 * 2 * 2 = 8 when the tray icon's visibility
      // matches ExpectedTrayVisible, and 0 otherwise.
      this.StopThreshold = num1 * (num1 * num1);
    }

    internal void ReservedHook()
    {
    }

    /// <summary>Sends the user to finish the registration.</summary>
    internal void ShowRegistrationPrompt()
    {
      this.driveService.GAppActivated = false;
      this.LicenseCheckDone = false;
      this.statusReporter.ResumeSync();
      Thread.Sleep(10);
      this.statusReporter.SetMainStatus("Busy with Pelmetro registration...");
      this.statusReporter.SetDetailsText("When registration is complete, you will receive an email confirming \r\nyour purchase. Once you have this email, click on Start. Your \r\ncopy of Pelmetro will be registered and you will have full access\r\nto all the powerful features!");
      this.statusReporter.Show();
      this.statusReporter.BringToFront();
      Thread.Sleep(10);
      this.OpenUrl("http://www.vendor.example/register");
    }

    /// <summary>Tells the user to update the license and opens the upgrade page</summary>
    internal void ShowUpgradePrompt(string ioatoken, string message, string in_uri)
    {
      this.driveService.GAppActivated = false;
      this.LicenseCheckDone = false;
      this.statusReporter.ResumeSync();
      this.LoginRetryRequested = true;
      string caption = "Update Pelmetro";
      MessageBox.Show("Google has changed the Google Drive Server backend.\r\nYour Pelmetro will no longer work with the obsolete Google servers as they are being taken offline. \r\nClick OK to update your Pelmetro license to be keep working and enable new features. ", caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      Thread.Sleep(10);
      this.Invoke(new MethodInvoker(this.ShowLicenseUpdateNotice));
      Thread.Sleep(10);
      this.OpenUrl("http://licensing.example/upgradediscount.aspx?myemail=" + Uri.EscapeUriString(this.settings.GUserName) + "&token=" + ioatoken + "&auth=" + message);
    }

    /// <summary>Opens the invite page</summary>
    internal void OpenInvitePage()
    {
      this.OpenUrl("http://www.vendor.example/invite");
    }

    /// <summary>Stores the quota used and the file total in the settings.</summary>
    internal void UpdateQuotaInfo()
    {
      this.settings.GQuotaBytesUsed = this.driveService.ReservedQuota.QuotaBytesUsed;
      this.settings.GFilesTotal = this.driveService.FileCount;
      this.settings.SaveSettings();
    }

    internal string ReportAuthIssue(string in_where)
    {
      if (this.AuthStatus == 0)
      {
        // Shown only when AuthStatus is 0. The argument is always returned unchanged.
        this.trayIcon.ShowBalloonTip(this.settings.TooltipBalloonTime + 3, "Pelmetro Google connection issue", "Please check your firewall or Internet settings.\r\nPelmetro will continue working, but more slowly.", ToolTipIcon.Info);
        MessageBox.Show("Google authentication only partly successful. \r\nPlease check your firewall or proxy settings to allow full Internet access. Pelmetro can continue operating, but some features may be slower.", "Pelmetro: Google Authentication Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      return in_where;
    }

    internal void ShowExpiredNotice()
    {
      if (ExpiredNoticeShown)
        return;
      // The flag is set before the UI call, so a repeated call made while the balloon is showing
      // does nothing.
      ExpiredNoticeShown = true;
      object obj = this.Invoke(new MethodInvoker(ShowExpiredBalloon));
    }

    internal void ShowRegistrationReminder()
    {
      if (PromptShown)
        return;
      PromptShown = true;
      this.Invoke(new MethodInvoker(ShowRegisteredBalloon));
    }

    internal void CheckSevenDayExpiry(int in_days)
    {
      // Shows the note only for 4 to 7 days left, and only once, because the shown flag is
      // persisted.
      if (in_days >= 8 | in_days <= 3 | this.settings.Expire7DayNoteShown)
        return;
      this.ShowExpiryNote(in_days.ToString() + " days");
      this.settings.Expire7DayNoteShown = true;
      this.settings.SaveSettings();
    }

    internal void CheckLateExpiry(int in_days)
    {
      // 19 to 21 days shows the setup dialog. Otherwise 0 to 3 days shows the quiet dialog. Each
      // flag is saved before its dialog opens.
      if (in_days < 22 & in_days > 18 & !this.settings.Expire21DayNoteShown)
      {
        this.settings.Expire21DayNoteShown = true;
        this.settings.SaveSettings();
        object obj = this.Invoke(new MethodInvoker(this.ShowSetupDialog));
      }
      else
      {
        if (in_days >= 4 | in_days <= -1 | this.settings.Expire3DayNoteShown)
          return;
        this.settings.Expire3DayNoteShown = true;
        this.settings.SaveSettings();
        object obj = this.Invoke(new MethodInvoker(this.ShowSetupDialogQuiet));
      }
    }

    internal void ShowExpiryNote(string in_days)
    {
      // Carries the host form and day text to the callback that runs on the UI thread through
      // Invoke.
      MainForm.ExpiryBalloonContext balloonContext = new MainForm.ExpiryBalloonContext();
      balloonContext.Host = this;
      balloonContext.DaysLeft = in_days;
      object obj = this.Invoke(new MethodInvoker(balloonContext.ShowExpiryBalloon));
    }

    internal bool ShouldIgnoreEntry(SyncEngine.DriveOperation in_file, string in_extension)
    {
      string fileName = in_file.Title;
      try
      {
        string lower1 = fileName.ToLower();
        if (this.IsIgnoredName(lower1) || this.IsIgnoredExtension(in_extension) || this.ContainsIgnoredText(lower1))
          return true;
      }
      catch (Exception)
      {
      }
      return false;
    }

    internal bool IsIgnoredName(string lower_filename)
    {
      if (this.settings.FileAndFolderNamesToIgnore != null && this.settings.FileAndFolderNamesToIgnore.Length != 0)
      {
        string str = lower_filename.ToLower();
        foreach (string strB in this.settings.FileAndFolderNamesToIgnore)
        {
          // Whole-name match, case-insensitive. ContainsIgnoredText does substring matching.
          if (str == strB.ToLower())
            return true;
        }
      }
      return false;
    }

    internal bool ContainsIgnoredText(string lower_filename)
    {
      if (this.settings.IgnoreFilesContainingTheseStrings != null && this.settings.IgnoreFilesContainingTheseStrings.Length != 0)
      {
        string str = lower_filename.ToLower();
        foreach (string strB in this.settings.IgnoreFilesContainingTheseStrings)
        {
          if (str.Contains(strB.ToLower()))
            return true;
        }
      }
      return false;
    }

    internal bool IsIgnoredExtension(string in_filename)
    {
      if (string.IsNullOrEmpty(in_filename))
        return false;
      if (this.settings.ExtensionsToIgnore != null && this.settings.ExtensionsToIgnore.Length != 0)
      {
        foreach (string str in this.settings.ExtensionsToIgnore)
        {
          // Exact case-insensitive comparison, so entries must use the same form as the extension
          // the caller passes, with or without the dot.
          if (in_filename.ToLower() == str.ToLower())
            return true;
        }
      }
      return false;
    }

    internal bool MatchesFilterRegex(string in_localname)
    {
      if (!this.settings.DoRegEx)
        return true;
      if (string.IsNullOrEmpty(this.settings.FileOrFolderMatchRegex))
        return true;
      // "." is treated as "match everything" without building a Regex.
      if (this.settings.FileOrFolderMatchRegex == ".")
        return true;
      try
      {
        // Unanchored and case-sensitive, so the pattern can match anywhere in the name.
        if (new Regex(this.settings.FileOrFolderMatchRegex).IsMatch(in_localname))
          return true;
      }
      catch (Exception ex)
      {
        // An invalid pattern is reported once only, but every later name still fails the match and
        // returns false.
        if (!this.RegexErrorReported)
        {
          this.RegexErrorReported = true;
          this.UpdateStatusLabel("Regex error (" + ex.Message + ")match on file " + in_localname + ". No more Regex errors will be shown.");
        }
      }
      return false;
    }

    internal bool IsOutsideAgeWindow(DateTime onlineEditTime)
    {
      // DateTime subtraction ignores Kind, so onlineEditTime must be local time. For example, with
      // IgnoreFileAgeDays 30, an edit 31.5 days ago is outside the window.
      if (this.settings.DoSyncAge && (DateTime.Now - onlineEditTime).TotalDays > this.settings.IgnoreFileAgeDays)
        return true;
      if (this.settings.DoSyncBefore && onlineEditTime < this.settings.IgnoreBefore)
        return true;
      return this.settings.DoSyncAfter && onlineEditTime > this.settings.IgnoreAfter;
    }

    internal bool IsOutsideSizeLimits(long onlineSize)
    {
      // Both bounds are strict, so a size equal to UMinFileSize or UMaxFileSize is kept.
      if (this.settings.DoMinSize && onlineSize < (long) this.settings.UMinFileSize)
        return true;
      return this.settings.DoMaxSize && onlineSize > (long) this.settings.UMaxFileSize;
    }
  }
}
