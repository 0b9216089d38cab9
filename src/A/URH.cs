/*
 * Sealed class with a single static field of its own type, null by default.
 */
namespace A {
	internal sealed class URH {
		protected internal static URH gwi;
	}
}
