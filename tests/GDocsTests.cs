using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Google.GData.Documents;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    /// <summary>The program's Google Docs layer (Form1.GDocs) as Form1 drives it.</summary>
    public class GDocsTests
    {
        static void Seed(DocumentsService s, out DocumentEntry plans, out DocumentEntry one, out DocumentEntry note, out DocumentEntry gone)
        {
            plans = s.CreateFolder("Project Plans", null);
            one = TestEnv.Put(s, "plan one.txt", plans.ResourceId, "one");
            note = TestEnv.Put(s, "top note.txt", null, "top");
            gone = TestEnv.Put(s, "old draft.txt", null, "draft");
        }

        /// <summary>Starts the program as Program.Main does and lets its first sync pass end paused.</summary>
        static Form1 StartAndSyncOnce()
        {
            var f1 = new Form1();
            f1.Show();
            Assert.True(TestEnv.Pump(() => TestEnv.Field<bool>(f1, "FirstSyncDone") && !f1.MainLoopThreadBusy, 90000));
            f1.StatForm.PauseSyncNow();
            Assert.True(TestEnv.Pump(() => !f1.MainLoopThreadBusy));
            return f1;
        }

        [Fact]
        public void ListingTurnsNestedGoogleFoldersIntoLocalPaths()
        {
            using (var env = new TestEnv())
            {
                string folder = env.SignUp();
                var s = TestEnv.Google();
                var plans = s.CreateFolder("Project Plans", null);
                var level = s.CreateFolder("Second Level", plans.ResourceId);
                TestEnv.Put(s, "top note.txt", null, "top");
                TestEnv.Put(s, "plan one.txt", plans.ResourceId, "one");
                TestEnv.Put(s, "deep file.txt", level.ResourceId, "deep");
                TestEnv.Put(s, "Q1: costs?.txt", null, "bad name");    // characters Windows does not allow
                TestEnv.Put(s, "Budget.csv", null, "a,b\n1,2\n", true); // becomes a native spreadsheet "Budget"

                var f1 = StartAndSyncOnce();
                var paths = f1.FL2.DocFileInfo.Select(d => d.PathFile).OrderBy(p => p).ToArray();
                Assert.Equal(new[] { "Budget", "Project Plans\\", "Project Plans\\plan one.txt", "Project Plans\\Second Level\\",
                    "Project Plans\\Second Level\\deep file.txt", "Q1_ costs_.txt", "top note.txt" }, paths);
                Assert.Equal(global::Google.Documents.Document.DocumentType.Spreadsheet, f1.FL2.DocFileInfo.Single(d => d.PathFile == "Budget").fastDocType);
                TestEnv.Stop(f1);

                Assert.Equal("deep", File.ReadAllText(folder + "Project Plans\\Second Level\\deep file.txt"));
                Assert.Equal("one", File.ReadAllText(folder + "Project Plans\\plan one.txt"));
                Assert.True(File.Exists(folder + "Q1_ costs_.txt"));
                // a native document downloads with the extension of its Office form
                Assert.True(File.Exists(folder + "Budget.xls"));
                Assert.False(File.Exists(folder + "Budget"));
            }
        }

        [Fact]
        public void RenameAndDeleteOnGoogleComeInThroughTheChangesSinceTheLastStamp()
        {
            using (var env = new TestEnv())
            {
                string folder = env.SignUp();
                var s = TestEnv.Google();
                DocumentEntry plans, one, note, gone;
                Seed(s, out plans, out one, out note, out gone);

                var f1 = StartAndSyncOnce();
                Assert.True(f1.DoChangesFeedSync);
                DateTime before = DateTime.Now;
                long stamp = f1.LastChangeStampProcessed;
                Assert.False(f1.GDocs.IsThereNewOnGDocsSince(before, false, true, true));
                Assert.False(f1.GDocs.IsThereNewOnGDocsSince(before, true, true, true));

                one.Etag = "*";
                one.Title.Text = "plan two.txt";
                s.Update(one);
                s.Delete(note.ResourceId, false);
                s.Delete(gone.ResourceId, true);
                Assert.True(f1.GDocs.IsThereNewOnGDocsSince(before, false, true, true));
                Assert.True(f1.GDocs.IsThereNewOnGDocsSince(before, true, true, true));

                f1.GDocs.ListGDocs();
                Assert.True(f1.LastChangeStampProcessed > stamp);
                Assert.True(f1.LastFeedListWasChangesList);
                Assert.Equal("one", File.ReadAllText(folder + "Project Plans\\plan two.txt"));
                Assert.False(File.Exists(folder + "Project Plans\\plan one.txt"));
                Assert.False(File.Exists(folder + "top note.txt"));
                Assert.False(File.Exists(folder + "old draft.txt"));
                Assert.Equal("top", File.ReadAllText(Path.Combine(env.Home, ".pelmetro-recyclebin", "top note.txt")));
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void SignInWithAnEmptyPasswordFailsAsBadCredentials()
        {
            using (var env = new TestEnv())
            {
                env.SignUp();
                var f1 = StartAndSyncOnce();
                Assert.True(f1.GDocs.loggedIn);
                // the stored password is its 10-character prefix and nothing after it
                Assert.Equal(0, CredMgr.CredMgrUtils.WriteCred(AppSettings.AppSettingsC.Instance.CredManPrefix + "tester@example.com", "x123456789"));
                Assert.Equal("", f1.GetPassWord());

                Assert.False(f1.TestLogin());
                Assert.False(f1.GDocs.loggedIn);
                Assert.True(f1.GDocs.BadCredentials);
                Assert.True(f1.GDocs.NetworkUp);
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void WipeGoogleTrashWipesTrashedItemsAndKeepsTheRest()
        {
            using (var env = new TestEnv())
            {
                env.SignUp();
                var s = TestEnv.Google();
                var old = s.CreateFolder("old stuff", null);
                var inOld = TestEnv.Put(s, "old plan.txt", old.ResourceId, "old");
                var binned = TestEnv.Put(s, "binned note.txt", null, "bin");
                var kept = TestEnv.Put(s, "kept note.txt", null, "keep");

                var f1 = StartAndSyncOnce();
                s.Delete(old.ResourceId, false);
                s.Delete(binned.ResourceId, false);

                // answer the program's "Are you sure" question with Yes
                var yes = new Timer { Interval = 200 };
                yes.Tick += (o, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        foreach (Button b in f.Controls.OfType<Button>().Where(b => b.Text.Replace("&", "") == "Yes"))
                        { yes.Stop(); b.PerformClick(); }
                };
                yes.Start();
                f1.WipeGoogleTrash(0);
                yes.Dispose();

                Assert.Equal(3, f1.GDocs.fast_all.Count);
                foreach (var id in new[] { old.ResourceId, inOld.ResourceId, binned.ResourceId })
                    Assert.Contains("(404)", Assert.Throws<Google.GData.Client.GDataRequestException>(() => s.Get(id)).InnerException.Message);
                Assert.False(s.Get(kept.ResourceId).Deleted);
                Assert.True(f1.GeneralPauseAbort);
                Assert.False(f1.GDocs.DoTrashListing);
                TestEnv.Stop(f1);
            }
        }

        [Fact]
        public void GoogleDeletesAndMovesWhileTheProgramWasOffAreMirroredAtTheNextStart()
        {
            using (var env = new TestEnv())
            {
                string folder = env.SignUp();
                var s = TestEnv.Google();
                DocumentEntry plans, one, note, gone;
                Seed(s, out plans, out one, out note, out gone);
                var f1 = StartAndSyncOnce();
                TestEnv.Stop(f1);
                Assert.True(File.Exists(folder + "old draft.txt"));

                s.Delete(gone.ResourceId, true);
                s.Delete(note.ResourceId, false);
                s.DeleteFromFolder(plans.ResourceId, one.ResourceId);
                // the next start compares its first listing with the one saved at the last run
                f1 = StartAndSyncOnce();
                Assert.Equal(new[] { "plan one.txt", "Project Plans\\" }, f1.FL2.DocFileInfo.Select(d => d.PathFile).OrderBy(p => p).ToArray());
                TestEnv.Stop(f1);
                Assert.Equal("one", File.ReadAllText(folder + "plan one.txt"));
                Assert.False(File.Exists(folder + "Project Plans\\plan one.txt"));
                Assert.False(File.Exists(folder + "top note.txt"));    // trashed
                Assert.False(File.Exists(folder + "old draft.txt"));   // deleted for good: the server answers 404
            }
        }
    }
}
