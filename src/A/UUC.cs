/*
 * Declares a COM interface, found by its GUID, whose members the runtime forwards to the native
 * object; none of them runs managed code. BeginConnect and EndConnect each take an HVC and an int
 * site. The getters at dispatch IDs 101 to 105 return those same HVC and int types for each end,
 * and the getters at 100 and 103 return a TSC for each end. BeginDisconnect and EndDisconnect take
 * no arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A;

[Guid("000C0313-0000-0000-C000-000000000046")]
[TypeLibType(4304)]
[ComImport]
public interface UUC : HUC
{
	/// <summary>
	/// Keep the members in this order, because the runtime maps an imported interface's members to
	/// native table slots by position; moving one would call the wrong native method.
	/// </summary>
	[DispId(1610743808)]
	object Application
	{
		// Each accessor repeats its property's dispatch ID so late-bound IDispatch calls reach the
		// same member, and the result comes back as a plain object wrapping an IDispatch pointer.
		[DispId(1610743808)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		get;
	}

	[DispId(1610743809)]
	int Creator
	{
		[DispId(1610743809)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(1)]
	object Parent
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		get;
	}

	[DispId(10)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void BeginConnect([In][MarshalAs(UnmanagedType.Interface)] HVC ConnectedShape, [In] int ConnectionSite);

	[DispId(11)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void BeginDisconnect();

	[DispId(12)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void EndConnect([In][MarshalAs(UnmanagedType.Interface)] HVC ConnectedShape, [In] int ConnectionSite);

	[DispId(13)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void EndDisconnect();

	[DispId(100)]
	TSC BeginConnected
	{
		[DispId(100)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(101)]
	HVC BeginConnectedShape
	{
		[DispId(101)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(102)]
	int BeginConnectionSite
	{
		[DispId(102)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(103)]
	TSC EndConnected
	{
		[DispId(103)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	[DispId(104)]
	HVC EndConnectedShape
	{
		[DispId(104)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(105)]
	int EndConnectionSite
	{
		[DispId(105)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	/// <summary>
	/// Type is the only settable property in this interface, and its getter and setter share
	/// dispatch ID 106.
	/// </summary>
	[DispId(106)]
	JSC Type
	{
		[DispId(106)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[DispId(106)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[param: In]
		set;
	}
}
