/*
 * Sealed class whose only member is a static field of its own type, null until assigned.
 */
namespace A
{
    internal sealed class WAH
    {
        protected internal static WAH Instance;
    }
}
