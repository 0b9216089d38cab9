// Stand-in for the Google Drive v2 client's data class Google.Apis.Drive.v2.Data.File (only v3 is
// served). Only the members the project reads (HashHelpC's Drive checksum overloads).
namespace Google.Apis.Drive.v2.Data
{
    public class File
    {
        public string Md5Checksum { get; set; }
        public string Title { get; set; }
        public string SelfLink { get; set; }
    }
}
