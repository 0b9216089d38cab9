/*
 * Declares a COM-imported interface that exposes an RCC application reference, a creator code, a
 * dispatch parent, a UJC object and a settable 16-bit Char value. Four holder classes follow it.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("F258DE05-C41B-4C33-A778-F0D3F98CEEB3")]
    [TypeLibType(((short)(4288)))]
    public interface YJC {
        [DispId(100)]
        RCC Application {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        [DispId(101)]
        int Creator {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(101)]
            get;
        }
        
        [DispId(102)]
        object Parent {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(102)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// E is marshalled as a COM interface pointer, so callers receive a runtime wrapper typed
        /// as UJC rather than a late-bound object.
        /// </summary>
        [DispId(103)]
        UJC E {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Char is a short, not System.Char: the 16-bit value passes through unchanged, and a
        /// caller who wants a character must cast it.
        /// </summary>
        [DispId(104)]
        short Char {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(104)]
            get;
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(104)]
            [param: In()]
            set;
        }
    }
    
    internal sealed class YJE {
        
        internal static YJE hmt;
    }
    
    internal sealed class YJF {
        
        internal static YJF hmu;
    }
    
    /// <summary>
    /// Unlike its siblings, YJG holds two static fields of its own type, hmv and hmw, and both stay
    /// null until assigned.
    /// </summary>
    internal sealed class YJG {
        
        internal static YJG hmv;
        
        protected internal static YJG hmw;
    }
    
    internal sealed class YJH {
        
        internal static YJH hmx;
    }
}
