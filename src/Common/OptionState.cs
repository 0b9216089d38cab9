/*
 * Defines option states, where zero is Default and minus one is Unset, plus a static instance
 * holder.
 */
namespace Common
{
    public enum OptionState
    {
        Default = 0,
        Unset = -1
    }
    internal sealed class SharedInstance
    {
        internal static SharedInstance Instance;
    }
}
