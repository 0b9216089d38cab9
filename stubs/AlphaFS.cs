// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem). The served package calls kernel32 and fails
// on Linux, so these types hand every call on to System.IO. Only the members the program calls.
// As on Windows, a folder's entries are named by the folder's path as the caller gave it, a
// backslash and the entry's name (under MONO_IOMAP=all System.IO takes such paths).
using System;
using System.IO;
using System.Linq;

namespace Alphaleonis.Win32.Filesystem
{
    public static class File
    {
        public static bool Exists(string path) { return System.IO.File.Exists(path); }
        public static void Delete(string path) { System.IO.File.Delete(path); }
        public static void Move(string source, string dest) { System.IO.File.Move(source, dest); }
        public static void AppendAllText(string path, string text) { System.IO.File.AppendAllText(path, text); }
        public static void SetAttributes(string path, FileAttributes attributes) { System.IO.File.SetAttributes(path, attributes); }
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) { return System.IO.File.Open(path, mode, access, share); }
    }

    public static class Directory
    {
        public static bool Exists(string path) { return System.IO.Directory.Exists(path); }
        public static DirectoryInfo CreateDirectory(string path) { return new DirectoryInfo(System.IO.Directory.CreateDirectory(path)); }
        public static void Delete(string path) { System.IO.Directory.Delete(path); }
        public static string[] GetDirectories(string path) { return System.IO.Directory.GetDirectories(path); }
        public static string[] GetFiles(string path) { return System.IO.Directory.GetFiles(path); }
    }

    public static class Path
    {
        public static string GetExtension(string path) { return System.IO.Path.GetExtension(path); }
        public static bool HasExtension(string path) { return System.IO.Path.HasExtension(path); }
    }

    public abstract class FileSystemInfo
    {
        protected readonly System.IO.FileSystemInfo Info;
        private readonly string fullName;
        protected FileSystemInfo(System.IO.FileSystemInfo info, string fullName) { Info = info; this.fullName = fullName; }
        public FileAttributes Attributes { get { return Info.Attributes; } }
        public string Extension { get { return Info.Extension; } }
        public string FullName { get { return fullName; } }
        public string Name { get { return Info.Name; } }
        public bool Exists { get { return Info.Exists; } }
        public DateTime LastWriteTime { get { return Info.LastWriteTime; } }
        public override string ToString() { return Info.ToString(); }
    }

    public class DirectoryInfo : FileSystemInfo
    {
        public DirectoryInfo(string path) : base(new System.IO.DirectoryInfo(path), path.Length > 1 ? path.TrimEnd('\\', '/') : path) { }
        internal DirectoryInfo(System.IO.DirectoryInfo info) : base(info, info.FullName) { }
        private System.IO.DirectoryInfo Dir { get { return (System.IO.DirectoryInfo)Info; } }
        public DirectoryInfo Parent { get { return Dir.Parent == null ? null : new DirectoryInfo(Dir.Parent); } }
        public void Create() { Dir.Create(); }
        public void Delete(bool recursive) { Dir.Delete(recursive); }
        public DirectoryInfo[] GetDirectories(string pattern) { return Dir.GetDirectories(pattern).Select(d => new DirectoryInfo(FullName + "\\" + d.Name)).ToArray(); }
        public FileInfo[] GetFiles(string pattern) { return GetFiles(pattern, SearchOption.TopDirectoryOnly); }
        public FileInfo[] GetFiles(string pattern, SearchOption option)
        {
            return Dir.GetFiles(pattern, option).Select(f => new FileInfo(FullName + "\\" + f.FullName.Substring(Dir.FullName.TrimEnd('/').Length + 1).Replace('/', '\\'))).ToArray();
        }
    }

    public class FileInfo : FileSystemInfo
    {
        public FileInfo(string path) : base(new System.IO.FileInfo(path), path) { }
        private System.IO.FileInfo Fil { get { return (System.IO.FileInfo)Info; } }
        public long Length { get { return Fil.Length; } }
        public string DirectoryName { get { return Fil.DirectoryName; } }
        public void MoveTo(string dest) { Fil.MoveTo(dest); }
    }
}
