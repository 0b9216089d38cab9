/*
 * Dialog for a manual OAuth sign-in: it shows AuthUrl in a read-only box, can copy it to the
 * clipboard, and collects the access code the user pastes back. The caller sets AuthUrl before the
 * form loads, because Load copies it into the box. Once the form closes, the caller reads
 * AccessCode.
 */
using System;
using System.Windows.Forms;

namespace DriveSync
{
    public class ManualOAuthForm : Form
    {
        private MainForm mainForm;
        /// <summary>
        /// Set this before the form is shown; Copy link reads this field rather than the text box.
        /// </summary>
        public string AuthUrl;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Label label1;
        private GroupBox groupBox1;
        private Button btnCopyLink;
        private TextBox textBoxLink;
        private Label label2;
        private GroupBox groupBox2;
        private TextBox textBoxAccessCode;
        private Button btnLogIN;
        private Label label3;

        /// <summary>
        /// Stays empty after Cancel.
        /// </summary>
        public string AccessCode = "";

        public ManualOAuthForm(MainForm mainForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.mainForm = mainForm;
            AccessCode = "";
            textBoxLink.Select(0, textBoxLink.Text.Length);
        }

        private void ManualOAuthForm_Load(object sender, System.EventArgs e)
        {
            textBoxLink.Text = AuthUrl;
            // Puts the caret at the start with nothing selected.
            textBoxLink.Select(0, 0);
            this.BringToFront();
            this.SetTopLevel(true);
            Activate();
        }

        private void btnCopyLink_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Clipboard.SetText(AuthUrl);
        }

        private void btnLogIN_Click(object sender, System.EventArgs e)
        {
            // Stored untrimmed and unchecked, so Log In with an empty box gives the same result as
            // Cancel.
            AccessCode = textBoxAccessCode.Text;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            AccessCode = "";
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualOAuthForm));
            btnCancel = new Button();
            label1 = new Label();
            groupBox1 = new GroupBox();
            btnCopyLink = new Button();
            textBoxLink = new TextBox();
            label2 = new Label();
            groupBox2 = new GroupBox();
            textBoxAccessCode = new TextBox();
            btnLogIN = new Button();
            label3 = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Location = new System.Drawing.Point(832, 736);
            btnCancel.Margin = new Padding(5, 5, 5, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(256, 59);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "C&ancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(41, 34);
            label1.Margin = new Padding(5, 0, 5, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(1134, 119);
            label1.TabIndex = 1;
            label1.Text = "Pelmetro will open a web page. This will show a Google page where you can give Pelmetro permission to sync your Google Drive.";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(btnCopyLink);
            groupBox1.Controls.Add(textBoxLink);
            groupBox1.Controls.Add(label2);
            groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            groupBox1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            groupBox1.Location = new System.Drawing.Point(41, 158);
            groupBox1.Margin = new Padding(5, 5, 5, 5);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(5, 5, 5, 5);
            groupBox1.Size = new System.Drawing.Size(1134, 246);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Step 1 - Should be automatic";
            // 
            // btnCopyLink
            // 
            btnCopyLink.ForeColor = System.Drawing.SystemColors.ControlText;
            btnCopyLink.Location = new System.Drawing.Point(791, 150);
            btnCopyLink.Margin = new Padding(5, 5, 5, 5);
            btnCopyLink.Name = "btnCopyLink";
            btnCopyLink.Size = new System.Drawing.Size(256, 59);
            btnCopyLink.TabIndex = 2;
            btnCopyLink.Text = "&Copy link";
            btnCopyLink.UseVisualStyleBackColor = true;
            btnCopyLink.Click += new EventHandler(btnCopyLink_Click);
            // 
            // textBoxLink
            // 
            textBoxLink.Location = new System.Drawing.Point(27, 160);
            textBoxLink.Margin = new Padding(5, 5, 5, 5);
            textBoxLink.Name = "textBoxLink";
            textBoxLink.ReadOnly = true;
            textBoxLink.Size = new System.Drawing.Size(742, 38);
            textBoxLink.TabIndex = 1;
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(12, 40);
            label2.Margin = new Padding(5, 0, 5, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(1035, 105);
            label2.TabIndex = 0;
            label2.Text = "If a web page has not opened automatically, then copy the link below and paste it into your browser to login to your Google Drive account.";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(textBoxAccessCode);
            groupBox2.Controls.Add(btnLogIN);
            groupBox2.Controls.Add(label3);
            groupBox2.Location = new System.Drawing.Point(34, 445);
            groupBox2.Margin = new Padding(5, 5, 5, 5);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(5, 5, 5, 5);
            groupBox2.Size = new System.Drawing.Size(1141, 246);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Step 2";
            // 
            // textBoxAccessCode
            // 
            textBoxAccessCode.Location = new System.Drawing.Point(41, 161);
            textBoxAccessCode.Margin = new Padding(5, 5, 5, 5);
            textBoxAccessCode.Name = "textBoxAccessCode";
            textBoxAccessCode.Size = new System.Drawing.Size(735, 38);
            textBoxAccessCode.TabIndex = 2;
            // 
            // btnLogIN
            // 
            btnLogIN.Location = new System.Drawing.Point(798, 152);
            btnLogIN.Margin = new Padding(5, 5, 5, 5);
            btnLogIN.Name = "btnLogIN";
            btnLogIN.Size = new System.Drawing.Size(256, 59);
            btnLogIN.TabIndex = 1;
            btnLogIN.Text = "&Log In";
            btnLogIN.UseVisualStyleBackColor = true;
            btnLogIN.Click += new EventHandler(btnLogIN_Click);
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point(27, 56);
            label3.Margin = new Padding(5, 0, 5, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(1028, 91);
            label3.TabIndex = 0;
            label3.Text = "After logging in with your browser, copy the code you received and paste it below. Then click Log In.";
            // 
            // ManualOAuthForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1207, 814);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(label1);
            Controls.Add(btnCancel);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(5, 5, 5, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ManualOAuthForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Give Pelmetro Google Drive Access";
            Load += new EventHandler(ManualOAuthForm_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
