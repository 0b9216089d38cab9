/*
 * Decides when synchronization runs and whether a running one should stop. CheckSettingsOrAbort
 * reads shared flags to gate each run. CheckForNewOnGDocs polls the remote documents for edits,
 * start-time changes, request-feed entries and deletions, each against its own timestamp, and
 * turns authorization and connectivity errors into login flags and poll-timer changes. For Manual
 * and DayTime modes, StartManualOrTimedSync does a one-time setup while FirstSyncDone is false,
 * and StartTimeOfDayTimer arms a threading timer whose callback StartTimedSync2 starts a sync
 * unless the main loop is busy. An older one-minute timer instead compares the clock against the
 * saved time of day.
 */
using System;
using System.Windows.Forms;
using WindowsFormsApplication1.Properties;

namespace WindowsFormsApplication1
{
  public partial class Form1 : Form
  {
    #region methods
    /// <summary>
    /// Returns true when the caller should abort. A pending restart request beats both other flags:
    /// it is used up by clearing it, it clears GeneralPauseAbort, and it returns false even while
    /// the settings form is open.
    /// </summary>
    private bool CheckSettingsOrAbort()
    {
      if (RestartSyncFromLogin == true)
      {
        RestartSyncFromLogin = false;
        UpdateLogEvent("CheckSettingsOrAbort, RestartSyncFromLogin");
        GeneralPauseAbort = false;
        return false;                             // dont Abort, Restart
      }

      if (SettingsFormActive == true)
      {
        UpdateLogEvent("CheckSettingsOrAbort, SettingsForm active");
        return true;                                          // Abort
      }
      if (GeneralPauseAbort == true)
      {
        UpdateLogEvent("CheckSettingsOrAbort, GeneralPauseAbort active");
        return true;                                          // Abort
      }

      return false;                                           // OK to Run 
    }

    /// <summary>
    /// Sets all four check timestamps to the current time, so later checks only report changes made
    /// from now on.
    /// </summary>
    private void ResetLastGTime()
    {
      LastGDocsCheckTime = DateTime.Now;
      LastGDelCheckTime = DateTime.Now;
      LastLocalCheckTime = DateTime.Now;
      LastFeedCheckTime = DateTime.Now;
    }

    private bool CheckForNewOnGDocs()
    {
      bool IsNewForClient = false;
      bool IsNewFeed = false;
      if (CheckSettingsOrAbort()) return false;

      try
      {
        bool Headers = true;

        // MinValue means no check has happened yet, so the first poll starts from this moment
        // rather than reporting everything since the earliest possible date.
        if (LastGDocsCheckTime == DateTime.MinValue)
          ResetLastGTime();

        UpdateLogEvent("Time now: " + DateTime.Now);
        IsNewForClient = GDocs.IsThereNewOnGDocsSince(LastGDocsCheckTime, false, Headers, true);    // doc edit check
        UpdateLogEvent(" edited-min " + LastGDocsCheckTime + " is " + IsNewForClient.ToString());

        // A timestamp moves forward only when its check finds something; otherwise it stays put,
        // so the next poll covers the whole interval again.
        if (IsNewForClient)
          LastGDocsCheckTime = DateTime.Now;
        else
        {
          // The start-time and request-feed checks run only when the edit check found nothing, so
          // a hit skips them for this round.
          IsNewForClient = GDocs.IsThereNewOnGDocsSince(LastGDocsCheckTime, false, Headers, false);      // doc start time check
          UpdateLogEvent(" starttime " + LastGDocsCheckTime + " is " + IsNewForClient.ToString());

          if (IsNewForClient)
            LastGDocsCheckTime = DateTime.Now;

          IsNewFeed = GDocs.CheckNewRequestFeed(LastFeedCheckTime);     // request feed check
          UpdateLogEvent(" new req feed " + LastFeedCheckTime + " is " + IsNewFeed.ToString());
          if (IsNewFeed)
            LastFeedCheckTime = DateTime.Now;
        }
        // The deletion check runs on every call that gets this far and keeps its own timestamp.
        bool IsNewForDelete = GDocs.IsThereNewOnGDocsSince(LastGDelCheckTime, true, Headers, true);

        UpdateLogEvent(" New GDel " + LastGDelCheckTime + " is " + IsNewForDelete.ToString());

        if (IsNewForDelete)
          LastGDelCheckTime = DateTime.Now;

        // For example, edit and start-time false, feed true, delete false gives true, and only
        // LastFeedCheckTime has moved.
        return IsNewForClient || IsNewForDelete || IsNewFeed;
      }
      catch (Exception err)
      {
        // A "not modified" reply is treated as no news, not as an error.
        if (err.Message.Contains("not modified"))
          return false;
        // Treated as an authorization failure when the inner message has 401 or 403, or the outer
        // message has the upload-limit text.
        if ((err.InnerException != null && (err.InnerException.Message.Contains("401") || err.InnerException.Message.Contains("403"))) || err.Message.Contains("maxRejectedPerUpload Exceeded")) //401 author cridentials refused //403 RequestError: Invalid request URI
        {
          // There is no return in this branch, so after restarting the poll timer and clearing
          // MainLoopThreadBusy, control falls through to the general handler below with code 1 and
          // returns false.
          if (GDocs.loggedIn == true)                // if we thought we were logged in and now here we are with an error
          {
            GDocs.loggedIn = false;                                     // enable relogin only
            ProgramErrorHandler(0, err, "Authentication failed, your session may have expired, trying to log in again.");
            StartGDocsPollTimer();
            MainLoopThreadBusy = false;
          }
          else
          {
            ProgramErrorHandler(9, err, "CheckForNewOnGDocs: Google reports you are not authorized (401 or 403 server error).\r\n" +
              "Check your username and password credentials are correct.");
            // Here the credentials are taken as bad and polling is stopped until something
            // restarts the timer.
            GDocs.loggedIn = false;
            GDocs.NetworkUp = true;
            GDocs.BadCredentials = true;

            StopGDocsPollTimer();                                        // this error shouldnt repeat - we retry at Manual Settings change        
            return false;
          }
        }
        else if (err.Message.Contains("Execution of request failed"))
        {                                                                // SyncToLocal: Execution of request failed
          // A connectivity failure is only logged and the poll timer is left as it is.
          UpdateLogEvent("Probably no network connectivity - CheckForNewOnGDocs error: Execution of request failed");
          return false;
        }

        ProgramErrorHandler(1, err, "CheckForNewOnGDocs failed");
        return false;
      }
    }

