/*
 * Describes one synced document as a mutable record of local file facts, cloud identity and sync
 * flags, and supplies two comparers that order such records by path or by last write time.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DriveSync
{
    public class DocFileEntry : ICloneable
    {
        public string Path;
        public DateTime LastWriteTime;
        public long Size;
        public string DisplayName;

        public string SyncStatus;
        public int ConversionType;
        public bool IsMarked;
        public string Note;
        public string Owner;

        public string ResourceId;
        public int Revision;
        public int Order;
        public bool IsConverted;
        public bool IsPending;

        public int HashedMd5;
        public string Md5;

        public Google.Documents.Document.DocumentType DocumentType;
        public bool IsReadOnly;
        public bool OwnedByUser;
        public string Url;
        public DateTime UploadTime;
        public string Etag;
        public string Description;
        public bool IsShared;
        public string Comment;
        public string Label;
        public bool IsLocked;

        #region ICloneable Members

        /// <summary>
        /// Reachable only through an ICloneable reference; returns the same shallow copy as
        /// CloneEntry.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.CloneEntry();
        }

        /// <summary>
        /// MemberwiseClone copies each field; all are strings, numbers, bools, dates or an enum, so
        /// the copy shares nothing mutable.
        /// </summary>
        public object CloneEntry()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }

    public class PathComparer : IComparer<DocFileEntry>
    {
        public int Compare(DocFileEntry t1, DocFileEntry t2)
        {
            // Culture-sensitive, case-sensitive order; a null Path sorts first, but a null entry
            // throws.
            return string.Compare(t1.Path, t2.Path);
        }
    }

    public class LastWriteTimeComparer : IComparer<DocFileEntry>
    {
        public int Compare(DocFileEntry t1, DocFileEntry t2)
        {
            // Compares ticks only; DateTime Kind is not taken into account.
            return DateTime.Compare(t1.LastWriteTime, t2.LastWriteTime);
        }
    }
}
