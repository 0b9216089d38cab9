/*
 * Declares a sealed internal class whose only member is a static field of its own type.
 */
namespace A
{
    internal sealed class GJH
    {
        protected internal static GJH ekg;

    }
}
