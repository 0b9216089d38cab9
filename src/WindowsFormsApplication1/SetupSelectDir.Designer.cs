using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
	partial class SetupSelectDir
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupSelectDir));
            this.btnVerifyCancel = new System.Windows.Forms.Button();
            this.btnVerifyNext = new System.Windows.Forms.Button();
            this.DirSetupTitle = new System.Windows.Forms.Label();
            this.verifyacctPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnChangeDir = new System.Windows.Forms.Button();
            this.tbCurrentDataDir = new System.Windows.Forms.TextBox();
            this.fbGetSetupDataDir = new System.Windows.Forms.FolderBrowserDialog();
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
            this.label4 = new System.Windows.Forms.Label();
            this.cbShowSettingsAfterSetup = new System.Windows.Forms.CheckBox();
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
            this.btnVerifyCancel.Location = new System.Drawing.Point(459, 477);
            this.btnVerifyCancel.Name = "btnVerifyCancel";
            this.btnVerifyCancel.Size = new System.Drawing.Size(83, 29);
            this.btnVerifyCancel.TabIndex = 4;
            this.btnVerifyCancel.Text = "&Back";
            this.btnVerifyCancel.UseVisualStyleBackColor = true;
            this.btnVerifyCancel.Visible = false;
            this.btnVerifyCancel.Click += new System.EventHandler(this.btnVerifyCancel_Click);
            // 
            // btnVerifyNext
            // 
            this.btnVerifyNext.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnVerifyNext.Location = new System.Drawing.Point(548, 477);
            this.btnVerifyNext.Name = "btnVerifyNext";
            this.btnVerifyNext.Size = new System.Drawing.Size(83, 29);
            this.btnVerifyNext.TabIndex = 3;
            this.btnVerifyNext.Text = "&Next";
            this.btnVerifyNext.UseVisualStyleBackColor = true;
            this.btnVerifyNext.Click += new System.EventHandler(this.btnVerifyNext_Click);
            // 
            // DirSetupTitle
            // 
            this.DirSetupTitle.AutoSize = true;
            this.DirSetupTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DirSetupTitle.Location = new System.Drawing.Point(31, 32);
            this.DirSetupTitle.Name = "DirSetupTitle";
            this.DirSetupTitle.Size = new System.Drawing.Size(209, 25);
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
            this.verifyacctPanel.Size = new System.Drawing.Size(661, 89);
            this.verifyacctPanel.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 114);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(482, 17);
            this.label1.TabIndex = 13;
            this.label1.Text = "Select the folder you want to sync to Google and across multiple computers";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnChangeDir);
            this.groupBox1.Controls.Add(this.tbCurrentDataDir);
            this.groupBox1.Location = new System.Drawing.Point(36, 143);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 92);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Pelmetro folder location";
            // 
            // btnChangeDir
            // 
            this.btnChangeDir.Location = new System.Drawing.Point(502, 53);
            this.btnChangeDir.Name = "btnChangeDir";
            this.btnChangeDir.Size = new System.Drawing.Size(83, 27);
            this.btnChangeDir.TabIndex = 0;
            this.btnChangeDir.Text = "Change";
            this.btnChangeDir.UseVisualStyleBackColor = true;
            this.btnChangeDir.Click += new System.EventHandler(this.btnChangeDir_Click);
            // 
            // tbCurrentDataDir
            // 
            this.tbCurrentDataDir.Location = new System.Drawing.Point(9, 25);
            this.tbCurrentDataDir.Name = "tbCurrentDataDir";
            this.tbCurrentDataDir.ReadOnly = true;
            this.tbCurrentDataDir.Size = new System.Drawing.Size(576, 22);
            this.tbCurrentDataDir.TabIndex = 0;
            // 
            // fbGetSetupDataDir
            // 
            this.fbGetSetupDataDir.Description = "Select the folder that you would like to sync to Google and across multiple compu" +
    "ters.";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButtonOnlyGoogle);
            this.groupBox2.Controls.Add(this.radioButtonAllFiles);
            this.groupBox2.Location = new System.Drawing.Point(652, 386);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(579, 74);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select file types to sync";
            this.groupBox2.Visible = false;
            // 
            // radioButtonOnlyGoogle
            // 
            this.radioButtonOnlyGoogle.AutoSize = true;
            this.radioButtonOnlyGoogle.Location = new System.Drawing.Point(6, 48);
            this.radioButtonOnlyGoogle.Name = "radioButtonOnlyGoogle";
            this.radioButtonOnlyGoogle.Size = new System.Drawing.Size(434, 21);
            this.radioButtonOnlyGoogle.TabIndex = 1;
            this.radioButtonOnlyGoogle.Text = "Only sync file types and sizes that can be edited in Google Docs";
            this.radioButtonOnlyGoogle.UseVisualStyleBackColor = true;
            this.radioButtonOnlyGoogle.CheckedChanged += new System.EventHandler(this.radioButtonOnlyGoogle_CheckedChanged);
            // 
            // radioButtonAllFiles
            // 
            this.radioButtonAllFiles.AutoSize = true;
            this.radioButtonAllFiles.Checked = true;
            this.radioButtonAllFiles.Location = new System.Drawing.Point(6, 24);
            this.radioButtonAllFiles.Name = "radioButtonAllFiles";
            this.radioButtonAllFiles.Size = new System.Drawing.Size(195, 21);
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
            this.groupBox3.Location = new System.Drawing.Point(6, 80);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(579, 71);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Windows integration - file association";
            // 
            // cbDefaultPdfViewer
            // 
            this.cbDefaultPdfViewer.AutoSize = true;
            this.cbDefaultPdfViewer.Location = new System.Drawing.Point(9, 44);
            this.cbDefaultPdfViewer.Name = "cbDefaultPdfViewer";
            this.cbDefaultPdfViewer.Size = new System.Drawing.Size(287, 21);
            this.cbDefaultPdfViewer.TabIndex = 1;
            this.cbDefaultPdfViewer.Text = "Make Google Docs my default pdf viewer";
            this.cbDefaultPdfViewer.UseVisualStyleBackColor = true;
            this.cbDefaultPdfViewer.CheckedChanged += new System.EventHandler(this.cbDefaultPdfViewer_CheckedChanged);
            // 
            // cbDefaultOfficeSuite
            // 
            this.cbDefaultOfficeSuite.AutoSize = true;
            this.cbDefaultOfficeSuite.Location = new System.Drawing.Point(9, 22);
            this.cbDefaultOfficeSuite.Name = "cbDefaultOfficeSuite";
            this.cbDefaultOfficeSuite.Size = new System.Drawing.Size(516, 21);
            this.cbDefaultOfficeSuite.TabIndex = 0;
            this.cbDefaultOfficeSuite.Text = "Make Google Docs my default office suite (associate with .doc .xls .ppt .odt...)";
            this.cbDefaultOfficeSuite.UseVisualStyleBackColor = true;
            this.cbDefaultOfficeSuite.CheckedChanged += new System.EventHandler(this.cbDefaultOfficeSuite_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(0, 90);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(669, 2);
            this.label3.TabIndex = 17;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(0, 463);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(669, 2);
            this.label2.TabIndex = 18;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbConvertOfficeToGoogle);
            this.groupBox4.Location = new System.Drawing.Point(6, 21);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(579, 53);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Document conversion";
            // 
            // cbConvertOfficeToGoogle
            // 
            this.cbConvertOfficeToGoogle.AutoSize = true;
            this.cbConvertOfficeToGoogle.Location = new System.Drawing.Point(9, 21);
            this.cbConvertOfficeToGoogle.Name = "cbConvertOfficeToGoogle";
            this.cbConvertOfficeToGoogle.Size = new System.Drawing.Size(366, 21);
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
            this.groupBox5.Location = new System.Drawing.Point(36, 243);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(594, 199);
            this.groupBox5.TabIndex = 21;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Advanced";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(649, 352);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(522, 17);
            this.label4.TabIndex = 22;
            this.label4.Text = "For even more settings, right click on the Pelmetro taskbar icon, after installat" +
    "ion.";
            this.label4.Visible = false;
            // 
            // cbShowSettingsAfterSetup
            // 
            this.cbShowSettingsAfterSetup.AutoSize = true;
            this.cbShowSettingsAfterSetup.Location = new System.Drawing.Point(15, 164);
            this.cbShowSettingsAfterSetup.Name = "cbShowSettingsAfterSetup";
            this.cbShowSettingsAfterSetup.Size = new System.Drawing.Size(324, 21);
            this.cbShowSettingsAfterSetup.TabIndex = 21;
            this.cbShowSettingsAfterSetup.Text = "Show more advanced settings before first sync";
            this.cbShowSettingsAfterSetup.UseVisualStyleBackColor = true;
            this.cbShowSettingsAfterSetup.CheckedChanged += new System.EventHandler(this.cbShowSettingsAfterSetup_CheckedChanged);
            // 
            // SetupSelectDir
            // 
            this.AcceptButton = this.btnVerifyNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnVerifyCancel;
            this.ClientSize = new System.Drawing.Size(661, 518);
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
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupSelectDir";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelmetro setup";
            this.ContextMenuStripChanged += new System.EventHandler(this.radioButtonAllFiles_CheckedChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupSelectDir_FormClosing);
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
		
		private IContainer components;
		private Button btnVerifyCancel;
		private Button btnVerifyNext;
		private Label DirSetupTitle;
		private Panel verifyacctPanel;
		private Label label1;
		private GroupBox groupBox1;
		private Button btnChangeDir;
		private TextBox tbCurrentDataDir;
		private FolderBrowserDialog fbGetSetupDataDir;
		private GroupBox groupBox2;
		private RadioButton radioButtonOnlyGoogle;
		private RadioButton radioButtonAllFiles;
		private GroupBox groupBox3;
		private CheckBox cbDefaultPdfViewer;
		private CheckBox cbDefaultOfficeSuite;
		private Label label3;
		private Label label2;
        private GroupBox groupBox4;
        private CheckBox cbConvertOfficeToGoogle;
        private GroupBox groupBox5;
        private Label label4;
        private CheckBox cbShowSettingsAfterSetup;
    }
}
