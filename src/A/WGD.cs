/*
 * Enumeration of eleven members with explicit values: three are negative, and the others run from
 * 0 to 7.
 */
namespace A
{
    using System.Runtime.InteropServices;

    [TypeLibType(0x10)]
    public enum WGD
    {
        A = -4108,
        B = 0,
        C = 1,
        D = -4131,
        E = -4152,
        F = 2,
        G = 3,
        H = 4,
        I = 5,
        J = 6,
        K = 7
    }
}
