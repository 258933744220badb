/*
 * Picks the nearest unit ahead of the owner on a collinear battle line. The search is limited to
 * one side unless the filter side is neutral. The result holds that one unit or nothing, and is
 * also stored as latestResult.
 */
using System.Collections.Generic;
using System.Linq;
using COTK.Helpers;
using COTK.Models;
using model;
using UnityEngine;

namespace model.skill.skillImpl
{
    public class FirstInPathFilter: ShowTargetFilter
    {
        IBattleUnit owner;
        GameSide filterSide;

        public FirstInPathFilter (IBattleUnit owner, GameSide filterSide) : base(true)
        {
            this.owner = owner;
            this.filterSide = filterSide;
        }
        #region implemented abstract members of ShowTargetFilter
        protected override LinkedList<IBattleUnit> doFilter ()
        {
            latestResult.Clear();
            float minRange = float.MaxValue;
            IBattleUnit newAtckable = null;
            Vector3 forward = BattleUnitHelpers.GetForwardDirection(owner);
            foreach (IBattleUnit atckable in GameManager.getInstance().battleManager.GetActiveBattleUnit().Where((u)=>{
                return (u.getGameSide()==filterSide || filterSide==GameSide.neutral) && BattleLineHelper.IsCollinear(u.line, owner.line);
            }))
            {
                // Projects the offset onto the owner's forward direction. Requiring a positive
                // value drops the owner itself, units level with it and units behind it:
                // projections of -2, 3 and 5 select the unit at 3.
                float distance = Vector3.Dot(atckable.getPosition()-owner.getPosition(), forward);
                if (distance < minRange && distance > 0)
                {
                    minRange = distance;
                    newAtckable = atckable;
                }
            }
            LinkedList<IBattleUnit> result = new LinkedList<IBattleUnit> ();
            if(newAtckable != null)
            {
                result.AddLast(newAtckable);
            }
            this.latestResult = result;
            return result;
        }
        #endregion
    }
}
