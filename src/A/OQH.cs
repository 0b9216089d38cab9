/*
 * Declares a sealed class with one internal static field of its type.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OQH
	{
		internal static OQH fve;
	}

	#endregion
}
