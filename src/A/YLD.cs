/*
 * Declares a COM class for sequential text reading and writing whose extern methods the runtime
 * routes to the unmanaged object by dispatch ids 10004 to 10012. Four holder classes follow it.
 * The class derives from EKD and implements ZLD. Read methods return BSTRs that are converted to
 * managed strings, and Write methods send managed strings as BSTRs. Being virtual extern, none of
 * the methods has a C# body.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [ClassInterface(((short)(0)))]
    [Guid("0BB02EC0-EF49-11CF-8940-00A0C9054228")]
    public class YLD : EKD, ZLD {
        /// <summary>
        /// Characters is a 32-bit count passed by value, and no managed check bounds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10004)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Read([In()] int Characters);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10005)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ReadLine();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10006)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ReadAll();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10007)]
        public virtual extern void Write([In()] [MarshalAs(UnmanagedType.BStr)] string Text);
        
        /// <summary>
        /// The default "" is compiled into each call site, so a call without Text still passes an
        /// empty BSTR instead of leaving the argument out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10008)]
        public virtual extern void WriteLine([In()] [MarshalAs(UnmanagedType.BStr)] string Text = "");
        
        /// <summary>
        /// Lines crosses unchecked, so zero or negative counts are handled only by the unmanaged
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10009)]
        public virtual extern void WriteBlankLines([In()] int Lines);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10010)]
        public virtual extern void Skip([In()] int Characters);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10011)]
        public virtual extern void SkipLine();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10012)]
        public virtual extern void Close();
    }
    
    internal sealed class YLE {
        
        protected internal static YLE hnd;
    }
    
    internal sealed class YLF {
        
        internal static YLF hne;
    }
    
    internal sealed class YLG {
        
        protected internal static YLG hnf;
    }
    
    internal sealed class YLH {
        
        protected internal static YLH hng;
    }
}
