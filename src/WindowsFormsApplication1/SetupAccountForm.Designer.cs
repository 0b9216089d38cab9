namespace WindowsFormsApplication1
{
    partial class SetupAccountForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupAccountForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.SetupAcctFormLabel = new System.Windows.Forms.Label();
            this.btnAcctNext = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSetupUsername = new System.Windows.Forms.TextBox();
            this.checkBoxPremiumAcct = new System.Windows.Forms.CheckBox();
            this.linkGmailSignup = new System.Windows.Forms.LinkLabel();
            this.maskedTbPassWd = new System.Windows.Forms.MaskedTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbTermsOfServiceAgree = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.linkLabelAccountProtection = new System.Windows.Forms.LinkLabel();
            this.btnAcctCancel = new System.Windows.Forms.Button();
            this.btnSetupProxy = new System.Windows.Forms.Button();
            this.labCanChangeLater = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labAppSpecificPassword = new System.Windows.Forms.LinkLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.SetupAcctFormLabel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 90);
            this.panel1.TabIndex = 0;
            // 
            // SetupAcctFormLabel
            // 
            this.SetupAcctFormLabel.AutoSize = true;
            this.SetupAcctFormLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SetupAcctFormLabel.Location = new System.Drawing.Point(31, 32);
            this.SetupAcctFormLabel.Margin = new System.Windows.Forms.Padding(0);
            this.SetupAcctFormLabel.Name = "SetupAcctFormLabel";
            this.SetupAcctFormLabel.Size = new System.Drawing.Size(281, 25);
            this.SetupAcctFormLabel.TabIndex = 1;
            this.SetupAcctFormLabel.Text = "Link to your Google account";
            // 
            // btnAcctNext
            // 
            this.btnAcctNext.Location = new System.Drawing.Point(562, 478);
            this.btnAcctNext.Name = "btnAcctNext";
            this.btnAcctNext.Size = new System.Drawing.Size(85, 28);
            this.btnAcctNext.TabIndex = 5;
            this.btnAcctNext.Text = "&Next";
            this.btnAcctNext.UseVisualStyleBackColor = true;
            this.btnAcctNext.Click += new System.EventHandler(this.btnAcctNext_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(50, 172);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Google username";
            // 
            // tbSetupUsername
            // 
            this.tbSetupUsername.Location = new System.Drawing.Point(192, 169);
            this.tbSetupUsername.Name = "tbSetupUsername";
            this.tbSetupUsername.Size = new System.Drawing.Size(318, 22);
            this.tbSetupUsername.TabIndex = 0;
            this.tbSetupUsername.Leave += new System.EventHandler(this.tbSetupUsername_Leave);
            // 
            // checkBoxPremiumAcct
            // 
            this.checkBoxPremiumAcct.AutoSize = true;
            this.checkBoxPremiumAcct.Location = new System.Drawing.Point(514, 315);
            this.checkBoxPremiumAcct.Name = "checkBoxPremiumAcct";
            this.checkBoxPremiumAcct.Size = new System.Drawing.Size(410, 21);
            this.checkBoxPremiumAcct.TabIndex = 4;
            this.checkBoxPremiumAcct.Text = "This is a Google Premium (business or educational) account";
            this.checkBoxPremiumAcct.UseVisualStyleBackColor = true;
            this.checkBoxPremiumAcct.Visible = false;
            this.checkBoxPremiumAcct.CheckedChanged += new System.EventHandler(this.checkBoxPremiumAcct_CheckedChanged);
            // 
            // linkGmailSignup
            // 
            this.linkGmailSignup.AutoSize = true;
            this.linkGmailSignup.LinkArea = new System.Windows.Forms.LinkArea(44, 21);
            this.linkGmailSignup.Location = new System.Drawing.Point(33, 413);
            this.linkGmailSignup.Name = "linkGmailSignup";
            this.linkGmailSignup.Size = new System.Drawing.Size(430, 20);
            this.linkGmailSignup.TabIndex = 5;
            this.linkGmailSignup.TabStop = true;
            this.linkGmailSignup.Text = "If you don\'t have a Google (gmail) account, click here to sign up for free.";
            this.linkGmailSignup.UseCompatibleTextRendering = true;
            this.linkGmailSignup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkGmailSignup_LinkClicked);
            // 
            // maskedTbPassWd
            // 
            this.maskedTbPassWd.Location = new System.Drawing.Point(192, 198);
            this.maskedTbPassWd.Name = "maskedTbPassWd";
            this.maskedTbPassWd.PasswordChar = '*';
            this.maskedTbPassWd.Size = new System.Drawing.Size(139, 22);
            this.maskedTbPassWd.TabIndex = 1;
            this.maskedTbPassWd.UseSystemPasswordChar = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(50, 200);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "Google password";
            // 
            // cbTermsOfServiceAgree
            // 
            this.cbTermsOfServiceAgree.AutoSize = true;
            this.cbTermsOfServiceAgree.Location = new System.Drawing.Point(192, 277);
            this.cbTermsOfServiceAgree.Name = "cbTermsOfServiceAgree";
            this.cbTermsOfServiceAgree.Size = new System.Drawing.Size(18, 17);
            this.cbTermsOfServiceAgree.TabIndex = 3;
            this.cbTermsOfServiceAgree.UseVisualStyleBackColor = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(15, 32);
            this.linkLabel1.Location = new System.Drawing.Point(214, 275);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(181, 20);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "I agree to the terms of service";
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // linkLabelAccountProtection
            // 
            this.linkLabelAccountProtection.AutoSize = true;
            this.linkLabelAccountProtection.Location = new System.Drawing.Point(189, 244);
            this.linkLabelAccountProtection.Name = "linkLabelAccountProtection";
            this.linkLabelAccountProtection.Size = new System.Drawing.Size(271, 17);
            this.linkLabelAccountProtection.TabIndex = 2;
            this.linkLabelAccountProtection.TabStop = true;
            this.linkLabelAccountProtection.Text = "How is my account information protected?";
            this.linkLabelAccountProtection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAccountProtection_LinkClicked);
            // 
            // btnAcctCancel
            // 
            this.btnAcctCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAcctCancel.Location = new System.Drawing.Point(473, 478);
            this.btnAcctCancel.Name = "btnAcctCancel";
            this.btnAcctCancel.Size = new System.Drawing.Size(83, 28);
            this.btnAcctCancel.TabIndex = 6;
            this.btnAcctCancel.Text = "&Cancel";
            this.btnAcctCancel.UseVisualStyleBackColor = true;
            this.btnAcctCancel.Click += new System.EventHandler(this.btnAcctCancel_Click);
            // 
            // btnSetupProxy
            // 
            this.btnSetupProxy.Location = new System.Drawing.Point(36, 478);
            this.btnSetupProxy.Name = "btnSetupProxy";
            this.btnSetupProxy.Size = new System.Drawing.Size(75, 27);
            this.btnSetupProxy.TabIndex = 7;
            this.btnSetupProxy.Text = "&Proxy";
            this.btnSetupProxy.UseVisualStyleBackColor = true;
            this.btnSetupProxy.Click += new System.EventHandler(this.btnSetupProxy_Click);
            // 
            // labCanChangeLater
            // 
            this.labCanChangeLater.AutoSize = true;
            this.labCanChangeLater.Location = new System.Drawing.Point(33, 392);
            this.labCanChangeLater.Name = "labCanChangeLater";
            this.labCanChangeLater.Size = new System.Drawing.Size(268, 17);
            this.labCanChangeLater.TabIndex = 14;
            this.labCanChangeLater.Text = "You can change any settings after install.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 138);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(436, 17);
            this.label3.TabIndex = 15;
            this.label3.Text = "Please enter your account details and agree to the terms of service.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(189, 227);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(321, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "Your account information is kept safe and private.";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Location = new System.Drawing.Point(0, 462);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(669, 2);
            this.label5.TabIndex = 17;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Location = new System.Drawing.Point(0, 90);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(669, 2);
            this.label6.TabIndex = 18;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(33, 112);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(444, 17);
            this.label7.TabIndex = 19;
            this.label7.Text = "To connect to Google, Pelmetro needs to know your account details.";
            // 
            // labAppSpecificPassword
            // 
            this.labAppSpecificPassword.AutoSize = true;
            this.labAppSpecificPassword.LinkArea = new System.Windows.Forms.LinkArea(42, 31);
            this.labAppSpecificPassword.Location = new System.Drawing.Point(33, 433);
            this.labAppSpecificPassword.Name = "labAppSpecificPassword";
            this.labAppSpecificPassword.Size = new System.Drawing.Size(438, 20);
            this.labAppSpecificPassword.TabIndex = 20;
            this.labAppSpecificPassword.TabStop = true;
            this.labAppSpecificPassword.Text = "If you don\'t want to enter your password, get Pelmetro only Authorization";
            this.labAppSpecificPassword.UseCompatibleTextRendering = true;
            this.labAppSpecificPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labAppSpecificPassword_LinkClicked);
            // 
            // SetupAccountForm
            // 
            this.AcceptButton = this.btnAcctNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAcctCancel;
            this.ClientSize = new System.Drawing.Size(661, 518);
            this.Controls.Add(this.labAppSpecificPassword);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labCanChangeLater);
            this.Controls.Add(this.btnSetupProxy);
            this.Controls.Add(this.btnAcctCancel);
            this.Controls.Add(this.linkLabelAccountProtection);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.cbTermsOfServiceAgree);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.maskedTbPassWd);
            this.Controls.Add(this.linkGmailSignup);
            this.Controls.Add(this.checkBoxPremiumAcct);
            this.Controls.Add(this.tbSetupUsername);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAcctNext);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupAccountForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelmetro Setup";
            this.Shown += new System.EventHandler(this.SetupAccountForm_Shown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SetupAccountForm_KeyPress);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupAccountForm_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label SetupAcctFormLabel;
        private System.Windows.Forms.Button btnAcctNext;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSetupUsername;
        private System.Windows.Forms.CheckBox checkBoxPremiumAcct;
        private System.Windows.Forms.LinkLabel linkGmailSignup;
        private System.Windows.Forms.MaskedTextBox maskedTbPassWd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox cbTermsOfServiceAgree;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.LinkLabel linkLabelAccountProtection;
        private System.Windows.Forms.Button btnAcctCancel;
        private System.Windows.Forms.Button btnSetupProxy;
        private System.Windows.Forms.Label labCanChangeLater;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.LinkLabel labAppSpecificPassword;
    }
}
