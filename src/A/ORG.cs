/*
 * Declares a sealed class with only one static field typed as itself.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class ORG
	{
		protected internal static ORG fvi;
	}

	#endregion
}
