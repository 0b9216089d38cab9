/*
 * Sealed class holding only a static field of its own type, which starts as null.
 */
namespace A
{
    internal sealed class WGH
    {
        protected internal static WGH Instance;
    }
}
