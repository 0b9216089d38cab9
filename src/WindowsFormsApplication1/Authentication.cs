using System.IO;
using System.Net;
using Google.GData.Client.ResumableUpload;
using Google.GData.Documents;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// The direct sign-in to Google Docs (Form1.GDirectAuth) that gives the session cookies and
    /// token the direct upload of any file type needs, that upload itself, and the appspot
    /// licence check.
    /// </summary>
    internal class Authentication
    {
        private Form1 MainForm;
        private string UserName;
        private string Password;
        private DocumentsService Service = new DocumentsService();

        internal Cookie SID;
        internal Cookie Writely_SID;
        internal string GoogleToken;

        internal Authentication(Form1 MainForm, string UserName, string Password)
        {
            this.MainForm = MainForm;
            this.UserName = UserName;
            this.Password = Password;
        }

        /// <summary>
        /// Signs in to the Docs service (writely); the session it opens gives the cookies and the
        /// token. Throws when Google refuses the sign-in.
        /// </summary>
        internal void Auth2Gdocs()
        {
            Service.setUserCredentials(UserName, Password);
            Password = "";
            GoogleToken = Service.QueryClientLoginToken();
            SID = new Cookie("SID", GoogleToken, "/", ".google.com");
            Writely_SID = new Cookie("WRITELY_SID", GoogleToken, "/", "docs.google.com");
        }

        /// <summary>
        /// Asks the licence server, through AuthSyncIF, whether this user may sync; GotAuthFromAppspot
        /// is set from the answer.
        /// </summary>
        internal void GetAuthFromAppspot()
        {
            MainForm.AuthSyncIF.EmailIn = UserName;
            MainForm.AuthSyncIF.GetEmailFromLicSvr(true);
            MainForm.GotAuthFromAppspot = MainForm.GotAuthFromSDAuth;
        }

        /// <summary>
        /// Uploads the file as Title (new) or as new content of ResID, unconverted when
        /// ForceBinary; returns the item's resource id.
        /// </summary>
        internal string UploadFileBin(string PathFile, string Title, string ResID, bool ForceBinary)
        {
            ResumableUploader uploader = new ResumableUploader();
            using (FileStream content = File.OpenRead(PathFile))
            {
                if (string.IsNullOrEmpty(ResID))
                    return uploader.Insert(Service, Title, null, content, !ForceBinary).ResourceId;
                DocumentEntry entry = Service.Get(ResID);
                entry.Title.Text = Title;
                return uploader.Update(Service, entry, content, !ForceBinary).ResourceId;
            }
        }
    }
}
