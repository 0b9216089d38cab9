/*
 * Keeps a rotating contacts backup in the backup folder and routes command strings to document
 * actions on the main form. BackupContacts runs at most once per 24 hours: it exports contacts to
 * new_contacts.csv, hands the oldest copy to RecycleFile, renames the current backup to the
 * "Previous" name, then renames the new export into the current name. The last-backup time is
 * recorded and saved only after these renames. HandleCommand tests the command for substrings in a
 * fixed order, and the first match wins.
 */
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System;
using System.Linq;
using AppSettings;

namespace DriveSync
{
    public partial class MainForm : Form
    {
        internal DriveService  Drive;
        internal SyncLog Logger2;
        private NotifyIcon trayIcon;
        
        /// <summary>
        /// Supplies the backup folder, the backup switch, the last-backup time and the balloon
        /// time, and is saved after a successful backup.
        /// </summary>
        internal AppSettings.AppSettingsC Settings;

        internal void BackupContacts()
        {
            try
            {
                if (!Settings.DoContactBackup)
                {
                    return;
                }

                // don't backup contacts more than every 24 hours
                if (Settings.LastContactsBackupTime > DateTime.Now.AddHours(-24))
                {
                    return;
                }

                Logger2.SetStatus("Backing up your contacts");


                // save current contacts to new_contacts.csv
                Drive.ContactsExportPath = Settings.BackupPath1 + "new_contacts.csv";

                // A false result is treated as "no contacts", so no file is moved and the time is
                // not updated, and the next call tries again.
                bool backupSucceeded = Drive.ExportContacts();

                // exit if no contacts
                if (!backupSucceeded)
                {
                    Logger2.SetStatus("No contacts to backup");
                    Thread.Sleep(100);
                }
                else
                {
                    // move old file if there
                    // first save previous one as Previous Google Contacts Backup.csv

                    string previousBackup = Settings.BackupPath1 + "Google Contacts Backup.csv";
                    string previousbackup2 =  Settings.BackupPath1 + "Previous Google Contacts Backup.csv";
                    // The oldest copy is cleared first so that its name is free when the current
                    // backup is moved onto it below.
                    if (Alphaleonis.Win32.Filesystem.File.Exists(previousbackup2))
                    {
                        RecycleFile(previousbackup2);
                    }

                    if (Alphaleonis.Win32.Filesystem.File.Exists(previousBackup))
                    {
                        Alphaleonis.Win32.Filesystem.File.Move(previousBackup, previousbackup2);
                    }

                    // move new_contacts.csv to Google Contacts Backup.csv
                    Alphaleonis.Win32.Filesystem.File.Move(Settings.BackupPath1 + "new_contacts.csv", previousBackup);

                    // Any exception in the moves above skips this line, which keeps the old time
                    // so the 24-hour gate does not block a retry.
                    Settings.LastContactsBackupTime = DateTime.Now;
                    Settings.Save();
                }

                Logger2.SetStatus("");
            }
            catch (Exception ex)
            {
                Logger2.SetStatus("");

                LogError(1, ex, "Contacts backup error");
            }
        }

        /// <summary>
        /// Only the first test is case-sensitive; the rest lower-case the command. For example,
        /// "Upload" selects mode 2, and a command containing both "open" and "view" selects mode 0.
        /// A command that matches nothing does nothing.
        /// </summary>
        public void HandleCommand(string command, string path)
        {
            // quick and dirty
            if (command.Contains("-show_pelmetro_balloon"))
            {
                string message = "Already running in the\r\nsystem tray or taskbar";
                // The balloon stays up for half the configured time, so a setting of 4000 gives
                // 2000 milliseconds.
                this.trayIcon.ShowBalloonTip((this.Settings.TooltipBalloonTime / 2), "Pelmetro", message, ToolTipIcon.Info);
            }
            else if (command.ToLower().Contains("open"))
            {
                this.OpenDocument(path, 0);
            }
            else if (command.ToLower().Contains("gopn"))
            {
                this.OpenOnline(path);
            }
            else if (command.ToLower().Contains("view"))
            {
                this.OpenDocument(path, 1);
            }
            else if (command.ToLower().Contains("upload"))
            {
                this.OpenDocument(path, 2);
            }
            else if (command.ToLower().Contains("share"))
            {
                this.OpenDocument(path, 10);
            }
            else if (command.ToLower().Contains("encrypt"))
            {
                this.OpenDocument(path, 20);
            }
            else if (command.ToLower().Contains("create"))
            {
                // The path is lower-cased before it is passed on here, unlike in the other
                // branches.
                this.OpenCreateCommand(path.ToLower());
            }
            else if (command.ToLower().Contains("makeplaylist"))
            {
                this.OpenDocument(path, 11);
            }
        }
    }
}
