/*
 * Lets managed code subscribe to a COM object's LostFocus and GotFocus events through its
 * connection point. The point is looked up lazily on the first add. Each add creates its own sink
 * helper, advises it, and stores it in the list with its cookie. A remove unadvises the matching
 * helper; removing the last one releases the point and drops the list, so a later add starts again
 * from Init. Every add and remove accessor locks on the provider instance.
 */
namespace Microsoft.Office.Interop.Word
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class OCXEvents_EventProvider : OCXEvents_Event, IDisposable
    {
        // Fields
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one entry per subscribed handler across both events. It is null before Init and
        /// again after the last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private UCOMIConnectionPoint m_ConnectionPoint;

        // Methods
        private void Init()
        {
            UCOMIConnectionPoint point;
            Guid riid = new Guid(new byte[] { 243, 9, 2, 0, 0, 0, 0, 0, 0xc0, 0, 0, 0, 0, 0, 0, 70 });
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out point);
            this.m_ConnectionPoint = (UCOMIConnectionPoint)point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public OCXEvents_EventProvider(object param0)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer)param0;
        }

        public void Dispose()
        {
            // Helpers still in the list each hold a live cookie, so all of them are unadvised
            // before the point is released.
            if (this.m_ConnectionPoint != null)
            {
                foreach (OCXEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
            }
            GC.SuppressFinalize(this);
        }

        // Events
        public event OCXEvents_LostFocusEventHandler LostFocus
        {
            add
            {
                // Monitor.Enter sets this only once the lock is held, so the finally block exits
                // only a lock that was actually taken.
                bool flag = false;
                try
                {
                    Monitor.Enter(this, ref flag);
                    // The point is null before the first subscription and after the last removal;
                    // Init recreates both the point and the helper list.
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // Each call gets a fresh helper and cookie, so adding the same handler twice
                    // advises two sinks, and each remove takes out only one.
                    OCXEvents_SinkHelper helper = new OCXEvents_SinkHelper();
                    int pdwCookie = 0;
                    // Advise runs before the helper joins the list, so if it throws, nothing is
                    // stored.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_LostFocusDelegate = (OCXEvents_LostFocusEventHandler)Delegate.Combine(helper.m_LostFocusDelegate, value);
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool flag = false;
                try
                {
                    Monitor.Enter(this, ref flag);
                    // The list is null when nothing was added or after the last removal; the loop
                    // then runs zero times and the remove does nothing.
                    int count = (this.m_aEventSinkHelpers == null) ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        OCXEvents_SinkHelper helper = (OCXEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        // The add path sets only the delegate of the event being subscribed, so
                        // helpers whose LostFocus delegate is null are skipped. The first helper
                        // whose delegate equals value is removed.
                        if ((helper.m_LostFocusDelegate != null) && helper.m_LostFocusDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before RemoveAt, so 1 means the list is now empty.
                            // For example, with one helper, count is 1: it is removed, unadvised
                            // and the point released.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Breaking right after RemoveAt means the shifted indices and the
                            // stale count are never used.
                            break;
                        }
                    }
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same add and remove scheme as LostFocus, using the helper's GotFocus
        /// delegate instead.
        /// </summary>
        public event OCXEvents_GotFocusEventHandler GotFocus
        {
            add
            {
                bool flag = false;
                try
                {
                    Monitor.Enter(this, ref flag);
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    OCXEvents_SinkHelper helper = new OCXEvents_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_GotFocusDelegate = (OCXEvents_GotFocusEventHandler)Delegate.Combine(helper.m_GotFocusDelegate, value);
                    this.m_aEventSinkHelpers.Add(helper);
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
            remove
            {
                bool flag = false;
                try
                {
                    Monitor.Enter(this, ref flag);
                    int count = (this.m_aEventSinkHelpers == null) ? 0 : this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        OCXEvents_SinkHelper helper = (OCXEvents_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_GotFocusDelegate != null) && helper.m_GotFocusDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
                finally
                {
                    if (flag)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }
    }
}
