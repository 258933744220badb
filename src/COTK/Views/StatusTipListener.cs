/*
 * Shows status popups on a hero's bar: attribute rises and drops, damage and heal numbers,
 * immunity, dodge, absorption, aura and chain-skill texts. Some popups go through the shared
 * HeroLabelManager and some create PopLabelEffect objects directly. All of them use one
 * DepthRecorder, so labels from this listener share its depth bookkeeping. Events are ignored
 * until SetStatusEnable(true) is called; the hero renderer does this after building the bar.
 */
using System;
using model;
using UnityEngine;
using OBRONEX.BattleModel;
using COTK.Helpers;
using COTK.Managers;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;
using efx;

namespace COTK.Views
{
    /// <summary>
    /// 角色状态listener
    /// </summary>
    public class StatusTipListener : model.IObserver<BattleEvent>
    {
        /// <summary>
        /// Transform that directly created popups attach to.
        /// </summary>
        private Transform root;
        private readonly Vector3 shiftPos = new Vector3(0.2f, 0.1f, 0);

        /// <summary>
        /// May be null. Popups that go through it are then skipped, while PopLabelEffect popups
        /// still appear.
        /// </summary>
        private HeroLabelManager labelManager;
        /// <summary>
        /// Starts false, so no event shows anything until it is enabled.
        /// </summary>
        private bool _enable = false;

        /// <summary>
        /// Side of the hero, used to pick the colour of enemy-facing popups.
        /// </summary>
        private GameSide side;
        /// <summary>
        /// Shared by every popup from this listener.
        /// </summary>
        private global::Models.DepthRecorder depthRecorder = new global::Models.DepthRecorder();
        /// <summary>
        /// Colour used for skill, aura and skill-damage popups.
        /// </summary>
        private readonly Color skillColor = new Color(1, 241.0f / 255, 0);

        public StatusTipListener(Transform root, HeroLabelManager labelManager, GameSide gameSide)
        {
            this.root = root;
            this.labelManager = labelManager;
            side = gameSide;
        }

        /// <summary>
        /// the use of this functions is just temp.
        /// </summary>
        /// <param name="attrIndex"></param>
        /// <returns></returns>
        private bool NeedShow(int attrIndex)
        {
            // Every attribute except ATTACHED_AP may be shown.
            return attrIndex != (int)COTKConstants.CombatUnitAttrName.ATTACHED_AP;
        }

        private void LabelPlayOver()
        { }

        public void SetStatusEnable(bool enable)
        {
            _enable = enable;
        }

