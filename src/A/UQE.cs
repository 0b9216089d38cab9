/*
 * Single static field of its own type, which starts out null.
 */
namespace A {
	internal sealed class UQE {
		protected internal static UQE gwa;
	}
}
