/*
 * Backs up contacts to a CSV file at most once per 24 hours and routes command strings to
 * handlers. BackupContacts exports to a temporary file, then rotates the files so the last two
 * backups are kept. It records the backup time in the settings and saves them. HandleCommand
 * checks the command against keywords in a fixed order and hands the argument to the first handler
 * that matches.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AppSettings;
namespace PelmeTro
{
    public partial class MainForm : Form
    {
        internal SyncEngine driveService;

        internal StatusForm statusReporter;

        private NotifyIcon trayIcon;

        internal AppSettings.AppSettingsC settings;

        internal void BackupContacts()
        {
            try
            {
                if (settings.DoContactBackup)
                {
                    // Skips the backup when the last one is less than 24 hours old; a backup at
                    // 10:00 yesterday still blocks a call at 09:00 today.
                    if (settings.LastContactsBackupTime > DateTime.Now.AddHours(-24.0))
                    {
                        return;
                    }
                    statusReporter.SetDetailsText("Backing up your contacts");
                    driveService.ContactsExportPath = settings.BackupPath1 + "new_contacts.csv";
                    // When the export returns false, no files are rotated and the time is not
                    // stored, so the next call tries again.
                    if (!driveService.ExportContacts())
                    {
                        statusReporter.SetDetailsText("No contacts to backup");
                        Thread.Sleep(100);
                    }
                    else
                    {
                        string text = settings.BackupPath1 + "Google Contacts Backup.csv";
                        string text2 = settings.BackupPath1 + "Previous Google Contacts Backup.csv";
                        // The previous backup is cleared first and the current one is moved next,
                        // so each Move goes to a name that was just freed.
                        if (Alphaleonis.Win32.Filesystem.File.Exists(text2))
                        {
                            RecycleOrDelete(text2);
                        }
                        if (Alphaleonis.Win32.Filesystem.File.Exists(text))
                        {
                            Alphaleonis.Win32.Filesystem.File.Move(text, text2);
                        }
                        Alphaleonis.Win32.Filesystem.File.Move(settings.BackupPath1 + "new_contacts.csv", text);
                        // The time is stored only after the new file is in place.
                        settings.LastContactsBackupTime = DateTime.Now;
                        settings.SaveSettings();
                    }
                    statusReporter.SetDetailsText("");
                }
            }
            catch (Exception ex)
            {
                // Any failure clears the status text and is reported instead of thrown.
                statusReporter.SetDetailsText("");
                ReportError(1, ex, "Contacts backup error");
            }
        }

        public void HandleCommand(string command, string argument)
        {
            // This check is case-sensitive, while the checks below lowercase the command first.
            if (command.Contains("-show_pelmetro_balloon"))
            {
                string text = "Already running in the\r\nsystem tray or taskbar";
                trayIcon.ShowBalloonTip(settings.TooltipBalloonTime / 2, "Pelmetro", text, ToolTipIcon.Info);
                return;
            }
            // Matching is by substring and the first hit wins, so "reopen" is treated as "open".
            if (command.ToLower().Contains("open"))
            {
                HandleIpcUpload(argument, 0);
                return;
            }
            if (command.ToLower().Contains("gopn"))
            {
                OpenGoogleLinkFile(argument);
                return;
            }
            if (command.ToLower().Contains("view"))
            {
                HandleIpcUpload(argument, 1);
                return;
            }
            if (command.ToLower().Contains("upload"))
            {
                HandleIpcUpload(argument, 2);
                return;
            }
            if (command.ToLower().Contains("share"))
            {
                HandleIpcUpload(argument, 10);
                return;
            }
            if (command.ToLower().Contains("encrypt"))
            {
                HandleIpcUpload(argument, 20);
                return;
            }
            if (command.ToLower().Contains("create"))
            {
                // Only the create command gets a lowercased argument.
                OpenCreateCommand(argument.ToLower());
                return;
            }
            if (command.ToLower().Contains("makeplaylist"))
            {
                HandleIpcUpload(argument, 11);
            }
        }
    }
}
