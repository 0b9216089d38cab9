using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace A
{
    // This class propagates the events originating in Word so that anybody who cares can subscribe to the events as they would with
    // any .NET object.
    internal sealed partial class JNC : IDisposable, ZZB
    {
        ///<summary>Reference to Word's connection-point container.</summary>
        private UCOMIConnectionPointContainer connectionPointContainer = null;
        ///<summary>Delegates registered as subscribers.</summary>
        private ArrayList sinkHelpers = null;
        ///<summary>Word's connection point for the events.</summary>
        private UCOMIConnectionPoint connectionPoint = null;
        // Constructor
        ///<summary>Receives a connection-point container, typically from a Document, Table, and so on.</summary>
        public JNC(object o) { this.connectionPointContainer = (UCOMIConnectionPointContainer)o; }
        ///<summary>Connect to the IConnectionPoint object that Word exposes for the events.</summary>
        private void Connect()
        {
            UCOMIConnectionPoint cpFound = null;
            // Interface ID of the Word event interface this bridge listens on; differs from the
            // one used by HNC.
            Guid guidConnectPoint = new Guid(0x000209F7, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46);
            connectionPointContainer.FindConnectionPoint(ref guidConnectPoint, out cpFound);
            this.connectionPoint = (UCOMIConnectionPoint)cpFound;
            // Subscriber list is created only on connecting, so it stays null until then.
            this.sinkHelpers = new ArrayList();
        }
        #region "IDisposable Members & Finalize"

        /// <summary>
        /// Suppression follows Cleanup so the finalizer does not repeat the release.
        /// </summary>
        public void Dispose() { this.Cleanup(); GC.SuppressFinalize(this); }
        #endregion
    }
}
