/*
 * Builds the GIB subclass that matches a box header read from an OKB file. When the parent's type
 * is JIB.LB, the parent is a YIB and the index is below that YIB's V(), the class is chosen by the
 * handler's V() value. Otherwise it is chosen by the header's own type, with SIB for unknown types
 * under a JIB.N parent and NIB for all others. The public overloads pass IIB.cdi as the parent
 * header and -1 as the index, and the position overloads first read an IIB at that position.
 */
namespace A
{
	public static class HIB
	{
		private static GIB A(OKB file, IIB header, IIB parentHeader, AJB handler, int index)
		{
			if (EKB.F(parentHeader.A(), JIB.LB) && parentHeader.A() is YIB && index < (long)(ulong)(parentHeader.A() as YIB).V())
			{
				// Handler types JIB.TB and JIB.VB both give VIB, JIB.UB gives WIB, and any other
				// or null handler gives UIB.
				if (handler != null && EKB.F(handler.V(), JIB.TB))
				{
					return new VIB(header, file, handler);
				}
				if (handler != null && EKB.F(handler.V(), JIB.UB))
				{
					return new WIB(header, file, handler);
				}
				if (handler != null && EKB.F(handler.V(), JIB.VB))
				{
					return new VIB(header, file, handler);
				}
				return new UIB(header, file, handler);
			}
			else
			{
				EKB eKB = header.A();
				if (EKB.F(eKB, JIB.AB))
				{
					return new BJB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.JB))
				{
					return new TIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.LB))
				{
					return new YIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.KB))
				{
					return new PIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.G))
				{
					return new QIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.S))
				{
					return new AJB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.PB))
				{
					return new OIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.W))
				{
					return new XIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.N))
				{
					return new RIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.J))
				{
					return new FJB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.M))
				{
					return new DJB(header, file, handler);
				}
				// Two type keys map to MIB, and two others map to ZIB.
				if (EKB.F(eKB, JIB.O) || EKB.F(eKB, JIB.DB))
				{
					return new MIB(header, file, handler);
				}
				if (EKB.F(eKB, JIB.X) || EKB.F(eKB, JIB.CB))
				{
					return new ZIB(header, file, handler);
				}
				if (EKB.F(parentHeader.A(), JIB.N))
				{
					return new SIB(header, file, handler);
				}
				return new NIB(header, file, handler);
			}
		}
		internal static GIB A(OKB file, long position, IIB parentHeader, AJB handler, int index)
		{
			IIB iIB = new IIB(file, position);
			return HIB.A(file, iIB, parentHeader, handler, index);
		}
		public static GIB A(OKB file, long position, AJB handler)
		{
			return HIB.A(file, position, IIB.cdi, handler, -1);
		}
		/// <summary>
		/// Passes a null handler.
		/// </summary>
		public static GIB A(OKB file, long position)
		{
			return HIB.A(file, position, null);
		}
		public static GIB A(OKB file, IIB header, AJB handler)
		{
			return HIB.A(file, header, IIB.cdi, handler, -1);
		}
		public static GIB A(OKB file, IIB header)
		{
			return HIB.A(file, header, null);
		}
	}
}
