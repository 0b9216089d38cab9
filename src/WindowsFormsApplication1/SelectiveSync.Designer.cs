namespace WindowsFormsApplication1
{
    partial class SelectiveSync
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectiveSync));
            this.rootOKbtn = new System.Windows.Forms.Button();
            this.labTitle = new System.Windows.Forms.Label();
            this.labSelSyncStatus = new System.Windows.Forms.Label();
            this.btnSSyncCancel = new System.Windows.Forms.Button();
            this.labSharedItemsIgnored = new System.Windows.Forms.Label();
            this.cbSyncSharedWithMe = new System.Windows.Forms.CheckBox();
            this.btnAddFolder = new System.Windows.Forms.Button();
            this.folderBrowserDialogAddFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.treeVw = new System.Windows.Forms.TreeView();
            this.cbSyncRootFiles = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // rootOKbtn
            // 
            this.rootOKbtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.rootOKbtn.Location = new System.Drawing.Point(293, 624);
            this.rootOKbtn.Name = "rootOKbtn";
            this.rootOKbtn.Size = new System.Drawing.Size(75, 27);
            this.rootOKbtn.TabIndex = 1;
            this.rootOKbtn.Text = "OK";
            this.rootOKbtn.UseVisualStyleBackColor = true;
            this.rootOKbtn.Click += new System.EventHandler(this.rootOKbtn_Click);
            // 
            // labTitle
            // 
            this.labTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labTitle.Location = new System.Drawing.Point(13, 13);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(442, 49);
            this.labTitle.TabIndex = 3;
            this.labTitle.Text = "Select the folders or collections that you wish to sync. Only the checked folders will be synced to this computer.";
            // 
            // labSelSyncStatus
            // 
            this.labSelSyncStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labSelSyncStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labSelSyncStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labSelSyncStatus.Location = new System.Drawing.Point(33, 191);
            this.labSelSyncStatus.Name = "labSelSyncStatus";
            this.labSelSyncStatus.Size = new System.Drawing.Size(403, 63);
            this.labSelSyncStatus.TabIndex = 4;
            this.labSelSyncStatus.Text = ".";
            this.labSelSyncStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSSyncCancel
            // 
            this.btnSSyncCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSSyncCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSSyncCancel.Location = new System.Drawing.Point(374, 624);
            this.btnSSyncCancel.Name = "btnSSyncCancel";
            this.btnSSyncCancel.Size = new System.Drawing.Size(75, 27);
            this.btnSSyncCancel.TabIndex = 2;
            this.btnSSyncCancel.Text = "&Cancel";
            this.btnSSyncCancel.UseVisualStyleBackColor = true;
            this.btnSSyncCancel.Click += new System.EventHandler(this.btnSSyncCancel_Click);
            // 
            // labSharedItemsIgnored
            // 
            this.labSharedItemsIgnored.AutoSize = true;
            this.labSharedItemsIgnored.Location = new System.Drawing.Point(12, 580);
            this.labSharedItemsIgnored.Name = "labSharedItemsIgnored";
            this.labSharedItemsIgnored.Size = new System.Drawing.Size(12, 17);
            this.labSharedItemsIgnored.TabIndex = 7;
            this.labSharedItemsIgnored.Text = ".";
            // 
            // cbSyncSharedWithMe
            // 
            this.cbSyncSharedWithMe.AutoSize = true;
            this.cbSyncSharedWithMe.Location = new System.Drawing.Point(38, 60);
            this.cbSyncSharedWithMe.Name = "cbSyncSharedWithMe";
            this.cbSyncSharedWithMe.Size = new System.Drawing.Size(344, 21);
            this.cbSyncSharedWithMe.TabIndex = 8;
            this.cbSyncSharedWithMe.Text = "Sync new files and folders shared to me by others";
            this.cbSyncSharedWithMe.UseVisualStyleBackColor = true;
            this.cbSyncSharedWithMe.CheckedChanged += new System.EventHandler(this.cbSyncSharedWithMe_CheckedChanged);
            // 
            // btnAddFolder
            // 
            this.btnAddFolder.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnAddFolder.Image = global::WindowsFormsApplication1.Properties.Resources.folder_plus;
            this.btnAddFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddFolder.Location = new System.Drawing.Point(18, 622);
            this.btnAddFolder.Name = "btnAddFolder";
            this.btnAddFolder.Size = new System.Drawing.Size(123, 27);
            this.btnAddFolder.TabIndex = 9;
            this.btnAddFolder.Text = "Add folder";
            this.btnAddFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddFolder.UseVisualStyleBackColor = true;
            this.btnAddFolder.Click += new System.EventHandler(this.button1_Click);
            // 
            // folderBrowserDialogAddFolder
            // 
            this.folderBrowserDialogAddFolder.Description = "Select another folder that you would also like to add to the list of synced folders.";
            this.folderBrowserDialogAddFolder.ShowNewFolderButton = false;
            // 
            // treeVw
            // 
            this.treeVw.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.treeVw.Location = new System.Drawing.Point(18, 119);
            this.treeVw.Name = "treeVw";
            this.treeVw.Size = new System.Drawing.Size(431, 465);
            this.treeVw.TabIndex = 10;
            this.treeVw.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeVw_AfterCheck);
            this.treeVw.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeVw_BeforeCheck);
            // 
            // cbSyncRootFiles
            // 
            this.cbSyncRootFiles.AutoSize = true;
            this.cbSyncRootFiles.Location = new System.Drawing.Point(38, 81);
            this.cbSyncRootFiles.Name = "cbSyncRootFiles";
            this.cbSyncRootFiles.Size = new System.Drawing.Size(291, 21);
            this.cbSyncRootFiles.TabIndex = 11;
            this.cbSyncRootFiles.Text = "Sync files in top level Google folder (root)";
            this.cbSyncRootFiles.UseVisualStyleBackColor = true;
            this.cbSyncRootFiles.CheckedChanged += new System.EventHandler(this.cbSyncRootFiles_CheckedChanged);
            // 
            // SelectiveSync
            // 
            this.AcceptButton = this.rootOKbtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnSSyncCancel;
            this.ClientSize = new System.Drawing.Size(467, 661);
            this.Controls.Add(this.cbSyncRootFiles);
            this.Controls.Add(this.btnAddFolder);
            this.Controls.Add(this.cbSyncSharedWithMe);
            this.Controls.Add(this.labSharedItemsIgnored);
            this.Controls.Add(this.btnSSyncCancel);
            this.Controls.Add(this.labSelSyncStatus);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.rootOKbtn);
            this.Controls.Add(this.treeVw);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectiveSync";
            this.Text = "Selective Folder Sync";
            this.Shown += new System.EventHandler(this.SelectiveSync_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button rootOKbtn;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label labSelSyncStatus;
        private System.Windows.Forms.Button btnSSyncCancel;
        private System.Windows.Forms.Label labSharedItemsIgnored;
        private System.Windows.Forms.CheckBox cbSyncSharedWithMe;
        private System.Windows.Forms.Button btnAddFolder;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialogAddFolder;
        private System.Windows.Forms.TreeView treeVw;
        private System.Windows.Forms.CheckBox cbSyncRootFiles;
    }
}
