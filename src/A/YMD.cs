/*
 * Declares a COM class that derives from QKD, implements ZMD and adds Load and Save at dispatch
 * ids 2000 and 2001. Four holder classes follow it. DefaultMember names FullName, so late-bound
 * default access goes to that member.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Reflection;
    
    
    [ComImport()]
    [ClassInterface(((short)(0)))]
    [DefaultMember("FullName")]
    [Guid("F935DC2C-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeLibType(((short)(16)))]
    public class YMD : QKD, ZMD {
        /// <summary>
        /// PathLink travels as a BSTR, and Load carries a TypeLibFunc flag that Save lacks.
        /// </summary>
        [TypeLibFunc(((short)(64)))]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2000)]
        public virtual extern void Load([In()] [MarshalAs(UnmanagedType.BStr)] string PathLink);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2001)]
        public virtual extern void Save();
    }
    
    internal sealed class YME {
        
        internal static YME hnh;
    }
    
    internal sealed class YMF {
        
        internal static YMF hni;
    }
    
    internal sealed class YMG {
        
        internal static YMG hnj;
    }
    
    internal sealed class YMH {
        
        protected internal static YMH hnk;
    }
}
