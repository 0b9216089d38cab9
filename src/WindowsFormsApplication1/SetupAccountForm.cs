/*
 * Collects the Google username, password and terms-of-service consent during setup and passes them
 * to the main form, which owns the settings, credential storage and login test. Next saves
 * settings first, then stores the credentials, hides this form behind a verification form while
 * the login is tested, and brings this form back if the test fails. The Cancel button, Escape and
 * the window close button all lead to CloseThisForm. It asks for confirmation, restores the saved
 * user list and exits the application.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class SetupAccountForm : Form
    {
        private Form1 MainForm;

        public SetupAccountForm(Form1 MainFormIn)
        {
            InitializeComponent();
            SetupAcctFormLabel.BackColor = System.Drawing.Color.Transparent;
            MainForm = MainFormIn;
            // Runs before the fields below are read, so the username and consent shown come from
            // the refreshed settings.
            MainFormIn.UpdateSettings(); //get the init url's and stuff
            tbSetupUsername.Text = MainForm.Settings.GUserName;
            cbTermsOfServiceAgree.Checked = MainForm.Settings.UserAcceptedLicense;
        }

        private void linkGmailSignup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string GMailSignupUrl = "http://docs.google.com";
            MainForm.ShowURLinBrowser(GMailSignupUrl);
        }

        private void tbSetupUsername_Leave(object sender, EventArgs e)
        {
            bool Premium = MainForm.ValidateUsername(tbSetupUsername.Text);
            // Setting Checked raises CheckedChanged only when the value differs, which then pushes
            // the new premium flag into the settings. The checkbox is hidden, so this is the only
            // way it changes.
            checkBoxPremiumAcct.Checked = Premium;
        }

        private void linkLabelAccountProtection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MainForm.ShowAccountProtectionDialog();
        }

        private void btnAcctNext_Click(object sender, EventArgs e)
        {
            // Nothing is saved or checked until consent is given; the message box returns the user
            // to the form unchanged.
            if (!cbTermsOfServiceAgree.Checked)
            {
                System.Windows.Forms.MessageBox.Show("You need to agree to the terms of service to continue, or hit Cancel to exit",
                    "Terms of service not checked",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            MainForm.Settings.UserAcceptedLicense = true;
            MainForm.Settings.SetPremiumAcct(checkBoxPremiumAcct.Checked);
            MainForm.UpdateSettings();
            // Settings are written out before the credentials are tried, so consent and the
            // premium flag persist even if the login later fails.
            MainForm.Settings.DoSerialization();

            bool Validated = MainForm.StoreCreds(tbSetupUsername.Text, maskedTbPassWd.Text);
            if (Validated)
            {
                this.Hide();
                SetupVerifyAccountForm Vform = new SetupVerifyAccountForm(MainForm, this);
                Vform.Show();
                // Forces the verification form to paint now, so it is visible while the login test
                // runs.
                Vform.Update();

                bool Verified = MainForm.TestLoginThreaded();
                // On failure the verification form is discarded and this form reappears with its
                // fields intact for another try.
                if (!Verified)
                {
                    Vform.Close();
                    this.Show();
                    return;
                }
                Vform.OKToContinue();
            }
        }
        private void btnAcctCancel_Click(object sender, EventArgs e)
        {
            CloseThisForm();
        }

        private bool CloseThisForm()
        {
            DialogResult dr = System.Windows.Forms.MessageBox.Show("This will cancel your setup and exit Pelmetro.\r\nYou can rerun Pelmetro at any later time to resume the setup.\r\nDo you really want to quit now?",
                 "Do you want to exit Pelmetro?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes)
            {
                // True means "keep the form open"; the FormClosing handler uses this value as
                // e.Cancel.
                return true;
            }
            // delete actual userlist.xml, move backup back
            string ActualUserList = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\UserList.xml";
            string BackupUserList = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Pelmetro\\UserList.xml.backup";
            try
            {
                // The current list is deleted only when a backup exists to replace it, because
                // File.Move throws if the destination file already exists.
                if ((System.IO.File.Exists(ActualUserList)) && (System.IO.File.Exists(BackupUserList)))
                {
                    System.IO.File.Delete(ActualUserList);
                }
                if (System.IO.File.Exists(BackupUserList))
                {
                    System.IO.File.Move(BackupUserList, ActualUserList);
                }
            }
            catch (Exception Ex)
            {
                // A failed restore is reported, but the application still exits below.
                MainForm.ProgramErrorHandler(9, Ex, "Could not change active user");
            }
            // This closes forms with CloseReason.ApplicationExitCall rather than UserClosing, so
            // FormClosing does not ask again.
            Application.Exit();
            return false;
        }

        private void SetupAccountForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Key code 27 is Escape, handled the same way as the Cancel button.
            if (e.KeyChar == 27) { btnAcctCancel_Click(sender, e); }
        }

        private void checkBoxPremiumAcct_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.Settings.SetPremiumAcct(checkBoxPremiumAcct.Checked);
        }

        private void btnSetupProxy_Click(object sender, EventArgs e)
        {
            SettingsForm SettingsF = new SettingsForm(MainForm);
            SettingsF.ShowOnlyProxyTab();
            SettingsF.Show();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MainForm.ShowURLinBrowser(MainForm.Settings.TOSURL);
        }

        private void SetupAccountForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user-initiated close asks for confirmation; a "No" answer returns true
                // and keeps the form open.
                e.Cancel = CloseThisForm();
            }
        }

        private void SetupAccountForm_Shown(object sender, EventArgs e)
        {
            // Brings the setup window to the foreground when it first appears.
            this.BringToFront();
            this.Activate();
            this.Show();
        }

        private void labAppSpecificPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.MainForm.ShowURLinBrowser(MainForm.Settings.AppSpecURLGuide);
        }

    }
}
