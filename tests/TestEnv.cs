using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Google.GData.Client.ResumableUpload;
using Google.GData.Documents;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pelmetro.Tests
{
    /// <summary>
    /// A fresh lower-case HOME for one test, with Mono's registry store, the stand-in Google Docs
    /// store and the host programs' log inside it.
    /// </summary>
    public sealed class TestEnv : IDisposable
    {
        public readonly string Home, Store, HostLog;

        public TestEnv()
        {
            Home = Path.Combine(Path.GetTempPath(), "pelmetrotest" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Store = Path.Combine(Home, "gdocs-store");
            HostLog = Path.Combine(Home, "hosts.log");
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local/share"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(Home, "Desktop"));   // Mono keeps the HOME the process started with
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Home, "registry"));
            Environment.SetEnvironmentVariable("PELMETRO_GDOCS_STORE", Store);
            Environment.SetEnvironmentVariable("PELMETRO_HOSTLOG", HostLog);
            NewProcess();
        }

        /// <summary>A new process starts with a new settings singleton.</summary>
        public static void NewProcess()
        {
            typeof(AppSettings.AppSettingsC).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .SetValue(null, Activator.CreateInstance(typeof(AppSettings.AppSettingsC), true));
        }

        /// <summary>
        /// Leaves the account set up the way the setup wizard leaves it: the credentials stored, the
        /// licence accepted and a lower-case sync folder chosen. Returns the sync folder.
        /// </summary>
        public string SignUp(string user = "tester@example.com", string password = "secretpw")
        {
            var f1 = new WindowsFormsApplication1.Form1();
            var settings = AppSettings.AppSettingsC.Instance;
            Assert.True(f1.StoreCreds(user, password));
            settings = AppSettings.AppSettingsC.Instance;
            settings.UserAcceptedLicense = true;
            settings.FirstRunAfterInstall = false;
            string folder = Home + "\\my google docs\\";
            Assert.True(settings.TrySetSearchPath(folder));
            settings.SearchPath1 = folder;
            settings.DoSerialization();
            f1.Dispose();
            return folder;
        }

        /// <summary>The stand-in Google Docs account that SignUp signs in to, seen by a second client.</summary>
        public static DocumentsService Google()
        {
            var s = new DocumentsService();
            s.setUserCredentials("tester@example.com", "secretpw");
            s.QueryClientLoginToken();
            return s;
        }

        /// <summary>Uploads a text file into a Google folder (null: the root) as another client would.</summary>
        public static DocumentEntry Put(DocumentsService s, string title, string folderId, string text, bool convert = false)
        {
            return new ResumableUploader().Insert(s, title, folderId, new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text)), convert);
        }

        /// <summary>Runs the message loop of this thread until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!until())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Pauses the program, lets its sync, upload and download threads finish (they hand work to
        /// the forms, so the message loop runs meanwhile) and closes its windows.
        /// </summary>
        public static void Stop(WindowsFormsApplication1.Form1 f1)
        {
            if (f1.StatForm != null) f1.StatForm.PauseSyncNow(); else f1.GeneralPauseAbort = true;
            Pump(() => !f1.MainLoopThreadBusy && !Alive(f1, "PULthread") && !Alive(f1, "PDLthread") && !Alive(f1, "LoginThread"), 60000);
            Pump(() => false, 1000);
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            f1.Dispose(); // a hidden Form1 may not be in OpenForms; what hangs on its Disposed must end too
            // the folder watchers are the process's (static) and outlive it: turned off, deleting this test's
            // HOME adds no local deletes that the next program in this process would mirror to its Google
            var watchers = typeof(WindowsFormsApplication1.Form1).GetField("LocalDelRen", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            if (watchers != null)
                foreach (var w in Field<System.Collections.Generic.List<FileSystemWatcher>>(watchers, "watcherList")) w.EnableRaisingEvents = false;
        }

        static bool Alive(object owner, string thread)
        {
            var t = Field<Thread>(owner, thread);
            return t != null && t.IsAlive;
        }

        /// <summary>A private field of the program's forms (their controls are private designer fields).</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(owner);
        }

        public void Dispose()
        {
            try { Directory.Delete(Home, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
