/*
 * Enumeration of three members taking the implicit values 0, 1 and 2 in declaration order.
 */
namespace A
{
    public enum WHC
    {
        A,
        B,
        C
    }
}
