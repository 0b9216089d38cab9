using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    public class SetupTests
    {
        // Answers the modal boxes the program opens (on any thread) as a user would: a rule
        // "title|button" clicks that button; any other box gets OK. Seen holds the titles answered.
        sealed class Answerer : IDisposable
        {
            public readonly List<string> Seen = new List<string>();
            public Func<Form, bool> Custom = f => false;
            readonly Timer timer = new Timer { Interval = 300 };
            public Answerer(params string[] rules)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal || f.Tag as string == "answered" || Custom(f)) continue;
                        string rule = rules.FirstOrDefault(r => f.Text.Contains(r.Split('|')[0]));
                        string text = rule == null ? "OK" : rule.Split('|')[1];
                        var b = All(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == text);
                        if (b == null) continue;
                        lock (Seen) Seen.Add(f.Text);
                        f.Tag = "answered";
                        f.BeginInvoke(new Action(b.PerformClick));
                    }
                };
                timer.Start();
            }
            public void Dispose() { timer.Dispose(); }
        }

        static IEnumerable<Control> All(Control c)
        {
            foreach (Control k in c.Controls) { yield return k; foreach (Control g in All(k)) yield return g; }
        }

        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true).Single(); }
        static T Open<T>() where T : Form { return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible); }
        static void Leave(Control c) { typeof(Control).GetMethod("OnLeave", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty }); }

        // on the Folders tab, which the user opens first
        static Button SelectiveSyncButton(SettingsForm prefs)
        {
            TestEnv.Field<TabControl>(prefs, "mainTabs").SelectedTab = TestEnv.Field<TabPage>(prefs, "pageSetup");
            return All(prefs).OfType<Button>().Single(b => b.Text == "Selective sync...");
        }

        static bool FirstSyncDone(Form1 f1) { return TestEnv.Field<bool>(f1, "FirstSyncDone") && !f1.MainLoopThreadBusy; }

        // starts the program as Program.Main does and waits for its first pass
        static Form1 StartAndSync()
        {
            var f1 = new Form1();
            f1.Show();
            Assert.True(TestEnv.Pump(() => FirstSyncDone(f1), 90000));
            return f1;
        }

        [Fact]
        public void FirstRunSetupSignsInChoosesTheFolderAndStartsTheFirstSync()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer("Username May Be Invalid|OK", "Blank Password|OK", "Do you want to exit|No", "Browse|OK"))
            {
                var s = TestEnv.Google();
                TestEnv.Put(s, "plan notes.txt", s.CreateFolder("shared plans", null).ResourceId, "AB");
                var f1 = new Form1();
                f1.Show();
                Assert.True(TestEnv.Pump(() => Open<SetupAccountForm>() != null));
                var acct = Open<SetupAccountForm>();
                var user = Find<TextBox>(acct, "tbSetupUsername");
                user.Text = "tester";                       // not an e-mail address: warned, not taken
                Leave(user);
                user.Text = "tester@example.com";
                Leave(user);
                Assert.True(Find<CheckBox>(acct, "checkBoxPremiumAcct").Checked);
                Find<CheckBox>(acct, "cbTermsOfServiceAgree").Checked = true;
                Find<Button>(acct, "btnAcctNext").PerformClick();   // no password yet
                Assert.True(acct.Visible);
                Find<Button>(acct, "btnAcctCancel").PerformClick(); // cancel, then "No": setup goes on
                Assert.True(TestEnv.Pump(() => answers.Seen.Count == 3, 5000));
                Assert.True(acct.Visible);

                Find<Button>(acct, "btnSetupProxy").PerformClick();
                var prefs = Open<SettingsForm>();
                var tabs = TestEnv.Field<TabControl>(prefs, "mainTabs");
                Assert.Equal(new[] { "Proxy" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                TestEnv.Field<RadioButton>(prefs, "radioFrequencyNormal").Checked = true;
                TestEnv.Field<Button>(prefs, "buttonBrowse").PerformClick();   // OK
                Assert.True(TestEnv.Pump(() => prefs.IsDisposed || !prefs.Visible, 5000));
                Assert.True(f1.Settings.UseProxy && !f1.Settings.UseCustomProxy);

                Find<MaskedTextBox>(acct, "maskedTbPassWd").Text = "secretpw";
                Find<Button>(acct, "btnAcctNext").PerformClick();   // stores the password, tests the sign-in
                Assert.Contains("secretpw", CredMgr.CredMgrUtils.ReadCred(f1.Settings.CredManPrefix + "tester@example.com"));
                Assert.True(TestEnv.Pump(() => Open<SetupSelectDir>() != null, 30000));
                Assert.Equal("tester@example.com", f1.Settings.GUserName);

                var dirs = Open<SetupSelectDir>();
                string folder = Path.Combine(env.Home, "my google docs");
                Directory.CreateDirectory(folder);
                Find<TextBox>(dirs, "tbCurrentDataDir").Text = folder;
                Find<Button>(dirs, "btnChangeDir").PerformClick();
                Assert.EndsWith("my google docs\\", f1.Settings.SearchPath1.Replace('/', '\\'));
                Find<CheckBox>(dirs, "cbConvertOfficeToGoogle").Checked = false;
                Assert.True(f1.Settings.UploadAllNoConvert);
                Find<Button>(dirs, "btnVerifyNext").PerformClick();
                Assert.False(f1.Settings.FirstRunAfterInstall);
                var done = Open<SetupFinishedForm>();
                All(done).OfType<Button>().Single().PerformClick();   // Finish: the first sync starts

                Assert.True(TestEnv.Pump(() => File.Exists(Path.Combine(folder, "shared plans", "plan notes.txt")), 90000));
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void DashUForAUserWithoutSettingsLeavesTheFirstAccountAlone()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer())
            {
                env.SignUp();
                string data = Path.Combine(env.Home, ".config", "Pelmetro"), list = Path.Combine(data, "UserList.xml");
                string first = Path.Combine(data, "tester@example.com", "appsettings.xml"), listBefore = File.ReadAllText(list), firstBefore = File.ReadAllText(first);
                TestEnv.NewProcess();
                var f1 = new Form1(new[] { "-u", "bob@example.com" });
                f1.Show();
                Assert.True(TestEnv.Pump(() => Open<SetupAccountForm>() != null));
                var acct = Open<SetupAccountForm>();
                Assert.Equal("bob@example.com", Find<TextBox>(acct, "tbSetupUsername").Text);
                Find<CheckBox>(acct, "cbTermsOfServiceAgree").Checked = true;
                Find<MaskedTextBox>(acct, "maskedTbPassWd").Text = "bobspw";
                Find<Button>(acct, "btnAcctNext").PerformClick();
                Assert.True(TestEnv.Pump(() => Open<SetupSelectDir>() != null, 30000));
                Assert.True(File.Exists(Path.Combine(data, "bob@example.com", "appsettings.xml")));
                Assert.Equal(firstBefore, File.ReadAllText(first));
                Assert.Equal(listBefore, File.ReadAllText(list));
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void PreferencesShowChangeAndSaveSettingsThenSyncRunsAgain()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer())
            {
                env.SignUp();
                var f1 = StartAndSync();
                TestEnv.Field<ToolStripMenuItem>(f1, "Preferences").PerformClick();
                var prefs = Open<SettingsForm>();
                Assert.True(f1.SettingsFormActive);
                Assert.True(TestEnv.Pump(() => TestEnv.Field<TextBox>(prefs, "textSearchPath").Text == f1.Settings.SearchPath1, 5000));
                Assert.True(TestEnv.Field<RadioButton>(prefs, "radioTimeManual").Checked);   // Sync tab: "Normal"
                Assert.Equal(f1.Settings.SameTimeWindow.ToString(), TestEnv.Field<ComboBox>(prefs, "comboSyncWindow").SelectedItem);

                TestEnv.Field<RadioButton>(prefs, "radioTimeAuto").PerformClick();          // "Slow"
                TestEnv.Field<ComboBox>(prefs, "comboSyncWindow").SelectedItem = "120";
                var rate = TestEnv.Field<TextBox>(prefs, "textSearchQuery");
                rate.Text = "120";
                rate.Text = "fast";                                                          // not a number: 50
                Assert.Equal(50, f1.Settings.MaxDownloadRate);
                TestEnv.Field<Button>(prefs, "buttonBrowse").PerformClick();                 // OK
                Assert.False(f1.SettingsFormActive);
                string xml = File.ReadAllText(f1.Settings.PelmetroConfigFileName.Replace('\\', '/'));
                Assert.Contains(">Slow<", xml);
                Assert.Contains("<SameTimeWindow>120<", xml);
                Assert.True(TestEnv.Pump(() => f1.MainLoopThreadBusy, 20000));               // RestartAfterPrefsClose
                TestEnv.Stop(f1);
                Assert.Empty(answers.Seen);
            }
        }

        [Fact]
        public void AccountTabListsTheAccountsMakesAShortcutAndDeletesAnother()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer("Delete Pelmetro Account|Yes"))
            {
                env.SignUp("other@example.com", "otherpw");
                env.SignUp();
                Directory.CreateDirectory(Path.Combine(env.Home, "Desktop"));
                var f1 = StartAndSync();
                TestEnv.Field<ToolStripMenuItem>(f1, "Preferences").PerformClick();
                var prefs = Open<SettingsForm>();
                var accounts = TestEnv.Field<ComboBox>(prefs, "comboScheduleDay");
                Assert.True(TestEnv.Pump(() => accounts.Items.Count == 2, 5000));
                accounts.SelectedItem = "other@example.com";
                TestEnv.Field<Button>(prefs, "buttonAccountShortcut").PerformClick();
                Assert.Equal("-u other@example.com", File.ReadAllLines(Path.Combine(env.Home, "Desktop", "other.lnk"))[1]);
                TestEnv.Field<Button>(prefs, "buttonDeleteAccount").PerformClick();
                Assert.False(Directory.Exists(Path.Combine(env.Home, ".config", "Pelmetro", "other@example.com")));
                Assert.Equal(new[] { "tester@example.com" }, accounts.Items.Cast<string>());
                Assert.Equal(new[] { "Shortcut created", "Delete Pelmetro Account?" }, answers.Seen);
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void SelectiveSyncKeepsAnUntickedRootFolderOutOfTheNextSync()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer())
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                var s = TestEnv.Google();
                string keep = s.CreateFolder("keep me", null).ResourceId, skip = s.CreateFolder("skip me", null).ResourceId;
                var f1 = StartAndSync();
                TestEnv.Put(s, "new plan.txt", keep, "AB");
                TestEnv.Put(s, "other plan.txt", skip, "AB");
                answers.Custom = f =>
                {
                    if (!(f is SelectiveSync) || f.Tag != null) return f is SelectiveSync;
                    var node = Find<TreeView>(f, "treeVw").Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).FirstOrDefault(n => n.Text == "skip me");
                    if (node == null) return true;
                    node.Checked = false;
                    f.Tag = "answered";
                    Find<Button>(f, "rootOKbtn").PerformClick();
                    return true;
                };
                TestEnv.Field<ToolStripMenuItem>(f1, "Preferences").PerformClick();
                var prefs = Open<SettingsForm>();
                SelectiveSyncButton(prefs).PerformClick();
                Assert.Equal(new[] { "skip me" }, f1.Settings.RootFoldersToIgnore);
                TestEnv.Field<Button>(prefs, "buttonBrowse").PerformClick();   // OK: the next sync starts
                Assert.True(TestEnv.Pump(() => File.Exists(Path.Combine(local, "keep me", "new plan.txt")), 90000));
                Assert.True(TestEnv.Pump(() => !f1.MainLoopThreadBusy, 30000));
                Assert.False(File.Exists(Path.Combine(local, "skip me", "other plan.txt")));
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void AddingAnOutsideFolderIsRefusedOffNtfs()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer())
            {
                env.SignUp();
                var f1 = StartAndSync();
                answers.Custom = f =>
                {
                    if (!(f is SelectiveSync) || f.Tag != null || Find<TreeView>(f, "treeVw").Nodes.Count == 0) return f is SelectiveSync;
                    f.Tag = "answered";   // after this tick, so that the box it shows is answered
                    f.BeginInvoke(new Action(() => { Find<Button>(f, "btnAddFolder").PerformClick(); Find<Button>(f, "rootOKbtn").PerformClick(); }));
                    return true;
                };
                TestEnv.Field<ToolStripMenuItem>(f1, "Preferences").PerformClick();
                SelectiveSyncButton(Open<SettingsForm>()).PerformClick();
                Assert.Equal(new[] { "Cannot link to outside folders" }, answers.Seen);
                Assert.DoesNotContain(Directory.GetDirectories(f1.Settings.SearchPath1.Replace('\\', '/')), JunctionPointUtils.JunctionPoint.Exists);
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void UnlicensedCopyWithManyFilesIsStoppedByTheExpiredVersionChecks()
        {
            using (var env = new TestEnv())
            using (var answers = new Answerer("Version Too Old|OK"))
            {
                string local = Path.Combine(env.Home, "my google docs");
                env.SignUp();
                var s = TestEnv.Google();
                Directory.CreateDirectory(local);
                for (int i = 0; i < 62; i++)
                {
                    TestEnv.Put(s, "note " + i + ".txt", null, "AB");
                    File.WriteAllBytes(Path.Combine(local, "note " + i + ".txt"), new byte[] { 65, 66 });
                }
                var f1 = StartAndSync();
                Assert.Empty(answers.Seen);               // the first pass has no local list to match yet
                f1.StatForm.StartSyncNow();
                Assert.True(TestEnv.Pump(() => answers.Seen.Count > 0, 60000));   // 62 files edited after the expiry date
                Assert.True(TestEnv.Pump(() => f1.GeneralPauseAbort && f1.StatForm.Visible, 10000));   // OK: sync paused
                Assert.Equal("none", f1.LicServerLicType);   // the licence server answered nothing
                Assert.Equal(0, f1.IsFileCountExceeded());   // and gave no file limit
                var checkEval = typeof(Form1).GetMethod("CheckEvalExpired", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Assert.True((bool)checkEval.Invoke(f1, null));
                Assert.Equal(2, answers.Seen.Count);
                TestEnv.Stop(f1);
            }
        }
    }
}
