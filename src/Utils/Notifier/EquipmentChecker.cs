/*
 * Counts formation heroes that could take a missing rank item, and may also trigger hero-equip and
 * rank-up introductions. Item, equip, forge and formation events recount unconditionally;
 * experience gain recounts only when positive. CheckNeedNotify gathers the heroes from all
 * formation groups, then scans their current-rank equipment twice: once for the returned count and
 * once for the introduction flags.
 */
using System.Collections.Generic;

using COTK;
using model.hero;
using CYMEZO.Game;
using utils;
using model;

namespace Utils.Notifier
{
	public class EquipmentChecker : INotifyChecker
	{
		public EquipmentChecker(System.Action notifier) : base(notifier)
		{
			ClientNotifier.Instance().Bind(this);
		}

		public override void UnBind()
		{
			ClientNotifier.Instance().Unbind(this);
		}

		[Observer(NotifyType.ItemListUpdate)]
		public void OnListUpdate(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.ItemSell)]
		public void OnItemSell(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.ItemEquip)]
		public void OnItemEquip(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.ItemForge)]
		public void OnItemForge(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.FormationUpdate)]
		public void OnFormationUpdate(GameEvent evt)
		{
			UpdateNotifier();
		}

		[Observer(NotifyType.GamerGainExp)]
		public void OnGainExp(GameEvent evt)
		{
			// The first event argument must be a boxed int holding the experience gained; zero or
			// negative gain skips the recount.
			var exp = (int)evt.getArgs()[0];
			if (exp > 0)
			{
				UpdateNotifier();
			}
		}

		public override int CheckNeedNotify()
		{
			// A hero placed in several formation groups is added once, so it is counted at most
			// once.
			var heroList = new List<HeroContainer>();
			foreach (FormationGroup group in LocalCache.Gamer.FormationGroupList)
			{
				foreach (FormationHero formationHero in group.HeroList)
				{
					var hero = HeroHelper.GetHero(LocalCache.Gamer, formationHero.HeroUniqueID);
					if (hero != null)
					{
						if (!heroList.Contains(hero))
						{
							heroList.Add(hero);
						}
					}
				}
			}

			// A hero adds 1 when any rank item for its current rank is unequipped and either held
			// with enough gamer level or forgeable at that level.
			var num = 0;
			foreach (HeroContainer hc in heroList)
			{
				if (hc.Hero != null && hc.Hero.Data != null)
				{
					// 符合装备条件的id列表
					var packedRankEquipList = hc.Hero.Data.RankEquipList.FindAll(u => u.Rank == hc.Hero.Rank);
					var packedEquipList = hc.Hero.EquipList;
					foreach (RankEquip rankEquip in packedRankEquipList)
					{
						var packedEquip = packedEquipList.Find(u => u.ItemID == rankEquip.ItemID);
						//　没装备
						if (packedEquip == null)
						{
							var packetItem = ItemHelper.getItem(LocalCache.Gamer, rankEquip.ItemID);
							//　有相关装备
							if (packetItem != null && LocalCache.Gamer.Level >= packetItem.Data.RequireLevel)
							{
								num++;
								// Break keeps it to one per hero: three heroes each missing two
								// usable pieces give 3, not 6.
								break;
							}
							// A one-count item is built only to read RequireLevel and test
							// forging; it is never added to the inventory.
							var item = ItemHelper.createItem(rankEquip.ItemID, 1);
							if (LocalCache.Gamer.Level >= item.Data.RequireLevel && 
								ItemHelper.CheckForgeEquipment(item))
							{
								num++;
								break;
							}
						}  
					}
				}
			}

			// Flags for introductions only; they never change the returned count.
			bool isRank = false;
			bool isFirst = false;
			bool isUpEquip = false;
			foreach(HeroContainer hc in heroList)
			{
				if (hc.Hero == null || hc.Hero.Data == null)
				{
					continue;
				}
				var packedRankEquipList = hc.Hero.Data.RankEquipList.FindAll(u => u.Rank == hc.Hero.Rank);
				if ((!isRank) && (packedRankEquipList.Count > 0))
				{
					// A hero already wearing as many items as its rank list holds counts as able
					// to rank up; an empty rank list never sets this.
					if (hc.Hero.EquipList.Count >= packedRankEquipList.Count)
					{
						isRank = true;
					}
				}
				if (!isUpEquip)
				{
					// Unlike the count above, forgeable items do not set this; only a held item
					// with enough level does.
					var packedEquipList = hc.Hero.EquipList;
					//	遍历 英雄进阶装备关系表
					foreach (RankEquip rankEquip in packedRankEquipList)
					{
						//　装备列表中查找 改装备
						var packedEquip = packedEquipList.Find(u => u.ItemID == rankEquip.ItemID);
						//　没装备
						if (packedEquip == null)
						{
							var packetItem = ItemHelper.getItem(LocalCache.Gamer, rankEquip.ItemID);
							if (packetItem != null) //　有相关装备
							{
								if (LocalCache.Gamer.Level >= packetItem.Data.RequireLevel)
								{
									isUpEquip = true;
									break;
								}
							}
						}
					}
				}
				// Stops scanning once both flags are true, since later heroes cannot change
				// either.
				if ((isRank) && (isUpEquip))
				{
					break;
				}
			}
			if (isUpEquip)
			{
				model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_ONHEROEQUIP);
			}
			if (isRank)
			{
				model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_ONHERORANKABLE);
			}
			return num;
		}
	}
}
