/*
 * Applies team-link bonuses and chance-based follow-up skills during a line battle. InitChain
 * looks up the link buffs formed by the given heroes, adds each buff's attribute amplifiers to its
 * member heroes and notifies them. OnBattleEvent listens for skill-over events, gathers the acting
 * hero's active teammates and hands them to TriggerChainSkill. TriggerChainSkill rolls for each
 * linked member and sends a trigger-skill event to each one that succeeds, never to the hero who
 * acted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using COTK.Models;
using OBRONEX.BattleModel;

using DrasaNia.Framework;
using CYMEZO.Game;

using COTK.Helpers;
using model;
using model.fury;
using UnityEngine;

namespace COTK.LineBattle
{

    public class ChainManager
    {
        public ChainManager()
        {
        }

        /// <summary>
        /// 当战斗开始时，需要对所有需要激活羁绊的英雄调用该方法。该方法会激活英雄的羁绊属性，以及发送给界面羁绊事件。
        /// </summary>
        /// <param name="heroes">Heroes.</param>
        public static void InitChain(List<HeroUnitModel> heroes)
        {
            List<BuffSource> triggeredChain = ChainHelper.GetTriggeredChain(heroes.Select(u => u.getID()).ToList());
            foreach (BuffSource buff in triggeredChain)
            {
                foreach (AttributeValue value in buff.AttributeList)
                {

                    // One event is built per attribute of each buff and is shared by every member
                    // hero notified for it.
                    BattleEvent arg = new BattleEvent(BattleEventType.CHAIN_TRIGGERED);//战斗UI上显示：Chain Action  %%%%% Attribute value promote!
                    arg.AddArg(TxtConstants.TXT_CHAIN_TRIGGER + " " + LanguageCache.Get(value.Type.ToString()) + " " + TxtConstants.TXT_PROMOTE);//文案系统
                    foreach (HeroUnitModel hero in heroes)
                    {
                        if (ChainHelper.IsHeroInBuff(buff, hero.getID()))
                        {
                            // Adds a LinearModifier to that attribute's index, built from 1 +
                            // PercentageValue/100 and the flat Value.
                            hero.character.AddAttributeAmplifier(AttributeHelpers.GetAttributeIndex(value.Type), new LinearModifier(0, (float)(1.0 + value.PercentageValue / 100), value.Value), false);
                            hero.character.NotifyAll(arg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 当战斗中发生事件时，调用该方法。该方法会查看触发的战斗事件中是否有技能书中描述的连锁技能，如果有，则该英雄会有几率触发连锁技。
        /// </summary>
        /// <param name="evt">Evt.</param>
        public static void OnBattleEvent(GameEvent evt)
        {
            // Null events and every other event name are ignored.
            if (evt != null && evt.getName() == EventConstants.BATTLE_SKILLOVER)
            {
                //kind of hack ~ the only battle_event that has args
                if (evt.getArgs().Count() > 0)
                {
                    var hero = (HeroUnitModel)evt.getArgs()[0];
                    // The side filter keeps the acting hero in the list, and TriggerChainSkill
                    // removes it later; every active unit on that side is cast to HeroUnitModel.
                    var teammate = GameManager.getInstance().battleManager.GetActiveBattleUnit()
                        .Where(u => u.getGameSide() == hero.getGameSide())
                        .ToList();
                    var team = teammate.Select(u => (HeroUnitModel)u).ToList();
                    TriggerChainSkill(hero, team);
                }
            }
        }
        /// <summary>
        /// 触发连携技
        /// </summary>
        /// <param name="trigger">Trigger.</param>
        /// <param name="teamMember">Team member.</param>
        public static void TriggerChainSkill(HeroUnitModel trigger, List<HeroUnitModel> teamMember)
        {
            // A set, so a hero triggered by several chains is notified only once.
            var triggeredHeroes = new HashSet<HeroUnitModel>();
            if (trigger != null && teamMember != null)
            {
                FuryRecorder recorder = GameManager.getInstance().battleManager.GetFuryRecorder(trigger.getGameSide());

                try
                {
                    List<BuffSource> chainSkill = ChainHelper.GetChainInTeam(trigger, teamMember);

                    foreach (BuffSource skill in chainSkill)
                    {
                        foreach (HeroUnitModel h in teamMember)
                        {
                            HeroSource config = SourceCache<HeroSource>.GetSource(h.getID());
                            List<string> heroName = ChainHelper.HeroIDToName(skill.HeroList);
                            // Members are matched by config name rather than ID, since the skill's
                            // hero list is converted to names.
                            if (config != null && heroName != null && heroName.Contains(config.Name)) //判断是否在羁绊武将列表中
                            {
                                // Each eligible member gets its own draw for each chain skill, so
                                // a hero in two chains gets two chances.
                                float skillRate = GameManager.getInstance().battleManager.battleEnvironment.RandNextDouble();
                                // SkillLinkPercent is in hundredths of a percent: 2500 gives 0.25,
                                // so a draw of 0.2 triggers and 0.3 does not.
                                if (skillRate <= skill.SkillLinkPercent / 10000f)
                                {
                                    triggeredHeroes.Add(h);
                                }
                            }
                        }
                    }

                    //已经在配置表中配置过需要连携的武将列表，需要判断当前得出的连携武将列表在武将列表中
                    //最后把触发连锁技的角色去掉
                    triggeredHeroes.Remove(trigger);
                    foreach (HeroUnitModel h in triggeredHeroes)
                    {
                        GameEvent arg = new GameEvent(EventConstants.EVT_TRIGGER_SKILL);
                        h.NotifyAll(arg);
                    }
                }
                catch (Exception e)
                {
                    // An exception during lookup or notification is logged and swallowed, and
                    // heroes not yet notified get no event.
                    Debug.LogException(e);
                }
            }
        }

    }
}
