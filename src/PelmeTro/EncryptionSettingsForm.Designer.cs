using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeTro {
    public partial class EncryptionSettingsForm {
        private IContainer components;
        private Button btnOK;
        private Label label4;
        private Button btnCancel;
        private Label label1;
        private GroupBox groupBoxEncPassword;
        private GroupBox groupBox2;
        private GroupBox groupBoxEncSettings;
        private Button button1;
        private Label label2;
        private Button btnSelectEnc;
        private Label label3;
        private CheckBox cbNTFSEnc;
        private CheckBox cbWipeEncFiles;
        private CheckBox cbStoreEncVerHist;
        private ComboBox comboBox1;
        private Label label5;
        private LinkLabel linkLabSDEncrypt;
        private ToolTip toolTip1;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EncryptionSettingsForm));
            this.btnOK = new Button();
            this.label4 = new Label();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.groupBoxEncPassword = new GroupBox();
            this.button1 = new Button();
            this.label2 = new Label();
            this.groupBox2 = new GroupBox();
            this.btnSelectEnc = new Button();
            this.label3 = new Label();
            this.groupBoxEncSettings = new GroupBox();
            this.comboBox1 = new ComboBox();
            this.label5 = new Label();
            this.cbStoreEncVerHist = new CheckBox();
            this.cbWipeEncFiles = new CheckBox();
            this.cbNTFSEnc = new CheckBox();
            this.linkLabSDEncrypt = new LinkLabel();
            this.toolTip1 = new ToolTip(this.components);
            this.groupBoxEncPassword.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBoxEncSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(321, 487);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 30);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label4.BorderStyle = BorderStyle.Fixed3D;
            this.label4.Location = new Point(-7, 472);
            this.label4.Name = "label4";
            this.label4.Size = new Size(542, 2);
            this.label4.TabIndex = 22;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(414, 487);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(89, 30);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(381, 17);
            this.label1.TabIndex = 24;
            this.label1.Text = "You can encrypt files online for added secuirty and privacy.";
            this.label1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // groupBoxEncPassword
            // 
            this.groupBoxEncPassword.Controls.Add(this.button1);
            this.groupBoxEncPassword.Controls.Add(this.label2);
            this.groupBoxEncPassword.Location = new Point(16, 55);
            this.groupBoxEncPassword.Name = "groupBoxEncPassword";
            this.groupBoxEncPassword.Size = new Size(487, 78);
            this.groupBoxEncPassword.TabIndex = 25;
            this.groupBoxEncPassword.TabStop = false;
            this.groupBoxEncPassword.Text = "Encryption Password";
            // 
            // button1
            // 
            this.button1.Location = new Point(353, 35);
            this.button1.Name = "button1";
            this.button1.Size = new Size(90, 27);
            this.button1.TabIndex = 1;
            this.button1.Text = "Change...";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.changePasswordBtn_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(17, 35);
            this.label2.Name = "label2";
            this.label2.Size = new Size(276, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Change the password used to encrypt files";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSelectEnc);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new Point(16, 139);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(487, 79);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select Encrypted Folders";
            // 
            // btnSelectEnc
            // 
            this.btnSelectEnc.Location = new Point(353, 34);
            this.btnSelectEnc.Name = "btnSelectEnc";
            this.btnSelectEnc.Size = new Size(90, 27);
            this.btnSelectEnc.TabIndex = 1;
            this.btnSelectEnc.Text = "Select...";
            this.btnSelectEnc.UseVisualStyleBackColor = true;
            this.btnSelectEnc.Click += new EventHandler(this.buttonSelect_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(20, 34);
            this.label3.Name = "label3";
            this.label3.Size = new Size(275, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Select which Google folders are encrypted";
            // 
            // groupBoxEncSettings
            // 
            this.groupBoxEncSettings.Controls.Add(this.comboBox1);
            this.groupBoxEncSettings.Controls.Add(this.label5);
            this.groupBoxEncSettings.Controls.Add(this.cbStoreEncVerHist);
            this.groupBoxEncSettings.Controls.Add(this.cbWipeEncFiles);
            this.groupBoxEncSettings.Controls.Add(this.cbNTFSEnc);
            this.groupBoxEncSettings.Location = new Point(16, 224);
            this.groupBoxEncSettings.Name = "groupBoxEncSettings";
            this.groupBoxEncSettings.Size = new Size(487, 158);
            this.groupBoxEncSettings.TabIndex = 27;
            this.groupBoxEncSettings.TabStop = false;
            this.groupBoxEncSettings.Text = "Security and Encryption Settings";
            // 
            // comboBox1
            // 
            this.comboBox1.Enabled = false;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(198, 126);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(121, 24);
            this.comboBox1.TabIndex = 4;
            this.comboBox1.Text = "AES 256 bit";
            this.toolTip1.SetToolTip(this.comboBox1, "Selects the method used to encrypt your files.\r\nAES256, OpenPGP or other external .exe\r\n");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(7, 126);
            this.label5.Name = "label5";
            this.label5.Size = new Size(184, 17);
            this.label5.TabIndex = 3;
            this.label5.Text = "Encryption algorithm to use:";
            // 
            // cbStoreEncVerHist
            // 
            this.cbStoreEncVerHist.AutoSize = true;
            this.cbStoreEncVerHist.Location = new Point(7, 78);
            this.cbStoreEncVerHist.Name = "cbStoreEncVerHist";
            this.cbStoreEncVerHist.Size = new Size(272, 21);
            this.cbStoreEncVerHist.TabIndex = 2;
            this.cbStoreEncVerHist.Text = "Store version history of encrypted files";
            this.toolTip1.SetToolTip(this.cbStoreEncVerHist, "Store older versions of encrypted files. Lets you go back in time,\r\nbut old versions may be stored with another password.");
            this.cbStoreEncVerHist.UseVisualStyleBackColor = true;
            this.cbStoreEncVerHist.CheckedChanged += new EventHandler(this.checkBox3_CheckedChanged);
            // 
            // cbWipeEncFiles
            // 
            this.cbWipeEncFiles.AutoSize = true;
            this.cbWipeEncFiles.Location = new Point(7, 50);
            this.cbWipeEncFiles.Name = "cbWipeEncFiles";
            this.cbWipeEncFiles.Size = new Size(319, 21);
            this.cbWipeEncFiles.TabIndex = 1;
            this.cbWipeEncFiles.Text = "Wipe encrypted files on Google when deleting";
            this.toolTip1.SetToolTip(this.cbWipeEncFiles, "Wipe files online, instead of sending them to the recycle bin");
            this.cbWipeEncFiles.UseVisualStyleBackColor = true;
            this.cbWipeEncFiles.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            // 
            // cbNTFSEnc
            // 
            this.cbNTFSEnc.AutoSize = true;
            this.cbNTFSEnc.Location = new Point(7, 22);
            this.cbNTFSEnc.Name = "cbNTFSEnc";
            this.cbNTFSEnc.Size = new Size(403, 21);
            this.cbNTFSEnc.TabIndex = 0;
            this.cbNTFSEnc.Text = "Store encrypted files securely on this PC (using NTFS EFS)";
            this.toolTip1.SetToolTip(this.cbNTFSEnc, "Use the in-built Windows encryption to locally encrypt\r\nfiles so that only the logged on user can access them.");
            this.cbNTFSEnc.UseVisualStyleBackColor = true;
            this.cbNTFSEnc.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // linkLabSDEncrypt
            // 
            this.linkLabSDEncrypt.AutoSize = true;
            this.linkLabSDEncrypt.Location = new Point(16, 434);
            this.linkLabSDEncrypt.Name = "linkLabSDEncrypt";
            this.linkLabSDEncrypt.Size = new Size(210, 17);
            this.linkLabSDEncrypt.TabIndex = 28;
            this.linkLabSDEncrypt.TabStop = true;
            this.linkLabSDEncrypt.Text = "Learn more about these options";
            this.linkLabSDEncrypt.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // EncryptionSettingsForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(529, 529);
            this.Controls.Add(this.linkLabSDEncrypt);
            this.Controls.Add(this.groupBoxEncSettings);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBoxEncPassword);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EncryptionSettings";
            this.Text = "Folder Encryption Settings";
            this.groupBoxEncPassword.ResumeLayout(false);
            this.groupBoxEncPassword.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBoxEncSettings.ResumeLayout(false);
            this.groupBoxEncSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
