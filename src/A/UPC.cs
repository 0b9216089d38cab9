/*
 * Wraps a COM class whose extern members have no managed body. The runtime forwards each call to
 * the COM object, and no managed state is kept. Item and the four Add-style methods each return a
 * CQC interface pointer, and Remove takes one back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Reflection;

namespace A {
	/// <summary>
	/// ComImport with this Guid makes new UPC() create the COM object. ClassInterface None
	/// generates no class interface, so COM clients see only TPC and VPC.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("BE39F3D7-1B13-11D0-887F-00A0C90F2744")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[DefaultMember("Item")]
	public class UPC : TPC, VPC {
		/// <summary>
		/// Item is the default member, and its index is marshalled as a VARIANT whatever its
		/// managed type.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CQC Item([MarshalAs(UnmanagedType.Struct), In] object index);
		/// <summary>
		/// DispId -4 is the standard COM enumerator id, which late-bound enumeration looks up.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		public virtual extern IEnumerator GetEnumerator();
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern void Remove([MarshalAs(UnmanagedType.Interface), In] CQC VBComponent);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CQC Add([In] OPC ComponentType);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CQC Import([MarshalAs(UnmanagedType.BStr), In] string FileName);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CQC AddCustom([MarshalAs(UnmanagedType.BStr), In] string ProgId);
		/// <summary>
		/// The index defaults to 0 when omitted, and FHidden keeps this member out of browsers.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CQC AddMTDesigner([In] int index = 0);
	}
}
