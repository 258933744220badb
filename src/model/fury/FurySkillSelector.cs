/*
 * Base for objects that pick which registered owner hero currently holds the fury skill.
 * Subclasses supply randomNext and Reset, and getCurrentModel re-picks whenever the held hero is
 * missing, dead or cheering.
 */
using COTK.Models;
using System;
using System.Collections.Generic;
using model.hero;

namespace model.fury
{

	public abstract class ISkillSelector
	{
		protected List<HeroUnitModel> owners;
		protected HeroUnitModel model;
		protected Random randGen;
		protected bool _enable;

		public ISkillSelector()
		{
			owners = new List<HeroUnitModel>();
			randGen = new Random();
		}

		public void SetHeroModel(HeroUnitModel model)
		{
			this.model = model;
		}

		public abstract void randomNext();

		public abstract void Reset();
		public virtual void SetEnable(bool enable)
		{
			// randomNext runs before the flag is set, so a subclass still sees _enable as false
			// during the pick.
			if(enable)
				randomNext();
			_enable = enable;
		}

		public bool IsEnable()
		{
			return _enable;
		}

		public void addHeroModel(HeroUnitModel model)
		{
			// Duplicates and heroes without a main skill are never registered.
			if ((!owners.Contains(model)) && (model.getMainSkill() != null))
			{
				owners.Add(model);
			}
		}
		public HeroUnitModel getCurrentModel()
		{
			if ((this.model == null) ||(this.model.getHP() <= 0)||(this.model.getState() == BattleUnitState.CHEER))
			{
				// With no owners, the null, dead or cheering model is returned unchanged.
				if (owners.Count > 0)
				{
					this.randomNext();
				}
			}
			return this.model;
		}
	}
}
