using System;

namespace A
{
	public class AHB : QHB
	{
		private string owner;

		private EKB identifier;

		/// <summary>
		/// A null owner is rejected; the identifier may stay null.
		/// </summary>
		public AHB(string owner, EKB identifier) : base(RHB.OB, 4)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(MND.A(94615));
			}
			this.owner = owner;
			this.identifier = identifier;
		}

		public AHB(string owner) : this(owner, null)
		{
		}

		public AHB(EKB data, byte version) : base(data, version)
		{
			this.P(data, 0, version, true);
		}

		protected internal AHB(EKB data, int offset, XHB header, byte version) : base(header)
		{
			this.P(data, offset, version, false);
		}

		public string Owner
		{
			get
			{
				return this.owner;
			}
		}

		public EKB Identifier
		{
			get
			{
				return this.identifier;
			}
			set
			{
				this.identifier = value;
			}
		}

		protected override void I(EKB data, byte version)
		{
			FKB fields = FKB.D(data, EKB.C((byte)0));
			// Anything other than exactly two parts, such as input with no zero byte, leaves owner
			// and identifier at their earlier values.
			if (VHH.A(fields) != 2)
			{
				return;
			}
			this.owner = UHH.A(fields, 0).D(DKB.A);
			this.identifier = UHH.A(fields, 1);
		}

		protected override EKB J(byte version)
		{
			EKB result = new EKB();
			result.C(EKB.C(this.owner, DKB.A));
			// This terminator separates the owner text from the raw identifier bytes that follow.
			result.C(EKB.C(DKB.A));
			result.C(this.identifier);
			return result;
		}

		public override QHB K()
		{
			AHB frame = new AHB(this.owner);
			// The copy gets a new EKB built from the identifier only when one is set; otherwise
			// its identifier stays null.
			if (EKB.G(this.identifier, null))
			{
				frame.identifier = new EKB(this.identifier);
			}
			return frame;
		}
	}
}
