using System;
using System.Collections.Generic;
using System.Reflection;

namespace A
{
    public static class XKB
    {
        static Dictionary<string, Type> dix;
        static Type[] die = new Type[] { typeof(CEB), typeof(DEB), typeof(LEB), typeof(BFB), typeof(DGB),
		typeof(IFB), typeof(KIB), typeof(IGB), typeof(JGB), typeof(WFB), typeof(PJB), typeof(TJB), };

        static XKB() { Initialize(); }

        internal static void Initialize()
        {
            // Guarded so a repeated call keeps the existing map and any types added through
            // Register.
            if (dix != null) return;
            dix = new Dictionary<string, Type>();
            foreach (Type type in die) { Register(type); }
        }

        public static void Register(Type tt)
        {
            // Only types carrying SKB are registered; a type without it is skipped silently.
            Attribute[] attrs = Attribute.GetCustomAttributes(tt, typeof(SKB));
            if (attrs == null || attrs.Length == 0) { return; }
            foreach (SKB attr in attrs)
            {
                // Indexer assignment means a later type with the same key replaces the earlier one
                // instead of throwing.
                dix[attr.A()] = tt;
            }
        }

        public static IDictionary<string, Type> Types { get { return dix; } }
    }
}
