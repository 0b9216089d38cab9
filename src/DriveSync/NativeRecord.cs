/*
 * Defines a native record layout for interop: two pointers, a flags value, then two fixed-length
 * inline strings.
 */
using System;
using System.Runtime.InteropServices;

namespace WindowsFormsApplication1
{
    internal struct SHFILEINFO
    {
        public IntPtr hIcon;

        public IntPtr SecondPointer;

        public uint Flags;

        /// <summary>
        /// Marshalled inline as a 260-character buffer, not as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string Path;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ShortName;
    }
}
