/*
 * Shows the MainForm's OAuth address in an embedded browser and reads each loaded page's title to
 * learn the outcome. A title containing Success passes the text after "code=" back to
 * MainForm.Code and closes the form. A title containing denied opens the help page and, on OK,
 * goes back one page so the user can try again.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;


namespace PelmeTro
{
    public partial class OAuthBrowserForm : Form
    {
        private MainForm callForm;

        public OAuthBrowserForm(MainForm callFormI)
        {
            this.callForm = callFormI;
            InitializeComponent();

            webBrowser1.ScriptErrorsSuppressed = true;
            // Navigation starts in the constructor, so DocumentCompleted can fire as soon as the
            // first page loads.
            webBrowser1.Navigate(callForm.OAuthURL);
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            Thread.Sleep(100);
            Thread.Sleep(56);

            string myTit = webBrowser1.Document.Title;
            this.Text = myTit;
            // Both checks run on every page, and Success is tested first.
            if (myTit.Contains("Success"))
            {                
                callForm.Code = callForm.ExtractAfter(myTit, "code=");
                this.Close();
            }
            if (myTit.Contains("denied"))
            {
                callForm.UpdateStatusLabel("OAuth not given by user");
                callForm.OpenUrl(callForm.settings.OAuthHelpURL);
                if (MessageBox.Show("Pelmetro requires access to your Google account in order to work.\r\nClick OK to re-try to give it access.\r\n(Note that the old method of just providing a password is not recommended by Google as it is an obsolescent feature, and will no longer work after April 2015)", "Access required in order to sync", MessageBoxButtons.OK, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    // Returning to the previous page brings back the consent screen for another
                    // attempt.
                    webBrowser1.GoBack();
                }
                else
                {
                    // Code is cleared before closing, so the caller sees no authorisation code.
                    callForm.Code = "";
                    this.Close();
                }
            }
        }
    }
}
