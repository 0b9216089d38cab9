namespace WindowsFormsApplication1
{
	partial class SharingTypeForm
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label bottomspacer;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labQuickShareText;
		private System.Windows.Forms.Label labFilename;
		private System.Windows.Forms.GroupBox groupBoxPermissions;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.RadioButton rcCanView;
		private System.Windows.Forms.Button btnShareNow;
		private System.Windows.Forms.GroupBox groupBoxAdvancedShare;
		private System.Windows.Forms.Label labAdvShare;
		private System.Windows.Forms.Button btnAdvShare;
		private System.Windows.Forms.Button btnShareHelp;
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SharingTypeForm));
			this.bottomspacer = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnShareNow = new System.Windows.Forms.Button();
			this.groupBoxPermissions = new System.Windows.Forms.GroupBox();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.rcCanView = new System.Windows.Forms.RadioButton();
			this.labQuickShareText = new System.Windows.Forms.Label();
			this.labFilename = new System.Windows.Forms.Label();
			this.groupBoxAdvancedShare = new System.Windows.Forms.GroupBox();
			this.btnAdvShare = new System.Windows.Forms.Button();
			this.labAdvShare = new System.Windows.Forms.Label();
			this.btnShareHelp = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBoxPermissions.SuspendLayout();
			this.groupBoxAdvancedShare.SuspendLayout();
			this.SuspendLayout();
			// 
			// bottomspacer
			// 
			this.bottomspacer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.bottomspacer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.bottomspacer.Location = new System.Drawing.Point(-1, 364);
			this.bottomspacer.Name = "bottomspacer";
			this.bottomspacer.Size = new System.Drawing.Size(398, 1);
			this.bottomspacer.TabIndex = 0;
			this.bottomspacer.Text = "label1";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(41, 375);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(102, 28);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBox1.Controls.Add(this.btnShareNow);
			this.groupBox1.Controls.Add(this.groupBoxPermissions);
			this.groupBox1.Controls.Add(this.labQuickShareText);
			this.groupBox1.Location = new System.Drawing.Point(12, 42);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(368, 141);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Quick Share";
			// 
			// btnShareNow
			// 
			this.btnShareNow.Location = new System.Drawing.Point(260, 107);
			this.btnShareNow.Name = "btnShareNow";
			this.btnShareNow.Size = new System.Drawing.Size(102, 28);
			this.btnShareNow.TabIndex = 2;
			this.btnShareNow.Text = "Share Now";
			this.btnShareNow.UseVisualStyleBackColor = true;
			this.btnShareNow.Click += new System.EventHandler(this.btnShareNow_Click);
			// 
			// groupBoxPermissions
			// 
			this.groupBoxPermissions.Controls.Add(this.radioButton2);
			this.groupBoxPermissions.Controls.Add(this.rcCanView);
			this.groupBoxPermissions.Location = new System.Drawing.Point(10, 58);
			this.groupBoxPermissions.Name = "groupBoxPermissions";
			this.groupBoxPermissions.Size = new System.Drawing.Size(229, 73);
			this.groupBoxPermissions.TabIndex = 1;
			this.groupBoxPermissions.TabStop = false;
			this.groupBoxPermissions.Text = "Sharing Permissions";
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Location = new System.Drawing.Point(8, 47);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(182, 21);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "others can edit and view";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// rcCanView
			// 
			this.rcCanView.AutoSize = true;
			this.rcCanView.Location = new System.Drawing.Point(8, 23);
			this.rcCanView.Name = "rcCanView";
			this.rcCanView.Size = new System.Drawing.Size(157, 21);
			this.rcCanView.TabIndex = 0;
			this.rcCanView.TabStop = true;
			this.rcCanView.Text = "others can only view";
			this.rcCanView.UseVisualStyleBackColor = true;
			this.rcCanView.CheckedChanged += new System.EventHandler(this.rcCanView_CheckedChanged);
			// 
			// labQuickShareText
			// 
			this.labQuickShareText.Location = new System.Drawing.Point(7, 25);
			this.labQuickShareText.Name = "labQuickShareText";
			this.labQuickShareText.Size = new System.Drawing.Size(336, 40);
			this.labQuickShareText.TabIndex = 0;
			this.labQuickShareText.Text = "Share to everyone on your domain with the link";
			// 
			// labFilename
			// 
			this.labFilename.AutoSize = true;
			this.labFilename.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labFilename.Location = new System.Drawing.Point(12, 9);
			this.labFilename.Name = "labFilename";
			this.labFilename.Size = new System.Drawing.Size(73, 17);
			this.labFilename.TabIndex = 3;
			this.labFilename.Text = "Filename";
			// 
			// groupBoxAdvancedShare
			// 
			this.groupBoxAdvancedShare.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupBoxAdvancedShare.Controls.Add(this.btnAdvShare);
			this.groupBoxAdvancedShare.Controls.Add(this.labAdvShare);
			this.groupBoxAdvancedShare.Location = new System.Drawing.Point(13, 202);
			this.groupBoxAdvancedShare.Name = "groupBoxAdvancedShare";
			this.groupBoxAdvancedShare.Size = new System.Drawing.Size(367, 98);
			this.groupBoxAdvancedShare.TabIndex = 4;
			this.groupBoxAdvancedShare.TabStop = false;
			this.groupBoxAdvancedShare.Text = "Advanced Sharing";
			// 
			// btnAdvShare
			// 
			this.btnAdvShare.Location = new System.Drawing.Point(259, 57);
			this.btnAdvShare.Name = "btnAdvShare";
			this.btnAdvShare.Size = new System.Drawing.Size(102, 28);
			this.btnAdvShare.TabIndex = 1;
			this.btnAdvShare.Text = "Advanced";
			this.btnAdvShare.UseVisualStyleBackColor = true;
			this.btnAdvShare.Click += new System.EventHandler(this.btnAdvShare_Click);
			// 
			// labAdvShare
			// 
			this.labAdvShare.Location = new System.Drawing.Point(7, 22);
			this.labAdvShare.Name = "labAdvShare";
			this.labAdvShare.Size = new System.Drawing.Size(335, 63);
			this.labAdvShare.TabIndex = 0;
			this.labAdvShare.Text = "Change current setting, or specify users, groups, domains and permissions.";
			// 
			// btnShareHelp
			// 
			this.btnShareHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnShareHelp.Location = new System.Drawing.Point(149, 375);
			this.btnShareHelp.Name = "btnShareHelp";
			this.btnShareHelp.Size = new System.Drawing.Size(102, 28);
			this.btnShareHelp.TabIndex = 5;
			this.btnShareHelp.Text = "Help";
			this.btnShareHelp.UseVisualStyleBackColor = true;
			this.btnShareHelp.Click += new System.EventHandler(this.btnShareHelp_Click);
			// 
			// SharingTypeForm
			// 
			this.AcceptButton = this.btnShareNow;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 415);
			this.Controls.Add(this.btnShareHelp);
			this.Controls.Add(this.groupBoxAdvancedShare);
			this.Controls.Add(this.labFilename);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.bottomspacer);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SharingTypeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "How do you want to share this item?";
			this.TopMost = true;
			this.Shown += new System.EventHandler(this.SharingTypeForm_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBoxPermissions.ResumeLayout(false);
			this.groupBoxPermissions.PerformLayout();
			this.groupBoxAdvancedShare.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
