/*
 * Stores and reads the account password in the Windows credential store through CredMgrUtils,
 * tests the Google Docs login, and carries out commands sent by another process: open, view,
 * upload, share, create and make-playlist. A password is written behind a 10-character prefix
 * built from the username's hash, and GetPassWord strips that prefix when it reads the value back.
 * IPCProcess maps a verb to a command number for UploadSingleFileandDir. That method pauses the
 * sync loop and then either acts on a matching online entry in FL2 or copies the item into the
 * sync folder, builds FL1 for it, uploads it and polls Google until the new entry appears. Sharing
 * sets an ACL through GDocs, shows the link, and moves the item into the sharing subfolder both
 * locally and online. The work shares Settings, FL1, FL2, GDocs and several busy and pause flags,
 * and these flags are restored in a finally block.
 */
namespace WindowsFormsApplication1
{
    using System;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Threading;
    using System.Windows.Forms;
    using System.Text;
    using Google.GData.Client;
    using Google.GData.Documents;
    using Google.Documents;  
    using System.Net.NetworkInformation;
    using System.ServiceProcess;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.IO.Compression;
    using System.Security.Principal;
    using LocalFileListGen;
    using AppSettings;
    using Action = System.Action;
   
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Checks the username and password, writes them to the credential store and, only if that
        /// succeeds, makes this user current in Settings and saves the settings. Each rejection
        /// shows a message box, logs the reason and returns false.
        /// </summary>
        internal bool StoreCreds(String Username, String Password)
        {
            if (String.IsNullOrEmpty(Username) | (!(Username.Contains("@"))) | (!(Username.Contains("."))) | (Username == "my_user_name@gmail.com"))
            {
                MessageBox.Show("Error: Your username is blank or is not a valid email address\r\n" +
                    "Please enter your username in the form my_user_name@domain.com\r\n" +
                    "or, if you have no account, sign up for a gmail account\r\n" +
                    "by clicking on the sign up link.", "Invalid Username", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateLogEvent("Error: username is blank or has no @ or .");
                return false;
            }

            if (String.IsNullOrEmpty(Password))
            {
                MessageBox.Show("Error: Your password is blank, you need to enter a password", "Blank Password", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateLogEvent("Error: password is blank");
                return false;
            }

            // Stored passwords are limited to 80 characters, and the 10-character prefix added
            // below is not counted in that limit.
            if (Password.Length > 80)
            {
                MessageBox.Show("Error: password is too long (> 80 characters). It cannot be stored.\r\nPlease use a shorter password", "Password Too Long", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateLogEvent("Error: password is too long (> 80 chars) it cannot be stored");
                return false;
            }

            // The prefix is one character of the Base64 MD5 of the username followed by
            // "123456789", which gives exactly 10 characters. The Base64 string is always 24
            // characters long, so index 5 always exists. The Substring(0, 10) that follows keeps
            // all 10 characters here.
            string salt1 = CalcStringPayloadHash(Username).Substring(5, 1);
            string salt2 = "123456789";
            string salt = salt1 + salt2;
            string eval = salt.Substring(0, 10);

            // The stored value is the 10-character prefix plus the plain password. GetPassWord
            // depends on this layout and removes the first 10 characters when it reads the value.
            string shaPassword = eval + Password;

            // The credential key is Settings.CredManPrefix plus the username exactly as typed.
            // GetPassWord reads the key with the lower-cased GUserName instead, so the two keys
            // match only if the credential store compares keys without regard to case.
            int lres = CredMgr.CredMgrUtils.WriteCred(Settings.CredManPrefix + Username, shaPassword);
            if (lres != 0)
            {
                string ExceptionStr = "Error: storing user credentials failed with code " + lres;
                MessageBox.Show(ExceptionStr + "\r\nPlease contact your system administrator for permissions", "CredMan WriteCred Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateLogEvent(ExceptionStr);
                return false;
            }
            else
            {
                UpdateLogEvent("Successfully stored credentials for user " + Username);
                // Settings are updated only after the credential write succeeds, so a failed write
                // leaves the previous user selected. A copy started with -u leaves the list, which
                // names the default account, alone.
                if (String.IsNullOrEmpty(Settings.CommandLineUsername))
                    Settings.SaveUserName(Username);
                Settings.GUserName = Username.ToLower();           // since email addresses are case insensitive, store lower case
                UpdateSettings();
                Settings.DoSerialization();
                return true;
            }
        }

        /// <summary>
        /// Puts the value returned by GetPassWord into label5. GetPassWord returns null when the
        /// read fails.
        /// </summary>
        private void btnGetPW_Click(object sender, System.EventArgs e)
        {
            label5.Text = GetPassWord();
        }

        /// <summary>
        /// Replaces the stored password for Username with a fixed filler string, using the same key
        /// and a prefix of the same length. It returns true only when WriteCred reports 0.
        /// </summary>
        internal bool OverwritePWwithJunk(String Username)
        {
            // Here the first salt part has two characters, "J" and one hash character, so salt is
            // 11 characters long. Substring(0, 10) drops the final "9", and the prefix stays 10
            // characters, the length GetPassWord strips.
            string salt1 = "J" + CalcStringPayloadHash(Username).Substring(5, 1);
            string salt2 = "123456789";
            string salt = salt1 + salt2;
            string eval = salt.Substring(0, 10);

            string shaJunk = "5Some1rubbish2here3to4overwrite";
            string shaPassword = eval + shaJunk;

            int lres = CredMgr.CredMgrUtils.WriteCred(Settings.CredManPrefix + Username, shaPassword);
            if (lres != 0)
            {               
                return false;
            }
            else
            {               
                return true;
            }        
        }


        /// <summary>
        /// Reads the credential for the current user and returns everything after the first 10
        /// characters. It returns null after reporting a read error. A stored value that is empty
        /// or missing makes the exception propagate to the caller.
        /// </summary>
        internal string GetPassWord()
        {          
            string PW;
            string sha;
            MethodInvoker ShowSettings = null;
            
            PW = "";
            try
            {
                PW = CredMgr.CredMgrUtils.ReadCred(Settings.CredManPrefix + Settings.GUserName);
                // A stored value shorter than 10 characters makes this Substring throw
                // ArgumentOutOfRangeException, which the first catch handles.
                string eval = PW.Substring(0, 10);
                sha = PW.Substring(10);
                return sha;
            }
            catch (ArgumentOutOfRangeException AORE)
            {
                // An empty value is rethrown, and because the second catch belongs to the same try
                // it does not handle the rethrow. A short, non-empty value is taken to be a bare
                // password: it is written again through StoreCreds in the prefixed form, and the
                // raw value is returned this time.
                if (String.IsNullOrEmpty(PW))
                {
                    throw AORE;
                }
                else
                {
                    StoreCreds(Settings.GUserName, PW);
                    UpdateLogEvent("Updating credman version");
                    return PW;
                }
            }
            catch (Exception e)
            {
                // The code treats a message containing 1168 as "no password stored for this user",
                // per its log text. The settings form is opened on the UI thread through Invoke.
                if (e.Message.Contains("1168"))
                {

                    // SettingsFormActive stops repeated failed reads from opening the settings
                    // form more than once. It is set before the form is shown so that a second
                    // reentrant call skips this block.
                    if (!SettingsFormActive)
                    {
                        SettingsFormActive = true;
                        ProgramErrorHandler(eErrorPlaces.GetPW, e, "ReadCred, Username has no password, please enter one for " + Settings.GUserName);
                        if (ShowSettings == null)
                        {
                            ShowSettings = new MethodInvoker(() =>
                            {
                                PauseAndShowSettingsForm(true);
                                SettingsForm1.ShowBasicSettings();
                            });
                        }
                        this.Invoke(ShowSettings);
                    }
                    // Pauses briefly twice and pumps the message queue in between, so the settings
                    // form invoked above can paint before null is returned.
                    System.Threading.Thread.Sleep(556);
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(556);
                }
                else
                {
                    ProgramErrorHandler(eErrorPlaces.GetPW, e, "ReadCred Error - could not read your credentials from Windows Credman service." +
                        "Please re-enter your account and password in Pelmetro Preferences, Account Settings");              
                }
                return null;
            }           
        }

        private void button4_Click(object sender, System.EventArgs e)
        {
            TestLogin();
        }

        /// <summary>
        /// Logs in with the stored credentials and reports success from GDocs.loggedIn. Any
        /// exception, including a failed password read, is swallowed and leads to false.
        /// </summary>
        internal Boolean TestLogin()
        {
            string UN = Settings.GUserName;
            string PW = "";
            try
            {
                PW = GetPassWord();
                GDocs.Login(UN, PW);
                PW = "Username";
            }
            catch { }
            // After a successful login the account metadata is fetched and the premium flag is
            // saved. loggedIn is then reset to false, so this test does not leave the session
            // marked as logged in.
            if (GDocs.loggedIn)
            {
                GDocs.GetAccountMetaData();
                Settings.SetPremiumAcct(GDocs.AccountData.IsPremiumAccount);                
                GDocs.loggedIn = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the login on the login thread in test-only mode and blocks until LoginThreadBusy
        /// clears. It polls every 100 ms and pumps messages so the UI stays responsive, and resets
        /// loggedIn afterwards just as TestLogin does.
        /// </summary>
        internal Boolean TestLoginThreaded()
        {
            LoginTestOnly = true;
            StartLoginThread();
            while (this.LoginThreadBusy)
            {
                Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }

            if (GDocs.loggedIn)
            {               
                GDocs.loggedIn = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the Base64 text of the MD5 of the username's ASCII bytes. Any character outside
        /// ASCII is encoded as "?" before hashing. A 16-byte digest always gives 24 Base64
        /// characters, and the same input always gives the same output.
        /// </summary>
        public string CalcStringPayloadHash(String Username)
        {
            ASCIIEncoding ASCII = new ASCIIEncoding();
            byte[] newPW = ASCII.GetBytes(Username);   // not secure, but need a key that's always the same
            MD5 md5Provider = new MD5CryptoServiceProvider();
            byte[] md5data = md5Provider.ComputeHash(newPW);
            String Hashed = Convert.ToBase64String(md5data);
            return Hashed;
        }

        /// <summary>
        /// Dispatches a command from another process. The balloon verb is matched with case, and
        /// the others are matched without case as substrings, checked in a fixed order. The first
        /// match wins: a verb containing both "open" and "share" runs as open (command 0).
        /// </summary>
        public void IPCProcess(string verb, string message)
        {

            DateTime d = DateTime.Now;
            //Just for fun ...
            d = d.AddDays(30.1);
            double f = d.Second;
            double res = Math.Sqrt(f);

            if (verb.Contains("-show_pelmetro_balloon"))
            {
                string BalloonStr = "Already running in the\r\nsystem tray or taskbar";
                // Only shows a balloon saying the program is already running. No upload state is
                // touched.
                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 2, "Pelmetro", BalloonStr, ToolTipIcon.Info);
                return;
            }

            if (verb.ToLower().Contains("open"))
            {
                UploadSingleFileandDir(message, 0);
                return;
            }
            if (verb.ToLower().Contains("view"))
            {
                UploadSingleFileandDir(message, 1);
                return;
            }
            if (verb.ToLower().Contains("upload"))
            {
                UploadSingleFileandDir(message, 2); // upload only
                return;
            }
            if (verb.ToLower().Contains("share"))
            {
                UploadSingleFileandDir(message, 10);
                return;
            }
            if (verb.ToLower().Contains("create"))
            {
                // The create command receives the message in lower case. The other commands
                // receive the path unchanged.
                CreateDocFromCmdLine(message.ToLower());
                return;
            }
            if (verb.ToLower().Contains("makeplaylist"))
            {
                UploadSingleFileandDir(message, 11);
                return;
            }
        }

        /// <summary>
        /// Handles one command for a path: 0 opens in the browser, 1 views, 2 uploads, 10 shares
        /// and 11 makes a playlist. It uses an online entry that already exists when one is found,
        /// and otherwise uploads the item and waits for Google to list it. Every exit, including
        /// the early returns, runs the finally block, which clears IPCUploadBusy and restarts or
        /// restores syncing.
        /// </summary>
        void UploadSingleFileandDir(string message, int command)
        {
            UpdateLogEvent("IPC message from other process: " + message);
            Thread.Sleep(0);
            // Only one command can run at a time. A request that arrives while one is in progress
            // is reported and dropped, not queued.
            if (IPCUploadBusy)
            {
                string StatusStr = "Google servers still busy with previous right click upload";
                UpdateLogEvent(StatusStr);
                StatForm.SetText(StatusStr);
                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 2, "Pelmetro", StatusStr, ToolTipIcon.Info);
                return;
            }
            // The pause state is saved before anything changes. The finally block uses it when no
            // other branch there overrides it.
            bool PrevPauseAbortState = GeneralPauseAbort;
            try
            {
                IPCUploadBusy = true;

                bool ViewDone = false;
                string PathFile = message;
                
                if (!GDocs.loggedIn)
                {
                    Exception e = new Exception("Not yet logged in");
                    ProgramErrorHandler(eErrorPlaces.IPC, e, "IPC upload error. Pelmetro needs to be running and logged in before processing this command line.");
                    return;
                }

                // Folders are accepted only for share, upload and playlist. Open and view need a
                // file, and a path that is neither a file nor a folder throws.
                if ((Directory.Exists(PathFile)) & !((command == 10) | (command == 2) | (command == 11)))
                {
                    throw new System.Exception("Folders not supported for viewing, select a file or document");
                }
                else if ((!File.Exists(PathFile)) && (!Directory.Exists(PathFile)))
                {
                    throw new System.Exception("IPC upload file " + PathFile + " does not exist");
                }
                else if (Directory.Exists(PathFile))
                {
                    // A trailing backslash marks a folder for the rest of this method. For
                    // example, the later name extraction turns "C:\a\b\" into "b\".
                    PathFile = PathFile + "\\";
                }

                // While the settings form is open, the command is dropped and the form is brought
                // to the front. The finally block still runs.
                if (SettingsFormActive)
                {
                    SettingsForm1.Activate();
                    return;
                }

                // Pauses syncing and waits for any Google listing in progress to finish, so FL1
                // and FL2 are not rebuilt under it. IPCInterruptedMainLoop tells the finally block
                // to restart syncing.
                if (FirstSyncDone)
                {
                    StatForm.PauseSyncNow();
                    IPCInterruptedMainLoop = true;
                    while (ListGDocsBusy)
                    {
                        System.Threading.Thread.Sleep(56);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                // The same pause is applied when the main loop is running, unless the second
                // command-line stage is the one that is busy.
                if (MainLoopThreadBusy & !CommandlineStage2Busy)
                {
                    StatForm.PauseSyncNow();
                    IPCInterruptedMainLoop = true;
                    while (ListGDocsBusy)
                    {
                        System.Threading.Thread.Sleep(56);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                // If MakePlaylist fails, the command falls back to a plain upload (2).
                if (command == 11)
                {
                    bool res = MakePlaylist(message);
                    if (res) return;
                    else command = 2;
                }

                StatForm.SetMain("Viewing file");
                StatForm.SetText("Opening file " + Path.GetFileName(PathFile) + " for viewing or editing");

                if (command == 10)
                {
                    string FileFld = "file";
                    if (Directory.Exists(PathFile)) FileFld = "folder";
                    StatForm.SetMain("Sharing " + FileFld);
                    StatForm.SetText("Sharing " + FileFld + " " + Path.GetFileName(PathFile));
                }

                if (command == 2)
                {
                    string FileFld = "file";
                    if (Directory.Exists(PathFile)) FileFld = "folder";
                    StatForm.SetMain("Uploading " + FileFld);
                    StatForm.SetText("Uploading " + FileFld + " " + Path.GetFileName(PathFile));
                }

                // special case: (on upload) check for file with same path/name within context upload subfolder
                // and if true - keep name but use context path, don't rename/move

                string DirectUploadPath = Settings.DirectUploadSubDir;
                // If the upload subfolder already holds a byte-identical file of the same name,
                // that copy is used instead of the source.
                PathFile = DupeCheckContextUpload(DirectUploadPath, PathFile);
                // check if it's a symlink first, we don't want to add an extra dir object
                string ConvertedPathFile = PathFile.ToLower();
                // A path under the target of a known reparse point is rewritten to the local link
                // name, but only if that rewritten path exists. The first pair that maps to an
                // existing path wins, and all comparisons are done in lower case.
                foreach (FileList.ReparsePtC RPP in FL1.ReparsePointPairs)
                {
                    if (ConvertedPathFile.StartsWith(RPP.TargetPath))
                    {
                        string NewDir2 = ConvertedPathFile.Replace(RPP.TargetPath, RPP.LocalName);
                        if (File.Exists(NewDir2) | Directory.Exists(NewDir2))
                        {
                            ConvertedPathFile = NewDir2.ToLower();
                            break;
                        }
                        // else it's an intentioned symlink                      
                    }
                }

                // For a path inside the sync root or the mapped drive, FL2 is searched for an
                // entry whose LocalMatchPathFile matches the path after trimStart, compared
                // without case. When such an entry has a URI, the command acts on it directly and
                // nothing is uploaded.
                if ((ConvertedPathFile.Contains(Settings.SearchPath1.ToLower()) | (Settings.MapDrive & (ConvertedPathFile.Contains((Settings.MapDriveLetter + ":\\").ToLower())))))
                {
                    string NewPath = trimStart(ConvertedPathFile, Settings.SearchPath1.ToLower());
                    if (FL2.DocFileInfo.Count > 0)
                    {
                        for (int i = 0; i < FL2.DocFileInfo.Count; i++)
                        {
                            if ((FL2.DocFileInfo[i].LocalMatchPathFile != null) && (FL2.DocFileInfo[i].LocalMatchPathFile.ToLower() == NewPath))
                            {                                
                                // An entry without an AlternateUri is reported as a server error,
                                // but the search goes on through the rest of FL2.
                                if (!(FL2.DocFileInfo[i].AlternateUri == null))
                                {
                                    string DirectURI = FL2.DocFileInfo[i].AlternateUri;
                                    if (command == 10)
                                    {
                                        ShareFile(FL2.DocFileInfo[i]);
                                    }
                                    else if (command == 0)
                                    {
                                        ShowURLinBrowser(DirectURI);
                                    }
                                    else if (command == 1)
                                    {
                                        string ResID = FL2.DocFileInfo[i].fastResID;

                                        // Editable Google types and images open at their own URI.
                                        // Other types open in the docs viewer by the resource id
                                        // passed through StripResIDColon.
                                        if (IsGEditableType(ResID) | IsGoogleImage(FL2.DocFileInfo[i].PathFile))
                                        {                                            
                                            ShowURLinBrowser(DirectURI);
                                        }
                                        else
                                        {
                                            ShowURLinBrowser("https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" + StripResIDColon(ResID));
                                        }
                                    }
                                    else if (command == 2)
                                    {
                                        PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 3, "Pelmetro",
                                            Path.GetFileName(PathFile) + " uploaded OK", ToolTipIcon.Info);
                                    }                                    
                                    ViewDone = true;
                                    break;
                                }
                                else
                                {
                                    Exception e = new Exception("Direct upload URL not found on Google");
                                    ProgramErrorHandler(eErrorPlaces.General, e, "Google server error");
                                }
                            }
                        }
                    }
                }                               

                // Upload path. A file is copied to SearchPath1 plus the upload subfolder. A folder
                // is created there, or at the top level of the sync root when the command is 2.
                if (!ViewDone)
                {                    
                    string Status = "Please wait, uploading your selection:\r\n" + Path.GetFileName(PathFile);
                    StatForm.SetText(Status);                    
                    string PLT = Path.GetFileName(PathFile);
                    string UploadStr = "";
                    if (Directory.Exists(PathFile))
                    {                        
                        PLT = Path.GetFileName(PathFile.TrimEnd('\\')) + "\\";
                        UploadStr = "s";
                    }
                    PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 3, PLT, "Please wait while Pelmetro uploads your file" + UploadStr, ToolTipIcon.Info);
                    string DestinationPathFile = DirectUploadPath + Path.GetFileName(PathFile);
                    string dfi2Path = Settings.SearchPath1 + DestinationPathFile;
                    string Contents = PathFile;
                    string TrimTerminate = Contents.TrimEnd('\\');
                    // This takes the last path segment of a folder. For "C:\a\b\", TrimEnd gives
                    // "C:\a\b", the text after the last backslash is "b", and the result is "b\".
                    // For a folder path, GetFileName returns "", so dfi2Path is just the sync root
                    // plus the upload subfolder.
                    string dirIPCName = TrimTerminate.Substring(TrimTerminate.LastIndexOf('\\') + 1) + '\\';
                    
                    if (Directory.Exists(PathFile))
                    {
                        if (command == 2)
                        {
                            dfi2Path = Settings.SearchPath1 + dirIPCName;           // when uploading, we want to put folders in top level of sync
                            Directory.CreateDirectory(dfi2Path);
                        }
                        else
                        {
                            Directory.CreateDirectory(dfi2Path + dirIPCName);
                        }                       
                    }
                    else
                    {                        
                        FileCopyHelp(PathFile, dfi2Path, true);
                    }

                    // FL1 is cleared so that it will hold only the entries added for this command.
                    // If FL1 is null, the command stops here.
                    if (FL1 != null)
                    {
                        FL1.Wipe();
                    }
                    else
                    {
                        UpdateLogEvent("FL1 is null, cannot IPC upload");
                        return;
                    }

                    string DirectUploadSharingPath = DirectUploadPath.ToLower();
                    string SharingPath = Settings.SharingSubDir.ToLower();
                    bool DUpIDExists = false;
                    bool SharingIDExists = false;
                 
                    // With an empty FL2 the existing folders could not be found, so FL2 is filled
                    // from Google first. GeneralPauseAbort is cleared first so the listing is not
                    // aborted.
                    if (FL2.DocFileInfo.Count == 0)
                    {
                        PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 3, "Pelmetro",
                            "Listing your files on Google, please wait", ToolTipIcon.Info);
                        GeneralPauseAbort = false;
                        UpdateLogEvent("IPC direct upload, no files in FL2, filling in from Google");                      
                        GDocs.ListGDocs();
                        GDocs.ProcessGDocsAfterList();
                    }

                    string ExistingResID = "";
                    CDocFileInfo dfiFolder = new CDocFileInfo();
                    // Looks in FL2 for the upload and sharing subfolders by PathFile, compared
                    // without case. If the upload folder appears more than once, the last match
                    // supplies dfiFolder and its resource id.
                    foreach (CDocFileInfo dfi in FL2.DocFileInfo)
                    {
                        if (dfi.PathFile.ToLower() == DirectUploadSharingPath)
                        {
                            DUpIDExists = true;
                            dfiFolder = dfi;
                            ExistingResID = dfi.fastResID;
                        }
                        if (dfi.PathFile.ToLower() == SharingPath)
                        {
                            SharingIDExists = true;
                        }                        
                    }

                    // For a folder upload, DirectUploadPath is replaced by the folder name, so the
                    // FL1 entries and FullLocalPath below point at the top-level copy.
                    if (Directory.Exists(PathFile) & (command == 2))
                    {
                        DirectUploadPath = dirIPCName;
                        AddToFL1(Settings.SearchPath1, DirectUploadPath.TrimEnd('\\'));
                    }

                    // When the upload folder already exists online, a subfolder is created under
                    // it for a folder. Entry 0 of FL1 is then replaced by the FL2 folder entry and
                    // given its resource id, so the existing online folder is reused and no new
                    // one is created. This assumes entry 0 is the folder that the first AddToFL1
                    // added.
                    if (DUpIDExists)
                    {
                        AddToFL1(Settings.SearchPath1, DirectUploadPath.TrimEnd('\\'));
                        if (File.Exists(PathFile))
                        {
                            AddToFL1(Settings.SearchPath1 + DirectUploadPath, Path.GetFileName(PathFile));
                        }
                        else if (Directory.Exists(PathFile))
                        {
                            GDocs.CreateGfolderFromDE(dirIPCName.TrimEnd('\\'), GDocs.GetDocumentEntry(ExistingResID));
                            HashHelp.ForceFL2Processing();
                        }

                        FL1.DocFileInfo[0] = dfiFolder;
                        FL1.DocFileInfo[0].SyncStatus = "older+1F"; // older in case it was updated manually on website
                        FL1.DocFileInfo[0].fastResID = ExistingResID;
                    }
                    else
                    {
                        AddToFL1(Settings.SearchPath1, DirectUploadPath.TrimEnd('\\'));
                        AddToFL1(Settings.SearchPath1 + DirectUploadPath, Path.GetFileName(PathFile));                                                   
                    }

                    // Makes sure the sharing folder exists locally. It is created online only when
                    // FL2 lacks it and Google has no root folder of that name either.
                    CreateSharedFolder();
                    if (!SharingIDExists)
                    {
                        if (GDocs.GetRootFolderResID(Settings.SharingSubDir.TrimEnd('\\')) == null)
                        {
                            GDocs.CreateSharedFolderOnline(true);                        
                            HashHelp.ForceFL2Processing();
                        }
                    }
                    
                    // upload the files                  
                    string FullLocalPath = Settings.SearchPath1 + DirectUploadPath + Path.GetFileName(PathFile);
                    if (Directory.Exists(PathFile))
                    {
                        FullLocalPath = Settings.SearchPath1 + DirectUploadPath + dirIPCName;
                        if (command == 2)
                        {
                            FullLocalPath = Settings.SearchPath1 + dirIPCName;
                        }
                    }
                    StripAndHashFL1();
                    OptimizeStruct(FL1);
                    FL1.CheckConvertable();
                    if (DUpIDExists)
                    {
                        // The status is set again after the FL1 processing steps above.
                        FL1.DocFileInfo[0].SyncStatus = "older+1F"; // older in case it was updated manually on website
                    }

                    // The time is taken before uploading. Polling accepts documents posted from
                    // two minutes before this moment onward.
                    DateTime uploadTime = DateTime.Now;

                    // A false result from CountFilesToUpload means the user chose to free space,
                    // so the command is abandoned through the catch block.
                    if (!(CountFilesToUpload()))
                    {
                        Exception e = new System.Exception("User chose to clear space on rt click upload.  Upload not done.");
                        throw e;
                    }

                    if (!(Directory.Exists(PathFile)))        // file
                    {
                        ProcessUploadList();
                    }

                    string FilenameNoPath = Path.GetFileNameWithoutExtension(Path.GetFileName(PathFile.TrimEnd('\\')));
                    ViewDone = false;
                    // Polls Google up to 4 times for the new document, matching it by its name
                    // without extension and the time window. Each miss waits 5 s, so a document
                    // that never appears costs about 20 s before the exception below.
                    for (int second = 0; (!ViewDone & second < 4); )
                    {
                        bool TreatFileAsFolder = false;
                        if (Directory.Exists(PathFile))
                        {
                            TreatFileAsFolder = true;
                        }
                        DocumentEntry postedDoc = GDocs.GetLastDocument(uploadTime.AddMinutes(-2), FilenameNoPath, TreatFileAsFolder, false, false);     // given a filename and time, return a gdoc resid
                        second++;

                        if ((postedDoc != null) && (command == 0))
                        {
                            IPCUploadBusy = false;
                            string URI = postedDoc.AlternateUri.ToString();
                            ShowURLinBrowser(URI);
                            ViewDone = true;
                        }
                        else if ((postedDoc != null) && (command == 1))
                        {
                            IPCUploadBusy = false;
                            string DirectURI = postedDoc.AlternateUri.ToString();
                            string ResID = postedDoc.ResourceId;

                            if (IsGEditableType(ResID) | IsGoogleImage(PathFile))
                            {
                                ShowURLinBrowser(DirectURI);
                            }
                            else
                            {
                                ShowURLinBrowser("https://docs.google.com/viewer?a=v&pid=explorer&chrome=true&srcid=" + StripResIDColon(ResID));
                            }                            
                            ViewDone = true;
                        }
                        else if ((postedDoc != null) && (command == 2)) // just upload
                        {
                            PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 3, "Pelmetro",
                            Path.GetFileName(PathFile) + " uploaded OK", ToolTipIcon.Info);
                            IPCUploadBusy = false;
                            ViewDone = true;
                            if (Directory.Exists(PathFile))
                            {
                                // After a folder upload, the source folder's contents are copied
                                // into the top-level copy in the sync root.
                                CopyDirectory(PathFile, Settings.SearchPath1 + dirIPCName);
                            }
                        }
                        else if ((postedDoc != null) && (command == 10))
                        {
                            IPCUploadBusy = false;                            
                            // Sharing also moves the uploaded item into the sharing folder, using
                            // FullLocalPath as the local source.
                            ShareFile(postedDoc, PathFile, FullLocalPath);
                            ViewDone = true;
                        }
                        else
                        {
                            UpdateLogEvent("Waiting for the Google server to index your file, try " + second);
                            StatForm.SetText("Waiting for the Google server to index your file, try " + second);
                            Thread.Sleep(5000);
                        }                        
                    }

                    if (!ViewDone) throw new System.Exception("Google server did not accept upload from right click menu");                    
                }                
            }
            catch (Exception e)
            {
                // Every failure is shown in a balloon and reported under the right-click error
                // place. None of them is rethrown.
                PelmetroNotifyIcon.ShowBalloonTip(Settings.TooltipBalloonTime / 2, "Pelmetro", e.Message, ToolTipIcon.Error);
                ProgramErrorHandler(eErrorPlaces.RtClk, e, "Problem with IPC right click upload");
            }            
            finally
            {
                // Cleanup runs on every exit. FL2 processing is forced, the busy flag is cleared,
                // and syncing is then resumed in one of three ways: through the toggle with pause
                // set when the loop was interrupted, through the toggle alone after the first
                // sync, or by clearing both abort flags otherwise.
                HashHelp.ForceFL2Processing();
                IPCUploadBusy = false;
                GeneralPauseAbort = !PrevPauseAbortState;
                if (IPCInterruptedMainLoop)
                {
                    IPCInterruptedMainLoop = false;
                    GetDocListAbort = false;
                    GeneralPauseAbort = true;
                    StatForm.PauseOrStartSyncNowToggle();
                }
                else if (FirstSyncDone)
                {                    
                    StatForm.PauseOrStartSyncNowToggle();
                }
                else
                {
                    GetDocListAbort = false;
                    GeneralPauseAbort = false;
                }
            }
        }

        /// <summary>
        /// Builds FL1 for a single name, given as inSearchPattern, directly under inSearchPath,
        /// searching no deeper than that level. Entries whose path contains the sync root get a
        /// LocalMatchPathFile equal to their full path, and this comparison is case-sensitive.
        /// </summary>
        private void AddToFL1(String inSearchPath, String inSearchPattern)
        {
            FL1.SearchPath = inSearchPath;
            FL1.SearchPattern = inSearchPattern;
            FL1.SearchLevel = 0;
            FL1.FLSettings = Settings;
            FL1.Build();            
            foreach (CDocFileInfo dfi in FL1.DocFileInfo)
            {
                if (dfi.PathFile.Contains(Settings.SearchPath1))
                {
                    dfi.LocalMatchPathFile = dfi.PathFile;
                }
            }
        }

        /// <summary>
        /// Returns the existing copy in the sync subfolder when it has the same name, the same
        /// length and the same SHA-1 as pf1. Otherwise it returns pf1 unchanged. Two files of
        /// different sizes are not hashed at all.
        /// </summary>
        private string DupeCheckContextUpload(string DestSubDir, string pf1)
        {
            string fileTo = Settings.SearchPath1 + DestSubDir + Path.GetFileName(pf1);
            if (File.Exists(fileTo) | File.Exists(fileTo.ToLower()))
            {
                FileInfo fi1 = new FileInfo(fileTo);
                FileInfo fi2 = new FileInfo(pf1);
                if (fi2.Length == fi1.Length)
                {
                    byte[] hash1;
                    byte[] hash2;
                    using (var hasher = new SHA1Managed())
                    {
                        using (Stream fileStream = new FileStream(pf1, FileMode.Open, FileAccess.Read))
                            hash1 = hasher.ComputeHash(fileStream);

                        using (Stream fileStream2 = new FileStream(fileTo, FileMode.Open, FileAccess.Read))
                            hash2 = hasher.ComputeHash(fileStream2);
                    }

                    // Both SHA-1 digests are 20 bytes. The first differing byte means the files
                    // differ, so the original path is kept.
                    for (int i = 0; i <= hash1.Length - 1; i += 1)
                    {
                        if (hash1[i] != hash2[i])
                        {
                            return pf1;
                        }
                    }
                    UpdateLogEvent("Context upload: Duplicate of " + pf1 + " already exists, using existing version");
                    return fileTo;
                }
            }
            return pf1;
        }
        
        /// <summary>
        /// Shares an uploaded document. It asks for the sharing type, sets the ACL, shows the link,
        /// and moves the item into the sharing folder when the ACL succeeds. It returns false on
        /// cancel or on ACL failure.
        /// </summary>
        internal bool ShareFile(DocumentEntry deToShare, string InPF, string FullLocalPath)
        {
            string URIShort = "";
            string URIFull = "";
         
            StatForm.SetMain("Sharing file");
            URIFull = deToShare.AlternateUri.ToString();
            string FileFld;
            if (!(Directory.Exists(InPF)))
            {
                FileFld = Path.GetFileName(InPF);
                StatForm.SetText("Sharing file " + FileFld);
            }
            else
            {
                string Contents = InPF;
                string TrimTerminate = Contents.TrimEnd('\\');
                string dirIPCName = TrimTerminate.Substring(TrimTerminate.LastIndexOf('\\') + 1) + '\\';
                FileFld = dirIPCName;
                StatForm.SetText("Sharing folder " + FileFld);
            }
            
            // When links go to search engines, the short URL is made from the plain URI and the
            // link dialog appears before the ACL is set. Otherwise the ACL is set first and its
            // key is appended to the URI as authkey.
            if (Settings.ShareLinkToSearchEngines)
            {
                URIShort = GDocs.GetShortURL(URIFull);
            }
                                    
            string sharingType = ShowSharingTypeDialog(FileFld);
            if (String.IsNullOrEmpty(sharingType))
            {
                return false;
            }

            // "advanced" opens the web sharing page and moves the item without setting any ACL
            // here, and it returns true.
            if (sharingType == "advanced")
            {               
                 ShowSharingURL(deToShare.ResourceId);
                 MoveToSharingFolder(FullLocalPath, deToShare, InPF);
                 return true;                            
            } 

            bool SetACLOnShareRes = false;

            if (Settings.ShareLinkToSearchEngines)
            {
                ShareLinkForm SLF = new ShareLinkForm(this, URIShort, URIFull, FileFld);
                // The dialog is shown modally on the UI thread through Invoke, so this method
                // waits until it is closed.
                Invoke(new System.Action(() =>
                {
                    SLF.ShowDialog();
                }));

                SetACLOnShareRes = GDocs.SetACLOnShare(deToShare, sharingType);                             
            }
            else
            {
                SetACLOnShareRes = GDocs.SetACLOnShare(deToShare, sharingType);
                if (SetACLOnShareRes)
                {
                    URIFull = deToShare.AlternateUri.ToString() + "&authkey=" + GDocs.lastACLKey;
                    URIShort = GDocs.GetShortURL(URIFull);
                    ShareLinkForm SLF = new ShareLinkForm(this, URIShort, URIFull, FileFld);
                    Invoke(new System.Action(() =>
                    {
                        SLF.ShowDialog();
                    }));
                }
            }           
           
            if (SetACLOnShareRes) MoveToSharingFolder(FullLocalPath, deToShare, InPF);            
            return SetACLOnShareRes;
        }

        /// <summary>
        /// Shares a document already listed in FL2. Unlike the overload above, it does not move
        /// anything, and it returns true even when the entry is not found or the ACL fails. It
        /// returns false only when the dialog is cancelled.
        /// </summary>
        internal Boolean ShareFile(CDocFileInfo DFI)
        {
            bool SetACLOnShareRes = false;
            string URIShort = "";

            StatForm.SetMain("Sharing file");
            StatForm.SetText("Sharing file " + Path.GetFileName(DFI.PathFile));
            string URIFull = DFI.AlternateUri;
            string EditType = DFI.fastDocType.ToString();               
            if (Settings.ShareLinkToSearchEngines)
            {
                URIShort = GDocs.GetShortURL(URIFull);
            }
            string FilenameOnly = Path.GetFileName(DFI.PathFile);
            // A folder path ending in a backslash has an empty file name. Its last segment is used
            // instead, with a trailing "\". For "x\y\" that gives "y\".
            if (String.IsNullOrEmpty(FilenameOnly))
            {
                FilenameOnly = Path.GetFileName(DFI.PathFile.TrimEnd('\\'));
                FilenameOnly += "\\";
            }

            string sharingType = ShowSharingTypeDialog(FilenameOnly);
            if (String.IsNullOrEmpty(sharingType))
            {
                return false;
            }

            if (sharingType == "advanced")
            {
                ShowSharingURL(DFI.fastResID);
                return true;
            }

            DocumentEntry DEToShare = GDocs.GetDocumentEntry(DFI.fastResID);
            if (DEToShare != null)
            {
                if (Settings.ShareLinkToSearchEngines)
                {
                    ShareLinkForm SLF = new ShareLinkForm(this, URIShort, URIFull, FilenameOnly);
                    Invoke(new System.Action(() =>
                    {
                        SLF.ShowDialog();
                    }));
                    SetACLOnShareRes = GDocs.SetACLOnShare(DEToShare, sharingType);                    
                }
                else
                {
                    SetACLOnShareRes = GDocs.SetACLOnShare(DEToShare, sharingType);
                    if (SetACLOnShareRes)
                    {
                        URIFull = DFI.AlternateUri + "&authkey=" + GDocs.lastACLKey;
                        URIShort = GDocs.GetShortURL(URIFull);
                        ShareLinkForm SLF = new ShareLinkForm(this, URIShort, URIFull, FilenameOnly);
                        Invoke(new System.Action(() =>
                        {
                            SLF.ShowDialog();
                        }));
                    }
                }                                               
            }
            else
            {
                Exception e = new System.Exception("File sharing could not find document entry");
                ProgramErrorHandler(eErrorPlaces.RtClk, e, "Sharing error");
            }
            return true;
        }

        /// <summary>
        /// Shows the sharing-type choice modally and passes back only "advanced", "reader" or
        /// "writer". A dialog closed without a choice, or any other value, gives null.
        /// </summary>
        private string ShowSharingTypeDialog(string Filename)
        {
            SharingTypeForm STF = new SharingTypeForm(this, Filename);
            STF.ShowDialog();

            if (STF.retval == null)
            {
                return null;
            }

            if (STF.retval == "advanced")
            {
                return STF.retval;
            }
            else if ((STF.retval == "reader") | (STF.retval == "writer"))
            {
                return STF.retval;
            }            
            return null;    
        }

        /// <summary>
        /// Opens the Google Docs sharing page for the resource id after it is passed through
        /// StripResIDColon.
        /// </summary>
        internal void ShowSharingURL(String ResID)
        {
            string SpecialResID = StripResIDColon(ResID);
            ShowURLinBrowser("https://docs.google.com/share?id=" + SpecialResID);
        }

        private void ShowDocInBroswer(String ResID)
        {
            string SpecialResID = StripResIDColon(ResID);
            ShowURLinBrowser("https://docs.google.com/share?id=" + SpecialResID);
        }

        /// <summary>
        /// Moves an item from the upload area into the sharing subfolder, both on disk and online.
        /// The parent folder ids come from FL2, and either id stays null if it is not found.
        /// </summary>
        private void MoveToSharingFolder(String Src, DocumentEntry newDoc, string InPF)
        {
            String Dest;

            String Parent = null;   // direct upload
            String Parent2 = null;  // sharing
            bool foundIt1 = false;
            bool foundIt2 = false;

            string ConvertedPathFile2 = Settings.SharingSubDir.ToLower();
            string DUp = Settings.DirectUploadSubDir.ToLower();

            if (FL2.DocFileInfo.Count > 0)
            {
                // Matches both subfolders by LocalMatchPathFile without case, and stops early once
                // both ids are found.
                for (int i = 0; i < FL2.DocFileInfo.Count; i++)
                {
                    if (FL2.DocFileInfo[i].LocalMatchPathFile != null)
                    {
                        if (FL2.DocFileInfo[i].LocalMatchPathFile.ToLower() == ConvertedPathFile2)
                        {
                            Parent2 = FL2.DocFileInfo[i].fastResID;
                            foundIt2 = true;
                        }
                        if (FL2.DocFileInfo[i].LocalMatchPathFile.ToLower() == DUp)
                        {
                            Parent = FL2.DocFileInfo[i].fastResID;
                            foundIt1 = true;
                        }
                        if (foundIt1 & foundIt2) break;
                    }
                }
            }

            Dest = Settings.SearchPath1 + Settings.SharingSubDir + Path.GetFileName(Src);
            
            try
            {
                // A file is copied and then deleted, and online it is removed from the upload
                // folder before being added to the sharing folder. A folder is moved with
                // Directory.Move after its read-only bits are cleared, and online it is added to
                // the sharing folder before being removed from the upload folder.
                if (File.Exists(Src))
                {                    
                    FileCopyHelp(Src, Dest, true);
                    File.Delete(Src);                    
                    GDocs.RemoveDocFromParent(newDoc, Parent);
                    GDocs.MoveFileToSharedFolder(newDoc, Parent2);
                }
                else if (Directory.Exists(Src))
                {
                    string Contents = Src;
                    string TrimTerminate = Contents.TrimEnd('\\');
                    string dirIPCName = TrimTerminate.Substring(TrimTerminate.LastIndexOf('\\') + 1) + '\\';                   
                    Dest = Settings.SearchPath1 + Settings.SharingSubDir + dirIPCName;
                    SetReadOnlyBit(Dest, false);
                    SetReadOnlyBit(Src, false);
                    Directory.Move(Src, Dest);
                    GDocs.MoveFileToSharedFolder(newDoc, Parent2);
                    GDocs.RemoveDocFromParent(newDoc, Parent);
                }

                // share files after moving them
                // do this after folders have moved & been created
                if (Directory.Exists(InPF))
                {
                    // When the original source was a folder, its contents are copied again into
                    // the new location after the move.
                    CopyDirectory(InPF, Dest);
                }                               
            }
            catch (Exception)
            {
                // Any failure here is reported as a new generic exception that names Src and Dest,
                // and the original exception is not passed on.
                ProgramErrorHandler(eErrorPlaces.General, new Exception("Error moving shared folder"), "Error moving file (or forlder) " + Src + " to shared folder" + Dest);
            }                            
        }
    }
}
