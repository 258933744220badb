/*
 * Serialization helpers: protobuf byte serialization and deep cloning, a reflection-based encoder
 * that flattens ISource objects into ordered rows of column values, and string encoding for lists
 * of ISourceEntity. The column order comes from each property's ProtoMember tag, or from its
 * SourceField Order when the tag is absent. GetProperties and GetSourceFields sort by that same
 * key, so position i in both lists refers to the same property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.IO;
using System.Xml.Serialization;
using ProtoBuf;

namespace DrasaNia.Framework
{
	public static partial class SerializationHelper
	{
		/// <summary>
		/// 序列化对象
		/// </summary>
		/// <typeparam name="T"></typeparam>
		public static void AddItem<T>(this Dictionary<string, byte[]> updateTable, string key, T t)
		{	
			// Dictionary.Add throws if the key is already present, so each key can be added only
			// once.
			updateTable.Add (key, SerializationHelper.Serialize<T> (t));
		}				

		public static byte[] Serialize<T>(T t)
		{
			// The stream's bytes are copied out with ToArray before the using block disposes the
			// stream.
			using (var memStream = new MemoryStream())
			{
				ProtoBuf.Serializer.Serialize<T>(memStream, t);
				return memStream.ToArray();
			}
		}
			
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data"></param>
		/// <returns></returns>
		public static T Deserialize<T>(this byte[] data)
		{
			// The whole array is read as a single protobuf message of type T.
			using (var memStream = new MemoryStream(data))
			{
				try
				{
					T t = ProtoBuf.Serializer.Deserialize<T>(memStream);
					return t;
				}
				catch
				{
                    throw;
                }
			}
		}

		/// <summary>
		/// 完整复制
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
        public static T DeepClone<T>(this T source) where T : new()
        {
			// A null source is returned as it is, with no serialization attempted.
			if(source == null)
			{
				return source;
			}

			// The copy is made by a protobuf round trip, so only members that protobuf writes
			// reach the new instance; for example, a cloned Passport keeps its Token but loses its
			// ValidUntil.
			byte[] data = Serialize<T>(source);
            T instance = Deserialize<T>(data);
			return instance;
        }

        /// <summary>
        /// 完整复制
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T DeepCloneSource<T>(this T source) where T : ISource, new()
        {
            if (source == null)
            {
                return source;
            }

            // The single source is wrapped in a one-element list so it can go through the row
            // encoder; First then takes that one decoded row back.
            List<T> sourceList = new List<T>() { source };

            List<List<object>> dataList = SerializeSource<T>(sourceList);
            T instance = DeserializeSource<T>(dataList).First();
            return instance;
        }

        /// <summary>
        /// 序列化源码
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sourceList"></param>
        /// <returns>二次数组是为了保证序列化的属性值顺序永远不会改变</returns>
        public static List<List<object>> SerializeSource<T>(this List<T> sourceList) where T : new()
        {
            // The result holds one row per source, and each row lists that source's property
            // values in column order.
            List<List<object>> dataList = new List<List<object>>();

            // propList and fieldList are sorted by the same key, so index i in one matches index i
            // in the other; for example, properties tagged 3, 1 and 2 become columns 1, 2 and 3.
            List<PropertyInfo> propList = GetProperties<T>().Values.ToList();
            List<SourceField> fieldList = GetSourceFields<T>();

            foreach (T source in sourceList)
            {
                List<object> expandList = new List<object>();
                for (int i = 0; i < propList.Count; i++)
                {
                    PropertyInfo prop = propList[i];
                    object value = prop.GetValue(source, null);

                    Type type = prop.PropertyType;
                    // Enums and bools are stored as ints: true becomes 1, and an enum member
                    // becomes its underlying number.
                    if (type.BaseType == typeof(System.Enum) || type == typeof(bool))
                    {
                        expandList.Add(Convert.ToInt32(value));
                    }
                    else if (type == typeof(List<int>))
                    {
                        // An int list becomes a comma-joined string; for example, [4, 7, 9]
                        // becomes "4,7,9".
                        expandList.Add(string.Join(
                            ",",
                            ((List<int>)value).Select(v => v.ToString()).ToArray()));
                    }
                    else if (type == typeof(List<string>))
                    {
                        // A string list is joined with the literal text "_x00D_"; for example,
                        // ["a", "b"] becomes "a_x00D_b".
                        expandList.Add(string.Join(@"_x00D_", ((List<string>)value).ToArray()));
                    }
                    else
                    {
                        // A property without a SourceField gets a default SourceField, so it is
                        // handled by whichever case the default SerializeType selects.
                        SourceField field = fieldList.Get(i) ?? new SourceField();

                        switch (field.SerializeType)
                        {
                            case SerializeType.ISourceEntity:
                                // Looks up a method named Serialize on the property's own type and
                                // stores its result as a string; a null value keeps its column
                                // with a null entry so the positions stay aligned.
                                MethodInfo serializeMethod = type.GetMethod(@"Serialize");
                                if (value != null)
                                {
                                    expandList.Add(serializeMethod.Invoke(value, null).ToString());
                                }
                                else
                                {
                                    expandList.Add(null);
                                }
                                break;
                            case SerializeType.ISourceEntityList:
                                // Closes SerializeEntityToList over the element type given in
                                // SourceField.Type, then joins the resulting strings with
                                // "_x00D_".
                                serializeMethod = SerializeEntityMethod.MakeGenericMethod(new Type[] { field.Type });
                                if (value != null)
                                {
                                    expandList.Add(string.Join(
                                       @"_x00D_",
                                       ((List<string>)(serializeMethod.Invoke(null, new object[] { value })))
                                        .ToArray()));
                                }
                                else
                                {
                                    expandList.Add(null);
                                }
                                break;
							case SerializeType.ISourceBytes:
                                if (value != null)
                                {
                                    // The value is protobuf-serialized and written as
                                    // hyphen-separated hex pairs; for example, the bytes 0x0A and
                                    // 0x01 become "0A-01".
                                    byte[] data = SerializationHelper.Serialize(value);
                                    expandList.Add(BitConverter.ToString(data));
                                }
                                else
                                {
                                    expandList.Add(null);
                                }
								break;	
                            default:
                                // Any other property value is stored as the object itself.
                                expandList.Add(value);
                                break;
                        }
                    }
                }
                dataList.Add(expandList);
            }

            return dataList;
        }

        /// <summary>
        /// These methods are found by name once, when the class is first used, so that the generic
        /// versions can later be closed over a runtime type.
        /// </summary>
        static MethodInfo SerializeEntityMethod = typeof(SerializationHelper).GetMethod("SerializeEntityToList");
        static MethodInfo DeserializeEntityMethod = typeof(SerializationHelper).GetMethod("DeserializeEntityList");
		static MethodInfo SerializeBytesMethod = typeof(SerializationHelper).GetMethod("Serialize");
		static MethodInfo DeserializeBytesMethod = typeof(SerializationHelper).GetMethod("Deserialize");
		
        /// <summary>
        /// Maps each property's order key to the property; properties with no custom attributes at
        /// all are skipped.
        /// </summary>
        static Dictionary<int, PropertyInfo> GetProperties<T>() where T : new()
        {
            var dct = new Dictionary<int, PropertyInfo>();

            Type type = typeof(T);
            PropertyInfo[] propertys = type.GetProperties();

            foreach (PropertyInfo prop in propertys)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Count() == 0)
                {
                    continue;
                }
                int _order = 0;

                ProtoMemberAttribute protoAttr = (ProtoMemberAttribute)attrs.FirstOrDefault(
                    p => p.GetType() == typeof(ProtoMemberAttribute));
                if (protoAttr == null)
                {
                    SourceField attr = (SourceField)attrs.FirstOrDefault(
                       attribute => attribute.GetType() == (typeof(SourceField)));

                    _order = attr.Order;
                }
                else
                {
                    // A ProtoMember tag takes precedence over a SourceField Order when a property
                    // has both.
                    _order = protoAttr.Tag;
                }

                // Dictionary.Add throws if two properties share an order key.
                dct.Add(_order, prop);
            }

            // Rebuilt from entries sorted by key, because SerializeSource reads Values as the
            // column order.
            return dct.OrderBy(k => k.Key).ToDictionary(k => k.Key, v => v.Value);
        }

        /// <summary>
        /// Returns the SourceField of each attributed property, ordered by the same key as
        /// GetProperties; a property that has a ProtoMember but no SourceField puts null at its
        /// position.
        /// </summary>
        public static List<SourceField> GetSourceFields<T>() where T : new()
        {
			Dictionary<int, SourceField> dct = new Dictionary<int, SourceField>();

            Type type = typeof(T);
            PropertyInfo[] propertys = type.GetProperties();

            foreach (PropertyInfo prop in propertys)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Count() == 0)
                {
                    continue;
                }
                int _order = 0;

                ProtoMemberAttribute protoAttr = (ProtoMemberAttribute)attrs.FirstOrDefault(
                    p => p.GetType() == typeof(ProtoMemberAttribute));

                SourceField attr = (SourceField)attrs.FirstOrDefault(
                   attribute => attribute.GetType() == (typeof(SourceField)));
                if (protoAttr == null)
                {

                    _order = attr.Order;
                }
                else
                {
                    _order = protoAttr.Tag;
                }

                dct.Add(_order, attr);
            }

            return dct.OrderBy(k => k.Key).Select(v => v.Value).ToList();
        }

        /// <summary>
        /// Maps the order key of each enum-typed property to its enum type, and leaves out all
        /// other properties.
        /// </summary>
        public static Dictionary<int, Type> GetEnumList<T>() where T : ISource, new()
        {
            Dictionary<int, Type> dct = new Dictionary<int, Type>();

            Type type = typeof(T);
            PropertyInfo[] propertys = type.GetProperties();

            foreach (PropertyInfo prop in propertys)
            {
                object[] attrs = prop.GetCustomAttributes(false);
                if (attrs.Count() == 0)
                {
                    continue;
                }
                int _order = 0;

                ProtoMemberAttribute protoAttr = (ProtoMemberAttribute)attrs.FirstOrDefault(
                    p => p.GetType() == typeof(ProtoMemberAttribute));
                if (protoAttr == null)
                {
                    SourceField attr = (SourceField)attrs.FirstOrDefault(
                       attribute => attribute.GetType() == (typeof(SourceField)));

                    _order = attr.Order;
                }
                else
                {
                    _order = protoAttr.Tag;
                }

                if (prop.PropertyType.BaseType == typeof(System.Enum))
                {
                    dct.Add(_order, prop.PropertyType);
                }
            }

            return dct;
        }

        /// <summary>
        /// Joins each entity's serialized string with the given separator; for example, two
        /// TagTexts with the separator "|" become "a^b|c^d".
        /// </summary>
        public static string SerializeEntity<T>(this List<T> entityList, string splitor)
            where T : ISourceEntity, new()
        {
            return string.Join(
                    splitor,
                    entityList.SerializeEntityToList().ToArray());
        }

        public static List<string> SerializeEntityToList<T>(this List<T> entityList)
            where T : ISourceEntity, new()
        {
            List<string> expandString = new List<string>();
            foreach (T entity in entityList)
            {
                expandString.Add(entity.Serialize());
            }
            return expandString;
        }


        /// <summary>
        /// The reverse of SerializeEntity: the string is split on the separator with
        /// StringHelper.SplitTrim, and each piece is decoded into its own entity.
        /// </summary>
        public static List<T> DeserializeEntity<T>(this string data, string splitor)
            where T : ISourceEntity, new()
        {
            return DeserializeEntityList<T>(
                StringHelper.SplitTrim(data, splitor).ToList());
        }

        public static List<T> DeserializeEntityList<T>(this List<string> dataList)
            where T : ISourceEntity, new()
        {
            List<T> tList = new List<T>();
            foreach (string data in dataList)
            {
                // A new T is built for every piece, and that piece's text is passed to its
                // Deserialize method.
                T t = new T();
                t.Deserialize(data);
                tList.Add(t);
            }
            return tList;
        }

    }
}
