/*
 * Sealed class whose only member is a static field of its own type, null until assigned.
 */
namespace A
{
    internal sealed class WFF
    {
        protected internal static WFF Instance;
    }
}
