/*
 * Holds an owner string and an optional private payload. Parsing requires at least one byte of
 * input, and writing is refused for versions below 3. K copies the owner, plus a new EKB from the
 * payload when one is set.
 */
namespace A
{
	public class WGB : QHB
	{
		private string owner;

		private EKB privateData;

		public WGB(string owner, EKB privateData) : base(RHB.H, 4)
		{
			this.owner = owner;
			this.privateData = privateData;
		}

		public WGB(string owner) : this(owner, null)
		{
		}

		public WGB(EKB data, byte version) : base(data, version)
		{
			this.P(data, 0, version, true);
		}

		protected internal WGB(EKB data, int offset, XHB header, byte version) : base(header)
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

		public EKB PrivateData
		{
			get
			{
				return this.privateData;
			}
			set
			{
				this.privateData = value;
			}
		}

		protected override void I(EKB data, byte version)
		{
			if (NEH.A(data) < 1)
			{
				throw REH.A(MND.A(247024));
			}
			// When the split does not return exactly two fields, owner and payload keep their
			// previous values.
			FKB fields = FKB.C(data, EKB.C(DKB.A), 1, 2);
			if (VHH.A(fields) == 2)
			{
				this.owner = UHH.A(fields, 0).D(DKB.A);
				this.privateData = UHH.A(fields, 1);
			}
		}

		protected override EKB J(byte version)
		{
			// Versions below 3 throw, so this data is only written for version 3 and later.
			if (version < 3)
			{
				throw IEF.A();
			}
			EKB result = new EKB();
			result.C(EKB.C(this.owner, DKB.A));
			result.C(EKB.C(DKB.A));
			result.C(this.privateData);
			return result;
		}

		public override QHB K()
		{
			WGB frame = new WGB(this.owner);
			if (EKB.G(this.privateData, null))
			{
				frame.privateData = new EKB(this.privateData);
			}
			return frame;
		}
	}
}
