/*
 * Declares COM-imported dispatch interfaces for a tree of diagram nodes and for a shape-like
 * object, plus a small enum and four sealed classes that each hold one static field of their own
 * type. The interfaces have no bodies, and every member is marked InternalCall, so the runtime
 * routes each call to the underlying COM object. Navigation members on a node return further LGC
 * wrappers, which lets callers walk from a node to its root, its siblings and its children. The
 * only state kept on the managed side is in those static fields.
 */
namespace A
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The runtime calls a ComImport interface through vtable slots in declaration order, so
    /// reordering, inserting or removing members would send calls to the wrong slot. The DispIds
    /// matter only for late-bound IDispatch calls.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden), Guid("000209E9-0000-0000-C000-000000000046")]
    public interface LGC
    {
        /// <summary>
        /// Properties use DispIds 1000 and 1001 and then 100 to 106 (0x66 is 102 and 0x6a is 106).
        /// Methods run from 10 to 18, with 0x10 being 16 and 0x12 being 18.
        /// </summary>
        [DispId(1000)]
        RCC Application { [MethodImpl(MethodImplOptions.InternalCall), DispId(1000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(1001)]
        int Creator { [MethodImpl(MethodImplOptions.InternalCall), DispId(1001)] get; }
        [DispId(100)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(100)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(101)]
        MGC Children { [DispId(101), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x66)]
        KYB Shape { [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x67)]
        LGC Root { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x67)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x68)]
        OGC Diagram { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x69)]
        ZYC Layout { [DispId(0x69), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x69)] set; }
        [DispId(0x6a)]
        KYB TextShape { [DispId(0x6a), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LGC AddNode([In] AZC Pos = AZC.B, [In] CZC NodeType = CZC.A);
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        void MoveNode([MarshalAs(UnmanagedType.Interface)] out LGC TargetNode, [In] AZC Pos);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void ReplaceNode([MarshalAs(UnmanagedType.Interface)] out LGC TargetNode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        void SwapNode([MarshalAs(UnmanagedType.Interface)] out LGC TargetNode, [In] AZC Pos = (AZC)(-1));
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LGC CloneNode([In] bool copyChildren, [Optional, DefaultParameterValue(null), MarshalAs(UnmanagedType.Interface)] out LGC TargetNode, [In] AZC Pos = AZC.B);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        void TransferChildren([MarshalAs(UnmanagedType.Interface)] out LGC ReceivingNode);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LGC NextNode();
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LGC PrevNode();
    }

    [Guid("23D8FDAA-ABF3-4735-99B8-F234EA2BE64C"), TypeLibType(TypeLibTypeFlags.FHidden)]
    public enum LGD
    {
        A = 1,
        B = 3,
        C = 2
    }

    /// <summary>
    /// Holds only a static field typed as its own class; as a static reference it starts as null.
    /// </summary>
    internal sealed class LGE
    {
        protected internal static LGE fgc;
    }

    internal sealed class LGF
    {
        internal static LGF fgd;
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden), Guid("000C1729-0000-0000-C000-000000000046")]
    public interface LHD
    {
        [DispId(110)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(110)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0xeb), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Select();
        [DispId(150)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall), DispId(150)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(0x80)]
        GHD Border { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x80)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x75)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Delete();
        [DispId(0x60070005)]
        TID Format { [DispId(0x60070005), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Also returned as a raw IDispatch, like Parent, so it needs a cast or late binding.
        /// </summary>
        [DispId(0x94)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x94)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        [DispId(0x95)]
        int Creator { [DispId(0x95), MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Like LGE, holds only a static field of its own type, which starts as null.
    /// </summary>
    internal sealed class LHE
    {
        protected internal static LHE fgg;
    }

    internal sealed class LHF
    {
        internal static LHF fgh;
    }
}
