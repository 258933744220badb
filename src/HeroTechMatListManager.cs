/*
 * Narrows the inherited material list to heroes that can feed a given skill. openList unpacks a
 * five-slot argument: target hero, material list, selection callback, background and skill.
 * getHeroList keeps Skill-type heroes, PrimeTypeSkill heroes whose prime type matches the
 * target's, and heroes holding the same skill ID in that skill's type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using view.ui;
using model;
using CYMEZO.Game;
using model.hero;
using CYMEZO.UIData;
using COTK;
using COTK.Controllers;

public class HeroTechMatListManager : HeroMergeMatListManager
{
	protected int maxNumber;
	private MobSkill skill;

	/// <summary>
	/// Returns an empty list when no skill was passed in. The PrimeTypeSkill branch reads
	/// mergeHero's prime type.
	/// </summary>
	protected override List<model.hero.HeroContainer> getHeroList() {
		// 用于显示剩余武将列表，开放给子类继承
		List<HeroContainer> heroList1 = HeroHelper.GetRestHeroList(LocalCache.Gamer);
		List<HeroContainer> list = new List<HeroContainer>();
		if(skill == null) return list;
		foreach(HeroContainer c in heroList1)
		{
				if(((c.Hero.Data.Type == HeroType.Skill) ||
				(c.Hero.Data.Type == HeroType.PrimeTypeSkill && c.Hero.Mob.PrimeType == mergeHero.Hero.Mob.PrimeType)))
				{
					list.Add(c);
				}
				else
				{
					MobSkill skillT = HeroHelper.GetHeroSkillByType(c.Hero,skill.Data.Type);
					if(skillT != null && skillT.SkillID == skill.SkillID)
					{
						list.Add(c);
					}
				}
		}
		return list;
	}
	
	/// <summary>
	/// arg must be an object array with at least five slots. A null slot keeps the reset default,
	/// and without a background all three prefabs open in a single call.
	/// </summary>
	protected override void openList(object arg)
	{
		GameObject bg = null;
		// 谨慎使用默认构造函数不造成逻辑影响
		// 防止点击战法学习直接识别到该事件，重新添加默认参数构造函数
		heroMatList = new List<HeroContainer>();
		// These are reset before parsing so a previous opening's target and materials do not carry
		// over.
		mergeHero = null;
		if(arg != null) {
			object[] param = (object[])arg;
			if(param[0] != null) {
				mergeHero = (HeroContainer)param[0];
			}
			if(param[1] != null) {
				heroMatList = (List<HeroContainer>)param[1];
			}
			if(param[2] != null) {
				heroMatSelect = (OnEvent)param[2];
			}
			if(param[3] != null) {
				bg = (GameObject)param[3];
			}
			if(param[4] != null)
			{
				skill = (MobSkill)param[4];
			}
		}
		windowBG = bg;
		if(windowBG == null) {
			ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB,BG_PREFAB,PANEL_PREFAB},onOpenCompleted,new ui.OnInstantiateOver[]{onInstantiated,onBgInstantiated,onPanelInstantiated},anchor,true);
		} else {
			isHasBG = true;
			reopen(windowBG);
		}
	}

	protected override void destoryList(object arg)
	{
		closeMenu();
		
		if(!isHasBG && windowBG != null) {
			UIFullBGMenu bg = windowBG.GetComponent<UIFullBGMenu>();
			bg.close();
		}
		// ui调用时直接恢复摄相机
		model.GameManager.getInstance().restoreMainCamera();
		
		if(this.gameObject != null) {
			Destroy( this.gameObject);
		}
	}

}
