/*
 * Edits the folder-encryption options kept in the main form's settings object and applies them
 * through the main form's methods. The constructor copies three flags into check boxes and then
 * makes sure an encryption password exists, prompting for one if needed. Each check box handler
 * writes its flag back and saves settings at once, so there is no apply step for OK. The folder
 * selection button compares the encrypted root folders before and after the selection dialog and
 * turns local encryption on or off per folder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelmeTro {
    public partial class EncryptionSettingsForm : Form {
        private MainForm mainForm;

        public EncryptionSettingsForm(MainForm fMainForm) {
            InitializeComponent();
            mainForm = fMainForm;
            // These assignments run after the handlers are wired in InitializeComponent, so any
            // box that changes state here fires its handler, which saves settings; a change to
            // cbNTFSEnc also reapplies encryption to every root folder.
            cbNTFSEnc.Checked = mainForm.settings.DoLocalNTFSEncryption;
            cbStoreEncVerHist.Checked = mainForm.settings.KeepEncVersionHistory;
            cbWipeEncFiles.Checked = mainForm.settings.EncryptedWipeOnDelete;

            EnsurePassword();
        }

        /// <summary>
        /// With a stored credential, this only marks folder encryption on and saves. Otherwise it
        /// prompts for a new password; an empty or cancelled entry turns folder encryption off,
        /// reports it in the status label and closes this form.
        /// </summary>
        private void EnsurePassword() {
            if (mainForm.ReadEncryptedCredential() != null) {
                mainForm.settings.DoFolderEncryption = true;
                mainForm.settings.Save();
                return;
            }

            NewPasswordForm fPasswordEntry = new NewPasswordForm(false);
            fPasswordEntry.Activate();
            DialogResult res = fPasswordEntry.ShowDialog();
            if (!string.IsNullOrEmpty(fPasswordEntry.ResultPassword)) {
                mainForm.SaveEncryptedCredentials(mainForm.settings.GUserName, fPasswordEntry.ResultPassword);
                System.Threading.Thread.Sleep(55);
                mainForm.SaveEncryptedCredentials(mainForm.settings.GUserName, fPasswordEntry.ResultPassword);
                System.Threading.Thread.Sleep(55);
                mainForm.InitialiseFileEncryption();
                mainForm.settings.DoFolderEncryption = true;
                mainForm.settings.EncryptionErrorsShown = 0;
                mainForm.settings.Save();
                fPasswordEntry.ResultPassword = "pelmetropelmetropelmetro";
                fPasswordEntry.ResultPassword = "";
            } else {
                mainForm.settings.DoFolderEncryption = false;
                mainForm.UpdateStatusLabel("Cannot encrypt, no password set");
                mainForm.settings.Save();
                this.Close();
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e) {

        }

        private void changePasswordBtn_Click(object sender, EventArgs e) {
            String curPassword = mainForm.ReadEncryptedCredential();
            Boolean showOldPassword = true;
            // A missing password is reported, but the dialog still opens, without the old-password
            // field.
            if (curPassword == null) {
                showOldPassword = false;
                mainForm.ReportError(3, new Exception("Password empty on Password change"), "Password error");
            }

            if (!mainForm.settings.GlobalUploadFiles) {
                mainForm.ReportError(9, new Exception("Your changes will not be applied as you have not enabled Google uploads!"), "Possible Encryption Problem");
            }

            NewPasswordForm fPasswordEntry = new NewPasswordForm(showOldPassword);
            // The dialog gets a hash of the current password, or 0 when there is none.
            fPasswordEntry.OldPasswordHash = curPassword != null ? curPassword.GetHashCode() : 0;
            fPasswordEntry.Activate();
            fPasswordEntry.ShowDialog();
            if (!string.IsNullOrEmpty(fPasswordEntry.ResultPassword)) {
                Boolean sta = mainForm.SaveEncryptedCredentials(mainForm.settings.GUserName, fPasswordEntry.ResultPassword);
                fPasswordEntry.ResultPassword = "pelmetropelmetropelmetro";
                fPasswordEntry.ResultPassword = "";
                // When saving the new credentials fails, the password change is not started and
                // settings stay as they were.
                if (!sta) {
                    return;
                }
                mainForm.BeginPasswordChange();
                mainForm.settings.DoFolderEncryption = true;
                mainForm.settings.EncryptionErrorsShown = 0;
                mainForm.settings.Save();
            }
        }

        /// <summary>
        /// The old list is copied before ShowSelectiveSync so it can be compared with the list
        /// afterwards. For example, old {A, B} and new {B, C} gives toRemove {A}: B and C get the
        /// current NTFS flag, and A gets false.
        /// </summary>
        private void buttonSelect_Click(object sender, EventArgs e) {
            List<string> oldFolders;
            if (mainForm.settings.RootFoldersToEncrypt != null) {
                oldFolders = new List<string>(mainForm.settings.RootFoldersToEncrypt);
            } else {
                oldFolders = new List<string>();
            }

            mainForm.ShowSelectiveSync("encrypt");

            List<string> toRemove = new List<string>();
            foreach (string folder in oldFolders) {
                if (!mainForm.settings.RootFoldersToEncrypt.Contains(folder)) {
                    toRemove.Add(folder);
                }
            }

            if (mainForm.settings.RootFoldersToEncrypt != null) {
                foreach (string folder in mainForm.settings.RootFoldersToEncrypt) {
                    string folder1 = folder;
                    mainForm.SetEncryption(mainForm.settings.SearchPath1 + folder1, mainForm.settings.DoLocalNTFSEncryption);
                }
            }
            if (toRemove != null) {
                foreach (string s in toRemove) {
                    mainForm.SetEncryption(mainForm.settings.SearchPath1 + s, false);
                }
            }
        }

        /// <summary>
        /// Reapplies the new NTFS choice to each encrypted root folder. Paths are formed by plain
        /// concatenation of SearchPath1 and the folder name, so any separator must already be in
        /// one of them.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e) {
            mainForm.settings.DoLocalNTFSEncryption = cbNTFSEnc.Checked;
            mainForm.settings.Save();
            
            if (mainForm.settings.RootFoldersToEncrypt != null) {
                foreach (string folder in mainForm.settings.RootFoldersToEncrypt) {
                    mainForm.SetEncryption(mainForm.settings.SearchPath1 + folder, mainForm.settings.DoLocalNTFSEncryption);
                }
            }
        }

        /// <summary>
        /// Only stores the flag; nothing is applied to existing files here.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e) {
            mainForm.settings.EncryptedWipeOnDelete = cbWipeEncFiles.Checked;
            mainForm.settings.Save();
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e) {
            mainForm.settings.KeepEncVersionHistory = cbStoreEncVerHist.Checked;
            mainForm.settings.Save();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            mainForm.OpenUrl(mainForm.settings.EncryptionHelpURL);
        }
    }
}
