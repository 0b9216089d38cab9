using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace WindowsFormsApplication1
{
    public partial class StatusForm : Form
    {
        private Form1 MainForm;
        internal int TotalFiles;
        
        internal string ActiveFile = "";
        internal string UpDownMessage = "";

        internal string CurrentText = "";
        private bool ShowErrText;
        internal volatile bool BusyCopyingFoldersLocally = false;
        bool firstRun = true;

        DateTime time1;
        DateTime time2;

        Image SyncIcon;
        Image TickIcon;
        Image ErrorIcon;
        Image PausedIcon;
        Image WarningIcon;
        Image InfoIcon;

        string CurrentStatus = "";
        int CurrentFileCounter;
        long TotalBytes;
        long CurrentByteCounter;

        public StatusForm(Form1 Form1In)
        {
            MainForm = Form1In;
            
            InitializeComponent();

            labTitle.BackColor = Color.Transparent;
            pictureBox.BackColor = Color.Transparent;

            // The window handle does not exist yet, so the Invoke in SetFormTitle throws and its
            // catch sets Text directly.
            ResetStatus();

            // Resource names must match the embedded names (default namespace plus folder)
            // exactly, or no stream is returned and the image load fails.
            SyncIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.folder_arrows.png"));
            TickIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.GreenTick.png"));
            ErrorIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.RedErrorCross.png"));
            PausedIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.paused.png"));
            WarningIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.warning.ico"));
            InfoIcon = Image.FromStream(this.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.info_icon.png"));

        }

        internal void ResetStatus()
        {
            labMainSyncStatus.Text = "No sync yet";
            labSD.Text = "";
            progressBarGlobal.Value = 0;
            SetFormTitle("Pelmetro");
        }

        internal void StartSync()
        {
            if (MainForm.Settings.FirstFullSyncDone == true)
            {
                SetMain("Syncing...");
            }
            else
            {
                SetMain("Doing initial sync...");
            }

            SetText("Initializing");
            SetProgress(0, 0);

            ShowSyncIcon();
            MainForm.SetRunningIcon();
            ActiveFile = "";
            UpDownMessage = "";
            TotalFiles = 0; // do not remove else calcs will be wrong (unlikely to be more than one global thread to run at a time, but code should be reentrant)

            SetPauseBtn("&Pause");
           
            ShowSyncIcon();
            MainForm.SetRunningIcon();
            string cMenuBtns = ("&Pause Pelmetro");

            try
            {
                // will throw an exception if the task bar icon is not yet ready.
                MainForm.SetSyncToolStripMenuPauseGo(cMenuBtns, firstRun); // else sync icons will stay out of sync with buttons depending on app start order
            }
            catch
            {
                // then nothing we can do.
            }

            MainForm.ShowForceSyncMenuItem(false);

            // Set the form title with name, then mark beta, portable and OEM versions.
            SetFormTitle(MainForm.Settings.GUserName + " - Pelmetro");
            // Later checks overwrite earlier ones, so OEM beats Portable, which beats Beta.
            if (MainForm.ThisIsABeta == true)
            {
                SetFormTitle(MainForm.Settings.GUserName + " - Pelmetro Beta");
            }
            if (MainForm.Settings.PortableVersion == true)
            {
                SetFormTitle(MainForm.Settings.GUserName + " - Pelmetro Portable");
            }
            if (MainForm.Pir8 == true)
            {
                SetFormTitle(MainForm.Settings.GUserName + " - Pelmetro OEM");
                MainForm.UpdateErrEvent("Pelmetro OEM ver Status OK");
                MainForm.LicServerLicType = "OEM.Corp";
            }
        }

        internal void SyncOK()
        {
            SetMain("All files up to date");
            SetText("");
            SetProgress(5, 100);
            ShowTickIcon();
            MainForm.ShowForceSyncMenuItem(true);
        }
        internal void SyncWaiting(string MainMessage)
        {
            PauseSyncNow();
            Application.DoEvents();
            SetMain(MainMessage);
            SetText("");
            SetProgress(0, 0);
            ShowInfoIcon();
            MainForm.ShowForceSyncMenuItem(true);
        }

        internal void SyncBad(int Criticality, string ErrMsg, string LongErrMsg)
        {
            // Criticality 2 or less changes only the detail text. The headline, bar and icon keep
            // their current state.
            if (Criticality <= 2)
            {
                SetText(LongErrMsg);
            }
            else
            {
                SetMain(ErrMsg);
                SetText(LongErrMsg);
                SetProgress(0, 0);

                // At or above the user's ErrorLevelFilter shows a warning icon, below it an info
                // icon.
                if (Criticality >= MainForm.Settings.ErrorLevelFilter)
                {
                    ShowWarningIcon();
                }
                else
                {
                    ShowInfoIcon();
                }
            }
            MainForm.ShowForceSyncMenuItem(true);
            // Any Criticality of 0 or more blocks the calling thread for 2 seconds before
            // returning.
            if (Criticality > -1)
            {
                Thread.Sleep(2000);
            }
        }

        internal void SetCurrentFileName(string Method, string PathFile, int ProgBarStart, long CurrentFileSize)
        {
            ActiveFile = PathFile;
            CurrentFileCounter++;
            // Byte and file counters only grow until SetTotalFiles resets them. Each call counts
            // as one more file, even a repeat of the same path.
            CurrentByteCounter = CurrentByteCounter + CurrentFileSize;
            // TotalFiles must already be set by SetTotalFiles for this pass. File 3 of 12 gives
            // 25.
            int FilePercent = (int)(100 * (float)(CurrentFileCounter) / (float)TotalFiles);
            CurrentStatus = Method + "\r\n" + PathFile + "\r\n  file " + CurrentFileCounter + " of " + TotalFiles;
            if (CurrentFileSize != 0)
            {
                // only adjust the text if we are showing a filesize, not on delete.
                CurrentStatus = CurrentStatus + " (" + MainForm.FormatBytes(CurrentByteCounter) + " of " + MainForm.FormatBytes(TotalBytes) + ")";
            }

            SetText(CurrentStatus);
            SetMain("Syncing...");
            ShowSyncIcon();
            SetProgress(ProgBarStart, FilePercent);
        }

        /// <summary>
        /// Call before the first SetCurrentFileName of a pass, or counts carry over from the last
        /// one.
        /// </summary>
        internal void SetTotalFiles(int inTotalFiles, long inTotalBytes)
        {
            TotalFiles = inTotalFiles;
            CurrentFileCounter = 0;
            TotalBytes = inTotalBytes;
            CurrentByteCounter = 0;
        }

        internal void ResUpProgress(long StartByte, long EndByte, long FileSize)
        {
            string ResumeUploadText = "";

            if (StartByte == 0)
            {
                time1 = DateTime.Now;
            }
            else
            {
                // After the first chunk, the interval runs from the previous call, so speed is per
                // chunk. It is shown only from the second chunk on.
                time1 = time2;
            }

            time2 = DateTime.Now;
            float Duration;

            // what speed were we going at?
            // bytes per second.
            Duration = (time2.Ticks - time1.Ticks) / (float)Math.Pow(10, 7);

            if (StartByte != 0 & Duration != 0)
            {
                ResumeUploadText = " (" + MainForm.FormatBytes(((long)((EndByte - StartByte) / Duration))) + " per second)";
            }
            if (FileSize != 0)
            {
                // Uses the midpoint of the chunk. StartByte 0, EndByte 999, FileSize 1000 gives
                // 499.5 / 1000, which truncates to 49.
                int FilePercent = (int)(100 * (float)(((double)(StartByte + EndByte) / 2)) / (float)FileSize);
                if (FilePercent == 49)
                {
                    // the percentage is "indeterminate" here, so show the status without it.
                    SetText(CurrentStatus);
                }
                else
                {
                    SetText(CurrentStatus + "\r\n  " + FilePercent + "% of this file uploaded" + ResumeUploadText);
                }
            }
            else
            {
                // we are flushing an empty file or somehow it has been deleted since we last checked.
                // should not really need to cater for the empty chuff, but just incase we do.
                SetText(CurrentStatus + "\r\n empty file" + ResumeUploadText);

            }
        }

        internal void ShowSyncIcon()
        {
            // Invoke waits for the UI thread, and Update repaints at once, so the icon is visible
            // before a long sync step continues.
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = SyncIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(SyncIcon);
        }

        internal void ShowTickIcon()
        {
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = TickIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(TickIcon);
        }

        internal void ShowErrorIcon()
        {
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = ErrorIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(PausedIcon);
        }

        internal void ShowPausedIcon()
        {
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = PausedIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(PausedIcon);
        }

        internal void ShowWarningIcon()
        {
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = WarningIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(SyncIcon);
        }

        internal void ShowInfoIcon()
        {
            pictureBox.Invoke((MethodInvoker)delegate
            {
                pictureBox.Image = InfoIcon;
                this.Update();
            });
            MainForm.SetSDMenuIcon(InfoIcon);
        }

        internal void SetMain(string MainText)
        {
            labMainSyncStatus.Invoke((MethodInvoker)delegate
            {
                labMainSyncStatus.Text = MainText;
                MainForm.SetNotifyText(MainText);
            });
            MainForm.SetSDMenuTitle(MainText);
        }

        internal void SetText(string Text)
        {
            // Controls may only be changed on the UI thread. Invoke marshals the change and
            // returns after it is done.
            labSD.Invoke((MethodInvoker)delegate
            {
                labSD.Text = Text;
            });
            // Kept so other threads can read the last detail text without touching the label.
            CurrentText = Text;
        }

        internal void SetFormTitle(string formTitle)
        {
            MethodInvoker Work = null;
            try
            {
                // Skips the cross-thread call when the title is unchanged. StartSync sets it up to
                // four times in a row.
                if (Text != formTitle)
                {
                    if (Work == null)
                    {
                        Work = delegate
                        {
                            Text = formTitle;
                        };
                    }
                    Invoke(Work);
                    Thread.Sleep(0);
                }
            }
            catch
            {
                Text = formTitle;
            }
        }

        internal void PauseGoButtonEnabled(bool Show)
        {
            btnPauseGo.Enabled = Show;
        }

        internal void SetProgress(int stage, int value)
        {

            // 0 initial
            // 1-2 sync
            // 3 get large files
            // 4 get other files
            // 5-9 delayed deletes
            // 10 complete

            MethodInvoker Work = null;

            int globalValue = 0;

            if (stage == 3 | stage == 4)
            {
                // Stages 3 and 4 each cover 30 points of the bar. Stage 3 at value 50 gives 30 + 0
                // + 15 = 45, and stage 4 at value 100 gives 30 + 30 + 30 = 90.
                globalValue = (int)(30 + 30 * (stage - 3) + .3 * value);
            }
            else if (stage < 3)
            {
                // Stages 0 to 2 each cover 10 points. Stage 2 at value 100 gives 20 + 10 = 30.
                globalValue = (int)(10 * stage + .1 * value);
            }
            else if (stage > 4)
            {
                // Stage 5 at value 100 gives 90 + 0 + 10 = 100. Stage 6 or higher already starts
                // above 100 and is dropped by the check below.
                globalValue = (int)(90 + 10 * (stage - 5) + .1 * value);
            }

            // Setting ProgressBar.Value above Maximum throws, so out-of-range stages leave the bar
            // as it is. The designer does not set Maximum, so it is 100.
            if (globalValue <= progressBarGlobal.Maximum)
            {
                try
                {
                    progressBarGlobal.Invoke((Work = delegate
                    {
                        progressBarGlobal.Value = globalValue; ;
                    }));
                }
                catch
                {
                }
            }
        }

        private void btnPauseGo_Click(object sender, EventArgs e)
        {
            BusyCopyingFoldersLocally = false;
            // Makes the toggle below write the "Sync paused" text for a button press.
            MainForm.ShowPaused = true;
            PauseOrStartSyncNowToggle();
            if (MainForm.GDocs.DoTrashListing == true)
            {
                MainForm.GeneralPauseAbort = true;	// set so the sub routine will end
                // PauseSyncNow clears the flag again and runs a second toggle, which always takes
                // the pause branch.
                PauseSyncNow();
            }
        }

        internal void PauseSyncFromError()
        {
            if (MainForm.SettingsFormActive == true)
            {
                return; // don't call if we have the settings form up, this will be invoked if the g-service closes to recheck, however if the settings form is active, the settings form
                // wants the g-docs service to keep going and if no server is available, pelmetro will appear to have entered a lockup status.
                // since we have changed the settings, we will need a new is alive check before we want to resume syncing in this case.
            }
            MainForm.GeneralPauseAbort = false;
            ShowErrText = true;
            PauseOrStartSyncNowToggle();
        }

        internal void PauseSyncNow()
        {
            MainForm.GeneralPauseAbort = false;
            ShowErrText = false;
            PauseOrStartSyncNowToggle();
        }

        internal void StartSyncNow()
        {
            MainForm.GeneralPauseAbort = true;
            ShowErrText = false;
            PauseOrStartSyncNowToggle();
        }

        internal void PauseOrStartSyncNowToggle()
        {
            // This overwrites whatever ShowErrText the caller set. "Sync paused" text is written
            // only when ShowPaused is true.
            ShowErrText = !MainForm.ShowPaused;
            string cMenu;

            // Callers pick the branch by setting GeneralPauseAbort first. False runs the pause
            // branch and leaves it true. True runs the resume branch and leaves it false.
            if (MainForm.GeneralPauseAbort == false)
            {
                if (ShowErrText == false)
                {
                    SetMain("Sync paused");
                    SetText("Paused");
                }

                MainForm.GeneralPauseAbort = true;
                MainForm.UpdateLogEvent("StatForm MainForm.SignalAbortAllGThreads()");
                MainForm.SignalAbortAllGThreads();

                SetPauseBtn("&Start");
                ShowPausedIcon();
                MainForm.SetPausedIcon();
                cMenu = "&Start Sync Now";
                if (MainForm.SettingsFormActive == true)
                {
                    SetText("Sync paused while settings are changed.\r\nClose the preferences window to re-enable sync.");
                }

                MainForm.ShowForceSyncMenuItem(false);
            }
            else
            {
                MainForm.GeneralPauseAbort = false;        // will set back to true when the p thread is active.
                SetPauseBtn("&Pause" );
                ShowSyncIcon();
                MainForm.SetRunningIcon();
                cMenu = ("&Pause Pelmetro");

                MainForm.ShowForceSyncMenuItem(false);

                // showing user as active, start syncing in the background again.
                MainForm.StartInitMainThread();
            }

            // when we leave the context menu on the task bar open, and then use this button to pause (should be set to start) previously when we then cliked the context menu button, 
            // it would crash. This is because the window detects a click, loses focus, then detects back in focus and tries to re-run the app. Hence the additional check we need to add". 
            // we will update this based off the running state. (i hate kludging this, but it works).
            // we also need to check that the menu actually exists.
            MainForm.SetSyncToolStripMenuPauseGo(cMenu, firstRun);
            // Only the first toggle hides the form, so a pause or start during startup does not
            // leave the window showing.
            if (firstRun == true)
            {
                try
                {
                    this.Hide();
                }
                catch { }
            }
            firstRun = false;

        }

        internal void SetPauseBtn(string btnText)
        {
            btnPauseGo.Invoke((MethodInvoker)delegate
            {
                btnPauseGo.Text = btnText;
                this.Update();
            });
        }

        internal string GetPauseBtnText()
        {
            string tmpText = "";
            // Invoke runs synchronously, so tmpText is filled before it is returned.
            btnPauseGo.Invoke((MethodInvoker)delegate
            {
                tmpText = btnPauseGo.Text;
            });

            return tmpText;
        }

        private void StatusForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only the user closing the window is cancelled. Shutdown, task manager and
            // application exit still close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // We don't actually want the form to be closed from the X button.
                // just hide the form and allow it to come back later.
                this.Hide();
                MainForm.HandleMinimize();
                e.Cancel = true;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void WndProc(ref Message m)
        {

            bool ignoreMsg = false;

            // ignore ALT F4 to clsoe the form etc from a keystroke - Although useful behaviour.
            if (m.Msg == 0x112) // WM_SYSCOMMAND
            {
                // SC_CLOSE goes through Close so that FormClosing sees UserClosing and hides the
                // form instead.
                if (m.WParam == new IntPtr(0xF060)) // SC_CLOSE
                {
                    // The window is being closed
                    Close();
                    ignoreMsg = true;
                }
            }
            // deal with ALT F4 automatically
            if (!ignoreMsg)
            {
                base.WndProc(ref m);
            }
        }

        private void StatusForm_Resize(object sender, EventArgs e)
        {
        }


        private void StatusForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect, so DragDrop only fires with FileDrop data
            // present.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void StatusForm_DragDrop(object sender, DragEventArgs e)
        {
            string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);
            try
            {
                // Two or more files go to the dialog branch below.
                if (fileList.Length == 1)
                {
                    // drop a single file into the main form (this area), upload directly to pending folder to keep them as separate requests.
                    MainForm.IPCProcess("-upload", fileList[0]);
                }
                else
                {
                    // drop multiple files.
                    // user must drop onto the real pelmetro folder to bring up a sync dialog which allows the choice of subfolders
                    string txtUploadMsg = "When uploading multiple files using drag and drop, it is better to drop them into a \"My Google Docs\" Window. This way you can select which folder to put the files or sub-folders in.\r\nA window will now open for you to drop multiple files into.";
                    DialogResult resDia;
                    resDia = MessageBox.Show(txtUploadMsg, "Multiple file upload information", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    if (resDia == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (resDia == DialogResult.OK)
                    {
                        // Opens the local sync folder in Explorer for the user to drop files into.
                        Process.Start("explorer.exe", MainForm.Settings.SearchPath1);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the upload call or from starting Explorer are reported at level 6
                // rather than thrown out of the drop handler.
                MainForm.ProgramErrorHandler(6, ex, "Drag and drop failed");
            }     
        }

        private void StatusForm_MouseClick(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    break;
                default:
                    break;
            }
        }
    }
}
