/*
 * Triggers a skill in three cases: its selector is enabled, the event is a skill trigger, or the
 * owner has been clicked. A click is remembered until ResetTrigger.
 */
using COTK.Models;
using UnityEngine;
using model.fury;

namespace model.skill.skillImpl
{
    public class UserClickTrigger : ITrigger
    {
        private bool isClick;
        private HeroUnitModel owner;
        private int clickTurn;
        private ISkillSelector selector;

        public UserClickTrigger(HeroUnitModel owner, ISkillSelector selector)
        {
            this.isClick = false;
            this.owner = owner;
            this.selector = selector;
        }
        public bool IsTrigger(HeroUnitModel heroModel, GameEvent evt)
        {
            if ((selector!=null && selector.IsEnable()) ||
                evt.getName()==EventConstants.EVT_TRIGGER_SKILL) // always trigger when it's a trigger skill
            {
                return true;
            }
            else
            {
                // Only a click whose first argument is this owner, compared by reference, sets the
                // latch. Events for other heroes leave isClick as it was.
                if (evt.getName()==EventConstants.EVT_USERCLICK && evt.getArgs()[0]==owner)
                {
                    isClick = true;
                    // selector may be null on this path.
                    if (selector!=null) selector.SetHeroModel(heroModel);
                }
                return isClick;
            }
            
        }
        public void ProcessTriggeredEffect(IEffect triggered)
        {
        }

        public void ResetTrigger(){
            // Clearing the latch is the only way a remembered click stops triggering.
            isClick = false;
		}
        
        public void SetEnable(bool enable){
        }

    }
}
