/*
 * Declares a read-only COM-imported interface that describes one entry tied to an ERC collection.
 * Every member is a getter, so nothing declared here can change the entry. Identity comes as a
 * Guid string plus separate Major and Minor numbers, location comes as FullPath, status comes as
 * two bools, and the kind comes as an XQC value. Dispatch ids rise by one per property from
 * 1610743808 to 1610743818. Five holder classes follow the interface.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("0002E17E-0000-0000-C000-000000000046")]
    [TypeLibType(((short)(4288)))]
    public interface YQC {
        /// <summary>
        /// Collection and VBE come back as COM interface pointers wrapped by the runtime and typed
        /// ERC and WNC.
        /// </summary>
        [DispId(1610743808)]
        ERC Collection {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(1610743809)]
        WNC VBE {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(1610743810)]
        string Name {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Guid is returned as a BSTR string rather than System.Guid, so comparisons stay textual
        /// unless the caller parses the string with Guid.Parse.
        /// </summary>
        [DispId(1610743811)]
        string Guid {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Major and Minor are separate ints and should be compared as a pair: read as the decimal
        /// 2.10, version 2 and 10 would sort below 2 and 9, whereas comparing Major and then Minor
        /// puts it above.
        /// </summary>
        [DispId(1610743812)]
        int Major {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            get;
        }
        
        [DispId(1610743813)]
        int Minor {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            get;
        }
        
        [DispId(1610743814)]
        string FullPath {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// BuiltIn and IsBroken are COM interface booleans, which the marshaller converts from
        /// VARIANT_BOOL to bool by default.
        /// </summary>
        [DispId(1610743815)]
        bool BuiltIn {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            get;
        }
        
        [DispId(1610743816)]
        bool IsBroken {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743816)]
            get;
        }
        
        /// <summary>
        /// Type, like the int and bool getters, has no MarshalAs attribute, so XQC is marshalled in
        /// its default form.
        /// </summary>
        [DispId(1610743817)]
        XQC Type {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            get;
        }
        
        [DispId(1610743818)]
        string Description {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743818)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    /// <summary>
    /// Each holder class keeps one static field of its own type, which is null until assigned.
    /// </summary>
    internal sealed class YQD {
        
        internal static YQD hoa;
    }
    
    internal sealed class YQE {
        
        protected internal static YQE hob;
    }
    
    internal sealed class YQF {
        
        protected internal static YQF hoc;
    }
    
    internal sealed class YQG {
        
        protected internal static YQG hod;
    }
    
    internal sealed class YQH {
        
        protected internal static YQH hoe;
    }
}
