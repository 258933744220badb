// Stand-in for the asset bundles' build: the tutorial's files in the introconfig bundle, next to its introconfig.xml:
// the fake first battle "tutorialbattle" (a BattleData, read by BattleDataFaker), the heroes the tutorial lends for it
// "tutorialheroes" (a HeroData, read by HeroDataFaker), and the dialogs "dialog<n>" (DialogTaskLists, read by
// INSERTDIALOGS), which the game's own DialogTaskMaker makes from the language pack's "dialog<n>" texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using COTK.Helpers;
using COTK.IntroSystem;
using COTK.Models;
using COTK.Models.Enumerations;
using CYMEZO.Game;
using DrasaNia.Framework;
using model;
using UnityEngine;

namespace DataMaker
{
    public static class IntroRows
    {
        /// <summary>
        /// Writes the tutorial's files into the introconfig bundle of the StreamingAssets folder bundles, whose language
        /// pack (zh-CN.assetbundle) is written.
        /// </summary>
        public static void Write(string bundles)
        {
            string intro = Path.Combine(bundles, "introconfig");
            Directory.CreateDirectory(intro);
            List<Hero> heroes = Heroes();
            File.WriteAllBytes(Path.Combine(intro, "tutorialheroes.bytes"), SerializationHelper.Serialize(new HeroData { heroes = heroes }));
            File.WriteAllBytes(Path.Combine(intro, "tutorialbattle.bytes"), SerializationHelper.Serialize(Battle(heroes)));
            WriteDialogs(intro, File.ReadAllBytes(Path.Combine(bundles, Program.LANGUAGE + ".assetbundle")));
        }

        /// <summary>
        /// The heroes lent for the fake battle: the 4-star Zhang Liao (its leader) and Zhang Liao at level 10, with their mobs'
        /// skills.
        /// </summary>
        static List<Hero> Heroes()
        {
            List<Hero> heroes = new List<Hero>();
            foreach (int heroID in new[] { 103, 102 })
            {
                HeroSource source = HeroRows.Heroes().Single(h => h.HeroID == heroID);
                MobSource mob = HeroRows.Mobs().Single(m => m.MobID == source.MobID);
                heroes.Add(new Hero { UniqueID = Guid.NewGuid(), HeroID = heroID, Level = 10, Rank = 1, SkillList = mob.SkillList });
            }
            return heroes;
        }

        /// <summary>
        /// The fake first battle, as BattleInfoHelper.TransformTo makes a stage's battle: the lent heroes in formation 1, and
        /// one map, the first wave of battle 1 (two soldiers and their boss), so the boss's fall wins it; the fury of data/'s
        /// furyconfig (maxfury, furyincre, initPVEfury).
        /// </summary>
        static BattleData Battle(List<Hero> heroes)
        {
            BattleData data = new BattleData();
            data.sceneName = "map2";
            data.battleType = BattleMode.BATTLE_PVE;
            data.MaxFury = 100;
            data.FuryIncreSpeed = 1.5f;
            data.InitFury = 30;

            // The heroes in formation 1's slots, the first the leader; a wave a column, 30 apart (BattleUnitGroupHelper.GetWaveList).
            FormationSource formation = HeroRows.Formations().Single(f => f.FormationID == 1);
            List<FormationHero> places = heroes.Select((hero, i) => new FormationHero(formation.SlotList[i])).ToList();
            data.attackerWaveList = new WaveList(BattleConstants.LINECOUNT);
            data.attackerWaveList.formationID = formation.FormationID;
            for (int column = 0; column <= places.Max(p => p.Column); column++)
            {
                UnitData[] line = new UnitData[BattleConstants.LINECOUNT];
                for (int i = 0; i < heroes.Count; i++)
                {
                    if (places[i].Column == column)
                    {
                        line[places[i].LineIndex] = HeroUnit(heroes[i], i == 0);
                    }
                }
                data.attackerWaveList.addWave(line, column * 30);
            }
            data.HeroCount = data.attackerWaveList.getTotalCount();

            BattleMap map = new BattleMap(BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT);
            foreach (BattleSpawn spawn in CampaignRows.Battles().Single(b => b.BattleID == 1).SpawnList.Where(s => s.Group == 1))
            {
                UnitData unit = new UnitData(spawn.MobID);
                unit.unitType = spawn.IsBoss ? BattleUnitType.BOSS : BattleUnitType.STATIC_UNIT;
                unit.side = GameSide.defencer;
                unit.level = spawn.Level;
                unit.skills.AddRange(HeroRows.Mobs().Single(m => m.MobID == spawn.MobID).SkillList);
                map.setUnitData(BattleConstants.MAP_WIDTH - 1 - spawn.X, BattleConstants.LINECOUNT * spawn.LaneIndex + 1, unit);
            }
            data.battleMaps = new[] { map };
            return data;
        }

        /// <summary>A lent hero's unit, as UnitData makes it from a BattleHeroInfo: its normal and passive skills, and the leader's aura.</summary>
        static UnitData HeroUnit(Hero hero, bool leader)
        {
            UnitData unit = new UnitData(HeroRows.Heroes().Single(h => h.HeroID == hero.HeroID).MobID);
            unit.level = hero.Level;
            unit.Rank = hero.Rank;
            unit.side = GameSide.attacker;
            foreach (MobSkill skill in hero.SkillList)
            {
                SkillType type = HeroRows.Skills().Single(s => s.SkillID == skill.SkillID).Type;
                if (type == SkillType.Normal || type == SkillType.Passive || (type == SkillType.Leader && leader))
                {
                    unit.skills.Add(skill);
                }
            }
            return unit;
        }

        /// <summary>
        /// The dialogs: DialogTaskMaker's parse (its Start loads the language pack from the zh-CN bundle into LanguageCache,
        /// then parses it) writes a &lt;tag&gt;.bytes file a "dialog" tag into its persistent data folder, here the bundle.
        /// </summary>
        static void WriteDialogs(string intro, byte[] language)
        {
            string persistent = Engine.PersistentDataPath;
            GameObject maker = new GameObject("DialogTaskMaker");
            try
            {
                Engine.PersistentDataPath = intro;
                LanguageCache.Reload(language);
                typeof(DialogTaskMaker).GetMethod("ParseDialogTasks", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(maker.AddComponent<DialogTaskMaker>(), null);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(maker);
                Engine.PersistentDataPath = persistent;
            }
        }
    }
}
