using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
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
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.listView1 = new System.Windows.Forms.ListView();
            this.FileName = new System.Windows.Forms.ColumnHeader();
            this.FileTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ConvF = new System.Windows.Forms.ColumnHeader();
            this.button1 = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.automaticUpdater1 = new wyDay.Controls.AutomaticUpdater();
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
            this.progressBarUL = new System.Windows.Forms.ProgressBar();
            this.progressBarDL = new System.Windows.Forms.ProgressBar();
            this.messageRTextBox = new System.Windows.Forms.RichTextBox();
            this.btndlF2 = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.btnShowSetupForm = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button4 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnGetPW = new System.Windows.Forms.Button();
            this.btnStorePW = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.checkBoxPremiumAcct = new System.Windows.Forms.CheckBox();
            this.maskedTextBoxPassWord = new System.Windows.Forms.MaskedTextBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PelmetroNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.PelmetroMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.myusernameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncSummaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spreadsheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.formToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.drawinToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.emailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.calendarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gooToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuRecentGoogle = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.noSyncYetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.noSyncYetToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.findInGoogleDocsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLocalFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.forceSyncNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseSyncToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailedStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.showQuotaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moreInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inviteAfriendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Preferences = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.heloToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpPagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fAQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.forumsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.showDebugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnChangeFeed = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.automaticUpdater1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.PelmetroMenu.SuspendLayout();
            this.contextMenuRecentGoogle.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(1, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1001, 700);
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
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(993, 671);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSerF3eof
            // 
            this.btnSerF3eof.Location = new System.Drawing.Point(743, 33);
            this.btnSerF3eof.Name = "btnSerF3eof";
            this.btnSerF3eof.Size = new System.Drawing.Size(75, 28);
            this.btnSerF3eof.TabIndex = 18;
            this.btnSerF3eof.Text = "serF3eof";
            this.btnSerF3eof.UseVisualStyleBackColor = true;
            this.btnSerF3eof.Click += new System.EventHandler(this.btnSerF3eof_Click);
            // 
            // btnLoadF3
            // 
            this.btnLoadF3.Location = new System.Drawing.Point(662, 33);
            this.btnLoadF3.Name = "btnLoadF3";
            this.btnLoadF3.Size = new System.Drawing.Size(75, 28);
            this.btnLoadF3.TabIndex = 17;
            this.btnLoadF3.Text = "LoadF3";
            this.btnLoadF3.UseVisualStyleBackColor = true;
            this.btnLoadF3.Click += new System.EventHandler(this.btnLoadF3_Click);
            // 
            // btnSort2
            // 
            this.btnSort2.Location = new System.Drawing.Point(389, 36);
            this.btnSort2.Name = "btnSort2";
            this.btnSort2.Size = new System.Drawing.Size(75, 25);
            this.btnSort2.TabIndex = 16;
            this.btnSort2.Text = "tSort";
            this.btnSort2.UseVisualStyleBackColor = true;
            this.btnSort2.Click += new System.EventHandler(this.btnSort2_Click);
            // 
            // btnDSerz
            // 
            this.btnDSerz.Location = new System.Drawing.Point(581, 35);
            this.btnDSerz.Name = "btnDSerz";
            this.btnDSerz.Size = new System.Drawing.Size(75, 26);
            this.btnDSerz.TabIndex = 15;
            this.btnDSerz.Text = "DeSerz";
            this.btnDSerz.UseVisualStyleBackColor = true;
            this.btnDSerz.Click += new System.EventHandler(this.btnDSerz_Click);
            // 
            // btnSerialize
            // 
            this.btnSerialize.Location = new System.Drawing.Point(511, 35);
            this.btnSerialize.Name = "btnSerialize";
            this.btnSerialize.Size = new System.Drawing.Size(64, 26);
            this.btnSerialize.TabIndex = 14;
            this.btnSerialize.Text = "Serialize";
            this.btnSerialize.UseVisualStyleBackColor = true;
            this.btnSerialize.Click += new System.EventHandler(this.btnSerialize_Click);
            // 
            // btnDrawList
            // 
            this.btnDrawList.Location = new System.Drawing.Point(305, 38);
            this.btnDrawList.Name = "btnDrawList";
            this.btnDrawList.Size = new System.Drawing.Size(75, 25);
            this.btnDrawList.TabIndex = 13;
            this.btnDrawList.Text = "DrawList";
            this.btnDrawList.UseVisualStyleBackColor = true;
            this.btnDrawList.Click += new System.EventHandler(this.btnDrawList_Click);
            // 
            // btnCompare
            // 
            this.btnCompare.Location = new System.Drawing.Point(177, 38);
            this.btnCompare.Name = "btnCompare";
            this.btnCompare.Size = new System.Drawing.Size(75, 25);
            this.btnCompare.TabIndex = 12;
            this.btnCompare.Text = "Compare";
            this.btnCompare.UseVisualStyleBackColor = true;
            this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
            // 
            // listView2
            // 
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4});
            this.listView2.Location = new System.Drawing.Point(62, 377);
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(869, 248);
            this.listView2.TabIndex = 11;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "FileName";
            this.columnHeader1.Width = 300;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "File Wr Time";
            this.columnHeader2.Width = 275;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "SyncStatus";
            this.columnHeader4.Width = 121;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = global::WindowsFormsApplication1.Properties.Settings.Default.testsetting;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.FileName,
            this.FileTime,
            this.columnHeader3,
            this.ConvF});
            this.listView1.DataBindings.Add(new System.Windows.Forms.Binding("BorderStyle", global::WindowsFormsApplication1.Properties.Settings.Default, "testsetting", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.listView1.Location = new System.Drawing.Point(62, 83);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(869, 248);
            this.listView1.TabIndex = 10;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // FileName
            // 
            this.FileName.Text = "FileName";
            this.FileName.Width = 300;
            // 
            // FileTime
            // 
            this.FileTime.Text = "File Wr Time";
            this.FileTime.Width = 275;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "SyncStatus";
            this.columnHeader3.Width = 117;
            // 
            // ConvF
            // 
            this.ConvF.Text = "ConvF";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(62, 38);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 9;
            this.button1.Text = "DirList";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.btnChangeFeed);
            this.tabPage2.Controls.Add(this.automaticUpdater1);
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
            this.tabPage2.Controls.Add(this.progressBarUL);
            this.tabPage2.Controls.Add(this.progressBarDL);
            this.tabPage2.Controls.Add(this.messageRTextBox);
            this.tabPage2.Controls.Add(this.btndlF2);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(993, 671);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // automaticUpdater1
            // 
            this.automaticUpdater1.ContainerForm = this;
            this.automaticUpdater1.DaysBetweenChecks = 5;
            this.automaticUpdater1.GUID = "cb901ee6-d4aa-4bc7-b614-4632fff16c5e";
            this.automaticUpdater1.Location = new System.Drawing.Point(29, 627);
            this.automaticUpdater1.Name = "automaticUpdater1";
            this.automaticUpdater1.Size = new System.Drawing.Size(16, 16);
            this.automaticUpdater1.TabIndex = 28;
            this.automaticUpdater1.WaitBeforeCheckSecs = 300;
            this.automaticUpdater1.wyUpdateCommandline = null;
            this.automaticUpdater1.wyUpdateLocation = "wyUpdate.exe ";
            this.automaticUpdater1.Cancelled += new System.EventHandler(this.automaticUpdater1_Cancelled);
            this.automaticUpdater1.ClosingAborted += new System.EventHandler(this.automaticUpdater1_ClosingAborted);
            this.automaticUpdater1.UpdateFailed += new wyDay.Controls.FailHandler(this.automaticUpdater1_DownloadingOrExtractingFailed);
            this.automaticUpdater1.ReadyToBeInstalled += new System.EventHandler(this.automaticUpdater1_ReadyToBeInstalled);
            this.automaticUpdater1.UpToDate += new wyDay.Controls.SuccessHandler(this.automaticUpdater1_UpToDate);
            this.automaticUpdater1.DownloadingOrExtractingFailed += new wyDay.Controls.FailHandler(this.automaticUpdater1_DownloadingOrExtractingFailed);
            this.automaticUpdater1.BeforeDownloading += new wyDay.Controls.BeforeHandler(this.automaticUpdater1_BeforeDownloading);
            this.automaticUpdater1.CheckingFailed += new wyDay.Controls.FailHandler(this.automaticUpdater1_CheckingFailed);
            this.automaticUpdater1.UpdateSuccessful += new wyDay.Controls.SuccessHandler(this.automaticUpdater1_UpdateSuccessful);
            this.automaticUpdater1.BeforeChecking += new wyDay.Controls.BeforeHandler(this.automaticUpdater1_BeforeChecking);
            this.automaticUpdater1.UpdateAvailable += new System.EventHandler(this.automaticUpdater1_UpdateAvailable);
            // 
            // btnAskMerge
            // 
            this.btnAskMerge.Location = new System.Drawing.Point(502, 154);
            this.btnAskMerge.Name = "btnAskMerge";
            this.btnAskMerge.Size = new System.Drawing.Size(75, 23);
            this.btnAskMerge.TabIndex = 27;
            this.btnAskMerge.Text = "askMerg";
            this.btnAskMerge.UseVisualStyleBackColor = true;
            this.btnAskMerge.Click += new System.EventHandler(this.btnAskMerge_Click);
            // 
            // btnCheckForNewOnGDocs
            // 
            this.btnCheckForNewOnGDocs.Location = new System.Drawing.Point(604, 161);
            this.btnCheckForNewOnGDocs.Name = "btnCheckForNewOnGDocs";
            this.btnCheckForNewOnGDocs.Size = new System.Drawing.Size(90, 23);
            this.btnCheckForNewOnGDocs.TabIndex = 26;
            this.btnCheckForNewOnGDocs.Text = "newonGD?";
            this.btnCheckForNewOnGDocs.UseVisualStyleBackColor = true;
            this.btnCheckForNewOnGDocs.Click += new System.EventHandler(this.btnCheckForNewOnGDocs_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(3, 3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(987, 25);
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
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "updateBtn2";
            // 
            // btnShowEnv
            // 
            this.btnShowEnv.Location = new System.Drawing.Point(634, 45);
            this.btnShowEnv.Name = "btnShowEnv";
            this.btnShowEnv.Size = new System.Drawing.Size(75, 23);
            this.btnShowEnv.TabIndex = 22;
            this.btnShowEnv.Text = "showEnv";
            this.btnShowEnv.UseVisualStyleBackColor = true;
            this.btnShowEnv.Click += new System.EventHandler(this.btnShowEnv_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(876, 73);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 21;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.appsettings_default);
            this.groupBox1.Controls.Add(this.appsettings_dser);
            this.groupBox1.Controls.Add(this.appsettings_ser);
            this.groupBox1.Location = new System.Drawing.Point(854, 102);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(108, 109);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "AppSettings";
            // 
            // appsettings_default
            // 
            this.appsettings_default.Location = new System.Drawing.Point(22, 82);
            this.appsettings_default.Name = "appsettings_default";
            this.appsettings_default.Size = new System.Drawing.Size(75, 23);
            this.appsettings_default.TabIndex = 2;
            this.appsettings_default.Text = "default";
            this.appsettings_default.UseVisualStyleBackColor = true;
            this.appsettings_default.Click += new System.EventHandler(this.appsettings_default_Click);
            // 
            // appsettings_dser
            // 
            this.appsettings_dser.Location = new System.Drawing.Point(22, 52);
            this.appsettings_dser.Name = "appsettings_dser";
            this.appsettings_dser.Size = new System.Drawing.Size(75, 23);
            this.appsettings_dser.TabIndex = 1;
            this.appsettings_dser.Text = "dserz";
            this.appsettings_dser.UseVisualStyleBackColor = true;
            this.appsettings_dser.Click += new System.EventHandler(this.appsettings_dser_Click);
            // 
            // appsettings_ser
            // 
            this.appsettings_ser.Location = new System.Drawing.Point(22, 22);
            this.appsettings_ser.Name = "appsettings_ser";
            this.appsettings_ser.Size = new System.Drawing.Size(75, 23);
            this.appsettings_ser.TabIndex = 0;
            this.appsettings_ser.Text = "serialz";
            this.appsettings_ser.UseVisualStyleBackColor = true;
            this.appsettings_ser.Click += new System.EventHandler(this.appsettings_ser_Click);
            // 
            // btnInitLoop
            // 
            this.btnInitLoop.Location = new System.Drawing.Point(860, 17);
            this.btnInitLoop.Name = "btnInitLoop";
            this.btnInitLoop.Size = new System.Drawing.Size(75, 23);
            this.btnInitLoop.TabIndex = 19;
            this.btnInitLoop.Text = "InitLoop";
            this.btnInitLoop.UseVisualStyleBackColor = true;
            this.btnInitLoop.Click += new System.EventHandler(this.btnInitLoop_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(717, 190);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 18;
            this.button2.Text = "listRDel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnShowDelRen
            // 
            this.btnShowDelRen.Location = new System.Drawing.Point(607, 190);
            this.btnShowDelRen.Name = "btnShowDelRen";
            this.btnShowDelRen.Size = new System.Drawing.Size(87, 23);
            this.btnShowDelRen.TabIndex = 17;
            this.btnShowDelRen.Text = "showLDelRen";
            this.btnShowDelRen.UseVisualStyleBackColor = true;
            this.btnShowDelRen.Click += new System.EventHandler(this.btnShowDelRen_Click);
            // 
            // btnTestArbUp
            // 
            this.btnTestArbUp.Location = new System.Drawing.Point(502, 184);
            this.btnTestArbUp.Name = "btnTestArbUp";
            this.btnTestArbUp.Size = new System.Drawing.Size(75, 28);
            this.btnTestArbUp.TabIndex = 16;
            this.btnTestArbUp.Text = "testArbUp";
            this.btnTestArbUp.UseVisualStyleBackColor = true;
            this.btnTestArbUp.Click += new System.EventHandler(this.btnTestArbUp_Click);
            // 
            // btnTestAuth
            // 
            this.btnTestAuth.BackColor = System.Drawing.Color.DarkGray;
            this.btnTestAuth.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Strikeout, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTestAuth.Location = new System.Drawing.Point(401, 184);
            this.btnTestAuth.Name = "btnTestAuth";
            this.btnTestAuth.Size = new System.Drawing.Size(75, 29);
            this.btnTestAuth.TabIndex = 15;
            this.btnTestAuth.Text = "testAuth";
            this.btnTestAuth.UseVisualStyleBackColor = false;
            this.btnTestAuth.Click += new System.EventHandler(this.btnTestAuth_Click);
            // 
            // btnResUpD
            // 
            this.btnResUpD.Location = new System.Drawing.Point(257, 17);
            this.btnResUpD.Name = "btnResUpD";
            this.btnResUpD.Size = new System.Drawing.Size(75, 23);
            this.btnResUpD.TabIndex = 14;
            this.btnResUpD.Text = "ResUpD";
            this.btnResUpD.UseVisualStyleBackColor = true;
            this.btnResUpD.Click += new System.EventHandler(this.btnResUpD_Click);
            // 
            // btnResUp
            // 
            this.btnResUp.Location = new System.Drawing.Point(175, 17);
            this.btnResUp.Name = "btnResUp";
            this.btnResUp.Size = new System.Drawing.Size(75, 23);
            this.btnResUp.TabIndex = 13;
            this.btnResUp.Text = "ResUp";
            this.btnResUp.UseVisualStyleBackColor = true;
            this.btnResUp.Click += new System.EventHandler(this.btnResUp_Click);
            // 
            // btnW32TS
            // 
            this.btnW32TS.Location = new System.Drawing.Point(533, 46);
            this.btnW32TS.Name = "btnW32TS";
            this.btnW32TS.Size = new System.Drawing.Size(75, 23);
            this.btnW32TS.TabIndex = 12;
            this.btnW32TS.Text = "W32TSnow";
            this.btnW32TS.UseVisualStyleBackColor = true;
            this.btnW32TS.Click += new System.EventHandler(this.btnW32TS_Click);
            // 
            // btnKillThr
            // 
            this.btnKillThr.Location = new System.Drawing.Point(410, 46);
            this.btnKillThr.Name = "btnKillThr";
            this.btnKillThr.Size = new System.Drawing.Size(75, 23);
            this.btnKillThr.TabIndex = 11;
            this.btnKillThr.Text = "KillThr";
            this.btnKillThr.UseVisualStyleBackColor = true;
            this.btnKillThr.Click += new System.EventHandler(this.btnKillThr_Click);
            // 
            // btnAbortThreads
            // 
            this.btnAbortThreads.Location = new System.Drawing.Point(329, 46);
            this.btnAbortThreads.Name = "btnAbortThreads";
            this.btnAbortThreads.Size = new System.Drawing.Size(75, 23);
            this.btnAbortThreads.TabIndex = 10;
            this.btnAbortThreads.Text = "AbortThrd";
            this.btnAbortThreads.UseVisualStyleBackColor = true;
            this.btnAbortThreads.Click += new System.EventHandler(this.btnAbortThreads_Click);
            // 
            // btnTestCreateDoc
            // 
            this.btnTestCreateDoc.Location = new System.Drawing.Point(287, 184);
            this.btnTestCreateDoc.Name = "btnTestCreateDoc";
            this.btnTestCreateDoc.Size = new System.Drawing.Size(75, 29);
            this.btnTestCreateDoc.TabIndex = 9;
            this.btnTestCreateDoc.Text = "test credoc";
            this.btnTestCreateDoc.UseVisualStyleBackColor = true;
            this.btnTestCreateDoc.Click += new System.EventHandler(this.btnTestCreateDoc_Click);
            // 
            // btnGetDocList
            // 
            this.btnGetDocList.Location = new System.Drawing.Point(153, 184);
            this.btnGetDocList.Name = "btnGetDocList";
            this.btnGetDocList.Size = new System.Drawing.Size(69, 28);
            this.btnGetDocList.TabIndex = 8;
            this.btnGetDocList.Text = "getDocList";
            this.btnGetDocList.UseVisualStyleBackColor = true;
            this.btnGetDocList.Click += new System.EventHandler(this.btnGetDocList_Click);
            // 
            // btnGLogin
            // 
            this.btnGLogin.Location = new System.Drawing.Point(53, 182);
            this.btnGLogin.Name = "btnGLogin";
            this.btnGLogin.Size = new System.Drawing.Size(69, 31);
            this.btnGLogin.TabIndex = 7;
            this.btnGLogin.Text = "GLogin";
            this.btnGLogin.UseVisualStyleBackColor = true;
            this.btnGLogin.Click += new System.EventHandler(this.btnGLogin_Click);
            // 
            // btnULF1
            // 
            this.btnULF1.Location = new System.Drawing.Point(175, 46);
            this.btnULF1.Name = "btnULF1";
            this.btnULF1.Size = new System.Drawing.Size(75, 23);
            this.btnULF1.TabIndex = 6;
            this.btnULF1.Text = "ul F1";
            this.btnULF1.UseVisualStyleBackColor = true;
            this.btnULF1.Click += new System.EventHandler(this.btnULF1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(61, 136);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 17);
            this.label2.TabIndex = 5;
            this.label2.Text = "UL";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(58, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "DL";
            // 
            // progressBarUL
            // 
            this.progressBarUL.Location = new System.Drawing.Point(122, 131);
            this.progressBarUL.Name = "progressBarUL";
            this.progressBarUL.Size = new System.Drawing.Size(662, 23);
            this.progressBarUL.TabIndex = 3;
            // 
            // progressBarDL
            // 
            this.progressBarDL.Location = new System.Drawing.Point(122, 102);
            this.progressBarDL.Name = "progressBarDL";
            this.progressBarDL.Size = new System.Drawing.Size(662, 23);
            this.progressBarDL.TabIndex = 2;
            // 
            // messageRTextBox
            // 
            this.messageRTextBox.Location = new System.Drawing.Point(47, 219);
            this.messageRTextBox.Name = "messageRTextBox";
            this.messageRTextBox.Size = new System.Drawing.Size(865, 379);
            this.messageRTextBox.TabIndex = 1;
            this.messageRTextBox.Text = "";
            // 
            // btndlF2
            // 
            this.btndlF2.Location = new System.Drawing.Point(47, 46);
            this.btndlF2.Name = "btndlF2";
            this.btndlF2.Size = new System.Drawing.Size(75, 23);
            this.btndlF2.TabIndex = 0;
            this.btndlF2.Text = "dl F2";
            this.btndlF2.UseVisualStyleBackColor = true;
            this.btndlF2.Click += new System.EventHandler(this.btndlF2_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.button7);
            this.tabPage3.Controls.Add(this.button6);
            this.tabPage3.Controls.Add(this.button5);
            this.tabPage3.Controls.Add(this.btnShowSetupForm);
            this.tabPage3.Controls.Add(this.groupBox2);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(993, 671);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "SecurityTab";
            this.tabPage3.UseVisualStyleBackColor = true;
            this.tabPage3.Enter += new System.EventHandler(this.tabPage3_Enter);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(377, 362);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(75, 23);
            this.button7.TabIndex = 4;
            this.button7.Text = "showSet";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(266, 362);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(90, 23);
            this.button6.TabIndex = 3;
            this.button6.Text = "testSelDir";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(144, 362);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(98, 23);
            this.button5.TabIndex = 2;
            this.button5.Text = "testTlogin";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // btnShowSetupForm
            // 
            this.btnShowSetupForm.Location = new System.Drawing.Point(28, 362);
            this.btnShowSetupForm.Name = "btnShowSetupForm";
            this.btnShowSetupForm.Size = new System.Drawing.Size(98, 23);
            this.btnShowSetupForm.TabIndex = 1;
            this.btnShowSetupForm.Text = "showSetup";
            this.btnShowSetupForm.UseVisualStyleBackColor = true;
            this.btnShowSetupForm.Click += new System.EventHandler(this.btnShowSetupForm_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button4);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.btnGetPW);
            this.groupBox2.Controls.Add(this.btnStorePW);
            this.groupBox2.Controls.Add(this.linkLabel1);
            this.groupBox2.Controls.Add(this.checkBoxPremiumAcct);
            this.groupBox2.Controls.Add(this.maskedTextBoxPassWord);
            this.groupBox2.Controls.Add(this.textBoxUserName);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(18, 21);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(578, 296);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Security Items";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(317, 191);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 10;
            this.button4.Text = "testCreds";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(170, 167);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 17);
            this.label5.TabIndex = 9;
            this.label5.Text = "label5";
            // 
            // btnGetPW
            // 
            this.btnGetPW.Location = new System.Drawing.Point(317, 161);
            this.btnGetPW.Name = "btnGetPW";
            this.btnGetPW.Size = new System.Drawing.Size(75, 23);
            this.btnGetPW.TabIndex = 8;
            this.btnGetPW.Text = "getPW";
            this.btnGetPW.UseVisualStyleBackColor = true;
            this.btnGetPW.Click += new System.EventHandler(this.btnGetPW_Click);
            // 
            // btnStorePW
            // 
            this.btnStorePW.Location = new System.Drawing.Point(317, 132);
            this.btnStorePW.Name = "btnStorePW";
            this.btnStorePW.Size = new System.Drawing.Size(75, 23);
            this.btnStorePW.TabIndex = 7;
            this.btnStorePW.Text = "StorePW";
            this.btnStorePW.UseVisualStyleBackColor = true;
            this.btnStorePW.Click += new System.EventHandler(this.btnStorePW_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(-1, 214);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(163, 17);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "About Pelmetro security";
            // 
            // checkBoxPremiumAcct
            // 
            this.checkBoxPremiumAcct.AutoSize = true;
            this.checkBoxPremiumAcct.CheckAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.checkBoxPremiumAcct.Location = new System.Drawing.Point(173, 72);
            this.checkBoxPremiumAcct.Name = "checkBoxPremiumAcct";
            this.checkBoxPremiumAcct.Size = new System.Drawing.Size(116, 21);
            this.checkBoxPremiumAcct.TabIndex = 4;
            this.checkBoxPremiumAcct.Text = "Premium Acct";
            this.checkBoxPremiumAcct.UseVisualStyleBackColor = true;
            // 
            // maskedTextBoxPassWord
            // 
            this.maskedTextBoxPassWord.Location = new System.Drawing.Point(173, 132);
            this.maskedTextBoxPassWord.Name = "maskedTextBoxPassWord";
            this.maskedTextBoxPassWord.Size = new System.Drawing.Size(100, 22);
            this.maskedTextBoxPassWord.TabIndex = 3;
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Location = new System.Drawing.Point(173, 32);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(277, 22);
            this.textBoxUserName.TabIndex = 2;
            this.textBoxUserName.Leave += new System.EventHandler(this.textBoxUserName_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 132);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 17);
            this.label4.TabIndex = 1;
            this.label4.Text = "Password";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(155, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Google docs username";
            // 
            // PelmetroNotifyIcon
            // 
            this.PelmetroNotifyIcon.ContextMenuStrip = this.PelmetroMenu;
            this.PelmetroNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("PelmetroNotifyIcon.Icon")));
            this.PelmetroNotifyIcon.Text = "Pelmetro";
            this.PelmetroNotifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PelmetroNotifyIcon_MouseClick);
            this.PelmetroNotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.PelmetroNotifyIcon_MouseDoubleClick);
            // 
            // PelmetroMenu
            // 
            this.PelmetroMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.myusernameToolStripMenuItem,
            this.syncSummaryToolStripMenuItem,
            this.toolStripMenuItem1,
            this.newToolStripMenuItem,
            this.gooToolStripMenuItem,
            this.findInGoogleDocsToolStripMenuItem,
            this.openLocalFolderToolStripMenuItem,
            this.toolStripMenuItem2,
            this.forceSyncNowToolStripMenuItem,
            this.pauseSyncToolStripMenuItem,
            this.detailedStatusToolStripMenuItem,
            this.toolStripMenuItem4,
            this.showQuotaToolStripMenuItem,
            this.toolStripMenuItem3,
            this.registerToolStripMenuItem,
            this.inviteAfriendToolStripMenuItem,
            this.Preferences,
            this.aboutToolStripMenuItem,
            this.heloToolStripMenuItem,
            this.Exit,
            this.showDebugToolStripMenuItem});
            this.PelmetroMenu.Name = "PelmetroMenu";
            this.PelmetroMenu.Size = new System.Drawing.Size(214, 436);
            // 
            // myusernameToolStripMenuItem
            // 
            this.myusernameToolStripMenuItem.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic);
            this.myusernameToolStripMenuItem.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.myusernameToolStripMenuItem.Name = "myusernameToolStripMenuItem";
            this.myusernameToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.myusernameToolStripMenuItem.Text = "Pelmetro";
            this.myusernameToolStripMenuItem.Visible = false;
            this.myusernameToolStripMenuItem.Click += new System.EventHandler(this.syncSummaryToolStripMenuItem_Click);
            // 
            // syncSummaryToolStripMenuItem
            // 
            this.syncSummaryToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.syncSummaryToolStripMenuItem.ForeColor = System.Drawing.SystemColors.GrayText;
            this.syncSummaryToolStripMenuItem.Name = "syncSummaryToolStripMenuItem";
            this.syncSummaryToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.syncSummaryToolStripMenuItem.Text = "No Sync Yet";
            this.syncSummaryToolStripMenuItem.Click += new System.EventHandler(this.syncSummaryToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(210, 6);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.documentToolStripMenuItem,
            this.presentationToolStripMenuItem,
            this.spreadsheetToolStripMenuItem,
            this.formToolStripMenuItem,
            this.drawinToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.fromTemplateToolStripMenuItem,
            this.toolStripMenuItem5,
            this.emailToolStripMenuItem,
            this.calendarToolStripMenuItem});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.ToolTipText = "Create a new item";
            // 
            // documentToolStripMenuItem
            // 
            this.documentToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.gdoc_doc_new;
            this.documentToolStripMenuItem.Name = "documentToolStripMenuItem";
            this.documentToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.documentToolStripMenuItem.Text = "&Document";
            this.documentToolStripMenuItem.Click += new System.EventHandler(this.documentToolStripMenuItem_Click_1);
            // 
            // presentationToolStripMenuItem
            // 
            this.presentationToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.presentation;
            this.presentationToolStripMenuItem.Name = "presentationToolStripMenuItem";
            this.presentationToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.presentationToolStripMenuItem.Text = "&Presentation";
            this.presentationToolStripMenuItem.Click += new System.EventHandler(this.presentationToolStripMenuItem_Click);
            // 
            // spreadsheetToolStripMenuItem
            // 
            this.spreadsheetToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.spreadsheet;
            this.spreadsheetToolStripMenuItem.Name = "spreadsheetToolStripMenuItem";
            this.spreadsheetToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.spreadsheetToolStripMenuItem.Text = "&Spreadsheet";
            this.spreadsheetToolStripMenuItem.Click += new System.EventHandler(this.spreadsheetToolStripMenuItem_Click);
            // 
            // formToolStripMenuItem
            // 
            this.formToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.form;
            this.formToolStripMenuItem.Name = "formToolStripMenuItem";
            this.formToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.formToolStripMenuItem.Text = "&Form";
            this.formToolStripMenuItem.Click += new System.EventHandler(this.formToolStripMenuItem_Click);
            // 
            // drawinToolStripMenuItem
            // 
            this.drawinToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.icon_6_drawing;
            this.drawinToolStripMenuItem.Name = "drawinToolStripMenuItem";
            this.drawinToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.drawinToolStripMenuItem.Text = "&Drawing";
            this.drawinToolStripMenuItem.Click += new System.EventHandler(this.drawinToolStripMenuItem_Click);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.GreenTick;
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.projectToolStripMenuItem.Text = "&Project task";
            this.projectToolStripMenuItem.Click += new System.EventHandler(this.projectToolStripMenuItem_Click);
            // 
            // fromTemplateToolStripMenuItem
            // 
            this.fromTemplateToolStripMenuItem.Name = "fromTemplateToolStripMenuItem";
            this.fromTemplateToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.fromTemplateToolStripMenuItem.Text = "From &Template";
            this.fromTemplateToolStripMenuItem.Click += new System.EventHandler(this.fromTemplateToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(176, 6);
            // 
            // emailToolStripMenuItem
            // 
            this.emailToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.gmail;
            this.emailToolStripMenuItem.Name = "emailToolStripMenuItem";
            this.emailToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.emailToolStripMenuItem.Text = "&Email";
            this.emailToolStripMenuItem.Click += new System.EventHandler(this.emailToolStripMenuItem_Click);
            // 
            // calendarToolStripMenuItem
            // 
            this.calendarToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.calendar;
            this.calendarToolStripMenuItem.Name = "calendarToolStripMenuItem";
            this.calendarToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
            this.calendarToolStripMenuItem.Text = "&Calendar";
            this.calendarToolStripMenuItem.Click += new System.EventHandler(this.calendarToolStripMenuItem_Click);
            // 
            // gooToolStripMenuItem
            // 
            this.gooToolStripMenuItem.DropDown = this.contextMenuRecentGoogle;
            this.gooToolStripMenuItem.Name = "gooToolStripMenuItem";
            this.gooToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.gooToolStripMenuItem.Text = "&Recent Google Docs";
            this.gooToolStripMenuItem.Click += new System.EventHandler(this.gooToolStripMenuItem_Click);
            // 
            // contextMenuRecentGoogle
            // 
            this.contextMenuRecentGoogle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noSyncYetToolStripMenuItem,
            this.noSyncYetToolStripMenuItem1,
            this.noSyncYetToolStripMenuItem2,
            this.noSyncYetToolStripMenuItem3});
            this.contextMenuRecentGoogle.Name = "contextMenuRecentGoogle";
            this.contextMenuRecentGoogle.OwnerItem = this.gooToolStripMenuItem;
            this.contextMenuRecentGoogle.Size = new System.Drawing.Size(152, 100);
            // 
            // noSyncYetToolStripMenuItem
            // 
            this.noSyncYetToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.RedErrorCross;
            this.noSyncYetToolStripMenuItem.Name = "noSyncYetToolStripMenuItem";
            this.noSyncYetToolStripMenuItem.Size = new System.Drawing.Size(151, 24);
            this.noSyncYetToolStripMenuItem.Text = "no sync yet";
            this.noSyncYetToolStripMenuItem.Click += new System.EventHandler(this.noSyncYetToolStripMenuItem_Click);
            // 
            // noSyncYetToolStripMenuItem1
            // 
            this.noSyncYetToolStripMenuItem1.Name = "noSyncYetToolStripMenuItem1";
            this.noSyncYetToolStripMenuItem1.Size = new System.Drawing.Size(151, 24);
            this.noSyncYetToolStripMenuItem1.Text = "_";
            this.noSyncYetToolStripMenuItem1.Click += new System.EventHandler(this.noSyncYetToolStripMenuItem1_Click);
            // 
            // noSyncYetToolStripMenuItem2
            // 
            this.noSyncYetToolStripMenuItem2.Name = "noSyncYetToolStripMenuItem2";
            this.noSyncYetToolStripMenuItem2.Size = new System.Drawing.Size(151, 24);
            this.noSyncYetToolStripMenuItem2.Text = "_";
            this.noSyncYetToolStripMenuItem2.Click += new System.EventHandler(this.noSyncYetToolStripMenuItem2_Click);
            // 
            // noSyncYetToolStripMenuItem3
            // 
            this.noSyncYetToolStripMenuItem3.Name = "noSyncYetToolStripMenuItem3";
            this.noSyncYetToolStripMenuItem3.Size = new System.Drawing.Size(151, 24);
            this.noSyncYetToolStripMenuItem3.Text = "_";
            this.noSyncYetToolStripMenuItem3.Click += new System.EventHandler(this.noSyncYetToolStripMenuItem3_Click);
            // 
            // findInGoogleDocsToolStripMenuItem
            // 
            this.findInGoogleDocsToolStripMenuItem.Name = "findInGoogleDocsToolStripMenuItem";
            this.findInGoogleDocsToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.findInGoogleDocsToolStripMenuItem.Text = "Open &Google Docs";
            this.findInGoogleDocsToolStripMenuItem.Click += new System.EventHandler(this.findInGoogleDocsToolStripMenuItem_Click);
            // 
            // openLocalFolderToolStripMenuItem
            // 
            this.openLocalFolderToolStripMenuItem.Name = "openLocalFolderToolStripMenuItem";
            this.openLocalFolderToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.openLocalFolderToolStripMenuItem.Text = "Open &Local Folder";
            this.openLocalFolderToolStripMenuItem.Click += new System.EventHandler(this.openLocalFolderToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(210, 6);
            // 
            // forceSyncNowToolStripMenuItem
            // 
            this.forceSyncNowToolStripMenuItem.Name = "forceSyncNowToolStripMenuItem";
            this.forceSyncNowToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.forceSyncNowToolStripMenuItem.Text = "&Force Sync Now";
            this.forceSyncNowToolStripMenuItem.Visible = false;
            this.forceSyncNowToolStripMenuItem.Click += new System.EventHandler(this.forceSyncNowToolStripMenuItem_Click);
            // 
            // pauseSyncToolStripMenuItem
            // 
            this.pauseSyncToolStripMenuItem.Name = "pauseSyncToolStripMenuItem";
            this.pauseSyncToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.pauseSyncToolStripMenuItem.Text = "S&tart Sync Now";
            this.pauseSyncToolStripMenuItem.ToolTipText = "Pause or restart syncing between this computer and Google";
            this.pauseSyncToolStripMenuItem.Click += new System.EventHandler(this.pauseSyncToolStripMenuItem_Click);
            // 
            // detailedStatusToolStripMenuItem
            // 
            this.detailedStatusToolStripMenuItem.Name = "detailedStatusToolStripMenuItem";
            this.detailedStatusToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.detailedStatusToolStripMenuItem.Text = "Sh&ow Status";
            this.detailedStatusToolStripMenuItem.ToolTipText = "Show more detailed sync status";
            this.detailedStatusToolStripMenuItem.Click += new System.EventHandler(this.detailedStatusToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(210, 6);
            // 
            // showQuotaToolStripMenuItem
            // 
            this.showQuotaToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.moreInfoToolStripMenuItem});
            this.showQuotaToolStripMenuItem.Name = "showQuotaToolStripMenuItem";
            this.showQuotaToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.showQuotaToolStripMenuItem.Text = "Space used";
            this.showQuotaToolStripMenuItem.ToolTipText = "Show the available space on Google Docs, and get more if you need it.";
            this.showQuotaToolStripMenuItem.Visible = false;
            this.showQuotaToolStripMenuItem.Click += new System.EventHandler(this.showQuotaToolStripMenuItem_Click);
            // 
            // moreInfoToolStripMenuItem
            // 
            this.moreInfoToolStripMenuItem.Name = "moreInfoToolStripMenuItem";
            this.moreInfoToolStripMenuItem.Size = new System.Drawing.Size(143, 24);
            this.moreInfoToolStripMenuItem.Text = "More info";
            this.moreInfoToolStripMenuItem.ToolTipText = "Show the available space on Google Docs, and get more if you need it.";
            this.moreInfoToolStripMenuItem.Click += new System.EventHandler(this.moreInfoToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(210, 6);
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.registerToolStripMenuItem.Text = "Register Pelmetro";
            this.registerToolStripMenuItem.ToolTipText = "Get more powerful syncing features";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.registerToolStripMenuItem_Click);
            // 
            // inviteAfriendToolStripMenuItem
            // 
            this.inviteAfriendToolStripMenuItem.Name = "inviteAfriendToolStripMenuItem";
            this.inviteAfriendToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.inviteAfriendToolStripMenuItem.Text = "Free &Bonus Quota";
            this.inviteAfriendToolStripMenuItem.ToolTipText = "invite someone to join Pelmetro and get bonus file quota";
            this.inviteAfriendToolStripMenuItem.Click += new System.EventHandler(this.inviteAfriendToolStripMenuItem_Click);
            // 
            // Preferences
            // 
            this.Preferences.Name = "Preferences";
            this.Preferences.Size = new System.Drawing.Size(213, 24);
            this.Preferences.Text = "P&references";
            this.Preferences.ToolTipText = "Adjust program settings";
            this.Preferences.Click += new System.EventHandler(this.Preferences_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // heloToolStripMenuItem
            // 
            this.heloToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpPagesToolStripMenuItem,
            this.fAQToolStripMenuItem,
            this.forumsToolStripMenuItem});
            this.heloToolStripMenuItem.Name = "heloToolStripMenuItem";
            this.heloToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.heloToolStripMenuItem.Text = "&Help";
            this.heloToolStripMenuItem.ToolTipText = "Get help on Syncing, answers to common questions";
            this.heloToolStripMenuItem.Click += new System.EventHandler(this.heloToolStripMenuItem_Click);
            // 
            // helpPagesToolStripMenuItem
            // 
            this.helpPagesToolStripMenuItem.Image = global::WindowsFormsApplication1.Properties.Resources.help_icon_16;
            this.helpPagesToolStripMenuItem.Name = "helpPagesToolStripMenuItem";
            this.helpPagesToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.helpPagesToolStripMenuItem.Text = "Get help";
            this.helpPagesToolStripMenuItem.ToolTipText = "Find help";
            this.helpPagesToolStripMenuItem.Click += new System.EventHandler(this.helpPagesToolStripMenuItem_Click);
            // 
            // fAQToolStripMenuItem
            // 
            this.fAQToolStripMenuItem.Name = "fAQToolStripMenuItem";
            this.fAQToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.fAQToolStripMenuItem.Text = "FAQ";
            this.fAQToolStripMenuItem.ToolTipText = "view answers to common questions";
            this.fAQToolStripMenuItem.Click += new System.EventHandler(this.fAQToolStripMenuItem_Click);
            // 
            // forumsToolStripMenuItem
            // 
            this.forumsToolStripMenuItem.Name = "forumsToolStripMenuItem";
            this.forumsToolStripMenuItem.Size = new System.Drawing.Size(134, 24);
            this.forumsToolStripMenuItem.Text = "Forums";
            this.forumsToolStripMenuItem.ToolTipText = "join the Pelmetro community";
            this.forumsToolStripMenuItem.Click += new System.EventHandler(this.forumsToolStripMenuItem_Click);
            // 
            // Exit
            // 
            this.Exit.Name = "Exit";
            this.Exit.Size = new System.Drawing.Size(213, 24);
            this.Exit.Text = "E&xit";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // showDebugToolStripMenuItem
            // 
            this.showDebugToolStripMenuItem.Name = "showDebugToolStripMenuItem";
            this.showDebugToolStripMenuItem.Size = new System.Drawing.Size(213, 24);
            this.showDebugToolStripMenuItem.Text = "Show_&Debug!";
            this.showDebugToolStripMenuItem.Click += new System.EventHandler(this.showDebugToolStripMenuItem_Click);
            // 
            // btnChangeFeed
            // 
            this.btnChangeFeed.Location = new System.Drawing.Point(717, 45);
            this.btnChangeFeed.Name = "btnChangeFeed";
            this.btnChangeFeed.Size = new System.Drawing.Size(75, 23);
            this.btnChangeFeed.TabIndex = 29;
            this.btnChangeFeed.Text = "ChngFeed";
            this.btnChangeFeed.UseVisualStyleBackColor = true;
            this.btnChangeFeed.Click += new System.EventHandler(this.btnChangeFeed_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1028, 711);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Syncdoc Debug";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.automaticUpdater1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.PelmetroMenu.ResumeLayout(false);
            this.contextMenuRecentGoogle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
