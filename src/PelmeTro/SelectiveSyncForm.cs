/*
 * Shows the account's top-level Google Drive folders, folders shared with the user and extra local
 * subfolders of the sync folder as a checkbox tree, and stores the user's choices in the main
 * form's settings. It runs in one of two modes. In "selsync" mode, unchecked folders become
 * RootFoldersToIgnore. In "encrypt" mode, checked folders become RootFoldersToEncrypt and get
 * encrypted-folder icons. The constructor copies settings into the checkboxes, the Shown event
 * runs ReloadFolders (login, listing, merging, PopulateTree, then SetCheckedStates), and OK runs
 * SaveSelection. Everything runs on the UI thread, and ShowStatus pumps messages so the window
 * repaints during long calls.
 */
using Alphaleonis.Win32.Filesystem;
using Google.GData.Client;
using Google.GData.Documents;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

namespace PelmeTro
{
    public class SelectiveSyncForm : Form
    {
        /// <summary>
        /// The owning form; its settings, driveService, FileList and helper methods supply every
        /// list this dialog shows and receive every change it makes.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Set true once SaveSelection has saved settings in either mode, so the caller can tell
        /// after the dialog closes whether anything was stored; Cancel never sets it.
        /// </summary>
        internal bool SettingsChanged;
        /// <summary>
        /// Loaded in ReloadFolders; the first two images added to folderImageList become indexes 0
        /// and 1, which PopulateTree uses for Drive folders and shared folders.
        /// </summary>
        private System.Drawing.Image folderImage;
        private System.Drawing.Image sharedFolderImage;
        /// <summary>
        /// True while code rather than the user changes node checks, so treeVw_AfterCheck does not
        /// treat those changes as the user opting out of automatic encrypted-folder selection.
        /// </summary>
        private bool settingChecksProgrammatically = false;
        private ImageList folderImageList = new ImageList();

        /// <summary>
        /// Texts of the two root nodes; PopulateTree builds the roots from them and
        /// GetCheckedFolders skips any child whose text equals one of them.
        /// </summary>
        private string sharedWithMeNodeText = "Shared with me";
        private string myDriveNodeText = "My Drive";

        /// <summary>
        /// Lowercase names of every folder node PopulateTree adds under either root; ReloadFolders
        /// checks RootFoldersToIgnore against it to drop entries for folders no longer listed.
        /// </summary>
        private List<string> listedFolders = new List<string>();
        private List<string> sharedFolders = new List<string>();
        /// <summary>
        /// Names shown under My Drive: Drive's top-level folders plus any local subfolder of
        /// SearchPath1 whose name matches no Drive or shared folder.
        /// </summary>
        private List<string> topLevelFolders = new List<string>();
        /// <summary>
        /// Lowercase Drive and shared folder names, used only to test whether a local subfolder is
        /// already represented.
        /// </summary>
        private List<string> knownFoldersLower = new List<string>();

        /// <summary>
        /// True while the constructor sets the checkboxes from settings; each Checked assignment
        /// raises a CheckedChanged handler, and this flag stops those handlers from reloading the
        /// tree or saving before the form is shown.
        /// </summary>
        private bool isInitializing = true;
        /// <summary>
        /// Either "selsync" or "encrypt", compared as plain strings throughout; any other value
        /// shows the sync layout, but no checks are restored and SaveSelection stores nothing.
        /// </summary>
        string mode = "selsync";

        public SelectiveSyncForm(MainForm parentForm, string dialogMode)
        {
            // Set before InitializeComponent and the checkbox assignments below, because each
            // Checked assignment fires its CheckedChanged handler.
            isInitializing = true;

            InitializeComponent();

            mainForm = parentForm;
            labSelSyncStatus.Text = "";
            labSharedItemsIgnored.Text = "";

            cbSyncSharedWithMe.Checked = mainForm.settings.SyncSharedWithMe;
            cbSyncRootFiles.Checked = !mainForm.settings.IgnoreRootFiles;
            cbAutoDetectEncFolders.Checked = mainForm.settings.AutoSelectEncryptedFolders;
            cbAllowShareEnc.Checked = mainForm.settings.AllowSharedFolderEncryption;
            // Cleared here and set true by CloseWithoutSaving; ReloadFolders reports a failure
            // only while it is false, so errors raised after the user cancels stay silent.
            mainForm.isSelectiveSyncActive = false;

            mode = dialogMode;

            cbAutoDetectEncFolders.Visible = false;
            cbAllowShareEnc.Visible = false;

            // Cleared before the encrypt branch, which only changes text and visibility and so
            // raises no CheckedChanged events.
            isInitializing = false;
            if (dialogMode == "encrypt")
            {
                this.Text = "Select Folders to Encrypt";
                labTitle.Text = "Select the folders that you wish to encrypt online. The checked folders will be encrypted on Google.";
                cbSyncRootFiles.Visible = false;
                cbSyncSharedWithMe.Visible = false;
                cbAutoDetectEncFolders.Text = "Automatically set folders as encrypted if contents are encrypted online. Useful when two PCs sync to the same account, mirroring the settings on the other PC.";
                cbAutoDetectEncFolders.Visible = true;
                cbAllowShareEnc.Visible = true;
                // Runs automatic encrypted-folder detection before the tree is built, only when
                // the setting is on and FileList holds more than two entries.
                if (mainForm.settings.AutoSelectEncryptedFolders && mainForm.FileList.DocFileInfo.Count > 2 & cbAutoDetectEncFolders.Checked)
                {
                    mainForm.AutoAddEncryptedFolders(mainForm.FileList);
                }
            }
        }

