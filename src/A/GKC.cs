/*
 * Describes a COM dual interface, imported by GUID, through which .NET code reads and writes
 * properties on an external COM object. Each accessor is InternalCall with no managed body, so the
 * runtime forwards every call to the COM object. Members are matched by their DispId values (100
 * to 106) as well as by vtable order. Application and E return other COM interfaces, Creator and
 * Parent are read-only, and Char, CharTop and AlignTop can be both read and set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A
{
    [ComImport]
    [TypeLibType((short)0x10C0)]
    [Guid("02B17CB4-7D55-4B34-B38B-10381433441F")]
    public interface GKC
    {
        [DispId(100)]
        RCC Application
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(100)]
            get;
        }

        [DispId(101)]
        int Creator
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(101)]
            get;
        }

        [DispId(102)]
        object Parent
        {
            // Parent comes back as an IDispatch pointer wrapped in a plain object, so callers must
            // cast it or late-bind to use it.
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(102)]
            get;
        }

        [DispId(103)]
        UJC E
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(103)]
            get;
        }

        [DispId(104)]
        short Char
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(104)]
            get;
            // The [In] marshaling on each setter sends the value to the COM object only, and
            // nothing is copied back.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(104)]
            [param: In]
            set;
        }

        [DispId(105)]
        bool CharTop
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(105)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(105)]
            [param: In]
            set;
        }

        [DispId(106)]
        bool AlignTop
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(106)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(106)]
            [param: In]
            set;
        }

    }
}
