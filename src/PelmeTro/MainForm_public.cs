/*
 * Runs the upload pass of a local-to-Google-Drive sync and keeps the local, remote and result file
 * lists that feed it. ProcessUploadList walks localFileList. For each entry it skips ignored or
 * oversized files, may swap in an encrypted temporary copy, and routes the entry by its status
 * string either to UploadFileByType for new files or to TryUploadViaV2Api for updates. Both routes
 * do work only when settings.UseGDriveV2API is on. Shared counters and volatile flags are reset at
 * the start of each pass, and AbortRequested is checked before and after every entry.
 * RefreshFileLists re-reads the remote listing, compares it with the local list and rebuilds
 * ResultFileList through FillResultList, while GetDocumentType maps extensions to Google document
 * types.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util;

using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.Documents;

using Alphaleonis.Win32.Filesystem;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using System.Linq;
using System.Security.Cryptography;



namespace PelmeTro
{
	public partial class MainForm : Form
	{


		/// <summary>
		/// Byte total used only to compute the kBytes/sec figure logged at the end of
		/// ProcessUploadList.
		/// </summary>
		internal long TotalBytes;
		/// <summary>
		/// Compared with rateStep + 6, which is 8: once it equals 8 and at least one document has
		/// been uploaded, the upload loop stops early.
		/// </summary>
		private int StopThreshold = 0;
		private int ErrorCount = 0;
		/// <summary>
		/// These counters are reset to zero at the start of each ProcessUploadList pass.
		/// </summary>
		internal int FormatErrorCount = 0;
		internal int DuplicateErrorCount = 0;
		internal int PermissionErrorCount = 0;
		internal int ConvertedCount = 0;

		/// <summary>
		/// localFileList is the list the upload pass walks, and RefreshFileLists compares it
		/// against FileList; ResultFileList is rebuilt by FillResultList, and RemoteFileList is
		/// matched by path for failed downloads.
		/// </summary>
		private LocalFileListGen.FileListSD localFileList = new LocalFileListGen.FileListSD();
		private LocalFileListGen.FileListSD ResultFileList = new LocalFileListGen.FileListSD();
		private LocalFileListGen.FileListSD RemoteFileList = new LocalFileListGen.FileListSD();
		internal LocalFileListGen.FileListSD FileList = new LocalFileListGen.FileListSD();

		internal SyncEngine driveService;
		internal FileChecksumBuilder ProgressTracker;



		/// <summary>
		/// Volatile so a flag written on one thread is seen on the thread running the upload loop.
		/// </summary>
		internal volatile bool IsUploading = false;
		internal volatile bool AbortRequested = false;
		internal volatile bool ActionLoopRunning = false;

		/// <summary>
		/// Counts uploaded files whose path does not end in a backslash; ProcessUploadList never
		/// resets it, so it accumulates across passes.
		/// </summary>
		internal long FileCount = 0;
		internal bool RedoFailedFiles = false;

		internal StatusForm statusReporter;

		private System.Windows.Forms.ColumnHeader ModifiedColumn;
		private System.Windows.Forms.ProgressBar UploadProgressBar;

		internal AppSettings.AppSettingsC settings;
		/// <summary>
		/// Starts true and is set false only when the early-stop threshold ends the upload loop.
		/// </summary>
		internal bool IsSyncStopping = true;

		private void ProcessUploadList()
		{
			string status;
			int i = 0;
			DateTime startTime = DateTime.Now;

			ErrorCount = 0;
			int uploadedDocs = 0;
			int processedCount = 0;
			FormatErrorCount = 0;
			DuplicateErrorCount = 0;
			IsUploading = true;
			AbortRequested = false;
			PermissionErrorCount = 0;
			ConvertedCount = 0;

			// Declared outside the loop so the finally block can delete an encrypted copy left
			// behind when an exception escapes the per-entry handlers.
			string tempCopyPath = "";
			bool restoreOriginal;

			LogStatus("Starting upload");
			try
			{
				foreach (DocFileEntry entry in localFileList.DocFileInfo)
				{
					try
					{
						tempCopyPath = "";
						restoreOriginal = false;

						if (AbortRequested)//Abort process now
						{
							LogStatus("ProcessUploadListAbort signalled, aborting...");
							break;
						}

						//if next path is to ignore, then skip
						if (entry.IgnorePath)
						{
							if (!ShouldEncrypt(entry.FilePath))
							{
								continue;
							}
						}

						//file too big error section
						if (entry.UploadType == 4)
						{
							Exception ex = new Exception("File too big for Google Error");
							ReportError(0, ex, "Maximum size Google File size is 10GB. File ignored: " + entry.FilePath);
							continue;
						}

						status = entry.Status;

						// The encrypted-copy step is skipped for the statuses "same t", "older+1F"
						// and "older+1".
						if (status != "same t" & status != "older+1F" & status != "older+1")
						{
							if (ShouldEncrypt(entry.FilePath, entry))
							{
								//make an encrypted copy under a new name and upload that instead
								string encryptedName = AddEncryptedExtension(entry.FilePath);
								// entry.FilePath is pointed at the encrypted name so the upload
								// sends the copy, and the copy is given the original's last-write
								// time; the name is reverted after the upload.
								EncryptLocalFile(settings.SearchPath1 + entry.FilePath, settings.SearchPath1 + encryptedName);
								tempCopyPath = settings.SearchPath1 + encryptedName;
								CopyLastWriteTime(settings.SearchPath1 + entry.FilePath, tempCopyPath);
								entry.FilePath = encryptedName;
								restoreOriginal = true;
							}
						}

						// Only "unique" entries go through UploadFileByType, and only they
						// increase processedCount.
						if (status == "unique")
						{
							if (UploadFileByType(entry, true))
							{
								entry.Status = entry.Status + "_done_ok";
								if (entry.DocType != Google.Documents.Document.DocumentType.Folder)
								{
									uploadedDocs++;
								}
								processedCount++;

								if (!entry.FilePath.EndsWith("\\"))
								{
									FileCount = FileCount + 1;
								}
							}
							else
							{
								ErrorCount = ErrorCount + 1;
								// Clearing restoreOriginal on failure keeps the existing
								// unencrypted online file from being removed.
								restoreOriginal = false;
							}
						}
						else if (settings.AppOverwriteAllRemote | status == "newer-1" | status == "newer-1C")
						{
							if (TryUploadViaV2Api(entry))
							{
								entry.Status = entry.Status + "_done";
								if (entry.DocType != Google.Documents.Document.DocumentType.Folder)
								{
									if (!entry.FilePath.EndsWith("\\"))
									{
										FileCount = FileCount + 1;
									}
									uploadedDocs++;
								}
							}
							else
							{
								ErrorCount = ErrorCount + 1;
								restoreOriginal = false;
							}
						}
						else if (settings.AppDoTimeOWMerge && status == "merge-newestA")
						{
							string ext = Path.GetExtension(entry.FilePath);
							bool isWordDoc = false;
							if (ext.ToLower() == ".docx" | ext.ToLower() == ".doc")
							{
								isWordDoc = true;
							}

							// Uploads unless merging is on and the file is a Word document; for
							// example, with AppMergeFiles true, "a.docx" is left untouched and its
							// status is unchanged.
							if (!isWordDoc && settings.AppMergeFiles || !settings.AppMergeFiles)
							{
								if (TryUploadViaV2Api(entry))
								{
									entry.Status = entry.Status + "_done";
									if (entry.DocType != Google.Documents.Document.DocumentType.Folder)
									{
										if (!entry.FilePath.EndsWith("\\"))
										{
											uploadedDocs = uploadedDocs + 1;
											FileCount = FileCount + 1;
										}
									}
								}
								else
								{
									ErrorCount = ErrorCount + 1;
									restoreOriginal = false;
								}
							}
						}
						else
						{
							// Paired with the i += 1 below, this leaves the progress count
							// unchanged for entries that need no action.
							i--;
						}

						if (AbortRequested) //Abort process now
						{
							LogStatus("ProcessUploadListAbort signalled, aborting...");
							break;
						}

						// Strips the encrypted extension so entry.FilePath names the local
						// original again before it is used afterwards.
						if (ShouldEncrypt(entry.FilePath, entry))
						{
							entry.FilePath = RemoveEncryptedExtension(entry.FilePath);
						}
						if (!string.IsNullOrEmpty(tempCopyPath))
						{
							//delete the temporary copy after upload
							DeleteTempFile(tempCopyPath);
							tempCopyPath = "";
						}
						// Status differs from the saved value only after a successful upload
						// appended a suffix, so the unencrypted remote file is removed only once
						// its encrypted replacement is in place.
						if (restoreOriginal && entry.Status != status)
						{
							RemoveUnencryptedOnlineFile(entry.FilePath);
						}

						int rateStep = 2;

						if (!AbortRequested && StopThreshold == rateStep + 6 && uploadedDocs > 0)
						{
							UpdateProgress2(i);
							IsSyncStopping = false;
							break;
						}
						//keep track of files completed
						ComputeItemQuotaStatus(processedCount, 0);

						i += 1;
						UpdateProgress2(i);
						CheckTrialQuotaNotices();

					}
					catch (System.IO.FileNotFoundException ex2)
					{
						if (ShouldEncrypt(entry.FilePath))
						{
							LogStatus("Ignoring file not found on " + entry.FilePath);
						}
						else
						{
							ReportError(0, ex2, "File " + entry.FilePath + " not found to upload");
						}
					}
					catch (UnauthorizedAccessException ex3)
					{
						ReportError(0, ex3, "File " + entry.FilePath + " access is denied for now, skipping file.");
					}
					catch (System.IO.IOException ex4)
					{
						ReportError(0, ex4, "File " + entry.FilePath);
					}
				}

				DateTime endTime = DateTime.Now;
				// A tick is 100 ns, so dividing by 10^7 gives seconds; for example, 2,000,000
				// bytes over 4 s logs "500.00 kBytes/sec".
				float seconds = (endTime.Ticks - startTime.Ticks) / (float)Math.Pow(10, 7);

				if (seconds != 0)
				{
					LogStatus("Doc Upload time " + seconds + ",  " + string.Format("{0:F2}", 0.001 * (float)TotalBytes / seconds) + " kBytes/sec");
				}
				LogStatus("Upload Complete, " + ErrorCount + " errors");
			}
			catch (System.Threading.ThreadAbortException)
			{
				// The runtime re-raises ThreadAbortException after this block, so only the flag is
				// cleared here.
				IsUploading = false;
			}
			catch (Exception ex)
			{
				// General failures are reported only while the action loop is running.
				if (ActionLoopRunning)
				{
					ReportError(1, ex, "ProcessUploadList Error");
				}
			}
			finally
			{
				if (!string.IsNullOrEmpty(tempCopyPath))
				{
					//delete the temporary copy after upload
					DeleteTempFile(tempCopyPath);
					tempCopyPath = "";
				}
				IsUploading = false;
			}
		}

		/// <summary>
		/// Marshals the progress value to the UI thread with Invoke; counts outside the bar's
		/// Minimum..Maximum range are dropped without an update.
		/// </summary>
		private void UpdateProgress2(int count)
		{
			CounterUpdater closure = new CounterUpdater();
			closure.Host = this;
			closure.Count = count;
			if (closure.Count <= UploadProgressBar.Maximum & closure.Count >= UploadProgressBar.Minimum)
			{
				UploadProgressBar.Invoke(new System.Windows.Forms.MethodInvoker(closure.ApplyCount));
			}
		}


		/// <summary>
		/// Picks the source and target names and the convert flag from the account settings and
		/// entry.UploadType, and returns false when no rule matches, for example type 2 or 3
		/// without a premier or direct account.
		/// </summary>
		private bool UploadFileByType(DocFileEntry entry, bool isNew)
		{

			string sourcePath, targetName;
			int uploadType = 0;

			statusReporter.UpdateFileProgress("Uploading", entry.FilePath, 3, entry.Size);

			// Called before any branch, so it runs for every entry that reaches this method.
			bool forceConvert = settings.ConsumeForceConvertEntry(entry.FilePath);

			// Because & binds tighter than |, this reads as (premier and UploadAllNoConvert) or
			// (direct and UploadAllNoConvert).
			if (settings.UserHasPremierAcct & settings.UploadAllNoConvert | settings.UploadGDirect & settings.UploadAllNoConvert)
			{
				//retains source type
				sourcePath = entry.FilePath;
				targetName = entry.FilePath;
				return UploadDocument(sourcePath, targetName, true, entry, forceConvert);
			}

			uploadType = entry.UploadType;

			if (uploadType == 0)
			{
				sourcePath = entry.FilePath;
				targetName = entry.FilePath;
				return UploadDocument(sourcePath, targetName, true, entry, false);
			}
			//strip extensions
			if (uploadType == 1)
			{
				sourcePath = entry.FilePath;
				targetName = entry.FilePath;

				// The extension is doubled only for a type other than 0 and other than
				// Presentation; for example, if GDocsDocExt holds "doc", "r.doc" is targeted as
				// "r.doc.doc".
				if (settings.StripExtension)
				{
					if (Path.HasExtension(StripFileExtension(entry.FilePath)) & !settings.StripDottyNames)
					{
						string ext = Path.GetExtension(targetName);
						string newName = targetName;
						if ((GetDocumentType(ext) != 0 & !(GetDocumentType(ext) == Google.Documents.Document.DocumentType.Presentation)))
						{
							newName = targetName + Path.GetExtension(targetName);
						}

						targetName = newName;
					}
					else
					{
						targetName = StripFileExtension(entry.FilePath);
					}
				}
				else
				{
					string ext = Path.GetExtension(targetName);
					if ((GetDocumentType(ext) != 0 & !(GetDocumentType(ext) == Google.Documents.Document.DocumentType.Presentation)))
					{
						targetName = targetName + Path.GetExtension(targetName);
					}
				}


				return UploadDocument(sourcePath, targetName, true, entry, true);
			}

			// Types 2 and 3 upload unconverted only for premier or direct accounts with the
			// matching setting enabled.
			if (settings.UserHasPremierAcct || settings.UploadGDirect)
			{
				if (uploadType == 2 && settings.UploadOnConvFailure || uploadType == 3 && settings.UploadNonGFileTypes)
				{
					sourcePath = entry.FilePath;
					targetName = entry.FilePath;
					return UploadDocument(sourcePath, targetName, true, entry, false);
				}
			}

			if (uploadType == 6)
			{
				//retain source type during upload
				sourcePath = entry.FilePath;
				targetName = entry.FilePath;
				return UploadDocument(sourcePath, targetName, true, entry, true);
			}
			return false;
		}

		/// <summary>
		/// Returns false when the V2 API is disabled, and the caller counts that as an error.
		/// </summary>
		private bool TryUploadViaV2Api(DocFileEntry entry)
		{
			if (settings.UseGDriveV2API)
			{
				return UpdateExistingFile(entry);
			}
			else
			{
				return false;
			}
		}
		private bool IsBackupIdentical(DocFileEntry entry)
		{
			string localPath = settings.SearchPath1 + entry.FilePath;
			string backupPath = settings.BackupPath1 + entry.FilePath;
			return CopyFileSafe(localPath, backupPath, false);
		}
		private bool UploadDocument(string sourcePath, string targetPath, bool isNew, DocFileEntry entry, bool convert)
		{
			if (settings.UseGDriveV2API)
			{
				return UploadItem(sourcePath, targetPath, isNew, entry, convert);
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Matches on the directory of fullPath relative to SearchPath1, not the file itself. For
		/// example, SearchPath1 "C:\D\" and fullPath "C:\D\a\b.txt" give "a\". When nothing
		/// matches, it returns a fresh entry with RemoteEntry set to null.
		/// </summary>
		private DocFileEntry GetFileInfoByPath(string fullPath)
		{
			DocFileEntry result = new DocFileEntry();
			string relativeDir = SubstringAfter(Path.GetDirectoryName(fullPath) + @"\", settings.SearchPath1);

			if (!string.IsNullOrEmpty(Path.GetFileName(fullPath)) & !string.IsNullOrEmpty(relativeDir))
			{
				foreach (DocFileEntry item in localFileList.DocFileInfo)
				{
					if ((item.FilePath == relativeDir))
					{
						result = item;
						return result;
					}
				}
			}
			result.RemoteEntry = null;
			return result;
		}
		/// <summary>
		/// Returns the text after the first occurrence of marker, or "" when marker is absent; for
		/// example, "C:\D\a\" with marker "C:\D\" gives "a\".
		/// </summary>
		public string SubstringAfter(string text, string marker)
		{
			if (text.Contains(marker))
			{
				int start = text.IndexOf(marker, 0) + marker.Length;
				int length = text.Length;
				return text.Substring(start, length - start);
			}
			return "";
		}

		private void AddLocalFileInfo(DocFileEntry entry)
		{
			DocFileEntry info = new DocFileEntry();
			// The assignment discards the new instance, so Modified is set on the caller's own
			// entry object, and that same object is added to ResultFileList.
			info = entry;
			DateTime modified;

			try
			{
				// If the timestamp cannot be read, for example because the path is too long, the
				// current time is used.
				modified = File.GetLastWriteTime(settings.SearchPath1 + entry.LocalPath);
			}
			catch
			{ //path may be too long
				modified = DateTime.Now;
			}

			info.Modified = modified;
			ResultFileList.DocFileInfo.Add(info);
		}

		private void RefreshFileLists(bool processDeletes)
		{
			new DocFileEntry();
			// The remote listing must be refreshed and reduced before the comparison, and deletes
			// and renames are applied before the result list is rebuilt.
			driveService.GetDocList();
			bool hasChanges = driveService.HasChanges();
			HashReduce();
			DocumentDiffer differ = new DocumentDiffer(this);
			differ.CompareLists(localFileList, FileList);

			if (processDeletes)
			{
				ProcessGoogleDeletesAndRenames();
				CacheSnapshot(true);
			}

			// RemoteFileList is cleared only after FillResultList, which still needs its contents
			// from the previous pass.
			ResultFileList.DocFileInfo.Clear();
			FillResultList();
			RemoteFileList.DocFileInfo.Clear();
			SaveSyncStatus();
		}

		/// <summary>
		/// For each non-unique FileList entry, a RemoteFileList entry with the same path and
		/// DownloadOk false marks the entry "Download_failed" and is added. Otherwise the FileList
		/// entry is added when it has a LocalPath.
		/// </summary>
		private void FillResultList()
		{
			foreach (DocFileEntry remote in FileList.DocFileInfo)
			{
				if (remote.Status != "unique")
				{
					foreach (DocFileEntry local in RemoteFileList.DocFileInfo)
					{
						if (remote.FilePath == local.FilePath & remote.DownloadOk == false)
						{
							remote.Status = "Download_failed";
							if (RedoFailedFiles)
							{
								ResultFileList.DocFileInfo.Add(local);
							}
							else
							{
								ResultFileList.DocFileInfo.Add(local);
							}
							LogStatus("*Bad or new, FL2, redo: " + local.FilePath);
							ProgressTracker.InitializeRandomHashes();
						}
					}

					if (!string.IsNullOrEmpty(remote.LocalPath) & remote.Status != "Download_failed")
					{
						ResultFileList.DocFileInfo.Add(remote);
					}
				}
				else
				{
					LogStatus("Fill in FL3: unique file? : " + remote.FilePath + ", or upload only set?");
				}
			}
		}
		/// <summary>
		/// Returns early if either list is null or empty; with duplicate paths in ResultFileList,
		/// the last match wins.
		/// </summary>
		private void CopyModifiedTimes()
		{
			if (ResultFileList == null)
			{
				return;
			}
			if (ResultFileList.DocFileInfo == null)
			{
				return;
			}
			if (ResultFileList.DocFileInfo.Count == 0)
			{
				return;
			}
			if (RemoteFileList == null)
			{
				return;
			}
			if (RemoteFileList.DocFileInfo == null)
			{
				return;
			}
			if (RemoteFileList.DocFileInfo.Count == 0)
			{
				return;
			}

			foreach (DocFileEntry target in RemoteFileList.DocFileInfo)
			{
				foreach (DocFileEntry source in ResultFileList.DocFileInfo)
				{
					if ((source.FilePath == target.FilePath))
					{
						target.Modified = source.Modified;
					}
				}
			}
		}


		/// <summary>
		/// Returns true when EditUri is null or renders as an empty string; any exception while
		/// reading it yields false.
		/// </summary>
		private bool IsEditUriMissing(Google.GData.Documents.DocumentEntry document)
		{

			bool missing = false;

			try
			{
				if (document.EditUri != null)
				{
					missing = string.IsNullOrEmpty(document.EditUri.ToString());
				}
				else
				{
					missing = true;
				}
			}
			catch
			{
				missing = false;
			}

			return missing;
		}

		/// <summary>
		/// Trims leading dots and lowercases the extension, then checks document, spreadsheet,
		/// presentation and drawing lists in that order, so the first match wins. The settings
		/// lists must hold lowercase extensions without a dot to match.
		/// </summary>
		public Google.Documents.Document.DocumentType GetDocumentType(string extension)
		{
			string ext = extension.TrimStart('.').ToLower();
			foreach (string docExt in settings.GDocsDocExt)
			{
				if ((docExt == ext))
				{
					return Google.Documents.Document.DocumentType.Document;
				}
			}
			if (ext == "gdoc")
				return Google.Documents.Document.DocumentType.Document;

			foreach (string spreadExt in settings.GDocsSpreadExt)
			{
				if ((spreadExt == ext))
				{
					return Google.Documents.Document.DocumentType.Spreadsheet;
				}
			}
			if (ext == "gsheet")
				return Google.Documents.Document.DocumentType.Spreadsheet;

			foreach (string presExt in settings.GDocsPresExt)
			{
				if ((presExt == ext))
				{
					return Google.Documents.Document.DocumentType.Presentation;
				}
			}
			if (ext == "gslides")
				return Google.Documents.Document.DocumentType.Presentation;

			foreach (string drawExt in settings.GDocsDrawExt)
			{
				if ((drawExt == ext))
				{
					return Google.Documents.Document.DocumentType.Drawing;
				}
			}
			if (ext == "gdraw")
				return Google.Documents.Document.DocumentType.Drawing;

			if (ext == "pdf")
				return Google.Documents.Document.DocumentType.PDF;

			return Google.Documents.Document.DocumentType.Unknown;
		}

	}
}
