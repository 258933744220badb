/*
 * Pairs a game value type with an integer amount, serializable as protobuf, as caret-joined text
 * and as a JSON-ready object. GameValueHelper treats a List<GameValue> as a lookup keyed by type,
 * reading amounts and adding to or overwriting them, and creates an entry on first change.
 */
#region

using System;
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

#endregion

namespace CYMEZO.Game
{
    [ProtoContract]
    public class GameValue : IJSON, ISourceEntity
    {
        /// <summary>
        /// 类型
        /// </summary>
        [ProtoMember(1)]
        public GameValueType Type { get; set; }

        /// <summary>
        /// 值
        /// </summary>
        [ProtoMember(2)]
        public int Value { get; set; } //数值

        #region ISourceEntity 成员

        public virtual string Serialize()
        {
            var sb = new System.Text.StringBuilder();
            // Type is written as its integer, so type 3 with value 50 gives "3^50".
            sb.Append((int) Type).Append("^");
            sb.Append(Value);
            return sb.ToString();
        }

        public virtual void Deserialize(string data)
        {
            string[] sParts = data.SplitTrim("^");
            Type = (GameValueType)sParts.GetInt(0);
            Value = sParts.GetInt(1);
        }

        #endregion

        public object ToJSON()
        {
            return new
            {
                Type = (int) Type,
                Value,
            };
        }
    }

    public static class GameValueHelper
    {
        /// <summary>
        /// Only the first entry of the given type is read, and a missing type counts as 0.
        /// </summary>
        public static int Get(this List<GameValue> list, GameValueType type)
        {
            var gameValue = list.Find(v => v.Type == type);
            return gameValue != null ? gameValue.Value : 0;
        }

        public static void Change(this List<GameValue> list, GameValueType type, int value, bool isSet = false)
        {
            var gameValue = list.Find(v => v.Type == type);
            // A new entry starts at 0, so a delta on a missing type sets it to that delta, floored
            // at zero.
            if (gameValue == null)
            {
                gameValue = new GameValue { Type = type };
                list.Add(gameValue);
            }
            if (!isSet)
            {
                gameValue.Value = (gameValue.Value + value);
                // Deltas never leave a value below zero, so 5 plus -8 becomes 0; the isSet branch
                // assigns without this floor.
                gameValue.Value = Math.Max(0, gameValue.Value);
            }
            else
            {
                gameValue.Value = value;
            }
        }
    }
}
