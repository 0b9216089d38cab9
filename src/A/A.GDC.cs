/*
 * Declares a void callback, hidden from COM, that takes a BLC interface and a boolean flag.
 */
namespace A {
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void GDC([In()] [MarshalAs(UnmanagedType.Interface)] BLC OldContentControl, [In()] bool InUndoRedo);
}
