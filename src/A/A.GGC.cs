/*
 * Imports a COM interface that reports an owning application, a creator code, a parent, an index
 * and a name, and offers Delete. The DispId values are what IDispatch callers use to reach each
 * member.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Object_ = System.Object;

    
    [ComImport()]
    [TypeLibType(4288)]
    [Guid("000209E1-0000-0000-C000-000000000046")]
    public interface GGC {
        
        [DispId(1000)]
        RCC Application { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1000)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [DispId(1001)]
        int Creator { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1001)] get; }
        
        /// <summary>
        /// Parent is returned as a plain IDispatch object, so callers must cast it or use late
        /// binding.
        /// </summary>
        [DispId(1002)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1002)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        
        [DispId(1)]
        int Index { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1)] get; }
        
        /// <summary>
        /// The BSTR return is converted by the marshaller into a managed string.
        /// </summary>
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(101)]
        void Delete();
    }
}
