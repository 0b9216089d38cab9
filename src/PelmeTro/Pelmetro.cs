/*
 * Declares COM interop types: an enum of line-break languages keyed by Windows locale identifiers,
 * a dual COM interface that reads and changes a linked object's link settings, and a hidden
 * link-target enum. The file also holds several sealed classes, each with a static field of its
 * own type. Calls on the interface go straight to the COM object that the runtime wraps, through
 * its vtable or by DispId.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Pelmetro
{
    public enum LineBreakLanguage
    {
        /// <summary>
        /// Values are Windows LCIDs; for example, 1041 is 0x0411, Japanese. Casting any other
        /// integer to this enum gives an unnamed value without an error.
        /// </summary>
        Japanese = 1041,
        Korean = 1042,
        SimplifiedChinese = 2052,
        TraditionalChinese = 1028
    }

    internal sealed class Holder1
    {
        protected internal static Holder1 Instance;
    }

    internal sealed class Holder2
    {
        internal static Holder2 Instance;
    }

    internal sealed class Holder3
    {
        internal static Holder3 Instance;
    }

    internal sealed class Holder4
    {
        protected internal static Holder4 Instance;
    }

    internal sealed class Holder5
    {
        protected internal static Holder5 Instance;
    }

    /// <summary>
    /// ComImport together with this Guid lets the runtime cast a COM object to this interface by
    /// querying for that IID, and FDual allows both vtable and IDispatch calls.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("00020931-0000-0000-C000-000000000046")]
    public interface LinkFormat
    {
        /// <summary>
        /// In a ComImport interface the vtable slots follow declaration order, so reordering or
        /// removing members breaks early-bound calls; DispIds are used only for late-bound calls.
        /// </summary>
        [DispId(1000)]
        OfficeApplication Application
        {
            // InternalCall leaves the body to the runtime's COM stub.
            [DispId(1000), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        [DispId(1001)]
        int Creator
        {
            [DispId(1001), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        [DispId(1002)]
        object Parent
        {
            // Marshalled as IDispatch and typed object, so callers must cast it or use late
            // binding.
            [DispId(1002), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        [DispId(1)]
        bool AutoUpdate
        {
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // In marshals the value only toward the COM object.
            [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        [DispId(4)]
        string SourceName
        {
            [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(5)]
        string SourcePath
        {
            [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        [DispId(13)]
        bool Locked
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
            get;
            [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        [DispId(16)]
        LinkType Type
        {
            [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        [DispId(21)]
        string SourceFullName
        {
            // BStr converts between COM BSTR and .NET string in both directions.
            [DispId(21), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(21), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(22)]
        bool SavePictureWithDocument
        {
            [DispId(22), MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
            [param: In]
            set;
        }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(104)]
        void BreakLink();
        [DispId(105), MethodImpl(MethodImplOptions.InternalCall)]
        void Update();
    }

    /// <summary>
    /// Because the members start at 1, default(LinkTarget), which is 0, is not a named value.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public enum LinkTarget
    {
        Document = 1,
        Page = 2
    }

    internal sealed class Holder6
    {
        protected internal static Holder6 Instance;
    }

    internal sealed class Holder7
    {
        protected internal static Holder7 Instance;
    }

    internal sealed class Holder8
    {
        protected internal static Holder8 Instance;
    }

    internal sealed class Holder9
    {
        protected internal static Holder9 Instance;
    }

    internal sealed class Holder10
    {
        protected internal static Holder10 Instance;
    }
}
