/*
 * Defines integer codes that are neither contiguous nor sorted: T is 886 yet sits between S (81)
 * and U (86). Casting an unlisted int such as 4 yields an unnamed YLB whose ToString is "4".
 */
namespace A {
    public enum YLB {
        A = 1,
        
        B = 2,
        
        C = 3,
        
        D = 31,
        
        E = 33,
        
        F = 34,
        
        G = 39,
        
        H = 44,
        
        I = 45,
        
        J = 46,
        
        K = 47,
        
        L = 49,
        
        M = 51,
        
        N = 52,
        
        O = 54,
        
        P = 55,
        
        Q = 56,
        
        R = 58,
        
        S = 81,
        
        T = 886,
        
        U = 86,
        
        V = 82,
        
        W = 358,
        
        X = 354,
    }
}
