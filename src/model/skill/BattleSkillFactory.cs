/*
 * Builds a runtime Skill from cached skill config for a given hero and level. createSkill looks up
 * the source and level data, then builds triggers, effects and filters in that order from parallel
 * ID lists. Each list entry is paired with per-index settings that fall back to lower levels when
 * missing. Aura skills wrap all effects in one IAura along with the filters. Other skills pick
 * which effects carry trigger and affect visuals, fold the effects that follow a bullet effect
 * into its chain, then give every remaining effect all filters and its own strategy; the create*
 * helpers switch on enum IDs and parse string arguments split on '|', ',' or '_'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK.Models;
using model.hero;
using model.skill.skillImpl;
using UnityEngine;
using utils;
using OBRONEX.BattleModel;
using CYMEZO.Game;
using DrasaNia.Framework;
using Object = UnityEngine.Object;

namespace model.skill {
	public class BattleSkillFactory : ISkillFactory  {

		protected float rangeScale = 1f;

		public BattleSkillFactory(){
		}


		#region ISkillFactory member functions

		/// <summary>
		/// Returns null only when no level data exists. An exception while building is logged and
		/// the partly built skill is still returned. filterCenter defaults to the hero, so filters
		/// centre on the caster unless another unit is given.
		/// </summary>
		public virtual Skill createSkill (HeroUnitModel hero, int skillID, int level, HeroUnitModel filterCenter = null)
		{
			SkillSource sklSource = SourceCache<SkillSource>.GetSource(skillID);
			if (filterCenter == null)
			{
				filterCenter = hero;
			}

			SkillLevel skillLevel = SkillHelper.GetSkillLevel(sklSource, level);
			if (skillLevel == null)
			{
				return null;
			}
			
			// Create skill object
			Skill skl = new Skill(hero, sklSource);
			skl.skillType = sklSource.Type;
			
			// HitVal stores the complement of the configured chance: HitChance 30 gives HitVal 70.
			skl.HitVal = 100- skillLevel.HitChance;
			skl.name = sklSource.Name;

			// Without a hero the skill gets no ID or level set and is not registered with anyone;
			// with a hero, addSkill runs before any trigger or effect is attached.
			if ( hero != null ) {
				skl.setSkillID(skillID);
				hero.addSkill(skl);
				if (sklSource.Type == SkillType.AutoAttack)
				{
					// Auto-attack skills also copy the config cooldown into the hero's total
					// cooldown.
					hero.TotalCDTime = sklSource.Cooldown;
				}
				skl.setSkillLevel(level);
			}
			// processPhase records how far building got so the catch block can log
			// skillID-level-phase; for example "1001-3-2" means the failure came while building
			// filters.
			int processPhase = 0;
			try
			{
				List<int> trigList = sklSource.GetTriggerList();
				int trigindex = 0;
				foreach (int tID in trigList)
				{
					// Trigger settings are looked up by position in the trigger list, not by
					// trigger ID. A null trigger is logged but still added to the skill.
					SkillTrigger skTrigger = GetSkillTrigger(sklSource, level, trigindex);
					ITrigger trig = createTrigger(tID, skTrigger.GetValueList(), hero);
					if (trig == null)
					{
						Debug.Log("null trigger!");
					}
					trigindex++;
					skl.addTrigger(trig);
				}
				processPhase = 1;
				List<int> effeList = sklSource.GetEffectList();
				List<int> filterList = sklSource.GetFilterList();
				
				int effectIndex = 0;
				List<IEffect> effects = new List<IEffect>();
				foreach (int eID in effeList)
				{
					// Effects whose config yields null are dropped here, so positions in effects
					// can stop lining up with effectIndex.
					SkillEffect e = GetSkillEffect(sklSource, level, effectIndex);
					IEffect effect = createEffect(eID, e, hero, level);
					if (effect != null)
					{
						effect.SetTriggerAttach(sklSource.TriggerAttach);
						effect.SetAffectAttach(sklSource.AffectAttach);
						effects.Add(effect);
					}
					effectIndex++;
				}
				processPhase = 2;
				int filterIndex = 0;
				List<IFilter> filters = new List<IFilter>();
				foreach (int fID in filterList)
				{
					SkillFilter skFilter = GetSkillFilter(sklSource, level, filterIndex);
					// Filter IDs or argument counts that match no layout give null and are
					// skipped.
					IFilter filter = createFilter(fID, skFilter, filterCenter, hero);
					if (filter != null)
					{
						filters.Add(filter);
					}
					filterIndex++;
				}
				processPhase = 3;
				if (sklSource.IsAura)
				{
					// AuraValues[0] is parsed culture-invariantly and clamped to at least 0.2,
					// then divided by 0.033333335 and truncated by the int cast before it reaches
					// the IAura. AuraValues[1], if present, names the visual.
					if (sklSource.AuraValues.Count >= 1)
					{
						float roundTime = float.Parse(CollectionHelper.Get(sklSource.AuraValues, 0), System.Globalization.CultureInfo.InvariantCulture);
						if (roundTime < 0.2f)
						{
							roundTime = 0.2f;
						}
						IAura aura = new IAura((int)(roundTime/0.033333335f), hero.getGameSide(), sklSource.Name, effects, createAuraEffect(sklSource.AuraValues), hero);
						if (hero != null)
						{
							
							foreach (IFilter filter in filters)
							{
								aura.addFilter(filter);
							}
						}
						processPhase = 4;
						// The aura receives both trigger and affect visuals and the strategy; the
						// individual effects stay inside it and get none of these.
						this.attachEfxToEffect(aura, aura, skillLevel);
						aura.setEffectStrategy(this.createEffectStrategy(sklSource.AffectStrategy));
						skl.addEffect(aura);
					}
				}
				else
				{
					// Picks which effect carries trigger visuals and which carries affect visuals.
					// The first effect starts as both; a later ContinousEffect takes the affect
					// role and ends the scan; the first TrigBulletEffect after a non-bullet takes
					// the trigger role; any other effect takes the affect role. Example: [damage,
					// bullet, heal] gives trigger = bullet, affect = heal.
					bool firstEffect = true;
					IEffect triggerLastEffect = null;
					IEffect affectLastEffect = null;
					
					foreach (IEffect effect in effects)
					{
						if (firstEffect)
						{
							firstEffect = false;
							triggerLastEffect = effect;
							affectLastEffect = effect;
						}
						else
						{
							if (effect is ContinousEffect)
							{
								affectLastEffect = effect;
								break;
							}
							else if(effect is TrigBulletEffect)
							{		
							}
							else
							{
								affectLastEffect = effect;
							}
							
							if (effect is TrigBulletEffect && triggerLastEffect != null &&  !(triggerLastEffect is TrigBulletEffect))
							{
								triggerLastEffect = effect;
							}
						}
					}

					// Visuals are bound before ProcessEffects, so the affect target may end up
					// chained under a bullet rather than staying top-level.
					this.attachEfxToEffect(triggerLastEffect, affectLastEffect, skillLevel);

					ProcessEffects(effects);

					// Every effect shares the same filter instances, while each gets a new
					// strategy object; a mode with no mapping gives null.
					foreach (IEffect effect in effects)
					{
						foreach (IFilter filter in filters)
						{
							effect.addFilter(filter);
						}
						skl.addEffect(effect);
						effect.setEffectStrategy(this.createEffectStrategy(sklSource.AffectStrategy));
					}
					processPhase = 5;
				}
				
			}
			catch(Exception e)
			{
				Debug.LogError(skillID + "-" + level + "-" + processPhase);
				Debug.LogException(e);
			}
			return skl;
		}

		/// <summary>
		/// Rewrites the list in place: each TrigBulletEffect stays top-level, and every non-bullet
		/// effect after it becomes a chain effect of the most recent bullet. Effects before the
		/// first bullet stay top-level and nulls are dropped. Example: [A, B1, C, D, B2, E] becomes
		/// [A, B1, B2], with C and D chained to B1 and E to B2.
		/// </summary>
		void ProcessEffects(List<IEffect> effects)
		{
			List<IEffect> processedEffect = new List<IEffect>();
			IEffect f = null;
			foreach(IEffect ef in effects)
			{
				if (ef != null)
				{
					if (ef is TrigBulletEffect)
					{
						f = ef;
						processedEffect.Add(ef);
					}
					else
					{
						if (f == null)
						{
							processedEffect.Add(ef);
						}
						else
						{
							f.AddChainEffect(ef);
						}
					}
				}
			}
			effects.Clear();
			effects.AddRange(processedEffect);
		}

		/// <summary>
		/// Returns a GeneralAuraEffect only when a second, non-empty aura value exists; otherwise
		/// the aura has no visual.
		/// </summary>
		IAuraEffect createAuraEffect(List<string> args)
		{
			if (args.Count > 1)
			{

				if (args[1].Length > 0)
				{
					return new GeneralAuraEffect(args[1]);
				}
				else
				{
					return null; 
				}
			}
			else
			{
				return null;
			}
		}

#region Create from config functions
		/// <summary>
		/// Once maps to OnceEFXStrategy, Always to InRangeEFXStrategy, and any other mode to null.
		/// </summary>
		IEffectStrategy createEffectStrategy(AffectStrategyMode strategyMode)
		{
			switch (strategyMode)
			{
			case AffectStrategyMode.Once:
				return new OnceEFXStrategy();
			case AffectStrategyMode.Always:
				return new InRangeEFXStrategy();
			default:
				return null;
			}
		}

		/// <summary>
		/// Searches the requested level, then each lower level down to 0, for the entry with this
		/// index, so a level only needs to list settings that change. Example: level 3 lacking
		/// index 1 uses level 2's entry, or level 1's. When none is found a fresh default
		/// SkillTrigger is returned, never null.
		/// </summary>
		SkillTrigger GetSkillTrigger(SkillSource sklSource, int level, int index) 
		{
			SkillTrigger s = null;
			while (s == null && level >= 0)
			{
				List<SkillTrigger> triggerList = SkillHelper.GetSkillLevel(sklSource, level).TriggerList;
				s = triggerList.Find(delegate(SkillTrigger u) { return u.Index == index; });
				level--;
			}
			return s ?? new SkillTrigger();
		}

		/// <summary>
		/// Same downward level fallback as GetSkillTrigger, applied to effect settings.
		/// </summary>
		SkillEffect GetSkillEffect(SkillSource sklSource, int level, int index)
		{
			SkillEffect s = null;
			while (s == null && level >= 0)
			{
				s = SkillHelper.GetSkillLevel(sklSource, level).EffectList.Find(delegate(SkillEffect u) { return u.Index == index; });
				level--;
			}
			return s ?? new SkillEffect();
		}

		/// <summary>
		/// Same downward level fallback, applied to filter settings.
		/// </summary>
		SkillFilter GetSkillFilter(SkillSource sklSource, int level, int index)
		{
			SkillFilter s = null;
			while (s == null && level >= 0)
			{
				s = SkillHelper.GetSkillLevel(sklSource, level).FilterList.Find(delegate(SkillFilter u) { return u.Index == index; });
				level--;
			}
			return s ?? new SkillFilter();
		}

		/// <summary>
		/// Builds a target filter from its ID and string arguments. Argument 0 is normally the side
		/// code read by getGameSide, and argument 1 is a float. skillOwner decides the side while
		/// filterCenter is where the filter is centred, so the two differ when createSkill gets an
		/// explicit centre.
		/// </summary>
		IFilter createFilter(int filterID, SkillFilter skillFilter, HeroUnitModel filterCenter, HeroUnitModel skillOwner = null)
		{
			if (skillOwner == null)
			{
				skillOwner = filterCenter;
			}
			string[] args = skillFilter.GetValueList();
			switch ((SkillFilterEnum)filterID)
			{
			case SkillFilterEnum.OWNER_FILTER:
				return new OwnerFilter(skillOwner.getGameSide(), filterCenter);
			case SkillFilterEnum.WHOLE_HERO:
			case SkillFilterEnum.WHOLE_UNIT:
				// Exactly four arguments use fixed defaults (360, false). Five or more read
				// optional entries by position: 4 an int, 5 a 0/1 flag, 6 factions, 7 genders, 8
				// names, each left at its default when empty. Those defaults are 0 and true,
				// unlike 360 and false in the short form. Fewer than four arguments fall through
				// to the null result.
				if (args.Length == 4)
				{
					return new WholeHeroFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                              float.Parse(args[1]), parseIDs(args[2]), parseHeroTypes(args[3]),
					                              null, null,null,
												  filterCenter, 360, false, 1f);
				}
				else if (args.Length >= 5) // 目标种族限制
				{
					FactionType[] countries = null;
					int _faceCenter = 0;
					if (args.Length >= 5 && !string.IsNullOrEmpty(args[4]))
					{
						_faceCenter = int.Parse(args[4]);
					}
					bool _toTarget = true;
					if (args.Length >= 6 && !string.IsNullOrEmpty(args[5]))
					{
						_toTarget = int.Parse(args[5]) == 1;
					}
					if (args.Length >= 7 && !string.IsNullOrEmpty(args[6]))
					{
						countries = parseCountries(args[6]);
					}
					Gender[] genders = null;
					if (args.Length >= 8 && !string.IsNullOrEmpty(args[7]))
					{
						genders = parseHeroGender(args[7]);
					}
					string[] names = null;
					if (args.Length >= 9 && !string.IsNullOrEmpty(args[8]))
					{
						names = parseNames(args[8]);
					}

					return new WholeHeroFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                              float.Parse(args[1]), parseIDs(args[2]), parseHeroTypes(args[3]),
					                              countries, genders, names,
												  filterCenter, _faceCenter, _toTarget, 1f);
				}
				break;
			case SkillFilterEnum.RANDOM_UNIT:
			case SkillFilterEnum.RANDOM_HERO:
				// Same shape as the whole filter, but the long form reads ints at 5 and 6 before
				// the flag at 7, with factions, genders and names at 8 to 10. The short form uses
				// 360, 1, 0 and false.
				if (args.Length == 4)
				{
					return new RandomHeroFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                               float.Parse(args[1]), parseIDs(args[2]), parseHeroTypes(args[3]),
					                               null, null,null,
												   filterCenter, 360, 1, 0, false);
				}
				else if (args.Length >= 5)// 目标种族限制
				{
					FactionType[] countries = null;
					int _faceCenter = 0;
					if (args.Length >= 5 && !string.IsNullOrEmpty(args[4]))
					{
						_faceCenter = int.Parse(args[4]);
					}
					int _count = 0;
					if (args.Length >= 6 && !string.IsNullOrEmpty(args[5]))
					{
						_count = int.Parse(args[5]);
					}
					int _priority = 0;
					if (args.Length >= 7 && !string.IsNullOrEmpty(args[6]))
					{
						_priority = int.Parse(args[6]);
					}
					bool _toTarget = true;
					if (args.Length >= 8 && !string.IsNullOrEmpty(args[7]))
					{
						_toTarget = (int.Parse(args[7]) == 1);
					}
					if (args.Length >= 9 && !string.IsNullOrEmpty(args[8]))
					{
						countries = parseCountries(args[8]);
					}
					Gender[] genders = null;
					if (args.Length >= 10 && !string.IsNullOrEmpty(args[9]))
					{
						genders = parseHeroGender(args[9]);
					}
					string[] names = null;
					if (args.Length >= 11 && !string.IsNullOrEmpty(args[10]))
					{
						names = parseNames(args[10]);
					}
					return new RandomHeroFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                               float.Parse(args[1]), parseIDs(args[2]), parseHeroTypes(args[3]),
					                               countries,genders,names,
												   filterCenter,_faceCenter, _count, _priority, _toTarget);
				}
				break;
			case SkillFilterEnum.CURRENT_TARGET:
				return new CurrentTargetFilter(filterCenter);
			case SkillFilterEnum.RANDOM_ENTITY:
			case SkillFilterEnum.RANDOM_ATTACKABLE:
				// Any count other than 2 is read as the full form, parsing arguments 2 to 5, with
				// argument 5 a 0/1 flag.
				if (args.Length == 2)
				{
					return new RandomAttackableFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                                     float.Parse(args[1]), filterCenter, 360f, 1, 0, false);
				}
				else
				{
					return new RandomAttackableFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                                     float.Parse(args[1]), filterCenter, int.Parse(args[2]),int.Parse(args[3]), int.Parse(args[4]), (int.Parse(args[5]) == 1));
				}
			case SkillFilterEnum.WHOLE_ATTACKABLE:
				// Argument 2 replaces the 360 default. The flag comes from argument 3, except with
				// exactly six arguments, where argument 5 is used instead; it is passed as true
				// only when the chosen value is 1.
				if (args.Length == 2)
				{
					return new WholeAttackableFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
					                                    float.Parse(args[1]), filterCenter, 360, false);
				}
				int _faceCenter1 = 360;
				if (args.Length >= 3)
				{
					_faceCenter1 = int.Parse(args[2]);
				}
				int degreeLimit = 0;
				if ( args.Length >= 4 ) {
					degreeLimit =  int.Parse(args[3]);
				}
				if (args.Length == 6)
				{
					degreeLimit = int.Parse(args[5]);
				}
				return new WholeAttackableFilter(getGameSide(skillOwner.getGameSide(), int.Parse(args[0])),
				                                    float.Parse(args[1]), filterCenter, _faceCenter1, (degreeLimit == 1));
			case SkillFilterEnum.BACKROW_FILTER:
				return new BackrowFilter(float.Parse(args[0]), filterCenter, int.Parse(args[1]));
			case SkillFilterEnum.RECT_FILTER:
				return new RectFilter(filterCenter, getGameSide(skillOwner.getGameSide(), int.Parse(args[0])), int.Parse(args[1]), int.Parse(args[2]), int.Parse(args[3]), int.Parse(args[4])==1);
			case SkillFilterEnum.FIRST_INPATH:
				return new FirstInPathFilter(filterCenter, getGameSide(skillOwner.getGameSide(), int.Parse(args[0])));
			}
			// Reached for unknown IDs and for whole or random filters with fewer than four
			// arguments.
			Debug.Log("null filter");
			return null;
		}

		/// <summary>
		/// Config numbers are one-based, so "1|3" gives CharacterType values 0 and 2. Null or empty
		/// input gives null.
		/// </summary>
		CharacterType[] parseHeroTypes(string heroTypes)
		{
			if (!string.IsNullOrEmpty(heroTypes))
			{
				string[] typestrs = heroTypes.Split('|');
				CharacterType[] args = new CharacterType[typestrs.Length];
				int i = 0;
				foreach (string s in typestrs)
				{
					args[i] = (CharacterType)(int.Parse(s) - 1);
					i++;
				}
				return args;
			}
			else
			{
				return null;
			}
		}

		string[] parseNames(string names)
		{
			if (!string.IsNullOrEmpty(names))
			{
				string[] strs = names.Split('|');
				return strs;
			}
			return null;
		}

		/// <summary>
		/// Genders use the config number directly, with no offset, unlike hero types.
		/// </summary>
		Gender[] parseHeroGender(string genders)
		{
			if (!string.IsNullOrEmpty(genders))
			{
				string[] strs = genders.Split('|');
				Gender[] args = new Gender[strs.Length];
				int i = 0;
				foreach (string s in strs)
				{
					args[i] = (Gender)(int.Parse(s));
					i++;
				}
				return args;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Empty entries are skipped without advancing the write index, so "1||2" fills slots 0 and
		/// 1 of a three-slot array.
		/// </summary>
		FactionType[] parseCountries(string countries)
		{
			if (!string.IsNullOrEmpty(countries))
			{
				string[] strs = countries.Split('|');
				FactionType[] args = new FactionType[strs.Length];
				int i = 0;
				foreach (string s in strs)
				{
					if (!string.IsNullOrEmpty(s))
					{
						args[i] = (FactionType)(int.Parse(s));
						i++;
					}
				}
				return args;
			}
			return null;
		}

		/// <summary>
		/// Unlike parseCountries, an empty entry keeps its position and stays 0: "5||7" gives [5,
		/// 0, 7].
		/// </summary>
		int[] parseIDs(string idstr)
		{
			if (idstr != null && idstr.Length > 0)
			{
				string[] idstrs = idstr.Split('|');
				int[] ret = new int[idstrs.Length];

				for (int i = 0; i < ret.Length; i ++)
				{
					if (!string.IsNullOrEmpty(idstrs[i]))
					{
						ret[i] = int.Parse(idstrs[i]);
					}
				}
				return ret;

			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Side code 2 means neutral, 0 means the owner's side, and any other value means the
		/// opposite side; an owner that is neither left nor right gets left for that case.
		/// </summary>
		GameSide getGameSide(GameSide owner, int sideID)
		{
			if (sideID == 2)
			{
				return GameSide.neutral;
			}
			if (sideID == 0)
			{
				return owner;
			}
			else
			{
				if (owner == GameSide.left)
				{
					return GameSide.right;
				}
				else
				{
					return GameSide.left;
				}
			}
		}
		
		/// <summary>
		/// Adds the level's affect visual names to affectToBind and prewarms it, then adds the
		/// trigger visual names to triggerToBind. triggerToBind is prewarmed whether or not any
		/// names exist. When both are the same effect, as for auras, Prewarm runs on it twice.
		/// </summary>
		void attachEfxToEffect(IEffect triggerToBind, IEffect affectToBind, SkillLevel skillLevel)
		{
			string[] affectedNames = skillLevel.GetAffectedEfxList();

			if (affectedNames != null && affectToBind != null)
			{
				foreach (string efxName in affectedNames)
				{
					affectToBind.addAffectedEfx(efxName);
				}
				affectToBind.Prewarm();
			}

			string[] triggerNames = skillLevel.GetTriggerEfxList();
			if (triggerNames != null && triggerToBind != null)
			{
				foreach (string efxName in triggerNames)
				{
					triggerToBind.addTriggerEfx(efxName);
				}
			}
			if (triggerToBind != null)
			{
				triggerToBind.Prewarm();
			}
		}

		/// <summary>
		/// A positive Last wraps the built effect in a ContinousEffect with that Last and Freq.
		/// Null settings or empty values give null, which createSkill drops.
		/// </summary>
		IEffect createEffect(int effectID, SkillEffect skillEffect, HeroUnitModel heroModel, int skillLevel)
		{
			IEffect effect = null;
			if (skillEffect != null)
			{
				string[] args = skillEffect.GetValueList();
				if (skillEffect.Last > 0)
				{
					if (args != null && args.Length > 0)
					{
						effect = new ContinousEffect(createEffect(effectID, args, heroModel, skillLevel), skillEffect.Last, heroModel, skillEffect.Freq);
					}
				}
				else
				{
					if (args != null && args.Length > 0)
					{
						effect = createEffect(effectID, args, heroModel, skillLevel);
					}
				}
			}
			return effect;
		}

		/// <summary>
		/// Maps an effect ID and its string arguments to an effect, reading fields by position.
		/// Layouts that match no case log an error and return null. skillLevel only reaches
		/// RandomEffect.
		/// </summary>
		IEffect createEffect(int effectID, string[] args, HeroUnitModel heroModel, int skillLevel = 0)
		{
			switch ((EffectEnum)effectID)
			{
			case EffectEnum.DAMAGE_REDUCTION:
			case EffectEnum.DAMAGE_REDUCTION_PERCENT:
				return new DamageReductionEffect(int.Parse(args[0]), float.Parse(args[1]), heroModel, parseDamageTypes(args[2]));
			case EffectEnum.FLICK:
				return new FarawayEffect(int.Parse(args[0]), int.Parse(args[1]), heroModel);
			case EffectEnum.HP_CHANGE:
				// Two or fewer arguments use a 0 float and physical damage; three or more read the
				// float and damage type from arguments 1 and 2.
				if (args.Length <= 2)
				{
					return new HPChangedEffect(int.Parse(args[0]), heroModel, 0f, DamageType.PHYSICAL);
				}
				else if (args.Length >= 3)
				{
					return new HPChangedEffect(int.Parse(args[0]), heroModel, float.Parse(args[1]), (DamageType)(int.Parse(args[2])));
				}
				else
				{
					Debug.LogError("HP_CHANGE parse error: " + args.Length);
				}
				break;
			case EffectEnum.TRIGGER_BULLET:
				// Fewer than five arguments use physical types and 100 for the int; five or more
				// read both damage types and the int from arguments 2 to 4.
				if (args.Length < 5)
				{
					return new TrigBulletEffect(int.Parse(args[0]), float.Parse(args[1]), heroModel, DamageType.PHYSICAL, 100, DamageType.PHYSICAL, 1);
				}
				else if (args.Length >= 5)
				{
					return new TrigBulletEffect(int.Parse(args[0]), float.Parse(args[1]), heroModel, (DamageType)int.Parse(args[2]), int.Parse(args[3]), (DamageType)int.Parse(args[4]),1);
				}
				break;
			case EffectEnum.FROZEN:
				// Each field is read only for one exact count. The 0/1 flag needs exactly one
				// argument and the float exactly two, so two arguments never set the flag.
				bool hasDuration = false;
				if (args.Length == 1)
				{
					hasDuration = int.Parse(args[0]) == 1;
				}
				float hateBoost = 0f;
				if (args.Length == 2)
				{
					hateBoost = float.Parse(args[1]);
				}
				return new FrozenEffect(heroModel, hasDuration, hateBoost);
			case EffectEnum.SELF_HURT:
				// Two arguments default the flag to true; three read it from argument 2; other
				// counts give null.
				if (args.Length == 2)
				{
					return new SelfHurtEffect(heroModel, int.Parse(args[0]), int.Parse(args[1]), true, DamageType.PHYSICAL);
				}
				else if (args.Length == 3)
				{
					return new SelfHurtEffect(heroModel, int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]) == 1, DamageType.PHYSICAL);
				}
				break;
			case EffectEnum.PERCENT_HP:
				return new PercentHPEffect(heroModel, float.Parse(args[0]), heroModel);
			case EffectEnum.EFFECTSWRAPPER:
				bool hasMax = false;
				// The flags default to false and true and are overridden by arguments 2 and 3 when
				// present.
				if (args.Length >= 3)
				{
					hasMax = int.Parse(args[2]) == 1;
				}
				bool casterOrTarget = true;
				if (args.Length >= 4)
				{
					casterOrTarget = int.Parse(args[3]) == 1;
				}
				return new EffectsWrapper(int.Parse(args[0]), int.Parse(args[1]), heroModel, hasMax, casterOrTarget, false);
			case EffectEnum.CHARM_EFFECT:
				return new CharmEffect(heroModel);
			case EffectEnum.ATTR_BUFF:
				return new AttributeAmplifyEffect(int.Parse(args[0]), float.Parse(args[1]), int.Parse(args[2]), heroModel);
			case EffectEnum.LEECH_BUFF:
				return new LeechEffect(float.Parse(args[0]), heroModel);
			case EffectEnum.DAMAGEIMMUNE:
				return new DamageImmuneEffect(parseDamageTypes(args[0]), heroModel);
			case EffectEnum.EXTRAHP:
				if (args.Length == 4)
				{
					return new ExtraHPEffect(int.Parse(args[0]), heroModel, int.Parse(args[1]) == 1, float.Parse(args[2]),
					                         (DamageType)(int.Parse(args[3])), null);
				}
				else if (args.Length >= 5)
				{
					return new ExtraHPEffect(int.Parse(args[0]), heroModel, int.Parse(args[1]) == 1, float.Parse(args[2]),
					                         (DamageType)(int.Parse(args[3])),parseDamageTypes(args[4]));
				}
				break;
			case EffectEnum.THRON:
				return new ThornEffect(float.Parse(args[0]), int.Parse(args[1]), heroModel, parseDamageTypes(args[2]));
			case EffectEnum.FURY_RECOVER:
				// An absent orientation is 0, which getGameSide maps to the hero's own side.
				int orientation = 0;
				if (args.Length > 1)
				{
					orientation = int.Parse(args[1]);
				}
				return new FuryRecoverEffect(getGameSide(heroModel.getGameSide(), orientation), int.Parse(args[0]), heroModel);
			case EffectEnum.PERCENT_RECOVER:
				return new HPPercentChangeEffect(float.Parse(args[0]), heroModel);
			case EffectEnum.CDDELAY:
				return new CDEffect(heroModel, int.Parse(args[0]));
			case EffectEnum.RANDOM_SKILL:
				// Skill IDs in argument 0 are joined with '_', for example "101_102".
				return new RandomEffect(heroModel, ParseSkillIDs(args[0]), skillLevel);
			case EffectEnum.EXCHANGE_HP:
				return new ExchangeHPPercentEffect(float.Parse(args[0]), heroModel);
			}
			Debug.LogError("effectID : " + effectID + " no matched error!");
			return null;
		}
		
		/// <summary>
		/// Splits on '_' and parses each part; null or empty input gives an empty array, not null.
		/// </summary>
		int[] ParseSkillIDs(string skillIDs)
		{
			if (!string.IsNullOrEmpty(skillIDs))
			{
				string[] strs = skillIDs.Split('_');
				int[] args = new int[strs.Length];
				int i = 0;
				foreach (string s in strs)
				{
					args[i] = int.Parse(s);
					i++;
				}
				return args;
			}
			return new int[0];
		}

		/// <summary>
		/// Duplicates collapse through the set, so "1,1,2" gives two types.
		/// </summary>
		DamageType[] parseDamageTypes(string types)
		{
			string[] strs = types.Split(',');
			HashSet<DamageType> set = new HashSet<DamageType>();
			for (int i = 0; i < strs.Length; i++)
			{
				DamageType type = (DamageType)(int.Parse(strs[i]));
				set.Add(type);
			}
			return set.ToArray();
		}
		
		/// <summary>
		/// CD parses a float and rounds it, so "2.6" becomes 3, used for the first two values. A
		/// second argument becomes the third value, and an empty one is written back into the array
		/// as "0". CD with more arguments, or an unknown ID, gives null.
		/// </summary>
		protected virtual ITrigger createTrigger(int triggerID, string[] args, HeroUnitModel model)
		{
			switch ((SkillTriggerEnum)triggerID)
			{
			case SkillTriggerEnum.CD:
				int cd = Mathf.RoundToInt(float.Parse(args[0]));
				if (args.Length == 1)
				{
					return new CDTrigger(cd, cd, 0);
				}
				else if (args.Length == 2)
				{
					if (args[1].Length == 0)
					{
						args[1] = "0";
					}
					return new CDTrigger(cd, cd, Mathf.RoundToInt(float.Parse(args[1])));
				}
				break;
			case SkillTriggerEnum.OWNER_HIT:
				return new HitTrigger(false);
			case SkillTriggerEnum.OWNER_ENTERPLANE:
				return new EnterPlaneTrigger();
			case SkillTriggerEnum.OWNER_HPLOWER:
				return new HPLowerTrigger(float.Parse(args[0]));
			case SkillTriggerEnum.OWNER_ONHIT:
				return new OnAttackTrigger();
			case SkillTriggerEnum.RANDOM_TRIGGER:
				return new RandomTrigger(float.Parse(args[0]), model);
			case SkillTriggerEnum.OWNER_BECRITHIT:
				return new BeCritTrigger();
			case SkillTriggerEnum.OWNER_DEADLYHIT:
			case SkillTriggerEnum.OWNER_DEAD:
				return new OnDeadlyHit();
			case SkillTriggerEnum.OWNER_CRITHIT:
				return new CritTrigger();
			case SkillTriggerEnum.OWNER_HPHIGHER:
				return new HPHigherTrigger(int.Parse(args[0]), float.Parse(args[1]), model);
			case SkillTriggerEnum.NOCONDITION:
				return new NoConditionTrigger();
			}
			return null;
		}
#endregion
		#endregion
	}
}
