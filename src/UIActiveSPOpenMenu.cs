/*
 * Runs an activity window built from NGUI panels. Opening registers the root panel with
 * UIPopManager and layers six list panels above it, one tab root is shown by position, and the
 * login and charge lists are resized to a requested count. Clicks reach private handlers that do
 * nothing unless isOpenedUI() is true, then forward to the one callback stored by the matching
 * register method. Title, time and login texts arrive pre-formatted from the caller. Closing pops
 * the root panel and refreshes the main-scene introduction.
 */
using UnityEngine;
using model;
using ui;

public class UIActiveSPOpenMenu : UIWithDynamicComponent {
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
    /// Light red tint with alpha 1, from the three-argument Color constructor.
    /// </summary>
    private static readonly Color RED_SIGN = new Color(253f/255f,181f/255f,181f/255f);
    /// <summary>
    /// Each field keeps a single callback; registering again replaces it, and a null field leaves
    /// only the log line on click.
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
    /// None of the six list objects is null-checked, so each must be assigned and carry a UIPanel.
    /// Tab and reward lists sit at root+1, charge at root+2, and lucky, login and lucky-get at
    /// root+3. These use the depth root has after pushWindows, so a root at depth 5 gives 6, 7 and
    /// 8.
    /// </summary>
    public override void open ()
    {   
        UIPopManager.getInstence().pushWindows(root);
        UIPanel p1 = tabList.GetComponent<UIPanel>();
        p1.depth = root.depth + 1;
        UIPanel p2 = rewardList.GetComponent<UIPanel>();
        p2.depth = root.depth + 1;
        UIPanel p3 = chargeList.GetComponent<UIPanel>();
        p3.depth = root.depth + 2;
        UIPanel p4 = LuckyList.GetComponent<UIPanel>();
        p4.depth = root.depth + 3;
        UIPanel p5 = loginList.GetComponent<UIPanel>();
        p5.depth = root.depth + 3;
        UIPanel p6 = LuckyGetList.GetComponent<UIPanel>();
        p6.depth = root.depth + 3;

        base.open();
    }

    public override void onOpenComplete ()
    {
        base.onOpenComplete ();
    }

    /// <summary>
    /// Pops root from UIPopManager first, runs the base close handling, then refreshes the
    /// introduction for the main scene.
    /// </summary>
    public override void onCloseComplete ()
    {
        UIPopManager.getInstence().popWindows(root);
        
        base.onCloseComplete ();
        GameManager.getInstance().introductionManager.UpdateIntro(NMainSceneIniter.MAIN_SCENE);
    }

    /// <summary>
    /// Yields the first node's value from the first dynamic cache entry, or null if the entry or
    /// its first node is absent.
    /// </summary>
    public GameObject getBagIcon(){
        if(this.cache[0] == null || (this.cache[0].First == null))
            return null;
        return this.cache[0].First.Value;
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
    /// Handlers ignore the click while isOpenedUI() is false. Otherwise they call
    /// UIButtonTools.onButtonClick and forward the click argument to the stored callback.
    /// </summary>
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
    /// Cancel feedback instead of click feedback, and the callback always receives null.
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
    /// The callback receives null, not the click argument.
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
    /// Switches tabs by position only: the chosen root goes to the local origin and the rest to y =
    /// 3000, all staying active. An out-of-range index sends every root away.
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
    /// Existing rows are reused and never destroyed. For example, 2 rows and count 6 activates both
    /// and adds 4 loginItem copies, while 6 rows and count 2 keeps rows 0 and 1 active and
    /// deactivates rows 2 to 5.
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
            // Read before anything is added, so the difference counts only missing rows.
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
    /// Clears and rebuilds every charge row on each call.
    /// </summary>
    public void updateChargeList(int count)
    {
        if (chargeGrid.transform.childCount > 0)
        {
            for (int i = 0; i < chargeGrid.transform.childCount; i++)
            {
                Transform child = chargeGrid.transform.GetChild(i);
                // Destroy takes effect at frame end, so the index loop over children still reaches
                // all of them.
                Destroy(child.gameObject);
            }
            // Detaching empties the transform immediately. Otherwise the pending rows would still
            // count in childCount and be switched back on below.
            chargeGrid.transform.DetachChildren();
        }
        // childCount is now 0, so count 3 adds exactly 3 chargeItem copies, and a count of 0 or
        // less adds nothing.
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
    /// The setters write the given strings directly into their labels.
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
    /// Only relabels tab button index through the UILabel on the first object of its UIRefrence;
    /// its active state is left as it is. The index must lie within tabButton.
    /// </summary>
    public void openMenu(int index,bool isOpen,string name){
        UIRefrence refrence = tabButton[index].GetComponent<UIRefrence>();
        refrence.objs[0].GetComponent<UILabel>().text = name;
    }

}
