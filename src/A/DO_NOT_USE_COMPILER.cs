/*
 * Declares COM interop contracts for an automation object model. Its interfaces and its class have
 * no managed bodies, so the runtime forwards every call to a COM object by dispatch ID. The
 * enumerations supply the numeric values passed across that boundary. The collection types expose
 * Count, a default Item or indexer, and Add. They return other interfaces from the same model, so
 * callers can walk from a collection to its elements and back up through Application and Parent.
 * One interface declares a six-method notification sink. The remaining sealed classes each hold
 * one static field of their own type.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Reflection;

namespace A
{
	/// <summary>
	/// TypeLibType 0x10C0 combines the dispatchable, non-extensible and dual type flags. Without an
	/// InterfaceType attribute a ComImport interface is treated as dual, so callers can bind either
	/// through the vtable or by DispId.
	/// </summary>
	[ComImport]
	[Guid("EFC71F9C-7F42-4CD4-A7A7-970D7A48CD27")]
	[TypeLibType((short)0x10C0)]
	public interface LKC : IEnumerable
	{
		/// <summary>
		/// Application and Parent let a caller climb from this collection to the root object and to
		/// its container. Parent is marshaled as IDispatch, so its concrete type is known only at
		/// run time.
		/// </summary>
		[DispId(100)]
		RCC Application { [DispId(100)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(101)]
		int Creator { [DispId(101)][MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(102)]
		object Parent { [DispId(102)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(103)]
		int Count { [DispId(103)][MethodImpl(MethodImplOptions.InternalCall)] get; }
		/// <summary>
		/// DispId 0 marks the default member, so a late-bound caller that indexes the object
		/// without naming a member reaches this getter with an int Index.
		/// </summary>
		[DispId(0)]
		NKC this[[In] int Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		/// <summary>
		/// BeforeCol is marshaled as a VARIANT and marked Optional. Late-bound callers may omit it,
		/// but C# callers still pass a ref to a boxed value.
		/// </summary>
		[DispId(200)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		NKC Add([In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object BeforeCol);
		/// <summary>
		/// DispId -4 is the standard member COM uses to hand out an enumerator, and TypeLibFunc
		/// 0x400 marks it non-browsable. The new modifier hides IEnumerable.GetEnumerator, so
		/// foreach over this interface binds here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(-4)]
		[TypeLibFunc((short)0x400)]
		new IEnumerator GetEnumerator();
	}

	public enum LKD
	{
		A,
		B,
		C
	}

	internal sealed class LKE
	{
		protected internal static LKE fgs;
	}

	internal sealed class LKF
	{
		protected internal static LKF fgt;
	}

	internal sealed class LKG
	{
		protected internal static LKG fgu;
	}

	internal sealed class LKH
	{
		protected internal static LKH fgv;
	}

	public enum LLB
	{
		A,
		B,
		C,
		D,
		E
	}

	/// <summary>
	/// DefaultMember("Item") and DispId 0 on Item make Item the indexer seen by late-bound and
	/// VB-style callers.
	/// </summary>
	[ComImport]
	[Guid("39709229-56A0-4E29-9112-B31DD067EBFD")]
	[DefaultMember("Item")]
	[TypeLibType((short)0x10C0)]
	public interface LLC
	{
		[DispId(1000)]
		RCC Application { [DispId(1000)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(1001)]
		int Creator { [DispId(1001)][MethodImpl(MethodImplOptions.InternalCall)] get; }
		[DispId(1002)]
		object Parent { [DispId(1002)][MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
		[DispId(1)]
		int Count { [DispId(1)][MethodImpl(MethodImplOptions.InternalCall)] get; }
		/// <summary>
		/// Index is passed by ref as a VARIANT, so the lookup key's type is whatever the COM side
		/// accepts rather than being fixed to int.
		/// </summary>
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		KLC Item([In] [MarshalAs(UnmanagedType.Struct)] ref object Index);
		/// <summary>
		/// Name, Type, Category and Range are required. Description may be omitted, and
		/// InsertOptions falls back to ENC.A when the caller leaves it out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(101)]
		[return: MarshalAs(UnmanagedType.Interface)]
		KLC Add([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] OMC Type, [In] [MarshalAs(UnmanagedType.BStr)] string Category, [In] [MarshalAs(UnmanagedType.Interface)] LTB Range, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object Description, [In] ENC InsertOptions = ENC.A);
	}

	internal sealed class LLE
	{
		internal static LLE fgw;
	}

	internal sealed class LLF
	{
		internal static LLF fgx;
	}

	internal sealed class LLG
	{
		protected internal static LLG fgy;
	}

	internal sealed class LLH
	{
		internal static LLH fgz;
	}

	/// <summary>
	/// Numbering starts at 1, so default(LMB), which is 0, matches no member. P ends at 16.
	/// </summary>
	public enum LMB
	{
		A = 1,
		B,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M,
		N,
		O,
		P
	}

	public enum LMC
	{
		A,
		B,
		C
	}

	internal sealed class LME
	{
		protected internal static LME fha;
	}

	internal sealed class LMF
	{
		internal static LMF fhb;
	}

	internal sealed class LMG
	{
		internal static LMG fhc;
	}

	internal sealed class LMH
	{
		protected internal static LMH fhd;
	}

	/// <summary>
	/// Values are explicit and out of declaration order. A to E are 0 to 4, then F is 14 while G is
	/// 10. Code that relies on declaration order or assumes contiguous numbers will misread these
	/// values; only the number crosses to COM.
	/// </summary>
	public enum LNB
	{
		A,
		B,
		C,
		D,
		E,
		F = 14,
		G = 10,
		H = 11,
		I = 16,
		J = 18,
		K = 24,
		L = 25,
		M = 30,
		N = 31,
		O = 41,
		P = 42,
		Q = 34,
		R = 35,
		S = 38,
		T = 39,
		U = 45,
		V = 46,
		W = 47,
		X = 48,
		Y = 49,
		Z = 50,
		AB = 51,
		BB = 52,
		CB = 53,
		DB = 54,
		EB = 55,
		FB = 56
	}

	internal sealed class LNE
	{
		internal static LNE fhe;
	}

	internal sealed class LNF
	{
		protected internal static LNF fhf;
	}

	internal sealed class LNG
	{
		protected internal static LNG fhg;
	}

	internal sealed class LNH
	{
		internal static LNH fhh;
	}

	public enum LOB
	{
		A,
		B
	}

	/// <summary>
	/// InterfaceType 2 makes this a pure dispatch interface, so every method is invoked through
	/// IDispatch by its DispId. PreserveSig keeps each signature as declared instead of rewriting
	/// it around an HRESULT.
	/// </summary>
	[InterfaceType((short)2)]
	[ComImport]
	[Guid("0002E116-0000-0000-C000-000000000046")]
	[TypeLibType((short)0x1000)]
	public interface LOC
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void ItemAdded([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(2)]
		void ItemRemoved([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent);
		/// <summary>
		/// Receives the renamed component together with its previous name as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(3)]
		void ItemRenamed([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent, [In] [MarshalAs(UnmanagedType.BStr)] string OldName);
		[DispId(4)]
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ItemSelected([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(5)]
		void ItemActivated([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent);
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(6)]
		void ItemReloaded([In] [MarshalAs(UnmanagedType.Interface)] CQC VBComponent);
	}

	internal sealed class LOD
	{
		protected internal static LOD fhi;
	}

	internal sealed class LOE
	{
		protected internal static LOE fhj;
	}

	internal sealed class LOF
	{
		internal static LOF fhk;
	}

	internal sealed class LOG
	{
		protected internal static LOG fhl;
	}

	internal sealed class LOH
	{
		protected internal static LOH fhm;
	}

	public enum LPB
	{
		A,
		B
	}

	/// <summary>
	/// A creatable COM class (TypeLibType 2) with no generated class interface (ClassInterface 0).
	/// Each extern virtual member is routed to the underlying COM object, which also implements KPC
	/// and MPC.
	/// </summary>
	[ComImport]
	[DefaultMember("Item")]
	[ClassInterface((short)0)]
	[TypeLibType((short)2)]
	[Guid("0002E101-0000-0000-C000-000000000046")]
	public class LPC : KPC, MPC
	{
		/// <summary>
		/// Unlike the LLC indexer, the index here is passed by value as a VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IPC Item([In] [MarshalAs(UnmanagedType.Struct)] object index);
		/// <summary>
		/// TypeLibFunc 1 marks the enumerator as restricted, hiding it from scripting clients while
		/// still letting COM enumerate the collection.
		/// </summary>
		[DispId(-4)]
		[TypeLibFunc((short)1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern IEnumerator GetEnumerator();
		[DispId(137)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IPC Add([In] CPC Type);
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(138)]
		public virtual extern void Remove([In] [MarshalAs(UnmanagedType.Interface)] IPC lpc);
		/// <summary>
		/// bstrPath is passed as a BSTR, and the opened item comes back as IPC, the same type that
		/// Add returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(139)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern IPC Open([In] [MarshalAs(UnmanagedType.BStr)] string bstrPath);
	}

	internal sealed class LPD
	{
		internal static LPD fhn;
		protected internal static LPD fho;
	}

	internal sealed class LPE
	{
		internal static LPE fhp;
	}

	internal sealed class LPF
	{
		protected internal static LPF fhq;
	}

	internal sealed class LPG
	{
		protected internal static LPG fhr;
	}

	internal sealed class LPH
	{
		protected internal static LPH fhs;
	}

	public enum LQB
	{
		A,
		B,
		C
	}

	public enum LQC
	{
		A,
		B,
		C,
		D
	}

	internal sealed class LQD
	{
		protected internal static LQD fht;
	}

	internal sealed class LQE
	{
		protected internal static LQE fhu;
	}

	internal sealed class LQF
	{
		protected internal static LQF fhv;
	}

	internal sealed class LQG
	{
		protected internal static LQG fhw;
	}

	internal sealed class LQH
	{
		protected internal static LQH fhx;
	}

	public enum LRB
	{
		A,
		B,
		C
	}

	/// <summary>
	/// A is -2, then B starts at 1 and counting continues, so C is 2 and M is 12. Nothing is
	/// defined for 0 or -1.
	/// </summary>
	public enum LRC
	{
		A = -2,
		B = 1,
		C,
		D,
		E,
		F,
		G,
		H,
		I,
		J,
		K,
		L,
		M
	}

	internal sealed class LRD
	{
		protected internal static LRD fhy;
	}

	internal sealed class LRE
	{
		protected internal static LRE fhz;
	}

	internal sealed class LRF
	{
		protected internal static LRF fia;
	}

	internal sealed class LRG
	{
		protected internal static LRG fib;
	}

	internal sealed class LRH
	{
		protected internal static LRH fic;
	}

	/// <summary>
	/// C takes 3 by following B = 2, while D is set back to 1. Sorting members by value gives A, D,
	/// B, C, E, F rather than declaration order.
	/// </summary>
	public enum LSB
	{
		A,
		B = 2,
		C,
		D = 1,
		E = 4,
		F = 5
	}

	/// <summary>
	/// A is -2, then B to F run from 1 to 5, leaving 0 and -1 without a member.
	/// </summary>
	public enum LSC
	{
		A = -2,
		B = 1,
		C,
		D,
		E,
		F
	}

	internal sealed class LSD
	{
		internal static LSD fid;
	}

	internal sealed class LSE
	{
		internal static LSE fie;
	}

	internal sealed class LSG
	{
		internal static LSG fig;
	}

	internal sealed class LSH
	{
		protected internal static LSH fih;
	}
}
