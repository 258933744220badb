/*
 * Drives a special-activity window built on NGUI. Opening stacks its list sub-panels above the
 * root panel, and one tab root is shown at a time. The login and charge lists are sized to a
 * requested item count, and labels are filled with text from the caller. Button presses reach
 * private handlers that ignore input unless isOpenedUI() is true, then forward to the single
 * callback stored by the matching register method, so callbacks must be registered before clicks
 * do anything. Closing pops the root panel from UIPopManager and then refreshes the main-scene
 * introduction.
 */
using UnityEngine;
using model;
using ui;

public class UIActiveSPMenu : UIWithDynamicComponent {
    #region button
    protected const int SIGNITEM_IMGOK = 0;
    protected const int SIGNITEM_IMGREWARD = 1;
    protected const int SIGNITEM_LABELNUM = 2;
    protected const int SIGNITEM_LABELSTAR = 3;
    protected const int SIGNITEM_LABELVIPNUM = 4;
    protected const int SIGNITEM_LABELVIP = 5;
    protected const int SIGNITEM_IMGRES = 6;
    protected const int SIGNITEM_IMGBG = 7;
    /// <summary>
    /// Light red tint; the three-argument Color constructor leaves alpha at 1.
    /// </summary>
    private static readonly Color RED_SIGN = new Color(253f/255f,181f/255f,181f/255f);
    /// <summary>
    /// Each OnEvent field holds at most one callback. Its register method overwrites rather than
    /// adds, and a null field turns the matching click into a log line only.
    /// </summary>
    private OnEvent buttonDescClick;
    private OnEvent buttonCloseClick;
    private OnEvent buttonTabClick;

    private OnEvent buttonRewardClick;
    private OnEvent buttonShowRewardClick;
    private OnEvent buttonChargeClick;
    private OnEvent buttonGachaClick;
    private OnEvent buttonGachaGetClick;
    private OnEvent buttonRuleClick;
    private OnEvent buttonLoginGetClick;
    private OnEvent buttonRankClick;
    #endregion

    #region instance
    public GameObject resItem;
    public GameObject chargeItem;
    public GameObject loginItem;
    public GameObject rewardItem;
    public GameObject cacheRoot;
    public GameObject cacheOnlineRoot;
    public GameObject cacheRewardRoot;
    public UIGrid LuckyGrid;
    public UIGrid LuckyGetGrid;
    public UITable chargeGrid;
    public UITable rewardGrid;
    public UITable loginGrid;
    public UIPanel root;
	public GameObject[] tabButton;
	public GameObject tabList;
	public GameObject rewardList;
	public GameObject chargeList;
    public GameObject LuckyList;
    public GameObject LuckyGetList;
    public GameObject loginList;
    public GameObject rankList;
    public GameObject[] rootTab;
    public GameObject ChargeHintLabel;
	public GameObject ChargeResLabel;
    public GameObject hintReward;
    public GameObject btnTab;
    public GameObject rootRule;
    public GameObject rootName;
    public UILabel LabelTitle;
    public UILabel LabelChargeNum;
    public UILabel labelActiveTime;
    public GameObject gachaGetHint;
    public GameObject gachaHint;
    public GameObject btnGacha;
    public GameObject btnGachaGet;
    public GameObject btnLoginGet;
    public GameObject ImgLoginGet;
    public UILabel LabelLoginGet;
    public UILabel LabelLoginContinue;
    public GameObject LuckyRootGacha;
    public GameObject LuckyRootGet;
    public GameObject labelGachaNextHint;
    public GameObject labelCloseActivityHint;
    public UILabel LabelGachaTime;
    #endregion

    int openedIndex;
    string[] tabName = new string[]{"label_on","label_down"};

    /// <summary>
    /// Pushes root onto the popup stack, then puts each assigned sub-panel a fixed step above it:
    /// tabs and rewards at root+1, charge and rank at +2, and the lucky, lucky-get and login lists
    /// at +3. With root at depth 10 these become 11, 12 and 13. The depths are read after
    /// pushWindows, so they follow whatever depth root holds then. Unassigned list objects are
    /// skipped, but an assigned one without a UIPanel throws.
    /// </summary>
    public override void open ()
    {   
        UIPopManager.getInstence().pushWindows(root);
        if (tabList != null){
            UIPanel p1 = tabList.GetComponent<UIPanel>();
            p1.depth = root.depth + 1;
        }
        if (rewardList != null){
            UIPanel p2 = rewardList.GetComponent<UIPanel>();
            p2.depth = root.depth + 1;
        }
        if (chargeList != null){
            UIPanel p3 = chargeList.GetComponent<UIPanel>();
            p3.depth = root.depth + 2;
        }
        if (LuckyList != null){
            UIPanel p4 = LuckyList.GetComponent<UIPanel>();
            p4.depth = root.depth + 3;
        }
        if (loginList != null){
            UIPanel p4 = loginList.GetComponent<UIPanel>();
            p4.depth = root.depth + 3;
        }
        if (LuckyGetList != null){
            UIPanel p5 = LuckyGetList.GetComponent<UIPanel>();
            p5.depth = root.depth + 3;
        }
        if (rankList != null){
            UIPanel p6 = rankList.GetComponent<UIPanel>();
            p6.depth = root.depth + 2;
        }

        base.open();
    }

