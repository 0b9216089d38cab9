/*
 * Defines two codes, 17 and 18, so default(YMC) is 0, which matches neither.
 */
namespace A {
    public enum YMC {
        A = 17,
        
        B = 18,
    }
}
