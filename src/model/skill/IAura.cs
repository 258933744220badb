/*
 * Runs an effect as a standing aura around its owner hero. The first updateEffect registers it
 * with the skill manager and puts its visuals and aura effect on the owner. After that, each
 * manager update re-runs the base target scan every frameInterval calls, so units entering range
 * receive the inner effects and units leaving have them ended. Once the owner's HP reaches zero,
 * the aura ends and unregisters itself.
 */
using COTK.Models;
using System.Collections.Generic;

namespace model.skill
{
	public class IAura : IEffect
	{
		protected int frameInterval;

		protected List<IEffect> efx;

		protected int turn;

		protected bool added;

		protected GameSide side;

		protected string auraName;

		protected IAuraEffect auraEffect;

		public IAura(int interval, GameSide side, string auraName, List<IEffect> effects, IAuraEffect effect, HeroUnitModel unitModel) : base(unitModel)
		{
			this.efx = effects;
			this.frameInterval = interval;
			this.auraName = auraName;
			this.side = side;
			this.added = false;
			// Starting at frameInterval makes the first update call scan at once; with an interval
			// of 3, scans happen on calls 1, 4, 7 and so on.
			this.turn = this.frameInterval;
			this.auraEffect = effect;
		}

		/// <summary>
		/// Always true, so a skill holding this aura counts as having targets.
		/// </summary>
		public override bool canAffect(HashSet<model.IBattleUnit> attackableUnion)
		{
			return true;
		}

		protected void addAuraOnHero(HeroUnitModel hero)
		{
			base.attachTriggerEfx(hero, true);
			if (this.auraEffect != null)
			{
				this.auraEffect.addEffectOn(hero);
			}
		}

		public override bool updateEffect()
		{
			// Only the first call registers and returns true; later calls return false until
			// effectEnd clears added.
			if (!this.added)
			{
				this.added = true;
				GameManager.getInstance().getSkillManager().addAura(this);
				this.addAuraOnHero(this.heroOwner);
				return true;
			}
			return false;
		}

		public string getName()
		{
			return this.auraName;
		}

		public virtual void update()
		{
			if (this.heroOwner.getHP() > 0)
			{
				if (this.turn >= this.frameInterval)
				{
					base.updateEffect();
					this.turn = 0;
				}
				this.turn++;
			}
			else
			{
				this.effectEnd();
				GameManager.getInstance().getSkillManager().removeAura(this);
			}
		}

		public override void effectOn(IBattleUnit attackable)
		{
			if (attackable == this.heroOwner && this.heroOwner != null && this.auraEffect != null)
			{
				// As in addAuraOnHero, the aura effect is only added on the owner when one is
				// set.
				this.auraEffect.addEffectOn(this.heroOwner);
			}
			foreach (IEffect current in this.efx)
			{
				current.effectOn(attackable);
			}
		}

		public override void effectEnd()
		{
			base.effectEnd();
			if (this.added)
			{
				GameManager.getInstance().getSkillManager().removeAura(this);
				this.added = false;
			}
		}

		public override void effectEnd(IBattleUnit attackable, bool triggerNext = true)
		{
			if (this.attachedEffect != null && this.attachedEffect.ContainsKey(attackable))
			{
				UnityEngine.Transform transform = this.attachedEffect[attackable];
				if (transform != null)
				{
					UnityEngine.Object.DestroyImmediate(transform.gameObject);
				}
				this.attachedEffect.Remove(attackable);
			}
			if (attackable is HeroUnitModel)
			{
				HeroUnitModel heroUnitModel = (HeroUnitModel)attackable;
				if (this.auraEffect != null)
				{
					this.auraEffect.dettachEffectOn(heroUnitModel);
				}
			}
			// Unlike the base version, chain effects do not fire here; the end is passed on to
			// each inner effect.
			foreach (IEffect current in this.efx)
			{
				current.effectEnd(attackable, triggerNext);
			}
		}
	}
}
