using System;
using Alphaleonis.Win32.Filesystem;
using xPath = Alphaleonis.Win32.Filesystem.Path;

namespace DriveSync
{
    /// <summary>
    /// OldDateCompareMethods
    /// </summary>
    class DocFileComparer
    {
        private MainForm parent;
        private AppSettings.AppSettingsC TheSettings;
        internal int RecentFileCount;
        internal int DefaultStep = 1; 
        /// <summary>
        /// Cutoff for RecentFileCount: a matched cloud entry counts only when written strictly
        /// after it.
        /// </summary>
        private DateTime safeOlderTime = new DateTime(2021, 12, 16);

        internal DocFileComparer(MainForm mainForm)
        {
            this.parent = mainForm;
            this.TheSettings = mainForm.Settings;
        }

        /// <summary>
        /// Reloads the settings from the shared settings instance.
        /// </summary>
        internal void LoadSettings()
        {
            // Replaces the instance taken from mainForm in the constructor, so later compares use
            // the shared one.
            this.TheSettings = AppSettings.AppSettingsC.Instance;
        }

        /// <summary>
        /// CompareDocFileList - Assignment method for compare of 2 inventory lists.
        /// Sets the resulting match status on the entries of both lists.
        /// </summary>
        internal void CompareDocFileList(LocalFileListGen.FileListSD LocalFileList, LocalFileListGen.FileListSD GoogleFileList)
        {
            this.parent.DebugTrace("CompareDocFileList start");

            this.parent.AutoAddEncryptedFolders(GoogleFileList);
            this.parent.PrepareEncryptedEntries(LocalFileList);
            this.parent.MarkFilesForPasswordChange(LocalFileList);

            this.RecentFileCount = 0;

            // "unique" marks an entry not yet matched. The loop tests it, so the reset must come
            // first.
            ClearMatchedFlag(LocalFileList);
            ClearMatchedFlag(GoogleFileList);

            Google.Documents.Document.DocumentType DocType;
            bool IsLastOne = false;
            bool WasLastOne = false;
            bool GoogleIsLastOne = false;
            bool GoogleWasLastOne = false;
            bool WasLastMatchFound = false;
            bool IsLastMatchFound = false;
            // if this flag is set the date check runs once more to capture misc cases {0/2/3} mixes
            bool RepeatDateTest = false;

            int ii = 0;
            int gSize = GoogleFileList.DocFileInfo.Count;

            DocFileEntry LocalDocument, GoogleDocument;

            //local list
            int i = 0;
            int iS = LocalFileList.DocFileInfo.Count;
            for (i = 0; i < iS; i++)
            {
                // Aborts by exception while parent.IsEnabled is true. Statuses set so far remain,
                // and the steps after the loop do not run.
                if (parent.IsEnabled == true)
                    throw (new Exception("User Pause"));

                // Converted entries take no part in matching. ClearMatchedFlag leaves them alone,
                // so "md52" is their status for the whole compare.
                if (LocalFileList.DocFileInfo[i].IsConverted == true)
                {
                    LocalFileList.DocFileInfo[i].SyncStatus = "md52";
                    continue;
                }

                LocalDocument = LocalFileList.DocFileInfo[i];
                if (i < (iS - 1))
                {
                    IsLastOne = WasLastOne;
                    // Example with Revisions 7, 7, 9: entry 0 sees an equal next entry, entry 1
                    // sees an equal previous one through IsLastOne, and entry 2 is last. All three
                    // get IsLastMatchFound true. The bound above keeps the read of i + 1 inside
                    // the list.
                    WasLastOne = (LocalFileList.DocFileInfo[i + 1].Revision == LocalFileList.DocFileInfo[i].Revision);
                    IsLastMatchFound = IsLastOne | WasLastOne;
                }
                else
                {
                    IsLastMatchFound = true;
                }

                GoogleWasLastOne = false;
                // Cloud neighbour state restarts for each local entry, so the last pair of the
                // previous scan does not carry over.
                ii = 0;
                for (; ii < gSize; ii++)
                {
                    // cloud list, eliminated as a possible match
                    if (GoogleFileList.DocFileInfo[ii].IsConverted == true)
                    {
                        GoogleFileList.DocFileInfo[ii].SyncStatus = "md52";
                        continue;
                    }

                    GoogleDocument = GoogleFileList.DocFileInfo[ii];
                    if (ii < (gSize - 1))
                    {
                        GoogleIsLastOne = GoogleWasLastOne;
                        GoogleWasLastOne = (GoogleFileList.DocFileInfo[ii + 1].Revision == GoogleFileList.DocFileInfo[ii].Revision);
                        WasLastMatchFound = GoogleIsLastOne | GoogleWasLastOne;
                    }
                    else
                    {
                        WasLastMatchFound = true;
                    }

                    // assert a match for same filename.type AND ( same path/name )
                    // this is without respect to file time 
                    if ((GoogleDocument.Revision == LocalDocument.Revision) && (GoogleDocument.SyncStatus == "unique") |
                        RepeatDateTest |
                        WasLastMatchFound |
                        IsLastMatchFound)
                    {
                        // Reached only with equal Revision. && binds looser than |, so the
                        // condition above reads: equal Revision and (status still unique, or
                        // RepeatDateTest, or a Revision neighbour on either side, or either entry
                        // is last in its list).
                        DocType = GoogleDocument.DocumentType;
                        // RepeatDateTest is not reset per local entry or per candidate. A true
                        // result lets the next candidate with equal Revision be tested even when
                        // its status is no longer unique.
                        RepeatDateTest = MatchHashTypeCompare(LocalDocument.Note, GoogleDocument.Note,
                                                              LocalDocument.ConversionType, DocType,
                                                              LocalDocument.Owner,
                                                              GoogleDocument.Owner);

                        // match was found 
                        if (RepeatDateTest)
                        {
                            GoogleDocument.DisplayName = parent.RemoveEncryptedExtension(LocalDocument.Path);
                            
                            // Without a ResourceId on the cloud entry, the local entry keeps its
                            // own ResourceId, DocumentType and UploadTime.
                            if (GoogleDocument.ResourceId != null)
                            {
                                LocalDocument.ResourceId = GoogleDocument.ResourceId;
                                LocalDocument.DocumentType = GoogleDocument.DocumentType;
                                LocalDocument.UploadTime = GoogleDocument.UploadTime; 
                            }

                            // Counts matches whose cloud entry was written strictly after
                            // safeOlderTime.
                            if (GoogleDocument.LastWriteTime > safeOlderTime)
                            {
                                this.RecentFileCount++;
                            }

                            // Local is the first argument, so 1 means the cloud copy is newer and
                            // -1 means the local one is. Gaps under SameTimeWindow seconds count
                            // as equal.
                            int DateCompareRes = CompareFileDateTime(LocalDocument.LastWriteTime, GoogleDocument.LastWriteTime, TheSettings.SameTimeWindow);
                            if (DateCompareRes == 0)
                            {
                                // same date time.
                                LocalDocument.SyncStatus = "same t";
                                GoogleDocument.SyncStatus = "same t";
                            }
                            else if (DateCompareRes == 1)
                            {
                                // Google is newer
                                LocalDocument.SyncStatus = "older+1";
                                GoogleDocument.SyncStatus = "newer+1";
                            }
                            else if (DateCompareRes == (-1))
                            {
                                // local is newer
                                LocalDocument.SyncStatus = "newer-1";
                                GoogleDocument.SyncStatus = "older-1";
                            }

                            // After a match the cloud scan stops, unless the matched cloud entry
                            // shares its Revision with a neighbour or is the last one. In those
                            // cases further same-name candidates can still be paired.
                            if (WasLastMatchFound == false)
                                break;
                        }
                    }
                }
            }

            this.parent.ResetHashMarkers(LocalFileList);
            this.parent.PrepareDecryptedEntries(LocalFileList);
            this.parent.DebugTrace("CompareDocFileList end");
        }

