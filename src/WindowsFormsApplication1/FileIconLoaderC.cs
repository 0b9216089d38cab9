/*
 * Returns the system shell icon for a file name's extension as an Image, or the embedded folder
 * picture for paths ending in a backslash. The shell is asked by extension only, with file
 * attributes supplied, so the file need not exist. The native icon handle is copied into a managed
 * Icon and then released. Any failure is reported as a null result.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace WindowsFormsApplication1
{
    class FileIconLoaderC
    {
        #region Private member Variables

        private const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// The large-icon flag is 0, so asking for a large icon simply means leaving the small-icon
        /// bit unset.
        /// </summary>
        private const uint SHGFI_LargeIcon = 0x000000000; // get large icon
        private const uint SHGFI_SmallIcon = 0x000000001; // get small icon
        /// <summary>
        /// Makes the shell use the given attributes and extension instead of reading the file
        /// itself.
        /// </summary>
        private const uint SHGFI_UseFileAttributes = 0x000000010;
        private const uint FILE_ATTRIBUTE_NORMAL = 128;

        #endregion

        [DllImport("shell32.dll")]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);


        #region DestroyIcon API declaration
        [DllImport("User32.dll")]
        public static extern int DestroyIcon(IntPtr hIcon);
        #endregion
    
        /// <summary>
        /// largeSmall stays 0, so OR-ing it into the flags changes nothing.
        /// </summary>
        internal Image GetFileIcon(string fileName, Boolean largeIcon)
        {
            string ext;
            uint largeSmall;
            ext = System.IO.Path.GetExtension(fileName);
            largeSmall = 0;

            // A trailing backslash marks a folder, and folders get the bundled PNG instead of a
            // shell icon.
            if (fileName.EndsWith("\\"))
            {
                return Image.FromStream(GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.folder_icon.png"));
            }

            // Only the extension matters, so the name is replaced by a wildcard pattern such as
            // "*.txt"; a name without an extension becomes "*".
            fileName = "*" + ext;
                        
            try
            {
                // Get the icon associated with the specified file.
                SHFILEINFO shinfo = new SHFILEINFO();

                if (largeIcon)
                { SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_ICON | SHGFI_UseFileAttributes | SHGFI_LargeIcon | largeSmall); }
                else
                { SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_ICON | SHGFI_UseFileAttributes | SHGFI_SmallIcon | largeSmall); }


                // The icon is cloned before DestroyIcon releases the native handle, so the
                // returned bitmap does not depend on that handle.
                try
                {
                    // Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
                    Icon icon = (Icon)System.Drawing.Icon.FromHandle(shinfo.hIcon).Clone();
                    // Cleanup
                    DestroyIcon(shinfo.hIcon);
                    Image im = icon.ToBitmap();
                    return im;
                }
                catch
                {
                    return null;
                }
            }
            catch (Exception)
            {
                // Errors from the shell call or the icon conversion are not raised; callers must
                // handle a null image.
                return null;
            }
        }
        }
}
