/*
 * Declares an imported COM collection interface whose members the runtime forwards to the COM
 * object behind it. Because it also extends IEnumerable, it can be walked with foreach as well as
 * read by index.
 */
namespace A
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, Guid("799A6814-EA41-11D3-87CC-00105AA31A34"), TypeLibType(0x10c0)]
    public interface WGC : IEnumerable
    {
        [DispId(0x3e8)]
        RCC Application { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3e8)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x3e9)]
        int Creator { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3e9)] get; }
        [DispId(0x3ea)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x3ea)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)] get; }

        /// <summary>
        /// Dispatch ID -4 is the standard COM ID for a new enumerator, and redeclaring
        /// GetEnumerator with new places it in this interface's COM layout, so foreach reaches the
        /// COM object's enumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4), TypeLibFunc(0x400)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Dispatch ID 0 makes the indexer the default member; the QHC index is passed in only, and
        /// each element comes back as a VGC interface.
        /// </summary>
        [DispId(0)]
        VGC this[[In] QHC Index] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
