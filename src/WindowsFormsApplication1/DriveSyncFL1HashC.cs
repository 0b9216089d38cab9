/*
 * Caches an MD5 checksum for each file path, so a file is re-read only when its time changes.
 * GetOrCreateEntry finds an entry by lowercased path, returns it if the stored time still matches,
 * and otherwise rebuilds it through Calc_H. Calc_H reads the bytes and computes the checksum
 * through MainForm.ChangeDetector. RemoveMissingFiles drops entries whose files are gone. MainForm
 * must be set through the internal constructor or SetMainForm before any lookup, because every
 * path uses it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace WindowsFormsApplication1
{
    [Serializable]
    public class FL1HashC
    {
        DriveSync.MainForm MainForm;
        /// <summary>
        /// Counts calls to Calc_H in this session and is not serialized.
        /// </summary>
        [NonSerialized]
        internal int HashCalcCount;
        public List<F1HashEntry> F1HashDB = new List<F1HashEntry>();
        /// <summary>
        /// Starts true and is set again on every recompute or removal; it is not serialized.
        /// </summary>
        [NonSerialized]
        internal bool IsDirty = true;

        public FL1HashC()
        {
        }

        internal FL1HashC(DriveSync.MainForm Par)
        {
            MainForm = Par;
        }
        internal void SetMainForm(DriveSync.MainForm Par)
        {
            MainForm = Par;
        }
        internal F1HashEntry GetOrCreateEntry(string PathFileName)
        {
            int oldCount = F1HashDB.Count;
            F1HashEntry LocF1HEnt = new F1HashEntry();

            try
            {
                // A directory gets no entry, and the caller receives null.
                if (Alphaleonis.Win32.Filesystem.Directory.Exists(PathFileName))
                    return null;
                string LowerPath = PathFileName.ToLower();
                // The int hash is compared first as a cheap filter, and the full lowercased string
                // is compared only on a match.
                int LocHash = LowerPath.GetHashCode();
                DateTime LocFileTime = MainForm.GetUpdatedFileTime(PathFileName);
                for (int i = 0; i < oldCount; i++)
                {
                    if (LocHash == F1HashDB[i].HashedPathFile &&
                        LowerPath == F1HashDB[i].PathFileNameLC)
                        if (F1HashDB[i].FileTime == LocFileTime)
                        {
                            return F1HashDB[i];
                        }
                        else
                        {
                            // The file time changed, so the entry is replaced in place and keeps
                            // its position in the list.
                            F1HashDB[i] = Calc_H(PathFileName);
                            return F1HashDB[i];
                        }

                }
                LocF1HEnt = Calc_H(PathFileName);
                F1HashDB.Add(LocF1HEnt);

            }
            catch (System.IO.IOException ex)
            {
                // I/O and access failures are logged, and the method returns null; the plain
                // Exception thrown by Calc_H is not caught here.
                MainForm.WriteLineWT("0: Silent error message: " + ex.Message + " getting file hash of " + PathFileName + " File probably in use by another program");
                LocF1HEnt = null;
            }
            catch (System.UnauthorizedAccessException ex)
            {
                MainForm.WriteLineWT("0: Silent error message: " + ex.Message + " getting file hash of " + PathFileName + " File probably in use by another program");
                LocF1HEnt = null;
            }
            return LocF1HEnt;
        }

        private F1HashEntry Calc_H(string PathFileName)
        {
            IsDirty = true;
            F1HashEntry LocalEntry = new F1HashEntry();
            HashCalcCount++;
            byte[] buffer = MainForm.ChangeDetector.AshxReadAllBytes(PathFileName);
            if (buffer == null)
            {
                // This exception propagates out of GetOrCreateEntry, unlike I/O errors.
                throw new Exception("Calc F1 hash error");
            }
            LocalEntry.FileTime = MainForm.GetUpdatedFileTime(PathFileName);
            LocalEntry.PathFileNameLC = PathFileName.ToLower();
            LocalEntry.HashedPathFile = (LocalEntry.PathFileNameLC).GetHashCode();
            LocalEntry.FullMD5 = MainForm.ChangeDetector.GetMD5CheckSumS(buffer);
            LocalEntry.HashedMD5 = LocalEntry.FullMD5.GetHashCode();

            return LocalEntry;
        }
        internal void LogEntries()
        {
            foreach (F1HashEntry OneE in F1HashDB)
                MainForm.WriteLineWT("F1H: " + OneE.HashedMD5 + " " + OneE.PathFileNameLC);
        }
        internal int RemoveMissingFiles(int limit)
        {
            List<F1HashEntry> LocalEntry = new List<F1HashEntry>();
            int SpoofCnt = 0;
            for (int i = 0; i < F1HashDB.Count; i++)
            {
                // The lowercased path is used, which matches on a case-insensitive Windows file
                // system.
                if (!System.IO.File.Exists(F1HashDB[i].PathFileNameLC))
                {
                    LocalEntry.Add(F1HashDB[i]);
                    SpoofCnt++;
                }
                // A limit of 0 means no limit. Otherwise the scan stops only after the count
                // exceeds limit; with limit 5 it stops at the sixth missing file, so six entries
                // are removed.
                if (SpoofCnt > limit & limit != 0)
                    break;
            }
            // Removal happens after the scan because removing inside the indexed loop would skip
            // entries.
            for (int i = 0; i < LocalEntry.Count; i++)
            {
                IsDirty = true;

                bool tmp = F1HashDB.Remove(LocalEntry[i]);
            }
            return SpoofCnt;
        }
    }
    [Serializable]
    public class F1HashEntry
    {
        public int HashedMD5;
        public int HashedPathFile;
        public string FullMD5;
        public string PathFileNameLC;
        public DateTime FileTime;
    }
}
