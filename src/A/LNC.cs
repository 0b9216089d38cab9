/*
 * Lets managed handlers subscribe to events of a COM object through a connection point. Each
 * subscription gets its own KNC sink, registered through LRH.A, and the integer cookie returned
 * for it is kept on that sink so it can be passed back to NRH.A on removal. The connection point
 * is looked up by Connect only when the first add_ call finds none. It is handed to MRH.A and
 * dropped when the only remaining sink is removed, so connectionPoint and sinks are both null
 * between those moments. Every add_/remove_ pair follows one pattern and differs only in which KNC
 * field holds the handler. All pairs share one sinks list, so teardown depends on the total number
 * of sinks across all events.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace A
{
	/// <summary>
	/// One instance wraps one COM object. Its connectionPoint and sinks fields move together
	/// between the disconnected state, where both are null, and the connected state set up by
	/// Connect.
	/// </summary>
	internal sealed class LNC : IDisposable, OAC
	{
		/// <summary>
		/// Set once by the constructor and only read by Connect, which asks it for the connection
		/// point each time a new connection is needed.
		/// </summary>
		private UCOMIConnectionPointContainer connectionPointContainer;

		/// <summary>
		/// Holds one KNC per subscription of every event kind, in the order they were added. It is
		/// null before the first add, null again after the last remove, and recreated by Connect.
		/// </summary>
		private ArrayList sinks;

		/// <summary>
		/// Null means not connected. Each add_ method tests it to decide whether to call Connect,
		/// and the remove_ methods set it back to null when they remove the only sink left.
		/// </summary>
		private UCOMIConnectionPoint connectionPoint;

		/// <summary>
		/// The cast runs at construction, so an object that cannot be treated as
		/// UCOMIConnectionPointContainer fails here with InvalidCastException rather than at the
		/// first add. A null argument passes the cast and is stored as null.
		/// </summary>
		public LNC(object comObject)
		{
			connectionPointContainer = (UCOMIConnectionPointContainer)comObject;
		}

		/// <summary>
		/// Looks up the connection point and starts a fresh sink list. Only the add_ methods call
		/// it, and only while connectionPoint is null, so it never replaces a live list that still
		/// holds sinks.
		/// </summary>
		private void Connect()
		{
			// Passed by ref to IRH.A, which fills it. It starts null, so the cast two steps later
			// sees whatever IRH.A leaves there.
			UCOMIConnectionPoint pConnectionPoint = null;
			// These 16 bytes form the interface id that selects which connection point to request;
			// JRH.A turns them into the Guid below.
			byte[] interfaceId = new byte[16]
			{
				0,
				10,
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
				70
			};
			Guid guid = default(Guid);
			// guid has to be filled before IRH.A uses it, which is why this call comes first.
			JRH.A(ref guid, interfaceId);
			// If IRH.A throws, connectionPoint and sinks keep their null values, so the next add_
			// call simply tries Connect again.
			IRH.A(connectionPointContainer, ref guid, ref pConnectionPoint);
			connectionPoint = (UCOMIConnectionPoint)pConnectionPoint;
			// Created last, so sinks becomes non-null only after a connection point has been
			// obtained.
			sinks = COF.A();
		}

		/// <summary>
		/// Subscribes handler by giving it a sink of its own. It connects if needed, registers a
		/// new KNC through LRH.A, records the cookie and the handler on it, and appends it to
		/// sinks. Adding the same handler twice yields two sinks and two cookies.
		/// </summary>
		public void add_WindowSize(MBC handler)
		{
			// XTE.A(this) before the try and UTE.A(this) in the finally pair up on every path,
			// including when Connect or LRH.A throws.
			XTE.A(this);
			try
			{
				// Connection is lazy: only the first subscription after construction, or after a
				// full teardown, reaches Connect.
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				// cookie is filled by reference. If LRH.A throws, the sink is never added to sinks
				// and nothing is recorded for it.
				LRH.A(connectionPoint, sink, ref cookie);
				// The cookie must stay with the sink because the matching remove_ method passes it
				// to NRH.A to undo this registration.
				sink.cjs = cookie;
				// Only field A is set here, which is how remove_WindowSize later tells its sinks
				// apart from those of other events.
				sink.A = handler;
				KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Finds the first sink whose A field matches handler, drops it from sinks and passes its
		/// cookie to NRH.A. If that sink was the only one in the list, the connection point goes to
		/// MRH.A and both fields return to null. A handler that matches nothing leaves everything
		/// unchanged.
		/// </summary>
		public void remove_WindowSize(MBC handler)
		{
			XTE.A(this);
			try
			{
				// count is read once, before any removal. Because the loop stops right after
				// removing, index always stays below this original length.
				int count = RRH.A(sinks);
				int index = 0;
				// With an empty list the loop is skipped and the method returns without touching
				// the connection.
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						// Sinks made for other events leave A unset, so the null test skips them
						// before PRH.A compares the stored handler with the one given. For
						// example, if sinks holds [WindowSize h1, Quit h2, WindowSize h3] and h3
						// is removed, index 0 is compared and fails, index 1 is skipped, and index
						// 2 matches and is removed, leaving two sinks.
						if (sink.A != null && PRH.A(sink.A, handler))
						{
							// Removal happens before NRH.A, so the list no longer refers to the
							// sink even if that call throws.
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							// count covers sinks of all events, so teardown happens only when the
							// removed sink was the last one of any kind. With a single WindowSize
							// sink, count is 1, the sink goes and the connection is dropped. With
							// that sink plus a Quit sink, count is 2 and the connection stays.
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								// Clearing both fields returns the object to its initial state, so
								// the next add_ call runs Connect and gets a fresh list.
								connectionPoint = null;
								sinks = null;
							}
							// Only the first match is removed, so a handler added twice needs two
							// removes.
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Same steps as add_WindowSize, but the handler is kept in civ; the sink joins the same
		/// shared list as every other event.
		/// </summary>
		public void add_MailMergeWizardStateChange(LBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.civ = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Searches sinks for the first entry whose civ matches handler. Teardown still depends on
		/// the total count of sinks, not on how many handlers of this event remain.
		/// </summary>
		public void remove_MailMergeWizardStateChange(LBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.civ != null && PRH.A(sink.civ, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Registers a new sink whose ciw field carries the handler; a connection made here is
		/// shared with every other event kind.
		/// </summary>
		public void add_MailMergeWizardSendToCustom(KBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.ciw = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on ciw only; sinks registered for other events are skipped by the null test.
		/// </summary>
		public void remove_MailMergeWizardSendToCustom(KBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.ciw != null && PRH.A(sink.ciw, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cix after LRH.A has produced the cookie, so a failed registration
		/// leaves no entry in sinks.
		/// </summary>
		public void add_MailMergeDataSourceValidate(JBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cix = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes at most one sink: the earliest-added one whose cix matches handler.
		/// </summary>
		public void remove_MailMergeDataSourceValidate(JBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cix != null && PRH.A(sink.cix, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Keeps the handler in ciy. Calling this while already connected only appends a sink,
		/// without a second Connect.
		/// </summary>
		public void add_MailMergeDataSourceLoad(IBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.ciy = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// When the matched ciy sink is the only entry left, the connection point goes to MRH.A and
		/// the next add_ call reconnects.
		/// </summary>
		public void remove_MailMergeDataSourceLoad(IBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.ciy != null && PRH.A(sink.ciy, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// The handler goes into ciz, and each call allocates its own KNC and cookie.
		/// </summary>
		public void add_MailMergeBeforeRecordMerge(HBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.ciz = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Compares ciz fields only. If sinks is empty, the method returns without calling NRH.A or
		/// MRH.A.
		/// </summary>
		public void remove_MailMergeBeforeRecordMerge(HBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.ciz != null && PRH.A(sink.ciz, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Keeps the handler in cja of a fresh sink appended at the end of sinks.
		/// </summary>
		public void add_MailMergeBeforeMerge(GBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cja = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Scans from the front, so among equal cja handlers the earliest-added sink is the one
		/// removed.
		/// </summary>
		public void remove_MailMergeBeforeMerge(GBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cja != null && PRH.A(sink.cja, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjb, with its cookie in cjs like every other sink.
		/// </summary>
		public void add_MailMergeAfterRecordMerge(FBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjb = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Looks for a cjb match; the cookie passed to NRH.A is the one LRH.A returned when that
		/// same sink was added.
		/// </summary>
		public void remove_MailMergeAfterRecordMerge(FBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjb != null && PRH.A(sink.cjb, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Sets cjc on the new sink; no other handler field is assigned here.
		/// </summary>
		public void add_MailMergeAfterMerge(EBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjc = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes the first sink whose cjc matches; a handler that was never added leaves sinks
		/// and the connection unchanged.
		/// </summary>
		public void remove_MailMergeAfterMerge(EBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjc != null && PRH.A(sink.cjc, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Same pattern, with the handler in cjd; the sink is appended after any existing ones.
		/// </summary>
		public void add_EPostageInsert(DBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjd = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjd. Removing the only sink in the list also clears connectionPoint and
		/// sinks.
		/// </summary>
		public void remove_EPostageInsert(DBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjd != null && PRH.A(sink.cjd, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cje of a new sink registered through LRH.A.
		/// </summary>
		public void add_EPostagePropertyDialog(CBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cje = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Compares cje fields; the loop ends at the first match or after count entries.
		/// </summary>
		public void remove_EPostagePropertyDialog(CBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cje != null && PRH.A(sink.cje, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Registers a sink carrying the handler in cjf.
		/// </summary>
		public void add_WindowBeforeDoubleClick(BBC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjf = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes the first cjf match and passes its stored cookie to NRH.A.
		/// </summary>
		public void remove_WindowBeforeDoubleClick(BBC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjf != null && PRH.A(sink.cjf, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Keeps the handler in cjg. An exception from Connect or LRH.A propagates only after
		/// UTE.A(this) has run.
		/// </summary>
		public void add_WindowBeforeRightClick(ABC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjg = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjg; teardown happens only when this sink was the sole entry in sinks.
		/// </summary>
		public void remove_WindowBeforeRightClick(ABC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjg != null && PRH.A(sink.cjg, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Keeps the handler in cjh of a new sink.
		/// </summary>
		public void add_WindowSelectionChange(ZAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjh = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Searches by cjh; sinks of other events are passed over by the null check.
		/// </summary>
		public void remove_WindowSelectionChange(ZAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjh != null && PRH.A(sink.cjh, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cji.
		/// </summary>
		public void add_WindowDeactivate(YAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cji = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes at most one cji match and then stops.
		/// </summary>
		public void remove_WindowDeactivate(YAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cji != null && PRH.A(sink.cji, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Puts the handler in cjj.
		/// </summary>
		public void add_WindowActivate(XAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjj = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Finds a cjj match. count was read before the removal, which is why the teardown test is
		/// count &lt;= 1 and not a second look at the list.
		/// </summary>
		public void remove_WindowActivate(XAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjj != null && PRH.A(sink.cjj, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjk.
		/// </summary>
		public void add_NewDocument(WAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjk = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjk. With count 0, nothing runs besides XTE.A and UTE.A.
		/// </summary>
		public void remove_NewDocument(WAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjk != null && PRH.A(sink.cjk, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjl.
		/// </summary>
		public void add_DocumentBeforeSave(VAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjl = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes the first sink whose cjl matches, passing its cookie to NRH.A.
		/// </summary>
		public void remove_DocumentBeforeSave(VAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjl != null && PRH.A(sink.cjl, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjm.
		/// </summary>
		public void add_DocumentBeforePrint(UAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjm = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjm; the connection is dropped only if this was the last sink of any event.
		/// </summary>
		public void remove_DocumentBeforePrint(UAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjm != null && PRH.A(sink.cjm, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjn.
		/// </summary>
		public void add_DocumentBeforeClose(TAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjn = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes the earliest cjn match.
		/// </summary>
		public void remove_DocumentBeforeClose(TAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjn != null && PRH.A(sink.cjn, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjo.
		/// </summary>
		public void add_DocumentOpen(SAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjo = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjo, with the same single-removal and teardown rules as the other remove_
		/// methods.
		/// </summary>
		public void remove_DocumentOpen(SAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjo != null && PRH.A(sink.cjo, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjp.
		/// </summary>
		public void add_DocumentChange(RAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjp = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjp; an unmatched handler changes nothing.
		/// </summary>
		public void remove_DocumentChange(RAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjp != null && PRH.A(sink.cjp, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjq.
		/// </summary>
		public void add_Quit(QAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjq = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Removes one cjq match and undoes its registration with the stored cookie.
		/// </summary>
		public void remove_Quit(QAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjq != null && PRH.A(sink.cjq, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Stores the handler in cjr, the last of the handler fields this class assigns.
		/// </summary>
		public void add_Startup(PAC handler)
		{
			XTE.A(this);
			try
			{
				if (connectionPoint == null)
				{
					this.Connect();
				}
				KNC sink = new KNC();
				int cookie = default(int);
				LRH.A(connectionPoint, sink, ref cookie);
				sink.cjs = cookie;
				sink.cjr = handler;
				int value = KRH.A(sinks, sink);
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Matches on cjr; removing the only remaining sink also clears both connection fields.
		/// </summary>
		public void remove_Startup(PAC handler)
		{
			XTE.A(this);
			try
			{
				int count = RRH.A(sinks);
				int index = 0;
				if (count > 0)
				{
					while (true)
					{
						KNC sink = (KNC)QRH.A(sinks, index);
						if (sink.cjr != null && PRH.A(sink.cjr, handler))
						{
							ORH.A(sinks, index);
							NRH.A(connectionPoint, sink.cjs);
							if (count <= 1)
							{
								int refCount = MRH.A(connectionPoint);
								connectionPoint = null;
								sinks = null;
							}
							break;
						}
						index++;
						if (index >= count)
						{
							break;
						}
					}
				}
			}
			finally
			{
				UTE.A(this);
			}
		}

		/// <summary>
		/// Calls SSH.A and then YJF.A, both with this instance; neither connectionPoint nor sinks
		/// is changed directly here.
		/// </summary>
		public void Dispose()
		{
			SSH.A(this);
			YJF.A(this);
		}
	}
}
