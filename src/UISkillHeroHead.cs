/*
 * The battle head icon for one hero mirrors that hero's model every frame. SetHero loads the icon
 * under this transform, shows the main skill's cost and wires the press, release and click
 * listeners. SetAction supplies the callback and the id passed to it. Update fills CDFrame from
 * the remaining cooldown and feeds the HP fraction to heroBar and the low-HP marker. It also greys
 * the icon on death and restores it on revival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using utils;
using COTK.Models;
using model.hero;
using model;
using model.skill;
using COTK.Helpers;

public class UISkillHeroHead : MonoBehaviour {
	
	public UnityEngine.GameObject frame;
	
	private static readonly int HEADNUM_PER_ATLAS = 100;
	
	public UISprite CDFrame;

	public UnityEngine.GameObject lowBlood;

	public UIHeroBar heroBar;

	private HeroUnitModel hero;

	private int currentHP;

	/// <summary> 回调函数 </summary>
	private Action<int> onClick;

	private int handler;

	private bool isBright;
	
	private bool isDead;

	public UILabel nuqiValue;

	public GameObject focus;

	private bool clickProtect;

	private HeroHeadComponent headCom;

	private static readonly float SCALE_DURATION_IN = 0.01f;

	private static readonly float SCALE_DURATION_OUT = 0.2f;

	private static readonly float SCALE_RESERVE = 0.5f;

	private TweenScale tweenScale;

	private bool isLowBloodEnable = true;

	private void Start()
	{
		// Both tween ends start at zero. ShowAngerNum sets real endpoints before each play.
		tweenScale = nuqiValue.transform.parent.gameObject.AddComponent<TweenScale>();
		tweenScale.from = Vector3.zero;
		tweenScale.to = Vector3.zero;
	}

	public void ShowFocus(bool isVisible)
	{
		focus.SetActive(isVisible);
	}

	public void ShowAngerNum(bool isVisible)
	{
		if(isVisible){
			tweenScale.from = Vector3.zero;
			tweenScale.to = Vector3.one;
			tweenScale.duration = SCALE_DURATION_IN;
			tweenScale.ResetToBeginning();
			tweenScale.Play();
		}
		else{
			// Showing grows the cost display over 0.01 seconds. Hiding waits 0.5 seconds through
			// Invoke, then AngerNumBack shrinks it to zero over 0.2 seconds.
			Invoke("AngerNumBack", SCALE_RESERVE);
		}

	}

	private void AngerNumBack()
	{
		tweenScale.from = Vector3.one;
		tweenScale.to = Vector3.zero;
		tweenScale.duration = SCALE_DURATION_OUT;
		tweenScale.ResetToBeginning();
		tweenScale.Play();
	}

	public void SetHero(HeroUnitModel hero) {   

		this.hero = hero;
		Skill skillModel = hero.getMainSkill();

		// Without a main skill, the whole cost display is hidden by deactivating its parent.
		if(skillModel == null)
		{
			this.nuqiValue.transform.parent.gameObject.SetActive(false);	
		}
		else
		{
			this.nuqiValue.text = skillModel.getCost().ToString();
		}


		int heroID = hero.getID();

		GameObject headObj = IconUtil.getInstance().LoadHeroIcon(heroID);
		RenderQueuePromoter.SetRendererQueue(headObj.transform, 3100, 50);
		
		headObj.transform.parent = this.transform;
		headObj.transform.localPosition = Vector3.zero;
		headObj.transform.localScale = Vector3.one;

		HeroHeadComponent component = headObj.GetComponent<HeroHeadComponent>();
		HeroContainer container = HeroUtils.convertToHeroContainer(heroID, 0, 0);

		container.Hero.Rank = hero.Data.Rank;

		List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
		parts.Add(HeroHeadComponent.HeroHeadPart.Background);
		parts.Add(HeroHeadComponent.HeroHeadPart.rarity);

		component.setHeadWithArgs(container, parts);

		component.setClickListener(this.OnFrameClick);

		// A press that starts while the frame is dark sets clickProtect, which blocks OnFrameClick
		// until a release clears it.
		component.setPressListener((object obj)=>{if(!this.isBright){this.clickProtect = true;} ShowAngerNum(true);});
		component.setReleaseListener((object obj)=>{this.clickProtect = false; ShowAngerNum(false);});

		headCom = component;

		heroBar.setBarColor(false);

		// Alive HP is always positive, so -100 never matches it and the first alive Update redraws
		// the bar.
		currentHP = -100;
		frame.SetActive(false);

		isBright = false;
		isDead = false;
		
	}
	
	public void BrightFrame(bool isBright) {        
		
		if(this.isBright != isBright) {

			this.isBright = isBright;
			
			frame.SetActive(isBright);

		} 
	}

	public void EnableLowBlood(bool isEnable)
	{
		// Turning the marker off hides it at once. Turning it on only lets BloodUpdate show it on
		// the next HP change.
		if(lowBlood!=null&&isLowBloodEnable!=isEnable)
		{
			isLowBloodEnable=isEnable;
			if(!isLowBloodEnable)
			{
				lowBlood.SetActive(false);
			}
		}
	}

	
	private void OnFrameClick(object obj) {

		if(!clickProtect){
			UIButtonTools.onButtonClick();
			Debug.Log("click hero" + hero.getID() + handler);
			
			// onClick receives the handler id, and only while the frame is bright.
			if( null != onClick && isBright) {
				onClick(handler);                
				Debug.Log("handler " + handler);
			} 
		}
	}
	
	public void SetAction(Action<int> onClick, int handler) {
		
		this.onClick =  onClick;
		this.handler = handler;
		
	}

	private void BloodUpdate(float bloodSize){
		// The marker shows only for a fraction strictly between 0 and 0.2. For example, 150 of
		// 1000 HP gives 0.15 and shows it, while 0 hides it.
		if(bloodSize > 0 && bloodSize < 0.2f)
		{
			lowBlood.SetActive(isLowBloodEnable);
		}
		else
		{
			lowBlood.SetActive(false);
		}
	}

	private void Update () {

		if(null != hero)
		{
			// Fill is the remaining time over the total, so 3 of 10 gives 0.3. A zero total or a
			// negative remainder shows no overlay and avoids dividing by zero.
			if(hero.TotalCDTime > 0 && hero.GetRestCDTime() >= 0)
			{
				CDFrame.fillAmount = (float)hero.GetRestCDTime() / (float)hero.TotalCDTime;
			}
			else
			{
				CDFrame.fillAmount = 0;
			}

			if(!isDead) {
				// isDead makes the death step run once, until HP turns positive again.
				if(hero.getHP() <= 0){
					isDead = true;
					heroBar.setBarSize(0);
					BloodUpdate(0);
					headCom.setGrey(true);
				}
				// alive ~ update
				else if(hero.getHP() != currentHP){
					float rate = (float)hero.getHP() / hero.getTotalHP();
					BloodUpdate(rate);
					heroBar.setBarSize(rate);
					currentHP = hero.getHP();
				} 
			} else {
				if(hero.getHP() > 0) {
					
					isDead = false;

					// Revival shows the bar again, since the bar may have hidden itself after its
					// size reached 0.
					heroBar.SetBarVisibel(true);


					float rate = (float)hero.getHP() / hero.getTotalHP();
					BloodUpdate(rate);
					heroBar.setBarSize(rate);
					currentHP = hero.getHP();

					headCom.setGrey(false);
				}
			}
		}

	} 
}
