/*
 * Describes a COM collection interface that offers indexed lookup, a count and foreach enumeration
 * over VARIANT-typed items.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace A
{
    [ComImport]
    [TypeLibType((short)0x1040)]
    [Guid("F935DC27-1CF0-11D0-ADB9-00C04FD58A0B")]
    [DefaultMember("Item")]
    public interface GKD : IEnumerable
    {
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object Item([In] [MarshalAs(UnmanagedType.Struct)] ref object Index);

        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int Count();

        /// <summary>
        /// DispId -4 is the standard COM new-enum member, which the runtime adapts to IEnumerator
        /// so that foreach works over this interface.
        /// </summary>
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new IEnumerator GetEnumerator();
    }
}
