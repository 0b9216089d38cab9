/*
 * Pairs a start tag and an end tag built over the same PGB, registering both through XC. Type
 * queries, tag listing, removal, reading and writing are each passed to both tags, start before
 * end.
 */
using System.Collections.Generic;

namespace A
{
	public class RGB : GKB
	{
		private QGB startTag;

		private OGB endTag;

		public RGB(PGB file)
		{
			this.startTag = new QGB(file);
			this.endTag = new OGB(file);
			this.XC(this.startTag);
			this.XC(this.endTag);
		}

		public QGB StartTag
		{
			get
			{
				return this.startTag;
			}
		}

		public OGB EndTag
		{
			get
			{
				return this.endTag;
			}
		}

		public override AKB B()
		{
			// The kinds from both tags merge with bitwise OR, treating AKB as a set of flags.
			return this.startTag.B() | this.endTag.B();
		}

		public override BKB[] TC()
		{
			List<BKB> list = AMH.A();
			ZLH.A(list, this.startTag.TC());
			ZLH.A(list, this.endTag.TC());
			return YLH.A(list);
		}

		public BKB GetTag(AKB type)
		{
			foreach (BKB tag in this.TC())
			{
				// The first match wins, and start-tag entries come before end-tag ones. Any kind
				// other than these three returns null.
				if (type == AKB.C && tag is SGB)
				{
					return tag;
				}
				if (type == AKB.D && tag is VHB)
				{
					return tag;
				}
				if (type == AKB.E && tag is GEB)
				{
					return tag;
				}
			}
			return null;
		}

		public void RemoveTags(AKB types)
		{
			this.startTag.XC(types);
			this.endTag.XC(types);
		}

		public void Read(out long start, out long end)
		{
			start = this.ReadStart();
			end = this.ReadEnd();
		}

		public long ReadStart()
		{
			return this.startTag.YC();
		}

		public long ReadEnd()
		{
			return this.endTag.YC();
		}

		public void Write(out long start, out long end)
		{
			start = this.startTag.ZC();
			end = this.endTag.ZC();
		}
	}
}
