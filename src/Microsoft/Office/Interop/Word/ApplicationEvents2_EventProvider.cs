/*
 * Connects .NET delegates to the COM events of an object through one connection point, using one
 * sink helper per subscribed handler. The constructor only stores the connection-point container.
 * The first add_ call runs Init, which looks up the connection point and creates the helper list.
 * Each add_ call advises a new ApplicationEvents2_SinkHelper, then stores the returned cookie and
 * the handler in it and appends it to the list. Each remove_ call unadvises the first helper
 * holding an equal delegate and, when that helper was the last one listed, releases the connection
 * point. Dispose unadvises each helper still listed, and every add_ and remove_ method locks on
 * the instance so they run one at a time.
 */
namespace Microsoft.Office.Interop.Word
{
    
    
    internal sealed partial class ApplicationEvents2_EventProvider : ApplicationEvents2_Event, System.IDisposable
    {
        
        /// <summary>
        /// Set once by the constructor and never changed, so Init can look the connection point up
        /// again after a remove_ call or Dispose has released it.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink helper per successful add_ call, across all event kinds, in the order
        /// they were added. Init creates it, the last successful remove_ sets it to null together
        /// with m_ConnectionPoint, and the remove_ methods search it from the front.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null before the first add_ call and again after the last helper is removed or Dispose
        /// runs; every add_ method tests it to decide whether Init must run before Advise.
        /// </summary>
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs only from add_ methods while the instance lock is held and m_ConnectionPoint is
        /// null. It resolves the connection point from the stored container and starts an empty
        /// helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.UCOMIConnectionPoint tmp = null;
            // The connection point is requested by an interface ID built from this fixed 16-byte
            // table.
            System.Guid tmpGuid = new System.Guid(new byte[] {
                    254,
                    9,
                    2,
                    0,
                    0,
                    0,
                    0,
                    0,
                    192,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    70});
            // If FindConnectionPoint throws, neither field below is assigned, so m_ConnectionPoint
            // stays null and the next add_ call tries Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out tmp);
            m_ConnectionPoint = tmp;
            // A fresh empty list replaces any list that Dispose left behind, since Dispose
            // releases the connection point but keeps the list object.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        
        /// <summary>
        /// Subscribes handler by giving the connection point a new sink helper that carries this
        /// delegate, creating the connection point first if needed.
        /// </summary>
        public void add_WindowBeforeDoubleClick(ApplicationEvents2_WindowBeforeDoubleClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // Lazy setup means a provider that never gets a subscriber makes no COM call
                // beyond the constructor's cast.
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                // A new helper is made for every call, so adding the same handler twice yields two
                // helpers with two cookies, and it takes two remove_ calls to drop both.
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                // Advise runs before the helper is listed, so if Advise throws, the list never
                // holds a helper without a valid cookie.
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The cookie is the only handle Unadvise accepts, and remove_ and Dispose both
                // read it from the helper.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_WindowBeforeDoubleClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                // Runs even when Init or Advise throws, so a failed subscription never leaves the
                // instance locked.
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Unsubscribes the first listed helper whose WindowBeforeDoubleClick delegate equals
        /// handler; with no match, or with no list, nothing changes.
        /// </summary>
        public void remove_WindowBeforeDoubleClick(ApplicationEvents2_WindowBeforeDoubleClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // A null list, meaning no subscriber since the last release, gives a count of 0
                // and the loop does not run.
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    // Delegate Equals compares target and method, so a new delegate built from the
                    // same method on the same object still matches. Helpers added for other events
                    // have null here and are skipped, and a null handler never matches.
                    if (((tmpSinkHelper.m_WindowBeforeDoubleClickDelegate != null) 
                                && tmpSinkHelper.m_WindowBeforeDoubleClickDelegate.Equals(handler)))
                    {
                        // Only this first match is removed; a duplicate subscription of the same
                        // handler stays in the list and remains advised.
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // iCount is the count before RemoveAt and includes helpers of every event.
                        // Example: with two helpers listed, iCount is 2, so one is removed and the
                        // connection stays open; a later remove of the remaining one sees iCount 1
                        // and falls through to the release.
                        if ((iCount > 1))
                        {
                            break;
                        }
                        // The last subscriber is gone, so the connection point is released and
                        // both fields are cleared together; the next add_ then runs Init and looks
                        // the connection point up again.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        // Leaving the loop here is required: the list is now null and the indices
                        // have shifted, so another pass would fail.
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Follows the same steps as the double-click add_, but stores handler in
        /// m_WindowBeforeRightClickDelegate; this helper shares the one connection point and list
        /// with every other event's helpers.
        /// </summary>
        public void add_WindowBeforeRightClick(ApplicationEvents2_WindowBeforeRightClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_WindowBeforeRightClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Matches only on m_WindowBeforeRightClickDelegate. Other event kinds' helpers in the same
        /// list are stepped over but still count toward iCount.
        /// </summary>
        public void remove_WindowBeforeRightClick(ApplicationEvents2_WindowBeforeRightClickEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_WindowBeforeRightClickDelegate != null) 
                                && tmpSinkHelper.m_WindowBeforeRightClickDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // Because the count spans all event kinds, removing the only right-click
                        // handler keeps the connection point open while any other event still has
                        // a subscriber.
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Subscribes a selection-change handler; the first subscription of any kind triggers Init,
        /// and later ones reuse the existing connection point.
        /// </summary>
        public void add_WindowSelectionChange(ApplicationEvents2_WindowSelectionChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_WindowSelectionChangeDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one selection-change subscription by delegate equality, releasing the connection
        /// point only when it was the sole listed helper.
        /// </summary>
        public void remove_WindowSelectionChange(ApplicationEvents2_WindowSelectionChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_WindowSelectionChangeDelegate != null) 
                                && tmpSinkHelper.m_WindowSelectionChangeDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        // Unadvise runs after RemoveAt, so if it throws, the helper is already
                        // gone from the list and Dispose will not unadvise that cookie again.
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Registers handler in m_WindowDeactivateDelegate of a newly advised helper; the helper's
        /// cookie is saved so the subscription can later be undone.
        /// </summary>
        public void add_WindowDeactivate(ApplicationEvents2_WindowDeactivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_WindowDeactivateDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Searches the helpers in subscription order and drops the earliest one carrying an equal
        /// deactivate delegate.
        /// </summary>
        public void remove_WindowDeactivate(ApplicationEvents2_WindowDeactivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_WindowDeactivateDelegate != null) 
                                && tmpSinkHelper.m_WindowDeactivateDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        // More than one helper before removal means some subscriber remains, so
                        // the shared connection point must stay alive.
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Adds a window-activate subscription as its own helper and cookie, independent of any
        /// other handlers already advised.
        /// </summary>
        public void add_WindowActivate(ApplicationEvents2_WindowActivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_WindowActivateDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the earliest matching window-activate helper; a handler that was never added
        /// leaves the list and connection point unchanged.
        /// </summary>
        public void remove_WindowActivate(ApplicationEvents2_WindowActivateEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_WindowActivateDelegate != null) 
                                && tmpSinkHelper.m_WindowActivateDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        // Reached only when this helper was the single entry, so no other cookie
                        // is still advised on the connection point being released.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Stores handler in m_NewDocumentDelegate on a newly advised helper and appends the helper
        /// to the shared list.
        /// </summary>
        public void add_NewDocument(ApplicationEvents2_NewDocumentEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_NewDocumentDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Unsubscribes one new-document handler, matched by delegate equality on
        /// m_NewDocumentDelegate.
        /// </summary>
        public void remove_NewDocument(ApplicationEvents2_NewDocumentEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_NewDocumentDelegate != null) 
                                && tmpSinkHelper.m_NewDocumentDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        // Clearing the list along with the connection point keeps them in step:
                        // both are null, or both are set by Init.
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Advises a fresh helper carrying the before-save handler, running Init first if no
        /// connection point is held.
        /// </summary>
        public void add_DocumentBeforeSave(ApplicationEvents2_DocumentBeforeSaveEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DocumentBeforeSaveDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the first helper whose m_DocumentBeforeSaveDelegate equals handler, then
        /// unadvises its stored cookie.
        /// </summary>
        public void remove_DocumentBeforeSave(ApplicationEvents2_DocumentBeforeSaveEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_DocumentBeforeSaveDelegate != null) 
                                && tmpSinkHelper.m_DocumentBeforeSaveDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Same subscription steps, with handler stored in m_DocumentBeforePrintDelegate.
        /// </summary>
        public void add_DocumentBeforePrint(ApplicationEvents2_DocumentBeforePrintEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DocumentBeforePrintDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Drops one before-print subscription. If the list holds only that helper, the connection
        /// point is released as well.
        /// </summary>
        public void remove_DocumentBeforePrint(ApplicationEvents2_DocumentBeforePrintEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_DocumentBeforePrintDelegate != null) 
                                && tmpSinkHelper.m_DocumentBeforePrintDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Subscribes a before-close handler through a new helper and cookie on the shared
        /// connection point.
        /// </summary>
        public void add_DocumentBeforeClose(ApplicationEvents2_DocumentBeforeCloseEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DocumentBeforeCloseDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the earliest before-close helper matching handler; duplicates need one call
        /// each.
        /// </summary>
        public void remove_DocumentBeforeClose(ApplicationEvents2_DocumentBeforeCloseEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_DocumentBeforeCloseDelegate != null) 
                                && tmpSinkHelper.m_DocumentBeforeCloseDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Stores handler in m_DocumentOpenDelegate of a newly advised helper.
        /// </summary>
        public void add_DocumentOpen(ApplicationEvents2_DocumentOpenEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DocumentOpenDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one document-open subscription, matched on m_DocumentOpenDelegate.
        /// </summary>
        public void remove_DocumentOpen(ApplicationEvents2_DocumentOpenEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_DocumentOpenDelegate != null) 
                                && tmpSinkHelper.m_DocumentOpenDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Advises a new helper carrying the document-change handler and appends it after any
        /// earlier subscriptions.
        /// </summary>
        public void add_DocumentChange(ApplicationEvents2_DocumentChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_DocumentChangeDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the first document-change helper equal to handler; the search stops at that
        /// match.
        /// </summary>
        public void remove_DocumentChange(ApplicationEvents2_DocumentChangeEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_DocumentChangeDelegate != null) 
                                && tmpSinkHelper.m_DocumentChangeDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Subscribes a quit handler as its own helper; Init runs if no connection point is held
        /// yet.
        /// </summary>
        public void add_Quit(ApplicationEvents2_QuitEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_QuitDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes one quit subscription, and releases the connection point if no other helper of
        /// any kind remains.
        /// </summary>
        public void remove_Quit(ApplicationEvents2_QuitEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_QuitDelegate != null) 
                                && tmpSinkHelper.m_QuitDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Advises a new helper holding the startup handler in m_StartupDelegate, using the same
        /// lazy Init as the other add_ methods.
        /// </summary>
        public void add_Startup(ApplicationEvents2_StartupEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Init();
                }
                ApplicationEvents2_SinkHelper tmpSinkHelper = new ApplicationEvents2_SinkHelper();
                int tmpCookie;
                m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_StartupDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Removes the earliest startup helper matching handler, unadvising its cookie.
        /// </summary>
        public void remove_Startup(ApplicationEvents2_StartupEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                int iCount = (m_aEventSinkHelpers == null) ? 0 : m_aEventSinkHelpers.Count;
                for (int i = 0; (i < iCount); i = (i + 1))
                {
                    ApplicationEvents2_SinkHelper tmpSinkHelper = ((ApplicationEvents2_SinkHelper)(m_aEventSinkHelpers[i]));
                    if (((tmpSinkHelper.m_StartupDelegate != null) 
                                && tmpSinkHelper.m_StartupDelegate.Equals(handler)))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                        if ((iCount > 1))
                        {
                            break;
                        }
                        // As in every remove_ method, the release happens only when the list had
                        // exactly one helper before this removal.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                        break;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        
        /// <summary>
        /// Only casts and stores the container; finding the connection point waits until the first
        /// add_. If param0 does not implement UCOMIConnectionPointContainer, the cast throws
        /// InvalidCastException.
        /// </summary>
        public ApplicationEvents2_EventProvider(object param0)
        {
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.UCOMIConnectionPointContainer)(param0));
        }

        
        /// <summary>
        /// Every sink is unadvised and the connection point released. SuppressFinalize then keeps
        /// the runtime from finalizing this object later.
        /// </summary>
        public void Dispose()
        {
            // m_ConnectionPoint is non-null only after Init has also created the list, so the loop
            // below always has a list. When it is null, nothing is advised and only
            // SuppressFinalize runs.
            if (this.m_ConnectionPoint != null)
            {
                foreach (ApplicationEvents2_SinkHelper helper in this.m_aEventSinkHelpers)
                {
                    // Helpers are unadvised but not removed from the list; a later add_ runs Init,
                    // which replaces the list.
                    this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                // Clearing the field makes a second Dispose skip this block, and makes a later
                // add_ run Init again.
                this.m_ConnectionPoint = null;
            }
            System.GC.SuppressFinalize(this);
        }
    }
}
