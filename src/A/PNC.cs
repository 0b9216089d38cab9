/*
 * Keeps one event connection open on an object cast to UCOMIConnectionPointContainer and shares it
 * among many handler registrations. Each add_ accessor finds the connection point the first time
 * it is needed, registers a new ONC entry with it, keeps the returned int in clo, stores the
 * handler in that event's own ONC field and appends the entry to the shared sinks list. Each
 * remove_ accessor removes the first entry whose field for that event matches the handler and
 * unregisters it using its clo. When that entry was the last one, the connection point is released
 * and both fields are nulled, so the next add starts over.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace A {
    /// <summary>
    /// Implements the accessor pairs of NBC. Every pair uses the same three fields, so handlers for
    /// different events share one connection point and one list. Each entry in the list carries
    /// exactly one handler, held in the ONC field that belongs to its event.
    /// </summary>
    internal sealed class PNC : IDisposable, NBC{
        // fields
        private UCOMIConnectionPointContainer connectionPointContainer;
        /// <summary>
        /// Holds one ONC entry per registered handler, for all events together. It is created and
        /// dropped together with connectionPoint, so it is null exactly when no connection is open.
        /// </summary>
        private ArrayList sinks;
        /// <summary>
        /// Null until the first add, and null again after the last handler is removed. Every add_
        /// method tests it for null to decide whether FindEventsConnectionPoint must run first.
        /// </summary>
        private UCOMIConnectionPoint connectionPoint; 
        
        // constructor
        public PNC(object oContainer) {
            // An explicit cast throws InvalidCastException if the object cannot be cast to
            // UCOMIConnectionPointContainer. A null argument is stored as null, and the failure
            // then only shows up in the first add.
            this.connectionPointContainer = (UCOMIConnectionPointContainer) oContainer;
        }
        /// <summary>
        /// Builds a Guid from the byte table, asks IRH.A for the matching connection point on the
        /// stored container, and starts an empty sinks list. It replaces sinks outright, so it may
        /// run only while connectionPoint is null, or existing entries would be lost.
        /// </summary>
        private void FindEventsConnectionPoint() {
            UCOMIConnectionPoint cp = null;
            // This table is the only source of the Guid, so changing any byte changes which
            // connection point is requested.
            byte[] eventIdBytes = new byte[] { 
            0x01, 
            0x0A, 
            2, 
            0, 
            0, 
            0, 
            0, 
            0, 
            0xC0, 
            0, 
            0, 
            0, 
            0, 
            0, 
            0, 
            70};
            // Starts as the all-zero Guid and is filled in by the next call through its ref
            // parameter.
            Guid EventID_ApplicationEvents = default(Guid);
            // Must run before IRH.A, because that call receives the Guid by reference and needs it
            // already filled in.
            JRH.A(ref EventID_ApplicationEvents, eventIdBytes);
            // The connection point comes back through the ref parameter cp, which starts as null.
            IRH.A(this.connectionPointContainer, ref EventID_ApplicationEvents, ref cp);
            // From here on the add_ methods skip this lookup until a remove_ method nulls the
            // field again.
            this.connectionPoint = cp;
            // A new list is made here rather than in the constructor, so every rebuilt connection
            // starts with no entries.
            this.sinks = COF.A();
        }
        // interface methods
        public void add_MailMergeDataSourceValidate2(QCC handler) {
            // Paired with UTE.A(this) in the finally block, so the closing call runs even when a
            // step in between throws. The same pair wraps every accessor in this class.
            XTE.A(this);
            try {
                // On the first add, or the first add after the last removal, the connection point
                // and list are rebuilt before anything is registered.
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                // Each registration gets its own entry, even when the same handler is added twice.
                // The remove methods then remove one copy per call.
                ONC obj = new ONC();
                int r = 0;
                // Registers the new entry with the connection point. The int written back through
                // r is the only key later handed back to NRH.A when this entry is removed.
                LRH.A(this.connectionPoint, obj, ref r);
                // Storing r here is what lets the remove method unregister exactly this entry and
                // not another one.
                obj.clo = r;
                // Only field A is set, so the remove method for this event can tell this entry
                // apart from entries for the other events in the shared list.
                obj.A = handler;
                // The entry is appended only after registration succeeded. If LRH.A throws, the
                // list stays unchanged.
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes at most one registration, the first entry whose A field matches the handler. If
        /// nothing matches, the list and the connection are left as they were.
        /// </summary>
        public void remove_MailMergeDataSourceValidate2(QCC handler) {
            XTE.A(this);
            try {
                // j is the entry count before anything is removed, across all events. The loop
                // stops right after a removal, so the count read here is never used after the list
                // shrinks.
                int j = RRH.A(this.sinks);
                int i = 0;
                // With an empty list the loop body never runs.
                if (i < j) {
                    do {
                        // Every entry is an ONC, because the add methods put nothing else into
                        // sinks.
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        // Entries for other events have A null and are skipped without calling
                        // PRH.A.
                        if (sink.A != null) {
                            // PRH.A decides whether the stored handler and the given one count as
                            // the same. Only a true result removes the entry.
                            if (PRH.A(sink.A, handler) != false) {
                                // The entry leaves the list before it is unregistered, using the
                                // clo value saved when it was added.
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                // If other entries were in the list before this removal, the
                                // connection stays open for them. For example, with one WindowSize
                                // entry and one Quit entry, j is 2, so removing either one keeps
                                // the connection.
                                if (j > 1) {
                                    break;
                                }
                                // Reached only when j was 1, meaning the matched entry at index 0
                                // was the last one. The connection point is passed to MRH.A and
                                // then forgotten.
                                MRH.A(this.connectionPoint);
                                // Nulling both fields is what makes the next add call
                                // FindEventsConnectionPoint and build a fresh list.
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        // After a miss the scan moves on. It ends at the first match or after j
                        // entries.
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Follows the same path as the other add methods but keeps the handler in ckm. Only the
        /// EPostageInsertEx remove method reads that field.
        /// </summary>
        public void add_EPostageInsertEx(PCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckm = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Looks only at entries whose ckm is set, unregisters the first match by its clo value,
        /// and closes the shared connection if that entry was the last of any kind.
        /// </summary>
        public void remove_EPostageInsertEx(PCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.ckm != null) {
                            if (PRH.A(sink.ckm, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in ckn. The entry gets its own clo value from LRH.A, separate from any
        /// other registration of the same handler.
        /// </summary>
        public void add_DocumentSync(OCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckn = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes the first entry whose ckn matches. The combined condition skips entries for
        /// other events before PRH.A is called.
        /// </summary>
        public void remove_DocumentSync(OCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.ckn != null) && (PRH.A(sink.ckn, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            // Example: if sinks held three entries and the match was at index 1, j
                            // is 3, so the other two stay registered on the open connection.
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry carrying only cko. The connection point is found first if none is open.
        /// </summary>
        public void add_XMLValidationError(NCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cko = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches on cko alone. Entries for other events in the shared list are passed over
        /// because that field is null in them.
        /// </summary>
        public void remove_XMLValidationError(NCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.cko != null) {
                            if (PRH.A(sink.cko, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Stores the handler in ckp after registering the entry, and appends it to sinks.
        /// </summary>
        public void add_XMLSelectionChange(MCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckp = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes only the first ckp entry that matches the handler, so a handler added twice
        /// needs two calls to be fully removed.
        /// </summary>
        public void remove_XMLSelectionChange(MCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.ckp != null) {
                            if (PRH.A(sink.ckp, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry whose only handler field is ckq. Its clo value is the one used later
        /// to unregister it.
        /// </summary>
        public void add_WindowSize(LCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckq = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Scans for a matching ckq entry. The teardown after the match depends on the list count
        /// read before the scan, not on how many ckq entries exist.
        /// </summary>
        public void remove_WindowSize(LCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.ckq != null) && (PRH.A(sink.ckq, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Same registration path as the other add methods. The list position returned by KRH.A is
        /// not needed, because removal searches by handler.
        /// </summary>
        public void add_MailMergeWizardStateChange(KCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckr = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches on ckr. If that entry was the only one in the list, the connection point is
        /// released and both fields are cleared.
        /// </summary>
        public void remove_MailMergeWizardStateChange(KCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.ckr != null) && (PRH.A(sink.ckr, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in cks. A fresh connection is looked up only when connectionPoint is
        /// null.
        /// </summary>
        public void add_MailMergeWizardSendToCustom(JCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cks = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Unregisters the first cks entry equal to the handler. A handler never added for this
        /// event leaves everything unchanged.
        /// </summary>
        public void remove_MailMergeWizardSendToCustom(JCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.cks != null) {
                            if (PRH.A(sink.cks, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers a new entry with ckt set. This is a separate field from A, which the
        /// add_MailMergeDataSourceValidate2 method uses.
        /// </summary>
        public void add_MailMergeDataSourceValidate(ICC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckt = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Looks only at ckt, so a handler added through the ...Validate2 pair is not removed here
        /// even if PRH.A would consider it equal.
        /// </summary>
        public void remove_MailMergeDataSourceValidate(ICC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.ckt != null) {
                            if (PRH.A(sink.ckt, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Stores the handler in cku and the key from LRH.A in clo before appending the entry.
        /// </summary>
        public void add_MailMergeDataSourceLoad(HCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cku = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes the first cku match. When j is 1 the matched entry was the only one, and the
        /// connection is released.
        /// </summary>
        public void remove_MailMergeDataSourceLoad(HCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.cku != null) && (PRH.A(sink.cku, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry carrying ckv. Registration happens before the append, so a throwing LRH.A
        /// leaves sinks unchanged.
        /// </summary>
        public void add_MailMergeBeforeRecordMerge(GCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckv = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches ckv entries only. After removing one it always stops, whether or not the
        /// connection is closed.
        /// </summary>
        public void remove_MailMergeBeforeRecordMerge(GCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.ckv != null) && (PRH.A(sink.ckv, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in ckw, which is distinct from the ckv field used by the
        /// BeforeRecordMerge pair.
        /// </summary>
        public void add_MailMergeBeforeMerge(FCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckw = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Finds the first ckw entry equal to the handler, unregisters it by clo and, if the list
        /// then holds nothing, releases the connection.
        /// </summary>
        public void remove_MailMergeBeforeMerge(FCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.ckw != null) && (PRH.A(sink.ckw, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry whose handler sits in ckx. Like every add, it may rebuild the
        /// connection first.
        /// </summary>
        public void add_MailMergeAfterRecordMerge(ECC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckx = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes one ckx registration. Entries for the other events keep the connection open when
        /// j is above 1.
        /// </summary>
        public void remove_MailMergeAfterRecordMerge(ECC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.ckx != null) {
                            if (PRH.A(sink.ckx, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Stores the handler in cky. Its clo value is unique to this one registration.
        /// </summary>
        public void add_MailMergeAfterMerge(DCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cky = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Scans for a matching cky entry. With no match the loop runs j times and leaves
        /// everything unchanged.
        /// </summary>
        public void remove_MailMergeAfterMerge(DCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.cky != null) {
                            if (PRH.A(sink.cky, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry with ckz set. This field is separate from ckm, which the EPostageInsertEx
        /// pair uses.
        /// </summary>
        public void add_EPostageInsert(CCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.ckz = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches on ckz only, so handlers registered through the ...Ex pair are unaffected here.
        /// </summary>
        public void remove_EPostageInsert(CCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.ckz != null) {
                            if (PRH.A(sink.ckz, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers and appends an entry holding the handler in cla.
        /// </summary>
        public void add_EPostagePropertyDialog(BCC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cla = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes the first cla match. A count of 1 before removal means the list is now empty, so
        /// the connection point is handed to MRH.A and dropped.
        /// </summary>
        public void remove_EPostagePropertyDialog(BCC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.cla != null) && (PRH.A(sink.cla, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in clb after LRH.A has supplied the clo value.
        /// </summary>
        public void add_WindowBeforeDoubleClick(ACC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clb = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Looks for clb entries only. Breaking right after the removal keeps the loop from reading
        /// an index in the shortened list.
        /// </summary>
        public void remove_WindowBeforeDoubleClick(ACC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.clb != null) && (PRH.A(sink.clb, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry with clc set. The connection is rebuilt first if the last removal closed
        /// it.
        /// </summary>
        public void add_WindowBeforeRightClick(ZBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clc = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Unregisters the first clc entry equal to the handler, using the clo recorded when that
        /// entry was added.
        /// </summary>
        public void remove_WindowBeforeRightClick(ZBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.clc != null) {
                            if (PRH.A(sink.clc, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry that carries the handler in cld.
        /// </summary>
        public void add_WindowSelectionChange(YBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cld = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches on cld. When other entries remain, only this registration is dropped and the
        /// connection stays.
        /// </summary>
        public void remove_WindowSelectionChange(YBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.cld != null) {
                            if (PRH.A(sink.cld, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in cle. Like every add, it checks connectionPoint inside the
        /// XTE.A/UTE.A pair.
        /// </summary>
        public void add_WindowDeactivate(XBC handler) {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cle = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes one cle registration. If it was the only entry in the list, both shared fields
        /// are reset to null.
        /// </summary>
        public void remove_WindowDeactivate(XBC handler) {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.cle != null) && (PRH.A(sink.cle, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Stores the handler in clf, which is separate from the cle field used by the
        /// WindowDeactivate pair.
        /// </summary>
        public void add_WindowActivate(WBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clf = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Finds the first matching clf entry. The null test comes first, so PRH.A only ever
        /// receives a non-null stored handler.
        /// </summary>
        public void remove_WindowActivate(WBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.clf != null) && (PRH.A(sink.clf, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry with clg set and appends it to the shared list.
        /// </summary>
        public void add_NewDocument(VBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clg = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes the first clg entry that PRH.A reports as equal. Later duplicates stay
        /// registered.
        /// </summary>
        public void remove_NewDocument(VBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.clg != null) && (PRH.A(sink.clg, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry whose only handler field is clh.
        /// </summary>
        public void add_DocumentBeforeSave(UBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clh = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches on clh. The closing step after the match depends on the total number of entries
        /// across all events.
        /// </summary>
        public void remove_DocumentBeforeSave(UBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.clh != null) {
                            if (PRH.A(sink.clh, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in cli together with its own clo key.
        /// </summary>
        public void add_DocumentBeforePrint(TBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cli = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes one cli registration and, when it was the last entry, lets the next add look the
        /// connection point up again.
        /// </summary>
        public void remove_DocumentBeforePrint(TBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.cli != null) && (PRH.A(sink.cli, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry with clj set. The position returned by KRH.A is not kept, because
        /// removal searches by handler.
        /// </summary>
        public void add_DocumentBeforeClose(SBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clj = handler;
                KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Looks only at clj entries and unregisters the first one equal to the handler.
        /// </summary>
        public void remove_DocumentBeforeClose(SBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.clj != null) {
                            if (PRH.A(sink.clj, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Stores the handler in clk. The connection point is found first if none is open.
        /// </summary>
        public void add_DocumentOpen(RBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clk = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches clk entries only. A handler that was never added leaves the list and the
        /// connection untouched.
        /// </summary>
        public void remove_DocumentOpen(RBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.clk != null) {
                            if (PRH.A(sink.clk, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Adds an entry holding the handler in cll.
        /// </summary>
        public void add_DocumentChange(QBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cll = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Removes the first cll match. With j above 1 the other registrations keep using the same
        /// connection point.
        /// </summary>
        public void remove_DocumentChange(QBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.cll != null) {
                            if (PRH.A(sink.cll, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Keeps the handler in clm. The entry's clo key comes from LRH.A like every other entry's.
        /// </summary>
        public void add_Quit(PBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.clm = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Unregisters the first clm entry equal to the handler. If it was the only entry, the
        /// connection is released.
        /// </summary>
        public void remove_Quit(PBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if (sink.clm != null) {
                            if (PRH.A(sink.clm, handler) != false) {
                                ORH.A(this.sinks, i);
                                NRH.A(this.connectionPoint, sink.clo);
                                if (j > 1) {
                                    break;
                                }
                                MRH.A(this.connectionPoint);
                                this.connectionPoint = null;
                                this.sinks = null;
                                break;
                            }
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Registers an entry with cln set. This is the last of the single-field handler slots in
        /// ONC.
        /// </summary>
        public void add_Startup(OBC handler) 
        {
            XTE.A(this);
            try {
                if (this.connectionPoint == null) {
                    this.FindEventsConnectionPoint();
                }
                ONC obj = new ONC();
                int r = 0;
                LRH.A(this.connectionPoint, obj, ref r);
                obj.clo = r;
                obj.cln = handler;
                int index = KRH.A(this.sinks, obj);
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Matches cln entries only, then runs the same teardown rule as every other remove method.
        /// </summary>
        public void remove_Startup(OBC handler) 
        {
            XTE.A(this);
            try {
                int j = RRH.A(this.sinks);
                int i = 0;
                if (i < j) {
                    do {
                        ONC sink = (ONC) QRH.A(this.sinks, i);
                        if ((sink.cln != null) && (PRH.A(sink.cln, handler) != false)) {
                            ORH.A(this.sinks, i);
                            NRH.A(this.connectionPoint, sink.clo);
                            if (j > 1) {
                                break;
                            }
                            MRH.A(this.connectionPoint);
                            this.connectionPoint = null;
                            this.sinks = null;
                            break;
                        }
                        i++;
                    }
                    while (i < j);
                }
            }
            finally {
                UTE.A(this);
            }
        }
        /// <summary>
        /// Passes this instance to KUH.A and then YJF.A. The method itself neither reads nor clears
        /// connectionPoint or sinks.
        /// </summary>
        public void Dispose() { KUH.A(this); YJF.A(this); }
    }
}
