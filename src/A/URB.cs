/*
 * Enum of five members numbered consecutively from zero, so default(URB) equals A.
 */
namespace A {
	public enum URB {
		A = 0,
		B = 1,
		C = 2,
		D = 3,
		E = 4,
	}
}
