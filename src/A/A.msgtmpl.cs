/*
 * Imports a COM collection of GZC nodes that can be enumerated, looked up by a VARIANT index,
 * extended with AddNode and selected as a whole. It also exposes a count, the first and last
 * child, and parent and application objects. Item is marked as the default member, so late-bound
 * callers that omit a member name reach it.
 */
namespace A {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using A;
#pragma warning disable 108
    
    [
    ComImport()]
    [
    TypeLibType(4304)]
    [
    Guid("000C036F-0000-0000-C000-000000000046")]
    [
    DefaultMember("Item")]
    public interface FZC : 
        IEnumerable, 
        HUC {
        
        [DispId(1610743808)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        
        [DispId(1610743809)]
        int Creator { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }
        
        /// <summary>
        /// DispId -4 is the standard COM new-enumerator identifier, so foreach over the collection
        /// goes through this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(1024)]
        [DispId(-4)]
        System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// UnmanagedType.Struct marshals the object as a VARIANT, so the index may be a number or a
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        GZC Item([In()] [MarshalAs(UnmanagedType.Struct)] object Index);
        
        /// <summary>
        /// If arguments are omitted, their defaults apply: AddNode() sends Index as (short)-1 and
        /// NodeType as CZC.A.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        GZC AddNode([In()] [DefaultParameterValue((short)(-1))] [Optional()] [MarshalAs(UnmanagedType.Struct)] object Index, [In()] [DefaultParameterValue(A.CZC.A)] [Optional()] CZC NodeType);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        void SelectAll();
        
        [DispId(100)]
        object Parent { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(100)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        
        [DispId(101)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(101)] get; }
        
        [DispId(103)]
        GZC FirstChild { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(103)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [DispId(104)]
        GZC LastChild { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(104)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
    }
