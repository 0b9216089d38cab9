/*
 * Describes an imported COM collection that hands out VVB items by integer index and can be walked
 * through IEnumerable. Add and AddOld build a new VVB from an LTB range, and MarkEntry takes the
 * same kind of range but returns an HVB. All three take their settings as optional by-reference
 * variants, so callers pass only the ones they need.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A;

[Guid("00020922-0000-0000-C000-000000000046")]
[TypeLibType(4288)]
[ComImport]
public interface UVB : IEnumerable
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
	/// Dispatch ID -4 is the standard COM ID for a collection's enumerator, which lets foreach walk
	/// this collection, including through late binding.
	/// </summary>
	[TypeLibFunc(1024)]
	[DispId(-4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	new IEnumerator GetEnumerator();

	[DispId(1)]
	int Count
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	/// <summary>
	/// Format has a getter and a setter under one dispatch ID, both using an AOB value.
	/// </summary>
	[DispId(2)]
	AOB Format
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[param: In]
		set;
	}

	/// <summary>
	/// Dispatch ID 0 makes this indexer the default member, so late-bound callers can index the
	/// object without naming it; the native side decides which Index values are valid.
	/// </summary>
	[DispId(0)]
	VVB this[[In] int Index]
	{
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	/// <summary>
	/// AddOld takes the first eleven arguments of Add in the same order and lacks only the last
	/// two. Optional arguments left out reach the native side as missing variants, not as defaults
	/// chosen here.
	/// </summary>
	[TypeLibFunc(64)]
	[DispId(100)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	VVB AddOld([In][MarshalAs(UnmanagedType.Interface)] LTB Range, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Caption, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object IncludeLabel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UseHeadingStyles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UpperHeadingLevel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object LowerHeadingLevel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UseFields, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object TableID, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RightAlignPageNumbers, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object IncludePageNumbers, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddedStyles);

	[DispId(101)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	HVB MarkEntry([In][MarshalAs(UnmanagedType.Interface)] LTB Range, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Entry, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object EntryAutoText, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object TableID, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Level);

	/// <summary>
	/// Each ref object travels as a VARIANT passed by reference. C# lets callers of an imported COM
	/// method drop the ref keyword and supplies a temporary, which takes any value the native side
	/// writes back.
	/// </summary>
	[DispId(444)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	VVB Add([In][MarshalAs(UnmanagedType.Interface)] LTB Range, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object Caption, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object IncludeLabel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UseHeadingStyles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UpperHeadingLevel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object LowerHeadingLevel, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UseFields, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object TableID, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object RightAlignPageNumbers, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object IncludePageNumbers, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object AddedStyles, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object UseHyperlinks, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object HidePageNumbersInWeb);
}
