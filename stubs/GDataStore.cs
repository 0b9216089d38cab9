// Stand-in for the Google Docs server behind the Google Data API client: the service side of
// Google.GData.Documents (DocumentsService) and Google.GData.Client.ResumableUpload, and the goo.gl
// URL shortener (Google.UrlShortener). The documents live in a local folder named by the environment
// variable PELMETRO_GDOCS_STORE (default $HOME/.pelmetro-gdocs-store):
//   <store>/<account>/account.xml  the account: its capacity (QuotaBytesTotal, a setting of the
//                                  store, 1 GB for a new account) and type, its change stamp, and its
//                                  items (ids, titles, owner, parent folders, times, size, MD5, trash
//                                  and removed flags, sharing roles, each item's last change stamp)
//   <store>/<account>/content/     the items' content, each file named by its item's id with
//                                  ":" turned into "_" (folders have none)
//   <store>/shorturls.xml          short links made so far
// Sign-in: a user name with a non-empty password; an empty password is refused as the client does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Google.GData.Client;
using Google.GData.Documents;
using Google.GData.Extensions;

namespace Google.GData.Documents
{
    public class DocumentsService
    {
        public class Account
        {
            public long QuotaBytesTotal = 1L << 30;
            public string AccountType;
            public long Changestamp;
            public List<Item> Items = new List<Item>();
        }

        public class Item
        {
            public string Id, Title, Owner, Md5;
            public List<string> Parents = new List<string>();
            public DateTime Updated, Published;
            public long Size, Changestamp;
            public bool Trashed, Removed;
            public List<AclEntry> Acl = new List<AclEntry>();
        }

        // Upper-case extension -> MIME type (read by the program), and the kind an upload with
        // conversion becomes.
        public static Hashtable DocumentTypes = new Hashtable();
        private static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>();
        private static readonly string[] Types = {
            "DOC application/msword document", "DOCX application/vnd.openxmlformats-officedocument.wordprocessingml.document document",
            "ODT application/vnd.oasis.opendocument.text document", "RTF application/rtf document", "TXT text/plain document",
            "HTM text/html document", "HTML text/html document", "XLS application/vnd.ms-excel spreadsheet",
            "XLSX application/vnd.openxmlformats-officedocument.spreadsheetml.sheet spreadsheet",
            "ODS application/x-vnd.oasis.opendocument.spreadsheet spreadsheet", "CSV text/csv spreadsheet",
            "TSV text/tab-separated-values spreadsheet", "TAB text/tab-separated-values spreadsheet",
            "PPT application/vnd.ms-powerpoint presentation", "PPS application/vnd.ms-powerpoint presentation",
            "PPTX application/vnd.openxmlformats-officedocument.presentationml.presentation presentation",
            "PDF application/pdf pdf", "JPG image/jpeg file", "JPEG image/jpeg file", "PNG image/png file", "GIF image/gif file" };
        private const string FeedUri = "https://docs.google.com/feeds/default/private/full/";
        private static readonly object Gate = new object();

        private string user, password;
        private bool signedIn;

        static DocumentsService()
        {
            foreach (string type in Types)
            {
                string[] part = type.Split(' ');
                DocumentTypes[part[0]] = part[1];
                Kinds[part[0]] = part[2];
            }
        }

