/*
 * Stuns a hero unit and, when freeze is set, swaps its material for a per-hero frozen one. The
 * stop and the material swap are undone only when the last overlapping freeze on that unit ends.
 * The two static dictionaries are shared by every FrozenEffect instance, so separate skills
 * freezing the same hero count together and keep one saved original material. Each instance also
 * keeps its own per-unit stack, so effectEnd acts only for units this instance was applied to.
 * effectOn and effectEnd must be paired for each unit.
 */
using System;
using System.Collections.Generic;
using COTK.Models;
using model;
using OBRONEX.BattleModel;
using System.Text;
using UnityEngine;

namespace model.skill.skillImpl
{
    public class FrozenEffect: IEffect
    {
        /// <summary>
        /// Number of active freezes per unit across all instances. If two skills freeze one hero
        /// the count is 2. The first end drops it to 1 and the hero stays stopped; the second
        /// removes the entry and restores the hero.
        /// </summary>
        static Dictionary<IBattleUnit, int> frozenCount = new Dictionary<IBattleUnit, int>();
        /// <summary>
        /// The material a hero wore before its first freeze; it is restored and removed when the
        /// hero's count reaches zero.
        /// </summary>
        static Dictionary<IBattleUnit, Material> orgMats = new Dictionary<IBattleUnit, Material>();
        //为石化状态
        bool freeze;
        private float hitRate;
        readonly Vector3 shiftPos = new Vector3(0.2f, 0, 0);

        public FrozenEffect (HeroUnitModel heroOwner, bool freeze = true, float hitRate = 1f) : base(heroOwner)
        {
            this.freeze = freeze;
            this.hitRate = hitRate;
        }

        const string FROZEN_SUFFIX = "_frozen";

        /// <summary>
        /// One entry is pushed per effectOn of this instance. effectEnd pops one, and does nothing
        /// hero-related when the stack is missing or empty.
        /// </summary>
        Dictionary<IBattleUnit, Stack<bool>> frozenRecord = new Dictionary<IBattleUnit, Stack<bool>> ();

        public override void effectOn (IBattleUnit attackable)
        {
            float roll = 0;
            if (GameManager.getInstance().battleManager != null)
            {
                if (GameManager.getInstance().battleManager.battleEnvironment != null)
                {
                    roll = GameManager.getInstance().battleManager.battleEnvironment.RandNextDouble();
                }
            }
            if (!frozenRecord.ContainsKey(attackable))
            {
                frozenRecord.Add(attackable, new Stack<bool>());
            }
            // Pushed for every unit, hero or not, so each effectOn has a matching pop in
            // effectEnd.
            frozenRecord[attackable].Push(true);
            if (attackable is COTK.Models.HeroUnitModel)
            {
                COTK.Models.HeroUnitModel model = (COTK.Models.HeroUnitModel)attackable;


                if (!frozenCount.ContainsKey(attackable))
                {
                    frozenCount.Add(attackable, 1);
                }
                else
                {
                    frozenCount[attackable]++;
                }

                if (freeze)
                {
                    if (!orgMats.ContainsKey(model))
                    {
                        // Saving is skipped when the hero already wears a frozen material, so a
                        // frozen look is never recorded as the one to restore.
                        if (!model.getBattleUnitRenderer().GetMaterial().name.EndsWith(FROZEN_SUFFIX))
                        {
                            orgMats.Add(model, model.getBattleUnitRenderer().GetMaterial());
                        }
                    }

                    // The cache key is "hero-", then the hero ID, then the suffix, so each hero
                    // gets its own frozen material entry.
                    StringBuilder keyBuilder = new StringBuilder();
                    keyBuilder.Append("hero");
                    keyBuilder.Append("-");
                    keyBuilder.Append(model.getID());
                    keyBuilder.Append(FROZEN_SUFFIX);
                    UnityEngine.Material replaceMat = null;

                    replaceMat = GameManager.getInstance().getMaterialManager().getShareMat("material/frozenMaterial", keyBuilder.ToString());

                    // A material loaded from Resources is shared, so a copy of it gets this
                    // hero's texture and is cached.
                    if (replaceMat != null)
                    {
                        Material recoverMat = new Material((Material)UnityEngine.Resources.Load("material/frozenMaterial"));
                        recoverMat.mainTexture = model.getBattleUnitRenderer().GetMaterial().mainTexture;
                        GameManager.getInstance().getMaterialManager().cacheSharedMaterial("material/frozenMaterial", keyBuilder.ToString(), recoverMat);
                        replaceMat = recoverMat;
                    }
                    model.getBattleUnitRenderer().SetMaterial(replaceMat);
                }
                
                // Stops the unit in this order: stop event, controller disabled, stun event, pose,
                // state set to READY, renderer paused. effectEnd re-enables the controller and
                // restores the renderer.
                model.NotifyAll(new GameEvent(EventConstants.EVT_UNITSTOP));
                model.getController().setActive(false);
                model.character.NotifyAll(new BattleEvent(BattleEventType.STUN));
                // Without freeze, the hero is held in its attack-idle pose and keeps its own
                // material.
                if (!freeze)
                {
                    model.getBattleUnitRenderer().ChangeShowState(BattleUnitState.ATTACK_IDEL);
                }
                model.setState(BattleUnitState.READY, false);
                model.getBattleUnitRenderer().pause();
            }
        }

        public override void effectEnd (IBattleUnit attackable , bool triggerNext = true)
        {
            bool goOn = false;
            if ((frozenRecord != null) && frozenRecord.ContainsKey(attackable)&&(frozenRecord[attackable].Count > 0))
            {
                goOn = frozenRecord[attackable].Pop();
            }

            if (goOn)
            {
                if (attackable is COTK.Models.HeroUnitModel)
                {
                    COTK.Models.HeroUnitModel heroModel = (COTK.Models.HeroUnitModel)attackable;

                    bool isLast = false;
                    // A hero with no count entry is treated as the last freeze and restored.
                    if (frozenCount.ContainsKey(attackable))
                    {
                        frozenCount[attackable]--;
                        if (frozenCount[attackable] <= 0)
                        {
                            frozenCount.Remove(attackable);
                            isLast = true;
                        }
                    }
                    else
                    {
                        isLast = true;
                    }


                    if (isLast)
                    {
                        if (heroModel != null)
                        {
                            heroModel.setState(BattleUnitState.READY, false);
                            heroModel.getController().setActive(true);
                            heroModel.getBattleUnitRenderer().restore();
                            heroModel.NotifyAll(new GameEvent(EventConstants.EVT_UNITRESERVE));
                        }

                        if (orgMats.ContainsKey(heroModel))
                        {
                            Material orgMat = orgMats[heroModel];
                            heroModel.getBattleUnitRenderer().SetMaterial(orgMat);
                            orgMats.Remove(heroModel);
                        }
                    }
                }
            }

            // Runs whether or not this instance had a record for the unit.
            base.effectEnd(attackable, triggerNext);
        }
    }
}
