/*
 * Presents a list of BKB objects as a single BKB by forwarding each overridden member to the
 * children. Reads walk the list from the front and stop at the first child whose answer passes a
 * per-member test. For most string members that test is non-null; for E, U and every array member
 * it is non-empty; for uint members it is non-zero; and for QC it is true. Writes and RC call each
 * non-null child in list order. The list is the only state: the constructors and the XC overloads
 * set it, and TC hands out a copy of it.
 */
using System;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Merges several BKB children into one. The order of the list sets priority: a read returns
    /// the first child in order that holds a value, a write goes to every child, and the flags from
    /// B are ORed across all children. Null entries stay in the list, and every read and write loop
    /// passes over them.
    /// </summary>
    public class GKB : BKB
    {
        /// <summary>
        /// Holds the children in priority order, index 0 first. It may contain nulls and the same
        /// child more than once. A duplicated child is written once per occurrence, and only its
        /// first position matters for reads.
        /// </summary>
        List<BKB> children;

        /// <summary>
        /// Starts with no children, so until children are added every read returns its fallback:
        /// null, an empty array, 0, false, base.OC() or AKB.A.
        /// </summary>
        public GKB()
        {
            children = new List<BKB>();
        }

        /// <summary>
        /// Copies the given array into a new list, so later changes to the caller's array do not
        /// affect the children. Calling with no arguments gives an empty list, and passing a null
        /// array reference makes the List constructor throw ArgumentNullException.
        /// </summary>
        public GKB(params BKB[] items)
        {
            children = new List<BKB>(items);
        }

        /// <summary>
        /// Returns a new array holding the current children, nulls included. Changing that array
        /// does not change the list, though the child objects themselves are shared.
        /// </summary>
        public virtual BKB[] TC()
        {
            return children.ToArray();
        }

        /// <summary>
        /// Replaces the whole list. From outside the class hierarchy a call like XC(child) binds
        /// here and replaces everything. Inside a subclass the same call binds to the protected
        /// single-child overload and appends instead, because C# prefers a normal-form match over
        /// the expanded params form.
        /// </summary>
        public void XC(params BKB[] items)
        {
            children.Clear();
            children.AddRange(items);
        }

        /// <summary>
        /// Inserts so that the new child gets this priority and later children move one step down.
        /// The index must be from 0 to the current count, or List.Insert throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected void XC(int index, BKB child)
        {
            children.Insert(index, child);
        }

        /// <summary>
        /// Appends the child as the lowest-priority entry. A null is accepted and is skipped by
        /// every read and write.
        /// </summary>
        protected void XC(BKB child)
        {
            children.Add(child);
        }

        /// <summary>
        /// Removes only the first entry that List.Remove finds equal. If the child is listed twice
        /// the later copy stays, and a child that is not listed is ignored silently.
        /// </summary>
        protected void YC(BKB child)
        {
            children.Remove(child);
        }

        /// <summary>
        /// Inside a subclass a bare XC() call resolves here rather than to the params overload with
        /// an empty array; both end with an empty list.
        /// </summary>
        protected void XC()
        {
            children.Clear();
        }

        /// <summary>
        /// ORs the flags of every non-null child onto AKB.A, so an empty or all-null list returns
        /// AKB.A. Order does not matter here, and no bit any child reports is lost.
        /// </summary>
        public override AKB B()
        {
            AKB flags = AKB.A;
            foreach (BKB child in children)
            {
                if (child != null)
                    flags |= child.B();
            }
            return flags;
        }

        /// <summary>
        /// Stops at the first non-null string, so an empty string counts as a value. With children
        /// returning null, "" and "x", the result is "", whereas E and U would return "x" for the
        /// same children.
        /// </summary>
        public override string C()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.C();
                if (value != null) return value;
            }
            return null;
        }

        /// <summary>
        /// Every non-null child gets the same value, null included, from first to last. If a child
        /// throws, the loop ends and later children are left unwritten.
        /// </summary>
        public override void D(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.D(value);
        }

        /// <summary>
        /// Skips children that return null or a zero-length array, so an empty array from an
        /// earlier child cannot hide a later one: {} then {"a"} gives {"a"}. When none qualifies,
        /// it returns a new empty array rather than null.
        /// </summary>
        public override string[] G()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.G();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        /// <summary>
        /// Every non-null child receives the same array object, so a child that alters its elements
        /// changes what later children receive.
        /// </summary>
        public override void H(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.H(values);
        }

        /// <summary>
        /// Uses the same test as G: the first non-empty array wins, otherwise a new empty array.
        /// </summary>
        public override string[] I()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.I();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void J(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.J(values);
        }

        /// <summary>
        /// Like G, a null or empty array from a child passes control to the next child.
        /// </summary>
        public override string[] M()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.M();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void N(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.N(values);
        }

        /// <summary>
        /// Returns the first non-empty array, or a new empty array when every child gives null or
        /// none.
        /// </summary>
        public override string[] K()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.K();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void L(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.L(values);
        }

        /// <summary>
        /// Follows the non-empty array rule shared with G.
        /// </summary>
        public override string[] O()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.O();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void P(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.P(values);
        }

        /// <summary>
        /// Follows the same first-non-empty rule, with an empty array as the fallback.
        /// </summary>
        public override string[] Q()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.Q();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void R(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.R(values);
        }

        /// <summary>
        /// Unlike C, treats an empty string like null and keeps searching. If every child returns
        /// null or "", the result is null, not "".
        /// </summary>
        public override string E()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.E();
                if (value != null && value.Length > 0) return value;
            }
            return null;
        }

        public override void F(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.F(value);
        }

        /// <summary>
        /// Uses the non-empty test of E, so an empty string from a child is never returned. The
        /// result is null when nothing qualifies.
        /// </summary>
        public override string U()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.U();
                if (value != null && value.Length > 0) return value;
            }
            return null;
        }

        public override void V(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.V(value);
        }

        /// <summary>
        /// Only null passes to the next child here; an empty string from an earlier child wins.
        /// </summary>
        public override string S()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.S();
                if (value != null) return value;
            }
            return null;
        }

        public override void T(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.T(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string W()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.W();
                if (value != null) return value;
            }
            return null;
        }

        public override void X(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.X(value);
        }

        /// <summary>
        /// Follows the non-empty array rule of G, with a new empty array as the fallback.
        /// </summary>
        public override string[] Y()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string[] values = child.Y();
                if (values != null && values.Length > 0) return values;
            }
            return new string[0];
        }

        public override void Z(string[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.Z(values);
        }

        /// <summary>
        /// Treats a zero from a child as no value. Children returning 0, 5 and 7 give 5, and a
        /// child that truly stores 0 cannot mask a later non-zero child. The result is 0 when all
        /// children give zero or the list is empty.
        /// </summary>
        public override uint AB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.AB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        /// <summary>
        /// Writes the value, zero included, to every non-null child, even though a zero is skipped
        /// when read back.
        /// </summary>
        public override void BB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.BB(value);
        }

        /// <summary>
        /// Uses the same zero-means-absent rule as AB.
        /// </summary>
        public override uint CB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.CB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        public override void DB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.DB(value);
        }

        /// <summary>
        /// Returns the first non-zero value, or 0.
        /// </summary>
        public override uint EB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.EB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        public override void FB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.FB(value);
        }

        /// <summary>
        /// Uses the zero-skipping rule of AB.
        /// </summary>
        public override uint GB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.GB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        public override void HB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.HB(value);
        }

        /// <summary>
        /// Uses the zero-skipping rule of AB.
        /// </summary>
        public override uint IB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.IB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        public override void JB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.JB(value);
        }

        /// <summary>
        /// Only null passes to the next child; "" from an earlier child is returned.
        /// </summary>
        public override string KB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.KB();
                if (value != null) return value;
            }
            return null;
        }

        public override void LB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.LB(value);
        }

        public override string MB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.MB();
                if (value != null) return value;
            }
            return null;
        }

        public override void NB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.NB(value);
        }

        /// <summary>
        /// Uses the zero-skipping rule of AB.
        /// </summary>
        public override uint OB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                uint value = child.OB();
                if (value != 0u) return value;
            }
            return 0u;
        }

        public override void PB(uint value)
        {
            foreach (BKB child in children)
                if (child != null) child.PB(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string QB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.QB();
                if (value != null) return value;
            }
            return null;
        }

        public override void RB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.RB(value);
        }

        public override string SB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.SB();
                if (value != null) return value;
            }
            return null;
        }

        public override void TB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.TB(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string UB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.UB();
                if (value != null) return value;
            }
            return null;
        }

        public override void VB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.VB(value);
        }

        public override string WB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.WB();
                if (value != null) return value;
            }
            return null;
        }

        /// <summary>
        /// Writes to every non-null child in order, like the other string writers.
        /// </summary>
        public override void XB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.XB(value);
        }

        public override string YB()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.YB();
                if (value != null) return value;
            }
            return null;
        }

        public override void ZB(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.ZB(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string AC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.AC();
                if (value != null) return value;
            }
            return null;
        }

        public override void BC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.BC(value);
        }

        public override string CC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.CC();
                if (value != null) return value;
            }
            return null;
        }

        public override void DC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.DC(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string EC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.EC();
                if (value != null) return value;
            }
            return null;
        }

        public override void FC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.FC(value);
        }

        public override string GC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.GC();
                if (value != null) return value;
            }
            return null;
        }

        public override void HC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.HC(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string IC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.IC();
                if (value != null) return value;
            }
            return null;
        }

        public override void JC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.JC(value);
        }

        public override string KC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.KC();
                if (value != null) return value;
            }
            return null;
        }

        public override void LC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.LC(value);
        }

        /// <summary>
        /// Follows the non-null rule of C.
        /// </summary>
        public override string MC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                string value = child.MC();
                if (value != null) return value;
            }
            return null;
        }

        public override void NC(string value)
        {
            foreach (BKB child in children)
                if (child != null) child.NC(value);
        }

        /// <summary>
        /// Applies the same non-empty test as the other array reads. When nothing qualifies, it
        /// defers to base.OC() instead of building an empty array here, so the fallback is whatever
        /// BKB itself returns.
        /// </summary>
        public override UKB[] OC()
        {
            foreach (BKB child in children)
            {
                if (child == null) continue;
                UKB[] values = child.OC();
                if (values != null && values.Length > 0) return values;
            }
            return base.OC();
        }

        /// <summary>
        /// Every non-null child receives the same UKB array object.
        /// </summary>
        public override void PC(UKB[] values)
        {
            foreach (BKB child in children)
                if (child != null) child.PC(values);
        }

        /// <summary>
        /// Returns true as soon as any non-null child returns true, without calling QC on later
        /// children. The result is false for an empty or all-null list.
        /// </summary>
        public override bool QC()
        {
            foreach (BKB child in children)
            {
                if (child != null && child.QC()) return true;
            }
            return false;
        }

        /// <summary>
        /// Calls RC on every non-null child in list order, with no early exit.
        /// </summary>
        public override void RC()
        {
            foreach (BKB child in children)
                if (child != null) child.RC();
        }
    }
}
