/*
 * Describes one battle for protobuf serialization. BattleData gathers the attacker's wave list,
 * one wave list per defender, the maps, the result and the loot. WaveList stores waves as
 * fixed-width lists of UnitData, with one slot per lane. addWave fills empty slots with
 * UnitData(-1) placeholders so every stored wave keeps lineCount entries; unit counts skip those
 * placeholders and getWave hands them back as nulls. Wave times read through getWaveTime are
 * shifted by the offset set with setBaseWave, while DialogTask, DialogTaskList and HeroData are
 * plain serialized containers.
 */
using System.Collections.Generic;
using CYMEZO.Game;
using System;
namespace COTK.Models
{
	using COTK.Models.Enumerations;
	using ProtoBuf;
	using System.Linq;
	using UnityEngine;
	using DrasaNia.Framework;
	using model;

	[ProtoContract]
    public class BattleData
    {
		[ProtoMember(1)]
		public string sceneName;

		[ProtoMember(2)]
		public WaveList attackerWaveList;

		[ProtoMember(3)]
		public WaveList[] defencerWaveList;

        [ProtoMember(4)]
        public BattleMap[] battleMaps;

		[ProtoMember(5)]
		public CYMEZO.Game.BattleResult battleResult = new CYMEZO.Game.BattleResult();

		[ProtoMember(6)]
		public List<Item> loots = new List<Item>();

		[ProtoMember(7)]
		public List<GameValue> resourceLoot = new List<GameValue>();

		[ProtoMember(8)]
		public Guid playerID;

		[ProtoMember(9)]
		public BattleMode battleType;

		[ProtoMember(10)]
		public int rmbReviveTimes = 0;

		[ProtoMember(11)]
		public int CampaignID;

		/// <summary>
		/// Carries no ProtoMember tag, so the ProtoContract serializer leaves it out; the same
		/// holds for battleID, towerHeroes, enemyHeroes, history and finalBoss below.
		/// </summary>
		public bool IsTutorial;

		[ProtoMember(12)]
		public int MaxFury;

		[ProtoMember(13)]
		public float FuryIncreSpeed;

		[ProtoMember(14)]
		public int InitFury;

		[ProtoMember(15)]
		public int HeroCount;

		[ProtoMember(16)]
		public bool autoEnable;

		[ProtoMember(17)]
		public int couponReviveTimes;

		[ProtoMember(18)]
		public int DailyReviveTimes;

		public int battleID = -1;

		public List<TowerHero> towerHeroes;

		public List<BattleHeroInfo> enemyHeroes;

		public CampaignHistory history;

        public UnitData finalBoss;
    }

    [ProtoContract]
    public class BattleMap
    {
        /// <summary>
        /// Leaves width and height at zero; mapUnits still gets an empty dictionary from its field
        /// initializer.
        /// </summary>
        public BattleMap()
        { 
        }

        public BattleMap(int width, int height)
        {
            this.width = width;
            this.height = height;
            mapUnits = new Dictionary<int, UnitData>();
        }

        [ProtoMember(1)]
        public int width
        {
            get;
            private set;
        }

        [ProtoMember(2)]
        public int height
        {
            get;
            private set;
        }

        [ProtoMember(3)]
        public Dictionary<int, UnitData> mapUnits = new Dictionary<int, UnitData>();
    }


    [ProtoContract]
    public class WaveList
    {
        [ProtoContract]
        private class Wave
        {
            [ProtoMember(1)]
            public List<UnitData> units = new List<UnitData>();

            [ProtoMember(2)]
            public int waveTime;

            [ProtoMember(3)]
            public int waveIndex;