    public override void onOpenComplete ()
    {
        base.onOpenComplete ();
    }

    /// <summary>
    /// Pops root before the base close handling runs, then asks the introduction manager to refresh
    /// for the main scene.
    /// </summary>
    public override void onCloseComplete ()
    {
        UIPopManager.getInstence().popWindows(root);
        
        base.onCloseComplete ();
        GameManager.getInstance().introductionManager.UpdateIntro(NMainSceneIniter.MAIN_SCENE);
    }

    /// <summary>
    /// Returns the value of the first node in the first dynamic cache entry, or null when that
    /// entry or its first node is missing.
    /// </summary>
    public GameObject getBagIcon(){
        if(this.cache[0] == null || (this.cache[0].First == null))
            return null;
        return this.cache[0].First.Value;
    }

    public void registerRankClick(OnEvent buttonRankClick){
        this.buttonRankClick = buttonRankClick;
    }

    public void registerChargeClick(OnEvent buttonChargeClick){
        this.buttonChargeClick = buttonChargeClick;
    }

    public void registerGachaClick(OnEvent buttonGachaClick){
        this.buttonGachaClick = buttonGachaClick;
    }

    public void registerGachaGetClick(OnEvent buttonGachaGetClick){
        this.buttonGachaGetClick = buttonGachaGetClick;
    }

    public void registerRuleClick(OnEvent buttonRuleClick){
        this.buttonRuleClick = buttonRuleClick;
    }
    public void registerShowRewardClick(OnEvent buttonShowRewardClick){
        this.buttonShowRewardClick = buttonShowRewardClick;
    }
    public void registerRewardButton(OnEvent buttonRewardClick){
        this.buttonRewardClick = buttonRewardClick;
    }
    public void registerTabButton(OnEvent buttonTabClick){
        this.buttonTabClick = buttonTabClick;
    }
    public void registerDescButton(OnEvent buttonDescClick){
        this.buttonDescClick = buttonDescClick;
    }