        /// <summary>
        /// CompareThreeDocFileLists
        /// This method performs the compare of the server file list (current state),
        ///                                 the current state of local files
        ///                                 and the last synced state.
        /// The last synced state is used to decide which side changed since the last sync.
        /// </summary>
        internal void CompareThreeDocFileLists(LocalFileListGen.FileListSD LocalFileList, 
                                               LocalFileListGen.FileListSD ServerFileLIst,
                                               LocalFileListGen.FileListSD LastSyncState)
        {
            this.parent.DebugTrace("Compare-3-DocFileList start");

            this.parent.AutoAddEncryptedFolders(ServerFileLIst);
            this.parent.PrepareEncryptedEntries(LocalFileList);
            this.parent.MarkFilesForPasswordChange(LocalFileList);

            this.RecentFileCount = 0;

            ClearMatchedFlag(LocalFileList);
            ClearMatchedFlag(ServerFileLIst);

            Google.Documents.Document.DocumentType DocType;
            bool IsLastOne = false;
            bool WasLastOne = false;
            bool ServerIsLastOne = false;
            bool ServerWasLastOne = false;
            bool WasLastMatchFound = false;
            bool IsLastMatchFound = false;

            // if this flag is set the date check runs once more to capture misc cases {0/2/3} mixes
            bool RepeatDateTest = false;

            int ii = 0;
            int gSize = ServerFileLIst.DocFileInfo.Count;

            DocFileEntry LocalDocument, ServerDocument;

            // local list
            int i = 0;
            int iS = LocalFileList.DocFileInfo.Count;
            for (i = 0; i < iS; i++)
            {
                if (parent.IsEnabled == true)
                    throw (new Exception("User Pause"));

                if (LocalFileList.DocFileInfo[i].IsConverted == true)
                {
                    LocalFileList.DocFileInfo[i].SyncStatus = "md52";
                    continue;
                }

                LocalDocument = LocalFileList.DocFileInfo[i];

                if (i < (iS - 1))
                {
                    IsLastOne = WasLastOne;
                    WasLastOne = (LocalFileList.DocFileInfo[i + 1].Revision == LocalFileList.DocFileInfo[i].Revision);
                    IsLastMatchFound = IsLastOne | WasLastOne;
                }
                else
                {
                    IsLastMatchFound = true;
                }

                ServerWasLastOne = false;
                ii = 0;
                for (; ii < gSize; ii++)
                {
                    // cloud list, eliminated as a possible match
                    if (ServerFileLIst.DocFileInfo[ii].IsConverted == true)
                    {
                        ServerFileLIst.DocFileInfo[ii].SyncStatus = "md52";
                        continue;
                    }

                    ServerDocument = ServerFileLIst.DocFileInfo[ii];
                    if (ii < (gSize - 1))
                    {
                        ServerIsLastOne = ServerWasLastOne;
                        ServerWasLastOne = (ServerFileLIst.DocFileInfo[ii + 1].Revision == ServerFileLIst.DocFileInfo[ii].Revision);
                        WasLastMatchFound = ServerIsLastOne | ServerWasLastOne;
                    }
                    else
                    {
                        WasLastMatchFound = true;
                    }

                    // assert a match for same filename.type AND ( same path/name )
                    // this is without respect to file time 
                    if (ServerDocument.Revision == LocalDocument.Revision)
                    {
                        bool MappedModifiedTimeIsSame = false;
                        bool Is2PrevSyncFiles = false;
                        if ((ServerDocument.SyncStatus == "unique") |
                            RepeatDateTest |
                            WasLastMatchFound |
                            IsLastMatchFound)
                        {
                            DocType = ServerDocument.DocumentType;
                            RepeatDateTest = MatchHashTypeCompare(LocalDocument.Note, ServerDocument.Note,
                                                                  LocalDocument.ConversionType, DocType,
                                                                  LocalDocument.Owner,
                                                                  ServerDocument.Owner);

                            // match was found 
                            if (RepeatDateTest)
                            {
                                ServerDocument.DisplayName = LocalDocument.Path;
                                if (ServerDocument.ResourceId != null)
                                {
                                    LocalDocument.ResourceId = ServerDocument.ResourceId;
                                    LocalDocument.DocumentType = ServerDocument.DocumentType;
                                    
                                    LocalDocument.UploadTime = ServerDocument.UploadTime;
                                }

                                if (ServerDocument.LastWriteTime > safeOlderTime)
                                {
                                    this.RecentFileCount++;
                                }

                                // Same rule as the two-list compare. The F and C suffixes set
                                // below tell the three-list results apart.
                                int DateCompareRes = CompareFileDateTime(LocalDocument.LastWriteTime, ServerDocument.LastWriteTime, TheSettings.SameTimeWindow);
                                if (DateCompareRes == 0)
                                {
                                    LocalDocument.SyncStatus = "same t";
                                    ServerDocument.SyncStatus = "same t";
                                }
                                else if (DateCompareRes == 1)
                                {
                                    LocalDocument.SyncStatus = "older+1F";
                                    ServerDocument.SyncStatus = "newer+1F";
                                }
                                else if (DateCompareRes == (-1))
                                {
                                    LocalDocument.SyncStatus = "newer-1C";
                                    ServerDocument.SyncStatus = "older-1C";
                                }

                                // The last synced state is consulted only when the two current
                                // copies differ in time.
                                if (DateCompareRes != 0)
                                {
                                    foreach (DocFileEntry LastSyncDocument in LastSyncState.DocFileInfo)
                                    {
                                        // Matched by Note alone, with no type or name check. Every
                                        // last-sync entry with that Note is checked, with no early
                                        // exit.
                                        if (LastSyncDocument.Note == ServerDocument.Note)
                                        {
                                            // This uses a fixed 2-second window, not
                                            // SameTimeWindow. -1 means the server copy was written
                                            // after the last sync.
                                            int ServerMatchLastSync = CompareFileDateTime(ServerDocument.LastWriteTime, LastSyncDocument.LastWriteTime, 2);
                                            int LocalMatchLastSync = CompareFileDateTime(LocalDocument.LastWriteTime, LastSyncDocument.LastWriteTime, TheSettings.SameTimeWindow);

                                            // Local is newer than server and the server changed
                                            // since the last sync, so both sides changed.
                                            if ((DateCompareRes == (-1)) & (ServerMatchLastSync == (-1)))
                                            {
                                                LocalDocument.SyncStatus = "merge-newestA";
                                                ServerDocument.SyncStatus = "merge-olderA";
                                            }
                                            else if ((DateCompareRes == (+1)) && (LocalMatchLastSync == (-1)))
                                            {
                                                // Server is newer and local changed since the last
                                                // sync. UploadTime was copied from the server entry
                                                // above when it had a ResourceId. When it equals the
                                                // local write time, the statuses stay
                                                // older+1F/newer+1F.
                                                if (LocalDocument.UploadTime != LocalDocument.LastWriteTime)
                                                {
                                                    LocalDocument.SyncStatus = "merge-olderB";
                                                    ServerDocument.SyncStatus = "merge-newestB";
                                                }
                                            }
                                            else
                                            if (ServerMatchLastSync == (-1) && (LocalMatchLastSync != (-1)))
                                            {
                                                // Reached only when the server copy is newer, since
                                                // local-newer with a changed server takes the first
                                                // branch. Requires that the server changed and the
                                                // local copy did not since the last sync.
                                                LocalDocument.SyncStatus = "older-D";
                                                ServerDocument.SyncStatus = "newest-D";
                                            }

                                            Is2PrevSyncFiles = true;
                                        }
                                        else
                                        {
                                            Is2PrevSyncFiles = false;
                                        }
                                    }
                                }
                            }
                        }

                        if (MappedModifiedTimeIsSame & !Is2PrevSyncFiles & (!WasLastMatchFound & !IsLastMatchFound))
                        {
                            break;
                        }
                        else
                        {
                            if (Is2PrevSyncFiles)
                            {
                                Is2PrevSyncFiles = false;
                                MappedModifiedTimeIsSame = true;
                            }
                            else
                            {
                                MappedModifiedTimeIsSame = false;
                            }
                        }
                    }
                }

            }

            this.parent.ResetHashMarkers(LocalFileList);
            this.parent.PrepareDecryptedEntries(LocalFileList);
            this.parent.DebugTrace("Compare-3-DocFileList end");
        }


