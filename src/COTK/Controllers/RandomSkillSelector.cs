/*
 * Chooses at random which hero skill owner acts next. Dead or cheering owners are dropped on every
 * call. At most once per TIME_PERIOD (2.5 s), it picks evenly among owners whose cooldown has run
 * out, leaving model unchanged otherwise.
 */
using model;
using model.fury;
using System;
using System.Linq;
using UnityEngine;
using COTK.Models;

namespace COTK.Controllers {
    public class RandomSkillSelector : ISkillSelector {

        protected float lastResetTime = 0;
        protected readonly float TIME_PERIOD = 2.5f;//设置最长时间

        public RandomSkillSelector()
            : base() {
        }

        public override void randomNext()
        {
            owners.RemoveAll(u => u.getHP() <= 0 || u.getState() == BattleUnitState.CHEER);
            // For example, a pick at 10 s blocks further picks until Time.time exceeds 12.5 s.
            if (owners.Count > 0 && UnityEngine.Time.time - lastResetTime > TIME_PERIOD)
            {
                var lst = owners.FindAll(u => u.GetRestCDTime() <= 0);
                if (lst.Count > 0)
                {
                    int index = randGen.Next(0, lst.Count) % lst.Count;
                    this.model = lst[index];
                    lastResetTime = Time.time;
                }
            }
        }

        public override void Reset() {
            this.model = null;
            // Restarts the 2.5 s wait from now, so no owner is picked right after a reset.
            lastResetTime = Time.time;
        }
    }
}
