/*
 * Relays item notifications: ItemRemoved passes its argument with A to GVH.A, and ItemAdded passes
 * it with cmt to HVH.A, each only when that field is set.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using A;

namespace A
{
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class HRC : NOC
	{
		public ROC A;

		public QOC cmt;

		public int cmu;

		internal HRC()
		{
			cmu = 0;
			this.A = null;
			cmt = null;
		}

		public void ItemRemoved(YQC param0)
		{
			if (this.A != null)
			{
				GVH.A(this.A, param0);
				return;
			}
		}

		public void ItemAdded(YQC param0)
		{
			if (cmt != null)
			{
				HVH.A(cmt, param0);
				return;
			}
		}
	}
}
