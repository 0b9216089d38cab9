namespace A
{
	public class BHB : QHB
	{
		private EKB data;

		public BHB(EKB type, EKB data) : base(type, 4)
		{
			this.data = data;
		}

		public BHB(EKB type) : this(type, null)
		{
		}

		public BHB(EKB data, byte version) : base(data, version)
		{
			this.P(data, 0, version, true);
		}

		protected internal BHB(EKB data, int offset, XHB header, byte version) : base(header)
		{
			this.P(data, offset, version, false);
		}

		public EKB Data
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}

		public override string ToString()
		{
			return DUD.B(this);
		}

		protected override void I(EKB data, byte version)
		{
			// The whole body is kept unparsed, so J hands back the same bytes.
			this.data = data;
		}

		protected override EKB J(byte version)
		{
			EKB result;
			// A null body is written as an empty EKB rather than failing.
			if ((result = this.data) == null)
			{
				result = new EKB();
			}
			return result;
		}
	}
}
