/*
 * Runs a setup wizard step where the user picks the folder to sync and a few options. Most choices
 * are written straight into form1.settings, and most are refreshed and persisted at once. The
 * constructor fills the path box from the saved settings, switches it to the Google Drive home
 * folder when that folder exists, and locks it in portable mode. Change checks the chosen folder,
 * creates it if needed, stores it and sets OKHit. Next uses OKHit to decide whether to apply the
 * Google Drive default, then clears FirstRunAfterInstall and opens SetupFinishedForm.
 * ReallyClosing lets FormClosing tell a close from Next apart from a user close, which asks before
 * exiting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelmeTro
{
    public class SetupSelectDirForm : Form
    {
        /// <summary>
        /// Main form whose settings, services and helpers every handler reads and writes through.
        /// </summary>
        MainForm form1;
        /// <summary>
        /// Wizard step that Back shows again after this form closes.
        /// </summary>
        SetupAccountForm setupWizard;
        /// <summary>
        /// OKHit is set once Change has stored a valid folder, so Next skips applying the Google
        /// Drive default. ReallyClosing is set by Next just before Close, so FormClosing does not
        /// prompt.
        /// </summary>
        bool OKHit = false, ReallyClosing = false;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnVerifyCancel;
        private System.Windows.Forms.Button btnVerifyNext;
        private System.Windows.Forms.Label DirSetupTitle;
        private System.Windows.Forms.Panel verifyacctPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnChangeDir;
        private System.Windows.Forms.TextBox tbCurrentDataDir;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButtonOnlyGoogle;
        private System.Windows.Forms.RadioButton radioButtonAllFiles;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox cbDefaultPdfViewer;
        private System.Windows.Forms.CheckBox cbDefaultOfficeSuite;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbConvertOfficeToGoogle;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox cbShowSettingsAfterSetup;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupSelectDirForm));
            this.btnVerifyCancel = new System.Windows.Forms.Button();
            this.btnVerifyNext = new System.Windows.Forms.Button();
            this.DirSetupTitle = new System.Windows.Forms.Label();
            this.verifyacctPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnChangeDir = new System.Windows.Forms.Button();
            this.tbCurrentDataDir = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonOnlyGoogle = new System.Windows.Forms.RadioButton();
            this.radioButtonAllFiles = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbDefaultPdfViewer = new System.Windows.Forms.CheckBox();
            this.cbDefaultOfficeSuite = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbConvertOfficeToGoogle = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbShowSettingsAfterSetup = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.verifyacctPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnVerifyCancel
            // 
            this.btnVerifyCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnVerifyCancel.Enabled = false;
            this.btnVerifyCancel.Location = new System.Drawing.Point(516, 596);
            this.btnVerifyCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnVerifyCancel.Name = "btnVerifyCancel";
            this.btnVerifyCancel.Size = new System.Drawing.Size(93, 36);
            this.btnVerifyCancel.TabIndex = 4;
            this.btnVerifyCancel.Text = "&Back";
            this.btnVerifyCancel.UseVisualStyleBackColor = true;
            this.btnVerifyCancel.Visible = false;
            this.btnVerifyCancel.Click += new System.EventHandler(this.btnVerifyCancel_Click);
            // 
            // btnVerifyNext
            // 
            this.btnVerifyNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnVerifyNext.Location = new System.Drawing.Point(616, 596);
            this.btnVerifyNext.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnVerifyNext.Name = "btnVerifyNext";
            this.btnVerifyNext.Size = new System.Drawing.Size(93, 36);
            this.btnVerifyNext.TabIndex = 3;
            this.btnVerifyNext.Text = "&Next";
            this.btnVerifyNext.UseVisualStyleBackColor = true;
            this.btnVerifyNext.Click += new System.EventHandler(this.btnVerifyNext_Click);
            // 
            // DirSetupTitle
            // 
            this.DirSetupTitle.AutoSize = true;
            this.DirSetupTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DirSetupTitle.Location = new System.Drawing.Point(35, 40);
            this.DirSetupTitle.Name = "DirSetupTitle";
            this.DirSetupTitle.Size = new System.Drawing.Size(254, 29);
            this.DirSetupTitle.TabIndex = 1;
            this.DirSetupTitle.Text = "Data folder selection";
            // 
            // verifyacctPanel
            // 
            this.verifyacctPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.verifyacctPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("verifyacctPanel.BackgroundImage")));
            this.verifyacctPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.verifyacctPanel.Controls.Add(this.DirSetupTitle);
            this.verifyacctPanel.Location = new System.Drawing.Point(0, 0);
            this.verifyacctPanel.Margin = new System.Windows.Forms.Padding(0);
            this.verifyacctPanel.Name = "verifyacctPanel";
            this.verifyacctPanel.Size = new System.Drawing.Size(744, 111);
            this.verifyacctPanel.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 142);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(549, 20);
            this.label1.TabIndex = 13;
            this.label1.Text = "Select the folder you want to sync to Google (and across multiple computers)";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnChangeDir);
            this.groupBox1.Controls.Add(this.tbCurrentDataDir);
            this.groupBox1.Location = new System.Drawing.Point(40, 179);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(668, 115);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Main sync folder location";
            // 
            // btnChangeDir
            // 
            this.btnChangeDir.Location = new System.Drawing.Point(565, 66);
            this.btnChangeDir.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnChangeDir.Name = "btnChangeDir";
            this.btnChangeDir.Size = new System.Drawing.Size(93, 34);
            this.btnChangeDir.TabIndex = 0;
            this.btnChangeDir.Text = "Change";
            this.btnChangeDir.UseVisualStyleBackColor = true;
            this.btnChangeDir.Click += new System.EventHandler(this.btnChangeDir_Click);
            // 
            // tbCurrentDataDir
            // 
            this.tbCurrentDataDir.Location = new System.Drawing.Point(10, 31);
            this.tbCurrentDataDir.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tbCurrentDataDir.Name = "tbCurrentDataDir";
            this.tbCurrentDataDir.ReadOnly = true;
            this.tbCurrentDataDir.Size = new System.Drawing.Size(648, 26);
            this.tbCurrentDataDir.TabIndex = 0;
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.Description = "Select the folder that you would like to sync to Google and across multiple compu" +
    "ters.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonOnlyGoogle);
            this.groupBox2.Controls.Add(this.radioButtonAllFiles);
            this.groupBox2.Location = new System.Drawing.Point(734, 482);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(651, 92);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select file types to sync";
            this.groupBox2.Visible = false;
            // 
            // radioButtonOnlyGoogle
            // 
            this.radioButtonOnlyGoogle.AutoSize = true;
            this.radioButtonOnlyGoogle.Location = new System.Drawing.Point(7, 60);
            this.radioButtonOnlyGoogle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioButtonOnlyGoogle.Name = "radioButtonOnlyGoogle";
            this.radioButtonOnlyGoogle.Size = new System.Drawing.Size(483, 24);
            this.radioButtonOnlyGoogle.TabIndex = 1;
            this.radioButtonOnlyGoogle.Text = "Only sync file types and sizes that can be edited in Google Docs";
            this.radioButtonOnlyGoogle.UseVisualStyleBackColor = true;
            this.radioButtonOnlyGoogle.CheckedChanged += new System.EventHandler(this.radioButtonOnlyGoogle_CheckedChanged);
            // 
            // radioButtonAllFiles
            // 
            this.radioButtonAllFiles.AutoSize = true;
            this.radioButtonAllFiles.Checked = true;
            this.radioButtonAllFiles.Location = new System.Drawing.Point(7, 30);
            this.radioButtonAllFiles.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioButtonAllFiles.Name = "radioButtonAllFiles";
            this.radioButtonAllFiles.Size = new System.Drawing.Size(217, 24);
            this.radioButtonAllFiles.TabIndex = 0;
            this.radioButtonAllFiles.TabStop = true;
            this.radioButtonAllFiles.Text = "Sync all file types (default)";
            this.radioButtonAllFiles.UseVisualStyleBackColor = true;
            this.radioButtonAllFiles.CheckedChanged += new System.EventHandler(this.radioButtonAllFiles_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbDefaultPdfViewer);
            this.groupBox3.Controls.Add(this.cbDefaultOfficeSuite);
            this.groupBox3.Location = new System.Drawing.Point(6, 151);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox3.Size = new System.Drawing.Size(651, 89);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Windows integration - file association";
            // 
            // cbDefaultPdfViewer
            // 
            this.cbDefaultPdfViewer.AutoSize = true;
            this.cbDefaultPdfViewer.Location = new System.Drawing.Point(10, 55);
            this.cbDefaultPdfViewer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbDefaultPdfViewer.Name = "cbDefaultPdfViewer";
            this.cbDefaultPdfViewer.Size = new System.Drawing.Size(323, 24);
            this.cbDefaultPdfViewer.TabIndex = 1;
            this.cbDefaultPdfViewer.Text = "Make Google Docs my default pdf viewer";
            this.cbDefaultPdfViewer.UseVisualStyleBackColor = true;
            this.cbDefaultPdfViewer.CheckedChanged += new System.EventHandler(this.cbDefaultPdfViewer_CheckedChanged);
            // 
            // cbDefaultOfficeSuite
            // 
            this.cbDefaultOfficeSuite.AutoSize = true;
            this.cbDefaultOfficeSuite.Location = new System.Drawing.Point(10, 28);
            this.cbDefaultOfficeSuite.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbDefaultOfficeSuite.Name = "cbDefaultOfficeSuite";
            this.cbDefaultOfficeSuite.Size = new System.Drawing.Size(577, 24);
            this.cbDefaultOfficeSuite.TabIndex = 0;
            this.cbDefaultOfficeSuite.Text = "Make Google Docs my default office suite (associate with .doc .xls .ppt .odt...)" +
    "";
            this.cbDefaultOfficeSuite.UseVisualStyleBackColor = true;
            this.cbDefaultOfficeSuite.CheckedChanged += new System.EventHandler(this.cbDefaultOfficeSuite_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(0, 112);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(753, 2);
            this.label3.TabIndex = 17;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(0, 579);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(753, 2);
            this.label2.TabIndex = 18;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbConvertOfficeToGoogle);
            this.groupBox4.Location = new System.Drawing.Point(6, 68);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox4.Size = new System.Drawing.Size(651, 66);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Document conversion";
            // 
            // cbConvertOfficeToGoogle
            // 
            this.cbConvertOfficeToGoogle.AutoSize = true;
            this.cbConvertOfficeToGoogle.Location = new System.Drawing.Point(10, 26);
            this.cbConvertOfficeToGoogle.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbConvertOfficeToGoogle.Name = "cbConvertOfficeToGoogle";
            this.cbConvertOfficeToGoogle.Size = new System.Drawing.Size(412, 24);
            this.cbConvertOfficeToGoogle.TabIndex = 20;
            this.cbConvertOfficeToGoogle.Text = "Convert new Office files to Google Docs format online";
            this.cbConvertOfficeToGoogle.UseVisualStyleBackColor = true;
            this.cbConvertOfficeToGoogle.CheckedChanged += new System.EventHandler(this.cbConvertOfficeToGoogle_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cbShowSettingsAfterSetup);
            this.groupBox5.Controls.Add(this.groupBox4);
            this.groupBox5.Controls.Add(this.groupBox3);
            this.groupBox5.Location = new System.Drawing.Point(40, 304);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox5.Size = new System.Drawing.Size(668, 249);
            this.groupBox5.TabIndex = 21;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Advanced";
            // 
            // cbShowSettingsAfterSetup
            // 
            this.cbShowSettingsAfterSetup.AutoSize = true;
            this.cbShowSettingsAfterSetup.Location = new System.Drawing.Point(16, 27);
            this.cbShowSettingsAfterSetup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbShowSettingsAfterSetup.Name = "cbShowSettingsAfterSetup";
            this.cbShowSettingsAfterSetup.Size = new System.Drawing.Size(463, 24);
            this.cbShowSettingsAfterSetup.TabIndex = 21;
            this.cbShowSettingsAfterSetup.Text = "Show and set many more advanced settings before first sync";
            this.cbShowSettingsAfterSetup.UseVisualStyleBackColor = true;
            this.cbShowSettingsAfterSetup.CheckedChanged += new System.EventHandler(this.cbShowSettingsAfterSetup_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(730, 440);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(580, 20);
            this.label4.TabIndex = 22;
            this.label4.Text = "For even more settings, right click on the Pelmetro taskbar icon, after installat" +
    "ion.";
            this.label4.Visible = false;
            // 
            // SetupSelectDirForm
            // 
            this.AcceptButton = this.btnVerifyNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnVerifyCancel;
            this.ClientSize = new System.Drawing.Size(744, 648);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnVerifyCancel);
            this.Controls.Add(this.btnVerifyNext);
            this.Controls.Add(this.verifyacctPanel);
            this.Controls.Add(this.groupBox5);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupSelectDir";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelmetro setup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupSelectDir_FormClosing);
            this.ContextMenuStripChanged += new System.EventHandler(this.radioButtonAllFiles_CheckedChanged);
            this.verifyacctPanel.ResumeLayout(false);
            this.verifyacctPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds no controls and sets neither form1 nor setupWizard.
        /// </summary>
        public SetupSelectDirForm() {
        }

        public SetupSelectDirForm(MainForm f1, SetupAccountForm sw)
        {
            form1 = f1;
            setupWizard = sw;

            // The control fields stay null until this runs, so every control assignment below must
            // come after it.
            InitializeComponent();
            // The title sits on a panel with a stretched background image, and a transparent back
            // colour lets the image show through.
            DirSetupTitle.BackColor = Color.Transparent;

            tbCurrentDataDir.Text = form1.settings.SearchPath1;
            // An existing Google Drive home folder replaces the saved path and turns off
            // shared-with-me syncing and running alongside another Google client.
            if (form1.IsGoogleDriveHomeFolderPresent())
            {
                tbCurrentDataDir.Text = Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%") + @"\Google Drive\";
                form1.settings.SyncSharedWithMe = false;
                form1.settings.AllowConcurrentGoogleClient = false;
            }
            // The checkbox default is unchecked, so setting Checked to true here raises
            // CheckedChanged, and that handler calls SetOpenKeys while the form is still being
            // built.
            form1.settings.DefaultOfficeSuite = !form1.fileUtils.GoogleOfficeFormats();
            cbDefaultOfficeSuite.Checked = form1.settings.DefaultOfficeSuite;
            cbDefaultPdfViewer.Checked = form1.settings.DefaultPdfViewer;

            // The checkbox shows the inverse of UploadAllNoConvert. Checking it here runs its
            // handler, which refreshes and persists the settings.
            cbConvertOfficeToGoogle.Checked = !form1.settings.UploadAllNoConvert;

            // The text becomes a message rather than a path. Next skips its empty-path check in
            // portable mode, so this text never reaches folder validation.
            if (form1.portableMode) {
                tbCurrentDataDir.Text = "Portable version - data stored with application";
                btnChangeDir.Enabled = false;
            }
        }

        private void btnChangeDir_Click(object sender, EventArgs e) {
            // The browser opens at the current text. In portable mode the button is disabled, so
            // the message text is never used here.
            folderBrowserDialog1.SelectedPath = tbCurrentDataDir.Text;
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) {
                // A drive root such as C:\ ends in ":\" and is rejected with no change to
                // settings.
                if (folderBrowserDialog1.SelectedPath.EndsWith(@":\")) {
                    DialogResult dlg = MessageBox.Show("The path you entered: " + folderBrowserDialog1.SelectedPath +
                        "\r\nIs the root folder on a drive. Pelmetro does not support entire drive syncing yet\r\n" +
                        "Please select a valid folder.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                } else {
                    // A case-insensitive match on "dropbox" only shows a notice, and the folder is
                    // still accepted.
                    if (folderBrowserDialog1.SelectedPath.ToLower().Contains("dropbox")) {
                        DialogResult dlg = MessageBox.Show("The path you entered: " + folderBrowserDialog1.SelectedPath +
                            " may also be being used by Dropbox." +
                            "\r\nPelmetro works fine along with Dropbox. " +
                            "\r\nIf you are running Dropbox as Administrator, then you should also run Pelmetro as Administrator, to see all Dropbox changes to the folder.",
                            "Possible Dropbox Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // Only an exact, case-insensitive match with the System folder is rejected.
                    // Its subfolders pass.
                    if (folderBrowserDialog1.SelectedPath.ToLower() == Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower()) {
                        DialogResult dlg = MessageBox.Show("The path you entered: " + folderBrowserDialog1.SelectedPath +
                            "\r\nIs the System folder on a drive. Pelmetro does not support System syncing or imaging yet.\r\n" +
                            "Please select another folder.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } else {
                        // Stored paths always end in a backslash, for example D:\Docs becomes
                        // D:\Docs\.
                        if (!folderBrowserDialog1.SelectedPath.EndsWith(@"\")) {
                            tbCurrentDataDir.Text = folderBrowserDialog1.SelectedPath + @"\";
                        }
                        // When the folder cannot be created or reached, an error is shown and
                        // neither settings nor OKHit change.
                        if (form1.settings.CreateDirIfNeeded(tbCurrentDataDir.Text)) {
                            form1.settings.SearchPath1 = tbCurrentDataDir.Text;
                            form1.settings.ModifyHiddenPathIfNeeded(tbCurrentDataDir.Text);
                            // Services are refreshed with the new path before it is persisted and
                            // a desktop shortcut to it is made.
                            form1.RefreshSettingsAndServices();
                            form1.settings.PersistXmlData();
                            form1.CreateDesktopShortcut(form1.settings.SearchPath1);
                            OKHit = true;
                        } else {
                            DialogResult dlg = MessageBox.Show("The path you entered: \r\n" + tbCurrentDataDir.Text +
                                "\r\nIs not a valid path, or you do not have permission to access it." +
                                "\r\nPlease enter or select a valid path.", "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        private void cbConvertOfficeToGoogle_CheckedChanged(object sender, EventArgs e) {
            // Each toggle saves the inverse of the checkbox, then refreshes and persists
            // immediately.
            form1.settings.UploadAllNoConvert = !cbConvertOfficeToGoogle.Checked;
            form1.RefreshSettingsAndServices();
            form1.settings.PersistXmlData();
        }

        /// <summary>
        /// Selecting the other radio button unchecks this one, so this handler runs with false for
        /// that case too. It is also wired to the form's ContextMenuStripChanged event.
        /// </summary>
        private void radioButtonAllFiles_CheckedChanged(object sender, EventArgs e) {
            form1.SetNonGoogleFileSupport(radioButtonAllFiles.Checked);
            form1.RefreshSettingsAndServices();
            form1.settings.PersistXmlData();
        }

        private void radioButtonOnlyGoogle_CheckedChanged(object sender, EventArgs e) {
            // do nothing
        }

        /// <summary>
        /// Closes this form, then shows the earlier wizard step again.
        /// </summary>
        private void btnVerifyCancel_Click(object sender, EventArgs e) {
            this.Close();
            setupWizard.Show();
        }

        private void btnVerifyNext_Click(object sender, EventArgs e) {
            // Portable mode applies the Sparkle directory defaults in place of a chosen folder.
            if (form1.portableMode) {
                form1.settings.SetSparkleDirectoryDefaults();
            }
            // An empty path blocks progress only outside portable mode.
            if (string.IsNullOrEmpty(tbCurrentDataDir.Text) && !form1.portableMode) {
                DialogResult dlg = MessageBox.Show("The path you entered is empty.\r\nPlease enter or select a valid path.",
                    "Invalid Data Folder", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else {
                if (!OKHit) {
                    // Applies the Google Drive default only when Change was not used and the box
                    // still holds that exact path. The result of CreateDirIfNeeded is not checked
                    // here.
                    if (tbCurrentDataDir.Text == Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%") + @"\Google Drive\") {
                        form1.settings.CreateDirIfNeeded(tbCurrentDataDir.Text);
                        form1.settings.SearchPath1 = tbCurrentDataDir.Text;
                        form1.settings.ModifyHiddenPathIfNeeded(tbCurrentDataDir.Text);
                        form1.RefreshSettingsAndServices();
                        form1.settings.PersistXmlData();
                        form1.CreateDesktopShortcut(form1.settings.SearchPath1);
                    }
                }
                // Must be set before Close so FormClosing does not show the exit prompt.
                ReallyClosing = true;
                this.Close();
                // Clearing FirstRunAfterInstall and persisting it happens after this form closes.
                // The shortcut is created again for the final SearchPath1.
                form1.settings.FirstRunAfterInstall = false;
                form1.RefreshSettingsAndServices();
                form1.settings.PersistXmlData();
                form1.CreateDesktopShortcut(form1.settings.SearchPath1);
                // The finished form is shown without blocking, and Update paints it right away.
                SetupFinishedForm setupFinished = new SetupFinishedForm(form1);
                setupFinished.Show();
                setupFinished.Update();
            }
        }

        private void cbDefaultOfficeSuite_CheckedChanged(object sender, EventArgs e) {
            // Saves the choice and reapplies the file associations, but does not persist settings
            // here.
            form1.settings.DefaultOfficeSuite = cbDefaultOfficeSuite.Checked;
            form1.SetOpenKeys();
        }

        private void cbDefaultPdfViewer_CheckedChanged(object sender, EventArgs e) {
            form1.settings.DefaultPdfViewer = cbDefaultPdfViewer.Checked;
            form1.SetOpenKeys();
        }

        /// <summary>
        /// Its result becomes e.Cancel. Yes calls Application.Exit and returns false so the close
        /// goes ahead. No returns true so the form stays open.
        /// </summary>
        private bool AreYouSure() {
            if (MessageBox.Show("This will cancel your setup and exit Pelmetro.\r\nYou can rerun Pelmetro at any later time to resume the setup." +
                "\r\nDo you really want to quit now?", "Do you want to exit Pelmetro?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                Application.Exit();
                return false;
            }
            return true;
        }

        private void SetupSelectDir_FormClosing(object sender, FormClosingEventArgs e) {
            // Only user-initiated closes that Next did not flag are questioned. Other close
            // reasons pass through.
            if (e.CloseReason == CloseReason.UserClosing && !ReallyClosing) {
                e.Cancel = AreYouSure();
            }
        }

        private void cbShowSettingsAfterSetup_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the checkbox into form1.syncPending without refreshing or persisting
            // settings.
            form1.syncPending = cbShowSettingsAfterSetup.Checked;
        }
    }
}
