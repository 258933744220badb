/*
 * Drives the hero detail screen. Click handlers forward to callbacks stored through the regist
 * methods, passing their own argument or null. Setter methods write hero values into NGUI labels,
 * sliders and sprites. Several setters also write a Mat-prefixed copy of a label, so the normal
 * and material layouts always show the same text. Equipment buttons take their sprite and caption
 * from two seven-entry tables indexed by a state type. SetMode switches between the normal layout
 * and the fragment layout, and showTab brings one tab root into place.
 */
using UnityEngine;
using COTK.Models;
using model;

public class UIHeroInfo : UIComponent {
	
	protected OnEvent   buttonInfoClick;
	protected OnEvent   buttonTechClick;
	protected OnEvent	buttonChainClick;
	protected OnEvent	buttonEquipClick;
	protected OnEvent	buttonBackClick;
	protected OnEvent	buttonEquipItemClick;
	protected OnEvent	buttonPromotionClick;
	protected OnEvent	buttonUpgradeClick;
	protected OnEvent	buttonEvoClick;
	protected OnEvent	buttonBreakClick;
    protected OnEvent   buttonFragMergeClick;
    protected OnEvent   buttonViewSourceClick;
	protected OnEvent	buttonSkillMergeClick;
	protected OnEvent	buttonNextChainClick;	
	public UILabel 		labelHeroStar;
	public UILabel		labelHeroName;
	public UILabel		labelHeroProp;
	public UILabel		labelHeroCountry;
	public UILabel		labelHeroLv;
	public UILabel		labelHeroExp;
	public UILabel		labelHeroPower;
	public UILabel		labelTechName;
	public UILabel		labelTechCost;
	public UILabel		labelTechDesc;
	public UILabel		labelAuraName;
	public UILabel		labelAuraDesc;
	public UILabel		labelInfoDesc;
	public UILabel		labelPassiveName;
	public UILabel		labelPassiveDesc;
    public UILabel     labelRank;

	//武将文章
	public UILabel		labelTalk;

    public UILabel      labelStar;
    public UILabel      labelCost;
    public UILabel      labelExp;
	public UILabel		labelSkillExp;

	public UISlider		sliderLv;
	public UISlider		sliderExp;
	public UISprite		imgNameIcon;
	public UISprite 	imgPropIcon;
	public UISprite		BtnInfo;
	public UISprite     BtnTech;
	public FragmentProgress fragProgress;
	public GameObject   listItem;
	public GameObject[] equipView;
	public GameObject[] equipBtn;
    public GameObject   infoGrid;
	public GameObject[]	stars;
	public GameObject   rootButton;

	/// <summary>
	/// Slot indices into the views' and buttons' UIRefrence.objs arrays; UpdateEquipBtnTable reads
	/// the three EQUIPBTN slots as sprite, label and icon parent.
	/// </summary>
	private static readonly int EQUIPVIEW_PLUS = 0;
	private static readonly int EQUIPVIEW_POS = 1;
	private static readonly int EQUIPBTN_PLUS = 0;
	private static readonly int EQUIPBTN_LABEL = 1;
	private static readonly int EQUIPBTN_POS = 2;

    public UIGrid list;
	public GameObject[] tabRoot;

	public UILabel LabelChainName;
	public UILabel LabelChainDesc;
	public UILabel LabelChainPropName;
	public UILabel LabelChainPropDesc;
	public UIRewardsList rewardList;
	public UISprite BtnChain;
	public GameObject rootNextChain;

	public GameObject heroPosition;
	public GameObject NumPosition;

	public UILabel labelChainPoint;
	public UISprite ImgChainType;

	//武将卡片gameobject
	public GameObject btnPromotion;
	public GameObject btnEvo;
	public GameObject btnMerge;
	public GameObject btnBreak;
	//新增的卡片按钮组件
	public GameObject btnSkillMerge;

    //新碎片的UI组件
    public GameObject btnViewSource;
    public GameObject btnFragmentMerge;
	public GameObject rootFuncButton;
	public GameObject rootEquipGrid;
	public GameObject rootPropButton;
	public UILabel labelMatCost;
	public UILabel labelMatExp;
	public UILabel labelMatTalk;
	public UILabel labelMatInfoDesc;

	/// <summary>
	/// Entry n is a comma-separated list of n numbers. Index 0 is empty and index 3 is "4,1,5".
	/// </summary>
	private string[]starPos = new string[7]{
		string.Empty,
		"1",
		"2,3",
		"4,1,5",
		"6,2,3,7",
		"8,4,1,5,9",
		"10,6,2,3,7,11"
	};
	
