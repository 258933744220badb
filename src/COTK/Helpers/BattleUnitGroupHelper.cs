/*
 * Filters battle groups by side and turns them into hero lists or column-by-column wave lists. A
 * group's side follows from its Group number, where odd numbers are attackers and all others are
 * defenders. GetWaveList makes one wave per column from 0 to the highest column found. Each wave
 * is a MAX_COLUMN-slot array indexed by the hero's LineIndex.
 */
namespace COTK.Helpers
{
    using COTK.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CYMEZO.Game;
    using DrasaNia.Framework;

    using model;
    
    public static class BattleUnitGroupHelper
    {
        private static readonly int MAX_COLUMN = 3;

        
        public static List<BattleHeroInfo> GetBattleHeroes(this List<BattleGroupInfo> list, GameSide side)
        {
            List<BattleHeroInfo> result = new List<BattleHeroInfo>();
            // A side other than attacker or defencer leaves waveSide null, so no group matches and
            // the result is empty.
            WaveSide? waveSide = null;
            if (side == GameSide.attacker)
            {
                waveSide = new WaveSide?(WaveSide.ATKER_SIDE);
            }
            else if (side == GameSide.defencer)
            {
                waveSide = new WaveSide?(WaveSide.DEFER_SIDE);
            }
            
            foreach (BattleGroupInfo battleGroupInfo in list)
            {
                if (GetSide(battleGroupInfo.Group) == waveSide && waveSide != null)
                {
                    result.AddRange(battleGroupInfo.HeroInfoList);
                }
            }
            return result;
        }

        public static WaveList GetWaveList(this List<BattleGroupInfo> list, GameSide side, bool ignoreDead = true)
        {
            WaveSide? targetSide = null;
            if (side == GameSide.attacker)
            {
                targetSide = new WaveSide?(WaveSide.ATKER_SIDE);
            }
            else if (side == GameSide.defencer)
            {
                targetSide = new WaveSide?(WaveSide.DEFER_SIDE);
            }
            WaveList waveList = new WaveList(BattleConstants.LINECOUNT);
            foreach (BattleGroupInfo group in list)
            {
                if (GetSide(group.Group) == targetSide && targetSide != null)
                {
                    // When several groups match, the last one's formation id is kept, while the
                    // waves of all of them are appended in turn.
                    waveList.formationID = group.UsingFormationID;
                    int num4 = 0;
                    foreach (BattleHeroInfo heroInfo in group.HeroInfoList)
                    {
                        if (heroInfo.Column > num4)
                        {
                            num4 = heroInfo.Column;
                        }
                    }

                    // A column with no usable heroes still adds an all-null wave, so wave indexes
                    // stay equal to column numbers. The second argument grows by 30 per column.
                    for (int i = 0; i <= num4; i++)
                    {
                        IEnumerable<BattleHeroInfo> enumerable4 = from u in @group.HeroInfoList
                                                                  where u.Column == i
                                                                  select u;
                        UnitData[] advclass = new UnitData[MAX_COLUMN];
                        foreach (BattleHeroInfo heroInfo2 in enumerable4)
                        {
                            // An HP of 0 counts as dead. A negative HP passes this test but leaves
                            // initHP unset.
                            if ((heroInfo2.HP != 0) || !ignoreDead)
                            {
                                int heroId = MobIDTransfer.GetHeroID(heroInfo2);
                                // Only sources of type Hero become units; other kinds leave their
                                // slot null.
                                if (SourceCache<HeroSource>.GetSource(MobIDTransfer.GetHeroID(heroInfo2)).Type == CYMEZO.Game.HeroType.Hero)
                                {
                                    UnitData item = new UnitData(heroInfo2, true);
                                    item.Rank = heroInfo2.Rank;
                                    if (heroInfo2.HP > 0)
                                    {
                                        item.initHP = heroInfo2.HP;
                                    }
                                    item.side = side;
                                    // LineIndex must lie between 0 and MAX_COLUMN - 1. When two
                                    // heroes share a column and line, the later one replaces the
                                    // earlier.
                                    advclass[heroInfo2.LineIndex] = item;
                                }
                            }
                        }
                        waveList.addWave(advclass, i * 30);
                    }
                }
            }
            return waveList;
        }

        
        private static WaveSide GetSide(int group)
        {
            // C# % keeps the sign, so a negative odd group such as -1 gives -1, not 1, and counts
            // as DEFER_SIDE.
            return (WaveSide)(group % 2 == 1 ? 0 : 1);
        }

        private enum WaveSide
        {
            ATKER_SIDE,
            DEFER_SIDE
        }
    }
}
