/*
 * Holds one static reference to its own type, which defaults to null.
 */
namespace A {
	internal sealed class UPG {
		protected internal static UPG gvx;
	}
}
