/*
 * Walks a directory tree into a list of DocFileInfo entries, keeping folders and the files that
 * pass extension, hidden-attribute and name filters, and then sorts the list. Settings read from
 * XML when the object is built decide which extensions count and whether every file is listed.
 * Callers set SearchPath, and usually SearchPattern and SearchLevel, before calling GetFileTree.
 * OrderByItemType then sorts each entry into an upload category by extension and size.
 * SerializeFilelist and DeserializeFilelist copy between the XML-ignored working list and the
 * serializable CDF list, and path-too-long errors go through a dialog that can switch on skipping
 * for the rest of the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Forms;
using AppSettings;
using Microsoft.Win32;

namespace Spider
{
    [Serializable]
    public class FileList
    {
        /// <summary>
        /// Root folder, set only through SearchPath, which ensures a trailing separator;
        /// GetFileTree throws while it is null.
        /// </summary>
        private string _Path;
        private string _Pattern;
        /// <summary>
        /// Depth limit: each recursive call passes one less, and a call at 1 lists its files
        /// without descending. Starting at 2, subfolders are scanned at 1 and stop there; starting
        /// at 0, the level goes -1, -2 and so on, never reaching 1, so the whole tree is walked.
        /// </summary>
        private int _Recursion;
        /// <summary>
        /// Filled by GetFileTree from the settings and walked by GetFileInList for each file's
        /// extension.
        /// </summary>
        private string[] TypesToInclude;
        /// <summary>
        /// When true, a file passes the extension test whatever its extension.
        /// </summary>
        private bool ListAllFiles;

        /// <summary>
        /// Not written to XML; its contents travel through DFISerialized instead.
        /// </summary>
        [XmlIgnore]
        public List<DocFileInfo> DocFileInfo;

        [XmlIgnore]
        public AppSettingsC Settings = GlobalUtilities.GetSettingsFromXML();
        /// <summary>
        /// Makes GetFileTree set ListAllFiles to true, bypassing the settings-based rule.
        /// </summary>
        [XmlIgnore]
        public bool OverwrideListAllFilesLogic = false;
        /// <summary>
        /// Public fields are written by XmlSerializer, so this text ends up in the serialized
        /// output.
        /// </summary>
        public string DontDelWarning = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";
        public string UserName = "";
        /// <summary>
        /// Captured when the object is built and serialized with the list.
        /// </summary>
        public string MachineName = System.Environment.MachineName;

        /// <summary>
        /// Serializable copy of DocFileInfo; kept in step only by calling SerializeFilelist.
        /// </summary>
        public List<CDF> DFISerialized;

        /// <summary>
        /// Constructor
        /// </summary>
        public FileList()
        {
            // Both lists start empty, so Clear, Add and foreach never meet null.
            DocFileInfo = new List<DocFileInfo>();
            DFISerialized = new List<CDF>();
        }

        #region Functions
        /// <summary>
        /// This function recursively gets the directory and file structure. If you specify
        /// the recursion level then gets upto the specified subdirectory recursion.
        /// i.e if recursion level =1 gets the top folder and one level down
        /// i.e if recursion level = 2 gets the top folder and two level down"
        /// </summary>
        public void GetFileTree()
        {
            if (_Path != null)
            {
                // When neither office flag is set, TypesToInclude keeps whatever value it already
                // had.
                if (Settings.UseMSOffice)
                {
                    TypesToInclude = Settings.MSOfficeAndMiscExtensions;
                }
                else if (Settings.UseOpenOffice)
                {
                    TypesToInclude = Settings.MSOfficeAndMiscExtensions;
                }
                if (!OverwrideListAllFilesLogic)
                {
                    // Uses non-short-circuit operators: true only when (premier account or direct
                    // upload) and (non-G types or upload-all-without-convert) both hold. Example:
                    // premier true, direct false, non-G false, all-no-convert true gives
                    // (true|false)&(false|true) = true.
                    ListAllFiles = (Settings.UserHasPremierAcct | Settings.UploadGDirect) & (Settings.UploadNonGFileTypes | Settings.UploadAllNoConvert);     
                }else{
                    ListAllFiles = true;
                }
                // Entries are collected first, then sorted once over the whole list.
                GetFileTree(_Path, _Recursion, Settings.FollowReparsePoints);
                OrderByRelativeFilename();
                return;
            }
            else
                throw new ApplicationException("Path needs to be set before you could call this function");
        }


        public void ClearDocFileInfo()
        {
            DocFileInfo.Clear();
        }


        public void RefreshAppSettings()
        {
            Settings = GlobalUtilities.GetSettingsFromXML();
        }        

        /// <summary>
        /// This function recursively gets the directory structure upto the specified level.
        /// i.e if recursion level =1 gets the top folder and one level down
        /// i.e if recursion level = 2 gets the top folder and two level down"
        /// </summary>
        /// <param name="sSourcePath"></param>
        /// <param name="iRecursionLevel"></param>
        /// <param name="bFollowReparsePoints">Follow ReparsePoints (otherwise stop so as to prevent loops) </param>
        private void GetFileTree(string sSourcePath, Int32 iRecursionLevel, bool bFollowReparsePoints)
        {
            // Handles subfolders before this folder's files; folders are added and recursed into,
            // then files that pass the filters are added, with access-denied items skipped
            // silently.
            DirectoryInfo dirinfo = GlobalUtilities.GetDirectoryInfo(sSourcePath);
            DirectoryInfo[] subdirs = GlobalUtilities.GetDirectoryInfoArray(dirinfo, _Pattern);
            
            bool ignoreSelectiveFolder=false;
            // At level 1 subfolders are skipped entirely, but this folder's files are still listed
            // below.
            if (iRecursionLevel!=1)
            {
                foreach (DirectoryInfo subdir in subdirs)
                {
                    ignoreSelectiveFolder = false;
                    
                    try
                    {
                        // A reparse point that is not followed is never added or descended into;
                        // the call's result is discarded and only a path-too-long error from it is
                        // handled.
                        if (!bFollowReparsePoints & ((subdir.Attributes & FileAttributes.ReparsePoint) != 0))
                        {
                            try
                            {
                                GlobalUtilities.GetFileAndSubDirList(subdir);
                            }
                            catch (PathTooLongException pex)
                            {
                                PathTooLongErrorHandler(pex,dirinfo.GetPath(), subdir.Name);
                            }
                        }
                        else
                        {
                            DocFileInfo CurrentDirectory = new DocFileInfo();

                            // The trailing backslash marks the entry as a folder;
                            // GetFileTypeForConversion returns 0 for such entries.
                            CurrentDirectory.NewFilenameIncludingPath = subdir.GetPath() + "\\";

                            // Only a call made with level 0 checks this, which is the top call
                            // when the scan starts at 0; deeper calls run at -1 and below.
                            if (iRecursionLevel == 0 && Settings.RootFoldersToIgnore != null && Settings.RootFoldersToIgnore.Contains(StringUtilities.GetFileName(subdir.Name)))
                            {
                                ignoreSelectiveFolder = true;
                            }

                            // A folder is added and descended into only when InString accepts its
                            // path against BackupPath1 and it is not an ignored root folder;
                            // otherwise its whole subtree is left out.
                            if (StringUtilities.InString(CurrentDirectory.NewFilenameIncludingPath, Settings.BackupPath1) && ignoreSelectiveFolder == false)
                            {
                                CurrentDirectory.DocumentDateUtc = subdir.GetLastWriteTimeUTC();
                                CurrentDirectory.RCIONFile = "unique";
                                // AddIfNotPresent keeps an entry reached twice from appearing
                                // twice.
                                DocFileInfo.AddIfNotPresent(CurrentDirectory);
                                //Search in sub directories
                                this.GetFileTree(subdir.GetPath(), iRecursionLevel - 1, Settings.FollowReparsePoints);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException) // i.e .tmp .tmp.forms  .recycle .cache .tmp.drawer
                    {
                        // no permission to access... continue searching
                    }


                }
            }

            // Holds the last file path read successfully, carried across loop passes; when none
            // has been read yet, the folder path is reported instead.
            string pathToBePassedToExceptionHandler = "";
            string filePath = dirinfo.GetPath();

            //Get a list of files in this directory
            FileInfo[] files = GlobalUtilities.GetFileInfoArray(dirinfo, _Pattern);

            foreach (FileInfo file in files)
            {
                try
                {
                    try
                    {
                         // A path-too-long error here is reported, and the file then still goes
                         // through the filter below.
                         pathToBePassedToExceptionHandler = file.GetPath(); 
                    }
                    catch (PathTooLongException pex)
                    {   
                        if(string.IsNullOrEmpty(pathToBePassedToExceptionHandler)){
                            pathToBePassedToExceptionHandler = filePath; 
                        }                        
                        PathTooLongErrorHandler(pex, "", pathToBePassedToExceptionHandler);
                    }

                    // Non-short-circuit operators evaluate every operand, so GetFileInList runs
                    // even when ListAllFiles is true. A file is kept when its extension matches
                    // (or all files are listed), it is not an excluded name, and it is not hidden
                    // unless ShowHiddenFiles is set.
                    if (
                        (
                        GetFileInList(file.GetExtension()) | ListAllFiles
                        )
                        & !RCIONFile(file.Name, file.GetExtension())
                        & ((file.Attributes & FileAttributes.Hidden) == 0 | Settings.ShowHiddenFiles)
                        )
                    {
                        DocFileInfo DFI = new DocFileInfo();
                        DFI.NewFilenameIncludingPath = file.GetPath();
                        DFI.DocumentDateUtc = file.GetLastWriteTimeUTC();
                        // Size is used later by GetFileTypeForConversion and by the size-ascending
                        // sort.
                        DFI.FileSize = file.Length;
                        DFI.RCIONFile = "unique";
                        DocFileInfo.AddIfNotPresent(DFI);
                    }
                }
                catch (UnauthorizedAccessException) // i.e .tmp .tmp.forms  .recycle .cache .tmp.drawer
                {
                    // no permission to access... continue searching
                }
                catch (PathTooLongException pex)
                {
                    // Covers path-too-long errors raised by the filter or the add, after the inner
                    // handler has run.
                    if (string.IsNullOrEmpty(pathToBePassedToExceptionHandler))
                    {
                        pathToBePassedToExceptionHandler = filePath;
                    }
                    PathTooLongErrorHandler(pex, "", pathToBePassedToExceptionHandler);
                }               
                catch (Exception e)
                {
                    // Any other error stops the whole scan.
                    throw e; 
                }
            }
           
        }

        /// <summary>
        /// Utility to determine whether an extension is in the list of extensions
        /// </summary>
        /// <param name="sFileType"></param>
        /// <returns></returns>
        private bool GetFileInList(string sFileType)
        {
            // An empty extension never matches; otherwise the leading period is dropped, so
            // ".docx" is compared as "docx" with each configured extension.
            if (sFileType.Length == 0) { return false; }
            string sFTypeWithoutPeriod = sFileType.Substring(1);
            Array ArrExt = TypesToInclude;
            foreach (string sExtension in ArrExt)
            {
                if (StringUtilities.StrComp(sExtension, StringUtilities.GetFileName(sFTypeWithoutPeriod)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Utility to determine whether the file is to be ignored
        /// </summary>
        /// <param name="Directory"></param>
        /// <param name="Filename"></param>
        /// <returns></returns>
        private bool RCIONFile(string Directory, string Filename)
        {
            // Receives the file name as Directory and the extension as Filename. Suffix checks
            // ignore case, so "Report.TMP" returns true, and an extension matching ".lnk" is
            // excluded too.
            string FN = StringUtilities.GetFileName(Directory);
            if (FN.EndsWith(".sdbak",StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (FN.EndsWith("_pelmetro_backup_", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (FN.EndsWith(".tmp", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (FN.EndsWith("~$", StringComparison.CurrentCultureIgnoreCase))
            {
                return true;
            }
            if (StringUtilities.StrComp(Filename,".lnk"))
            {
                return true;
            }
           return false;
        }

        /// <summary>
        /// Order by FileName and Date Modified Newest first
        /// </summary>        
        public void OrderByRelativeFilename()
        {
            // The resulting order is whatever ArrayDescendingComparer defines.
            DocFileInfo.Sort(new ArrayDescendingComparer());
        }

        public void OrderByFileSizeAscending()
        {
            // The resulting order is whatever ArrayFileSizeAscendingComparer defines.
            DocFileInfo.Sort(new ArrayFileSizeAscendingComparer());
        }

        public void OrderByItemType() // between GDoc, GFile, Other
        {
            // Despite the name, only sets ItemType on each entry; the list order is not changed.
            foreach (DocFileInfo item in DocFileInfo)
            {
                item.ItemType = GetFileTypeForConversion(item);
            }
        }

        /// <summary>
        /// How will this be handled?
        /// 0 = dir  
        /// 1 = GDoc higher quality
        /// 2 = GFile extended size
        /// 3 = Other 100mb
        /// 4 = Other current sizeclass
        /// 5 = Other 10mb
        /// 6 = PDF
        /// </summary>
        /// <returns></returns>
        private int GetFileTypeForConversion(DocFileInfo di)
        {
            // Folder entries, marked by a trailing backslash, get 0 before any size rule.
            if (di.NewFilenameIncludingPath.EndsWith("\\"))
            {
                return 0;
            }

            // Uploading everything unconverted with a premier account or direct upload makes every
            // file Other.
            if ((Settings.UserHasPremierAcct & Settings.UploadAllNoConvert) | (Settings.UploadGDirect & Settings.UploadAllNoConvert))
            {
                return (int)FileTypeInGD.Other;
            }

            if (!Utilities.IsValidDocFormatFile(di.NewFilenameIncludingPath))
            {
                return (int)FileTypeInGD.Other;
            }

            // Extension with its leading period trimmed, so "a\b\notes.DOC" yields "DOC" for the
            // comparisons below.
            string dNANewFilenameIncludingPathCleaned = StringUtilities.GetFileName(StringUtilities.GetExtension(di.NewFilenameIncludingPath));
            string RightStringWithoutDot = dNANewFilenameIncludingPathCleaned.TrimStart('.');

            // Limits are strict: a document exactly MaxGDocSize bytes fails the first test and
            // becomes GFile if under MaxGFileSize; past both, the loop goes on and the later rules
            // decide.
            foreach (string x in Settings.GDocsDocExt)
            {
                if (StringUtilities.StrComp(x, RightStringWithoutDot))
                {
                    if (di.FileSize < Settings.MaxGDocSize)
                    {
                        return (int)FileTypeInGD.GoogleDocComplete;
                    }
                    else if (di.FileSize < Settings.MaxGFileSize)
                    {
                        return (int)FileTypeInGD.GFile;
                    }
                }
            }

            // Same two-tier rule as documents, with MaxGXlsSize as the first limit.
            foreach (string x in Settings.GDocsSpreadExt)
            {
                if (StringUtilities.StrComp(x, RightStringWithoutDot))
                {
                    if (di.FileSize < Settings.MaxGXlsSize)
                    {
                        return (int)FileTypeInGD.GoogleDocComplete;
                    }
                    else if (di.FileSize < Settings.MaxGFileSize)
                    {
                        return (int)FileTypeInGD.GFile;
                    }
                }
            }

            // Same two-tier rule, with MaxGPptSize as the first limit.
            foreach (string x in Settings.GDocsPresExt)
            {
                if (StringUtilities.StrComp(x, RightStringWithoutDot))
                {
                    if (di.FileSize < Settings.MaxGPptSize)
                    {
                        return (int)FileTypeInGD.GoogleDocComplete;
                    }
                    else if (di.FileSize < Settings.MaxGFileSize)
                    {
                        return (int)FileTypeInGD.GFile;
                    }
                }
            }

            // PDFs under MaxGPdfSize get their own PDF category rather than GoogleDocComplete.
            if (StringUtilities.StrComp(RightStringWithoutDot, "pdf"))
            {
                if (di.FileSize < Settings.MaxGPdfSize)
                {
                    return (int)FileTypeInGD.GoogleDocPDF;
                }
                else if (di.FileSize < Settings.MaxGFileSize)
                {
                    return (int)FileTypeInGD.GFile;
                }
            }

            // Strictly greater, so a file of exactly MaxGFileSize bytes falls through to Other.
            if (di.FileSize > Settings.MaxGFileSize)
            {
                return (int)FileTypeInGD.TooLargeOther;
            }

            return (int)FileTypeInGD.Other;


        }


        public void DeserializeFilelist()
        {
            // Rebuilds the working list from DFISerialized, so it belongs after the object has
            // been read back from XML.
            this.DocFileInfo.Clear();
            foreach (CDF cdf in this.DFISerialized)
            {
                DocFileInfo dfi = new DocFileInfo();
                // ResId goes into ResourceId, while SerializeFilelist reads it from
                // Resource.StringizeValue.
                dfi.ResourceId = cdf.ResId;
                dfi.NewFilenameIncludingPath = cdf.PF;
                dfi.DocumentDateUtc = cdf.FT;
                dfi.FileSize = cdf.FS;
                dfi.RCIONFile = cdf.SS;
                dfi.ItemType = cdf.CT;
                this.DocFileInfo.AddIfNotPresent(dfi);
            }
        }


        public void SerializeFilelist()
        {
            // Cleared first so repeated calls do not append duplicates.
            DFISerialized.Clear();
            foreach (DocFileInfo dfi in DocFileInfo)
            {
               CDF cdf = new CDF();
               cdf.PF = dfi.NewFilenameIncludingPath;
               cdf.FT = dfi.DocumentDateUtc;
               cdf.FS = dfi.FileSize;
               cdf.SS = dfi.RCIONFile;
               cdf.CT = dfi.ItemType;
               // Entries with no Resource are written with a null ResId.
               if (dfi.Resource != null)
               {
                   cdf.ResId = dfi.Resource.StringizeValue();
               }
               else
               {
                   cdf.ResId = null;
                   
               }
               DFISerialized.Add(cdf);
            }
        }






        #endregion
        #region Properties
        public string SearchPath
        {
            set
            {
                _Path = value;
                // Adds a separator when the last character is not one, so "C:\Docs" becomes
                // "C:\Docs\"; a missing folder then throws ApplicationException.
                if (StringUtilities.StrVal(_Path, _Path.Length - 1) != Path.DirectorySeparatorChar) { _Path = _Path + Path.DirectorySeparatorChar; }
                if (!DirectoryUtilities.DirectoryExists(_Path))
                {
                    throw new ApplicationException("No such directory : " + _Path);
                }
            }
        }

        public string SearchPattern
        {
            // Passed to the GlobalUtilities helpers that list subfolders and files.
            set { _Pattern = value; }
        }

        public int SearchLevel
        {
            set { _Recursion = value; }
        }

        public AppSettingsC FLSettings
        {
            // Replaces the settings loaded at construction, affecting later scans and
            // classification.
            set { Settings = value; }
        }

        private void PathTooLongErrorHandler(Exception e, string dir, string Filename)
        {
            // Once IgnorePathTooLongFiles is set, later long paths are skipped silently. Otherwise
            // the dialog runs: Ignore sets the flag for the rest of the run, while Abort and Retry
            // throw and end the scan.
            if (!Settings.IgnorePathTooLongFiles)
            {
                bool b = PathTooLongErrorThrower(dir, Filename); //show error msgbox for PathTooLong       
                if (!b)
                {
                    throw new ApplicationException(e.GetExceptionMessage() + " File: " + Filename + ".");
                }
                Settings.IgnorePathTooLongFiles = true;
            }
        }

        internal bool PathTooLongErrorThrower(string dir, string Filename)
        {
            // Returns true only for Ignore; Abort, Retry and any other result give false.
            DialogResult DialogResult = MessageBox.Show("Path or filename is too long to sync reliably to Google Docs." + "\r\n" +
                                                     "This file or path has exceeded the Windows name length limit of 269 characters:" + "\n" + "\r"
                                                     + dir + "\\" + Filename + "\n" + "\r" +
                                                     "You can either Ignore this error and never sync long files, or Abort syncing and shorten the filename." + "\n" + "\r" +
                                                     "Do you want to continue syncing and ignore these files?", "Pelmetro: Ignore files that have very long names?", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Stop);
            if (DialogResult == DialogResult.Abort)
            {
                return false;
            }
            if (DialogResult == DialogResult.Ignore)
            {
                return true;                
               
            }
            if (DialogResult == DialogResult.Retry)
            {
               return false;
            }
            return false;
        }
   
        
        #endregion
    }

    /// <summary>
    /// Flat serializable record mirroring the DocFileInfo fields that SerializeFilelist and
    /// DeserializeFilelist copy.
    /// </summary>
    [Serializable]
    public class CDF
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances.
        /// </summary>
        public CDF()
        {

        }

        public string PF { get; set; } //NewFilenameIncludingPath

        public DateTime FT { get; set; } //DocumentDateUtc

        public long FS { get; set; } //FileSize

        /// <summary>
        /// Scanned entries carry "unique" here.
        /// </summary>
        public string SS { get; set; } //RCIONFile 

        /// <summary>
        /// Category from GetFileTypeForConversion, or 0 for a folder.
        /// </summary>
        public int CT { get; set; } //ItemType 
  
        public string ResId { get; set; } //Resourceid
                    
    }

}
