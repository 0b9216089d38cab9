/*
 * Builds PLS and HTML playlist files from PlaylistEntries when the settings ask for them, finds a
 * file entry by a hashed path key, and lists matching files under a folder tree. The rest handles
 * the tray icon and its menu: balloon tips, showing and hiding windows, exiting, and pausing sync
 * while the settings window is open. Most methods read the shared settings object. SetSyncPaused
 * stores ResumeSyncAfterPrefs and opens ProgressWindow through ShowProgressWindow, which sets
 * settingsFormOpen. RestartSyncAfterPrefs later reads ResumeSyncAfterPrefs to decide whether to
 * call SuspendSync on statusReporter. Updates that may come from another thread go through
 * trayMenu.Invoke, which runs them on the UI thread.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Threading;
using AppSettings;
using Alphaleonis.Win32.Filesystem;
using System.Reflection;
using System.Diagnostics;

namespace PelmeTro
{
public partial class MainForm : Form
{
    /// <summary>
    /// Writes a PLS playlist of every entry in PlaylistEntries into dirPath, replacing any earlier
    /// file of the same name; it returns without writing when MakePLSPlaylist is off.
    /// </summary>
    internal void WritePlsPlaylist(string dirPath)
    {

        #region "Only create playlist if required"

        if (!settings.MakePLSPlaylist)
        {
            return;
        }

        #endregion



        string strPlaylistPath = dirPath + "\\Google Playlist.pls";
        // The old file is deleted first because the text is written with AppendAllText, which
        // would otherwise add the new playlist after the old one.
        if (File.Exists(strPlaylistPath))
        {
            File.Delete(strPlaylistPath);
        }

        string strPlaylistDetails = "[playlist]" + Environment.NewLine;

        // i is the one-based index used in the FileN, TitleN and LengthN keys, and after the loop
        // it equals the entry count; two entries give File1 to Length1, then File2 to Length2, and
        // NumberOfEntries=2.
        int i = 0;
        foreach (var f in PlaylistEntries)
        {
            i = i + 1;
            strPlaylistDetails = strPlaylistDetails + "File" + i + "=" + f.StreamUrl + Environment.NewLine;
            strPlaylistDetails = strPlaylistDetails + "Title" + i + "=" + f.Title + Environment.NewLine;
            // Length is DurationSeconds in its default string form, followed below by a blank line
            // that separates entries.
            strPlaylistDetails = strPlaylistDetails + "Length" + i + "=" + f.DurationSeconds + Environment.NewLine;
            strPlaylistDetails = strPlaylistDetails + Environment.NewLine;
        }

        // With no entries the file holds only the [playlist] header, NumberOfEntries=0 and
        // Version=2.
        strPlaylistDetails = strPlaylistDetails + "NumberOfEntries=" + i + Environment.NewLine;

        strPlaylistDetails = strPlaylistDetails + "Version=2" + Environment.NewLine;

        File.AppendAllText(strPlaylistPath, strPlaylistDetails);


    }


    /// <summary>
    /// Writes index.html into dirPath with one link per entry showing its title and mm:ss duration,
    /// plus an optional embedded Flash player and an optional HTML5 audio element for each track;
    /// it returns without writing when MakeHTMLPlaylist is off.
    /// </summary>
    internal void WriteHtmlPlaylist(string dirPath) {

        #region "Only create playlist if required"

        if (!settings.MakeHTMLPlaylist)
        {
            return;
        }

        #endregion


        string strPlaylistPath = dirPath + "\\index.html";

        string nl = Environment.NewLine;
        // The page title defaults to the full dirPath.
        string playlistTitle = dirPath;

        // Only folders under SearchPath1 get a short title: trailing backslashes are trimmed and
        // the last path segment is kept, so ...\Music\Jazz\ gives Jazz; any SearchPath1 text left
        // in it is then removed.
        if (dirPath.StartsWith (settings.SearchPath1)) 
        {
            playlistTitle = dirPath.TrimEnd('\\');
            playlistTitle = playlistTitle.Substring(playlistTitle.LastIndexOf('\\')+1);
            playlistTitle = playlistTitle.Replace(settings.SearchPath1, "");
        }

        // The old page is deleted because the page is later written with AppendAllText.
        if (File.Exists(strPlaylistPath))
        {
            File.Delete(strPlaylistPath);
        }

        // The title, stream URLs and track titles are HTML-encoded before they go into the markup,
        // so characters such as & or < are written as entities.
        string htmlPlaylistTitle = System.Net.WebUtility.HtmlEncode(playlistTitle);

        string strPlaylistDetails = "<html>" + nl +
                                     "<head>" + nl +
                                     "<meta content=\"text/html; charset=ISO-8859-1\"" + nl +
                                     "http-equiv=\"content-type\">" + nl +
                                     "<title>" + htmlPlaylistTitle + " Audio</title>" + nl +
                                     "</head>" + nl;


        strPlaylistDetails = strPlaylistDetails + "<body>" + nl;

        strPlaylistDetails = strPlaylistDetails + "<h1>" + htmlPlaylistTitle + "</h1>" + nl;

        int i = 0;

        #region "write out track links and optional embedded players"
        foreach (var f in PlaylistEntries)
        {

            i += 1;

            string htmlStreamUrl = System.Net.WebUtility.HtmlEncode(f.StreamUrl);
            string htmlTitle = System.Net.WebUtility.HtmlEncode(f.Title);

            strPlaylistDetails += "<a href = \"" + htmlStreamUrl + "\">" + htmlTitle + "</a>&nbsp;"; 
            // The seconds are added to a default DateTimeOffset and only the minutes and seconds
            // are printed: 125 gives 02:05, and 3725 (one hour later) also prints 02:05.
            strPlaylistDetails += (new DateTimeOffset()).AddSeconds(f.DurationSeconds).ToString("mm:ss");
            strPlaylistDetails = strPlaylistDetails + "<br>" + nl;

            #region "optional embedded flash player"
            // When enabled, an embed element passes the encoded stream URL as audioUrl, followed
            // by two line breaks.
            if (settings.EmbedFlashPlayerWithPlaylist)
            {
               strPlaylistDetails += "<embed type=\"application/x-shockwave-flash\" src=\"http://www.google.com/reader/ui/3523697345-audio-player.swf\" " +
                                      "flashvars=\"audioUrl=" + htmlStreamUrl +
                                      "\"" + "width=\"400\" height=\"27\" quality=\"best\">" + "</embed>" + nl;

                strPlaylistDetails = strPlaylistDetails + "<br>" + nl;
                strPlaylistDetails = strPlaylistDetails + "<br>" + nl;
            }
            #endregion

            #region "optional html5 player"

            // The MIME type defaults to audio/mpeg. The stream URL is checked for =ogg before
            // =wav, so a URL containing both gets audio/ogg.
            string TypeShortName = "\" type=\"audio/mpeg\">";
            if (settings.AddHTML5PlayerToPlaylist)
            {
                if (f.StreamUrl.Contains("=ogg")) 
                {
                    TypeShortName = "\" type=\"audio/ogg\">";
                }
                else if (f.StreamUrl.Contains("=wav"))
                {
                    TypeShortName = "\" type=\"audio/wav\">";
                }

                strPlaylistDetails += "<audio controls>" + nl +
                    "<source src=\"" + htmlStreamUrl + TypeShortName;


                // Browsers that cannot play the audio element show this text instead.
                strPlaylistDetails = strPlaylistDetails + nl + "Your browser does not support Html5 audio." + nl;
                strPlaylistDetails = strPlaylistDetails + "</audio>";

                strPlaylistDetails = strPlaylistDetails + "<br>" + nl;

            }
            #endregion

        }

        #endregion

        strPlaylistDetails = strPlaylistDetails + "</body>" + nl;

        strPlaylistDetails = strPlaylistDetails + "</html>";



        // The whole page is built in memory and written in a single call.
        File.AppendAllText(strPlaylistPath, strPlaylistDetails);


    }

    /// <summary>
    /// Returns the DocFileEntry in FileList whose display name matches fileName, or a new empty
    /// DocFileEntry when nothing matches, so this method never returns null.
    /// </summary>
    internal DocFileEntry FindFileInfo(string fileName)
    {

        DocFileEntry theFiledata = new DocFileEntry();

        // When fileName starts with the lower-cased SearchPath1, that many characters are cut off,
        // leaving the part after the search root.
        if (fileName.StartsWith (settings.SearchPath1.ToLower())) {
                        fileName = fileName.Substring(settings.SearchPath1.Length );
                    }

        // The lookup key is the lower-cased name without its extension, passed through
        // GetFullPathKey. Its hash code is compared first because that is cheap.
        string FileID = StripFileExtension(fileName).ToLower();
        FileID = GetFullPathKey(FileID);

        int FileCodeHashCode = FileID.GetHashCode();

        foreach (var fd in FileList.DocFileInfo)
        {

            // Different keys can share a hash code, so the display name is also compared without
            // regard to case. The first entry that passes both tests is returned.
            if (fd.FileCodeHashCode == FileCodeHashCode)
                    {
                if (fd.DisplayFileName.ToLower() == fileName.ToLower())
                        {
                            return fd;
                        }
            }
        }
        return theFiledata;
    }

	/// <summary>
	/// Collects the paths of files matching Filter in SourceFolder and every folder below it. It
	/// uses an explicit stack rather than recursion, so deep trees do not grow the call stack.
	/// Because the stack pops the last folder pushed, subfolders are visited depth-first in reverse
	/// listing order.
	/// </summary>
	public List<string> FindFilesRecursive(string SourceFolder, string Filter)
	{
		List<string> files = new List<string>();

        Stack<string> dirs = new Stack<string>();

		dirs.Push(SourceFolder);

		while (dirs.Count > 0) {
			string currentDir = dirs.Pop();

			// An exception skips the rest of that folder, including its subfolders. Files already
			// added from it stay in the list.
			try {
				files.AddRange (Directory.GetFiles(currentDir, Filter));

				foreach (string str in Directory.GetDirectories(currentDir)) {
					dirs.Push(str);
				}


			} catch {
				//Ignore folders that the user cannot access.
			}
		}
		return files;
	}

    /// <summary>
    /// While the settings form is open, the progress window is brought up as well before the status
    /// window is shown and raised.
    /// </summary>
    private void OnStatusMenuClick(object sender, EventArgs e)
    {

        if (settingsFormOpen)
        {
           ShowProgressWindow();
        }
        statusReporter.Show();
        statusReporter.BringToFront();

    }

    private void OnToggleVisibilityClick(object sender, EventArgs e)
    {
        // Opacity goes to 0 when the form is hidden and back to 1 before it is shown, so the form
        // comes back fully opaque.
        if (this.Visible)
        {
            Opacity = 0d;
            this.Hide();
        }
        else
        {
            Opacity = 1d;
            base.Show();
            Activate();
        }
    }

    #region "Startup and closing SD"

    public void ShowFirstRunTooltip()
    {
        // The first-run balloon appears only once: the flag is saved straight away so later runs
        // skip it.
        if (settings.FirstTooltipShown == false)
        {
            // The tray icon is made visible first because a balloon tip is shown from the icon.
            trayIcon.Visible = true;
            trayIcon.ShowBalloonTip(settings.TooltipBalloonTime, "Pelmetro", "Pelmetro is now running in the system tray.\r\nRight click for options", ToolTipIcon.Info);
            settings.FirstTooltipShown = true;
            settings.SaveSettings();
        }
    }

    internal void ShowFirstSyncTooltip()
    {
        trayIcon.Visible = true;
        // This balloon stays up for half the configured balloon time.
        trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2, "Pelmetro", "Now running in the system tray\r\nBusy doing your first sync", ToolTipIcon.Info);
    }

    internal void ShowWordErrorTooltip(string title, string msg)
    {

        if (settings.ShowWordErrorTooltipBalloons == false)
        {
            return;
        }

        // Every error is passed to ReportError. WordErrorCount is not reset here, so from the
        // third call on the method returns before showing a balloon.
        WordErrorCount++;
        if (WordErrorCount > 2) // limit the balloon tips 
        {
            ReportError(0, new System.Exception("locked Word file"), title + " " + msg);
            return;
        } 
           else {
            ReportError(0, new System.Exception("locked Word file"), title + " " + msg);
        }

        trayIcon.Visible = true;
        trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2, title, msg, ToolTipIcon.Info);
    }

    internal void ShowNewFileBalloon(string title, string msg, int bubbleTime, ToolTipIcon icon)
    {

        // The caller chooses how long the balloon stays and its icon; nothing is shown when
        // ShowNewFilePopups is off.
        if (settings.ShowNewFilePopups == false)
        {
            return;
        }

        trayIcon.Visible = true;
        trayIcon.ShowBalloonTip(bubbleTime, title, msg, icon);

    }

    private void OnExitMenuClick(object sender, EventArgs e)
    {
        ExitApplication();
    }

    internal void ExitApplication()
    {
        // The tray icon is hidden and pending messages are processed before closing, so the icon
        // is removed from the tray before the form closes and the application exits.
        trayIcon.Visible = false;
        Application.DoEvents();
        Thread.Sleep(56);

        Close();
        Thread.Sleep(25);
        Application.Exit();

    }

    /// <summary>
    /// An existing ProgressWindow is reused. If Show throws, for example on a form that has been
    /// disposed, a new AccountSettingsForm replaces it. Afterwards the log options are hidden,
    /// settingsFormOpen is set, the command line is parsed again, the hashes are reset with any
    /// failure ignored, and IsSyncStopping is cleared.
    /// </summary>
    internal void ShowProgressWindow()
    {
        if (ProgressWindow != null)
        {
            ProgressWindow.BringToFront();

            try
            {
                ProgressWindow.Show();

            }
            catch
            {
                ProgressWindow = new AccountSettingsForm(this);
                ProgressWindow.Show();
            }

        }
        else
        {
            ProgressWindow = new AccountSettingsForm(this);
            ProgressWindow.Show();
        }

        ProgressWindow.SetLogOptionsVisible(false);

        settingsFormOpen = true;
        ParseCommandLine();
        try
        {
            ProgressTracker.InitializeRandomHashes();
        }
        catch
        {
        }
        IsSyncStopping = false;

    }

    private void OnResumeClick(object sender, EventArgs e)
    {
        SetSyncPaused(false);

    }

    internal void SetSyncPaused(bool showMessage)
    {
        // True unless the user paused sync; RestartSyncAfterPrefs reads this when the settings
        // window closes.
        ResumeSyncAfterPrefs = !userPaused;

        Thread.Sleep(10);

        // Without showMessage, ResumeSync is called and the paused notice is set as the details
        // text; with it, PauseForSettings is called instead.
        if (!showMessage)
        {
            statusReporter.ResumeSync();
            statusReporter.SetDetailsText("Sync paused while settings are changed." + "\r\n" + "Close the preferences window to re-enable sync.");
        }
        else
        {
            statusReporter.PauseForSettings();
        }

        Thread.Sleep(55);
        // The status button and the sync menu item stay disabled until RestartSyncAfterPrefs
        // enables them again.
        statusReporter.SetButtonEnabled(false);

        SyncMenuItem.Enabled = false;

        Thread.Sleep(55);
        Application.DoEvents();
        Thread.Sleep(55);

        ShowProgressWindow();
        IsSyncStopping = false;

        try
        {
            ProgressTracker.InitializeRandomHashes();
        }
        catch
        {
        }
    }


    /// <summary>
    /// Enables the controls again, clears IsSyncStopping, resets the hashes and marks a restart as
    /// pending. Manual and DayTime modes do not restart here: Manual shows a prompt, DayTime
    /// schedules the next daily run, and both clear ResumeSyncAfterPrefs and return. In other modes
    /// SuspendSync is called when ResumeSyncAfterPrefs is set; otherwise the details text is
    /// cleared.
    /// </summary>
    internal void RestartSyncAfterPrefs()
    {
        LogStatus("RestartAfterPrefsClose called");
        statusReporter.SetButtonEnabled(true);

        SyncMenuItem.Enabled = true;

        IsSyncStopping = false;

        try
        {
            ProgressTracker.InitializeRandomHashes();
        }
        catch
        {
        }

        SyncRestartPending = true;

        // The non-short-circuit | evaluates both comparisons, but on bools it gives the same
        // result as ||.
        if (settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual | settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
        {
            if (settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual)
            {
                statusReporter.SetDetailsText("Sync timing mode set to Manual. " + "\r\n" + "Click Start to start Sync now.");
            }
            else if (settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                ScheduleDailySync();
                statusReporter.SetDetailsText("Sync timing mode set to once a day. " + "\r\n" + "next sync due at " + settings.SyncTimeOfDay.ToString() + "\r\n" + "or click Start to start Sync now.");
            }
            LogStatus("Not restarting sync cos of Currentsynctype mode");
            ResumeSyncAfterPrefs = false;
            return;
        }
        if (ResumeSyncAfterPrefs)
        {
            statusReporter.SuspendSync();
        }
        else
        {
            statusReporter.SetDetailsText("");
        }
    }


    private void OnOpenFolderClick(object sender, EventArgs e)
    {
        Process.Start("explorer.exe", settings.SearchPath1);
    }

    private void OnPreferencesClick(object sender, EventArgs e)
    {
        ShowPreferencesWindow();
    }

    /// <summary>
    /// Uses the same reuse-or-recreate pattern as ShowProgressWindow, with SearchForm.
    /// </summary>
    internal void ShowPreferencesWindow()
    {
        if (PreferencesWindow != null)
        {
            PreferencesWindow.BringToFront();

            try
            {
                PreferencesWindow.Show();

            }
            catch
            {
                PreferencesWindow = new SearchForm(this);
                PreferencesWindow.Show();
            }

        }
        else
        {
            PreferencesWindow = new SearchForm(this);
            PreferencesWindow.Show();
        }


    }

    private void OnHelpClick(object sender, EventArgs e)
    {

        if (!String.IsNullOrEmpty(HelpTopic))
        {
            // HelpTopic is opened only when it is longer than three characters and HasHelpTopic is
            // set; in every other case settings.HelpURL is opened.
            if (HelpTopic.Length > 3 & HasHelpTopic)
            {
                OpenUrl(HelpTopic);

                return ;
            }

        }

        OpenUrl(settings.HelpURL);
    }

    /// <summary>
    /// While settings are open, a double-click raises the progress window and ignores any error
    /// from Activate. Otherwise it shows the status form or, depending on ShowStatFormOnDblClick,
    /// hides the tray menu and opens SearchPath1 in Explorer.
    /// </summary>
    private void OnTrayDoubleClick(object sender, MouseEventArgs e)
    {
        if (settingsFormOpen == true)
        {
            ShowProgressWindow();
            try
            {
                ProgressWindow.Activate();
            }
            catch
            {
            }
        }
        else
        {
            if (settings.ShowStatFormOnDblClick) {
                statusReporter.Activate();
                statusReporter.Show();
                statusReporter.BringToFront();
                } 
                else
                {
                if (trayMenu.Visible)
                {
                    trayMenu.Hide();
                }
                System.Diagnostics.Process.Start("explorer.exe", settings.SearchPath1);
            }

        }
    }

    private void OnTrayMouseUp(object sender, MouseEventArgs e)
    {

        // A left-button release with a click count of zero toggles the tray menu. The menu is
        // opened by calling NotifyIcon's non-public ShowContextMenu through reflection, so it
        // appears at the cursor as it does on a right-click. GetMethod returns null if that member
        // does not exist.
        if (e.Button == MouseButtons.Left && e.Clicks == 0)
        {
            // intercept left button clicks and hide menu if open
            if (trayMenu.Visible)
            {
                trayMenu.Hide();
            }
            else
            {
                typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(trayIcon, null);
            }
            return;

        }
        else if (e.Button == MouseButtons.Left)
        {
            trayMenu.Hide();

            if (settingsFormOpen == true)
            {
                ShowProgressWindow();
                try
                {
                    ProgressWindow.Activate();
                }
                catch
                {
                }
            }
            if (settings.ShowStatFormOnDblClick)
            {
                statusReporter.Activate();
                statusReporter.Show();
                statusReporter.BringToFront();
            }
        }

    }

    #endregion
    
    
    internal void SetTrayStatusText(string msg)  
    {

        trayIcon.Text = "Pelmetro\r\n" + msg;

        // For a different_user account the extra menu item is shown, and the first tooltip line
        // becomes the lower-cased part of GUserName before '@'. With no '@', IndexOf returns -1
        // and Substring throws; the exception is caught, so the "Pelmetro" line stays.
        if (AccountStatus == "different_user") {
            DifferentUserMenuItem.Visible = true;
            try
            {
                string TempStr = settings.GUserName.Substring(0, settings.GUserName.IndexOf('@')).ToLower();
                trayIcon.Text = TempStr + "\r\n" + msg;
            }
            catch
            {
            }
        }

    }


    /// <summary>
    /// With doNow the menu text is set directly on the calling thread. Otherwise
    /// StatusTextUpdate.ApplyText is run on trayMenu's UI thread through Invoke, which waits until
    /// it has finished.
    /// </summary>
    internal void SetSyncMenuText(string txt, bool doNow )
    {
        StatusTextUpdate dele = new StatusTextUpdate();
		dele.Host = this;
		dele.Text = txt;
        if (doNow) {
			SyncMenuItem.Text = dele.Text;
        } else {
			object result = trayMenu.Invoke(new MethodInvoker(dele.ApplyText));
        }

    }



    private void OnStatusClick(object sender, EventArgs e)
    {
        statusReporter.ApplyPauseState();

    }


    /// <summary>
    /// Each click creates and shows a new OptionsForm; an earlier one is not reused.
    /// </summary>
    private void OnOptionsClick(object sender, EventArgs e)
    {
        OptionsForm Folders = new OptionsForm(this);

        Folders.Show();
    }


    internal void SetPauseMenuEnabledAsync(bool visible)
    {

        // The helper carries Host and the value across the thread boundary, and Invoke blocks
        // until ApplyVisibility has run on the UI thread.
        EnabledUpdate dele = new EnabledUpdate();
		dele.Host = this;
		dele.Visible = visible;
		object result = trayMenu.Invoke(new MethodInvoker(dele.ApplyVisibility));

    }


    internal void SetStatusAsync(bool _isPaused)
    {

        // Runs BonusButtonUpdater.ApplyBonusState on the UI thread with _isPaused as its Visible
        // value, waiting for it to finish.
        BonusButtonUpdater dele = new BonusButtonUpdater();
		dele.Host = this;
		dele.Visible = _isPaused;
		object result = trayMenu.Invoke(new MethodInvoker(dele.ApplyBonusState));

        Thread.Sleep(10);


    }

    private void OnSyncNowClick(object sender, EventArgs e)
    {
        ShowRegistrationPrompt();
    }

    internal void SetSyncStateAsync(bool visible)
    {

        // Runs BonusButtonVisibility.ApplyBonusVisibility on the UI thread through a blocking
        // Invoke.
        BonusButtonVisibility dele = new BonusButtonVisibility();
		dele.Host = this;
		dele.Visible = visible;
		trayMenu.Invoke(new MethodInvoker(dele.ApplyBonusVisibility));

        Thread.Sleep(10);


    }
}
}
