/*
 * Imports a COM interface that exposes a TVC file collection through Files, next to Application,
 * Creator and Parent. ClearFileList and ResetFileList act on that list and take no arguments.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A;

[Guid("000C0360-0000-0000-C000-000000000046")]
[ComImport]
[TypeLibType(4304)]
public interface UVC : HUC
{
	[DispId(1610743808)]
	object Application
	{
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

	[DispId(1610809344)]
	object Parent
	{
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		get;
	}

	/// <summary>
	/// Marshaled as a COM interface pointer, not through IDispatch, so the result can be used as a
	/// TVC directly.
	/// </summary>
	[DispId(1610809345)]
	TVC Files
	{
		[DispId(1610809345)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(1610809346)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ClearFileList();

	[DispId(1610809347)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ResetFileList();
}
