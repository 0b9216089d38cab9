/*
 * Relays item notifications: ItemRemoved passes its argument with A to DVH.A, and ItemAdded passes
 * it with cmo to EVH.A, each only when that field is set.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using A;

namespace A
{
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class FRC : ZQC
	{
		public DRC A;

		public CRC cmo;

		public int cmp;

		internal FRC()
		{
			cmp = 0;
			this.A = null;
			cmo = null;
		}

		public void ItemRemoved(YQC param0)
		{
			if (this.A != null)
			{
				DVH.A(this.A, param0);
				return;
			}
		}

		public void ItemAdded(YQC param0)
		{
			if (cmo != null)
			{
				EVH.A(cmo, param0);
				return;
			}
		}
	}
}
