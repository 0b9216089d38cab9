using System;
using System.Windows.Forms;

namespace PelmeTro
{
    public partial class SharingTypeForm : Form
    {
        MainForm mainForm;
        string quickShareText;
        internal string AccessLevel;

        public SharingTypeForm(MainForm owner, string fileName)
        {
            InitializeComponent();
            mainForm = owner;
            if (mainForm.settings.GUserName.Contains("gmail.com") | mainForm.settings.GUserName.Contains("googlemail.com"))
            {
                quickShareText = "Share to everyone on the web.";
                mainForm.driveService.ShareScope = "default";
            }
            else
            {
                quickShareText = "Share to all those allowed by your domain policy.";
                mainForm.driveService.ShareScope = "default";
            }
            labQuickShareText.Text = quickShareText;
            labFilename.Text = fileName;
            // Checking this fires rcCanView_CheckedChanged, so AccessLevel starts as "reader".
            // Without it, Share Now would leave null, which looks like Cancel.
            rcCanView.Checked = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.AccessLevel = null;
            Close();
        }

        private void rcCanView_CheckedChanged(object sender, EventArgs e)
        {
            this.AccessLevel = "reader";
            TopMost = false;
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            this.AccessLevel = "writer";
            TopMost = false;
        }

        private void btnAdvShare_Click(object sender, EventArgs e)
        {
            this.AccessLevel = "advanced";
            Close();
        }

        private void btnShareNow_Click(object sender, EventArgs e)
        {
            // AccessLevel keeps the radio choice, "reader" or "writer". Cancel leaves null and
            // Advanced leaves "advanced".
            Close();
        }

        private void SharingTypeForm_Shown(object sender, EventArgs e)
        {
            // Brings the dialog to the front once it is shown. Picking an option or Help turns
            // TopMost off, so the help page can cover it.
            TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void btnShareHelp_Click(object sender, EventArgs e)
        {
            TopMost = false;
            mainForm.OpenUrl(mainForm.settings.ShareHelpURL);
        }
    }
}
