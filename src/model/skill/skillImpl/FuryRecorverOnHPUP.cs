/*
 * Damage processor that turns healing into fury. On each HP_CHANGED event where the new HP exceeds
 * the old, it adds rate times the gain, truncated, to its fury recorder.
 */
using System;
using COTK.Models;
using OBRONEX.BattleModel;
using model.fury;

namespace model.skill.skillImpl
{
    public class FuryRecorverOnHPUP : IDamageProcessor
    {
        float rate;
        FuryRecorder recorder;
        public FuryRecorverOnHPUP (int priority, float rate, FuryRecorder recorder) : base(priority)
        {
            this.rate = rate;
            this.recorder = recorder;
        }

        #region implemented abstract members of IDamageProcessor
        public override void update (IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.HP_CHANGED)
            {
                System.Collections.Generic.List<object> args = evt.GetArgs();
                // The event arguments are old HP, then new HP. A drop or an unchanged HP adds
                // nothing.
                int oldHP = (int)(args[0]);
                int newHP = (int)(args[1]);
                if (newHP > oldHP)
                {
                    int deltaHP = newHP - oldHP;
                    // With rate 0.1, a heal from 450 to 500 adds 5 fury; a gain of 9 adds 0 after
                    // truncation.
                    int deltaFury = (int)(rate * deltaHP);
                    recorder.addFury(deltaFury);
                }
            }
        }
        #endregion
    }
}
