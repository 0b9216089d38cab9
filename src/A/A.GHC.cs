/*
 * Imports a COM callback interface whose void members receive notifications about MDC documents,
 * HTB windows and SWB selections. Several members take by-reference flags or counters alongside
 * the object they concern. The members are plain methods, so an implementing class must provide
 * every one of them. Callers that go through IDispatch find each member by its DispId rather than
 * by its name. For that reason, renumbering a DispId or changing a signature breaks dispatch even
 * though the C# still compiles.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using A;
    using Object_ = System.Object;

    
    /// <summary>
    /// The Guid names the COM interface this type binds to, so it must stay exactly as written for
    /// the import to match.
    /// </summary>
    [ComImport()]
    [TypeLibType(4304)]
    [Guid("00020A00-0001-0000-C000-000000000046")]
    public interface GHC {
        
        /// <summary>
        /// Startup takes no arguments; it is the only member here with a TypeLibFunc attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(65)]
        [DispId(1)]
        void Startup();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Quit();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void DocumentChange();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void DocumentOpen([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        /// <summary>
        /// Cancel is passed by reference so the implementation receives a variable rather than a
        /// copy of the caller's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void DocumentBeforeClose([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        void DocumentBeforePrint([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref bool Cancel);
        
        /// <summary>
        /// Two by-reference flags are passed together; SaveAsUI comes before Cancel, so their order
        /// must be kept in any implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void DocumentBeforeSave([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref bool SaveAsUI, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        void NewDocument([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        /// <summary>
        /// WindowActivate, WindowDeactivate and WindowSize share this two-argument shape: the
        /// document first, then the HTB window.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void WindowActivate([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] [MarshalAs(UnmanagedType.Interface)] HTB Wn);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void WindowDeactivate([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] [MarshalAs(UnmanagedType.Interface)] HTB Wn);
        
        /// <summary>
        /// The selection callbacks take only an SWB object and no document argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        void WindowSelectionChange([In()] [MarshalAs(UnmanagedType.Interface)] SWB Sel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void WindowBeforeRightClick([In()] [MarshalAs(UnmanagedType.Interface)] SWB Sel, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void WindowBeforeDoubleClick([In()] [MarshalAs(UnmanagedType.Interface)] SWB Sel, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        void EPostagePropertyDialog([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        void EPostageInsert([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        void MailMergeAfterMerge([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] [MarshalAs(UnmanagedType.Interface)] MDC DocResult);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        void MailMergeAfterRecordMerge([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        /// <summary>
        /// StartRecord and EndRecord arrive by value; only Cancel is by reference, so only the flag
        /// refers to a caller variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        void MailMergeBeforeMerge([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] int StartRecord, [In()] int EndRecord, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        void MailMergeBeforeRecordMerge([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref bool Cancel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        void MailMergeDataSourceLoad([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(22)]
        void MailMergeDataSourceValidate([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref bool Handled);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        void MailMergeWizardSendToCustom([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc);
        
        /// <summary>
        /// FromState, ToState and Handled are all by reference, so the implementation receives the
        /// caller's variables for all three.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        void MailMergeWizardStateChange([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] ref int FromState, [In()] ref int ToState, [In()] ref bool Handled);
        
        /// <summary>
        /// WindowSize has the highest DispId here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        void WindowSize([In()] [MarshalAs(UnmanagedType.Interface)] MDC Doc, [In()] [MarshalAs(UnmanagedType.Interface)] HTB Wn);
    }
}
