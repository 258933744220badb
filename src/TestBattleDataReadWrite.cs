/*
 * Two UUnit tests round-trip a BattleData through BattleDataHelper. The first builds three
 * attacker waves and two battle maps with defender units and saves them. The second loads into a
 * new instance and checks the scene name. The load test passes only when the stored data holds
 * map2, as the save test writes it, so the save test must have run first.
 */
using UnityEngine;
using COTK.Models;
using COTK.Models.Enumerations;
using COTK.Helpers;
using model.hero;
using System.Collections.Generic;
using model;
using UUnit;
using CYMEZO.Game;

public class TestBattleDataReadWrite : UUnitTestCase
{
	[UUnitTest]
	public void TestSaveBattleData()
	{
		BattleData data = new BattleData();
		
		WaveList attackerWaveList = new WaveList(3);

		// 三波以内
		List<FormationHero> heroesOfDefencer = new List<FormationHero>();
		
		int waveCount = 3;
		
		List<HeroContainer> heroesOfAttacker = new List<HeroContainer>();
		
		int timeInterval = 30;
		
		// Both hero lists start empty, so each FindAll returns nothing and every wave is added
		// with three null slots, at times 0, 30 and 60.
		for(int waveIdx = 0; waveIdx < waveCount; ++waveIdx) {
			
			// 筛选
			var filteredHeroes = heroesOfDefencer.FindAll(delegate(FormationHero h) {
				return h.Column == waveIdx;
			});
			
			UnitData[] unitDatas = new UnitData[3];
			// lineCount = 3
			
			foreach(FormationHero heroFormationItem in filteredHeroes) 
			{
				
				var filtered = heroesOfAttacker.FindAll(delegate (HeroContainer h) 
				{
					return h.Hero.UniqueID == heroFormationItem.HeroUniqueID;
				});
				
				if(filtered.Count > 0)
				{
					HeroContainer hero = filtered[0];
					// LineIndex selects a slot in the three-element array, so it must be 0, 1 or 2
					// or the assignment throws.
					unitDatas[heroFormationItem.LineIndex] = new UnitData(hero.getHero().getID());
					unitDatas[heroFormationItem.LineIndex].side = GameSide.attacker;
					unitDatas[heroFormationItem.LineIndex].unitType = BattleUnitType.MOVABLE_UNIT;
				}
			}
			
			attackerWaveList.addWave(unitDatas, waveIdx * timeInterval);
		}
		
		
		
		

		// 这里是弄得测试RPC的data
		data.attackerWaveList = attackerWaveList;
		data.sceneName = "map2";


		// 执行战斗序列  
		// ---------------------------------
		
		int battleMapRowCount = 16;
		int battleMapLineCount = 9;
		int totalBossAmount = 3;
		BattleMap[] battleMaps = new BattleMap[2];
		battleMaps[0] = new BattleMap(battleMapRowCount, battleMapLineCount);
		
		UnitData defencerBoss = new UnitData(32);
		defencerBoss.side = GameSide.defencer;
		// The first map's boss is drawn at 1.2 times size and the second map's at 1.8.
		defencerBoss.sizeScale = 1.2f;
		
		UnitData defencerSmallEnemy = new UnitData(30);
		defencerSmallEnemy.side = GameSide.defencer;
		defencerBoss.unitType = BattleUnitType.BOSS;
		
		
		// With 16 rows, the boss sits in row 15, column 3, and the small enemies sit in row 8 at
		// columns 1, 4 and 7; the second map uses the same cells.
		BattleMapHelper.setUnitData(battleMaps[0], battleMapRowCount - 1, 3, defencerBoss);
		BattleMapHelper.setUnitData(battleMaps[0], battleMapRowCount / 2 , 1, defencerSmallEnemy);
		BattleMapHelper.setUnitData(battleMaps[0], battleMapRowCount / 2 , 4, defencerSmallEnemy);
		BattleMapHelper.setUnitData(battleMaps[0], battleMapRowCount / 2 , 7, defencerSmallEnemy);
		
		
		
		battleMaps[1] = new BattleMap(battleMapRowCount, battleMapLineCount);
		
		defencerBoss = new UnitData(32);
		defencerBoss.sizeScale = 1.8f;
		defencerBoss.unitType = BattleUnitType.BOSS;
		
		BattleMapHelper.setUnitData(battleMaps[1], battleMapRowCount - 1, 3, defencerBoss);
		BattleMapHelper.setUnitData(battleMaps[1], battleMapRowCount / 2, 1, defencerSmallEnemy);
		BattleMapHelper.setUnitData(battleMaps[1], battleMapRowCount / 2, 4, defencerSmallEnemy);
		BattleMapHelper.setUnitData(battleMaps[1], battleMapRowCount / 2, 7, defencerSmallEnemy);
		
		data.battleMaps = battleMaps;
		
		
		// 想办法做序列化
		data.battleResult = new BattleResult();
		data.battleResult.BattleID = new System.Guid();   // just change battle id to repeat
		
		BattleDataHelper.Save(data);
	}
	
	
	
	
	[UUnitTest]
	public void TestLoadBattleData()
	{
		BattleData data = new BattleData();
		
		data = BattleDataHelper.Load(data);

		// 去和 heroes 里面的数据比较吧
		UUnitAssert.Equals("map2", data.sceneName);
	}
}
