/*
 * Wraps a COM class with three extern calls that read, set and show a selection given as start and
 * end line and column.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A {
	/// <summary>
	/// Instances are created through COM by this Guid, and no managed state is kept.
	/// </summary>
	[Guid("0002E178-0000-0000-C000-000000000046")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class UQC : TQC, VQC {
		/// <summary>
		/// All four out values are written by the COM call, not computed here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		public virtual extern void GetSelection(out int StartLine, out int StartColumn, out int EndLine, out int EndColumn);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		public virtual extern void SetSelection([In] int StartLine, [In] int StartColumn, [In] int EndLine, [In] int EndColumn);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		public virtual extern void Show();
	}
}
