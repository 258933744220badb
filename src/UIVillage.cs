/*
 * Base for village menus. It keeps one OnEvent callback per menu button, fills the top bar's
 * labels, sliders and icon slot, and shows or hides the top bar. Outside code stores callbacks
 * through the regist methods. When a button's on handler runs, it plays the click sound through
 * UIButtonTools, calls the stored callback with a null argument if one is set, and logs its own
 * name. The callbacks and the UI references are the only state, and a handler does nothing beyond
 * sound and log until its callback is registered.
 */
using UnityEngine;

/******
 * 
 * 
 * every village's menu must inherit this base class
 * 
 * 
 * 
 * ****/
public class UIVillage : UIComponent
{
    /// <summary>
    /// Indices into sliders, passed as the type argument of setSliderValue. The sliders array needs
    /// at least five entries for SLIDER_WINE to be a valid index.
    /// </summary>
    public const int SLIDER_PLAYEREXP = 0;
    public const int SLIDER_PHYSICALPOWER = 1;
    public const int SLIDER_SILVER = 2;
    public const int SLIDER_FOOD = 3;
    public const int SLIDER_WINE = 4;

    /// <summary>
    /// Each field holds at most one callback. Its regist method assigns rather than adds, so a
    /// second registration replaces the first, and registering null turns the button's action off.
    /// Every handler checks its field for null before calling it, so an unregistered button only
    /// plays the sound and logs.
    /// </summary>
    protected OnEvent buttonPlayerInfoClick = null;
    protected OnEvent buttonClanClick = null;
    protected OnEvent buttonGiftClick = null;
    protected OnEvent buttonRankClick = null;
    protected OnEvent buttonQuestClick = null;
    protected OnEvent buttonBuyGemClick = null;
    protected OnEvent buttonConfigClick = null;
    protected OnEvent buttonMessageClick = null;
    protected OnEvent buttonBattleClick = null;
    protected OnEvent buttonShopClick = null;
    protected OnEvent buttonHomeClick = null;
    protected OnEvent buttonHeroEnterClick = null;
    protected OnEvent buttonItemEnterClick = null;
    protected OnEvent buttonFormationEnterClick = null;
    protected OnEvent buttonGachaClick = null;
    protected OnEvent buttonArenaClick = null;
    protected OnEvent buttonEnergyPlusClick = null;
    protected OnEvent buttonBuyMoneyClick = null;
    protected OnEvent buttonPhySliderClick = null;
    protected OnEvent buttonGetRewardClick = null;
    protected OnEvent buttonActiveClick = null;
    protected OnEvent buttonActiveSPClick = null;
    protected OnEvent buttonArenaRankClick = null;
    protected OnEvent buttonPopUpClick = null;
    protected OnEvent buttonChallengeClick = null;
    protected OnEvent buttonDailyQuestClick = null;
    protected OnEvent buttonLegendClick = null;
    protected OnEvent buttonRewardClick = null;
    protected OnEvent buttonHeroChipsClick = null;
    protected OnEvent buttonFusionClick = null;
    protected OnEvent buttonActiveSPOpenClick = null;
    protected OnEvent buttonTowerClick = null;
    protected OnEvent buttonActiveGachaClick = null;
    protected OnEvent buttonChatClick = null;
    
    /// <summary>
    /// Label references written by the setters below. Those setters use them without a null check,
    /// so any label a setter touches must be assigned first or the call throws.
    /// </summary>
    public UILabel labelPlayerLv = null;
    public UILabel labelPhysicalPower = null;
    public UILabel labelRecoveryTime = null;
    public UILabel labelClanName = null;
    public UILabel labelWorkerNum = null;
    public UILabel labelProtectTime = null;
    public UILabel labelFoodMax = null;
    public UILabel labelFood = null;
    public UILabel labelSilverMax = null;
    public UILabel labelSilver = null;
    public UILabel labelWineMax = null;
    public UILabel labelWine = null;
    public UILabel labelGem = null;
    public UILabel labelShopTip = null;
    public UILabel labelUserName = null;
    public UILabel labelNextRewardTime = null;
    public UILabel VipLevel = null;
    public UILabel VipLevel2 = null;
    
