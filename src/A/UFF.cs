/*
 * Lets .NET delegates subscribe to and unsubscribe from COM events through a COM connection point
 * container. RNC and GRC each look up one connection point lazily, on the first add_ call, using
 * an interface ID built from a fixed 16-byte array. Each add_ call then creates a sink helper,
 * registers it with Advise, and keeps it, holding its cookie and delegate, in an ArrayList. Each
 * remove_ call searches that list for the delegate and calls Unadvise with the stored cookie; when
 * the last helper goes, it releases the connection point and drops the list, so the next add_ call
 * reconnects. Every add_ and remove_ call locks on the instance, and SNC is a separate COM-visible
 * class whose Close, Open and New methods call optional delegates.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;

namespace A
{
	internal sealed partial class RNC : IDisposable, YCC
	{
		/// <summary>
		/// Set from the constructor argument; for a COM object the cast queries for this interface
		/// and throws InvalidCastException if it is not supported.
		/// </summary>
		private UCOMIConnectionPointContainer _connectionPointContainer;

		/// <summary>
		/// Holds one sink helper per live subscription, for all event kinds. It is null before the
		/// first add_ call and again after the last remove_ call.
		/// </summary>
		private ArrayList _connectionCookies;

		/// <summary>
		/// Null means not connected; every add_ method tests this to decide whether to call
		/// connectEvents first.
		/// </summary>
		private UCOMIConnectionPoint _connectionPoint;

		/// <summary>
		/// Only stores the container; no connection point is looked up until the first add_ call.
		/// </summary>
		public RNC(object disp)
		{
			_connectionPointContainer = (UCOMIConnectionPointContainer)disp;
		}

		/// <summary>
		/// Finds the connection point for the event interface named by the byte array and starts an
		/// empty subscription list. It runs only under the lock, while _connectionPoint is null. If
		/// FindConnectionPoint throws, neither field changes.
		/// </summary>
		private void connectEvents()
		{
			UCOMIConnectionPoint connectionPoint = null;
			byte[] iid = new byte[16]
			{
				2,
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
			// The Guid constructor needs exactly 16 bytes and throws ArgumentException for any
			// other length.
			Guid riid = new Guid(iid);
			_connectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			_connectionPoint = connectionPoint;
			// This runs only while no connection point is held, that is before the first
			// subscription or after the last one was removed, so the new list starts empty.
			_connectionCookies = new ArrayList();
		}

		/// <summary>
		/// Each call makes its own helper and cookie, even for a delegate that is already
		/// subscribed. Adding the same handler twice therefore gives two Advise registrations and
		/// needs two remove_ calls.
		/// </summary>
		public void add_BuildingBlockInsert(LDC param0)
		{
			// Locking on the instance makes setup, Advise and the list update one step per caller,
			// and it also serializes all remove_ methods of this object.
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				// Advise registers the helper with the COM source and returns the cookie that
				// Unadvise needs later. If Advise throws, the helper is never added to the list
				// and the finally block still releases the lock.
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.A = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Expects at least one add_ call since the last teardown, because the list is null
		/// otherwise. If no helper matches, nothing changes.
		/// </summary>
		public void remove_BuildingBlockInsert(LDC param0)
		{
			Monitor.Enter(this);
			try
			{
				// count is read before RemoveAt, so count == 1 below means the list has just
				// become empty. Example: with two subscriptions, removing one keeps the
				// connection; removing the second releases it, nulls both fields, and the next
				// add_ call reconnects.
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					// Matches only on the field this event's add_ method fills. For delegates,
					// Equals compares target and method, so an equal but separate delegate
					// instance also matches. Only the first match is removed.
					if (sinkHelper.A != null && sinkHelper.A.Equals(param0))
					{
						// The loop breaks right after this, so the indexes shifted by RemoveAt are
						// never read.
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							// Releases this wrapper's reference to the COM connection point; the
							// field is then nulled so it is not used again.
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same pattern as add_BuildingBlockInsert, but the delegate is kept in the helper's cls
		/// field, which the matching remove_ method searches.
		/// </summary>
		public void add_ContentControlBeforeContentUpdate(KDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cls = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Finds the first helper whose cls field equals the given delegate. Helpers for other
		/// events keep their delegates in other fields and are skipped.
		/// </summary>
		public void remove_ContentControlBeforeContentUpdate(KDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cls != null && sinkHelper.cls.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes through a new helper that keeps the delegate in clt. The connection point is
		/// set up here if none exists.
		/// </summary>
		public void add_ContentControlBeforeStoreUpdate(JDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clt = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one clt subscription and tears down the connection when it was the only entry in
		/// the list.
		/// </summary>
		public void remove_ContentControlBeforeStoreUpdate(JDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clt != null && sinkHelper.clt.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The delegate goes into clu; the cookie from Advise is stored in cme for Unadvise.
		/// </summary>
		public void add_ContentControlOnEnter(IDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clu = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Searches clu; the list is shared by all events, so count covers subscriptions of every
		/// kind.
		/// </summary>
		public void remove_ContentControlOnEnter(IDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clu != null && sinkHelper.clu.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Advises a new helper holding the delegate in clv.
		/// </summary>
		public void add_ContentControlOnExit(HDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clv = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unadvises the first helper whose clv equals the delegate; a later duplicate stays
		/// registered.
		/// </summary>
		public void remove_ContentControlOnExit(HDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clv != null && sinkHelper.clv.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the delegate in clw after a successful Advise.
		/// </summary>
		public void add_ContentControlBeforeDelete(GDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clw = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by clw. Releasing the connection here also affects pending subscriptions of
		/// other events, since there are none left when count is 1.
		/// </summary>
		public void remove_ContentControlBeforeDelete(GDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clw != null && sinkHelper.clw.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Each call costs one Advise round trip to the COM source; the delegate is kept in clx.
		/// </summary>
		public void add_ContentControlAfterAdd(FDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clx = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches clx and removes the helper from the list before calling Unadvise with its
		/// cookie.
		/// </summary>
		public void remove_ContentControlAfterAdd(FDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clx != null && sinkHelper.clx.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Delegate field cly; setup and locking are the same as for every other add_ method.
		/// </summary>
		public void add_XMLBeforeDelete(EDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cly = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose cly equals the delegate.
		/// </summary>
		public void remove_XMLBeforeDelete(EDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cly != null && sinkHelper.cly.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Keeps the delegate in clz.
		/// </summary>
		public void add_XMLAfterInsert(DDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.clz = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by clz; a null delegate never matches, because of the null check on the stored
		/// field.
		/// </summary>
		public void remove_XMLAfterInsert(DDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.clz != null && sinkHelper.clz.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Keeps the delegate in cma.
		/// </summary>
		public void add_Sync(CDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cma = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by cma.
		/// </summary>
		public void remove_Sync(CDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cma != null && sinkHelper.cma.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Keeps the delegate in cmb.
		/// </summary>
		public void add_Close(BDC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cmb = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by cmb.
		/// </summary>
		public void remove_Close(BDC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cmb != null && sinkHelper.cmb.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Keeps the delegate in cmc.
		/// </summary>
		public void add_Open(ADC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cmc = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by cmc.
		/// </summary>
		public void remove_Open(ADC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cmc != null && sinkHelper.cmc.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Keeps the delegate in cmd.
		/// </summary>
		public void add_New(ZCC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				QNC sinkHelper = new QNC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cme = cookie;
				sinkHelper.cmd = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes by cmd. After the last removal both fields are null until another add_ call
		/// runs.
		/// </summary>
		public void remove_New(ZCC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					QNC sinkHelper = (QNC)_connectionCookies[i];
					if (sinkHelper.cmd != null && sinkHelper.cmd.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cme);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Runs Cleanup, then GC.SuppressFinalize tells the runtime not to call this object's
		/// finalizer.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// With ClassInterfaceType.None, COM clients get no generated class interface and see SNC only
	/// through the interfaces it implements, such as SCC.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class SNC : SCC
	{
		public XCC A;

		public WCC cmi;

		public VCC cmj;

		/// <summary>
		/// The constructor sets this to zero.
		/// </summary>
		public int cmk;

		/// <summary>
		/// Internal, so only code in this assembly can create one; all three delegates start unset.
		/// </summary>
		internal SNC()
		{
			cmk = 0;
			A = null;
			cmi = null;
			cmj = null;
		}

		/// <summary>
		/// Calls A only when it has been assigned; with no delegate the call does nothing.
		/// </summary>
		public void Close()
		{
			if (A != null)
			{
				A();
			}
		}

		/// <summary>
		/// Calls cmi if it is set.
		/// </summary>
		public void Open()
		{
			if (cmi != null)
			{
				cmi();
			}
		}

		/// <summary>
		/// Calls cmj if it is set.
		/// </summary>
		public void New()
		{
			if (cmj != null)
			{
				cmj();
			}
		}
	}

	internal sealed partial class GRC : IDisposable, BRC
	{
		private UCOMIConnectionPointContainer _connectionPointContainer;

		private ArrayList _connectionCookies;

		private UCOMIConnectionPoint _connectionPoint;

		public GRC(object disp)
		{
			_connectionPointContainer = (UCOMIConnectionPointContainer)disp;
		}

		/// <summary>
		/// Same steps as RNC's connectEvents, with a different 16-byte interface ID.
		/// </summary>
		private void connectEvents()
		{
			UCOMIConnectionPoint connectionPoint = null;
			byte[] iid = new byte[16]
			{
				4,
				56,
				222,
				205,
				100,
				32,
				207,
				17,
				134,
				127,
				0,
				170,
				0,
				95,
				243,
				74
			};
			Guid riid = new Guid(iid);
			_connectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			_connectionPoint = connectionPoint;
			_connectionCookies = new ArrayList();
		}

		/// <summary>
		/// Uses FRC helpers; the cookie goes in cmp and this event's delegate in A.
		/// </summary>
		public void add_ItemRemoved(DRC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				FRC sinkHelper = new FRC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cmp = cookie;
				sinkHelper.A = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Count is taken before removal, as in RNC, so reaching one entry releases the connection
		/// point.
		/// </summary>
		public void remove_ItemRemoved(DRC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					FRC sinkHelper = (FRC)_connectionCookies[i];
					if (sinkHelper.A != null && sinkHelper.A.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cmp);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The delegate is kept in cmo, so remove_ItemAdded and remove_ItemRemoved never match each
		/// other's helpers.
		/// </summary>
		public void add_ItemAdded(CRC param0)
		{
			Monitor.Enter(this);
			try
			{
				if (_connectionPoint == null)
				{
					connectEvents();
				}
				FRC sinkHelper = new FRC();
				int cookie;
				_connectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.cmp = cookie;
				sinkHelper.cmo = param0;
				_connectionCookies.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose cmo equals the delegate and calls Unadvise with its cmp
		/// cookie.
		/// </summary>
		public void remove_ItemAdded(CRC param0)
		{
			Monitor.Enter(this);
			try
			{
				int count = _connectionCookies.Count;
				for (int i = 0; i < count; i++)
				{
					FRC sinkHelper = (FRC)_connectionCookies[i];
					if (sinkHelper.cmo != null && sinkHelper.cmo.Equals(param0))
					{
						_connectionCookies.RemoveAt(i);
						_connectionPoint.Unadvise(sinkHelper.cmp);
						if (count == 1)
						{
							Marshal.ReleaseComObject(_connectionPoint);
							_connectionPoint = null;
							_connectionCookies = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Calls Cleanup, then suppresses finalization for this object.
		/// </summary>
		public void Dispose()
		{
			Cleanup();
			GC.SuppressFinalize(this);
		}
	}
}
