/*
 * Declares a dual COM interface exposing Count, an indexer returning VSB, Application, Creator and
 * Parent properties, and an enumerator so that foreach works through IEnumerable.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A {
	/// <summary>
	/// Because the interface is ComImport, its members must keep this declaration order to match
	/// the COM vtable, and reordering them breaks calls.
	/// </summary>
	[Guid("0002096E-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[ComImport]
	public interface USB : IEnumerable {
		/// <summary>
		/// The new keyword hides IEnumerable.GetEnumerator, so the call goes to the COM member with
		/// enumerator DispId -4.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
		[DispId(-4)]
		new IEnumerator GetEnumerator();
		[DispId(2)]
		int Count {
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			get;
		}
		[DispId(1000)]
		RCC Application {
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1000)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(1001)]
		int Creator {
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1001)]
			get;
		}
		/// <summary>
		/// Parent is marshalled as IDispatch, so callers get a late-bound object.
		/// </summary>
		[DispId(1002)]
		object Parent {
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1002)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
		[DispId(0)]
		VSB this[[In] [MarshalAs(UnmanagedType.Struct)] object Index] {
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
