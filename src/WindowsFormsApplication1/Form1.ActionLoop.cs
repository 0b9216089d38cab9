using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;
using System.Xml.Serialization;
using System.Timers;
using WindowsFormsApplication1;
using System.Media;
using System.Threading;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using Google.GData.Client;
using System.Xml.Schema;
using System.Runtime.Remoting.Channels;
using System.Web;
using System.Reflection;

namespace WindowsFormsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        void ActionLoop()
        {
            // The finally block always clears MainLoopThreadBusy and ListGDocsBusy. Every return
            // and throw in this method therefore releases the busy flag that StartInitMainThread
            // and PeriodicGDocsCheck test.
            try
            {
                // 24/7/11
                // if settings form is open or trash listing then abort sync
                if (SettingsFormActive)
                {
                    UpdateLogEvent("SettingsFormActive is true, but Actionloop called, quitting Actionloop");
                    return;
                }

                if (GDocs.DoTrashListing)
                {
                    UpdateLogEvent("DoTrashListing is true, but Actionloop called, quitting Actionloop");
                    MainLoopThreadBusy = false;
                    return;
                }

                if (!FirstSyncDone)
                {
                    // This is taken only before the first full sync. The read-only mirroring at
                    // the end therefore runs only when the setting changes after that.
                    LastMirrorGoogleReadOnly = Settings.EchoGoogleReadOnlyLocally;
                }

                // I - PHASE 1 - High level app pre init - this section run - per high level action (IPC or poll timer)

                ThisSyncCompletedWithoutErrors = false;
                // Per-pass flags are cleared so that a flag left by a failed pass does not abort
                // this one. A re-login requested by the handler is carried by GDocs.loggedIn being
                // false, not by RestartSyncFromLogin.
                IPCInterruptedMainLoop = false;

                this.GeneralPauseAbort = false;
                GetDocListAbort = false;
                RestartSyncFromLogin = false;
                CriticalDownloadFailure = false;
                LastFeedListWasChangesList = false;
                GoogleServerBusyWithRecursDel = false;
                CriticalLoginError = false;

                ShowPaused = true;

                DidUpOrDownloadRenDel = false;

                SetRunningIcon();
                Thread.Sleep(10);
                UpdateLogEvent("--- ActionLoop start: " + DateTime.Now.ToString());

                // II - PHASE 2 - Startup - this section run - once per sync attempt
                // would be better to put remote file deletion at the start so that we know the files aren't there

                StatForm.StartSync();

                // AKA tell user logging in if timed sync

                DisplayManualOrTimedSyncLogin();

                // in case the debug form and listview is open whilst doing a sync
                HideDebugFormInRelease();

                // So it doesn't overwrite the detected changes pre sync. bug fix 15/9/10

                LocalDelRen.ResetChange();
                InitFLsGetF1();

                // No poll ticks run during the pass. StartGDocsPollTimer restarts the timer at the
                // end or in the handler.
                StopGDocsPollTimer();

                CheckBeingDebugged();

                GotDocListOK = false;

                 //  IV - PHASE 4 - get server file list and event stream and process
                if (!GDocs.loggedIn)
                {
                    StatForm.SetText("Logging in to Google Docs as " + Settings.GUserName);
                    StatForm.SetProgress(0, 25);


                    // so that new FL2 can be got (after a timeout in googledocs, or at startup)
                    StartGLogin();
                    // A critical login error returns without throwing, so the handler does not run
                    // and the timer stays stopped.
                    if (CriticalLoginError)
                    {
                        CriticalLoginError = false;
                        StopGDocsPollTimer();
                        MainLoopThreadBusy = false;
                        return;
                    }

                    if (!GDocs.loggedIn)
                    {
                        UpdateLogEvent("Could not login, or initial doc list failed");
                        // ActionLoopExceptionHander matches this message, and the poll timer
                        // retries unless the credentials are bad.
                        throw new System.Exception("Execution of request failed");
                    }


                    StatForm.SetText("Querying Google documents");
                    StatForm.SetProgress(0, 80);

                    // so can process deletions etc very close to restart, a bit before 
                    while (GetDocListBusy)
                    {
                        // DoEvents pumps messages while the doc list arrives asynchronously.
                        // Neither wait has a time limit.
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }

                    if (GetDocListAbort)
                        throw new System.Exception("User Pause");

                    while (!GetDocListCallbackDone)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    // Cleared so that the next login waits for a fresh callback.
                    GetDocListCallbackDone = false;

                    ReprocessCommandLine(2);
                    if (GetDocListAbort)
                        throw new System.Exception("User Pause");


                    // prevents a deluge of changes after logging in again 
                    ResetLastGTime();

                    if (!String.IsNullOrEmpty(FirstViewFromCommandLine))
                    {
                        UpdateLogEvent("First instance command line upload: " + FirstViewFromCommandLine);

                        // A "different_user" value is never uploaded and is left in place.
                        if (FirstViewFromCommandLine != "different_user")
                        {
                            IPCProcess("-upload", FirstViewFromCommandLine);
                            FirstViewFromCommandLine = "";
                        }
                    }
                    if (!GotDocListOK)
                        throw new System.Exception("Could not get initial Document List. Will try again in a few seconds");

                    // Deletions and renames made while logged out are applied only on a re-login,
                    // not before the first sync.
                    if (FirstSyncDone == true)
                    {
                        UpdateLogEvent("ProcessLocalDelsRens after logout and login");
                        // reprocess, if the user has deleted while we where logged out, and before re-login
                        ProcessReLoginDelsRens = true;
                        ProcessLocalDelsRens();
                        ProcessReLoginDelsRens = false;
                    }

                    // When this returns true the pass ends after login and listing, without
                    // restarting the timer. The finally block still releases the busy flag.
                    if (StartManualOrTimedSync())
                    {
                        UpdateLogEvent("StopAfterLoginAndList for timed or manual sync.");
                        return;
                    }

                    UpdateLogEvent("OfflineGoogleDelRensAlreadyChecked = false, after logout and login");
                    // A login pass skips the list comparison below. The next pass, with loggedIn
                    // still true, takes the else branch, which compares lists and handles remote
                    // deletions and renames.
                    OfflineGoogleDelRensAlreadyChecked = false;
                }
                else
                {

                    CheckLicExpired();

                    StatForm.SetText("Processing Google changes");
                    StatForm.SetProgress(1, 10);

                    // 11/10/11 to correct errors early
                    ProcessLocalDelsRens();

                    StatForm.SetText("Querying Google Documents");
                    StatForm.SetProgress(2, 0);

                    if (GeneralPauseAbort)
                        throw new System.Exception("User Pause");

                    GDocs.ListGDocs();
                    ResetLastGTime();

                    if (!GDocs.ProcessGDocsAfterList())
                    {
                        if (GoogleServerBusyWithRecursDel)
                        {
                            GoogleServerBusyWithRecursDel = false;
                            // GoogleBusyDeletingErrors is raised by the "Google Server busy
                            // deleting" handler branch. It is cleared here and after a clean pass.
                            // With GoogleServerRecursDelIgnore = 3, counts 0, 1 and 2 abort the
                            // pass, and the fourth attempt syncs anyway.
                            if (GoogleBusyDeletingErrors < Settings.GoogleServerRecursDelIgnore)
                                throw new System.Exception("Google Server busy deleting");
                            else
                            {
                                UpdateLogEvent("Google Server busy deleting, but max GoogleServerRecursDelIgnore exceeded, syncing anyway");
                                GoogleBusyDeletingErrors = 0;
                            }
                        }
                        else if (SyncReasonJustTimer)
                        {
                            SyncReasonJustTimer = false;
                            // Only timer-driven passes stop here. ActionLoopExceptionHander
                            // matches this message and treats it as a successful pass. Passes
                            // started for any other reason carry on and look for local changes.
                            throw new System.Exception("FL2 Hash no change");
                        }
                        // else, let it carry on and see if there are local changes
                    }

                    // 16/9/10
                    SyncReasonJustTimer = false;

                    if (GeneralPauseAbort)
                        throw new System.Exception("User Pause");

                    StatForm.SetText("Processing Google queries");
                    HashReduce();

                    FileListComparer.FileCompare fileCompare = new FileListComparer.FileCompare(this);
                    fileCompare.CompareDocFileList(FL1, FL2);
                    // Local deletions or renames that arrived during listing abort the pass. The
                    // handler turns this into a timer restart, and ProcessLocalDelsRens handles
                    // them first on the next pass.
                    CheckMoreLocalDelsRens();

                    StatForm.SetText("Processing local changes");
                    StatForm.SetProgress(2, 50);

                    HandleRemoteDelsRens(false);

                    CheckFL2LicenceExpired(fileCompare.FilesLaterThanLicence);
                }

                if (GeneralPauseAbort)
                    throw new System.Exception("User Pause");
                // IMPORTANT: F3 no longer deserialized when sync fails - Server DNS failure for example
                LoadAndProcessF3();
                if (GeneralPauseAbort)
                    throw new System.Exception("User Pause");

                CheckLicExpired();

                DumpSpace();

                // App Section
                CheckDaysRemainingDialog(LicDaysToExpiry);

                // V - PHASE 5 - Do up loading or down loading
                if (GeneralPauseAbort)
                    throw new System.Exception("User Pause");

                if (Settings.GlobalUploadFiles)
                {
                    StatForm.SetText("Uploading your files to Google");
                    StatForm.SetProgress(3, 0);
                    CheckLicExpired();
                    IsFileCountExceeded();
                    BusyDoingUpload = true;
                    StartUploadThread();

                    while (ProcessUploadListBusy)
                    {
                        if (RestartSyncFromLogin)
                        {
                            // Thrown as a message so that the handler's "RestartSyncFromLogin"
                            // branch forces a new login.
                            throw new System.Exception("RestartSyncFromLogin");
                        }
                        if (GeneralPauseAbort)
                            throw new System.Exception("User Pause");
                        System.Threading.Thread.Sleep(50);
                    }
                    // Waits at most 10 s for the upload thread after its busy flag drops. The pass
                    // continues even if the thread has not ended.
                    PULthread.Join(10000);
                    BusyDoingUpload = false;
                    if (RestartSyncFromLogin)
                    {
                        throw new System.Exception("RestartSyncFromLogin");
                    }
                    if (ProcessUploadListAbort)
                        throw new System.Exception("User Pause");

                }

                if (Settings.GlobalDownloadFiles)
                {
                    StatForm.SetText("Downloading Google files to your PC");
                    StatForm.SetProgress(4, 0);

                    StartDownloadThread();

                    while (ProcessDownLoadListBusy)
                    {
                        if (CriticalDownloadFailure)
                        {
                            throw new System.Exception("Critical Download Failure");
                        }
                        if (GeneralPauseAbort)
                            throw new System.Exception("User Pause");
                        System.Threading.Thread.Sleep(50);
                    }

                    PDLthread.Join(10000);

                    if (CriticalDownloadFailure)
                    {
                        throw new System.Exception("Critical Download Failure");
                    }
                    if (ProcessDownLoadListAbort)
                        throw new System.Exception("User Pause");
                }

                // The verify step and list rebuild run only when something was transferred,
                // renamed or deleted. They always run on the first pass, because FirstSyncDone is
                // set only inside this block.
                if ((DidUpOrDownloadRenDel == true) | FirstSyncDone == false)
                {
                    StatForm.SetText("Verifying sync");
                    StatForm.SetProgress(5, 3);

                    FillInBadFileTimes();
                    InitFLsGetF1();

                    // 20/9/12 to prevent repeat getting of same changes list bug fix
                    // do not seem to need to do this based on the up/ download / rdels
                    if (LastChangeStampProcessed == 0 | LastFeedListWasChangesList == false)
                    {
                        LastChangeStampProcessed = GDocs.MetaDataLargestChangestamp;
                        UpdateLogEvent("All OK, LastFeedListWasChangesList, false, setting FL3 change stamp to " + LastChangeStampProcessed);
                    }


                    // 13/4/10
                    AllGInfoToSyncStruct(true);
                    if (FirstSyncDone == false)
                        FirstSyncDone = true;

                    if (Settings.UseChangesFeed)
                        DoChangesFeedSync = true;

                }//+++ else, User must have made file changes whilst up/downloading
                else
                {
                    UpdateLogEvent("No ups or downs changes, no need to F3");
                }

                StatForm.SyncOK();

                // We can do this afte each sync to keep the file location updated.
                FindMostRecentGDocs();

                if (DidUpOrDownloadRenDel)
                {
                    // Number of poll ticks that span SameTimeWindow, rounded up. SameTimeWindow is
                    // scaled by 1000 to match the timer interval, which is in milliseconds.
                    // Example: SameTimeWindow 30 and LocalChangeCheckInterval 700 give 30000 / 700
                    // = 42.86, so 43. LocalChangeCheckInterval must be non-zero.
                    double LCCounttoBypassHT = Math.Ceiling((1000d * Settings.SameTimeWindow) / Settings.LocalChangeCheckInterval);

                    // Stop first local scan, to stop one or two scans with no holdoff.
                    // xInitMain is the local change check counter and is normally after a sync
                    // set to 0, just before a local and possible remote check. However, after
                    // an up/downl sync it is set to -HoldoffLocalChanges (60 x 10) - which
                    // covers possible late local changes detection (~5 mins). However, is
                    // negative so that it is not seen as -1, so that it does a local and remote
                    // check immediately after a sync timer poll. This can detect mods made whilst
                    // syncing and finishing shortly after (local), and also in rare cases may download
                    // the file again in an unchanged state too soon (remote). It catches most
                    // most file modifications first time round though, thus esp at app startup
                    // no unwanted remote updating (user makes change in notepad, g. saves,
                    // s. uploads immediately, file is updated remotely).

                    int OC = unchecked((int)LCCounttoBypassHT);
                    // Starting one below minus the tick count makes the holdoff last OC + 1 ticks.
                    // With OC = 30 the counter starts at -31. PeriodicGDocsCheck raises it to 0 on
                    // the 31st tick, which is still held off, so the first remote or full check
                    // can happen on the 32nd tick.
                    int A = -1 * (OC + 1);

                    // The holdoff only blocks the remote and timed full checks. Local changes
                    // still set SyncNextTime and start a sync on the following tick, because that
                    // test runs before the counter test in PeriodicGDocsCheck.
                    LocalCheckCounter = A;
                }
                else // no downloads so an immediately followup sync is unlikely to be necc
                {
                    // The next tick raises this to 1, so there is no holdoff and remote checks
                    // resume at the next multiple of LocalChecksPerRemoteCheck.
                    LocalCheckCounter = 0;
                }

                SerializeF1();
                Settings.FirstFullSyncDone = true;

                if (LastMirrorGoogleReadOnly != Settings.EchoGoogleReadOnlyLocally)
                {
                    LastMirrorGoogleReadOnly = Settings.EchoGoogleReadOnlyLocally;

                    if (Settings.EchoGoogleReadOnlyLocally)
                    {
                        StatForm.SetText("Mirroring Google file permissions locally...");
                        SetAllReadOnlyBits();
                    }
                    else
                    {
                        StatForm.SetText("Clearing mirror of Google file permissions locally...");
                        ClearAllReadOnlyBits();
                    }

                    //restore correct message
                    StatForm.SetText("");
                }

                UpdateLogEvent("--- ActionLoop end");

                // 24/5/2012
                GarbageCollectCounter++;

                // GarbageCollectCounter counts only passes that reach this point. Every 10th pass
                // collects memory, and pass 2 and every 10th pass check the evaluation. Every 7th
                // pass cleans the hash database; within that, pass 7 and every 70th refetch
                // licence-server credentials, and every 35th forces a re-login. Pass 70 does all
                // of these.
                if (GarbageCollectCounter % 10 == 0)
                {
                    StatForm.SetText("Doing some memory housekeeping...");
                    GC.Collect();
                    // thanks to http://stackoverflow.com/questions/8282303/refcounthandle-guid-is-leaked
                    GC.WaitForPendingFinalizers();
                    CheckEvalExpired();
                    StatForm.SyncOK();
                }

                if (GarbageCollectCounter == 2)
                {
                    CheckEvalExpired();
                }

                if (GarbageCollectCounter % 7 == 0)
                {
                    StatForm.SetText("Doing some database housekeeping...");
                    FL1Hash.CleanF1HashDB(0);
                    StatForm.SyncOK();
                    FillInUsageInfo();

                    // if first run or settings changed then refetch the current client
                    // shared license server registration
                    if (GarbageCollectCounter == 7 || GarbageCollectCounter % 70 == 0)
                    {
                        GDocs.GetCredsFromLicSvr(Settings.GUserName);

                        PopupServerSaysOverQuota();
                    }

                    if (GarbageCollectCounter % 35 == 0)
                    {

                        UpdateLogEvent("...Lic check...");
                        // Forces the next pass through the login branch.
                        GDocs.loggedIn = false;
                        GotAuthFromSDAuth = false;
                    }
                }

                UpdateLogEvent("start timer");

                DoAutoUpdateAftersync();

                if (OnlyRunSyncOnce)
                {
                    // max possible time on this machine = 56 x 10 ms == half a second
                    Application.DoEvents();
                    Thread.Sleep(56);

                    // ActionLoop runs on a thread-pool thread, so the exit is marshalled to the UI
                    // thread, and Invoke blocks until it has run. The poll timer is not restarted
                    // in this mode.
                    MethodInvoker InvokeHideFormMethod = delegate { NotifyMenuExit(); };

                    this.Invoke(InvokeHideFormMethod);

                    // max possible time on this machine = 56 x 10 ms == half a second
                    // added 30/11/12 to ensure the shutdown hooks applied before the thread ends
                    Thread.Sleep(56);

                }
                else
                {
                    GoogleBusyDeletingErrors = 0;
                    LastErrWasDocList = false;
                    UserJustChangedFoldersToIgnore = false;

                    ThisSyncCompletedWithoutErrors = true;

                    // do intialise in Actionloop() to ensure that it
                    // runs in the same thread as Actionloop(), if not
                    // the timer is restarted in the wrong thread and
                    // OK errors arise
                    StartGDocsPollTimer();
                    MainLoopThreadBusy = false;
                }
            }
            catch (Exception ex)
            {
                MainLoopThreadBusy = false;
                ActionLoopExceptionHander(ex);
            }
            finally
            {
                // When AllowDuplicates is set, DeleteDuplicateGDocs lasts for one pass only.
                if (Settings.AllowDuplicates)
                {
                    // reset variable putting it back to its intial state
                    Settings.DeleteDuplicateGDocs = false;
                }
                this.ListGDocsBusy = false;
                MainLoopThreadBusy = false;
            }
        }

        private void DoAutoUpdateAftersync()
        {
            if (this.InstallUpdateAfterThisSync)
            {
                SetUpdateText("Update is now being installed. Pelmetro may restart...");
                JustAutomaticallyUpdated = true;
                automaticUpdater1.InstallNow();
                InstallUpdateAfterThisSync = false;
            }
        }

        // 09/10/10
        private void ProcessLocalDelsRens()
        {
            // XP already checked before call
            if (!Settings.GlobalHandleDelsAndRens)
            {
                // With handling off, recorded deletions and renames are discarded, not kept for
                // later.
                LocalDelRenC.DelCount = 0;
                LocalDelRenC.RenCount = 0;
                return;
            }

            StatForm.SetText("Processing changes");

            int PLDRCounter = 0;

            // Renames are handled before deletions. The outer loop repeats while handling leaves
            // or receives further changes. It gives up after six passes and leaves any remaining
            // counts for the next sync.
            while ((LocalDelRenC.DelCount != 0) | (LocalDelRenC.RenCount != 0))
            {
                // Each inner loop relies on its handler lowering the count on every call.
                while (LocalDelRenC.RenCount > 0)
                {
                    RationalizeRenames();
                    HandleLocalRenames();
                }
                StatForm.SetProgress(1, 50);

                while (LocalDelRenC.DelCount != 0)
                {
                    HandleLocalDels();
                }

                PLDRCounter++;
                if (PLDRCounter > 5)
                    return;
            }
        }

        private void CheckMoreLocalDelsRens()
        {
            if (!Settings.GlobalHandleDelsAndRens)
                return;

            // well hopefully a user triggered change occured mid upload/download
            // then restart to verify sync
            if (LocalDelRenC.DelCount != 0 | LocalDelRenC.RenCount != 0)
                throw new Exception("Restarting sync to process local deletions or renames");
        }

        private void ActionLoopExceptionHander(Exception ex)
        {
            // copied avove in normal sync, its a 27 hour ticker so wont bne called often and is hi priorty
            if (this.InstallUpdateAfterThisSync)
            {
                SetUpdateText("Update is now being installed. Pelmetro may restart...");
                JustAutomaticallyUpdated = true;
                automaticUpdater1.InstallNow();
                InstallUpdateAfterThisSync = false;
            }

            // if sync fails slow local checks back down to full speed
            AdjustSyncInterval(10);

            // The type checks come before any message test. Any InvalidOperationException or
            // ArgumentException, including derived types such as ObjectDisposedException and
            // ArgumentNullException, forces a new login whatever its message.
            InvalidOperationException S1ex = ex as InvalidOperationException;
            if (S1ex != null)
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Attempting recovery");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            ArgumentException A1ex = ex as ArgumentException;
            if (A1ex != null)
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Attempting recovery");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            // The 407 branch and the 503 branch do not return. The
            // message checks further down still run for the same exception and may report it again
            // or touch the timer.
            if (ex.InnerException != null)
            {
                if (ex.InnerException.Message.Contains("407"))
                {
                    ProgramErrorHandler(9, ex, "Main error: Your proxy server reports you are not authorized (407 proxy server error).\r\nCheck your Proxy username and password. ");
                }

                // for some server errors, the inner exception contains 401, but the super outer exception message contains 300
                // for example, username or password incorrect
                if ((ex.InnerException.Message.Contains("401")) 
                   | (ex.InnerException.Message.Contains("403")))
                {
                    // the first time around, just reset loggedIn
                    // if the creds are still there check second time around
                    if (GDocs.loggedIn)
                    {
                        // The first 401 or 403 with a live session only forces a new login. If the
                        // next attempt fails the same way, loggedIn is already false and the else
                        // branch marks the credentials bad.
                        GDocs.loggedIn = false;
                        ProgramErrorHandler(0, ex, "Authentication failed, your session may have expired, trying to log in again.");
                        StartGDocsPollTimer();
                        MainLoopThreadBusy = false;
                        return;
                    }
                    else
                    {
                        string s = "";
                        // BusyDoingUpload is cleared only when the upload loop ends normally, so
                        // it is still true when an upload-phase exception reaches here.
                        if (BusyDoingUpload)
                            s = "You may also have run out of storage space on your account";

                        ProgramErrorHandler(9, ex, "Main error: Google reports you are not authorized (401 or 403 server error).\r\nCheck your username and password credentials are correct. "+s);
                        GDocs.loggedIn = false;
                        // With BadCredentials set, StartGDocsPollTimer will not start the timer
                        // and the "Execution of request failed" branch below is skipped. No
                        // automatic retry follows.
                        GDocs.BadCredentials = true;
                        GDocs.NetworkUp = true;

                        // 26/4/12 - hopefully this fixes the problem where no sync would start when
                        // MainLoopThreadBusy was still true, after bad credentials caused error -
                        // as system was not fully initialised

                        MainLoopThreadBusy = false;
                        return;
                    }

                }
                else if (ex.InnerException.Message.Contains("503") | ex.Message.Contains("503"))
                {
                    
                    if (NetworkErrorDuringGDelete)
                    {
                        ProgramErrorHandler(7, ex, "Google temporary server error (503 Service Unavailable) during deletion, retrying in a minute...");

                    }
                    else
                    {
                        GDocs.loggedIn = false;
                        ProgramErrorHandler(7, ex, "Google temporary server error (503 Service Unavailable). Stopping this sync and re-authenticating in a minute...");
                    }
                    StartGDocsPollTimer();
                    MainLoopThreadBusy = false;

                }
            }
            // Tested
            // google docs timed out
            bool IsTimeout = false;
            string S2;

            try
            {
                S2 = ex.Message;
                if (S2.Contains("The operation has timed out"))
                    IsTimeout = true;

                if (ex.InnerException != null)
                {
                    S2 = ex.InnerException.Message;

                    if (S2.Contains("The operation has timed out"))
                        IsTimeout = true;
                }
            }
            catch
            {
            }

            string More1 = "";
            NullReferenceException NullRefEx = ex as System.NullReferenceException;

            // Null references are handled like timeouts and retried by the poll timer.
            if ((NullRefEx != null) | (ex.Message.Contains("Object reference not set to an instance of an object.")))
            {
                More1 = ", or Google server object error";
                IsTimeout = true;
            }

            if (IsTimeout == true)
            {
                ProgramErrorHandler(0, ex, "Google Docs timed out after contact. Network might have gone down" + More1 + ". Will retry in a few seconds...");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                this.SetPausedIcon();
                return;
            }

            // Covers the exception thrown when login leaves loggedIn false, so a failed login with
            // good credentials is retried by the poll timer.
            if ((ex.Message.Contains("Execution of request failed") | ex.Message.Contains("not be resolved"))
                & !GDocs.BadCredentials)
            {
                ProgramErrorHandler(0, ex, "Could not contact Google Docs. Network might be down. Will retry in a few seconds...");
                UpdateLogEvent("Probably no network connectivity - main error: Execution of request failed or google.com found");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                this.SetPausedIcon();
                return;
            }

            if (GDocs.BadCredentials)
            {
                // 24/4/12

                StopGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            // 24/7/11
            // User pause = pause / resume button (with things like trash listing)
            if (ex.Message.Contains("User Pause"))
            {
                // pause only if not an IPC interrupted sync
                // eg if a file is uploaded in explorer whilst syncing
                if (!IPCInterruptedMainLoop)
                {
                    // Only a pause from the user shows the paused state. A pass interrupted by an
                    // IPC request just stops the timer.
                    this.StatForm.PauseSyncNow();
                    StopGDocsPollTimer();
                    MainLoopThreadBusy = false; ;
                    return;
                }
                else
                {
                    StopGDocsPollTimer();
                    MainLoopThreadBusy = false;
                    return;
                }
            }

            if (ex.Message.Contains("FL2 Hash no change"))
            {
                // An unchanged remote list still ends as a clean pass. The interval is adjusted
                // from the file count, the timer is restarted and a pending update is installed.
                AdjustSyncInterval(FL2.DocFileInfo.Count);
                UpdateLogEvent("FL2 Hash no change Settings.LocalChecksPerFullCheck = " + Settings.LocalChecksPerFullCheck);
                StartGDocsPollTimer();
                this.StatForm.SyncOK();
                UserJustChangedFoldersToIgnore = false;

                ThisSyncCompletedWithoutErrors = true;

                DoAutoUpdateAftersync();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Google Server busy deleting"))
            {
                ProgramErrorHandler(0, ex, "The Google server is busy with deletions, Pelmetro will resume once the server is not busy.");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                GoogleBusyDeletingErrors++;
                // The next tick raises -1 to 0, which is still held off, so one poll tick passes
                // before the next remote or full check.
                LocalCheckCounter = -1;
                return;
            }

            if (ex.Message.Contains("Cannot start upload thread"))
            {
                ProgramErrorHandler(0, ex, "The Google server is busy, Pelmetro will resume uploading once the server is not busy.");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            // The download loop throws this message on CriticalDownloadFailure, and it gets the
            // same re-login as the 403 limit.
            if (ex.Message.Contains("MaxForbidden403Errors exceeded") | ex.Message.Contains("Critical Download Failure"))
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Google server exceeded maximum of " + Settings.MaxForbidden403Errors + " Forbidden (403) errors allowed per download.\r\nStopping this sync and re-authenticating in a minute...");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Could not get initial Document List") | ex.Message.Contains("Could not get Document List"))
            {
                // When IPC interrupted the pass, the login state is left as it is and only the
                // timer is restarted.
                if (!IPCInterruptedMainLoop)
                {
                    RestartSyncFromLogin = true;
                    GDocs.loggedIn = false;
                    ProgramErrorHandler(7, ex, "There was a Google Server error while listing your Google Documents. Pelmetro will retry in a minute...");
                }
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("ListGDocs already Busy"))
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Google reported that it is too busy. Stopping this sync and re-trying in a minute...");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("RestartSyncFromLogin"))
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Google reported credentials (SSL) problem during upload. Stopping this sync and re-authenticating in a minute...");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Restarting sync to process local deletions or renames"))
            {
                ProgramErrorHandler(1, ex, "restarting sync in a few moments...");
                this.StatForm.SetText("Restarting sync to process local deletions or renames...");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Google Doc List Server error"))
            {
                // A first doc list error just retries, and a second in a row forces a new login.
                // LastErrWasDocList is also cleared after a clean pass.
                if (LastErrWasDocList)
                {
                    RestartSyncFromLogin = true;
                    GDocs.loggedIn = false;
                    ProgramErrorHandler(7, ex, "Multiple Google Doc List Incorrect, re-authenticating");
                    LastErrWasDocList = false;
                }
                else
                {
                    ProgramErrorHandler(7, ex, "Google Doc List Incorrect");
                    LastErrWasDocList = true;
                }
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Parsing failed"))
            {
                bool MemOra = false;

                // Tested
                if ((ex.InnerException != null) && ex.InnerException.Message.ToLower().Contains("memory"))
                {
                    // The out-of-memory case does not restart the poll timer, so sync stays
                    // stopped.
                    GDocs.loggedIn = false;
                    ProgramErrorHandler(7, ex, "Google server sent a loop in the feed data, causing an out of memory error. A, a folder may not directly or indirectly contain itself, please check for loops in your folder structure.Stopping this sync.");
                    GC.Collect();
                    MainLoopThreadBusy = false;
                    MemOra = true;
                }

                if (!MemOra)
                {
                    GDocs.loggedIn = false;
                    ProgramErrorHandler(7, ex, "Google server sent incomplete feed data, possibly caused by network connection dropped or credentials expiry. Stopping this sync and re-authenticating in a minute...");
                    GC.Collect();
                    StartGDocsPollTimer();
                    MainLoopThreadBusy = false;
                    return;
                }
                return;
            }

            if (ex.Message.Contains("NullReferenceException"))
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Google Doc List NullReferenceException");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            if (ex.Message.Contains("Change stamp = 0"))
            {
                RestartSyncFromLogin = true;
                GDocs.loggedIn = false;
                ProgramErrorHandler(7, ex, "Could not do delta sync, doing full sync instead");
                StartGDocsPollTimer();
                MainLoopThreadBusy = false;
                return;
            }

            // Anything not matched above stops automatic sync.
            ProgramErrorHandler(9, ex, "Pelmetro error, sync paused. Main error: ");
            StopGDocsPollTimer();
            MainLoopThreadBusy = false;
        }
        #region Timer Functions
        internal void StartInitMainThread()
        {
            Thread.Sleep(55);
            Application.DoEvents();
            Thread.Sleep(55);

            try
            {
                // The local directory watcher is started once, on the first call.
                if (!MainThreadInitialised)
                {
                    StartLocalDirWatcher();
                    MainThreadInitialised = true;
                }

                // The busy flag is set on the pool thread in PoolActionLoop, not here.
                if (!MainLoopThreadBusy)
                {
                    // 26/4/12
                    // changed from using callback to using thread pool

                    // this was bosteed up by the overzealous skin updater which sets FormBorderStyle
                    // twice any time user activity in the app. then a spurious sync starts whilst typing 
                    // in Pelmetro, but then my MainLoopThreadBusy reset below doesn't run, and and sync is huge delayed by...
                    // so moved the reset into the normal Actionloop function

                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(PoolActionLoop));
                }
                else
                {
                    UpdateLogEvent("Cannot start init main thread - it is already busy");
                }
            }
            catch (System.Exception ex)
            {
                this.ProgramErrorHandler(9, ex, "Pelmetro main initialization error");
            }
        }

        private void PoolActionLoop(Object stateinfo)
        {
            MainLoopThreadBusy = true;
            ActionLoop();
        }

        // Sometimes called twice during actionloop
        private void StartGDocsPollTimer()
        {
            // Returns without starting the timer when CheckSettingsOrAbort reports true.
            if (CheckSettingsOrAbort())
                return;

            string EvalNo = "Pelmetro licence expired, automatic sync disabled.\r\nPlease right click on the Pelmetro taskbar icon to register Pelmetro,\r\nor click Start to start Sync now.";
            string MainExp = "Limited sync complete";
            string OkOrE = "OK";
            if (ThisSyncCompletedWithoutErrors == false)
                OkOrE = "with errors";

            // Daily mode never runs the poll timer; the time-of-day timer schedules the next sync.
            if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
            {
                this.StatForm.PauseSyncNow();
                this.StatForm.SyncWaiting("Once a day sync completed " + OkOrE);
                this.StartTimeOfDayTimer();
                this.StatForm.SetText("Once a day sync completed " + OkOrE + " at " + System.DateTime.Now.ToString() + "\r\nNext sync due at " + Settings.SyncTimeOfDay.ToString() + "\r\nor click Start to start Sync now.");
                return;
            }

            // 06/09/10 switched on for auto trial
            if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual & ThisSyncCompletedWithoutErrors)
            {
                // Manual mode stops only after a clean pass. A failed manual pass falls through
                // and starts the poll timer so that it retries.
                this.StatForm.PauseSyncNow();
                this.StatForm.SyncWaiting("Manual sync completed " + OkOrE);
                this.StatForm.SetText("Pelmetro completed "+ OkOrE+" at "+System.DateTime.Now.ToString()+"\r\nSync timing mode set to Manual. \r\nClick Start to start Sync now.");
                return;
            }

            if (!CheckSettingsOrAbort() & LicServerExpired == true)
            {
                MainLoopThreadBusy = false;
                this.StatForm.PauseSyncNow();
                GC.Collect();
                
                if (!Pir8)
                {
                    StatForm.SetText(EvalNo);
                    StatForm.SetMain(MainExp);
                    ShowLicExpiredBalloon();
                    DoChangesFeedSync = false;
                }
                return;
            }

            if (GDocs.BadCredentials)
            {
                UpdateLogEvent("StartGDocsPollTimer: cannot start event timer, credentials are wrong");
                return;
            }

            // The settings form and trash listing only log here and the timer still starts.
            // ActionLoop itself returns early in those states.
            if (SettingsFormActive)
            {
                UpdateLogEvent("StartGDocsPollTimer: Cannot start timer, settings form active");
            }

            if (GDocs.DoTrashListing)
            {
                UpdateLogEvent("StartGDocsPollTimer: Cannot start timer, doing trash listing");
            }

            // Cleared on every call and set again only on the limited-sync path below.
            ForceFullSyncOnLicExpired = false;
            if (!GDocs.BadCredentials & LicServerExpired2 == 8)
            {
                MainLoopThreadBusy = false;
                this.StatForm.PauseSyncNow();
                GC.Collect();
               
                if (!Pir8)
                {
                    StatForm.SetMain("Limited sync complete, please register");
                    DoChangesFeedSync = false;
                    ForceFullSyncOnLicExpired = true;
                }
                return;
            }

            // The timer is created once. A later LocalChangeCheckInterval is not applied here, and
            // Interval is not reset after ResetPollTimer sets it to 10 s.
            if (GDocsPollTimer == null)
            {
                GDocsPollTimer = new System.Timers.Timer(Settings.LocalChangeCheckInterval);
                GDocsPollTimer.Interval = Settings.LocalChangeCheckInterval;
                GDocsPollTimer.Elapsed += new System.Timers.ElapsedEventHandler(PeriodicGDocsCheck);
                GDocsPollTimer.Enabled = false;
                UpdateLogEvent("GDocsPollTimer initialised");
            }

            // 08/10/10 says hidden? MaxLocalChangePeriodsBeforeSync=1 seems to fix
            // 08/10/10 was in Start timer if not running, twice in for loop in Local changes does not work though (up/down two files)
            if (!GDocsPollTimer.Enabled)
            {
                // Lets ResetPollTimer shorten the interval once per start.
                MaxLocalChangePeriodsBeforeSync = 1;
                GDocsPollTimer.Enabled = true;
                GDocsPollTimer.Start();
            }
            else
            {
                UpdateLogEvent("StartGDocsPollTimer: timer is already running");
            }
            this.SetRunningIcon();
        }

        internal void StopGDocsPollTimer()
        {
            if (GDocsPollTimer == null)
                return;

            if (GDocsPollTimer.Enabled)
            {
                GDocsPollTimer.Enabled = false;
                GDocsPollTimer.Stop();
            }
            else
            {
                GDocsPollTimer.Enabled = false;
                UpdateLogEvent("StopGDocsPollTimer: timer is already stopped");
            }
        }

        public void ResetPollTimer(int ChangeCounter)
        {
            if (GDocsPollTimer == null || GDocsPollTimer.Enabled == false)
                return;

            // This takes effect only while the timer runs, and only once per start, because
            // StartGDocsPollTimer sets the allowance to 1.
            if (MaxLocalChangePeriodsBeforeSync > 0)
            {
                // 08/10/10 bah was in for only two... reset period check count if upload of download
                GDocsPollTimer.Interval = 10 * 1000;
                GDocsPollTimer.Enabled = true;
                MaxLocalChangePeriodsBeforeSync--;
            }

            return;
        }

        #endregion

        #region Local/Remote File change polling
        private void PeriodicGDocsCheck(object state_ignored, ElapsedEventArgs e)
        {
            UpdateLogEvent("GDocsCheck");

            if (CheckSettingsOrAbort())
            {
                // succesful if and if the useR cancels settings form
                return;
            }

            // Ticks that arrive during a sync are dropped. The timer is not touched here, because
            // ActionLoop stops it and restarts it when done.
            if (MainLoopThreadBusy)
            {
                UpdateLogEvent("GDocsCheck called while Main Loop Busy!");
                // while the user is making modifications in the local dir, that you are not which to trigger a sync by doing
                // for example, when you came back from a trial message box, it occured that a sync had been triggered
                // out of the blue... then when you changed a file, on save, // think it was word
                // the writefile event doesnt fire, the modified requence has already happended
                // solution is to not do anything if the main loop is busy
                return;
            }

            // The timer stays stopped for the rest of this tick. Every exit below either restarts
            // it or starts ActionLoop, which restarts it through StartGDocsPollTimer at its end or
            // in the exception handler.
            GDocsPollTimer.Enabled = false;
            GDocsPollTimer.Stop();
            bool BackOnline = false;

            // Local changes found on the previous tick are synced on this one, one interval later,
            // so edits made in quick succession go into one sync.
            if (SyncNextTime)
            {
                SyncNextTime = false;
                LocalCheckCounter = 0;
                CleanupRenames();
                this.ShowDelRen();
                StartInitMainThread();
                return;
            }

            UpdateLogEvent("?local changes?" + LocalCheckCounter);

            if (AreThereLocalChanges())
            {
                CleanupRenames();   // rename to stabilize interval after a downsync
                ShowDelRen();       // tray icon show icon!
                StatForm.SetText("New changes on this PC");
                StatForm.SetMain("Preparing to sync");
                StatForm.ShowSyncIcon();
                UpdateLogEvent(" syncnexttime = true");
                SyncNextTime = true;
            }

            // 23/11/11
            if (Settings.CheckWordFileChangedOnline)
            {
                if (Settings.AppMergeFiles)
                {
                    // With merging on, an open Word document starts a sync right away, bypassing
                    // the holdoff.
                    if (CheckOpenWord())
                    {
                        LocalCheckCounter = 0;
                        StartInitMainThread();
                        return;
                    }
                }
            }

            // counter starts with a neg number, thus next 2 counters skipped first time round
            // an app start normallly schedules an immediate sync
            LocalCheckCounter++;
            // this only occurs in the gdocs poll timer
            if (LocalCheckCounter <= 0)
            {
                UpdateLogEvent("PeriodicGDocsCheck no local, changes detected, holdoff, lcc = " + LocalCheckCounter+ "as just synced");
                GDocsPollTimer.Enabled = true;
                GDocsPollTimer.Start();
                return;
            }

            // The remote check runs every LocalChecksPerRemoteCheck ticks. It needs a first full
            // sync, a login with good credentials, and no local-change sync already queued. The
            // single & always evaluates the modulo, so LocalChecksPerRemoteCheck must be non-zero.
            if (LocalCheckCounter % Settings.LocalChecksPerRemoteCheck == 0 & !SyncNextTime & FirstSyncDone & GDocs.loggedIn & !GDocs.BadCredentials)
            {
                UpdateLogEvent("?remote changes?" + LocalCheckCounter);
                string OldStatusText = this.StatForm.CurrentText;
                this.StatForm.SetText("Checking for changes on Google");

                try
                {
                    // A failure here goes through the same handler as a sync failure, and that
                    // handler may restart the timer before the check below does.
                    BackOnline = CheckForNewOnGDocs();

                    if (BackOnline == false)
                        BackOnline = GDocs.CheckWordDocChanged(LastWordMergeDFI2);

                    this.StatForm.SetText(OldStatusText);
                }
                catch (Exception ex)
                {
                    ActionLoopExceptionHander(ex);
                    return;
                }

                if (BackOnline)
                {
                    LocalCheckCounter = 0;
                    StartInitMainThread();
                    return;
                }
            }

            // A timed full sync runs every LocalChecksPerFullCheck ticks. SyncReasonJustTimer lets
            // ActionLoop stop early with "FL2 Hash no change" when the remote list is unchanged,
            // and the handler counts that as a clean pass.
            if (LocalCheckCounter % Settings.LocalChecksPerFullCheck == 0 & !SyncNextTime)
            {
                UpdateLogEvent(" full sync anyway, 1 per minute," + LocalCheckCounter);
                LocalCheckCounter = 0;
                SyncReasonJustTimer = true;
                StartInitMainThread();
                return;
            }

            if (!BackOnline)
            {
                UpdateLogEvent("PeriodicGDocsCheck no local (or remote) changes detected");
                GDocsPollTimer.Enabled = true;
                GDocsPollTimer.Start();
            }
        }

        #endregion
    }
}
