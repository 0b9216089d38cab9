/*
 * A dialog shows an authorization link, lets the user copy it to the clipboard, and collects the
 * code they paste back. The caller sets AccessLink before the form loads, shows it, then reads
 * AccessCode after it closes. Both buttons close the form, but only Log In fills AccessCode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public class ManualOAuthForm : Form
    {
        private Form1 m_set;

        /// <summary>
        /// Must be assigned before the form loads, because the Load handler copies it into the link
        /// box.
        /// </summary>
        public string AccessLink;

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
        /// Stays empty on Cancel, so the caller reads an empty string as no code entered.
        /// </summary>
        public string AccessCode = "";

        public ManualOAuthForm(Form1 set)
        {
            this.InitializeComponent();
            this.m_set = set;
            this.AccessCode = "";
            this.textBoxLink.Select(0, this.textBoxLink.Text.Length);
        }

        private void ManualOAuthForm_Load(object sender, EventArgs e)
        {
            this.textBoxLink.Text = this.AccessLink;
            // Clears the selection so the link does not appear highlighted when the dialog opens.
            this.textBoxLink.Select(0, 0);
            // These calls bring the dialog forward and give it focus when it is first shown.
            this.BringToFront();
            base.SetTopLevel(true);
            Activate();
        }

        private void btnCopyLink_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws if the link is null or empty.
            System.Windows.Forms.Clipboard.SetText(this.AccessLink);
        }

        private void btnLogIN_Click(object sender, EventArgs e)
        {
            // The text is taken exactly as typed, with no trimming; an empty box reads the same as
            // Cancel.
            this.AccessCode = this.textBoxAccessCode.Text;
            // No DialogResult is set, so a modal caller gets Cancel from either button and must
            // test AccessCode instead.
            base.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.AccessCode = "";
            base.Close();
        }

        /// <summary>
        /// The components container is disposed only on an explicit Dispose, not from the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode.Font rescales these pixel sizes against the 16x31 base font dimensions.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualOAuthForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnCopyLink = new System.Windows.Forms.Button();
			this.textBoxLink = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.textBoxAccessCode = new System.Windows.Forms.TextBox();
			this.btnLogIN = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.Location = new System.Drawing.Point(832, 736);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(256, 59);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "C&ancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.label1.Location = new System.Drawing.Point(41, 34);
			this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(1134, 119);
			this.label1.TabIndex = 1;
			this.label1.Text = "Pelmetro will open a web page. This will show a Google page where you can give Pelmetro permission to sync your Google Drive.";
			this.groupBox1.Controls.Add(this.btnCopyLink);
			this.groupBox1.Controls.Add(this.textBoxLink);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.groupBox1.ForeColor = SystemColors.ControlDarkDark;
			this.groupBox1.Location = new System.Drawing.Point(41, 158);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.groupBox1.Size = new System.Drawing.Size(1134, 246);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Step 1 - Should be automatic";
			this.btnCopyLink.ForeColor = SystemColors.ControlText;
			this.btnCopyLink.Location = new System.Drawing.Point(791, 150);
			this.btnCopyLink.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.btnCopyLink.Name = "btnCopyLink";
			this.btnCopyLink.Size = new System.Drawing.Size(256, 59);
			this.btnCopyLink.TabIndex = 2;
			this.btnCopyLink.Text = "&Copy link";
			this.btnCopyLink.UseVisualStyleBackColor = true;
			this.btnCopyLink.Click += new System.EventHandler(this.btnCopyLink_Click);
			this.textBoxLink.Location = new System.Drawing.Point(27, 160);
			this.textBoxLink.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.textBoxLink.Name = "textBoxLink";
			this.textBoxLink.ReadOnly = true;
			this.textBoxLink.Size = new System.Drawing.Size(742, 38);
			this.textBoxLink.TabIndex = 1;
			this.label2.Location = new System.Drawing.Point(12, 40);
			this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(1035, 105);
			this.label2.TabIndex = 0;
			this.label2.Text = "If a web page has not opened automatically, then copy the link below and paste it into your browser to login to your Google Drive account.";
			this.groupBox2.Controls.Add(this.textBoxAccessCode);
			this.groupBox2.Controls.Add(this.btnLogIN);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Location = new System.Drawing.Point(34, 445);
			this.groupBox2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.groupBox2.Size = new System.Drawing.Size(1141, 246);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Step 2";
			this.textBoxAccessCode.Location = new System.Drawing.Point(41, 161);
			this.textBoxAccessCode.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.textBoxAccessCode.Name = "textBoxAccessCode";
			this.textBoxAccessCode.Size = new System.Drawing.Size(735, 38);
			this.textBoxAccessCode.TabIndex = 2;
			this.btnLogIN.Location = new System.Drawing.Point(798, 152);
			this.btnLogIN.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			this.btnLogIN.Name = "btnLogIN";
			this.btnLogIN.Size = new System.Drawing.Size(256, 59);
			this.btnLogIN.TabIndex = 1;
			this.btnLogIN.Text = "&Log In";
			this.btnLogIN.UseVisualStyleBackColor = true;
			this.btnLogIN.Click += new System.EventHandler(this.btnLogIN_Click);
			this.label3.Location = new System.Drawing.Point(27, 56);
			this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(1028, 91);
			this.label3.TabIndex = 0;
			this.label3.Text = "After logging in with your browser, copy the code you received and paste it below. Then click Log In.";
			base.AutoScaleDimensions = new System.Drawing.SizeF(16f, 31f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(1207, 814);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.btnCancel);
			base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			base.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ManualOAuthForm";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Give Pelmetro Google Drive Access";
			base.Load += new System.EventHandler(this.ManualOAuthForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
