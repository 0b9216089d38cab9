/*
 * Shows how much of the account's Google storage quota is used and offers ways to free or buy
 * space. On load, FillInFields reads the quota figures from AppController.GDocs.AccountData,
 * formats them through AppController.FormatBytes and writes them into the labels and progress bar
 * that InitializeComponent builds. The link and button handlers open pages in the browser, start
 * trash wiping, or set the flags that make the next sync remove duplicates. All of this goes
 * through the Form1 passed to the constructor, so that instance must be fully set up before the
 * form loads.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WindowsFormsApplication1
{
    public partial class QuotaUsedForm : Form
    {
        /// <summary>
        /// Win32 progress bar message and state values, sent through SendMessage in FillInFields to
        /// put progressBarQuota into its paused state.
        /// </summary>
        private const uint PbmSetState = 0x0410;
        private const uint PbstPaused = 3;

        /// <summary>
        /// Set once in the constructor; it supplies the account data, license fields, settings and
        /// actions used everywhere below.
        /// </summary>
        private Form1 AppController;

        /// <summary>
        /// Plain user32 SendMessage import, used here only to send PbmSetState to the progress
        /// bar's window handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        static extern uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        public QuotaUsedForm(Form1 mainForm)
        {
            InitializeComponent();
            // FillInFields and every handler dereference AppController, so mainForm must not
            // be null.
            AppController = mainForm;
        }

        /// <summary>
        /// FillInFields runs when the form first loads; it is internal, so the owner can call it
        /// again to refresh the labels.
        /// </summary>
        private void QuotaUsedForm_Load(object sender, EventArgs e)
        {
            FillInFields();
        }

        internal void FillInFields()
        {
            // A total of 0 or 1 takes the else branch, so every percentage below divides by a
            // total of at least 2.
            if (AppController.GDocs.AccountData.ReadMetaDataOK &&
                AppController.GDocs.AccountData.quotaBytesTotal > 1)
            {
                // Example: 3 GB used of a 15 GB total gives 20.0.
                double usedPercent = 100.0 *
                    (double)AppController.GDocs.AccountData.quotaBytesUsed /
                    (double)AppController.GDocs.AccountData.quotaBytesTotal;

                // The "#0.#" format keeps at most one decimal, so 20.0 shows as "20%" and 12.34 as
                // "12.3%".
                String usageStr = String.Format("{0:#0.#}%", usedPercent);
                String quotaStr = AppController.FormatBytes(AppController.GDocs.AccountData.quotaBytesTotal);
                String lab3str = AppController.FormatBytes(AppController.GDocs.AccountData.quotaBytesUsed) +
                    " of " + quotaStr + " used (" + usageStr + ")";
                this.labQuotaUsed.Text = lab3str;

                this.progressBarQuota.Maximum = 100;
                // Convert.ToInt32 rounds to the nearest whole number, and Math.Min caps it at 100,
                // because a Value above Maximum would throw when usage exceeds the total.
                this.progressBarQuota.Value = Math.Min(100, Convert.ToInt32(usedPercent));

                long freeBytes = AppController.GDocs.AccountData.quotaBytesTotal -
                    AppController.GDocs.AccountData.quotaBytesUsed;
                this.labSpaceFree.Text = "Space free " + AppController.FormatBytes(freeBytes);

                // Trash bytes are left out here. Example: 10 GB used, 2 GB of it in trash, 15 GB
                // total gives about 53.3%.
                double filesPercent = 100.0 *
                    ((double)(AppController.GDocs.AccountData.quotaBytesUsed -
                     AppController.GDocs.AccountData.quotaBytesUsedInTrash) /
                     (double)AppController.GDocs.AccountData.quotaBytesTotal);

                    // usageStr is reused for the files percentage, since labQuotaUsed already
                    // holds its text.
                    usageStr = String.Format("{0:#0.#}%", filesPercent);
                String filesText = "Files";
                // When NumDocsListed is 0 or less, the label keeps the plain "Files" prefix.
                if (AppController.GDocs.NumDocsListed == 1)
                    filesText = AppController.GDocs.NumDocsListed + " file";
                if (AppController.GDocs.NumDocsListed > 1)
                   filesText = AppController.GDocs.NumDocsListed + " files";

                this.labFilesUsage.Text = filesText + " and folders are using " + AppController.FormatBytes(AppController.GDocs.AccountData.quotaBytesUsed -
                    AppController.GDocs.AccountData.quotaBytesUsedInTrash) +
                    " (" + usageStr + ")";

                string trashQuotaStr = AppController.FormatBytes(AppController.GDocs.AccountData.quotaBytesUsedInTrash);

                // Trash is measured against the whole quota, not against the bytes used.
                double trashPercent = 100.0 *
                    ((double)AppController.GDocs.AccountData.quotaBytesUsedInTrash /
                     (double)AppController.GDocs.AccountData.quotaBytesTotal);

                String usageStrx = String.Format("{0:#0.#}%", trashPercent);

                this.labTrashUsage.Text = "Trash is using " + trashQuotaStr + " (" + usageStrx + ")";
                
                // Reading Handle creates the bar's window if it does not exist yet, so the message
                // always has a target.
                uint result = SendMessage(progressBarQuota.Handle,
                    PbmSetState, PbstPaused, 0);

                labSharedWithMe.Text = AppController.LicFilesSharedWithMe + " files or folders shared with me by others";

                // The Pelmetro files quota and the register link appear only when an item limit
                // applies or the edition name contains "beta".
                if(AppController.LicServerRunAsTrial || AppController.LicServerLicType.Contains("beta"))
                {
                    string fileCountText = "about " + AppController.GDocs.NumDocsListed;
                    // An exact count from the loaded file list replaces the approximate NumDocsListed,
                    // hence the "about" prefix on the fallback.
                    if (AppController.FL2 != null && AppController.FL2.DocFileInfo != null && 
                        AppController.FL2.DocFileInfo.Count > 0)
                        fileCountText = AppController.FL2.DocFileInfo.Count.ToString();

                    // With a LicFileLimit of 0 or less the label stays visible but empty, unless
                    // the beta branch below fills it.
                    labFilesQuota.Visible = true;
                    if (AppController.LicFileLimit > 0)
                        labFilesQuota.Text = "You are using " + fileCountText + " of your Pelmetro files quota of " + AppController.LicFileLimit;
                    else
                        labFilesQuota.Text = "";

                    // This overwrites whatever text the limit check above just set.
                    if (AppController.LicServerLicType.Contains("beta"))
                    {
                        int limit = AppController.LicFileLimit;
                        // A LicFileLimit of -1 counts as 0, so the text shows 250. A LicFileLimit of
                        // 100 shows 350.
                        if(limit == -1)
                            limit = 0;
                        labFilesQuota.Text = "Temporary beta unlimited file sync quota. After beta ends, " + (limit+250);
                    }

                    linkLabRegister.Visible = true;
                }
                else
                {
                    // Outside trial and beta, the Pelmetro file quota line and the register link
                    // are both hidden.
                    labFilesQuota.Visible = false;
                    linkLabRegister.Visible = false;
                }
            }
            else
            {
                // Only these labels are reset; labTrashUsage, labFilesQuota's visibility and
                // linkLabRegister keep their designer state.
                labQuotaUsed.Text = "No Quota Info";
                labSpaceFree.Text = "Problem getting space used from Google Drive";
                labFilesUsage.Text = "";
                labFilesQuota.Text = "";
                labSharedWithMe.Text = "";
                labFilesQuota.Text = "";
            }
        }

        /// <summary>
        /// Asks for confirmation first; Cancel leaves the form open and opens nothing.
        /// </summary>
        private void linkLabEmptyTrash_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult answer = MessageBox.Show("The quickest way to empty your trash is to do it in your web browser.\r\n" +
                "Pelmetro will now open your 'Trash' or 'Bin' folder on Google Docs.\r\n" +
                "Then click on the 'Empty Trash' or 'Delete Forever'.", "Empty Trash on Google", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (answer == DialogResult.OK)
            {
                String url = "";
                String domainPath = "";

                // For these account types the domain is everything after the first '@' in
                // GUserName; with no '@', IndexOf returns -1 and the whole user name is used.
                if (AppController.Settings.UserHasPremierAcct || AppController.GDocs.AccountData.IsFreeAppsAcct)
                {
                    int atIndex = AppController.Settings.GUserName.IndexOf("@");
                    domainPath = "/a/" + AppController.Settings.GUserName.Substring(atIndex + 1);
                }

                // Without a domain path the URL points to the trash of a personal account.
                url = "https://docs.google.com" + domainPath + "/#trash";
                AppController.ShowURLinBrowser(url);
                Close();
            }
        }

        private void linkLabBuyStorage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppController.ShowURLinBrowser("https://www.google.com/accounts/PurchaseStorage");
            Close();
        }

        /// <summary>
        /// btnOK is both AcceptButton and CancelButton, so Enter and Esc close the form too.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabLearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppController.ShowURLinBrowser("https://www.google.com/settings/storage");            
            Close();
        }

        /// <summary>
        /// The form closes before WipeGoogleTrash is called; this button passes 0, where the
        /// older-than-a-week button passes 7.
        /// </summary>
        private void btnWipeTrash_Click(object sender, EventArgs e)
        {
                Close();
                AppController.WipeGoogleTrash(0);                
        }

        private void btnWipeOldTrash_Click(object sender, EventArgs e)
        {           
                Close();
                AppController.WipeGoogleTrash(7);
        }

        private void btnTrashDupes_Click(object sender, EventArgs e)
        {
            DialogResult answer = MessageBox.Show("This option deletes older versions of duplicate files on Google Docs. The newest version is kept." +
                " Only duplicate files that are in the same folder are deleted." +
                " Files are deleted to the trash bin, so you can un-delete them later, if you wish.\r\n" +
                "Pelmetro will delete older duplicates on the next sync if you click OK. This next sync may be slower than usual.",
                "Do you want to delete duplicate Google files?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (answer == DialogResult.OK)
            {
                // Nothing is deleted here. The flag is acted on during the next sync, which this
                // makes a full pass: no changes feed, and every Google entry processed again.
                AppController.Settings.DeleteDuplicateGDocs = true;
                AppController.DoChangesFeedSync = false;
                AppController.HashHelp.ForceFL2Processing();
                // Shown only after the flags are set, so the user sees it only when OK was chosen.
                MessageBox.Show("Duplicates will be removed at your next sync.", "Duplicate removal set");
            }
        }

        /// <summary>
        /// The designer wires this empty handler to labFilesQuota.Click, so removing it also means
        /// removing that hookup in InitializeComponent.
        /// </summary>
        private void labFilesQuota_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unlike the other links, this one leaves the form open after RegisterPelmetro returns.
        /// </summary>
        private void linkLabRegister_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppController.RegisterPelmetro();
        }
    }
}
