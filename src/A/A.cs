/*
 * Turns subscriptions to three .NET events on DKD (NodeAfterReplace, NodeAfterDelete,
 * NodeAfterInsert) into CKD sink objects tied to one COM connection point. A single sink list is
 * shared by all three events. Each add gets the connection point on first use, makes a sink,
 * passes it with the connection point to a helper that fills a cookie, and stores it. Each remove
 * finds the sink, passes its cookie back, and clears the connection point after the last one. The
 * rest declares COM-imported dispatch interfaces, delegates and enums, plus small sealed classes
 * that each hold one static field of their own type.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace A
{
	/// <summary>
	/// Owns the connection point and sink list for its container; both stay null until the first
	/// add on any of the three events.
	/// </summary>
	internal sealed class DKD : IDisposable, VCD
	{
		/// <summary>
		/// Set once by the constructor and only read in Initialize, so it must outlive this
		/// object's subscriptions.
		/// </summary>
		private UCOMIConnectionPointContainer connectionPointContainer;

		/// <summary>
		/// One CKD per subscription across all three events, so its count is the total number of
		/// live subscriptions, not a per-event count.
		/// </summary>
		private ArrayList sinkHelpers;

		/// <summary>
		/// Null both before the first add and after the last remove; the add accessors test it to
		/// decide whether to call Initialize again.
		/// </summary>
		private UCOMIConnectionPoint connectionPoint;

		/// <summary>
		/// The cast throws InvalidCastException if container does not implement
		/// UCOMIConnectionPointContainer, so a bad argument fails here rather than at the first
		/// subscription.
		/// </summary>
		public DKD(object container)
		{
			connectionPointContainer = (UCOMIConnectionPointContainer)container;
		}

		/// <summary>
		/// Called only from the add accessors when connectionPoint is null; it sets connectionPoint
		/// and sinkHelpers together, replacing any earlier list.
		/// </summary>
		private void Initialize()
		{
			UCOMIConnectionPoint result = null;
			// These 16 bytes become the Guid passed with the container to IRH.A, whose result is
			// cast to the connection point.
			byte[] guidBytes = new byte[16] { 7, 219, 12, 0, 0, 0, 0, 0, 192, 0, 0, 0, 0, 0, 0, 70 };
			Guid guid = default(Guid);
			JRH.A(ref guid, guidBytes);
			IRH.A(connectionPointContainer, ref guid, ref result);
			connectionPoint = (UCOMIConnectionPoint)result;
			sinkHelpers = COF.A();
		}

		public event YCD NodeAfterReplace
		{
			add
			{
				// Every accessor brackets its work between XTE.A(this) and UTE.A(this), the second
				// in a finally so it runs even when a helper throws.
				XTE.A(this);
				try
				{
					// Getting the connection point only on demand means an unused DKD never
					// touches it.
					if (connectionPoint == null)
					{
						Initialize();
					}
					// A new sink is made per add, so adding the same handler twice yields two
					// sinks and needs two removes.
					CKD sink = new CKD();
					int cookie = 0;
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cog = cookie;
					// Only field A is set, so coe and cof stay null and the other events' remove
					// loops skip this sink.
					sink.A = value;
					KRH.A(sinkHelpers, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
			remove
			{
				XTE.A(this);
				try
				{
					// Count is read once before the loop; after a match the loop always breaks, so
					// the removal does not upset the index.
					int count = RRH.A(sinkHelpers);
					int index = 0;
					if (0 < count)
					{
						do
						{
							CKD sink = (CKD)QRH.A(sinkHelpers, index);
							// Requiring A to be non-null first skips sinks that belong to the
							// other two events.
							if (sink.A != null && PRH.A(sink.A, value))
							{
								ORH.A(sinkHelpers, index);
								NRH.A(connectionPoint, sink.cog);
								// With count 3 and a match at index 1, the sink is removed and its
								// cookie returned, but the connection point is kept for the
								// remaining two.
								if (count > 1)
								{
									break;
								}
								// Reached only when count was 1, so this was the last sink of any
								// event; both fields become null so the next add runs Initialize
								// again.
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinkHelpers = null;
								break;
							}
							// If no sink matches, the loop ends after count steps and the remove
							// changes nothing.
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

		/// <summary>
		/// Same add and remove flow as NodeAfterReplace, except the handler is stored in and
		/// matched against sink.coe.
		/// </summary>
		public event XCD NodeAfterDelete
		{
			add
			{
				XTE.A(this);
				try
				{
					if (connectionPoint == null)
					{
						Initialize();
					}
					CKD sink = new CKD();
					int cookie = 0;
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cog = cookie;
					sink.coe = value;
					KRH.A(sinkHelpers, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
			remove
			{
				XTE.A(this);
				try
				{
					int count = RRH.A(sinkHelpers);
					int index = 0;
					if (0 < count)
					{
						do
						{
							CKD sink = (CKD)QRH.A(sinkHelpers, index);
							// Sinks whose coe is null belong to another event and are passed over.
							if (sink.coe != null && PRH.A(sink.coe, value))
							{
								ORH.A(sinkHelpers, index);
								NRH.A(connectionPoint, sink.cog);
								if (count > 1)
								{
									break;
								}
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinkHelpers = null;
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

		/// <summary>
		/// Same flow again, with the handler kept in sink.cof.
		/// </summary>
		public event WCD NodeAfterInsert
		{
			add
			{
				XTE.A(this);
				try
				{
					if (connectionPoint == null)
					{
						Initialize();
					}
					CKD sink = new CKD();
					int cookie = 0;
					LRH.A(connectionPoint, sink, ref cookie);
					sink.cog = cookie;
					sink.cof = value;
					KRH.A(sinkHelpers, sink);
				}
				finally
				{
					UTE.A(this);
				}
			}
			remove
			{
				XTE.A(this);
				try
				{
					int count = RRH.A(sinkHelpers);
					int index = 0;
					if (0 < count)
					{
						do
						{
							CKD sink = (CKD)QRH.A(sinkHelpers, index);
							// Only sinks added through NodeAfterInsert have cof set, so only they
							// can match here.
							if (sink.cof != null && PRH.A(sink.cof, value))
							{
								ORH.A(sinkHelpers, index);
								NRH.A(connectionPoint, sink.cog);
								if (count > 1)
								{
									break;
								}
								MRH.A(connectionPoint);
								connectionPoint = null;
								sinkHelpers = null;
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

		/// <summary>
		/// Passes this to EWH.A and then YJF.A, in that order; it does not itself touch
		/// connectionPoint or sinkHelpers.
		/// </summary>
		public void Dispose()
		{
			EWH.A(this);
			YJF.A(this);
		}
	}
}
namespace A
{
	/// <summary>
	/// COM-imported dual dispatch interface; its dispatch ids start at 1610743808 (0x60020000) and
	/// rise by one per member in declared order.
	/// </summary>
	[ComImport]
	[Guid("000C0372-0000-0000-C000-000000000046")]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface AAD
	{
		[DispId(1610743808)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Close([In] bool ApplyWebComponentChanges = false);

		[DispId(1610743809)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddTrustedDomain([In][MarshalAs(UnmanagedType.BStr)] string Domain);

		[DispId(1610743810)]
		string ApplicationName
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743810)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1610743811)]
		object Application
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743811)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1610743812)]
		object WebComponent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743812)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(1610743813)]
		object ClipArt
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610743813)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
}
namespace A
{
	/// <summary>
	/// Holds nothing but a static field of its own type, which is null until something assigns it;
	/// the other small sealed classes in this namespace follow the same shape.
	/// </summary>
	internal sealed class AAE
	{
		protected internal static AAE dhs;
	}
}
namespace A
{
	internal sealed class AAF
	{
		protected internal static AAF dht;
	}
}
namespace A
{
	internal sealed class AAG
	{
		internal static AAG dhu;
	}
}
namespace A
{
	internal sealed class AAH
	{
		protected internal static AAH dhv;
	}
}
namespace A
{
	[ComVisible(false)]
	public delegate void ABC([In][MarshalAs(UnmanagedType.Interface)] SWB Sel, [In] ref bool Cancel);
}
namespace A
{
	/// <summary>
	/// A and B share the value 1, so converting 1 back to a name may give either one.
	/// </summary>
	public enum ABD
	{
		A = 1,
		B = 1,
		C = 0x2,
		D = 0x4,
		E = 0x8,
		/// <summary>
		/// 0xF equals 1 | 2 | 4 | 8, the four lowest values combined.
		/// </summary>
		F = 0xF,
		G = 0x10,
		H = 0x20,
		I = 0x40,
		/// <summary>
		/// 0x7F equals 1 | 2 | 4 | 8 | 0x10 | 0x20 | 0x40, every single-bit value above combined;
		/// without a Flags attribute, ToString does not split combined values into names.
		/// </summary>
		J = 0x7F,
	}
}
namespace A
{
	internal sealed class ABE
	{
		protected internal static ABE dhw;
	}
}
namespace A
{
	internal sealed class ABF
	{
		protected internal static ABF dhx;
	}
}
namespace A
{
	internal sealed class ABG
	{
		protected internal static ABG dhy;
	}
}
namespace A
{
	internal sealed class ABH
	{
		protected internal static ABH dhz;
	}
}
namespace A
{
	[ComVisible(false)]
	public delegate void ACC([In][MarshalAs(UnmanagedType.Interface)] SWB Sel, [In][Out] ref bool Cancel);
}
namespace A
{
	/// <summary>
	/// With no explicit values, the members take 0 through 4 in declared order.
	/// </summary>
	public enum ACD
	{
		A,
		B,
		C,
		D,
		E,
	}
}
namespace A
{
	internal sealed class ACE
	{
		protected internal static ACE dia;
	}
}
namespace A
{
	internal sealed class ACF
	{
		internal static ACF dib;
	}
}
namespace A
{
	internal sealed class ACG
	{
		protected internal static ACG dic;
	}
}
namespace A
{
	internal sealed class ACH
	{
		internal static ACH did;
	}
}
namespace A
{
	[ComVisible(false)]
	public delegate void ADC();
}
namespace A
{
	/// <summary>
	/// Collection interface that also implements IEnumerable, so foreach works on it through
	/// GetEnumerator.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("000CDB09-0000-0000-C000-000000000046")]
	public interface ADD : IEnumerable, HUC
	{
		[DispId(1610809347)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ZCD Add([In][Optional][DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string XML, [In][Optional][MarshalAs(UnmanagedType.Struct)] object SchemaCollection);

		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ZCD SelectByID([In][MarshalAs(UnmanagedType.BStr)] string Id);

		[DispId(1610809349)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IDD SelectByNamespace([In][MarshalAs(UnmanagedType.BStr)] string NamespaceURI);

		/// <summary>
		/// Dispatch id -4 is the standard COM id for the enumerator member; new hides the inherited
		/// IEnumerable.GetEnumerator so calls bind to this COM slot.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
		new IEnumerator GetEnumerator();
	}
}
namespace A
{
	internal sealed class ADE
	{
		internal static ADE die;
	}
}
namespace A
{
	internal sealed class ADF
	{
		protected internal static ADF dif;
	}
}
namespace A
{
	internal sealed class ADG
	{
		protected internal static ADG dig;
	}
}
namespace A
{
	internal sealed class ADH
	{
		protected internal static ADH dih;
	}
}
namespace A
{
	/// <summary>
	/// Dispatch interface whose members are called with notifications; ids run 1 to 14 with no
	/// member at 5.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("000209FE-0001-0000-C000-000000000046")]
	public interface AEC
	{
		[DispId(1)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Startup();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Quit();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocumentChange();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocumentOpen([In][MarshalAs(UnmanagedType.Interface)] MDC Doc);

		/// <summary>
		/// The ref Cancel parameter lets a receiver pass a value back to whoever raised the call.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocumentBeforeClose([In][MarshalAs(UnmanagedType.Interface)] MDC Doc, [In] ref bool Cancel);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocumentBeforePrint([In][MarshalAs(UnmanagedType.Interface)] MDC Doc, [In] ref bool Cancel);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void DocumentBeforeSave([In][MarshalAs(UnmanagedType.Interface)] MDC Doc, [In] ref bool SaveAsUI, [In] ref bool Cancel);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void NewDocument([In][MarshalAs(UnmanagedType.Interface)] MDC Doc);

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WindowActivate([In][MarshalAs(UnmanagedType.Interface)] MDC Doc, [In][MarshalAs(UnmanagedType.Interface)] HTB Wn);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WindowDeactivate([In][MarshalAs(UnmanagedType.Interface)] MDC Doc, [In][MarshalAs(UnmanagedType.Interface)] HTB Wn);

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WindowSelectionChange([In][MarshalAs(UnmanagedType.Interface)] SWB Sel);

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WindowBeforeRightClick([In][MarshalAs(UnmanagedType.Interface)] SWB Sel, [In] ref bool Cancel);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void WindowBeforeDoubleClick([In][MarshalAs(UnmanagedType.Interface)] SWB Sel, [In] ref bool Cancel);
	}
}
namespace A
{
	/// <summary>
	/// Values are fixed explicitly, so the gap between -2 and 0 is intended by the declaration.
	/// </summary>
	public enum AED
	{
		A = -2,
		B = 0,
		C = 1,
		D = 2,
	}
}
namespace A
{
	internal sealed class AEE
	{
		protected internal static AEE dii;
	}
}
namespace A
{
	internal sealed class AEF
	{
		internal static AEF dij;
	}
}
namespace A
{
	internal sealed class AEG
	{
		protected internal static AEG dik;
	}
}
namespace A
{
	internal sealed class AEH
	{
		protected internal static AEH dil;
	}
}
namespace A
{
	public enum AFC
	{
		/// <summary>
		/// -16777216 is 0xFF000000 read as an unsigned 32-bit value; every other member fits in the
		/// low 24 bits.
		/// </summary>
		A = -16777216,
		B = 0,
		C = 0xFF0000,
		D = 0xFFFF00,
		E = 0xFF00,
		F = 0xFF00FF,
		G = 0xFF,
		H = 0xFFFF,
		I = 0xFFFFFF,
		J = 0x800000,
		K = 0x808000,
		L = 0x8000,
		M = 0x800080,
		N = 0x80,
		O = 0x8080,
		P = 0x3399,
		Q = 0x3333,
		R = 0x3300,
		S = 0x663300,
		T = 0x993333,
		U = 0x66FF,
		V = 0x996666,
		W = 0x99FF,
		X = 0xCC99,
		Y = 0x669933,
		Z = 0xCCCC33,
		AB = 0xFF6633,
		BB = 0xCCFF,
		CB = 0xFFCC00,
		DB = 0x663399,
		EB = 0xCC99FF,
		FB = 0x99CCFF,
		GB = 0x99FFFF,
		HB = 0xCCFFCC,
		IB = 0xFFFFCC,
		JB = 0xFFCC99,
		KB = 0xFF99CC,
		LB = 0xF3F3F3,
		MB = 0xE6E6E6,
		NB = 0xE0E0E0,
		OB = 0xD9D9D9,
		PB = 0xCCCCCC,
		QB = 0xC0C0C0,
		RB = 0xB3B3B3,
		SB = 0xA6A6A6,
		TB = 0xA0A0A0,
		UB = 0x999999,
		VB = 0x8C8C8C,
		WB = 0x808080,
		XB = 0x737373,
		YB = 0x666666,
		ZB = 0x606060,
		AC = 0x595959,
		BC = 0x4C4C4C,
		CC = 0x404040,
		DC = 0x333333,
		EC = 0x262626,
		FC = 0x202020,
		GC = 0x191919,
		HC = 0x0C0C0C,
	}
}
namespace A
{
	/// <summary>
	/// PreserveSig keeps failure HRESULTs from being turned into exceptions, so a failing call on
	/// these void members returns without throwing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("8A64A872-FC6B-4D4A-926E-3A3689562C1C")]
	[ComImport]
	public interface AFD
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[PreserveSig]
		void VisibleStateChange([In][MarshalAs(UnmanagedType.Interface)] GFD CustomTaskPaneInst);

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[PreserveSig]
		void DockPositionStateChange([In][MarshalAs(UnmanagedType.Interface)] GFD CustomTaskPaneInst);
	}
}
namespace A
{
	internal sealed class AFE
	{
		internal static AFE dim;
	}
}
namespace A
{
	internal sealed class AFF
	{
		protected internal static AFF din;
	}
}
namespace A
{
	internal sealed class AFG
	{
		internal static AFG dio;
	}
}
namespace A
{
	internal sealed class AFH
	{
		internal static AFH dip;
	}
}
namespace A
{
	/// <summary>
	/// Read-only dispatch interface; each getter carries the same dispatch id as its property.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("000209DD-0000-0000-C000-000000000046")]
	[ComImport]
	public interface AGC
	{
		[DispId(100)]
		RCC Application
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(101)]
		int Creator
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(101)]
			get;
		}

		[DispId(102)]
		object Parent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(102)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(105)]
		XFC CurrentEmailAuthor
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(105)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
namespace A
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[Guid("7CC8C2D6-8F8A-490B-B6F8-3C410554F9E4")]
	public enum AGD
	{
		/// <summary>
		/// Large negative values sit beside small positive ones, so code must not assume the
		/// members are ordered or contiguous.
		/// </summary>
		A = -4105,
		B = 0x8,
		C = -4115,
		D = 0x2,
		E = -4118,
		F = -4142,
		G = -4147,
		H = 0x9,
		I = 0x1,
		J = 0x5,
		K = 0x3,
		L = -4168,
	}
}
namespace A
{
	internal sealed class AGE
	{
		protected internal static AGE diq;
	}
}
namespace A
{
	internal sealed class AGF
	{
		protected internal static AGF dir;
	}
}
namespace A
{
	internal sealed class AGG
	{
		internal static AGG dis;
	}
}
namespace A
{
	internal sealed class AGH
	{
		protected internal static AGH dit;
	}
}
namespace A
{
	/// <summary>
	/// Unlike AGC, the last four properties have setters marked In, so values are only sent to the
	/// COM object through them.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[Guid("BEA85A24-D7DA-4F3D-B58C-ED90FB01D615")]
	[ComImport]
	public interface AHC
	{
		[DispId(1000)]
		RCC Application
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1000)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1001)]
		int Creator
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1001)]
			get;
		}

		[DispId(1002)]
		object Parent
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1002)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(100)]
		LOB Location
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(100)]
			[param: In]
			set;
		}

		[DispId(101)]
		JNB NumberStyle
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(101)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(101)]
			[param: In]
			set;
		}

		[DispId(102)]
		int StartingNumber
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(102)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(102)]
			[param: In]
			set;
		}

		[DispId(103)]
		KOB NumberingRule
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(103)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(103)]
			[param: In]
			set;
		}
	}
}
namespace A
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[Guid("05B0478C-9CD6-4F60-B113-A55E6A6CB1DC")]
	public enum AHD
	{
		/// <summary>
		/// Only two members, both negative; an int outside these casts to AHD without error.
		/// </summary>
		A = -4105,
		B = -4114,
	}
}
namespace A
{
	internal sealed class AHE
	{
		internal static AHE diu;
	}
}
namespace A
{
	internal sealed class AHF
	{
		protected internal static AHF div;
	}
}
namespace A
{
	internal sealed class AHG
	{
		internal static AHG diw;
	}
}
namespace A
{
	internal sealed class AHH
	{
		protected internal static AHH dix;
	}
}
