/*
 * Manages Close, Open and New subscriptions on a COM connection point taken from the wrapped
 * container. The first add_ call runs Connect, and each add registers a new SNC sink that holds
 * the cookie and the handler. Each remove drops the first sink with an equal handler and passes
 * its cookie to NRH.A. Both fields are cleared after the last removal, so the next add connects
 * again. Each add and remove body runs between XTE.A(this) and UTE.A(this), with the latter in a
 * finally block.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using A;

namespace A
{
	internal sealed class TNC : UCC, IDisposable
	{
		private UCOMIConnectionPointContainer connectionPointContainer;

		private ArrayList sinks;

		private UCOMIConnectionPoint connectionPoint;

		/// <summary>
		/// Throws InvalidCastException if a does not implement UCOMIConnectionPointContainer;
		/// nothing is connected until the first add_ call.
		/// </summary>
		public TNC(object a)
		{
			connectionPointContainer = (UCOMIConnectionPointContainer)a;
		}

		/// <summary>
		/// Fills the interface id from the fixed 16 bytes, passes it with the container to IRH.A to
		/// get the point, and starts a fresh sink list.
		/// </summary>
		private void Connect()
		{
			UCOMIConnectionPoint point = null;
			Guid interfaceId = default(Guid);
			JRH.A(ref interfaceId, new byte[16]
			{
				246,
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
				70
			});
			IRH.A(connectionPointContainer, ref interfaceId, ref point);
			connectionPoint = (UCOMIConnectionPoint)(object)point;
			sinks = COF.A();
		}

		public void add_Close(XCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					if (connectionPoint == null)
					{
						Connect();
					}
					SNC sink = new SNC();
					int cookie = 0;
					// The cookie filled in here is kept in cmk because the remove methods pass it
					// to NRH.A to undo this registration.
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cmk = cookie;
					sink.A = param0;
					KRH.A(sinks, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void remove_Close(XCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					// count is read before the removal, so count <= 1 below means the list is now
					// empty; with two Close handlers added, only the second removal releases the
					// point.
					int count = RRH.A(sinks);
					int index = 0;
					if (0 < count)
					{
						do
						{
							SNC sink = (SNC)QRH.A(sinks, index);
							if (sink.A != null && PRH.A(sink.A, param0))
							{
								ORH.A(sinks, index);
								NRH.A(connectionPoint, sink.cmk);
								if (count <= 1)
								{
									int refCount = MRH.A(connectionPoint);
									connectionPoint = null;
									sinks = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void add_Open(WCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					if (connectionPoint == null)
					{
						Connect();
					}
					SNC sink = new SNC();
					int cookie = 0;
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cmk = cookie;
					sink.cmi = param0;
					int index = KRH.A(sinks, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void remove_Open(WCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					int count = RRH.A(sinks);
					int index = 0;
					if (0 < count)
					{
						do
						{
							SNC sink = (SNC)QRH.A(sinks, index);
							if (sink.cmi != null && PRH.A(sink.cmi, param0))
							{
								ORH.A(sinks, index);
								NRH.A(connectionPoint, sink.cmk);
								if (count <= 1)
								{
									int refCount = MRH.A(connectionPoint);
									connectionPoint = null;
									sinks = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void add_New(VCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					if (connectionPoint == null)
					{
						Connect();
					}
					SNC sink = new SNC();
					int cookie = 0;
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cmk = cookie;
					sink.cmj = param0;
					int index = KRH.A(sinks, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void remove_New(VCC param0)
		{
			XTE.A(this);
			checked
			{
				try
				{
					int count = RRH.A(sinks);
					int index = 0;
					if (0 < count)
					{
						do
						{
							SNC sink = (SNC)QRH.A(sinks, index);
							if (sink.cmj != null && PRH.A(sink.cmj, param0))
							{
								ORH.A(sinks, index);
								NRH.A(connectionPoint, sink.cmk);
								if (count <= 1)
								{
									int refCount = MRH.A(connectionPoint);
									connectionPoint = null;
									sinks = null;
								}
								break;
							}
							index++;
						}
						while (index < count);
					}
				}
				finally
				{
					UTE.A(this);
				}
			}
		}

		public void Dispose()
		{
			// Calls CVH.A and then YJF.A on this instance; it does not clear connectionPoint or
			// sinks itself.
			CVH.A(this);
			YJF.A(this);
		}
	}
}
