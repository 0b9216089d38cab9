/*
 * No member equals 0, so default(USC) names no member; the values are -2, then 1 through 5.
 */
namespace A {
	public enum USC {
		A = -2,
		B = 1,
		C = 2,
		D = 3,
		E = 4,
		F = 5,
	}
}
