using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Google.GData.Client.ResumableUpload;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    // The tray menu's jobs (B1-B17), the updater (F6) and the Word merge, each through its menu item or handler.
    public class TrayMenuTests
    {
        // Signs up, runs setup, starts the program as Program.Main does (beforeShow first), waits for the account, tests, stops.
        static void Run(Action<TestEnv, Form1> test, Action<TestEnv> setup = null, Action<Form1> beforeShow = null, bool firstSync = false)
        {
            using (var env = new TestEnv())
            {
                env.SignUp(); setup?.Invoke(env);
                var f1 = new Form1(); beforeShow?.Invoke(f1); f1.Show();
                try { Assert.True(TestEnv.Pump(() => f1.GDocs.AccountData.ReadMetaDataOK, 60000)); if (firstSync) WaitFirstSync(f1); test(env, f1); }
                finally { TestEnv.Stop(f1); }
            }
        }

        static void WaitFirstSync(Form1 f1) { Assert.True(TestEnv.Pump(() => TestEnv.Field<bool>(f1, "FirstSyncDone") && !f1.MainLoopThreadBusy, 90000)); }
        static ToolStripMenuItem Item(Form1 f1, string name) { return TestEnv.Field<ToolStripMenuItem>(f1, name); }
        static void Click(Form1 f1, string item) { Item(f1, item).PerformClick(); }
        static void Handler(Form1 f1, string name, params object[] args) { typeof(Form1).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f1, args); }
        static string[] Hosts(TestEnv env) { return File.Exists(env.HostLog) ? File.ReadAllLines(env.HostLog) : new string[0]; }
        static bool Opened(TestEnv env, string line) { return TestEnv.Pump(() => Hosts(env).Contains(line), 10000); }

        static Stream Bytes(string text) { return new MemoryStream(Encoding.ASCII.GetBytes(text)); }

        // A pass just started stops at its first Invoke until the UI thread runs again, so TestEnv.Stop
        // pauses it before the licence checks at the end of a pass.
        static bool PassStarted(Form1 f1)
        {
            for (int i = 0; i < 100 && !f1.MainLoopThreadBusy; i++) Thread.Sleep(50);
            Thread.Sleep(300);
            return f1.MainLoopThreadBusy;
        }

        [Fact]
        public void StatusItemsShowTheStatusWindow() => Run((env, f1) => {
            foreach (string item in new[] { "syncSummaryToolStripMenuItem", "detailedStatusToolStripMenuItem" })
            {
                f1.StatForm.Hide(); Click(f1, item);
                Assert.True(f1.StatForm.Visible, item);
            }
        });

        [Fact]
        public void NewItemsOpenGoogleCreatePagesForTheAccountsDomain() => Run((env, f1) => { // tester@example.com is a Google Apps account in the stand-in
            string[,] pages = { { "documentToolStripMenuItem", "https://docs.google.com/a/example.com/document/create" },
                { "presentationToolStripMenuItem", "https://docs.google.com/a/example.com/DocAction?action=new_presentation" },
                { "drawinToolStripMenuItem", "https://docs.google.com/a/example.com/drawings/create" }, { "fromTemplateToolStripMenuItem", "https://docs.google.com/a/example.com/templates" },
                { "spreadsheetToolStripMenuItem", "https://spreadsheets.google.com/a/example.com/ccc?new" }, { "formToolStripMenuItem", "https://spreadsheets.google.com/a/example.com/newform" },
                { "emailToolStripMenuItem", "https://mail.google.com/a/example.com/mail/?shva=1#compose" }, { "projectToolStripMenuItem", "https://mail.google.com/tasks/canvas?pli=1" },
                { "calendarToolStripMenuItem", "http://www.google.com/calendar/hosted/example.com" } };
            for (int i = 0; i < pages.GetLength(0); i++)
            {
                Click(f1, pages[i, 0]);
                Assert.True(Opened(env, "IExplore.exe " + pages[i, 1]), pages[i, 0]);
            }
            // an Apps account flag on a Gmail address: no domain part, and the plain calendar
            f1.Settings.GUserName = "tester@gmail.com";
            Click(f1, "documentToolStripMenuItem");
            Click(f1, "calendarToolStripMenuItem");
            Assert.True(Opened(env, "IExplore.exe https://docs.google.com/document/create"));
            Assert.True(Opened(env, "IExplore.exe https://www.google.com/calendar/render"));
        });

        [Fact]
        public void OpenGoogleDocsOpensTheDomainsSearchPageOnceSignedIn() => Run((env, f1) => {
            Click(f1, "findInGoogleDocsToolStripMenuItem");
            Assert.True(Opened(env, "IExplore.exe https://docs.google.com/a/example.com/#advanced-search/view=2"));
            Assert.Single(Hosts(env));
        }, beforeShow: f1 => Click(f1, "findInGoogleDocsToolStripMenuItem")); // not signed in yet: nothing opens

        [Fact]
        public void HelpAndInviteItemsOpenTheirPages() => Run((env, f1) => {
            foreach (string item in new[] { "heloToolStripMenuItem", "helpPagesToolStripMenuItem", "fAQToolStripMenuItem", "forumsToolStripMenuItem", "inviteAfriendToolStripMenuItem" })
                Click(f1, item);
            Assert.True(TestEnv.Pump(() => Hosts(env).Length == 5, 10000));
            Assert.Equal(new[] { "help", "help", "help/faq-help-and-answers", "help/forums" },
                Hosts(env).Where(l => l.StartsWith("IExplore.exe http://www.product-site.example/")).Select(l => l.Substring(45)).OrderBy(l => l));
            Assert.Contains("IExplore.exe http://www.vendor.example/invite", Hosts(env));
        });

        [Fact]
        public void RegisterPausesSyncAndOpensTheRegisterPage() => Run((env, f1) => {
            Click(f1, "registerToolStripMenuItem");
            Assert.True(Opened(env, "IExplore.exe http://www.vendor.example/register"));
            Assert.True(f1.GeneralPauseAbort && f1.StatForm.Visible);
        });

        [Fact]
        public void AboutShowsTheProgramsVersion() => Run((env, f1) => {
            Click(f1, "aboutToolStripMenuItem");
            var v = FileVersionInfo.GetVersionInfo(typeof(Form1).Assembly.Location);
            Assert.Contains(Application.OpenForms.OfType<AboutBoxForm>().Single().Controls.OfType<Label>(),
                l => l.Text == "Pelmetro version " + v.FileMajorPart + "." + v.FileMinorPart);
        });

        [Fact]
        public void TrayDoubleClickShowsTheStatusWindowWhenChosen() => Run((env, f1) => {
            f1.Settings.ShowStatFormOnDblClick = true; // the status window instead of the folder
            f1.StatForm.Hide();
            Handler(f1, "PelmetroNotifyIcon_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Assert.True(f1.StatForm.Visible);
        });

        [Fact]
        public void RecentDocsOpenTheFourNewestItemsAfterASync()
        {
            var uris = new System.Collections.Generic.Dictionary<string, string>();
            Run((env, f1) => {
                foreach (string item in new[] { "noSyncYetToolStripMenuItem", "noSyncYetToolStripMenuItem1", "noSyncYetToolStripMenuItem2", "noSyncYetToolStripMenuItem3" })
                {
                    string name = Item(f1, item).Text;
                    Assert.True(uris.ContainsKey(name), name);
                    Click(f1, item); Assert.True(Opened(env, "IExplore.exe " + uris[name]), name);
                }
                Assert.Equal(4, Hosts(env).Distinct().Count());
            }, env => {
                var s = TestEnv.Google(); var work = s.CreateFolder("work stuff", null); var plans = s.CreateFolder("old plans", work.ResourceId);
                foreach (var e in new[] { work, plans, TestEnv.Put(s, "plan a.txt", plans.ResourceId, "a"), TestEnv.Put(s, "budget sheet.txt", work.ResourceId, "b"), TestEnv.Put(s, "top note.txt", null, "t") })
                    uris[e.Title.Text + (e.ResourceId.StartsWith("folder") ? "\\" : "")] = e.AlternateUri.ToString();
            }, f1 => Click(f1, "noSyncYetToolStripMenuItem"), true); // nothing synced yet: nothing opens
        }

        [Fact]
        public void PauseItemPausesAndResumesSync() => Run((env, f1) => {
            var item = Item(f1, "pauseSyncToolStripMenuItem");
            item.PerformClick();
            Assert.True(f1.GeneralPauseAbort && item.Text == "&Start Sync Now");
            item.PerformClick();
            Assert.Equal("&Pause Pelmetro", item.Text);
            Assert.True(PassStarted(f1) && !f1.GeneralPauseAbort);
        }, firstSync: true);

        [Fact]
        public void ForceSyncShowsAfterASyncAndStartsAnother() => Run((env, f1) => {
            var item = Item(f1, "forceSyncNowToolStripMenuItem");
            Assert.False(item.Available); // shown by the status window once a pass ends
            WaitFirstSync(f1);
            Assert.True(item.Available);
            item.PerformClick();
            Assert.True(PassStarted(f1));
            Assert.False(item.Available);
        });

        [Fact]
        public void QuotaInfoShowsTheAccountsSpace() => Run((env, f1) => {
            Assert.True(Item(f1, "showQuotaToolStripMenuItem").Available);
            Click(f1, "moreInfoToolStripMenuItem");
            var q = f1.QuotaUsedForm1;
            Assert.True(q.Visible);
            Assert.Equal("3.9 kB of 1 GB used (0%)", TestEnv.Field<Label>(q, "labQuotaUsed").Text);
            Assert.Equal("Space free 1024 MB", TestEnv.Field<Label>(q, "labSpaceFree").Text);
            Assert.EndsWith(" and folders are using 2.9 kB (0%)", TestEnv.Field<Label>(q, "labFilesUsage").Text);
            Assert.Equal("Trash is using 1000 bytes (0%)", TestEnv.Field<Label>(q, "labTrashUsage").Text);
        }, env => {
            var s = TestEnv.Google();
            TestEnv.Put(s, "big report.txt", s.CreateFolder("my folder", null).ResourceId, new string('x', 3000));
            s.Delete(TestEnv.Put(s, "old notes.txt", null, new string('y', 1000)).ResourceId, false);
        }, f1 => {
            Click(f1, "moreInfoToolStripMenuItem"); // the account is not read yet
            Assert.Equal("No Quota Info", TestEnv.Field<Label>(f1.QuotaUsedForm1, "labQuotaUsed").Text);
        }, true);

        [Fact]
        public void TrayLeftClickHidesTheMenuAndShowsTheStatusWindowWhenChosen() => Run((env, f1) => {
            var menu = TestEnv.Field<ContextMenuStrip>(f1, "PelmetroMenu");
            var left = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0); // Mono's tray icon reports one click (Windows none)
            menu.Show();
            Handler(f1, "PelmetroNotifyIcon_MouseClick", null, left);
            Assert.False(menu.Visible);
            Assert.False(f1.StatForm.Visible);
            f1.Settings.ShowStatFormOnDblClick = true;
            Handler(f1, "PelmetroNotifyIcon_MouseClick", null, left);
            Assert.True(f1.StatForm.Visible);
        });

        [Fact]
        public void HotKeyMessageTogglesTheTrayMenu() => Run((env, f1) => {
            var menu = TestEnv.Field<ContextMenuStrip>(f1, "PelmetroMenu"); var hotkey = Message.Create(f1.Handle, 0x0312, IntPtr.Zero, IntPtr.Zero); // id 0: no atom could be made
            Handler(f1, "WndProc", hotkey); Assert.True(menu.Visible);
            Handler(f1, "WndProc", hotkey); Assert.False(menu.Visible);
        }, env => { AppSettings.AppSettingsC.Instance.RegisterHotkey = true; AppSettings.AppSettingsC.Instance.DoSerialization(); });

        [Fact]
        public void AskWordMergeRemembersTheAnswerForOneDocument() => Run((env, f1) => {
            int asked = 0; bool keep = true; string answer = "&No";
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (o, e) => // answers the dialog, ticking "do not ask again" or not
                {
                    foreach (var ask in Application.OpenForms.OfType<AskUserIfWordMergeForm>().ToList())
                    {
                        asked++;
                        TestEnv.Field<CheckBox>(ask, "cbDoNotAskAgain").Checked = keep;
                        ask.Controls.OfType<Button>().Single(b => b.Text == answer).PerformClick();
                    }
                };
                timer.Start();
                Assert.Equal(DialogResult.No, f1.AskUserIfWordMerge("c:\\docs\\team report.docx"));
                Assert.Equal(DialogResult.No, f1.AskUserIfWordMerge("c:\\docs\\team report.docx"));
                Assert.Equal(1, asked);
                keep = false; answer = "&Yes";
                Assert.Equal(DialogResult.Yes, f1.AskUserIfWordMerge("c:\\docs\\other notes.docx"));
                Assert.Equal(DialogResult.Yes, f1.AskUserIfWordMerge("c:\\docs\\other notes.docx"));
                Assert.Equal(3, asked);
            }
        });

        [Fact]
        public void WordMergeInADownloadFallsBackToReplacingWhenWordIsMissing()
        {
            Func<TestEnv, string> local = env => Path.Combine(env.Home, "my google docs", "team docs", "report plan.docx");
            Run((env, f1) => {
                Assert.Equal("google edit", File.ReadAllText(local(env)));
                var kept = Directory.GetFiles(env.Home, "*", SearchOption.AllDirectories).Where(f => f.Contains("OriginalsBackup")).ToList();
                Assert.Contains(kept, f => f.Contains("MergeTemp") && File.ReadAllText(f) == "google edit");
                Assert.Contains(kept, f => !f.Contains("MergeTemp") && File.ReadAllText(f) == "local edit");
            }, env => {
                AppSettings.AppSettingsC.Instance.SameTimeWindow = 10; AppSettings.AppSettingsC.Instance.DoSerialization();
                var s = TestEnv.Google();
                var doc = TestEnv.Put(s, "report plan.docx", s.CreateFolder("team docs", null).ResourceId, "first");
                var f0 = new Form1(); f0.Show();
                try { WaitFirstSync(f0); } finally { TestEnv.Stop(f0); }
                Assert.Equal("first", File.ReadAllText(local(env)));
                // both sides change: here, then on Google, each more than the same-time window later
                Thread.Sleep(11000);
                File.WriteAllText(local(env), "local edit");
                Thread.Sleep(11000);
                new ResumableUploader().Update(s, s.Get(doc.ResourceId), Bytes("google edit"), false);
            }, firstSync: true);
        }
    }
}
