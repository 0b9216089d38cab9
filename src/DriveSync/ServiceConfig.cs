/*
 * Holds fixed settings for one remote service: a service name, a base address, a login address and
 * a continue address. Two static properties build the preset configurations, and callers read
 * values only through getters, so an instance never changes after construction.
 */
namespace DriveSync
{
    class ServiceConfig
    {
        private string serviceName;
        private string baseUrl;
        private string loginUrl;
        private string continueUrl;
        internal ServiceConfig
        (string serviceName, string baseUrl,
        string continueUrl)
        {
            this.serviceName = serviceName;
            this.baseUrl = baseUrl;
            // The login address is not a constructor parameter, so every instance gets this same
            // value whatever service it describes.
            this.loginUrl = "https://www.google.com/accounts/ServiceLogin?service=writely";
            this.continueUrl = continueUrl;
        }
        internal string ServiceName
        {
            get { return serviceName; }
        }

        internal string BaseUrl
        {
            get { return baseUrl; }
        }

        internal string LoginUrl
        {
            get { return loginUrl; }
        }

        internal string ContinueUrl
        {
            get { return continueUrl; }
        }
        /// <summary>
        /// Each read builds a new instance rather than returning a shared one.
        /// </summary>
        internal static ServiceConfig DocsService
        {
            get
            {
                return
                    new ServiceConfig(
                        "writely", "http://docs.google.com/",
                        "https://www.google.com/accounts/ServiceLogin?service=writely&passive=true&rm=false&continue=http%3A%2F%2Fdocs.google.com%2F%3Fui%3Dhtml%26zy%3Dl&ltmpl=default&ltmplcache=2");
            }
        }

        internal static ServiceConfig SpreadsheetService
        {
            get
            {
                return
                    new ServiceConfig(
                        "wise", "http://spreadsheet.google.com/",
                        "https://www.google.com/accounts/ServiceLogin?service=writely&passive=true&rm=false&continue=http%3A%2F%2Fdocs.google.com%2F%3Fui%3Dhtml%26zy%3Dl&ltmpl=default&ltmplcache=2");
            }
        }
    }
}