        /// <summary>
        /// MatchHashTypeCompare
        /// Performs all tests to see if we have the same file by name and type.
        /// Identical full paths are always a match.
        /// </summary>
        private bool MatchHashTypeCompare(string cLocalFullPathlc, string cGoogleFullPathlc,
                                          int cLocalRelativePathAndNameHash,
                                          Google.Documents.Document.DocumentType DocType,
                                          string cLocalRelativePathAndNamelc,
                                          string cGoogleRelativePathAndNamelc)
        {
            string cExtLocal = "";
            string cExtGoogle = "";
            bool bExtOnGoogle = false;
            // Identical Note strings match regardless of type.
            bool bRet = (cLocalFullPathlc == cGoogleFullPathlc);

            if (bRet)
            {
                // identical filename and same path
                return (bRet);
            }

            // A zero third argument rules out every match except identical full paths.
            if (cLocalRelativePathAndNameHash == 0)
            {
                // no match
                return (bRet);
            }

            // An Unknown cloud type likewise matches only identical full paths.
            if (DocType == Google.Documents.Document.DocumentType.Unknown)
            {
                // no match 
                return (bRet);
            }

            // For PDF, the local and cloud relative names must be equal. For example
            // "docs\report.pdf" and "docs\report" both give "docs\report".
            if (DocType == Google.Documents.Document.DocumentType.PDF)
            {
                // This google pdf is ether the original .pdf file or a converted .pdf file., remember some google types can be converted to pdf
                // In any case, we only have a match to 2 possiblities. 
                // #1 the google pdf has the same name as the orignial.pdf file
                // #2 the google pdf has the same name as the converted.pdf file, the user opted to convert to pdf instead of orignial format.
                if (cLocalRelativePathAndNamelc == cGoogleRelativePathAndNamelc)
                {
                    // The local name must have no extension or end in .pdf. Any other local
                    // extension falls through to false.
                    if (!xPath.HasExtension(cLocalFullPathlc))
                        return (true);
                    else if (xPath.GetExtension(cLocalFullPathlc).ToLower() == ".pdf")
                        return (true); // .pdf on google and .pdf on local
                }
            }
            else
            {
                cExtLocal = xPath.GetExtension(cLocalFullPathlc).ToLower();
                cExtGoogle = xPath.GetExtension(cGoogleFullPathlc).ToLower();
                bExtOnGoogle = xPath.HasExtension(cGoogleFullPathlc);
                // google file has an office 2007 extension, compare by its relative name instead
                if ((cExtGoogle == ".docx") | (cExtGoogle == ".xlsx"))
                {
                    // The cloud name is then compared without its Office 2007 extension, so
                    // "docs\report.docx" becomes "docs\report". It still has an extension only if
                    // the name had two.
                    cGoogleFullPathlc = cGoogleRelativePathAndNamelc;
                    bExtOnGoogle = xPath.HasExtension(cGoogleFullPathlc);
                }

                // google file has different base extension type .doc , fake it 
                if ((cExtLocal == ".docx") & (cExtGoogle == ".doc"))
                {
                    // Example: local "docs\report.docx" against cloud "docs\report.doc" is
                    // compared as "docs\report.doc".
                    cLocalFullPathlc = cLocalRelativePathAndNamelc + ".doc";
                }
                if ((cExtLocal == ".xlsx") & (cExtGoogle == ".xls"))
                {
                    cLocalFullPathlc = cLocalRelativePathAndNamelc + ".xls";
                }

                // most simple case, identical file names. Local has extension and Google has extension and types are identical.
                if (xPath.HasExtension(cLocalRelativePathAndNamelc) && bExtOnGoogle)
                {
                    // The local relative name keeps an extension only for names with two, e.g.
                    // "files.doc.txt" gives "files.doc". That name must equal the cloud name, and
                    // the cloud type must be the type of the local extension.
                    if ((cLocalRelativePathAndNamelc == cGoogleFullPathlc) && (DocType == parent.GetDocumentTypeFromExtension(cExtLocal)))
                    {
                        // found clean .ext match, all with same types 
                        return (true);
                    }
                }

                if (bExtOnGoogle | (DocType == Google.Documents.Document.DocumentType.Unknown))
                {
                    // When the cloud name has an extension, only the possibly adjusted full names
                    // decide.
                    return (cLocalFullPathlc == cGoogleFullPathlc);
                }
                else
                {
                    // Google file has no extension: the names must match and the type must fit the local extension
                    if (cLocalRelativePathAndNamelc == cGoogleFullPathlc)
                    {
                        // A cloud spreadsheet without extension does not match a local .xlsx
                        // unless ForceOffice2007Ext is set.
                        if ((cExtLocal == ".xlsx") & (!TheSettings.ForceOffice2007Ext) & (DocType == Google.Documents.Document.DocumentType.Spreadsheet))
                            return (false);

                        if (DocType == parent.GetDocumentTypeFromExtension(cExtLocal))
                        {
                            // found clean .ext match, all with same types 
                            return (true);
                        }
                    }
                }
            }
            // Always false here, since a true bRet was returned at the top.
            return (bRet);
        }

