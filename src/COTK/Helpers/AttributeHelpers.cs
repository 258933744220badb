/*
 * Maps attribute types to display names through the language cache, and to slots in an attribute
 * array.
 */
using CYMEZO.Game;

namespace COTK.Helpers
{
  public static class AttributeHelpers
  {
    public static string GetAttributeName(int type)
    {
      // The lookup key is "ATTR" followed by the number; for example, type 3 looks up "ATTR3".
      return LanguageCache.Get("ATTR" + type);
    }

    /// <summary>
    /// 取得屬性值在Array中對應的Index
    /// </summary>
    /// <returns>屬性值在Array中對應的Index</returns>
    /// <param name="type">屬性值</param>
    public static int GetAttributeIndex(this AttributeType type)
    {
      // The slots do not follow the enum's own order: PhysicalDefense takes 3 and SpellAttack
      // takes 4, CriticalDamage takes 12 and HealingRatio takes 14, and any type not listed falls
      // back to its numeric enum value.
      switch (type)
      {
        case AttributeType.HitPoint:
          return 0;
        case AttributeType.MaxHitPoint:
          return 1;
        case AttributeType.PhysicalAttack:
          return 2;
        case AttributeType.SpellAttack:
          return 4;
        case AttributeType.SpellDefense:
          return 5;
        case AttributeType.PhysicalDefense:
          return 3;
        case AttributeType.PhysicalPenetration:
          return 6;
        case AttributeType.SpellPenetration:
          return 7;
        case AttributeType.HitChance:
          return 8;
        case AttributeType.DodgeChance:
          return 9;
        case AttributeType.CriticalChance:
          return 10;
        case AttributeType.HealingRatio:
          return 14;
        case AttributeType.CriticalDamage:
          return 12;
        default:
          return (int)type;
      }
    }
  }

}
