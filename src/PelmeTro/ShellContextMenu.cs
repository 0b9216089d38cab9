/*
 * Writes and removes per-user Windows registry entries that put this executable on Explorer's
 * right-click menu, in the per-user Run startup list, and in the handler chain of chosen file
 * extensions. Each command line it stores launches Application.ExecutablePath with a verb word
 * (view, share, upload, encrypt, makeplaylist, open, gopn) followed by the clicked path, so the
 * program's argument handling must accept those words. Each Register method has a matching
 * Unregister or Restore method that deletes the same key paths, built from the same label fields,
 * so a label must not change between registering and removing. RegisterFileType and
 * RegisterFileTypeWithIcon record an extension's former handler in a PreviousHandler value, which
 * RestorePreviousHandler later reads back. Two small probes report whether Office or Wine keys
 * exist.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PelmeTro
{
    internal class ShellContextMenu
    {
        /// <summary>
        /// Used only to write status messages through LogStatus while file types are registered or
        /// restored.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Under Software\Classes\*\shell the label strings are the verb key names, and Explorer
        /// shows that name as the menu text because the verb key has no default value; for folder
        /// verbs a label is instead written as the default value of a fixed SD...Cmd key.
        /// </summary>
        private string viewDriveLabel = "View in Google Drive";
        private string viewDocsLabel = "View in Google Docs";
        private string uploadDriveLabel = "Upload to Google Drive";
        private string uploadDocsLabel = "Upload to Google Docs";
        private string shareDriveLabel = "Share in Google Drive";
        private string shareDocsLabel = "Share in Google Docs";
        private string playlistLabel = "Create Google Playlist";
        private string encryptLabel = "Encrypt to Google Drive";
        internal ShellContextMenu(MainForm form) { mainForm = form; }

        /// <summary>
        /// Each key is opened with write access only to test that it exists, because
        /// DeleteSubKeyTree throws when the subkey is missing; the whole verb tree, command subkey
        /// included, is removed.
        /// </summary>
        internal void RemoveDocsShellEntries()
        {
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + viewDocsLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + viewDocsLabel); }
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + uploadDocsLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + uploadDocsLabel); }
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + shareDocsLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + shareDocsLabel); }
        }

        /// <summary>
        /// Adds a value named Application.ProductName to the current user's Run key, which Windows
        /// reads at logon to start listed programs; the Run key is created if it is absent.
        /// </summary>
        internal void AddToStartup()
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            string path = Application.ExecutablePath;
            // Quoting stops the path being split at the space, e.g. C:\Program Files\P\p.exe is
            // stored as "C:\Program Files\P\p.exe"; a path without spaces is stored bare.
            if (path.Contains(" ")) { path = "\"" + path + "\""; }
            r.SetValue(Application.ProductName, path);
        }

        internal void RemoveFromStartup()
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            // Passing false makes DeleteValue return quietly when the value is not there, so
            // calling this twice is harmless.
            r.DeleteValue(Application.ProductName, false);
        }

        internal bool IsOfficeInstalled()
        {
            // True as soon as any Software\Microsoft\Office key exists in the current user hive,
            // whatever it contains.
            if (Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office") == null) return false; else return true;
        }

        // Registry methods for View in Google Drive
        internal void RegisterViewVerb()
        {
            // CreateSubKey also creates the intermediate verb key, and because it sits under *,
            // the verb appears for every file type.
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + viewDriveLabel + "\\command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + viewDriveLabel + "\\command");
            // The command subkey's default value is what Explorer runs, with %1 replaced by the
            // clicked file, e.g. "C:\P\p.exe" view "C:\docs\a.txt".
            r.SetValue("", "\"" + Application.ExecutablePath + "\" view \"%1\"");
        }

        internal void UnregisterViewVerb()
        {
            // Deletes the verb key together with its command subkey.
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + viewDriveLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + viewDriveLabel); }
        }

        /// <summary>
        /// Registers two entries: a file verb under * named by the label, and a folder verb under
        /// Directory whose key name is fixed and whose default value gives the menu text.
        /// </summary>
        internal void RegisterShareVerb()
        {
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + shareDriveLabel + "\\command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + shareDriveLabel + "\\command");
            r.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%1\"");

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd");
            r.SetValue("", shareDriveLabel);

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd\\Command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd\\Command");
            // %L passes the selected folder's long path, so the program receives "share" plus a
            // directory instead of a file.
            r.SetValue("", "\"" + Application.ExecutablePath + "\" share \"%L\"");
        }

        internal void UnregisterShareVerb()
        {
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + shareDriveLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + shareDriveLabel); }
            // Both the file verb and the folder verb go, mirroring RegisterShareVerb.
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDShareFolderCmd", true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDShareFolderCmd"); }
        }

        /// <summary>
        /// Same two-entry pattern as RegisterShareVerb, with the upload verb word for both files
        /// and folders.
        /// </summary>
        internal void RegisterUploadVerb()
        {
            // Registry methods for Upload to Google Drive
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + uploadDriveLabel + "\\command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell\\" + uploadDriveLabel + "\\command");
            r.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%1\"");

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd");
            r.SetValue("", uploadDriveLabel);

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd\\Command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd\\Command");
            r.SetValue("", "\"" + Application.ExecutablePath + "\" upload \"%L\"");
        }

        internal void UnregisterUploadVerb()
        {
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\*\\shell\\" + uploadDriveLabel, true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\*\\shell\\" + uploadDriveLabel); }
            // Removes both entries written by RegisterUploadVerb.
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd", true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDUploadFolderCmd"); }
        }

        /// <summary>
        /// Folders only: no file verb is written, so the encrypt entry shows only when a directory
        /// is right-clicked.
        /// </summary>
        internal void RegisterEncryptVerb()
        {
            // Registry methods for Encrypt to Google Drive
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd");
            r.SetValue("", encryptLabel);

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd\\Command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd\\Command");
            r.SetValue("", "\"" + Application.ExecutablePath + "\" encrypt \"%L\"");
        }

        internal void UnregisterEncryptVerb()
        {
            // Removes the single folder key written by RegisterEncryptVerb.
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd", true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDEncryptFolderCmd"); }
        }

        internal void RegisterPlaylistVerb() // Create Google Playlist methods
        {
            // Folders only, passing the makeplaylist verb word with the folder's long path.
            RegistryKey r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd");
            r.SetValue("", playlistLabel);

            r = Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd\\Command", true);
            if (r == null) r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd\\Command");
            r.SetValue("", "\"" + Application.ExecutablePath + "\" makeplaylist \"%L\"");
        }

        internal void UnregisterPlaylistVerb()
        {
            // Removes the single folder key written by RegisterPlaylistVerb.
            if (Registry.CurrentUser.OpenSubKey("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd", true) != null) { Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\Directory\\shell\\SDPlaylistFolderCmd"); }
        }

        // Registry methods for view/open in Google docs
        internal void RegisterFileType(string extension, bool setAsDefault, string progId)
        {
            // First gives progId the WebView verb as its default, then handles the extension in
            // one of two ways. If neither the user classes nor the merged HKCR view knows the
            // extension, it is pointed at progId with PreviousHandler "none". Otherwise the
            // existing handler is read, recorded as PreviousHandler if it is foreign, and given
            // the WebView verb itself, so the extension keeps its handler but gains the menu
            // entry. Example: ".abc" handled by Foo.Doc gets PreviousHandler=Foo.Doc and
            // HKCU\Software\Classes\Foo.Doc\shell\WebView.
            RegisterWebViewVerb(progId, true);
            string currentHandler;
            RegistryKey userKey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + extension, true);
            RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(extension);
            // Both views lack the extension, so it is claimed outright, and "none" records that
            // nothing older exists to restore.
            if (userKey == null & rootKey == null)
            {
                userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                userKey.SetValue("", progId);
                userKey.SetValue("PreviousHandler", "none"); //recorded for when document type is already registered and does not point to our shell (taken override)
            }
            else
            {
                //Get the current registered handler for this file type, on either CU or CR views
                if (rootKey != null) { try { currentHandler = rootKey.GetValue("").ToString(); } catch (NullReferenceException) { currentHandler = null; } }
                else { try { currentHandler = userKey.GetValue("").ToString(); } catch (NullReferenceException) { currentHandler = null; } }

                //If it was blank, the type is registered without a handler, so point it to our own handler
                if (string.IsNullOrEmpty(currentHandler) | currentHandler == "none")
                {
                    // A blank or "none" handler is replaced by progId, and currentHandler becomes
                    // progId so that the steps below work on that progId rather than on an empty
                    // name.
                    mainForm.LogStatus("szextHandler empty, type registered, but empty, pointing to Pelmetro.*");
                    userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        userKey.SetValue("", progId);
                        userKey.SetValue("PreviousHandler", "none"); //recorded for when document type is already registered and does not point to our shell (taken override)
                    currentHandler = progId;
                }

                //if this type is already registered to Pelmetro, then we should not update the CU point to origin (creating an endless loop)
                bool alreadyOurs = currentHandler.Contains("Pelmetro.");

                // CreateSubKey opens the key when it already exists, so this gives a writable user
                // key in every branch, including when only HKCR knew the extension.
                userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // In the takeover case currentHandler equals progId, so when progId contains
                // "Pelmetro." the "none" just written is kept instead of being replaced by our own
                // progId.
                if (!currentHandler.Contains("Pelmetro.")) { userKey.SetValue("PreviousHandler", currentHandler); }


                // setAsDefault decides whether WebView becomes the double-click action of the
                // existing handler's progId.
                RegisterWebViewVerb(currentHandler, setAsDefault);
            }
        }

        /// <summary>
        /// Looks up PreviousHandler and puts it back as the extension's default handler, then
        /// deletes the record; "none" only blanks the default, and no record leaves everything
        /// untouched.
        /// </summary>
        internal void RestorePreviousHandler(string extension)
        {
            RegistryKey userKey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + extension, true);
            RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(extension);

            object previous;
            // HKCR merges the user classes, so a value written by RegisterFileType under HKCU is
            // found here too; a null rootKey throws NullReferenceException and falls through to
            // the user key, while a missing value returns null.
            try { previous = rootKey.GetValue("PreviousHandler"); }
            catch (NullReferenceException)
            {
                try { previous = userKey.GetValue("PreviousHandler"); }
                catch (NullReferenceException)
                {
                    mainForm.LogStatus("Could not restore previous handlers, they are all null");
                    return;
                }
            }

            string previousHandler;
            // With no PreviousHandler value there is nothing known to restore, so the extension is
            // left as it is.
            if (previous != null) { previousHandler = previous.ToString(); }
            else return;

            if (string.IsNullOrEmpty(previousHandler))
            {
                // An empty value read through HKCR is retried directly on the user key.
                previousHandler = userKey.GetValue("PreviousHandler").ToString();

                // if still empty - leave "as-is", there is no record of what it was before.
                if (string.IsNullOrEmpty(previousHandler)) { return; }
            }

            if (previousHandler == "none")
            {
                // This branch returns before DeleteValue, so the "none" record stays in place.
                userKey.SetValue("", ""); // blank the doctype, but do not remove any subkeys, orelse the clear CU view will return it to original settings.
                return;
            }

            // Example: PreviousHandler "Foo.Doc" makes Foo.Doc the default handler again, and the
            // record is removed so that a second restore finds nothing to do.
            userKey.SetValue("", previousHandler);
            userKey.DeleteValue("PreviousHandler");
        }

        /// <summary>
        /// Builds HKCU\Software\Classes\&lt;progId&gt;\shell\WebView with its menu text and an open
        /// command for this executable. "none" is skipped because it is a marker, not a progId.
        /// CreateSubKey opens existing keys, so repeat calls just overwrite the same values.
        /// </summary>
        void RegisterWebViewVerb(string progId, bool setAsDefault)
        {
            if (progId == "none") return;

            RegistryKey r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + progId, RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey k = r.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey kk = k.CreateSubKey("WebView", RegistryKeyPermissionCheck.ReadWriteSubTree);
            kk.SetValue("", "Open in Google Docs");
            RegistryKey kk2 = kk.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree);
            kk2.SetValue("", "\"" + Application.ExecutablePath + "\" open \"%1\"");

            // The shell key's default value names the default verb; either branch overwrites
            // whatever default verb that progId's user-level shell key held before.
            if (setAsDefault) { k.SetValue("", "WebView"); }
            else { k.SetValue("", ""); }
        }

        internal void RegisterFileTypeWithIcon(string extension, bool setAsDefault, string progId, int iconIndex)
        {
            // Follows the same flow as RegisterFileType, but gives progId and any foreign handler
            // an "open" verb using the gopn word, plus an icon when iconIndex is nonzero.
            RegisterOpenVerb(progId, true, iconIndex);
            string currentHandler;
            RegistryKey userKey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + extension, true);
            RegistryKey rootKey = Registry.ClassesRoot.OpenSubKey(extension);
            // Neither view has the extension, so it points at progId with "none" as the restore
            // record.
            if (userKey == null & rootKey == null)
            {
                userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                userKey.SetValue("", progId);
                userKey.SetValue("PreviousHandler", "none"); //recorded for when document type is already registered and does not point to our shell (taken override)
            }
            else
            {
                //Get the current registered handler for this file type, on either CU or CR views
                if (rootKey != null) { try { currentHandler = rootKey.GetValue("").ToString(); } catch (NullReferenceException) { currentHandler = null; } }
                else { try { currentHandler = userKey.GetValue("").ToString(); } catch (NullReferenceException) { currentHandler = null; } }

                //If it was blank, the type is registered without a handler, so point it to our own handler
                if (string.IsNullOrEmpty(currentHandler) | currentHandler == "none")
                {
                    // An empty or "none" handler is taken over, and later steps act on progId.
                    mainForm.LogStatus("szextHandler empty, type registered, but empty, pointing to Pelmetro.*");
                    userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        userKey.SetValue("", progId);
                        userKey.SetValue("PreviousHandler", "none"); //recorded for when document type is already registered and does not point to our shell (taken override)
                    currentHandler = progId;
                }

                //if this type is already registered to Pelmetro, then we should not update the CU point to origin (creating an endless loop)
                bool alreadyOurs = currentHandler.Contains("Pelmetro.");

                userKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // Only a foreign handler is recorded, so our own progId never becomes
                // PreviousHandler.
                if (!currentHandler.Contains("Pelmetro.")) { userKey.SetValue("PreviousHandler", currentHandler); }




                // Adds the open verb, and the icon if one is given, to the existing handler's
                // progId at user level.
                RegisterOpenVerb(currentHandler, setAsDefault, iconIndex);
            }
        }

        void RegisterOpenVerb(string progId, bool setAsDefault, int iconIndex)
        {
            // "none" is a restore marker, not a class name, so no key is created for it.
            if (progId == "none") return;

            //Update the Default icon to the pelmetro icon library
            RegistryKey r = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + progId, RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey k;
            // An index of 0 writes no DefaultIcon, so the icon at position 0 of the library can
            // never be chosen here.
            if (iconIndex != 0)
            {
                RegistryKey dip2 = r.CreateSubKey("DefaultIcon", RegistryKeyPermissionCheck.ReadWriteSubTree);
                // Adding 1 keeps the trailing backslash, e.g. C:\P\p.exe with index 3 gives
                // "C:\P\SDIconSet.dll,3".
                int intIndx2 = Application.ExecutablePath.LastIndexOf('\\');
                string fileExtractIconsPath2 = Application.ExecutablePath.Substring(0, (intIndx2 + 1)) + "SDIconSet.dll";
                dip2.SetValue("", fileExtractIconsPath2 + "," + iconIndex.ToString());
            }

            k = r.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree);

            // This user-level open command overrides a machine-level one with the same progId, so
            // every extension mapped to that progId opens through this executable.
            RegistryKey op = k.CreateSubKey("open", RegistryKeyPermissionCheck.ReadWriteSubTree);
            RegistryKey cop = op.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree);
            cop.SetValue("", "\"" + Application.ExecutablePath + "\" gopn \"%1\"");

            if (setAsDefault) { k.SetValue("", "open"); }
            else { k.SetValue("", ""); }
        }

        private void RemoveWebViewVerb(string progId)
        {
            // Our own progIds keep their WebView verb; only a foreign progId loses it.
            if (progId.Contains("Pelmetro.")) { return; }

            //delete the unique WebView shell if it is present and we are no longer the target document service

            try
            {
                // The registry ignores key name case, so "Shell" matches the "shell" key written
                // by RegisterWebViewVerb; the empty catch covers a missing key.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\" + progId + "\\Shell\\WebView");
            }
            catch { }
        }

        /// <summary>
        /// Deletes the registered file type from the current user's registry (CU).
        /// </summary>
        /// <param name="extension"></param>
        internal void UnregisterFileType(string extension)
        {
            // This removes the PreviousHandler record along with the extension key, so
            // RestorePreviousHandler has to run first if the former handler is to come back; the
            // empty catch ignores a missing key.
            try
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\" + extension);
            }
            catch { }
        }

        /// <summary>
        /// Detects whether the program runs under Wine.
        /// </summary>
        /// <returns></returns>
        internal bool IsRunningUnderWine()
        {
            try
            {
                // The presence of a Software\Wine key in the current user hive is taken as the
                // sign of Wine; any registry exception counts as not Wine.
                if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Wine") == null)
                {
                    return false; //not running wine
                }
                else
                {
                    return true; //running wine
                }
            }
            catch (Exception) { return false; } //failsafe in the event of other registry exceptions, to allow it to run normally outside of wine.
        }
    }
}
