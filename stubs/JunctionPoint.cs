// Stand-in for the JunctionPointUtils library (NTFS junctions on Windows): here a symbolic link made
// with libc is the junction. Only the members that Form1, SelectiveSync and FileListSD call.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace JunctionPointUtils
{
    /// <summary>
    /// Folder links in the sync folder. Here a symbolic link is the junction, made, read and
    /// removed through libc; paths may come with '\' separators and a trailing separator.
    /// </summary>
    public static class JunctionPoint
    {
        [DllImport("libc", SetLastError = true)]
        static extern int symlink(string target, string linkPath);

        [DllImport("libc", SetLastError = true)]
        static extern int unlink(string path);

        [DllImport("libc", SetLastError = true)]
        static extern IntPtr readlink(string path, byte[] buf, IntPtr bufSize);

        static string NativePath(string path)
        {
            return path.Replace('\\', '/').TrimEnd('/');
        }

        /// <summary>
        /// An existing link is replaced only when overwrite is set; otherwise creating it fails.
        /// </summary>
        public static void Create(string junctionPoint, string targetDir, bool overwrite)
        {
            if (overwrite && Exists(junctionPoint))
                Delete(junctionPoint);
            CreateSymLink(junctionPoint, targetDir);
        }

        public static void CreateSymLink(string linkPath, string targetDir)
        {
            if (symlink(NativePath(targetDir), NativePath(linkPath)) != 0)
                throw new IOException("Unable to create link " + linkPath + " to " + targetDir + ", error " + Marshal.GetLastWin32Error());
        }

        public static bool Exists(string path)
        {
            return ReadLink(path) != null;
        }

        public static string GetTarget(string path)
        {
            string target = ReadLink(path);
            if (target == null)
                throw new IOException("Path is not a link: " + path);
            return target;
        }

        /// <summary>
        /// Removes the link only; a real folder or file at the path is left alone and throws.
        /// </summary>
        public static void Delete(string path)
        {
            if (!Exists(path) || unlink(NativePath(path)) != 0)
                throw new IOException("Unable to delete link " + path);
        }

        // null when the path is not a symbolic link
        static string ReadLink(string path)
        {
            byte[] buf = new byte[4096];
            long len = (long)readlink(NativePath(path), buf, (IntPtr)buf.Length);
            return len < 0 ? null : Encoding.UTF8.GetString(buf, 0, (int)len);
        }
    }
}
