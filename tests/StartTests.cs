using System.Linq;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace Pelmetro.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartOpensTheSetupWizardsAccountPage()
        {
            using (new TestEnv())
            {
                var f1 = new Form1();
                f1.Show();
                Assert.True(TestEnv.Pump(() => Application.OpenForms.OfType<SetupAccountForm>().Any()));
                Assert.False(TestEnv.Field<NotifyIcon>(f1, "PelmetroNotifyIcon").Visible);
                TestEnv.Stop(f1);
            }
        }
    

        [Fact]
        public void SignedUpStartShowsTheTrayIconAndSignsIn()
        {
            using (var env = new TestEnv())
            {
                string folder = env.SignUp();
                var f1 = new Form1();
                f1.Show();
                Assert.True(TestEnv.Pump(() => TestEnv.Field<NotifyIcon>(f1, "PelmetroNotifyIcon").Visible));
                Assert.NotNull(f1.StatForm);
                Assert.True(TestEnv.Pump(() => f1.GDocs.loggedIn, 60000));
                TestEnv.Stop(f1);
            }
        }
    }
}
