/*
 * Declares a COM interop surface: a dual collection interface bound by GUID, whose members the
 * runtime forwards to the COM object by dispatch ID, plus two delegate shapes that pass a document
 * argument and a by-reference cancel flag. It also declares thirteen sealed holder classes, each
 * with one process-wide static field of its own type. No code here assigns those fields, so they
 * stay null until some caller sets them.
 */
namespace A
{
    /// <summary>
    /// Like every holder below, Instance is typed as its own class and defaults to null.
    /// </summary>
    internal sealed class  InstanceHolder1
    {
      internal static InstanceHolder1  Instance;
    }

    internal sealed class  InstanceHolder2
    {
      protected internal static InstanceHolder2  Instance;
    }

    internal sealed class  InstanceHolder3
    {
      internal static InstanceHolder3  Instance;
    }

    internal sealed class  InstanceHolder4
    {
      protected internal static InstanceHolder4  Instance;
    }

    internal sealed class  InstanceHolder5
    {
      internal static InstanceHolder5  Instance;
    }

    internal sealed class  InstanceHolder6
    {
      protected internal static InstanceHolder6  Instance;
    }

    /// <summary>
    /// ComImport means no managed implementation exists, and calls go to the COM object found
    /// through this GUID. If the GUID does not match the COM type exactly, the cast or
    /// QueryInterface on the object fails.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)(4160))]
    [System.Runtime.InteropServices.Guid("000C036C-0000-0000-C000-000000000046")]
    public  interface  FileTypeCollection:System.Collections.IEnumerable, HUC
    {
      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(1610743808))]
      object  Application
      {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(1610743808))]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        get;
      }

      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(1610743809))]
      int  Creator
      {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(1610743809))]
        get;
      }

      /// <summary>
      /// Dispatch ID 0 is the standard default-member ID, so late-bound callers that index the
      /// collection directly reach this getter.
      /// </summary>
      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(0))]
      JWC  this[[System.Runtime.InteropServices.InAttribute()] int  Index]
      {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(0))]
        get;
      }

      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(2))]
      int  Count
      {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(2))]
        get;
      }

      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(3))]
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      void  Add([System.Runtime.InteropServices.InAttribute()] JWC  FileType);

      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(4))]
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      void  Remove([System.Runtime.InteropServices.InAttribute()] int  Index);

      /// <summary>
      /// Dispatch ID -4 is the standard new-enumerator ID. The new modifier hides
      /// IEnumerable.GetEnumerator, so foreach over this interface uses the COM enumerator, which
      /// interop adapts to IEnumerator.
      /// </summary>
      [System.Runtime.InteropServices.DispIdAttribute((System.Int32)(-4))]
      [System.Runtime.InteropServices.TypeLibFunc((System.Int16)(1024))]
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      new  System.Collections.IEnumerator  GetEnumerator();
    }

    internal sealed class  InstanceHolder7
    {
      internal static InstanceHolder7  Instance;
    }

    internal sealed class  InstanceHolder8
    {
      protected internal static InstanceHolder8  Instance;
    }

    internal sealed class  InstanceHolder9
    {
      internal static InstanceHolder9  Instance;
    }

    internal sealed class  InstanceHolder10
    {
      internal static InstanceHolder10  Instance;
    }

    /// <summary>
    /// Because Cancel is by reference, a handler can set it and the caller reads the updated value
    /// after the invocation. ComVisible(false) keeps the delegate out of exported COM type
    /// information.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void  DocumentCancelHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MDC  Doc, [System.Runtime.InteropServices.InAttribute()] ref bool  Cancel);

    internal sealed class  InstanceHolder11
    {
      internal static InstanceHolder11  Instance;
    }

    /// <summary>
    /// The only difference from DocumentCancelHandler is that Cancel carries both In and Out, so
    /// the marshaler copies the flag into the call and back out across a COM boundary.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void  DocumentCancelInOutHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] MDC  Doc, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref bool  Cancel);

    internal sealed class  InstanceHolder12
    {
      internal static InstanceHolder12  Instance;
    }

    internal sealed class  InstanceHolder13
    {
      protected internal static InstanceHolder13  Instance;
    }
}
