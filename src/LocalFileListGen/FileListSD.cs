using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using System.Security.Cryptography;
using Alphaleonis.Win32.Filesystem;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using DriveInfo = System.IO.DriveInfo;
using FileAttributes = System.IO.FileAttributes;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;


namespace LocalFileListGen
{

    /// <summary>
    /// Holds the scanned list of local files and folders. XML serialization skips DocFileInfo, so
    /// the saved form is DFISerialized: call CopyDocFileInfoToCDF before writing and
    /// CopyCDFtoDocFileInfo after reading.
    /// </summary>
    [Serializable()]
    public class FileList
    {
        #region Properties
        /// <summary>
        /// XmlSerializer writes only public members, so these private scan settings are not saved.
        /// Set SearchPath, SearchPattern and SearchLevel again after loading.
        /// </summary>
        string _Path;
        string _Pattern;
        int _Recursion;
        string[] TypesToInclude;
        bool ListAllFiles; // List all types of files in the Path directory?

        [XmlIgnore]
        public List<CDocFileInfo> DocFileInfo;

        /// <summary>
        /// When set, every file type is listed whatever the account settings say. Otherwise
        /// ListAllFiles is worked out again on every scan.
        /// </summary>
        [XmlIgnore]
        public bool OverwrideListAllFilesLogic;

        public long LastChangeStampProcessedSerialized;
        public List<SerializedDocFile> DFISerialized;

        [XmlIgnore]
        public AppSettings.AppSettingsC Settings = AppSettings.AppSettingsC.Instance;

        #endregion

        #region Declarations

        public string DontDelWarning = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";
        public string UserName = "";
        /// <summary>
        /// Filled at construction, but deserializing overwrites it with the value saved in the
        /// file.
        /// </summary>
        public string MachineName = Environment.MachineName;


        // this object must also have an empty constructor

        #endregion

        public FileList()
        {
            //a default empty constructor must be declared for a class to be Xml serialized
            DocFileInfo = new List<CDocFileInfo>();
            DFISerialized = new List<SerializedDocFile>();
        }


        /// <summary>
        /// SearchPath must be set first. Entries are appended to DocFileInfo and never cleared
        /// here, so call Wipe before a fresh scan.
        /// </summary>
        public void Build()
        {
            ReparsePointList.Clear();

            if (_Path != null)
            {
                if (Settings.UseMSOffice)
                {
                    TypesToInclude = Settings.MSOfficeAndMiscExtensions;
                }
                else if (Settings.UseOpenOffice)
                {
                    TypesToInclude = Settings.MSOfficeAndMiscExtensions;
                }

                // Do we need to list every file type that could be Google.Documents?
                if (!OverwrideListAllFilesLogic)
                    ListAllFiles = (Settings.UserHasPremierAcct || Settings.UploadGDirect) && (Settings.UploadNonGFileTypes || Settings.UploadAllNoConvert);
                else
                    ListAllFiles = true;


                // Determine if a drive is formatted NTFS, use Logical Disk
                try
                {
                    // Takes the drive root, e.g. "C:\" from "C:\Docs\". A UNC path gives no valid
                    // drive name, so the catch below turns link following off.
                    DriveInfo logDisk = new DriveInfo(_Path.Substring(0, 3));
                    // This writes to the shared settings instance, so the change lasts for later
                    // scans too.
                    if (logDisk.DriveFormat != "NTFS")
                    {
                        // Don't allow recursion if NTFS format is not detected
                        Settings.FollowReparsePoints = false;
                    }
                }
                catch (Exception)
                {
                    //ignore Drive type detection error
                    Settings.FollowReparsePoints = false;
                }

                // Each level down passes one less. SearchLevel 3 lists folders at levels 3, 2 and
                // 1, with files at all three. SearchLevel 0 counts 0, -1, -2… and never reaches 1,
                // so the whole tree is scanned.
                getRecurseDirRecurse(_Path, _Recursion, Settings.FollowReparsePoints);
                // A folder's path ends in "\" and is a prefix of its contents' paths, so its entry
                // sorts ahead of them.
                SortbyPathFile();
            }
            else
                throw new Exception("Path needs to be set before you could call this function");
        }

        public void Wipe()
        {
            DocFileInfo.Clear();
        }

