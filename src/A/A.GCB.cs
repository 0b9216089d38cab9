/*
 * Declares a generic delegate that takes a target and any number of extra arguments and returns a
 * result.
 */
namespace A {
    using System;
    using System.Runtime.CompilerServices;
    using Object_ = System.Object;

    
    internal delegate TResult GCB<TTarget, TResult>(TTarget target, params object[] args);
}
