/*
 * Builds a hero's animation states from its HeroConfig and serves them by battle unit state. Init
 * must run before any lookup, since it creates the dictionary. For each state value, Init turns
 * the configured anim infos into animations through BattleAnimFactory. It wraps each into an
 * attack, single or multi-random state and, when a controller is given, hooks the controller's
 * dealAttack, ReleaseSkill and OnAnimLoop to turns of those states. The lookups then return one
 * random entry, the full list, or rescale a state's entries.
 */
using System;
using System.Collections.Generic;
using animation;
using OBRONEX.BattleModel;
using COTK.Models;
using model;
using UnityEngine;

namespace COTK.Controllers
{
	public class BaseAnimationStateAdapter : BattleUnitAdapter
	{
		protected AnimationStateMachine owner;
		protected Transform animOwner;
		protected HeroUnitModel heroModel;
		protected float timePerturn;
		protected model.hero.HeroConfig config;
		protected BattleUnitController controller;
		protected Dictionary<BattleUnitState, List<BaseAnimationState>> states;
		protected BaseAnimationState baseState;

		public BaseAnimationStateAdapter (AnimationStateMachine owner, HeroUnitModel heroModel, BattleUnitController controller, float timePerturn)
		{
			this.heroModel = heroModel;
			this.owner = owner;
			this.animOwner = heroModel.getRenderLayer ();
			this.controller = controller;
			this.timePerturn = timePerturn;
			// Config comes from the global GameManager by the hero's ModelID; the other
			// constructor takes it directly.
			this.config = GameManager.getInstance ().getConfig ().getHeroConfig (heroModel.ModelID);
		}

		public BaseAnimationStateAdapter (AnimationStateMachine owner, HeroUnitModel heroModel, BattleUnitController controller, float timePerturn, model.hero.HeroConfig config)
		{
			this.heroModel = heroModel;
			this.owner = owner;
			this.animOwner = heroModel.getRenderLayer ();
			this.controller = controller;
			this.timePerturn = timePerturn;
			this.config = config;
		}

