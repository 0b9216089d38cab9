/*
 * Collects an encryption password in a dialog and returns it through ResultPassword. The
 * changePassword flag decides whether the old-password field is shown, and btnOK_Click checks that
 * field's visibility to decide whether to compare the typed old password with OldPasswordHash. The
 * caller sets OldPasswordHash before the dialog runs and reads ResultPassword after it closes. An
 * empty string means no password was accepted.
 */
namespace PelmeTro
{
    using System;
    using System.Windows.Forms;

    public partial class NewPasswordForm : Form
    {
        /// <summary>
        /// Compared with the hash code of the old-password text. It must be set by the caller
        /// before OK is pressed in change mode, or the default 0 is used.
        /// </summary>
        public Int32 OldPasswordHash;
        /// <summary>
        /// Stays empty on cancel and on every rejected entry; only an accepted OK path fills it.
        /// </summary>
        public string ResultPassword = "";
        public NewPasswordForm(bool changePassword)
        {
            InitializeComponent();

            labelEncInfo.Text = "Pelmetro secures your files online using the password you enter here.";
            labelEncWarning.Text = "NOTE: If you lose your local files and forget this password, it is impossible to restore your encrypted files from Google.";
            labelRemember.Text = "We recommend you write down this password and store it in a safe place, and not use the same password as for your Google account.";

            maskedTextBoxOldPassword.Text = "";
            // This visibility is the flag btnOK_Click reads to decide whether the old-password
            // checks run.
            maskedTextBoxOldPassword.Visible = changePassword;
            labelOldPassword.Visible = changePassword;

            if (changePassword)
            {
                labelPassword.Text = "New password";
                labelConfirm.Text = "Re-enter new password";
            }
        }

        private void NewPasswordForm_Load(object sender, System.EventArgs e)
        {
        }

        private void cbShowPassword_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbShowPassword.Checked)
            {
                // A PasswordChar of zero turns off masking, so all three boxes show plain text.
                maskedTextBoxPassword.PasswordChar = (Char)0;
                maskedTextBoxConfirm.PasswordChar = (Char)0;
                maskedTextBoxOldPassword.PasswordChar = (Char)0;
            }
            else
            {
                maskedTextBoxPassword.PasswordChar = '*';
                maskedTextBoxConfirm.PasswordChar = '*';
                maskedTextBoxOldPassword.PasswordChar = '*';
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing here leaves the caller with the same empty result as a rejected entry.
            ResultPassword = "";
            Close();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (maskedTextBoxOldPassword.Visible)
            {
                if (maskedTextBoxOldPassword.Text.GetHashCode() != OldPasswordHash)
                {
                    MessageBox.Show("Old password incorrect, please enter correct old password.", "Old password incorrect", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ResultPassword = "";
                    return;
                }
                else
                {
                    // Runs only after the old password has matched, and rejects a new password
                    // whose hash code equals the old one's.
                    if (maskedTextBoxOldPassword.Text.GetHashCode() == maskedTextBoxPassword.Text.GetHashCode())
                    {
                        MessageBox.Show("Old and new passwords are the same, no changes made.", "No password change", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ResultPassword = "";
                        return;
                    }
                }
            }

            // Checks run in this order: mismatch, then empty, then short. For example, "abc" typed
            // in both boxes passes the first two checks and reaches the length prompt.
            if (maskedTextBoxPassword.Text != maskedTextBoxConfirm.Text)
            {
                MessageBox.Show("Passwords do not match, please enter the same password.", "Passwords do not match", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ResultPassword = "";
                return;
            }

            if (maskedTextBoxPassword.Text.Length == 0)
            {
                MessageBox.Show("Password is empty. You need to set a password.\r\nIf you want to disable file encryption, uncheck the folders to encrypt.", "New password is blank", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ResultPassword = "";
                return;
            }

            if (maskedTextBoxPassword.Text.Length < 6)
            {
                // With "abcd" (length 4), Yes accepts it and closes the dialog. No keeps the
                // dialog open with ResultPassword empty so the user can retype.
                if (MessageBox.Show("Use short password?\r\nYour password should be at least 6 characters. We recommend using at least 12 characters and mixing upper and lower case, symbols and numbers.\r\nDo you want to continue use this short password?", "Password length warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                    DialogResult.Yes)
                {
                    ResultPassword = maskedTextBoxPassword.Text;
                    Close();
                    return;
                }
                else
                {
                    ResultPassword = "";
                    return;
                }
            }

            ResultPassword = maskedTextBoxPassword.Text;
            Close();
        }
    }
}
