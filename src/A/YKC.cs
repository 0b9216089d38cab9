/*
 * Declares a COM-imported enumerable collection interface that is indexed by a VARIANT and grown
 * by name, followed by four holder classes. Reads go through the indexer at dispatch id 0, the
 * default value member, and Count reports the size. Add sends the name as a BSTR and returns the
 * created ZKC element. GetEnumerator carries id -4, the id COM uses for the enumerator that
 * foreach consumes.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;
    
    
    [ComImport()]
    [TypeLibType(((short)(4288)))]
    [Guid("44FEE887-6600-41AB-95A5-DE33C605116C")]
    public interface YKC : System.Collections.IEnumerable {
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
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(((short)(1024)))]
        System.Collections.IEnumerator GetEnumerator();
        
        [DispId(103)]
        int Count {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(103)]
            get;
        }
        
        /// <summary>
        /// The C# indexer maps to dispatch id 0, so obj[key] and a late-bound default call reach
        /// the same member. Index travels as a VARIANT, so it can carry an int position or a string
        /// key.
        /// </summary>
        [DispId(0)]
        ZKC this[[In()] [MarshalAs(UnmanagedType.Struct)] object Index] {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// Name is marshalled as a BSTR, and a null string goes across as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(200)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ZKC Add([In()] [MarshalAs(UnmanagedType.BStr)] string Name);
    }
    
    internal sealed class YKE {
        
        protected internal static YKE hmy;
    }
    
    /// <summary>
    /// YKF carries two static fields of its own type, hmz and hna.
    /// </summary>
    internal sealed class YKF {
        
        protected internal static YKF hmz;
        
        internal static YKF hna;
    }
    
    internal sealed class YKG {
        
        protected internal static YKG hnb;
    }
    
    internal sealed class YKH {
        
        protected internal static YKH hnc;
    }
}
