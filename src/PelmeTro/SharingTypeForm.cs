/*
 * Lets the user pick how to share a file and stores the choice in retval: "reader" or "writer"
 * from the radio buttons, "advanced" from the Advanced button, and null from Cancel. The caller
 * reads retval after the form closes. Share Now closes the form without changing retval. The
 * quick-share caption depends on the owner's settings user name.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class SharingTypeForm : Form
    {
        /// <summary>
        /// Owner form, used for its Settings and to open the help link.
        /// </summary>
        Form1 mainForm;
        string quickShareText;
        /// <summary>
        /// Result that callers read once the form has closed.
        /// </summary>
        internal string retval;

        public SharingTypeForm(Form1 owner, string fileName)
        {
            InitializeComponent();
            mainForm = owner;
            // A user name containing gmail.com or googlemail.com gets the web-wide caption. Any
            // other name gets the domain-policy caption.
            if (mainForm.Settings.GUserName.Contains("gmail.com") | mainForm.Settings.GUserName.Contains("googlemail.com"))
            {
                quickShareText = "Share to everyone on the web.";
            }
            else
            {
                quickShareText = "Share to all those allowed by your domain policy.";
            }
            labQuickShareText.Text = quickShareText;
            labFilename.Text = fileName;
            // Checking this fires rcCanView_CheckedChanged, so retval starts as "reader".
            // Without it, Share Now would leave null, which looks like Cancel.
            rcCanView.Checked = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.retval = null;
            Close();
        }

        private void rcCanView_CheckedChanged(object sender, EventArgs e)
        {
            this.retval = "reader";
            TopMost = false;
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            this.retval = "writer";
            TopMost = false;
        }

        private void btnAdvShare_Click(object sender, EventArgs e)
        {
            this.retval = "advanced";
            Close();
        }

        private void btnShareNow_Click(object sender, EventArgs e)
        {
            // retval keeps the radio choice, "reader" or "writer". Cancel leaves null and
            // Advanced leaves "advanced".
            Close();
        }

        /// <summary>
        /// Sets TopMost again each time the form appears, because the radio handlers and Help clear
        /// it.
        /// </summary>
        private void SharingTypeForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            this.BringToFront();
            this.Activate();
        }

        private void btnShareHelp_Click(object sender, EventArgs e)
        {
            // Drops TopMost so the browser window opened next is not kept beneath this form.
            TopMost = false;
            mainForm.ShowURLinBrowser(mainForm.Settings.ShareHelpURL);
        }
    }
}
