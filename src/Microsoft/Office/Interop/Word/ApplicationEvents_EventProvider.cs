/*
 * Connects managed code to a COM connection point found on a container object. The constructor
 * only stores the container. Init looks up the connection point by a fixed interface ID and
 * creates an empty list of sink helpers. Dispose unadvises each listed helper's cookie, then
 * releases the point.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ApplicationEvents_SinkHelper : ApplicationEvents
    {
        // Fields
        public int m_dwCookie;

        // Methods
        internal ApplicationEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    internal sealed partial class ApplicationEvents_EventProvider : ApplicationEvents_Event, IDisposable
    {
        // Fields
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private UCOMIConnectionPoint m_ConnectionPoint;

        // Methods
        private void Init()
        {
            UCOMIConnectionPoint point;
            Guid riid = new Guid(new byte[] { 247, 9, 2, 0, 0, 0, 0, 0, 0xc0, 0, 0, 0, 0, 0, 0, 70 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = (UCOMIConnectionPoint)point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public ApplicationEvents_EventProvider(object param0)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer)param0;
        }

        public void Dispose()
        {
            // This is null if Init never ran or the point was already released, so a second
            // Dispose call skips the unadvise step.
            if (this.m_ConnectionPoint != null)
            {
                foreach (ApplicationEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
            }
            GC.SuppressFinalize(this);
        }
    }
}
