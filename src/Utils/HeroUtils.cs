/*
 * Helpers for hero formation slots, feed and evolution costs, levels, container creation and HP
 * display. Formation positions are flat indices over rows of three, with a separate
 * column-reversed order for table lookups. Hero containers are built from source data looked up by
 * hero ID; they can take an existing Hero object or be marked as a fragment by item ID. HP bars
 * fill by current over maximum HP, and a dead hero is marked with red text.
 */
using UnityEngine;
using System.Collections.Generic;
using utils;
using modelFactory;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;
using model.hero;

using COTK.Models;

namespace utils
{
    public static class HeroUtils
    {

        /// <summary>
        /// Gives the row of a flat slot index in rows of three: 7 is row 2, and getFormIndex gives
        /// its column, 1.
        /// </summary>
        public static int getFormWayType(int index)
        {	
            return index/3;
        }
        
        public static int getFormIndex(int index)
        {
            return index % 3;
        }
        
        public static int getFormTotalIndex(int waytype, int idx)
        {
            return waytype * 3 + idx;
        }

        /// <summary>
        /// Works like getFormTotalIndex but reverses the column, so row 1, column 0 gives 5 instead
        /// of 3.
        /// </summary>
        public static int getFormTableIndex(int waytype, int idx)
        {
            return waytype * 3 + (2 - idx);
        }
        
        /// <summary>
        /// Integer division by 100 drops the last two digits, so hero 1203 maps to prefab index 12.
        /// </summary>
        public static int getHeroPrefabIndex(int heroID)
        {
            return heroID/100;
        }

        public static int calculateFeedExp(List<HeroContainer> heroes, int calRef)
        {
            int feedExp = 0;
            // Sums each hero's FeedExp; an empty list gives 0.
            for (int i = 0; i < heroes.Count; i++)
            {
                HeroContainer container = heroes[i];
                feedExp += container.Hero.Data.FeedExp;
            }
            return feedExp;
        }

        public static int calculateFeedRes(List<HeroContainer> heroes, int calRef, HeroContainer hero)
        {
            int resPoint = 0;
            
            // The cost is the target hero's level times the number of fed heroes times calRef; for
            // example, level 10, 3 heroes and calRef 50 give 1500.
            resPoint = hero.Hero.Level * heroes.Count * calRef;
            return resPoint;
        }

        public static int calculateEvoRes(int count, int calRef, HeroContainer hero)
        {
            int resPoint = 0;
            
            // Uses the same formula as calculateFeedRes, with an explicit count in place of a list
            // size.
            resPoint = hero.Hero.Level * count * calRef;
            return resPoint;
        }

        //获取英雄的等级
        public static int getHeroLevel(int exp, HeroContainer hero)
        {
            int level = 1;
            // Returns the highest level whose curve requirement is at most exp, stopping at the
            // first level that needs more. The result is never below 1, even when exp is under
            // level 1's requirement.
            for (int i = 1; i <= hero.Hero.MaxLevel; i++)
            {
                int needExp = Calculation.Instance().GetLevelExp(i, ExpType.Curve, hero.Hero.Data.ExpCurve, hero.Hero.MaxLevel);

                if (exp < needExp)
                {
                    break;
                }
                level = i;
            }

            return level;
        }

        public static int getHeroBreakLevel(int exp, HeroContainer hero)
        {
            int level = 1;
            // Runs the same search with the cap raised by ten levels, and GetLevelExp also
            // receives this raised cap.
            for (int i = 1; i <= hero.Hero.MaxLevel + 10; i++)
            {
                int needExp = Calculation.Instance().GetLevelExp(i, ExpType.Curve, hero.Hero.Data.ExpCurve, hero.Hero.MaxLevel + 10);

                if (exp < needExp)
                {
                    break;
                }
                level = i;
            }

            return level;
        }