        internal void ReloadFolders()
        {
            // Three manifest resources are appended to the image list in this order; the tree
            // refers to them by index, so the order matters.
            folderImage = System.Drawing.Image.FromStream(mainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.folder_icon.png"));
            folderImageList.Images.Add(folderImage);
            sharedFolderImage = System.Drawing.Image.FromStream(mainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.shared_folder_icon3.ico"));
            folderImageList.Images.Add(sharedFolderImage);
            sharedFolderImage = System.Drawing.Image.FromStream(mainForm.GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.down_folder.ico"));
            folderImageList.Images.Add(sharedFolderImage);

            // Resets the status label and all four folder lists so a reload after Add folder or a
            // checkbox change starts empty.
            ShowStatus("", false);
            listedFolders.Clear();
            sharedFolders.Clear();
            topLevelFolders.Clear();
            knownFoldersLower.Clear();

            List<string> allRootFolders = new List<string>();
            List<string> allSharedFolders = new List<string>();
            bool listingComplete = true;

            try
            {

                // Logs in on demand; the second check catches a DoLogin that returned without a
                // session and stops before any listing, leaving the tree as it was.
                if (!mainForm.driveService.IsLoggedIn)
                {
                    ShowStatus("Please wait while you are logged in to Google...", true);
                    mainForm.DoLogin();
                }

                if (!mainForm.driveService.IsLoggedIn)
                {
                    ShowStatus("Login Failed", true);
                    return;
                }

                ShowStatus("Please wait while listing your top level Google folders...", true);
                try
                {
                    // GetRootFolders(true) is tried first; a null or empty result falls back to
                    // GetRootFolders(false).
                    topLevelFolders = mainForm.driveService.GetRootFolders(true);
                    if (topLevelFolders == null)
                    {
                        topLevelFolders = mainForm.driveService.GetRootFolders(false);
                    }
                    else if (topLevelFolders.Count == 0)
                    {
                        topLevelFolders = mainForm.driveService.GetRootFolders(false);
                    }

                    // With an empty file list, a full folder listing is run to fill
                    // RootFolderNames; limitedSyncDone is held true only for the length of that
                    // call.
                    if (mainForm.FileList.DocFileInfo.Count == 0)
                    {
                        ShowStatus("Please wait a minute while listing all folders...", true);
                        mainForm.limitedSyncDone = true;
                        mainForm.driveService.ListAllFolders();
                        mainForm.limitedSyncDone = false;
                    }

                    allRootFolders = mainForm.driveService.RootFolderNames;

                    // In selsync mode the direct listing is compared with the names the service
                    // gathered. For example, 5 folders from GetRootFolders against 7 in
                    // RootFolderNames means the 7 are used, after a pause that keeps the status
                    // message readable. Encrypt mode keeps the direct listing.
                    if (topLevelFolders.Count < allRootFolders.Count & mode == "selsync")
                    {
                        ShowStatus("Google server may have returned incomplete data. Retrying, but list may be partial.", true);
                        mainForm.UpdateStatusLabel("Google server may have returned incomplete data. Retrying, but list may be partial.");
                        Thread.Sleep(3556);
                        topLevelFolders = allRootFolders;
                    }

                    if (mainForm.settings.SyncSharedWithMe)
                    {
                        labSharedItemsIgnored.Text = "";
                        ShowStatus("Please wait while finding Google folders shared with you...", true);
                        Application.DoEvents();
                        sharedFolders = mainForm.driveService.GetSharedWithMeFolders();
                        allSharedFolders = mainForm.driveService.SharedFolderNames;
                        // Same completeness check for shared folders: a shorter
                        // GetSharedWithMeFolders result is replaced by SharedFolderNames, in
                        // selsync mode only.
                        if (sharedFolders.Count < allSharedFolders.Count & mode == "selsync")
                        {
                            ShowStatus("Google server may have returned incomplete data. Retrying, but shared list may be partial.", true);
                            mainForm.UpdateStatusLabel("Google server may have returned incomplete data. Retrying, but shared list may be partial.");
                            Thread.Sleep(2556);
                            sharedFolders = allSharedFolders;
                        }
                    }
                    else
                    {
                        labSharedItemsIgnored.Text = "";
                    }
                }
                catch (Exception ex)
                {

                    // A listing failure is shown but not fatal: the tree is still built from
                    // whatever lists were filled, and listingComplete is cleared so the
                    // ignore-list cleanup below cannot remove entries based on partial data.
                    ShowStatus("Google server has returned incomplete data. Error " + ex.Message, true);
                    mainForm.UpdateStatusLabel("SelSync: Google server has returned incomplete data." + ex.Message);
                    listingComplete = false;
                    Thread.Sleep(2556);
                }
                // Adds local subfolders that Drive did not report so they can be checked too; the
                // test is case-insensitive through the lowercase list, and shared names count, so
                // a local folder named like a shared folder is not listed twice.
                List<string> localFolders = GetLocalFolders(mainForm.settings.SearchPath1);
                knownFoldersLower = new List<string>();

                if (topLevelFolders != null)
                {
                    foreach (string item in topLevelFolders)
                    {
                        knownFoldersLower.Add(item.ToLower());
                    }
                }
                if (sharedFolders != null)
                {
                    foreach (string item in sharedFolders)
                    {
                        knownFoldersLower.Add(item.ToLower());
                    }
                }
                foreach (string item in localFolders)
                {
                    if (!knownFoldersLower.Contains(item.ToLower()))
                    {
                        topLevelFolders.Add(item);
                    }
                }
                PopulateTree();
                // The sleep keeps this message on screen, since the ShowStatus call after the try
                // block hides the label.
                if (topLevelFolders.Count == 0 & sharedFolders.Count == 0)
                {
                    ShowStatus("No top level Google folders or shared folders found.", true);
                    Thread.Sleep(3300);
                }

                //This snippet cleans up the ignore list after sync
                if (mode == "selsync" & listingComplete)
                {
                    // Entries are collected first and removed in a second loop, because removing
                    // from a List while enumerating it throws InvalidOperationException. This runs
                    // only in selsync mode; in encrypt mode PopulateTree skips ignored Drive
                    // folders, so listedFolders would lack them and they would look stale.
                    // Example: an ignore list of "photos" and "old" with only "Photos" listed
                    // removes "old". Nothing here saves settings.
                    List<string> staleFolders = new List<string>();
                    if (mainForm.settings.RootFoldersToIgnore != null)
                    {
                        foreach (string item in mainForm.settings.RootFoldersToIgnore)
                        {
                            if (!listedFolders.Contains(item.ToLower()))
                            {
                                staleFolders.Add(item);
                            }
                        }


                        foreach (string item in staleFolders)
                        {
                            bool removed = mainForm.settings.RootFoldersToIgnore.Remove(item);
                            //the possibility exists that the client can delete a Google folder without getting an event raised by our program
                            //we dont't want to leave the item in the RootFoldersToIgnore list
                            //so we remove it here
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the inner listing block, such as login or reading the local
                // folder, end the reload without restoring checks; they are reported only if the
                // dialog has not been cancelled.
                if (mainForm.isSelectiveSyncActive == false)
                {
                    ShowStatus("Error getting Google folders: " + ex.Message, true);
                    mainForm.ReportError(1, ex, "Selective Sync " + labSelSyncStatus.Text);
                }
                return;
            }

            ShowStatus("", false);



            // Restores checks from settings inside one BeginUpdate/EndUpdate pair. Selsync starts
            // with all folders checked and unchecks ignored names; encrypt starts with all
            // unchecked and checks names to encrypt.
            treeVw.BeginUpdate();
            if (mode == "selsync")
            {
                SetCheckedStates(true, mainForm.settings.RootFoldersToIgnore);
            }
            else if (mode == "encrypt")
            {
                SetCheckedStates(false, mainForm.settings.RootFoldersToEncrypt);
            }
            treeVw.ExpandAll();
            treeVw.EndUpdate();

        }

        private void PopulateTree()
        {
            // Rebuilds the tree so that root 0 is always My Drive and root 1 is Shared with me
            // when shown. Child nodes get an empty key and image index 0 or 1, and every added
            // name is recorded lowercase in listedFolders.
            treeVw.BeginUpdate();
            treeVw.Nodes.Clear();
            TreeNode root = treeVw.Nodes.Add(myDriveNodeText); //Google Root
            treeVw.CheckBoxes = true;
            treeVw.ShowPlusMinus = false;
            treeVw.ShowRootLines = false;
            treeVw.ShowLines = false;
            treeVw.ImageList = folderImageList;
            treeVw.Nodes[0].ForeColor = Color.Blue;


            topLevelFolders.Sort();
            foreach (string s in topLevelFolders)
            {
                // In encrypt mode, folders already ignored for sync are not offered; because they
                // never appear checked, saving in encrypt mode leaves them out of
                // RootFoldersToEncrypt.
                if (mode == "encrypt")
                {
                    //we dont to show any root folders that we have excluded from the encryption process
                    if ( mainForm.settings.RootFoldersToIgnore != null)
                    {
                        if (mainForm.settings.RootFoldersToIgnore.Contains(s.ToLower()))
                        {
                            continue;
                        }
                    }
                }
                listedFolders.Add(s.ToLower());
                treeVw.Nodes[0].Nodes.Add("", s, 0);
            }
            // & binds tighter than |, so this reads (SyncSharedWithMe and selsync) or (encrypt and
            // AllowSharedFolderEncryption).
            if (mainForm.settings.SyncSharedWithMe & mode == "selsync" | mode == "encrypt" & mainForm.settings.AllowSharedFolderEncryption)
            {
                treeVw.Nodes.Add(sharedWithMeNodeText);
                treeVw.Nodes[1].ForeColor = Color.Blue;
                treeVw.Nodes[1].ImageIndex = 1;
            }

            // In selsync mode this runs even when the shared root was not added, which happens
            // only with SyncSharedWithMe off; sharedFolders is then the empty list cleared by
            // ReloadFolders, so Nodes[1] is never touched.
            if (mode == "selsync" | mode == "encrypt" & mainForm.settings.AllowSharedFolderEncryption)
            {
                sharedFolders.Sort();
                foreach (string s in sharedFolders)
                {
                    treeVw.Nodes[1].Nodes.Add("", s, 1);
                    listedFolders.Add(s.ToLower());
                }
            }
            treeVw.ExpandAll();
            treeVw.EndUpdate();
        }

        /// <summary>
        /// Returns the names of the direct subfolders of the given path. The backup folder is
        /// skipped by comparing its full path plus a backslash with BackupPath1, and the
        /// direct-upload and sharing folders by comparing name plus a backslash. Example:
        /// "C:\Docs\Backup" becomes "c:\docs\backup\" and is skipped when BackupPath1 is
        /// "C:\Docs\Backup\".
        /// </summary>
        private List<string> GetLocalFolders(string folderPath)
        {
            DirectoryInfo di = new DirectoryInfo(folderPath);
            DirectoryInfo[] directories = di.GetDirectories();
            List<string> res = new List<string>();

            foreach (DirectoryInfo f in directories)
            {
                //exclude any sharing folder, backup folder
                if (!(f.FullName.ToLower() + "\\" == mainForm.settings.BackupPath1.ToLower()
                | f.Name.ToLower() + "\\" == mainForm.settings.DirectUploadSubDir.ToLower()
                | f.Name.ToLower() + "\\" == mainForm.settings.SharingSubDir.ToLower()))
                {
                    res.Add(f.Name);
                    
                }
                    
            }
            return res;

        }

        /// <summary>
        /// Updates the label and pumps the message queue so the text is painted while the following
        /// slow calls block the UI thread; DoEvents also lets other clicks, such as Cancel, run in
        /// between.
        /// </summary>
        private void ShowStatus(string message, bool visible)
        {
            labSelSyncStatus.Text = message;
            labSelSyncStatus.Visible = visible;
            this.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// Sets every child node to check, then flips those whose lowercase text is in exceptions,
        /// so the list must hold lowercase names; root nodes are left alone. Example: check true
        /// with "photos" leaves all checked except Photos. A null list leaves every child at check,
        /// and the finally block resets the flag even if a handler throws.
        /// </summary>
        private void SetCheckedStates(bool check, List<string> exceptions)
        {
            //if check is true leave out the included items in the list
            //if the check is false, include only the included items in the list

            string nodeText = "";
            settingChecksProgrammatically = true;
            try
            {
                for (int i = 0; i < treeVw.Nodes.Count; i++)
                {
                    for (int j = 0; j < treeVw.Nodes[i].Nodes.Count; j++)
                    {

                        treeVw.Nodes[i].Nodes[j].Checked = check;
                        nodeText = treeVw.Nodes[i].Nodes[j].Text.ToLower();
                        if (exceptions != null)
                        {
                            if (exceptions.Contains(nodeText))
                            {
                                treeVw.Nodes[i].Nodes[j].Checked = !check;
                            }
                        }
                    }
                }
            }
            finally
            {
                settingChecksProgrammatically = false;
            }
        }

        /// <summary>
        /// Returns the lowercase texts of child nodes whose Checked equals checkedState, in tree
        /// order; root nodes are never examined, and children named like a root label are skipped.
        /// </summary>
        internal List<string> GetCheckedFolders(bool checkedState)
        {
            //Get Checked Items
            List<string> folders = new List<string>();

            for (int i = 0; i < treeVw.Nodes.Count; i++)
            {
                for (int j = 0; j < treeVw.Nodes[i].Nodes.Count; j++)
                {
                    if (treeVw.Nodes[i].Nodes[j].Checked == checkedState)
                    {
                        if (!(treeVw.Nodes[i].Nodes[j].Text == myDriveNodeText | treeVw.Nodes[i].Nodes[j].Text == sharedWithMeNodeText))
                        {
                            folders.Add(treeVw.Nodes[i].Nodes[j].Text.ToLower());
                        }
                    }
                }
            }
            return folders;
        }

        private void SaveSelection()
        {
            // Unchecked folders replace the contents of the ignore list, or a new list when it is
            // null. ReloadSettingsPending then tells the main form that the saved settings
            // changed.
            if (mode == "selsync")
            {
                //SelSync
                List<string> folders = GetCheckedFolders(false);

                //Set ignored folders
                if (mainForm.settings.RootFoldersToIgnore != null)
                {
                    mainForm.settings.RootFoldersToIgnore.Clear();
                }
                else
                {
                    mainForm.settings.RootFoldersToIgnore = new List<string>();
                }
                foreach (string folder in folders)
                {
                    mainForm.settings.RootFoldersToIgnore.Add(folder.ToLower());
                }
                mainForm.settings.Save();
                SettingsChanged = true;
                mainForm.ReloadSettingsPending = true;
            }
            else if (mode == "encrypt")
            {
                //Selencrypt
                List<string> checkedFolders = GetCheckedFolders(true);
                List<string> uncheckedFolders = new List<string>();

                // Previously encrypted folders that are no longer checked lose their encrypted
                // icon, addressed with a trailing backslash. The list is then cleared and refilled
                // from the checked folders, and each checked folder gets CreateEncryptedFolderIcon
                // again, including ones already encrypted.
                if (mainForm.settings.RootFoldersToEncrypt != null)
                {

                    //get the folders that were unchecked
                    foreach (string item in mainForm.settings.RootFoldersToEncrypt)
                    {
                        if (!(checkedFolders.Contains(item)))
                        {
                            uncheckedFolders.Add(item);
                            mainForm.RemoveEncryptedFolderIcon(item + "\\");
                        }
                    }
                    //clear the incoming list
                    mainForm.settings.RootFoldersToEncrypt.Clear();
                }
                else
                {
                    mainForm.settings.RootFoldersToEncrypt = new List<string>();
                }

                    //Set Encrypted
                foreach (string folder in checkedFolders)
                {
                    mainForm.settings.RootFoldersToEncrypt.Add(folder.ToLower());
                    mainForm.CreateEncryptedFolderIcon(folder + "\\");

                }
                mainForm.settings.Save();
                SettingsChanged = true;
            }
        }

        /// <summary>
        /// Saves according to the mode, then closes.
        /// </summary>
        private void rootOKbtn_Click(object sender, EventArgs e)
        {
            SaveSelection();
            Close();
        }

        private void btnSSyncCancel_Click(object sender, EventArgs e)
        {
            CloseWithoutSaving();
        }

        /// <summary>
        /// Sets the flag ReloadFolders reads before reporting errors, pumps pending messages and
        /// waits briefly, then closes without saving. The Cancel button is the form's CancelButton,
        /// so Esc also ends up here.
        /// </summary>
        private void CloseWithoutSaving()
        {
            mainForm.isSelectiveSyncActive = true;
            Application.DoEvents();
            System.Threading.Thread.Sleep(100);
            Close();
        }

        //Load Method Handler
        private void SelectiveSync_Shown(object sender, EventArgs e)
        {
            // Loading waits for Shown so the window is already visible while ShowStatus reports
            // progress.
            ReloadFolders();
        }


        /// <summary>
        /// Writes the setting at once rather than on OK, without saving it; the reload then fetches
        /// or drops shared folders. During construction the write repeats the value just loaded.
        /// </summary>
        private void cbSyncSharedWithMe_CheckedChanged(object sender, EventArgs e)
        {
            mainForm.settings.SyncSharedWithMe = cbSyncSharedWithMe.Checked;
            
            if (!isInitializing)
            {
                ReloadFolders();
            }
        }

        /// <summary>
        /// A checked box means files in the Drive root are synced, so IgnoreRootFiles stores the
        /// opposite.
        /// </summary>
        private void cbSyncRootFiles_CheckedChanged(object sender, EventArgs e)
        {
            mainForm.settings.IgnoreRootFiles = !cbSyncRootFiles.Checked;
            
            if (!isInitializing)
            {
                ReloadFolders();
            }
        }

        /// <summary>
        /// Saves the current checks first, because AddExternalFolder ends with ReloadFolders, which
        /// rebuilds the tree and restores checks from settings; unsaved clicks would otherwise be
        /// lost.
        /// </summary>
        private void btnAddFolder_Click(object sender, EventArgs e)
        {
            SaveSelection();
            AddExternalFolder("");
        }

        /// <summary>
        /// Links a folder from outside the sync folder into it. An empty path opens the folder
        /// browser, while a non-empty path, as from drag and drop, is used directly. Each refusal
        /// below shows a message and returns; on success the tree is reloaded. FollowReparsePoints
        /// is set before any check, so it stays on even when the add is refused.
        /// </summary>
        internal void AddExternalFolder(string folderPath)
        {
            try
            {
                mainForm.settings.FollowReparsePoints = true;
                if (!mainForm.IsDriveNtfs())
                {
                    mainForm.ReportError(1, new Exception("File system not NTFS"), "Pelmetro needs an NTFS file system to add folders outside your main folder.");

                    DialogResult ntfsResult = MessageBox.Show("Pelmetro needs an NTFS file system to add folders outside your main folder. Your hard drive is likely in the old FAT format. \r\nYou can still add folders, by copying them to your 'My Google Documents' folder.", "Cannot link to outside folders", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult folderResult;
                if (string.IsNullOrEmpty(folderPath))
                {
                    folderResult = folderBrowserDialog1.ShowDialog();
                }
                else
                {
                    folderResult = DialogResult.OK;
                }

                if (folderResult == DialogResult.OK)
                {
                    //checks if the selected folder is on a share!!!!
                    string selectedPath;


                    if (string.IsNullOrEmpty(folderPath))
                    {
                        selectedPath = folderBrowserDialog1.SelectedPath;
                    }
                    else
                    {
                        selectedPath = folderPath;
                    }

                    if (!mainForm.ValidateDataFolder(selectedPath))
                    {
                        return;
                    }

                    int osMajorVersion = Environment.OSVersion.Version.Major;

                    selectedPath = selectedPath.TrimEnd('\\');

                    bool isNetwork = false;

                    // A UNC path or a network drive is accepted only when the OS major version is
                    // above 5 (Windows Vista or later), and is then flagged for CreateFolderLink.
                    if (selectedPath.StartsWith("\\\\") | mainForm.IsNetworkPath(selectedPath))
                    {
                        if (osMajorVersion > 5)
                        {
                            MessageBox.Show("The folder you selected is on a Network. Pelmetro will sync this folder. \r\nSyncing will stop if the network is disconnected, or you lose rights to access the network.", "Folder on Network", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            isNetwork = true;
                        }
                        else
                        {
                            DialogResult messageResult = MessageBox.Show("The item you selected: \r\n" + selectedPath + "\r\nis a network path. This feature is only supported on Windows Vista and later. Please sync a local folder.", "Folder is a Network path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                    }

                    // Refuses the sync folder itself, anything inside it and any folder above it,
                    // using substring tests on lowercase paths that end in a backslash. Example:
                    // with SearchPath1 "C:\Docs\", "C:\Docs\Work" gives "c:\docs\work\", which
                    // contains "c:\docs\"; and "C:\" gives "c:\", which "c:\docs\" contains.
                    string pathWithSlash = selectedPath.ToLower() + "\\";

                    if (pathWithSlash == mainForm.settings.SearchPath1.ToLower() | pathWithSlash.Contains(mainForm.settings.SearchPath1.ToLower()) | mainForm.settings.SearchPath1.ToLower().Contains(pathWithSlash))
                    {
                        DialogResult messageResult = MessageBox.Show("You are already syncing this folder, or it is the parent of the synced folder.", "Folder already in Sync path", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // The last path segment becomes the link name, so "D:\Projects\Alpha" gives
                    // "Alpha"; an existing file or folder of that name directly in SearchPath1
                    // blocks the add, and the concatenation relies on SearchPath1 ending in a
                    // backslash.
                    string folderName = selectedPath.TrimEnd('\\');
                    folderName = folderName.Substring(folderName.LastIndexOf('\\') + 1);

                    if (Directory.Exists(mainForm.settings.SearchPath1 + folderName) | File.Exists(mainForm.settings.SearchPath1 + folderName))
                    {
                        MessageBox.Show("You are already syncing a file or folder called " + folderName, "Folder already synced", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    try
                    {
                        // A selected symbolic link is refused; an IOException from this test or
                        // from creating the link is shown as a message instead of being reported.
                        if (FileLinkChecker.IsSymbolicLink(selectedPath))
                        {
                            DialogResult messageResult = MessageBox.Show("The item you selected: \r\n" + selectedPath + "\r\nIs a link, not a real folder. Please select a folder.", "Folder is a Link", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        mainForm.CreateFolderLink(folderName, selectedPath, isNetwork);
                    }
                    catch (System.IO.IOException ex)
                    {
                        DialogResult messageResult = MessageBox.Show("You cannot sync this folder. This might be because it is on a removable drive and is not permanent. \r\nRather copy it to your sync folder. \r\n" + ex.Message, "Folder Sync Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // Reloads so the new folder appears through GetLocalFolders.
                    ReloadFolders();
                }
            }
            catch (Exception ex)
            {
                mainForm.ReportError(1, ex, "Error adding external folder");
            }

        }


        /// <summary>
        /// Only root nodes cascade: checking or unchecking My Drive or Shared with me sets all
        /// their children. A child node has no children, so for it the loop does nothing, and with
        /// a single root it returns early. In encrypt mode with auto-select on, any user uncheck
        /// clears the auto-detect box, whose handler then saves AutoSelectEncryptedFolders as
        /// false.
        /// </summary>
        private void treeVw_AfterCheck(object sender, TreeViewEventArgs e)
        {
            bool newCheckedState = true;
            int child = 0;
            if (!e.Node.Checked & mode == "encrypt" & mainForm.settings.AutoSelectEncryptedFolders & !settingChecksProgrammatically)
            {
                cbAutoDetectEncFolders.Checked = false;
            }
            
            if (e.Node == treeVw.Nodes[0])
            {
                newCheckedState = e.Node.Checked;
                child = 0;
            }
            else if (treeVw.Nodes.Count > 1)
            {
                if (e.Node == treeVw.Nodes[1])
                {
                    newCheckedState = e.Node.Checked;
                    child = 1;
                }
            }
            else
            {
                return;
            }

            treeVw.BeginUpdate();
            for (int ix = 0; ix < e.Node.Nodes.Count; ix++)
            {
                treeVw.Nodes[child].Nodes[ix].Checked = newCheckedState;
            }

            treeVw.EndUpdate();
            treeVw.Refresh();
        }


        private void treeVw_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void cbAutoDetectEncFolders_CheckedChanged(object sender, EventArgs e)
        {
            // Held true for the whole handler. After construction the setting is saved at once;
            // turning it on with more than two FileList entries runs detection and reloads, so the
            // new encrypt list shows as checks, while turning it off only saves.
            settingChecksProgrammatically = true;
            if (!isInitializing)
            {
                mainForm.settings.AutoSelectEncryptedFolders = cbAutoDetectEncFolders.Checked;
                mainForm.settings.Save();
                if (mainForm.FileList.DocFileInfo.Count > 2 & cbAutoDetectEncFolders.Checked)
                {
                    mainForm.AutoAddEncryptedFolders(mainForm.FileList);
                    ReloadFolders();
                }
            }
            settingChecksProgrammatically = false;
        }



        private void cbAllowShareEnc_CheckedChanged(object sender, EventArgs e)
        {
            // The warning flag is set before the message is shown, so the message appears only
            // once. The reload is needed because PopulateTree shows the shared root in encrypt
            // mode only when AllowSharedFolderEncryption is on.
            if (!isInitializing)
            {
                if (!mainForm.settings.SharedEncryptWarningShown)
                {
                    mainForm.settings.SharedEncryptWarningShown = true;
                    MessageBox.Show("Note that if you encrypt shared folders, both you and the person who you are sharing with need to use the same Pelmetro encryption password. If you use different passwords, or an older version of Pelmetro, then the other person may not be able to see the shared files.", "Encrypted Shared Folder Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                mainForm.settings.AllowSharedFolderEncryption = cbAllowShareEnc.Checked;
                mainForm.settings.Save();
                mainForm.AutoAddEncryptedFolders(mainForm.FileList);
                if (!isInitializing) { ReloadFolders(); }

            }
        }

        private void SelectiveSync_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-system drops are accepted; for any other data Effect is left unchanged.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.Copy;
            }

        }
        /// <summary>
        /// A single existing directory goes to AddExternalFolder. Anything else, such as files or
        /// several items, gets a message: OK opens Explorer at the sync folder and Cancel does
        /// nothing.
        /// </summary>
        private void SelectiveSync_DragDrop(object sender, DragEventArgs e)
        {
            string[] droppedPaths = (string[])e.Data.GetData(DataFormats.FileDrop);
            try
            {
                if (droppedPaths.Length == 1 & Directory.Exists(droppedPaths[0]))
                {
                    AddExternalFolder(droppedPaths[0]);
                }
                else
                {
                    DialogResult dropResult = MessageBox.Show("When uploading files using drag and drop, it is better to drop them into a \"My Google Docs\" Window. This way you can select which folder to put the files or sub-folders in.\r\nYou can drop folders here\r\nA window will now open for you to drop multiple files into.", "This can only accept dragged folders", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                    if (dropResult == DialogResult.Cancel)
                    {
                        return;
                    }
                    if (dropResult == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start("explorer.exe", mainForm.settings.SearchPath1);
                    }

                }
            }
            catch (Exception ex)
            {
                mainForm.ReportError(6, ex, "Drag and drop failed");
            }


        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. OK is the AcceptButton, so Enter saves, and AllowDrop enables the drag
        /// handlers. The labels start as "." and the auto-detect box as "checkBox1" until the
        /// constructor replaces them. The auto-detect box overlaps the two sync checkboxes, and the
        /// constructor hides one set depending on the mode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectiveSyncForm));
            rootOKbtn = new System.Windows.Forms.Button();
            labTitle = new System.Windows.Forms.Label();
            labSelSyncStatus = new System.Windows.Forms.Label();
            btnSSyncCancel = new System.Windows.Forms.Button();
            labSharedItemsIgnored = new System.Windows.Forms.Label();
            cbSyncSharedWithMe = new System.Windows.Forms.CheckBox();
            btnAddFolder = new System.Windows.Forms.Button();
            folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            treeVw = new System.Windows.Forms.TreeView();
            cbSyncRootFiles = new System.Windows.Forms.CheckBox();
            cbAutoDetectEncFolders = new System.Windows.Forms.CheckBox();
            cbAllowShareEnc = new System.Windows.Forms.CheckBox();
            drag_drop_panel = new System.Windows.Forms.Panel();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            SuspendLayout();
            // 
            // rootOKbtn
            // 
            rootOKbtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            rootOKbtn.Location = new System.Drawing.Point(293, 556);
            rootOKbtn.Name = "rootOKbtn";
            rootOKbtn.Size = new System.Drawing.Size(75, 27);
            rootOKbtn.TabIndex = 1;
            rootOKbtn.Text = "OK";
            rootOKbtn.UseVisualStyleBackColor = true;
            rootOKbtn.Click += new System.EventHandler(rootOKbtn_Click);
            // 
            // labTitle
            // 
            labTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            labTitle.Location = new System.Drawing.Point(13, 13);
            labTitle.Name = "labTitle";
            labTitle.Size = new System.Drawing.Size(442, 65);
            labTitle.TabIndex = 3;
            labTitle.Text = "Select the folders that you wish to sync. Only the checked folders will be synced to this computer.";
            // 
            // labSelSyncStatus
            // 
            labSelSyncStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            labSelSyncStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            labSelSyncStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
            labSelSyncStatus.Location = new System.Drawing.Point(33, 191);
            labSelSyncStatus.Name = "labSelSyncStatus";
            labSelSyncStatus.Size = new System.Drawing.Size(403, 63);
            labSelSyncStatus.TabIndex = 4;
            labSelSyncStatus.Text = ".";
            labSelSyncStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSSyncCancel
            // 
            btnSSyncCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSSyncCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnSSyncCancel.Location = new System.Drawing.Point(374, 556);
            btnSSyncCancel.Name = "btnSSyncCancel";
            btnSSyncCancel.Size = new System.Drawing.Size(75, 27);
            btnSSyncCancel.TabIndex = 2;
            btnSSyncCancel.Text = "&Cancel";
            btnSSyncCancel.UseVisualStyleBackColor = true;
            btnSSyncCancel.Click += new System.EventHandler(btnSSyncCancel_Click);
            // 
            // labSharedItemsIgnored
            // 
            labSharedItemsIgnored.AutoSize = true;
            labSharedItemsIgnored.Location = new System.Drawing.Point(12, 580);
            labSharedItemsIgnored.Name = "labSharedItemsIgnored";
            labSharedItemsIgnored.Size = new System.Drawing.Size(12, 17);
            labSharedItemsIgnored.TabIndex = 7;
            labSharedItemsIgnored.Text = ".";
            // 
            // cbSyncSharedWithMe
            // 
            cbSyncSharedWithMe.AutoSize = true;
            cbSyncSharedWithMe.Location = new System.Drawing.Point(38, 60);
            cbSyncSharedWithMe.Name = "cbSyncSharedWithMe";
            cbSyncSharedWithMe.Size = new System.Drawing.Size(344, 21);
            cbSyncSharedWithMe.TabIndex = 8;
            cbSyncSharedWithMe.Text = "Sync new files and folders shared to me by others";
            cbSyncSharedWithMe.UseVisualStyleBackColor = true;
            cbSyncSharedWithMe.CheckedChanged += new System.EventHandler(cbSyncSharedWithMe_CheckedChanged);
            // 
            // btnAddFolder
            // 
            btnAddFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            btnAddFolder.Image = ((System.Drawing.Image)(ImageResources.folder_plus));
            btnAddFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnAddFolder.Location = new System.Drawing.Point(18, 554);
            btnAddFolder.Name = "btnAddFolder";
            btnAddFolder.Size = new System.Drawing.Size(123, 27);
            btnAddFolder.TabIndex = 9;
            btnAddFolder.Text = "Add folder";
            btnAddFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAddFolder.UseVisualStyleBackColor = true;
            btnAddFolder.Click += new System.EventHandler(btnAddFolder_Click);
            // 
            // folderBrowserDialog1
            // 
            folderBrowserDialog1.Description = "Select another folder that you would also like to add to the list of synced folder" + "s.";
            folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // treeVw
            // 
            treeVw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            treeVw.Location = new System.Drawing.Point(18, 119);
            treeVw.Name = "treeVw";
            treeVw.Size = new System.Drawing.Size(431, 397);
            treeVw.TabIndex = 10;
            treeVw.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(treeVw_BeforeCheck);
            treeVw.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(treeVw_AfterCheck);
            // 
            // cbSyncRootFiles
            // 
            cbSyncRootFiles.AutoSize = true;
            cbSyncRootFiles.Location = new System.Drawing.Point(38, 81);
            cbSyncRootFiles.Name = "cbSyncRootFiles";
            cbSyncRootFiles.Size = new System.Drawing.Size(291, 21);
            cbSyncRootFiles.TabIndex = 11;
            cbSyncRootFiles.Text = "Sync files in top level Google folder (root)";
            cbSyncRootFiles.UseVisualStyleBackColor = true;
            cbSyncRootFiles.CheckedChanged += new System.EventHandler(cbSyncRootFiles_CheckedChanged);
            // 
            // cbAutoDetectEncFolders
            // 
            cbAutoDetectEncFolders.Location = new System.Drawing.Point(18, 54);
            cbAutoDetectEncFolders.Name = "cbAutoDetectEncFolders";
            cbAutoDetectEncFolders.Size = new System.Drawing.Size(418, 62);
            cbAutoDetectEncFolders.TabIndex = 12;
            cbAutoDetectEncFolders.Text = "checkBox1";
            cbAutoDetectEncFolders.UseVisualStyleBackColor = true;
            cbAutoDetectEncFolders.CheckedChanged += new System.EventHandler(cbAutoDetectEncFolders_CheckedChanged);
            // 
            // cbAllowShareEnc
            // 
            cbAllowShareEnc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            cbAllowShareEnc.AutoSize = true;
            cbAllowShareEnc.Location = new System.Drawing.Point(21, 524);
            cbAllowShareEnc.Name = "cbAllowShareEnc";
            cbAllowShareEnc.Size = new System.Drawing.Size(243, 21);
            cbAllowShareEnc.TabIndex = 13;
            cbAllowShareEnc.Text = "Allow decryption of shared folders";
            cbAllowShareEnc.UseVisualStyleBackColor = true;
            cbAllowShareEnc.CheckedChanged += new System.EventHandler(cbAllowShareEnc_CheckedChanged);
            // 
            // drag_drop_panel
            // 
            drag_drop_panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            drag_drop_panel.BackgroundImage = ((System.Drawing.Image)(ImageResources.folder_add));
            drag_drop_panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            drag_drop_panel.Location = new System.Drawing.Point(201, 552);
            drag_drop_panel.Name = "drag_drop_panel";
            drag_drop_panel.Size = new System.Drawing.Size(26, 33);
            drag_drop_panel.TabIndex = 23;
            toolTip1.SetToolTip(drag_drop_panel, "Drop folders here to add");
            // 
            // SelectiveSync
            // 
            this.AcceptButton = rootOKbtn;
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = btnSSyncCancel;
            this.ClientSize = new System.Drawing.Size(467, 593);
            this.Controls.Add(drag_drop_panel);
            this.Controls.Add(cbAllowShareEnc);
            this.Controls.Add(cbSyncRootFiles);
            this.Controls.Add(btnAddFolder);
            this.Controls.Add(cbSyncSharedWithMe);
            this.Controls.Add(labSharedItemsIgnored);
            this.Controls.Add(btnSSyncCancel);
            this.Controls.Add(labSelSyncStatus);
            this.Controls.Add(rootOKbtn);
            this.Controls.Add(treeVw);
            this.Controls.Add(cbAutoDetectEncFolders);
            this.Controls.Add(labTitle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectiveSync";
            this.Text = "Selective Folder Sync";
            this.Shown += new System.EventHandler(SelectiveSync_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(SelectiveSync_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(SelectiveSync_DragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Button rootOKbtn;
        private Label labTitle;
        private System.ComponentModel.IContainer components;
        private Label labSelSyncStatus;
        private Button btnSSyncCancel;
        private Label labSharedItemsIgnored;
        private CheckBox cbSyncSharedWithMe;
        private Button btnAddFolder;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// After PopulateTree, Nodes[0] is always My Drive; several methods index Nodes[0] and
        /// Nodes[1] directly.
        /// </summary>
        private TreeView treeVw;
        private CheckBox cbSyncRootFiles;
        private CheckBox cbAutoDetectEncFolders;
        private CheckBox cbAllowShareEnc;
        private Panel drag_drop_panel;
        private ToolTip toolTip1;
    }
}
