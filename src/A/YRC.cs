/*
 * Defines codes that start at -2 and then run from 0 to 29 without gaps, so -1 has no name. Five
 * holder classes follow.
 */
namespace A {
    public enum YRC {
        /// <summary>
        /// A alone sits below zero. B at 0 is default(YRC), and from B onward each member is one
        /// more than the last, so EB is 29.
        /// </summary>
        A = -2,
        
        B = 0,
        
        C = 1,
        
        D = 2,
        
        E = 3,
        
        F = 4,
        
        G = 5,
        
        H = 6,
        
        I = 7,
        
        J = 8,
        
        K = 9,
        
        L = 10,
        
        M = 11,
        
        N = 12,
        
        O = 13,
        
        P = 14,
        
        Q = 15,
        
        R = 16,
        
        S = 17,
        
        T = 18,
        
        U = 19,
        
        V = 20,
        
        W = 21,
        
        X = 22,
        
        Y = 23,
        
        Z = 24,
        
        AB = 25,
        
        BB = 26,
        
        CB = 27,
        
        DB = 28,
        
        EB = 29,
    }
    
    /// <summary>
    /// Each holder has one static field of its own type, which is null until assigned.
    /// </summary>
    internal sealed class YRD {
        
        internal static YRD hof;
    }
    
    internal sealed class YRE {
        
        internal static YRE hog;
    }
    
    internal sealed class YRF {
        
        internal static YRF hoh;
    }
    
    internal sealed class YRG {
        
        internal static YRG hoi;
    }
    
    internal sealed class YRH {
        
        protected internal static YRH hoj;
    }
}
