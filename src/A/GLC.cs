/*
 * Describes a read-only COM interface imported by GUID, with Application, Creator and Parent at
 * DispIds 1000 to 1002, followed by Index, Name and Categories. Every getter is InternalCall, so
 * each read is forwarded to the underlying COM object, and no property can be set from .NET.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A
{
    [ComImport]
    [Guid("817F99FA-CCC4-4971-8E9D-1238F735AAFF")]
    [TypeLibType((short)0x10C0)]
    public interface GLC
    {
        [DispId(1000)]
        RCC Application
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1000)]
            get;
        }

        [DispId(1001)]
        int Creator
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1001)]
            get;
        }

        [DispId(1002)]
        object Parent
        {
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1002)]
            get;
        }

        [DispId(1)]
        int Index
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(2)]
        string Name
        {
            // The name is marshaled from a BSTR into a managed string on each read.
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// Returns the HLC collection interface, which can be enumerated to get GLC items.
        /// </summary>
        [DispId(20)]
        HLC Categories
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(20)]
            get;
        }

    }
}
