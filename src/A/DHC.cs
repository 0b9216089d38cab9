/*
 * Declares a COM import interface whose four properties are forwarded to an unmanaged object by
 * dispatch ID, not implemented in managed code; Visible, at DispId 0 and the default member, is
 * what late-bound callers read or write when using the object itself as a value.
 */
#pragma warning disable 1591

namespace A {
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("47CEF4AE-DC32-4220-8AA5-19CCC0E6633A")]
    [TypeLibType(4288)]
    [ComImport]
    [DefaultMember("Visible")]
    public interface DHC {
        [DispId(1000)]
        RCC Application {
            [DispId(1000)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1001)]
        int Creator {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1001)]
            get;
        }

        [DispId(1002)]
        object Parent {
            [DispId(1002)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(0)]
        bool Visible {
            [DispId(0)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            set;
        }
    }
}
