/*
 * Defines a public enum with three members whose implicit values are 0, 1 and 2.
 */
namespace A
{
    public enum GMC
    {
        A,
        B,
        C
    }
}
