using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Google.GData.Client.ResumableUpload;
using Google.GData.Documents;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    /// <summary>
    /// F1 two-way sync, F2 polling and F3 once-a-day / manual modes, each started as Program.Main
    /// starts the program, polling every second with a 2 s same-time window. From its second pass
    /// on, a start counts the matched files newer than the 2012 expiry and, above two, opens a timed
    /// "getting old" box that waits for an answer (no window is found to close it here); tests that run more than one pass
    /// therefore keep at most two synced files.
    /// </summary>
    public class SyncTests
    {
        static string[] Titles(DocumentsService s)
        {
            return s.Query(new DocumentsListQuery()).Select(e => e.Title.Text).OrderBy(t => t).ToArray();
        }

        static string Text(DocumentsService s, string title)
        {
            var e = s.Query(new DocumentsListQuery()).First(x => x.Title.Text == title);
            return new StreamReader(s.Download(e.ResourceId)).ReadToEnd();
        }

        static string Read(string file)
        {
            try { return File.ReadAllText(file); } catch (IOException) { return null; }
        }

        static int Passes(Form1 f1) { return TestEnv.Field<int>(f1, "GarbageCollectCounter"); }

        static bool Idle(Form1 f1) { return TestEnv.Field<bool>(f1, "FirstSyncDone") && !f1.MainLoopThreadBusy; }

        // Pumps until c holds, answering Cancel to the modal "version too old" box that the expiry
        // check shows after the second pass of a start, so that syncing goes on.
        static bool Until(Func<bool> c, int ms = 60000)
        {
            return TestEnv.Pump(() =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Pelmetro Version Too Old").ToList())
                    f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.Cancel));
                return c();
            }, ms);
        }

        static Form1 Start(Action<AppSettings.AppSettingsC> settings = null)
        {
            var st = AppSettings.AppSettingsC.Instance;
            st.LocalChangeCheckInterval = 1000;
            st.SameTimeWindow = 2;
            if (settings != null) settings(st);
            st.DoSerialization();
            var f1 = new Form1();
            f1.Show();
            return f1;
        }

        static void Stop(Form1 f1)
        {
            Until(() => !f1.MainLoopThreadBusy, 30000);
            TestEnv.Stop(f1);
        }

        [Fact]
        public void FirstSyncUploadsLocalFilesDownloadsGoogleDocumentsAndSavesTheSyncState()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                Directory.CreateDirectory(Path.Combine(local, "local dir", "inner dir"));
                File.WriteAllText(Path.Combine(local, "local dir", "inner dir", "my notes.txt"), "nested");
                File.WriteAllText(Path.Combine(local, "top file.txt"), "top");
                File.WriteAllText(Path.Combine(local, "scratch.tmp"), "ignored extension");
                File.WriteAllText(Path.Combine(local, "~$draft.docx"), "office lock file");
                var s = TestEnv.Google();
                var sub = s.CreateFolder("deeper dir", s.CreateFolder("remote stuff", null).ResourceId);
                TestEnv.Put(s, "remote note.txt", sub.ResourceId, "from google");
                var f1 = Start();
                try { Assert.True(Until(() => Passes(f1) >= 1)); }
                finally { Stop(f1); }
                Assert.Equal(new[] { "deeper dir", "inner dir", "local dir", "my notes.txt", "remote note.txt", "remote stuff", "top file.txt" }, Titles(s));
                string dirId = s.Query(new DocumentsListQuery()).First(e => e.Title.Text == "inner dir").ResourceId;
                Assert.EndsWith(Uri.EscapeDataString(dirId), s.Query(new DocumentsListQuery()).First(e => e.Title.Text == "my notes.txt").ParentFolders.Single().HRef.ToString());
                Assert.Equal("nested", Text(s, "my notes.txt"));
                Assert.Equal("from google", File.ReadAllText(Path.Combine(local, "remote stuff", "deeper dir", "remote note.txt")));
                string data = Path.Combine(env.Home, ".config", "Pelmetro", "tester@example.com");
                Assert.True(File.Exists(Path.Combine(data, "data_FL3.db")) && File.Exists(Path.Combine(data, "data_FL1.db")));
            }
        }

        [Fact]
        public void SecondStartReusesTheSyncStateAndSendsChangedFilesBothWays()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs"), a = Path.Combine(local, "a note.txt"), b = Path.Combine(local, "b doc.txt");
                env.SignUp();
                Directory.CreateDirectory(local);
                File.WriteAllText(a, "one");
                var s = TestEnv.Google();
                TestEnv.Put(s, "b doc.txt", null, "two");
                var f1 = Start();
                try { Assert.True(Until(() => Passes(f1) >= 1)); }
                finally { Stop(f1); }
                long stamp = s.QueryMetadata().LargestChangestamp;
                DateTime downloaded = File.GetLastWriteTime(b);

                f1 = Start();
                try
                {
                    Assert.True(Until(() => Passes(f1) >= 1));
                    Assert.Equal(stamp, s.QueryMetadata().LargestChangestamp);
                    Assert.Equal(downloaded, File.GetLastWriteTime(b));
                    var entry = s.Query(new DocumentsListQuery()).First(e => e.Title.Text == "b doc.txt");
                    entry.Etag = "*";
                    new ResumableUploader().Update(s, entry, new MemoryStream(Encoding.ASCII.GetBytes("two changed")), false);
                    File.WriteAllText(a, "one changed");
                    Assert.True(Until(() => Text(s, "a note.txt") == "one changed" && Read(b) == "two changed"));
                }
                finally { Stop(f1); }
                Assert.Equal(new[] { "a note.txt", "b doc.txt" }, Titles(s));
            }
        }

        [Fact]
        public void LocalRenamesAndDeletesAreMirroredToGoogle()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                Directory.CreateDirectory(local);
                File.WriteAllText(Path.Combine(local, "old name.txt"), "kept text");
                File.WriteAllText(Path.Combine(local, "drop me.txt"), "unwanted");
                var s = TestEnv.Google();
                var f1 = Start();
                try
                {
                    // after the start's second pass: a pass turns the watchers off while it mirrors Google's deletes
                    Assert.True(Until(() => Passes(f1) >= 2 && !f1.MainLoopThreadBusy));
                    Assert.Equal(new[] { "drop me.txt", "old name.txt" }, Titles(s));
                    File.Move(Path.Combine(local, "old name.txt"), Path.Combine(local, "new name.txt"));
                    File.Delete(Path.Combine(local, "drop me.txt"));
                    Assert.True(Until(() => Titles(s).SequenceEqual(new[] { "new name.txt" })));
                    Assert.Equal("kept text", Text(s, "new name.txt"));
                }
                finally { Stop(f1); }
            }
        }

        [Fact]
        public void PollingAtTheSetIntervalStartsAPassForAGoogleChange()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                Directory.CreateDirectory(local);
                var s = TestEnv.Google();
                var f1 = Start(st => st.CurrentSyncType = SyncTypesC.SyncTypes.Normal);
                try
                {
                    Assert.True(Until(() => Passes(f1) >= 1 && !f1.MainLoopThreadBusy));
                    var timer = TestEnv.Field<System.Timers.Timer>(f1, "GDocsPollTimer");
                    Assert.True(timer.Enabled && timer.Interval == 1000);
                    TestEnv.Put(s, "fresh remote.txt", null, "new on google");
                    Assert.True(Until(() => Read(Path.Combine(local, "fresh remote.txt")) == "new on google", 30000));
                    Until(() => false, 8000);
                    Assert.DoesNotContain("Could not contact", f1.StatForm.CurrentText);
                }
                finally { Stop(f1); }
            }
        }

        [Fact]
        public void ManualModeLogsInAndWaitsForStartThenSyncsOnce()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                Directory.CreateDirectory(local);
                File.WriteAllText(Path.Combine(local, "manual note.txt"), "by hand");
                var s = TestEnv.Google();
                var f1 = Start(st => st.CurrentSyncType = SyncTypesC.SyncTypes.Manual);
                try
                {
                    Assert.True(Until(() => Idle(f1)));
                    Until(() => false, 3000);
                    Assert.Empty(Titles(s));
                    Assert.Contains("Manual", f1.StatForm.CurrentText);
                    f1.StatForm.StartSyncNow();
                    Assert.True(Until(() => Passes(f1) >= 1 && !f1.MainLoopThreadBusy));
                    Assert.Equal(new[] { "manual note.txt" }, Titles(s));
                    Assert.True(f1.GeneralPauseAbort);
                    Assert.Null(TestEnv.Field<System.Timers.Timer>(f1, "GDocsPollTimer"));
                }
                finally { Stop(f1); }
            }
        }

        [Fact]
        public void OnceADayModeSyncsWhenTheTimeOfDayComes()
        {
            using (var env = new TestEnv())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                Directory.CreateDirectory(local);
                File.WriteAllText(Path.Combine(local, "daily note.txt"), "at the hour");
                var s = TestEnv.Google();
                // the minute ticks start at the program's start, so that start must come more than the
                // program's 70 s window before the due minute for a tick to land inside it
                DateTime due = DateTime.Now.AddSeconds(170);
                var f1 = Start(st => { st.CurrentSyncType = SyncTypesC.SyncTypes.DayTime; st.SyncTimeOfDay = due; });
                try
                {
                    Assert.True(Until(() => Idle(f1)));
                    Assert.Empty(Titles(s));
                    Assert.Equal(new DateTime(due.Year, due.Month, due.Day, due.Hour, due.Minute, 0), AppSettings.AppSettingsC.Instance.SyncTimeOfDay);
                    Assert.True(Until(() => Passes(f1) >= 1 && !f1.MainLoopThreadBusy, 240000));
                    Assert.Equal(new[] { "daily note.txt" }, Titles(s));
                    Assert.True(f1.GeneralPauseAbort);
                    Assert.Null(TestEnv.Field<System.Timers.Timer>(f1, "GDocsPollTimer"));
                }
                finally { Stop(f1); }
            }
        }
    }
}