    /// <summary>
    /// Runs only before the first sync. The single "|" evaluates both comparisons, which gives the
    /// same result as "||".
    /// </summary>
    private void DisplayManualOrTimedSyncLogin()
    {
      if (FirstSyncDone) return;  // only display message first time
                                  // we need a invoking method call as we are only called from a background thread
      if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual | Settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
        StatForm.SetMain("Initializing Pelmetro");
    }


    /// <summary>
    /// Returns true only when it has handled Manual or DayTime startup. It returns false after the
    /// first sync and for any other mode. Both handled branches set FirstSyncDone and clear
    /// GDocs.loggedIn.
    /// </summary>
    private bool StartManualOrTimedSync()
    {
      if (FirstSyncDone == true) return false;    // only display message first time

      // we need a invoking method call as we are only called from a background thread

      if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.Manual)
      {
        StatForm.SyncWaiting("No sync yet");
        StatForm.SetText("Pelmetro initialized OK. Sync timing mode set to Manual. \r\nClick Start to start Sync now.");
        FirstSyncDone = true;
        GDocs.loggedIn = false;
        return true;
      }
      if (Settings.CurrentSyncType == SyncTypesC.SyncTypes.DayTime)
      {
        StatForm.SyncWaiting("Waiting for once a day sync");
        StartTimeOfDayTimer();
        StatForm.SetText("Pelmetro initialized OK. Sync timing mode set to once a day. \r\n" +
          "next sync due at " + Settings.SyncTimeOfDay.ToString() + "\r\nor click Start to start Sync now.");
        FirstSyncDone = true;
        GDocs.loggedIn = false;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Only the hour and minute of SyncTimeOfDay are used, and the rebuilt date and time are saved
    /// back. At 14:30 with a sync at 09:15, the target is tomorrow 09:15, due in 18h45m. At 08:00
    /// it is today 09:15, due in 1h15m.
    /// </summary>
    private void StartTimeOfDayTimer()
    {
      DateTime Now = DateTime.Now;
      DateTime NextTime;
      // Seconds are compared but then dropped. With a saved 09:15:40 and the clock at 09:15:20,
      // the else branch gives today 09:15:00, which is already past.
      if (Now.TimeOfDay > Settings.SyncTimeOfDay.TimeOfDay)
      {
        // its time for the next day scheduled sync to happen
        NextTime = DateTime.Now;
        DateTime NBD = NextTime.Date;
        DateTime NTBD = NBD.AddDays(1.0);
        NextTime = new DateTime(NTBD.Year, NTBD.Month, NTBD.Day, Settings.SyncTimeOfDay.Hour, Settings.SyncTimeOfDay.Minute, 0);
        Settings.SyncTimeOfDay = NextTime;
        Settings.DoSerialization();
      }
      else
      {
        NextTime = new DateTime(Now.Year, Now.Month, Now.Day, Settings.SyncTimeOfDay.Hour, Settings.SyncTimeOfDay.Minute, 0);
        Settings.SyncTimeOfDay = NextTime;
        Settings.DoSerialization();
      }

      TimeSpan sr = NextTime - Now;
      // A due time under one second away, or already past as above, becomes two minutes.
      if (sr.TotalSeconds < 1)
      {
        sr = TimeSpan.FromMinutes(2);     // thats the timer due time
      }

      // The timer is created only once. Change below runs on every call, so a new schedule
      // replaces the old one.
      if (GDocsOnceADayTimer2 == null)
      {
        System.Threading.TimerCallback TIMcallBack = null;
        TIMcallBack = new System.Threading.TimerCallback(StartTimedSync2);
        // Later firings repeat every TimedSyncHourInterval hours from the first due time and are
        // not recomputed from the saved time of day.
        GDocsOnceADayTimer2 = new System.Threading.Timer(TIMcallBack, null, sr, TimeSpan.FromHours(Settings.TimedSyncHourInterval));
        UpdateLogEvent("GDocsOnceADayTimer 2 initialised. SyncDueTime=" + sr + ", period=" + TimeSpan.FromHours(Settings.TimedSyncHourInterval));
      }
      GDocsOnceADayTimer2.Change(sr, TimeSpan.FromHours(Settings.TimedSyncHourInterval));

      UpdateLogEvent("GDocsOnceADayTimer 2 set to " + NextTime.ToLongTimeString() + ", period=" + TimeSpan.FromHours(Settings.TimedSyncHourInterval));
    }

    /// <summary>
    /// Called on a thread-pool thread by the threading timer. A firing while the main loop is busy
    /// is dropped, with no retry before the next period.
    /// </summary>
    public void StartTimedSync2(Object ignored)
    {
      UpdateLogEvent("Starting Sync from Timer 2 at: " + DateTime.Now);
      if (MainLoopThreadBusy == false)
        StatForm.StartSyncNow();
      else
      {
        UpdateLogEvent("Sync not started as still busy");
        return;
      }
      return;
    }


    /// <summary>
    /// Creates a one-minute System.Timers.Timer once and enables it only if it is not already
    /// running.
    /// </summary>
    private void StartOldTimeOfDayTimer()
    {
      if (GDocsOnceADayTimer == null)
      {
        GDocsOnceADayTimer = new System.Timers.Timer(60000);      // initialise for one minute
        GDocsOnceADayTimer.Interval = 60000;
        GDocsOnceADayTimer.Elapsed += new System.Timers.ElapsedEventHandler(PeriodicOnceADayCheck);
        GDocsOnceADayTimer.Enabled = false;

        UpdateLogEvent("GDocsOnceADayTimer initialised");
      }


      if (GDocsOnceADayTimer.Enabled == false)
      {
        GDocsOnceADayTimer.Enabled = true;
        GDocsOnceADayTimer.Start();
      }
      else
        UpdateLogEvent("StartGDocsOnceADayTimer: timer is already running");

    }

    // This timer callback happens every minute.
    private void PeriodicOnceADayCheck(Object state_ignored, System.Timers.ElapsedEventArgs e)
    {
      // The full date and time are compared, so a saved time with a past date never matches. A
      // 70-second window either side is wider than the 60-second tick, so a tick lands inside it,
      // and the timer stops at the first match.
      if (RoughlyEquals(DateTime.Now, Settings.SyncTimeOfDay, 70) == 0)
      {
        GDocsOnceADayTimer.Enabled = false;        // As we are about to schedule a sync, we can stop the timer now
        GDocsOnceADayTimer.Stop();

        UpdateLogEvent("Starting Sync from Timer at: " + System.DateTime.Now);

        StatForm.StartSyncNow();
      }
    }

    /// <summary>
    /// Compares two times and returns 0 if Time1 is within windowInSeconds of Time2, otherwise the sign of Time2 - Time1.
    /// </summary>
    private static int RoughlyEquals(DateTime time1, DateTime time2, int windowInSeconds)
    {
      // TotalSeconds is cut to whole seconds toward zero. A gap of 69.9 gives 69 and returns 0,
      // 70.2 gives 70 and returns 1, and -75 returns -1.
      TimeSpan sr = time2 - time1;
      long SecIntoFuture = (long)sr.TotalSeconds;
      if (Math.Abs(SecIntoFuture) < windowInSeconds)
        return 0;
      else
      {
        return (Math.Sign(SecIntoFuture));
      }
    }
    #endregion

    /// <summary>
    /// Disposes the components container when disposing explicitly, then always calls the base
    /// Dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
