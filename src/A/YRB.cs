/*
 * Defines three consecutive codes, 0 to 2, and A is default(YRB).
 */
namespace A {
    public enum YRB {
        A = 0,
        
        B = 1,
        
        C = 2,
    }
}
