/*
 * Base for skill effects that track which battle units they currently affect. Each scan unions the
 * results of all filters into a candidate set. The strategy compares that set with the previously
 * affected list to pick units for effectOn and units for effectEnd, and the candidate set then
 * becomes the new affected list. Particle prefabs from the trigger and affected lists are loaded
 * under a fixed folder prefix and placed on unit render layers. Chain effects are applied to units
 * that leave the effect while still alive.
 */
using System;
using System.Collections.Generic;
using COTK.Models;
using UnityEngine;

namespace model.skill
{
	public abstract class IEffect
	{
		protected const string EFX_PREFIX = "hero/FX/";

		protected List<IFilter> filters;

		protected List<IBattleUnit> attackables;

		protected List<string> triggerEfxs;

		protected List<string> affectedEfxs;

		protected IEffectStrategy filterStrategy;

		protected List<IEffect> chainEffects = new List<IEffect>();

		/// <summary>
		/// Latest affected-particle transform per unit, so an ending effect can destroy it; a later
		/// attach on the same unit replaces the entry.
		/// </summary>
		protected Dictionary<IBattleUnit, Transform> attachedEffect = new Dictionary<IBattleUnit, Transform>();

		protected Action<IEffect> onEnterEffect;

		protected Action<IEffect> onExitEffect;

		/// <summary>
		/// Render layer set by setOwner and overwritten by every attachTriggerEfx call; IsStillWork
		/// needs it non-null.
		/// </summary>
		protected Transform bcs;

		protected HeroUnitModel heroOwner;

		/// <summary>
		/// When false, particles are unparented after placement, so they stay where spawned instead
		/// of following the unit.
		/// </summary>
		protected bool triggerAttach;

		protected bool affectAttach;

		protected Action interruptCallback;

		public bool DontRemoveOnDead
		{
			get;
			set;
		}

		public IEffect(HeroUnitModel skillOwner)
		{
			this.filters = new List<IFilter>();
			this.attackables = new List<IBattleUnit>();
			this.triggerEfxs = new List<string>();
			this.affectedEfxs = new List<string>();
			this.heroOwner = skillOwner;
		}

		public void SetTriggerAttach(bool triggerAttach)
		{
			this.triggerAttach = triggerAttach;
		}

		public bool IsStillWork()
		{
			return this.bcs != null && this.heroOwner != null && this.heroOwner.getHP() > 0;
		}

		public void SetAffectAttach(bool affectAttach)
		{
			this.affectAttach = affectAttach;
		}

		/// <summary>
		/// Each non-null handler passed in here is combined with any already registered.
		/// </summary>
		public void AddOnEnter(Action<IEffect> enterEffect)
		{
			if (enterEffect != null)
			{
				this.onEnterEffect = (Action<IEffect>)Delegate.Combine(this.onEnterEffect, enterEffect);
			}
		}

		public void AddOnExit(Action<IEffect> onExit)
		{
			if (onExit != null)
			{
				this.onExitEffect = (Action<IEffect>)Delegate.Combine(this.onExitEffect, onExit);
			}
		}

		public void AddChainEffect(IEffect chainEffect)
		{
			this.chainEffects.Add(chainEffect);
		}

		public List<IFilter> getFilters()
		{
			return this.filters;
		}

		public void addTriggerEfx(string triggerEfx)
		{
			// Duplicates are ignored, so each prefab name is spawned at most once per attach.
			if (!this.triggerEfxs.Contains(triggerEfx))
			{
				this.triggerEfxs.Add(triggerEfx);
			}
		}

		public void addAffectedEfx(string affectEfx)
		{
			if (!this.affectedEfxs.Contains(affectEfx))
			{
				this.affectedEfxs.Add(affectEfx);
			}
		}

		public void setEffectStrategy(IEffectStrategy strategy)
		{
			this.filterStrategy = strategy;
		}

		public void setOwner(Transform root)
		{
			this.bcs = root;
		}