    public UnityEngine.GameObject clanTip = null;
    public UnityEngine.GameObject questTip = null;
    public UnityEngine.GameObject messageTip = null;
    public UnityEngine.GameObject shopTip = null;
    public UnityEngine.GameObject listBG = null;
    /// <summary>
    /// Parent slot that setIcon empties and refills. Unlike topBar, it is used without a null
    /// check.
    /// </summary>
    public UnityEngine.GameObject IconPos = null;
    /// <summary>
    /// May be left unassigned, because setTopBarVisiable and isTopBarVisiable both check it for
    /// null first.
    /// </summary>
    public UnityEngine.GameObject topBar = null;
    public UnityEngine.GameObject HeadBar = null;
    public UnityEngine.GameObject RightTopBar = null;
    public UnityEngine.GameObject LeftBar = null;
    public UnityEngine.GameObject LeftBottomBar = null;
    public UnityEngine.GameObject RightBottomBar = null;
    public UnityEngine.GameObject RightMenu = null;
    public UnityEngine.GameObject AnnouncementBar = null;
    public UnityEngine.GameObject ChargeHint = null;

    /// <summary>
    /// Indexed by the SLIDER_ constants through setSliderValue.
    /// </summary>
    public UISlider[] sliders = null;
    public UISprite[] menuList = null;

    public TweenPosition popRightMenu = null;
    public TweenPosition pullRightMenu = null;

    public UnityEngine.GameObject MenuOpenServer = null;
    public UnityEngine.GameObject MenuLimitGacha = null;
    

    public UIGrid activityGrid = null;

    

    private static readonly string[] menuListName = { "main_home", "main_hero", "main_gacha", "main_arena", "main_quest", "main_war" };

    /**** public function ****/

    public void registChatClick(OnEvent buttonChatClick )
    {
        // Every regist method follows this pattern. The callback goes into its matching field and
        // is fired later by the matching on handler; for example, registChatClick feeds
        // onChatClick.
        this.buttonChatClick = buttonChatClick;
    }

    public void registActiveGachaClick(OnEvent buttonActiveGachaClick )
    {
        // Overwrites any earlier callback, so only the most recent caller's action runs when
        // onActiveGachaClick fires.
        this.buttonActiveGachaClick = buttonActiveGachaClick;
    }

    public void registTowerClick(OnEvent buttonTowerClick )
    {
        this.buttonTowerClick = buttonTowerClick;
    }

    public void registActiveSPOpenClick(OnEvent buttonActiveSPOpenClick )
    {
        this.buttonActiveSPOpenClick = buttonActiveSPOpenClick;
    }
    
    public void registHeroFusionClick(OnEvent buttonFusionClick )
    {
        // The method is named for hero fusion but fills buttonFusionClick, which onFusionClick
        // fires.
        this.buttonFusionClick = buttonFusionClick;
    }
    
    public void registHeroChipsClick(OnEvent buttonHeroChipsClick )
    {
        this.buttonHeroChipsClick = buttonHeroChipsClick;
    }

    public void registDailyQuestClick(OnEvent buttonDailyQuestClick )
    {
        this.buttonDailyQuestClick = buttonDailyQuestClick;
    }

    public void registRewardClick(OnEvent buttonRewardClick )
    {
        this.buttonRewardClick = buttonRewardClick;
    }
    
    public void registLegendClick(OnEvent buttonLegendClick )
    {
        // Stores the callback fired by onLegendClick. Passing null leaves that button with sound
        // and log only.
        this.buttonLegendClick = buttonLegendClick;
    }
    
    public void registChallengeClick(OnEvent buttonChallengeClick )
    {
        this.buttonChallengeClick = buttonChallengeClick;
    }
    
    public void registPopUpClick(OnEvent buttonPopUpClick )
    {
        this.buttonPopUpClick = buttonPopUpClick;
    }

    public void registArenaRankClick(OnEvent buttonArenaRankClick )
    {
        this.buttonArenaRankClick = buttonArenaRankClick;
    }

    public void registActiveClick(OnEvent buttonActiveClick )
    {
        this.buttonActiveClick = buttonActiveClick;
    }

    public void registActiveSPClick(OnEvent buttonActiveSPClick)
    {
        this.buttonActiveSPClick = buttonActiveSPClick;
    }

    public void registGetRewardClick(OnEvent buttonGetRewardClick )
    {
        this.buttonGetRewardClick = buttonGetRewardClick;
    }
    
    public void registPhySliderClick(OnEvent buttonPhySliderClick )
    {
        this.buttonPhySliderClick = buttonPhySliderClick;
    }

    public void registPlayerInfoClick(OnEvent buttonPlayerInfoClick)
    {
        this.buttonPlayerInfoClick = buttonPlayerInfoClick;
    }

    public void registClanClick(OnEvent buttonClanClick)
    {
        this.buttonClanClick = buttonClanClick;
    }

    public void registGiftClick(OnEvent buttonGiftClick)
    {
        this.buttonGiftClick = buttonGiftClick;
    }

