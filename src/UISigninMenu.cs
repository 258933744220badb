/*
 * Sign-in screen with several tab pages, a sign-in grid and level-reward controls, built on
 * UIWithDynamicComponent. Callers first fill the grid with updateSignList and then style each cell
 * through updateSignItem, which reaches a cell's parts through UIRefrence.objs at the SIGNITEM_
 * indices. Button clicks reach private handlers, which ignore input unless the UI is open, play a
 * sound and forward to the callback stored by the matching register method. showTab and showSignin
 * switch what is visible by moving pages away or toggling roots.
 */
using UnityEngine;
using ui;
using utils;


/// <summary>
/// 签到界面
/// </summary>
public class UISigninMenu : UIWithDynamicComponent
{
	// 事件
	
	protected const int SIGNITEM_IMGOK = 0;
	/// <summary>
	/// These constants index UIRefrence.objs on each sign cell, so their values must match the
	/// order of the objs array on the signinItem prefab.
	/// </summary>
	protected const int SIGNITEM_IMGREWARD = 1;
	protected const int SIGNITEM_LABELNUM = 2;
	protected const int SIGNITEM_LABELSTAR = 3;
	protected const int SIGNITEM_LABELVIPNUM = 4;
	protected const int SIGNITEM_LABELVIP = 5;
	protected const int SIGNITEM_IMGRES = 6;
	protected const int SIGNITEM_IMGBG = 7;
	private OnEvent buttonSignClick;
	private OnEvent buttonDescClick;
	private OnEvent buttonCloseClick;
	private OnEvent buttonTabClick;
	private OnEvent buttonRewardClick;
	private OnEvent buttonOnlineClick;
	private OnEvent buttonExchangeClick;
	private OnEvent buttonShowRewardClick;
	private OnEvent buttonShowLevelRewardClick;
	private OnEvent buttonLevelRewardClick;

	//条目，都是动态加载~
	public GameObject signinItem;
	public GameObject onlineItem;
	public GameObject exchangeItem;
	public GameObject rewardItem;
	
	//缓存节点
	public GameObject cacheRoot;
	public GameObject resItem;
	
	//(此次登录)在线时长奖励里面的条目
	public GameObject[] onlineItems;
	
	//缓存节点
	public GameObject cacheOnlineRoot;

	//缓存节点
	public GameObject cacheRewardRoot;
	
	//grid
	public UIGrid signGrid;
	public UIGrid onlineGrid;
	public UIPanel root;
	public UILabel LabelSignTimes;
	public UILabel LabelExchange;
	public UILabel LabelGem;
	public UILabel LabelMoney;
	public UILabel LabelSignHint;
	public GameObject[] tabButton;
	public GameObject onlineList;
	public GameObject signinList;
	public GameObject[] rootTab;
	public GameObject OnlineHintLabel;
	public GameObject hintReward;
	public GameObject btnTab;
	public GameObject rootRes;
	public GameObject rootName;
	public GameObject hintLevel;
	public UILabel LabelLevel;
	public UILabel LabelOpenLevel;
	public GameObject btnGetLvReward;
	public GameObject btnCheckLvReward;
	public GameObject rootLevelReward;
	public GameObject rootLevelNextHint;
	public GameObject rootLevelOpenHint;
	/// <summary>
	/// Sprite names for tab buttons: index 0 for pages not shown and index 1 for the shown page, as
	/// used by showTab.
	/// </summary>
	private string[] tabName = new string[]{"label_on","label_down"};
	
	public UISigninMenu()
	{
	}
	
	/// <summary>
	/// Channels are given as 0–255 values and divided by 255 into Unity's 0–1 range. updateSignItem
	/// uses this colour to tint the background of unsigned cells that need signing.
	/// </summary>
	private static readonly Color RED_SIGN = new Color(0xfd / 255f,0xb5 / 255f,0xb5 / 255f);

	public override void open ()
	{
		// The online list is drawn two depths above the root and the sign-in list three above it.
		// With a root depth of 10 they get 12 and 13, so the sign-in list renders over the online
		// list. Both depths are set before base.open.
		UIPanel tempOnline = onlineList.GetComponent<UIPanel>();
		tempOnline.depth = this.root.depth + 2;

		UIPanel tempSignin = signinList.GetComponent<UIPanel>();
		tempSignin.depth = this.root.depth + 3;
		base.open();
	}

