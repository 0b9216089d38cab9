/*
 * Declares the state shared by the MainForm parts: the synced file list, drive service, encryptor,
 * folder monitor, logger, settings and the encrypted-file suffix.
 */
using System.Windows.Forms;
using AppSettings;
using LocalFileListGen;

namespace DriveSync
{
    public partial class MainForm : Form
    {
        internal FileListSD FileList;
        internal DriveService Drive;
        //for folder encryption
        internal FileEncryptor EncryptionEngine;
        private static FolderMonitor State;
        internal ActivityLogger Logger2;
        private ColumnHeader colDuration;
        internal string EncryptedExtension;
        internal AppSettingsC Settings;

    }
}
