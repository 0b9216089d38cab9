/*
 * Decides whether a Drive entry or local file is left out of syncing, and sets the hidden and
 * encryption attributes on local paths. ShouldIgnoreEntry lowercases an entry's title and tries
 * the exact-name, extension and substring lists from settings in turn; the regex, age and size
 * checks are separate calls. Encryption and the pause/resume pair share one bracket on
 * PendingChanges: CheckKey with setKeyChecked(true) before the work, CleanupCS with
 * setKeyChecked(false) after it. The class also shows the license-upgrade and authentication
 * warnings.
 */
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
    internal void SetHiddenBit(string full_folder_path, bool in_ishidden)
    {
      // Returns quietly when no file exists at the path, so nothing is changed.
      if (!File.Exists(full_folder_path))
        return;
      try
      {
        FileAttributes attributes = File.GetAttributes(full_folder_path);
        // XOR clears Hidden here only because the bit is already known to be set; for example
        // Hidden|Archive becomes Archive.
        if ((attributes & FileAttributes.Hidden) == FileAttributes.Hidden && !in_ishidden)
          File.SetAttributes(full_folder_path, attributes ^ FileAttributes.Hidden);
        // Sets Hidden on every hide request, even when the bit is already set.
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
      // Stops when the path is neither a file nor a directory, or when the drive is not NTFS,
      // because EFS encryption needs NTFS.
      if (!File.Exists(full_folder_path) & !Directory.Exists(full_folder_path) || !IsDriveNtfs())
        return;
      try
      {
        // Same steps as PauseWatcher; the finally block undoes them as ResumeWatcher does, whether
        // or not encryption fails.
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
        // If pausing throws partway, this rolls back to the resumed state so the watcher is not
        // left half paused.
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
        // If resuming throws, this returns to the paused state, the mirror of PauseWatcher's
        // rollback.
        if (PendingChanges == null)
          return;
        PendingChanges.CheckKey();
        PendingChanges.setKeyChecked(true);
      }
    }

    internal void ReservedHook()
    {
    }

    /// <summary>Tells the user to update the license and opens the upgrade page</summary>
    internal void ShowUpgradePrompt(string ioatoken, string message, string in_uri)
    {
      // Clears the activation and license-check flags and asks for a login retry before telling
      // the user.
      this.driveService.GAppActivated = false;
      this.LicenseCheckDone = false;
      this.statusReporter.ResumeSync();
      this.LoginRetryRequested = true;
      string caption = "Update Pelmetro";
      MessageBox.Show("Google has changed the Google Drive Server backend.\r\nYour Pelmetro will no longer work with the obsolete Google servers as they are being taken offline. \r\nClick OK to update your Pelmetro license to be keep working and enable new features. ", caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      Thread.Sleep(10);
      // Runs the notice on the form's UI thread through Invoke.
      this.Invoke(new MethodInvoker(this.ShowLicenseUpdateNotice));
      Thread.Sleep(10);
      // Only the user name is escaped before it goes into the query string.
      this.OpenUrl("http://licensing.example/upgradediscount.aspx?myemail=" + Uri.EscapeUriString(this.settings.GUserName) + "&token=" + ioatoken + "&auth=" + message);
    }

    internal string ReportAuthIssue(string in_where)
    {
      // Warns only when AuthStatus is 0; the balloon stays up three units longer than the
      // configured tooltip time.
      if (this.AuthStatus == 0)
      {
        this.trayIcon.ShowBalloonTip(this.settings.TooltipBalloonTime + 3, "Pelmetro Google connection issue", "Please check your firewall or Internet settings.\r\nPelmetro will continue working, but more slowly.", ToolTipIcon.Info);
        MessageBox.Show("Google authentication only partly successful. \r\nPlease check your firewall or proxy settings to allow full Internet access. Pelmetro can continue operating, but some features may be slower.", "Pelmetro: Google Authentication Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      // Returns its argument unchanged.
      return in_where;
    }

    internal bool ShouldIgnoreEntry(SyncEngine.DriveOperation in_file, string in_extension)
    {
      string fileName = in_file.Title;
      try
      {
        // A null title throws here; the empty catch then treats the entry as not ignored.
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
          // Exact match ignoring case, so "Thumbs.db" in settings matches the name "thumbs.db".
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
          // Substring match, so the entry "~$" ignores "~$report.docx".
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
        // Compares the whole argument to each listed extension by equality, so the caller's and
        // the list's formats must agree.
        foreach (string str in this.settings.ExtensionsToIgnore)
        {
          if (in_filename.ToLower() == str.ToLower())
            return true;
        }
      }
      return false;
    }

    internal bool MatchesFilterRegex(string in_localname)
    {
      // Returns true, meaning the name passes, when regex filtering is off, the pattern is empty,
      // or the pattern is ".".
      if (!this.settings.DoRegEx)
        return true;
      if (string.IsNullOrEmpty(this.settings.FileOrFolderMatchRegex))
        return true;
      if (this.settings.FileOrFolderMatchRegex == ".")
        return true;
      try
      {
        // Builds the pattern on each call; IsMatch is unanchored, so "tmp" matches "mytmp.log".
        if (new Regex(this.settings.FileOrFolderMatchRegex).IsMatch(in_localname))
          return true;
      }
      catch (Exception ex)
      {
        // An invalid pattern makes every name fail, and RegexErrorReported limits the status
        // message to the first failure.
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
      // With IgnoreFileAgeDays at 30, an item edited 31.5 days ago gives 31.5 > 30 and is flagged.
      if (this.settings.DoSyncAge && (DateTime.Now - onlineEditTime).TotalDays > this.settings.IgnoreFileAgeDays)
        return true;
      if (this.settings.DoSyncBefore && onlineEditTime < this.settings.IgnoreBefore)
        return true;
      // Each enabled bound is checked on its own, so failing any one of them flags the item.
      return this.settings.DoSyncAfter && onlineEditTime > this.settings.IgnoreAfter;
    }

    internal bool IsOutsideSizeLimits(long onlineSize)
    {
      // Bounds are exclusive: with UMinFileSize at 1024, a 1024-byte item is not flagged.
      if (this.settings.DoMinSize && onlineSize < (long) this.settings.UMinFileSize)
        return true;
      return this.settings.DoMaxSize && onlineSize > (long) this.settings.UMaxFileSize;
    }
  }
}
