/*
 * Delegate with no parameters and no return value, kept hidden from COM.
 */
namespace A
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void WCC();
}