		public void Init (utils.AddFxObj addFX = null, bool showFx = true, bool allPersistent = false)
		{
			Debug.Log ("hero model id: " + heroModel.getID () + " model id: " + heroModel.ModelID);

			var animFactory = new utils.BattleAnimFactory (animOwner, addFX, showFx);
			states = new Dictionary<BattleUnitState, List<BaseAnimationState>> ();
			// Each index is cast to a state and also passed to getAnims, so this relies on the
			// enum's values running from 0 without gaps.
			int count = Enum.GetValues (typeof(BattleUnitState)).Length;
			for (int i = 0; i < count; ++i) {
				model.hero.HeroAnimInfo[] anims;
				if (i == (int)BattleUnitState.VICTORY) {
					// add idle anims to victory state
					anims = config.getAnims (4);
				} else {
					anims = config.getAnims (i);
				}

				if (anims != null) {
					foreach (var animInfo in anims) {

						animation.anims.IAnim[] animList = null;
						if (i == (int)BattleUnitState.VICTORY) {
							animList = animFactory.IAnimCreate (animInfo, true);
						} else {
							animList = animFactory.IAnimCreate (animInfo);
						}
						if (!states.ContainsKey ((BattleUnitState)i)) {
							states.Add ((BattleUnitState)i, new List <BaseAnimationState> ());
						}
						// Loop-type anims stay persistent, and CHEER states are always persistent
						// whatever the config says.
						var persistent = allPersistent || animInfo.playerId == model.hero.HeroAnimPlayerType.Loop;
						if (i == (int)BattleUnitState.CHEER) {
							persistent = true;
						}
						int totalTurn = animInfo.totalTurn;
						int attackTurn = animInfo.attackTurn;
						// A positive attackTurn replaces totalTurn as the length, e.g. attackTurn
						// 0 and totalTurn 8 builds states with 8*3 = 24 turns.
						int animTurnCount = attackTurn > 0 ? attackTurn : totalTurn;
						BaseAnimationState stateToAdd = null;
						if (i == (int)BattleUnitState.ATTACK) {
							//generate suffer anims
							var sufferAnimInfo = config.getAnims (10);
							var sufferAnim = animFactory.IAnimCreate (sufferAnimInfo [0]);
							//end suffering anim

							var animState = new AttackAnimationState (owner, animOwner, animList [0], sufferAnim [0], animTurnCount * 3, timePerturn);
							stateToAdd = animState;
							// Stretches the attack animation to the hero's attackTime: 8 turns * 3
							// * 0.05 timePerturn = 1.2 s over an attackTime of 0.6 gives a scale
							// of 2. Only the first created animation of each list is used.
							animState.setTurnScale (animTurnCount * 3 * timePerturn / heroModel.attackTime);
							states [(BattleUnitState)i].Add (animState);

						} else if (animList.Length == 1) {
							stateToAdd = new SingleAnimationState (owner, animOwner, animList [0], animTurnCount * 3, timePerturn, persistent);
							states [(BattleUnitState)i].Add (stateToAdd);
						} else if (i != (int)BattleUnitState.BEATTACK) {
							var multiRandom = new MultiRandomAnimationState (owner, animOwner, animTurnCount * 3, timePerturn);

							foreach (var multiAnim in animList) {
								multiRandom.addAnim (multiAnim);
							}
							states [(BattleUnitState)i].Add (multiRandom);
							stateToAdd = multiRandom;
						} else {
							foreach (var beAtk in animList) {
								stateToAdd = new SingleAnimationState (owner, animOwner, beAtk, animTurnCount * 3, timePerturn, persistent);
								states [(BattleUnitState)i].Add (stateToAdd);
							}
						}
						if (stateToAdd != null && this.controller != null) {
							// Clamped into 0..totalTurn-1. Attack hooks fire at the fraction
							// keyTurn/totalTurn (KeyTurn 5 of 8 gives 0.625), while skill hooks
							// use keyTurn as a turn index.
							int keyTurn = Mathf.Clamp (animInfo.KeyTurn, 0, animInfo.totalTurn - 1);
							if (i == (int)BattleUnitState.ATTACK) {
								ITurnLogic onAttack = new ITurnHandler (this.controller.dealAttack);
								((AttackAnimationState)stateToAdd).AddAttackHandler ((float)keyTurn / (float)animInfo.totalTurn, delegate {
									onAttack.onTurn (0);
								});
							} else if (i == (int)BattleUnitState.SKILL) {
								ITurnLogic onSkill = new ITurnHandler (this.controller.ReleaseSkill);
								stateToAdd.addTurnLogic (keyTurn, onSkill);
							}
						}
						// add Anim Loop event
						if(stateToAdd != null && this.controller != null) stateToAdd.addTurnLogic(stateToAdd.getTotalTurn() - 1, new ITurnHandler(this.controller.OnAnimLoop));
					}

				}

			}
		}

		#region implemented abstract members of BattleUnitAdapter

		public override animation.BaseAnimationState[] getStates (BattleUnitState state)
		{
			if (state == BattleUnitState.READY) {
				// READY has no list of its own and reuses IDLE's, which must exist.
				return states [BattleUnitState.IDLE].ToArray ();
			}
			if (states.ContainsKey (state)) {

				return states [state].ToArray ();

			}
			// Null when no anims were configured for the state.
			return null;
		}

		public override void SetStateScale (BattleUnitState state, float scale)
		{
			if (states.ContainsKey (state)) {
				states [state].ForEach (u => {
					u.setTurnScale (scale);
				});
			}
		}

		public override animation.BaseAnimationState getState (BattleUnitState state)
		{
			if (states.ContainsKey (state) && states [state].Count > 0) {
				// Random.Range with int bounds excludes the upper bound, so every entry is equally
				// likely.
				return states [state].ToArray () [UnityEngine.Random.Range (0, states [state].Count)];

			}
			return null;
		}

		#endregion

	
	}
}
