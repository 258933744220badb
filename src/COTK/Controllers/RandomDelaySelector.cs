/*
 * Random skill selector that picks nothing until threshold seconds have passed since its first
 * randomNext call, then behaves like the base selector. Reset clears the chosen model but keeps
 * the start time, so the delay applies only once.
 */
using model.fury;
using UnityEngine;
using COTK.Models;

namespace COTK.Controllers {
    public class RandomDelaySelector : RandomSkillSelector {
        private float startTime;
        float threshold;
        public RandomDelaySelector(float threshold):base() {
            startTime = -1;
            this.threshold = threshold;
        }

        public override void SetEnable(bool enable) {
            _enable = enable;
        }

        public override void randomNext() {
            // A negative startTime marks "not started yet"; the first call stamps the current
            // time.
            if (startTime < 0) {
                startTime = Time.time;
            }
            if (Time.time - startTime > threshold)
                base.randomNext();
        }

        public override void Reset() {
            this.model = null;
            base.Reset();
        }
    }
}
