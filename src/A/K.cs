/*
 * Declares the COM-imported interface KXB, an integer enum KXC and six sealed classes that each
 * hold one static field typed as the class itself. KXB has no managed implementation. Code gets an
 * instance by casting a COM object to it. Each property read, property write or method call is
 * then forwarded by the runtime's interop layer to the COM member with the matching dispatch ID.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using System.Windows.Forms;

using Microsoft.Win32;


namespace A
{
    /// <summary>
    /// ComImport with the Guid tells the runtime to look this interface up on a COM object by that
    /// identifier instead of implementing it in managed code. The TypeLibType flags are kept as
    /// given.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("00020987-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeLibType(4288)]
    public interface KXB {
        [System.Runtime.InteropServices.DispId(1000)]
        RCC Application {
            // MarshalAs Interface marshals the returned COM pointer as the RCC interface type, so
            // callers get a typed object rather than a late-bound one.
            [System.Runtime.InteropServices.DispId(1000)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
        [System.Runtime.InteropServices.DispId(1001)]
        int Creator {
            [System.Runtime.InteropServices.DispId(1001)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        [System.Runtime.InteropServices.DispId(1002)]
        object Parent {
            // Parent is marshaled as IDispatch, so callers receive a late-bound object and must
            // cast it or use dynamic access before calling its members.
            [System.Runtime.InteropServices.DispId(1002)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
        }
        [System.Runtime.InteropServices.DispId(1)]
        int Index {
            [System.Runtime.InteropServices.DispId(1)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// Alignment is the only read-write property in KXB. The In attribute on the setter sends
        /// the value into the COM object only, with nothing copied back.
        /// </summary>
        [System.Runtime.InteropServices.DispId(3)]
        BMB Alignment {
            [System.Runtime.InteropServices.DispId(3)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispId(3)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }
        /// <summary>
        /// Calls are routed by dispatch ID, not by name: Select uses 65535 while Copy, Cut and
        /// Delete use 101 to 103. Changing an ID changes which COM member runs.
        /// </summary>
        [System.Runtime.InteropServices.DispId(65535)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Select();
        [System.Runtime.InteropServices.DispId(101)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Copy();
        [System.Runtime.InteropServices.DispId(102)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Cut();
        [System.Runtime.InteropServices.DispId(103)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Delete();
    }
    
    /// <summary>
    /// The class's only member is a static field typed as the class itself. KWG, KWH, KXF, KXG and
    /// KXH below follow the same shape.
    /// </summary>
    internal sealed class KWF {
        protected internal static KWF feo;
    }
    
    internal sealed class KWG {
        protected internal static KWG fep;
    }
    
    internal sealed class KWH {
        internal static KWH feq;
    }
    
    /// <summary>
    /// Eleven consecutive values from 0 to 10 with int as the underlying type, so values cast
    /// directly to and from integers.
    /// </summary>
    public enum KXC : int {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
        E = 4,
        F = 5,
        G = 6,
        H = 7,
        I = 8,
        J = 9,
        K = 10,
    }
    
    internal sealed class KXF {
        internal static KXF fet;
    }
    
    internal sealed class KXG {
        internal static KXG feu;
    }
    
    internal sealed class KXH {
        internal static KXH fev;
    }
    
}
