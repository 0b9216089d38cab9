/*
 * Resolves an assembly name and type name pair to a Type for a serializer. The constructor builds
 * _typeCache around a JW that wraps GetTypeFromTypeNameKey. BindToType turns each incoming pair
 * into a BAB key and hands that key to _typeCache.A. BAB supplies the equality and hash that the
 * key relies on.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using A;
using Newtonsoft.Json;

namespace A
{
	public class CAB : SerializationBinder
	{
		/// <summary>
		/// Built once per instance in the constructor and keyed by BAB, so equal name pairs form
		/// equal keys.
		/// </summary>
		private readonly HCB<CAB.BAB, Type> _typeCache;

		/// <summary>
		/// A single shared instance held in a static field.
		/// </summary>
		internal static readonly CAB bmy = new CAB();

		public CAB()
		{
			this._typeCache = new HCB<CAB.BAB, Type>(new JW<CAB.BAB, Type>(CAB.GetTypeFromTypeNameKey));
		}

		/// <summary>
		/// With an assembly name present, the assembly lookup and then the type lookup inside it
		/// must both be non-null, or an exception is thrown with a formatted message. With a null
		/// assembly name, the type name alone goes to QRG.A.
		/// </summary>
		private static Type GetTypeFromTypeNameKey(CAB.BAB typeNameKey)
		{
			string assemblyName = typeNameKey.A;
			string typeName = typeNameKey.B;
			if (assemblyName != null)
			{
				Assembly assembly = SRG.A(assemblyName);
				if (assembly == null)
				{
					string format = MND.A(226205);
					CultureInfo culture = LCF.A();
					object[] args = new object[] { assemblyName };
					throw XVF.A(WDB.A(format, culture, args));
				}
				Type type = RRG.A(assembly, typeName);
				if (type == null)
				{
					string format2 = MND.A(226266);
					CultureInfo culture2 = LCF.A();
					object[] args2 = new object[] { typeName, BNF.A(assembly) };
					throw XVF.A(WDB.A(format2, culture2, args2));
				}
				return type;
			}
			return QRG.A(typeName);
		}

		public override Type BindToType(string assemblyName, string typeName)
		{
			// A new key is built on every call.
			return this._typeCache.A(new CAB.BAB(assemblyName, typeName));
		}

		internal struct BAB : IEquatable<CAB.BAB>
		{
			internal readonly string A;

			internal readonly string B;

			public BAB(string assemblyName, string typeName)
			{
				this.A = assemblyName;
				this.B = typeName;
			}

			public override int GetHashCode()
			{
				// The two string hashes are combined with XOR, and null counts as 0, so (null,
				// null) hashes to 0. Swapped pairs get the same hash, but Equals still tells them
				// apart.
				return (this.A != null ? ICE.A(this.A) : 0) ^ (this.B != null ? ICE.A(this.B) : 0);
			}

			public override bool Equals(object obj)
			{
				// Null and any non-BAB object compare unequal.
				if (!(obj is CAB.BAB))
				{
					return false;
				}
				return UWH.A(ref this, (CAB.BAB)obj);
			}

			public bool Equals(CAB.BAB other)
			{
				return NQD.A(this.A, other.A) && NQD.A(this.B, other.B);
			}
		}
	}
}
