namespace PelmeTro
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnSerF3eof = new System.Windows.Forms.Button();
            this.btnLoadF3 = new System.Windows.Forms.Button();
            this.btnSort2 = new System.Windows.Forms.Button();
            this.btnDSerz = new System.Windows.Forms.Button();
            this.btnSerialize = new System.Windows.Forms.Button();
            this.btnDrawList = new System.Windows.Forms.Button();
            this.btnCompare = new System.Windows.Forms.Button();
            this.listView2 = new System.Windows.Forms.ListView();
            this.fileNameColumn2 = new System.Windows.Forms.ColumnHeader();
            this.writeTimeColumn2 = new System.Windows.Forms.ColumnHeader();
            this.syncStatusColumn2 = new System.Windows.Forms.ColumnHeader();
            this.listView1 = new System.Windows.Forms.ListView();
            this.fileNameColumn = new System.Windows.Forms.ColumnHeader();
            this.ModifiedColumn = new System.Windows.Forms.ColumnHeader();
            this.syncStatusColumn = new System.Windows.Forms.ColumnHeader();
            this.convertColumn = new System.Windows.Forms.ColumnHeader();
            this.button1 = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.btnChangeFeed = new System.Windows.Forms.Button();
            this.updater = new wyDay.Controls.AutomaticUpdater();
            this.btnAskMerge = new System.Windows.Forms.Button();
            this.btnCheckForNewOnGDocs = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.btnShowEnv = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.appsettings_default = new System.Windows.Forms.Button();
            this.appsettings_dser = new System.Windows.Forms.Button();
            this.appsettings_ser = new System.Windows.Forms.Button();
            this.btnInitLoop = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnShowDelRen = new System.Windows.Forms.Button();
            this.btnTestArbUp = new System.Windows.Forms.Button();
            this.btnTestAuth = new System.Windows.Forms.Button();
            this.btnResUpD = new System.Windows.Forms.Button();
            this.btnResUp = new System.Windows.Forms.Button();
            this.btnW32TS = new System.Windows.Forms.Button();
            this.btnKillThr = new System.Windows.Forms.Button();
            this.btnAbortThreads = new System.Windows.Forms.Button();
            this.btnTestCreateDoc = new System.Windows.Forms.Button();
            this.btnGetDocList = new System.Windows.Forms.Button();
            this.btnGLogin = new System.Windows.Forms.Button();
            this.btnULF1 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.UploadProgressBar = new System.Windows.Forms.ProgressBar();
            this.fileProgress = new System.Windows.Forms.ProgressBar();
            this.messageRTextBox = new System.Windows.Forms.RichTextBox();
            this.btndlF2 = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.btnShowSetupForm = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button4 = new System.Windows.Forms.Button();
            this.credentialStatusLabel = new System.Windows.Forms.Label();
            this.btnGetPW = new System.Windows.Forms.Button();
            this.btnStorePW = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.customDomainCheck = new System.Windows.Forms.CheckBox();
            this.passwordBox = new System.Windows.Forms.MaskedTextBox();
            this.userNameBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.trayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DifferentUserMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spreadsheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.emailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentGoogleFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helperMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.noSyncYetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.findInGoogleDocsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLocalFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.searchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.forceSyncNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SyncMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailedStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.showQuotaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moreInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inviteAfriendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpPagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.faqToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forumsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button8 = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updater)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.trayMenu.SuspendLayout();
            this.helperMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(1, 15);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1126, 875);
            this.tabControl1.TabIndex = 9;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnSerF3eof);
            this.tabPage1.Controls.Add(this.btnLoadF3);
            this.tabPage1.Controls.Add(this.btnSort2);
            this.tabPage1.Controls.Add(this.btnDSerz);
            this.tabPage1.Controls.Add(this.btnSerialize);
            this.tabPage1.Controls.Add(this.btnDrawList);
            this.tabPage1.Controls.Add(this.btnCompare);
            this.tabPage1.Controls.Add(this.listView2);
            this.tabPage1.Controls.Add(this.listView1);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Location = new System.Drawing.Point(4, 29);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage1.Size = new System.Drawing.Size(1118, 842);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSerF3eof
            // 
            this.btnSerF3eof.Location = new System.Drawing.Point(836, 41);
            this.btnSerF3eof.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSerF3eof.Name = "btnSerF3eof";
            this.btnSerF3eof.Size = new System.Drawing.Size(84, 35);
            this.btnSerF3eof.TabIndex = 18;
            this.btnSerF3eof.Text = "serF3eof";
            this.btnSerF3eof.UseVisualStyleBackColor = true;
            this.btnSerF3eof.Click += new System.EventHandler(this.OnDisableSyncClicked);
            // 
            // btnLoadF3
            // 
            this.btnLoadF3.Location = new System.Drawing.Point(745, 41);
            this.btnLoadF3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLoadF3.Name = "btnLoadF3";
            this.btnLoadF3.Size = new System.Drawing.Size(84, 35);
            this.btnLoadF3.TabIndex = 17;
            this.btnLoadF3.Text = "LoadF3";
            this.btnLoadF3.UseVisualStyleBackColor = true;
            this.btnLoadF3.Click += new System.EventHandler(this.OnFullSyncRequested);
            // 
            // btnSort2
            // 
            this.btnSort2.Location = new System.Drawing.Point(438, 45);
            this.btnSort2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSort2.Name = "btnSort2";
            this.btnSort2.Size = new System.Drawing.Size(84, 31);
            this.btnSort2.TabIndex = 16;
            this.btnSort2.Text = "tSort";
            this.btnSort2.UseVisualStyleBackColor = true;
            this.btnSort2.Click += new System.EventHandler(this.ResetFileLists);
            // 
            // btnDSerz
            // 
            this.btnDSerz.Location = new System.Drawing.Point(654, 44);
            this.btnDSerz.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnDSerz.Name = "btnDSerz";
            this.btnDSerz.Size = new System.Drawing.Size(84, 32);
            this.btnDSerz.TabIndex = 15;
            this.btnDSerz.Text = "DeSerz";
            this.btnDSerz.UseVisualStyleBackColor = true;
            this.btnDSerz.Click += new System.EventHandler(this.OnLoadSyncStamp);
            // 
            // btnSerialize
            // 
            this.btnSerialize.Location = new System.Drawing.Point(575, 44);
            this.btnSerialize.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSerialize.Name = "btnSerialize";
            this.btnSerialize.Size = new System.Drawing.Size(72, 32);
            this.btnSerialize.TabIndex = 14;
            this.btnSerialize.Text = "Serialize";
            this.btnSerialize.UseVisualStyleBackColor = true;
            this.btnSerialize.Click += new System.EventHandler(this.OnResumeSync);
            // 
            // btnDrawList
            // 
            this.btnDrawList.Location = new System.Drawing.Point(343, 48);
            this.btnDrawList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnDrawList.Name = "btnDrawList";
            this.btnDrawList.Size = new System.Drawing.Size(84, 31);
            this.btnDrawList.TabIndex = 13;
            this.btnDrawList.Text = "DrawList";
            this.btnDrawList.UseVisualStyleBackColor = true;
            this.btnDrawList.Click += new System.EventHandler(this.OnPlaceholder);
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(199, 48);
            this.btnCompare.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(84, 31);
            this.btnCompare.TabIndex = 12;
            this.btnCompare.Text = "Compare";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new System.EventHandler(this.OnCompareRequested);
            // 
            // listView2
            // 
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileNameColumn2,
            this.writeTimeColumn2,
            this.syncStatusColumn2});
            this.listView2.Location = new System.Drawing.Point(70, 471);
            this.listView2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(977, 309);
            this.listView2.TabIndex = 11;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            // 
            // fileNameColumn2
            // 
            this.fileNameColumn2.Text = "FileName";
            this.fileNameColumn2.Width = 300;
            // 
            // writeTimeColumn2
            // 
            this.writeTimeColumn2.Text = "File Wr Time";
            this.writeTimeColumn2.Width = 275;
            // 
            // syncStatusColumn2
            // 
            this.syncStatusColumn2.Text = "SyncStatus";
            this.syncStatusColumn2.Width = 121;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = WindowsFormsApplication1.Properties.Settings.Default.testsetting;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileNameColumn,
            this.ModifiedColumn,
            this.syncStatusColumn,
            this.convertColumn});
            this.listView1.DataBindings.Add(new System.Windows.Forms.Binding("BorderStyle", WindowsFormsApplication1.Properties.Settings.Default, "testsetting", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.listView1.Location = new System.Drawing.Point(70, 104);
            this.listView1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(977, 309);
            this.listView1.TabIndex = 10;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // fileNameColumn
            // 
            this.fileNameColumn.Text = "FileName";
            this.fileNameColumn.Width = 300;
            // 
            // ModifiedColumn
            // 
            this.ModifiedColumn.Text = "File Wr Time";
            this.ModifiedColumn.Width = 275;
            // 
            // syncStatusColumn
            // 
            this.syncStatusColumn.Text = "SyncStatus";
            this.syncStatusColumn.Width = 117;
            // 
            // convertColumn
            // 
            this.convertColumn.Text = "ConvF";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(70, 48);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 29);
            this.button1.TabIndex = 9;
            this.button1.Text = "DirList";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OnSyncRequested);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.button8);
            this.tabPage2.Controls.Add(this.btnChangeFeed);
            this.tabPage2.Controls.Add(this.updater);
            this.tabPage2.Controls.Add(this.btnAskMerge);
            this.tabPage2.Controls.Add(this.btnCheckForNewOnGDocs);
            this.tabPage2.Controls.Add(this.toolStrip1);
            this.tabPage2.Controls.Add(this.btnShowEnv);
            this.tabPage2.Controls.Add(this.button3);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.btnInitLoop);
            this.tabPage2.Controls.Add(this.button2);
            this.tabPage2.Controls.Add(this.btnShowDelRen);
            this.tabPage2.Controls.Add(this.btnTestArbUp);
            this.tabPage2.Controls.Add(this.btnTestAuth);
            this.tabPage2.Controls.Add(this.btnResUpD);
            this.tabPage2.Controls.Add(this.btnResUp);
            this.tabPage2.Controls.Add(this.btnW32TS);
            this.tabPage2.Controls.Add(this.btnKillThr);
            this.tabPage2.Controls.Add(this.btnAbortThreads);
            this.tabPage2.Controls.Add(this.btnTestCreateDoc);
            this.tabPage2.Controls.Add(this.btnGetDocList);
            this.tabPage2.Controls.Add(this.btnGLogin);
            this.tabPage2.Controls.Add(this.btnULF1);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.UploadProgressBar);
            this.tabPage2.Controls.Add(this.fileProgress);
            this.tabPage2.Controls.Add(this.messageRTextBox);
            this.tabPage2.Controls.Add(this.btndlF2);
            this.tabPage2.Location = new System.Drawing.Point(4, 29);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage2.Size = new System.Drawing.Size(1118, 842);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // btnChangeFeed
            // 
            this.btnChangeFeed.Location = new System.Drawing.Point(807, 56);
            this.btnChangeFeed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnChangeFeed.Name = "btnChangeFeed";
            this.btnChangeFeed.Size = new System.Drawing.Size(84, 29);
            this.btnChangeFeed.TabIndex = 29;
            this.btnChangeFeed.Text = "ChngFeed";
            this.btnChangeFeed.UseVisualStyleBackColor = true;
            this.btnChangeFeed.Click += new System.EventHandler(this.OnSyncEngineStop);
            // 
            // updater
            // 
            this.updater.ContainerForm = this;
            this.updater.DaysBetweenChecks = 5;
            this.updater.GUID = "cb901ee6-d4aa-4bc7-b614-4632fff16c5e";
            this.updater.Location = new System.Drawing.Point(33, 784);
            this.updater.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.updater.Name = "automaticUpdater1";
            this.updater.Size = new System.Drawing.Size(16, 16);
            this.updater.TabIndex = 28;
            this.updater.WaitBeforeCheckSecs = 300;
            this.updater.wyUpdateCommandline = null;
            this.updater.wyUpdateLocation = "wyUpdate.exe ";
            this.updater.BeforeChecking += new wyDay.Controls.BeforeHandler(this.OnUpdateChecking);
            this.updater.BeforeDownloading += new wyDay.Controls.BeforeHandler(this.OnUpdateDownloading);
            this.updater.Cancelled += new System.EventHandler(this.OnUpdateCancelled);
            this.updater.CheckingFailed += new wyDay.Controls.FailHandler(this.OnUpdateCheckFailed);
            this.updater.ClosingAborted += new System.EventHandler(this.OnStartupRequested);
            this.updater.DownloadingOrExtractingFailed += new wyDay.Controls.FailHandler(this.OnUpdateDownloadFailed);
            this.updater.ReadyToBeInstalled += new System.EventHandler(this.OnReadyToInstall);
            this.updater.UpdateAvailable += new System.EventHandler(this.OnUpdateAvailable);
            this.updater.UpdateFailed += new wyDay.Controls.FailHandler(this.OnUpdateDownloadFailed);
            this.updater.UpdateSuccessful += new wyDay.Controls.SuccessHandler(this.OnUpdateSuccess);
            this.updater.UpToDate += new wyDay.Controls.SuccessHandler(this.OnUpToDate);
            // 
            // btnAskMerge
            // 
            this.btnAskMerge.Location = new System.Drawing.Point(565, 192);
            this.btnAskMerge.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAskMerge.Name = "btnAskMerge";
            this.btnAskMerge.Size = new System.Drawing.Size(84, 29);
            this.btnAskMerge.TabIndex = 27;
            this.btnAskMerge.Text = "askMerg";
            this.btnAskMerge.UseVisualStyleBackColor = true;
            this.btnAskMerge.Click += new System.EventHandler(this.ConfirmDocumentOpen);
            // 
            // btnCheckForNewOnGDocs
            // 
            this.btnCheckForNewOnGDocs.Location = new System.Drawing.Point(680, 201);
            this.btnCheckForNewOnGDocs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCheckForNewOnGDocs.Name = "btnCheckForNewOnGDocs";
            this.btnCheckForNewOnGDocs.Size = new System.Drawing.Size(101, 29);
            this.btnCheckForNewOnGDocs.TabIndex = 26;
            this.btnCheckForNewOnGDocs.Text = "newonGD?";
            this.btnCheckForNewOnGDocs.UseVisualStyleBackColor = true;
            this.btnCheckForNewOnGDocs.Click += new System.EventHandler(this.CheckConnectionClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(3, 4);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1116, 31);
            this.toolStrip1.TabIndex = 25;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.Visible = false;
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(28, 28);
            this.toolStripButton1.Text = "updateBtn2";
            // 
            // btnShowEnv
            // 
            this.btnShowEnv.Location = new System.Drawing.Point(713, 56);
            this.btnShowEnv.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnShowEnv.Name = "btnShowEnv";
            this.btnShowEnv.Size = new System.Drawing.Size(84, 29);
            this.btnShowEnv.TabIndex = 22;
            this.btnShowEnv.Text = "showEnv";
            this.btnShowEnv.UseVisualStyleBackColor = true;
            this.btnShowEnv.Click += new System.EventHandler(this.LogSpecialFolders);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(986, 91);
            this.button3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(84, 29);
            this.button3.TabIndex = 21;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.RunSyncEngineClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.appsettings_default);
            this.groupBox1.Controls.Add(this.appsettings_dser);
            this.groupBox1.Controls.Add(this.appsettings_ser);
            this.groupBox1.Location = new System.Drawing.Point(961, 128);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox1.Size = new System.Drawing.Size(122, 136);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "AppSettings";
            // 
            // appsettings_default
            // 
            this.appsettings_default.Location = new System.Drawing.Point(25, 102);
            this.appsettings_default.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.appsettings_default.Name = "appsettings_default";
            this.appsettings_default.Size = new System.Drawing.Size(84, 29);
            this.appsettings_default.TabIndex = 2;
            this.appsettings_default.Text = "default";
            this.appsettings_default.UseVisualStyleBackColor = true;
            this.appsettings_default.Click += new System.EventHandler(this.ResetSerializationClick);
            // 
            // appsettings_dser
            // 
            this.appsettings_dser.Location = new System.Drawing.Point(25, 65);
            this.appsettings_dser.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.appsettings_dser.Name = "appsettings_dser";
            this.appsettings_dser.Size = new System.Drawing.Size(84, 29);
            this.appsettings_dser.TabIndex = 1;
            this.appsettings_dser.Text = "dserz";
            this.appsettings_dser.UseVisualStyleBackColor = true;
            this.appsettings_dser.Click += new System.EventHandler(this.DeserializeSettingsClick);
            // 
            // appsettings_ser
            // 
            this.appsettings_ser.Location = new System.Drawing.Point(25, 28);
            this.appsettings_ser.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.appsettings_ser.Name = "appsettings_ser";
            this.appsettings_ser.Size = new System.Drawing.Size(84, 29);
            this.appsettings_ser.TabIndex = 0;
            this.appsettings_ser.Text = "serialz";
            this.appsettings_ser.UseVisualStyleBackColor = true;
            this.appsettings_ser.Click += new System.EventHandler(this.SerializeSettingsClick);
            // 
            // btnInitLoop
            // 
            this.btnInitLoop.Location = new System.Drawing.Point(968, 21);
            this.btnInitLoop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnInitLoop.Name = "btnInitLoop";
            this.btnInitLoop.Size = new System.Drawing.Size(84, 29);
            this.btnInitLoop.TabIndex = 19;
            this.btnInitLoop.Text = "InitLoop";
            this.btnInitLoop.UseVisualStyleBackColor = true;
            this.btnInitLoop.Click += new System.EventHandler(this.OnExitClicked);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(807, 238);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(84, 29);
            this.button2.TabIndex = 18;
            this.button2.Text = "listRDel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.OnStartSyncClicked);
            // 
            // btnShowDelRen
            // 
            this.btnShowDelRen.Location = new System.Drawing.Point(683, 238);
            this.btnShowDelRen.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnShowDelRen.Name = "btnShowDelRen";
            this.btnShowDelRen.Size = new System.Drawing.Size(98, 29);
            this.btnShowDelRen.TabIndex = 17;
            this.btnShowDelRen.Text = "showLDelRen";
            this.btnShowDelRen.UseVisualStyleBackColor = true;
            this.btnShowDelRen.Click += new System.EventHandler(this.OnReloadClicked);
            // 
            // btnTestArbUp
            // 
            this.btnTestArbUp.Location = new System.Drawing.Point(565, 230);
            this.btnTestArbUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTestArbUp.Name = "btnTestArbUp";
            this.btnTestArbUp.Size = new System.Drawing.Size(84, 35);
            this.btnTestArbUp.TabIndex = 16;
            this.btnTestArbUp.Text = "testArbUp";
            this.btnTestArbUp.UseVisualStyleBackColor = true;
            this.btnTestArbUp.Click += new System.EventHandler(this.OnTestUpload1Clicked);
            // 
            // btnTestAuth
            // 
            this.btnTestAuth.BackColor = System.Drawing.Color.DarkGray;
            this.btnTestAuth.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestAuth.Location = new System.Drawing.Point(451, 230);
            this.btnTestAuth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTestAuth.Name = "btnTestAuth";
            this.btnTestAuth.Size = new System.Drawing.Size(84, 36);
            this.btnTestAuth.TabIndex = 15;
            this.btnTestAuth.Text = "testAuth";
            this.btnTestAuth.UseVisualStyleBackColor = false;
            this.btnTestAuth.Click += new System.EventHandler(this.OnSpareClick);
            // 
            // btnResUpD
            // 
            this.btnResUpD.Location = new System.Drawing.Point(289, 21);
            this.btnResUpD.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnResUpD.Name = "btnResUpD";
            this.btnResUpD.Size = new System.Drawing.Size(84, 29);
            this.btnResUpD.TabIndex = 14;
            this.btnResUpD.Text = "ResUpD";
            this.btnResUpD.UseVisualStyleBackColor = true;
            this.btnResUpD.Click += new System.EventHandler(this.OnOpenFirstDocument);
            // 
            // btnResUp
            // 
            this.btnResUp.Location = new System.Drawing.Point(197, 21);
            this.btnResUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnResUp.Name = "btnResUp";
            this.btnResUp.Size = new System.Drawing.Size(84, 29);
            this.btnResUp.TabIndex = 13;
            this.btnResUp.Text = "ResUp";
            this.btnResUp.UseVisualStyleBackColor = true;
            this.btnResUp.Click += new System.EventHandler(this.OnUnusedClick);
            // 
            // btnW32TS
            // 
            this.btnW32TS.Location = new System.Drawing.Point(600, 58);
            this.btnW32TS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnW32TS.Name = "btnW32TS";
            this.btnW32TS.Size = new System.Drawing.Size(84, 29);
            this.btnW32TS.TabIndex = 12;
            this.btnW32TS.Text = "W32TSnow";
            this.btnW32TS.UseVisualStyleBackColor = true;
            this.btnW32TS.Click += new System.EventHandler(this.OnTimeSyncClicked);
            // 
            // btnKillThr
            // 
            this.btnKillThr.Location = new System.Drawing.Point(461, 58);
            this.btnKillThr.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnKillThr.Name = "btnKillThr";
            this.btnKillThr.Size = new System.Drawing.Size(84, 29);
            this.btnKillThr.TabIndex = 11;
            this.btnKillThr.Text = "KillThr";
            this.btnKillThr.UseVisualStyleBackColor = true;
            this.btnKillThr.Click += new System.EventHandler(this.OnRestartClicked);
            // 
            // btnAbortThreads
            // 
            this.btnAbortThreads.Location = new System.Drawing.Point(370, 58);
            this.btnAbortThreads.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnAbortThreads.Name = "btnAbortThreads";
            this.btnAbortThreads.Size = new System.Drawing.Size(84, 29);
            this.btnAbortThreads.TabIndex = 10;
            this.btnAbortThreads.Text = "AbortThrd";
            this.btnAbortThreads.UseVisualStyleBackColor = true;
            this.btnAbortThreads.Click += new System.EventHandler(this.OnAbortClicked);
            // 
            // btnTestCreateDoc
            // 
            this.btnTestCreateDoc.Location = new System.Drawing.Point(323, 230);
            this.btnTestCreateDoc.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTestCreateDoc.Name = "btnTestCreateDoc";
            this.btnTestCreateDoc.Size = new System.Drawing.Size(84, 36);
            this.btnTestCreateDoc.TabIndex = 9;
            this.btnTestCreateDoc.Text = "test credoc";
            this.btnTestCreateDoc.UseVisualStyleBackColor = true;
            this.btnTestCreateDoc.Click += new System.EventHandler(this.OnStatusPanelClick);
            // 
            // btnGetDocList
            // 
            this.btnGetDocList.Location = new System.Drawing.Point(172, 230);
            this.btnGetDocList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetDocList.Name = "btnGetDocList";
            this.btnGetDocList.Size = new System.Drawing.Size(78, 35);
            this.btnGetDocList.TabIndex = 8;
            this.btnGetDocList.Text = "getDocList";
            this.btnGetDocList.UseVisualStyleBackColor = true;
            this.btnGetDocList.Click += new System.EventHandler(this.OnSyncRequested2);
            // 
            // btnGLogin
            // 
            this.btnGLogin.Location = new System.Drawing.Point(60, 228);
            this.btnGLogin.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGLogin.Name = "btnGLogin";
            this.btnGLogin.Size = new System.Drawing.Size(78, 39);
            this.btnGLogin.TabIndex = 7;
            this.btnGLogin.Text = "GLogin";
            this.btnGLogin.UseVisualStyleBackColor = true;
            this.btnGLogin.Click += new System.EventHandler(this.OnStartupRequested2);
            // 
            // btnULF1
            // 
            this.btnULF1.Location = new System.Drawing.Point(197, 58);
            this.btnULF1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnULF1.Name = "btnULF1";
            this.btnULF1.Size = new System.Drawing.Size(84, 29);
            this.btnULF1.TabIndex = 6;
            this.btnULF1.Text = "ul F1";
            this.btnULF1.UseVisualStyleBackColor = true;
            this.btnULF1.Click += new System.EventHandler(this.OnStartUpload);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 170);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 20);
            this.label2.TabIndex = 5;
            this.label2.Text = "UL";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(65, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "DL";
            // 
            // UploadProgressBar
            // 
            this.UploadProgressBar.Location = new System.Drawing.Point(137, 164);
            this.UploadProgressBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.UploadProgressBar.Name = "progressBarUL";
            this.UploadProgressBar.Size = new System.Drawing.Size(745, 29);
            this.UploadProgressBar.TabIndex = 3;
            // 
            // fileProgress
            // 
            this.fileProgress.Location = new System.Drawing.Point(137, 128);
            this.fileProgress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.fileProgress.Name = "progressBarDL";
            this.fileProgress.Size = new System.Drawing.Size(745, 29);
            this.fileProgress.TabIndex = 2;
            // 
            // messageRTextBox
            // 
            this.messageRTextBox.Location = new System.Drawing.Point(53, 274);
            this.messageRTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.messageRTextBox.Name = "messageRTextBox";
            this.messageRTextBox.Size = new System.Drawing.Size(973, 473);
            this.messageRTextBox.TabIndex = 1;
            this.messageRTextBox.Text = "";
            // 
            // btndlF2
            // 
            this.btndlF2.Location = new System.Drawing.Point(53, 58);
            this.btndlF2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btndlF2.Name = "btndlF2";
            this.btndlF2.Size = new System.Drawing.Size(84, 29);
            this.btndlF2.TabIndex = 0;
            this.btndlF2.Text = "dl F2";
            this.btndlF2.UseVisualStyleBackColor = true;
            this.btndlF2.Click += new System.EventHandler(this.OnStartDownload);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.button7);
            this.tabPage3.Controls.Add(this.button6);
            this.tabPage3.Controls.Add(this.button5);
            this.tabPage3.Controls.Add(this.btnShowSetupForm);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Location = new System.Drawing.Point(4, 29);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPage3.Size = new System.Drawing.Size(1118, 842);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "SecurityTab";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Enter += new System.EventHandler(this.RefreshUserNameBox);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(424, 452);
            this.button7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(84, 29);
            this.button7.TabIndex = 4;
            this.button7.Text = "showSet";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.RunCleanupClick);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(299, 452);
            this.button6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(101, 29);
            this.button6.TabIndex = 3;
            this.button6.Text = "testSelDir";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.HandleEmptyClick);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(162, 452);
            this.button5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(110, 29);
            this.button5.TabIndex = 2;
            this.button5.Text = "testTlogin";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.InvokeFileAction);
            // 
            // btnShowSetupForm
            // 
            this.btnShowSetupForm.Location = new System.Drawing.Point(32, 452);
            this.btnShowSetupForm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnShowSetupForm.Name = "btnShowSetupForm";
            this.btnShowSetupForm.Size = new System.Drawing.Size(110, 29);
            this.btnShowSetupForm.TabIndex = 1;
            this.btnShowSetupForm.Text = "showSetup";
            this.btnShowSetupForm.UseVisualStyleBackColor = true;
            this.btnShowSetupForm.Click += new System.EventHandler(this.OpenChildWindowClick);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button4);
            this.groupBox2.Controls.Add(this.credentialStatusLabel);
            this.groupBox2.Controls.Add(this.btnGetPW);
            this.groupBox2.Controls.Add(this.btnStorePW);
            this.groupBox2.Controls.Add(this.linkLabel1);
            this.groupBox2.Controls.Add(this.customDomainCheck);
            this.groupBox2.Controls.Add(this.passwordBox);
            this.groupBox2.Controls.Add(this.userNameBox);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(20, 26);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox2.Size = new System.Drawing.Size(650, 370);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Security Items";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(357, 239);
            this.button4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(84, 29);
            this.button4.TabIndex = 10;
            this.button4.Text = "testCreds";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.OnReconnectClick);
            // 
            // credentialStatusLabel
            // 
            this.credentialStatusLabel.AutoSize = true;
            this.credentialStatusLabel.Location = new System.Drawing.Point(191, 209);
            this.credentialStatusLabel.Name = "label5";
            this.credentialStatusLabel.Size = new System.Drawing.Size(51, 20);
            this.credentialStatusLabel.TabIndex = 9;
            this.credentialStatusLabel.Text = "label5";
            // 
            // btnGetPW
            // 
            this.btnGetPW.Location = new System.Drawing.Point(357, 201);
            this.btnGetPW.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnGetPW.Name = "btnGetPW";
            this.btnGetPW.Size = new System.Drawing.Size(84, 29);
            this.btnGetPW.TabIndex = 8;
            this.btnGetPW.Text = "getPW";
            this.btnGetPW.UseVisualStyleBackColor = true;
            this.btnGetPW.Click += new System.EventHandler(this.RefreshCredentialStatus);
            // 
            // btnStorePW
            // 
            this.btnStorePW.Location = new System.Drawing.Point(357, 165);
            this.btnStorePW.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnStorePW.Name = "btnStorePW";
            this.btnStorePW.Size = new System.Drawing.Size(84, 29);
            this.btnStorePW.TabIndex = 7;
            this.btnStorePW.Text = "StorePW";
            this.btnStorePW.UseVisualStyleBackColor = true;
            this.btnStorePW.Click += new System.EventHandler(this.SaveCredentialsClick);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(-1, 268);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(183, 20);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "About Pelmetro security";
            // 
            // customDomainCheck
            // 
            this.customDomainCheck.AutoSize = true;
            this.customDomainCheck.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.customDomainCheck.Location = new System.Drawing.Point(195, 90);
            this.customDomainCheck.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.customDomainCheck.Name = "checkBoxPremiumAcct";
            this.customDomainCheck.Size = new System.Drawing.Size(133, 24);
            this.customDomainCheck.TabIndex = 4;
            this.customDomainCheck.Text = "Premium Acct";
            this.customDomainCheck.UseVisualStyleBackColor = true;
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(195, 165);
            this.passwordBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.passwordBox.Name = "maskedTextBoxPassWord";
            this.passwordBox.Size = new System.Drawing.Size(112, 26);
            this.passwordBox.TabIndex = 3;
            // 
            // userNameBox
            // 
            this.userNameBox.Location = new System.Drawing.Point(195, 40);
            this.userNameBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.userNameBox.Name = "textBoxUserName";
            this.userNameBox.Size = new System.Drawing.Size(311, 26);
            this.userNameBox.TabIndex = 2;
            this.userNameBox.Leave += new System.EventHandler(this.OnUserNameTextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 165);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "Password";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 39);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(174, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "Google docs username";
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayMenu;
            this.trayIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("PelmetroNotifyIcon.Icon")));
            this.trayIcon.Text = "Pelmetro";
            this.trayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTrayMouseUp);
            this.trayIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnTrayDoubleClick);
            // 
            // trayMenu
            // 
            this.trayMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.trayMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DifferentUserMenuItem,
            this.syncSummaryToolStripMenuItem,
            this.toolStripMenuItem1,
            this.newToolStripMenuItem,
            this.recentGoogleFilesMenuItem,
            this.findInGoogleDocsToolStripMenuItem,
            this.openLocalFolderToolStripMenuItem,
            this.searchToolStripMenuItem,
            this.toolStripMenuItem2,
            this.forceSyncNowToolStripMenuItem,
            this.SyncMenuItem,
            this.detailedStatusToolStripMenuItem,
            this.toolStripMenuItem4,
            this.showQuotaToolStripMenuItem,
            this.toolStripMenuItem3,
            this.registerToolStripMenuItem,
            this.inviteAfriendToolStripMenuItem,
            this.preferencesToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.exitToolStripMenuItem,
            this.syncMenuItem});
            this.trayMenu.Name = "PelmetroMenu";
            this.trayMenu.Size = new System.Drawing.Size(253, 568);
            this.trayMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ShowTrayMenu);
            // 
            // DifferentUserMenuItem
            // 
            this.DifferentUserMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic);
            this.DifferentUserMenuItem.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.DifferentUserMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("myusernameToolStripMenuItem.Image")));
            this.DifferentUserMenuItem.Name = "myusernameToolStripMenuItem";
            this.DifferentUserMenuItem.Size = new System.Drawing.Size(252, 30);
            this.DifferentUserMenuItem.Text = "Pelmetro";
            this.DifferentUserMenuItem.Visible = false;
            this.DifferentUserMenuItem.Click += new System.EventHandler(this.OnRunClicked);
            // 
            // syncSummaryToolStripMenuItem
            // 
            this.syncSummaryToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.syncSummaryToolStripMenuItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.syncSummaryToolStripMenuItem.Name = "syncSummaryToolStripMenuItem";
            this.syncSummaryToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.syncSummaryToolStripMenuItem.Text = "No Sync Yet";
            this.syncSummaryToolStripMenuItem.Click += new System.EventHandler(this.OnRunClicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(249, 6);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.documentToolStripMenuItem,
            this.presentationToolStripMenuItem,
            this.spreadsheetToolStripMenuItem,
            this.formToolStripMenuItem,
            this.drawingToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.fromTemplateToolStripMenuItem,
            this.toolStripMenuItem5,
            this.emailToolStripMenuItem,
            this.calendarToolStripMenuItem});
            this.newToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripMenuItem.Image")));
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.ToolTipText = "Create a new item";
            // 
            // documentToolStripMenuItem
            // 
            this.documentToolStripMenuItem.Image = ImageResources.gdoc_doc_new;
            this.documentToolStripMenuItem.Name = "documentToolStripMenuItem";
            this.documentToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.documentToolStripMenuItem.Text = "&Document";
            this.documentToolStripMenuItem.Click += new System.EventHandler(this.CreateDocumentClick);
            // 
            // presentationToolStripMenuItem
            // 
            this.presentationToolStripMenuItem.Image = ImageResources.presentation;
            this.presentationToolStripMenuItem.Name = "presentationToolStripMenuItem";
            this.presentationToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.presentationToolStripMenuItem.Text = "&Presentation";
            this.presentationToolStripMenuItem.Click += new System.EventHandler(this.CreatePresentationClick);
            // 
            // spreadsheetToolStripMenuItem
            // 
            this.spreadsheetToolStripMenuItem.Image = ImageResources.spreadsheet;
            this.spreadsheetToolStripMenuItem.Name = "spreadsheetToolStripMenuItem";
            this.spreadsheetToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.spreadsheetToolStripMenuItem.Text = "&Spreadsheet";
            this.spreadsheetToolStripMenuItem.Click += new System.EventHandler(this.CreateSpreadsheetClick);
            // 
            // formToolStripMenuItem
            // 
            this.formToolStripMenuItem.Image = ImageResources.form;
            this.formToolStripMenuItem.Name = "formToolStripMenuItem";
            this.formToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.formToolStripMenuItem.Text = "&Form";
            this.formToolStripMenuItem.Click += new System.EventHandler(this.CreateFormClick);
            // 
            // drawingToolStripMenuItem
            // 
            this.drawingToolStripMenuItem.Image = ImageResources.icon_6_drawing;
            this.drawingToolStripMenuItem.Name = "drawinToolStripMenuItem";
            this.drawingToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.drawingToolStripMenuItem.Text = "&Drawing";
            this.drawingToolStripMenuItem.Click += new System.EventHandler(this.CreateDrawingClick);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.Image = ImageResources.GreenTick;
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.projectToolStripMenuItem.Text = "&Project task";
            this.projectToolStripMenuItem.Click += new System.EventHandler(this.OpenTasksClick);
            // 
            // fromTemplateToolStripMenuItem
            // 
            this.fromTemplateToolStripMenuItem.Name = "fromTemplateToolStripMenuItem";
            this.fromTemplateToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.fromTemplateToolStripMenuItem.Text = "From &Template";
            this.fromTemplateToolStripMenuItem.Click += new System.EventHandler(this.OpenTemplatesClick);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(214, 6);
            // 
            // emailToolStripMenuItem
            // 
            this.emailToolStripMenuItem.Image = ImageResources.gmail;
            this.emailToolStripMenuItem.Name = "emailToolStripMenuItem";
            this.emailToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.emailToolStripMenuItem.Text = "&Email";
            this.emailToolStripMenuItem.Click += new System.EventHandler(this.ComposeMailClick);
            // 
            // calendarToolStripMenuItem
            // 
            this.calendarToolStripMenuItem.Image = ImageResources.calendar;
            this.calendarToolStripMenuItem.Name = "calendarToolStripMenuItem";
            this.calendarToolStripMenuItem.Size = new System.Drawing.Size(217, 30);
            this.calendarToolStripMenuItem.Text = "&Calendar";
            this.calendarToolStripMenuItem.Click += new System.EventHandler(this.OpenCalendarClick);
            // 
            // recentGoogleFilesMenuItem
            // 
            this.recentGoogleFilesMenuItem.DropDown = this.helperMenu;
            this.recentGoogleFilesMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("gooToolStripMenuItem.Image")));
            this.recentGoogleFilesMenuItem.Name = "gooToolStripMenuItem";
            this.recentGoogleFilesMenuItem.Size = new System.Drawing.Size(252, 30);
            this.recentGoogleFilesMenuItem.Text = "&Recent Google Files";
            this.recentGoogleFilesMenuItem.Click += new System.EventHandler(this.OnFormShown);
            // 
            // helperMenu
            // 
            this.helperMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.helperMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noSyncYetToolStripMenuItem,
            this.noSyncYetToolStripMenuItem1,
            this.noSyncYetToolStripMenuItem2,
            this.noSyncYetToolStripMenuItem3});
            this.helperMenu.Name = "contextMenuRecentGoogle";
            this.helperMenu.OwnerItem = this.recentGoogleFilesMenuItem;
            this.helperMenu.Size = new System.Drawing.Size(188, 124);
            // 
            // noSyncYetToolStripMenuItem
            // 
            this.noSyncYetToolStripMenuItem.Image = ImageResources.RedErrorCross;
            this.noSyncYetToolStripMenuItem.Name = "noSyncYetToolStripMenuItem";
            this.noSyncYetToolStripMenuItem.Size = new System.Drawing.Size(187, 30);
            this.noSyncYetToolStripMenuItem.Text = "no sync yet";
            this.noSyncYetToolStripMenuItem.Click += new System.EventHandler(this.OpenRecentDocFirst);
            // 
            // noSyncYetToolStripMenuItem1
            // 
            this.noSyncYetToolStripMenuItem1.Name = "noSyncYetToolStripMenuItem1";
            this.noSyncYetToolStripMenuItem1.Size = new System.Drawing.Size(187, 30);
            this.noSyncYetToolStripMenuItem1.Text = "_";
            this.noSyncYetToolStripMenuItem1.Click += new System.EventHandler(this.OpenRecentDocSecond);
            // 
            // noSyncYetToolStripMenuItem2
            // 
            this.noSyncYetToolStripMenuItem2.Name = "noSyncYetToolStripMenuItem2";
            this.noSyncYetToolStripMenuItem2.Size = new System.Drawing.Size(187, 30);
            this.noSyncYetToolStripMenuItem2.Text = "_";
            this.noSyncYetToolStripMenuItem2.Click += new System.EventHandler(this.OpenRecentDocThird);
            // 
            // noSyncYetToolStripMenuItem3
            // 
            this.noSyncYetToolStripMenuItem3.Name = "noSyncYetToolStripMenuItem3";
            this.noSyncYetToolStripMenuItem3.Size = new System.Drawing.Size(187, 30);
            this.noSyncYetToolStripMenuItem3.Text = "_";
            this.noSyncYetToolStripMenuItem3.Click += new System.EventHandler(this.OpenRecentDocFourth);
            // 
            // findInGoogleDocsToolStripMenuItem
            // 
            this.findInGoogleDocsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("findInGoogleDocsToolStripMenuItem.Image")));
            this.findInGoogleDocsToolStripMenuItem.Name = "findInGoogleDocsToolStripMenuItem";
            this.findInGoogleDocsToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.findInGoogleDocsToolStripMenuItem.Text = "Open &Google Drive";
            this.findInGoogleDocsToolStripMenuItem.Click += new System.EventHandler(this.OpenGoogleDriveHome);
            // 
            // openLocalFolderToolStripMenuItem
            // 
            this.openLocalFolderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openLocalFolderToolStripMenuItem.Image")));
            this.openLocalFolderToolStripMenuItem.Name = "openLocalFolderToolStripMenuItem";
            this.openLocalFolderToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.openLocalFolderToolStripMenuItem.Text = "Open &Local Folder";
            this.openLocalFolderToolStripMenuItem.Click += new System.EventHandler(this.OnOpenFolderClick);
            // 
            // searchToolStripMenuItem
            // 
            this.searchToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("searchToolStripMenuItem.Image")));
            this.searchToolStripMenuItem.Name = "searchToolStripMenuItem";
            this.searchToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.searchToolStripMenuItem.Text = "Search";
            this.searchToolStripMenuItem.Visible = false;
            this.searchToolStripMenuItem.Click += new System.EventHandler(this.OnPreferencesClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(249, 6);
            // 
            // forceSyncNowToolStripMenuItem
            // 
            this.forceSyncNowToolStripMenuItem.Name = "forceSyncNowToolStripMenuItem";
            this.forceSyncNowToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.forceSyncNowToolStripMenuItem.Text = "&Force Sync Now";
            this.forceSyncNowToolStripMenuItem.Visible = false;
            this.forceSyncNowToolStripMenuItem.Click += new System.EventHandler(this.OnResetClicked);
            // 
            // SyncMenuItem
            // 
            this.SyncMenuItem.Name = "pauseSyncToolStripMenuItem";
            this.SyncMenuItem.Size = new System.Drawing.Size(252, 30);
            this.SyncMenuItem.Text = "S&tart Sync Now";
            this.SyncMenuItem.ToolTipText = "Pause or restart syncing between this computer and Google";
            this.SyncMenuItem.Click += new System.EventHandler(this.OnStatusClick);
            // 
            // detailedStatusToolStripMenuItem
            // 
            this.detailedStatusToolStripMenuItem.Name = "detailedStatusToolStripMenuItem";
            this.detailedStatusToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.detailedStatusToolStripMenuItem.Text = "Sh&ow Status";
            this.detailedStatusToolStripMenuItem.ToolTipText = "Show more detailed sync status";
            this.detailedStatusToolStripMenuItem.Click += new System.EventHandler(this.OnStatusMenuClick);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(249, 6);
            // 
            // showQuotaToolStripMenuItem
            // 
            this.showQuotaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moreInfoToolStripMenuItem});
            this.showQuotaToolStripMenuItem.Name = "showQuotaToolStripMenuItem";
            this.showQuotaToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.showQuotaToolStripMenuItem.Text = "Space used";
            this.showQuotaToolStripMenuItem.ToolTipText = "Show the available space on Google Docs, and get more if you need it.";
            this.showQuotaToolStripMenuItem.Visible = false;
            this.showQuotaToolStripMenuItem.Click += new System.EventHandler(this.ShowStatusFormClick);
            // 
            // moreInfoToolStripMenuItem
            // 
            this.moreInfoToolStripMenuItem.Name = "moreInfoToolStripMenuItem";
            this.moreInfoToolStripMenuItem.Size = new System.Drawing.Size(175, 30);
            this.moreInfoToolStripMenuItem.Text = "More info";
            this.moreInfoToolStripMenuItem.ToolTipText = "Show the available space on Google Docs, and get more if you need it.";
            this.moreInfoToolStripMenuItem.Click += new System.EventHandler(this.OpenStatusFromMenu);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(249, 6);
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("registerToolStripMenuItem.Image")));
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.registerToolStripMenuItem.Text = "Register Pelmetro";
            this.registerToolStripMenuItem.ToolTipText = "Get more powerful syncing features";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.OnSyncNowClick);
            // 
            // inviteAfriendToolStripMenuItem
            // 
            this.inviteAfriendToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("inviteAfriendToolStripMenuItem.Image")));
            this.inviteAfriendToolStripMenuItem.Name = "inviteAfriendToolStripMenuItem";
            this.inviteAfriendToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.inviteAfriendToolStripMenuItem.Text = "Free &Bonus Quota";
            this.inviteAfriendToolStripMenuItem.ToolTipText = "invite someone to join Pelmetro and get bonus file quota";
            this.inviteAfriendToolStripMenuItem.Click += new System.EventHandler(this.RunUpdateCheckClick);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("Preferences.Image")));
            this.preferencesToolStripMenuItem.Name = "Preferences";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.preferencesToolStripMenuItem.Text = "P&references";
            this.preferencesToolStripMenuItem.ToolTipText = "Adjust program settings";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.OnResumeClick);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.OnOptionsClick);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpPagesToolStripMenuItem,
            this.faqToolStripMenuItem,
            this.forumsToolStripMenuItem});
            this.helpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("heloToolStripMenuItem.Image")));
            this.helpToolStripMenuItem.Name = "heloToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.ToolTipText = "Get help on Syncing, answers to common questions";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.OnHelpClick);
            // 
            // helpPagesToolStripMenuItem
            // 
            this.helpPagesToolStripMenuItem.Image = ImageResources.help_icon_16;
            this.helpPagesToolStripMenuItem.Name = "helpPagesToolStripMenuItem";
            this.helpPagesToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
            this.helpPagesToolStripMenuItem.Text = "Get help";
            this.helpPagesToolStripMenuItem.ToolTipText = "Find help";
            this.helpPagesToolStripMenuItem.Click += new System.EventHandler(this.OpenHelpClick);
            // 
            // faqToolStripMenuItem
            // 
            this.faqToolStripMenuItem.Name = "fAQToolStripMenuItem";
            this.faqToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
            this.faqToolStripMenuItem.Text = "FAQ";
            this.faqToolStripMenuItem.ToolTipText = "view answers to common questions";
            this.faqToolStripMenuItem.Click += new System.EventHandler(this.OpenFaqClick);
            // 
            // forumsToolStripMenuItem
            // 
            this.forumsToolStripMenuItem.Name = "forumsToolStripMenuItem";
            this.forumsToolStripMenuItem.Size = new System.Drawing.Size(163, 30);
            this.forumsToolStripMenuItem.Text = "Forums";
            this.forumsToolStripMenuItem.ToolTipText = "join the Pelmetro community";
            this.forumsToolStripMenuItem.Click += new System.EventHandler(this.OpenForumsClick);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("Exit.Image")));
            this.exitToolStripMenuItem.Name = "Exit";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(252, 30);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitMenuClick);
            // 
            // syncMenuItem
            // 
            this.syncMenuItem.Name = "showDebugToolStripMenuItem";
            this.syncMenuItem.Size = new System.Drawing.Size(252, 30);
            this.syncMenuItem.Text = "Show_&Debug!";
            this.syncMenuItem.Click += new System.EventHandler(this.OnToggleVisibilityClick);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(402, 21);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(133, 30);
            this.button8.TabIndex = 30;
            this.button8.Text = "TeamDriv";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.OnSyncEngineResume);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1156, 889);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Form1";
            this.Text = "Pelmetro Background";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormClosing);
            this.Load += new System.EventHandler(this.OnSubFormsCreated);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updater)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.trayMenu.ResumeLayout(false);
            this.helperMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
