/*
 * Keeps a serializable list of file MD5 records and serves it as a cache keyed by lowercase path.
 * GetLocalFileHash finds a record by comparing the path's int hash code first and the full string
 * second. It reuses the record while the file's write time is unchanged, and otherwise has
 * CreateEntry hash the file again. CreateEntry and CleanF1HashDB set HashDBDirty, and
 * NewHashesCalculated counts fresh hashes; both of these fields are left out of serialization. The
 * owning form supplies write times, hashing and logging, so it must be set before any lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace WindowsFormsApplication1
{
	[Serializable]
	public class FL1HashC
	{
		public List<F1HashEntry> F1HashDB = new List<F1HashEntry>();

		private Form1 MainForm;

		[NonSerialized]
		internal int NewHashesCalculated;

		[NonSerialized]
		internal bool HashDBDirty = true;

		/// <summary>
		/// Leaves MainForm null, so SetMain must run before any lookup.
		/// </summary>
		public FL1HashC()
		{
		}

		internal FL1HashC(Form1 mainForm)
		{
			MainForm = mainForm;
		}

		internal void SetMain(Form1 mainForm)
		{
			MainForm = mainForm;
		}

		internal F1HashEntry GetLocalFileHash(string path)
		{
			int count = F1HashDB.Count;
			F1HashEntry f1HashEntry = new F1HashEntry();
			try
			{
				if (Alphaleonis.Win32.Filesystem.Directory.Exists(path))
				{
					F1HashEntry result = null;
					return result;
				}
				string text = path.ToLower();
				int hashCode = text.GetHashCode();
				DateTime dateTime = MainForm.SafeGetFileLastWriteTime(path);
				// The scan is linear, and the int compare skips the string compare for most
				// non-matching entries.
				int num = count - 1;
				for (int i = 0; i <= num; i++)
				{
					int num2 = hashCode;
					int hashedPathFile = F1HashDB[i].HashedPathFile;
					if (num2 == hashedPathFile && !(text != F1HashDB[i].PathFileNameLC))
					{
						if (F1HashDB[i].FileTime == dateTime)
						{
							F1HashEntry result1 = F1HashDB[i];
							return result1;
						}
						// A changed write time replaces the stale record at the same index instead
						// of appending a second one.
						F1HashDB[i] = CreateEntry(path);
						F1HashEntry result2 = F1HashDB[i];
						return result2;
					}
				}
				// When no record matches, the new one is appended, so the list grows by one for
				// each newly seen path.
				f1HashEntry = CreateEntry(path);
				F1HashDB.Add(f1HashEntry);
			}
			catch (IOException ex)
			{
				IOException obj = ex;
				MainForm.UpdateLogEvent("0: Silent error message: " + obj.Message + " getting file hash of " + path + " File probably in use by another program");
				// Both caught cases log and yield null, the same result a directory path gets.
				f1HashEntry = null;
			}
			catch (UnauthorizedAccessException ex2)
			{
				UnauthorizedAccessException obj2 = ex2;
				MainForm.UpdateLogEvent("0: Silent error message: " + obj2.Message + " getting file hash of " + path + " File probably in use by another program");
				f1HashEntry = null;
			}
			F1HashEntry result3 = f1HashEntry;
			return result3;
		}

		private F1HashEntry CreateEntry(string path)
		{
			this.HashDBDirty = true;
			F1HashEntry f1HashEntry = new F1HashEntry();
			this.NewHashesCalculated++;
			byte[] array = MainForm.HashHelp.ComputeFileMd5(path);
			if (array == null)
			{
				// This propagates out of GetLocalFileHash, which catches only IO and access
				// errors.
				throw new Exception("Calc F1 hash error");
			}
			f1HashEntry.FileTime = MainForm.SafeGetFileLastWriteTime(path);
			f1HashEntry.PathFileNameLC = path.ToLower();
			F1HashEntry f1HashEntry2 = f1HashEntry;
			f1HashEntry2.HashedPathFile = f1HashEntry2.PathFileNameLC.GetHashCode();
			f1HashEntry.FullMD5 = MainForm.HashHelp.ToHexString(array);
			F1HashEntry f1HashEntry3 = f1HashEntry;
			f1HashEntry3.HashedMD5 = f1HashEntry3.FullMD5.GetHashCode();
			return f1HashEntry;
		}

		internal void LogAllEntries()
		{
			foreach (F1HashEntry current in F1HashDB)
			{
				MainForm.UpdateLogEvent("F1H: " + current.HashedMD5.ToString() + " " + current.PathFileNameLC);
			}
		}

		internal int CleanF1HashDB(int maxCount)
		{
			List<F1HashEntry> list = new List<F1HashEntry>();
			int num = 0;
			int num2 = 0;
			while (num2 < F1HashDB.Count)
			{
				if (!System.IO.File.Exists(F1HashDB[num2].PathFileNameLC))
				{
					list.Add(F1HashDB[num2]);
					num++;
				}
				// A maxCount of 0 scans the whole list. Otherwise, with a maxCount of 2, the scan
				// stops right after the third missing file is found and returns 3.
				if (num > maxCount & maxCount != 0)
				{
					break;
				}
				num2++;
			}
			int num3 = 0;
			while (num3 < list.Count)
			{
				this.HashDBDirty = true;
				bool value = F1HashDB.Remove(list[num3]);
				num3++;
			}
			return num;
		}
	}
}
