/*
 * Protobuf-serialized snapshot of one gamer in a battle: ID, fighting value, formation, hero list
 * and display details. SimpleHeroInfoList is a lazily built copy of HeroInfoList holding only mob
 * ID, level, rank and leader flag. Once built it is kept, so later edits to HeroInfoList stay
 * hidden until Reset is called.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class BattleGamer
    {
        [ProtoMember(1)] public Guid GamerID;
        [ProtoMember(2)] public int Fighting;
        [ProtoMember(3)] public int FormationID;
        [ProtoMember(4)] public List<BattleHeroInfo> HeroInfoList = new List<BattleHeroInfo>();

        [ProtoMember(5)] public string Name;
        [ProtoMember(6)] public string Avatar;
        [ProtoMember(7)] public int Level;

        /// <summary>
        /// Cache behind SimpleHeroInfoList; null means it must be rebuilt on the next read.
        /// </summary>
        List<BattleHeroInfo> _simpleHeroInfoList;

        public List<BattleHeroInfo> SimpleHeroInfoList
        {
            get
            {
                if (_simpleHeroInfoList == null)
                {
                    _simpleHeroInfoList = new List<BattleHeroInfo>();
                    // Each entry becomes a new object, so changes to the simple copies never reach
                    // HeroInfoList.
                    foreach (var r in HeroInfoList)
                    {
                        _simpleHeroInfoList.Add(new BattleHeroInfo
                        {
                            MobID = r.MobID,
                            Level = r.Level,
                            Rank = r.Rank,
                            IsLeader = r.IsLeader
                        });
                    }
                }
                return _simpleHeroInfoList;
            }
        }

        public void Reset()
        {
            // Call after changing HeroInfoList so the next SimpleHeroInfoList read copies the new
            // data.
            _simpleHeroInfoList = null;
        }
    }
}