    public void registRankClick(OnEvent buttonRankClick)
    {
        this.buttonRankClick = buttonRankClick;
    }

    public void registQuestClick(OnEvent buttonQuestClick)
    {
        this.buttonQuestClick = buttonQuestClick;
    }

    public void onChatClick()
    {
        // Every handler runs in the same order: sound first, then the callback, then the log. If
        // the callback throws, the log line is skipped, but the sound has already played.
        UIButtonTools.onButtonClick();
        
        // This check lets the handler run safely before anything is registered. The callback
        // always receives null as its argument, so it cannot tell from that argument which button
        // fired it.
        if( buttonChatClick != null )
        {
            buttonChatClick(null);
        }

        Debug.Log("onChatClick");
    }

    public void onActiveGachaClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonActiveGachaClick != null )
        {
            buttonActiveGachaClick(null);
        }

        Debug.Log("onActiveGachaClick");
    }

    public void onTowerClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonTowerClick != null )
        {
            buttonTowerClick(null);
        }

        Debug.Log("onTowerClick");
    }

    public void onActiveSPOpenClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonActiveSPOpenClick != null )
        {
            buttonActiveSPOpenClick(null);
        }

        Debug.Log("onActiveSPOpenClick");
    }
    
    public void onFusionClick()
    {
        // Fires the callback stored by registHeroFusionClick; the handler and register names
        // differ, but both go through buttonFusionClick.
        UIButtonTools.onButtonClick();
        
        if( buttonFusionClick != null )
        {
            buttonFusionClick(null);
        }

        Debug.Log("onFusionClick");
    }
    
    public void onHeroChipsClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonHeroChipsClick != null )
        {
            buttonHeroChipsClick(null);
        }

        Debug.Log("onHeroChipsClick");
    }

    public void onDailyQuestClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonDailyQuestClick != null )
        {
            buttonDailyQuestClick(null);
        }

        Debug.Log("onDailyQuestClick");
    }

    public void onRewardClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonRewardClick != null )
        {
            buttonRewardClick(null);
        }

        Debug.Log("onRewardClick");
    }
    
    public void onLegendClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonLegendClick != null )
        {
            buttonLegendClick(null);
        }

        Debug.Log("onLegendClick");
    }
    
    public void onChallengeClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonChallengeClick != null )
        {
            buttonChallengeClick(null);
        }

        Debug.Log("onChallengeClick");
    }
    
    public void onPopUpClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonPopUpClick != null )
        {
            buttonPopUpClick(null);
        }

        Debug.Log("onPopUpClick");
    }
    
    public void onArenaRankClick()
    {
        // Fires whatever registArenaRankClick stored, which is separate from the callback
        // onArenaClick fires.
        UIButtonTools.onButtonClick();
        
        if( buttonArenaRankClick != null )
        {
            buttonArenaRankClick(null);
        }

        Debug.Log("onArenaRankClick");
    }

    public void onActiveSPClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonActiveSPClick != null )
        {
            buttonActiveSPClick(null);
        }

        Debug.Log("onActiveSPClick");
    }

    public void onActiveClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonActiveClick != null )
        {
            buttonActiveClick(null);
        }

        Debug.Log("onActiveClick");
    }

    public void onGetRewardClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonGetRewardClick != null )
        {
            buttonGetRewardClick(null);
        }

        Debug.Log("onGetRewardClick");
    }
    
    public void onPhySliderClick()
    {
        // Fires the callback stored by registPhySliderClick.
        UIButtonTools.onButtonClick();
        
        if( buttonPhySliderClick != null )
        {
            buttonPhySliderClick(null);
        }

        Debug.Log("onPhySliderClick");
    }

    public void onHomeClick()
    {
        UIButtonTools.onButtonClick();
        
        if( buttonHomeClick != null )
        {
            buttonHomeClick( null );
        }

        Debug.Log("onHomeClick");
    }

    public void registHomeClick( OnEvent buttonHomeClick )
    {
        // Stores the callback that onHomeClick fires. As with every regist method, a later call
        // overwrites it.
        this.buttonHomeClick = buttonHomeClick;
    }

    public void onHeroClick()
    {
        // Fires buttonHeroEnterClick, the field filled by registHeroEnterClick.
        UIButtonTools.onButtonClick();

        if( buttonHeroEnterClick != null )
        {
            buttonHeroEnterClick( null );
        }

        Debug.Log("onHeroClick");
    }

    public void registHeroEnterClick( OnEvent buttonHeroEnterClick )
    {
        this.buttonHeroEnterClick = buttonHeroEnterClick;
    }

    public void onItemClick()
    {
        // Fires buttonItemEnterClick, the field filled by registItemEnterClick.
        UIButtonTools.onButtonClick();

        if( buttonItemEnterClick != null )
        {
            buttonItemEnterClick( null );
        }

        Debug.Log("onItemClick");
    }

    public void registItemEnterClick( OnEvent buttonItemEnterClick )
    {
        this.buttonItemEnterClick = buttonItemEnterClick;
    }

    public void onFormationClick()
    {
        // Fires buttonFormationEnterClick, the field filled by registFormationEnterClick.
        UIButtonTools.onButtonClick();

        if( buttonFormationEnterClick != null )
        {
            buttonFormationEnterClick( null );
        }

        Debug.Log("onFormationClick");
    }

    public void registFormationEnterClick( OnEvent buttonFormationEnterClick )
    {
        this.buttonFormationEnterClick = buttonFormationEnterClick;
    }

    public void onGachaClick()
    {
        UIButtonTools.onButtonClick();

        if( buttonGachaClick != null )
        {
            buttonGachaClick( null );
        }

        Debug.Log("onGachaClick");
    }

    public void registGachaClick( OnEvent buttonGachaClick )
    {
        this.buttonGachaClick = buttonGachaClick;
    }

    public void onArenaClick()
    {
        UIButtonTools.onButtonClick();

        if( buttonArenaClick != null )
        {
            buttonArenaClick( null );
        }

        Debug.Log("onArenaClick");
    }

    public void registArenaClick( OnEvent buttonArenaClick )
    {
        this.buttonArenaClick = buttonArenaClick;
    }

    public void registBuyGemClick(OnEvent buttonBuyGemClick)
    {
        this.buttonBuyGemClick = buttonBuyGemClick;
    }

    public void registConfigClick(OnEvent buttonConfigClick)
    {
        this.buttonConfigClick = buttonConfigClick;
    }

    public void registMessageClick(OnEvent buttonMessageClick)
    {
        this.buttonMessageClick = buttonMessageClick;
    }

    public void registBattleClick(OnEvent buttonBattleClick)
    {
        this.buttonBattleClick = buttonBattleClick;
    }

    public void registShopClick(OnEvent buttonShopClick)
    {
        this.buttonShopClick = buttonShopClick;
    }

    public void registEnergyClick(OnEvent buttonEnergyPlusClick)
    {
        // Fills buttonEnergyPlusClick, which the private onEnergyPlus handler fires.
        this.buttonEnergyPlusClick = buttonEnergyPlusClick;
    }

    public void registBuyMoneyClick(OnEvent buttonBuyMoneyClick)
    {
        this.buttonBuyMoneyClick = buttonBuyMoneyClick;
    }

    /***** private function *****/
    private void onBuyMoneyClick()
    {
        // This handler and the ones after it are private, so other classes, subclasses included,
        // cannot call them directly. They keep the same sound, callback, log order as the public
        // handlers.
        UIButtonTools.onButtonClick();
        
        if( buttonBuyMoneyClick != null )
        {
            buttonBuyMoneyClick(null);
        }

        Debug.Log("onBuyMoneyClick");
    }

    private void onEnergyPlus()
    {
        // Fires the callback stored by registEnergyClick.
        UIButtonTools.onButtonClick();
        
        if( buttonEnergyPlusClick != null )
        {
            buttonEnergyPlusClick(null);
        }

        Debug.Log("onEnergyPlus");
    }

    private void onPlayerInfoClick()
    {
        // Fires the callback stored by registPlayerInfoClick.
        UIButtonTools.onButtonClick();

        if (buttonPlayerInfoClick != null)
        {
            buttonPlayerInfoClick(null);
        }

        Debug.Log("onPlayerInfoClick");
    }

    private void onClanClick()
    {
        UIButtonTools.onButtonClick();
        
        if (buttonClanClick != null)
        {
            buttonClanClick(null);
        }

        Debug.Log("onClanClick");
    }

    private void onGiftClick()
    {
        UIButtonTools.onButtonClick();
        
        if (buttonGiftClick != null)
        {
            buttonGiftClick(null);
        }

        Debug.Log("onGiftClick");
    }

    private void onRankClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonRankClick != null)
        {
            buttonRankClick(null);
        }

        Debug.Log("onRankClick");
    }

    private void onQuestClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonQuestClick != null)
        {
            buttonQuestClick(null);
        }

        Debug.Log("onQuestClick");
    }

    private void onBuyGemClick()
    {
        // Fires the callback stored by registBuyGemClick.
        UIButtonTools.onButtonClick();

        if (buttonBuyGemClick != null)
        {
            buttonBuyGemClick(null);
        }

        Debug.Log("onBuyGemClick");
    }

    private void onConfigClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonConfigClick != null)
        {
            buttonConfigClick(null);
        }

        Debug.Log("onConfigClick");
    }

    private void onMessageClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonMessageClick != null)
        {
            buttonMessageClick(null);
        }

        Debug.Log("onMessageClick");
    }

    private void onBattleClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonBattleClick != null)
        {
            buttonBattleClick(null);
        }

        Debug.Log("onBattleClick");
    }

    private void onShopClick()
    {
        // Fires the callback stored by registShopClick, the last of the private handlers.
        UIButtonTools.onButtonClick();

        if (buttonShopClick != null)
        {
            buttonShopClick(null);
        }

        Debug.Log("onShopClick");
    }

    public void setNextRewardTime(string time )
    {
    }

    /// <summary>
    /// Writes the same text to both VIP labels, so both must be assigned.
    /// </summary>
    public void setVIPLv(string lv)
    {
        VipLevel.text = lv;
        VipLevel2.text = lv;
    }

    /// <summary>
    /// Each single-label setter copies the string as given. Any number formatting is left to the
    /// caller.
    /// </summary>
    public void setPlayerLv(string lv)
    {
        labelPlayerLv.text = lv;
    }

    public void setPhysicalPower(string phyPower)
    {
        labelPhysicalPower.text = phyPower;
    }

    public void setRecoveryTime(string recTime)
    {
        labelRecoveryTime.text = recTime;
    }

    public void setClanName(string clanName)
    {
    }

    public void setWorkerNum(string workerNum)
    {
    }

    public void setProtectTime(string protectTime)
    {
    }

    public void setSilverMax(string silverMax)
    {
    }

    public void setSilver(string silver)
    {
         // Needs labelSilver to be assigned, or this line throws.
         labelSilver.text = silver;
    }

    public void setFoodMax(string foodMax)
    {
    }

    public void setFood(string food)
    {
    }

    public void setWineMax(string wineMax)
    {
    }

    public void setWine(string wine)
    {
    }

    public void setGem(string gem)
    {
        // Needs labelGem to be assigned, or this line throws.
        labelGem.text = gem;
    }
    
    public void setUserName(string name)
    {
        labelUserName.text = name;
    }

    /// <summary>
    /// Sets the slider at index type to now divided by max, capped at 1. With now 30 and max 120,
    /// the value is 0.25. With now 150 and max 100, the ratio 1.5 is capped to 1.0. If either value
    /// is zero or negative, the slider is set to 0, which also avoids dividing by a zero max. The
    /// type argument must be a valid index into sliders, such as one of the SLIDER_ constants.
    /// </summary>
    public void setSliderValue(float now, float max, int type)
    {
        if (now > 0.0f && max > 0.0f)
        {
            float pos = Mathf.Min((now / max), 1.0f);
            sliders[type].value = pos;
        }
        else
        {
            sliders[type].value = 0.0f;
        }
    }

    public void updateMenulist(int type)
    {
    }

    /// <summary>
    /// Does nothing when topBar is unassigned.
    /// </summary>
    public void setTopBarVisiable(bool isVisiable)
    {
        if (topBar != null)
        {
            topBar.SetActive(isVisiable);
        }
    }

    /// <summary>
    /// Returns false when topBar is unassigned, so a caller cannot tell a missing bar from a hidden
    /// one.
    /// </summary>
    public bool isTopBarVisiable()
    {
        if (topBar != null)
        {
            return topBar.active;
        }
        return false;
    }

    /// <summary>
    /// Makes icon the only attached child of IconPos, placed at the slot's origin at unit scale.
    /// For example, if icon A sits in the slot and setIcon(B) runs, A is destroyed and detached,
    /// and B is then parented at local position (0,0,0) with scale 1. The icon argument must be
    /// non-null.
    /// </summary>
    public void setIcon(GameObject icon)
    {
        if (IconPos.transform.childCount > 0)
        {
            GameObject.Destroy(IconPos.transform.GetChild(0).gameObject);
        }

        // Destroy only takes effect at the end of the frame, so the old child would otherwise
        // still be child 0. A second setIcon in the same frame would then destroy that old child
        // again and leave the first new icon in place alongside the second.
        IconPos.transform.DetachChildren();

        // Setting transform.parent keeps the icon's world position, rotation and scale, which is
        // why local position and scale are reset afterwards.
        icon.transform.parent = IconPos.transform; 

        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1, 1, 1);
    }
}
