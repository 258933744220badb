using System;
using System.Collections.Generic;
using ProtoBuf;

namespace DrasaNia.Framework
{
	/// <summary>
	/// 这是个系统消息的类，它定义了消息的属性。
	/// </summary>
	[ProtoContract]
	public class Message
	{
		//-----------------[函数 - (M)initial + Message() + 初始化消息]------------------//
		public Message()
		{
		}

		/// <summary>
		/// 使用一个枚举来初始化消息
		/// </summary>
		/// <param name="type"></param>
        public Message(Enum type, int ticket = 0)
        {
			// Stores the enum's underlying integer, so renumbering the enum changes what the
			// receiver sees.
			this.Type = Convert.ToInt32(type);
            this.Ticket = ticket;
        }

		/// <summary>
		/// 消息的类型
		/// </summary>
		[ProtoMember(1)]
		public int Type;

		/// <summary>
		/// Tags 1 to 9 identify fields on the wire. Changing a tag breaks exchange with peers using
		/// the old numbers.
		/// </summary>
		[ProtoMember(2)]
		public int Ticket;

		/// <summary>
		/// UniqueID and ThreadID have no tag, so they are never sent and are lost by DeepClone.
		/// </summary>
		public Guid UniqueID;

		public int ThreadID;

		/// <summary>
		/// 一个Bool列表
		/// </summary>
		[ProtoMember(3)]
		public List<bool> Bool = new List<bool>();


		/// <summary>
		/// 一个Int列表
		/// </summary>
		[ProtoMember(4)]
		public List<int> Int = new List<int>();

		/// <summary>
		/// 一个Double列表
		/// </summary>
		[ProtoMember(5)]
		public List<double> Dbl = new List<double>();

		/// <summary>
		///一个string列表
		/// </summary>
		[ProtoMember(6)]
		public List<string> Str = new List<string>();

		/// <summary>
		///一个DateTime列表
		/// </summary>
		[ProtoMember(7)]
		public List<DateTime> Dat = new List<DateTime>();

		/// <summary>
        ///一个byte[]列表
        /// </summary>
        [ProtoMember(8)]
        public List<byte[]> Obj = new List<byte[]>();

		/// <summary>
		/// Set from the local clock when the instance is constructed, in 100-nanosecond ticks
		/// shifted by a fixed offset and held as a double.
		/// </summary>
		[ProtoMember(9)]
		public double ServerTime = DateTime.Now.Ticks - 621355968000000000L;


		//------------------------[函数 - (F)add + 增加到对应的列表中]----------------------
		/// <summary>
		/// 增加一个bool到列表中
		/// </summary>
		/// <param name="value"></param>
		public void AddBool(bool value)
		{
			Bool.Add(value);
		}

		/// <summary>
		/// 增加一个Int到列表中
		/// </summary>
		/// <param name="value"></param>
		public void AddInt(int value)
		{
			Int.Add(value);
		}
		
		public void AddInt(Enum value)
        {
            Int.Add(Convert.ToInt32(value));
        }

		/// <summary>
		/// 增加一个Double到列表中
		/// </summary>
		/// <param name="value"></param>
		public void AddDouble(double value)
		{
			Dbl.Add(value);
		}

		/// <summary>
		/// 增加一个string到列表中
		/// </summary>
		/// <param name="value"></param>
		public void AddString(string value)
		{
			// A null string is stored as empty, so Str never holds null.
			Str.Add(value??string.Empty);
		}

		/// <summary>
		/// 增加一个Datetime到列表中
		/// </summary>
		/// <param name="value"></param>
		public void AddDateTime(DateTime value)
		{
			Dat.Add(value);
		}

		/// <summary>
		/// 增加一个Obj到列表中
		/// </summary>
		/// <param name="value"></param>
        public void AddObj<T>(T value)
        {
            // Null values are skipped silently, so Obj positions do not match the number of AddObj
            // calls.
            if(value!=null)
                Obj.Add(SerializationHelper.Serialize<T>(value));
        }

        /// <summary>
        /// Bytes are cached after the first serialization. Lists changed later are not reflected
        /// unless forceUpdate is passed.
        /// </summary>
        private byte[] _data;

        public byte[] GetData(bool forceUpdate = false)
        {
            if (_data == null || forceUpdate)
                SetData(forceUpdate);

            return _data;
        }

        public void SetData(bool forceUpdate = false)
        {
            if (_data == null || forceUpdate)
                _data = SerializationHelper.Serialize<Message>(this);
        }

	}
}
