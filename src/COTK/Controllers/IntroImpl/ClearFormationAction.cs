/*
 * Tutorial step that clears one formation slot, named by line and position, in the cached gamer's
 * formation.
 */
using OBRONEX.IntroSystem;
using UnityEngine;
using model;
using model.hero;

namespace COTK.Controllers.IntroImpl
{
    public class ClearFormationAction : IAction
    {
        int _lineIndex;
        int _pos;

        public ClearFormationAction(int lineIdx, int pos)
        {
            _lineIndex = lineIdx;
            _pos = pos;
        }

        public void act()
        {
            // An empty slot returns null and is skipped; the step finishes either way.
            HeroContainer hc = HeroHelper.FormationGetHero(LocalCache.Gamer, _lineIndex, _pos);
            if (hc != null)
            {
                HeroHelper.FormationRemoveHero(LocalCache.Gamer, hc);
            }

            GameManager.getInstance().introductionManager.OnActionFinished(this);
        }
    }
}
