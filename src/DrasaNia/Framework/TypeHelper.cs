/*
 * Type and reflection helpers: resolving a type by name across loaded assemblies, wrapping a
 * MethodInfo in a matching Action or Func delegate, and binary-serializing an object.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DrasaNia.Framework
{
	public static class TypeHelper
	{
		public static Type GetType(string p_TypeFullName)
		{
			// Type.GetType searches only the calling assembly and the core library, so every
			// loaded assembly is tried next; the method returns null if none of them has the type.
			Type type = Type.GetType(p_TypeFullName);
			if (type != null)
			{
				return type;
			}

			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			for (int i = 0; i != assemblies.Length; ++i)
			{
				type = assemblies[i].GetType(p_TypeFullName);
				if (type != null)
				{
					return type;
				}
			}

			return null;
		}

		public static Delegate ToDelegate(this MethodInfo mi, object target)
		{
			if (mi == null)
			{
				throw new ArgumentNullException("mi");
			}

			// Parameter types come first and the return type is appended last, which is the order
			// Func expects; for example, int F(string) becomes Func<string, int>.
			var dct = mi.GetParameters().Select(p => p.ParameterType).ToList();
			Type delegateType;

			if (mi.ReturnType == typeof(void))
			{
				delegateType = Expression.GetActionType(dct.ToArray());
			}
			else
			{
				dct.Add(mi.ReturnType);
				delegateType = Expression.GetFuncType(dct.ToArray());

			}

			// A null target makes a delegate for a static method; otherwise the delegate is bound
			// to the given instance.
			Delegate d = target == null ? Delegate.CreateDelegate(delegateType, mi) : Delegate.CreateDelegate(delegateType, target, mi);

			return d;
		}

		public static byte[] ObjectToByteArray(Object obj)
		{
			// Null input gives null instead of an empty array.
			if (obj == null)
				return null;

			using (var memStream = new MemoryStream())
			{
#pragma warning disable SYSLIB0011
				// BinaryFormatter requires the object's type to be marked [Serializable], and
				// throws otherwise.
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				binaryFormatter.Serialize(memStream, obj);
#pragma warning restore SYSLIB0011
				return memStream.ToArray();
			}
		}
	}
}
