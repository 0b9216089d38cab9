/*
 * Declares a sealed class whose only member is an internal static self-typed field.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OSF
	{
		internal static OSF fvn;
	}

	#endregion
}
