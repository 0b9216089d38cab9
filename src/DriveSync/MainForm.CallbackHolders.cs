/*
 * Nested helper classes on MainForm each pair a few public fields with one parameterless void
 * method that performs a single UI or logging step against the owning form. A caller fills the
 * fields, usually Owner and a value, then runs the method, and reads any result field such as
 * MergeChoice or IsEnabled afterwards. Every method has the shape of ActionCallback, so it can be
 * passed as that delegate. The file also declares ActionCallback itself and a sequential,
 * byte-packed NativeRecord struct for native marshalling.
 */
namespace DriveSync
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.IO;
    using Google.GData.Client;
    using Google.GData.Documents;
    using Microsoft.Win32;
    using Alphaleonis.Win32;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Windows.Forms.VisualStyles;
    

    public partial class MainForm : Form
    {
        /// <summary>
        /// Holds an InfoForm to show modally; Dialog must be set before Launch, and the call blocks
        /// until the dialog closes.
        /// </summary>
        private sealed class PrimaryDialogLauncher
        {
            public InfoForm Dialog;

            internal void Launch()
            {
                Dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Same modal show as the other InfoForm launchers; LaunchWithResult returns nothing and
        /// keeps no DialogResult.
        /// </summary>
        private sealed class PrimaryDialogLauncherResult
        {
            public InfoForm Dialog;

            internal void LaunchWithResult()
            {
                Dialog.ShowDialog();
            }
        }

        private sealed class SecondaryDialogLauncher
        {
            public InfoForm Dialog;

            internal void Launch()
            {
                Dialog.ShowDialog();
            }
        }

        private sealed class SecondaryDialogLauncherResult
        {
            public InfoForm Dialog;

            internal void LaunchWithResult()
            {
                Dialog.ShowDialog();
            }
        }

        private sealed class ProgressBarSyncer
        {
            public int Progress;
            public MainForm Owner;

            /// <summary>
            /// ProgressBar.Value throws ArgumentOutOfRangeException when Progress falls outside the
            /// bar's Minimum to Maximum, so callers must keep it in range.
            /// </summary>
            internal void SyncProgressBar()
            {
                Owner.scanProgressBar.Value = Progress;
            }
        }

        /// <summary>
        /// Asks the user whether to merge and stores the Yes or No answer in MergeChoice, which the
        /// caller reads after ShowMergePrompt returns.
        /// </summary>
        private sealed class MergePromptDisplay
        {
            public string DocumentName;
            public DialogResult MergeChoice;
            public MainForm Owner;

            internal void ShowMergePrompt()
            {
                Owner.BringToFront();
                // The form is raised and made topmost so the message box is not hidden behind
                // other windows, and TopMost is cleared once the user answers.
                Owner.SetTopLevel(true);
                Owner.TopMost = true;
                string message = "Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(" + DocumentName + ") \r\nDo you want to merge the local and Google Docs versions?";
                string caption = "Do you want to merge documents?";
                MergeChoice = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                Owner.TopMost = false;
            }
        }

        /// <summary>
        /// Shows a MergeDialog, writes its result into the owner's dialogResult field, and may
        /// record DocumentName as the owner's currentFolder.
        /// </summary>
        private sealed class MergeDialogDisplay
        {
            public string DocumentName;
            public MainForm Owner;

            internal void ShowMergeDialog()
            {
                Owner.BringToFront();
                Owner.SetTopLevel(true);
                MergeDialog dialog = new MergeDialog("Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(" + DocumentName + ") \r\nDo you want to merge the local and Google Docs versions?");
                try
                {
                    // The finally block clears TopMost even if ShowDialog throws; this method
                    // never sets TopMost to true itself.
                    Owner.dialogResult = dialog.ShowDialog();
                }
                finally
                {
                    Owner.TopMost = false;
                }
                // currentFolder changes only when the dialog's check box was ticked; otherwise the
                // owner keeps its previous value.
                if (dialog.IsChecked)
                {
                    Owner.currentFolder = DocumentName;
                }
            }
        }

        /// <summary>
        /// Copies the result of CheckAutoSave into IsEnabled so the caller can read it once
        /// ReadFlag has run.
        /// </summary>
        private sealed class AutoSaveFlagReader
        {
            public bool IsEnabled;
            public MainForm Owner;

            internal void ReadFlag()
            {
                IsEnabled = Owner.CheckAutoSave();
            }
        }

        private sealed class ProgressValueSetter
        {
            public int Progress;
            public MainForm Owner;

            internal void SetProgressValue()
            {
                Owner.exportProgressBar.Value = Progress;
            }
        }

        /// <summary>
        /// Both methods pass the same Level, Source and Message to Logger2.
        /// </summary>
        private sealed class NotificationUpdater
        {
            public int Level;
            public string Source;
            public string Message;
            public MainForm Owner;

            internal void SendNotification()
            {
                Owner.Logger2.AddEntry(Level, Source, Message);
            }

            /// <summary>
            /// Clear is called before AddEntry, so the new entry is added after the log has been
            /// cleared.
            /// </summary>
            internal void ResetAndNotify()
            {
                Owner.Logger2.Clear();
                Owner.Logger2.AddEntry(Level, Source, Message);
            }
        }

        private sealed class OutputLogAppender
        {
            public string LogLine;
            public MainForm Owner;

            internal void AppendOutput()
            {
                Owner.logBox.AppendText(LogLine + Environment.NewLine);
            }
        }

        /// <summary>
        /// Appends LogLine plus a newline to the event file, so each call adds exactly one line.
        /// </summary>
        private sealed class EventFileLogger
        {
            public string LogLine;
            public MainForm Owner;

            internal void WriteEventLog()
            {
                // Nothing is written when LogEventsToFile is false; any exception from the append
                // is caught and dropped, so a write failure never reaches the caller.
                if (Owner.Settings.LogEventsToFile)
                {
                    try
                    {
                        Alphaleonis.Win32.Filesystem.File.AppendAllText(Owner.Settings.EventFileName, LogLine + Environment.NewLine);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private sealed class ErrorFileLogger
        {
            public string LogLine;
            public MainForm Owner;

            /// <summary>
            /// Each error line is prefixed with the current time and the owner's TargetFolder, e.g.
            /// LogLine "timeout" becomes "&lt;time&gt;(ver. &lt;TargetFolder&gt;) timeout";
            /// failures are swallowed as with the event log.
            /// </summary>
            internal void WriteErrorLog()
            {
                if (Owner.Settings.LogErrorsToFile)
                {
                    try
                    {
                        Alphaleonis.Win32.Filesystem.File.AppendAllText(Owner.Settings.ErrorLogFileName, DateTime.Now.ToString() + "(ver. " + Owner.TargetFolder + ") " + LogLine + Environment.NewLine);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private sealed class DialogShower
        {
            public ManualOAuthForm Dialog;

            internal void ShowDialog()
            {
                Dialog.ShowDialog();
            }
        }

        private sealed class BalloonNoticeShower
        {
            public string NoticeTitle;
            public string NoticeText;
            public MainForm Owner;

            internal void ShowNotice()
            {
                // Reset runs before AddEntry, then the log and the status form are shown, so the
                // notice is presented to the user rather than only recorded.
                Owner.Logger2.Reset();
                Owner.Logger2.AddEntry(0, NoticeTitle, NoticeText);
                Owner.Logger2.Show();
                Owner.ShowStatusForm();
            }

            /// <summary>
            /// Unlike ShowNotice, this only records an entry with " Ignored" added to the title;
            /// nothing is reset or shown.
            /// </summary>
            internal void ShowIgnoredNotice()
            {
                Owner.Logger2.AddEntry(0, NoticeTitle + " Ignored", NoticeText);
            }
        }

        private sealed class EmbeddedDialogOpener
        {
            public string Message;
            public MainForm Owner;

            internal void OpenEmbeddedDialog()
            {
                MessageForm dialog = new MessageForm(Owner, Message);
                // ShowDialog is modal, so BringToFront and Activate run only after the user has
                // closed the dialog.
                dialog.ShowDialog();
                dialog.BringToFront();
                dialog.Activate();
            }
        }

        /// <summary>
        /// Stores the result of CheckRegistration in IsRegistered for the caller to read after
        /// ReadRegistration.
        /// </summary>
        private sealed class RegistrationStatusReader
        {
            public bool IsRegistered;
            public MainForm Owner;

            internal void ReadRegistration()
            {
                IsRegistered = Owner.CheckRegistration();
            }
        }

        private sealed class ExpiryBalloonNotifier
        {
            public string ExpiryText;
            public MainForm Owner;

            /// <summary>
            /// The balloon timeout is TooltipBalloonTime plus 9, in milliseconds as ShowBalloonTip
            /// takes it, e.g. a setting of 1000 gives 1009.
            /// </summary>
            internal void ShowExpiryBalloon()
            {
                // The title is built from "Pelmetro will expire in " plus ExpiryText, so ExpiryText
                // should read as a span such as "5 days".
                Owner.trayIcon.ShowBalloonTip(Owner.Settings.TooltipBalloonTime + 9, "Pelmetro will expire in " + ExpiryText, "Please visit the Pelmetro web site\r\nto register this copy.", ToolTipIcon.Info);
            }
        }

        private sealed class ThirdDialogLauncher
        {
            public InfoForm Dialog;

            internal void LaunchDialog()
            {
                Dialog.ShowDialog();
            }
        }

        private sealed class TitleTextSetter
        {
            public string Text;
            public MainForm Owner;

            internal void SetTitleText()
            {
                Owner.miFileRename.Text = Text;
            }
        }

        private sealed class VisibilitySetter
        {
            public bool IsVisible;
            public MainForm Owner;

            internal void SetVisibility()
            {
                Owner.miToolsHashAll.Visible = IsVisible;
            }
        }

        private sealed class BonusQuotaPanelUpdater
        {
            public bool ShowBonus;
            public MainForm Owner;

            internal void UpdateBonusPanel()
            {
                Owner.miToolsLog.Visible = ShowBonus;
                // ShowBonus true shows miToolsLog and labels miToolsVerify "Free Bonus Quota";
                // false hides miToolsLog and labels it "Invite a Friend".
                if (!ShowBonus)
                {
                    Owner.miToolsVerify.Text = "Invite a Friend";
                    return;
                }
                Owner.miToolsVerify.Text = "Free Bonus Quota";
            }
        }

        private sealed class BonusQuotaButtonVisibility
        {
            public bool ShowBonus;
            public MainForm Owner;

            internal void SetBonusButtonVisible()
            {
                Owner.miToolsVerify.Visible = ShowBonus;
            }
        }

        private sealed class FindRecentState
        {
            public int ItemCount;
            public MainForm Owner;

            /// <summary>
            /// Fills up to four menu items from the first four DocEntries; DocEntries[0] is read
            /// unconditionally, so it must hold at least one entry and at least as many entries as
            /// ItemCount, up to four.
            /// </summary>
            internal void PresentQuotaItems()
            {
                Owner.listContextMenu.Enabled = true;
                Owner.miListRemove.Visible = true;
                // The net effect of these lines is that the three optional items start hidden and
                // are shown again only when ItemCount is high enough.
                Owner.miListRemove.Visible = false;
                Owner.miListCopyPath.Visible = false;
                Owner.miListProperties.Visible = false;
                Owner.miListOpen.Text = Owner.DocEntries[0].Title;
                Owner.miListOpen.Image = Owner.DocEntries[0].Icon;
                // Each threshold reveals one more item: ItemCount 3 shows the first three and
                // leaves miListProperties hidden, while any count above 4 still shows only four.
                if (ItemCount > 1)
                {
                    Owner.miListRemove.Visible = true;
                    Owner.miListRemove.Text = Owner.DocEntries[1].Title;
                    Owner.miListRemove.Image = Owner.DocEntries[1].Icon;
                }
                if (ItemCount > 2)
                {
                    Owner.miListCopyPath.Visible = true;
                    Owner.miListCopyPath.Text = Owner.DocEntries[2].Title;
                    Owner.miListCopyPath.Image = Owner.DocEntries[2].Icon;
                }
                if (ItemCount > 3)
                {
                    Owner.miListProperties.Visible = true;
                    Owner.miListProperties.Text = Owner.DocEntries[3].Title;
                    Owner.miListProperties.Image = Owner.DocEntries[3].Icon;
                }
            }
        }

        private sealed class StatusCall
        {
            public bool IsVisible;
            public string StatusText;
            public MainForm Owner;

            /// <summary>
            /// Visibility and text are set together, so one call both shows or hides miHelpAbout
            /// and updates its label.
            /// </summary>
            internal void UpdateStatusLabel()
            {
                Owner.miHelpAbout.Visible = IsVisible;
                Owner.miHelpAbout.Text = StatusText;
            }
        }

        private sealed class MessageCall
        {
            public string StatusText;
            public MainForm Owner;

            /// <summary>
            /// Sets only the text of miHelpUpdates; its image is set separately through ImageCall.
            /// </summary>
            internal void SetStatusText()
            {
                Owner.miHelpUpdates.Text = StatusText;
            }
        }

        private sealed class ImageCall
        {
            public Image StatusImage;
            public MainForm Owner;

            internal void SetStatusImage()
            {
                Owner.miHelpUpdates.Image = StatusImage;
            }
        }

        private sealed class ProgressCall
        {
            public bool IsToolVisible;
            public MainForm Owner;

            /// <summary>
            /// Only toggles miHelpSite's visibility; its text and image are left as they are.
            /// </summary>
            internal void SetToolVisible()
            {
                Owner.miHelpSite.Visible = IsToolVisible;
            }
        }

        /// <summary>
        /// Parameterless void delegate; every holder method above matches this shape.
        /// </summary>
        public delegate void ActionCallback();

        /// <summary>
        /// Pack = 1 removes padding between fields, so the native side must expect the exact field
        /// order and sizes shown; CharSet.Auto marshals the strings as Unicode on NT-based Windows.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
        public struct NativeRecord
        {
            public IntPtr Handle;
            /// <summary>
            /// Marshalled as a 4-byte unsigned value even though the managed type is a signed
            /// Int32.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public Int32 Flags;
            public String Title;
            public String Path;
            /// <summary>
            /// With Pack = 1, this 2-byte field is followed directly by IsEnabled with no alignment
            /// gap.
            /// </summary>
            public Int16 Id;
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL rather than a 1-byte value.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool IsEnabled;
            public IntPtr Reserved;
            public String Tip;
        }
    }
}
