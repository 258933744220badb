/*
 * Serializable description of one battle unit: its skills, loot, equipment, stat bonuses, side and
 * type. The int constructor makes a bare unit, which WaveList uses with ID -1 as an empty slot.
 * The BattleHeroInfo constructor takes the ID from the mob source and picks the unit's skills.
 */
using model;
using utils;
using CYMEZO.Game;
using System.Collections.Generic;
using COTK.Models.Enumerations;

namespace COTK.Models
{
	using ProtoBuf;
	using COTK.Helpers;
	using DrasaNia.Framework;

    [ProtoContract]
    public class UnitData
    {
        [ProtoMember(1)]
        public List<MobSkill> skills = new List<MobSkill>();
        [ProtoMember(2)]
        public List<Item> loot = new List<Item>();

        [ProtoMember(3)]
        public float sizeScale;

        [ProtoMember(4)]
        public GameSide side;

        [ProtoMember(5)]
        private BattleUnitType _unitType;

        [ProtoMember(6)]
        public int level = 0;

        [ProtoMember(7)]
        public List<GameValue> resourceLoot = new List<GameValue>();

        [ProtoMember(8)]
        public List<Item> equipments = new List<Item>();

        /// <summary>
        /// Readonly, so code can assign it only in a constructor.
        /// </summary>
        [ProtoMember(9)]
        public readonly int ID;

        [ProtoMember(10)]
        public int extraPhyDmg = 0;

        [ProtoMember(11)]
        public int extraSpellDmg = 0;

        [ProtoMember(12)]
        public int extraHP = 0;

        [ProtoMember(13)]
		public int extraArmor = 0;

		[ProtoMember(14)]
		public int extraResistance = 0;

		[ProtoMember(15)]
		public int Rank = 0;

		/// <summary>
		/// SceneID and initHP have no ProtoMember tag and are left out of serialization; initHP
		/// starts at -1.
		/// </summary>
		public int SceneID;

		public int initHP = -1;

        public UnitData()
        {
        }

        public UnitData(int id) 
        {
            skills = new List<MobSkill>();
            sizeScale = 1;
            ID = id;
		}

        public UnitData(BattleHeroInfo info, bool isHero = true)
        {
            MobSource mobSource = SourceCache<MobSource>.GetSource(info.MobID);
            ID = mobSource.MobID;

            skills = new List<MobSkill>();
            level = info.Level;
            sizeScale = 1;
            // Heroes get at most a normal skill, a passive skill and, only when IsLeader is set, a
            // leader skill, plus the equipment list. Other units take every skill from SkillList
            // and keep an empty equipment list.
            if (isHero)
            {
                MobSkill normalSkill = BattleInfoHelper.GetNormalSkill (info.SkillList);
                MobSkill passiveSkill = BattleInfoHelper.GetPassiveSkill (info.SkillList);
                MobSkill leaderSkill = BattleInfoHelper.GetLeaderSkill (info.SkillList);

                if (normalSkill != null) {
                    skills.Add (normalSkill);
                }
                if (passiveSkill != null) {
                    skills.Add (passiveSkill);
                }
                if (leaderSkill != null && info.IsLeader) {
                    skills.Add (leaderSkill);
                }
                equipments = info.EquipList;
            }
            else
            {
                skills.AddRange(info.SkillList);
            }
        }

        public BattleUnitType unitType
        {
            get { return _unitType; }
            set
            {
                // Once the type is BOSS, every later assignment is ignored. Example: set BOSS,
                // then set another type, and the unit stays BOSS.
                if (_unitType != BattleUnitType.BOSS)
                    _unitType = value;
            }
        }
    }

}
