/*
 * Reads a versioned header box from a stream and exposes its fields. The constructor reads 64-bit
 * time fields when the base class V() reports version 1 and 32-bit ones otherwise. It then reads
 * rate and volume, skips 70 bytes, and reads the next track id. Each field is set only when enough
 * bytes came back, so a short read leaves that field at zero. The properties convert raw values:
 * times are seconds since 1904, duration is in timeScale units, and rate and volume are
 * fixed-point.
 */
using System;

namespace A
{
	public class BJB :
		CJB
	{
		private ulong creationTime;

		private ulong modificationTime;

		private uint timeScale;

		private ulong duration;

		private uint rate;

		private ushort volume;

		private uint nextTrackId;

		public BJB(IIB parent, OKB reader, AJB header) : base (parent, reader, header)
		{
			bool flag = reader == null;
			if (flag)
			{
				throw new ArgumentNullException(MND.A(17847));
			}
			// Each read requests ZBH.A(size, remaining), and remaining drops by each section's
			// fixed size after that section.
			int remaining = ((GIB)this).V();
			bool flag2 = base.V() == 1u;
			EKB bytes;
			if (flag2)
			{
				bytes = reader.I(ZBH.A(28, remaining));
				bool flag3 = NEH.A(bytes) >= 8;
				if (flag3)
				{
					this.creationTime = bytes.C(0, 8).iml();
				}
				bool flag4 = NEH.A(bytes) >= 16;
				if (flag4)
				{
					this.modificationTime = bytes.C(8, 8).iml();
				}
				bool flag5 = NEH.A(bytes) >= 20;
				if (flag5)
				{
					this.timeScale = bytes.C(16, 4).imm();
				}
				bool flag6 = NEH.A(bytes) >= 28;
				if (flag6)
				{
					this.duration = bytes.C(20, 8).iml();
				}
				remaining -= 28;
			}
			else
			{
				bytes = reader.I(ZBH.A(16, remaining));
				bool flag7 = NEH.A(bytes) >= 4;
				if (flag7)
				{
					this.creationTime = bytes.C(0, 4).imm();
				}
				bool flag8 = NEH.A(bytes) >= 8;
				if (flag8)
				{
					this.modificationTime = bytes.C(4, 4).imm();
				}
				bool flag9 = NEH.A(bytes) >= 12;
				if (flag9)
				{
					this.timeScale = bytes.C(8, 4).imm();
				}
				bool flag10 = NEH.A(bytes) >= 16;
				if (flag10)
				{
					this.duration = bytes.C(12, 4).imm();
				}
				remaining -= 16;
			}
			bytes = reader.I(ZBH.A(6, remaining));
			bool flag11 = NEH.A(bytes) >= 4;
			if (flag11)
			{
				this.rate = bytes.C(0, 4).imm();
			}
			bool flag12 = NEH.A(bytes) >= 6;
			if (flag12)
			{
				this.volume = bytes.C(4, 2).imk();
			}
			// Skips 70 bytes that feed no field here; the 76 subtracted next covers these plus the
			// 6 bytes of rate and volume.
			reader.K(reader.I() + 70L);
			remaining -= 76;
			bytes = reader.I(ZBH.A(4, remaining));
			bool flag13 = NEH.A(bytes) >= 4;
			if (flag13)
			{
				this.nextTrackId = bytes.C(0, 4).imm();
			}
		}

		public DateTime CreationTime
		{
			get
			{
				DateTime startTime = default(DateTime);
				NWD.A(ref startTime, 1904, 1, 1, 0, 0, 0);
				// Multiplying by 10,000,000 turns whole seconds into DateTime ticks.
				return XOH.A(ref startTime, 10000000L * (long)this.creationTime);
			}
		}

		public DateTime ModificationTime
		{
			get
			{
				DateTime startTime = default(DateTime);
				NWD.A(ref startTime, 1904, 1, 1, 0, 0, 0);
				return XOH.A(ref startTime, 10000000L * (long)this.modificationTime);
			}
		}

		public TimeSpan Duration
		{
			get
			{
				// For example, duration 90000 at timeScale 600 gives 150 seconds.
				return MEH.A((double)this.duration / (double)this.timeScale);
			}
		}

		public double Rate
		{
			get
			{
				// 16.16 fixed point, so a raw 65536 gives 1.0.
				return (double)this.rate / 65536.0;
			}
		}

		public double Volume
		{
			get
			{
				// 8.8 fixed point, so a raw 256 gives 1.0.
				return (double)this.volume / 256.0;
			}
		}

		public uint NextTrackId
		{
			get
			{
				return this.nextTrackId;
			}
		}
	}
}
