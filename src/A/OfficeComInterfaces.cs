/*
 * Declares managed views of COM types so the program can call a COM host through runtime-callable
 * wrappers. It holds five imported interfaces, one creatable coclass, a delegate that takes a COM
 * interface, and several plain enums. The interfaces carry no managed code, so each member call
 * goes to the native object through its vtable slot or, when late bound, its DispId.
 * Collection-style interfaces return item interfaces from Item, so callers move from a collection
 * to its elements. No type here holds managed state.
 */
namespace A
{
    using A;
    using System;
    using System.Collections;
    using System.CodeDom.Compiler;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
    using System.Web;
    using System.Windows.Forms;
    using Microsoft.Win32;

    /// <summary>
    /// ComImport with TypeLibType 0x10C0 marks a dual, non-extensible, dispatchable interface.
    /// Early-bound calls go through the vtable, so members must keep this exact order, and
    /// reordering or inserting one shifts every later slot.
    /// </summary>
    [ComImport, Guid("C774F5EA-A539-4284-A1BE-30AEC052D899"), TypeLibType((short)0x10C0)]
    [DefaultMember("Item")]
    public interface CJC : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator id, so foreach over a CJC reaches this member.
        /// Flag 0x400 only keeps it out of object browsers.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4), TypeLibFunc((short)0x400), MethodImpl(MethodImplOptions.InternalCall)]

        new IEnumerator GetEnumerator();