        internal static string StoreRoot
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PELMETRO_GDOCS_STORE");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pelmetro-gdocs-store") : dir;
            }
        }

        private string AccountFile { get { return Path.Combine(StoreRoot, user, "account.xml"); } }

        public void setUserCredentials(string username, string password)
        {
            user = username.ToLower();
            this.password = password;
            signedIn = false;
        }

        // ClientLogin: returns the session token. The first sign-in of an account creates it, which is
        // its first change.
        public string QueryClientLoginToken()
        {
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
                throw new InvalidCredentialsException("Invalid credentials");
            signedIn = true;
            return Run(a =>
            {
                if (a.AccountType == null)
                {
                    a.AccountType = !user.Contains("@") || user.EndsWith("@gmail.com") || user.EndsWith("@googlemail.com") ? "gmail" : "apps";
                    a.Changestamp++;
                }
                return Guid.NewGuid().ToString("N");
            });
        }

        public MetadataEntry QueryMetadata() { return Run(a => Metadata(a)); }

        public List<DocumentEntry> Query(DocumentsListQuery query)
        {
            return Run(a =>
            {
                List<DocumentEntry> found = new List<DocumentEntry>();
                foreach (Item i in a.Items)
                {
                    if (query.StartIndex > 0 ? i.Changestamp >= query.StartIndex
                        : !i.Removed && i.Trashed == query.Trashed && i.Updated >= query.ModifiedSince && i.Published >= query.PublishedSince)
                        found.Add(ToEntry(i));
                    if (query.NumberToRetrieve > 0 && found.Count == query.NumberToRetrieve) break;
                }
                return found;
            });
        }

        public DocumentEntry Get(string resourceId) { return Run(a => ToEntry(Find(a, resourceId))); }

        public DocumentEntry CreateFolder(string title, string parentResourceId)
        {
            return Run(a => ToEntry(NewItem(a, "folder", title, parentResourceId)));
        }

        // Writes the entry's title; its Etag must be the item's current one, or "*".
        public DocumentEntry Update(DocumentEntry entry)
        {
            return Run(a =>
            {
                Item i = Writable(a, entry);
                i.Title = entry.Title.Text;
                return ToEntry(Touch(a, i));
            });
        }

        // To the trash, or for good; a folder takes its contents with it.
        public void Delete(string resourceId, bool permanently)
        {
            Run(a =>
            {
                Item i = Find(a, resourceId);
                if (i.Owner != user) throw Fail(403, "Forbidden");
                Remove(a, i, permanently);
                return true;
            });
        }

        public void InsertIntoFolder(string folderResourceId, string resourceId)
        {
            Run(a =>
            {
                Item i = Find(a, resourceId);
                string folder = Find(a, folderResourceId).Id;
                if (!i.Parents.Contains(folder))
                {
                    i.Parents.Add(folder);
                    Touch(a, i);
                }
                return true;
            });
        }

        public void DeleteFromFolder(string folderResourceId, string resourceId)
        {
            Run(a =>
            {
                Item i = Find(a, resourceId);
                if (i.Parents.Remove(folderResourceId)) Touch(a, i);
                return true;
            });
        }

        public Stream Download(string resourceId)
        {
            return Run(a =>
            {
                string file = ContentFile(Find(a, resourceId));
                return (Stream)new MemoryStream(File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
            });
        }

        // Adds or replaces the role of acl.Scope on the item; a WithKey role gets a new authkey.
        public AclEntry Insert(string resourceId, AclEntry acl)
        {
            return Run(a =>
            {
                Item i = Find(a, resourceId);
                if (!CanEdit(i)) throw Fail(403, "Forbidden");
                i.Acl.RemoveAll(r => r.Scope == acl.Scope);
                acl.Key = acl.WithKey ? Guid.NewGuid().ToString("N").Substring(0, 12) : null;
                i.Acl.Add(acl);
                i.Changestamp = ++a.Changestamp;
                return acl;
            });
        }

        // New content for a new item (entry null: titled title, in folder parent) or for entry. With
        // convert, an office file becomes a native Google document and loses its extension; native
        // documents keep no MD5.
        internal DocumentEntry Upload(DocumentEntry entry, string title, string parent, Stream content, bool convert)
        {
            MemoryStream data = new MemoryStream();
            content.CopyTo(data);
            return Run(a =>
            {
                Item i;
                if (entry == null)
                {
                    int dot = title.LastIndexOf('.');
                    string kind;
                    if (!Kinds.TryGetValue(dot < 0 ? "" : title.Substring(dot + 1).ToUpper(), out kind) || !convert && kind != "pdf")
                        kind = "file";
                    i = NewItem(a, kind, kind == "file" || kind == "pdf" ? title : title.Substring(0, dot), parent);
                }
                else
                {
                    i = Writable(a, entry);
                    if (!convert && IsNative(i)) throw Fail(400, "Bad Request");
                    i.Title = entry.Title.Text;
                    Touch(a, i);
                }
                if (Metadata(a).QuotaBytesUsed - i.Size + data.Length > a.QuotaBytesTotal) throw Fail(403, "Forbidden");
                i.Size = data.Length;
                i.Md5 = IsNative(i) ? null : BitConverter.ToString(MD5.Create().ComputeHash(data.ToArray())).Replace("-", "").ToLower();
                Directory.CreateDirectory(Path.GetDirectoryName(ContentFile(i)));
                File.WriteAllBytes(ContentFile(i), data.ToArray());
                return ToEntry(i);
            });
        }

        // Runs op on the account as stored, and stores it again when op changed it. Without a
        // sign-in the server answers 401; a store it cannot read or write is a failed request.
        private T Run<T>(Func<Account, T> op)
        {
            if (!signedIn) throw Fail(401, "Unauthorized");
            try
            {
                lock (Gate)
                {
                    Account a = Load<Account>(AccountFile);
                    long stamp = a.Changestamp;
                    T result = op(a);
                    if (a.Changestamp != stamp) Save(AccountFile, a);
                    return result;
                }
            }
            catch (IOException e) { throw new GDataRequestException("Execution of request failed", e); }
            catch (UnauthorizedAccessException e) { throw new GDataRequestException("Execution of request failed", e); }
        }

        internal static T Load<T>(string file) where T : new()
        {
            if (!File.Exists(file)) return new T();
            using (FileStream s = File.OpenRead(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(s);
        }

        internal static void Save<T>(string file, T data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream s = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(s, data);
        }

        private static GDataRequestException Fail(int code, string status)
        {
            return new GDataRequestException("Execution of request failed: " + FeedUri,
                new WebException("The remote server returned an error: (" + code + ") " + status + "."));
        }

        private MetadataEntry Metadata(Account a)
        {
            MetadataEntry m = new MetadataEntry();
            m.QuotaBytesTotal = a.QuotaBytesTotal;
            m.LargestChangestamp = a.Changestamp;
            m.AccountType = a.AccountType;
            foreach (Item i in a.Items)
            {
                if (i.Owner != user || i.Removed) continue;
                m.QuotaBytesUsed += i.Size;
                if (i.Trashed) m.QuotaBytesUsedInTrash += i.Size;
            }
            return m;
        }

        private Item Find(Account a, string resourceId)
        {
            Item i = a.Items.Find(x => x.Id == resourceId && !x.Removed);
            if (i == null) throw Fail(404, "Not Found");
            return i;
        }

        private Item NewItem(Account a, string kind, string title, string parent)
        {
            Item i = new Item();
            i.Id = kind + ":" + Guid.NewGuid().ToString("N");
            i.Title = title;
            i.Owner = user;
            if (parent != null) i.Parents.Add(Find(a, parent).Id);
            a.Items.Add(i);
            i.Published = Touch(a, i).Updated;
            return i;
        }

        private Item Writable(Account a, DocumentEntry entry)
        {
            Item i = Find(a, entry.ResourceId);
            if (!CanEdit(i)) throw Fail(403, "Forbidden");
            if (entry.Etag != "*" && entry.Etag != Etag(i)) throw Fail(412, "Precondition Failed");
            return i;
        }

        private void Remove(Account a, Item i, bool permanently)
        {
            foreach (Item child in a.Items.FindAll(x => x.Parents.Contains(i.Id) && !x.Removed))
                Remove(a, child, permanently);
            if (permanently)
            {
                i.Removed = true;
                if (File.Exists(ContentFile(i))) File.Delete(ContentFile(i));
            }
            else i.Trashed = true;
            Touch(a, i);
        }

        private static Item Touch(Account a, Item i)
        {
            i.Changestamp = ++a.Changestamp;
            i.Updated = DateTime.Now;
            return i;
        }

        private bool CanEdit(Item i)
        {
            return i.Owner == user || i.Acl.Exists(r => (r.Scope == user || r.Scope == "default") && r.Role != "reader");
        }

        private static bool IsNative(Item i)
        {
            return !(i.Id.StartsWith("file:") || i.Id.StartsWith("pdf:") || i.Id.StartsWith("folder:"));
        }

        private static string Etag(Item i) { return "\"" + i.Changestamp + "\""; }

        private string ContentFile(Item i) { return Path.Combine(StoreRoot, user, "content", i.Id.Replace(':', '_')); }

        private DocumentEntry ToEntry(Item i)
        {
            string kind = i.Id.Substring(0, i.Id.IndexOf(':')), key = i.Id.Substring(kind.Length + 1);
            DocumentEntry e = new DocumentEntry();
            e.ResourceId = i.Id;
            e.Title.Text = i.Title;
            e.Updated = i.Updated;
            e.Published = i.Published;
            e.Etag = Etag(i);
            e.MD5Checksum = i.Md5;
            e.FileSize = i.Size;
            e.Author = i.Owner;
            e.Deleted = i.Trashed;
            e.Removed = i.Removed;
            e.Changestamp = i.Changestamp;
            e.AlternateUri = new AtomUri("https://docs.google.com/" + kind + "/d/" + key + "/edit?usp=docslist");
            e.EditUri = CanEdit(i) ? new AtomUri(FeedUri + Uri.EscapeDataString(i.Id)) : null;
            e.Content = "https://docs.google.com/feeds/download/" + kind + "/Export?id=" + key;
            foreach (string parent in i.Parents)
                e.ParentFolders.Add(new AtomLink(FeedUri + Uri.EscapeDataString(parent)));
            return e;
        }
    }
}

namespace Google.GData.Client.ResumableUpload
{
    public class ResumableUploader
    {
        public DocumentEntry Insert(DocumentsService service, string title, string folderResourceId, Stream content, bool convert)
        {
            return service.Upload(null, title, folderResourceId, content, convert);
        }

        public DocumentEntry Update(DocumentsService service, DocumentEntry entry, Stream content, bool convert)
        {
            return service.Upload(entry, null, null, content, convert);
        }
    }
}

namespace Google.UrlShortener
{
    // The goo.gl shortener: the same long link always gets the same short one.
    public class UrlShortenerService
    {
        public class Link
        {
            public string Long, Short;
        }

        private static readonly object Gate = new object();

        public string Shorten(string longUrl)
        {
            lock (Gate)
            {
                string file = Path.Combine(DocumentsService.StoreRoot, "shorturls.xml");
                List<Link> links = DocumentsService.Load<List<Link>>(file);
                Link link = links.Find(l => l.Long == longUrl);
                if (link == null)
                {
                    link = new Link { Long = longUrl, Short = "https://goo.gl/" + (links.Count + 1).ToString("x6") };
                    links.Add(link);
                    DocumentsService.Save(file, links);
                }
                return link.Short;
            }
        }
    }
}
