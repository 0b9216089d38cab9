/*
 * Runs the form's sync pipeline and the plumbing around it. It builds a local file list by
 * scanning SearchPath1, makes each entry's path relative and attaches cached MD5 hashes. It can
 * also load a list saved on disk, and it fetches the online document list asynchronously before
 * handing the lists to FileCompare. Upload, download, login and doc-list work run off the UI
 * thread, guarded by Busy flags that the starters set and the finishers clear; Abort and Kill
 * flags signal them, and KillThreads aborts any that are still alive. Errors funnel through
 * ProgramErrorHandler, and the Update* loggers marshal file writes onto the UI thread through
 * messageRTextBox.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using LocalFileListGen;
	using System.Reflection;
    
    public partial class Form1 : Form
    {
        /// <summary>
        /// Blocks the caller for 20 × 556 ms, about 11.1 seconds in all. It pumps the message loop
        /// after each sleep so the window keeps painting and handling input while it waits.
        /// </summary>
        private void SlowWakeup()
        {
            for (int i = 0; i < 20; i++)
            {
                System.Threading.Thread.Sleep(556);
                System.Windows.Forms.Application.DoEvents();
            }
        }
        /// <summary>
        /// Builds the AES helper for the file list from three fixed strings. If the constructor
        /// throws, the failure is logged and EncryptFileList is cleared, so the flag reflects that
        /// no encryptor exists.
        /// </summary>
        private void InitialiseFileListEncrytion()
        {
            string myEmbeddedIV = "IV_PLACEHOLDER";
            string mypwd = "PASSWORD_PLACEHOLDER";
            string mysalt = "SALT_PLACEHOLDER";
            try
            {
                FileListAES = new AESCryptoLib.AESUtils(myEmbeddedIV, mypwd, mysalt);
            }
            catch 
            {
                UpdateLogEvent("Failed to create file list encryptor");
                EncryptFileList = false;
            }
        }

        /// <summary>
        /// Rebuilds the lists first, then calls the draw handler, whose body is empty.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            InitFLsGetF1();
            btnDrawList_Click(sender, e);
        }

        /// <summary>
        /// Scans SearchPath1 into FL1, then makes sure every working list exists. On the first call
        /// FL1 is null: it is created with SearchLevel 0 and the shared Settings, and the hash
        /// cache is loaded from disk. Later calls wipe and reuse FL1 and keep the in-memory cache.
        /// Build must come before HandleReparsePoints and StripAndHashFL1, because both work on the
        /// freshly scanned absolute paths.
        /// </summary>
        internal void InitFLsGetF1()
        {
            // True only when FL1 is created in this call. It limits the disk read of the hash
            // cache to the first build.
            bool PotentiallyBurning = false;
            if (FL1 != null)
            {
                FL1.Wipe();
                FL1.SearchPath = Settings.SearchPath1;
                FL1.SearchPattern = "*.*";
            }
            else
            {
                PotentiallyBurning = true;
                FL1 = new LocalFileListGen.FileList();
                FL1.SearchPath = Settings.SearchPath1;
                FL1.SearchPattern = "*.*";
                FL1.SearchLevel = 0;
                FL1.FLSettings = Settings;
            }

            FL1.Build();
            HandleReparsePoints();
            if (PotentiallyBurning)
            {
                // The cache must be loaded before StripAndHashFL1, which looks up every entry in
                // FL1Hash.
                DeSerializeFL1Hash(ref FL1Hash);
            }
            StripAndHashFL1();
            OptimizeStruct(FL1);
            FL1.CheckConvertable();

            // FL2 is only created, never wiped, so an online list fetched earlier survives a local
            // rescan. FL3, by contrast, is emptied on every call.
            if (FL2 == null)
            {
                FL2 = new LocalFileListGen.FileList();
				FL2.FLSettings = Settings;
            }
            if (FL3 != null)
            {
                FL3.Wipe();
            }
            else
            {
                FL3 = new LocalFileListGen.FileList();
            }
            if (oldFL2 == null)
            {
                oldFL2 = new LocalFileListGen.FileList();
            }
            if (NewOnFL2 == null)
            {
                NewOnFL2 = new LocalFileListGen.FileList();
            }
            // These collections are created lazily and never cleared here, so their contents carry
            // over between calls.
            if (FailedList == null)
            {
                FailedList = new LocalFileListGen.FileList();
            }
            if (DupeList == null)
            {
                DupeList = new List<CDocFileInfo>();
            }
            if (GBugRootWipeList == null)
            {
                GBugRootWipeList = new List<CDocFileInfo>();
            }
            if (CreatedFolderList == null)
            {
                CreatedFolderList = new List<string>();
            }

        }

        /// <summary>
        /// For each FL1 entry it forms an absolute path for the hash lookup and rewrites PathFile
        /// to be relative to SearchPath1. Example: with SearchPath1 "C:\Docs", the entry
        /// "C:\Docs\a.txt" keeps calcPath "C:\Docs\a.txt" and PathFile becomes "\a.txt". The
        /// relative path is copied into LocalMatchPathFile, and any cached hash is copied into
        /// HashedMD5. Progress text and the decision to save the cache both depend on
        /// FL1Hash.NewHashesCalculated, which is set to 1 before the loop.
        /// </summary>
        private void StripAndHashFL1()
        {
            F1HashEntry f1Hashentry = new F1HashEntry();
            string prevMsg = StatForm.CurrentText;
            FL1Hash.NewHashesCalculated = 1;
            string newLocalMatchPath = "";
            foreach (CDocFileInfo fileInfo in FL1.DocFileInfo)
            {
                String calcPath = fileInfo.PathFile;
                // This is a substring test, not a prefix test: any path containing SearchPath1
                // anywhere is treated as already absolute.
                if (!calcPath.Contains(Settings.SearchPath1))
                {
                    calcPath = Settings.SearchPath1 + fileInfo.PathFile;
                }
                try
                {
                    // Removes the first SearchPath1.Length characters. Remove throws when PathFile
                    // is shorter than that, and the catch then leaves PathFile as it was. An empty
                    // result is also rejected, so an entry equal to the search path keeps its full
                    // text.
                    newLocalMatchPath = fileInfo.PathFile.Remove(0, Settings.SearchPath1.Length);
                    if (!String.IsNullOrEmpty(newLocalMatchPath))
                    {
                        fileInfo.PathFile = newLocalMatchPath;
                    }
                }
                catch (ArgumentOutOfRangeException) { }// sometimes the path is already truncated
                // Set in every case, so it holds the stripped path, or the unchanged path when
                // stripping was skipped.
                fileInfo.LocalMatchPathFile = fileInfo.PathFile;

                // The lookup uses the absolute path. A null result leaves HashedMD5 with whatever
                // value the entry already had.
                f1Hashentry = FL1Hash.GetLocalFileHash(calcPath);
                if (f1Hashentry != null)
                {
                    fileInfo.HashedMD5 = f1Hashentry.HashedMD5;
                }

                // Updates the status form only when the counter is a multiple of 10, which limits
                // UI traffic on large lists.
                if (FL1Hash.NewHashesCalculated % 10 == 0)
                {
                    StatForm.SetMain("Please wait for database update");
                    StatForm.SetText("Entry " + FL1Hash.NewHashesCalculated + " of " + FL1.DocFileInfo.Count + "\r\n " + newLocalMatchPath);
                }
            }
            // The cache is written back only once the counter passes 50, so smaller batches stay
            // in memory until a later pass crosses the threshold.
            if (FL1Hash.NewHashesCalculated > 50)
            {
                SerializeF1();
            }
            // Puts back the status text captured before the loop, so the progress lines do not
            // linger.
            StatForm.SetText(prevMsg);
            StatForm.SetMain("Syncing...");

            DisplayManualOrTimedSyncLogin();
        }
        /// <summary>
        /// A lighter rescan than InitFLsGetF1. It does not read the hash cache or create the other
        /// lists, and it runs CheckConvertable before OptimizeStruct. FL1 must already exist,
        /// because Build is called outside the null check.
        /// </summary>
        private void GetFL1()
        {
            if (FL1 != null)
            {
                FL1.Wipe();
                FL1.SearchPath = Settings.SearchPath1;
                FL1.SearchPattern = "*.*";
            }
            FL1.Build();
            HandleReparsePoints();
            StripAndHashFL1();
            FL1.CheckConvertable();
            OptimizeStruct(FL1);
        }
        private void btnCompare_Click(object sender, EventArgs e)
        {
            FileListComparer.FileCompare d = new FileListComparer.FileCompare(this);
            d.CompareDocFileList(FL1, FL2);
        }

        private void btnDrawList_Click(object sender, EventArgs e)
        {
        }

        private void btnSerialize_Click(object sender, EventArgs e)
        {
            SerializeF3();
        }

        /// <summary>
        /// Reloads the saved list into FL3 and adopts its change stamp unconditionally. This
        /// differs from LoadAndProcessF3, which only ever moves the stamp forward.
        /// </summary>
        private void btnDSerz_Click(object sender, EventArgs e)
        {
           
                if (FL3 != null)
                {
                FL3.Wipe();
                }
                else
                {
                FL3 = new LocalFileListGen.FileList();
                FL3.SearchPath = Settings.SearchPath1;
                FL3.SearchPattern = "*.*";
                FL3.SearchLevel = 0;
                }
            
            DeSerialize_CDocFileInfo(ref FL3);
            LastChangeStampProcessed = FL3.LastChangeStampProcessedSerialized;
        }
        private void btnSort2_Click(object sender, EventArgs e)
        {
            FL1.SortbyFileTime();
            FL2.SortbyFileTime();
        }
        /// <summary>
        /// Turns DupeCheckTypes off in the shared Settings before searching FL2 for duplicate
        /// names, and leaves it off afterwards.
        /// </summary>
        public void RemoveDuplicateFiles()
        {
            FileListComparer.FileCompare d = new FileListComparer.FileCompare(this);

            Settings.DupeCheckTypes = false;
            d.FindDupeNames(FL2, false);
        }

        /// <summary>
        /// Counts FL2 entries whose IOwnDoc is false. The total is stored in LicFilesSharedWithMe
        /// and also returned. The field is zeroed first, so a null list or null DocFileInfo leaves
        /// it at 0.
        /// </summary>
        internal int CountFilesSharedWithMe()
        {
            LicFilesSharedWithMe = 0;
            if (FL2 == null)
                return 0;
            if (FL2.DocFileInfo == null)
                return 0;

            foreach (CDocFileInfo localFile in FL2.DocFileInfo)
            {
                if (localFile.IOwnDoc == false)
                {
                    LicFilesSharedWithMe++;
                }
            }
            return LicFilesSharedWithMe;
        }

        private void btnLoadF3_Click(object sender, EventArgs e)
        {
            LoadAndProcessF3();
        }
        /// <summary>
        /// Three-way sync. It reloads FL3 from disk and advances LastChangeStampProcessed only if
        /// the saved stamp is newer. It then rescans FL1 through GetFL1, after DoStartupDelRen, and
        /// compares FL1, FL2 and FL3 while timing the comparison. If nothing could be loaded, it
        /// falls back to a plain FL1/FL2 comparison.
        /// </summary>
        private void LoadAndProcessF3()
        {
            if (FL3 != null)
            {
                FL3.Wipe();
            }
            else
            {
                FL3 = new LocalFileListGen.FileList();
                FL3.SearchPath = Settings.SearchPath1;
                FL3.SearchPattern = "*.*";
                FL3.SearchLevel = 0;
            }
            if (DeSerialize_CDocFileInfo(ref FL3) == true)
            {
                // Keeps the stamp monotonic: for example, a current stamp of 120 and a saved stamp
                // of 100 stays at 120.
                if (LastChangeStampProcessed < FL3.LastChangeStampProcessedSerialized)
                {
                    LastChangeStampProcessed = FL3.LastChangeStampProcessedSerialized;
                }

                FileListComparer.FileCompare fileListComp = new FileListComparer.FileCompare(this);
                OptimizeStruct(FL3);
                DoStartupDelRen();
                GetFL1();
                HashReduce();

                DateTime beforeTime = System.DateTime.Now;

                fileListComp.CompareThreeDocFileList(FL1, FL2, FL3);
                DateTime afterTime = System.DateTime.Now;
                // Ticks are 100 ns units, so dividing by 10^7 gives seconds. Example: 25,000,000
                // ticks is 2.5 s, and 5000 FL1 entries then log as 2000 docs/sec.
                float timediff = (float)((afterTime.Ticks - beforeTime.Ticks) / Math.Pow(10, 7));
                // Skips the rate line when both clock readings are equal, which avoids dividing by
                // zero.
                if (timediff != 0)
                {
                    UpdateLogEvent("Total 3 doc list cmp time " + timediff + ",  " + ((float)(FL1.DocFileInfo.Count / timediff)) + " F1 docs/sec");
                }
                // Passes along the number of files that the comparison found to be later than the
                // licence.
                CheckFL2LicenceExpired(fileListComp.FilesLaterThanLicence);
            }
            else
            {
                UpdateLogEvent("Sync File (F3) not found, doing sync without it");
                HashReduce();
                FileListComparer.FileCompare fileListComp = new FileListComparer.FileCompare(this);
                fileListComp.CompareDocFileList(FL1, FL2);
            }
        }
        /// <summary>
        /// Resets FL3 the same way LoadAndProcessF3 does, then returns the saved change stamp, or 0
        /// if nothing loaded. FL3 is left holding the loaded list as a side effect.
        /// </summary>
        private long LoadChangeStampFromF3()
        {
            if (FL3 != null)
            {
                FL3.Wipe();
            }
            else
            {
                FL3 = new LocalFileListGen.FileList();
                FL3.SearchPath = Settings.SearchPath1;
                FL3.SearchPattern = "*.*";
                FL3.SearchLevel = 0;
            }
            if (DeSerialize_CDocFileInfo(ref FL3) == true)
            {
                return FL3.LastChangeStampProcessedSerialized;
            }
            return 0;
        }
        private void btndlF2_Click(object sender, EventArgs e)
        {
            StartDownloadThread();
        }
        /// <summary>
        /// Sets the busy flag on the calling thread before the worker starts, so a second request
        /// is refused and only logged. The kill flag is reset so an old kill request does not hit
        /// the new run. A foreground thread (IsBackground false) keeps the process alive until the
        /// worker ends.
        /// </summary>
        private void StartDownloadThread()
        {
            if (ProcessDownLoadListBusy == false)
            {
                ProcessDownLoadListBusy = true;
                ProcessDownLoadListKill = false;
                CountFilesToDownload();
                PDLthread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProcessDownloadList));
                PDLthread.IsBackground = false;
                PDLthread.Start();
            }
            else
            {
                UpdateLogEvent("Cannot start download thread - it is already busy");
            }
        }

        private void btnULF1_Click(object sender, EventArgs e)
        {
            StartUploadThread();
        }
        /// <summary>
        /// Starts the upload worker only when CountFilesToUpload returns true. Otherwise it sets
        /// ProcessUploadListAbort and releases the busy flag at once. If an upload is already
        /// running, it logs the refusal and then throws, so callers must be ready to catch.
        /// </summary>
        private void StartUploadThread()
        {
            if (ProcessUploadListBusy == false)
            {
                ProcessUploadListBusy = true;

                if (CountFilesToUpload())
                {
                    PULthread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ProcessUploadList));
                    PULthread.IsBackground = false;
                    PULthread.Start();
                }
                else
                {
                    ProcessUploadListAbort = true;
                    ProcessUploadListBusy = false;
                }
            }
            else
            {
                UpdateLogEvent("Cannot start upload thread - it is already busy");
                throw new Exception("Cannot start upload thread - Google server still busy with previous upload");
            }
        }

        /// <summary>
        /// Logs every error, then decides how loudly to report it. LongErrMsg is the display text;
        /// later variants overwrite earlier ones, and the ShowInnerException form wins. LogErr
        /// always carries the exception type, inner exception, source and criticality. Criticality
        /// maps to a label: above 8 or below 0 gives "Error", 6–8 gives "Will retry sync shortly",
        /// 0–5 gives "Warning". When criticality reaches Settings.ErrorLevelFilter, sync is paused,
        /// the status form is raised, and a single-run process exits with code 1.
        /// </summary>
        public void ProgramErrorHandler(int Criticality, Exception ex, string erMsg)
        {
            ShowPaused = false;
            String LongErrMsg = erMsg + ". " + ex.Message;
            // The non-short-circuit | evaluates both sides. A newline separator is used when
            // logging to file or when erMsg is empty.
            if (Settings.LogEventsToFile | String.IsNullOrEmpty(erMsg))
            {
                LongErrMsg = erMsg + "\n" + ex.Message;
            }
            if (Settings.ShowInnerException)
            {
                LongErrMsg = erMsg + "\n" + ex.Message + "  " + ex.GetType().ToString();
                try
                {
                    LongErrMsg = LongErrMsg + " \nInner: " + ex.InnerException + "\n Source: " + ex.Source;
                }
                catch
                { }
            }
            string LogErr = erMsg + "\n" + ex.Message + "  " + ex.GetType().ToString() + " : sd criticality=" + Criticality;
            try
            {
                LogErr = LogErr + " \nInner: " + ex.InnerException + "\n Source: " + ex.Source;
            }
            catch
            { }
            UpdateErrEvent(LogErr + " : sd criticality=" + Criticality);// this is a full blown error log
            UpdateLogEvent("Error:" + LogErr);// this is lighter error log

            // In login-test mode it shows a message box and returns before any status or pause
            // handling. If the box cannot be shown, it falls through to normal handling.
            if (LoginTestOnly)
            {
                try
                {
                    MessageBox.Show(erMsg, "Account test problem", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                catch { }
            }
            String ErrMsg = "Error";
            if (Criticality > 8)
            {
                ErrMsg = "Error";
            }
            else if (Criticality >= 6)
            {
                ErrMsg = "Will retry sync shortly";
            }
            else if (Criticality >= 0)
            {
                ErrMsg = "Warning";
            }
            // Criticality 7 gets its own marshalled SyncBad before the filter check. With a filter
            // of 7 or less, SyncBad therefore runs again further down.
            if (Criticality == 7)
            {
                try
                {
                    if (LongErrMsg == "Pelmetro error, sync paused.")
                    {
                        LongErrMsg = LongErrMsg + "\r\n" + ex.Message;
                    }
                    StatForm.Invoke(new MethodInvoker(delegate { StatForm.SyncBad(Criticality, ErrMsg, LongErrMsg); }));
                }
                catch { }
            }
            if (Criticality >= Settings.ErrorLevelFilter)
            {
                if (OnlyRunSyncOnce)
                {
                    // Environment.Exit ends the process right away, so none of the later
                    // notification steps run.
                    Environment.Exit(1);
                }
                //Do a balloon message at the bottom right of the screen.
                try
                {
                    // Shows the tray balloon for 3000 ms. Failures are ignored so that the pause
                    // still happens.
                    PelmetroNotifyIcon.ShowBalloonTip(3000, "Pelmetro Error", "Sync Paused", ToolTipIcon.Warning);
                }
                catch { }
                try
                {
                    if (LongErrMsg == "Pelmetro error, sync paused.")
                    {
                        LongErrMsg = LongErrMsg + "\r\n" + ex.Message;
                    }
                    StatForm.Invoke(new MethodInvoker(delegate
                    {
                        StatForm.PauseSyncFromError();
                        StatForm.SyncBad(Criticality, ErrMsg, LongErrMsg);
                    }));
                }
                catch { }
                try
                {
                    StatForm.Invoke(new MethodInvoker(delegate
                    {
                        StatForm.Show();
                        StatForm.BringToFront();
                        System.Media.SystemSounds.Exclamation.Play();
                    }));
                }
                catch
                {
                    // Used when marshalling to the status form throws, so the error still reaches
                    // the user as a modal box.
                    MessageBox.Show(LongErrMsg, "Pelmetro " + ErrMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                try                    
                {
                    this.Invoke(new MethodInvoker(delegate
                    {
                        this.Activate();
                        this.BringToFront();
                    }));
                    System.Threading.Thread.Sleep(0);
                }
                catch { }
            }

            // These calls go straight to the status form without Invoke, and any exception is
            // swallowed. The pause and the SyncBad update are repeated here whatever happened
            // above.
            try
            {
                if (Criticality >= Settings.ErrorLevelFilter)
                {
                    StatForm.PauseSyncFromError();
                }
                StatForm.SyncBad(Criticality, ErrMsg, LongErrMsg);
                // An exception whose message contains "User Pause" also switches the status form
                // to its paused icon.
                if (ex.Message.Contains("User Pause"))
                {
                    StatForm.ShowPausedIcon();
                }
            }
            catch
            { }
            try
            {
                // Brief sleeps around DoEvents let queued UI work run before control returns to
                // the caller.
                System.Threading.Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            catch { }
        }

        /// <summary>
        /// Writes to the text box directly, so it must be called on the UI thread. It appends to
        /// the event file only when LogEventsToFile is set. Any failure leaves a short note in the
        /// box instead.
        /// </summary>
        public void LogEvent(string Message)
        {
            try
            {
                messageRTextBox.AppendText(Message + Environment.NewLine);

                if (Settings.LogEventsToFile)
                {
                    System.IO.File.AppendAllText(Settings.EventFileName, (Message + Environment.NewLine));
                }
            }
            catch (Exception)
            {
                try { messageRTextBox.AppendText("Cannot write to log file. "); }
                catch { }
            }
        }

        /// <summary>
        /// Writes only to the event file, never to the text box. KernDebug turns file logging on
        /// permanently by changing the shared Settings. The write is marshalled through
        /// messageRTextBox.Invoke, which blocks the calling thread until the UI thread has appended
        /// the line; all failures are swallowed.
        /// </summary>
        public void UpdateLogEvent(string Message)
        {
            if (KernDebug)
            {
                Settings.LogEventsToFile = true;
            }
            if (!Settings.LogEventsToFile)
            {
                return;
            }
            try
            {
                messageRTextBox.Invoke(new MethodInvoker(delegate
                {
                    if (Settings.LogEventsToFile)
                    {
                        try
                        {
                            System.IO.File.AppendAllText(Settings.EventFileName, (Message + Environment.NewLine));
                        }
                        catch (Exception)
                        { }
                    }
                }));
            }
            catch
            { }
        }

        /// <summary>
        /// Appends to the error log on the UI thread, prefixing the local time and ShortVerNo,
        /// giving lines such as "&lt;time&gt;(ver. &lt;n&gt;) &lt;message&gt;". It writes only when
        /// LogErrorsToFile is set, and errors are swallowed.
        /// </summary>
        public void UpdateErrEvent(string Message)
        {
            try
            {
                messageRTextBox.Invoke(new MethodInvoker(delegate
                {
                    if (Settings.LogErrorsToFile)
                    {
                        try
                        {
                            System.IO.File.AppendAllText(Settings.ErrorLogFileName, (System.DateTime.Now.ToString() + "(ver. " + ShortVerNo + ") " + Message + Environment.NewLine));
                        }
                        catch (Exception)
                        { }
                    }
                }));
            }
            catch
            { }
        }
        /// <summary>
        /// Switches the tray icon to GreyedIcon on the UI thread and makes sure it is visible.
        /// </summary>
        internal void SetPausedIcon()
        {
            try
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    PelmetroNotifyIcon.Icon = GreyedIcon;
                    PelmetroNotifyIcon.Visible = true;
                    this.Update();
                }));
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Switches the tray icon to RunningIcon on the UI thread. When logged in, it sets
        /// LicServerExpired2 from licIcon, which is 2 when LicServerExpired equals the icon's
        /// visibility and 0 otherwise. Inside the delegate Visible has just been set true, so 2
        /// gives 2×3+2 = 8. The second block outside Invoke gives 2×(2×2) = 8 as well, and 0 gives
        /// 0 in both.
        /// </summary>
        internal void SetRunningIcon()
        {
            try
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    PelmetroNotifyIcon.Icon = RunningIcon;
                    PelmetroNotifyIcon.Visible = true;
                    if (GDocs.loggedIn)
                    {
                        int licIcon;
                        if (LicServerExpired == PelmetroNotifyIcon.Visible)
                        {
                            licIcon = 2;
                        }
                        else
                        {
                            licIcon = 0;
                        }
                        PelmetroNotifyIcon.Icon = RunningIcon;
                        LicServerExpired2 = licIcon * 3 + licIcon;
                    }
                    this.Update();
                }));
            }
            catch (Exception)
            { }

            if (GDocs.loggedIn)
            {
                int licIcon;
                if (LicServerExpired == PelmetroNotifyIcon.Visible)
                {
                    licIcon = 2;
                }
                else
                {
                    licIcon = 0;
                }
                LicServerExpired2 = licIcon * (licIcon * licIcon);
            }
        }

        /// <summary>
        /// Refreshes the form on the UI thread. Unlike the logging helpers, it has no try/catch, so
        /// Invoke failures reach the caller.
        /// </summary>
        public void UpdateRefresh()
        {
            messageRTextBox.Invoke(new MethodInvoker(delegate
            {
                this.Refresh();
            }));
        }

        private void btnGetDocList_Click(object sender, EventArgs e)
        {
            GetMLDocList();
        }
        /// <summary>
        /// Refuses to run while a doc-list fetch is in progress. The fetch itself marks the list
        /// busy, clears both FL2 and the GDocs list, and starts MLListGDocs asynchronously through
        /// the delegate's BeginInvoke. It returns at once; GetDocListDone runs when the listing
        /// ends and clears the busy flag.
        /// </summary>
        private void GetMLDocList()
        {
            bool success = false;
            if (GetDocListBusy)
            {
                UpdateLogEvent("Cannot start doc list thread - it is already busy");
                return;
            }
            if (success)
            {
                if (DeSerialize_CDocFileInfo(ref FL2) == false)
                {
                    UpdateLogEvent("Could not load FL2, doing full sync");
                    success = false;

                }
                else if (SetDoChangesFeedSync(FL2.LastChangeStampProcessedSerialized) == false)
                {
                    UpdateLogEvent("Could not load FL2 change stamp, doing full sync");
                    success = false;
                }
                else
                {
                    LastChangeStampProcessed = FL2.LastChangeStampProcessedSerialized;
                    GDocs.ListGDocs();
                    GDocs.ProcessGDocsAfterList();
                    FileListComparer.FileCompare fileListComp = new FileListComparer.FileCompare(this);
                    fileListComp.CompareDocFileList(FL1, FL2);
                    CheckFL2LicenceExpired(fileListComp.FilesLaterThanLicence);
                    HandleRemoteDelsRens(false);
                    GotDocListOK = true;
                    GetDocListBusy = false;
                    GetDocListCallbackDone = true;
                    LastFeedListWasChangesList = false;
                }
            }
            if (!success)
            {
                GetDocListBusy = true;
                doclistDeleg = new ListGDocsDelegate(GDocs.MLListGDocs);
                FL2.DocFileInfo.Clear();
                GDocs.DocFileInfo.Clear();
                // The delegate is passed as the async state so the callback can retrieve it and
                // call EndInvoke.
                doclistDeleg.BeginInvoke(GetDocListDone, doclistDeleg);
            }
        }
        /// <summary>
        /// Runs as the async callback, off the UI thread, once MLListGDocs finishes. EndInvoke
        /// rethrows any listing failure, which is reported at criticality 6 and marks the session
        /// logged out. After a successful listing with documents, it builds FL2 from the GDocs
        /// list, normalises and de-duplicates it, then compares it with FL1. The finally block
        /// releases the busy flag and signals completion on every path, including the early return.
        /// </summary>
        public void GetDocListDone(IAsyncResult ar)
        {
            try
            {
                if (ar == null) { throw new ArgumentException("GetDocListDone: ar is null"); }
                ListGDocsDelegate dlgt = ar.AsyncState as ListGDocsDelegate;
                try { dlgt.EndInvoke(ar); }
                catch (Exception ex)
                {
                    ProgramErrorHandler(6, ex, "Error getting initial doc list");
                    GDocs.loggedIn = false;
                    GetDocListBusy = false;
                    GetDocListCallbackDone = true;
                    return;
                }
                if (GDocs.NumDocsListed > 0)
                {
                    GDocs.CreateSharedFolderOnline(false);
                    GDocs.DocListToPaths();
                    GDocs.RemoveBadFilenameChars(GDocs.DocFileInfo);
                    FL2.DocFileInfo = GDocs.DocFileInfo;
                    HashHelp.IsNewInRawHash();
                    OptimizeStruct(FL2);
                    FillInDocTypeAndMD5(FL2);
                    // CountFilesSharedWithMe already stores the count in this field, so this
                    // assignment writes the same value again.
                    LicFilesSharedWithMe = CountFilesSharedWithMe();
                    RemoveDuplicateFiles();
                    HashReduce();

                    // Both GDocs caches are emptied once FL2 holds the list and before the
                    // comparison.
                    GDocs.ClearDocEntryCache();
                    GDocs.fast_all.Clear();
                    FileListComparer.FileCompare fileListComp = new FileListComparer.FileCompare(this);
                    fileListComp.CompareDocFileList(FL1, FL2);
                    CheckFL2LicenceExpired(fileListComp.FilesLaterThanLicence);
                    HandleRemoteDelsRens(false);
                }
                else
                {
                    // With an empty server list, FL2 is cleared but GotDocListOK is still set,
                    // because this is a valid result, not a failure.
                    FL2.DocFileInfo.Clear();
                    UpdateLogEvent("Logged in OK but no documents on the server");
                }
                GotDocListOK = true;
            }
            catch (Exception ex)
            {
                GotDocListOK = false;
                // Server-side list errors are reported at criticality 2 and keep the session
                // logged in. Any other failure is reported at 7 and forces a fresh login.
                if (ex.Message.Contains("Google Doc List Server error"))
                {
                    ProgramErrorHandler(2, ex, "GetDocListDone callback");
                }
                else
                {
                    ProgramErrorHandler(7, ex, "GetDocListDone callback");
                    GDocs.loggedIn = false;
                }
            }

            finally
            {
                GetDocListBusy = false;
                GetDocListCallbackDone = true;
            }
        }
        private void btnTestCreateDoc_Click(object sender, EventArgs e)
        {
            GDocs.TestCreateDoc();
        }

        private void btnAbortThreads_Click(object sender, EventArgs e)
        {
            SignalAbortAllGThreads();
        }
        /// <summary>
        /// Stops the poll timer and raises the pause, doc-list, download and upload abort flags
        /// with short gaps, then pumps messages. The flags are only set here; clearing them is left
        /// to whoever restarts the work.
        /// </summary>
        internal void SignalAbortAllGThreads()
        {
            StopGDocsPollTimer();
            UpdateLogEvent("Signal abort threads clicked");

            GeneralPauseAbort = true;
            System.Threading.Thread.Sleep(10);
            GetDocListAbort = true;
            System.Threading.Thread.Sleep(10);

            ProcessDownLoadListAbort = true;
            System.Threading.Thread.Sleep(10);
            ProcessUploadListAbort = true;
            System.Threading.Thread.Sleep(10);
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }

        private void btnKillThr_Click(object sender, EventArgs e)
        {
            AbortThenKillThreads();
        }

        /// <summary>
        /// Signals first, then allows about 200 ms plus message pumping for the workers to notice
        /// the flags. Only after that does KillThreads force-abort the upload and download threads.
        /// </summary>
        internal void AbortThenKillThreads()
        {
            SignalAbortAllGThreads();
            System.Threading.Thread.Sleep(100);
            System.Windows.Forms.Application.DoEvents();
            UpdateRefresh();
            System.Threading.Thread.Sleep(100);
            KillThreads();
        }
        /// <summary>
        /// The upload thread is aborted at once. The download thread first gets the kill flag,
        /// GDownLoadOK cleared, and one second to wind down before Abort. In both cases the busy
        /// flags are cleared afterwards so new runs can start. The login thread is not touched
        /// here.
        /// </summary>
        private void KillThreads()
        {
            if (PULthread != null)
            {
                if (PULthread.IsAlive)
                {
                    PULthread.Abort();
                    ProcessUploadListBusy = false;
                    LogEvent("Upload thread killed");
                }
            }

            if (PDLthread != null)
            {
                if (PDLthread.IsAlive)
                {
                    ProcessDownLoadListKill = true;
                    GDocs.GDownLoadOK = false;
                    System.Threading.Thread.Sleep(1000);
                    PDLthread.Abort();
                    ProcessDownLoadListKill = false;
                    ProcessDownLoadListBusy = false;
                    LogEvent("Download thread killed");
                }
            }
        }
        internal void ExitPelmetro()
        {
            AbortThenKillThreads();
        }
        /// <summary>
        /// Asks for a Windows time sync, retrying once with 6 in place of 3 as the third argument.
        /// If that still fails, it tries to start the w32time service with a 10 s wait and syncs
        /// once more. LastTimeSyncWentOK ends true only when the final return code is 0. Exceptions
        /// whose message contains "DLL" are logged as a failed sync; others are rethrown after the
        /// flag is cleared.
        /// </summary>
        private void DoTimeSync()
        {
            UpdateLogEvent("Time syncing...");
            try
            {
                int ret = W32TimeSyncNow(null, 1, 3);
                if (!((ret == 0) || (ret == 1)))
                {// if it failed, try one more time with less motivation
                    UpdateLogEvent("Timesync returned " + ret + " retrying");
                    ret = W32TimeSyncNow(null, 1, 6);
                    if (ret != 0)
                    {
                        UpdateLogEvent("second timesync failed with code " + ret + ", attempting to start time service, w32time...");
                        if (StartService("w32time", 10000) == false)
                        {
                            UpdateLogEvent("Error: could not start Windows time service");
                        }
                        else
                        {
                            UpdateLogEvent("w32time started OK");
                            ret = W32TimeSyncNow(null, 1, 3);
                            UpdateLogEvent("Timesync returned " + ret + " not retrying");
                        }
                    }
                }
                if (ret != 0)
                {
                    UpdateLogEvent("Timesync failed");
                    UpdateLogEvent("Timesync failed (code " + ret
                        + ").  This could be caused by lack admin priviledges or network access");
                    LastTimeSyncWentOK = false;
                }
                else
                {

                    UpdateLogEvent("Timesync OK");
                    LastTimeSyncWentOK = true;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("DLL"))
                {
                    LastTimeSyncWentOK = false;
                    UpdateLogEvent("DLL problem in w32time sync");
                }
                else
                {
                    LastTimeSyncWentOK = false;
                    throw ex;
                }
            }
        }
        private void btnW32TS_Click(object sender, EventArgs e)
        {
            DoTimeSync();
        }

        /// <summary>
        /// Timer callback that runs off the UI thread. It skips the sync and only logs when
        /// MainLoopThreadBusy is set.
        /// </summary>
        private void PeriodicTimeSync(object state_ignored)
        {
            if (MainLoopThreadBusy)
            {
                UpdateLogEvent("Periodic time sync called, but main thread busy, ignoring");
            }
            else
            {
                UpdateLogEvent("Periodic time sync called");
                DoTimeSync();
            }
        }

        /// <summary>
        /// Starts the named service and waits up to the timeout for the Running state. Any
        /// exception, including the wait timing out, is logged and returns false.
        /// </summary>
        private bool StartService(string serviceName, int timeoutMilliseconds)
        {
            var service = new System.ServiceProcess.ServiceController(serviceName);
            try
            {
                var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Start();
                service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);
            }
            catch (Exception)
            {
                UpdateLogEvent("Error, could not start Network Time Sync service");
                return false;
            }
            return true;
        }

        private void btnGLogin_Click(object sender, EventArgs e)
        {
            StartGLogin();

        }
        /// <summary>
        /// Logs in synchronously on the caller's thread, not through StartLoginThread. It then
        /// feeds the change stamp saved with FL3 to SetDoChangesFeedSync, which also reloads FL3
        /// from disk. If logged in and not paused, it starts the doc-list fetch and the startup
        /// time sync.
        /// </summary>
        private void StartGLogin()
        {
            LoginTestOnly = false;
            LoginThreadFunction();
            {
                long LastChangeStampSerialized = LoadChangeStampFromF3();
                SetDoChangesFeedSync(LastChangeStampSerialized);

                if ((GDocs.loggedIn) && (GeneralPauseAbort == false))
                {
                    GetMLDocList();

                    if (Settings.TimeSyncAtStartup)
                    {
                        DateTime maKuKr = System.DateTime.Now;
                        // TimeSyncInterval is divided by 2000, giving half the interval in seconds
                        // when it is in milliseconds. Example: an interval of 3,600,000 gives 1800
                        // s, so a sync runs only if the last one is older than 30 minutes.
                        DateTime maKuKrMin = maKuKr.AddSeconds((-1 * Settings.TimeSyncInterval / 2000));
                        int doTimeSync = System.DateTime.Compare(Settings.LastTimeSyncTime, maKuKrMin);
                        if (doTimeSync < 0)
                        {
                            DoTimeSync();
                        }
                        else
                        {
                            UpdateLogEvent("Skipping time sync as last time sync recent");
                            LastTimeSyncWentOK = true;
                        }

                    }
                    // On success, the time is recorded and saved, and the periodic timer is
                    // created once, with both due time and period equal to TimeSyncInterval.
                    if (LastTimeSyncWentOK)
                    {
                        Settings.LastTimeSyncTime = DateTime.Now;
                        UpdateSettings();
                        Settings.DoSerialization();

                        if (TimeSyncTimer == null)
                        {
                            TimeSyncTimer = new System.Threading.Timer(PeriodicTimeSync, null, Settings.TimeSyncInterval, Settings.TimeSyncInterval);
                        }
                    }
                }
                else
                {
                    UpdateLogEvent("Login failed, no internet connectivity, or bad password");
                }
            }
        }
        
        /// <summary>
        /// Uses a background thread so it never keeps the process alive. The busy flag is set
        /// before Start and is cleared by LoginThreadFunction on each of its exits.
        /// </summary>
        public void StartLoginThread()
        {
            if (LoginThreadBusy)
            {
                UpdateLogEvent("Login thread is already busy");
            }
            else
            {
                UpdateLogEvent("Login thread started");
                LoginThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.LoginThreadFunction));
                LoginThread.IsBackground = true;
                LoginThreadBusy = true;
                LoginThread.Start();
            }
        }
        /// <summary>
        /// Clears the busy flag first, waits about 100 ms while pumping messages, then aborts the
        /// thread if it is still alive.
        /// </summary>
        public void LoginThreadAbort()
        {
            if (!LoginThreadBusy)
            {
                return;
            }

            LoginThreadBusy = false;
            System.Threading.Thread.Sleep(50);
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(50);
            if (LoginThread != null)
            {
                if (LoginThread.IsAlive)
                {
                    LoginThread.Abort();
                    LoginThreadBusy = false;
                    LogEvent("LoginThread thread killed");
                }
            }
        }
        /// <summary>
        /// Logs in with the lowercased user name. An empty password ends the attempt with the busy
        /// flag cleared. A new login happens only when not already logged in; it then reads account
        /// data and records whether a premium account is being treated as normal. GDirectLogin runs
        /// only outside login-test mode, with its last argument false only when UploadGDirect is on
        /// and UseMay2011API is off. LoginTestOnly is reset at the end, so the test mode covers a
        /// single run.
        /// </summary>
        internal void LoginThreadFunction()
        {
            string ulog = Settings.GUserName.ToLower();
            string pwdd = GetPassWord();
            if (string.IsNullOrEmpty(pwdd))
            {
                UpdateLogEvent("No password, not logged in.");
                LoginThreadBusy = false;
                return;
            }

            if (!GDocs.loggedIn)
            {
                UpdateLogEvent("Logging in as " + ulog);
                UpdateRefresh();

                GDocs.Login(ulog, pwdd);


                if (GDocs.loggedIn)
                {
                    UpdateLogEvent("Logged in to Google Docs OK");
                    GDocs.GetAccountMetaData();
                    Settings.SetPremiumAcct(GDocs.AccountData.IsPremiumAccount);
                    if (Settings.TreatPremiumAsNormal)
                    {
                        Settings.SetPremiumAcct(false);
                        if (GDocs.AccountData.IsPremiumAccount)
                        {
                            PremAcctBeingTreatedAsNormal = true;
                        }
                        UpdateLogEvent("TreatPremiumAsNormal set, resumable uploads will work OK");
                    }
                    else
                    {
                        PremAcctBeingTreatedAsNormal = false;
                        UpdateLogEvent("TreatPremiumAsNormal NOT set, resumable uploads disabled, using Google API");
                    }
                }
            }
            if ((GDocs.loggedIn) && (Settings.UploadGDirect) && (LoginTestOnly == false))
            {
                if (Settings.UseMay2011API)
                {
                    GDirectLogin(ulog, pwdd, true);
                    UpdateLogEvent("GDirL ignored, UsedMay2011 set");
                }
                else
                {
                    GDirectLogin(ulog, pwdd, false);
                    UpdateLogEvent("GDirL AOK");
                }
            }
            else if ((GDocs.loggedIn) && (LoginTestOnly == false))
            {
                GDirectLogin(ulog, pwdd, true);
            }
            pwdd = "GDirectLogin OK";
            UpdateLogEvent("Is Premium Account = " + GDocs.AccountData.IsPremiumAccount.ToString());
            DumpSpace();
            LoginThreadBusy = false;
            LoginTestOnly = false;
        }

        private void btnResUp_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Works on the first FL2 entry, so FL2 must contain at least one document.
        /// </summary>
        private void btnResUpD_Click(object sender, EventArgs e)
        {
            GDocs.ResumableUpdateGFile(FL2.DocFileInfo[0]);
        }

        private void btnTestAuth_Click(object sender, EventArgs e)
        {
        }

      
    }
}