		/// <summary>
		/// Reports whether at least one unit would be newly added, without changing attackables.
		/// All filtered units, not just the new ones, are merged into attackableUnion when it is
		/// given. filterStrategy must be set before this or updateEffect is called.
		/// </summary>
		public virtual bool canAffect(HashSet<IBattleUnit> attackableUnion = null)
		{
			HashSet<IBattleUnit> hashSet = new HashSet<IBattleUnit>();
			foreach (IFilter current in this.filters)
			{
				if (current != null)
				{
					LinkedList<IBattleUnit> linkedList = current.filter();
					if (linkedList != null)
					{
						hashSet.UnionWith(linkedList);
					}
				}
			}
			List<IBattleUnit> toAdd = new List<IBattleUnit>(hashSet);
			IEnumerable<IBattleUnit> enumerable = this.filterStrategy.filterAddEffect(this.attackables, toAdd);
			if (attackableUnion != null)
			{
				attackableUnion.UnionWith(hashSet);
			}
			using (IEnumerator<IBattleUnit> enumerator2 = enumerable.GetEnumerator())
			{
				if (enumerator2.MoveNext())
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool updateEffect()
		{
			HashSet<IBattleUnit> hashSet = new HashSet<IBattleUnit>();
			foreach (IFilter current in this.filters)
			{
				if (current != null)
				{
					LinkedList<IBattleUnit> linkedList = current.filter();
					if (linkedList != null)
					{
						hashSet.UnionWith(linkedList);
					}
				}
			}
			List<IBattleUnit> toAdd = new List<IBattleUnit>(hashSet);
			// Both sets are computed from the old list before it is replaced by toAdd below, so
			// effectOn and effectEnd see the new list as current.
			IEnumerable<IBattleUnit> enumerable = this.filterStrategy.filterAddEffect(this.attackables, toAdd);
			IEnumerable<IBattleUnit> enumerable2 = this.filterStrategy.filterRemoveEffect(this.attackables, toAdd);
			this.attackables = toAdd;
			int num = 0;
			// Trigger particles go on the owner, not the targets, and are placed before any unit
			// is affected.
			this.attachTriggerEfx(this.heroOwner, false);
			using (IEnumerator<IBattleUnit> enumerator2 = enumerable.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					IBattleUnit current2 = enumerator2.Current;
					num++;
					this.effectOn(current2);
					this.attachAffectedEfx(current2, false);
				}
			}
			using (IEnumerator<IBattleUnit> enumerator3 = enumerable2.GetEnumerator())
			{
				while (enumerator3.MoveNext())
				{
					IBattleUnit current3 = enumerator3.Current;
					this.effectEnd(current3, true);
				}
			}
			// True when at least one unit was newly affected; two new units give num 2 and true,
			// while a scan with only removals gives false.
			return num > 0;
		}

		protected virtual List<Transform> attachTriggerEfx(IBattleUnit unit, bool forceAttach = false)
		{
			// Overwrites bcs with this unit's layer; with no layer, nothing is spawned and an
			// empty list is returned.
			this.bcs = unit.getRenderLayer();
			List<Transform> list = new List<Transform>();
			if (this.bcs == null)
			{
				return list;
			}
			Transform parent = this.bcs;
			foreach (string current in this.triggerEfxs)
			{
				// A unit that already carries this particle is skipped, so repeated scans do not
				// stack copies.
				if (!unit.hasTriggerParticle(current))
				{
					Transform transform = utils.TransformUtil.getInstance().loadTransform(IEffect.EFX_PREFIX + current);
					if (transform != null)
					{
						transform.name = IEffect.EFX_PREFIX + current;
						unit.AddTriggerParticle(current, transform, this);
						GameObject gameObject = null;
						if (transform != null)
						{
							gameObject = transform.gameObject;
						}
						if (gameObject != null)
						{
							// Parenting first and zeroing local position, rotation and scale puts
							// the particle exactly on the layer; setting the parent to null
							// afterwards keeps that world placement but stops it following.
							gameObject.transform.parent = parent;
							gameObject.transform.localPosition = Vector3.zero;
							gameObject.transform.localRotation = Quaternion.identity;
							gameObject.transform.localScale = Vector3.one;
							if (!this.triggerAttach && !forceAttach)
							{
								gameObject.transform.parent = null;
							}
							list.Add(transform);
						}
					}
				}
			}
			return list;
		}

		protected virtual List<Transform> attachAffectedEfx(IBattleUnit unit, bool forceAttach = false)
		{
			Transform renderLayer = unit.getRenderLayer();
			List<Transform> list = new List<Transform>();
			if (renderLayer == null)
			{
				return list;
			}
			Transform parent = renderLayer;
			foreach (string current in this.affectedEfxs)
			{
				if (!unit.hasAffectedParticle(current))
				{
					Transform transform = utils.TransformUtil.getInstance().loadTransform(IEffect.EFX_PREFIX + current);
					if (transform != null)
					{
						transform.name = IEffect.EFX_PREFIX + current;
						unit.AddAffectedParticle(current, transform, this);
						if (this.attachedEffect.ContainsKey(unit))
						{
							this.attachedEffect[unit] = transform;
						}
						else
						{
							this.attachedEffect.Add(unit, transform);
						}
						GameObject gameObject = transform.gameObject;
						if (gameObject != null)
						{
							gameObject.transform.parent = parent;
							gameObject.transform.localPosition = Vector3.zero;
							gameObject.transform.localRotation = Quaternion.identity;
							gameObject.transform.localScale = Vector3.one;
							if (!this.affectAttach && !forceAttach)
							{
								gameObject.transform.parent = null;
							}
							list.Add(transform);
						}
					}
				}
			}
			return list;
		}

		public virtual void effectEnd()
		{
			// Every affected unit is ended with chain triggering on, then the list is emptied so a
			// later scan treats all candidates as new.
			foreach (IBattleUnit current in this.attackables)
			{
				this.effectEnd(current, true);
			}
			this.attackables.Clear();
		}

		public void removeAffected(IBattleUnit attackable)
		{
			this.attackables.Remove(attackable);
		}

		public virtual void effectEnd(IBattleUnit attackable, bool triggerNext = true)
		{
			// With triggerNext false nothing happens here; overrides may still do their own
			// cleanup.
			if (!triggerNext)
			{
				return;
			}
			foreach (IEffect current in this.chainEffects)
			{
				// Chain effects only reach units with HP above zero; each one applied is
				// registered on the owner and gets its own affected particles.
				if (attackable != null && attackable.getHP() > 0)
				{
					current.effectOn(attackable);
					this.heroOwner.AddTriggeredEffect(current);
					current.attachAffectedEfx(attackable, false);
				}
			}
		}

		public abstract void effectOn(IBattleUnit attackable);

		/// <summary>
		/// Freezes every filter on its last result so later scans reuse those targets until
		/// UnLockTargets.
		/// </summary>
		public void LockTargets()
		{
			foreach (IFilter current in this.filters)
			{
				current.LockLastResult();
			}
		}

		public void UnLockTargets()
		{
			foreach (IFilter current in this.filters)
			{
				current.UnlockLastResult();
			}
		}

		public void addFilter(IFilter filter)
		{
			this.filters.Add(filter);
		}

		public void SetInterruptCallback(Action action)
		{
			this.interruptCallback = action;
		}

		/// <summary>
		/// Loads and immediately destroys each trigger and affected prefab; a path that fails to
		/// load is written to the log.
		/// </summary>
		public virtual void Prewarm()
		{
			foreach (string current in this.triggerEfxs)
			{
				string fileName = IEffect.EFX_PREFIX + current;
				Transform transform = utils.TransformUtil.getInstance().loadTransform(fileName);
				if (transform == null)
				{
					Debug.Log(fileName);
				}
				else
				{
					UnityEngine.Object.Destroy(transform.gameObject);
				}
			}
			foreach (string current2 in this.affectedEfxs)
			{
				string fileName2 = IEffect.EFX_PREFIX + current2;
				Transform transform2 = utils.TransformUtil.getInstance().loadTransform(fileName2);
				if (transform2 == null)
				{
					Debug.Log(fileName2);
				}
				else
				{
					UnityEngine.Object.Destroy(transform2.gameObject);
				}
			}
		}
	}
}
