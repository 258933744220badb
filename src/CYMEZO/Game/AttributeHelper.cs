using System;
using UnityEngine;
using DrasaNia.Framework;
using System.Collections.Generic;

namespace CYMEZO.Game
{
    /// <summary>
    /// Extension helpers that read, change, cap, merge, clone and randomise a combat user's
    /// attribute table.
    /// </summary>
    public static class AttributeHelper
    {
        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <returns>
        /// The attribute value.
        /// </returns>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='type'>
        /// Attribute.
        /// </param>
        public static int GetAttributeValue(this ICombatUser user, AttributeType type, double increaseValue = 0)
        {
            // With no user or no such attribute, the increase is returned alone, rounded to the
            // nearest int.
            if (user == null || !user.AttributeTable.HasValue(type))
            {
                return Convert.ToInt32(increaseValue);
            }
            else
            {
                return user.AttributeTable.GetValue(type).Calculate(increaseValue);
            }
        }
        /// <summary>
        /// Sets the attribute value.
        /// </summary>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='attributeType'>
        /// Attribute.
        /// </param>
        public static void SetAttributeValue(this ICombatUser user, AttributeType attributeType, int value)
        {
            // Negative values are stored as zero, and the stored entry is replaced by one with no
            // percentage or flag.
            user.AttributeTable.SetValue(attributeType, new AttributeValue
                                          {
                Type = attributeType,
                Value = value > 0 ? value : 0
            });
        }
        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <returns>
        /// The attribute.
        /// </returns>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='type'>
        /// Type.
        /// </param>
        public static AttributeValue GetAttribute(this ICombatUser user, AttributeType type)
        {
            if (user == null || !user.AttributeTable.HasValue(type))
            {
                return null;
            }
            else
            {
                return user.AttributeTable.GetValue(type);
            }
        }
        /// <summary>
        /// Changes the attribute with limit.
        /// </summary>
        /// <returns>
        /// The attribute with limit.
        /// </returns>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='attributeType'>
        /// Attribute type.
        /// </param>
        /// <param name='limitType'>
        /// Limit type.
        /// </param>
        /// <param name='changeValue'>
        /// Change value.
        /// </param>
        public static int ChangeAttributeWithLimit(this ICombatUser user, AttributeType attributeType, AttributeType limitType, int changeValue)
        {
            // Returns the actual change after capping, e.g. value 80, limit 100, change +30 gives
            // 100 and returns 20.
            int beforeValue = user.GetAttributeValue(attributeType);

            int rtnValue = user.SetAttributeWithLimit(attributeType, limitType, beforeValue + changeValue);

            return rtnValue - beforeValue;
        }
        /// <summary>
        /// Sets the attribute with limit.
        /// </summary>
        /// <returns>
        /// The attribute with limit.
        /// </returns>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='attributeType'>
        /// Attribute type.
        /// </param>
        /// <param name='limitType'>
        /// Limit type.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        public static int SetAttributeWithLimit(this ICombatUser user, AttributeType attributeType, AttributeType limitType, int value)
        {
            // Caps only from above; a value below zero is stored as zero by SetAttributeValue, but
            // the uncapped value is still returned.
            int limitValue = user.GetAttributeValue(limitType);

            value = value < limitValue ? value : limitValue;
            user.SetAttributeValue(attributeType, value);

            if (attributeType == AttributeType.HitPoint)
            {
                user.SetAttributeValue(attributeType, value);
            }
            return value;
        }
        /// <summary>
        /// Adds the attribute by list. Normally, stack number is 1, that means add attribute by adding value 
        /// </summary>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='valueList'>
        /// Value list.
        /// </param>
        /// <param name='stackNumber'>
        /// Stack number.
        /// </param>
        public static void AddAttribute(this ICombatUser user, List<AttributeValue> valueList, int stackNumber = 1)
        {
            foreach (var a in valueList)
            {
                user.AddAttribute(a.Type, a.Value, a.PercentageValue, stackNumber);
            }
        }
        /// <summary>
        /// Adds the attribute. Normally, stack number is 1, that means add attribute by adding value 
        /// </summary>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        public static void AddAttribute(this ICombatUser user, AttributeValue value, int stackNumber = 1)
        {
            if (value == null) { return; }
            user.AddAttribute(value.Type, value.Value, value.PercentageValue, stackNumber);
        }
        /// <summary>
        /// stackNumber multiplies both parts, e.g. value 5 with 3 stacks adds 15.
        /// </summary>
        public static void AddAttribute(this ICombatUser user, AttributeType type, int value = 0, double percentageValue = 0, int stackNumber = 1)
        {
            if (!user.AttributeTable.HasValue(type))
            {
                user.AttributeTable.Add(new AttributeValue
                {
                    Type = type,
                    Value = value * stackNumber,
                    PercentageValue = percentageValue * stackNumber
                });
            }
            else
            {
                // The existing entry is changed in place, so a MaxHitPoint change also rescales
                // HitPoint.
                user.RenewAttribute(type, value * stackNumber, percentageValue * stackNumber);
            }
        }
        /// <summary>
        /// Removes the attribute.
        /// </summary>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        public static void RemoveAttribute(this ICombatUser user, AttributeValue value, int stackNumber = 1)
        {
            // Removing an absent attribute does nothing, leaving no negative entry behind.
            if (!user.AttributeTable.HasValue(value.Type)) { return; }
            user.RenewAttribute(value.Type, value.Value * stackNumber * -1, value.PercentageValue * stackNumber * -1);
        }
        /// <summary>
        /// Renews the attribute.
        /// </summary>
        /// <param name='user'>
        /// User.
        /// </param>
        /// <param name='type'>
        /// Type.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        private static void RenewAttribute(this ICombatUser user, AttributeType type, int value, double percentageValue)
        {
            // Taken before the change so the HitPoint ratio uses the old maximum.
            int oldValue = user.GetAttributeValue(type);
            AttributeValue v = user.AttributeTable.GetValue(type);

            v.Value += value;
            v.PercentageValue += percentageValue;

            switch (type)
            {
                case AttributeType.MaxHitPoint:
                    int newHitPoint = user.GetAttributeValue(AttributeType.MaxHitPoint);
                    // Keeps the current HitPoint share, e.g. 50 of 100 becomes 100 when the
                    // maximum rises to 200; a non-positive old maximum counts as full.
                    double percent = oldValue > 0 ? (double)user.GetAttributeValue(AttributeType.HitPoint) / oldValue : 1; // if max <= 0 then 100%
                    user.SetAttributeValue(AttributeType.HitPoint, Convert.ToInt32(newHitPoint * percent));
                    // Rounding or an old HitPoint above the maximum could exceed the new maximum,
                    // so it is capped.
                    if (user.GetAttributeValue(AttributeType.HitPoint) > newHitPoint)
                    {
                        user.SetAttributeValue(AttributeType.HitPoint, newHitPoint);
                    }
                    break;
            }
        }
        /// <summary>
        /// Clone the specified attribute.
        /// </summary>
        /// <param name='attribute'>
        /// Attribute.
        /// </param>
        public static AttributeValue Clone(this AttributeValue attribute)
        {
            // Builds a new AttributeValue, so changing the copy leaves the original untouched.
            return new AttributeValue(attribute.Type, attribute.Value, attribute.PercentageValue, attribute.Flag);
        }
        /// <summary>
        /// Clone the specified attributeList.
        /// </summary>
        /// <param name='attributeList'>
        /// Attribute list.
        /// </param>
        public static List<AttributeValue> Clone(this List<AttributeValue> attributeList)
        {
            List<AttributeValue> o = new List<AttributeValue>();

            foreach (var attribute in attributeList)
            {
                o.Add(attribute.Clone());
            }

            return o;
        }
        /// <summary>
        /// To the attribute list.
        /// </summary>
        /// <returns>
        /// The attribute list.
        /// </returns>
        /// <param name='attributeList'>
        /// Attribute list.
        /// </param>
        /// <param name='minQuality'>
        /// Minimum quality.
        /// </param>
        /// <param name='averageQuality'>
        /// Average quality.
        /// </param>
        /// <param name='maxQuality'>
        /// Max quality.
        /// </param>
        /// <param name='ran'>
        /// Ran.
        /// </param>
        public static List<AttributeValue> ToAttributeList(this List<RandomAttribute> attributeList,
                                                           int minQuality, int averageQuality, int maxQuality,
                                                           System.Random ran = null)
        {
            List<AttributeValue> li = new List<AttributeValue>();

            foreach (var a in attributeList)
            {
                bool isNegative = a.Flag < 0;

                int diff = a.MaxValue - a.MinValue;
                // A quality level from the given min, average and max is clamped to 1..100 and
                // used as a percentage along MinValue..MaxValue.
                int rnd = MathHelper.GetRandomLevel(maxQuality, averageQuality, minQuality, ran).GetBetween(1, 100);
                // Negative-flag attributes always take quality 0, so their value is always
                // MinValue.
                int modQuality = isNegative ? 0 : ModifyQuality(diff, rnd, ran);
                // E.g. MinValue 10, MaxValue 30, quality 50 gives 10 + 20 × 0.5 = 20.
                int value = Convert.ToInt32(a.MinValue + (diff * (modQuality / 100d)));

                // negative attribute flag must be negative
                int flag = isNegative ? -1 : modQuality;

                // get fixed items, attribute always 100%
                if (!isNegative && a.MinValue == a.MaxValue)
                {
                    flag = 100;
                }

                li.Add(new AttributeValue(a.Type, value, 0, flag));
            }

            return li;
        }

