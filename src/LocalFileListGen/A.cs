/*
 * Walks a directory tree from SearchPath and collects one CD entry per kept folder and file in
 * DocFileInfo. Kept entries pass the settings' ignore lists, the hidden checks and the extension
 * rules. GetUploadType, run through F, gives each entry an integer code from sizes and extensions.
 * G and H copy entries between DocFileInfo and DFISerialized, which is the list XmlSerializer
 * writes. SearchPath must be set before A, and SearchPattern and SearchLevel should be set too.
 */
namespace LocalFileListGen
{
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

	/// <summary>
	/// XmlSerializer writes only public fields not marked XmlIgnore, so the private scan state and
	/// DocFileInfo stay out of the XML.
	/// </summary>
	[Serializable()]
	public class FileList
	{
		private string _Path;

		private string _Pattern;

		/// <summary>
		/// The start level for ScanDirectory. A folder at level 1 lists its files but never
		/// descends. Starting at 3 covers the root, its children and its grandchildren. Starting at
		/// 0 counts down to -1, -2 and so on, never reaches 1, and so has no depth limit.
		/// </summary>
		private int _Recursion;

		/// <summary>
		/// Assigned in A from the settings' extension list when an office flag is set.
		/// </summary>
		private string[] TypesToInclude;

		/// <summary>
		/// When true, a file passes the type check whatever its extension.
		/// </summary>
		private bool ListAllFiles;

		[XmlIgnore()]
		public List<A.CD> DocFileInfo;

		[XmlIgnore()]
		public AppSettings.AppSettingsC Settings;

		[XmlIgnore()]
		public List<string> ReparsePointList;

		[XmlIgnore()]
		public List<FileList.BD> ReparsePointPairs;

		/// <summary>
		/// When set, A forces ListAllFiles to true instead of deriving it.
		/// </summary>
		[XmlIgnore()]
		public bool OverwrideListAllFilesLogic;

		public string DontDelWarning;

		public string UserName;

		public string MachineName;

		public long LastChangeStampProcessedSerialized;

		/// <summary>
		/// The XML-persisted copy of the entries, filled by H and read by G.
		/// </summary>
		public List<CDF> DFISerialized;

		/// <summary>
		/// Settings come from GRD.A(), which is the same call C() uses to reload them.
		/// </summary>
		public FileList()
		{
			this.DontDelWarning = "<!-- WARNING - this file is used by LorreVio PelmeTro - PLEASE DO NOT DELETE OR EDIT! -->";
			this.UserName = global::A.MND.A(21585);
			this.MachineName = global::A.FKE.A();
			this.ReparsePointList = new List<string>();
			this.DocFileInfo = new List<A.CD>();
			this.Settings = global::A.GRD.A();
			this.ReparsePointPairs = new List<FileList.BD>();
			this.DFISerialized = new List<CDF>();
		}

