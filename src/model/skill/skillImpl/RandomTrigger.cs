/*
 * Fires with a chance set by bias, using a generator that is seeded from the hero's position on
 * the first IsTrigger call.
 */
using COTK.Models;
using UnityEngine;


namespace model.skill.skillImpl
{
    public class RandomTrigger : ITrigger
    {
        protected float bias;
        protected utils.FakeRandomGen random;
        protected HeroUnitModel heroModel;

        public RandomTrigger(float bias, HeroUnitModel h)
        {
            this.bias = bias;
        }
        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            if (random == null)
            {
                float[] attackerPos = new float[2]{heroModel.getPosition().x,heroModel.getPosition().z};
                int seed = (int)(100 * (Mathf.Abs(attackerPos[0]) + Mathf.Abs(attackerPos[1])));
                random = new utils.FakeRandomGen(0, 1000,seed);
            }

            // next() is divided by 100, so with the generator built over 0 to 1000 a bias of 2.5
            // passes whenever next() is 250 or less. The seed comes from the heroModel argument of
            // the first call.
            return random.next()/100.0f <= bias;
        }
        public void ProcessTriggeredEffect(IEffect triggered){}

        public void ResetTrigger(){}
        
        public void SetEnable(bool enable){}
    }
}
