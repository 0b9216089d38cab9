/*
 * Carries the XML-saved form of one scanned file record as public get/set properties; FileList
 * fills these from its in-memory entries before saving and copies them back after loading.
 */
using System;
using System.Runtime;
using Google.Documents;
using Google.GData.Documents;
using Google.GData.Client;
using Google.GData.Extensions;
using System.Windows.Forms;

using System.Xml.Serialization;
using Alphaleonis.Win32.Filesystem;

using AppSettings;

using System.Security.Cryptography;

namespace LocalFileListGen
{
    /// <summary>
    /// Flat form of CDocFileInfo for XML. Only the fields below survive a save.
    /// </summary>
    [Serializable()]
    public class SerializedDocFile
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create objects while
        /// reading.
        /// </summary>
        public SerializedDocFile() // do not remove this
        {
        }
        public string FilePath { get; set; }
        public DateTime FileTime { get; set; }
        public DateTime UploadTime { get; set; }

        public long FileSize { get; set; }
        public string SyncStatus { get; set; }
        public int ConversionType { get; set; }
        public bool IsReadOnly { get; set; }
        public string ResId { get; set; }

        public int HashedMD5 { get; set; }
        public string strMD5 { get; set; }

        public bool OwnedByUser { get; set; }
        /// <summary>
        /// Kept as int; FileList casts it to and from the Google.Documents DocumentType enum.
        /// </summary>
        public int DocumentType { get; set; }
    }
}
