/*
 * One effect entry with a group, an order, an effect ID and string parameters, which can be
 * written to protobuf, to a caret-delimited string or to a short-keyed anonymous JSON object.
 * Serialize and Deserialize share one layout: Group^Order^EffectID^values, with the values joined
 * by '|'. Data resolves the EffectSource through Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DrasaNia.Framework;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 效果影响
    /// </summary>
    [ProtoContract]
    public class GameEffect : IEffectUser, IJSON, ISourceEntity
    {
        #region Constructors (1)

        public GameEffect()
        {
            // The list starts empty so Serialize and ToJSON work before any values are set;
            // Deserialize replaces it.
            EffectValues = new List<string>();
        }

        #endregion Constructors

        #region Properties (5)

        [ProtoMember(1)]
        public int Group
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int Order
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int EffectID
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public List<string> EffectValues
        {
            get;
            set;
        }

        /// <summary>
        /// Not serialized; filled by Refresh.
        /// </summary>
        private EffectSource _effect;

        public EffectSource Data
        {
            get
            {
                // Refresh runs only when the cached source fails validation and EffectID is
                // positive, so an effect with ID 0 keeps whatever is cached.
                if (SourceHelper.ValidateSource(_effect) == false && EffectID > 0)
                {
                    Refresh();
                }

                return _effect;
            }
        }

        public string Serialize()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Group).Append("^");
            result.Append(Order).Append("^");
            result.Append(EffectID).Append("^");
            // With Group 1, Order 2, EffectID 30 and values a and b, this yields "1^2^30^a|b".
            // Values must not contain '^' or '|', because Deserialize splits on both.
            result.Append(string.Join("|", EffectValues.ToArray()));

            return result.ToString();
        }

        public void Deserialize(string data)
        {
            string[] datas = StringHelper.SplitTrim(data, "^");
            this.Group = LinqHelper.GetInt(datas, 0, 0);
            this.Order = LinqHelper.GetInt(datas, 1, 0);
            this.EffectID = LinqHelper.GetInt(datas, 2, 0);

            // Position 3 holds all the values as one string, which is split again on '|'.
            this.EffectValues = StringHelper.SplitTrim(LinqHelper.GetString(datas, 3, string.Empty), "|").ToList();
        }

        public void Refresh()
        {
            // LoadMethod is called directly on the fetched source, so the cache must hold an entry
            // for EffectID whenever Refresh is called.
            _effect = SourceCache<EffectSource>.GetSource(EffectID);
            _effect.LoadMethod();
        }

        #endregion Properties

        #region Methods (1)

        // Public Methods (2) 

        public object ToJSON()
        {
            return new
            {
                group = Group,
                order = Order,
                
                eid = EffectID,
                
                vs = EffectValues
            };
        }

        public string DisplayName
        {
            get 
            {
                // With no resolvable source the name is empty. Otherwise, Order 3 with a source
                // named X gives "3 X".
                if (Data == null)
                {
                    return string.Empty;
                }

                return string.Format("{0} {1}", Order, Data.Name);
            }
        }

        #endregion Methods
    }
}
