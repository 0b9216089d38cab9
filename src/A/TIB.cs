/*
 * A container box that gets its children from the inherited V(reader) when constructed and returns
 * that same sequence from R().
 */
using System;
using System.Collections.Generic;

namespace A
{
	public class TIB :
		GIB
	{
		private IEnumerable<GIB> children;

		public TIB(IIB parent, OKB reader, AJB header) : base (parent, header)
		{
			bool flag = reader == null;
			if (flag)
			{
				throw new ArgumentNullException(MND.A(17847));
			}
			this.children = this.V(reader);
		}

		public override IEnumerable<GIB> R()
		{
			return this.children;
		}
	}
}
