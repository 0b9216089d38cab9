using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    // Setup step shown while SetupAccountForm tests the sign-in (Form1.TestLoginThreaded). On a
    // failed sign-in the account form closes it; on success OKToContinue moves on to the choice
    // of the sync folder.
    public class SetupVerifyAccountForm : Form
    {
        private Form1 MainForm;
        private SetupAccountForm SetupAccountForm1;

        public SetupVerifyAccountForm(Form1 Form1In, SetupAccountForm SetupAccountFormIn)
        {
            MainForm = Form1In;
            SetupAccountForm1 = SetupAccountFormIn;
            Controls.Add(new Label { Text = "Verifying your Google account " + MainForm.Settings.GUserName + ", please wait...", AutoSize = true, Location = new Point(12, 20) });
            ClientSize = new Size(460, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Pelmetro setup";
        }

        internal void OKToContinue()
        {
            SetupSelectDir SetupSelectDir1 = new SetupSelectDir(MainForm, SetupAccountForm1);
            SetupSelectDir1.Show();
            Close();
        }
    }
}
