/*
 * Declares a COM-imported interface and a sealed class. The interface's getters and methods have
 * no managed body and are reached by dispatch id through COM interop. The class holds a single
 * static field of its own type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


using A;


namespace A
{
	#region Types

	/// <summary>
	/// Each getter marshals its result as marked: Name as a BSTR, Parent and Application as
	/// IDispatch, and Border and Format as interface pointers.
	/// </summary>
	[ComImport, TypeLibType((short)4304), Guid("000C172C-0000-0000-C000-000000000046")]
	public interface OID
	{
		[DispId(1610743808)]
		string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743808)] [return: MarshalAs(UnmanagedType.BStr)] get; }
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743809)]
		void Select();

		[DispId(1610743810)]
		object Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743810)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

		[DispId(1610743811)]
		GHD Border { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743811)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1610743812)]
		void Delete();

		[DispId(1610743813)]
		TID Format { [MethodImpl(MethodImplOptions.InternalCall), DispId(1610743813)] [return: MarshalAs(UnmanagedType.Interface)] get; }

		[DispId(148)]
		object Application { [MethodImpl(MethodImplOptions.InternalCall), DispId(148)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

		[DispId(149)]
		int Creator { [MethodImpl(MethodImplOptions.InternalCall), DispId(149)] get; }
	}

	#endregion
}
namespace A
{
	#region Fields

	/// <summary>
	/// Has no instance members, so the static field is its only state.
	/// </summary>
	internal sealed class OIE
	{
		protected internal static OIE fts;
	}

	#endregion
}
