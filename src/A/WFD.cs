/*
 * Enumeration of four members with explicit values, one of them negative, not in ascending order.
 */
namespace A
{
    using System.Runtime.InteropServices;

    [TypeLibType(0x10)]
    public enum WFD
    {
        A = 1,
        B = -4138,
        C = 4,
        D = 2
    }
}
