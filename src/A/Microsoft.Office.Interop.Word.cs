/*
 * Declares managed views of COM interfaces so that .NET code can call into objects that live in a
 * COM server. AZB, BAD and BBD are ComImport dual interfaces, and every one of their accessors and
 * methods is marked InternalCall. The runtime's COM wrapper carries out each call, either through
 * the interface vtable or, by DispId, through IDispatch. Around them sit three delegate types for
 * callbacks, two enums whose values cross the boundary as plain integers, and a run of sealed
 * classes that each hold only a static field of their own type.
 */
namespace A {
	using System;
	using System.Runtime.InteropServices;
	using System.Reflection;
	
	
	/// <summary>
	/// Because this is a ComImport dual interface, the order in which members are declared sets
	/// their vtable slots after the IDispatch methods. Reordering, inserting or removing a member
	/// makes calls land in the wrong slot.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4288)))]
	[System.Runtime.InteropServices.GuidAttribute("000209B4-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComImport()]
	public interface AZB {
		
		/// <summary>
		/// The returned pointer is wrapped as an RCC because it is marshaled as an interface
		/// pointer. A null pointer from the COM side comes back as null.
		/// </summary>
		RCC Application {
			[System.Runtime.InteropServices.DispIdAttribute(1000)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		int Creator {
			[System.Runtime.InteropServices.DispIdAttribute(1001)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// Marshaled as IDispatch, so callers receive a plain object and must cast it or use late
		/// binding to reach its members.
		/// </summary>
		object Parent {
			[System.Runtime.InteropServices.DispIdAttribute(1002)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// BStr marshaling copies the COM string into a managed string, and a null BSTR arrives as
		/// null.
		/// </summary>
		string SavedBy {
			[System.Runtime.InteropServices.DispIdAttribute(1003)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		string Comment {
			[System.Runtime.InteropServices.DispIdAttribute(1004)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// System.DateTime is marshaled by default as a COM DATE, so the value carries only the
		/// precision of that format.
		/// </summary>
		System.DateTime Date {
			[System.Runtime.InteropServices.DispIdAttribute(1005)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// Late-bound callers find this property by DispId 2, not by its name, so this id must
		/// match the COM definition even though it sits apart from the 1000-series ids above.
		/// </summary>
		int Index {
			[System.Runtime.InteropServices.DispIdAttribute(2)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// The TypeLibFunc flags value is metadata only and does not change how this call is
		/// dispatched through its vtable slot.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(101)]
		[System.Runtime.InteropServices.TypeLibFuncAttribute(((System.Int16)(64)))]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void OpenOld();
		
		/// <summary>
		/// PreserveSig is not set, so a failing HRESULT from the COM side is thrown as an exception
		/// instead of being returned.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(102)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void Delete();
		
		/// <summary>
		/// On the COM side the result travels as an out interface pointer, and the runtime turns it
		/// into this return value.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(103)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
		MDC Open();
	}
	
	/// <summary>
	/// Values run from 1 to 4, so default(AZC) is 0, which no member names. Casting an integer from
	/// outside 1..4 still succeeds and yields an unnamed value.
	/// </summary>
	public enum AZC {
		
		A = 1,
		
		B = 2,
		
		C = 3,
		
		D = 4,
	}
	
	/// <summary>
	/// The static field is null until some code assigns it. Because the class is sealed, protected
	/// internal gives it no more reach than internal would.
	/// </summary>
	internal sealed class AZD {
		protected internal static AZD Instance;
	}
	
	internal sealed class AZE {
		internal static AZE Instance;
	}
	
	/// <summary>
	/// Like AZD, this class has no constructor or members beyond a static field of its own type.
	/// </summary>
	internal sealed class AZF {
		internal static AZF Instance;
	}
	
	internal sealed class AZG {
		protected internal static AZG Instance;
	}

	/// <summary>
	/// ComVisible(false) keeps this parameterless callback type out of what is exposed to COM.
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public delegate void BAC();

	/// <summary>
	/// A second dual interface, with the same slot-order rule as AZB but a different TypeLibType
	/// flags value.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4304)))]
	[System.Runtime.InteropServices.GuidAttribute("000C0373-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComImport()]
	public interface BAD {
		
		/// <summary>
		/// Returned as IDispatch, so the shape's members are reachable only by casting or late
		/// binding.
		/// </summary>
		object Shape {
			[System.Runtime.InteropServices.DispIdAttribute(1)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// The getter and setter share DispId 2. IDispatch tells a read from a write by the invoke
		/// kind, so both ids must stay equal.
		/// </summary>
		string Name {
			[System.Runtime.InteropServices.DispIdAttribute(2)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			// The In attribute means the string is marshaled to COM only. Nothing the COM side
			// does to the BSTR is copied back.
			[System.Runtime.InteropServices.DispIdAttribute(2)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
		
		string URL {
			[System.Runtime.InteropServices.DispIdAttribute(3)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(3)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
		
		string HTML {
			[System.Runtime.InteropServices.DispIdAttribute(4)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(4)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
		
		string PreviewGraphic {
			[System.Runtime.InteropServices.DispIdAttribute(5)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(5)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
		
		string PreviewHTML {
			[System.Runtime.InteropServices.DispIdAttribute(6)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(6)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
		
		/// <summary>
		/// Plain int with no MarshalAs attribute, so it crosses as a 32-bit integer in both
		/// directions.
		/// </summary>
		int Width {
			[System.Runtime.InteropServices.DispIdAttribute(7)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(7)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			set;
		}
		
		int Height {
			[System.Runtime.InteropServices.DispIdAttribute(8)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(8)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			set;
		}
		
		/// <summary>
		/// Tag follows the same get/put pattern as Name. A null string is passed as a null BSTR.
		/// </summary>
		string Tag {
			[System.Runtime.InteropServices.DispIdAttribute(9)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(9)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			set;
		}
	}

	/// <summary>
	/// Holds only a static field of its own type, null until assigned elsewhere.
	/// </summary>
	internal sealed class BAE {
		protected internal static BAE Instance;
	}
	
	internal sealed class BAF {
		protected internal static BAF Instance;
	}
	
	internal sealed class BAG {
		internal static BAG Instance;
	}
	
	internal sealed class BAH {
		protected internal static BAH Instance;
	}

	/// <summary>
	/// Cancel is passed by reference, so a handler that sets it to true changes the caller's
	/// variable once the handler returns. Sel arrives as an SWB interface pointer.
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public delegate void BBC([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] SWB Sel, [System.Runtime.InteropServices.In()] ref System.Boolean Cancel);

	/// <summary>
	/// DispId 0 on UserId, together with DefaultMember("UserId"), makes it the default member.
	/// Late-bound COM callers reading the object's value get UserId, and reflection calls that name
	/// no member reach it too.
	/// </summary>
	[System.Runtime.InteropServices.TypeLibTypeAttribute(((System.Int16)(4288)))]
	[System.Runtime.InteropServices.GuidAttribute("000C0375-0000-0000-C000-000000000046")]
	[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
	[System.Runtime.InteropServices.ComImport()]
	[System.Reflection.DefaultMemberAttribute("UserId")]
	public interface BBD : HUC {
		
		object Application {
			// Late-bound access relies on these large DispIds exactly as written. Changing them
			// breaks IDispatch calls while vtable calls keep working.
			[System.Runtime.InteropServices.DispIdAttribute(1610743808)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		int Creator {
			[System.Runtime.InteropServices.DispIdAttribute(1610743809)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// The property and its getter both carry DispId 0 and must stay in step with each other.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(0)]
		string UserId {
			[System.Runtime.InteropServices.DispIdAttribute(0)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// Permission is exposed as a raw int with no enum, so any value the COM side accepts
		/// passes through unchecked here.
		/// </summary>
		int Permission {
			[System.Runtime.InteropServices.DispIdAttribute(1)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(1)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.In()]
			set;
		}
		
		/// <summary>
		/// An object marshaled as UnmanagedType.Struct travels as a VARIANT. Assigning a DateTime
		/// sends a date, null sends VT_EMPTY, and an empty VARIANT reads back as null.
		/// </summary>
		object ExpirationDate {
			[System.Runtime.InteropServices.DispIdAttribute(2)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
			[System.Runtime.InteropServices.DispIdAttribute(2)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			[param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
			[param: System.Runtime.InteropServices.In()]
			set;
		}
		
		object Parent {
			[System.Runtime.InteropServices.DispIdAttribute(3)]
			[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
			get;
		}
		
		/// <summary>
		/// Remove is the last declared member, so its slot is last in the vtable.
		/// </summary>
		[System.Runtime.InteropServices.DispIdAttribute(4)]
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		void Remove();
	}
	
	/// <summary>
	/// Same single-field shape as the other sealed classes; it is internal, so it is not visible
	/// outside this assembly.
	/// </summary>
	internal sealed class BBE {
		internal static BBE Instance;
	}
	
	internal sealed class BBF {
		protected internal static BBF Instance;
	}
	
	internal sealed class BBG {
		protected internal static BBG Instance;
	}
	
	internal sealed class BBH {
		protected internal static BBH Instance;
	}

	/// <summary>
	/// Callback that receives a document as an MDC interface pointer; like the other delegates, it
	/// is kept out of COM's view.
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public delegate void BCC([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MDC Doc);

	/// <summary>
	/// Unlike AZC, values start at 0, so default(BCD) equals BCD.A and an uninitialised field reads
	/// as the first member.
	/// </summary>
	public enum BCD {
		
		A = 0,
		
		B = 1,
		
		C = 2,
		
		D = 3,
	}
	
	internal sealed class BCE {
		internal static BCE Instance;
	}
	
	internal sealed class BCF {
		protected internal static BCF Instance;
	}
	
	internal sealed class BCG {
		protected internal static BCG Instance;
	}
	
	internal sealed class BCH {
		protected internal static BCH Instance;
	}
	
	/// <summary>
	/// The following classes repeat the same layout: sealed, with no constructor, so the compiler
	/// supplies a default one, and a single static field of their own type.
	/// </summary>
	internal sealed class BDF {
		protected internal static BDF Instance;
	}
	
	internal sealed class BDG {
		protected internal static BDG Instance;
	}
	
	internal sealed class BDH {
		protected internal static BDH Instance;
	}
	
	internal sealed class BEF {
		protected internal static BEF Instance;
	}
	
	internal sealed class BEG {
		protected internal static BEG Instance;
	}
	
	internal sealed class BEH {
		protected internal static BEH Instance;
	}
	
	/// <summary>
	/// Here the field is declared internal instead of protected internal, which gives the same
	/// reach because the class is sealed.
	/// </summary>
	internal sealed class BFF {
		internal static BFF Instance;
	}
	
	internal sealed class BFG {
		internal static BFG Instance;
	}
	
	internal sealed class BFH {
		protected internal static BFH Instance;
	}
	
	internal sealed class BGF {
		protected internal static BGF Instance;
	}
	
	internal sealed class BGG {
		internal static BGG Instance;
	}
	
	/// <summary>
	/// The last of the sealed classes; like the rest, its static field stays null unless assigned
	/// elsewhere.
	/// </summary>
	internal sealed class BGH {
		protected internal static BGH Instance;
	}
}
