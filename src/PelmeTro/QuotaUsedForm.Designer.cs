namespace WindowsFormsApplication1
{
    partial class QuotaUsedForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label labQuotaUsed;
        private System.Windows.Forms.ProgressBar progressBarQuota;
        private System.Windows.Forms.Label labSpaceFree;
        private System.Windows.Forms.Label labFilesUsage;
        private System.Windows.Forms.GroupBox groupBoxMoreSpace;
        private System.Windows.Forms.LinkLabel linkLabEmptyTrash;
        private System.Windows.Forms.LinkLabel linkLabBuyStorage;
        private System.Windows.Forms.LinkLabel linkLabLearnMore;
        private System.Windows.Forms.Label labTrashUsage;
        private System.Windows.Forms.Label labConvertDocs;
        private System.Windows.Forms.Button btnWipeTrash;
        private System.Windows.Forms.Button btnWipeOldTrash;
        private System.Windows.Forms.Label labRemoveVersions;
        private System.Windows.Forms.Button btnTrashDupes;
        private System.Windows.Forms.GroupBox deletionButtonsGroup;
        private System.Windows.Forms.Label labFilesQuota;
        private System.Windows.Forms.LinkLabel linkLabRegister;
        private System.Windows.Forms.Label labSharedWithMe;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuotaUsedForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.labQuotaUsed = new System.Windows.Forms.Label();
            this.progressBarQuota = new System.Windows.Forms.ProgressBar();
            this.labSpaceFree = new System.Windows.Forms.Label();
            this.labFilesUsage = new System.Windows.Forms.Label();
            this.groupBoxMoreSpace = new System.Windows.Forms.GroupBox();
            this.labRemoveVersions = new System.Windows.Forms.Label();
            this.labConvertDocs = new System.Windows.Forms.Label();
            this.linkLabLearnMore = new System.Windows.Forms.LinkLabel();
            this.linkLabBuyStorage = new System.Windows.Forms.LinkLabel();
            this.linkLabEmptyTrash = new System.Windows.Forms.LinkLabel();
            this.labTrashUsage = new System.Windows.Forms.Label();
            this.btnWipeTrash = new System.Windows.Forms.Button();
            this.btnWipeOldTrash = new System.Windows.Forms.Button();
            this.btnTrashDupes = new System.Windows.Forms.Button();
            this.deletionButtonsGroup = new System.Windows.Forms.GroupBox();
            this.labFilesQuota = new System.Windows.Forms.Label();
            this.linkLabRegister = new System.Windows.Forms.LinkLabel();
            this.labSharedWithMe = new System.Windows.Forms.Label();
            this.groupBoxMoreSpace.SuspendLayout();
            this.deletionButtonsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(495, 478);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "&Close";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // labQuotaUsed
            // 
            this.labQuotaUsed.AutoSize = true;
            this.labQuotaUsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labQuotaUsed.Location = new System.Drawing.Point(16, 13);
            this.labQuotaUsed.Name = "label1";
            this.labQuotaUsed.Size = new System.Drawing.Size(52, 17);
            this.labQuotaUsed.TabIndex = 1;
            this.labQuotaUsed.Text = "label1";
            // 
            // progressBarQuota
            // 
            this.progressBarQuota.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBarQuota.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.progressBarQuota.Location = new System.Drawing.Point(15, 42);
            this.progressBarQuota.MarqueeAnimationSpeed = 5000;
            this.progressBarQuota.Name = "progressBar1";
            this.progressBarQuota.Size = new System.Drawing.Size(555, 20);
            this.progressBarQuota.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarQuota.TabIndex = 2;
            // 
            // labSpaceFree
            // 
            this.labSpaceFree.AutoSize = true;
            this.labSpaceFree.Location = new System.Drawing.Point(22, 74);
            this.labSpaceFree.Name = "label2";
            this.labSpaceFree.Size = new System.Drawing.Size(46, 17);
            this.labSpaceFree.TabIndex = 3;
            this.labSpaceFree.Text = "label2";
            // 
            // labFilesUsage
            // 
            this.labFilesUsage.AutoSize = true;
            this.labFilesUsage.Location = new System.Drawing.Point(22, 93);
            this.labFilesUsage.Name = "label3";
            this.labFilesUsage.Size = new System.Drawing.Size(46, 17);
            this.labFilesUsage.TabIndex = 4;
            this.labFilesUsage.Text = "label3";
            // 
            // groupBoxMoreSpace
            // 
            this.groupBoxMoreSpace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxMoreSpace.Controls.Add(this.labRemoveVersions);
            this.groupBoxMoreSpace.Controls.Add(this.labConvertDocs);
            this.groupBoxMoreSpace.Controls.Add(this.linkLabLearnMore);
            this.groupBoxMoreSpace.Controls.Add(this.linkLabBuyStorage);
            this.groupBoxMoreSpace.Controls.Add(this.linkLabEmptyTrash);
            this.groupBoxMoreSpace.Location = new System.Drawing.Point(12, 229);
            this.groupBoxMoreSpace.Name = "groupBoxMoreSpace";
            this.groupBoxMoreSpace.Size = new System.Drawing.Size(562, 146);
            this.groupBoxMoreSpace.TabIndex = 5;
            this.groupBoxMoreSpace.TabStop = false;
            this.groupBoxMoreSpace.Text = "Get more Google space";
            // 
            // labRemoveVersions
            // 
            this.labRemoveVersions.AutoSize = true;
            this.labRemoveVersions.Location = new System.Drawing.Point(22, 74);
            this.labRemoveVersions.Name = "label8";
            this.labRemoveVersions.Size = new System.Drawing.Size(194, 17);
            this.labRemoveVersions.TabIndex = 5;
            this.labRemoveVersions.Text = "- Remove old versions of files";
            // 
            // labConvertDocs
            // 
            this.labConvertDocs.AutoSize = true;
            this.labConvertDocs.Location = new System.Drawing.Point(22, 53);
            this.labConvertDocs.Name = "label7";
            this.labConvertDocs.Size = new System.Drawing.Size(253, 17);
            this.labConvertDocs.TabIndex = 4;
            this.labConvertDocs.Text = "- Convert documents to Google format.";
            // 
            // linkLabLearnMore
            // 
            this.linkLabLearnMore.AutoSize = true;
            this.linkLabLearnMore.LinkArea = new System.Windows.Forms.LinkArea(0, 5);
            this.linkLabLearnMore.Location = new System.Drawing.Point(15, 115);
            this.linkLabLearnMore.Name = "linkLabel3";
            this.linkLabLearnMore.Size = new System.Drawing.Size(207, 20);
            this.linkLabLearnMore.TabIndex = 6;
            this.linkLabLearnMore.TabStop = true;
            this.linkLabLearnMore.Text = "Learn more about Google Storage";
            this.linkLabLearnMore.UseCompatibleTextRendering = true;
            this.linkLabLearnMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabLearnMore_LinkClicked);
            // 
            // linkLabBuyStorage
            // 
            this.linkLabBuyStorage.AutoSize = true;
            this.linkLabBuyStorage.LinkArea = new System.Windows.Forms.LinkArea(2, 3);
            this.linkLabBuyStorage.Location = new System.Drawing.Point(22, 29);
            this.linkLabBuyStorage.Name = "linkLabel2";
            this.linkLabBuyStorage.Size = new System.Drawing.Size(195, 20);
            this.linkLabBuyStorage.TabIndex = 3;
            this.linkLabBuyStorage.TabStop = true;
            this.linkLabBuyStorage.Text = "- Buy more storage from Google";
            this.linkLabBuyStorage.UseCompatibleTextRendering = true;
            this.linkLabBuyStorage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabBuyStorage_LinkClicked);
            // 
            // linkLabEmptyTrash
            // 
            this.linkLabEmptyTrash.AutoSize = true;
            this.linkLabEmptyTrash.LinkArea = new System.Windows.Forms.LinkArea(20, 5);
            this.linkLabEmptyTrash.Location = new System.Drawing.Point(22, 95);
            this.linkLabEmptyTrash.Name = "linkLabel1";
            this.linkLabEmptyTrash.Size = new System.Drawing.Size(477, 20);
            this.linkLabEmptyTrash.TabIndex = 2;
            this.linkLabEmptyTrash.TabStop = true;
            this.linkLabEmptyTrash.Text = "- Trash uses space. Empty out your Trash folder on Google Docs, or click below";
            this.linkLabEmptyTrash.UseCompatibleTextRendering = true;
            this.linkLabEmptyTrash.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabEmptyTrash_LinkClicked);
            // 
            // labTrashUsage
            // 
            this.labTrashUsage.AutoSize = true;
            this.labTrashUsage.Location = new System.Drawing.Point(19, 24);
            this.labTrashUsage.Name = "label6";
            this.labTrashUsage.Size = new System.Drawing.Size(46, 17);
            this.labTrashUsage.TabIndex = 7;
            this.labTrashUsage.Text = "label6";
            // 
            // btnWipeTrash
            // 
            this.btnWipeTrash.Location = new System.Drawing.Point(15, 47);
            this.btnWipeTrash.Name = "btnWipeTrash";
            this.btnWipeTrash.Size = new System.Drawing.Size(126, 28);
            this.btnWipeTrash.TabIndex = 8;
            this.btnWipeTrash.Text = "Wipe All Trash";
            this.btnWipeTrash.UseVisualStyleBackColor = true;
            this.btnWipeTrash.Click += new System.EventHandler(this.btnWipeTrash_Click);
            // 
            // btnWipeOldTrash
            // 
            this.btnWipeOldTrash.Location = new System.Drawing.Point(147, 47);
            this.btnWipeOldTrash.Name = "button1";
            this.btnWipeOldTrash.Size = new System.Drawing.Size(240, 28);
            this.btnWipeOldTrash.TabIndex = 9;
            this.btnWipeOldTrash.Text = "Wipe Trash older than a week";
            this.btnWipeOldTrash.UseVisualStyleBackColor = true;
            this.btnWipeOldTrash.Click += new System.EventHandler(this.btnWipeOldTrash_Click);
            // 
            // btnTrashDupes
            // 
            this.btnTrashDupes.Location = new System.Drawing.Point(393, 47);
            this.btnTrashDupes.Name = "btnTrashDupes";
            this.btnTrashDupes.Size = new System.Drawing.Size(150, 28);
            this.btnTrashDupes.TabIndex = 10;
            this.btnTrashDupes.Text = "Trash Duplicates";
            this.btnTrashDupes.UseVisualStyleBackColor = true;
            this.btnTrashDupes.Click += new System.EventHandler(this.btnTrashDupes_Click);
            // 
            // deletionButtonsGroup
            // 
            this.deletionButtonsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deletionButtonsGroup.Controls.Add(this.btnWipeTrash);
            this.deletionButtonsGroup.Controls.Add(this.labTrashUsage);
            this.deletionButtonsGroup.Controls.Add(this.btnTrashDupes);
            this.deletionButtonsGroup.Controls.Add(this.btnWipeOldTrash);
            this.deletionButtonsGroup.Location = new System.Drawing.Point(12, 382);
            this.deletionButtonsGroup.Name = "deletionButtonsGroup";
            this.deletionButtonsGroup.Size = new System.Drawing.Size(562, 81);
            this.deletionButtonsGroup.TabIndex = 11;
            this.deletionButtonsGroup.TabStop = false;
            this.deletionButtonsGroup.Text = "Free up space by deleting unused files";
            this.deletionButtonsGroup.Visible = false;
            // 
            // labFilesQuota
            // 
            this.labFilesQuota.AutoSize = true;
            this.labFilesQuota.Location = new System.Drawing.Point(22, 150);
            this.labFilesQuota.Name = "labFilesQuota";
            this.labFilesQuota.Size = new System.Drawing.Size(95, 17);
            this.labFilesQuota.TabIndex = 12;
            this.labFilesQuota.Text = "labFilesQuota";
            this.labFilesQuota.Click += new System.EventHandler(this.labFilesQuota_Click);
            // 
            // linkLabRegister
            // 
            this.linkLabRegister.AutoSize = true;
            this.linkLabRegister.LinkArea = new System.Windows.Forms.LinkArea(0, 21);
            this.linkLabRegister.Location = new System.Drawing.Point(88, 186);
            this.linkLabRegister.Name = "linkLabRegPelmetro";
            this.linkLabRegister.Size = new System.Drawing.Size(413, 20);
            this.linkLabRegister.TabIndex = 13;
            this.linkLabRegister.TabStop = true;
            this.linkLabRegister.Text = "Register Pelmetro now for unlimited quota, or invite friends for more.";
            this.linkLabRegister.UseCompatibleTextRendering = true;
            this.linkLabRegister.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabRegister_LinkClicked);
            // 
            // labSharedWithMe
            // 
            this.labSharedWithMe.AutoSize = true;
            this.labSharedWithMe.Location = new System.Drawing.Point(22, 112);
            this.labSharedWithMe.Name = "label4";
            this.labSharedWithMe.Size = new System.Drawing.Size(46, 17);
            this.labSharedWithMe.TabIndex = 14;
            this.labSharedWithMe.Text = "label4";
            // 
            // QuotaUsedForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(589, 519);
            this.Controls.Add(this.labSharedWithMe);
            this.Controls.Add(this.linkLabRegister);
            this.Controls.Add(this.labFilesQuota);
            this.Controls.Add(this.deletionButtonsGroup);
            this.Controls.Add(this.groupBoxMoreSpace);
            this.Controls.Add(this.labFilesUsage);
            this.Controls.Add(this.labSpaceFree);
            this.Controls.Add(this.progressBarQuota);
            this.Controls.Add(this.labQuotaUsed);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuotaUsedForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelmetro: Google Storage Space Used ";
            this.Load += new System.EventHandler(this.QuotaUsedForm_Load);
            this.groupBoxMoreSpace.ResumeLayout(false);
            this.groupBoxMoreSpace.PerformLayout();
            this.deletionButtonsGroup.ResumeLayout(false);
            this.deletionButtonsGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
