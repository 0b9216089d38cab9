/*
 * Connects .NET event subscriptions to a COM connection point. Each add accessor creates an
 * ApplicationEvents3_SinkHelper, registers it with the connection point through Advise, and stores
 * the handler in that helper's field for the one event being subscribed. The COM source then calls
 * the helper's interface methods, which forward to the stored delegate when it is set. Removing a
 * handler finds the first helper whose matching field equals it, unadvises that helper by its
 * cookie and drops it. When the last helper goes, the connection point is released and the state
 * resets, so a later add looks it up again; add and remove share this state under a lock on the
 * provider instance.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
namespace Microsoft.Office.Interop.Word
{
	internal sealed partial class ApplicationEvents3_EventProvider : ApplicationEvents3_Event, IDisposable
	{
		/// <summary>
		/// Source object given to the constructor. It is asked for the connection point on the
		/// first subscription, and asked again after a reset.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one sink helper per successful add, in subscription order. It is null before the
		/// first add and again after the last remove, together with m_ConnectionPoint.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Connection point that every helper is advised on. Null means Init has not run since
		/// construction or since the last helper was removed.
		/// </summary>
		private UCOMIConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// The cast throws InvalidCastException if the argument does not implement
		/// UCOMIConnectionPointContainer. No COM call is made here; the lookup waits until the
		/// first handler is added.
		/// </summary>
		public ApplicationEvents3_EventProvider(object connectionPointContainer)
		{
			this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer)connectionPointContainer;
		}

		/// <summary>
		/// Looks up the connection point for the fixed interface id below and starts an empty
		/// helper list. It is called only from AddSinkHelper, under the lock, when
		/// m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint connectionPoint = null;
			Guid eventsInterfaceId = new Guid("00020A00-0000-0000-C000-000000000046");
			// A failure here surfaces as an exception before either field is assigned, so
			// m_ConnectionPoint stays null and the next add tries the lookup again.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each subscription gets its own helper and its own Advise call, so three added handlers
		/// mean three advised sinks with three cookies. The caller's lambda sets exactly one
		/// delegate field on the new helper.
		/// </summary>
		private void AddSinkHelper(Action<ApplicationEvents3_SinkHelper> assignDelegate)
		{
			// Locking on this serializes add and remove, so Init runs once per reset and the list
			// and connection point change together.
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ApplicationEvents3_SinkHelper sinkHelper = new ApplicationEvents3_SinkHelper();
				int cookie = 0;
				// Advise runs before the delegate is assigned, so a callback arriving in between
				// finds the field null and the helper's null check skips it. If Advise throws,
				// nothing is added to the list.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				// The cookie is what Unadvise later needs to detach this exact sink.
				sinkHelper.m_dwCookie = cookie;
				assignDelegate(sinkHelper);
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
		}

		/// <summary>
		/// getDelegate reads the same field that the matching add accessor set, so helpers made for
		/// other events yield null and are passed over. Only the first helper whose delegate equals
		/// handler is removed, so a handler added twice needs two removes. A handler that was never
		/// added changes nothing.
		/// </summary>
		private void RemoveSinkHelper(Func<ApplicationEvents3_SinkHelper, Delegate> getDelegate, Delegate handler)
		{
			lock (this)
			{
				// A null list means nothing is subscribed, either because nothing was ever added
				// or because the last handler was removed.
				if (this.m_aEventSinkHelpers == null)
				{
					return;
				}
				// count is read before RemoveAt, so it still includes the helper being removed;
				// count <= 1 therefore means the list is now empty.
				int count = this.m_aEventSinkHelpers.Count;
				for (int index = 0; index < count; index++)
				{
					ApplicationEvents3_SinkHelper sinkHelper = (ApplicationEvents3_SinkHelper)this.m_aEventSinkHelpers[index];
					Delegate current = getDelegate(sinkHelper);
					// Delegate.Equals compares target and method, so a separately created delegate
					// for the same method and object still matches.
					if (current != null && current.Equals(handler))
					{
						this.m_aEventSinkHelpers.RemoveAt(index);
						this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						// Worked case: handlers A then B are added, so the list holds two helpers.
						// Removing A sees count 2 and keeps the connection point. Removing B sees
						// count 1, releases the connection point and nulls both fields, so a later
						// add runs Init again.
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
		}

		/// <summary>
		/// Every event below follows one pattern. Add passes a lambda that stores value in the
		/// helper field named after the event, and remove passes a lambda that reads that same
		/// field. If the two accessors named different fields, remove would never find the helper.
		/// </summary>
		public event ApplicationEvents3_WindowSizeEventHandler WindowSize
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowSizeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowSizeDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeWizardStateChangeEventHandler MailMergeWizardStateChange
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeWizardStateChangeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeWizardStateChangeDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeWizardSendToCustomEventHandler MailMergeWizardSendToCustom
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeWizardSendToCustomDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeWizardSendToCustomDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeDataSourceValidateEventHandler MailMergeDataSourceValidate
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeDataSourceValidateDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeDataSourceValidateDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeDataSourceLoadEventHandler MailMergeDataSourceLoad
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeDataSourceLoadDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeDataSourceLoadDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeBeforeRecordMergeEventHandler MailMergeBeforeRecordMerge
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeBeforeRecordMergeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeBeforeRecordMergeDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeBeforeMergeEventHandler MailMergeBeforeMerge
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeBeforeMergeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeBeforeMergeDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeAfterRecordMergeEventHandler MailMergeAfterRecordMerge
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeAfterRecordMergeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeAfterRecordMergeDelegate, value); }
		}

		public event ApplicationEvents3_MailMergeAfterMergeEventHandler MailMergeAfterMerge
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_MailMergeAfterMergeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_MailMergeAfterMergeDelegate, value); }
		}

		public event ApplicationEvents3_EPostageInsertEventHandler EPostageInsert
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_EPostageInsertDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_EPostageInsertDelegate, value); }
		}

		public event ApplicationEvents3_EPostagePropertyDialogEventHandler EPostagePropertyDialog
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_EPostagePropertyDialogDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_EPostagePropertyDialogDelegate, value); }
		}

		public event ApplicationEvents3_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowBeforeDoubleClickDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowBeforeDoubleClickDelegate, value); }
		}

		public event ApplicationEvents3_WindowBeforeRightClickEventHandler WindowBeforeRightClick
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowBeforeRightClickDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowBeforeRightClickDelegate, value); }
		}

		public event ApplicationEvents3_WindowSelectionChangeEventHandler WindowSelectionChange
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowSelectionChangeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowSelectionChangeDelegate, value); }
		}

		public event ApplicationEvents3_WindowDeactivateEventHandler WindowDeactivate
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowDeactivateDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowDeactivateDelegate, value); }
		}

		public event ApplicationEvents3_WindowActivateEventHandler WindowActivate
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_WindowActivateDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_WindowActivateDelegate, value); }
		}

		public event ApplicationEvents3_NewDocumentEventHandler NewDocument
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_NewDocumentDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_NewDocumentDelegate, value); }
		}

		public event ApplicationEvents3_DocumentBeforeSaveEventHandler DocumentBeforeSave
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforeSaveDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforeSaveDelegate, value); }
		}

		public event ApplicationEvents3_DocumentBeforePrintEventHandler DocumentBeforePrint
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforePrintDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforePrintDelegate, value); }
		}

		public event ApplicationEvents3_DocumentBeforeCloseEventHandler DocumentBeforeClose
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforeCloseDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_DocumentBeforeCloseDelegate, value); }
		}

		public event ApplicationEvents3_DocumentOpenEventHandler DocumentOpen
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_DocumentOpenDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_DocumentOpenDelegate, value); }
		}

		public event ApplicationEvents3_DocumentChangeEventHandler DocumentChange
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_DocumentChangeDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_DocumentChangeDelegate, value); }
		}

		public event ApplicationEvents3_QuitEventHandler Quit
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_QuitDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_QuitDelegate, value); }
		}

		public event ApplicationEvents3_StartupEventHandler Startup
		{
			add { this.AddSinkHelper(sinkHelper => sinkHelper.m_StartupDelegate = value); }
			remove { this.RemoveSinkHelper(sinkHelper => sinkHelper.m_StartupDelegate, value); }
		}

		/// <summary>
		/// Invokes, through reflection, the non-public Finalize declared on object against this
		/// instance, then asks the runtime not to finalize it later.
		/// </summary>
		public void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// COM-visible so the connection point can call it as the event sink. Each helper is advised
	/// separately and carries the one delegate field set by the add accessor that created it. Its
	/// interface methods call that delegate and do nothing for events whose field is null.
	/// </summary>
	[ComVisible(true)]
	internal class ApplicationEvents3_SinkHelper : ApplicationEvents3
	{
		
		/// <summary>
		/// One field per event, public so the provider's accessor lambdas can set and read them.
		/// The provider assigns only one of them per helper.
		/// </summary>
		public ApplicationEvents3_WindowSizeEventHandler m_WindowSizeDelegate;
		
		public ApplicationEvents3_MailMergeWizardStateChangeEventHandler m_MailMergeWizardStateChangeDelegate;
		
		public ApplicationEvents3_MailMergeWizardSendToCustomEventHandler m_MailMergeWizardSendToCustomDelegate;
		
		public ApplicationEvents3_MailMergeDataSourceValidateEventHandler m_MailMergeDataSourceValidateDelegate;
		
		public ApplicationEvents3_MailMergeDataSourceLoadEventHandler m_MailMergeDataSourceLoadDelegate;
		
		public ApplicationEvents3_MailMergeBeforeRecordMergeEventHandler m_MailMergeBeforeRecordMergeDelegate;
		
		public ApplicationEvents3_MailMergeBeforeMergeEventHandler m_MailMergeBeforeMergeDelegate;
		
		public ApplicationEvents3_MailMergeAfterRecordMergeEventHandler m_MailMergeAfterRecordMergeDelegate;
		
		public ApplicationEvents3_MailMergeAfterMergeEventHandler m_MailMergeAfterMergeDelegate;
		
		public ApplicationEvents3_EPostageInsertEventHandler m_EPostageInsertDelegate;
		
		public ApplicationEvents3_EPostagePropertyDialogEventHandler m_EPostagePropertyDialogDelegate;
		
		public ApplicationEvents3_WindowBeforeDoubleClickEventHandler m_WindowBeforeDoubleClickDelegate;
		
		public ApplicationEvents3_WindowBeforeRightClickEventHandler m_WindowBeforeRightClickDelegate;
		
		public ApplicationEvents3_WindowSelectionChangeEventHandler m_WindowSelectionChangeDelegate;
		
		public ApplicationEvents3_WindowDeactivateEventHandler m_WindowDeactivateDelegate;
		
		public ApplicationEvents3_WindowActivateEventHandler m_WindowActivateDelegate;
		
		public ApplicationEvents3_NewDocumentEventHandler m_NewDocumentDelegate;
		
		public ApplicationEvents3_DocumentBeforeSaveEventHandler m_DocumentBeforeSaveDelegate;
		
		public ApplicationEvents3_DocumentBeforePrintEventHandler m_DocumentBeforePrintDelegate;
		
		public ApplicationEvents3_DocumentBeforeCloseEventHandler m_DocumentBeforeCloseDelegate;
		
		public ApplicationEvents3_DocumentOpenEventHandler m_DocumentOpenDelegate;
		
		public ApplicationEvents3_DocumentChangeEventHandler m_DocumentChangeDelegate;
		
		public ApplicationEvents3_QuitEventHandler m_QuitDelegate;
		
		public ApplicationEvents3_StartupEventHandler m_StartupDelegate;
		
		/// <summary>
		/// Cookie returned by Advise, stored by AddSinkHelper and passed to Unadvise when the
		/// helper is removed.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Each method below forwards the COM call to its delegate when the field is set, and
		/// returns without effect otherwise.
		/// </summary>
		void ApplicationEvents3.WindowSize(Document param0, Window param1)
		{
			if (this.m_WindowSizeDelegate != null)
				this.m_WindowSizeDelegate(param0, param1);
		}

		/// <summary>
		/// ref arguments are passed through by reference, so a value the handler writes to param1
		/// is what the COM caller sees when this method returns.
		/// </summary>
		void ApplicationEvents3.MailMergeWizardStateChange(int param0, ref bool param1)
		{
			if (this.m_MailMergeWizardStateChangeDelegate != null)
				this.m_MailMergeWizardStateChangeDelegate(param0, ref param1);
		}

		void ApplicationEvents3.MailMergeWizardSendToCustom()
		{
			if (this.m_MailMergeWizardSendToCustomDelegate != null)
				this.m_MailMergeWizardSendToCustomDelegate();
		}

		/// <summary>
		/// Same by-reference pass-through: the handler's value for param1 goes back to the caller.
		/// </summary>
		void ApplicationEvents3.MailMergeDataSourceValidate(Document param0, ref bool param1)
		{
			if (this.m_MailMergeDataSourceValidateDelegate != null)
				this.m_MailMergeDataSourceValidateDelegate(param0, ref param1);
		}

		void ApplicationEvents3.MailMergeDataSourceLoad(Document param0)
		{
			if (this.m_MailMergeDataSourceLoadDelegate != null)
				this.m_MailMergeDataSourceLoadDelegate(param0);
		}

		void ApplicationEvents3.MailMergeBeforeRecordMerge(Document param0, ref bool param1)
		{
			if (this.m_MailMergeBeforeRecordMergeDelegate != null)
				this.m_MailMergeBeforeRecordMergeDelegate(param0, ref param1);
		}

		/// <summary>
		/// The two int arguments are handed on unchanged; only param3 is by reference and returns
		/// the handler's value.
		/// </summary>
		void ApplicationEvents3.MailMergeBeforeMerge(Document param0, int param1, int param2, ref bool param3)
		{
			if (this.m_MailMergeBeforeMergeDelegate != null)
				this.m_MailMergeBeforeMergeDelegate(param0, param1, param2, ref param3);
		}

		void ApplicationEvents3.MailMergeAfterRecordMerge(Document param0)
		{
			if (this.m_MailMergeAfterRecordMergeDelegate != null)
				this.m_MailMergeAfterRecordMergeDelegate(param0);
		}

		void ApplicationEvents3.MailMergeAfterMerge(Document param0, Document param1)
		{
			if (this.m_MailMergeAfterMergeDelegate != null)
				this.m_MailMergeAfterMergeDelegate(param0, param1);
		}

		void ApplicationEvents3.EPostageInsert()
		{
			if (this.m_EPostageInsertDelegate != null)
				this.m_EPostageInsertDelegate();
		}

		void ApplicationEvents3.EPostagePropertyDialog()
		{
			if (this.m_EPostagePropertyDialogDelegate != null)
				this.m_EPostagePropertyDialogDelegate();
		}

		/// <summary>
		/// The Selection argument is forwarded as received, and param1 flows back by reference as
		/// in the other ref events.
		/// </summary>
		void ApplicationEvents3.WindowBeforeDoubleClick(Selection param0, ref bool param1)
		{
			if (this.m_WindowBeforeDoubleClickDelegate != null)
				this.m_WindowBeforeDoubleClickDelegate(param0, ref param1);
		}

		void ApplicationEvents3.WindowBeforeRightClick(Selection param0, ref bool param1)
		{
			if (this.m_WindowBeforeRightClickDelegate != null)
				this.m_WindowBeforeRightClickDelegate(param0, ref param1);
		}

		void ApplicationEvents3.WindowSelectionChange(Selection param0)
		{
			if (this.m_WindowSelectionChangeDelegate != null)
				this.m_WindowSelectionChangeDelegate(param0);
		}

		/// <summary>
		/// Parameter types are written with global:: qualification but name the same Document and
		/// Window types as the other methods.
		/// </summary>
		void ApplicationEvents3.WindowDeactivate(global::Microsoft.Office.Interop.Word.Document param0, global::Microsoft.Office.Interop.Word.Window param1)
		{
			if (this.m_WindowDeactivateDelegate != null)
				this.m_WindowDeactivateDelegate(param0, param1);
		}

		void ApplicationEvents3.WindowActivate(global::Microsoft.Office.Interop.Word.Document param0, global::Microsoft.Office.Interop.Word.Window param1)
		{
			if (this.m_WindowActivateDelegate != null)
				this.m_WindowActivateDelegate(param0, param1);
		}

		void ApplicationEvents3.NewDocument(global::Microsoft.Office.Interop.Word.Document param0)
		{
			if (this.m_NewDocumentDelegate != null)
				this.m_NewDocumentDelegate(param0);
		}

		/// <summary>
		/// As with the other ref events, a handler's write to param1 is seen by the caller after
		/// this returns.
		/// </summary>
		void ApplicationEvents3.DocumentBeforeSave(global::Microsoft.Office.Interop.Word.Document param0, ref bool param1)
		{
			if (this.m_DocumentBeforeSaveDelegate != null)
				this.m_DocumentBeforeSaveDelegate(param0, ref param1);
		}

		void ApplicationEvents3.DocumentBeforePrint(global::Microsoft.Office.Interop.Word.Document param0, ref bool param1)
		{
			if (this.m_DocumentBeforePrintDelegate != null)
				this.m_DocumentBeforePrintDelegate(param0, ref param1);
		}

		void ApplicationEvents3.DocumentBeforeClose(global::Microsoft.Office.Interop.Word.Document param0, ref bool param1)
		{
			if (this.m_DocumentBeforeCloseDelegate != null)
				this.m_DocumentBeforeCloseDelegate(param0, ref param1);
		}

		void ApplicationEvents3.DocumentOpen(global::Microsoft.Office.Interop.Word.Document param0)
		{
			if (this.m_DocumentOpenDelegate != null)
				this.m_DocumentOpenDelegate(param0);
		}

		void ApplicationEvents3.DocumentChange()
		{
			if (this.m_DocumentChangeDelegate != null)
				this.m_DocumentChangeDelegate();
		}

		/// <summary>
		/// Takes no arguments, so the handler receives nothing and can return nothing to the
		/// caller.
		/// </summary>
		void ApplicationEvents3.Quit()
		{
			if (this.m_QuitDelegate != null)
				this.m_QuitDelegate();
		}

		/// <summary>
		/// Like Quit, this forwards with no arguments and only when a handler was stored by the
		/// Startup add accessor.
		/// </summary>
		void ApplicationEvents3.Startup()
		{
			if (this.m_StartupDelegate != null)
				this.m_StartupDelegate();
		}
	}
}
