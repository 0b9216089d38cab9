/*
 * Defines two codes, 150001 and 150002, followed by five holder classes.
 */
namespace A {
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(((short)(16)))]
    public enum YOB {
        A = 150001,
        
        B = 150002,
    }
    
    /// <summary>
    /// Holders YOD through YOH each keep one uninitialized static field of their own type, declared
    /// either internal or protected internal.
    /// </summary>
    internal sealed class YOD {
        
        internal static YOD hnq;
    }
    
    internal sealed class YOE {
        
        internal static YOE hnr;
    }
    
    internal sealed class YOF {
        
        protected internal static YOF hns;
    }
    
    internal sealed class YOG {
        
        protected internal static YOG hnt;
    }
    
    internal sealed class YOH {
        
        protected internal static YOH hnu;
    }
}
