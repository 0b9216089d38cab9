/*
 * Builds an encrypted license-check request, sends it over HTTP and applies the server's encrypted
 * reply headers to the main form's license state. The constructor loads two keys: RSAEngine1 with
 * pubKey encrypts the outgoing email and usage figures into the query string, and RSAEngine2 with
 * pvtKey2 decrypts the SDID, SDEX, SDER, SDTR, SDFL, SDOV, SDLT and SDDE values taken from the
 * response headers. Callers set EmailIn, Ver100, FilesTotal, MegTotal and PCNameHash, then call
 * GetEmailFromLicSvr, which writes its results straight into Form1 fields and menu visibility.
 * Once the form's GotAuthFromSDAuth flag is true, later calls return at once.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RSAUtils;

namespace WindowsFormsApplication1
{
    class AuthSyncIFC
    {
        /// <summary>
        /// RSAEngine1 only encrypts outgoing data with pubKey, and RSAEngine2 only decrypts reply
        /// headers with pvtKey2, so the two keys are never mixed.
        /// </summary>
        private RSAEngine RSAEngine1;
        private RSAEngine RSAEngine2;
        private CheckEmail.CheckEmailAddress ChkE;

        private string pubKey;
        private string pvtKey2;
        private Form1 MainForm;

        /// <summary>
        /// These inputs are read each time GenURL runs, so they must be set before
        /// GetEmailFromLicSvr is called; until then Ver100 is "1" and both totals are 1.
        /// </summary>
        internal string EmailIn = "";
        internal string Ver100 = "1";
        internal long FilesTotal = 1;
        internal long MegTotal = 1;
        internal DateTime ExpiryDate;
        internal int PCNameHash;

        internal AuthSyncIFC(Form1 MainForm)
        {
            this.MainForm = MainForm;
            RSAEngine1 = new RSAEngine();
            RSAEngine2 = new RSAEngine();
            pubKey = RSAEngine1.LoadKey("publickey.xml");
		    pvtKey2 = RSAEngine2.LoadKey("privatekey2.xml");
            ChkE = new CheckEmail.CheckEmailAddress();

        }

        /// <summary>
        /// Both parts are built fresh on every call, so the URL always reflects the current field
        /// values; each part is already escaped, so the concatenation needs no further encoding.
        /// </summary>
        internal string GenURL()
        {
            string sURL = "http://auth.example/updatecheck.aspx?token=" + GenToken() + "&auth=" + GenAuth();
            return sURL;
        }

		private string GenToken()
		{
            // CheckEmail returns null for a rejected address; the throw below is caught in
            // GetEmailFromLicSvr and reported as a failed login.
            CheckEmail.CheckEmailAddress ChkE = new CheckEmail.CheckEmailAddress();
            string checkedEmail = ChkE.CheckEmail(EmailIn);
            if (checkedEmail == null)
            {
                //email failed check
                throw new Exception("Gentoken: Invalid short email");
            }
            string sEncrypted = RSAEngine1.EncryptData(checkedEmail, pubKey);
            // Escaping keeps characters in the ciphertext from breaking the query string.
            return Uri.EscapeDataString(sEncrypted);
		}


        private string GenAuth()
        {
            
            DateTime nowDate;
            try
            {
                nowDate = DateTime.Now;
                nowDate.ToShortDateString();

            }
            catch { }

            // The whole pseudo query string is encrypted as one value; for example Ver100 "1",
            // FilesTotal 1, MegTotal 1 and PCNameHash 0 give "&ver100=1&ft=1&mb=1&pc=0&end" before
            // encryption.
            string sAuthString = "&ver100=" + Ver100 + "&ft=" + FilesTotal + "&mb=" + MegTotal + "&pc=" + PCNameHash + "&end";
            string sEncrypted = RSAEngine1.EncryptData(sAuthString, pubKey);
            return Uri.EscapeDataString(sEncrypted);
            
       }



        /// <summary>
        /// Does one request and response; every exception ends in the catch below and is reported
        /// through ProgramErrorHandler, and this method never retries by itself.
        /// </summary>
        internal void GetEmailFromLicSvr(bool UseSSL)
        {
            if (MainForm.GotAuthFromSDAuth)
            {
                return;
            }

            try
            {

                string uriString = GenURL();
                // Resetting first means a failed attempt leaves the over-limit count at zero
                // instead of the previous result.
                MainForm.LicServerOverFileLimit = 0;

                if (UseSSL)
                {
                    // Only the scheme changes; host, path and query stay the same.
                    uriString = uriString.Replace("http:", "https:");
                }
                MainForm.UpdateLogEvent("Auth URL = " + uriString);

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uriString);
                req.Method = "GET";
                req.AllowWriteStreamBuffering = false;
                req.Accept = "application/x-ms-application, image/gif, application/xaml+xml, application/x-ms-xbap, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-silverlight, application/x-shockwave-flash, application/vnd.ms-xpsdocument, */*";
                req.UserAgent = @"Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB5; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET CLR 1.1.4322; .NET CLR 3.0.04506.30; InfoPath.2; Media Center PC 5.0; SLCC1; FDM; OfficeLiveConnector.1.4; OfficeLivePatch.1.3)";
                req.AllowAutoRedirect = true;

                // GetResponse throws a WebException on an error status, which goes to the catch.
                HttpWebResponse resp = (HttpWebResponse)req.GetResponse();

                Stream receiveStream = resp.GetResponseStream();
                StreamReader reader = new StreamReader(receiveStream, Encoding.UTF8);
                // The body is only checked for being non-empty; every license value comes from the
                // headers.
                string htmlContent = reader.ReadToEnd();

                receiveStream.Close();
                reader.Close();

                // The headers are flattened to text, and getBetween takes what lies between a name
                // such as "SDID=" and the next ";", so each value must be followed by a semicolon.
                string headerTxt = resp.Headers.ToString();
                string SDID = MainForm.getBetween(headerTxt, "SDID=", ";");
                string sDIDDecrypted = RSAEngine2.DecryptData(SDID, pvtKey2);
                string tmpEmail = "";
                // Cleared here, the flag becomes true only if the decrypted SDID passes the email
                // check.
                MainForm.GotAuthFromSDAuth = false;
                if (!String.IsNullOrEmpty(htmlContent))
                {
                    // The server reports its own failure with this literal text, which is only
                    // seen after decryption.
                    if (sDIDDecrypted != "Auth server failure")
                    {
                        CheckEmail.CheckEmailAddress ChkE = new CheckEmail.CheckEmailAddress();
                        tmpEmail = ChkE.CheckEmail(sDIDDecrypted);

                        if (tmpEmail != null)
                        {
                            MainForm.UpdateLogEvent("MainForm.GotAuthFromSDAuth is true: " + tmpEmail);
                            MainForm.GotAuthFromSDAuth = true;
                        }
                    }
                }

                // A failed login skips every step below, so the form keeps its earlier license
                // values.
                if (!MainForm.GotAuthFromSDAuth)
                {
                    MainForm.ProgramErrorHandler(1, new Exception("Login Auth"), "Failed to complete login, retrying...");
                }

                if (MainForm.GotAuthFromSDAuth == true)
                {
                    MainForm.LicServUsername = tmpEmail;

                    string SDEX;
                    SDEX = MainForm.getBetween(headerTxt, "SDEX=", ";");

                    string licServerExp;
                    // No SDEX header means an old license server, so the form falls back to not
                    // expired, not trial and no register option.
                    if (!String.IsNullOrEmpty(SDEX))
                    {
                        licServerExp = RSAEngine2.DecryptData(SDEX, pvtKey2);
                        // Convert.ToBoolean accepts "True" or "False" in any case; other text
                        // throws, and the fields after this one are then left unset.
                        MainForm.LicServerExpired = Convert.ToBoolean(licServerExp);
                    }
                    else
                    {
                        //expirydate field isn't there, old Lic server
                        MainForm.LicOldLicServer = true;
                        MainForm.LicServerExpired = false;
                        MainForm.LicServerRunAsTrial = false;
                        MainForm.LicShowRegister = false;
                        MainForm.SetRegisterMenuItemVisibility(false);
                    }

                    string SDER;
                    SDER = MainForm.getBetween(headerTxt, "SDER=", ";");

                    string licErrMsg;
                    if (!String.IsNullOrEmpty(SDER))
                    {
                        licErrMsg = RSAEngine2.DecryptData(SDER, pvtKey2);
                        MainForm.LicServExpiredReason = licErrMsg;
                    }

                    string SDTR;
                    SDTR = MainForm.getBetween(headerTxt, "SDTR=", ";");

                    string licRunAsTrial;
                    if (!String.IsNullOrEmpty(SDTR))
                    {
                        licRunAsTrial = RSAEngine2.DecryptData(SDTR, pvtKey2);
                        MainForm.LicServerRunAsTrial = Convert.ToBoolean(licRunAsTrial);
                    }

                    string SDFL;
                    SDFL = MainForm.getBetween(headerTxt, "SDFL=", ";");

                    string licFiles;
                    if (!String.IsNullOrEmpty(SDFL))
                    {
                        licFiles = RSAEngine2.DecryptData(SDFL, pvtKey2);
                        MainForm.LicFileLimit = Convert.ToInt32(licFiles);
                    }

                    string SDOV;
                    SDOV = MainForm.getBetween(headerTxt, "SDOV=", ";");

                    string licOvered;
                    // The over-limit count is reset again so a reply without SDOV leaves it at
                    // zero, and whether SDOV is present also decides the invite menu item.
                    MainForm.LicServerOverFileLimit = 0;
                    if (!String.IsNullOrEmpty(SDOV))
                    {
                        licOvered = RSAEngine2.DecryptData(SDOV, pvtKey2);
                        MainForm.LicServerOverFileLimit = Convert.ToInt32(licOvered);
                        MainForm.SetInviteMenuItemVisibility(true);
                    }
                    else
                    {
                        MainForm.SetInviteMenuItemVisibility(false);
                    }


                    string SDLT;
                    SDLT = MainForm.getBetween(headerTxt, "SDLT=", ";");

                    string licType = "";
                    if (!String.IsNullOrEmpty(SDLT))
                    {
                        licType = RSAEngine2.DecryptData(SDLT, pvtKey2);
                        MainForm.LicServerLicType = licType;

                        // The match ignores case and checks for substrings, so a type such as
                        // "Trial-30" counts as trial. LastLicState 1 marks an unregistered type;
                        // moving from 1 to any other type sets it to 2 and shows the thanks
                        // balloon, which a later pass at 2 doesn't repeat.
                        if ((licType.ToLower().Contains("cancelled")) | (licType.ToLower().Contains("beta")) | (licType.ToLower().Contains("trial")))
                        {
                            MainForm.LicShowRegister = true;
                            MainForm.SetRegisterMenuItemVisibility(true);
                            MainForm.LastLicState = 1;
                        }
                        else
                        {
                            MainForm.LicShowRegister = false;
                            MainForm.SetRegisterMenuItemVisibility(false);
                            if (MainForm.LastLicState == 1)
                            {
                                MainForm.LastLicState = 2;
                                MainForm.ShowLicThanksBalloon();
                            }
                        }
                    }

                    // Beta builds before the cutoff override the server reply: not expired, no
                    // register item, no trial, and a file limit of -1.
                    if (MainForm.ThisIsABeta == true)
                    {
                        DateTime cutOff = new DateTime(2012, 2, 12);
                        if (DateTime.Now < cutOff)
                        {
                            MainForm.LicServerExpired = false;
                            MainForm.LicShowRegister = false;
                            MainForm.SetRegisterMenuItemVisibility(false);
                            MainForm.LicServerRunAsTrial = false;
                            MainForm.LicFileLimit = -1;
                        }
                    }

                    // licType is empty here when the reply had no SDLT header.
                    MainForm.UpdateErrEvent("(re)started " + licType + " Telnetec at " + DateTime.Now);

                    string SDDE;
                    SDDE = MainForm.getBetween(headerTxt, "SDDE=", ";");

                    string licSecs;
                    if (!String.IsNullOrEmpty(SDDE))
                    {
                        licSecs = RSAEngine2.DecryptData(SDDE, pvtKey2);
                        // The decrypted integer is stored as LicDaysToExpiry and used for the
                        // popup below.
                        MainForm.LicDaysToExpiry = Convert.ToInt32(licSecs);
                        
                        // This check is case-sensitive, unlike the one above, and LicServerLicType
                        // may still hold the type from an earlier reply if SDLT was missing this
                        // time; both branches show the same popup.
                        if (MainForm.LicServerLicType.Contains("cancelled") | MainForm.LicServerLicType.Contains("beta"))
                        {
                            MainForm.CheckDaysRemainingPopup((int)MainForm.LicDaysToExpiry);
                        }
                        else if (MainForm.LicServerLicType.Contains("trial"))
                        {
                            MainForm.CheckDaysRemainingPopup((int)MainForm.LicDaysToExpiry);
                        }

                    }

                }

            }
            catch (Exception exx)
            {
                // Network, decryption and conversion errors all arrive here and are logged with a
                // retry message.
                MainForm.ProgramErrorHandler(1, exx, "Failed to complete login, retrying...");
            }



        }



    }

}
