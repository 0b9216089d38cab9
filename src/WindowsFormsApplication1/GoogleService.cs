/*
 * Holds the service code and the fixed login, continue and referer addresses used to sign in to a
 * Google service. The two static presets build new instances, and the fields are set only in the
 * constructor, so each instance is read-only once made.
 */
namespace WindowsFormsApplication1
{
    internal class GoogleService
    {
        private string _service_code;
        private string _continue_url;
        private string _loginUrl;
        private string _loginRefererUrl;

        internal string ServiceCode
        {
            get { return _service_code; }
        }

        internal string ContinueUrl
        {
            get { return _continue_url; }
        }

        internal string LoginUrl
        {
            get { return _loginUrl; }
        }

        internal string LoginRefererUrl
        {
            get { return _loginRefererUrl; }
        }

        internal GoogleService(string service_code, string continueUrl, string loginRefererUrl)
        {
            _service_code = service_code;
            _continue_url = continueUrl;
            // Set without using any constructor argument, so every instance, including Spreasheet
            // with code "wise", gets this same login address.
            _loginUrl = "https://www.google.com/accounts/ServiceLogin?service=writely";
            _loginRefererUrl = loginRefererUrl;
        }


        /// <summary>
        /// Each read builds a fresh instance. The Document and Spreasheet presets pass the same
        /// referer address and differ only in service code and continue address.
        /// </summary>
        internal static GoogleService Document
        {
            get { return new GoogleService("writely", "http://docs.google.com/", "https://www.google.com/accounts/ServiceLogin?service=writely&passive=true&rm=false&continue=http%3A%2F%2Fdocs.google.com%2F%3Fui%3Dhtml%26zy%3Dl&ltmpl=default&ltmplcache=2"); }
        }

        internal static GoogleService Spreasheet
        {
            get { return new GoogleService("wise", "http://spreadsheet.google.com/", "https://www.google.com/accounts/ServiceLogin?service=writely&passive=true&rm=false&continue=http%3A%2F%2Fdocs.google.com%2F%3Fui%3Dhtml%26zy%3Dl&ltmpl=default&ltmplcache=2"); }
        }
    }
}
