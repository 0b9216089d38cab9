/*
 * A setup step where the user picks the folder to sync and sets conversion, file-association and
 * follow-up options. Most changes are written straight into MainForm.Settings, and many are saved
 * at once through UpdateSettings and DoSerialization. Next finishes the first run and opens
 * SetupFinishedForm. Back closes this form and shows the account form again. The NextClicked and
 * ExitRequested flags link the button handlers to the FormClosing handler, which asks before a
 * user close abandons setup.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace WindowsFormsApplication1
{
		public partial class SetupSelectDir : Form
	{
		
		/// <summary>
		/// Creates no controls and sets no fields; only the two-argument constructor prepares the
		/// form for use.
		/// </summary>
		public SetupSelectDir()
		{
		}
		private Form1 MainForm;
		private SetupAccountForm SetupAccountForm1;
		private bool NextClicked;
		private bool ExitRequested;
		
		public SetupSelectDir(Form1 Form1In,SetupAccountForm SetupAccountFormIn)
		{
			MainForm = Form1In;
			SetupAccountForm1 = SetupAccountFormIn;
			// Must run before any control is touched below; it also wires the CheckedChanged
			// handlers.
			InitializeComponent();
			DirSetupTitle.BackColor = System.Drawing.Color.Transparent;
			tbCurrentDataDir.Text = MainForm.Settings.SearchPath1;
			// The office-suite association is preselected only when no Office installation is
			// detected.
			MainForm.Settings.DefaultOfficeSuite = !MainForm.RegTools.IsOfficeInstalled();
			// Setting Checked here raises the CheckedChanged handlers whenever the value changes,
			// so SetOpenKeys or a settings save can already run during construction.
			cbDefaultOfficeSuite.Checked = MainForm.Settings.DefaultOfficeSuite;
            cbDefaultPdfViewer.Checked = MainForm.Settings.DefaultPdfViewer;
            cbConvertOfficeToGoogle.Checked = !MainForm.Settings.UploadAllNoConvert;
            if (MainForm.CmdLinePortableVersion)
            {
                // In portable mode the box shows a notice instead of a path, and Next skips the
                // empty-path check.
                tbCurrentDataDir.Text = "Portable version - data stored with application";
                btnChangeDir.Enabled = false;
            }
		}
		
		private void btnChangeDir_Click(object sender, System.EventArgs e)
		{
			fbGetSetupDataDir.SelectedPath = tbCurrentDataDir.Text;
			DialogResult result = fbGetSetupDataDir.ShowDialog();
			if (result == DialogResult.OK) 
			{
				// Rejects drive roots such as "C:\", which end in a colon and backslash.
				if (fbGetSetupDataDir.SelectedPath.EndsWith(":\\")) 
				{
					MessageBox.Show("The path you entered: " +fbGetSetupDataDir.SelectedPath + "\r\nIs the root folder on a drive. Pelmetro does not support entire drive syncing yet\r\nPlease select a valid folder.", "Invalid Data Folder", MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				// This case-insensitive check only informs the user; the chosen folder is still
				// accepted.
				if (fbGetSetupDataDir.SelectedPath.ToLower().Contains("dropbox")) {
								MessageBox.Show("The path you entered: " +fbGetSetupDataDir.SelectedPath + " may also be being used by Dropbox.\r\nPelmetro works fine along with Dropbox. \r\nIf you are running Dropbox as Administrator, then you should also run Pelmetro as Administrator, to see all Dropbox changes to the folder.", "Possible Dropbox Data Folder", MessageBoxButtons.OK,MessageBoxIcon.Information);
				}
				
				// Only an exact, case-insensitive match with the System folder is rejected; its
				// subfolders pass.
				if (fbGetSetupDataDir.SelectedPath.ToLower() == System.Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower())
				{
					MessageBox.Show("The path you entered: " +fbGetSetupDataDir.SelectedPath + "\r\nIs the System folder on a drive. Pelmetro does not support System syncing or imaging yet.\r\nPlease select another folder.", "Invalid Data Folder", MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}
				else
				{
					// Stored paths end in a backslash, for example D:\Docs becomes D:\Docs\.
					if (!fbGetSetupDataDir.SelectedPath.EndsWith("\\")) 
					{
						tbCurrentDataDir.Text = fbGetSetupDataDir.SelectedPath + "\\";
					}
					// Settings change, are saved and the desktop shortcut is created only when
					// TrySetSearchPath accepts the path.
					if (MainForm.Settings.TrySetSearchPath(tbCurrentDataDir.Text))
					{
						MainForm.Settings.SearchPath1 = tbCurrentDataDir.Text;
						MainForm.Settings.EnsureBackupPaths(tbCurrentDataDir.Text);
						MainForm.UpdateSettings();
						MainForm.Settings.DoSerialization();
						MainForm.CreateDeskTopShortCut(MainForm.Settings.SearchPath1);
					}
					else
					{
						MessageBox.Show("The path you entered: \r\n" + tbCurrentDataDir.Text + "\r\nIs not a valid path, or you do not have permission to access it.\r\nPlease enter or select a valid path.", "Invalid Data Folder", MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
			}		
		}

        private void cbConvertOfficeToGoogle_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is inverted: ticking the box stores UploadAllNoConvert as false.
            MainForm.Settings.UploadAllNoConvert = !cbConvertOfficeToGoogle.Checked;
            MainForm.UpdateSettings();
            MainForm.Settings.DoSerialization();
        }

        private void radioButtonAllFiles_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.SetGDirectFeatures(radioButtonAllFiles.Checked);
            MainForm.UpdateSettings();
            MainForm.Settings.DoSerialization();
        }

        private void radioButtonOnlyGoogle_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnVerifyCancel_Click(object sender, EventArgs e)
        {
            // NextClicked is still false here, so Close asks the user to confirm quitting; the
            // account form is shown unless the user chose to exit.
            Close();
            if (!ExitRequested) { SetupAccountForm1.Show(); }
        }

        private void btnVerifyNext_Click(object sender, EventArgs e)
        {
            // The non-short-circuit & evaluates both sides; an empty path blocks Next only outside
            // portable mode.
            if (MainForm.CmdLinePortableVersion) { MainForm.Settings.InitializeSearchPath(); }
            if (string.IsNullOrEmpty(tbCurrentDataDir.Text) & !MainForm.CmdLinePortableVersion)
            {
                MessageBox.Show("The path you entered is empty.\r\nPlease enter or select a valid path.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Information);        
            }
            else
            {
                // Must be set before Close so FormClosing skips the quit confirmation.
                NextClicked = true;
                this.Close();
                // FirstRunAfterInstall is cleared and saved only here, once the user moves past
                // this step.
                MainForm.Settings.FirstRunAfterInstall = false;
                MainForm.UpdateSettings();
                MainForm.Settings.DoSerialization();
                MainForm.CreateDeskTopShortCut(MainForm.Settings.SearchPath1);
                SetupFinishedForm SetupFinishedForm1 = new SetupFinishedForm(MainForm);
                SetupFinishedForm1.Show();
                SetupFinishedForm1.Update();
            }
        }
        private void cbDefaultOfficeSuite_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.Settings.DefaultOfficeSuite = cbDefaultOfficeSuite.Checked;
            // SetOpenKeys reads both association flags; these two handlers do not serialize the
            // settings.
            MainForm.SetOpenKeys();
        }

        private void cbDefaultPdfViewer_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.Settings.DefaultPdfViewer = cbDefaultPdfViewer.Checked;
            MainForm.SetOpenKeys();
        }

        /// <summary>
        /// The result feeds e.Cancel: true keeps the form open after "No", while "Yes" flags the
        /// exit, ends the application and lets the close proceed.
        /// </summary>
        private bool CloseThisForm()
        {
            DialogResult result = MessageBox.Show("This will cancel your setup and exit Pelmetro.\r\nYou can rerun Pelmetro at any later time to resume the setup.\r\nDo you really want to quit now?", "Do you want to exit Pelmetro?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				ExitRequested = true;
				Application.Exit();
				return false;
			}
			else
			{
			    return true;
			}
        }

		private void SetupSelectDir_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Calls to Close from code also count as user closing. Application.Exit closes with a
            // different reason, so it passes without a second prompt.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                if (!NextClicked)
                {
                    e.Cancel = CloseThisForm();
                }
            }
		}

        private void cbShowSettingsAfterSetup_CheckedChanged(object sender, EventArgs e)
        {
            // Kept only on MainForm; it is not written to the serialized settings here.
            MainForm.ShowSettingsAfterSetup = cbShowSettingsAfterSetup.Checked;
        }
	}
}
