/*
 * Shows a small dialog that offers a document's short link for opening, copying or posting to mail
 * and social services. The constructor fills the labels and keeps the file name and both links.
 * Each button handler builds a service URL from them, passes it to the owner form's
 * ShowURLinBrowser and closes the dialog. Facebook and LinkedIn receive the long link, and the
 * other targets receive the short one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public class ShareLinkForm : System.Windows.Forms.Form
    {

		private Form1 mainForm;
		private string shortUrl;
		private string longUrl;
		private string fileName;
		/// <summary>
		/// Put before the file name in the Facebook title, and after it in the Twitter status.
		/// </summary>
		private string sharePrefix = "Pelmetro share: ";


		public ShareLinkForm(Form1 owner, string shortLink, string longLink, string name)
		{
			// Must run first, because the labels assigned below are created here.
			InitializeComponent();
			mainForm = owner;
			this.labFileName.Text = name;
			this.fileName = name;
			this.shortUrl = shortLink;
			this.longUrl = longLink;
			this.linkShort.Text = shortLink;
			// Names of 20 characters or more keep the fixed title set in InitializeComponent; a
			// 25-character name, for example, leaves "Share Link to Google Doc ".
			if (name.Length < 20)
			{
				this.Text = "Share link to: " + name;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void linkShort_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.mainForm.ShowURLinBrowser(this.shortUrl);
			this.Close();
		}

		private void btnClipboard_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.Clipboard.SetText(this.shortUrl);
			this.Close();
		}

		private void btnGmail_Click(object sender, EventArgs e)
		{
			string text = "https://mail.google.com/mail/?view=cm&ui=2&cmid=0&fs=1&tearoff=1&body=I have shared:" + this.fileName + "+-+" + this.shortUrl + " with you on Google Docs using Pelmetro.";
			this.mainForm.ShowURLinBrowser(text);
			this.Close();
		}

		private void btnBuzz_Click(object sender, EventArgs e)
		{
			string text = "https://plusone.google.com/u/0/_/+1/confirm?&url=" + this.shortUrl + "&title=" + Uri.EscapeDataString(this.fileName);
			this.mainForm.ShowURLinBrowser(text);
			this.Close();
		}

		private void btnFacebook_Click(object sender, EventArgs e)
		{
			// The long link is escaped as the u parameter, and the title is the prefix followed by
			// the file name.
			string text = "http://www.facebook.com/share.php?u=" + Uri.EscapeDataString(this.longUrl) + "&t=" + Uri.EscapeDataString(this.sharePrefix + this.fileName);
			this.mainForm.ShowURLinBrowser(text);
			this.Close();
		}

		private void btnTwitter_Click(object sender, EventArgs e)
		{
			// The status reads name, prefix, then link. For example, "a.doc" gives
			// "a.doc%20Pelmetro%20share%3A%20" followed by the escaped short link.
			string text = "http://twitter.com/home?status=" + Uri.EscapeDataString(this.fileName + " " + this.sharePrefix) + Uri.EscapeDataString(this.shortUrl);
			this.mainForm.ShowURLinBrowser(text);
			this.Close();
		}

		private void btnLinkedIn_Click(object sender, EventArgs e)
		{
			// The button that raises this is created with Visible set to false, so this handler
			// runs only after the button is made visible.
			string text = "http://www.linkedin.com/shareArticle?mini=true" + "&url=" + Uri.EscapeDataString(this.longUrl);
			this.mainForm.ShowURLinBrowser(text);
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ShareLinkForm));
			this.bottomspacer = new System.Windows.Forms.Label();
			this.labFileName = new System.Windows.Forms.Label();
			this.labShortURL = new System.Windows.Forms.Label();
			this.linkShort = new System.Windows.Forms.LinkLabel();
			this.btnClipboard = new System.Windows.Forms.Button();
			this.btnFacebook = new System.Windows.Forms.Button();
			this.btnTwitter = new System.Windows.Forms.Button();
			this.btnBuzz = new System.Windows.Forms.Button();
			this.btnGmail = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.btnLinkedIn = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.bottomspacer.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.bottomspacer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.bottomspacer.Location = new System.Drawing.Point(-7, 156);
			this.bottomspacer.Name = "bottomspacer";
			this.bottomspacer.Size = new System.Drawing.Size(378, 1);
			this.bottomspacer.TabIndex = 1;
			this.bottomspacer.Text = "label1";
			this.labFileName.AutoSize = true;
			this.labFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labFileName.Location = new System.Drawing.Point(12, 9);
			this.labFileName.Name = "labFileName";
			this.labFileName.Size = new System.Drawing.Size(97, 17);
			this.labFileName.TabIndex = 2;
			this.labFileName.Text = "labFileName";
			this.labShortURL.AutoSize = true;
			this.labShortURL.Location = new System.Drawing.Point(12, 38);
			this.labShortURL.Name = "labShortURL";
			this.labShortURL.Size = new System.Drawing.Size(67, 17);
			this.labShortURL.TabIndex = 3;
			this.labShortURL.Text = "Short link";
			this.linkShort.AutoSize = true;
			this.linkShort.Location = new System.Drawing.Point(84, 38);
			this.linkShort.Name = "linkShort";
			this.linkShort.Size = new System.Drawing.Size(63, 17);
			this.linkShort.TabIndex = 4;
			this.linkShort.TabStop = true;
			this.linkShort.Text = "linkShort";
			this.linkShort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShort_LinkClicked);
			this.btnClipboard.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnClipboard.Image");
			this.btnClipboard.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClipboard.Location = new System.Drawing.Point(88, 58);
			this.btnClipboard.Name = "btnClipboard";
			this.btnClipboard.Size = new System.Drawing.Size(85, 37);
			this.btnClipboard.TabIndex = 5;
			this.btnClipboard.Text = "Copy";
			this.btnClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnClipboard.UseVisualStyleBackColor = true;
			this.btnClipboard.Click += new EventHandler(this.btnClipboard_Click);
			this.btnFacebook.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnFacebook.Image");
			this.btnFacebook.Location = new System.Drawing.Point(139, 102);
			this.btnFacebook.Name = "btnFacebook";
			this.btnFacebook.Size = new System.Drawing.Size(46, 37);
			this.btnFacebook.TabIndex = 6;
			this.btnFacebook.UseVisualStyleBackColor = true;
			this.btnFacebook.Click += new EventHandler(this.btnFacebook_Click);
			this.btnTwitter.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnTwitter.Image");
			this.btnTwitter.Location = new System.Drawing.Point(191, 102);
			this.btnTwitter.Name = "btnTwitter";
			this.btnTwitter.Size = new System.Drawing.Size(46, 37);
			this.btnTwitter.TabIndex = 7;
			this.btnTwitter.UseVisualStyleBackColor = true;
			this.btnTwitter.Click += new EventHandler(this.btnTwitter_Click);
			this.btnBuzz.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnBuzz.Image");
			this.btnBuzz.Location = new System.Drawing.Point(243, 102);
			this.btnBuzz.Name = "btnBuzz";
			this.btnBuzz.Size = new System.Drawing.Size(46, 37);
			this.btnBuzz.TabIndex = 8;
			this.btnBuzz.UseVisualStyleBackColor = true;
			this.btnBuzz.Click += new EventHandler(this.btnBuzz_Click);
			this.btnGmail.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnGmail.Image");
			this.btnGmail.Location = new System.Drawing.Point(87, 102);
			this.btnGmail.Name = "btnGmail";
			this.btnGmail.Size = new System.Drawing.Size(46, 37);
			this.btnGmail.TabIndex = 9;
			this.btnGmail.UseVisualStyleBackColor = true;
			this.btnGmail.Click += new EventHandler(this.btnGmail_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 165);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "&Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 112);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(46, 17);
			this.label1.TabIndex = 11;
			this.label1.Text = "Share";
			this.btnLinkedIn.Image = (System.Drawing.Image)componentResourceManager.GetObject("btnLinkedIn.Image");
			this.btnLinkedIn.Location = new System.Drawing.Point(295, 102);
			this.btnLinkedIn.Name = "btnLinkedIn";
			this.btnLinkedIn.Size = new System.Drawing.Size(46, 37);
			this.btnLinkedIn.TabIndex = 12;
			this.btnLinkedIn.UseVisualStyleBackColor = true;
			this.btnLinkedIn.Visible = false;
			this.btnLinkedIn.Click += new EventHandler(this.btnLinkedIn_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			base.ClientSize = new System.Drawing.Size(367, 202);
			base.Controls.Add(this.btnLinkedIn);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnGmail);
			base.Controls.Add(this.btnBuzz);
			base.Controls.Add(this.btnTwitter);
			base.Controls.Add(this.btnFacebook);
			base.Controls.Add(this.btnClipboard);
			base.Controls.Add(this.linkShort);
			base.Controls.Add(this.labShortURL);
			base.Controls.Add(this.labFileName);
			base.Controls.Add(this.bottomspacer);
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ShareLinkForm";
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Share Link to Google Doc ";
			base.TopMost = true;
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		private Label bottomspacer;

		private Label labFileName;

		private Label labShortURL;

		private LinkLabel linkShort;

		private Button btnClipboard;

		private Button btnFacebook;

		private Button btnTwitter;

		private Button btnBuzz;

		private Button btnGmail;

		private Button btnCancel;

		private Label label1;

		private Button btnLinkedIn;
	}
}
