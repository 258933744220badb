/*
 * Retreat behaviour. On entry it picks a random delay between 0.4 and 1 s, hides and disables a
 * hero's main skill, removes its triggered effects, sets its speed to 0.15 and its walk animation
 * scale to 2, faces right, and drops loot boxes for a defender carrying loot. After the delay,
 * each act removes the controller once the unit has no root, and otherwise keeps moving it right.
 */
using UnityEngine;

using COTK.Controllers;
using COTK.Models;

using model;
using utils;

namespace CYMEZO.Controllers
{
	public class RunAwayState : IBattleState
	{
		float startTime;
		float timePeriod;
		public RunAwayState(BattleUnitController controller):base(controller){
		}

		public override void enterState(){
			startTime = Time.time;
			timePeriod = Random.Range(0.4f, 1f);
			if(owner.getBattleUnit() is HeroUnitModel)
			{
				var heroModel = owner.getBattleUnit() as HeroUnitModel;
				if(heroModel.getMainSkill() != null)
				{
					heroModel.getMainSkill().hideRange();	
					heroModel.getMainSkill().setEnable(false, heroModel.getRoot());
				}
				heroModel.RemoveTriggeredEffect(false);
				heroModel.setSpeed(0.15f);

				if(owner is HeroController)
				{
					var hc = owner as HeroController;
                    hc.GetAnimationStateAdapter().SetStateScale(BattleUnitState.WALK, 2f);
				}
			}
			owner.setDirection(Vector3.right);
			// Boxes are dropped at the unit's position at entry, only for defenders whose loot
			// list is non-empty.
			if(owner.getBattleUnit().Data.loot.Count>0&&owner.getBattleUnit().getGameSide()==GameSide.defencer){
				var boxlst=GameManager.getInstance().battleManager.BoxManager;
				boxlst.DropBoxes(owner.getBattleUnit().getPosition(),owner.getBattleUnit().Data.loot);
			}
		}

		public override void act(){
			if(Time.time - startTime> timePeriod){
				//消失
				if(owner.getBattleUnit().getRoot()==null)
				{
					GameManager.getInstance().battleManager.battleEnvironment.removeBattleUnitController(owner);
				}
				else
				{
					owner.setDirection(Vector3.right);
					owner.move(Vector3.right);
				}
			}
		}

		public override void exit(){
			
		}
	}
}
