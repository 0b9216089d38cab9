/*
 * Holds one key and one value as two public string fields with no behavior or checks; both stay
 * null until a caller sets them.
 */
using System.IO;
using System.Windows.Forms;

using Google.GData.Client;
using Google.GData.Extensions;

using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;

using Google.Documents;

using Alphaleonis.Win32.Filesystem;

using AppSettings;
using System.Xml.Serialization;

using System.Security.Cryptography;
using System.Timers;
using LocalFileListGen;
using Google.GData.Documents;
using File = Alphaleonis.Win32.Filesystem.File;

namespace DriveSync
{
    public class StringPair
    {
        public string Key;
        public string Value;
    }
}
