/*
 * Code-behind for the settings form's tab switching, account shortcut and wizard buttons, OAuth
 * checkbox, and the file filter tab. Each filter control writes straight into appEngine.Settings
 * as it changes, so no separate save step is needed for filters. LoadFilterSettings is the only
 * path from settings to controls. The Save* handlers go the other way, through ValidateFilterText,
 * which normalises comma-separated lists. The date and size handlers keep the paired controls
 * consistent with each other before storing them.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace DriveSync
{
    public partial class AccountSettingsForm : Form
    {

        /// <summary>
        /// Copies the history limit text into the log limit box, then pushes the current user name
        /// and history limit to the settings file.
        /// </summary>
        private void OnAccountNameChanged(object sender, EventArgs e)
        {
            maskedLogLimit.Text = maskedHistoryLimit.Text;
            UpdateSettingFileFromForm(appEngine.Settings.GUserName, maskedHistoryLimit.Text);
        }

        /// <summary>
        /// Forces basic mode each time the form is opened, so a previous Advanced toggle does not
        /// carry over.
        /// </summary>
        internal void ShowOptions()
        {
            appEngine.Settings.ShowAdvancedSettings = false;
            RefreshTabs();

            base.Show();
            BringToFront();
            mainTabs.Update();
            Update();
        }

        private void OnAdvancedButtonClick(object sender, EventArgs e)
        {
            appEngine.Settings.ShowAdvancedSettings = !appEngine.Settings.ShowAdvancedSettings;
            RefreshTabs();
        }

        /// <summary>
        /// Rebuilds the visible tab set from ShowAdvancedSettings and relabels the toggle button to
        /// offer the other mode.
        /// </summary>
        private void RefreshTabs()
        {
            if (!appEngine.Settings.ShowAdvancedSettings)
            {
                ShowBasicTabs();
                buttonIconRefresh.Text = "&Advanced options...";
            }
            else
            {
                ShowAdvancedTabs();
                buttonIconRefresh.Text = "B&asic options...";
            }
        }

        /// <summary>
        /// Clearing first is required because TabPages.Add appends, and switching modes would
        /// otherwise stack both tab sets.
        /// </summary>
        private void ShowBasicTabs()
        {
            mainTabs.TabPages.Clear();
            mainTabs.TabPages.Add(tabSyncHistory);
            LoadFileOptionsIntoControls();
        }



        /// <summary>
        /// The pages are added in this order, which is the order the tabs appear.
        /// </summary>
        private void ShowAdvancedTabs()
        {
            mainTabs.TabPages.Clear();
            mainTabs.TabPages.Add(tabGeneral);
            mainTabs.TabPages.Add(tabAccount);
            mainTabs.TabPages.Add(tabFolders);
            mainTabs.TabPages.Add(tabLogs);
            mainTabs.TabPages.Add(tabSyncOptions);
            mainTabs.TabPages.Add(tabAdvanced);
            mainTabs.TabPages.Add(tabWelcome);

            mainTabs.TabPages.Add(tabAbout);
            LoadAdvancedOptionsIntoControls();
        }

        private void OnVisibleRefreshTabs(object sender, EventArgs e)
        {
            // Only refreshes outside setup mode and when isAdvancedShown is false.
            if ((!isSetupMode & !isAdvancedShown))
            {
                RefreshTabs();
            }
        }

        private void OnCreateShortcutClick(object sender, EventArgs e)
        {
            // Convert.ToString returns an empty string for a null selection, so a missing item is
            // rejected by the "@" check.
            String username = Convert.ToString(comboDebugMode.SelectedItem);
            if (!username.Contains("@") | String.IsNullOrEmpty(username))
            {
                DialogResult x = MessageBox.Show("Invalid Pelmetro account name.", "Cannot create shortcut", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string arguments = "-u \"" + username.ToLower().Replace("\"", "") + "\"";
            System.Diagnostics.Process.Start(Application.ExecutablePath, arguments);
        }
        private void OnSetupWizardClick(object sender, EventArgs e)
        {
            RunAccountWizard();

        }
        /// <summary>
        /// Appends a marker line to a text file under the roaming AppData folder, raises the
        /// engine's RunAccountWizardNow flag, then stops its timer.
        /// </summary>
        internal void RunAccountWizard()
        {
            File.AppendAllText(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\RunWiz.txt", "run the account wizard");
            appEngine.RunAccountWizardNow = true;
            appEngine.StopTheTimerNow();
        }

        private void OnApplyClick(object sender, EventArgs e)
        {
            appEngine.ApplySettings();
        }

        private void OnResetSettingsClick(object sender, EventArgs e)
        {
            appEngine.ResetSettings();
        }

        private void OnAccountWizardClick(object sender, EventArgs e)
        {
            RunAccountWizard();
        }

        private void OnSecondaryActionClick(object sender, EventArgs e)
        {
            CreateDesktopShortcut();
        }

        private void OnRestoreDefaultsClick(object sender, EventArgs e)
        {
            appEngine.ResetSettings();
        }

        private void OnResetOAuthClick(object sender, EventArgs e)
        {
            appEngine.OAuth.Authorize();
        }

        private void OnOAuthChanged(object sender, EventArgs e)
        {
            UpdateOAuthState();
        }

        /// <summary>
        /// isFormReady acts as a re-entrancy guard. While it is true, nested calls triggered by
        /// this method's own control changes return immediately.
        /// </summary>
        private void UpdateOAuthState()
        {
            if (isFormReady) { return; }

            // When the box is checked, authorization runs first and UseOAuth decides the outcome.
            // If it succeeded, the manual log folder and limit inputs are disabled.
            if (checkIconOptD.Checked)
            {
                appEngine.OAuth.Authorize();
                if (appEngine.Settings.UseOAuth)
                {
                    textLogFolder.Enabled = false;
                    maskedLogLimit.Enabled = false;
                    maskedHistoryLimit.Enabled = false;
                }
                else
                {
                    // The guard is set before unchecking because setting Checked to false raises
                    // the checked-changed event again. The guard makes that nested call return at
                    // once.
                    isFormReady = true;
                    textLogFolder.Enabled = true;
                    maskedLogLimit.Enabled = true;
                    maskedHistoryLimit.Enabled = true;
                    checkIconOptD.Checked = false;
                }

            }
            else
            {
                textLogFolder.Enabled = true;
                maskedLogLimit.Enabled = true;
                maskedHistoryLimit.Enabled = true;
                appEngine.Settings.UseOAuth = false;
            }
            // Clears the guard and the engine's OverrideRunningOperation flag on every path that
            // gets past the first check.
            isFormReady = false;
            appEngine.OAuth.OverrideRunningOperation = false;
        }

        private void OnUnusedEvent(object sender, EventArgs e)
        {

        }
        private void OnOAuthCheckedChanged(object sender, EventArgs e)
        {
            UpdateOAuthState();
        }

        private void OnNoActionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Loads every filter control from settings. Each list is joined with commas, spaces are
        /// removed and the trailing comma is trimmed, e.g. "a b","c" becomes "ab,c". An empty list
        /// leaves the box empty.
        /// </summary>
        private void LoadFilterSettings(object sender, EventArgs e)
        {

            string s = "";
            string tmp;

            foreach (string file in appEngine.Settings.FileAndFolderNamesToIgnore)
            {
                tmp = file.Replace(" ", "");
                s += tmp + ",";
            }
            if (s.Length > 1) { s = s.Remove(s.Length - 1); }
            textAdvancedC.Text = s;

            s = "";
            foreach (string file in appEngine.Settings.ExtensionsToIgnore)
            {
                tmp = file.Replace(" ", "");
                s += tmp + ",";
            }
            if (s.Length > 1) { s = s.Remove(s.Length - 1); }
            textAdvancedB.Text = s;

            s = "";
            foreach (string file in appEngine.Settings.IgnoreFilesContainingTheseStrings)
            {
                tmp = file.Replace(" ", "");
                s += tmp + ",";
            }
            if (s.Length > 1) { s = s.Remove(s.Length - 1); }
            textAdvancedA.Text = s;

            ///Make sure dates haven't been set to zero
            if (appEngine.Settings.IgnoreBefore.Year < 2) appEngine.Settings.IgnoreBefore = System.DateTime.Today.AddYears(-3);
            // Each date and number control is enabled only when its matching Do* flag is on. The
            // value is still loaded while the control is disabled.
            dateTo.Enabled = appEngine.Settings.DoSyncBefore;
            dateTo.Value = appEngine.Settings.IgnoreBefore;
            checkAdvancedB.Checked = appEngine.Settings.DoSyncBefore;

            if (appEngine.Settings.IgnoreAfter.Year < 2) appEngine.Settings.IgnoreAfter = System.DateTime.Today.AddYears(-1);
            dateFrom.Enabled = appEngine.Settings.DoSyncAfter;
            dateFrom.Value = appEngine.Settings.IgnoreAfter;
            checkAdvancedA.Checked = appEngine.Settings.DoSyncAfter;

            numericAdvancedA.Enabled = appEngine.Settings.DoSyncAge;
            numericAdvancedA.Value = appEngine.Settings.IgnoreFileAgeDays;
            checkAdvancedE.Checked = appEngine.Settings.DoSyncAge;

            numericAdvancedC.Enabled = appEngine.Settings.DoMinSize;
            // Zero sizes are replaced with fixed defaults and written back to settings before they
            // are shown.
            if (appEngine.Settings.UMinFileSize == 0) { appEngine.Settings.UMinFileSize = 1000; }
            numericAdvancedC.Value = appEngine.Settings.UMinFileSize;
            checkAdvancedD.Checked = appEngine.Settings.DoMinSize;

            numericAdvancedB.Enabled = appEngine.Settings.DoMaxSize;
            if (appEngine.Settings.UMaxFileSize == 0) { appEngine.Settings.UMaxFileSize = 10737418240; }
            numericAdvancedB.Value = appEngine.Settings.UMaxFileSize;
            checkAdvancedC.Checked = appEngine.Settings.DoMaxSize;

            checkAdvancedF.Checked = appEngine.Settings.DoRegEx;
            patternTextBox.Text = appEngine.Settings.FileOrFolderMatchRegex;
            patternTextBox.Enabled = checkAdvancedF.Checked;

        }
        /// <summary>
        /// The box is normalised first, so the stored array holds lower-case, de-duplicated names
        /// with no spaces.
        /// </summary>
        private void SaveFileAndFolderNames(object sender, EventArgs e)
        {
            ValidateFilterText(textAdvancedC, false);
            appEngine.Settings.FileAndFolderNamesToIgnore = textAdvancedC.Text.Split(',');
        }

        /// <summary>
        /// Normalises a comma-separated filter box in place and returns true if any
        /// BadFilePathChars entry was found. Spaces are removed, semicolons become commas, bad
        /// characters are stripped, and entries are trimmed, lower-cased and de-duplicated. With
        /// the dot flag on, "TXT; .Doc, txt" becomes ".txt,.doc". Empty text passes through " " and
        /// ends as "".
        /// </summary>
        private bool ValidateFilterText(TextBox tbox, bool putDotBeforeEachExtension)
        {
            if (String.IsNullOrEmpty(tbox.Text))///make sure text isn't empty
            {
                tbox.Text = " ";
            }
            string s = tbox.Text;
            bool badStringDetected = false;
            s = s.Replace(" ", "");///get rid of spaces
            s = s.Replace(";", ",");///get rid of semicolons, too
            // Bad characters are removed before splitting, so a name containing one is kept with
            // that character deleted rather than dropped.
            for (int i = 0; i < appEngine.Settings.BadFilePathChars.Length; i++)
            {
                if (s.Contains(appEngine.Settings.BadFilePathChars[i])) { badStringDetected = true; }
                s = s.Replace(appEngine.Settings.BadFilePathChars[i].ToString(), "");
            }
            string[] ss = s.Split(',');
            List<string> list = new List<string>();
            foreach (string ext in ss)
            {
                string extt = ext.Trim();
                if (!String.IsNullOrEmpty(extt))
                {
                    if (putDotBeforeEachExtension)
                    {
                        if (!extt.StartsWith("."))
                        {
                            list.Add("." + extt.ToLower());
                        }
                        else
                        {
                            list.Add(extt.ToLower());
                        }
                    }
                    else
                    {
                        list.Add(extt.ToLower());
                    }
                }
            }
            // Distinct keeps the first occurrence, so the original order of entries is preserved.
            string[] asArray = list.Distinct().ToArray();
            if (badStringDetected)
            {
                // Shows a red warning in the box for 1.5 seconds by blocking the calling thread.
                // The colour is then restored and the cleaned list overwrites the message.
                Color current = tbox.ForeColor;
                tbox.ForeColor = System.Drawing.Color.Red;
                tbox.Text = "Illegal file name character detected.";
                tbox.Update();
                System.Threading.Thread.Sleep(1500);
                tbox.ForeColor = current;
            }
            s = "";
            foreach (string ext in asArray)
            {
                s += ext + ",";
            }
            if (s.Length > 1) { s = s.Remove(s.Length - 1); }
            tbox.Text = s;
            tbox.Update();
            return badStringDetected;
        }

        private void SaveExtensionsToIgnore(object sender, EventArgs e)
        {
            // Passing true makes every extension start with a dot before the list is stored.
            bool x = ValidateFilterText(textAdvancedB, true);
            appEngine.Settings.ExtensionsToIgnore = textAdvancedB.Text.Split(',');
        }

        private void OnEmptyTextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Ensures the four built-in ignore strings are always present. The text is validated first
        /// so the Contains test sees lower-case, space-free text. Any missing default is prepended,
        /// and a second validation removes duplicates and empties. For input "tmp", the result
        /// starts with the defaults in reverse array order, followed by tmp.
        /// </summary>
        private void SaveIgnoredStrings(object sender, EventArgs e)
        {
            string[] defaultStrings = new string[]{
                                                ".sdbak",
                                                ".sdtmp",
                                                "_pelmetro_backup_",
                                                "~$"
            };
            ValidateFilterText(textAdvancedA, false);
            // ValidateFilterText can leave the box empty, so a space is put back. The second
            // validation strips it again, e.g. a trailing ", " left after prepending.
            if (String.IsNullOrEmpty(textAdvancedA.Text))
            {
                textAdvancedA.Text = " ";
            }
            string newstring = textAdvancedA.Text;
            ///Prepend default strings if they don't yet exist
            foreach (string s in defaultStrings)
            {
                // This is a substring test on the whole list, so a longer user entry containing a
                // default counts as present.
                if (!newstring.Contains(s)) { newstring = s + "," + newstring; }
            }
            textAdvancedA.Text = newstring;
            ValidateFilterText(textAdvancedA, false);
            appEngine.Settings.IgnoreFilesContainingTheseStrings = textAdvancedA.Text.Split(',');

        }

        /// <summary>
        /// The before-date filter and the file-age filter are mutually exclusive, so turning one on
        /// clears the other. When the after-date is also active, the before-date is pulled to one
        /// day earlier than it, e.g. after 10 Mar and before 15 Mar makes before 9 Mar.
        /// </summary>
        private void OnSyncBeforeChanged(object sender, EventArgs e)
        {
            dateTo.Enabled = checkAdvancedB.Checked;
            if ((checkAdvancedE.Checked) & (checkAdvancedB.Checked))
            {
                checkAdvancedE.Checked = false;
            }
            if ((dateTo.Value > dateFrom.Value) & (checkAdvancedA.Checked))
            {
                dateTo.Value = dateFrom.Value.AddDays(-1);
            }
            appEngine.Settings.DoSyncBefore = checkAdvancedB.Checked;
            appEngine.Settings.IgnoreBefore = dateTo.Value;

        }

        /// <summary>
        /// Mirrors OnSyncBeforeChanged. When the before-date is active and later than this date,
        /// the after-date is pushed to one day past it.
        /// </summary>
        private void OnSyncAfterChanged(object sender, EventArgs e)
        {
            dateFrom.Enabled = checkAdvancedA.Checked;
            if ((checkAdvancedE.Checked) & (checkAdvancedA.Checked))
            {
                checkAdvancedE.Checked = false;
            }
            if ((dateTo.Value > dateFrom.Value) & (checkAdvancedB.Checked))
            {
                dateFrom.Value = dateTo.Value.AddDays(1);
            }
            appEngine.Settings.DoSyncAfter = checkAdvancedA.Checked;
            appEngine.Settings.IgnoreAfter = dateFrom.Value;
        }

        /// <summary>
        /// Enabling the age filter clears both date checkboxes. The age in days is stored as UInt32
        /// from the spinner's decimal value.
        /// </summary>
        private void OnSyncAgeChanged(object sender, EventArgs e)
        {
            numericAdvancedA.Enabled = checkAdvancedE.Checked;
            if ((checkAdvancedE.Checked) & (checkAdvancedA.Checked))
            {
                checkAdvancedA.Checked = false;
            }
            if ((checkAdvancedE.Checked) & (checkAdvancedB.Checked))
            {
                checkAdvancedB.Checked = false;
            }
            appEngine.Settings.DoSyncAge = checkAdvancedE.Checked;
            appEngine.Settings.IgnoreFileAgeDays = (UInt32)numericAdvancedA.Value;
        }

        private void OnMinSizeChanged(object sender, EventArgs e)
        {
            numericAdvancedC.Enabled = checkAdvancedD.Checked;
            appEngine.Settings.DoMinSize = checkAdvancedD.Checked;
            appEngine.Settings.UMinFileSize = (UInt64)numericAdvancedC.Value;
        }

        private void OnMaxSizeChanged(object sender, EventArgs e)
        {
            numericAdvancedB.Enabled = checkAdvancedC.Checked;
            appEngine.Settings.DoMaxSize = checkAdvancedC.Checked;
            appEngine.Settings.UMaxFileSize = (UInt64)numericAdvancedB.Value;
        }

        /// <summary>
        /// Editing the before-date moves the after-date forward, to one day past it, when the
        /// after-date is active. The opposite handler below moves the before-date back instead.
        /// </summary>
        private void OnIgnoreBeforeValueChanged(object sender, EventArgs e)
        {
            if ((dateTo.Value > dateFrom.Value) & (checkAdvancedA.Checked))
            {
                dateFrom.Value = dateTo.Value.AddDays(1);
            }
            appEngine.Settings.IgnoreBefore = dateTo.Value;
        }

        private void OnIgnoreAfterValueChanged(object sender, EventArgs e)
        {
            if ((dateTo.Value > dateFrom.Value) & (checkAdvancedB.Checked))
            {
                dateTo.Value = dateFrom.Value.AddDays(-1);
            }
            appEngine.Settings.IgnoreAfter = dateFrom.Value;
        }

        private void OnIgnoreAgeDaysChanged(object sender, EventArgs e)
        {
            appEngine.Settings.IgnoreFileAgeDays = (UInt32)numericAdvancedA.Value;
        }

        /// <summary>
        /// Keeps max at least min. If min exceeds max, max becomes min + 2, e.g. min 5000 and max
        /// 3000 gives max 5002. Both values are stored each time.
        /// </summary>
        private void OnMinSizeSpinChanged(object sender, EventArgs e)
        {
            if (numericAdvancedC.Value > numericAdvancedB.Value)
            {
                numericAdvancedB.Value = numericAdvancedC.Value + 2;
            }
            appEngine.Settings.UMinFileSize = (UInt64)numericAdvancedC.Value;
            appEngine.Settings.UMaxFileSize = (UInt64)numericAdvancedB.Value;
        }

        /// <summary>
        /// Same rule as OnMinSizeSpinChanged, so either spinner can trigger the adjustment.
        /// </summary>
        private void OnMaxSizeSpinChanged(object sender, EventArgs e)
        {
            if (numericAdvancedC.Value > numericAdvancedB.Value)
            {
                numericAdvancedB.Value = numericAdvancedC.Value + 2;
            }
            appEngine.Settings.UMinFileSize = (UInt64)numericAdvancedC.Value;
            appEngine.Settings.UMaxFileSize = (UInt64)numericAdvancedB.Value;
        }

        /// <summary>
        /// Only enables or disables the pattern box. The pattern text itself is not saved by this
        /// handler.
        /// </summary>
        private void OnRegExToggled(object sender, EventArgs e)
        {
            appEngine.Settings.DoRegEx = checkAdvancedF.Checked;
            patternTextBox.Enabled = checkAdvancedF.Checked;
        }
    }
}
