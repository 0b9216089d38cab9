using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Google.Documents;
using Google.GData.Client;
using Google.GData.Client.ResumableUpload;
using Google.GData.Documents;
using Google.GData.Extensions;
using Google.UrlShortener;
using LocalFileListGen;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The program's Google Docs layer (Form1.GDocs), on the Google Data API: sign-in, account
    /// metadata and quota, the document list turned into local relative paths for FL2, the changes
    /// feed, uploads, updates, downloads, folders, renames, deletes and trash, sharing and short links.
    /// Local paths are relative to SearchPath1, with "\" between folders and after a folder's name.
    /// </summary>
    internal class GDocsIF
    {
        internal class AccountDataC
        {
            internal bool IsFreeAppsAcct, IsPremiumAccount, ReadMetaDataOK;
            internal long quotaBytesTotal, quotaBytesUsed, quotaBytesUsedInTrash;
        }

        /// <summary>
        /// One item of the last listing, or of the trash when DoTrashListing is set.
        /// </summary>
        internal class fastDocList
        {
            internal DateTime FileTime;
            internal string Title;
            internal string fastResID;
        }

        private Form1 MainForm;
        private AppSettings.AppSettingsC Settings = AppSettings.AppSettingsC.Instance;
        private DocumentsService Service = new DocumentsService();
        private ResumableUploader Uploader = new ResumableUploader();
        private string UserName = "";
        // The entries of the last full listing, and every entry fetched since, by resource id.
        private List<DocumentEntry> Listed = new List<DocumentEntry>();
        private ConcurrentDictionary<string, DocumentEntry> EntryCache = new ConcurrentDictionary<string, DocumentEntry>();
        private bool ListBusy;

        internal AccountDataC AccountData = new AccountDataC();
        internal bool loggedIn, BadCredentials, NetworkUp, DoTrashListing, GDownLoadOK, GUpdateFileOK;
        internal int Forbidden403Errors, NumDocsListed;
        internal long MetaDataLargestChangestamp;
        internal DateTime ListGDocsSince;
        internal string lastACLKey;
        internal List<string> SelSyncGMyFolders = new List<string>(), SelSyncCollectionsSharedWithMe = new List<string>();
        internal List<CDocFileInfo> DocFileInfo = new List<CDocFileInfo>();
        internal List<fastDocList> fast_all = new List<fastDocList>();

        internal GDocsIF(Form1 MainForm)
        {
            this.MainForm = MainForm;
        }

        internal void RenewSettings()
        {
            Settings = AppSettings.AppSettingsC.Instance;
        }

        #region sign-in and account
        /// <summary>
        /// Sets loggedIn. Refused credentials set BadCredentials and are reported; a server that
        /// cannot be reached clears NetworkUp. It never throws, as the login thread calls it.
        /// </summary>
        internal void Login(string UserName, string Password)
        {
            loggedIn = false;
            try
            {
                this.UserName = UserName.ToLower();
                Service.setUserCredentials(UserName, Password);
                Service.QueryClientLoginToken();
                loggedIn = true;
                BadCredentials = false;
                NetworkUp = true;
            }
            catch (AuthenticationException ex)
            {
                BadCredentials = true;
                NetworkUp = true;
                MainForm.ProgramErrorHandler(9, ex, "Google reports your username or password is incorrect. Check them in Pelmetro Preferences, Account Settings");
            }
            catch (Exception ex)
            {
                NetworkUp = false;
                MainForm.UpdateLogEvent("Login to Google Docs failed: " + ex.Message);
            }
        }

        internal void GetAccountMetaData()
        {
            try
            {
                MetadataEntry md = Service.QueryMetadata();
                AccountData.quotaBytesTotal = md.QuotaBytesTotal;
                AccountData.quotaBytesUsed = md.QuotaBytesUsed;
                AccountData.quotaBytesUsedInTrash = md.QuotaBytesUsedInTrash;
                AccountData.IsFreeAppsAcct = md.AccountType == "apps";
                AccountData.IsPremiumAccount = md.AccountType == "premier";
                MetaDataLargestChangestamp = md.LargestChangestamp;
                AccountData.ReadMetaDataOK = true;
            }
            catch (Exception ex)
            {
                AccountData.ReadMetaDataOK = false;
                MainForm.UpdateLogEvent("Could not read the Google account metadata: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the licence server, through AuthSyncIF, for this user's licence, reporting the
        /// account's file count and size. AuthSyncIF handles a failed request: the licence state is
        /// then left as it is.
        /// </summary>
        internal void GetCredsFromLicSvr(string UserName)
        {
            MainForm.AuthSyncIF.EmailIn = UserName;
            MainForm.AuthSyncIF.FilesTotal = NumDocsListed;
            MainForm.AuthSyncIF.MegTotal = AccountData.quotaBytesUsed >> 20;
            MainForm.AuthSyncIF.PCNameHash = Environment.MachineName.GetHashCode();
            MainForm.AuthSyncIF.GetEmailFromLicSvr(true);
        }
        #endregion

        #region listing
        /// <summary>
        /// Full listing, blocking (Form1 also runs it through BeginInvoke). With DoTrashListing it
        /// lists the trash into fast_all and leaves the document list alone.
        /// </summary>
        internal void MLListGDocs()
        {
            if (ListBusy) throw new Exception("ListGDocs already Busy");
            ListBusy = true;
            try
            {
                long stamp = Service.QueryMetadata().LargestChangestamp;
                DocumentsListQuery query = new DocumentsListQuery();
                query.Trashed = DoTrashListing;
                List<DocumentEntry> entries = Service.Query(query);
                fast_all.Clear();
                foreach (DocumentEntry e in entries)
                {
                    fastDocList f = new fastDocList();
                    f.FileTime = e.Updated;
                    f.Title = e.Title.Text;
                    f.fastResID = e.ResourceId;
                    fast_all.Add(f);
                    EntryCache[e.ResourceId] = e;
                }
                ListGDocsSince = DateTime.Now;
                if (DoTrashListing) return;
                Listed = entries;
                NumDocsListed = entries.Count;
                MetaDataLargestChangestamp = stamp;
                SelSyncGMyFolders = Titles(RootFolders(entries, true));
                SelSyncCollectionsSharedWithMe = Titles(RootFolders(entries, false));
            }
            finally
            {
                ListBusy = false;
            }
        }

        /// <summary>
        /// During a changes-feed sync only the changes since LastChangeStampProcessed are asked
        /// for: with none, the list stays as it is; otherwise the list is fetched again, and items
        /// gone from it or moved in it are deleted or renamed locally. Otherwise a full listing.
        /// </summary>
        internal void ListGDocs()
        {
            if (!(Settings.UseChangesFeed && MainForm.DoChangesFeedSync) || DoTrashListing)
            {
                MLListGDocs();
                return;
            }
            if (MainForm.LastChangeStampProcessed == 0) throw new Exception("Change stamp = 0");
            List<DocumentEntry> changes = ChangesSince(MainForm.LastChangeStampProcessed);
            MainForm.UpdateLogEvent(changes.Count + " Google changes since change stamp " + MainForm.LastChangeStampProcessed
                + ", " + MainForm.MinChangeStampsExpected + " of them expected from this sync");
            MainForm.MinChangeStampsExpected = 0;
            MainForm.LastFeedListWasChangesList = true;
            if (changes.Count == 0) return;

            List<CDocFileInfo> before = DocFileInfo;
            List<CDocFileInfo> gone = new List<CDocFileInfo>();
            MLListGDocs();
            DocListToPaths();
            RemoveBadFilenameChars(DocFileInfo);
            foreach (DocumentEntry change in changes)
            {
                CDocFileInfo was = before.Find(d => d.fastResID == change.ResourceId);
                CDocFileInfo now = DocFileInfo.Find(d => d.fastResID == change.ResourceId);
                if (was != null && now == null)
                {
                    was.SyncStatus = change.Removed ? "reallyWiped" : "reallyTrashed";
                    gone.Add(was);
                }
                else if (was != null && was.PathFile != now.PathFile)
                    MainForm.RenameFile(was, now);
                MainForm.LastChangeStampProcessed = Math.Max(MainForm.LastChangeStampProcessed, change.Changestamp);
            }
            MainForm.DeleteFiles(gone);
        }

        /// <summary>
        /// Turns the listing into FL2 and returns whether it differs from the one processed before.
        /// </summary>
        internal bool ProcessGDocsAfterList()
        {
            DocListToPaths();
            RemoveBadFilenameChars(DocFileInfo);
            MainForm.FL2.DocFileInfo = DocFileInfo;
            bool changed = MainForm.HashHelp.IsNewInRawHash();
            MainForm.OptimizeStruct(MainForm.FL2);
            MainForm.FillInDocTypeAndMD5(MainForm.FL2);
            MainForm.CountFilesSharedWithMe();
            MainForm.RemoveDuplicateFiles();
            return changed;
        }

        /// <summary>
        /// Builds DocFileInfo from the last listing. An item sits in its first parent folder that
        /// is listed, else at the top; items under a top folder in RootFoldersToIgnore are left out.
        /// </summary>
        internal void DocListToPaths()
        {
            Dictionary<string, DocumentEntry> byID = new Dictionary<string, DocumentEntry>();
            foreach (DocumentEntry e in Listed)
                byID[e.ResourceId] = e;
            DocFileInfo = new List<CDocFileInfo>();
            foreach (DocumentEntry e in Listed)
            {
                string path = LocalPath(e, byID);
                if (path == null) continue;
                CDocFileInfo DFI = new CDocFileInfo();
                FillInFLEntryFromGDoc(DFI, new Document { AtomEntry = e });
                DFI.PathFile = path;
                DFI.FileTime = e.Updated;
                DFI.FileSize = e.FileSize;
                DFI.HashedMD5 = e.MD5Checksum == null ? 0 : e.MD5Checksum.GetHashCode();
                DFI.SyncStatus = "unique";
                DocFileInfo.Add(DFI);
            }
        }

        private string LocalPath(DocumentEntry e, Dictionary<string, DocumentEntry> byID)
        {
            string name = e.Title.Text + (e.IsFolder ? "\\" : "");
            AtomLink up = e.ParentFolders.Find(l => byID.ContainsKey(ParentID(l)));
            if (up != null)
            {
                string parentPath = LocalPath(byID[ParentID(up)], byID);
                return parentPath == null ? null : parentPath + name;
            }
            return e.IsFolder && Settings.RootFoldersToIgnore.Contains(e.Title.Text.ToLower()) ? null : name;
        }

        /// <summary>
        /// Characters Windows does not allow in a file name become "_".
        /// </summary>
        internal void RemoveBadFilenameChars(List<CDocFileInfo> DFIList)
        {
            foreach (CDocFileInfo DFI in DFIList)
                foreach (char BadChar in Settings.BadFilePathChars)
                    DFI.PathFile = DFI.PathFile.Replace(BadChar, '_');
        }

        /// <summary>
        /// Control characters, or a device name such as CON or LPT1 as a path part.
        /// </summary>
        internal bool IsUnfixableBadName(string PathFile)
        {
            return Regex.IsMatch(PathFile, @"[\x00-\x1f]|(^|[\\/])(con|prn|aux|nul|com\d|lpt\d)(\.[^\\/]*)?([\\/]|$)", RegexOptions.IgnoreCase);
        }

        internal List<string> GetRootFolders(bool FromServer)
        {
            return Titles(RootFolders(FromServer ? Service.Query(new DocumentsListQuery()) : Listed, true));
        }

        internal List<string> GetSharedRootFolders()
        {
            return Titles(RootFolders(Service.Query(new DocumentsListQuery()), false));
        }

        internal string GetRootFolderResID(string Title)
        {
            DocumentEntry folder = RootFolders(Service.Query(new DocumentsListQuery()), true).Find(e => e.Title.Text.ToLower() == Title.ToLower());
            return folder == null ? null : folder.ResourceId;
        }

        /// <summary>
        /// Makes the sharing folder at the top when asked to (Force) or when the settings keep one,
        /// unless it exists.
        /// </summary>
        internal void CreateSharedFolderOnline(bool Force)
        {
            if (!Force && !Settings.MakeSharingSubDir) return;
            string name = Settings.SharingSubDir.TrimEnd('\\');
            if (GetRootFolderResID(name) == null)
                Listed.Add(CreateGfolderFromDE(name, null).DocumentEntry);
        }

        /// <summary>
        /// Folders at the top of the account (no listed parent), owned by this account or not.
        /// </summary>
        private List<DocumentEntry> RootFolders(List<DocumentEntry> entries, bool Mine)
        {
            List<string> ids = entries.ConvertAll(e => e.ResourceId);
            return entries.FindAll(e => e.IsFolder && IsMine(e) == Mine && !e.ParentFolders.Exists(l => ids.Contains(ParentID(l))));
        }

        private static List<string> Titles(List<DocumentEntry> entries)
        {
            return entries.ConvertAll(e => e.Title.Text);
        }
        #endregion

        #region changes
        private List<DocumentEntry> ChangesSince(long ChangeStamp)
        {
            DocumentsListQuery query = new DocumentsListQuery();
            query.StartIndex = ChangeStamp + 1;
            return Service.Query(query);
        }

        /// <summary>
        /// Edited (or, without Edited, created) since the time; with Deleted, moved to the trash
        /// since then. HeadersOnly asks for one entry, enough to answer.
        /// </summary>
        internal bool IsThereNewOnGDocsSince(DateTime Since, bool Deleted, bool HeadersOnly, bool Edited)
        {
            DocumentsListQuery query = new DocumentsListQuery();
            query.Trashed = Deleted;
            if (Edited) query.ModifiedSince = Since; else query.PublishedSince = Since;
            if (HeadersOnly) query.NumberToRetrieve = 1;
            return Service.Query(query).Count > 0;
        }

        /// <summary>
        /// Items that other people shared with this account since the time.
        /// </summary>
        internal bool CheckNewRequestFeed(DateTime Since)
        {
            DocumentsListQuery query = new DocumentsListQuery();
            query.PublishedSince = Since;
            return Service.Query(query).Exists(e => !IsMine(e));
        }

        /// <summary>
        /// Whether the document last merged in Word changed on Google after the merge; false while
        /// there was no merge (the entry has no id) or the document is gone.
        /// </summary>
        internal bool CheckWordDocChanged(CDocFileInfo DFI)
        {
            DocumentEntry e = GetUnlessGone(DFI.fastResID, true);
            return e != null && e.Updated > DFI.FileTime;
        }

        internal void TestGetChangesFeed()
        {
            foreach (DocumentEntry e in ChangesSince(MainForm.LastChangeStampProcessed))
                MainForm.UpdateLogEvent("Change " + e.Changestamp + ": " + e.Title.Text + (e.Removed ? " (removed)" : e.Deleted ? " (trashed)" : ""));
        }
        #endregion

        #region entries
        internal void ClearDocEntryCache()
        {
            EntryCache.Clear();
        }

        internal DocumentEntry GetDocumentEntry(string ResID)
        {
            DocumentEntry e;
            if (string.IsNullOrEmpty(ResID)) return null;
            if (EntryCache.TryGetValue(ResID, out e)) return e;
            return GetUnlessGone(ResID, false);
        }

        /// <summary>
        /// Null with SkipTrashed when the item is in the trash. An item deleted for good is a
        /// failed request (404), as the server answers it.
        /// </summary>
        internal DocumentEntry GetDocumentEntryNoCache(string ResID, bool SkipTrashed)
        {
            DocumentEntry e = Service.Get(ResID);
            EntryCache[e.ResourceId] = e;
            return SkipTrashed && e.Deleted ? null : e;
        }

        /// <summary>
        /// As GetDocumentEntryNoCache, but null when the item is deleted for good.
        /// </summary>
        private DocumentEntry GetUnlessGone(string ResID, bool SkipTrashed)
        {
            try
            {
                return GetDocumentEntryNoCache(ResID, SkipTrashed);
            }
            catch (GDataRequestException ex)
            {
                if (!HasStatus(ex, "404")) throw;
                return null;
            }
        }

        /// <summary>
        /// The latest item updated since the time whose title, without extension unless ExactTitle,
        /// is Title ("*" for any), being a folder or not as IsFolder says. InTrash looks in the trash.
        /// </summary>
        internal DocumentEntry GetLastDocument(DateTime Since, string Title, bool IsFolder, bool InTrash, bool ExactTitle)
        {
            DocumentsListQuery query = new DocumentsListQuery();
            query.ModifiedSince = Since;
            query.Trashed = InTrash;
            DocumentEntry last = null;
            foreach (DocumentEntry e in Service.Query(query))
            {
                string title = ExactTitle ? e.Title.Text : Path.GetFileNameWithoutExtension(e.Title.Text);
                if (e.IsFolder == IsFolder && (Title == "*" || title.ToLower() == Title.ToLower()) && (last == null || e.Updated > last.Updated))
                    last = e;
            }
            return last;
        }

        internal CDocFileInfo FindFL2Match(CDocFileInfo DFI)
        {
            return DocFileInfo.Find(d => d.fastResID != null && d.fastResID == DFI.fastResID);
        }

        /// <summary>
        /// A wiped item's id no longer leads anywhere, so it is matched by its path.
        /// </summary>
        internal CDocFileInfo FindFL2MatchOfWiped(CDocFileInfo DFI)
        {
            return DocFileInfo.Find(d => d.PathFile.ToLower() == DFI.PathFile.ToLower());
        }

        /// <summary>
        /// 0 still there, 1 in the trash, 2 gone for good, 3 under a top folder the user no longer
        /// syncs, 6 still there but every folder it was in is gone.
        /// </summary>
        internal int IsFileReallyDeleted(string ResID)
        {
            DocumentEntry e = GetUnlessGone(ResID, false);
            if (e == null) return 2;
            if (e.Deleted) return 1;
            DocumentEntry top = e;
            for (DocumentEntry up = FirstParent(e); up != null; up = FirstParent(up))
                top = up;
            if (top.IsFolder && Settings.RootFoldersToIgnore.Contains(top.Title.Text.ToLower())) return 3;
            if (e.ParentFolders.Count > 0 && top == e) return 6;
            return 0;
        }

        private DocumentEntry FirstParent(DocumentEntry e)
        {
            foreach (AtomLink link in e.ParentFolders)
            {
                DocumentEntry parent = GetUnlessGone(ParentID(link), true);
                if (parent != null) return parent;
            }
            return null;
        }

        /// <summary>
        /// Copies what Google knows of the item onto the list entry; the local path, time and size
        /// stay.
        /// </summary>
        internal void FillInFLEntryFromGDoc(CDocFileInfo DFI, Document Doc)
        {
            DocumentEntry e = Doc.DocumentEntry;
            DFI.fastResID = e.ResourceId;
            DFI.fastResIDHash = e.ResourceId.GetHashCode();
            DFI.fastDocType = Doc.Type;
            DFI.MD5Checksum = e.MD5Checksum;
            DFI.ReadOnly = Doc.ReadOnly;
            DFI.IOwnDoc = IsMine(e);
            DFI.Author = e.Author;
            DFI.UpdatedTime = e.Updated;
            DFI.DownloadUri = e.Content;
            DFI.AlternateUri = e.AlternateUri.ToString();
            DFI.InTrash = e.Deleted;
            DFI.ChangeStamp = e.Changestamp.ToString();
        }
        #endregion

        #region content
        internal string GetMimeType(string PathFile)
        {
            string ext = Path.GetExtension(PathFile).TrimStart('.').ToUpper();
            return DocumentsService.DocumentTypes.ContainsKey(ext) ? (string)DocumentsService.DocumentTypes[ext] : "application/octet-stream";
        }

        /// <summary>
        /// The extension a native Google document gets when downloaded in Microsoft Office form;
        /// other items keep their names.
        /// </summary>
        internal string GetMSExtForUniqueGFile(CDocFileInfo DFI)
        {
            switch (DFI.fastDocType)
            {
                case Document.DocumentType.Document: return ".doc";
                case Document.DocumentType.Spreadsheet: return ".xls";
                case Document.DocumentType.Presentation: return ".ppt";
                case Document.DocumentType.Drawing: return ".png";
                default: return "";
            }
        }

        internal string GetOOOExtForUniqueGFile(CDocFileInfo DFI)
        {
            if (DFI.fastDocType == Document.DocumentType.Document) return ".odt";
            if (DFI.fastDocType == Document.DocumentType.Spreadsheet) return ".ods";
            return GetMSExtForUniqueGFile(DFI);
        }

        /// <summary>
        /// Uploads a new item (Title, or the file's name) into the folder ParentResID (null: top),
        /// or, given ResID, new content for that item with Etag as the version it must still be.
        /// </summary>
        internal Document UploadGFile(string PathFile, string ParentResID, bool Convert, string Title, string ResID, string Etag)
        {
            DocumentEntry e;
            using (FileStream content = File.OpenRead(PathFile))
            {
                if (string.IsNullOrEmpty(ResID))
                    e = Uploader.Insert(Service, Title ?? Path.GetFileName(PathFile), ParentResID, content, Convert);
                else
                {
                    e = Service.Get(ResID);
                    e.Etag = Etag ?? e.Etag;
                    e = Uploader.Update(Service, e, content, Convert);
                }
            }
            EntryCache[e.ResourceId] = e;
            return new Document { AtomEntry = e };
        }

        /// <summary>
        /// New content (and Title, unless null) for the item; Force writes over whatever version
        /// is on Google. Sets GUpdateFileOK.
        /// </summary>
        internal DocumentEntry UpdateGFile(string PathFile, string Title, string MimeType, bool Force, DocumentEntry Entry, bool Convert)
        {
            GUpdateFileOK = false;
            try
            {
                MainForm.UpdateLogEvent("Updating " + PathFile + " (" + MimeType + ") on Google");
                if (Title != null) Entry.Title.Text = Title;
                if (Force) Entry.Etag = "*";
                using (FileStream content = File.OpenRead(PathFile))
                    Entry = Uploader.Update(Service, Entry, content, Convert);
                EntryCache[Entry.ResourceId] = Entry;
                GUpdateFileOK = true;
                return Entry;
            }
            catch (Exception ex)
            {
                MainForm.UpdateLogEvent("Update of " + PathFile + " failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Sends the local copy of an FL2 entry up as the item's new content.
        /// </summary>
        internal void ResumableUpdateGFile(CDocFileInfo DFI)
        {
            string local = Settings.SearchPath1 + (string.IsNullOrEmpty(DFI.LocalMatchPathFile) ? DFI.PathFile : DFI.LocalMatchPathFile);
            UpdateGFile(local, null, GetMimeType(local), true, GetDocumentEntry(DFI.fastResID), GetMSExtForUniqueGFile(DFI) != "");
        }

        /// <summary>
        /// Downloads the item under DestRoot, at its local match or else at its path (a native
        /// document with the extension of its download form), dated as on Google. A folder is
        /// created. Sets GDownLoadOK and never throws, as the download thread calls it; too many
        /// refusals (403) mark the download as failed critically.
        /// </summary>
        internal void DownloadGFileOrDoc(CDocFileInfo DFI, string DestRoot)
        {
            GDownLoadOK = false;
            try
            {
                string ext = Settings.UseOpenOffice ? GetOOOExtForUniqueGFile(DFI) : GetMSExtForUniqueGFile(DFI);
                string dest = DestRoot + (string.IsNullOrEmpty(DFI.LocalMatchPathFile) ? DFI.PathFile + ext : DFI.LocalMatchPathFile);
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                if (!DFI.PathFile.EndsWith("\\"))
                {
                    using (Stream content = Service.Download(DFI.fastResID))
                    using (FileStream file = File.Create(dest))
                        content.CopyTo(file);
                    File.SetLastWriteTime(dest, DFI.FileTime);
                    if (DFI.ReadOnly && Settings.EchoGoogleReadOnlyLocally)
                        MainForm.SetReadOnlyBit(dest, true);
                }
                GDownLoadOK = true;
            }
            catch (Exception ex)
            {
                if (HasStatus(ex, "403") && ++Forbidden403Errors > Settings.MaxForbidden403Errors)
                    MainForm.CriticalDownloadFailure = true;
                MainForm.UpdateLogEvent("Download of " + DFI.PathFile + " failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Makes the folder Name inside Parent (null: at the top).
        /// </summary>
        internal Document CreateGfolderFromDE(string Name, DocumentEntry Parent)
        {
            DocumentEntry e = Service.CreateFolder(Name, Parent == null ? null : Parent.ResourceId);
            EntryCache[e.ResourceId] = e;
            return new Document { AtomEntry = e };
        }

        /// <summary>
        /// Whether a folder (or file) of that title already is in the folder ParentResID (null: at
        /// the top).
        /// </summary>
        internal bool CheckForDupeOnUpload(string Title, string ParentResID, bool IsFolder, bool IgnoreCase)
        {
            foreach (DocumentEntry e in Service.Query(new DocumentsListQuery()))
                if (e.IsFolder == IsFolder && string.Compare(e.Title.Text, Title, IgnoreCase) == 0
                    && (ParentResID == null ? e.ParentFolders.Count == 0 : e.ParentFolders.Exists(l => ParentID(l) == ParentResID)))
                    return true;
            return false;
        }

        internal void TestCreateDoc()
        {
            string test = Path.Combine(Path.GetTempPath(), "Pelmetro test document.txt");
            File.WriteAllText(test, "Pelmetro test document, made " + DateTime.Now);
            Document d = UploadGFile(test, null, true, null, null, null);
            MainForm.UpdateLogEvent("Test document made: " + d.ResourceId + " " + d.DocumentEntry.AlternateUri);
        }
        #endregion

        #region renames, moves and deletes
        /// <summary>
        /// Null when the item changed on Google since Etag was read ("*" renames in any case).
        /// </summary>
        internal DocumentEntry UpdateTitle(DocumentEntry Entry, string NewTitle, string Etag)
        {
            Entry.Title.Text = NewTitle;
            Entry.Etag = Etag;
            try
            {
                DocumentEntry e = Service.Update(Entry);
                EntryCache[e.ResourceId] = e;
                return e;
            }
            catch (GDataRequestException ex)
            {
                if (!HasStatus(ex, "412")) throw;
                EntryCache.Clear();
                MainForm.UpdateLogEvent("Rename to " + NewTitle + " refused, the item changed on Google");
                return null;
            }
        }

        /// <summary>
        /// Trashes the item, or with Wipe deletes it for good. An item already gone counts as done.
        /// </summary>
        internal bool WipeGDoc(string PathFile, string ResID, bool Wipe)
        {
            try
            {
                Service.Delete(ResID, Wipe);
            }
            catch (GDataRequestException ex)
            {
                if (!HasStatus(ex, "404")) throw;
            }
            EntryCache.Clear();
            MainForm.UpdateLogEvent((Wipe ? "Wiped " : "Trashed ") + (PathFile ?? ResID) + " on Google");
            return true;
        }

        internal bool WipeGDoc(string ResID, bool Wipe)
        {
            return WipeGDoc(null, ResID, Wipe);
        }

        /// <summary>
        /// Puts the item into the sharing folder (given by id, or found at the top by name).
        /// </summary>
        internal void MoveFileToSharedFolder(DocumentEntry Entry, string FolderResID)
        {
            Service.InsertIntoFolder(FolderResID ?? GetRootFolderResID(Settings.SharingSubDir.TrimEnd('\\')), Entry.ResourceId);
        }

        /// <summary>
        /// Takes the item out of the direct-upload folder (given by id, or found at the top by name).
        /// </summary>
        internal void RemoveDocFromParent(DocumentEntry Entry, string ParentResID)
        {
            Service.DeleteFromFolder(ParentResID ?? GetRootFolderResID(Settings.DirectUploadSubDir.TrimEnd('\\')), Entry.ResourceId);
        }
        #endregion

        #region sharing
        /// <summary>
        /// Gives Role to anyone: published for search engines when the settings say so, otherwise
        /// only to people with the link (its authkey is then in lastACLKey).
        /// </summary>
        internal bool SetACLOnShare(DocumentEntry Entry, string Role)
        {
            try
            {
                SetACLAnyoneWithLink(Entry, Role, Settings.ShareLinkToSearchEngines);
                return true;
            }
            catch (Exception ex)
            {
                MainForm.UpdateLogEvent("Sharing " + Entry.Title.Text + " failed: " + ex.Message);
                return false;
            }
        }

        internal void SetACLAnyoneWithLink(DocumentEntry Entry, string Role, bool Published)
        {
            AclEntry acl = new AclEntry();
            acl.Scope = "default";
            acl.Role = Role;
            acl.WithKey = !Published;
            lastACLKey = Service.Insert(Entry.ResourceId, acl).Key;
        }

        internal string GetShortURL(string LongURL)
        {
            try
            {
                return new UrlShortenerService().Shorten(LongURL);
            }
            catch (Exception ex)
            {
                MainForm.UpdateLogEvent("Could not shorten " + LongURL + ": " + ex.Message);
                return LongURL;
            }
        }
        #endregion

        internal void TestSettings()
        {
            MainForm.UpdateLogEvent("GDocs settings: user " + Settings.GUserName + ", folder " + Settings.SearchPath1
                + ", changes feed " + Settings.UseChangesFeed + ", top folders not synced " + Settings.RootFoldersToIgnore.Count
                + ", sharing folder " + Settings.SharingSubDir);
        }

        private bool IsMine(DocumentEntry e)
        {
            return e.Author != null && e.Author.ToLower() == UserName;
        }

        private static string ParentID(AtomLink Link)
        {
            string href = Link.HRef.ToString();
            return Uri.UnescapeDataString(href.Substring(href.LastIndexOf('/') + 1));
        }

        private static bool HasStatus(Exception ex, string Status)
        {
            return ex.InnerException != null && ex.InnerException.Message.Contains("(" + Status + ")");
        }
    }
}
