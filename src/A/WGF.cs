/*
 * Sealed class whose only member is a static field of its own type, null until assigned.
 */
namespace A
{
    internal sealed class WGF
    {
        protected internal static WGF Instance;
    }
}
