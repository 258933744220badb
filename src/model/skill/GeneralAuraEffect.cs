/*
 * Attaches and removes an aura visual on heroes. The constructor reads a "name:size" string.
 * addEffectOn loads the named prefab from Resources under hero/FX/, parents it to the hero's
 * render layer at that scale and records it per hero; dettachEffectOn destroys and forgets it.
 */
using COTK.Models;
using UnityEngine;
using utils;

namespace model.skill
{
	public class GeneralAuraEffect : IAuraEffect
	{

		const string AURA_EFX = "hero/FX/";
		protected string aruaName;
		protected float size = 1f;
		System.Collections.Generic.Dictionary<HeroUnitModel, Transform> attachedEffects = new System.Collections.Generic.Dictionary<HeroUnitModel, Transform>();

		/// <summary>
		/// Only a string with exactly one ':' sets the name: "glow:1.5" gives name glow and size
		/// 1.5. "glow" alone leaves the name null, so addEffectOn does nothing. An empty size keeps
		/// 1.
		/// </summary>
		public GeneralAuraEffect(string aruaTotalName)
		{
			string[] args = aruaTotalName.Split(':');
			if (args.Length == 2)
			{
				aruaName = args[0];
				if (args[1].Length > 0)
				{
					size = float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			else
			{

			}
		}


		#region IAuraEffect implementation
		public void addEffectOn(HeroUnitModel hero)
		{
			Transform tranform = hero.getRenderLayer();
			if (tranform != null && !string.IsNullOrEmpty(aruaName))
			{
				// A recorded entry that compares to null, such as a destroyed object, is replaced
				// with a new instance; a live one is kept.
				if (!attachedEffects.ContainsKey(hero) || attachedEffects[hero] == null)
				{
					Object prefab = Resources.Load(AURA_EFX + aruaName);
					if (prefab != null)
					{
						GameObject efxGO = Object.Instantiate(prefab) as GameObject;
						if (efxGO != null)
						{
							efxGO.transform.parent = tranform;
							efxGO.transform.localPosition = Vector3.zero;
							efxGO.transform.localScale = new Vector3(size, size, size);
							efxGO.transform.localRotation = Quaternion.identity;
							ParticleUtils.scaleRootTransform(efxGO.transform, size);
							if (!attachedEffects.ContainsKey(hero))
							{
								attachedEffects.Add(hero, efxGO.transform);
							}
							else
							{
								attachedEffects[hero] = efxGO.transform;
							}
						}
					}
					else
					{
						Debug.Log(AURA_EFX+aruaName);
					}
				}
			}
		}

		public void dettachEffectOn(HeroUnitModel hero)
		{
			if (attachedEffects.ContainsKey(hero) && attachedEffects[hero] != null)
			{
				Object.DestroyImmediate(attachedEffects[hero].gameObject);
				attachedEffects.Remove(hero);
			}
		}
		#endregion


	}
}
