/*
 * Delegate taking one MDC argument, passed in only as a COM interface pointer; hidden from COM.
 */
namespace A
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void WAC([In, MarshalAs(UnmanagedType.Interface)] MDC Doc);
}
