/*
 * Defines an enum of four named constants, all with negative values.
 */
using A;


namespace A
{
	#region Types

	public enum OJC
	{
		NotScalar = -1,
		invHoriz = -4,
		invVert = -5,
		none = -6,
	}

	#endregion
}
