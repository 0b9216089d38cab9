/*
 * Defines three codes, 1 to 3, so default(YNB) is 0, which has no name.
 */
namespace A {
    public enum YNB {
        A = 1,
        
        B = 2,
        
        C = 3,
    }
}
