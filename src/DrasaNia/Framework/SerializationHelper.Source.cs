/*
 * Turns rows of cell values back into objects of type T, one object per row and one cell per
 * property, in the order SerializeSource wrote them. Each cell is converted by its property's
 * type: enums and bools from integers, int and string lists from joined text, and other types by
 * the SerializeType of the SourceField at the same index, through the generic methods
 * DeserializeEntityMethod and DeserializeBytesMethod hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DrasaNia.Framework
{
	public static partial class SerializationHelper
	{
		/// <summary>
		/// 反序列化源码：SerializeSource的逆操作
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="dataList">one inner list per source, one cell per property, in the order of SerializeSource</param>
		/// <returns></returns>
		public static List<T> DeserializeSource<T>(this List<List<object>> dataList) where T : new()
		{
			List<T> sourceList = new List<T>();

			// Cell i belongs to property i, both sorted by the same order key as in SerializeSource.
			List<PropertyInfo> propList = GetProperties<T>().Values.ToList();
			List<SourceField> fieldList = GetSourceFields<T>();

			foreach (List<object> expandList in dataList)
			{
				T source = new T();
				for (int i = 0; i < propList.Count; i++)
				{
					PropertyInfo prop = propList[i];
					// Get returns null for a row shorter than the property list, so missing
					// trailing cells leave those properties as the constructor set them.
					object cell = expandList.Get(i);
					if (cell == null)
					{
						continue;
					}

					Type type = prop.PropertyType;
					object value = null;
					// Tested by base type, so only enum properties match; the cell must hold an
					// integer such as 2.
					if (type.BaseType == typeof(System.Enum))
					{
						value = Enum.ToObject(type, Convert.ToInt32(cell));
					}
					else if (type == typeof(bool))
					{
						// Any nonzero number reads as true, e.g. 1 or 2; only 0 is false.
						value = Convert.ToInt32(cell) != 0;
					}
					else if (type == typeof(List<int>))
					{
						value = cell.ToString().SplitTrim(",").Select(v => Convert.ToInt32(v)).ToList();
					}
					else if (type == typeof(List<string>))
					{
						// Pieces are separated by the literal text _x00D_, and empty pieces are
						// dropped.
						value = cell.ToString().Split(new string[] { @"_x00D_" }, StringSplitOptions.RemoveEmptyEntries).ToList();
					}
					else
					{
						SourceField field = fieldList.Get(i) ?? new SourceField();

						switch (field.SerializeType)
						{
							case SerializeType.ISourceEntity:
								ISourceEntity entity = (ISourceEntity)Activator.CreateInstance(type);
								entity.Deserialize(cell.ToString());
								value = entity;
								break;
							case SerializeType.ISourceEntityList:
								MethodInfo deserializeMethod = DeserializeEntityMethod.MakeGenericMethod(new Type[] { field.Type });
								List<string> pieces = cell.ToString().Split(new string[] { @"_x00D_" }, StringSplitOptions.RemoveEmptyEntries).ToList();
								value = deserializeMethod.Invoke(null, new object[] { pieces });
								break;
							case SerializeType.ISourceBytes:
								// Hyphenated hex as BitConverter.ToString writes it, e.g. "0A-FF".
								byte[] data = cell.ToString().SplitTrim("-").Select(b => Convert.ToByte(b, 16)).ToArray();
								value = DeserializeBytesMethod.MakeGenericMethod(new Type[] { type }).Invoke(null, new object[] { data });
								break;
							default:
								// A cell already of the property's type is kept as it is;
								// otherwise ChangeType converts it, e.g. a double 3.0 into an int
								// property.
								value = type.IsInstanceOfType(cell) ? cell : Convert.ChangeType(cell, type);
								break;
						}
					}
					prop.SetValue(source, value, null);
				}
				sourceList.Add(source);
			}

			return sourceList;
		}
	}
}
