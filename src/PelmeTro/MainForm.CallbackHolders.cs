/*
 * Nested holder classes for MainForm, each pairing a few public fields with one or two methods
 * that read those fields and apply them to the host form's controls, dialogs, status reporter or
 * log files. A caller fills in the fields, including Host, before calling the method. Some methods
 * write a result back into a field (MergeChoice, Flag) or onto the host (lastDialogResult,
 * lastPromptMessage) for the caller to read once the method returns. The file ends with a
 * parameterless delegate type and a struct laid out for native interop.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PelmeTro {

	public partial class MainForm : Form {
		private sealed class ProgressUpdater {
			public int Progress;
			public MainForm Host;

			/// <summary>
			/// ProgressBar.Value throws ArgumentOutOfRangeException when Progress lies outside the
			/// bar's Minimum..Maximum range, so callers must keep it in range.
			/// </summary>
			internal void ApplyProgress() {
				Host.fileProgress.Value = Progress;
			}
		}

		private sealed class DialogInvoker {
			public string DocumentName;
			public DialogResult MergeChoice;
			public MainForm Host;

			/// <summary>
			/// Raising the host and making it TopMost keeps the Yes/No box above other windows; the
			/// answer stays in MergeChoice for the caller, and TopMost is turned off afterwards.
			/// </summary>
			internal void ShowMergePrompt() {
				Host.BringToFront();
				Host.SetTopLevel(true);
				Host.TopMost = true;
				string message = string.Concat("Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(", DocumentName, ") \r\nDo you want to merge the local and Google Docs versions?");
				string caption = "Do you want to merge documents?";
				MessageBoxButtons buttons = MessageBoxButtons.YesNo;
				MergeChoice = MessageBox.Show(message, caption, buttons, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				Host.TopMost = false;
			}
		}

		private sealed class MergeDialogContext {
			public string DocumentName;
			public MainForm Host;

			internal void ShowMergeDialog() {
				Host.BringToFront();
				Host.SetTopLevel(true);
				Host.TopMost = true;
				MergePromptForm prompt = new MergePromptForm(string.Concat("Pelmetro detected an updated version on Google Docs of the document that you are currently editing in Word.\r\n(", DocumentName, ") \r\nDo you want to merge the local and Google Docs versions?"));
				// The finally block clears TopMost even when ShowDialog throws, so the host does
				// not stay pinned above other windows.
				try {
					Host.lastDialogResult = prompt.ShowDialog();
				} finally {
					Host.TopMost = false;
				}
				// When the user ticks the remember option, the document name is kept in
				// lastPromptMessage on the host.
				if (prompt.RememberAnswer) {
					Host.lastPromptMessage = DocumentName;
				}
			}
		}

		private sealed class CompletionInvoker {
			public bool Flag;
			public MainForm Host;

			/// <summary>
			/// Stores the CheckStorageSpace result so the caller can read Flag after this method
			/// returns.
			/// </summary>
			internal void CaptureFlag() {
				Flag = Host.CheckStorageSpace();
			}
		}

		private sealed class CounterUpdater {
			public int Count;
			public MainForm Host;

			internal void ApplyCount() {
				Host.UploadProgressBar.Value = Count;
			}
		}

		private sealed class ErrorReport {
			public int Level;
			public string Title;
			public string Message;
			public MainForm Host;

			internal void WriteLogEntry() {
				Host.statusReporter.AddEntry(Level, Title, Message);
			}

			/// <summary>
			/// ResetEntries runs before AddEntry, so the new entry is added after the reset rather
			/// than before it.
			/// </summary>
			internal void ResetAndWriteLogEntry() {
				Host.statusReporter.ResetEntries();
				Host.statusReporter.AddEntry(Level, Title, Message);
			}
		}

		private sealed class LogTextAppender {
			public string Text;
			public MainForm Host;

			internal void AppendLogLine() {
				Host.logTextBox.AppendText(Text + Environment.NewLine);
			}
		}

		private sealed class LogFileWriter {
			public string Text;
			public MainForm Host;

			internal void AppendToEventLog() {
				// Nothing is written unless LogEventsToFile is set, and any exception from the
				// append is discarded so a logging failure never reaches the caller.
				if (Host.settings.LogEventsToFile) {
					try {
						Alphaleonis.Win32.Filesystem.File.AppendAllText(Host.settings.EventFileName, Text + Environment.NewLine);
					} catch (Exception) {
					}
				}
			}
		}

		private sealed class ErrorFileWriter {
			public string Text;
			public MainForm Host;

			internal void AppendToErrorLog() {
				if (Host.settings.LogErrorsToFile) {
					try {
						// Each line is the local time in current-culture format, then "(ver. "
						// plus startupInfo plus ") ", then the text, for example "<time>(ver. X)
						// Upload failed".
						Alphaleonis.Win32.Filesystem.File.AppendAllText(Host.settings.ErrorLogFileName, DateTime.Now.ToString() + "(ver. " + Host.startupInfo + ") " + Text + Environment.NewLine);
					} catch (Exception) {
					}
				}
			}
		}

		private sealed class DialogShower {
			public ManualOAuthForm Dialog;

			internal void ShowDialogNow() {
				// ShowDialog is modal and blocks until the form closes; its result is ignored.
				Dialog.ShowDialog();
			}
		}

		private sealed class NotificationContext {
			public string Title;
			public string Message;
			public MainForm Host;

			internal void ShowNotification() {
				// Clears the reporter, adds a single level-0 entry and shows both the reporter and
				// the status form.
				Host.statusReporter.ClearEntries();
				Host.statusReporter.AddEntry(0, Title, Message);
				Host.statusReporter.Show();
				Host.ShowStatusForm();
			}

			/// <summary>
			/// Records the notice with " Ignored" appended to the title, without showing anything.
			/// </summary>
			internal void LogIgnoredNotification() {
				Host.statusReporter.AddEntry(0, Title + " Ignored", Message);
			}
		}

		private sealed class QuotaMessage {
			public string Detail;
			public MainForm Host;

			internal void ShowSubWindow() {
				QuotaExceededDialog dialog = new QuotaExceededDialog(Host, Detail);
				// ShowDialog blocks, so BringToFront and Activate only run after the dialog has
				// closed.
				dialog.ShowDialog();
				dialog.BringToFront();
				dialog.Activate();
			}
		}

		private sealed class ConfirmationResult {
			public bool Flag;
			public MainForm Host;

			internal void CaptureFlag() {
				// Stores the CheckUpdateSchedule result in Flag for the caller.
				Flag = Host.CheckUpdateSchedule();
			}
		}

		private sealed class DialogRunner {
			public ShareLinkForm Dialog;

			internal void RunDialog() {
				Dialog.ShowDialog();
			}
		}

		private sealed class StatusTextUpdate {
			public string Text;
			public MainForm Host;

			internal void ApplyText() {
				Host.SyncMenuItem.Text = Text;
			}
		}

		private sealed class EnabledUpdate {
			public bool Visible;
			public MainForm Host;

			internal void ApplyVisibility() {
				Host.updateAvailableLink.Visible = Visible;
			}
		}

		private sealed class BonusButtonUpdater {
			public bool Visible;
			public MainForm Host;

			internal void ApplyBonusState() {
				Host.bonusIcon.Visible = Visible;
				// Visible true shows the icon and labels the button "Free Bonus Quota"; false
				// hides it and uses "Invite a Friend".
				if (!Visible) {
					Host.bonusButton.Text = "Invite a Friend";
					return;
				}
				Host.bonusButton.Text = "Free Bonus Quota";
			}
		}

		private sealed class BonusButtonVisibility {
			public bool Visible;
			public MainForm Host;

			internal void ApplyBonusVisibility() {
				Host.bonusButton.Visible = Visible;
			}
		}

		private sealed class PageLoadState {
			public int ItemCount;
			public MainForm Host;

			/// <summary>
			/// recentDocs[0] is read unconditionally, so recentDocs needs at least one entry. Items
			/// 2 to 4 end up hidden, then each is shown when ItemCount exceeds its index. For
			/// example, ItemCount 3 shows items 1 to 3 and leaves item 4 hidden.
			/// </summary>
			internal void RefreshRecentItems() {
				Host.helperMenu.Enabled = true;
				Host.recentDocItem2.Visible = true;
				Host.recentDocItem2.Visible = false;
				Host.recentDocItem3.Visible = false;
				Host.recentDocItem4.Visible = false;
				Host.recentDocItem1.Text = Host.recentDocs[0].DisplayName;
				Host.recentDocItem1.Image = Host.recentDocs[0].Icon;
				if (ItemCount > 1) {
					Host.recentDocItem2.Visible = true;
					Host.recentDocItem2.Text = Host.recentDocs[1].DisplayName;
					Host.recentDocItem2.Image = Host.recentDocs[1].Icon;
				}
				if (ItemCount > 2) {
					Host.recentDocItem3.Visible = true;
					Host.recentDocItem3.Text = Host.recentDocs[2].DisplayName;
					Host.recentDocItem3.Image = Host.recentDocs[2].Icon;
				}
				if (ItemCount > 3) {
					Host.recentDocItem4.Visible = true;
					Host.recentDocItem4.Text = Host.recentDocs[3].DisplayName;
					Host.recentDocItem4.Image = Host.recentDocs[3].Icon;
				}
			}
		}

		private sealed class StatusLabelUpdater {
			public bool Visible;
			public string Text;
			public MainForm Host;

			internal void ApplyStatusLabel() {
				// Visibility and text are set together, so a hidden label still receives the new
				// text.
				Host.noticeLabel.Visible = Visible;
				Host.noticeLabel.Text = Text;
			}
		}

		private sealed class LogMessage {
			public string Text;
			public MainForm Host;

			internal void ApplyStatusText() {
				Host.statusLabel.Text = Text;
			}
		}

		private sealed class StatusImageSetter {
			public Image Image;
			public MainForm Host;

			internal void ApplyStatusImage() {
				Host.statusLabel.Image = Image;
			}
		}

		private sealed class ButtonStateUpdate {
			public bool Visible;
			public MainForm Host;

			internal void ApplyPanelVisibility() {
				Host.actionPanel.Visible = Visible;
			}
		}

		public delegate void GetDocListDelegate();

		/// <summary>
		/// Fields are laid out in declared order with one-byte packing, and strings marshal as
		/// Unicode on Windows NT-family systems because of CharSet.Auto.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto)]
		public struct NativeFileEntry {
			public IntPtr Handle;
			/// <summary>
			/// Marshalled as a 4-byte unsigned integer.
			/// </summary>
			[MarshalAs(UnmanagedType.U4)]
			public int Flags;
			public string Name;
			public string Path;
			public short Code;
			/// <summary>
			/// Marshalled as the 4-byte Win32 BOOL, not a 1-byte value.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool IsActive;
			public IntPtr Parent;
			public string Description;
		}
	}

}
