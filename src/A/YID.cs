/*
 * Declares a COM-imported collection interface whose members the runtime dispatches to an
 * unmanaged object, plus four empty sealed holder classes. Item, at dispatch id 0, is the default
 * member, so late-bound indexing reaches it. Add creates an element at a float position.
 * GetEnumerator, at the standard enumerator id -4, lets foreach walk the collection.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Reflection;
    
    
    [ComImport()]
    [Guid("000C03BA-0000-0000-C000-000000000046")]
    [TypeLibType(((short)(4288)))]
    [DefaultMember("Item")]
    public interface YID : System.Collections.IEnumerable, HUC {
        [DispId(1610743808)]
        object Application {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        [DispId(1610743809)]
        int Creator {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }
        
        /// <summary>
        /// Index is marshalled as a VARIANT, so any boxed value reaches the unmanaged side, and
        /// that side decides which kinds it accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ZID Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        
        [DispId(1)]
        object Parent {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
        
        /// <summary>
        /// Position is passed by value as a 4-byte float, and the new element comes back typed as
        /// ZID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ZID Add([In()] XID Type, [In()] float Position);
        
        [DispId(3)]
        int Count {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            get;
        }
        
        /// <summary>
        /// The getter and setter share dispatch id 4, which makes them one read-write dispatch
        /// property.
        /// </summary>
        [DispId(4)]
        float DefaultSpacing {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            get;
            
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [param: In()]
            set;
        }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(((short)(1024)))]
        System.Collections.IEnumerator GetEnumerator();
    }
    
    /// <summary>
    /// Each holder class has one static field of its own type with no initializer, so it reads null
    /// until something assigns it.
    /// </summary>
    internal sealed class YIE {
        
        internal static YIE hmp;
    }
    
    internal sealed class YIF {
        
        protected internal static YIF hmq;
    }
    
    internal sealed class YIG {
        
        protected internal static YIG hmr;
    }
    
    internal sealed class YIH {
        
        protected internal static YIH hms;
    }
}
