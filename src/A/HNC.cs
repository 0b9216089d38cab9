using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;

namespace A
{
    // This class propagates the events originating in Word so that anybody who cares can subscribe to the events as they would with
    // any .NET object.
    internal sealed partial class HNC : IDisposable, TDC
    {
        ///<summary>Reference to Word's connection-point container.</summary>
        private UCOMIConnectionPointContainer connectionPointContainer = null;
        ///<summary>Delegates registered as subscribers.</summary>
        private ArrayList sinkHelpers = null;
        ///<summary>Word's connection point for the events.</summary>
        private UCOMIConnectionPoint connectionPoint = null;
        // Constructor
        ///<summary>Receives a connection-point container, typically from a Document, Table, and so on.</summary>
        public HNC(object o) { this.connectionPointContainer = (UCOMIConnectionPointContainer)o; }
        ///<summary>Connect to the IConnectionPoint object that Word exposes for the events.</summary>
        private void Connect()
        {
            UCOMIConnectionPoint cpFound = null;
            // Interface ID of the Word event interface requested from the container;
            // FindConnectionPoint fails if the container does not expose it.
            Guid guidConnectPoint = new Guid(0x000209F3, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46);
            connectionPointContainer.FindConnectionPoint(ref guidConnectPoint, out cpFound);
            this.connectionPoint = (UCOMIConnectionPoint)cpFound;
            // The subscriber list is created together with the connection point, so both are null
            // until the first handler is added.
            this.sinkHelpers = new ArrayList();
        }
        public event VDC LostFocus
        {
            // Register an event handler with Word's IConnectionPoint container, and save the cookie it returns.
            add
            {
                // Locks on this instance so concurrent add and remove cannot interleave the lazy
                // connect or the list update.
                Monitor.Enter(this);
                try {
                    {
                        // Connects lazily on first subscription, and again after the last handler
                        // was removed and the connection released.
                        if (connectionPoint == null) this.Connect();
                    }
                    GNC c = new GNC();
                    int cookie = 0;
                    // Each handler gets its own sink object and cookie, so Word calls every
                    // subscriber separately.
                    connectionPoint.Advise(c, out cookie);
                    // The cookie is kept on the sink because Unadvise needs exactly this value to
                    // detach it.
                    c.cio = cookie;
                    c.A = value;
                    this.sinkHelpers.Add(c);
                } finally { Monitor.Exit(this); }
            }
            // Find a cookie that was returned when we registered a handler, and pass the cookie to Word's IConnectionPoint container
            // to undo the registration.
            remove
            {
                Monitor.Enter(this);
                try {
                    // n is read before removal, so n equal to 1 means the list is now empty.
                    int n = this.sinkHelpers.Count;
                    for (int j = 0; j < n; j ++) {
                        GNC c = (GNC)this.sinkHelpers[j];
                        // Sinks registered by the other event leave this delegate null and are
                        // skipped.
                        if (c.A != null) {
                            if (c.A.Equals(value)) {
                                this.sinkHelpers.RemoveAt(j);
                                this.connectionPoint.Unadvise(c.cio);
                                // Other subscribers remain, so the connection point stays in use.
                                if (n > 1) { break; }
                                // Last subscriber gone: the COM reference is released and both
                                // fields reset, so a later add reconnects from scratch.
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                                break;
                            }
                        }
                    }
                } finally { Monitor.Exit(this); }
            }
        }
        public event UDC GotFocus
        {
            // Register an event handler with Word's IConnectionPoint container, and save the cookie it returns.
            add
            {
                Monitor.Enter(this);
                try {
                    {
                        if (connectionPoint == null) this.Connect();
                    }
                    GNC c = new GNC();
                    int cookie = 0;
                    // Same per-handler advise as LostFocus; the sink stores this delegate in cin
                    // instead of A.
                    connectionPoint.Advise(c, out cookie);
                    c.cio = cookie;
                    c.cin = value;
                    this.sinkHelpers.Add(c);
                } finally { Monitor.Exit(this); }
            }
            // Find a cookie that was returned when we registered a handler, and pass the cookie to Word's IConnectionPoint container
            // to undo the registration.
            remove
            {
                Monitor.Enter(this);
                try {
                    // n counts sinks for both events, so the connection is released only when no
                    // subscriber of either kind is left.
                    int n = this.sinkHelpers.Count;
                    for (int j = 0; j < n; j ++) {
                        GNC c = (GNC)this.sinkHelpers[j];
                        // Only sinks made for GotFocus carry a delegate here.
                        if (c.cin != null) {
                            if (c.cin.Equals(value)) {
                                this.sinkHelpers.RemoveAt(j);
                                this.connectionPoint.Unadvise(c.cio);
                                if (n > 1) { break; }
                                Marshal.ReleaseComObject(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinkHelpers = null;
                                break;
                            }
                        }
                    }
                } finally { Monitor.Exit(this); }
            }
        }
        #region "IDisposable Members & Finalize"

        /// <summary>
        /// Cleanup runs first; suppressing finalization afterwards stops the finalizer from
        /// releasing the same resources again.
        /// </summary>
        public void Dispose() { this.Cleanup(); GC.SuppressFinalize(this); }
        #endregion
    }
}
