/*
 * Converts a BattleInfo into the BattleData a battle runs from, choosing the work by info.Type.
 * Every type gets the fury limits, the player id and the battle id. Campaign and Legend build one
 * BattleMap per wave from the BattleSource spawn list, then fill random cells from a shared pool.
 * Arena builds attacker and defender wave lists and calls Randomize on the defender one. Tower
 * places the defender waves on one map as static units, shifts attacker levels by
 * LevelAdjustHelper and adds a boss in InitTowerMap. All map writes go through the BattleMapHelper
 * extensions, which never overwrite an occupied cell.
 */
namespace COTK.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using COTK.Models;
    using COTK.Models.Enumerations;
    using UnityEngine;
    using CYMEZO.Game;
    using DrasaNia.Framework;

    using model;
    
    using model.hero;

    public static class BattleInfoHelper
    {
        /// <summary>
        /// Prefix joined with BattleSource.SceneName to form sceneName.
        /// </summary>
        private static readonly string MAP = "map";

        /// <summary>
        /// A type other than Campaign, Legend, Arena or Tower returns with only the common fields
        /// set above.
        /// </summary>
        public static BattleData TransformTo(this BattleInfo info)
        {
            BattleType battleType = info.Type;
            BattleData btlData = new BattleData();
            btlData.MaxFury = GameManager.getInstance().getConfig().GetFuryConfig().MaxFury;
            btlData.FuryIncreSpeed = GameManager.getInstance().getConfig().GetFuryConfig().FuryIncre;
            btlData.playerID = LocalCache.Gamer.GamerID;
            btlData.battleResult.BattleID = info.UniqueID;
            // Campaign and Legend share the per-wave map building and differ only in auto mode,
            // battle mode, campaign id, reward and history.
            if (battleType == BattleType.Campaign || battleType == BattleType.Legend)
            {
                btlData.DailyReviveTimes = info.Var.DailyReviveTimes;
                btlData.InitFury = GameManager.getInstance().getConfig().GetFuryConfig().InitPVEFury;
                // Only the Campaign path assigns history, so for Legend it is still null when the
                // history is filled in at the end.
                CampaignHistory history = null;
                if (battleType == BattleType.Campaign)
                {
                    // GetCampaignHistory must return a record here because StarLevel is read at
                    // once. Auto battle is on only at star level 3.
                    history = LocalCache.Gamer.GetCampaignHistory(info.BattleID);
                    if (history.StarLevel == 3)
                    {
                        btlData.autoEnable = true;
                    }
                    else
                    {
                        btlData.autoEnable = false;
                    }
                }
                if (battleType == BattleType.Campaign)
                {
                    btlData.battleType = BattleMode.BATTLE_PVE;
                }
                else if (battleType == BattleType.Legend)
                {
                    btlData.battleType = BattleMode.BATTLE_LEGEND;
                }
                BattleSource battleSource = SourceCache<BattleSource>.GetSource(info.BattleID);
                btlData.sceneName = MAP + battleSource.SceneName;
                List<BattleMap> list = new List<BattleMap>();

                int sceneIndex = 0;
                List<UnitData> units = new List<UnitData>();
                List<BattleSpawn> spawnPool = new List<BattleSpawn>();
                // Spawns in group -1 belong to no wave and form the pool for the random fills of
                // every wave.
                battleSource.SpawnList.ForEach(delegate(BattleSpawn u)
                {
                    if (u.Group == -1)
                    {
                        spawnPool.Add(u);
                    }
                });
                // Maps are added in wave order, so a unit's SceneID (sceneIndex) equals the index
                // of its map in battleMaps.
                foreach (BattleWave wave in battleSource.WaveList)
                {
                    BattleMap map = new BattleMap(BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT);
                    list.Add(map);
                    int bossx = 0, bossy = 0;
                    battleSource.SpawnList.ForEach(delegate(BattleSpawn u)
                    {
                        // Only spawns of this wave's group with X of 0 or more are fixed
                        // placements.
                        if (u.Group == wave.Group && u.X >= 0)
                        {
                            UnitData unitData = u.GetUnitData();
                            // HeroWikiList collects each distinct hero id across all waves.
                            HeroSource hero = global::HeroHelper.GetHeroByMobID(unitData.ID);
                            if (!btlData.battleResult.HeroWikiList.Contains(hero.HeroID))
                            {
                                btlData.battleResult.HeroWikiList.Add(hero.HeroID);
                            }
                            // When a battle has several boss units, the last one processed becomes
                            // finalBoss.
                            if (unitData.unitType == BattleUnitType.BOSS)
                            {
                                btlData.finalBoss = unitData;
                            }
                            unitData.side = GameSide.defencer;
                            // X is mirrored so that X 0 lands in the rightmost column, and the
                            // lane picks the row. If LINECOUNT were 3, lane 2 would map to row
                            // 3*2+1 = 7.
                            map.setUnitData(bossx = BattleConstants.MAP_WIDTH - 1 - u.X, bossy = BattleConstants.LINECOUNT * u.LaneIndex + 1, unitData);
                            units.Add(unitData);
                            unitData.SceneID = sceneIndex;
                        }
                    });

                    // Each wave adds RandomNumber units drawn from the pool; with an empty pool
                    // the loop adds nothing.
                    for (int num = wave.RandomNumber; num > 0; num--)
                    {
                        if (spawnPool.Count > 0)
                        {
                            // The integer Random.Range excludes its maximum, so the index falls
                            // between 0 and Count-1.
                            int randIdx = UnityEngine.Random.Range(0, spawnPool.Count) % spawnPool.Count;
                            BattleSpawn unit = spawnPool[randIdx];
                            // The wave's RandomLevel is set on the spawn before its unit data is
                            // built.
                            unit.Level = wave.RandomLevel;
                            UnitData unit2 = unit.GetUnitData();

                            // Up to 100 random tries look for a free cell; if all of them hit
                            // occupied cells, the unit is not placed. These units are not added to
                            // units, so AssignLoot does not see them and no side or SceneID is set
                            // here.
                            int times = 100;
                            while (times > 0)
                            {
                                --times;
                                // y is a column among the last six and x is a row of 0, LINECOUNT
                                // or 2*LINECOUNT; they are passed in that order as (x, y).
                                int y = BattleConstants.MAP_WIDTH - 1 - UnityEngine.Random.Range(0, 6);
                                int x = BattleConstants.LINECOUNT * UnityEngine.Random.Range(0, 3);
                                if (map.getUnitData(y, x) == null)
                                {
                                    map.setUnitData(y, x, unit2);
                                    break;
                                }
                            }
                        }
                    }
                    sceneIndex++;
                }

                
                // For Legend this GameValue keeps its defaults and is still appended to
                // resourceLoot below.
                GameValue item = new GameValue();
                if (battleType == BattleType.Campaign)
                {
                    CampaignSource campaignSource = SourceCache<CampaignSource>.GetSource(info.Var.CampaignID);
                    btlData.CampaignID = info.Var.CampaignID;
                    // The drop list is spread over the fixed spawn units collected above.
                    BattleUnitHelpers.AssignLoot(units, info.DropList, campaignSource);
                    item.Type = GameValueType.Exp;
                    item.Value = Calculation.Instance().GetCampaignRewardExp(campaignSource);
                }
                else if (battleType == BattleType.Legend)
                {
                    LegendCampaignSource legendCampaignSource = SourceCache<LegendCampaignSource>.GetSource(info.Var.LegendCampaignID);
                    // Legend stores the battle id, not a campaign id, in CampaignID.
                    btlData.CampaignID = info.BattleID;
                }
				btlData.battleMaps = list.ToArray();
                btlData.loots = info.DropList;
                btlData.resourceLoot = info.ValueList;
                // The attacker waves drop dead heroes, and their total gives HeroCount.
                btlData.attackerWaveList = BattleUnitGroupHelper.GetWaveList(info.GroupList, GameSide.attacker, true);
                btlData.resourceLoot.Add(item);
                btlData.HeroCount = btlData.attackerWaveList.getTotalCount();
                btlData.history = history;
                // This is always true for Legend, so Legend gets a fresh history with TotalTimes
                // set to 1.
                if (battleType == BattleType.Legend && history == null)
                {
                    btlData.history = new CampaignHistory();
                    btlData.history.TotalTimes = 1;
                }
            }
            else if (battleType == BattleType.Arena)
            {
                // Arena keeps one defender wave list with dead heroes included (ignoreDead false).
                btlData.InitFury = GameManager.getInstance().getConfig().GetFuryConfig().InitPVPFury;
                btlData.battleType = battleType.GetBattleMode();
                BattleSource battleSource2 = SourceCache<BattleSource>.GetSource(info.BattleID);
                btlData.sceneName = MAP + battleSource2.SceneName;
                btlData.attackerWaveList = BattleUnitGroupHelper.GetWaveList(info.GroupList, GameSide.attacker, true);
                btlData.defencerWaveList = new WaveList[]
                {
					BattleUnitGroupHelper.GetWaveList(info.GroupList, GameSide.defencer, false)
                };
                if (battleType == BattleType.Arena)
                {
                    foreach (WaveList waveList in btlData.defencerWaveList)
                    {
                        waveList.Randomize();
                    }
                }
            }
            else if (battleType == BattleType.Tower)
            {
                // num2 is the floor being attempted, one past CurrentFloor, and is passed to
                // AdjustLevel.
                int num2 = LocalCache.Gamer.TowerData.CurrentFloor + 1;
                // Tower fury starts from the stored tower energy, not from the fury config.
                btlData.InitFury = LocalCache.Gamer.TowerData.Energy;
                btlData.battleType = battleType.GetBattleMode();
                Debug.Log("battle id : " + info.BattleID);
                BattleSource battleSouce = SourceCache<BattleSource>.GetSource(info.BattleID);
                // list3 keeps at most the first five entries of GetHerosByPower(false), and their
                // levels feed the level adjustment.
                List<HeroContainer> herosByPower = LocalCache.Gamer.GetHerosByPower(false);
                List<HeroContainer> list3 = new List<HeroContainer>();
                foreach (HeroContainer item2 in herosByPower)
                {
                    list3.Add(item2);
                    if (list3.Count >= 5)
                    {
                        break;
                    }
                }
                btlData.sceneName = BattleInfoHelper.MAP + battleSouce.SceneName;
                FormationHero formationHero = null;
                // Any exception from the leader lookup is logged, and formationHero stays null.
                try
                {
                    formationHero = LocalCache.Gamer.FormationGroupList.Find((FormationGroup u) => u.FormationID == LocalCache.Gamer.CurrentFormationID).HeroList.Find((FormationHero h) => h.IsLeader);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
                // Here the attacker keeps dead heroes (false) and the defender drops them (true),
                // the opposite of the Arena call.
                btlData.attackerWaveList = BattleUnitGroupHelper.GetWaveList(info.GroupList, GameSide.attacker, false);
                WaveList waveList2 = BattleUnitGroupHelper.GetWaveList(info.GroupList, GameSide.defencer, true);

                btlData.towerHeroes = info.Var.TowerHeroList;
                btlData.enemyHeroes = BattleUnitGroupHelper.GetBattleHeroes(info.GroupList, GameSide.defencer);
                int[] playerHeroLevels = list3.Select((HeroContainer u) => u.Hero.Level).ToArray<int>();
                int[] array2 = waveList2.GetAllUnitData().Select((UnitData u) => u.level).ToArray<int>();
                // num3 is an offset added to every attacker unit's level, computed from the
                // player's top levels, the defender levels and the floor.
                int num3 = LevelAdjustHelper.AdjustLevel(playerHeroLevels, array2, num2);
                UnitData[] allUnitData = btlData.attackerWaveList.GetAllUnitData();
                for (int j = 0; j < allUnitData.Count<UnitData>(); j++)
                {
                    allUnitData[j].level += num3;
                }
                // Tower heroes are applied to the attacker units only when both lists exist.
                UnitData[] allUnitData2 = btlData.attackerWaveList.GetAllUnitData();
                if (btlData.towerHeroes != null && allUnitData2 != null)
                {
                    TowerHeroHelper.AssignToUnitDatas(btlData.towerHeroes, LocalCache.Gamer.HeroList, allUnitData2);
                }
                BattleMap battleMap = new BattleMap(BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT);
                // Each stored tower buff id becomes a level-0 skill that InitTowerMap gives to the
                // boss.
                List<int> buffList = LocalCache.Gamer.TowerData.Data.BuffList;
                List<MobSkill> list7 = new List<MobSkill>();
                foreach (int item3 in buffList)
                {
                    list7.Add(new MobSkill
                    {
                        SkillID = item3,
                        Level = 0
                    });
                }
                InitTowerMap(waveList2, battleMap, btlData, battleSouce, list7);
                btlData.battleMaps = new BattleMap[]
                {
                    battleMap
                };
            }
            
            return btlData;
        }

        /// <summary>
        /// Walks the waves from last to first. Each wave goes in the column width - 6 + 1.5*i,
        /// rounded, with slot j in row 3*j+1, so slots 0, 1 and 2 fall in rows 1, 4 and 7. Every
        /// placed unit becomes a STATIC_UNIT, and its level is added to the total.
        /// </summary>
        private static void InitTowerMap(WaveList defencerWaveList, BattleMap map, BattleData battleData, BattleSource btlSource, List<MobSkill> additionalSkill)
        {
            int waveCount = defencerWaveList.getWaveCount();
            int totalLevelCount = 0;
            for (int i = waveCount - 1; i >= 0; i--)
            {
                UnitData[] wave = defencerWaveList.getWave(i);
                int num2 = Mathf.RoundToInt(map.width - 6f + i * 1.5f);
                if (wave != null)
                {
                    for (int j = 0; j < wave.Length; j++)
                    {
                        if (wave[j] != null)
                        {
                            wave[j].unitType = BattleUnitType.STATIC_UNIT;
                            map.setUnitData(num2, j * 3 + 1, wave[j]);
                            totalLevelCount += wave[j].level;
                        }
					}
				}
            }
            // The boss level is the summed unit levels divided by the number of waves, not by the
            // number of units: two waves whose units total 30 levels give 15. With no waves it
            // stays at the total, 0.
            int num3 = totalLevelCount;
            if (waveCount > 0)
            {
                num3 = totalLevelCount / waveCount;
            }
            // The boss comes from the spawn whose group equals the current floor; without one, a
            // new UnitData(1) is used.
            BattleSpawn battleSpawn = btlSource.SpawnList.FirstOrDefault((BattleSpawn spw) => spw.Group == LocalCache.Gamer.TowerData.CurrentFloor);
            UnitData unitData = new UnitData(1);
            if (battleSpawn != null)
            {
                unitData = battleSpawn.GetUnitData();
            }
            // The boss is placed only if the middle cell of the last column is free; otherwise it
            // is not set as finalBoss and gets no extra skills.
            if (map.getUnitData(map.width - 1, map.height / 2) == null)
            {
                unitData.side = GameSide.defencer;
                unitData.unitType = BattleUnitType.BOSS;
                map.setUnitData(map.width - 1, map.height / 2, unitData);
                unitData.level = num3;
                if (battleData != null)
                {
                    battleData.finalBoss = unitData;
                }
                if (additionalSkill != null)
                {
                    additionalSkill.ForEach(delegate(CYMEZO.Game.MobSkill skl)
                    {
                        UnityEngine.Debug.Log(skl.SkillID.ToString() + ":" + skl.Data.Description);
                    });
                    // The tower buff skills are added after the boss's own skills.
                    unitData.skills.AddRange(additionalSkill);
                }
            }
        }
        /// <summary>
        /// Returns the first skill whose data type is Normal, or null when there is none; the two
        /// methods below do the same for Passive and Leader.
        /// </summary>
        static public CYMEZO.Game.MobSkill GetNormalSkill(this List<CYMEZO.Game.MobSkill> skills)
        {
            return skills.FirstOrDefault(u => u.Data.Type == SkillType.Normal);
        }

        static public CYMEZO.Game.MobSkill GetPassiveSkill(this List<CYMEZO.Game.MobSkill> skills)
        {
            return skills.FirstOrDefault(u => u.Data.Type == SkillType.Passive);
        }

        static public CYMEZO.Game.MobSkill GetLeaderSkill(this List<CYMEZO.Game.MobSkill> skills)
        {
            return skills.FirstOrDefault(u => u.Data.Type == SkillType.Leader);
        }
    }
}
