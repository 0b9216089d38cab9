/*
 * Defines three codes, 0 to 2, with a COM Guid attached to the enum itself, followed by five
 * holder classes.
 */
namespace A {
    using System;
    using System.Runtime.InteropServices;
    
    
    [Guid("BE39F3DC-1B13-11D0-887F-00A0C90F2744")]
    public enum YNC {
        A = 0,
        
        B = 1,
        
        C = 2,
    }
    
    /// <summary>
    /// Each holder declares only a static field of its own type, which stays null until assigned.
    /// </summary>
    internal sealed class YND {
        
        protected internal static YND hnl;
    }
    
    internal sealed class YNE {
        
        protected internal static YNE hnm;
    }
    
    internal sealed class YNF {
        
        protected internal static YNF hnn;
    }
    
    internal sealed class YNG {
        
        internal static YNG hno;
    }
    
    internal sealed class YNH {
        
        internal static YNH hnp;
    }
}
