/*
 * Adds and removes Windows Explorer integration for the running executable under
 * HKEY_CURRENT_USER, so none of it needs machine-wide write access. Context-menu verbs for files
 * go under Software\Classes\*\shell and verbs for folders under Software\Classes\Directory\shell,
 * each with a command that relaunches Application.ExecutablePath with an action word and the
 * clicked path. Startup registration writes the Run key. File-extension handling adds a WebView
 * open verb to whichever class currently owns an extension and records that class as
 * PreviousHandler so it can be restored later. Every Add method first opens the key and creates it
 * only when it is missing, so calling an Add method again overwrites the same values instead of
 * failing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TorvoLia
{
    class RegistryHelpers
    {
        /// <summary>
        /// Each of these strings is both the registry key name under *\shell and the text Explorer
        /// shows. Changing one moves the menu entry to a new key and leaves the old key behind
        /// unless it is deleted by its old name, as is done with the three Old names below.
        /// </summary>
        string AnyFileRightClick = "View in Google Drive";
        string OldAnyFileRightClick = "View in Google Docs";
        string AnyFileUploadClick = "Upload to Google Drive";
        string OldAnyFileUploadClick = "Upload to Google Docs";
        string AnyFileShareClick = "Share in Google Drive";
        string OldAnyFileShareClick = "Share in Google Docs";
        string CreatePlaylist = "Create Google Playlist";
        string EncryptToGoogleDocs = "Encrypt to Google Drive";

        /// <summary>
        /// Deletes the file verbs stored under the three Old names, so a menu shows only the
        /// current names. It checks each key before deleting because DeleteSubKeyTree throws on a
        /// missing key.
        /// </summary>
        internal void RemoveGDocsNamesForGDRive() {

            RegistryKey AnyFileRightClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + OldAnyFileRightClick, true);
            if (AnyFileRightClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + OldAnyFileRightClick);
            }

            RegistryKey AnyFileUploadClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + OldAnyFileUploadClick, true);
            if (AnyFileUploadClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + OldAnyFileUploadClick);
            }

            RegistryKey AnyFileShareClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + OldAnyFileShareClick, true);
            if (AnyFileShareClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + OldAnyFileShareClick);
            }
        }

        /// <summary>
        /// Registers the executable to launch at logon through the per-user Run key, using
        /// Application.ProductName as the value name. Calling it again only overwrites that one
        /// value.
        /// </summary>
        internal void StartPelmeTroWithWindows() {
            RegistryKey runCmd = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            // The Run key can be absent in a fresh profile, so it is created when the open returns
            // null.
            if (runCmd == null) {
                runCmd = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
            }

            string AppPath = Application.ExecutablePath;

            // if the path has spaces in it, surround it in " so it will work
            if (AppPath.Contains(" "))
                AppPath = "\"" + AppPath + "\"";

            // For example, C:\Program Files\App\app.exe is stored with quotes, while
            // C:\Apps\app.exe is stored unquoted.
            runCmd.SetValue(Application.ProductName, AppPath);
        }

        internal void NoStartPelmeTroWithWindows() {
            RegistryKey runCmd = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
            // Passing false means no exception is thrown when the value is already gone.
            runCmd.DeleteValue(Application.ProductName, false);
        }

        /// <summary>
        /// Only the existence of the per-user Office key is tested. No version or product inside it
        /// is checked.
        /// </summary>
        internal bool IsOfficeInstalled() {
            // Determine if the Office key is present
            RegistryKey officeValue = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office");
            if (officeValue != null) {
                return true;
            }
            else {
                return false;
            }
        }

        internal void AddContextClick() {
            // Add context menu click
            RegistryKey AnyFileRightClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileRightClick + @"\command", true);
            if (AnyFileRightClickCmd == null) {
                AnyFileRightClickCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\*\shell\" + AnyFileRightClick + @"\command");
            }
            // %1 is replaced by Explorer with the clicked file's path. The quotes keep paths with
            // spaces as one argument.
            AnyFileRightClickCmd.SetValue("", "\"" + Application.ExecutablePath + "\" view \"%1\""); // add the viewer to the context menu
        }

        internal void RemoveContextClick() {
            // Deleting the verb key's whole tree also removes its command subkey.
            RegistryKey AnyFileRightClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileRightClick, true);
            if (AnyFileRightClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + AnyFileRightClick);
            }

        }

        /// <summary>
        /// Registers the share action twice: once for any file and once for folders under the
        /// SDShareFolderCmd verb.
        /// </summary>
        internal void AddContextShareClick() {
            // Add context menu click
            RegistryKey AnyFileypeShare = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileShareClick + @"\command", true);
            if (AnyFileypeShare == null) {
                AnyFileypeShare = Registry.CurrentUser.CreateSubKey(@"Software\Classes\*\shell\" + AnyFileShareClick + @"\command");
            }
            AnyFileypeShare.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%1\""); // add sharing to the context menu


            // Add multi folder right click
            RegistryKey QuickShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDShareFolderCmd", true);
            if (QuickShareCmd == null) {
                QuickShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDShareFolderCmd");
            }

            // set the menu text
            QuickShareCmd.SetValue("", AnyFileShareClick);

            RegistryKey ShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDShareFolderCmd\Command", true);
            if (ShareCmd == null) {
                ShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDShareFolderCmd\Command");
            }

            // %L is replaced by Explorer with the long-form path of the folder.
            ShareCmd.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%L\"");
        }

        /// <summary>
        /// Removes both entries written by AddContextShareClick. Each delete is guarded because
        /// either key may already be absent.
        /// </summary>
        internal void RemoveContextShareClick() {

            RegistryKey AnyFileRightClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileShareClick, true);
            if (AnyFileRightClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + AnyFileShareClick);
            }

            RegistryKey ShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDShareFolderCmd", true);
            if (ShareCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\SDShareFolderCmd");
            }
        }

        /// <summary>
        /// Same pattern as AddContextShareClick, with the upload action and the SDUploadFolderCmd
        /// folder verb.
        /// </summary>
        internal void AddContextUploadClick() {
            // Add context menu click
            RegistryKey AnyFileypeShare = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileUploadClick + @"\command", true);
            if (AnyFileypeShare == null)
            {
                AnyFileypeShare = Registry.CurrentUser.CreateSubKey(@"Software\Classes\*\shell\" + AnyFileUploadClick + @"\command");
            }
            AnyFileypeShare.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%1\""); // add uploading to the context menu


            // Add multi folder right click
            RegistryKey QuickShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDUploadFolderCmd", true);
            if (QuickShareCmd == null) {
                QuickShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDUploadFolderCmd");
            }
            // set the menu text
            QuickShareCmd.SetValue("", AnyFileUploadClick);

            RegistryKey ShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDUploadFolderCmd\Command", true);
            if (ShareCmd == null) {
                ShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDUploadFolderCmd\Command");
            }

            ShareCmd.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%L\"");
        }

        /// <summary>
        /// Removes both entries written by AddContextUploadClick.
        /// </summary>
        internal void RemoveContextUploadClick() {

            RegistryKey AnyFileRightClickCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\*\shell\" + AnyFileUploadClick, true);
            if (AnyFileRightClickCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\*\shell\" + AnyFileUploadClick);
            }

            RegistryKey UploadCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDUploadFolderCmd", true);
            if (UploadCmd != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\SDUploadFolderCmd");
            }
        }

        /// <summary>
        /// Folder-only verb. Unlike share and upload, no matching entry is added for single files.
        /// </summary>
        internal void AddContextEncryptClick() {

            // Add multi folder right click
            RegistryKey EncryptInFolder = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDEncryptFolderCmd", true);
            if (EncryptInFolder == null) {
                EncryptInFolder = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDEncryptFolderCmd");
            }

            // set the menu text
            EncryptInFolder.SetValue("", EncryptToGoogleDocs);

            RegistryKey ShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDEncryptFolderCmd\Command", true);
            if (ShareCmd == null) {
                ShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDEncryptFolderCmd\Command");
            }

            // The encrypt command receives the folder path.
            ShareCmd.SetValue("", "\"" + Application.ExecutablePath + "\" encrypt \"%L\"");
        }

        /// <summary>
        /// Removes the folder verb written by AddContextEncryptClick.
        /// </summary>
        internal void RemoveContextEncryptClick() {
            RegistryKey EncryptInFolder = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDEncryptFolderCmd", true);
            if (EncryptInFolder != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\SDEncryptFolderCmd");
            }
        }

        /// <summary>
        /// Folder-only verb that launches the executable with the makeplaylist action and the
        /// folder path.
        /// </summary>
        internal void AddContextPlaylistClick() {

            // Add multi folder right click
            RegistryKey CreatePlayListCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd", true);
            if (CreatePlayListCmd == null)
            {
                CreatePlayListCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd");
            }

            // set the menu text
            CreatePlayListCmd.SetValue("", CreatePlaylist);

            RegistryKey ShareCmd = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd\Command", true);
            if (ShareCmd == null)
            {
                ShareCmd = Registry.CurrentUser.CreateSubKey(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd\Command");
            }

            ShareCmd.SetValue("", "\"" + Application.ExecutablePath + "\" makeplaylist \"%L\"");
        }

        /// <summary>
        /// Removes the folder verb written by AddContextPlaylistClick.
        /// </summary>
        internal void RemoveContextPlaylistClick() {

            RegistryKey PlaylistInFolder = Registry.CurrentUser.OpenSubKey(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd", true);
            if (PlaylistInFolder != null) {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Directory\shell\SDPlaylistFolderCmd");
            }
        }

        /// <summary>
        /// Writes to HKCU\Software\Classes\&lt;ext&gt;, which HKEY_CLASSES_ROOT merges over the
        /// machine-wide entry. The previous handler is saved so RestorePreviousHandler can put it
        /// back. ext is expected with its leading dot, e.g. ".docx", and Pelmetro_type is this
        /// program's ProgID.
        /// </summary>
        internal void RegisterToOpenExt(string ext, bool MakeUsDefault, string Pelmetro_type) {
            // Holds the class name that currently handles ext. Later it names the class that
            // receives the WebView verb.
            string szCurHandler;
            // create our handler
            CreateRegType(Pelmetro_type, true);

            RegistryKey ListOfExts = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + ext, true);
            // ClassesRoot is the merged view, so it also sees machine-wide associations that the
            // HKCU key lacks.
            RegistryKey ClassRoot = Registry.ClassesRoot.OpenSubKey(ext);

            // When neither view knows the extension, ext is pointed straight at our class and
            // PreviousHandler is set to "none", so RestorePreviousHandler later clears the default
            // instead of restoring a class.
            if (ListOfExts == null && ClassRoot == null) {
                // NO PREVIOUS REG
                // just create a new reg
                ListOfExts = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);
                ListOfExts.SetValue("", Pelmetro_type);
                ListOfExts.SetValue("PreviousHandler", "none");
                return;
            }

            // try to read the HKEY_CLASSES_ROOT hive a bit more
            if (ClassRoot != null) {
                try {
                    // GetValue returns null when there is no default value, and ToString on null
                    // throws. The catch turns that case into a null handler.
                    szCurHandler = ClassRoot.GetValue("").ToString();
                }
                catch (System.NullReferenceException) {
                    szCurHandler = null;
                }
            }
            else {
                try {
                    szCurHandler = ListOfExts.GetValue("").ToString();
                }
                catch (System.NullReferenceException) {
                    szCurHandler = null;
                }
            }

            // if we got a null, or no particular handler assigned
            if (string.IsNullOrEmpty(szCurHandler) || szCurHandler == "none") {
                // NO PREVIOUS REG
                // just create a new reg
                ListOfExts = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);
                ListOfExts.SetValue("", Pelmetro_type);
                ListOfExts.SetValue("PreviousHandler", "none");
                szCurHandler = Pelmetro_type;
            }

            // CreateSubKey opens the existing key for writing. It is needed because ListOfExts is
            // still null when only ClassRoot had the extension.
            ListOfExts = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);

            // if the current handler isn't ours, save it as the previous handler
            if (szCurHandler.Contains("Pelmetro.") == false)
            {
                ListOfExts.SetValue("PreviousHandler", szCurHandler);
            }

            // create the handler and assign the (Default) handler
            CreateRegType(szCurHandler, MakeUsDefault);
        }

        /// <summary>
        /// Reverses RegisterToOpenExt by putting the saved class back as the extension's default in
        /// HKCU.
        /// </summary>
        internal void RestorePreviousHandler(string ext) {
            RegistryKey ListOfExts = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + ext, true);
            RegistryKey ClassRoot = Registry.ClassesRoot.OpenSubKey(ext);

            // resolve the previous handler

            object oPrevExtHandler;
            try
            {
                // The merged view is read first. If ext is unknown there, the null key throws and
                // the HKCU key is tried instead. If that key is missing too, there is nothing to
                // restore.
                oPrevExtHandler = ClassRoot.GetValue("PreviousHandler");
            }
            catch (System.NullReferenceException)
            {
                try
                {
                    oPrevExtHandler = ListOfExts.GetValue("PreviousHandler");
                }
                catch (System.NullReferenceException)
                {
                    return;
                }
            }

            string szExtHandler;
            if (oPrevExtHandler != null)
                szExtHandler = oPrevExtHandler.ToString();
            else
                return;

            // An empty value in the merged view triggers a second read straight from the HKCU key.
            if (string.IsNullOrEmpty(szExtHandler))
            {
                szExtHandler = ListOfExts.GetValue("PreviousHandler").ToString();

                // the previous handler is empty
                if (string.IsNullOrEmpty(szExtHandler))
                    return;
            }

            // this is weird but possible
            if (szExtHandler == "none")
            {
                ListOfExts.SetValue("", "");
                return;
            }
            ListOfExts.SetValue("", szExtHandler);
            // The saved name is deleted after use, so the next RegisterToOpenExt records a fresh
            // one.
            ListOfExts.DeleteValue("PreviousHandler");
        }

        /// <summary>
        /// Builds or refreshes Software\Classes\&lt;class&gt;\shell\WebView with its command. The
        /// marker "none" names no class, so nothing is written for it.
        /// </summary>
        private void CreateRegType(string szextHandler, bool defHandler)
        {
            if (szextHandler == "none")
                return;

            // Create HKCU\Software\Classes registery
            RegistryKey classesKey = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + szextHandler, RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey shell = classesKey.CreateSubKey(@"shell", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey openKey = shell.CreateSubKey(@"WebView", RegistryKeyPermissionCheck.ReadWriteSubTree);
            openKey.SetValue("", "Open in Google Docs");
            RegistryKey openCmd = openKey.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree);
            // The open action receives the file path in place of %1.
            openCmd.SetValue("", "\"" + Application.ExecutablePath + "\" open \"%1\"");
            
            // this will make the file open when double clicked
            // use this after creating a relevant association reg
            if (defHandler) {
                // The default value of shell names the verb a double-click runs. An empty value
                // writes no default verb of our own, so WebView is only offered in the menu.
                shell.SetValue("", "WebView");
            }
            else {
                shell.SetValue("", "");
            }
        }

        /// <summary>
        /// Removes only the WebView verb from another program's class. The entry on our own
        /// "Pelmetro." types is left in place. A missing key throws, and that is ignored.
        /// </summary>
        private void RemoveWebViewReg(string szextHandler) {
            // Our own classes keep their WebView verb, since it is their only open action.
            if (szextHandler.Contains("Pelmetro."))
                return;

            try {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + szextHandler + @"\Shell\WebView");
            }
            catch {
            }
        }

        /// <summary>
        /// Deletes the whole per-user key for ext, including the default and PreviousHandler
        /// values. Machine-wide entries are untouched, so Explorer falls back to them.
        /// </summary>
        internal void RemoveGExtHandler(string ext)
        {
            // this call removes everything including the previous handler assignment
            try
            {
                // DeleteSubKeyTree throws when the key does not exist. The empty catch makes
                // removal a no-op in that case, and it also ignores any other failure.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + ext);
            }
            catch
            {
                ;
            }
        }
    }
}
