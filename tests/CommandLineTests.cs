using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Google.GData.Documents;
using Microsoft.Win32;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    /// <summary>The command-line and IPC verbs (A2-A11), the status window (C1-C3), power events (F5) and shell set-up at start (F8).</summary>
    public class CommandLineTests
    {
        static readonly string Exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(CommandLineTests).Assembly.Location), "../../../../out/pelmetro.exe"));
        static readonly string Socket = Path.Combine(Path.GetTempPath(), "PelmeTroIPC" + Environment.UserName);
        static string Put(string path, string text) { Directory.CreateDirectory(Path.GetDirectoryName(path)); File.WriteAllText(path, text); return path; }

        // A tiny PCM WAV file (8 kHz, mono, 8 bit) of the given length, which TagLib reads.
        static void Wav(string path, int seconds)
        {
            int n = 8000 * seconds;
            using (var w = new BinaryWriter(File.Create(Put(path, ""))))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
                w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8); w.Write("data".ToCharArray()); w.Write(n); w.Write(new byte[n]);
            }
        }

        // The stand-in store's items as it keeps them (parents and sharing roles included), trash left out.
        static DocumentsService.Item[] Items(TestEnv env)
        {
            string file = Path.Combine(env.Store, "tester@example.com", "account.xml");
            if (!File.Exists(file)) return new DocumentsService.Item[0];
            for (int tries = 0; ; tries++)
                try
                {
                    using (var s = File.OpenRead(file))
                        return ((DocumentsService.Account)new XmlSerializer(typeof(DocumentsService.Account)).Deserialize(s)).Items.Where(i => !i.Trashed && !i.Removed).ToArray();
                }
                catch (InvalidOperationException) when (tries < 50) { System.Threading.Thread.Sleep(100); } // a child program is writing it
        }
        static DocumentsService.Item Item(TestEnv env, string name) { return Items(env).Single(i => Path.GetFileNameWithoutExtension(i.Title) == name); }
        static string Parent(TestEnv env, DocumentsService.Item i) { return string.Join(",", i.Parents.Select(p => Items(env).Single(x => x.Id == p).Title)); }
        static bool Opened(TestEnv env, string url) { return TestEnv.Pump(() => File.Exists(env.HostLog) && File.ReadAllText(env.HostLog).Contains("IExplore.exe " + url), 10000); }

        // Starts the program as Program.Main does (-u as the second copy it is there) and waits for its first sync.
        // Until it is disposed this thread's message loop answers its dialogs (a later pass's version-too-old: Cancel).
        static Form1 Run(string[] args = null, Action<Form> answer = null)
        {
            var f1 = args == null ? new Form1() : new Form1(args);
            if (args != null && new[] { "upload", "open", "view" }.Contains(args[0])) f1.FirstViewFromCommandLine = args[1];
            if (args != null && args[0] == "-u") f1.FirstViewFromCommandLine = "different_user";
            var t = new System.Windows.Forms.Timer { Interval = 250, Enabled = true };
            t.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList().ForEach(f =>
            {
                if (f.Text.Contains("Too Old")) f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.Cancel));
                else if (answer != null) answer(f);
            });
            f1.Disposed += (s, e) => t.Dispose();
            f1.Show();
            Assert.True(TestEnv.Pump(() => TestEnv.Field<bool>(f1, "FirstSyncDone"), 90000));
            return f1;
        }

        // Signs up and lays out the sync folder, then runs the test on the program started by Run and stopped
        // after, or, given child arguments, on the real program as a child process (this test's HOME, store
        // and host log). A killed child leaves its IPC socket behind, on which Mono cannot listen again.
        static void Signed(Action<TestEnv, string, Form1, Process> test, Action<TestEnv, string> lay = null, string[] args = null, Action<Form> answer = null, string child = null)
        {
            using (var env = new TestEnv())
            {
                string folder = env.SignUp();
                if (lay != null) lay(env, folder);
                if (child != null) File.Delete(Socket);
                var p = child == null ? null : Process.Start(new ProcessStartInfo("mono", Exe + " " + child) { UseShellExecute = false }); // MONO_IOMAP=all from test.sh
                var f1 = child == null ? Run(args, answer) : null;
                try { test(env, folder, f1, p); }
                finally
                {
                    if (f1 != null) TestEnv.Stop(f1);
                    if (p != null) { if (!p.HasExited) { p.Kill(); p.WaitForExit(); } File.Delete(Socket); }
                }
            }
        }

        [Fact]
        public void SecondStartHandsItsUploadToTheRunningCopyOverIpc()
        {
            // Mono gives client and server IPC channels one name, so the running copy is a child.
            Signed((env, folder, f1, p) =>
            {
                string file = Put(env.Home + "/elsewhere/handed over.txt", "from the second start");
                Assert.True(TestEnv.Pump(() => Items(env).Any(i => i.Title.StartsWith("ready")) && File.Exists(Socket), 90000));
                Assert.True(System.Threading.Tasks.Task.Run(() => Program.NotifyPredecessor("upload", file)).Wait(60000));
                Assert.True(TestEnv.Pump(() => Items(env).Any(i => i.Title.StartsWith("handed over")), 60000));
                Assert.Equal("DirectUploads", Parent(env, Item(env, "handed over")));
                Assert.True(File.Exists(folder + "DirectUploads\\handed over.txt"));
            }, (env, folder) => Put(folder + "ready.txt", "synced once the running copy is up"), child: "");
        }

        [Fact]
        public void OpenUploadsAFileFromOutsideTheSyncFolderAndOpensItInTheBrowser()
        {
            Signed((env, folder, f1, p) =>
            {
                f1.IPCProcess("open", Put(env.Home + "/outside/letter to bob.txt", "dear bob"));
                var doc = Item(env, "letter to bob");
                Assert.Equal("DirectUploads", Parent(env, doc));
                Assert.True(Opened(env, "https://docs.google.com/" + doc.Id.Replace(":", "/d/") + "/edit"));
            });
        }

        [Fact]
        public void ViewOfASyncedFileShowsTheViewerWithoutUploadingAgain()
        {
            Signed((env, folder, f1, p) =>
            {
                int count = Items(env).Length;
                f1.IPCProcess("view", folder + "plans\\plan b.pdf");
                Assert.True(Opened(env, "https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" + Item(env, "plan b").Id.Substring(4)));
                Assert.Equal(count, Items(env).Length);
            }, (env, folder) => Put(folder + "plans/plan b.pdf", "%PDF-1.4 plan"));
        }

        [Fact]
        public void UploadOfAFileAndOfANestedFolderFromOutsideTheSyncFolder()
        {
            Signed((env, folder, f1, p) =>
            {
                Put(env.Home + "/outside/holiday photos/day one.txt", "sun");
                Put(env.Home + "/outside/holiday photos/beach trip/sea view.txt", "waves");
                f1.IPCProcess("upload", Put(env.Home + "/outside/packing list.txt", "towels"));
                Assert.Equal("DirectUploads", Parent(env, Item(env, "packing list")));
                f1.IPCProcess("upload", env.Home + "\\outside\\holiday photos");
                Assert.True(Item(env, "holiday photos").Id.StartsWith("folder:"));
                Assert.True(File.Exists(folder + "holiday photos\\beach trip\\sea view.txt"));
            });
        }

        [Fact]
        public void ShareAsksTheSharingTypeSetsTheRoleShowsTheShortLinkAndMovesTheFile()
        {
            string asked = null, link = null;
            Signed((env, folder, f1, p) =>
            {
                f1.IPCProcess("share", Put(env.Home + "/outside/share me.txt", "for everyone"));
                Assert.Equal("share me.txt", asked);
                Assert.StartsWith("https://goo.gl/", link);
                var doc = Item(env, "share me");
                Assert.Contains(doc.Acl, a => a.Scope == "default" && a.Role == "writer");
                Assert.True(File.Exists(folder + "Public Share\\share me.txt"));
                Assert.False(File.Exists(folder + "DirectUploads\\share me.txt"));
                Assert.Equal("Public Share", Parent(env, doc));
            }, answer: f =>
            {
                if (f is ShareLinkForm) { link = TestEnv.Field<LinkLabel>(f, "linkShort").Text; f.Close(); }
                if (!(f is SharingTypeForm)) return;
                asked = TestEnv.Field<Label>(f, "labFilename").Text;
                TestEnv.Field<RadioButton>(f, "radioButton2").Checked = true; // can edit
                TestEnv.Field<Button>(f, "btnShareNow").PerformClick();
            });
        }

        [Fact]
        public void MakePlaylistWritesThePlaylistsOfASyncedFolderOfAudioAndSharesIt()
        {
            Signed((env, folder, f1, p) =>
            {
                f1.IPCProcess("makeplaylist", folder + "my music");
                string m3u = File.ReadAllText(folder + "my music\\Google Playlist.m3u"), pls = File.ReadAllText(folder + "my music\\Google Playlist.pls");
                Assert.StartsWith("#EXTM3U", m3u);
                Assert.Contains("#EXTINF:1,song two", m3u);
                Assert.Contains("#EXTINF:2,song one", m3u);
                Assert.Contains("http://docs.google.com/uc?id=" + Item(env, "song one").Id.Split(':').Last() + "&export=wav", m3u);
                Assert.StartsWith("[playlist]", pls);
                Assert.Contains("NumberOfEntries=2", pls);
                Assert.Contains(Item(env, "my music").Acl, a => a.Role == "reader" && a.WithKey);
            }, (env, folder) => { Wav(folder + "my music/song one.wav", 2); Wav(folder + "my music/more songs/song two.wav", 1); },
            answer: f => f.BeginInvoke((Action)(() => f.DialogResult = DialogResult.OK)));
        }

        [Fact]
        public void CreateOnAFirstStartOpensANewSpreadsheetInTheBrowser()
        {
            Signed((env, folder, f1, p) => Assert.True(Opened(env, "https://spreadsheets.google.com/ccc?new")), args: new[] { "create", "sheet" });
        }

        [Fact]
        public void ViewOnAFirstStartViewsTheSyncedFileOnceWithoutUploading()
        {
            int count = 0;
            var args = new[] { "view", null };
            Signed((env, folder, f1, p) =>
            {
                string pdf = Item(env, "plan c").Id.Substring(4);
                Assert.True(Opened(env, "https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" + pdf));
                TestEnv.Pump(() => false, 3000);
                Assert.Single(File.ReadAllLines(env.HostLog), l => l.Contains(pdf));
                Assert.Equal(count, Items(env).Length);
            }, (env, folder) => { args[1] = Put(folder + "notes\\plan c.pdf", "%PDF-1.4 plan"); TestEnv.Stop(Run()); count = Items(env).Length; }, args);
        }

        [Fact]
        public void UploadAndShareGivenAtStartActOnce()
        {
            // the verb runs inside the login pass, whose compare and upload phase follows
            var args = new[] { "upload", null };
            Signed((env, folder, f1, p) => Assert.Single(Items(env), i => i.Title == "first upload.txt"),
                (env, folder) => args[1] = Put(env.Home + "/outside/first upload.txt", "once"), args);
            args = new[] { "share", null };
            Signed((env, folder, f1, p) =>
            {
                var doc = Items(env).Single(i => i.Title == "shared once.txt");
                Assert.Equal("Public Share", Parent(env, doc));
                Assert.Contains(doc.Acl, a => a.Scope == "default");
            }, (env, folder) =>
            {
                var s = TestEnv.Google(); s.CreateFolder("DirectUploads", null); s.CreateFolder("Public Share", null);
                TestEnv.Stop(Run());
                args[1] = Put(env.Home + "/outside/shared once.txt", "for all");
            }, args, f =>
            {
                if (f is ShareLinkForm) f.Close();
                if (f is SharingTypeForm) TestEnv.Field<Button>(f, "btnShareNow").PerformClick();
            });
        }

        [Fact]
        public void DashUStartsASecondTrayCopyForAnotherAccount()
        {
            Signed((env, folder, f1, p) =>
            {
                Assert.Equal("second@example.com", f1.Settings.GUserName);
                Assert.Equal("second", TestEnv.Field<ToolStripMenuItem>(f1, "myusernameToolStripMenuItem").Text);
                Assert.True(File.Exists(Path.Combine(env.Store, "second@example.com", "account.xml")));
            }, (env, folder) => env.SignUp("second@example.com", "otherpw"), new[] { "-u", "second@example.com" });
        }

        [Fact]
        public void OptionsLogEventsRunOneSyncAndExitKeepingThePasswordWhenNotPortable()
        {
            // The exit after the pass reaches Environment.Exit: the program runs as a child.
            Signed((env, folder, f1, p) =>
            {
                Assert.True(p.WaitForExit(120000));
                Assert.Equal(0, p.ExitCode);
                Assert.Contains(Items(env), i => i.Title.StartsWith("run once"));
                Assert.Contains("Init GDocs interface", File.ReadAllText(env.Home + "/.config/Pelmetro/tester@example.com/logfile.txt"));
                // the exit goes through NotifyMenuExit, the Exit item's path, whose teardown logs last: unregistering the hot key fails here
                string errors = File.ReadAllText(env.Home + "/.config/Pelmetro/tester@example.com/error_logfile.txt");
                Assert.Matches(@"^\(ver\. [^)]*\) Unregister Hotkey", errors.Substring(errors.LastIndexOf("(ver. ")));
                // -wipevault overwrites the stored password only in the portable version.
                Assert.EndsWith("secretpw", CredMgr.CredMgrUtils.ReadCred(AppSettings.AppSettingsC.Instance.CredManPrefix + "tester@example.com"));
            }, (env, folder) => Put(folder + "run once.txt", "synced by the run-once start"), child: "-logevent -wipevault -onlyrunsynconce");
        }

        [Fact]
        public void StatusWindowUploadsADroppedFilePausesResumesAndHidesOnClose()
        {
            Signed((env, folder, f1, p) =>
            {
                f1.StatForm.Show();
                var files = new DataObject(DataFormats.FileDrop, new[] { Put(env.Home + "/outside/dropped note.txt", "dropped") });
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(f1.StatForm, new object[] { new DragEventArgs(files, 0, 10, 10, DragDropEffects.Copy, DragDropEffects.Copy) });
                Assert.Equal("DirectUploads", Parent(env, Item(env, "dropped note")));
                var button = TestEnv.Field<Button>(f1.StatForm, "btnPauseGo");
                button.PerformClick();
                Assert.Equal(Tuple.Create(true, "&Start"), Tuple.Create(f1.GeneralPauseAbort, button.Text));
                button.PerformClick();
                Assert.Equal(Tuple.Create(false, "&Pause"), Tuple.Create(f1.GeneralPauseAbort, button.Text));
                f1.StatForm.Close();
                Assert.Equal(Tuple.Create(false, false), Tuple.Create(f1.StatForm.Visible, f1.StatForm.IsDisposed));
            });
        }

        [Fact]
        public void IpcRequestsThatCannotRunAreReportedAndChangeNothing()
        {
            Signed((env, folder, f1, p) =>
            {
                int count = Items(env).Length;
                f1.IPCProcess("upload", env.Home + "/outside/no such file.txt");
                Assert.Contains("no such file.txt does not exist", File.ReadAllText(f1.Settings.ErrorLogFileName));
                f1.GDocs.loggedIn = false;
                f1.IPCProcess("share", Put(env.Home + "/outside/signed out.txt", "x"));
                Assert.Contains("needs to be running and logged in", File.ReadAllText(f1.Settings.ErrorLogFileName));
                Assert.Equal(count, Items(env).Length);
            });
        }

        [Fact]
        public void PowerSuspendPausesAndResumeSignsInAgainAndSyncs()
        {
            Signed((env, folder, f1, p) =>
            {
                // Mono never raises SystemEvents.PowerModeChanged: the subscribed handler is called as Windows would.
                var power = typeof(Form1).GetMethod("SystemEvents_PowerModeChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                power.Invoke(f1, new object[] { null, new PowerModeChangedEventArgs(PowerModes.Suspend) });
                Assert.Equal(Tuple.Create(true, true), Tuple.Create(f1.GeneralPauseAbort, f1.RunningWhenPowerDown));
                power.Invoke(f1, new object[] { null, new PowerModeChangedEventArgs(PowerModes.Resume) });
                Assert.Equal(Tuple.Create(false, false), Tuple.Create(f1.GeneralPauseAbort, f1.RunningWhenPowerDown));
                Assert.True(TestEnv.Pump(() => f1.GDocs.loggedIn && !f1.MainLoopThreadBusy, 60000));
            });
        }

        [Fact]
        public void StartRegistersTheExplorerVerbsFileTypesAutostartAndDesktopShortcut()
        {
            // Mono keeps the user's registry under the HOME a process starts with: the program runs as a child.
            Signed((env, folder, f1, p) =>
            {
                Func<string, string> value = k => // the key's default value, once Mono has written the key
                {
                    string file = env.Home + "/.mono/registry/CurrentUser/software/" + k.ToLower().Replace('\\', '/') + "/values.xml";
                    return TestEnv.Pump(() => File.Exists(file), 60000) ? XDocument.Load(file).Root.Elements().Single(e => (string)e.Attribute("name") == "").Value : null;
                };
                Assert.Equal("\"" + Exe + "\" view \"%1\"", value("Classes\\*\\shell\\View in Google Docs\\command"));
                Assert.Equal("\"" + Exe + "\" upload \"%L\"", value("Classes\\Directory\\shell\\SDUploadFolderCmd\\Command"));
                Assert.Equal("\"" + Exe + "\" share \"%1\"", value("Classes\\*\\shell\\Share in Google Docs\\command"));
                Assert.Equal("\"" + Exe + "\" makeplaylist \"%L\"", value("Classes\\Directory\\shell\\SDPlaylistFolderCmd\\Command"));
                Assert.Equal("Pelmetro.Office", value("Classes\\.docx"));
                Assert.Equal("\"" + Exe + "\" open \"%1\"", value("Classes\\Pelmetro.Office\\shell\\WebView\\command"));
                Assert.Contains(Exe, File.ReadAllText(env.Home + "/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/run/values.xml"));
                Assert.Equal(folder, File.ReadAllLines(env.Home + "/Desktop/My Google Docs.lnk")[0]);
            }, (env, folder) => Directory.CreateDirectory(env.Home + "/Desktop"), child: "");
        }
    }
}