            /// <summary>
            /// Counts real units only: a slot counts when it is non-null and has a positive ID or a
            /// non-zero level, so an addWave placeholder (ID -1, level 0) is skipped. Example:
            /// slots {ID 5, placeholder, null} give 1.
            /// </summary>
            public int GetUnitCount()
            {
                int result = 0;
                for(int i = 0; i < units.Count; i++)
                {
                    if (units[i] != null && (units[i].ID > 0 ||  units[i].level != 0))
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Number of slots every wave must have; addWave rejects arrays of any other length.
        /// </summary>
        [ProtoMember(1)]
        private readonly int lineCount;

        [ProtoMember(2)]
        private List<Wave> waves = new List<Wave>();

        /// <summary>
        /// Offset added to every wave time returned by getWaveTime.
        /// </summary>
        [ProtoMember(3)]
        private int baseWave;

        [ProtoMember(4)]
        public int formationID;

        public WaveList()
        {
        }

        public WaveList(int lineCount)
        {
            this.lineCount = lineCount;

            waves = new List<Wave>();
        }

        public int getTotalCount()
        {
            int count = 0;
            foreach(Wave wave in waves)
            { 
                count += wave.GetUnitCount();
            }
            return count;
        }

        public int getWaveCount()
        {
            return waves.Count;
        }

		/// <summary>
		/// True when no real unit remains in wave waveIdx or any later wave; an index at or past
		/// the end sums nothing and returns true.
		/// </summary>
		public bool IsRestEmpty (int waveIdx)
		{
            int count = 0;
            for(int i= waveIdx; i<waves.Count;i++)
            {
                count += waves[i].GetUnitCount();
            }
            return count == 0;
		}


        public void addWave(UnitData[] units, int timeLen)
        {
            // A null or wrongly sized array only logs an error and adds no wave.
            if (units != null && units.Length == lineCount)
            {
                Wave wave = new Wave();
                List<UnitData> nullReplacedUnits = new List<UnitData>();

                foreach (var unit in units)
                {
                    if (unit != null)
                    {
                        nullReplacedUnits.Add(unit);
                    }
                    else
                    {
                        // Keeps the slot so lane positions stay aligned; the placeholder's ID of
                        // -1 and level of 0 mark it as empty for GetUnitCount, getWave and
                        // GetAllUnitData.
                        nullReplacedUnits.Add(new UnitData(-1));
                    }
                }
                wave.units = nullReplacedUnits;
                wave.waveTime = timeLen;
                wave.waveIndex = waves.Count;
                waves.Add(wave);
            }
            else
            {
                UnityEngine.Debug.LogError("units' length does not match");
            }


        }

        /// <summary>
        /// Gets the wave.
        /// </summary>
        /// <returns>The wave.</returns>
        /// <param name="waveIndex">Wave index.</param>
        public UnitData[] getWave(int waveIndex)
        {
            // Returns a new array, so reassigning its slots leaves the stored wave as it was; an
            // out-of-range index returns null.
            if (waveIndex >= 0 && waveIndex < waves.Count)
            {
                UnitData[] result = waves[waveIndex].units.ToArray();
                for (int i = 0; i < result.Length; i++)
                {
                    // Placeholders are turned back into nulls in the returned copy only, so the
                    // stored list keeps its placeholders for unit counts and serialisation.
                    if (result[i] != null && result[i].level == 0 && result[i].ID <= 0)
                    {
                        result[i] = null;
                    }
                }

                return result;
            }

            return null;
        }

        public UnitData[] GetAllUnitData()
        {
            IEnumerable<UnitData> all = new List<UnitData>();
            for (int i = 0; i < waves.Count; i++)
            {
                // Union drops repeated entries, so a UnitData object placed in several waves
                // appears once, in first-seen order; placeholders are excluded by their ID of -1.
                all = all.Union(waves[i].units.FindAll(u=> u!= null && u .ID != -1));
            }
            return all.ToArray();
        }

        public int getWaveTime(int waveIndex)
        {
            // An index past the last wave, or an empty list, yields int.MaxValue. Example:
            // waveTime 30 with baseWave 10 returns 40.
            if (waves.Count > 0 && waveIndex < waves.Count)
            {
                return waves[waveIndex].waveTime + baseWave;
            }
            else
            {
                return int.MaxValue;
            }
        }

        public void setBaseWave(int baseWave)
        {
            this.baseWave = baseWave;
        }

        public void Randomize()
        {
            // Builds one random permutation of the lane indices 0, 1 and 2 by drawing from the
            // shrinking rest list. Example: draws of 37 and 50 give 37 % 3 = 1, then 50 % 2 = 0
            // from {0, 2}, then the last 2, so convert is {1, 0, 2}.
            int[] convert = new int[3];
            List<int> rest = new List<int>();
            rest.Add(0);
            rest.Add(1);
            rest.Add(2);
            var count = 0;
            for(int i=0;i<convert.Length;i++)
            {
                int num = UnityEngine.Random.Range(0,100) % rest.Count;
                convert[count] = rest[num];
                rest.RemoveAt(num);
                count++;
            }
            foreach(var wave in waves)
            {
                List<UnitData> newUnits = new List<UnitData>();
                // The same permutation is applied to every wave that has exactly three slots, and
                // other waves keep their order. With convert {1, 0, 2}, the first two lanes swap.
                if (wave.units != null && wave.units.Count == 3)
                {
                    newUnits.Add(wave.units[convert[0]]);
                    newUnits.Add(wave.units[convert[1]]);
                    newUnits.Add(wave.units[convert[2]]);
                    wave.units = newUnits;
                }
            }
        }

	}


    [ProtoContract]
    public class DialogTask
    {
        [ProtoMember(1)]
        public DialogType dialogType;

        [ProtoMember(2)]
        public string content;

        [ProtoMember(3)]
        public string characterID;

        public DialogTask(DialogType dialogType, string content, string characterID)
        {
            this.dialogType = dialogType;
            this.content = content;
            this.characterID = characterID;
        }

        public DialogTask()
        {

        }
    }


    [ProtoContract]
    public class DialogTaskList
    {
        [ProtoMember(1)]
        public List<DialogTask> tasks = new List<DialogTask>();
            
    }

    [ProtoContract]
	public class HeroData {
		[ProtoMember(1)]
		public List<CYMEZO.Game.Hero> heroes = new List<CYMEZO.Game.Hero>();
	}
}
