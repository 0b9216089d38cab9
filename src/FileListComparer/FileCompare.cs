/*
 * Matches a local file list against an online list, or against an online list plus a backup list,
 * and writes a sync status on each matched pair. It also removes entries with duplicate names from
 * the online list. The compare passes walk FL1 in an outer loop and FL2 in an inner loop. They
 * pre-filter candidates by a hash of the name with all extensions removed, then let
 * ComparePathFiles make the real decision and RoughlyEquals grade the time difference. Results are
 * written back into the shared file-info objects (SyncStatus, fastResID, fastDocType,
 * LocalMatchPathFile). The stripped-name fields must already be filled by FillInFastStripExt, and
 * any pass ends with an exception when the form's pause flag is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using LocalFileListGen;
using Google.Documents;
using System.Windows.Forms;
using WindowsFormsApplication1;
namespace FileListComparer
{
[Obfuscation(ApplyToMembers = true, Feature = "controlflow;encryptstrings")]
class FileCompare
{
        /// <summary>
        /// Source of the pause flag, timing marks, log output, extension-to-type lookup and the
        /// Google document calls used below.
        /// </summary>
        Form1 MainForm;
        /// <summary>
        /// Cached when the object is built and read for SameTimeWindow and DupeCheckTypes; it only
        /// changes when RenewSettings is called.
        /// </summary>
        AppSettings.AppSettingsC Settings;
        /// <summary>
        /// Reset to 0 at the start of each compare pass and raised once for every matched pair
        /// whose FL2 file time is later than ExpireDate.
        /// </summary>
        internal int FilesLaterThanLicence = 0;
        DateTime ExpireDate = new DateTime(2012, 4, 30);
        internal FileCompare(Form1 MainForm)
        {
            // The settings object is taken from the form, so both start out sharing the same
            // instance.
            this.MainForm = MainForm; this.Settings = MainForm.Settings;
        }
        internal void RenewSettings()
        {
            // Swaps the cached settings for the current singleton so that later passes read the
            // newer values.
            this.Settings = AppSettings.AppSettingsC.Instance;
        }
        internal void CompareDocFileList(FileList FL1, FileList FL2)
        {
            // Two-way pass in which FL1 is the local side and FL2 the online side; each matched
            // pair gets "same t", "older+1"/"newer+1" or "newer-1"/"older-1", and unmatched
            // entries stay "unique".
            MainForm.Marktime("CompareDocFileList start");
            FilesLaterThanLicence = 0;
            CDocFileInfo tfl1, tfl2;
            // Every non-ignored entry starts as "unique"; the match test below uses that value to
            // tell whether an FL2 entry has already been claimed.
            ClearSyncStatus(FL1); ClearSyncStatus(FL2);

            bool FoundMatch = false; bool tdeselect = false; bool AllMatched = false; bool NoMoreChecks = false; bool previously = false; bool FoundUseless = false; bool UselessPrevious = false;
            int ttt1 = 0; int totalNonFolder2Files;
            // The inner loop bound counts every FL2 entry, including the ignored ones that are
            // skipped at its top.
            totalNonFolder2Files = FL2.DocFileInfo.Count;
            int aa1, aa2;
            aa2 = FL1.DocFileInfo.Count;
            for (aa1 = 0; aa1 < aa2; aa1++)
            {
                // The pause check runs once per FL1 entry, and the exception propagates to the
                // caller.
                if (MainForm.GeneralPauseAbort) { throw new System.Exception("User Pause"); }
                if (FL1.DocFileInfo[aa1].IgnoreAsHashMatch) { FL1.DocFileInfo[aa1].SyncStatus = "md52"; continue; }
                tfl1 = FL1.DocFileInfo[aa1];
                // AllMatched becomes true when this FL1 entry shares its hash with the next entry
                // or with the previous one (tdeselect carried over), or when it is the last entry.
                // In that case an FL2 entry that is no longer "unique" can still be matched again,
                // so a group of same-named local files can all find their partner.
                if (aa1 < aa2 - 1)
                {
                    previously = tdeselect;
                    tdeselect = FL1.DocFileInfo[aa1 + 1].fastStrippedOfExtHash == FL1.DocFileInfo[aa1].fastStrippedOfExtHash;
                    AllMatched = tdeselect | previously;
                }
                else
                { AllMatched = true; }
                // FoundUseless restarts for each FL1 entry, so the neighbour check in FL2 does not
                // carry over from the previous outer iteration.
                FoundUseless = false; ttt1 = 0;
                for (; ttt1 < totalNonFolder2Files; ttt1++)
                {
                    if (FL2.DocFileInfo[ttt1].IgnoreAsHashMatch) { FL2.DocFileInfo[ttt1].SyncStatus = "md52"; continue; }
                    tfl2 = FL2.DocFileInfo[ttt1];
                    // NoMoreChecks works the same way for FL2: it is true when this FL2 entry
                    // shares its hash with a neighbour, or is the last entry. While it is true,
                    // the inner loop does not stop after a match.
                    if (ttt1 < totalNonFolder2Files - 1)
                    {
                        UselessPrevious = FoundUseless;
                        FoundUseless = FL2.DocFileInfo[ttt1 + 1].fastStrippedOfExtHash == FL2.DocFileInfo[ttt1].fastStrippedOfExtHash;
                        NoMoreChecks = FoundUseless | UselessPrevious;
                    }
                    else
                    { NoMoreChecks = true; }
                                 
                    // Equal hashes only make a pair a candidate; ComparePathFiles then does the
                    // exact name comparison. FoundMatch is not reset per candidate, so a true
                    // result also lets the next candidate through even if it is already claimed.
                    if (tfl2.fastStrippedOfExtHash == tfl1.fastStrippedOfExtHash && (tfl2.SyncStatus == "unique" | FoundMatch | NoMoreChecks | AllMatched))
                    {
                        Document.DocumentType tgtype = tfl2.fastDocType;
                        FoundMatch = ComparePathFiles(tfl1.fastLowerPF, tfl2.fastLowerPF, tfl1.ConvertType, tgtype, tfl1.fastStrippedOfExt, tfl2.fastStrippedOfExt);
                        if (FoundMatch)
                        {
                            // The online entry records which local file it pairs with. The local
                            // entry takes the online resource id and type, but only when the
                            // online side has an id.
                            tfl2.LocalMatchPathFile = tfl1.PathFile;
                            if (tfl2.fastResID != null)
                            {
                                tfl1.fastResID = tfl2.fastResID;
                                tfl1.fastDocType = tfl2.fastDocType;
                            }
                            if (tfl2.FileTime > ExpireDate)
                            {
                                FilesLaterThanLicence++;
                            }
                            // Example: with a window of 2 and the FL2 time 5 seconds after the FL1
                            // time, the result is 1, so FL1 becomes "older+1" and FL2 "newer+1"; a
                            // 1-second gap gives 0 and "same t".
                            int t3 = RoughlyEquals(tfl1.FileTime, tfl2.FileTime,Settings.SameTimeWindow);
                            if (t3 == 0)
                            {
                                tfl1.SyncStatus = "same t"; tfl2.SyncStatus = "same t";
                            } 
                            else if (t3 == 1)
                            {
                                tfl1.SyncStatus = "older+1"; tfl2.SyncStatus = "newer+1";
                            }
                            else if (t3 == -1)
                            {
                                tfl1.SyncStatus = "newer-1"; tfl2.SyncStatus = "older-1";
                            }

                            // After a match the scan of FL2 ends, unless the FL2 entry belongs to
                            // a run of equal hashes that may hold further partners.
                            if (NoMoreChecks == false) { break; }
                        }
                    }
                }
            }

            MainForm.Marktime("CompareDocFileList end");
        }
    
        internal void CompareThreeDocFileList(FileList FL1, FileList FL2, FileList FL3)
        {
            // Three-way pass in which FL3 is a backup snapshot; it refines the status of pairs
            // whose times differ. The two-way statuses get an F or C suffix here. FL3 statuses are
            // neither cleared nor written.
            MainForm.Marktime("Compare-3-DocFileList start");
            FilesLaterThanLicence = 0;
            CDocFileInfo tfl1, tfl2;
            ClearSyncStatus(FL1); ClearSyncStatus(FL2);

            bool FoundMatch = false; bool tdeselect = false; bool AllMatched = false; bool NoMoreChecks = false; bool previously = false; bool FoundUseless = false; bool UselessPrevious = false;
            int ttt1 = 0; int totalNonFolder2Files;
            totalNonFolder2Files = FL2.DocFileInfo.Count;
            int aa1, aa2;
            aa2 = FL1.DocFileInfo.Count;
            for (aa1 = 0; aa1 < aa2; aa1++)
            {
                if (MainForm.GeneralPauseAbort) { throw new System.Exception("User Pause"); }
                if (FL1.DocFileInfo[aa1].IgnoreAsHashMatch) { FL1.DocFileInfo[aa1].SyncStatus = "md52"; continue; }
                tfl1 = FL1.DocFileInfo[aa1];
                if (aa1 < aa2 - 1)
                {
                    previously = tdeselect;
                    tdeselect = FL1.DocFileInfo[aa1 + 1].fastStrippedOfExtHash == FL1.DocFileInfo[aa1].fastStrippedOfExtHash;
                    AllMatched = tdeselect | previously;
                }
                else
                { AllMatched = true; }
                
                FoundUseless = false; ttt1 = 0;
                for (; ttt1 < totalNonFolder2Files; ttt1++)
                {
                    if (FL2.DocFileInfo[ttt1].IgnoreAsHashMatch) { FL2.DocFileInfo[ttt1].SyncStatus = "md52"; continue; }
                    tfl2 = FL2.DocFileInfo[ttt1];
                    if (ttt1 < totalNonFolder2Files - 1)
                    {
                        UselessPrevious = FoundUseless;
                        FoundUseless = FL2.DocFileInfo[ttt1 + 1].fastStrippedOfExtHash == FL2.DocFileInfo[ttt1].fastStrippedOfExtHash;
                        NoMoreChecks = FoundUseless | UselessPrevious;
                    }
                    else
                    { NoMoreChecks = true; }
                    if (tfl2.fastStrippedOfExtHash == tfl1.fastStrippedOfExtHash)
                    {
                        bool FoundMatchPrev = false;
                        bool FoundMatch2 = false;
                        // Same admission rule as the two-way pass: an unclaimed FL2 entry, a
                        // previous successful match, or a neighbour run on either side.
                        if (tfl2.SyncStatus == "unique" | FoundMatch | NoMoreChecks | AllMatched)
                        {
                            Document.DocumentType tgtype = tfl2.fastDocType;
                            FoundMatch = ComparePathFiles(tfl1.fastLowerPF, tfl2.fastLowerPF, tfl1.ConvertType, tgtype, tfl1.fastStrippedOfExt, tfl2.fastStrippedOfExt);
                            if (FoundMatch)
                            {
                                tfl2.LocalMatchPathFile = tfl1.PathFile;
                                if (tfl2.fastResID != null)
                                {
                                    tfl1.fastResID = tfl2.fastResID;
                                    tfl1.fastDocType = tfl2.fastDocType;
                                }
                                if (tfl2.FileTime > ExpireDate)
                                {
                                    FilesLaterThanLicence++;
                                }
                                int t3 = RoughlyEquals(tfl1.FileTime, tfl2.FileTime, Settings.SameTimeWindow);
                                if (t3 == 0)
                                {
                                    tfl1.SyncStatus = "same t"; tfl2.SyncStatus = "same t";
                                }
                                else if (t3 == 1)
                                {
                                    tfl1.SyncStatus = "older+1F"; tfl2.SyncStatus = "newer+1F";
                                }
                                else if (t3 == -1)
                                {
                                    tfl1.SyncStatus = "newer-1C"; tfl2.SyncStatus = "older-1C";
                                }
                                // The backup is only consulted when local and online times differ;
                                // pairs with the same time keep "same t".
                                if (t3 != 0)
                                {
                                    foreach (var tfl3 in FL3.DocFileInfo)
                                    {
                                        // A backup entry is paired with the online entry by exact
                                        // lowercase path. If more than one backup entry matches,
                                        // the last match processed decides the status.
                                        if (tfl3.fastLowerPF == tfl2.fastLowerPF)
                                        {
                                            // tfl1 is Local
                                            // tfl2 is Online
                                            // tfl3 is backup
                                            int co32 = RoughlyEquals(tfl2.FileTime, tfl3.FileTime, 2);
                                            // co32 compares online with backup using a fixed
                                            // 2-second window, and co31 compares local with backup
                                            // using the configured window; -1 means the backup is
                                            // older than that side.
                                            int co31 = RoughlyEquals(tfl1.FileTime, tfl3.FileTime, Settings.SameTimeWindow);
                                            if (t3 == -1 && co32 == -1)
                                            {
                                                // Local is newer than online, and online has also
                                                // changed since the backup, so both sides changed
                                                // and the local copy is the newer one.
                                                tfl1.SyncStatus = "merge-newestA"; tfl2.SyncStatus = "merge-olderA";
                                            }
                                            else if (t3 == 1 && co31 == -1)
                                            {
                                                // Example: backup at 10:00, local at 10:03, online
                                                // at 10:05. Then t3 is 1 and co31 is -1, so both
                                                // sides changed since the backup and online is the
                                                // newer one.
                                                tfl1.SyncStatus = "merge-olderB"; tfl2.SyncStatus = "merge-newestB";

                                            }
                                            else if (co32 == -1 && co31 != -1)
                                            {
                                                // Only online changed since the backup and local did
                                                // not move past it, so online is taken as newest.
                                                tfl1.SyncStatus = "older-D"; tfl2.SyncStatus = "newest-D";
                                            }
                                            FoundMatch2 = true;
                                        }
                                        else
                                        {
                                            FoundMatch2 = false;
                                        }
                                    }
                                }
                            }

                        }
                        // Decides whether to leave the FL2 scan after a backup comparison, using
                        // the previous iteration's backup-match flag and the neighbour flags.
                        if (FoundMatchPrev && !FoundMatch2 && !NoMoreChecks && !AllMatched)
                        {
                            break;
                        }
                        else
                        {
                            if (FoundMatch2)
                            {
                                FoundMatch2 = false; FoundMatchPrev = true;
                            }
                            else
                            { FoundMatchPrev = false; }
                        }
                    }
                }
            }

            MainForm.Marktime("Compare-3-DocFileList end");
        }

        /// <summary>
        /// pf1 and pf2 are full lowercase paths, pf1e and pf2e are the same paths with the last
        /// extension removed, Convert is the local conversion setting, and GDocType is the online
        /// document type.
        /// </summary>
        bool ComparePathFiles(string pf1, string pf2, int Convert, Document.DocumentType GDocType, string pf1e, string pf2e)
        {
            // pf2 is unique and is what we are testing for.
            // Returns true if match is made
            string ex1 = ""; string ex2 = ""; 
            bool haex = false;
            // An identical full path is an immediate match; with no conversion or an unknown
            // online type, nothing else can match.
            bool equality = pf1 == pf2;
            if (equality) { return equality; }
            // if no conversion then there shouldn't be a match
            if (Convert == 0) { return equality; }
            // if no type then match can't meaningfully occur
            if (GDocType == Document.DocumentType.Unknown) { return equality; }

            //didn't find a match in internal names.
            //try with stripped of ext
            if (GDocType == Document.DocumentType.PDF)
            { 
            // pdf type files were uploaded as no conversion and so can only be pdf format when sent back and should have .pdf suffix
                if (pf1e == pf2e)
                {
                    // For a PDF online document the stripped names must agree, and the local file
                    // must either have no extension or a .pdf extension.
                    if (!Path.HasExtension(pf1))
                    {
                        return true;
                    }                   
                    if (Path.GetExtension(pf1).ToLower() == ".pdf")
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Local and online extensions are compared in lowercase, and h2 records whether
                // the online path has an extension.
                ex1 = Path.GetExtension(pf1).ToLower();
                ex2 = Path.GetExtension(pf2).ToLower();
                bool h2 = Path.HasExtension(pf2);

                // An online .docx or .xlsx name is reduced to its stripped form before the name
                // comparisons below.
                if (ex2 == ".docx" | ex2 == ".xlsx")
                {
                    pf2 = pf2e;
                    h2 = Path.HasExtension(pf2);
                }

                // A local .docx against an online .doc is compared under the .doc name. Example:
                // "x\r.docx" against "x\r.doc" becomes "x\r.doc" on both sides, and the h2 branch
                // below returns true.
                if (ex1 == ".docx" & ex2 == ".doc")
                {
                    pf1 = pf1e + ".doc";
                }
                if (ex1 == ".xlsx" & ex2 == ".xls")
                {
                    pf1 = pf1e + ".xls";
                }

                // This branch applies when the local stripped name still has an extension (as in
                // "a.b.txt" → "a.b") and the online name has one. It then matches when the online
                // name equals the local stripped name and the online type is the type of the local
                // extension.
                haex = Path.HasExtension(pf1e) & h2;
                if (haex)
                {
                    if (pf1e == pf2 && GDocType == MainForm.GetGDocType(ex1))
                    {
                        return true; // pdf hack.. We can't return the pdf type 
                    }
                }
                // An online name that still has an extension is matched only by the full name.
                if (h2 | GDocType == Document.DocumentType.Unknown)
                {
                    return (pf1 == pf2);
                }
                // if the stipped of ext name of global is same as decending pf1
                // or stipped of ext name of local is same as decending pf2
                if (pf1e == pf2)
                {
                    // An online name without an extension matches a local file of the same stem if
                    // GetGDocType of the local extension equals the online type. The exception is
                    // a local .xlsx against a Spreadsheet, which is refused here.
                    if (ex1 == ".xlsx" && GDocType == Document.DocumentType.Spreadsheet) { return false; } 
                    if (GDocType == MainForm.GetGDocType(ex1))
                    {
                        return true;
                    }
                }
            }

            // note xlsx has rules to make sure that there is a counter match prior to being flagged
            // or false to indicate no match
            return false;
        }

        /// <summary>
        /// Returns the lowercase directory, a backslash, then the file name with only its last
        /// extension removed. Example: "C:\Docs\a.b.txt" → "c:\docs\a.b"; "a.txt" has an empty
        /// directory, so no backslash is added and the result is "a".
        /// </summary>
        string StripExt(string pf)
        {
            string s = Path.GetDirectoryName(pf);
            if (s.Length > 0)
            {
                s += "\\";
            }
            s += Path.GetFileNameWithoutExtension(pf);
            return s.ToLower();
        }
        
        string StripAllExt(string pf)
        {
            string s = Path.GetDirectoryName(pf);
            if (s.Length > 0)
            {
                s += "\\";
            }
            string w = Path.GetFileNameWithoutExtension(pf);
            // Removes extensions until no dot is left in the name. Example: "C:\Docs\a.b.txt" →
            // "c:\docs\a".
            while (w.Contains("."))
            {
                w = Path.GetFileNameWithoutExtension(w);
            }

            s += w;
            return s.ToLower();
        }
        
        /// <summary>
        /// Finds online entries whose names collide, either exactly or after type-based renaming.
        /// Of each colliding pair of the same type, the one not newer gets "_dupe" appended to its
        /// path. It is added to MainForm.DupeList, optionally deleted on Google, and removed from
        /// FL2.
        /// </summary>
        internal void FindDupeNames(FileList FL2, bool RerunDocx)
        {
            MainForm.Marktime("FindDupeNames start");
            Document.DocumentType PDFG = Document.DocumentType.Unknown;
            MainForm.DupeList.Clear();
            // All done flags are reset first. PreCheckDuplicates then marks entries with no
            // like-named neighbour as done, so both loops skip them.
            SetAlreadyDone(FL2);
            PreCheckDuplicates(FL2);
            foreach (var tf2 in FL2.DocFileInfo)
            {
                if (MainForm.GeneralPauseAbort) { throw new System.Exception("User Pause"); }
                if (tf2.fastAlreadyDone) { continue; }
                string x = ""; bool StripAll = false;
                string tf2Ext = System.IO.Path.GetExtension(tf2.PathFile).ToLower();
                // When the entry has no stored type, its type is worked out from its extension.
                PDFG = tf2.fastDocType;
                if (PDFG == Document.DocumentType.Unknown)
                {
                    PDFG = MainForm.GetGDocType(tf2Ext);
                }

                // An online entry without an extension is also compared under the name it would
                // get locally: its path plus the Microsoft extension, or the OpenOffice extension
                // when that setting is on. Later .docx/.xlsx rules overwrite x.
                if (Settings.DupeCheckTypes & !System.IO.Path.HasExtension(tf2.PathFile))
                {
                    string q5 = MainForm.GDocs.GetMSExtForUniqueGFile(tf2);
                    if (Settings.UseOpenOffice)
                    {
                        q5 = MainForm.GDocs.GetOOOExtForUniqueGFile(tf2);
                    }
                    x = tf2.fastLowerPF + q5.ToLower();
                    StripAll = true;
                }

                // With RerunDocx a .docx also collides with a .doc of the same stem; without it, x
                // is the bare stem.
                if (Settings.DupeCheckTypes & tf2Ext == ".docx")
                {
                    x = StripExt(tf2.fastLowerPF);
                    if (RerunDocx)
                    { x += ".doc"; }
                    StripAll = true;
                }

                if (Settings.DupeCheckTypes & tf2Ext == ".xlsx")
                {
                    x = StripExt(tf2.fastLowerPF);
                    if (RerunDocx)
                    { x += ".xls"; }
                    StripAll = true;
                }
                foreach (var tt1 in FL2.DocFileInfo)
                {
                    // want to stop checking if already done.  It's O(N^2).
                    // Might not catch all dupes.  But won't lock up the program.
                    if (tt1.fastAlreadyDone) { continue; }
                    // Because & binds tighter than |, this matches either an identical lowercase
                    // path, or, when StripAll is set, the alternative name x.
                    if (tt1.fastLowerPF == tf2.fastLowerPF | StripAll & tt1.fastLowerPF == x)
                    {
                        Document.DocumentType PDFG1 = tt1.fastDocType;
                        // Folders with the same name are only flagged as folder duplicates on both
                        // sides; they are never renamed or removed.
                        if (PDFG == Document.DocumentType.Folder && tf2 != tt1)
                        {
                            tt1.FolderDupe = true;
                            tf2.FolderDupe = true;
                        }
                        if (PDFG1 == Document.DocumentType.Unknown)
                        {
                            PDFG1 = MainForm.GetGDocType(Path.GetExtension(tt1.PathFile).ToLower());
                        }
                        // Only colliding entries of the same type that are distinct objects count
                        // as duplicates; different types can coexist under one name.
                        if (PDFG == PDFG1 && PDFG != Document.DocumentType.Folder && tf2 != tt1)
                        {
                            // 2 file with duplicate names, but two types are the same.
                            if (PDFG == Document.DocumentType.PDF)
                            {
                                // A PDF-typed entry without a .pdf extension loses its type
                                // instead of being removed, so it no longer collides with the real
                                // PDF.
                                if (Path.GetExtension(tf2.PathFile).ToLower() != ".pdf")
                                {
                                    tf2.fastDocType = Document.DocumentType.Unknown;
                                    MainForm.UpdateLogEvent(tf2.PathFile + " is a duplicate filename, pdf type, but no pdf extension, setting type to unknown to prevent name collision.");
                                    continue;
                                }
                            }
                            MainForm.UpdateLogEvent(tf2.PathFile + " is a duplicate filename and type (" + PDFG.ToString() + ") on Google Docs.  Only newer file is synced locally");
                                        
                            // The older entry becomes the duplicate; on equal UpdatedTime it is
                            // tf2. Marking it done keeps it from being matched again.
                            if (tf2.UpdatedTime > tt1.UpdatedTime)
                            {
                                tt1.PathFile = tt1.PathFile + "_dupe";
                                MainForm.DupeList.Add(tt1); tt1.fastAlreadyDone = true;
                            }
                            else
                            {
                                tf2.PathFile = tf2.PathFile + "_dupe";
                                MainForm.DupeList.Add(tf2); tf2.fastAlreadyDone = true;
                            }

                        }
                    }
                }
            }
                
            // The deletion setting is read from MainForm.Settings rather than the cached Settings.
            // A failed Google delete is only logged, and the entry is still removed from FL2.
            foreach (var tf4 in MainForm.DupeList)
            {            
                MainForm.UpdateLogEvent("** removing  " + MainForm.DupeList.Count + " duplicates");
                if (MainForm.Settings.DeleteDuplicateGDocs)
                {
                    try
                    {
                        Google.GData.Documents.DocumentEntry tfl = new Google.GData.Documents.DocumentEntry();
                        MainForm.GDocs.WipeGDoc(tf4.PathFile, tf4.fastResID,false);
                        MainForm.UpdateLogEvent("Deleting duplicate on Google: " + tf4.PathFile);
                    }
                    catch (Exception except)
                    {
                        MainForm.UpdateLogEvent("Possible failure (" + except.Message + ") deleting duplicate on Google: " + tf4.PathFile);
                    }
                }
                FL2.DocFileInfo.Remove(tf4);
            }
            // The renamed duplicates get fastLowerPF recomputed so that it reflects the "_dupe"
            // suffix.
            foreach (var tf5 in MainForm.DupeList)
            {
                tf5.fastLowerPF = tf5.PathFile.ToLower();
            }
            MainForm.Marktime("FindDupeNames end");
        }

        /// <summary>
        /// Returns 0 when the two times are less than windowInSeconds apart, otherwise the sign of
        /// time2 minus time1: 1 if time2 is later, -1 if it is earlier.
        /// </summary>
        static int RoughlyEquals(DateTime time1, DateTime time2, int windowInSeconds)
        {
            TimeSpan diff = time2 - time1;
            // The cast truncates toward zero, so a gap of 2.9 seconds counts as 2 and falls inside
            // a window of 3.
            long timeDiff = (long)diff.TotalSeconds;
            if (Math.Abs(timeDiff) < windowInSeconds)
            {
                return 0;
            }
            return Math.Sign(timeDiff);
        }
        /// <summary>
        /// Entries flagged IgnoreAsHashMatch keep their existing status; the compare passes set
        /// them to "md52".
        /// </summary>
        void ClearSyncStatus(FileList FL)
        {
            for (int x = 0; x < FL.DocFileInfo.Count; x++)
            {
                if (FL.DocFileInfo[x].IgnoreAsHashMatch) { continue; }
                FL.DocFileInfo[x].SyncStatus = "unique";
            }
        }
        /// <summary>
        /// Fills the two cached keys used by the compare passes: the name without its last
        /// extension, and the hash of the name without all extensions.
        /// </summary>
        internal void FillInFastStripExt(FileList FL)
        {
            for (int x = 0; x < FL.DocFileInfo.Count; x++)
            {
                String a1 = StripExt(FL.DocFileInfo[x].PathFile).ToLower();
                FL.DocFileInfo[x].fastStrippedOfExt = a1;
                a1 = StripAllExt(FL.DocFileInfo[x].PathFile).ToLower();
                // An int string hash can collide, so equal hashes only select candidates;
                // ComparePathFiles still compares the real names.
                FL.DocFileInfo[x].fastStrippedOfExtHash = a1.GetHashCode();
            }
        }
        /// <summary>
        /// Caches the lowercase full path that the compare and duplicate passes compare by
        /// equality.
        /// </summary>
        void SetLowercaseName(FileList FL)
        {
            for (int x = 0; x < FL.DocFileInfo.Count; x++)
            {
                FL.DocFileInfo[x].fastLowerPF = FL.DocFileInfo[x].PathFile.ToLower();
            }
        }

        void SetAlreadyDone(FileList FL)
        {
            for (int x = 0; x < FL.DocFileInfo.Count; x++)
            {
                FL.DocFileInfo[x].fastAlreadyDone = false;
            }
        }

        /// <summary>
        /// Marks an entry done when both neighbours have a different stripped name. Only adjacent
        /// entries are compared, so names are only treated as possible duplicates when they sit
        /// next to each other. The first entry and the last two are never marked.
        /// </summary>
        void PreCheckDuplicates(FileList FL)
        {
            for (int x = 1, mmax = FL.DocFileInfo.Count - 2; x < mmax; x++)
            {
                if (FL.DocFileInfo[x - 1].fastStrippedOfExt != FL.DocFileInfo[x].fastStrippedOfExt)
                {
                    if (FL.DocFileInfo[x + 1].fastStrippedOfExt != FL.DocFileInfo[x].fastStrippedOfExt)
                    {
                        FL.DocFileInfo[x].fastAlreadyDone = true;
                    }
                }
            }
        }
    }
}