	/// <summary>
	/// 打开UI 完毕
	/// </summary>
	public override void onOpenComplete()
	{
		base.onOpenComplete();
	}


	/// <summary>
	/// UI 关闭完毕
	/// </summary>
	public override void onCloseComplete()
	{
		base.onCloseComplete();
		// Runs after base.onCloseComplete, so the intro manager is updated once closing has
		// finished.
		model.GameManager.getInstance().introductionManager.UpdateIntro(NMainSceneIniter.MAIN_SCENE);
	}
	/// <summary>
	/// Returns the first object in cache slot 0. Unlike getBagIcon, it does not check for a missing
	/// or empty list.
	/// </summary>
	public GameObject getHeroHead()
	{
		//英雄头像
		return cache[0].First.Value;
	}
	
	public GameObject getEquipHead()
	{
		//装备头像
		return cache[1].First.Value;
	}
	/// <summary>
	/// Returns null when slot 2 has no list or no first entry; otherwise it returns that first
	/// object.
	/// </summary>
	public GameObject getBagIcon()
	{
		//背包图标
		if (cache [2] == null || cache [2].First == null)
			return null;

		return cache[2].First.Value;
	}
	
	public void registerShowLevelRewardClick(OnEvent buttonShowLevelRewardClick)
	{
		this.buttonShowLevelRewardClick = buttonShowLevelRewardClick;
	}
	public void registerLevelRewardClick(OnEvent buttonLevelRewardClick)
	{
		this.buttonLevelRewardClick = buttonLevelRewardClick;
	}
	public void registerShowRewardClick(OnEvent buttonShowRewardClick)
	{
		this.buttonShowRewardClick = buttonShowRewardClick;
	}
	
	public void registerExchangeButton(OnEvent buttonExchangeClick)
	{
		this.buttonExchangeClick = buttonExchangeClick;
	}
	
	public void registerOnlineButton(OnEvent buttonOnlineClick)
	{
		this.buttonOnlineClick = buttonOnlineClick;
	}
	
	
	public void registerRewardButton(OnEvent buttonRewardClick)
	{
		this.buttonRewardClick = buttonRewardClick;
	}
	
	
	public void registerTabButton(OnEvent buttonTabClick)
	{
		this.buttonTabClick = buttonTabClick;
	}
	
	
	public void registerSignButton(OnEvent buttonSignClick)
	{
		this.buttonSignClick = buttonSignClick;
	}
	
	public void registerDescButton(OnEvent buttonDescClick)
	{
		this.buttonDescClick = buttonDescClick;
	}
	
	public void registerCloseButton(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}

	
	
	
	