		/// <summary>
		/// An empty extension is never included. Otherwise the derived name is matched against each
		/// TypesToInclude entry, and the method returns on the first match.
		/// </summary>
		private bool IsIncludedType(string extension)
		{
			if (global::A.JTD.A(extension) == 0)
			{
				return false;
			}
			string fileName = global::A.STD.A(extension, 1);
			string[] typesToInclude = this.TypesToInclude;
			for (int i = 0; i < typesToInclude.Length; i++)
			{
				string text = typesToInclude[i];
				if (global::A.NQD.A(text, global::A.OQD.A(fileName)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Checks fixed name patterns first, then ExtensionsToIgnore through C, then
		/// FileAndFolderNamesToIgnore through B. Any hit means ignore.
		/// </summary>
		private bool ShouldIgnore(string name, string extension)
		{
			string lowerName = global::A.OQD.A(name);
			if (global::A.QQD.A(lowerName, ".sdbak"))
			{
				return true;
			}
			if (global::A.QQD.A(lowerName, "_pelmetro_backup_"))
			{
				return true;
			}
			if (global::A.QQD.A(lowerName, ".tmp"))
			{
				return true;
			}
			if (global::A.QQD.A(lowerName, "~$"))
			{
				return true;
			}
			if (this.C(extension))
			{
				return true;
			}
			if (this.B(name))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs the scan in order. It clears ReparsePointList, chooses the types, sets
		/// ListAllFiles, settles FollowReparsePoints from the drive check, scans, and then applies
		/// D to the collected list.
		/// </summary>
		public void A()
		{
			global::A.UVD.A(this.ReparsePointList);
			if (this._Path != null)
			{
				if (this.Settings.UseMSOffice)
				{
					this.TypesToInclude = this.Settings.MSOfficeAndMiscExtensions;
				}
				else if (this.Settings.UseOpenOffice)
				{
					this.TypesToInclude = this.Settings.MSOfficeAndMiscExtensions;
				}
				if (!this.OverwrideListAllFilesLogic)
				{
					// Both groups must have a true flag. For example, premier=true, direct=false,
					// nonG=false, allNoConvert=true gives true, but premier and direct both false
					// gives false whatever the upload flags are.
					this.ListAllFiles = (this.Settings.UserHasPremierAcct | this.Settings.UploadGDirect) & (this.Settings.UploadNonGFileTypes | this.Settings.UploadAllNoConvert);
				}
				else
				{
					this.ListAllFiles = true;
				}
				try
				{
					// Takes the first three characters of _Path, for example "C:\" from
					// "C:\Docs\". Any failure in this query also turns reparse following off.
					string text = global::A.QTD.A(this._Path, 0, 3);
					DriveInfo driveInfo = global::A.YFE.A(text);
					if (global::A.PUD.A(global::A.XFE.A(driveInfo), "NTFS"))
					{
						this.Settings.FollowReparsePoints = false;
					}
				}
				catch (Exception)
				{
					this.Settings.FollowReparsePoints = false;
				}
				this.ScanDirectory(this._Path, this._Recursion, this.Settings.FollowReparsePoints);
				this.D();
				return;
			}
			// Reached only when SearchPath was never set.
			throw global::A.ZRD.A("Path needs to be set before you could call this function");
		}

		/// <summary>
		/// A null or empty FileAndFolderNamesToIgnore ignores nothing. Otherwise any entry matching
		/// through NQD.A returns true.
		/// </summary>
		internal bool B(string name)
		{
			if (this.Settings.FileAndFolderNamesToIgnore != null && this.Settings.FileAndFolderNamesToIgnore.Length > 0)
			{
				string[] fileAndFolderNamesToIgnore = this.Settings.FileAndFolderNamesToIgnore;
				for (int i = 0; i < fileAndFolderNamesToIgnore.Length; i++)
				{
					if (global::A.NQD.A(name, fileAndFolderNamesToIgnore[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		public void B()
		{
			global::A.TAE.A(this.DocFileInfo);
		}

		/// <summary>
		/// The same rule as B(name), applied to ExtensionsToIgnore.
		/// </summary>
		internal bool C(string extension)
		{
			if (this.Settings.ExtensionsToIgnore != null && this.Settings.ExtensionsToIgnore.Length > 0)
			{
				string[] extensionsToIgnore = this.Settings.ExtensionsToIgnore;
				for (int i = 0; i < extensionsToIgnore.Length; i++)
				{
					if (global::A.NQD.A(extension, extensionsToIgnore[i]))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces any settings given through FLSettings.
		/// </summary>
		public void C()
		{
			this.Settings = global::A.GRD.A();
		}

		public void D()
		{
			global::A.JJE.A(this.DocFileInfo, new A.ED());
		}

		public void E()
		{
			global::A.JJE.A(this.DocFileInfo, new A.FD());
		}

		/// <summary>
		/// Recomputes alk for each entry from the current Settings, so it should run again after
		/// the settings change.
		/// </summary>
		public void F()
		{
			List<A.CD>.Enumerator enumerator = global::A.PTD.A(this.DocFileInfo);
			try
			{
				while (global::A.NTD.A(ref enumerator))
				{
					A.CD current = global::A.OTD.A(ref enumerator);
					current.alk = this.GetUploadType(current);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}

		/// <summary>
		/// Rebuilds DocFileInfo from DFISerialized, with one CD per record and the same seven
		/// fields that H writes.
		/// </summary>
		public void G()
		{
			global::A.TAE.A(this.DocFileInfo);
			List<CDF>.Enumerator enumerator = global::A.QYE.A(this.DFISerialized);
			try
			{
				while (global::A.HYE.A(ref enumerator))
				{
					CDF current = global::A.PYE.A(ref enumerator);
					A.CD entry = new A.CD();
					entry.F = global::A.OYE.A(current);
					entry.alg = global::A.NYE.A(current);
					entry.alh = global::A.MYE.A(current);
					entry.ali = global::A.LYE.A(current);
					entry.C = global::A.KYE.A(current);
					entry.alk = global::A.JYE.A(current);
					entry.alu = global::A.IYE.A(current);
					global::A.SAE.A(this.DocFileInfo, entry);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}

		/// <summary>
		/// The inverse of G. It refills DFISerialized from DocFileInfo, one record per entry.
		/// </summary>
		public void H()
		{
			global::A.JGE.A(this.DFISerialized);
			List<A.CD>.Enumerator enumerator = global::A.PTD.A(this.DocFileInfo);
			try
			{
				while (global::A.NTD.A(ref enumerator))
				{
					A.CD current = global::A.OTD.A(ref enumerator);
					CDF serialized = global::A.ZYE.A();
					global::A.YYE.A(serialized, current.alg);
					global::A.XYE.A(serialized, current.alh);
					global::A.WYE.A(serialized, current.ali);
					global::A.VYE.A(serialized, current.C);
					global::A.UYE.A(serialized, current.alk);
					global::A.TYE.A(serialized, current.alu);
					global::A.SYE.A(serialized, current.F);
					global::A.RYE.A(this.DFISerialized, serialized);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}

		/// <summary>
		/// Codes are chosen in order. Entries matching "\\" through MQD.A get 0. Anything over
		/// MaxGFileSize gets 4. Upload-all-without-conversion settings, or a failed BBE.A check,
		/// give 3. Listed document, spreadsheet and presentation extensions give 1 under their own
		/// limit and 2 under MaxGFileSize, and pdf gives 6 or 2. Everything else gets 3. For
		/// example, with MaxGDocSize 500 and MaxGFileSize 1000, a 300-byte document gets 1, a
		/// 700-byte one gets 2, and one of exactly 1000 bytes falls through to 3.
		/// </summary>
		private int GetUploadType(A.CD entry)
		{
			int i;
			string[] strArrays;
			if (global::A.MQD.A(entry.alg, "\\"))
			{
				return 0;
			}
			if (entry.ali > this.Settings.MaxGFileSize)
			{
				return 4;
			}
			// True exactly when UploadAllNoConvert is set together with either UserHasPremierAcct
			// or UploadGDirect.
			if ((this.Settings.UserHasPremierAcct && this.Settings.UploadAllNoConvert ? true : this.Settings.UploadGDirect & this.Settings.UploadAllNoConvert))
			{
				return 3;
			}
			if (!global::A.BBE.A(entry.alg))
			{
				return 3;
			}
			string extension = global::A.OQD.A(global::A.KRD.A(entry.alg));
			string lower = global::A.HSD.A(extension, new char[] { '.' });
			strArrays = this.Settings.GDocsDocExt;
			for (i = 0; i < strArrays.Length; i++)
			{
				string str = strArrays[i];
				if (global::A.NQD.A(str, lower))
				{
					if (entry.ali < (long)this.Settings.MaxGDocSize)
					{
						return 1;
					}
					if (entry.ali < this.Settings.MaxGFileSize)
					{
						return 2;
					}
				}
			}
			strArrays = this.Settings.GDocsSpreadExt;
			for (i = 0; i < strArrays.Length; i++)
			{
				string str1 = strArrays[i];
				if (global::A.NQD.A(str1, lower))
				{
					if (entry.ali < (long)this.Settings.MaxGXlsSize)
					{
						return 1;
					}
					if (entry.ali < this.Settings.MaxGFileSize)
					{
						return 2;
					}
				}
			}
			strArrays = this.Settings.GDocsPresExt;
			for (i = 0; i < strArrays.Length; i++)
			{
				string str2 = strArrays[i];
				if (global::A.NQD.A(str2, lower))
				{
					if (entry.ali < (long)this.Settings.MaxGPptSize)
					{
						return 1;
					}
					if (entry.ali < this.Settings.MaxGFileSize)
					{
						return 2;
					}
				}
			}
			if (global::A.NQD.A(lower, "pdf"))
			{
				if (entry.ali < (long)this.Settings.MaxGPdfSize)
				{
					return 6;
				}
				if (entry.ali < this.Settings.MaxGFileSize)
				{
					return 2;
				}
			}
			return 3;
		}

		/// <summary>
		/// _Pattern filters both the subfolders and the files. An IOException while listing
		/// subfolders is rethrown with this path in the message. Subfolders are handled only when
		/// level is not 1, and the files of this folder are listed afterwards.
		/// </summary>
		private void ScanDirectory(string path, int level, bool followReparsePoints)
		{
			DirectoryInfo directoryInfo = global::A.XTD.A(path);
			DirectoryInfo[] directoryInfoArray;
			try
			{
				directoryInfoArray = global::A.GYE.A(directoryInfo, this._Pattern);
			}
			catch (IOException ioException)
			{
				throw global::A.ZRD.A(global::A.YRD.A("Error reading ", path, ", link or network resource may no longer be available. Delete the link if you no longer wish to sync it. ", global::A.QUD.A(ioException)));
			}
			bool skip = false;
			if (level != 1)
			{
				for (int i = 0; i < directoryInfoArray.Length; i++)
				{
					DirectoryInfo subDirectory = directoryInfoArray[i];
					skip = false;
					// An UnauthorizedAccessException anywhere in this block drops only this
					// subfolder, and the loop moves on.
					try
					{
						// A reparse point that is not being followed is neither listed nor
						// entered. A PathTooLongException from FYE.A on it still goes to
						// HandlePathTooLong.
						if (!followReparsePoints && (global::A.DYE.A(subDirectory) & FileAttributes.ReparsePoint) != 0)
						{
							try
							{
								global::A.FYE.A(subDirectory);
							}
							catch (PathTooLongException pathTooLongException)
							{
								this.HandlePathTooLong(pathTooLongException, global::A.EUD.A(directoryInfo), global::A.ZTD.A(subDirectory));
							}
						}

						else
						{
							A.CD folderEntry = new A.CD();
							try
							{
								folderEntry.alg = global::A.KQD.A(global::A.EUD.A(subDirectory), "\\");
							}
							catch (PathTooLongException pathTooLongException1)
							{
								this.HandlePathTooLong(pathTooLongException1, global::A.EUD.A(directoryInfo), global::A.ZTD.A(subDirectory));
							}
							// These root checks run only when the scan starts at 0, since a start
							// above 1 stops before level 0 is reached.
							if (level == 0)
							{
								if (this.Settings.RootFoldersToIgnore != null && global::A.EVD.A(this.Settings.RootFoldersToIgnore, global::A.OQD.A(global::A.ZTD.A(subDirectory))))
								{
									skip = true;
								}
								if ((global::A.DYE.A(subDirectory) & FileAttributes.ReparsePoint) != 0 && !skip)
								{
									// If resolving the target throws, the folder is skipped. A
									// target matching SearchPath1 through QQD.A is also skipped,
									// and any other target adds the folder name to
									// ReparsePointList.
									string target = "";
									try
									{
										target = global::A.VD.hzm(global::A.KQD.A(this.Settings.SearchPath1, global::A.ZTD.A(subDirectory)));
										target = global::A.OQD.A(target);
									}
									catch
									{
										skip = true;
									}
									if (global::A.QQD.A(target, global::A.OQD.A(this.Settings.SearchPath1)))
									{
										skip = true;
									}
									else
									{
										global::A.DVD.A(this.ReparsePointList, global::A.ZTD.A(subDirectory));
									}
								}
							}
							// Below the root, a reparse-point folder is always skipped, even when
							// reparse points are followed.
							if (level != 0 && (global::A.DYE.A(subDirectory) & FileAttributes.ReparsePoint) != 0)
							{
								skip = true;
							}
							if (this.ShouldIgnore(global::A.ZTD.A(subDirectory), global::A.MND.A(19850)))
							{
								skip = true;
							}
							if ((this.Settings.ShowHiddenFiles ? false : (global::A.DYE.A(subDirectory) & FileAttributes.Hidden) == FileAttributes.Hidden))
							{
								skip = true;
							}
							// The folder is listed and entered only when PUD.A holds for its path
							// against BackupPath1 and no earlier check set skip.
							if ((!global::A.PUD.A(folderEntry.alg, this.Settings.BackupPath1) ? false : !skip))
							{
								try
								{
									folderEntry.alh = global::A.EYE.A(subDirectory);
								}
								catch
								{
									// If the timestamp read fails, HRD.A() is used instead, so the
									// entry is still added.
									folderEntry.alh = global::A.HRD.A();
								}
								try
								{
									folderEntry.alu = (global::A.DYE.A(subDirectory) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
								}
								catch
								{
									folderEntry.alu = false;
								}
								folderEntry.C = "unique";
								if (folderEntry.alg != null)
								{
									global::A.SAE.A(this.DocFileInfo, folderEntry);
								}
								try
								{
									// The recursion passes Settings.FollowReparsePoints rather
									// than this call's parameter.
									this.ScanDirectory(global::A.EUD.A(subDirectory), level - 1, this.Settings.FollowReparsePoints);
								}
								catch (PathTooLongException pathTooLongException2)
								{
									this.HandlePathTooLong(pathTooLongException2, global::A.EUD.A(directoryInfo), global::A.ZTD.A(subDirectory));
								}
							}
						}
					}
					catch (UnauthorizedAccessException)
					{
					}
				}
			}
			// filePath carries over from earlier iterations. The folder path is reported in its
			// place only when XQD.A holds for it.
			string filePath = "";
			string folderPath = global::A.EUD.A(directoryInfo);
			FileInfo[] fileInfos = global::A.ZBE.A(directoryInfo, this._Pattern);
			for (int k = 0; k < fileInfos.Length; k++)
			{
				FileInfo fileInfo = fileInfos[k];
				try
				{
					try
					{
						filePath = global::A.EUD.A(fileInfo);
					}
					catch (PathTooLongException pathTooLongException3)
					{
						if (global::A.XQD.A(filePath))
						{
							filePath = folderPath;
						}
						this.HandlePathTooLong(pathTooLongException3, global::A.MND.A(12476), filePath);
					}
					// IgnoreRootFiles affects only level 0, so it has an effect only when the scan
					// starts at 0.
					if (this.Settings.IgnoreRootFiles && level == 0)
					{
						continue;
					}
					// A file is skipped when its type is not included and ListAllFiles is off, or
					// when ShouldIgnore matches its name or extension.
					if ((!this.IsIncludedType(global::A.EBE.A(fileInfo)) && !this.ListAllFiles ? true : this.ShouldIgnore(global::A.ZTD.A(fileInfo), global::A.EBE.A(fileInfo))))
					{
						continue;
					}
					if ((global::A.DYE.A(fileInfo) & FileAttributes.Hidden) != 0 && !this.Settings.ShowHiddenFiles)
					{
						continue;
					}
					A.CD fileEntry = new A.CD();
					fileEntry.alg = global::A.EUD.A(fileInfo);
					try
					{
						fileEntry.alh = global::A.EYE.A(fileInfo);
					}
					catch
					{
						fileEntry.alh = global::A.HRD.A();
					}
					try
					{
						fileEntry.alu = (global::A.DYE.A(fileInfo) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
					}
					catch
					{
						fileEntry.alu = false;
					}
					fileEntry.ali = global::A.NVD.A(fileInfo);
					// Files and folders both get "unique" here.
					fileEntry.C = "unique";
					global::A.SAE.A(this.DocFileInfo, fileEntry);
				}
				catch (UnauthorizedAccessException)
				{
				}
				catch (PathTooLongException pathTooLongException4)
				{
					if (global::A.XQD.A(filePath))
					{
						filePath = folderPath;
					}
					this.HandlePathTooLong(pathTooLongException4, global::A.MND.A(12476), filePath);
				}
				catch (Exception exception)
				{
					throw exception;
				}
			}
		}

		/// <summary>
		/// Does nothing once IgnorePathTooLongFiles is set. Otherwise it asks through B(folder,
		/// fileName). A refusal throws with the file name. Ignore sets the flag on the shared
		/// Settings, so later long paths pass silently.
		/// </summary>
		private void HandlePathTooLong(Exception exception, string folder, string fileName)
		{
			if (!this.Settings.IgnorePathTooLongFiles)
			{
				bool ignore = this.B(folder, fileName);
				if (!ignore)
				{
					throw global::A.ZRD.A(global::A.YRD.A(global::A.QUD.A(exception), " File: ", fileName, "."));
				}
				this.Settings.IgnorePathTooLongFiles = true;
			}
		}

		/// <summary>
		/// Shows an Abort/Retry/Ignore dialog. Only Ignore returns true, and Retry is treated like
		/// Abort.
		/// </summary>
		internal bool B(string folder, string fileName)
		{
			string[] str = new string[] { "Path or filename is too long to sync reliably to Google Docs.\r\nThis file or path has exceeded the Windows name length limit of 269 characters:\n\r", folder, "\\", fileName, "\n\rYou can either Ignore this error and never sync long files, or Abort syncing and shorten the filename.\n\rDo you want to continue syncing and ignore these files?" };
			DialogResult dialogResult = global::A.HQD.A(global::A.ISD.A(str), "Pelmetro: Ignore files that have very long names?", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Hand);
			if (dialogResult == System.Windows.Forms.DialogResult.Abort)
			{
				return false;
			}
			if (dialogResult == System.Windows.Forms.DialogResult.Ignore)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends a directory separator when the last character is not one, so "C:\Docs" becomes
		/// "C:\Docs\". It then throws when WRD.A rejects the path.
		/// </summary>
		public string SearchPath
		{
			set
			{
				this._Path = value;
				if (global::A.KTD.A(this._Path, global::A.JTD.A(this._Path) - 1) != Path.DirectorySeparatorChar)
				{
					this._Path = global::A.LTD.A(this._Path, (object)Path.DirectorySeparatorChar);
				}
				if (!global::A.WRD.A(this._Path))
				{
					throw global::A.ZRD.A(global::A.KQD.A("No such directory : ", this._Path));
				}
			}
		}

		public string SearchPattern
		{
			set
			{
				this._Pattern = value;
			}
		}

		/// <summary>
		/// Sets the start level described at _Recursion.
		/// </summary>
		public int SearchLevel
		{
			set
			{
				this._Recursion = value;
			}
		}

		/// <summary>
		/// Replaces Settings until C() reloads them.
		/// </summary>
		public AppSettings.AppSettingsC FLSettings
		{
			set
			{
				this.Settings = value;
			}
		}

	/// <summary>
	/// A pair of strings held in ReparsePointPairs.
	/// </summary>
	public class BD
	{
		public string A;

		public string B;

		public BD()
		{
		}
	}
	}
}
