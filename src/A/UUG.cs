/*
 * Declares one internal static field of its own type and nothing else.
 */
namespace A;

internal sealed class UUG
{
	internal static UUG gww;
}
