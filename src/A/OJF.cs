/*
 * Declares a sealed class with a single static field of its type.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OJF
	{
		protected internal static OJF ftx;
	}

	#endregion
}