	/// <summary>
	/// This and the other private handlers have no caller in the class, so they are reached by
	/// name. Each ignores clicks unless isOpenedUI is true, plays a sound, then forwards to its
	/// callback if one is registered.
	/// </summary>
	private void onLevelReward (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonLevelRewardClick != null)
		{
			buttonLevelRewardClick(arg);
		}
		Debug.Log("onLevelReward");
	}

	
	private void onShowLevelReward (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonShowLevelRewardClick != null)
		{
			buttonShowLevelRewardClick(arg);
		}
		Debug.Log("onShowLevelReward");
	}

	
	private void onShowReward (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonShowRewardClick != null)
		{
			buttonShowRewardClick(arg);
		}
		Debug.Log("onShowReward");
	}
	
	private void onExchangeClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonExchangeClick != null)
		{
			buttonExchangeClick(arg);
		}
		Debug.Log("onExchangeClick");
	}
	
	private void onOnlineClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonOnlineClick != null)
		{
			buttonOnlineClick(arg);
		}
		Debug.Log("onOnlineClick");
	}
	private void onRewardClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonRewardClick != null)
		{
			buttonRewardClick(arg);
		}
		
		Debug.Log("onRewardClick");
	}
	
	private void onTabClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonTabClick != null)
		{
			buttonTabClick(arg);
		}
		Debug.Log("onTabClick");
	}
	
	/// <summary>
	/// Uses the cancel sound rather than the click sound and passes null instead of arg;
	/// onDescClick also passes null.
	/// </summary>
	private void onCloseClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonCancel ();
		if (buttonCloseClick != null)
		{
			buttonCloseClick(null);
		}
		Debug.Log("onCloseClick");
	}
	
	private void onDescClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonDescClick != null)
		{
			buttonDescClick(null);
		}
		Debug.Log("onDescClick");
	}
	
	private void onSignClick (object arg)
	{
		if (!isOpenedUI ())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonSignClick != null)
		{
			buttonSignClick(arg);
		}
		Debug.Log("onSignClick");
	}
	
	public void setSignTimes(string times)
	{
		this.LabelSignTimes.text = times;
	}
	
	public void setSignHint(string hint)
	{
		this.LabelSignHint.text = hint;
	}

	/// <summary>
	/// Writes the same text to both level labels.
	/// </summary>
	public void setLevel(string level)
	{
		this.LabelLevel.text = level;
		this.LabelOpenLevel.text = level;
	}
	
	/// <summary>
	/// Adds total new cells under the grid, named item0 to item{total-1}; for example, total 3
	/// gives item0, item1 and item2. Existing children are kept, so each call appends, and a total
	/// of zero or less adds nothing. repositionNow asks the grid to lay the cells out on its next
	/// update.
	/// </summary>
	public void updateSignList(int total)
	{
		for(int i = 0 ; i < total ; i++)
		{
			GameObject temp = NGUITools.AddChild(signGrid.gameObject,signinItem);
			temp.name = "item"+i;
		}
		signGrid.repositionNow = true;
	}


	/// <summary>
	/// Hides the tab button at index only when rootTab has a non-null entry there; out-of-range
	/// values change nothing. tabButton is read with rootTab's indices, so it needs at least as
	/// many entries.
	/// </summary>
	public void closeTab(int index)
	{
		for(int i = 0 ; i < rootTab.Length; i++)
		{
			if(rootTab[i]==null)
			{continue;}
			if(i==index)
			{
				tabButton[i].SetActive(false);
			}
		}
	}


	/// <summary>
	/// The shown page goes to the origin with sprite tabName[1], and every other non-null page
	/// moves to y = 3000 with tabName[0]. Null pages are skipped, and their buttons keep their
	/// sprite.
	/// </summary>
	public void showTab(int index)
	{
		for(int i = 0 ; i < rootTab.Length; i++)
		{
			if(rootTab[i]==null)
			{continue;}
			if(i==index)
			{
				rootTab[i].transform.localPosition = Vector3.zero;
				tabButton[i].GetComponent<UISprite>().spriteName = tabName[1];
			}
			else
			{
				rootTab[i].transform.localPosition = new Vector3(0,3000,0);
				tabButton[i].GetComponent<UISprite>().spriteName = tabName[0];
			}
		}
	}
	
	/// <summary>
	/// Styles one existing cell of the sign grid, chosen by its child position, so the cells must
	/// already exist from updateSignList.
	/// </summary>
	public void updateSignItem(int signIndex, int iconIndex,int star, bool isSign, GameObject icon, string numStr,GameObject efx, int contDay,bool needSign, int vip = 0)
	{
		int child = signGrid.transform.childCount;
		// An index past the last cell is ignored; for example, signIndex 7 with 7 cells returns at
		// once.
		if(signIndex >= child) 
			return;
		Transform temp = signGrid.transform.GetChild(signIndex);
		// A contDay of zero or less hides the cell and changes nothing else on it.
		if(contDay <= 0)
		{
			temp.gameObject.SetActive(false);
			return;
		}
		temp.gameObject.SetActive(true);
		UIButtonMessageWithArg tempBtn = temp.GetComponent<UIButtonMessageWithArg>();
		// The cell's button argument becomes contDay as text, so 5 becomes "5".
		tempBtn.args = contDay + string.Empty;
		UIRefrence refrence = temp.GetComponent<UIRefrence>();
		
		UILabel num = refrence.objs[SIGNITEM_LABELNUM].GetComponent<UILabel>();
		num.text = numStr;
		
		UISprite icons = refrence.objs[SIGNITEM_IMGRES].GetComponent<UISprite>();
		// A negative iconIndex clears the resource sprite instead of reading MenuData.ResName.
		if(iconIndex>=0)
		{
			icons.spriteName = MenuData.ResName[iconIndex];
		}
		else
		{
			icons.spriteName = string.Empty;
		}
		
		// Destroys only the first child of the reward slot, which removes an icon placed by an
		// earlier call before a new one is parented.
		if(refrence.objs[SIGNITEM_IMGREWARD].transform.childCount > 0)
		{
			Transform child2 = refrence.objs[SIGNITEM_IMGREWARD].transform.GetChild(0);
			GameObject.Destroy(child2.gameObject);
		}
		
		// A supplied icon is moved under the reward slot at scale 0.6, 0.6, 0.9, and the resource
		// sprite is cleared so only one of the two shows.
		if(icon != null)
		{
			icon.transform.parent = refrence.objs[SIGNITEM_IMGREWARD].transform;
			icon.transform.localPosition = Vector3.zero;
			icon.transform.localScale = new Vector3(0.6f, 0.6f, 0.9f);
			icons.spriteName = string.Empty;
		}
		
		UILabel vips = refrence.objs[SIGNITEM_LABELVIPNUM].GetComponent<UILabel>();
		// vip 3 shows "3" and turns the VIP object on. A vip of 0 or less hides that object but
		// leaves the number label's text as it was.
		if(vip > 0)
		{
			vips.text = string.Empty + vip;
			refrence.objs[SIGNITEM_LABELVIP].SetActive(true);
		}
		else
		{
			refrence.objs[SIGNITEM_LABELVIP].SetActive(false);
		}
		
		UILabel lstar = refrence.objs[SIGNITEM_LABELSTAR].GetComponent<UILabel>();
		string starStr = string.Empty;
		// Adds one asterisk per star: star 3 gives "***", and zero or a negative value gives an
		// empty label.
		for(int i = 0; i < star; i ++)
		{
			starStr +="*";
		}
		lstar.text = starStr;
		
		UISprite ok = refrence.objs[SIGNITEM_IMGOK].GetComponent<UISprite>();
		
		// Unsigned cells are drawn white with the OK mark hidden, and needSign adds the RED_SIGN
		// tint to the background. Signed cells are greyed, and the OK mark shows only when no
		// effect object is given.
		if(!isSign)
		{
			num.color = Color.white;
			utils.NGUItools.SpriteChangeToColor(temp.gameObject,Color.white,true);
			
			if(needSign)
			{
				utils.NGUItools.SpriteChangeToColor(refrence.objs[SIGNITEM_IMGBG],RED_SIGN,true);
			}
			ok.gameObject.SetActive(false);
		}
		else
		{
			num.color = Color.grey;
			utils.NGUItools.SpriteChangeToGrey(temp.gameObject,true);
			
			if(efx != null)
			{
				ok.gameObject.SetActive(false);
			}
			else
			{
				ok.gameObject.SetActive(true);
			}
			
		}
		// Recolours the OK mark white after the whole cell may have been greyed, so the mark keeps
		// its colour on signed cells.
		utils.NGUItools.SpriteChangeToColor(refrence.objs[SIGNITEM_IMGOK],Color.white,true);
		// Tells NGUI that the widgets under this cell changed, so their panel picks up the new
		// colours and children.
		NGUITools.MarkParentAsChanged(temp.gameObject);
		
		// The effect is parented to the cell at its centre with unit scale; on signed cells it
		// shows in place of the OK mark.
		if(efx != null)
		{
			efx.transform.parent = temp;
			efx.transform.localPosition = Vector3.zero;
			efx.transform.localScale = Vector3.one;
		}
	}
	
	
	
	public void setGemNum(string num)
	{
		this.LabelGem.text = num;
	}
	
	public void setMoneyNum(string num)
	{
		this.LabelMoney.text = num;
	}
	
	
	/// <summary>
	/// Passes false for all three roots when isShow is true and true otherwise, so they always get
	/// the opposite of isShow.
	/// </summary>
	public void showSignin(bool isShow)
	{
		if (isShow) 
		{
			utils.NGUItools.ShowGameObject(btnTab,false,0f);
			utils.NGUItools.ShowGameObject(rootRes,false,0f);
			utils.NGUItools.ShowGameObject(rootName,false,0f);
		}
		else
		{
			utils.NGUItools.ShowGameObject(btnTab,true,0f);
			utils.NGUItools.ShowGameObject(rootRes,true,0f);
			utils.NGUItools.ShowGameObject(rootName,true,0f);
		}
	}
}
