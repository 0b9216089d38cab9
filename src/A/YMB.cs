/*
 * Defines codes 0 to 9 with 6 missing, so G is 7 rather than 6.
 */
namespace A {
    public enum YMB {
        A = 0,
        
        B = 1,
        
        C = 2,
        
        D = 3,
        
        E = 4,
        
        F = 5,
        
        G = 7,
        
        H = 8,
        
        I = 9,
    }
}
