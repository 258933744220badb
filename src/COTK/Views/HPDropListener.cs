/*
 * Turns battle events for one character into rising coloured numbers or texts above it. Each
 * effect is built with the root and offset given here and handed to the game's effect manager.
 * ON_DAMAGE events show damage, healing, immunity or dodge, and HP_CHANGED events show HP gains.
 */
using UnityEngine;
using OBRONEX.BattleModel;
using efx;

namespace COTK.Views
{
    /// <summary>
    /// 在角色顶部显示飘飞数字
    /// </summary>
    public class HPDropListener: model.IObserver<BattleEvent>
    {

        /// <summary>
        /// Transform that every rising effect is attached to. It is fixed at construction.
        /// </summary>
        private Transform root;
        /// <summary>
        /// Offset passed to every effect this listener creates.
        /// </summary>
        private readonly Vector3 shiftPos = new Vector3(0.2f, 0, 0);

        public HPDropListener(Transform root)
        {
            this.root = root;
        }

        /// <summary>
        /// Handles only ON_DAMAGE and HP_CHANGED. Any other event type is ignored.
        /// </summary>
        public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt)
        {

            if (evt.eventType == BattleEventType.ON_DAMAGE)
            {
                // For ON_DAMAGE, argument 2 of the event carries the Damage record.
                Damage specDamage = (Damage)evt.GetArgs()[2];
                // 直接读取伤害值:
                int dmg = specDamage.damageValue;

                // Immunity wins over every other flag. Only PHYSICAL and MAGIC have an immunity
                // text, so other damage types show nothing. Text effects use 0.4f and 1f as the
                // last two arguments, while numbers use 0.01f and 2f.
                if (specDamage.Immuned)
                {
                    if (specDamage.damageType == DamageType.PHYSICAL)
                    {
                        model.GameManager.getInstance().getEfxManager().addEffect(
                               new ColorContentRiseEffect(root, model.TxtConstants.TXT_PHYIMMUNE, Color.yellow, shiftPos, false, 0.4f, 1f));
                    }
                    else if (specDamage.damageType == DamageType.MAGIC)
                    {
                        model.GameManager.getInstance().getEfxManager().addEffect(
                               new ColorContentRiseEffect(root, model.TxtConstants.TXT_MAGICIMMUNE, Color.yellow, shiftPos, false, 0.4f, 1f));
                    }

                }
                else if (!specDamage.Dodged)
                {
                    // A damageValue of zero matches neither branch and shows nothing.
                    if (specDamage.damageValue > 0)
                    {
                        if (specDamage.IsDamage)
                        {
                            // Real damage is shown negated in red. For example, damageValue 30
                            // shows -30. Crits differ from normal hits only in the boolean
                            // argument.
                            if (specDamage.isCrit)
                            {
                                model.GameManager.getInstance().getEfxManager().addEffect(
                                    new ColorContentRiseEffect(root, -dmg, Color.red, shiftPos, true, 0.01f, 2f));
                            }
                            else
                            {
                                model.GameManager.getInstance().getEfxManager().addEffect(
                                        new ColorContentRiseEffect(root, -dmg, Color.red, shiftPos, false, 0.01f, 2f));
                            }
                        }
                        else
                        {
                            // A positive value that is not damage shows unchanged in green, so 25
                            // shows 25.
                            model.GameManager.getInstance().getEfxManager().addEffect(
                                    new ColorContentRiseEffect(root, dmg, Color.green, shiftPos, false, 0.01f, 2f));
                        }
                    }
                    else if (specDamage.damageValue < 0)
                    {
                        // A negative value is passed as is. It is green and uses the same boolean
                        // argument as crits.
                        model.GameManager.getInstance().getEfxManager().addEffect(
                                new ColorContentRiseEffect(root, dmg, Color.green, shiftPos, true, 0.01f, 2f));
                    }
                }
                else
                {
                    // Reached only when the hit was dodged and not immune.
                    model.GameManager.getInstance().getEfxManager().addEffect(
                        new ColorContentRiseEffect(root, model.TxtConstants.TXT_DODGE, Color.yellow, shiftPos, false, 0.4f, 1f));
                }

            }
            else if (evt.eventType == BattleEventType.HP_CHANGED)
            {
                // Argument 0 is the HP before the change and argument 1 the HP after.
                int befHp = (int)evt.GetArgs()[0];
                int aftHp = (int)evt.GetArgs()[1];

                // Only a rise is shown. For example, 80 to 100 shows 20. Drops are left to
                // ON_DAMAGE.
                if (aftHp > befHp)
                {
                    /// 回复绿色
                    model.GameManager.getInstance().getEfxManager().addEffect(
                        new ColorContentRiseEffect(root, aftHp - befHp, Color.green, shiftPos, false, 0.01f, 1f));
                }
            }            
        }

    }
}
