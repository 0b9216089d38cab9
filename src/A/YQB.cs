/*
 * Defines codes 0, 1, 2 and 4, skipping 3, so D is 4.
 */
namespace A {
    public enum YQB {
        A = 0,
        
        B = 1,
        
        C = 2,
        
        D = 4,
    }
}
