/*
 * Defines two COM-exposed classes: one forwards lost-focus and got-focus calls to optional
 * handlers, and one holds a single integer. ClassInterfaceType.None means COM sees only the
 * interfaces they implement.
 */
using System.Runtime.InteropServices;

namespace A {
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class FocusEventSink : RDC {
        public VDC lostFocusHandler;
        public UDC gotFocusHandler;
        public int cookie;
        
        internal FocusEventSink() {
            this.cookie = 0;
            this.lostFocusHandler = null;
            this.gotFocusHandler = null;
        }
        
        public void LostFocus() {
            // With no handler set, the call is ignored rather than passing null on.
            if (this.lostFocusHandler != null) {
                GRH.A(this.lostFocusHandler);
            }
        }
        
        public void GotFocus() {
            if (this.gotFocusHandler != null) {
                HRH.A(this.gotFocusHandler);
            }
        }
    }
    
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ValueHolder : VZB {
        public int value;
        
        internal ValueHolder() {
            this.value = 0;
        }
    }
}