        private static int ModifyQuality(int diff, int quality, System.Random ran)
        {
            // Ranges of 0 or at least 100 keep the roll as it is.
            if (diff <= 0 || diff >= 100) { return quality; }

            // Rounds quality down to a whole step of the range, e.g. diff 4 and quality 60:
            // floor(2.4) = 2, 2 / 4 × 100 = 50.
            int tmQty = Convert.ToInt32(Math.Floor(diff * (quality / 100d)) / diff * 100);

            return tmQty.GetBetween(1, 100);
        }
        /// <summary>
        /// Have the specified attribute type element
        /// </summary>
        /// <param name='list'>
        /// List.
        /// </param>
        /// <param name='type'>
        /// Type.
        /// </param>
        public static bool HasValue(this List<AttributeValue> list, AttributeType type)
        {
            return list.Has(att => att.Type == type);
        }
        /// <summary>
        /// Gets the attribute value.
        /// </summary>
        /// <returns>
        /// The value.
        /// </returns>
        /// <param name='list'>
        /// List.
        /// </param>
        /// <param name='type'>
        /// Type.
        /// </param>
        public static AttributeValue GetValue(this List<AttributeValue> list, AttributeType type)
        {
            // A missing type yields a new default AttributeValue that is not in the list, so
            // changes to it are lost.
            AttributeValue rtn = list.Find(att => att.Type == type);

            return rtn != null ? rtn : new AttributeValue();
        }
        /// <summary>
        /// Sets the attribute value
        /// </summary>
        /// <param name='list'>
        /// List.
        /// </param>
        /// <param name='type'>
        /// Type.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        public static void SetValue(this List<AttributeValue> list, AttributeType type, AttributeValue value)
        {
            // Only the first entry of the type is replaced; with none, the value is appended.
            int idx = list.FindIndex(att => att.Type == type);

            if (idx >= 0)
            {
                list[idx] = value; //rewrite value
            }
            else
            {
                list.Add(value); // create new one
            }
        }
        /// <summary>
        /// Combine two lists
        /// </summary>
        /// <param name='list'>
        /// 舊清單.
        /// </param>
        /// <param name='newList'>
        /// 新清單.
        /// </param>
        public static void Combine(this List<AttributeValue> list, List<AttributeValue> newList)
        {
            foreach (AttributeValue att in newList)
            {
                // New types are copied, so later merges never change entries of newList.
                if (!list.HasValue(att.Type))
                {
                    list.Add(new AttributeValue
                    {
                        Type = att.Type,
                        Value = att.Value,
                        PercentageValue = att.PercentageValue,
                        Flag = att.Flag
                    });
                }
                else
                {
                    AttributeValue av = list.GetValue(att.Type);

                    // Existing entries keep their own Flag; only Value and PercentageValue are
                    // summed.
                    av.Value += att.Value;
                    av.PercentageValue += att.PercentageValue;
                }
            }
        }
        /// <summary>
        /// Calculate the specified attribute and attribute value.
        /// Value + AddValue x (1 + Percentage)
        /// </summary>
        /// <param name='attribute'>
        /// Attribute.
        /// </param>
        /// <param name='v'>
        /// V.
        /// </param>
        public static int Calculate(this AttributeValue attribute, double v = 0)
        {
            if (attribute == null) { return 0; }

            // PercentageValue is in percent and the result is rounded up, e.g. Value 100, v 0, 15%
            // gives ceil(115) = 115.
            return (int)Math.Ceiling((attribute.Value + v) * (1 + attribute.PercentageValue / 100));
        }
    }
}
