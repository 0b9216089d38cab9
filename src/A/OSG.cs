/*
 * Declares a sealed class holding two static fields of its own type, which differ only in access
 * level.
 */
using A;


namespace A
{
	#region Fields

	internal sealed class OSG
	{
		protected internal static OSG fvo;

		internal static OSG fvp;
	}

	#endregion
}
