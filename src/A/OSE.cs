/*
 * Declares a sealed class with one internal static self-typed field.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OSE
	{
		internal static OSE fvm;
	}

	#endregion
}
