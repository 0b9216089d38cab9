/*
 * Describes a COM collection interface whose only member is a generic enumerator, assigned DispId
 * 0, that yields GLC items.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace A
{
    [ComImport]
    [Guid("27ECB6B4-EAD3-4B0A-A7CE-F5F6AD403C2E")]
    [TypeLibType((short)0x1040)]
    public interface HLC : IEnumerable<GLC>
    {
        [DispId(0)]
        new IEnumerator<GLC> GetEnumerator();
    }
}