	/// <summary>
	/// Sprite colour names by index; indices 0 and 1 both give "gray".
	/// </summary>
	private string[]nameIcon = new string[6]{
		"gray",
		"gray",
		"green",
		"blue",
		"purple",
		"orange"
	};
	
	private string[]countryName = new string[4]{
		model.TxtConstants.TXT_COUNTRY[0],
		model.TxtConstants.TXT_COUNTRY[1],
		model.TxtConstants.TXT_COUNTRY[2],
		model.TxtConstants.TXT_COUNTRY[3]		
	};
	
	//设置对应状态的加号图片名字
	private string[]equipPlusName = new string[7]{
		"plus",
		"plus",
		string.Empty,
		string.Empty,
		"plus2",
		"plus2",
		string.Empty		
	};
	
	//设置对应状态的按钮文字
	private string[]equipBtnStatus = new string[7]{
		model.TxtConstants.TXT_EQUIPSTATUS[ 0 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 1 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 2 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 3 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 1 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 0 ],
		model.TxtConstants.TXT_EQUIPSTATUS[ 4 ]		
	};

	public void registNextChainClick(OnEvent buttonNextChainClick)
	{
		this.buttonNextChainClick = buttonNextChainClick;
	}
	
	public void registChainClick(OnEvent buttonChainClick)
	{
		this.buttonChainClick = buttonChainClick;
	}
	
	public void registBreakClick(OnEvent buttonBreakClick)
	{
		this.buttonBreakClick = buttonBreakClick;
	}
	
	public void registEvoClick(OnEvent buttonEvoClick) 
	{
		this.buttonEvoClick = buttonEvoClick;
	}
	
	public void registUpgradeClick(OnEvent buttonUpgradeClick)
	{
		this.buttonUpgradeClick = buttonUpgradeClick;
	}

	public void registPromotionClick(OnEvent buttonPromotionClick)
	{
		this.buttonPromotionClick = buttonPromotionClick;
	}
	
	public void registInfoClick(OnEvent buttonInfoClick)
	{
		this.buttonInfoClick = buttonInfoClick;
	}
	
	public void registTechClick(OnEvent buttonTechClick)
	{
		this.buttonTechClick = buttonTechClick;
	}
	
	public void registEquipClick(OnEvent buttonEquipClick)
	{
		this.buttonEquipClick = buttonEquipClick;
	}
	
	public void registBackClick(OnEvent buttonBackClick) 
	{
		this.buttonBackClick = buttonBackClick;
	}
	
	public void registEquipItemClick(OnEvent buttonEquipItemClick) 
	{
		this.buttonEquipItemClick = buttonEquipItemClick;
	}

    public void registMergeClick(OnEvent mergeClick)
    {
        buttonFragMergeClick = mergeClick;
    }

    public void registViewSourceClick(OnEvent buttonViewSource)
    {
        buttonViewSourceClick = buttonViewSource;
    }

	public void registSkillMergeClick(OnEvent buttonSkillMergeClick){
		this.buttonSkillMergeClick = buttonSkillMergeClick;
	}
	
	//卡片合成按钮响应

	void onSkillMergeClick(object arg){
		// Handlers that take an argument pass it on to their callback unchanged; each handler does
		// nothing beyond the sound and log when no callback is registered.
		UIButtonTools.onButtonClick();
		if (buttonSkillMergeClick != null) {
			buttonSkillMergeClick.Invoke(arg);
		}
		UnityEngine.Debug.Log("onSkillMergeClick");
	}

