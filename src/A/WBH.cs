/*
 * Sealed class whose sole member is a static field of its own type, initially null.
 */
namespace A
{
    internal sealed class WBH
    {
        protected internal static WBH Instance;
    }
}
