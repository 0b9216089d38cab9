/*
 * Builds 16-byte XOR fingerprints over sets of files so callers can tell whether a remote listing
 * or a local file list changed between scans, and checks a local file's contents against a stored
 * MD5. Each entry adds an MD5 of a metadata string, XORed with the entry's own MD5 checksum when
 * it has one, into the shared SumDir buffer. Because XOR is used, the order of entries does not
 * matter, but an entry that appears twice cancels itself out. IsNewInRawHash and
 * HasFileListChanged compare the current fingerprint with the one they last stored.
 * ComputeFileListChecksum clears SumDir first, so a total built by the Xor methods must be read
 * before it runs.
 */
using Alphaleonis.Win32.Filesystem;
using Google.Apis.Drive.v2.Data;
using Google.Documents;
using LocalFileListGen;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WindowsFormsApplication1
{
	internal class HashHelpC
	{
		private Form1 m_set;

		/// <summary>
		/// Last fingerprint seen by IsNewInRawHash. Null or empty means none has been stored yet.
		/// </summary>
		private string m_prevHashFolder;

		/// <summary>
		/// Running XOR total, one MD5 (16 bytes) wide. It is shared by the Xor methods,
		/// ComputeFileListChecksum and IsNewInRawHash.
		/// </summary>
		private byte[] SumDir = new byte[SumDirSize];

		/// <summary>
		/// Last fingerprint seen by HasFileListChanged.
		/// </summary>
		private string m_hashFolder;

		private static int SumDirSize = 16;


		internal HashHelpC(Form1 set)
		{
			this.m_set = set;
		}

		internal void ForceFL2Processing()
		{
			// A decimal number string can never equal a 32-character hex fingerprint, so the next
			// comparison in both checks reports a change.
			Random random = new Random();
			m_hashFolder = random.Next().ToString();
			m_prevHashFolder = random.Next().ToString();
		}

		internal void ClearChecksum()
		{
			for (int i = 0; i < SumDirSize; i++)
			{
				SumDir[i] = 0;
			}
		}

		internal void XorDocumentChecksum(Google.Documents.Document file)
		{
			byte[] array = new byte[SumDirSize];
			byte[] src = new byte[SumDirSize];
			if (file != null)
			{
				// With no checksum, only the metadata hash is folded in.
				if (file.MD5Checksum == null || string.IsNullOrEmpty(file.MD5Checksum))
				{
					src = GetDirHash(file);
					for (int i = 0; i < SumDirSize; i++)
					{
						SumDir[i] = (byte)(SumDir[i] ^ src[i]);
					}
					return;
				}
				// A 32-character MD5 hex string decodes to the 16 bytes XORed below.
				array = HexToBytes(file.MD5Checksum);
				src = GetDirHash(file);
				for (int i = 0; i < SumDirSize; i++)
				{
					SumDir[i] = (byte)(SumDir[i] ^ array[i] ^ src[i]);
				}
			}
		}

		internal void XorDriveFileChecksum(Google.Apis.Drive.v2.Data.File file)
		{
			byte[] array = new byte[SumDirSize];
			byte[] src = new byte[SumDirSize];
			// Placeholder entries with checksum "0" and title "Unknown" leave the total unchanged.
			if (file.Md5Checksum == "0" && file.Title == "Unknown")
			{
				return;
			}
			if (file != null)
			{
				if (file.Md5Checksum == null || string.IsNullOrEmpty(file.Md5Checksum))
				{
					src = GetDirHash(file);
					for (int i = 0; i < SumDirSize; i++)
					{
						SumDir[i] = (byte)(SumDir[i] ^ src[i]);
					}
					return;
				}
				array = HexToBytes(file.Md5Checksum);
				src = GetDirHash(file);
				for (int i = 0; i < SumDirSize; i++)
				{
					SumDir[i] = (byte)(SumDir[i] ^ array[i] ^ src[i]);
				}
			}
		}

		/// <summary>
		/// Returns true on the first call and whenever SumDir differs from the stored value. In
		/// both cases the new value replaces the stored one.
		/// </summary>
		internal bool IsNewInRawHash()
		{
			string text = ToHexString(SumDir);
			if (string.IsNullOrEmpty(m_prevHashFolder))
			{
				m_prevHashFolder = text;
				return true;
			}
			if (m_prevHashFolder == text)
			{
				return false;
			}
			m_prevHashFolder = text;
			return true;
		}

		internal bool HasFileListChanged(FileList filesListSD)
		{
			string text = ComputeFileListChecksum(filesListSD);
			if (string.IsNullOrEmpty(m_hashFolder))
			{
				m_hashFolder = text;
				return true;
			}
			if (m_hashFolder == text)
			{
				return false;
			}
			m_hashFolder = text;
			return true;
		}

		/// <summary>
		/// Resets SumDir, wiping any running total built by the Xor methods. Entries without a
		/// fastResID are left out of the fingerprint.
		/// </summary>
		internal string ComputeFileListChecksum(FileList listFiles)
		{
			ClearChecksum();
			foreach (CDocFileInfo docFileInfo in listFiles.DocFileInfo)
			{
				if (docFileInfo.fastResID == null)
				{
					continue;
				}
				if (docFileInfo.MD5Checksum == null || string.IsNullOrEmpty(docFileInfo.MD5Checksum))
				{
					// Entries without a checksum contribute only the hash of their path, time and
					// trash flag.
					byte[] array = GetEntryHash(docFileInfo.PathFile, docFileInfo.FileTime, docFileInfo.InTrash);
					for (int i = 0; i < SumDirSize; i++)
					{
						SumDir[i] = (byte)(SumDir[i] ^ array[i]);
					}
					continue;
				}
				byte[] array2 = HexToBytes(docFileInfo.MD5Checksum);
				byte[] array3 = GetEntryHash(docFileInfo.PathFile, docFileInfo.FileTime, docFileInfo.InTrash);
				for (int j = 0; j < SumDirSize; j++)
				{
					SumDir[j] = (byte)(SumDir[j] ^ array2[j] ^ array3[j]);
				}
			}
			return ToHexString(SumDir);
		}

		internal string ToHexString(byte[] Arr)
		{
			// For example, {0x0A, 0xFF} becomes "0A-FF" and then "0aff".
			return BitConverter.ToString(Arr).ToLower().Replace("-", "");
		}

		internal byte[] HexToBytes(string text)
		{
			int length = text.Length;
			// Each pair of hex characters gives one byte, so "0aff" becomes {0x0A, 0xFF}.
			byte[] array = new byte[length / 2];
			for (int i = 0; i < length; i += 2)
			{
				array[i / 2] = Convert.ToByte(text.Substring(i, 2), 16);
			}
			return array;
		}

		private byte[] GetDirHash(Google.Documents.Document file)
		{
			// Only the millisecond and the short time string of Updated enter the hash, not the
			// date. The int is turned into text by the string concatenation.
			string md5Source = file.Updated.Millisecond + file.Updated.ToShortTimeString() + file.Title + file.ReadOnly;
			return ComputeStringMd5(md5Source);
		}

		private byte[] GetDirHash(Google.Apis.Drive.v2.Data.File file)
		{
			string md5Source = file.SelfLink + file.Title;
			return ComputeStringMd5(md5Source);
		}

		private byte[] GetEntryHash(string ThisFile, DateTime ScannedDate, bool deleted)
		{
			// As with documents, only the time of day and the millisecond of ScannedDate are used.
			string md5Source = ScannedDate.ToShortTimeString() + ScannedDate.Millisecond + ThisFile + deleted;
			return ComputeStringMd5(md5Source);
		}

		internal byte[] ComputeFileMd5(string ThisFile)
		{
			// FileShare.ReadWrite lets the file be read while other processes hold it open for
			// writing.
			System.IO.FileStream stream = Alphaleonis.Win32.Filesystem.File.Open(ThisFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			byte[] result = MD5.Create().ComputeHash(stream);
			stream.Close();
			return result;
		}

		internal string ComputeStringMd5Hex(string input)
		{
			byte[] inputBytes = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
			return ToLowerHex(inputBytes);
		}

		internal byte[] ComputeStringMd5(string input)
		{
			return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
		}

		/// <summary>
		/// Returns false without reading the file when there is no fastResID, no MD5Checksum, a zero
		/// size or no file at the path.
		/// </summary>
		internal bool CheckMD5(CDocFileInfo fileSD, string FileNameWithPath = null)
		{
			string text;
			if (string.IsNullOrEmpty(FileNameWithPath))
			{
				// SearchPath1 and PathFile are joined with no separator inserted between them.
				text = m_set.Settings.SearchPath1 + fileSD.PathFile;
			}
			else
			{
				text = FileNameWithPath;
			}
			if (fileSD == null)
			{
				return false;
			}
			if (fileSD.fastResID == null)
			{
				return false;
			}
			if (fileSD.MD5Checksum == null)
			{
				return false;
			}
			if (fileSD.FileSize == 0L)
			{
				return false;
			}
			if (!Alphaleonis.Win32.Filesystem.File.Exists(text))
			{
				return false;
			}
			byte[] inputBytes = ComputeFileMd5(text);
			return Md5Comparison(inputBytes, fileSD.MD5Checksum);
		}

		private bool Md5Comparison(byte[] ByteMd5, string strMd5)
		{
			// The comparison is case-sensitive, so a stored checksum only matches when it is in
			// lowercase hex.
			if (ToLowerHex(ByteMd5) == strMd5)
			{
				return true;
			}
			return false;
		}

		public string ToLowerHex(byte[] Bytedata)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < Bytedata.Length; i++)
			{
				stringBuilder.Append(Bytedata[i].ToString("x2"));
			}
			return stringBuilder.ToString();
		}
	}
}
