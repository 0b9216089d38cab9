/*
 * Flags stored in 16 bits: A is zero, and each other member is one distinct bit, so members
 * combine by OR.
 */
namespace A
{
    using System;

    [Flags]
    public enum WHB : ushort
    {
        A = 0,
        B = 0x4000,
        C = 0x2000,
        D = 0x1000,
        E = 0x40,
        F = 8,
        G = 4,
        H = 2,
        I = 1
    }
}