        /// <summary>
        /// GetRelativePathAndName
        ///  - Relative path from the main folder root + filename
        /// </summary>
        private string GetRelativePathAndName(string cpath)
        {
            string cRel = Path.GetDirectoryName(cpath);
            // A name without a directory gives an empty string and no separator, so "report.txt"
            // gives "report".
            if (cRel.Length > 0)
            {
                cRel += @"\";
            }
            cRel = cRel + Path.GetFileNameWithoutExtension(cpath);
            return (cRel.ToLower());
        }

        /// <summary>
        /// GetRelativePathAndNameHomageToDoubleBarreledNames - takes all the extensions off the file name
        ///  - Relative path from the main folder root + filename
        /// Files.doc.txt returns Files
        /// Files.txt returns Files
        /// </summary>
        private string GetRelativePathAndNameHomageToDoubleBarreledNames(string cpath)
        {
            string cRel = Path.GetDirectoryName(cpath);
            if (cRel.Length > 0)
            {
                cRel += @"\";
            }
            // strips extensions until none is left
            // double barreled filenames, means no extension match, easier globally to remove this for dupe detect
            string cStrippedExt = Path.GetFileNameWithoutExtension(cpath);
            // Example: "Files.doc.txt" gives "Files.doc", then "Files".
            while (cStrippedExt.Contains("."))
            {
                cStrippedExt = Path.GetFileNameWithoutExtension(cStrippedExt);
            }
            cRel = cRel + cStrippedExt;
            return (cRel.ToLower());
        }