        [System.Runtime.InteropServices.DispId(2)]
        int Count { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(0x3e8)]
        RCC Application { [DispId(0x3e8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [System.Runtime.InteropServices.DispId(0x3e9)]
        int Creator { [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(0x3ea)]
        object Parent { [DispId(0x3ea), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// DispId 0 is the default member, which matches the DefaultMember attribute above. Index
        /// is marshaled as a VARIANT and passed by reference.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BJC Item([In, MarshalAs(UnmanagedType.Struct)] ref object Index);
        /// <summary>
        /// Location goes over as a BSTR. When Alias is left out, it is sent as a missing VARIANT.
        /// InstallForAllUsers falls back to false when omitted, and that default is compiled into
        /// each calling site.
        /// </summary>
        [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BJC Add([In, MarshalAs(UnmanagedType.BStr)] string Location, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object Alias, [In] bool InstallForAllUsers = false);
    }

    /// <summary>
    /// Uses the same dual, non-extensible layout as CJC, so member order fixes the vtable here too.
    /// </summary>
    [ComImport, Guid("000C03C2-0000-0000-C000-000000000046"), TypeLibType((short)0x10C0)]
    [DefaultMember("Item")]
    public interface CJD : IEnumerable, HUC
    {
        [System.Runtime.InteropServices.DispId(0x60020000)]
        object Application { [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [System.Runtime.InteropServices.DispId(0x60020001)]
        int Creator { [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(1)]
        object Parent { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [System.Runtime.InteropServices.DispId(2)]
        int Count { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Unlike CJC.Item, Index is passed by value here, so a literal can be given directly. The
        /// returned DJD is marshaled as an interface pointer.
        /// </summary>
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]

        new DJD Item([In, MarshalAs(UnmanagedType.Struct)] object Index);

        /// <summary>
        /// Redeclared with new and the new-enumerator DispId -4, so foreach and late-bound
        /// enumeration through a CJD reference use this slot rather than the inherited IEnumerable
        /// member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short)0x400), System.Runtime.InteropServices.DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Has no collection members. Besides the Application, Creator and Parent trio it exposes
    /// read-write properties, and each property uses one DispId for both getter and setter, which
    /// COM tells apart by invoke kind.
    /// </summary>
    [ComImport, Guid("C94688A6-A2A7-4133-A26D-726CD569D5F3"), TypeLibType((short)0x10C0)]
    public interface CKC
    {
        [System.Runtime.InteropServices.DispId(100)]
        RCC Application { [DispId(100), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [System.Runtime.InteropServices.DispId(0x65)]
        int Creator { [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(0x66)]
        object Parent { [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [System.Runtime.InteropServices.DispId(0x67)]
        WJC E { [DispId(0x67), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The three character properties travel as 16-bit shorts, so only values from -32768 to
        /// 32767 can be passed.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0x68)]
        short BegChar { [DispId(0x68), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x68), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(0x69)]
        short SepChar { [DispId(0x69), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x69), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(0x6a)]
        short EndChar { [DispId(0x6a), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x6a), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(0x6b)]
        bool Grow { [DispId(0x6b), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x6b), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(0x6c)]
        DMC Shape { [DispId(0x6c), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x6c), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(0x6d)]
        bool NoLeftChar { [DispId(0x6d), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x6d), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [System.Runtime.InteropServices.DispId(110)]
        bool NoRightChar { [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }

    /// <summary>
    /// DefaultMember names IsMapped, the DispId 0 property. Late-bound callers that read the object
    /// without naming a member get this bool.
    /// </summary>
    [ComImport, Guid("0C1FABE7-F737-406F-9CA3-B07661F9D1A2"), TypeLibType((short)0x10C0), DefaultMember("IsMapped")]
    public interface CLC
    {
        [System.Runtime.InteropServices.DispId(0x3e8)]
        RCC Application { [DispId(0x3e8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [System.Runtime.InteropServices.DispId(0x3e9)]
        int Creator { [DispId(0x3e9), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(0x3ea)]
        object Parent { [DispId(0x3ea), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [System.Runtime.InteropServices.DispId(0)]
        bool IsMapped { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [System.Runtime.InteropServices.DispId(1)]
        ZCD CustomXMLPart { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [System.Runtime.InteropServices.DispId(2)]
        OCD CustomXMLNode { [DispId(2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Returns a bool from the COM side. When PrefixMapping or Source is omitted, the defaults
        /// written here are compiled into the call site, so changing them affects a caller only
        /// after it is recompiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(3)]
        bool SetMapping([In, MarshalAs(UnmanagedType.BStr)] string XPath, [In, MarshalAs(UnmanagedType.BStr)] string PrefixMapping = "", [In, MarshalAs(UnmanagedType.Interface)] ZCD Source = null);
        [System.Runtime.InteropServices.DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetMappingByNode([In, MarshalAs(UnmanagedType.Interface)] OCD Node);
        [System.Runtime.InteropServices.DispId(6)]
        string XPath { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [System.Runtime.InteropServices.DispId(7)]
        string PrefixMappings { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// TypeLibType 0x10D0 is the same dual, non-extensible, dispatchable set as the other
    /// interfaces, plus the hidden flag.
    /// </summary>
    [ComImport, Guid("C7C3F5A3-88A3-11D0-ABCB-00A0C90FFFC0"), TypeLibType((short)0x10D0)]
    public interface CLD : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), System.Runtime.InteropServices.DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RLD Add([In, MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// Flags 0x41 mark the enumerator restricted and hidden. It still carries DispId -4, so
        /// foreach over a CLD works.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short)0x41)]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Values run from -1 down to -8 with no member at 0. default(CMB), and any uninitialized field
    /// of this type, therefore holds a value that matches no name.
    /// </summary>
    public enum CMB
    {
        A = -1,
        B = -2,
        C = -3,
        D = -4,
        E = -5,
        F = -6,
        G = -7,
        H = -8
    }

    public enum CMC
    {
        A,
        B
    }

    /// <summary>
    /// Implicit numbering gives 0 through 4, then F jumps to 6, leaving 5 unnamed. Casting 5 to CNB
    /// still succeeds, but Enum.IsDefined returns false for it.
    /// </summary>
    public enum CNB
    {
        A,
        B,
        C,
        D,
        E,
        F = 6
    }

    public enum CNC
    {
        A,
        B,
        C,
        D
    }

    /// <summary>
    /// Has twenty-five members numbered implicitly from 0 to 24. Inserting or reordering one
    /// renumbers every later name.
    /// </summary>
    public enum COB
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
        O,
        P,
        Q,
        R,
        S,
        T,
        U,
        V,
        W,
        X,
        Y
    }

    /// <summary>
    /// A creatable coclass (TypeLibType 2) with ClassInterfaceType.None, so no class interface is
    /// generated. Constructing it with new asks COM to create the object registered under this
    /// Guid, and each extern method forwards to that object.
    /// </summary>
    [ComImport, Guid("0002E185-0000-0000-C000-000000000046"), DefaultMember("Item"), ClassInterface((short)0), TypeLibType((short)2)]
    public class COC : BOC, DOC
    {
        [System.Runtime.InteropServices.DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZNC Item([In, MarshalAs(UnmanagedType.Struct)] object index);
        [System.Runtime.InteropServices.DispId(-4), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short)1)]
        public virtual extern IEnumerator GetEnumerator();
        /// <summary>
        /// DocObj is an in/out IDispatch reference: the caller's value goes in, and the variable is
        /// overwritten with the object the COM side hands back, alongside the returned ZNC.
        /// </summary>
        [System.Runtime.InteropServices.DispId(300), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern ZNC CreateToolWindow([In, MarshalAs(UnmanagedType.Interface)] KQC AddInInst, [In, MarshalAs(UnmanagedType.BStr)] string ProgId, [In, MarshalAs(UnmanagedType.BStr)] string Caption, [In, MarshalAs(UnmanagedType.BStr)] string GuidPosition, [In, MarshalAs(UnmanagedType.IDispatch), Out] ref object DocObj);
    }

    public enum CPB
    {
        A,
        B,
        C,
        D,
        E,
        F
    }

    /// <summary>
    /// Only 100 and 101 are named, since B takes 101 by implicit increment from A. Nothing below
    /// 100 has a name, including 0.
    /// </summary>
    [Guid("FFCF3247-DEBF-11D1-BAFF-00C04FB6C4A6")]
    public enum CPC
    {
        A = 100,
        B
    }

    public enum CQB
    {
        A,
        B
    }

    public enum CRB
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H
    }

    /// <summary>
    /// ComVisible(false) keeps this delegate out of exported type libraries. Its one parameter is
    /// marshaled as a COM interface pointer whenever the delegate is passed to native code.
    /// </summary>
    [ComVisible(false)]
    public delegate void CRC([MarshalAs(UnmanagedType.Interface)] YQC Reference);

    /// <summary>
    /// Values are distinct powers of two from 1 to 16, but there is no Flags attribute. A combined
    /// value such as 3 (A|B) therefore prints as 3 rather than as names, and no member is 0.
    /// </summary>
    public enum CSB
    {
        A = 1,
        B = 2,
        C = 4,
        D = 8,
        E = 0x10
    }

    /// <summary>
    /// A is -2 and the rest run from 1 to 3, so 0 and -1 are unnamed. default(CSC) is 0, which
    /// matches no member.
    /// </summary>
    public enum CSC
    {
        A = -2,
        B = 1,
        C = 2,
        D = 3
    }
}
