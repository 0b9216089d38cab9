/*
 * Declares a sealed class with one internal static field of its type.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OKH
	{
		internal static OKH fud;
	}

	#endregion
}
