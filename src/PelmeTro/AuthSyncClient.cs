/*
 * Runs a licence check against a remote server and copies the server's answer into shared MainForm
 * state. The constructor loads a public key, which encrypts the outgoing query values, and a
 * private key, which decrypts the values the server returns inside named response-header fields.
 * RunAuthCheck builds the URL from GenToken and CreateAuth and sends a GET. It sets
 * LicenseCheckDone only when the body is non-empty and the decrypted SDID value is usable, and
 * only then reads the remaining fields into MainForm. When the server enables it, branding text
 * and an image are also fetched.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;


namespace PelmeTro
{

    internal class AuthSyncClient
    {
        internal DateTime createdDate;
        internal int computerCount;
        /// <summary>
        /// GenToken decodes this with TokenCodec.DecryptReturnArray2 and throws if that gives null,
        /// so it must hold a decodable value before BuildUpdateCheckUrl is called.
        /// </summary>
        internal string shortEmail = "";
        /// <summary>
        /// versionCode, featureTier, mailboxCount and computerCount are sent by CreateAuth,
        /// encrypted, as the ver100, ft, mb and pc values.
        /// </summary>
        internal string versionCode = "1";
        internal long featureTier = 1;
        internal long mailboxCount = 1;
        /// <summary>
        /// Encrypts outgoing values with strpublickey.
        /// </summary>
        RsaHelper sdcrypt;
        TokenCodec sdlib;
        /// <summary>
        /// Key text read from embedded resources; passed into every EncryptText or DecryptText call
        /// rather than held inside the helpers.
        /// </summary>
        private string strpublickey;
        private string strprivatekey;
        private MainForm mainForm;

        /// <summary>
        /// Decrypts values the server returns, always with strprivatekey.
        /// </summary>
        RsaHelper sdcrypt2;
        /// <summary>
        /// Both keys are loaded once here and reused for the life of the object, so every later
        /// call depends on these resources being readable.
        /// </summary>
        internal AuthSyncClient(MainForm mainForm)
        {
            this.mainForm = mainForm;
            sdcrypt = new RsaHelper();
            sdcrypt2 = new RsaHelper();
            strpublickey = sdcrypt.ReadEmbeddedResource("publickey.xml");
            strprivatekey = sdcrypt2.ReadEmbeddedResource("privatekey2.xml");
            sdlib = new TokenCodec();
        }

        /// <summary>
        /// Both query values come back from their builders already URL-escaped, so they are
        /// concatenated without further encoding; the fields are re-read on each call.
        /// </summary>
        internal string BuildUpdateCheckUrl()
        {
            return "http://license-server.example/updatecheck.aspx?token=" + GenToken() + "&auth=" + CreateAuth();
        }

        /// <summary>
        /// Decodes shortEmail, encrypts the result with the public key and URL-escapes it. The
        /// throw on a null decode reaches RunAuthCheck's catch and is reported there. This uses a
        /// fresh TokenCodec instead of the sdlib field.
        /// </summary>
        string GenToken()
        {
            TokenCodec sdlib = new TokenCodec();
            string ResellerEmailCrypt = sdlib.DecryptReturnArray2(shortEmail);

            if (ResellerEmailCrypt == null)
            {
                throw new Exception("Gentoken: Invalid short email");
            }
            else
            {
                return Uri.EscapeDataString(sdcrypt.EncryptText(ResellerEmailCrypt, strpublickey));
            }
        }

        /// <summary>
        /// With the default field values and computerCount left at 0, the plain text is
        /// "&amp;ver100=1&amp;ft=1&amp;mb=1&amp;pc=0&amp;end"; that whole string is encrypted with
        /// the public key and then escaped.
        /// </summary>
        string CreateAuth()
        {
            string http;
            try
            {
                DateTime today = DateTime.Now;
                http = today.ToShortDateString();
            }
            catch
            {
            }
            string http2 = "&ver100=" + versionCode + "&ft=" + featureTier + "&mb=" + mailboxCount + "&pc=" + computerCount + "&end";
            return Uri.EscapeDataString(sdcrypt.EncryptText(http2, strpublickey));

        }

        /// <summary>
        /// Encrypts the current short date with an "&amp;end" suffix; in this class it is used only
        /// to build the upgrade prompt arguments.
        /// </summary>
        string CreateAuthTest()
        {
            string timestamp = DateTime.Now.ToShortDateString() + "&end";
            return Uri.EscapeDataString(sdcrypt.EncryptText(timestamp, strpublickey));
        }

        /// <summary>
        /// Returns at once after a successful check. Every exception from building, sending,
        /// reading or decoding is caught at the bottom and passed to ReportError with code 1.
        /// </summary>
        internal void RunAuthCheck(bool httpsCheck)
        {
            if (mainForm.LicenseCheckDone) return;
            try
            {
                string myURL = BuildUpdateCheckUrl();
                // serverErrorCount is cleared before the request is sent.
                mainForm.serverErrorCount = 0;

                if (httpsCheck)
                {
                    // The query values were escaped, so they contain no raw colon and only the
                    // scheme is rewritten.
                    myURL = myURL.Replace("http:", "https:");
                }

                mainForm.LogStatus("Auth URL = " + myURL);

                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(myURL);
                webRequest.Method = "GET";
                webRequest.AllowWriteStreamBuffering = false;
                webRequest.Accept = "application/x-ms-application, image/gif, application/xaml+xml, application/x-ms-xbap, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, image/x-xbitmap, image/jpeg, image/pjpeg, application/x-silverlight, application/x-shockwave-flash, application/vnd.ms-xpsdocument, */*";
                webRequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB5; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET CLR 1.1.4322; .NET CLR 3.0.04506.30; InfoPath.2; Media Center PC 5.0; SLCC1; FDM; OfficeLiveConnector.1.4; OfficeLivePatch.1.3)";
                webRequest.AllowAutoRedirect = true;
                // GetResponse throws a WebException for a failing status or an unreachable host,
                // which goes to the catch below.
                HttpWebResponse myResp = (HttpWebResponse)webRequest.GetResponse();

                Stream respStream = myResp.GetResponseStream();
                StreamReader respStreamReader = new StreamReader(respStream, Encoding.UTF8);
                string strResp = respStreamReader.ReadToEnd();
                respStream.Close();
                respStreamReader.Close();

                // The whole header collection is flattened to one string, and each named value is
                // cut from between its "NAME=" prefix and the next semicolon.
                String cookieTmp = myResp.Headers.ToString();
                String cook1 = mainForm.ExtractBetween(cookieTmp, "SDID=", ";");

                // The decrypted SDID text decides whether the check counts as successful.
                string strResp2 = sdcrypt2.DecryptText(cook1, strprivatekey);
                string strResp3 = "";

                // Cleared here so that the flag reflects only this response.
                mainForm.LicenseCheckDone = false;
                if (!String.IsNullOrEmpty(strResp))
                {
                    // The server's failure text is matched exactly; any other decrypted value goes
                    // on to be decoded.
                    if (strResp2 != "Auth server failure")
                    {
                        TokenCodec sdlib = new TokenCodec();
                        strResp3 = sdlib.DecryptReturnArray2(strResp2);
                        if (strResp2 != null)
                        {
                            mainForm.LogStatus("MainForm.GotAuthFromSDAuth is true: " + strResp3);
                            mainForm.LicenseCheckDone = true;
                        }
                    }
                }
                if (!mainForm.LicenseCheckDone)
                {
                    // Uses the same error code and message as the catch block, so a rejected
                    // response and a thrown error look alike to ReportError.
                    mainForm.ReportError(1, new Exception("Login Auth"), "Failed to complete login, retrying...");
                }

                if (mainForm.LicenseCheckDone)
                {
                    // USER_AUTHc receives the decoded SDID text.
                    mainForm.USER_AUTHc = strResp3;

                    string cook2 = mainForm.ExtractBetween(cookieTmp, "SDEX=", ";");
                    string strExp2;
                    if (String.IsNullOrEmpty(cook2))
                    {
                        strExp2 = sdcrypt2.DecryptText(cook2, strprivatekey);
                        mainForm.ExpectedTrayVisible = Convert.ToBoolean(strExp2);
                    }
                    else
                    {
                        mainForm.pagelimitExceeded = true;
                        mainForm.ExpectedTrayVisible = false;
                        mainForm.itemLimitEnabled = false;
                        mainForm.trialover = false;
                        mainForm.SetStatusAsync(false);
                    }

                    String cook3 = mainForm.ExtractBetween(cookieTmp, "SDER=", ";");
                    String strExp3;
                    if (String.IsNullOrEmpty(cook3))
                    {
                        strExp3 = sdcrypt2.DecryptText(cook3, strprivatekey);
                        mainForm.emailRecipient = strExp3;
                    }

                    String cook4 = mainForm.ExtractBetween(cookieTmp, "SDTR=", ";");
                    String strExp4;
                    if (String.IsNullOrEmpty(cook4))
                    {
                        strExp4 = sdcrypt2.DecryptText(cook4, strprivatekey);
                        mainForm.itemLimitEnabled = Convert.ToBoolean(strExp4);
                    }

                    String cook5 = mainForm.ExtractBetween(cookieTmp, "SDFL=", ";");
                    String strExp5;
                    if (String.IsNullOrEmpty(cook5))
                    {
                        strExp5 = sdcrypt2.DecryptText(cook5, strprivatekey);
                        mainForm.itemLimit = Convert.ToInt32(strExp5);
                    }

                    String cook6 = mainForm.ExtractBetween(cookieTmp, "SDOV=", ";");
                    string strExp6;

                    mainForm.serverErrorCount = 0;
                    if (String.IsNullOrEmpty(cook6))
                    {
                        strExp6 = sdcrypt2.DecryptText(cook6, strprivatekey);
                        mainForm.serverErrorCount = Convert.ToInt32(strExp6);
                        mainForm.SetSyncStateAsync(true);
                    }
                    else
                    {
                        mainForm.SetSyncStateAsync(false);
                    }

                    String cook7 = mainForm.ExtractBetween(cookieTmp, "SDLT=", ";");
                    string strExp7 = "";

                    // The non-short-circuit | evaluates both flags. When either flag is set before
                    // a fixed cutoff date, the tray, trial and item-limit settings are forced off
                    // and itemLimit is set to -1, overriding the values read above.
                    if (mainForm.showUserNameOverride | mainForm.expiryNotified)
                    {
                        DateTime cutoffDate = new DateTime(2018, 09, 01);

                        if (DateTime.Now < cutoffDate)
                        {
                            mainForm.ExpectedTrayVisible = false;
                            mainForm.trialover = false;
                            mainForm.SetStatusAsync(false);
                            mainForm.itemLimitEnabled = false;
                            mainForm.itemLimit = -1;
                        }
                    }

                    mainForm.UpdateStatusLabel("(re)started " + strExp7 + " Pelmetro at " + DateTime.Now);

                    String cook8 = mainForm.ExtractBetween(cookieTmp, "SDDE=", ";");
                    string strExp8;
                    if (String.IsNullOrEmpty(cook8))
                    {
                        strExp8 = sdcrypt2.DecryptText(cook8, strprivatekey);
                        mainForm.lastLocalCheck2 = Convert.ToInt32(strExp8);
                        // The seven-day expiry check runs only for edition names that contain
                        // cancelled, beta or trial, and it uses the lastLocalCheck2 value just
                        // read.
                        if (mainForm.editionName.Contains("cancelled") | mainForm.editionName.Contains("beta") | mainForm.editionName.Contains("trial")) { mainForm.CheckSevenDayExpiry(mainForm.lastLocalCheck2); }
                    }

                    String cook9 = mainForm.ExtractBetween(cookieTmp, "SDBR=", ";");
                    if (String.IsNullOrEmpty(cook9))
                    {
                        string strExp9 = sdcrypt2.DecryptText(cook9, strprivatekey);
                        mainForm.HasHelpTopic = false;
                        mainForm.HasHelpTopic = Convert.ToBoolean(strExp9);

                        if (mainForm.HasHelpTopic)
                        {
                            // CustomBranding returns an empty string for any field missing from
                            // the headers, so each of these three may be empty.
                            mainForm.brandingimage = CustomBranding(cookieTmp, "SDBA=");
                            mainForm.HelpTopic = CustomBranding(cookieTmp, "SDBH=");
                            mainForm.brandingurl = CustomBranding(cookieTmp, "SDBI=");

                            if (!String.IsNullOrEmpty(mainForm.brandingurl))
                            {
                                // Only an absolute, well-formed URL is fetched; anything else
                                // produces a status-label message instead.
                                if (Uri.IsWellFormedUriString(mainForm.brandingurl, UriKind.Absolute))
                                {
                                    mainForm.brandingimageR = LoadBrandingImage(mainForm.brandingurl);
                                    mainForm.statusReporter.brandimg_update();
                                }
                                else
                                {
                                    mainForm.UpdateStatusLabel("Branding image " + mainForm.brandingurl + " is not a well formed URL. Please update it via the Reseller page.");
                                }
                            }
                        }
                    }

                    // For an expr5 edition the workers are stopped, the upgrade prompt receives a
                    // fresh token, the auth test value and the escaped user name, and a login
                    // retry is requested. An exception from GenToken here is also caught below.
                    if (mainForm.editionName.Contains("expr5"))
                    {
                        mainForm.AbortWorkers();
                        mainForm.ShowUpgradePrompt(GenToken(), CreateAuthTest(), Uri.EscapeUriString(mainForm.settings.GUserName));
                        mainForm.LoginRetryRequested = true;
                    }

                }
            }
            catch (Exception ex)
            {
                mainForm.ReportError(1, ex, "Failed to complete login, retrying...");
            }
        }


        /// <summary>
        /// Cuts the value for the given "NAME=" prefix out of the header text and decrypts it with
        /// the private key; it returns "" when the field is absent or empty.
        /// </summary>
        string CustomBranding(string response, string getFromResponse)
        {
            string responseValPlain;
            String cookieTmp1 = response;
            String cook1 = mainForm.ExtractBetween(cookieTmp1, getFromResponse, ";");
            string responseVal = "";
            if (!String.IsNullOrEmpty(cook1))
            {
                responseValPlain = sdcrypt2.DecryptText(cook1, strprivatekey);
                responseVal = responseValPlain;
            }
            return responseVal;
        }

        /// <summary>
        /// Fetches the image with a 5 second timeout. If the request or the image decoding fails,
        /// the error is reported with code 3 and null is returned.
        /// </summary>
        Image LoadBrandingImage(string brandingimageURL)
        {
            WebRequest requestPic = WebRequest.Create(brandingimageURL);
            requestPic.Timeout = 5000;

            WebResponse responsePic = null;
            Image retVal = null;

            try
            {
                if (requestPic != null)
                {
                    responsePic = requestPic.GetResponse();
                    if (responsePic != null)
                    {
                        retVal = Image.FromStream(responsePic.GetResponseStream());
                        // The accepted size is 400 to 800 pixels wide and 10 to 200 pixels high,
                        // bounds included; for example, a 300×100 image fails on width.
                        if (retVal.Height > 200 | retVal.Height < 10 | retVal.Width > 800 | retVal.Width < 400) { throw new Exception("Custom image dimensions out of bounds"); }
                    }
                }
            }
            catch (Exception ex)
            {
                mainForm.ReportError(3, ex, "Error loading custom branding image");
            }
            return retVal;
        }
    }
}
