// Stand-in for the Google Data API .NET client (Google.GData.Client, Google.GData.Extensions,
// Google.GData.Documents, Google.Documents), which is not served: its entry, link, document and
// exception types, with only the members the program and its GDocsIF and Authentication call. The
// service side, which stands in for the Google Docs server, is in GDataStore.cs.
using System;
using System.Collections.Generic;
using Google.GData.Client;
using Google.GData.Documents;

namespace Google.GData.Client
{
    public class AtomUri
    {
        private readonly string uri;
        public AtomUri(string uri) { this.uri = uri; }
        public override string ToString() { return uri; }
    }

    public class AtomTextConstruct
    {
        public string Text;
    }

    public class AtomLink
    {
        public AtomUri HRef;
        public AtomLink(string href) { HRef = new AtomUri(href); }
    }

    public class AbstractEntry
    {
        public string Etag;
    }

    public class AtomEntry : AbstractEntry
    {
        public AtomTextConstruct Title = new AtomTextConstruct();
        public DateTime Updated, Published;
        // EditUri is null when the signed-in account may not change the entry.
        public AtomUri EditUri, AlternateUri;
    }

    // Base of the typed model (Google.Documents.Document): reads the Atom entry it wraps.
    public class Entry
    {
        public AtomEntry AtomEntry;
        public string Title { get { return AtomEntry.Title.Text; } }
        public DateTime Updated { get { return AtomEntry.Updated; } }
        public bool ReadOnly { get { return AtomEntry.EditUri == null; } }
    }

    // A request that failed or that the server refused, with the client's message "Execution of
    // request failed: <uri>"; the inner WebException names the HTTP status, e.g. "(404)".
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }

    public class InvalidCredentialsException : AuthenticationException
    {
        public InvalidCredentialsException(string message) : base(message) { }
    }
}

namespace Google.GData.Extensions
{
    // One sharing role of an item. Scope is a user's address or "default" (anyone); a role given
    // WithKey works only with the link's authkey, which the server returns in Key.
    public class AclEntry
    {
        public string Scope, Role, Key;
        public bool WithKey;
    }
}

namespace Google.GData.Documents
{
    public class DocumentEntry : AtomEntry
    {
        // ResourceId is "kind:id", e.g. "document:…", "folder:…", "file:…".
        public string ResourceId, MD5Checksum, Author, Content;
        public long FileSize, Changestamp;
        // Deleted: in the trash. Removed: deleted for good (only the changes feed shows it).
        public bool Deleted, Removed;
        public List<AtomLink> ParentFolders = new List<AtomLink>();
        public bool IsFolder { get { return ResourceId != null && ResourceId.StartsWith("folder:"); } }
    }

    // Trashed lists the trash instead of the live items; a StartIndex above 0 asks for the changes
    // feed (every item changed at or after that change stamp, removed ones included).
    public class DocumentsListQuery
    {
        public bool Trashed;
        public long StartIndex;
        public DateTime ModifiedSince, PublishedSince;
        public int NumberToRetrieve;
    }

    public class MetadataEntry
    {
        public long QuotaBytesTotal, QuotaBytesUsed, QuotaBytesUsedInTrash, LargestChangestamp;
        // "gmail", "apps" (a free Google Apps domain) or "premier".
        public string AccountType;
    }
}

namespace Google.Documents
{
    public class Document : Entry
    {
        // Names and order as in the client: file lists saved to disk hold these names.
        public enum DocumentType { Document, Spreadsheet, PDF, Presentation, Folder, Form, Drawing, Unknown }

        public Document() { AtomEntry = new DocumentEntry(); }
        public DocumentEntry DocumentEntry { get { return AtomEntry as DocumentEntry; } }
        public string ResourceId { get { return DocumentEntry.ResourceId; } }
        public string MD5Checksum { get { return DocumentEntry.MD5Checksum; } }

        // The kind in front of the resource id; "file:" and anything unknown give Unknown.
        public DocumentType Type
        {
            get
            {
                DocumentType type;
                return Enum.TryParse(ResourceId.Split(':')[0], true, out type) ? type : DocumentType.Unknown;
            }
        }
    }
}
