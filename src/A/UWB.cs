/*
 * Imports a COM interface with a read-write string Name and a read-only int Index, next to
 * Application, Creator and Parent.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A;

[Guid("00020977-0000-0000-C000-000000000046")]
[ComImport]
[TypeLibType(4288)]
[DefaultMember("Name")]
public interface UWB
{
	[DispId(1000)]
	RCC Application
	{
		[DispId(1000)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(1001)]
	int Creator
	{
		[DispId(1001)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1002)]
	object Parent
	{
		[DispId(1002)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		get;
	}

	/// <summary>
	/// DispId 0 and the DefaultMember attribute both mark Name as the default, so a late-bound read
	/// of the object itself returns this string, which is marshaled as a BSTR.
	/// </summary>
	[DispId(0)]
	string Name
	{
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[param: In]
		[param: MarshalAs(UnmanagedType.BStr)]
		set;
	}

	[DispId(1)]
	int Index
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}
}
