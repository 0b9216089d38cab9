/*
 * Declares an imported COM interface, so the runtime forwards every member call to the COM object
 * behind it rather than to managed code. It has read-only properties and one method taking no
 * arguments and returning nothing, each bound by a dispatch ID.
 */
namespace A
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, DefaultMember("Name"), TypeLibType(0x1040), Guid("000C0368-0000-0000-C000-000000000046")]
    public interface VYC : HUC
    {
        /// <summary>
        /// Comes back as an IDispatch pointer typed as object, so callers must cast it or bind
        /// late.
        /// </summary>
        [DispId(0x60020000)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020000)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(0x60020001)]
        int Creator { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60020001)] get; }
        /// <summary>
        /// Dispatch ID 0 makes this the default member, matching the DefaultMember attribute, so
        /// late-bound access with no member name reads Name.
        /// </summary>
        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        UYC ScopeFolders { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void AddToSearchFolders();
    }
}
