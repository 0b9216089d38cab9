/*
 * Exposes a metadata item list kept inside a parent box as keyed entries that can be read,
 * replaced or removed. The constructor finds or creates a child XIB under the JIB.W key in the
 * parent, then an RIB under the JIB.N key inside that XIB, so both exist before any other member
 * runs. Setters turn strings, flags and numbers into FJB entries under a key normalized by ilu. A
 * null, zero or empty value removes the key's entry instead of storing an empty one. Entries found
 * by a (meanText, name) pair are stored as SIB boxes that hold two ZIB boxes and one FJB box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace A
{
	public partial class FIB : BKB, IEnumerable<GIB>, IEnumerable
	{
		private XIB metaBox;
		private RIB itemListBox;
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<GIB>)this).GetEnumerator();
		}
		/// <summary>
		/// Throws ArgumentNullException on a null parent; otherwise reuses existing meta and
		/// item-list children and creates and attaches only the ones that are missing, so building
		/// twice over the same parent adds no duplicates.
		/// </summary>
		public FIB(OIB parentBox)
		{
			if (parentBox == null)
			{
				throw new ArgumentNullException(MND.A(250627));
			}
			this.metaBox = (parentBox.V((EKB)JIB.W) as XIB);
			if (this.metaBox == null)
			{
				this.metaBox = new XIB(EKB.E(MND.A(250634)), (string)null);
				parentBox.W((GIB)this.metaBox);
			}
			this.itemListBox = (this.metaBox.V((EKB)JIB.N) as RIB);
			if (this.itemListBox == null)
			{
				this.itemListBox = new RIB();
				this.metaBox.W(this.itemListBox);
			}
		}
		/// <summary>
		/// Enumerates the children of the item list box, as returned by R() and passed through
		/// ZNH.A.
		/// </summary>
		public IEnumerator<GIB> GetEnumerator()
		{
			return ZNH.A(this.itemListBox.R());
		}
		/// <summary>
		/// Stores one byte, 1 for true and 0 for false, under JIB.H with flags 21.
		/// </summary>
		public void XC(bool value)
		{
			int flagValue;
			if (value)
			{
				flagValue = 1;
			}
			else
			{
				flagValue = 0;
			}
			byte[] data = new byte[]
			{
				(byte)flagValue
			};
			this.XC(JIB.H, new EKB(data), 21u);
		}
		public IEnumerable<FJB> XC(params EKB[] types)
		{
			return this.XC((IEnumerable<EKB>)types);
		}
		/// <summary>
		/// Stores one FJB per element of data, each with the same flags, as a single call to XC; a
		/// null or zero-length data removes the key instead.
		/// </summary>
		public void XC(EKB type, FKB data, uint flags)
		{
			if (data == null || VHH.A(data) == 0)
			{
				this.ilt(type);
				return;
			}
			FJB[] array = new FJB[VHH.A(data)];
			for (int i = 0; i < VHH.A(data); i++)
			{
				array[i] = new FJB(UHH.A(data, i), flags);
			}
			this.XC(type, array);
		}
		/// <summary>
		/// Wraps a single non-empty value in a one-element FKB so it follows the same path as a
		/// list; null or zero-length data removes the key.
		/// </summary>
		public void XC(EKB type, EKB data, uint flags)
		{
			if (data != null && NEH.A(data) != 0)
			{
				this.XC(type, new FKB(new EKB[]
				{
					data
				}), flags);
				return;
			}
			this.ilt(type);
		}
		/// <summary>
		/// A null array removes the key; otherwise the array is passed through BXF.A with a fixed
		/// string and the result goes to the XC overload for this key.
		/// </summary>
		public void XC(EKB type, string[] text)
		{
			if (text != null)
			{
				this.XC(type, BXF.A(MND.A(242916), text));
				return;
			}
			this.itemListBox.ilw(FIB.ilu(type));
		}
		/// <summary>
		/// Text that XQD.A accepts removes the key; other text is encoded with DKB.D into a
		/// one-element FKB and stored with flags 1.
		/// </summary>
		public void XC(EKB type, string text)
		{
			if (XQD.A(text))
			{
				this.itemListBox.ilw(FIB.ilu(type));
				return;
			}
			FKB fKB = new FKB();
			THH.A(fKB, EKB.C(text, DKB.D));
			this.XC(type, fKB, 1u);
		}
		public void ilt(EKB type)
		{
			this.itemListBox.ilw(FIB.ilu(type));
		}
		public void ilp()
		{
			this.metaBox.V(this.itemListBox);
		}
		/// <summary>
		/// Returns null when no entry matches the pair; otherwise returns the entry's text.
		/// </summary>
		public string ilq(string meanText, string name)
		{
			FJB fJB = this.ilr(meanText, name);
			if (fJB != null)
			{
				return fJB.V();
			}
			return null;
		}
		/// <summary>
		/// Three cases: an existing entry with text accepted by XQD.A has its SIB found through
		/// ils, cleared with ilv and handed to the item list's V; an existing entry with other text
		/// has its text replaced in place; a missing entry gets a new SIB with meanText, name and
		/// text appended to the item list.
		/// </summary>
		public void XC(string meanText, string name, string text)
		{
			bool flag = false;
			FJB fJB = this.ilr(meanText, name);
			if (fJB != null)
			{
				flag = true;
			}
			if (flag)
			{
				if (XQD.A(text))
				{
					SIB sIB = this.ils(meanText, name);
					sIB.ilv();
					this.itemListBox.V(sIB);
					return;
				}
			}
			if (fJB != null)
			{
				fJB.V(text);
				return;
			}
			ZIB zIB = new ZIB(JIB.X, 0, 1u);
			ZIB zIB2 = new ZIB(JIB.CB, 0, 1u);
			FJB fJB2 = new FJB(JIB.J, 1u);
			zIB.V(meanText);
			zIB2.V(name);
			fJB2.V(text);
			SIB sIB2 = new SIB(JIB.SB);
			sIB2.W(zIB);
			sIB2.W(zIB2);
			sIB2.W(fJB2);
			this.itemListBox.W(sIB2);
		}
		/// <summary>
		/// Normalizes a key for lookup. A 4-byte id is returned as is when it already is a CKB and
		/// wrapped in a new CKB otherwise. A 3-byte id x,y,z becomes the 4-byte key 169,x,y,z. Any
		/// other length yields null.
		/// </summary>
		internal static CKB ilu(EKB id)
		{
			if (NEH.A(id) == 4)
			{
				CKB boxId = id as CKB;
				if (EKB.G(boxId, null))
				{
					return boxId;
				}
				return new CKB(id);
			}
			else
			{
				if (NEH.A(id) == 3)
				{
					return new CKB(new byte[]
					{
						169,
						OEH.A(id, 0),
						OEH.A(id, 1),
						OEH.A(id, 2)
					});
				}
				return null;
			}
		}
		public override AKB B()
		{
			return AKB.F;
		}
		public override string C()
		{
			// Single-value getters return the first stored string, or null when the key holds
			// none.
			string[] array = this.XC(JIB.BB);
			if (array.Length != 0)
			{
				return array[0];
			}
			return null;
		}
		public override void D(string value)
		{
			this.XC(JIB.BB, value);
		}
		public override string[] G()
		{
			return this.XC(JIB.C);
		}
		public override void H(string[] value)
		{
			this.XC(JIB.C, value);
		}
		public override string[] K()
		{
			return this.XC(JIB.A);
		}
		public override void L(string[] value)
		{
			this.XC(JIB.A, value);
		}
		public override string[] O()
		{
			return this.XC(JIB.RB);
		}
		public override void P(string[] value)
		{
			this.XC(JIB.RB, value);
		}
		public override string S()
		{
			string[] array = this.XC(JIB.B);
			if (array.Length != 0)
			{
				return array[0];
			}
			return null;
		}
		public override void T(string value)
		{
			this.XC(JIB.B, value);
		}
		public override string W()
		{
			string[] array = this.XC(JIB.D);
			if (array.Length != 0)
			{
				return array[0];
			}
			return null;
		}
		public override void X(string value)
		{
			this.XC(JIB.D, value);
		}
		/// <summary>
		/// Removes JIB.Q before writing JIB.P, so after this call JIB.Q has no entry.
		/// </summary>
		public override void Z(string[] value)
		{
			this.ilt(JIB.Q);
			this.XC(JIB.P, value);
		}
		public override void BB(uint value)
		{
			if (value == 0u)
			{
				this.ilt(JIB.K);
				return;
			}
			// A zero value removes the key; other values are converted by KHF.A with the value
			// from LCF.A before being stored.
			this.XC(JIB.K, KHF.A(ref value, LCF.A()));
		}
		/// <summary>
		/// DB and FB share one JIB.OB entry of four 16-bit words 0, DB, FB, 0; each setter reads
		/// the other half back from EB or CB and keeps it. Example: DB(3) while EB() returns 10
		/// stores 0,3,10,0. The entry is removed only when both halves are zero.
		/// </summary>
		public override void DB(uint value)
		{
			uint num = this.EB();
			if (value == 0u && num == 0u)
			{
				this.ilt(JIB.OB);
				return;
			}
			EKB object_ = EKB.C((ushort)0);
			object_.C(EKB.C((ushort)value));
			object_.C(EKB.C((ushort)num));
			object_.C(EKB.C((ushort)0));
			this.XC(JIB.OB, object_, 0u);
		}
		public override void FB(uint value)
		{
			uint num = this.CB();
			if (value == 0u && num == 0u)
			{
				this.ilt(JIB.OB);
				return;
			}
			EKB object_ = EKB.C((ushort)0);
			object_.C(EKB.C((ushort)num));
			object_.C(EKB.C((ushort)value));
			object_.C(EKB.C((ushort)0));
			this.XC(JIB.OB, object_, 0u);
		}
		/// <summary>
		/// HB and JB share the JIB.L entry in the same 0, HB, JB, 0 layout, with the other half
		/// read back from IB or GB.
		/// </summary>
		public override void HB(uint value)
		{
			uint num = this.IB();
			if (value == 0u && num == 0u)
			{
				this.ilt(JIB.L);
				return;
			}
			EKB object_ = EKB.C((ushort)0);
			object_.C(EKB.C((ushort)value));
			object_.C(EKB.C((ushort)num));
			object_.C(EKB.C((ushort)0));
			this.XC(JIB.L, object_, 0u);
		}
		public override void JB(uint value)
		{
			uint num = this.GB();
			if (value == 0u && num == 0u)
			{
				this.ilt(JIB.L);
				return;
			}
			EKB object_ = EKB.C((ushort)0);
			object_.C(EKB.C((ushort)num));
			object_.C(EKB.C((ushort)value));
			object_.C(EKB.C((ushort)0));
			this.XC(JIB.L, object_, 0u);
		}
		public override void LB(string value)
		{
			this.XC(JIB.T, value);
		}
		public override void NB(string value)
		{
			this.XC(JIB.R, value);
		}
		public override void PB(uint value)
		{
			if (value == 0u)
			{
				this.ilt(JIB.MB);
				return;
			}
			// The value is cast to ushort, so high bits are dropped: 70000 is stored as 4464.
			this.XC(JIB.MB, EKB.C((ushort)value), 21u);
		}
		public override void RB(string value)
		{
			this.XC(JIB.E, value);
		}
		public override void TB(string value)
		{
			this.XC(JIB.I, value);
		}
		public override string[] M()
		{
			return this.XC(JIB.EB);
		}
		public override void N(string[] value)
		{
			this.XC(JIB.EB, value);
		}
		public override string[] I()
		{
			return this.XC(JIB.FB);
		}
		public override void J(string[] value)
		{
			this.XC(JIB.FB, value);
		}
		public override string[] Q()
		{
			return this.XC(JIB.GB);
		}
		public override void R(string[] value)
		{
			this.XC(JIB.GB, value);
		}
		public override string U()
		{
			string[] array = this.XC(JIB.IB);
			if (array.Length != 0)
			{
				return array[0];
			}
			return null;
		}
		public override void V(string value)
		{
			this.XC(JIB.IB, value);
		}
		public override string E()
		{
			string[] array = this.XC(JIB.HB);
			if (array.Length != 0)
			{
				return array[0];
			}
			return null;
		}
		public override void F(string value)
		{
			this.XC(JIB.HB, value);
		}
		/// <summary>
		/// The pair getters and setters below all use the same first key string and differ only in
		/// the name string.
		/// </summary>
		public override string UB()
		{
			return this.ilq(MND.A(250594), MND.A(248452));
		}
		public override void VB(string value)
		{
			this.XC(MND.A(250594), MND.A(248452), value);
		}
		public override string WB()
		{
			return this.ilq(MND.A(250594), MND.A(248495));
		}
		public override void XB(string value)
		{
			this.XC(MND.A(250594), MND.A(248495), value);
		}
		public override string YB()
		{
			return this.ilq(MND.A(250594), MND.A(248536));
		}
		public override void ZB(string value)
		{
			this.XC(MND.A(250594), MND.A(248536), value);
		}
		public override string AC()
		{
			return this.ilq(MND.A(250594), MND.A(248675));
		}
		public override void BC(string value)
		{
			this.XC(MND.A(250594), MND.A(248675), value);
		}
		public override string CC()
		{
			return this.ilq(MND.A(250594), MND.A(248636));
		}
		public override void DC(string value)
		{
			this.XC(MND.A(250594), MND.A(248636), value);
		}
		public override string EC()
		{
			return this.ilq(MND.A(250594), MND.A(248675));
		}
		public override void FC(string value)
		{
			this.XC(MND.A(250594), MND.A(248675), value);
		}
		public override string GC()
		{
			return this.ilq(MND.A(250594), MND.A(240388));
		}
		public override void HC(string value)
		{
			this.XC(MND.A(250594), MND.A(240388), value);
		}
		public override string IC()
		{
			return this.ilq(MND.A(250594), MND.A(248700));
		}
		public override void JC(string value)
		{
			this.XC(MND.A(250594), MND.A(248700), value);
		}
		public override string KC()
		{
			return this.ilq(MND.A(250594), MND.A(248749));
		}
		public override void LC(string value)
		{
			this.XC(MND.A(250594), MND.A(248749), value);
		}
		public override string MC()
		{
			return this.ilq(MND.A(250594), MND.A(248794));
		}
		public override void NC(string value)
		{
			this.XC(MND.A(250594), MND.A(248794), value);
		}
		/// <summary>
		/// Each UKB becomes an FJB carrying its G() value. The flags are 13 or 14 when NQD.A
		/// matches its A() against one of two fixed strings, and 0 otherwise. A null or empty array
		/// removes JIB.F.
		/// </summary>
		public override void PC(UKB[] value)
		{
			if (value != null && value.Length != 0)
			{
				FJB[] array = new FJB[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					uint num = 0u;
					if (NQD.A(value[i].A(), MND.A(88664)))
					{
						num = 13u;
					}
					else
					{
						if (NQD.A(value[i].A(), MND.A(88704)))
						{
							num = 14u;
						}
					}
					array[i] = new FJB(value[i].G(), num);
				}
				this.XC(JIB.F, array);
				return;
			}
			this.ilt(JIB.F);
		}
		public override bool QC()
		{
			// Returns the negation of the item list box's V().
			return !((GIB)this.itemListBox).V();
		}
		public override void RC()
		{
			this.itemListBox.ilv();
		}
	}
}
