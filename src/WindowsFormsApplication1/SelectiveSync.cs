/*
 * Lets the user pick which top-level Google folders sync to this computer, and can link an outside
 * folder into the sync folder. When the form is shown, FillInList logs in if needed and fetches
 * the Google root folders and, if enabled, the shared ones. It merges in local subfolders of the
 * sync path, builds a two-level TreeView and checks every entry except those in
 * Settings.RootFoldersToIgnore. On OK, or before adding a folder, the unchecked names are written
 * back to that list as lowercase text and the settings are serialized. The work runs on the UI
 * thread, and ShowSSStatus pumps messages so the status label repaints during slow calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;

namespace WindowsFormsApplication1
{
    public partial class SelectiveSync : Form
    {
        /// <summary>
        /// Holds the node icons: index 0 is used for the user's own folders and index 1 for shared
        /// folders. FillInList appends three images on every call, so the first three entries keep
        /// those indices.
        /// </summary>
        ImageList imageListSmall = new ImageList();
        Image FolderIcon;
        Image SharedFolderIcon;
        /// <summary>
        /// Text of the header node for shared folders. GetUnchecked also compares child text
        /// against it.
        /// </summary>
        string ColShared = "Collections shared with me";
        string MyCol = "My collections";
        /// <summary>
        /// Lowercase names of every child node added by FillInListView, used to prune
        /// RootFoldersToIgnore.
        /// </summary>
        List<string> cbNames = new List<string>();
        List<string> sharedcblist = new List<string>();
        List<string> cblist = new List<string>();
        /// <summary>
        /// Lowercase copy of the Google and shared names, used to add local folders only when no
        /// Google entry has the same name, ignoring case.
        /// </summary>
        List<string> cblistLC = new List<string>();
        private Form1 MainForm;
        /// <summary>
        /// Set to true once the checked state has been saved to settings.
        /// </summary>
        internal bool Done;
        /// <summary>
        /// True while the constructor sets the checkboxes, so that their CheckedChanged handlers
        /// don't trigger FillInList before the form is shown.
        /// </summary>
        bool StartingForm = true;
        bool AllChecked;

        public SelectiveSync(Form1 MainFormIn)
        {
            StartingForm = true;
            InitializeComponent();
            MainForm = MainFormIn;
            labSelSyncStatus.Text = "";
            labSharedItemsIgnored.Text = "";
            // Setting Checked here can raise CheckedChanged, which writes the same value back to
            // settings. StartingForm stops that handler from rebuilding the list.
            cbSyncSharedWithMe.Checked = MainForm.Settings.SyncSharedWithMe;
            cbSyncRootFiles.Checked = !(MainForm.Settings.IgnoreRootFiles);
            // Clears any earlier cancel, so that errors in this session's FillInList are reported
            // again.
            MainForm.SelectiveSyncCancel = false;
            StartingForm = false;
        }
        

        #region form load
        
        /// <summary>
        /// Rebuilds the whole list. It runs when the form is shown, after either option checkbox
        /// changes, and after a folder is added. Failures are reported through ProgramErrorHandler
        /// and leave the tree as far as it got.
        /// </summary>
        internal void FillInList()
        {
            FolderIcon = Image.FromStream(MainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.folder_icon.png"));
            imageListSmall.Images.Add(FolderIcon);
            SharedFolderIcon = Image.FromStream(MainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.shared_folder_icon3.ico"));
            imageListSmall.Images.Add(SharedFolderIcon);
            SharedFolderIcon = Image.FromStream(MainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.down_folder.ico"));
            imageListSmall.Images.Add(SharedFolderIcon);

            ShowSSStatus("", false);
            cbNames.Clear();
            sharedcblist.Clear();
            cblist.Clear();
            cblistLC.Clear();

            List<string> myGMyFolders = new List<string>();
            List<string> sharedwithmecollections = new List<string>();

            try
            {
                //get root items
                if (!MainForm.GDocs.loggedIn)
                {
                    // Login is tried once here, and the state is checked again afterwards, because
                    // the login call may fail without throwing.
                    ShowSSStatus("Please wait while you are logged in to Google...", true);
                    MainForm.LoginThreadFunction();
                }
                if (!MainForm.GDocs.loggedIn)
                {
                    ShowSSStatus("Login Failed", true);
                    return;
                }
                ShowSSStatus("Please wait while listing your top level Google folders or collections...", true);

                // A null or empty result from GetRootFolders(true) triggers one more try with
                // false.
                cblist = MainForm.GDocs.GetRootFolders(true);
                if (cblist == null)
                    cblist = MainForm.GDocs.GetRootFolders(false);
                else
                    if (cblist.Count == 0)
                        cblist = MainForm.GDocs.GetRootFolders(false);

                // An empty DocFileInfo means no listing has run yet. ListGDocs is then forced,
                // because SelSyncGMyFolders and SelSyncCollectionsSharedWithMe below come from
                // that listing.
                if (MainForm.FL2.DocFileInfo.Count == 0)
                {
                    //force full listing (because the sync stays hidden behind this form)
                    ShowSSStatus("Please wait a minute while listing all folders...", true);
                    MainForm.ForceFullSyncOnLicExpired = true;
                    MainForm.GDocs.ListGDocs();
                    MainForm.ForceFullSyncOnLicExpired = false;
                }

                myGMyFolders = MainForm.GDocs.SelSyncGMyFolders;
                // The longer list wins. For example, if GetRootFolders returned 3 names and the
                // full listing found 5, cblist is replaced by a copy of those 5. A copy is taken
                // so that later adds don't change the GDocs list.
                if (cblist.Count < myGMyFolders.Count)
                {
                    ShowSSStatus("Google server may have returned incomplete data. Retrying, but list may be partial.", true);
                    MainForm.UpdateErrEvent("Google server may have returned incomplete data. Retrying, but list may be partial.");
                    System.Threading.Thread.Sleep(3556);
                    cblist = new List<string>(myGMyFolders);
                }
                // The shared list is fetched only when the option is on. Otherwise sharedcblist
                // stays empty from the Clear above, so FillInListView never touches the missing
                // second header node.
                if (MainForm.Settings.SyncSharedWithMe)
                {
                    //get 'Collections shared with me'
                    labSharedItemsIgnored.Text = "";
                    ShowSSStatus("Please wait while finding Google folders or collections shared with you...", true);
                    Application.DoEvents();

                    sharedcblist = MainForm.GDocs.GetSharedRootFolders(); 
                    sharedwithmecollections = MainForm.GDocs.SelSyncCollectionsSharedWithMe;
                    if (sharedcblist.Count < sharedwithmecollections.Count)
                    {
                        ShowSSStatus("Google server may have returned incomplete data. Retrying, but shared list may be partial.", true);
                        MainForm.UpdateErrEvent("Google server may have returned incomplete data. Retrying, but shared list may be partial.");
                        System.Threading.Thread.Sleep(2556);
                        sharedcblist = new List<string>(sharedwithmecollections);
                    }
                }
                else
                    labSharedItemsIgnored.Text ="";

                // Local subfolders are merged without regard to case. For example, if Google has
                // "Photos", a local "photos" folder is skipped, but a local "Music" folder is
                // added to cblist.
                List<string> rootfolderslist = GetLocalRootFolders(MainForm.Settings.SearchPath1);

                cblistLC = new List<string>();
                if (cblist != null)
                foreach (string item in cblist)
                    cblistLC.Add(item.ToLower());
                if (sharedcblist != null)
                foreach (string item in sharedcblist)
                    cblistLC.Add(item.ToLower());

                foreach (string item in rootfolderslist)
                    if (!cblistLC.Contains(item.ToLower()))
                        cblist.Add(item);

                FillInListView();
                // The message stays on screen during the sleep, since nothing repaints the label
                // until this method continues.
                if (cblist.Count == 0 & sharedcblist.Count == 0)
                {
                    ShowSSStatus("No top level Google collections or shared collections found.", true);
                    System.Threading.Thread.Sleep(3300);
                }
                // Ignore entries whose name no longer appears in any tree node are dropped. For
                // example, an ignored "old" that was renamed on Google would be removed from the
                // list.
                List<string> itemstoremove = new List<string>();
                //Delete items in the folderstoignore list that are not Google root folders anymore
                if (MainForm.Settings.RootFoldersToIgnore != null)
                {
                    foreach (string item in MainForm.Settings.RootFoldersToIgnore)
                        if (!cbNames.Contains(item.ToLower()))
                            itemstoremove.Add(item);

                    foreach (string item in itemstoremove)
                        MainForm.Settings.RootFoldersToIgnore.Remove(item);
                }
            }
            catch (Exception ex)
            {
                // Because ShowSSStatus pumps messages, Cancel can be clicked while this method is
                // still running. In that case the exception is swallowed without a message.
                if (!MainForm.SelectiveSyncCancel)
                {
                    ShowSSStatus("Error getting Google folders: " + ex.Message, true);
                    MainForm.ProgramErrorHandler(1, ex, "Selective Sync " + labSelSyncStatus.Text);
                }
                return;
            }


            ShowSSStatus("", false);
            treeVw.BeginUpdate();
            // Every child node is checked except the ignored ones. This must come after the
            // pruning step, so that removed names don't uncheck anything.
            SetChecked( true);
            treeVw.ExpandAll();
            treeVw.EndUpdate();

        }//fill in list

        /// <summary>
        /// Node 0 is the "My collections" header with the sorted own folders under it, and node 1,
        /// only when sharing sync is on, is the shared header. Both lists are sorted in place, so
        /// cblist and sharedcblist keep that order afterwards.
        /// </summary>
        private void FillInListView()
        {
            treeVw.BeginUpdate();
            treeVw.Nodes.Clear();
            treeVw.Nodes.Add(MyCol);
            treeVw.CheckBoxes = true;
            treeVw.ShowPlusMinus = false;
            treeVw.ShowRootLines = false;
            treeVw.ShowLines = false;
            treeVw.ImageList = imageListSmall;
            treeVw.Nodes[0].ForeColor = Color.Blue;

            //--my google folders first;
            cblist.Sort();
            foreach (string item in cblist)
            {
                cbNames.Add(item.ToLower());
                // The empty key and image index 0 give each own-folder node the plain folder icon.
                treeVw.Nodes[0].Nodes.Add("", item, 0);
            }
            //--shared with me
            if (MainForm.Settings.SyncSharedWithMe)
            {
                treeVw.Nodes.Add(ColShared);
                treeVw.Nodes[1].ForeColor = Color.Blue;
                treeVw.Nodes[1].ImageIndex = 1;
            }
            sharedcblist.Sort();
            foreach (string item in sharedcblist)
            {
                treeVw.Nodes[1].Nodes.Add("", item, 1);
                cbNames.Add(item.ToLower());
            }

            treeVw.ExpandAll();
            treeVw.EndUpdate();

        }//fill in list view
        
        

        /// <summary>
        /// Returns the names of the immediate subfolders of RootPath, leaving out the backup
        /// folder, compared by full path, and the direct-upload and sharing subfolders, compared by
        /// name. Each comparison appends a backslash and ignores case, so the settings values are
        /// expected to end in a backslash.
        /// </summary>
        private List<string> GetLocalRootFolders(string RootPath)
        {
            DirectoryInfo rootdir = new DirectoryInfo(RootPath);
            DirectoryInfo[] folders = rootdir.GetDirectories();
            List<string> LocalRootFoldersList = new List<string>();

            foreach (DirectoryInfo folder in folders)
            {
                string foldername = folder.FullName.ToLower() + @"\";
                if (!(foldername == MainForm.Settings.BackupPath1.ToLower() |
                    folder.Name.ToLower() + @"\" == MainForm.Settings.DirectUploadSubDir.ToLower() |
                    folder.Name.ToLower() + @"\" == MainForm.Settings.SharingSubDir.ToLower()))
                {
                    LocalRootFoldersList.Add(folder.Name);
                }
            }    
            return LocalRootFoldersList;
        }
        #endregion form load

        #region treeview Stuff

        /// <summary>
        /// Update and DoEvents force the label to paint before the caller goes back to blocking
        /// network work. As a side effect, other clicks are handled at this point.
        /// </summary>
        private void ShowSSStatus(string Text, bool visible)
        {
            labSelSyncStatus.Text = Text;

            labSelSyncStatus.Visible = visible;
            this.Update();
            Application.DoEvents();
        }
        /// <summary>
        /// Sets only child nodes; the header nodes keep their own state. The ignore list is matched
        /// against the lowercased node text, and any match gets the opposite value.
        /// </summary>
        private void SetChecked( bool checkVal)
        {
            string nodetext = "";
            for (int j = 0; j < treeVw.Nodes.Count; j++)
            {
                for (int i = 0; i < treeVw.Nodes[j].Nodes.Count; i++)
                {
                    treeVw.Nodes[j].Nodes[i].Checked = checkVal;
                    nodetext = treeVw.Nodes[j].Nodes[i].Text.ToLower();
                    if (MainForm.Settings.RootFoldersToIgnore != null && MainForm.Settings.RootFoldersToIgnore.Contains(nodetext))
                    {
                        //set unchecked if in root folders to ignore list
                        treeVw.Nodes[j].Nodes[i].Checked = !checkVal;
                    }
                }
            }
            
        }

        /// <summary>
        /// Collects the lowercased text of each unchecked child node. This is the format that
        /// SetChecked and the pruning in FillInList expect. A child whose text equals a header
        /// label is never reported.
        /// </summary>
        internal List<string> GetUnchecked()
        {
            List<string> UncheckedItems = new List<string>();
            for (int j = 0; j < treeVw.Nodes.Count; j++)
            {
                for (int i = 0; i < treeVw.Nodes[j].Nodes.Count; i++)
                {
                    if (!treeVw.Nodes[j].Nodes[i].Checked && !(treeVw.Nodes[j].Nodes[i].Text == MyCol | treeVw.Nodes[j].Nodes[i].Text == ColShared))
                        UncheckedItems.Add(treeVw.Nodes[j].Nodes[i].Text.ToLower());
                }
            }
            return UncheckedItems;
        }

        /// <summary>
        /// Replaces the ignore list wholesale with the current unchecked set, creating the list if
        /// it is null, and then persists the settings. The UserJustChangedFoldersToIgnore flag
        /// signals the main form that the selection changed.
        /// </summary>
        private void SaveCurrentCheckedFolders()
        {
            List<string> UncheckedItems = GetUnchecked();
            if (MainForm.Settings.RootFoldersToIgnore != null)
                MainForm.Settings.RootFoldersToIgnore.Clear();
            else
                MainForm.Settings.RootFoldersToIgnore = new List<string>();
            foreach (string item in UncheckedItems)
                MainForm.Settings.RootFoldersToIgnore.Add(item.ToLower());
            
            MainForm.Settings.DoSerialization();
            Done = true;
            MainForm.UserJustChangedFoldersToIgnore = true;

        }
        #endregion treelist stuff

        #region button clicks
        private void rootOKbtn_Click(object sender, EventArgs e)
        {
            SaveCurrentCheckedFolders();
            this.Close();
        }

        private void btnSSyncCancel_Click(object sender, EventArgs e)
        {
            exitSSync();
        }

        /// <summary>
        /// The cancel flag is set before DoEvents and the short sleep, so that a FillInList still
        /// in progress sees it before the form closes.
        /// </summary>
        private void exitSSync()
        {
            MainForm.SelectiveSyncCancel = true;
            Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            this.Close();
        }
                
        /// <summary>
        /// Listing runs on Shown rather than in the constructor, so the window and its status label
        /// are already visible during the slow calls.
        /// </summary>
        private void SelectiveSync_Shown(object sender, EventArgs e)
        {
            FillInList();
        }

        /// <summary>
        /// The setting is written at once, not on OK, because FillInList reads
        /// Settings.SyncSharedWithMe to decide whether to list shared folders.
        /// </summary>
        private void cbSyncSharedWithMe_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.Settings.SyncSharedWithMe = cbSyncSharedWithMe.Checked;
            if (!StartingForm)
                FillInList();
        }

        /// <summary>
        /// Writes the inverse of the checkbox to IgnoreRootFiles right away, then rebuilds the
        /// list.
        /// </summary>
        private void cbSyncRootFiles_CheckedChanged(object sender, EventArgs e)
        {
            MainForm.Settings.IgnoreRootFiles = !(cbSyncRootFiles.Checked);
            if (!StartingForm)
                FillInList();
        }
        #endregion button clicks


        #region add folder from outside Google folder
        /// <summary>
        /// Saving first matters because AddFolder ends with FillInList. Its SetChecked restores
        /// checks from RootFoldersToIgnore, so unsaved unchecks would otherwise be lost.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            //first save what is checked so far
            SaveCurrentCheckedFolders();
            
            //then add the folder
            AddFolder();
        }
        
        /// <summary>
        /// Links a folder from outside the sync path into it with a junction point. The folder is
        /// rejected on a non-NTFS drive, if it is illegal, if it is a network path on an older OS,
        /// if it overlaps the sync path, if its name is already taken or if it is itself a link.
        /// </summary>
        internal void AddFolder()
        {
            try
            {
                MainForm.Settings.FollowReparsePoints = true;
                bool isntfs = MainForm.CheckNTFS();
                if (!isntfs)
                {
                    MainForm.ProgramErrorHandler(1, new Exception("File system not NTFS"), "Pelmetro needs an NTFS file system to add folders outside your main folder.");
                    MessageBox.Show("Pelmetro needs an NTFS file system to add folders outside your main folder. Your hard drive is likely in the old FAT format. \r\nYou can still add folders, by copying them to your 'My Google Documents' folder.", "Cannot link to outside folders", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult res = folderBrowserDialogAddFolder.ShowDialog();
                if (res == DialogResult.OK)
                {
                    string selectedpath = folderBrowserDialogAddFolder.SelectedPath;
                    if (!MainForm.IsSelectedFolderLegal(selectedpath))
                        return;
                    // Major version 6 and above is accepted for network folders; 5 and below are
                    // refused.
                    int OSVersion = Environment.OSVersion.Version.Major;
                    bool UsingNetworkHost = false;
                    if (selectedpath.StartsWith(@"\\") | MainForm.CheckNetworkPath(selectedpath))
                    {
                        if (OSVersion > 5)
                        {
                            MessageBox.Show("The folder you selected is on a Network. Pelmetro will sync this folder. \r\nSyncing will stop if the network is disconnected, or you lose rights to access the network.", "Folder on Network", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            UsingNetworkHost = true;
                        }
                        else
                        {
                            MessageBox.Show("The item you selected: \r\n" + selectedpath + "\r\nis a network path. This feature is only supported on Windows Vista and later. Please sync a local folder.", "Folder is a Network path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }
                    // Rejects overlap in either direction by substring. For example, with
                    // SearchPath1 "c:\docs\google\", choosing "C:\Docs" gives "c:\docs\", which
                    // the sync path contains, and choosing "C:\Docs\Google\Sub" gives a path that
                    // contains the sync path.
                    string selpath = selectedpath.ToLower() + @"\";
                    if (selpath == MainForm.Settings.SearchPath1.ToLower() | selpath.Contains(MainForm.Settings.SearchPath1.ToLower()) 
                        | MainForm.Settings.SearchPath1.ToLower().Contains(selpath))
                    {
                        MessageBox.Show("You are already syncing this folder, or it is the parent of the synced folder.", "Folder already in Sync path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    //set folder as junction point in sync folder with same name
                    string dirname = selectedpath.TrimEnd(new char[] { '\\' });
                    // Keeps the last path segment. For example, "D:\Work\Projects\" is trimmed to
                    // "D:\Work\Projects" and gives "Projects". SearchPath1 is concatenated
                    // directly with it, so it must end in a backslash.
                    dirname = dirname.Substring(dirname.LastIndexOf('\\')+1);
                    if (Directory.Exists(MainForm.Settings.SearchPath1 + dirname) | File.Exists(MainForm.Settings.SearchPath1 + dirname))
                    {
                        MessageBox.Show("You are already syncing a file or folder called " + dirname, "Folder already synced", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    try
                    {
                        // The selection is refused if it is already a junction point.
                        if (JunctionPointUtils.JunctionPoint.Exists(selectedpath))
                        {
                            MessageBox.Show("The item you selected: \r\n" + selectedpath + "\r\nIs a link, not a real folder. Please select a folder.", "Folder is a Link", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        //create the junction point
                        MainForm.AddReparsePoint(dirname, selectedpath, UsingNetworkHost);
                    }
                    catch (IOException ex)
                    {
                        MessageBox.Show("You cannot sync this folder. This might be because it is on a removable drive and is not permanent. \r\nRather copy it to your sync folder. \r\n" + ex.Message, "Folder Sync Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // Rebuilds the tree, which rescans the subfolders of SearchPath1 for new local
                    // entries.
                    FillInList();
                }
            }
            catch (Exception ex)
            {
                MainForm.ProgramErrorHandler(1, ex, "Error adding external folder");
            }
        }
        #endregion add folder from outside Google folder

        #region checkboxsettings
        /// <summary>
        /// Checking or unchecking a header node copies its state to all of its children. Each child
        /// change raises this event again, but leaf nodes have no children, so the loop then does
        /// nothing and no recursion builds up.
        /// </summary>
        private void treeVw_AfterCheck(object sender, TreeViewEventArgs e)
        {
            //when we check the highest level node in the tree, check all sub nodes
            bool newstate = true;
            int nodeindex = 0;
            if (e.Node == treeVw.Nodes[0])
            {
                newstate = e.Node.Checked;
                nodeindex = 0;
            }
            else if (treeVw.Nodes.Count > 1)
            {
                if (e.Node == treeVw.Nodes[1])
                {
                    newstate = e.Node.Checked;
                    nodeindex = 1;
                }
            }
            else
                return;
            treeVw.BeginUpdate();
            for (int i = 0; i < (e.Node).Nodes.Count; i++)
            {
                treeVw.Nodes[nodeindex].Nodes[i].Checked = newstate;
            }
            treeVw.EndUpdate();
            
            treeVw.Refresh();
        }

        #endregion 


        /// <summary>
        /// Nothing sets e.Cancel, so every check change is allowed.
        /// </summary>
        private void treeVw_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            //always check ok
        }

    }
}