        public void RenewSettings()
        {
            Settings = AppSettings.AppSettingsC.Instance;
        }

        /// <summary>
        /// Adds each kept subfolder before descending into it, then adds this folder's files. An
        /// IOException while listing subfolders ends the whole scan with a message naming the
        /// folder.
        /// </summary>
        void getRecurseDirRecurse(string dir, int recursionLevel, bool followReparsePoints)
        {
            DirectoryInfo folder = new DirectoryInfo(dir);

            // Set default pattern for finding directories, file types are specified in an array with "uploadable extensions"

            if (string.IsNullOrEmpty(_Pattern)) _Pattern = "*.*";

            DirectoryInfo[] dirs;
            
            try
            {
                // The same pattern filters both subfolders and files.
                dirs = folder.GetDirectories(_Pattern);
            }
            catch (IOException io)
            {
                throw new Exception("Error reading " + dir + ", link or network resource may no longer be available. Delete the link if you no longer wish to sync it. " + io.Message);
            }

            bool doSkip = false;


            /* recursive - will be checking for top project folders (_recursionLevel == 1) but will want to look at second level
                 * to cut down on file listing time. */
            if (recursionLevel != 1)
                foreach (DirectoryInfo d in dirs)
                {
                    doSkip = false;
                    try
                    {
                        // Note FileAttributes.Directory has no effect because system already does the selection of directories
                        // max recursion and followReparsePoints if true allow a symlink to another part of subdirectories

                        if (!followReparsePoints && (d.Attributes & FileAttributes.ReparsePoint) != 0)
                        {
                            // Parent is read only so an over-long path raises PathTooLongException
                            // and the user is asked about it. The link is skipped either way.
                            try
                            {
                                DirectoryInfo parent = d.Parent;
                            }
                            catch (PathTooLongException ptle)
                            {
                                CheckTooLongFilenameResponse(ptle, folder.FullName, d.Name);
                            }
                            continue;
                        }

                        CDocFileInfo DmD = new CDocFileInfo();
                        try
                        {
                            // The trailing "\" marks the entry as a folder. GetUploadType returns
                            // 0 for it.
                            DmD.PathFile = d.FullName + @"\";
                        }
                        catch (PathTooLongException ptle)
                        {
                            CheckTooLongFilenameResponse(ptle, folder.FullName, d.Name);

                            continue;
                        }

                        // Level at zero is our source top level scan folder
                        if (recursionLevel == 0)
                        {

                            if (Settings.RootFoldersToIgnore != null)
                            {
                                // Names are lower-cased before the lookup, so this list must hold
                                // lower-case names.
                                if (Settings.RootFoldersToIgnore.Contains(d.Name.ToLower()))
                                {
                                    doSkip = true;
                                }
                                if (ShouldI_check_Name_Extension(d.Name, ""))
                                {
                                    doSkip = true;
                                }
                            }
   
                            if ((d.Attributes & FileAttributes.ReparsePoint) != 0 && !doSkip)
                            {
                                string actualPath = String.Empty;

                                // follow test from symbolic links to other sync paths
                                try
                                {
                                    // The link path is built from SearchPath1, not from
                                    // d.FullName. This assumes the folder being scanned at level 0
                                    // is SearchPath1, ending in a separator.
                                    actualPath = JunctionPointUtils.JunctionPoint.GetTarget(Settings.SearchPath1 + d.Name);
                                    actualPath = actualPath.ToLower();
                                }
                                catch
                                {
                                    doSkip = true;
                                }
                                // A link that points back inside the sync root would list the same
                                // files twice, so it is skipped. Other root links are recorded by
                                // name.
                                if (actualPath.Contains(Settings.SearchPath1.ToLower()))
                                {
                                    doSkip = true;

                                }
                                else
                                {
                                    ReparsePointList.Add(d.Name);
                                }

                            }


                        }

                        // Do not follow reparse points (symlinks and junctions) on subdirs because they have the potential to recurse infinitely
                        if (recursionLevel != 0 && (d.Attributes & FileAttributes.ReparsePoint) != 0)
                        {
                            doSkip = true;
                        }

                        // check for ignorable directories like CacheProfiles
                        if (ShouldI_check_Name_Extension(d.Name, "")) doSkip = true;



                            if (Settings.ShowHiddenFiles == false && (d.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                            {
                                // All hidden folders need to be skipped.
                                doSkip = true;
                            }

                        
                        
                        // avoid symlink circular paths
                            if (string.IsNullOrEmpty(DmD.PathFile)) DmD.PathFile = "";
							// Matches only if BackupPath1 also ends in "\", as DmD.PathFile always
							// does here.
							if (DmD.PathFile.ToLower() == Settings.BackupPath1.ToLower() && Settings.MakeSDSpecificFolders)
								doSkip = true;

							// Backup folders with this name are skipped at any depth.
							if (DmD.PathFile.ToLower().EndsWith(@"\originalsbackup\"))
								doSkip = true;

                        // The folder entry goes into the list before its contents are scanned.
                        if (doSkip == false)
                        {
                            // Add the path to the list and recurse again to find documents under this top level path
                            // try every single one to stop freezes due to source folders being removed quietly or having symlinks
                            try
                            {
                                DmD.FileTime = d.LastWriteTime;
                            }
                            catch
                            {
                                // If the time can't be read, the entry still gets added, stamped
                                // with the current time.
                                DmD.FileTime = DateTime.Now;
                            }

                            try
                            {
                                DmD.ReadOnly = (d.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                            }
                            catch
                            {
                                DmD.ReadOnly = false;
                            }

                            // Every freshly scanned entry starts with this status.
                            DmD.SyncStatus = "unique";

                            if (DmD.PathFile != null)
                            {
                                DocFileInfo.Add(DmD);
                            }

                            try
                            {
                                // Only PathTooLongException is handled here. An
                                // UnauthorizedAccessException from below reaches the catch around
                                // this folder; the folder entry stays listed, but files not yet
                                // read from it are not.
                                getRecurseDirRecurse(d.FullName, recursionLevel - 1, Settings.FollowReparsePoints);
                            }
                            catch (PathTooLongException ptle)
                            {
                                CheckTooLongFilenameResponse(ptle, folder.FullName, d.Name);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // insufficient ACL rights for this folder, so ignore it
                    }
                   
                }


            string fn = "";
            string folderFullName = folder.FullName;

            // Not guarded. An access error here leaves this call. At the top level that error
            // reaches the caller of Build.
            FileInfo[] files = folder.GetFiles(_Pattern);
            foreach (FileInfo f in files)
            {
                
                try
                {
                    try
                    {
                        fn = f.FullName;
                    }
                    catch (PathTooLongException ptle)
                    {
                        // Falls back to the folder name when no file path is known for the dialog.
                        if (string.IsNullOrEmpty(fn)) fn = folderFullName;
                        CheckTooLongFilenameResponse(ptle, "", fn);
                    }

                    // Applies only to the call running at level 0, which happens only when
                    // SearchLevel is 0.
                    if (Settings.IgnoreRootFiles == true && recursionLevel == 0) continue;
                    
                    // TypesToInclude is read for every file that has an extension, even when
                    // ListAllFiles is set, so it must be filled. Hidden files pass only when
                    // ShowHiddenFiles is on.
                    if ((CheckForUploadableExtensions(f.Extension) || ListAllFiles) && (ShouldI_check_Name_Extension(f.Name, f.Extension) == false) && ((f.Attributes & FileAttributes.Hidden) == 0 || Settings.ShowHiddenFiles)) // e.g. excludes temp ms file .tmp in distro
                    {
                        CDocFileInfo DmD = new CDocFileInfo();
                        DmD.PathFile = f.FullName;

                        // try every single one to stop freezes due to source folders being removed quietly or having symlinks
                        try
                        {
                            DmD.FileTime = f.LastWriteTime;
                        }
                        catch 
                        {
                            DmD.FileTime = DateTime.Now;
                        }
                        
                        try
                        {
                            DmD.ReadOnly = (f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                        }
                        catch
                        {
                            DmD.ReadOnly = false;
                        }

                        // Only files get a size; folder entries keep 0.
                        DmD.FileSize = f.Length;
                        DmD.SyncStatus = "unique";
                        DocFileInfo.Add(DmD);
                    }

                }

                catch (UnauthorizedAccessException ex)
                {
                    // insufficient ACL rights for this folder/file, so ignore it
                }
                catch (PathTooLongException ptle)
                {
                    if (string.IsNullOrEmpty(fn)) fn = folderFullName;
                    CheckTooLongFilenameResponse(ptle, "", fn);
                }
                catch (Exception Ex)
                {
                    throw Ex;   
                }
            }
        }


        #region ignore extension and name utility methods
        /// <summary>
        /// The extension arrives with its dot and any case: ".DOCX" becomes "docx". TypesToInclude
        /// entries must be lower-case and have no dot.
        /// </summary>
        bool CheckForUploadableExtensions(string extension)
        {
            if (extension.Length == 0) return false;

            string ext = extension.Substring(1); // eliminate '.'
            foreach (string myExt in TypesToInclude)
            {
                if (myExt == ext.ToLower()) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the item should be skipped. Folders pass "" as the extension, so only
        /// the name checks apply to them.
        /// </summary>
        bool ShouldI_check_Name_Extension(string name, string extension)
        {
            // extension may be "directory" as well. Do it this way to make use of existing logic
            string lowFn = name.ToLower();

            if (IsIgnoredExtension(extension))  return true; // skip it
            if (IsIgnoredName(lowFn))  return true; // skip it
            if (ContainsIgnoredString(lowFn))  return true; // skip it

            return false;
        }

        internal bool IsIgnoredName(string lowFn)
        {
            if (Settings.FileAndFolderNamesToIgnore != null)
            {
                if (Settings.FileAndFolderNamesToIgnore.Length == 0)
                    return false;
                foreach (string n in Settings.FileAndFolderNamesToIgnore)
                {
                    if (lowFn.ToLower() == n.ToLower()) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The file scan passes the extension with its dot (".tmp"), so ExtensionsToIgnore entries
        /// need the dot to match there. The match ignores case.
        /// </summary>
        internal bool IsIgnoredExtension(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return false;

            if (Settings.ExtensionsToIgnore != null)
            {
                if (Settings.ExtensionsToIgnore.Length == 0)
                    return false;

                foreach (string n in Settings.ExtensionsToIgnore)
                {
                    if (extension.ToLower() == n.ToLower()) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Substring match that ignores case: "~$" matches "~$report.docx".
        /// </summary>
        internal bool ContainsIgnoredString(string name)
        {
            if (Settings.IgnoreFilesContainingTheseStrings != null)
            {
                if (Settings.IgnoreFilesContainingTheseStrings.Length == 0)
                    return false;

                string lowerName = name.ToLower();
                string tmpLowerStr;

                foreach (var tS in Settings.IgnoreFilesContainingTheseStrings)
                {
                    tmpLowerStr = tS.ToLower();
                    if (lowerName.Contains(tmpLowerStr)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true, meaning keep, when regex filtering is off or the pattern is empty or ".".
        /// The match is not anchored, so any part of the name can match. A pattern that fails to
        /// compile returns false for every name.
        /// </summary>
        internal bool MatchesFileRegex(string name)
        {
            if (Settings.DoRegEx == false) return true;
                
                
            if (string.IsNullOrEmpty(Settings.FileOrFolderMatchRegex)) return true;
            if (Settings.FileOrFolderMatchRegex == ".") return true;
            

            try
            {
                Regex matchRegEx = new Regex(Settings.FileOrFolderMatchRegex);
                if (matchRegEx.IsMatch(name))
                {
                    return true;
                }
            }
            catch (System.Exception)
            {
                // be silent about it
            }
            

            return false;
        }

        /// <summary>
        /// Age is counted from the current time. With IgnoreFileAgeDays 30, a file written 31 days
        /// ago is outside. All three bounds are exclusive: a time equal to a bound is kept.
        /// </summary>
        internal bool IsOutsideDateRange(DateTime lastWriteTime)
        {
            if (Settings.DoSyncAge)
            {
                if ((DateTime.Now - lastWriteTime).TotalDays > Settings.IgnoreFileAgeDays)
                {
                    return true;
                }
            }

            if (Settings.DoSyncBefore && lastWriteTime < Settings.IgnoreBefore)
            {
                return true;
            }

            if (Settings.DoSyncAfter && lastWriteTime > Settings.IgnoreAfter)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A size exactly equal to either bound is kept.
        /// </summary>
        internal bool IsOutsideSizeRange(long length)
        {
            if (Settings.DoMinSize && length < (long) Settings.UMinFileSize)
            {
                return true;
            }

            if (Settings.DoMaxSize && length > (long) Settings.UMaxFileSize)
            {
                return true;
            }

            return false;
        }

        
        #endregion

        /// <summary>
        /// Sorts in place using the current culture's comparison. List.Sort does not keep the order
        /// of equal entries.
        /// </summary>
        public void SortbyPathFile()
        {
            DocFileInfo.Sort(new PathFileComparer());
        }

        public void SortbyFileTime()
        {
            DocFileInfo.Sort(new FileTimeComparer());
        }

        /// <summary>
        /// Needs FileSize and PathFile filled, so run it after a scan or CopyCDFtoDocFileInfo.
        /// </summary>
        public void CheckConvertable()
        {
            foreach (CDocFileInfo dmd in DocFileInfo)
            {
                dmd.ConvertType = GetUploadType(dmd);
            }
        }

        /// <summary>
        /// Codes: 0 folder, 4 larger than MaxGFileSize, 3 upload as is, 1 convert, 2 too big to
        /// convert but within MaxGFileSize, 6 a pdf under MaxGPdfSize. The size check must stay
        /// ahead of the account switch so oversized files always get 4.
        /// </summary>
        int GetUploadType(CDocFileInfo fi)
        {
            if (fi.PathFile.EndsWith(@"\")) return 0;

            // Check for very large file size before the doc type / premier account switch
            if (fi.FileSize > Settings.MaxGFileSize)
                return 4;

            // if premier && upload all then upload regardless
            if ((Settings.UserHasPremierAcct && Settings.UploadAllNoConvert) || (Settings.UploadGDirect && Settings.UploadAllNoConvert))
                return 3;

            // Does the file we want to sync have an extension?
            if (!Path.HasExtension(fi.PathFile))
            {
                return 3;
            }
            
            // "report.DOCX" gives "docx", so the extension lists must be lower-case and have no
            // dot.
            string ext = Path.GetExtension(fi.PathFile).ToLower().TrimStart('.');

            // Parse word processing files, spreadsheets, presentation files that can be converted to the GDocs format
            if (Settings.GDocsDocExt.Contains(ext))
            {
                // A file exactly MaxGFileSize long passes the check above but fails both tests
                // here, so it falls through and ends as 3. If an extension is in more than one
                // list, the first test that fits wins.
                if (fi.FileSize < (long)Settings.MaxGDocSize) return 1;
                if (fi.FileSize < Settings.MaxGFileSize) return 2;

            }
            if (Settings.GDocsSpreadExt.Contains(ext))
            {
                if (fi.FileSize < (long)Settings.MaxGXlsSize) return 1;
                if (fi.FileSize < Settings.MaxGFileSize) return 2;
            }
            if (Settings.GDocsPresExt.Contains(ext))
            {
                if (fi.FileSize < (long)Settings.MaxGPptSize) return 1;
                if (fi.FileSize < Settings.MaxGFileSize) return 2;
            }
            if (ext == "pdf")
            {
                if (fi.FileSize < (long)Settings.MaxGPdfSize) return 6;
                if (fi.FileSize < Settings.MaxGFileSize) return 2;
            }

            return 3;
        }

        /// <summary>
        /// Replaces the list. Fields without a saved counterpart, such as fastStrippedOfExtHash and
        /// DownloadUri, come back at their defaults.
        /// </summary>
        public void CopyCDFtoDocFileInfo()
        {
            DocFileInfo.Clear();
            foreach (SerializedDocFile sdf in DFISerialized)
            {
                CDocFileInfo entry = new CDocFileInfo();
                entry.fastResID = sdf.ResId;
                // The type is stored as its number, so renumbering the enum changes what saved
                // lists mean.
                entry.fastDocType = (Google.Documents.Document.DocumentType)sdf.DocumentType;
                entry.HashedMD5 = sdf.HashedMD5;
                entry.MD5Checksum = sdf.strMD5;
                entry.IOwnDoc = sdf.OwnedByUser;
                entry.PathFile = sdf.FilePath;
                entry.FileTime = sdf.FileTime;
                entry.UpdatedTime = sdf.UploadTime;
                entry.FileSize = sdf.FileSize;
                entry.SyncStatus = sdf.SyncStatus;
                entry.ConvertType = sdf.ConversionType;
                entry.ReadOnly = sdf.IsReadOnly;
                DocFileInfo.Add(entry);
            }
        }

        /// <summary>
        /// Must run before XML serialization, because DocFileInfo itself is not written.
        /// </summary>
        public void CopyDocFileInfoToCDF()
        {
            DFISerialized.Clear();
            foreach (CDocFileInfo entry in DocFileInfo)
            {
                SerializedDocFile sdf = new SerializedDocFile();
                sdf.FilePath = entry.PathFile;
                sdf.FileTime = entry.FileTime;
                sdf.UploadTime = entry.UpdatedTime;
                sdf.FileSize = entry.FileSize;
                sdf.SyncStatus = entry.SyncStatus;
                sdf.ConversionType = entry.ConvertType;
                sdf.IsReadOnly = entry.ReadOnly;
                sdf.ResId = entry.fastResID;
                sdf.strMD5 = entry.MD5Checksum;
                sdf.HashedMD5 = entry.HashedMD5;
                sdf.OwnedByUser = entry.IOwnDoc;
                sdf.DocumentType = (int)entry.fastDocType;
                DFISerialized.Add(sdf);
            }
        }

        /// <summary>
        /// Appends the separator, so "C:\Docs" becomes "C:\Docs\". The value must be non-empty, and
        /// a missing folder throws.
        /// </summary>
        public string SearchPath
        {
            set
            {

                this._Path = value;

                if (this._Path[this._Path.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    this._Path = this._Path + System.IO.Path.DirectorySeparatorChar;

                if (!Directory.Exists(this._Path))
                	throw new Exception("No such directory : " + this._Path);
            }

        }
        public string SearchPattern
        {
            set
            {
                this._Pattern = value;
            }
        }

        /// <summary>
        /// 0 scans the whole tree; see Build.
        /// </summary>
        public int SearchLevel
        {
            set
            {
                this._Recursion = value;
            }
        }

        /// <summary>
        /// Replaces the shared settings instance for this list; RenewSettings puts the shared one
        /// back.
        /// </summary>
        public AppSettings.AppSettingsC FLSettings
        {
            set
            {
                this.Settings = value;
            }
            
        }

        public class ReparsePtC
        {
            public string LocalName;
            public string TargetPath;
        }

        /// <summary>
        /// Names, not full paths, of level-0 links whose targets lie outside SearchPath1. Cleared
        /// at the start of each scan and not saved.
        /// </summary>
        [XmlIgnore]
        public List<string> ReparsePointList = new List<string>();
        [XmlIgnore]
        public List<ReparsePtC> ReparsePointPairs = new List<ReparsePtC>();

        #region Exceptions


        /// <summary>
        /// Choosing Ignore sets IgnorePathTooLongFiles in the shared settings, so later long paths
        /// in this and later scans are skipped without asking. Abort or Retry throws and ends the
        /// scan.
        /// </summary>
        void CheckTooLongFilenameResponse(Exception ptle, string fullpath, string filename)
        {
            if (Settings.IgnorePathTooLongFiles == false)
            {
                if (!ConfirmIgnorePathTooLong(fullpath, filename))
                {
                    throw new Exception(ptle.Message + " File: " + filename  + ".");
                }
                else
                {
                    Settings.IgnorePathTooLongFiles = true;
                }
            }
        }


        internal bool ConfirmIgnorePathTooLong(string fullpath, string filename)
        {

            System.Windows.Forms.DialogResult r = System.Windows.Forms.MessageBox.Show("Path or filename is too long to sync reliably to Google Docs.\r\nThis file or path has exceeded the Windows name length limit of 269 characters:\n\r"+
                fullpath+@"\" + filename +"\n\r"+
            "You can either Ignore this error and never sync long files, or Abort syncing and shorten the filename.\n\r" +
                "Do you want to continue syncing and ignore these files?",
                "Pelmetro: Ignore files that have very long names?", System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore, System.Windows.Forms.MessageBoxIcon.Stop);

            if (r == System.Windows.Forms.DialogResult.Abort)
                return false;
            if (r == System.Windows.Forms.DialogResult.Ignore)
                return true;

            // Retry, and any other result, counts as Abort.
            return false;
        }
       
        #endregion
    }
}
