/*
 * Serializable cache record that pairs a file's lowercase path and write time with its MD5.
 */
using System;

namespace WindowsFormsApplication1
{
	[Serializable]
	public class F1HashEntry
	{
		public int HashedMD5;

		public int HashedPathFile;

		public string FullMD5;

		public string PathFileNameLC;

		public DateTime FileTime;

		public F1HashEntry()
		{
		}
	}
}