        /// <summary>
        /// Colours are rebuilt on each call. enemyColor depends only on the side given at
        /// construction.
        /// </summary>
        public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (_enable)
            {
                var green = new Color(0, 0.6f, 0.26666668f);
                Color enemyColor;
                if (side == GameSide.GAME_SIDE_BLUE)
                {
                    enemyColor = new Color(0.9019608f, 0f, 0.07058824f);
                }
                else
                {
                    enemyColor = new Color(1f, 1f, 1f);
                }
                // ATTR_CHANGED is shown only when it carries exactly two arguments: the attribute
                // key and the signed change.
                if (evt.eventType == BattleEventType.ATTR_CHANGED
                    && evt.GetArgs().Count == 2)
                {
                    int propKey = (int)evt.GetArgs()[0];
                    int value = (int)evt.GetArgs()[1];
                    // A zero change shows nothing.
                    if (NeedShow(propKey) && value != 0)
                    {
                        string str = AttributeHelpers.GetAttributeName(propKey);
                        string str2 = string.Empty;
                        string colorString = string.Empty;
                        // 进行颜色修饰
                        // 1. 升了
                        if (value > 0)
                        {
                            // A rise gets this colour prefix and the promote text. A drop gets the
                            // other prefix and the drop text.
                            colorString = "[42e33a]";
                            str2 = model.TxtConstants.TXT_PROMOTE;
                        }
                        else
                        {
                            colorString = "[fff100]";
                            str2 = model.TxtConstants.TXT_DROP;
                        }

                        string strShow = string.Empty;
                        // Names of one or two characters stay on the same line as the rise or drop
                        // text. Longer names put that text on a second line.
                        if (str.Length <= 2)
                        {
                            strShow = colorString + string.Format("{0}{1}", str, str2);
                        }
                        else
                        {
                            strShow = colorString + string.Format("{0}\n{1}", str, str2);
                        }

                        if (labelManager != null)
                        {
                            labelManager.AddLabel(strShow, depthRecorder);
                        }
                    }
                }
                else if (evt.eventType == BattleEventType.ON_DAMAGE)
                {
                    // Argument 1 is the target. No popup is shown for a missing target or one
                    // whose HP is already 0 or below.
                    Character target = (Character)evt.GetArgs()[1];
                    if (target != null && target.hp > 0)
                    {
                        Damage specDamage = (Damage)evt.GetArgs()[2];
                        // 直接读取伤害值:
                        int dmg = Math.Abs(specDamage.damageValue);

                        // Branch order matters. Immune comes first, then a normal hit (not dodged,
                        // not reduced), then dodge, then absorbed. A hit that is both dodged and
                        // reduced shows the dodge text.
                        if (specDamage.Immuned)
                        {
                            if (specDamage.damageType == DamageType.PHYSICAL)
                            {
                                new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.STATUS, TxtConstants.TXT_PHYIMMUNE, root, shiftPos, depthRecorder, LabelPlayOver, enemyColor);
                            }
                            else if (specDamage.damageType == DamageType.MAGIC)
                            {
                                new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.STATUS, TxtConstants.TXT_MAGICIMMUNE, root, shiftPos, depthRecorder, LabelPlayOver, enemyColor);
                            }
                        }
                        else if (!specDamage.Dodged && !specDamage.IsDamageReduced)
                        {
                            if (specDamage.damageValue > 0)
                            {
                                if (specDamage.IsDamage && Math.Abs(dmg) != 0)
                                {
                                    // Skill damage goes through the label manager in SKILL style.
                                    // For example, 40 becomes -40.
                                    if (specDamage.IsSkill)
                                    {
                                        if (labelManager != null)
                                        {
                                            labelManager.AddNumLabel(-dmg, skillColor, PopLabelEffect.POP_STYLE.SKILL, depthRecorder);
                                        }
                                    }
                                    else if (!specDamage.isCrit)
                                    {
                                        // Non-skill damage uses NUM style, or CRIT style for
                                        // crits. For example, 55 becomes "-55".
                                        new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.NUM, (-dmg).ToString(), root, shiftPos, depthRecorder, LabelPlayOver, enemyColor);
                                    }
                                    else if (specDamage.isCrit)
                                    {
                                        new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.CRIT, (-dmg).ToString(), root, shiftPos, depthRecorder, LabelPlayOver, enemyColor);
                                    }
                                }
                                else
                                {
                                    // A positive value that is not damage shows as healing, so 20
                                    // becomes "+20".
                                    new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.NUM, "+" + dmg.ToString(), root, shiftPos, depthRecorder, LabelPlayOver, green);
                                }
                            }
                            else if (specDamage.damageValue < 0)
                            {
                                // A negative damageValue is also healing. For example, -15 gives
                                // dmg 15 and shows "+15".
                                new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.NUM, "+" + dmg.ToString(), root, shiftPos, depthRecorder, LabelPlayOver, green);
                            }
                        }
                        else if (specDamage.Dodged)
                        {
                            if (labelManager != null)
                            {
                                labelManager.AddLabel(TxtConstants.TXT_DODGE, depthRecorder);
                            }
                        }
                        else if (specDamage.IsDamageReduced)
                        {
                            new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.STATUS, TxtConstants.TXT_DAMAGEABSORBED, root, shiftPos, depthRecorder, LabelPlayOver, enemyColor);
                        }
                    }
                }
                else if (evt.eventType == BattleEventType.SKILL_HPCHANGED)
                {
                    // Argument 0 is a signed change. Positive values show in green with "+".
                    // Negative values show their magnitude in SKILL style, so -40 shows "40". Zero
                    // shows nothing.
                    int healVal = (int)evt.GetArgs()[0];
                    if (healVal > 0)
                    {
                        new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.NUM, "+" + healVal.ToString(), root, shiftPos, depthRecorder, LabelPlayOver, green);
                    }
                    else if (healVal != 0)
                    {
                        new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.SKILL, (-healVal).ToString(), root, shiftPos, depthRecorder, LabelPlayOver, skillColor);
                    }
                }
                else if (evt.eventType == BattleEventType.HP_CHANGED)
                {
                    // Only an HP rise is shown. For example, 70 to 90 shows "+20".
                    int befHp = (int)evt.GetArgs()[0];
                    int aftHp = (int)evt.GetArgs()[1];

                    if (aftHp > befHp)
                    {
                        new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.NUM, "+" + (aftHp - befHp), root, shiftPos, depthRecorder, LabelPlayOver, green);
                    }
                }
                else if (evt.eventType == BattleEventType.AURA_TRIGGERED)
                {
                    // Argument 0 is the text to show.
                    string content = (string)evt.GetArgs()[0];
                    new global::efx.PopLabelEffect(global::efx.PopLabelEffect.POP_STYLE.STATUS, content, root, shiftPos, depthRecorder, LabelPlayOver, skillColor);
                }
                else if (evt.eventType == BattleEventType.CHAIN_TRIGGERED)
                {
                    // Argument 0 is the chained skill's name. It is shown only through the label
                    // manager.
                    string skillName = (string)evt.GetArgs()[0];
                    if (labelManager != null)
                    {
                        labelManager.AddLabel(skillName, depthRecorder);
                    }
                }
            }
        }

    }
}
