/*
 * Declares seventeen sealed holder classes, each with static fields typed as the class itself,
 * plus one delegate type for callbacks that receive an MDC object. Nothing here creates or stores
 * an instance, so each field reads null until other code assigns it.
 */
using System.Runtime.InteropServices;
namespace A
{
    sealed class SingletonHolder9
    {
        internal static SingletonHolder9 Instance;
    }
    internal sealed class SingletonHolder11
    {
        /// <summary>
        /// A sealed class admits no subclasses, so protected internal here reaches no further than
        /// internal.
        /// </summary>
        protected internal static  SingletonHolder11 Instance;
    }
    internal sealed class SingletonHolder10
    {
        protected internal static  SingletonHolder10 Instance;
        /// <summary>
        /// A second, independent slot of the same type; storing into one of the two fields leaves
        /// the other unchanged.
        /// </summary>
        internal static           SingletonHolder10 SecondInstance;
    }
    internal sealed class SingletonHolder6
    {
        protected internal static  SingletonHolder6 Instance;
    }
    internal sealed class SingletonHolder5
    {
        protected internal static  SingletonHolder5 Instance;
    }

    sealed class SingletonHolder7
    {
        internal static SingletonHolder7 Instance;
    }
    internal sealed class SingletonHolder1
    {
        protected internal static SingletonHolder1 Instance;
    }
    /// <summary>
    /// ComVisible(false) leaves this delegate out of COM exposure; across a COM boundary the Doc
    /// argument is marshalled one way, caller to callee, as an interface pointer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void ECC([System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
                             MDC Doc);
    internal sealed class SingletonHolder16
    {
        protected internal static SingletonHolder16 Instance;
    }
    internal sealed class SingletonHolder17
    {
        protected internal static SingletonHolder17 Instance;
    }
    internal sealed class SingletonHolder15
    {
        protected internal static SingletonHolder15 Instance;
    }
    internal sealed class SingletonHolder14
    {
        protected internal static SingletonHolder14 Instance;
    }
    internal sealed class SingletonHolder13
    {
        protected internal static SingletonHolder13 Instance;
    }
    internal sealed class SingletonHolder12
    {
        internal static SingletonHolder12 Instance;
    }
    sealed class SingletonHolder8
    {
        internal static SingletonHolder8 Instance;
    }
    sealed class SingletonHolder4
    {
        protected internal static SingletonHolder4 Instance;
    }
    sealed class SingletonHolder3
    {
        protected internal static SingletonHolder3 Instance;
    }
    sealed class SingletonHolder2
    {
        internal static SingletonHolder2 Instance;
    }
}
