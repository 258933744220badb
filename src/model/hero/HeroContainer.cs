/*
 * Wraps a player hero record together with the battle model built from it, plus display data such
 * as power, price and fragments. One constructor starts from a hero record; the other starts from
 * an existing model for a fixed boss. Both take mobID from the record's Data when present, else
 * from its HeroID. The HP getters look the hero up in cached battle lists and fall back to
 * getMaxHp.
 */
using COTK.Models;
using System;
using System.Collections.Generic;
using CYMEZO.Game;

namespace model.hero
{
	public class HeroContainer
	{
		private Hero _hero;
		private HeroUnitModel _model;
		public GridStatus? gridStatus = null;
		private int RoomNum;

		public int HeroPower;
		public  int SellPrice;
		public int FragmentCount;
		public int FragmentTotal;
		public int itemID;
		public ContainerType type;

		public int mobID;
		public HeroContainer(CYMEZO.Game.Hero hero)
		{
			this.Hero = hero;
			if (hero != null)
			{
				_model = utils.HeroUtils.createHeroData(hero.HeroID, hero.Exp, GameSide.attacker);
				if (hero.Data != null) {
					this.mobID = hero.Data.MobID;
				}
				else {
					this.mobID = hero.HeroID;
				}
			}
		}

		//创建固定的boss的helper类
		public HeroContainer (HeroUnitModel hero,int RoomNum){
			_model = hero;
			// A new record with a fresh Guid gives the boss its own UniqueID. RoomNum is set only
			// here and stays 0 for the other constructor.
			Hero _data = new Hero ();
			_data.HeroID = hero.getID ();
			_data.UniqueID = Guid.NewGuid ();
			// This goes through the Hero property before Data is read below, so the setter's
			// TempMobID step runs first.
			Hero = _data;
			this.RoomNum = RoomNum;

			if (Hero.Data != null) {
				mobID = Hero.Data.MobID;
			}
			else {
				mobID = Hero.HeroID;
			}
		}
			
		public CYMEZO.Game.Hero Hero
		{
			get{
			
				return this._hero;
			}
			set
			{
				this._hero = value;
				if (this._hero != null)
				{
					if (this._hero.Data == null)
					{
						// Records without Data fall back to their HeroID as TempMobID.
						this._hero.TempMobID = this._hero.HeroID;
					}
				}
			}
		}

		public int getRoomNum(){

			return RoomNum;
		}
	

		public HeroUnitModel getHero()
		{
			return this._model;
		}

		public int getCurrentHp()
		{
			int num = 0;

			CYMEZO.Game.TowerHero battTeamHero = LocalCache.Gamer.TowerData.BattleHeroList.Find((TowerHero h) => { 
				return h.HeroID == this.Hero.UniqueID; });
			// A negative stored HP, or no entry for this UniqueID, means full health: HP -1
			// returns getMaxHp, while HP 0 returns 0.
			if (battTeamHero != null) {
				if (battTeamHero.HP < 0)
					num = getMaxHp ();
				else {
					num = battTeamHero.HP;
				}
			} else {
				num = getMaxHp ();
			}
			return num;
		}

		public int getCurrentRivalHp(CYMEZO.Game.BattleGamer battleGamer)
		{
			int num = 0;
			BattleHeroInfo battleHero = battleGamer.HeroInfoList.Find((BattleHeroInfo h) => { 
						// Rival entries are matched by MobID, not by UniqueID.
						return h.MobID == this.Hero.Mob.MobID;
			});
			if (battleHero != null) {
				if (battleHero.HP < 0)
					num = getMaxHp();
				else {
					num = battleHero.HP;
				}
			} else {
				num = getMaxHp ();
			}
			return num;
		}

		public int getMaxHp()
		{
			// Rank is 1-based, so rank 1 reads attribute entry 0. Without Hero.Data there are no rank attributes.
			List<CYMEZO.Game.AttributeValue> extraAttributeValueList = this.Hero.Data != null ? CYMEZO.Game.Calculation.Instance().GetHeroAttributeList(this.Hero.Data.HeroID, this.Hero.Rank - 1) : new List<CYMEZO.Game.AttributeValue>();
			int num = CYMEZO.Game.HeroHelper.GetBaseAttributeValue(this.Hero, CYMEZO.Game.AttributeType.MaxHitPoint) + CYMEZO.Game.HeroHelper.GetHeroRankAttribute(extraAttributeValueList, CYMEZO.Game.AttributeType.MaxHitPoint);
			return num;
		}
	}
}