        /// <summary>
        /// Find files that have the same name, may be folder:file, folder:file OR file:file,file:file
        /// Must remove them, Google is uncapable of operating on two files of the same name.
        /// Folder names that collide are flagged, of colliding files the older one is removed.
        /// <param name="FileList">LocalFiles</param>
        /// </summary>
        internal void FindDupeNames(LocalFileListGen.FileListSD FileList, bool bForceOffice2007Ext)
        {
            this.parent.DebugTrace("FindDupeNames start");
            string cFullPathNoExt;
            string cTempPath;
            bool NoExt = false;
            string cTempExt = "";
            Google.Documents.Document.DocumentType CurrDocumentType = Google.Documents.Document.DocumentType.Unknown;

            // Cleared first, so only the dupes found in this run are deleted and removed.
            this.parent.PendingFiles.Clear();
            ClearIsDupeFlag(FileList);
            // Must follow ClearIsDupeFlag, which would otherwise wipe the marks set here.
            CalculateDupeWindow(FileList);

            foreach (DocFileEntry CurrDocInfo in FileList.DocFileInfo)
            {
                if (parent.IsEnabled == true)
                    throw (new Exception("User Pause"));

                if (CurrDocInfo.IsMarked != true)
                {
                    cTempPath = "";
                    NoExt = false;

                    // Lower case, so ".DOCX" counts as .docx below.
                    cTempExt = xPath.GetExtension(CurrDocInfo.Path).ToLower();
                    CurrDocumentType = CurrDocInfo.DocumentType;
                    if (CurrDocumentType == Google.Documents.Document.DocumentType.Unknown)
                    {
                        // An entry of Unknown type takes the type of its extension.
                        CurrDocumentType = parent.GetDocumentTypeFromExtension(cTempExt);
                    }

                    // here we convert all files to explicitly say they dont have an extension, so that
                    // file-folder dupes can be detected.
                    if (TheSettings.DupeCheckTypes)
                    {
                        if (!xPath.HasExtension(CurrDocInfo.Path))
                        {
                            // ".*" - no extension type on folders
                            cFullPathNoExt = this.parent.Drive.GetRelativePathAndNameWithOptionalExtension(CurrDocInfo);
                            if (TheSettings.UseOpenOffice)
                            {
                                cFullPathNoExt = this.parent.Drive.GetRelativeFileorFolderPath(CurrDocInfo);
                            }

                            // Used as a key only while NoExt is set. The .docx/.xlsx cases below
                            // overwrite it.
                            cTempPath = cFullPathNoExt.ToLower();
                            NoExt = true;
                        }
                    }
                    // marks dupes for docx/1 type 
                    if (TheSettings.DupeCheckTypes & (cTempExt == ".docx"))
                    {
                        // Example: Note "docs\report.docx" gives "docs\report", or
                        // "docs\report.doc" with bForceOffice2007Ext, so it collides with an entry
                        // having that Note.
                        cTempPath = GetRelativePathAndName(CurrDocInfo.Note);
                        if (bForceOffice2007Ext)
                        {
                            cTempPath += ".doc";
                        }

                        NoExt = true;
                    }

                    // same hack for xlsx
                    if (TheSettings.DupeCheckTypes & (cTempExt == ".xlsx"))
                    {
                        cTempPath = GetRelativePathAndName(CurrDocInfo.Note);
                        if (bForceOffice2007Ext)
                        {
                            cTempPath += ".xls";
                        }

                        NoExt = true;
                    }

                    // iterate
                    foreach (DocFileEntry TempDocInfo in FileList.DocFileInfo)
                    {
                        // && binds looser than |, so this reads: not marked, and either the same
                        // Note or, when NoExt is set, a Note equal to cTempPath.
                        if ((TempDocInfo.IsMarked != true) &&
                            (TempDocInfo.Note == CurrDocInfo.Note) |
                            (NoExt & (TempDocInfo.Note == cTempPath)))
                        {
                            // The reference checks below keep an entry from colliding with itself,
                            // since its own Note always matches.
                            Google.Documents.Document.DocumentType type = TempDocInfo.DocumentType;
                            //if Local=Folder then we have a folder name dupe
                            if ((CurrDocumentType == Google.Documents.Document.DocumentType.Folder)
                                & (CurrDocInfo != TempDocInfo))
                            {
                                // Colliding folders are both flagged IsShared, and neither is
                                // removed.
                                TempDocInfo.IsShared = true;
                                CurrDocInfo.IsShared = true;
                            }

                            if (type == Google.Documents.Document.DocumentType.Unknown)
                            {
                                type = parent.GetDocumentTypeFromExtension(cTempExt);
                            }

                            //if Local=Google and Local != Folder and Google != Folder
                            if ((CurrDocumentType == type)
                                & (CurrDocumentType != Google.Documents.Document.DocumentType.Folder)
                                & (CurrDocInfo != TempDocInfo)
                            )
                            {
                                // A PDF-type entry without a .pdf extension is not removed. Its
                                // type becomes Unknown, so it no longer collides by type.
                                if (((CurrDocumentType == Google.Documents.Document.DocumentType.PDF) & 
                                      (Alphaleonis.Win32.Filesystem.Path.GetExtension(CurrDocInfo.Path).ToLower() != ".pdf")))
                                {
                                    CurrDocInfo.DocumentType = Google.Documents.Document.DocumentType.Unknown;
                                    
                                    parent.LocalPrint(CurrDocInfo.Path +
                                           " is a duplicate filename, pdf type, but no pdf extension, setting type to unknown to prevent name collision.");
                                }
                                else
                                {
                                    parent.LocalPrint(
                                           CurrDocInfo.Path +
                                           " is a duplicate filename and type (" + CurrDocumentType.ToString() +
                                           ") on Google Docs.  Only newer file is synced locally");

                                    // the older one is marked
                                    if (CurrDocInfo.UploadTime > TempDocInfo.UploadTime)
                                    {
                                        // The entry with the earlier UploadTime loses, and on
                                        // equal times the current entry loses. The loser's Path
                                        // gains "_dupe", and IsMarked keeps it out of further
                                        // comparisons.
                                        TempDocInfo.Path = TempDocInfo.Path + "_dupe";
                                        this.parent.PendingFiles.Add(TempDocInfo);
                                        TempDocInfo.IsMarked = true;
                                    }
                                    else
                                    {
                                        CurrDocInfo.Path = CurrDocInfo.Path + "_dupe";
                                        this.parent.PendingFiles.Add(CurrDocInfo);
                                        CurrDocInfo.IsMarked = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Removal waits until the scan ends, since removing from DocFileInfo inside its
            // foreach would throw.
            foreach (DocFileEntry cDupeDocInfo in this.parent.PendingFiles)
            {
                parent.LocalPrint("** removing  " + this.parent.PendingFiles.Count + " duplicates");
                // This reads parent.Settings, while the rest of the class reads TheSettings.
                if (this.parent.Settings.DeleteDuplicateGDocs)
                {
                    try
                    {
                        // A failed delete is only logged, and the loop goes on.
                        this.parent.Drive.DeleteDocument(cDupeDocInfo.Path, cDupeDocInfo.ResourceId, false);
                        parent.LocalPrint("Deleting duplicate on Google: " + cDupeDocInfo.Path);
                    }
                    catch (Exception ex)
                    {
                        parent.LocalPrint("Possible failure (" + ex.Message + ") deleting duplicate on Google: " + cDupeDocInfo.Path);
                    }
                }
                // The entry leaves the list whether or not the cloud delete ran or succeeded.
                FileList.DocFileInfo.Remove(cDupeDocInfo);
            }

            // needs another pass to get the final name 
            foreach (DocFileEntry cMarkedDocInfo in this.parent.PendingFiles)
            {
                // Runs after removal. Note now follows the suffixed Path, lower cased.
                cMarkedDocInfo.Note = cMarkedDocInfo.Path.ToLower();
            }    
    
            this.parent.DebugTrace("FindDupeNames end");
        }


        /// <summary>
        /// CompareFileDateTime - Compares two file dates to an epsilon-window in seconds
        /// returns 0 for same 
        /// 1 when CDateTime2 is newer than CDateTime1
        /// (-1) when CDateTime1 is newer than CDateTime2
        /// </summary>
        private static int CompareFileDateTime(DateTime CDateTime1, DateTime CDateTime2, int WindowSec)
        {
            int bRet = 1;
            long nSecondsDelta;

            // The cast truncates toward zero, so 1.9 s gives 1 and -5.9 s gives -5. With WindowSec
            // 2, a 1.9 s gap counts as the same time and a 2.0 s gap does not.
            nSecondsDelta = (long)(CDateTime2 - CDateTime1).TotalSeconds;
            // A window of zero or less never takes this branch, but a gap under one second still
            // truncates to 0, and Math.Sign then returns 0.
            if (Math.Abs(nSecondsDelta) < WindowSec)
            {
                bRet = 0;
            }
            else
            {
                bRet = Math.Sign(nSecondsDelta);
            }

            return (bRet);
        }

        /// <summary>
        /// ClearMatchedFlag
        /// Resets the status of all entries that are not matched to unique.
        /// </summary>
        private void ClearMatchedFlag(LocalFileListGen.FileListSD FileList)
        {
            foreach (DocFileEntry cDocFileInfo in FileList.DocFileInfo)
            {
                if (cDocFileInfo.IsConverted == false)
                {
                    // Converted entries keep their previous status.
                    cDocFileInfo.SyncStatus = "unique";
                }
            }
        }

        /// <summary>
        /// Computes the lower case relative path and name of each entry
        /// and the hash of its name without any extensions.
        /// </summary>
        internal void ComputeNameKeys(LocalFileListGen.FileListSD FileList)
        {
            string cPathHash;

            foreach (DocFileEntry cDocFileInfo in FileList.DocFileInfo)
            {
                cPathHash = GetRelativePathAndName(cDocFileInfo.Path).ToLower();
                // Owner keeps all but the last extension, so "Dir\Report.doc.txt" gives
                // "dir\report.doc".
                cDocFileInfo.Owner = cPathHash;
                cPathHash = GetRelativePathAndNameHomageToDoubleBarreledNames(cDocFileInfo.Path).ToLower();
                // Revision groups names whose fully stripped form is equal. For example
                // "dir\files.doc.txt" and "dir\files.txt" both hash "dir\files". Different names
                // can share a hash, so equal Revision only preselects candidates. String hash
                // codes may also differ between processes, so they are not kept across runs.
                cDocFileInfo.Revision = cPathHash.GetHashCode();
            }
        }

        /// <summary>
        /// Sets the lower case path of each entry.
        /// </summary>
        private void SetLowerCaseNotes(LocalFileListGen.FileListSD FileList)
        {
            foreach (DocFileEntry cDocFileInfo in FileList.DocFileInfo)
            {
                cDocFileInfo.Note = cDocFileInfo.Path.ToLower();
            }
        }

        /// <summary>
        /// Clears the is dupe flag.
        /// </summary>
        private void ClearIsDupeFlag(LocalFileListGen.FileListSD FileList)
        {
            foreach (DocFileEntry DocFile in FileList.DocFileInfo)
            {
                DocFile.IsMarked = false;
            }
        }
        
        /// <summary>
        /// Marks the entries whose name differs from both neighbours, so that
        /// the dupe search skips them.
        /// </summary>
        private void CalculateDupeWindow(LocalFileListGen.FileListSD FileList)
        {
            int gSize = FileList.DocFileInfo.Count;

            // skip lowest level, there isnt any dupe possible there
            for (int i = 1, iS = gSize - 2; i < iS; i++)
            {
                // A marked entry is skipped by FindDupeNames both as current entry and as
                // candidate. Entries with equal Owner must therefore sit next to each other for
                // their dupes to be found.
                if ((FileList.DocFileInfo[i - 1].Owner != FileList.DocFileInfo[i].Owner) &&
                    (FileList.DocFileInfo[i + 1].Owner != FileList.DocFileInfo[i].Owner))
                {
                    // a unique extension entry
                    FileList.DocFileInfo[i].IsMarked = true;
                }
            }
        }
    }
}
