using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.Documents;
using Google.Documents;

namespace LocalFileListGen
{
    /// <summary>
    /// One entry per document in a sync comparison; Clone is shallow, which is enough because every
    /// field is a value type or an immutable string.
    /// </summary>
    public class CDocFileInfo : ICloneable
    {
        public string PathFile; // LocalFile
        public DateTime FileTime; // LocalFile
        public long FileSize; // LocalFile
        /// <summary>
        /// Set when a local file is paired with an online document.
        /// </summary>
        public string LocalMatchPathFile; // LocalFile

        public string SyncStatus; // in the tag
        public int ConvertType; // in the tag
        public bool fastAlreadyDone; // in the tag
        public string fastLowerPF; // in the tag
        public string fastStrippedOfExt; // in the tag
        /// <summary>
        /// The hash fields keep int hashes of the strings beside them so comparisons can test the
        /// int first.
        /// </summary>
        public int fastStrippedOfExtHash; // in the tag
        public string fastResID; // in the tag
        public int fastResIDHash; // in the tag
        public bool IgnoreAsHashMatch; // in the tag
        public bool HashMatch; // in the tag
        public int HashedMD5; // in the tag
        public string MD5Checksum; // in the tag
        public Document.DocumentType fastDocType; // in the tag
        public bool ReadOnly; // own tag
        public bool IOwnDoc; // own tag
        public string Author; // own tag
        public DateTime UpdatedTime; // own tag
        public string DownloadUri; // own tag
        public string AlternateUri; // own tag
        public bool FolderDupe; // own tag
        public string DocRemoved; // own tag
        public string ChangeStamp; // own tag
        public bool InTrash; // own tag

        public CDocFileInfo()
        {

        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public object Clone()
        {
            return (CDocFileInfo)this.MemberwiseClone();
        }


    }

    /// <summary>
    /// Status window progress stages handed to SetCurrentFileName.
    /// </summary>
    public enum sdStats { scUpload = 3, scDiLoad = 4 }

    public class GDirectDoc
    {
        public string DocID;
        public string DocURL;

        public GDirectDoc()
        {
            
        }
    }


    public class PathFileComparer : System.Collections.Generic.IComparer<LocalFileListGen.CDocFileInfo>
    {  
        public int Compare(LocalFileListGen.CDocFileInfo t1, LocalFileListGen.CDocFileInfo t2)
        {
            // String.Compare here uses the current culture and is case sensitive, so the sort
            // order can differ between machines.
            return String.Compare(t1.PathFile, t2.PathFile);
        }
    }
    public class FileTimeComparer : System.Collections.Generic.IComparer<LocalFileListGen.CDocFileInfo>
    {
 
        public int Compare(LocalFileListGen.CDocFileInfo t1, LocalFileListGen.CDocFileInfo t2)
        {
            // Sorts oldest local file time first.
            return DateTime.Compare(t1.FileTime, t2.FileTime);
        }
    }
}
