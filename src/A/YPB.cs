/*
 * Defines three negative codes, -1 to -3, followed by five holder classes, so default(YPB) is 0,
 * which none of them names.
 */
namespace A {
    public enum YPB {
        A = -1,
        
        B = -2,
        
        C = -3,
    }
    
    internal sealed class YPD {
        
        protected internal static YPD hnv;
    }
    
    internal sealed class YPE {
        
        protected internal static YPE hnw;
    }
    
    internal sealed class YPF {
        
        internal static YPF hnx;
    }
    
    internal sealed class YPG {
        
        protected internal static YPG hny;
    }
    
    internal sealed class YPH {
        
        internal static YPH hnz;
    }
}
