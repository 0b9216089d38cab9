namespace A
{
	public class CHB : QHB
	{
		private DKB encoding;

		private string language;

		private string description;

		private string text;

		public CHB(string description, string language, DKB encoding) : base(RHB.B, 4)
		{
			this.encoding = encoding;
			this.language = language;
			this.description = description;
		}

		public CHB(string description, string language) : this(description, language, VHB.XC())
		{
		}

		public CHB(string description) : this(description, null)
		{
		}

		public CHB(EKB data, byte version) : base(data, version)
		{
			this.encoding = VHB.XC();
			this.P(data, 0, version, true);
		}

		protected internal CHB(EKB data, int offset, XHB header, byte version) : base(header)
		{
			this.encoding = VHB.XC();
			this.P(data, offset, version, false);
		}

		public DKB TextEncoding
		{
			get
			{
				return this.encoding;
			}
			set
			{
				this.encoding = value;
			}
		}

		public string Language
		{
			get
			{
				// Only the first three characters are kept when JTD.A gives more than 2; a null or
				// shorter value falls back to a fixed default, so J always writes a language.
				if (this.language != null && JTD.A(this.language) > 2)
				{
					return QTD.A(this.language, 0, 3);
				}
				return MND.A(247115);
			}
			set
			{
				this.language = value;
			}
		}

		public string Description
		{
			get
			{
				if (this.description != null)
				{
					return this.description;
				}
				return string.Empty;
			}
			set
			{
				this.description = value;
			}
		}

		public string Text
		{
			get
			{
				if (this.text != null)
				{
					return this.text;
				}
				return string.Empty;
			}
			set
			{
				this.text = value;
			}
		}

		public override string ToString()
		{
			return this.Text;
		}

		protected override void I(EKB data, byte version)
		{
			// Fewer than four bytes cannot hold the encoding byte and the three language bytes, so
			// such input throws.
			if (NEH.A(data) < 4)
			{
				throw REH.A(MND.A(247131));
			}
			this.encoding = (DKB)OEH.A(data, 0);
			this.language = data.C(DKB.A, 1, 3);
			// Strings start at offset 4. With one string it becomes the text and the description
			// is left empty; with two or more, the first two are description and text.
			string[] array = data.imu(this.encoding, 4, 3);
			if (array.Length == 0)
			{
				this.description = string.Empty;
				this.text = string.Empty;
				return;
			}
			if (array.Length == 1)
			{
				this.description = string.Empty;
				this.text = array[0];
				return;
			}
			this.description = array[0];
			this.text = array[1];
		}

		protected override EKB J(byte version)
		{
			DKB encoding = QHB.P(this.TextEncoding, version);
			EKB result = new EKB();
			SEH.A(result, (byte)encoding);
			result.C(EKB.C(this.Language, DKB.A));
			result.C(EKB.C(this.description, encoding));
			result.C(EKB.C(encoding));
			result.C(EKB.C(this.text, encoding));
			return result;
		}

		public override QHB K()
		{
			return new CHB(this.description, this.language, this.encoding)
			{
				text = this.text
			};
		}
	}
}
