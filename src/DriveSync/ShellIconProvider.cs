/*
 * Turns a file name into an icon image by asking the Windows shell for the icon of its extension,
 * or by loading a bundled folder picture for names ending in a backslash. The native icon handle
 * is copied, released and converted to a bitmap, and any failure in the lookup yields null.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;

namespace DriveSync
{
    class ShellIconProvider
    {
        const uint IconFlag = 0x000000100;
        const uint LargeIconFlag = 0x00000000;
        const uint SmallIconFlag = 0x000000001;
        const uint UseFileAttributesFlag = 0x00000010;
        const uint NormalFileAttribute = 0x000000080;
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr SHGetFileInfo(string path,
        uint fileAttributes, ref NativeRecord fileInfo,
        uint fileInfoSize, uint flags);

        [DllImport("User32.dll", EntryPoint = "DestroyIcon")]
        public static extern int DestroyIcon(IntPtr iconHandle);

        /// <summary>
        /// With a null fileName, EndsWith throws before the try block, so that exception reaches
        /// the caller.
        /// </summary>
        internal Image GetFileIcon(string fileName, bool largeIcon)
        {
            string extension = Path.GetExtension(fileName);
            uint extraFlags = 0;
            if (fileName.EndsWith(@"\"))
            {
                return Image.FromStream(GetType().Assembly.GetManifestResourceStream("WindowsFormsApplication1.Resources.folder_icon.png"));
            }
            // Only the extension matters: "C:\docs\report.txt" becomes "*.txt", a name without
            // extension becomes "*", and UseFileAttributesFlag lets the lookup work without an
            // existing file.
            fileName = "*" + extension;
            try
            {
                NativeRecord c;
                c = new NativeRecord();
                if (largeIcon)
                {
                    SHGetFileInfo(fileName, NormalFileAttribute,
                    ref c, (uint)Marshal.SizeOf(c), IconFlag | UseFileAttributesFlag | extraFlags);
                }
                else
                {
                    SHGetFileInfo(fileName, NormalFileAttribute,
                    ref c, (uint)Marshal.SizeOf(c), (IconFlag | SmallIconFlag) | UseFileAttributesFlag | extraFlags);
                }

                try
                {
                    // Cloning first keeps the returned image independent of the handle freed next.
                    Icon icon = (Icon)Icon.FromHandle(c.FirstPointer).Clone();
                    DestroyIcon(c.FirstPointer);
                    return icon.ToBitmap();
                }
                catch { return null; }
            }
            catch (Exception)
            {
                return null;
            }
        }


    }
}
