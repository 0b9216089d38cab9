/*
 * Declares the managed side of several COM interop contracts: imported interfaces whose calls the
 * runtime forwards to COM objects, together with delegate signatures, integer-backed enums and
 * sealed classes that each hold one static field of their own type. No member has a body. Each
 * interface member is an InternalCall stub, so its behavior comes from whatever COM object stands
 * behind the interface at run time. The interfaces refer to one another and to other types
 * (indexers return JAD and JGC, and Move takes an IZC), so callers reach related objects through
 * these properties. GUIDs, DispIds and member order are what tie each declaration to its COM
 * counterpart.
 */
namespace A
{
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;


  /// <summary>
  /// With no InterfaceType attribute, the interface is treated as dual. The order of the members
  /// here therefore sets the vtable slot each call uses, so inserting, removing or reordering
  /// members would send calls to the wrong slot.
  /// </summary>
  [ComImport]
  [TypeLibType((short) 4288)]
  [Guid("000C1530-0000-0000-C000-000000000046")]
  public interface JZC
  {
    /// <summary>
    /// Each accessor repeats the property's DispId, and getter and setter must keep the same id;
    /// BStr marshaling converts between .NET strings and COM BSTRs both ways.
    /// </summary>
    [DispId(1)]
    string ConnectString
    {
      [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set;
    }

    [DispId(2)]
    string Table
    {
      [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set;
    }

    [DispId(3)]
    string DataSource
    {
      [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set;
    }

    /// <summary>
    /// Columns and Filters come back as IDispatch, so the caller gets an untyped object it must
    /// cast or late-bind. Neither property has a setter.
    /// </summary>
    [DispId(4)]
    object Columns
    {
      [DispId(4)] [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(5)]
    int RowCount
    {
      [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(6)]
    object Filters
    {
      [DispId(6)] [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    /// <summary>
    /// RowNbr defaults to 1, so Move(x) and Move(x, 1) reach the COM method with the same
    /// arguments.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743817)]
    int Move([In] IZC MsoMoveRow, [Optional, DefaultParameterValue(1), In] int RowNbr)
      ;

    /// <summary>
    /// All five arguments are optional. A bare Open() passes three empty strings, 0 for
    /// fOpenExclusive and 1 for fNeverPrompt, so leaving them out is not the same as passing all
    /// zeros.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743818)]
    void Open([Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string bstrSrc, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string bstrConnect, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string bstrTable, [Optional, DefaultParameterValue(0), In] int fOpenExclusive, [Optional, DefaultParameterValue(1), In] int fNeverPrompt);

    /// <summary>
    /// Only SortField1 is required. SetSortOrder("X") sends X ascending plus two empty field names,
    /// each also flagged ascending.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743819)]
    void SetSortOrder([In, MarshalAs(UnmanagedType.BStr)] string SortField1, [Optional, DefaultParameterValue(true), In] bool SortAscending1, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string SortField2, [Optional, DefaultParameterValue(true), In] bool SortAscending2, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string SortField3, [Optional, DefaultParameterValue(true), In] bool SortAscending3);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743820)]
    void ApplyFilter();
  }

  internal sealed class JZD
  {
    /// <summary>
    /// A reference-type static field, so it reads as null until something assigns it.
    /// </summary>
    protected internal static JZD fap;
  }

  internal sealed class JZE
  {
    internal static JZE faq;
  }

  internal sealed class JZF
  {
    internal static JZF far;
  }

  internal sealed class JZG
  {
    /// <summary>
    /// On a sealed class the protected part of protected internal can never apply, since no class
    /// can derive from it; the field is reachable exactly as an internal one would be.
    /// </summary>
    protected internal static JZG fas;
  }

  /// <summary>
  /// ComVisible(false) keeps the delegate out of what COM clients see. Both parameters are
  /// marshaled as COM interface pointers.
  /// </summary>
  [ComVisible(false)]
  public delegate void KAC([In, MarshalAs(UnmanagedType.Interface)] MDC Doc, [In, MarshalAs(UnmanagedType.Interface)] HTB Wn);

  /// <summary>
  /// Offers two ways to walk the items: foreach through GetEnumerator, or the int indexer bounded
  /// by Count.
  /// </summary>
  [ComImport]
  [Guid("000C037C-0000-0000-C000-000000000046")]
  [TypeLibType((short) 4288)]
  public interface KAD : System.Collections.IEnumerable, HUC
  {
    [DispId(1610743808)]
    object Application
    {
      [DispId(1610743808)]
      [return: MarshalAs(UnmanagedType.IDispatch)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(1610743809)]
    int Creator
    {
      [DispId(1610743809)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    /// <summary>
    /// DispId -4 is the standard COM id for a new enumerator. The new modifier gives this interface
    /// its own GetEnumerator slot while still satisfying IEnumerable, so foreach over a KAD goes
    /// through the COM enumerator.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc((short) 1024)]
    [DispId(-4)]
    new System.Collections.IEnumerator GetEnumerator();

    /// <summary>
    /// DispId 0 makes this the default member, so late-bound callers reach it without naming it.
    /// Which Index values are valid is decided by the COM object.
    /// </summary>
    [DispId(0)]
    JAD this[[In] int Index]
    {
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(1)]
    int Count
    {
      [DispId(1)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    /// <summary>
    /// Only FileName is required. The other three are object parameters marshaled as VARIANTs with
    /// no DefaultParameterValue, so a caller may simply leave them out.
    /// </summary>
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    JAD Add([In, MarshalAs(UnmanagedType.BStr)] string FileName, [Optional, MarshalAs(UnmanagedType.Struct), In] object ParentFolder, [Optional, MarshalAs(UnmanagedType.Struct), In] object OverwriteIfFileAlreadyExists, [Optional, MarshalAs(UnmanagedType.Struct), In] object KeepInSync)
      ;

    [DispId(3)]
    object Parent
    {
      [DispId(3)]
      [return: MarshalAs(UnmanagedType.IDispatch)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [DispId(4)]
    bool ItemCountExceeded
    {
      [DispId(4)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }
  }

  internal sealed class KAE
  {
    internal static KAE fat;
  }

  internal sealed class KAF
  {
    protected internal static KAF fau;
  }

  internal sealed class KAG
  {
    internal static KAG fav;
  }

  internal sealed class KAH
  {
    protected internal static KAH faw;
  }

  [ComVisible(false)]
  public delegate void KBC([In, MarshalAs(UnmanagedType.Interface)] MDC Doc);

  public enum KBD
  {
    A = 0,
    B = 1,
    C = 2,
    D = 3,
    E = 4,
    F = 5,
  }

  internal sealed class KBE
  {
    protected internal static KBE fax;
  }

  internal sealed class KBF
  {
    internal static KBF fay;
  }

  internal sealed class KBG
  {
    protected internal static KBG faz;
  }

  internal sealed class KBH
  {
    protected internal static KBH fba;
  }

  /// <summary>
  /// FromState, ToState and Handled are passed by reference, so in a managed call a handler's
  /// writes land in the caller's variables.
  /// </summary>
  [ComVisible(false)]
  public delegate void KCC([In, MarshalAs(UnmanagedType.Interface)] MDC Doc, [In] ref int FromState, [In] ref int ToState, [In] ref bool Handled);

  [ComImport]
  [TypeLibType((short) 4288)]
  [Guid("000CDB02-0000-0000-C000-000000000046")]
  public interface KCD : System.Collections.IEnumerable, HUC
  {
    /// <summary>
    /// C# cannot declare a named property that takes an index, so this indexed getter appears as a
    /// method. SpecialName marks it as an accessor, and C# code calls it as get_NamespaceURI(i).
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809347)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [SpecialName]
    string get_NamespaceURI([In] int Index);

    /// <summary>
    /// Every argument has a default: three empty strings and false for InstallForAllUsers. A call
    /// to Add() with no arguments is therefore legal.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809348)]
    [return: MarshalAs(UnmanagedType.Interface)]
    JCD Add([Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string NamespaceURI, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string Alias, [Optional, DefaultParameterValue(""), In, MarshalAs(UnmanagedType.BStr)] string FileName, [Optional, DefaultParameterValue(false), In] bool InstallForAllUsers)
      ;

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809349)]
    void AddCollection([In, MarshalAs(UnmanagedType.Interface)] MCD SchemaCollection)
      ;

    [DispId(1610809350)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    bool Validate();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc((short) 1024)]
    [DispId(-4)]
    new System.Collections.IEnumerator GetEnumerator();
  }

  internal sealed class KCE
  {
    protected internal static KCE fbb;
  }

  internal sealed class KCF
  {
    internal static KCF fbc;
  }

  internal sealed class KCG
  {
    protected internal static KCG fbd;
  }

  internal sealed class KCH
  {
    internal static KCH fbe;
  }

  /// <summary>
  /// An implementer must supply the full IList, ICollection and IEnumerable surface plus O. C#
  /// callers still invoke O as an ordinary method despite SpecialName.
  /// </summary>
  internal interface KDB : System.Collections.ICollection, System.Collections.IEnumerable, System.Collections.IList
  {
    [SpecialName]
    object O();
  }

  /// <summary>
  /// Content is marked In and Out, so the string a handler assigns is marshaled back to the caller
  /// as a BSTR.
  /// </summary>
  [ComVisible(false)]
  public delegate void KDC([In, MarshalAs(UnmanagedType.Interface)] BLC ContentControl, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Content);

  /// <summary>
  /// Position and Transparency are the only settable members. Color is read-only and returns an
  /// interface.
  /// </summary>
  [ComImport]
  [TypeLibType((short) 4288)]
  [Guid("000C03BF-0000-0000-C000-000000000046")]
  public interface KDD : HUC
  {
    [DispId(1610743808)]
    object Application
    {
      [return: MarshalAs(UnmanagedType.IDispatch)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743808)]
      get;
    }

    [DispId(1610743809)]
    int Creator
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743809)]
      get;
    }

    [DispId(1)]
    TUC Color
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1)]
      get;
    }

    [DispId(2)]
    float Position
    {
      [DispId(2)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [DispId(2)]
      set;
    }

    [DispId(3)]
    float Transparency
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(3)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [param: In]
      [DispId(3)]
      set;
    }
  }

  internal sealed class KDE
  {
    internal static KDE fbf;
  }

  internal sealed class KDF
  {
    protected internal static KDF fbg;
  }

  internal sealed class KDG
  {
    protected internal static KDG fbh;
  }

  internal sealed class KDH
  {
    internal static KDH fbi;
  }

  public enum KEC
  {
    A = 0,
    B = 1,
    C = 2,
    D = 3,
  }

  /// <summary>
  /// A is -2 and the rest run from 1 to 14 with nothing at -1 or 0. default(KED), which is 0,
  /// therefore matches no named member, so don't assume a zeroed value is valid.
  /// </summary>
  public enum KED
  {
    A = -2,
    B = 1,
    C = 2,
    D = 3,
    E = 4,
    F = 5,
    G = 6,
    H = 7,
    I = 8,
    J = 9,
    K = 10,
    L = 11,
    M = 12,
    N = 13,
    O = 14,
  }

  internal sealed class KEE
  {
    internal static KEE fbj;
  }

  internal sealed class KEF
  {
    internal static KEF fbk;
  }

  internal sealed class KEG
  {
    internal static KEG fbl;
  }

  internal sealed class KEH
  {
    internal static KEH fbm;
  }

  public enum KFC
  {
    A = 0,
    B = 1,
    C = 2,
  }

  /// <summary>
  /// All three members are read-only and there are no methods, so this interface only lets callers
  /// inspect the object.
  /// </summary>
  [ComImport]
  [Guid("000C0395-0000-0000-C000-000000000046")]
  [TypeLibType((short) 4160)]
  public interface KFD
  {
    [DispId(1)]
    string Id
    {
      [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(2)]
    object Context
    {
      [DispId(2)] [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(3)]
    string Tag
    {
      [DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }
  }

  internal sealed class KFE
  {
    protected internal static KFE fbn;
  }

  internal sealed class KFF
  {
    internal static KFF fbo;
  }

  internal sealed class KFG
  {
    internal static KFG fbp;
  }

  internal sealed class KFH
  {
    internal static KFH fbq;
  }

  /// <summary>
  /// Numbering starts at -1, so the zero default value is B, not A.
  /// </summary>
  public enum KGB
  {
    A = -1,
    B = 0,
    C = 1,
    D = 2,
  }

  /// <summary>
  /// Unlike KAD, Application here returns the typed RCC interface rather than IDispatch.
  /// </summary>
  [ComImport]
  [TypeLibType((short) 4288)]
  [Guid("000209E8-0000-0000-C000-000000000046")]
  public interface KGC : System.Collections.IEnumerable
  {
    [DispId(1000)]
    RCC Application
    {
      [DispId(1000)] [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(1001)]
    int Creator
    {
      [DispId(1001)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(1002)]
    object Parent
    {
      [DispId(1002)] [return: MarshalAs(UnmanagedType.IDispatch)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [TypeLibFunc((short) 1024)]
    [DispId(-4)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    new System.Collections.IEnumerator GetEnumerator();


    [DispId(1)]
    int Count
    {
      [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [DispId(2)]
    int NestingLevel
    {
      [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    /// <summary>
    /// Range is an optional VARIANT passed by ref. For COM calls C# lets callers omit it or pass it
    /// without ref. The indexer below returns the same JGC type.
    /// </summary>
    [DispId(101)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    JGC Add([Optional, In, MarshalAs(UnmanagedType.Struct)] ref object Range);

    [DispId(0)]
    JGC this[[In] int Index]
    {
      [DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get;
    }
  }

  /// <summary>
  /// Values are unordered and include two large negatives (B is -4132, C is -4133). Match exact
  /// values; a range test such as value &gt; 0 would drop B and C.
  /// </summary>
  [TypeLibType((short) 16)]
  public enum KGD
  {
    A = 5,
    B = -4132,
    C = -4133,
    D = 6,
    E = 3,
    F = 4,
  }

  internal sealed class KGE
  {
    protected internal static KGE fbr;
  }

  internal sealed class KGF
  {
    protected internal static KGF fbs;
  }

  internal sealed class KGG
  {
    internal static KGG fbt;
  }

  internal sealed class KGH
  {
    protected internal static KGH fbu;
  }

  /// <summary>
  /// Values don't follow declaration order: F is 11 but G is 10, R (19) comes last, and 1 to 4, 9,
  /// 17, 18 and 21 are unused. Code must rely on each member's exact value, never on its position
  /// or arithmetic on neighbors.
  /// </summary>
  public enum KHC
  {
    A = 0,
    B = 5,
    C = 6,
    D = 7,
    E = 8,
    F = 11,
    G = 10,
    H = 12,
    I = 13,
    J = 14,
    K = 15,
    L = 16,
    M = 20,
    N = 22,
    O = 23,
    P = 24,
    Q = 25,
    R = 19,
  }
}