	void onBreakClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonBreakClick != null) {
			buttonBreakClick.Invoke(arg);
		}
		UnityEngine.Debug.Log("onBreakClick");
	}
	
	void onEvoClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if (buttonEvoClick != null) {
			buttonEvoClick.Invoke(arg);
		}
		UnityEngine.Debug.Log("onEvoClick");
	}
	
	void onUpgradeClick (object arg) 
	{
		UIButtonTools.onButtonClick();
		if (buttonUpgradeClick != null) {
			buttonUpgradeClick.Invoke(arg) ;
		}
		UnityEngine.Debug.Log("onUpgradeClick");
	}
	
	void onPromClick (object arg)
	{
		UIButtonTools.onButtonClick();
		if (buttonPromotionClick != null) {
			buttonPromotionClick.Invoke(arg) ;
		}
		UnityEngine.Debug.Log("onPromotionClick");
	}

	void onEquipItemClick(object arg)
	{
		UIButtonTools.onButtonClick();
		if (buttonEquipItemClick != null) {
			buttonEquipItemClick.Invoke(arg) ;
		}
		UnityEngine.Debug.Log("onEquipItemClick");
	}

	void onBackClick() 
	{
		// Back plays the cancel feedback where the other handlers play the click feedback.
		UIButtonTools.onButtonCancel();
		if (buttonBackClick != null) {
			buttonBackClick.Invoke(null) ;
		}
		UnityEngine.Debug.Log("onBackClick");
	}
	
	void onInfoClick() 
	{
		UIButtonTools.onButtonClick();
		if(buttonInfoClick != null) {
			// Handlers without a parameter always call their callback with null.
			buttonInfoClick.Invoke(null) ;
		}
		UnityEngine.Debug.Log("onInfoClick");
	}

	void onTechClick() 
	{
		UIButtonTools.onButtonClick();
		if (buttonTechClick != null) {
			buttonTechClick.Invoke(null) ;
		}
		UnityEngine.Debug.Log("onTechClick");
	}

	void onNextChainClick(object arg) 
	{
		UIButtonTools.onButtonClick();
		if (buttonNextChainClick != null) {
			buttonNextChainClick.Invoke(arg);
		}
		UnityEngine.Debug.Log("onNextChainClick");
	}
	
	void onChainClick() 
	{
		UIButtonTools.onButtonClick ();
		if (buttonChainClick != null) {
			buttonChainClick.Invoke(null);
		}

		UnityEngine.Debug.Log("onChainClick");
	}

	void onEquipClick() 
	{
		UIButtonTools.onButtonClick();
		if (buttonEquipClick != null) {
			buttonEquipClick.Invoke(null) ;
		}
		UnityEngine.Debug.Log("onEquipClick");
	}

    void OnMergeClick()
    {
        UIButtonTools.onButtonClick();
        if(buttonFragMergeClick != null){
            buttonFragMergeClick.Invoke(null);
        }

        UnityEngine.Debug.Log("OnMergeClick");
    }

    void OnViewSourceClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonViewSourceClick != null)
        {
            buttonViewSourceClick.Invoke(null);
        }

        UnityEngine.Debug.Log("OnViewSourceClick");
    }

	//武将、经验、费用等显示内容赋值
	
	public void setHeroStarLv(int rare,int total)
    {
        //设定剩余最大星级
        string str = "";
        // total characters are built: the first rare are "*", the rest "+". For rare 2 and total 5
        // the result is "**+++"; if rare is at least total, every character is "*".
        for (int i = 0; i < total; i++)
        {
            if (i < rare)
                str += "*";
            else
                str += "+";
        }
        labelStar.text = str;
	}
	
	public void setChainPoint(int index, int total) {
		// Cleared first because the loop appends. One character marks the position equal to index
		// and the other marks the rest, so index 1 of 4 gives "][]]". An index outside 0 to
		// total-1 marks none.
		labelChainPoint.text = string.Empty;
		for(int i = 0;i < total;i ++) {
			if(index == i) {
				labelChainPoint.text += "[";
			}else {
				labelChainPoint.text += "]";
			}
		}
	}
	
	public void setHeroName(string heroName)
	{
		labelHeroName.text = heroName;
	}
	
	public void setHeroProp(int prop) 
	{
		labelHeroProp.text = prop + string.Empty;
	}
	
	public void setHeroCountry(int country)
	{
		labelHeroCountry.text = string.Empty;
	}
	
	public void setHeroLv(int lv, int totalLv,bool isBreak=false)
	{
			if (isBreak) {
				// NGUI colour tags wrap only the total in green when isBreak is set, for example
				// "30/[00ff00]40[-]".
				labelHeroLv.text = 		lv+ "/[00ff00]" + totalLv+"[-]";
			}else{
				labelHeroLv.text = 		lv+"/"+totalLv;
			}
	}
	
	public void setHeroExp(int exp, int next, bool isMax = false)
	{
		if(isMax)
		{
			// At max level the label shows "-" and the slider is full.
			labelHeroExp.text = "-";
			sliderExp.value = 1;
		}
		else 
		{
			// The label shows the experience still needed. For exp 30 and next 100 it reads "70"
			// and the slider is 0.3; Min caps the slider at 1, so exp 120 gives "-20" and a full
			// slider.
			labelHeroExp.text = (next - exp) + string.Empty;
			float val = UnityEngine.Mathf.Min((float)exp / next, 1);
			sliderExp.value = val;
		}
	}

    public void setRank(string rank)
    {
        labelRank.text = rank;
    }

	public void setRankImg(int rank)
	{
	}

	public void setHeroPower(int power)
	{
		labelHeroPower.text = power + string.Empty;
	}
	
	public void setTechName(string name)
	{
		labelTechName.text = name;
	}
	
	public void setTechIcon(int type)
	{
	}
	
	public void setTechCost(int cost)
	{
		labelTechCost.text = cost+ string.Empty;
	}

	public void SetTechIconVisible(bool visible)
	{
		// Shows or hides the cost label's parent object, which hides everything grouped with the
		// cost.
		labelTechCost.transform.parent.gameObject.SetActive(visible);
	}
	
	public void setTechDesc(string desc)
	{
		labelTechDesc.text = desc;
	}
	
	public void setAuraName(string name)
	{
		labelAuraName.text = name;
	}
	
	public void setAuraDesc(string desc)
	{
		labelAuraDesc.text = desc;
	}
	
	public void setPassiveName(string name)
	{
		labelPassiveName.text = name;
	}
	
	public void setPassiveDesc(string desc)
	{
		labelPassiveDesc.text = desc;
	}
	
	public void setInfoDesc(string desc)
	{ 
		labelInfoDesc.text = desc;	
		// Both writes keep the normal and material layouts in sync; setTalkDesc, setCost and
		// setCostExp follow the same pattern.
		labelMatInfoDesc.text = desc;
	}

	//武将文章

	public void setTalkDesc(string desc)
	{
		labelTalk.text = desc;
		labelMatTalk.text = desc;
	}

    public void setCost(string desc)
    {
        labelCost.text = desc;
		labelMatCost.text = desc;
    }

    public void setCostExp(string desc)
    {
        labelExp.text = desc;
		labelMatExp.text = desc;
    }

	//设置武将技能的数量
	public void setSkillExp(string exp)
	{
		labelSkillExp.text = exp;
	}

	//设置升级链名称

	public void setChainName(string name)
	{
		this.LabelChainName.text = name;
	}
	//设置升级链描述
	public void setChainDesc(string desc)
	{
		this.LabelChainDesc.text = desc;
	}
	//设置属性链名称
	public void setPropChainName(string name)
	{
		this.LabelChainPropName.text = name;
	}
	//设置属性链描述
	public void setPropChainDesc(string desc)
	{
		this.LabelChainPropDesc.text = desc;
	}
	//显示升级链
	public void UpdateChainList(System.Collections.Generic.List<CYMEZO.Game.Item> heroChain)
	{
		if( rewardList != null ) {
			// Cleared first so entries from the previous hero are not kept alongside the new
			// chain.
			rewardList.ClearRewards();
			rewardList.ShowRewards( heroChain );
			System.Collections.Generic.List<HeroHeadComponent> heroWholeComs = rewardList.heroWholeComs;
			foreach( HeroHeadComponent heroWholeCom in heroWholeComs ) {
				// Each head built by the reward list is redrawn with a part list holding only
				// Background, keeping its current hero.
				System.Collections.Generic.List<HeroHeadComponent.HeroHeadPart> visibleComponentList = new System.Collections.Generic.List<HeroHeadComponent.HeroHeadPart>();
				visibleComponentList.Add(HeroHeadComponent.HeroHeadPart.Background);
				heroWholeCom.setHeadWithArgs(heroWholeCom.getHero(), visibleComponentList);
			}
		}
	}

	//清除升级链数据
	public void ClearChainList()
	{
		if( rewardList != null ) {
			rewardList.ClearRewards();
		}
	}

	//官职tab
	public void closeTab(int index)
	{
	}

	public void showTab(int index)
	{
		// i holds the tab count and j walks the tabs; null roots are skipped.
		for(int i = tabRoot.Length, j = 0; j < i; ++j)
		{
			if (tabRoot[j] != null)
			{
				if (index == j) 
				{
					tabRoot[j].transform.localPosition = Vector3.zero;
				} 
				else 
				{
					// Tabs that are not selected are moved 3000 units up rather than deactivated,
					// so they stay active but out of place; only the selected tab sits at the
					// origin.
					tabRoot[j].transform.localPosition = new Vector3(0, 3000 ,0);
				}
			}
		}
	}
	
	public void UpdateEquipViewTable(int index, int type,UnityEngine.GameObject equipIcon)
	{
		
	}

	public void SetFragmentProgress(int count, int totalCount)
	{
		if (fragProgress != null) {
			fragProgress.SetProgress (count, totalCount);
		}

		// Below the required count the merge button is greyed and its collider disabled so it
		// takes no clicks. For 3 of 5 it stays grey; at 5 of 5 or above it is coloured and
		// clickable again.
		if (count < totalCount) {
			utils.NGUItools.SpriteChangeToGrey(btnFragmentMerge, true);
			btnFragmentMerge.collider.enabled = false;
		} else {
			utils.NGUItools.SpriteChangeToColor(btnFragmentMerge, UnityEngine.Color.white, true);
			btnFragmentMerge.collider.enabled = true;
		}

	}
	
	public void UpdateEquipBtnTable(int index, int type,UnityEngine.GameObject equipIcon)
	{
		// equipBtn[index] needs a UIRefrence whose objs hold the plus sprite, the caption label
		// and the icon parent at the EQUIPBTN indices.
		UIRefrence eb = equipBtn[index].GetComponent<UIRefrence>();
		eb.objs[ EQUIPBTN_PLUS ].GetComponent<UISprite>().spriteName = equipPlusName[type];
		eb.objs[ EQUIPBTN_LABEL ].GetComponent<UILabel>().text = equipBtnStatus[type];
		if (equipIcon != null){
			// The icon is reparented into the button and its local position and scale are reset so
			// it sits centred at unit size; a null icon leaves the slot unchanged.
			equipIcon.transform.parent = eb.objs[EQUIPBTN_POS].transform;
			equipIcon.transform.localPosition = UnityEngine.Vector3.zero;
			equipIcon.transform.localScale = new UnityEngine.Vector3(1,1,1);	
		}else{
		}

		// Type 0 tags the button with the guide location "canEquiptSlot", clearing any earlier
		// tags first. Buttons of other types keep whatever locator tags they already had.
		if( type == 0 ) {
			OBRONEX.IntroSystem.GuideLocator guideLocation = equipBtn[index].GetComponent<OBRONEX.IntroSystem.GuideLocator>();
			if( guideLocation == null ) {
				guideLocation = equipBtn[index].AddComponent<OBRONEX.IntroSystem.GuideLocator>();
			}
			guideLocation.guideLocations.Clear();
			guideLocation.guideLocations.Add("canEquiptSlot");
		}
	}

	private void ShowNormal() {
		// ShowNormal and ShowFragments set the same seven objects to opposite visibility.
		utils.NGUItools.ShowGameObject(btnSkillMerge, true, 0);
		utils.NGUItools.ShowGameObject(rootFuncButton, true, 0);
		utils.NGUItools.ShowGameObject(rootEquipGrid, true, 0);
		utils.NGUItools.ShowGameObject(rootPropButton, true, 0);
		
		utils.NGUItools.ShowGameObject(btnViewSource, false, 0);
		utils.NGUItools.ShowGameObject(btnFragmentMerge, false, 0);
		utils.NGUItools.ShowGameObject(fragProgress.gameObject, false, 0);
	}

	private void ShowFragments() {
		utils.NGUItools.ShowGameObject(btnSkillMerge, false, 0);
		utils.NGUItools.ShowGameObject(rootFuncButton, false, 0);
		utils.NGUItools.ShowGameObject(rootEquipGrid, false, 0);
		utils.NGUItools.ShowGameObject(rootPropButton, false, 0);
		
		utils.NGUItools.ShowGameObject(btnViewSource, true, 0);
		utils.NGUItools.ShowGameObject(btnFragmentMerge, true, 0);
		utils.NGUItools.ShowGameObject(fragProgress.gameObject, true, 0);
	}

	public void HideFragments() {
		// Hides only the three fragment objects and does not show the normal layout again.
		utils.NGUItools.ShowGameObject(btnViewSource, false, 0);
		utils.NGUItools.ShowGameObject(btnFragmentMerge, false, 0);
		utils.NGUItools.ShowGameObject(fragProgress.gameObject, false, 0);
	}
	
	public void SetMode(HeroListMode mode) {
		// Any mode other than NORMAL and FRAGMENTS leaves visibility unchanged.
		switch(mode) {
		case HeroListMode.NORMAL:
			ShowNormal();
			break;
		case HeroListMode.FRAGMENTS:
			ShowFragments();
			break;
		}
	}
}
