/*
 * Drives three battle-menu popups: a chapter list with a star-reward box, a condition popup
 * showing formation, rules and drops, and a drop-list popup. Each keeps one callback per button,
 * set through its regist or register methods; its private click handlers return early unless
 * isOpenedUI() holds, play a button sound and forward to that callback. Each open pushes the
 * window's root panel onto UIPopManager and close pops it again. Hero heads taken from
 * ComponentCache while a window is shown are tracked in lists and handed back to the pool when it
 * closes. Row and slot widgets are reached by index through UIRefrence.objs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;
using model.hero;
using ui;
using COTK.Utils;
using CYMEZO.Game;

// chapter menu.
public class PopBattleChapterList : UIComponent
{
	
	/// <summary>
	/// Prefab cloned once per row by updateChapterList; each clone must carry a UIRefrence whose
	/// objs array has a widget at every CHAPTERITEM_ index used below.
	/// </summary>
	public GameObject listItem;
	public UIGrid listGrid;
	public UIPanel root;
	
	// for star reward
	public GameObject listRoot;
	public GameObject btnBox;
	public UILabel labelStar;
	public UISlider starSlide;
	
	
	/// <summary>
	/// Set by the regist methods, each replacing any earlier listener; while one is null its click
	/// is only logged.
	/// </summary>
	protected OnEvent buttonDestoryClick;
	protected OnEvent buttonEnterClick;
	protected OnEvent buttonDropClick;
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonResetClick;
	
	protected OnEvent buttonBoxClick;
	
	// for chapter item
	protected static readonly int CHAPTERITEM_LABELCOST = 1; // EnergyCost
	/// <summary>
	/// Every CHAPTERITEM_ value is a slot index into a row's UIRefrence.objs, so the prefab's slot
	/// order must match these numbers; slot 0 is the tag image, declared further down.
	/// </summary>
	protected static readonly int CHAPTERITEM_LABELDROP = 2; 
	protected static readonly int CHAPTERITEM_LABELREQUIRE = 3; // PowerLimit
	protected static readonly int CHAPTERITEM_LABELTITLE = 4; //Title
	protected static readonly int CHAPTERITEM_BTNDESTORY = 5;
	protected static readonly int CHAPTERITEM_BTNDROP = 6;
	protected static readonly int CHAPTERITEM_BTNENTER = 7;
	protected static readonly int CHAPTERITEM_TIME = 8;
	protected static readonly int CHAPTERITEM_STAR1 = 9;
	protected static readonly int CHAPTERITEM_STAR2 = 10;
	protected static readonly int CHAPTERITEM_STAR3 = 11;
	protected static readonly int CHAPTERITEM_HINTPOS = 12;
	protected static readonly int CHAPTERITEM_LABELREQUIRENAME = 13;
	protected static readonly int CHAPTERITEM_BTNRUSH = 14;
	protected static readonly int CHAPTERITEM_BG = 15;
	protected static readonly int CHAPTERITEM_ROOTTIME = 16;
	protected static readonly int CHAPTERITEM_LABELDESC = 17;
	protected static readonly int CHAPTERITEM_POSHEAAD = 18;
	protected static readonly int CHAPTERITEM_LABELCOUPON = 19;
	protected static readonly int CHAPTERITEM_BTNRESET = 20;
	protected static readonly int CHAPTERITEM_LABELRESETNAME = 21;
	protected static readonly int CHAPTERITEM_LABELRESET = 22;
	protected static readonly int CHAPTERITEM_LABELRUSHCOUPON = 23;
	
	protected static readonly int CHAPTERITEM_IMGTAG = 0;
	
	
	/// <summary>
	/// The root is pushed before base.open, and onCloseComplete pops the same panel, so each open
	/// is paired with one pop.
	/// </summary>
	public override void open()
	{
		 UIPopManager.getInstence().pushWindows(root);
		
		base.open();
	}
	
	public override void onOpenComplete()
	{
		base.onOpenComplete();
	}
	
	public override void onCloseComplete()
	{
		UIPopManager.getInstence().popWindows(root);
		
		// Heads taken from ComponentCache are handed back here; destroyed entries are skipped by
		// the null check. The list is cleared afterwards, so a later close does not pool them again.
		if(this.HeroHeadCache.Count > 0){
			foreach( GameObject oneHero in this.HeroHeadCache ){
				if(oneHero != null){
					ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(oneHero);
				}
			}
			this.HeroHeadCache.Clear();
		}
		
		base.onCloseComplete();
	}
	
	/// <summary>
	/// tagIconName is indexed by iconIndex in updateChapterItem, so only 0 and 1 are valid there;
	/// in starName and starBoxName, index 1 is the earned star or opened box and index 0 the other
	/// state.
	/// </summary>
	protected string[] tagIconName = { "signet_open", "signet_win" };
	protected string[] starName = { "star0", "star1" };
	protected string[] starBoxName = { "smallbox_close" , "smallbox_open" };
	
	
	/// <summary>
	/// Only one listener is kept per button; a second registration overwrites the first.
	/// </summary>
	public void registButtonCloseClick( OnEvent buttonCloseClick){
		this.buttonCloseClick = buttonCloseClick;	
	}
	public void registButtonBoxClick(OnEvent buttonBoxClick){
		this.buttonBoxClick = buttonBoxClick;
	}
	
	public void registButtonResetClick(OnEvent buttonResetClick){
		this.buttonResetClick = buttonResetClick;
	}
	public void registButtonDestoryClick(OnEvent buttonDestoryClick){
		this.buttonDestoryClick = buttonDestoryClick;
	}
	
	public void registButtonEnterClick(OnEvent buttonEnterClick){
		this.buttonEnterClick = buttonEnterClick;
	}
	public void registButtonDropClick(OnEvent buttonDropClick){
		this.buttonDropClick = buttonDropClick;
	}
	
	
	
	
	/// <summary>
	/// Close plays the cancel sound, while the other handlers play the click sound; arg is passed
	/// on unchanged.
	/// </summary>
	protected void onCloseClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonCancel();
		if (this.buttonCloseClick != null)
		{
			this.buttonCloseClick(arg);
		}
		
		Debug.Log("buttonCloseClick");
	}
	
	// star event
	protected void onBoxClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonBoxClick != null)
		{
			this.buttonBoxClick(arg);
		}
		
		Debug.Log("onBoxClick");
	}
	
	
	// destroy button.
	protected void onDestoryClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonDestoryClick != null)
		{
			this.buttonDestoryClick(arg);
		}
		
		Debug.Log("onDestoryClick");
	}
	
	/// <summary>
	/// For the row buttons (reset, destroy, drop, enter), updateChapterItem sets the button args to
	/// the chapter index as a string.
	/// </summary>
	protected void onResetClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonResetClick != null)
		{
			this.buttonResetClick(arg);
		}
		
		Debug.Log("onResetClick");
	}

	protected void onEnterClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonEnterClick != null)
		{
			this.buttonEnterClick(arg);
		}
		
		Debug.Log("onEnterClick");
	}
	
	protected void onDropClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonDropClick != null)
		{
			this.buttonDropClick(arg);
		}
		
		Debug.Log("onDropClick");
	}
	
	/// <summary>
	/// Shows "got/total" and fills the slider by the ratio; for example 6 of 15 gives the label
	/// "6/15" and a value of 0.4. A total of zero or less skips the division, so the slider is set
	/// to 0 and the label to "-/-".
	/// </summary>
	public void setLabelStar(int starNum, int starTotal){
		
		if(starTotal > 0){
			labelStar.text = starNum + "/" + starTotal;
			
			float towardValue = (float)starNum / (float)starTotal;
			
			starSlide.value = towardValue;
		}else{
			starSlide.value = 0;
			labelStar.text = "-/-";
		}
		
	}
	
	// update the box open state
	public void setStarBoxOpened(bool isOpened){
		// True picks the opened-box sprite, false the closed one.
		if(isOpened){
			btnBox.GetComponent<UISprite>().spriteName = starBoxName[1];
		}else{
			btnBox.GetComponent<UISprite>().spriteName = starBoxName[0];
		}
	}
	
	// update the box receive state
	public void setStarBoxEnable(bool isEnable, bool efxPlay = true){
		// The collider makes the box clickable or not, and the scale tween is always reset to its
		// start first; the tween plays only when the box is enabled and efxPlay is true, otherwise
		// the tween component is switched off so the box rests at its start scale.
		btnBox.collider.enabled = isEnable;
		btnBox.GetComponent<TweenScale>().ResetToBeginning();
		
		if(isEnable && efxPlay){
			btnBox.GetComponent<TweenScale>().Play();
		}else{
			
			btnBox.GetComponent<TweenScale>().enabled = false;
		}
	}
	
	/// <summary>
	/// True greys the box sprite; false restores it to white.
	/// </summary>
	public void setStarGrey(bool isEnable){
		if(isEnable){
			utils.NGUItools.SpriteChangeToGrey(btnBox, false);
		}else{
			utils.NGUItools.SpriteChangeToColor(btnBox, Color.white, false);
		}
	}
	
	
	
	
	// create the chapter items.
	public void updateChapterList(int total){
		// The old rows are destroyed and unparented at once, so child order matches the new rows
		// straight away.
		foreach(Transform oldRow in this.listGrid.transform){
			GameObject.Destroy(oldRow.gameObject);
		}
		this.listGrid.transform.DetachChildren();
		
    	// Rows are first named by index ("0", "1", ...); updateChapterItem later renames them with
    	// the name it is given.
    	for(int i=0; i<total; i++)
    	{
    		GameObject item = NGUITools.AddChild(this.listGrid.gameObject, this.listItem);
        	item.name = i+"";
    	}
    	
    	// Asks the grid to lay out the new rows on its next update rather than at once.
    	listGrid.repositionNow = true;	
	}
	
	/// <summary>
	/// The row is found by child index with no bounds check, unlike updateChapterItem, so
	/// chapterIndex must be below the row count. Only the destroy, drop and enter colliders are
	/// switched; the rush and reset buttons are left as they are.
	/// </summary>
	public void updateChapterItemEnable(int chapterIndex, bool enable, int requireLevel, string desc){
		Transform item = this.listGrid.transform.GetChild(chapterIndex);
		UIRefrence refre = item.GetComponent<UIRefrence>();
		UILabel descLabel = refre.objs[CHAPTERITEM_LABELDESC].GetComponent<UILabel>();
		
		if(enable){
			// Enabled rows get their colour back and show desc; disabled rows are greyed and show
			// the level-unlock text formatted with requireLevel.
			utils.NGUItools.SpriteChangeToColor(item.gameObject,Color.white, true);
				
			refre.objs[CHAPTERITEM_BTNDESTORY].collider.enabled = true;
			refre.objs[CHAPTERITEM_BTNDROP].collider.enabled = true;
			refre.objs[CHAPTERITEM_BTNENTER].collider.enabled = true;
			
			descLabel.text = desc;
		}else{
			utils.NGUItools.SpriteChangeToGrey(item.gameObject, true);
				
			refre.objs[CHAPTERITEM_BTNDESTORY].collider.enabled = false;
			refre.objs[CHAPTERITEM_BTNDROP].collider.enabled = false;
			refre.objs[CHAPTERITEM_BTNENTER].collider.enabled = false;
			descLabel.text = string.Format(TxtConstants.TXT_GAMERLEVELUNLOCK, requireLevel);
		}
	}
	
	/// <summary>
	/// timeStr must not be null, since the label is set and then timeStr.Equals is called on it.
	/// </summary>
	public void updateChapterItemTime(int chapterIndex, string timeStr, bool showRush, int couponNum){
		Transform item = this.listGrid.transform.GetChild(chapterIndex);
		
		UIRefrence refre = item.GetComponent<UIRefrence>();
		UILabel time = refre.objs[CHAPTERITEM_TIME].GetComponent<UILabel>();
		
		
		time.text = timeStr;
		
		// An empty string or "-" hides the whole time block; any other text shows it.
		if(timeStr.Equals(string.Empty) || timeStr.Equals("-")){
			utils.NGUItools.ShowGameObject(refre.objs[CHAPTERITEM_ROOTTIME], false, 0);
		}else{
			utils.NGUItools.ShowGameObject(refre.objs[CHAPTERITEM_ROOTTIME], true, 0);
		}
		
		
		
		UILabel coupon = refre.objs[CHAPTERITEM_LABELCOUPON].GetComponent<UILabel>();
		coupon.text = couponNum + "";
	
		
		// Only the rush button is toggled here; updateChapterItem also toggles the rush coupon
		// label together with it.
		if(showRush){
			refre.objs[CHAPTERITEM_BTNRUSH].SetActive(true);
		}else{
			refre.objs[CHAPTERITEM_BTNRUSH].SetActive(false);
		}
	}
	
	/// <summary>
	/// Every hero head shown in a row; onCloseComplete returns them all to the pool. The Contains
	/// check keeps a row from being listed twice when it is refreshed.
	/// </summary>
	private List<GameObject> HeroHeadCache = new List<GameObject>();
	public void updateChapterItem(int chapterIndex, int iconIndex, int costValue, int dropValue, int requireValue, string title, int starNum, GameObject HintIcon, bool showRush, 
		string name, string bgName, string desc, HeroContainer hero, int couponNum, int resetValue, bool isLast, string timeStr = ""){
		// An index past the last row is ignored silently, so updateChapterList must have built
		// enough rows first.
		int len = this.listGrid.transform.childCount;
		
		if(chapterIndex >= len){
			return;
		}
		
		Transform item = this.listGrid.transform.GetChild(chapterIndex);
		item.gameObject.name = name;
		UIRefrence refre = item.GetComponent<UIRefrence>();
		
		// The time block is hidden on every refresh; only updateChapterItemTime shows it again,
		// even though timeStr is still written to the label below.
		utils.NGUItools.ShowGameObject(refre.objs[CHAPTERITEM_ROOTTIME], false, 0);
		
		
		// for hint
		if(refre.objs[CHAPTERITEM_HINTPOS].transform.childCount>0){
			// recycle the old hint...
			Transform renewObj = refre.objs[CHAPTERITEM_HINTPOS].transform.GetChild(0);
			// Destroy takes effect at the end of the frame, so the old hint is still a child of
			// the slot while the new one is added; only child 0 is removed.
			GameObject.Destroy(renewObj.gameObject);
		}
		if(HintIcon != null){
			// The passed icon is moved into the row, which takes it over; the next refresh of this
			// row destroys it.
			HintIcon.transform.parent = refre.objs[CHAPTERITEM_HINTPOS].transform;
			HintIcon.transform.localPosition = Vector3.zero;
			HintIcon.transform.localScale = Vector3.one;
			NGUITools.MarkParentAsChanged(HintIcon);
		}
		
		
		// for the open effect
		UISprite tagIcon = refre.objs[CHAPTERITEM_IMGTAG].GetComponent<UISprite>();
		// -1 hides the tag, 0 or 1 picks a sprite, and any larger value falls outside tagIconName.
		// A shown tag also hides the three stars further down.
		if(iconIndex>-1){
			tagIcon.gameObject.SetActive(true);
			tagIcon.spriteName = tagIconName[iconIndex];// lock or unlock
		}else{
			tagIcon.gameObject.SetActive(false);
		}
		
		
		
		// set texts
		UILabel cost = refre.objs[CHAPTERITEM_LABELCOST].GetComponent<UILabel>();
		
		cost.text = costValue + "";
		
		refre.objs[CHAPTERITEM_BG].GetComponent<UISprite>().spriteName = bgName;
		
		// A negative requireValue hides the name label, but the number is still written to its own
		// label.
		UILabel require = refre.objs[CHAPTERITEM_LABELREQUIRE].GetComponent<UILabel>();
		require.text = requireValue + "";
		// hide the require text.
		if(requireValue < 0){
			refre.objs[CHAPTERITEM_LABELREQUIRENAME].SetActive(false);
		}else{
			refre.objs[CHAPTERITEM_LABELREQUIRENAME].SetActive(true);
		}
		
		// for the reset number, default not show.
		if(resetValue < 0){
			refre.objs[CHAPTERITEM_LABELRESETNAME].SetActive(false);
			refre.objs[CHAPTERITEM_BTNRESET].SetActive(false);
		}else{
			refre.objs[CHAPTERITEM_LABELRESETNAME].SetActive(true);
			// With resetValue of 0 or more, the reset count is always shown, while the reset
			// button appears only when requireValue is 0 or less. For example, requireValue 5 and
			// resetValue 2 show "2" with no button; requireValue 0 shows the button, whose args
			// are set to the chapter index.
			if(requireValue> 0){
				refre.objs[CHAPTERITEM_BTNRESET].SetActive(false);
			}else{
				refre.objs[CHAPTERITEM_BTNRESET].SetActive(true);
			}
			
			refre.objs[CHAPTERITEM_BTNRESET].GetComponent<UIButtonMessageWithArg>().args = chapterIndex+"";
			
			UILabel resetLabel = refre.objs[CHAPTERITEM_LABELRESET].GetComponent<UILabel>();
			resetLabel.text = resetValue + "";
		}
		
		
		
		UILabel titleLabel = refre.objs[CHAPTERITEM_LABELTITLE].GetComponent<UILabel>();
		titleLabel.text = title;
		
		UILabel timeLabel = refre.objs[CHAPTERITEM_TIME].GetComponent<UILabel>();
		timeLabel.text = timeStr;
		
		
		// set buttons
		refre.objs[CHAPTERITEM_BTNDESTORY].
				GetComponent<UIButtonMessageWithArg>().args = chapterIndex+"";
		
		// Drop and enter, like destroy just above, carry the chapter index as a string, so the
		// handler can tell which row was clicked.
		refre.objs[CHAPTERITEM_BTNDROP].
				GetComponent<UIButtonMessageWithArg>().args = chapterIndex+"";
		
		refre.objs[CHAPTERITEM_BTNENTER].
				GetComponent<UIButtonMessageWithArg>().args = chapterIndex+"";
		
	
			
		UILabel coupon = refre.objs[CHAPTERITEM_LABELCOUPON].GetComponent<UILabel>();
		coupon.text = couponNum + "";
	
		
		if(showRush){
			refre.objs[CHAPTERITEM_BTNRUSH].SetActive(true);
			refre.objs[CHAPTERITEM_LABELRUSHCOUPON].SetActive(true);
		}else{
			refre.objs[CHAPTERITEM_BTNRUSH].SetActive(false);
			refre.objs[CHAPTERITEM_LABELRUSHCOUPON].SetActive(false);
		}
		
		// Fills star slots 9 to 11 when no tag is shown. For example, with starNum 2 the first two
		// slots get the earned sprite and the third the empty one; starNum 0 or below leaves all
		// three empty.
		for(int i=0; i<3; i++){
			
			if(iconIndex>-1){
				refre.objs[CHAPTERITEM_STAR1 + i].SetActive(false);
			}else{
				refre.objs[CHAPTERITEM_STAR1 + i].SetActive(true);
				if(i < starNum){
					refre.objs[CHAPTERITEM_STAR1 + i].GetComponent<UISprite>().spriteName = starName[1];
				}else{
					refre.objs[CHAPTERITEM_STAR1 + i].GetComponent<UISprite>().spriteName = starName[0];
				}
			}
			
			
		}
		
		// A head already under the slot is reused; otherwise one is taken from the pool into the
		// slot and set to local origin and unit scale. A null hero leaves any existing head as it
		// is.
		if(hero != null){
			
			HeroHeadComponent headComp = null;
			if(refre.objs[CHAPTERITEM_POSHEAAD].transform.childCount > 0){
				Transform head = refre.objs[CHAPTERITEM_POSHEAAD].transform.GetChild(0);
				headComp = head.GetComponent<HeroHeadComponent>();
				// hide job flag
				headComp.setHeadWithArgs(hero, null);
			}else{
				// using cache
				headComp = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(refre.objs[CHAPTERITEM_POSHEAAD], string.Empty);
				headComp.transform.localPosition = Vector3.zero;
				headComp.transform.localScale = Vector3.one;
				
				// hide job flag
				headComp.setHeadWithArgs(hero, null);
			}
			
			if(!HeroHeadCache.Contains(headComp.gameObject)){
				HeroHeadCache.Add(headComp.gameObject);
			}
		}
		
		// show more text.
		UILabel descLabel = refre.objs[CHAPTERITEM_LABELDESC].GetComponent<UILabel>();
		descLabel.text = desc;
		
		// The GuideLocator is added the first time it is needed; its list is cleared on every
		// refresh, so only a row refreshed with isLast keeps the "latestBattle" tag.
		OBRONEX.IntroSystem.GuideLocator guideLocation = refre.objs[CHAPTERITEM_BTNENTER].GetComponent<OBRONEX.IntroSystem.GuideLocator>();
		if(guideLocation == null)
		{
			guideLocation = refre.objs[CHAPTERITEM_BTNENTER].AddComponent<OBRONEX.IntroSystem.GuideLocator>();
		}
		guideLocation.guideLocations.Clear();
		
		if(isLast)
		{
			guideLocation.guideLocations.Add("latestBattle");
		}

	}
}

#region BattleMenuUI
/// <summary>
/// Popup for one battle's entry conditions: a hero icon, the formation heads, the rule lines and a
/// reward list, with change, challenge and close buttons.
/// </summary>
public class PopBattleConditionMenu : UIComponent
{
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonChallengeClick;
	protected OnEvent buttonChangeClick;
	
	// for ui common
	public UIPanel root;
	
	// ui for popup
	public UILabel LabelDesc;
	public UILabel LabelCostNum;
	public UILabel LabelName;
	public UILabel LabelFormationName;
	public GameObject IconPos;
	public GameObject ResIcon;
	
	public GameObject rootLimit;// child is -> iconGridItem upon below
	public GameObject goButton;
	
	public UIGrid FormationGrid;
	
	public GameObject commonBG;
	public GameObject midBG;
	public UIGrid DropGrid;
	public TweenPosition bottomTween;
	public UIPanel listPanel;
	
	/// <summary>
	/// heroToRecycle holds every formation head taken from the pool, and heroItemToRecycle holds
	/// the icon head; all of them are pooled again by RecycleHeroes. heroToShowFormation keeps the
	/// formation heads in slot order.
	/// </summary>
	private List<GameObject> heroToRecycle = new List<GameObject>();
	private List<GameObject> heroItemToRecycle = new List<GameObject>();
	private List<GameObject> ItemToRecycle = new List<GameObject>();
	
	private List<GameObject> heroToShowFormation = new List<GameObject>();
	
	/// <summary>
	/// Lets setDropList fill the rewards only once per opening; RecycleHeroes sets it back to
	/// false.
	/// </summary>
	private bool isDropSet = false;
	public UIRewardsList rewardList;
	
	public override void open()
	{
		 UIPopManager.getInstence().pushWindows(root);
		
		// set this depth
		listPanel.depth = this.root.depth + 1;
		
		// The list panel's depth is set one above the root so the list draws over the popup.
		// OnUIClose is added as a close-complete listener every time the window opens.
		AddOnCloseComplete(OnUIClose);
		base.open();
	}

	private void OnUIClose()
	{
		// On close the rewards are cleared, the window is popped, and the pooled heads are
		// returned.
		rewardList.ClearRewards();
		UIPopManager.getInstence().popWindows(root);
		
		RecycleHeroes();
	}
	
	private void RecycleHeroes()
	{
		// Each head is set back to white, unit scale and inactive before pooling, which undoes the
		// 0.7 scale and grey state that SetFormation may have left.
		foreach( GameObject oneHero in this.heroToRecycle){
			utils.NGUItools.SpriteChangeToColor(oneHero, Color.white, true);
			oneHero.transform.localScale = Vector3.one;
			
			oneHero.SetActive(false);
			
			ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(oneHero);
		}
		
		foreach(GameObject oneEquip in this.heroItemToRecycle){
			utils.NGUItools.SpriteChangeToColor(oneEquip, Color.white, true);
			oneEquip.transform.localScale = Vector3.one;
			oneEquip.SetActive(false);
			ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(oneEquip);
		}
		// items
		foreach(GameObject oneItem in this.ItemToRecycle){
			utils.NGUItools.SpriteChangeToColor(oneItem, Color.white, true);
			oneItem.transform.localScale = Vector3.one;
			oneItem.SetActive(false);
			ui.ComponentCache.GetInstance().Pool<EquipItemComponent>(oneItem);
		}
		
		isDropSet = false;
		
		// After pooling, any children still under the two grids are unparented so the next opening
		// starts with empty grids.
		this.FormationGrid.transform.DetachChildren();
		this.DropGrid.transform.DetachChildren();
		
		this.heroItemToRecycle.Clear();
		this.heroToRecycle.Clear();
		this.ItemToRecycle.Clear();
		
		heroToShowFormation.Clear();
	}
	
	
	public void registerChangeClick(OnEvent buttonChangeClick)
	{
		this.buttonChangeClick = buttonChangeClick;
	}
	
	public void registerChallengeClick(OnEvent buttonChallengeClick)
	{
		this.buttonChallengeClick = buttonChallengeClick;
	}
	
	public void registerCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
	
	
	
	/// <summary>
	/// Change, challenge and close call their listeners with null instead of passing arg on.
	/// </summary>
	private void onChangeClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonChangeClick != null)
		{
			this.buttonChangeClick(null);
		}
		
		Debug.Log("onChangeClick");
	}

	private void onChallengeClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonChallengeClick != null)
		{
			this.buttonChallengeClick(null);
		}
		
		Debug.Log("onChallengeClick");
	}
	private void onCloseClick(object arg)
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonCancel();
		if (this.buttonCloseClick != null)
		{
			this.buttonCloseClick(null);
		}
		
		Debug.Log("onCloseClick");
	}

	public void setDescName(string desc)
	{
		this.LabelDesc.text = desc;
	}

	public void setCostNum(string num)
	{
		this.LabelCostNum.text = num;
	}
	
	public void setFormationName(string power)
	{
		this.LabelFormationName.text = power;
	}
	public void setName(string name)
	{
		this.LabelName.text = name;
	}
	
	public void SetGoButtonEnable(bool goEnable)
	{
		if(goEnable){
			utils.NGUItools.SpriteChangeToColor(this.goButton, Color.white, true);
		}else{
			utils.NGUItools.SpriteChangeToGrey(this.goButton, true);
		}
	}
	
	/// <summary>
	/// Takes more heads from the pool only while the formation is longer than the heads held, and
	/// never beyond 5 in total. For example, a first call with 3 entries takes 3 heads; a later
	/// call with 7 entries takes only 2 more, so entries past the fifth are not shown. Heads beyond
	/// the formation's length are hidden, not returned.
	/// </summary>
	public void SetFormation(List<KeyValuePair<HeroContainer, bool>> formation){
		List<GameObject> heroToFillMore = new List<GameObject>();
		int diff = formation.Count - this.heroToRecycle.Count;
		while(diff > 0 && heroToRecycle.Count < 5){
		
			diff--;
			
			// if not enough, just fill this list
			HeroHeadComponent hComp = ComponentCache.GetInstance().Take<HeroHeadComponent>(this.FormationGrid.gameObject);
			this.heroToRecycle.Add(hComp.gameObject);
			
			this.heroToShowFormation.Add(hComp.gameObject);
		}
		
		int i = 0;
		
		foreach(GameObject oneHeroToShow in this.heroToShowFormation){
			HeroHeadComponent hh = oneHeroToShow.GetComponent<HeroHeadComponent>();
			
			if(formation.Count>i){
				// Turning the head off and on again re-runs its components' OnDisable and OnEnable
				// before the new hero is set.
				oneHeroToShow.SetActive(false);
				oneHeroToShow.SetActive(true);
				HeroContainer des = formation[i].Key;
				hh.setHero(des);
			
				// An entry whose Value is false is shown greyed.
				if(!formation[i].Value){
					hh.setGrey(true);
				}else{
					hh.setGrey(false);
				}
			}else{
				oneHeroToShow.SetActive(false);
			}
			
			i++;
			
		}
		
		foreach(GameObject oneHeroToShow in this.heroToShowFormation){
			// All heads, hidden ones too, are placed under the grid at 0.7 scale, and the grid
			// repositions them on its next update.
			oneHeroToShow.transform.parent = this.FormationGrid.transform;
			oneHeroToShow.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			oneHeroToShow.transform.localPosition = Vector3.zero;
		}
		
		this.FormationGrid.repositionNow = true;
	}
	
	/// <summary>
	/// First clears the text and icon of every rule slot under rootLimit.
	/// </summary>
	public void SetRules(List<CampaignRule> totalRules, List<CampaignRule> matchedRules){
		
		UIRefrence refre = rootLimit.GetComponent<UIRefrence>();
		
		for(int i = 0; i< refre.objs.Length; i++){
			UIRefrence refres = refre.objs[i].GetComponent<UIRefrence>();
			refres.objs[0].GetComponent<UILabel>().text = string.Empty;
			refres.objs[1].GetComponent<UISprite>().spriteName = string.Empty;
		}
		
		
		
		
		int limitItemIndex = 0;
		
		
		// Fills at most three slots, and fewer if rootLimit has fewer. Missing rules are padded
		// with a new CampaignRule, whose description is still written. For example, with two rules
		// of which only the first matched: slot 0 is white with "ok", slot 1 red with "gantan",
		// and slot 2 red with no icon.
		for(int i = 0;i < 3;i++){
			CampaignRule rule = new CampaignRule();
			if(totalRules!=null && totalRules.Count>i){
				rule = totalRules[i];
			}
			
			UIRefrence ruleItem = refre.objs[limitItemIndex].GetComponent<UIRefrence>();
			
			// add text content.
			ruleItem.objs[0].GetComponent<UILabel>().text = COTK.Utils.RuleHelper.GetDescription(rule);
            
			// A matched rule turns white with the "ok" icon; otherwise the text is red, and the
			// "gantan" icon is added only for a real rule, not for padding.
			if(matchedRules!=null && matchedRules.Contains(rule)){
				ruleItem.objs[0].GetComponent<UILabel>().color = Color.white;
            	ruleItem.objs[1].GetComponent<UISprite>().spriteName = "ok";	
			}else{
				ruleItem.objs[0].GetComponent<UILabel>().color = Color.red;
				if(totalRules!=null && totalRules.Count>i){
            		
					ruleItem.objs[1].GetComponent<UISprite>().spriteName = "gantan";
				}
			}
			
			limitItemIndex ++;
			
			if(limitItemIndex >=  refre.objs.Length){
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Swaps the two backgrounds and snaps the bottom part to the tween's end or start position
	/// without playing the tween.
	/// </summary>
	public void showMidGrid(bool isShow){
		if(isShow){
			commonBG.SetActive(false);
			midBG.SetActive(true);
			this.bottomTween.transform.localPosition = bottomTween.to;
		}else{
			commonBG.SetActive(true);
			midBG.SetActive(false);
			this.bottomTween.transform.localPosition = bottomTween.from;
		}
	}
	
	/// <summary>
	/// Runs only once per opening because of isDropSet. Each list is de-duplicated by ItemID on its
	/// own, so the same ID in both lists is shown twice; every reward is created with a count of 1.
	/// </summary>
	public void setDropList(List<ItemDrop> heroDropItems, List<ItemDrop> equipDropItems, List<int> dropList){
		if(isDropSet){return;}
		isDropSet = true;
		
		
		List<Item> items = new List<Item>();
		
		if(heroDropItems != null){
			List<int> heroIds = new List<int>();
			foreach(ItemDrop item in heroDropItems){
				if(!heroIds.Contains(item.ItemID)){
					heroIds.Add(item.ItemID);
					CYMEZO.Game.ItemReward itemReward = new CYMEZO.Game.ItemReward();
					itemReward.ItemID = item.ItemID;
					itemReward.Number = 1;
					
					CYMEZO.Game.Item rItem = ItemHelper.createItem(item.ItemID, 1);
					items.Add(rItem);
				}
			}
		
		}
		
		if(equipDropItems!=null){
			List<int> equipIds = new List<int>();
			foreach(ItemDrop item in equipDropItems){
				if(!equipIds.Contains(item.ItemID)){
					equipIds.Add(item.ItemID);
					CYMEZO.Game.ItemReward itemReward = new CYMEZO.Game.ItemReward();
					itemReward.ItemID = item.ItemID;
					itemReward.Number = 1;
					CYMEZO.Game.Item rItem = ItemHelper.createItem(item.ItemID, 1);
					items.Add(rItem);
				}
			}
		}
		
		// use UIRewardsList to display
		if(rewardList!= null){
			rewardList.ClearRewards();
			rewardList.ShowRewards(items);// quickly show
		}
	}
	
	/// <summary>
	/// Reuses the head already under IconPos, or else takes one from the pool and tracks it for
	/// recycling. Detaching all children and parenting the head back leaves it as the only child,
	/// at local origin and unit scale.
	/// </summary>
	public void setIcon(HeroContainer icon)
	{
		HeroHeadComponent refre = null;
		if(IconPos.transform.childCount > 0){
				refre = IconPos.transform.GetChild(0).gameObject.GetComponent<HeroHeadComponent>();
		}else{
			refre = ComponentCache.GetInstance().Take<HeroHeadComponent>(IconPos);
			this.heroItemToRecycle.Add(refre.gameObject);
		}
		
		
		List<HeroHeadComponent.HeroHeadPart> joblevelName = new List<HeroHeadComponent.HeroHeadPart>();
		joblevelName.Add(HeroHeadComponent.HeroHeadPart.commonBG);
		refre.setHeadWithArgs(icon, joblevelName);
		
		this.IconPos.transform.DetachChildren();
		refre.transform.parent = this.IconPos.transform;
		
		
		refre.transform.localPosition = Vector3.zero;
		refre.transform.localScale = new Vector3(1,1,1);
		
	}
}
#endregion

#region DropBattleMenuUI
/// <summary>
/// Popup listing hero and equipment drops in two reward lists, with one centre button.
/// </summary>
public class PopBattleDropMenu : UIComponent
{
	public GameObject buttonCenter;
	public UIPanel root;
	public UIPanel[] listPanel;
	
	protected OnEvent buttonCenterClick;
	
	// -------------------------------------------------
	public UIRewardsList heroUIList;
	public UIRewardsList equipUIList;
	
	public override void open()
	{
		UIPopManager.getInstence().pushWindows(root);
		
		// Each list panel is set two depths above the root so the lists draw over the popup.
		foreach(UIPanel oneDropList in listPanel){
			// should move up 1 depth
			oneDropList.depth = 2 + root.depth; 
		}
		
		base.open();
	}

	public override void onOpenComplete()
	{
		base.onOpenComplete();
	}
	
	public override void onCloseComplete()
	{
		UIPopManager.getInstence().popWindows(root);
		
		// Both lists are emptied on close, so the next opening starts empty until the update
		// methods run.
		heroUIList.ClearRewards();
		equipUIList.ClearRewards();
		
		base.onCloseComplete();
	}
	
	/// <summary>
	/// This handler takes no argument and always passes null to the listener.
	/// </summary>
	private void onCenterButtonClick()
	{
		if(!isOpenedUI()){return;}
		
		UIButtonTools.onButtonClick();
		if (this.buttonCenterClick != null)
		{
			this.buttonCenterClick(null);
		}
	}
	
	public void registCenterButtonClick(OnEvent onClick)
	{
		this.buttonCenterClick = onClick;
	}
	
	
	// ----------------------------------------
	// heroRewards :: int[]:item id
	public void UpdateHeroList(List<ItemDrop> heroRewards)
	{
		// The list is cleared first, so a null list leaves it empty. Only the first drop per
		// ItemID is kept, and its Var is parsed as the hero level; an empty Var gives level 1, and
		// text that is not a number makes int.Parse throw. For example, drops (101, "5") and (101,
		// "9") show one item, 101, at level 5.
		this.heroUIList.ClearRewards();
		if(heroRewards != null)
		{
			List<Item> items = new List<Item>();
			List<int> heroIds = new List<int>();
			foreach(ItemDrop item in heroRewards){
				
				if(!heroIds.Contains(item.ItemID)){
					heroIds.Add(item.ItemID);
					
					CYMEZO.Game.Item rItem = null;
					rItem = new CYMEZO.Game.Item(item.ItemID, 1);
					
					if(!string.IsNullOrEmpty(item.Var)){
						// that's the level
						rItem.HeroLevel = int.Parse(item.Var);
					}else{
						rItem.HeroLevel = 1;
					}
					
					items.Add(rItem);
				}
			}
			
			this.heroUIList.ShowRewards(items);
		}
		
		
	}
	
	// ----------------------------------------------------------
	public void UpdateEquipList(List<ItemDrop> equipRewards)
	{
		// Works the same way as UpdateHeroList but sets no level; each distinct ItemID is shown
		// once with a count of 1.
		this.equipUIList.ClearRewards();
		if(equipRewards != null)
		{
			List<Item> items = new List<Item>();
			List<int> equipIds = new List<int>();
			foreach(ItemDrop item in equipRewards){
				
				if(!equipIds.Contains(item.ItemID)){
					equipIds.Add(item.ItemID);
					
					items.Add(new CYMEZO.Game.Item(item.ItemID, 1));
				}
			}
			this.equipUIList.ShowRewards(items);
		}
		
	}
}
#endregion