        /// <summary>
        /// 将用站位创建的英雄数据转换成用HeroContainer表示
        /// </summary>
        public static HeroContainer convertToHeroContainer(this int heroID, int heroExp = 0, int roomID = 0, Hero hero = null, int itemID = 0)
        {
            // The model is always created on the defencer side with the given experience.
            HeroUnitModel heroModel = createHeroData(heroID, heroExp, GameSide.defencer);

            HeroContainer container = new HeroContainer(heroModel, roomID);
            // Without a Hero object, the container's hero gets defaults (rank 1, level 1, no
            // skills). With one, that object replaces the container's hero.
            if (hero == null)
            {
                container.Hero.HeroID = heroID;
                container.Hero.Exp = heroExp;
                container.Hero.Rank = 1;
                container.Hero.Level = 1;
                container.Hero.SkillList = new List<MobSkill>();
            }
            else
            {
                container.Hero = hero;
            }

            container.itemID = itemID;

            // Only a positive item ID whose source is a hero fragment marks the container as one
            // fragment out of one.
            if(itemID > 0) 
            {
                ItemSource source = SourceCache<ItemSource>.GetSource(itemID);
                if(source.Type == ItemType.HeroFragment) {
                    container.type = ContainerType.HERO_FRAGMENT;
                    container.FragmentCount = 1;
                    container.FragmentTotal = 1;
                }
            }

            return container;
        }

        public static HeroUnitModel createHeroData(int id, int exp, GameSide side)
        {
            // The avatar ID comes from the mob source's model ID and stays 0 if either source
            // lookup finds nothing.
            HeroSource source = SourceCache<HeroSource>.GetSource(id);
            int avatarID = 0;
            if (source != null)
            {
                MobSource mobSource = SourceCache<MobSource>.GetSource(source.MobID);
                if (mobSource != null)
                {
                    avatarID = mobSource.ModelID;
                }
            }

            HeroUnitModel heroModel =
                new HeroUnitModel(id, avatarID, 0, 0, null);

            return heroModel;
        }

        /// <summary>
        /// 英雄最新战力排行
        /// </summary>
        public static List<model.hero.HeroContainer> getHeroByPower(List<model.hero.HeroContainer> heroList)
        {
            // Takes at most the first five entries in the list's current order, as a new list.
            // Fewer heroes are all returned, and an empty list gives an empty result.
            return heroList.GetRange(0, Mathf.Min(5, heroList.Count));
        }
        
        /// <summary>
        /// 检查整个阵型里面的英雄是否都还活着
        /// </summary>
        public static bool checkAllHeroAlive(List<model.hero.HeroContainer> containers)
        {
            // Stops at the first hero with HP at or below 0; an empty list counts as all alive.
            foreach(model.hero.HeroContainer heroContain in containers)
            {
                int hp = heroContain.getCurrentHp();
                
                if(hp <= 0)
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// 显示英雄头像处于战斗时，战斗被敌方消耗掉的血量，
        /// 表示自己已经使用了多少血量，对于敌方血量则以
        /// showHeroHp方法展示
        /// </summary>
        public static void showHeroRivalHp(HeroHeadComponent head, model.hero.HeroContainer container, CYMEZO.Game.BattleGamer battleGamer)
        {
            head.showHpBar(true);
            
            int ownHp = container.getCurrentRivalHp(battleGamer);
            int maxHp = container.getMaxHp();
            
            // A zero or negative maximum HP shows a full bar instead of dividing by zero;
            // otherwise, for example, 300 of 1200 HP gives 0.25.
            float hpRate = maxHp > 0 ? (float)ownHp/(float)maxHp : 1;
            UISlider slider = head.hpBar.GetComponent<UISlider>();
            slider.value = hpRate;
            slider.ForceUpdate();
            
            // Only a dead hero's label is changed; a living hero's existing description is left
            // untouched.
            if(ownHp <= 0)
            {
                head.setDesc(TxtConstants.TXT_HERODEAD, Color.red);
            }
        }
        
        public static void showHeroHp(HeroHeadComponent head, model.hero.HeroContainer container)
        {
            head.showHpBar(true);
            
            int ownHp = container.getCurrentHp();
            int maxHp = container.getMaxHp();
            
            // Uses the same rate rule as showHeroRivalHp, but reads the hero's own current HP
            // instead of the HP counted against battleGamer.
            float hpRate = maxHp > 0 ? (float)ownHp/(float)maxHp : 1;
            UISlider slider = head.hpBar.GetComponent<UISlider>();
            slider.value = hpRate;
            slider.ForceUpdate();
            
            if(ownHp <= 0)
            {
                head.setDesc(TxtConstants.TXT_HERODEAD, Color.red);
            }
        }
    }
}
