/*
 * Defines a Guid-tagged enum of five constants, whose values are not contiguous: 1 to 3, then 11
 * and 100.
 */
using System;
using System.Runtime.InteropServices;


using A;


namespace A
{
	#region Types

	[Guid("BE39F3D5-1B13-11D0-887F-00A0C90F2744")]
	public enum OPC
	{
		Below = 1,
		Center = 2,
		Above = 3,
		none = 11,
		Superscript = 100,
	}

	#endregion
}