    public void registerCloseButton(OnEvent buttonCloseClick){
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registerLoginGetButton(OnEvent buttonLoginGetClick){
        this.buttonLoginGetClick = buttonLoginGetClick;
    }

    /// <summary>
    /// Each handler returns while isOpenedUI() reports false, before any UIButtonTools call or
    /// callback. Otherwise it calls UIButtonTools.onButtonClick and passes the click argument
    /// through unchanged.
    /// </summary>
    void onQueryRankClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonRankClick != null)
        {
            buttonRankClick(arg);
        }
        Debug.Log("onQueryRankClick");
    }

    void onLoginGetClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonLoginGetClick != null)
        {
            buttonLoginGetClick(arg);
        }
        Debug.Log("onLoginGetClick");
    }

    void onGachaGetClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonGachaGetClick != null)
        {
            buttonGachaGetClick(arg);
        }
        Debug.Log("onGachaGetClick");
    }

    void onGachaClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonGachaClick != null)
        {
            buttonGachaClick(arg);
        }
        Debug.Log("onGachaClick");
    }

    void onChargeClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonChargeClick != null)
        {
            buttonChargeClick(arg);
        }
        Debug.Log("onChargeClick");
    }

    void onRuleClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonRuleClick != null)
        {
            buttonRuleClick(arg);
        }
        Debug.Log("onRuleClick");
    }
    void onShowReward(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonShowRewardClick != null)
        {
            buttonShowRewardClick(arg);
        }
        Debug.Log("onShowReward");
    }
    void onRewardClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonRewardClick != null)
        {
            buttonRewardClick(arg);
        }
        Debug.Log("onRewardClick");
    }
    void onTabClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonTabClick != null)
        {
            buttonTabClick(arg);
        }
        Debug.Log("onTabClick");
    }

    /// <summary>
    /// Uses onButtonCancel instead of onButtonClick, and hands the callback null rather than the
    /// click argument.
    /// </summary>
    void onCloseClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    /// <summary>
    /// Passes null to the callback, discarding the click argument.
    /// </summary>
    void onDescClick(object arg)
    {
        if(!isOpenedUI()) return;
        UIButtonTools.onButtonClick();
        if (buttonDescClick != null)
        {
            buttonDescClick(null);
        }
        Debug.Log("onDescClick");
    }

    /// <summary>
    /// Tab roots stay active and are switched by position: the chosen root moves to the local
    /// origin and every other root moves 3000 units up. An index outside 0..Length-1 moves all of
    /// them away.
    /// </summary>
    public void showMenu(int index)
    {
        for (int i = 0; i < rootTab.Length; i++)
        {
            if(i == index){
                rootTab[i].transform.localPosition = Vector3.zero;
            }else{
                rootTab[i].transform.localPosition = new Vector3(0,3000,0);
            }
        }
    }

    /// <summary>
    /// Works as a bounds-checked rootTab[index]. It returns null for a negative index or for one at
    /// or past rootTab.Length, such as index 3 with three roots.
    /// </summary>
    public GameObject getMenuRoot(int index){
        for (int i = 0; i < rootTab.Length; i++)
        {
            if(i == index){
                return rootTab[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Reuses existing rows before creating new ones. With 3 children and count 5, all 3 are
    /// activated and 2 loginItem copies are added. With 5 children and count 3, rows 0 to 2 are
    /// activated and rows 3 and 4 are deactivated. Rows are never destroyed, and a count of 0 or
    /// less hides them all.
    /// </summary>
    public void updateLoginList(int count)
    {
        if (loginGrid.transform.childCount < count)
        {
            for (int i = 0; i < loginGrid.transform.childCount; i++)
            {
                Transform child = loginGrid.transform.GetChild(i);
                child.gameObject.SetActive(true);
            }
            // Taken before any AddChild, so childCount still reflects only the old rows.
            int count1 = count - loginGrid.transform.childCount;
            for (int i = 0; i < count1; i++)
            {
                NGUITools.AddChild(loginGrid.gameObject, loginItem);
            }
        }
        else
        {
            for (int i = 0; i < loginGrid.transform.childCount; i++)
            {
                Transform child = loginGrid.transform.GetChild(i);
                if (i < count)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the charge list from scratch on every call instead of reusing rows.
    /// </summary>
    public void updateChargeList(int count)
    {
        if (chargeGrid.transform.childCount > 0)
        {
            for (int i = 0; i < chargeGrid.transform.childCount; i++)
            {
                Transform child = chargeGrid.transform.GetChild(i);
                // Destroy is deferred to the end of the frame, so indexing children while
                // destroying them still visits each one.
                Destroy(child.gameObject);
            }
            // DetachChildren removes the doomed rows from the transform at once. Without it,
            // childCount would still count them and the branches below would reactivate them
            // instead of adding fresh rows.
            chargeGrid.transform.DetachChildren();
        }
        // After the clear, childCount is 0. Any positive count adds that many new chargeItem
        // copies (count 4 adds 4), while a count of 0 or less leaves the grid empty.
        if (chargeGrid.transform.childCount < count)
        {
            for (int i = 0; i < chargeGrid.transform.childCount; i++)
            {
                Transform child = chargeGrid.transform.GetChild(i);
                child.gameObject.SetActive(true);
            }
            int count1 = count - chargeGrid.transform.childCount;
            for (int i = 0; i < count1; i++)
            {
                NGUITools.AddChild(chargeGrid.gameObject, chargeItem);
            }
        }
        else
        {
            for (int i = 0; i < chargeGrid.transform.childCount; i++)
            {
                Transform child = chargeGrid.transform.GetChild(i);
                if (i < count)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The set methods copy caller-formatted text straight into their labels and do no formatting
    /// of their own.
    /// </summary>
    public void setTitle(string title){
        this.LabelTitle.text = title;
    }
    public void setChargeNum(string num){
        this.LabelChargeNum.text = num;
    }
    public void setActiveTime(string activeTime){
        this.labelActiveTime.text = activeTime;
    }

    public void setLoginGetTxt(string title){
        this.LabelLoginGet.text = title;
    }

    public void setLoginContinuetTxt(string day){
        this.LabelLoginContinue.text = day;
    }

    public void setGachaGetTimeTxt(string time){
        this.LabelGachaTime.text = time;
    }

    /// <summary>
    /// Shows or hides tab button index and writes name into the UILabel on the first object of its
    /// UIRefrence. The default empty name blanks the label, and index must lie within tabButton.
    /// </summary>
    public void openMenu(int index,bool isOpen,string name = ""){
        tabButton[index].SetActive(isOpen);
        UIRefrence refrence = tabButton[index].GetComponent<UIRefrence>();
        refrence.objs[0].GetComponent<UILabel>().text = name;
    }

}
