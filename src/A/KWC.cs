/*
 * Declares KWC, a COM-imported collection interface that exposes a count, an integer-indexed
 * string item and an enumerator. It inherits HUC and IEnumerable, so foreach can walk it. Every
 * member carries a dispatch ID and has no managed body, so each read goes through runtime COM
 * interop to the underlying object.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using System.Windows.Forms;
using System.Collections.Generic;

using Microsoft.Win32;


namespace A 
{
	[System.Runtime.InteropServices.TypeLibType(((short)(4176)))]
	[System.Runtime.InteropServices.Guid("000C0331-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.ComImport()]
	public interface KWC
        : System.Collections.IEnumerable,
          HUC
	{
		/// <summary>
		///  (Dispid: 1610743808)
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743808)]
		object Application
		{
			// The owning object comes back as IDispatch, so callers get a late-bound object and
			// need a cast or dynamic access to use it.
			[System.Runtime.InteropServices.DispId(1610743808)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		///  (Dispid: 1610743809)
		/// </summary>
		[System.Runtime.InteropServices.DispId(1610743809)]
		int Creator
		{
			[System.Runtime.InteropServices.DispId(1610743809)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		///  (Dispid: 4)
		/// </summary>
		[System.Runtime.InteropServices.DispId(4)]
		int Count
		{
			[System.Runtime.InteropServices.DispId(4)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		///  (Dispid: 0)
		/// </summary>
		[System.Runtime.InteropServices.DispId(0)]
		string this[[System.Runtime.InteropServices.InAttribute()] int Index]
		{
			// LCIDConversion(1) tells the marshaler that the unmanaged getter takes a locale ID as
			// an extra argument at position 1, after Index. The runtime supplies the current
			// thread's culture, so callers pass only the index. The BStr return is converted to a
			// managed string.
			[System.Runtime.InteropServices.LCIDConversion(1)]
			[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.InteropServices.DispId(0)]
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		///  (Dispid: -4)
		/// </summary>
		[System.Runtime.InteropServices.TypeLibFunc(((short)(1024)))]
		[System.Runtime.InteropServices.DispId(-4)]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		new System.Collections.IEnumerator GetEnumerator();
	}
}
