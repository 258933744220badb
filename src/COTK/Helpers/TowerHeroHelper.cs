/*
 * Copies hero HP between saved tower-hero records and battle units. Each tower hero is matched to
 * a package hero by UniqueID equal to HeroID, and that hero's Mob.MobID is matched to a team
 * member's ID. AssignToUnitDatas writes the saved HP in as initHP before battle, and
 * AssignToTowerHeroes writes current HP back out. AssignToBattleHeroInfo matches live units to
 * info entries by MobID.
 */
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using model.hero;
using model;

namespace COTK.Helpers
{
  public static class TowerHeroHelper
  {
    public static void AssignToUnitDatas(this List<TowerHero> towerHeroes, List<HeroContainer> myPackage, COTK.Models.UnitData[] myTeam)
    {
      foreach (var towerHero in towerHeroes)
      {
        var matchedHero = myPackage.Find(hero => { return hero.Hero.UniqueID == towerHero.HeroID; });
        // Tower heroes with no package entry, no hero or no mob are skipped and left as they are.
        if (matchedHero == null || matchedHero.Hero == null || matchedHero.Hero.Mob == null) continue;
        // Only the first team member with that mob ID receives the HP.
        var unit = myTeam.FirstOrDefault<COTK.Models.UnitData>(u => { return u.ID == matchedHero.Hero.Mob.MobID; });
        if (unit != null)
        {
          unit.initHP = towerHero.HP;
        }
      }
    }

    public static void AssignToTowerHeroes(this IBattleUnit[] myTeam, List<TowerHero> towerHeroes, List<HeroContainer> myPackage)
    {
      foreach (var towerHero in towerHeroes)
      {
        var matchedHero = myPackage.Find(hero => { return hero.Hero.UniqueID == towerHero.HeroID; });
        if (matchedHero == null || matchedHero.Hero == null || matchedHero.Hero.Mob == null) continue;
        // Reads the live HP of the matched unit into the saved record; records with no matched
        // unit keep their old HP.
        var unit = myTeam.FirstOrDefault<IBattleUnit>(u => { return u.Data.ID == matchedHero.Hero.Mob.MobID; });
        if (unit != null)
        {
          towerHero.HP = unit.getHP();
        }
      }
    }

    public static void AssignToBattleHeroInfo(this List<IBattleUnit> units, List<CYMEZO.Game.BattleHeroInfo> battleInfo)
    {
      // Every entry is zeroed first, so an entry whose MobID matches no unit in the list ends with
      // HP 0.
      battleInfo.ForEach(u => { u.HP = 0; });
      foreach (IBattleUnit unit in units)
      {
        // Null units, or units without data, are skipped.
        if (unit == null || unit.Data == null)
          continue;
        int mobID = unit.Data.ID;
        CYMEZO.Game.BattleHeroInfo matched = battleInfo.FirstOrDefault<CYMEZO.Game.BattleHeroInfo>(u => { return u.MobID == mobID; });
        if (matched != null)
        {
          matched.HP = unit.getHP();
        }
      }
    }
  }
}
