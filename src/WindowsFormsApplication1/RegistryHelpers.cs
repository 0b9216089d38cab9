using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;

namespace WindowsFormsApplication1
{
    // registry helpersfor PelmeTro
    class RegistryHelpers
    {

        /// <summary>
        /// Kept only so failures in the handler code can be written to the main form's log.
        /// </summary>
        Form1 MainForm;

        string AnyFileRightClick = "View in Google Docs";
        string AnyFileUploadClick = "Upload to Google Docs";
        string AnyFileShareClick = "Share in Google Docs";
        string CreatePlaylist = "Create Google Playlist";

        internal RegistryHelpers(Form1 Form1In)
        {
            MainForm = Form1In;
        }

        // modify the registry to start PelmeTro with Windows
        internal void StartPelmeTroWithWindows()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            }

            // add the PelmeTro key to trigger the program launching as a Windows startup program
            string ExePath = Application.ExecutablePath;
            // Run entries are parsed as command lines, so a path with a space must be quoted or
            // Windows runs only the part before the space.
            if (ExePath.Contains(" "))
            {
                ExePath = "\"" + ExePath + "\"";
            }
            // The value name is the product name, so NoStartPelmeTroWithWindows must delete that
            // same name; renaming the product leaves an orphaned entry.
            rk.SetValue(Application.ProductName, ExePath);
        }
        internal void NoStartPelmeTroWithWindows()
        {
            // The Run key is opened, not created, here; on a profile where it has never existed
            // this returns null.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            // PelmeTro if exists cleanup
            rk.DeleteValue(Application.ProductName, false);
        }

        internal bool IsOfficeInstalled()
        {
            // Only the presence of the Office key under the current user is checked; no version or
            // per-machine install is looked at.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office");
            if (rk == null)
            {
                return false;
            }
            return true;
        }

        internal void AddContextClick()
        {
            // The key under * with the menu text as its name makes the entry appear on every file
            // type; the text itself is what Explorer shows.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileRightClick + "\\command", true);

            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + AnyFileRightClick + "\\command");
            }

            // add the PelmeTro key to allow users to view docs that are google docs natively
            rk.SetValue("", "\"" + Application.ExecutablePath + "\" view \"%1\"");
        }
        internal void RemoveContextClick()
        {
            RegistryKey rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileRightClick, true);
            if (rkSubkey != null)
            {
                // Deleting the whole tree removes both the verb and its command subkey in one
                // call.
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + AnyFileRightClick);
            }

        }

        internal void AddContextShareClick()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileShareClick + "\\command", true);

            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + AnyFileShareClick + "\\command");
            }

            // add the PelmeTro key to allow users to view docs that are google docs natively
            rk.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%1\"");

            // for folders
            rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd");
            }
            rk.SetValue("", AnyFileShareClick);

            rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd\\Command", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd\\Command");
            }

            // %L passes the long folder path, matching the quoting used for files.
            rk.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%L\"");
        }
        internal void RemoveContextShareClick()
        {
            RegistryKey rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileShareClick, true);
            if (rkSubkey != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + AnyFileShareClick);
            }
            // folder
            rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd", true);
            if (rkSubkey != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDShareFolderCmd");
            }

        }

        internal void AddContextUploadClick()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileUploadClick + "\\command", true);

            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + AnyFileUploadClick + "\\command");
            }

            // add the PelmeTro key to allow users to view docs that are google docs natively
            rk.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%1\"");

            // for folders
            rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd");
            }
            rk.SetValue("", AnyFileUploadClick);

            rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd\\Command", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd\\Command");
            }

            rk.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%L\"");

            
        }
        internal void RemoveContextUploadClick()
        {
            RegistryKey rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + AnyFileUploadClick, true);
            if (rkSubkey != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + AnyFileUploadClick);
            }
            // folder
            rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd", true);
            if (rkSubkey != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd");
            }
        }

        // in music mode with folder only
        internal void AddContextPlaylistClick()
        {
            // for folders
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd");
            }
            rk.SetValue("", CreatePlaylist);

            rk = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd\\Command", true);
            // If the RegistryKey doesn't exist create it.
            if (rk == null)
            {
                rk = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd\\Command");
            }

            rk.SetValue("", "\"" + Application.ExecutablePath + "\" makeplaylist \"%L\"");
        }
        internal void RemoveContextPlaylistClick()
        {
            // folder
            RegistryKey rkSubkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd", true);
            if (rkSubkey != null)
            {
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd");
            }
        }

        /// <summary>
        /// Points ext at our own type and keeps whatever handler was there before in
        /// PreviousHandler so RestorePreviousHandler can put it back.
        /// </summary>
        internal void RegisterToOpenExt(string ext, bool MakeUsDefault, string Pelmetro_type)
        {
            // make sure our type is created first
            CreateRegType(Pelmetro_type, true);

            RegistryKey ext_key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + ext, true);

            //Check whether this reg key already exists under HKCR
            RegistryKey ClassesRootRegkey;
            ClassesRootRegkey = Registry.ClassesRoot.OpenSubKey(ext);

            // Both the per-user key and the merged HKCR view must be absent before we treat the
            // extension as unowned; "none" marks that there was nothing to restore.
            if (ext_key == null & ClassesRootRegkey == null)
            {
                //Doesn't Exist, dont save previous handler
                ext_key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);
                ext_key.SetValue("", Pelmetro_type);
                ext_key.SetValue("PreviousHandler", "none");
            }
            else
            {

                // Registry ext type exists, save it as previous handler
                string szextHandler;

                if (ClassesRootRegkey != null)
                {
                    try
                    {
                        // A missing default value makes GetValue return null, and ToString on it
                        // throws; the catch turns that into a null handler.
                        szextHandler = ClassesRootRegkey.GetValue("").ToString();
                    }
                    catch (System.NullReferenceException)
                    {
                        szextHandler = null;
                    }
                }
                else
                {
                    try
                    {
                        szextHandler = ext_key.GetValue("").ToString();
                    }
                    catch (System.NullReferenceException)
                    {
                        szextHandler = null;
                    }
                }

                // An extension registered with no handler, or already marked "none", is taken over
                // outright.
                if (String.IsNullOrEmpty(szextHandler) | (szextHandler == "none"))
                {
                    MainForm.UpdateLogEvent("szextHandler empty, type registered, but empty, pointing to Pelmetro.*");

                    //ask this extension opener to be us then
                    ext_key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    ext_key.SetValue("", Pelmetro_type);
                    ext_key.SetValue("PreviousHandler", "none");
                    szextHandler = Pelmetro_type;
                }

            
                // Created again here because the first branch may have left ext_key null when only
                // the HKCR key existed.
                ext_key = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + ext, RegistryKeyPermissionCheck.ReadWriteSubTree);

                //do not save PreviousHandler if this is us
                if (!szextHandler.Contains("Pelmetro."))
                {
                    ext_key.SetValue("PreviousHandler", szextHandler);
                }


                // The existing handler's class gets our WebView verb too; it becomes the default
                // click only when MakeUsDefault is set.
                CreateRegType(szextHandler, MakeUsDefault);
            }
            
        }

        /// <summary>
        /// Reverses RegisterToOpenExt: reads PreviousHandler from HKCR first, then the per-user
        /// key, and writes it back as ext's default value.
        /// </summary>
        internal void RestorePreviousHandler(string ext)
        {
            RegistryKey ext_key = Registry.CurrentUser.OpenSubKey(@"Software\Classes\" + ext, true);

            //Check whether this reg key already exists under HKCR
            RegistryKey ClassesRootRegkey;
            ClassesRootRegkey = Registry.ClassesRoot.OpenSubKey(ext);

            object erh;
            try
            {
                // A null ClassesRootRegkey throws here, which is the signal to fall back to the
                // per-user key.
                erh = ClassesRootRegkey.GetValue(@"PreviousHandler");
            }
            catch (System.NullReferenceException)
            {
                try
                {
                    erh = ext_key.GetValue(@"PreviousHandler");
                }
                catch (System.NullReferenceException)
                {
                    MainForm.UpdateLogEvent("Could not restore previous handlers, they are all null"); ;
                    return;
                }
            }

            string szprevHandler;
            // No stored previous handler means this extension was never taken over, so nothing is
            // changed.
            if (erh != null)
            {
                szprevHandler = erh.ToString();
            }
            else
            {
                return;
            }

            if (String.IsNullOrEmpty(szprevHandler))
            {
                //This registry key doesnt have a stored PreviousHandler, lets try the one stored for the current user
                szprevHandler = ext_key.GetValue(@"PreviousHandler").ToString();
                if (String.IsNullOrEmpty(szprevHandler))
                {
                    // Neither have one, get out of here
                    return;
                }
            }
            if (szprevHandler == "none")
            {
                // "none" means the extension had no handler before, so the default value is
                // cleared rather than restored.
                ext_key.SetValue("", "");
                return;
            }
            ext_key.SetValue("", szprevHandler);

            //Remove Previous Handler
            ext_key.DeleteValue(@"PreviousHandler");
        }
        /// <summary>
        /// Adds an "Open in Google Docs" verb to the class named szextHandler; defHandler decides
        /// whether that verb becomes the double-click action.
        /// </summary>
        void CreateRegType(string szextHandler, bool defHandler)
        { // creates the webview option in the context menu for this type
            // "none" is the marker for an absent handler, not a real class name, so no key is made
            // for it.
            if (szextHandler == "none")
            {
                return;
            }
            
            RegistryKey ClassesRootRegkey = Registry.CurrentUser.CreateSubKey(@"Software\Classes\" + szextHandler, RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey skeyshell = ClassesRootRegkey.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree); //Create 'shell'
            RegistryKey skeyWebView = skeyshell.CreateSubKey("WebView", RegistryKeyPermissionCheck.ReadWriteSubTree); //Create 'shell\WebView'
            skeyWebView.SetValue("", "Open in Google Docs");  //Set it to 'Open in Google Docs'
            RegistryKey sckey = skeyWebView.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree); //Create 'shell\WebView\command'
            sckey.SetValue("", "\"" + Application.ExecutablePath + "\" open \"%1\"");      //Set command to 'Path" open"

            if (defHandler)
            {
                // The default value of shell names the verb Explorer runs on double-click.
                skeyshell.SetValue("", "WebView"); //Sets our webview to be the defaultclick handler for this extension type
            }
            else
            {
                // An empty default lets Explorer fall back to the class's own first verb, so the
                // original opener stays the default.
                skeyshell.SetValue("", "");
            }
            
        }
        void RemoveWebViewReg(string szextHandler)
        {
            // Our own class is left alone; only the WebView verb added to other programs' classes
            // is removed.
            if (szextHandler.Contains("Pelmetro."))
            {
                return;
            }
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\" + szextHandler + @"\Shell\WebView");
            }
            catch (System.Exception)
            {

            }

        }

    }
}
