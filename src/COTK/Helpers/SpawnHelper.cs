/*
 * Builds battle data for a spawn from the mob definition that SourceCache returns for its MobID.
 * GetList gives a map from skill ID to level, and GetUnitData gives a defender-side unit that
 * takes the spawn's level and bonus factors.
 */
using System.Collections.Generic;

using CYMEZO.Game;

using COTK.Models;
using COTK.Models.Enumerations;

using DrasaNia.Framework;

namespace COTK.Helpers
{
  public static class SpawnHelper
  {
    public static Dictionary<int, int> GetList(this BattleSpawn spawn)
    {
      MobSource mobSrc = SourceCache<MobSource>.GetSource(spawn.MobID);
      Dictionary<int, int> skillList = new Dictionary<int, int>();
      foreach (var skl in mobSrc.SkillList)
      {
        // When a skill ID appears twice, the first entry's level is kept.
        if (!skillList.ContainsKey(skl.SkillID))
        {
          skillList.Add(skl.SkillID, skl.Level);
        }
      }
      return skillList;
    }

    public static UnitData GetUnitData(this BattleSpawn spawn)
    {
      int mobId = spawn.MobID;
      MobSource mobSrc = SourceCache<MobSource>.GetSource(mobId);
      UnitData unit = new UnitData(mobSrc.MobID);
      {
        // A spawn that is not a boss becomes a static unit.
        if (spawn.IsBoss)
          unit.unitType = BattleUnitType.BOSS;
        else
          unit.unitType = BattleUnitType.STATIC_UNIT;
      }

      unit.side = model.GameSide.defencer;
      unit.level = spawn.Level;
      // Unlike GetList, this copies the mob's skill list as it is, duplicates included.
      unit.skills.AddRange(mobSrc.SkillList);
      // The casts truncate toward zero, so a factor of 1.9 becomes a bonus of 1.
      unit.extraHP = (int)spawn.HPFactor;
      unit.extraPhyDmg = (int)spawn.PhysicalAttackFactor;
      unit.extraArmor = (int)spawn.PhysicalDefenseFactor;
      unit.extraSpellDmg = (int)spawn.SpellAttackFactor;
      unit.extraResistance = (int)spawn.SpellDefenseFactor;
      return unit;
    }

  }
}
