/*
 * Binds an arena screen's inspector-assigned labels, buttons and grids to text setters and click
 * callbacks. A controller stores one OnEvent per button through the regist methods. Each private
 * on...Click handler plays a UI sound through UIButtonTools and then calls the stored callback if
 * one is set, so a click before registration only plays the sound. The set...Txt methods write
 * straight to labels. showCD swaps the refresh and cooldown buttons by moving them along z, and
 * updateFormation replaces the formation grid's children.
 */
using UnityEngine;

public class UIArenaMenu : UIComponent
{

    private int index ;
 
    /// <summary>
    /// Each slot holds a single callback. Calling a regist method again replaces the previous one,
    /// and passing null leaves that button with only its sound.
    /// </summary>
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonRivalClick;
    protected OnEvent buttonRefreshClick;
    protected OnEvent buttonCDClick;
    protected OnEvent buttonRewardClick;
    protected OnEvent buttonRecordClick;
    protected OnEvent buttonRankClick;
    protected OnEvent buttonRuleClick;
    protected OnEvent buttonFormationClick;
    protected OnEvent buttonShopClick;
    public UILabel LabelRefreshNum;
    public UILabel LabelRank;
    public UILabel LabelPower;
    public UILabel LabelCDCost;
    public UILabel LabelCDTime;
    public UILabel LabelGemNum;
    public GameObject FlagItem;
    public GameObject buttonRefresh;
    public GameObject buttonCD;

    public GameObject LableCD;
    public GameObject hintLose;
    public GameObject hintWin;
    public UIGrid GridFlag;
    public UIGrid GridWinFlag;
    public UIGrid GridRival;
    public UIGrid GridFormation;
    public UISprite ImgRewardBox;
    public UIPanel root;

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }
    public void registShopClick(OnEvent buttonShopClick)
    {
        this.buttonShopClick = buttonShopClick;
    }

    public void registCDClick(OnEvent buttonCDClick)
    {
        this.buttonCDClick = buttonCDClick;
    }

    public void registRankClick(OnEvent buttonRankClick)
    {
        this.buttonRankClick = buttonRankClick;
    }
    public void registRuleClick(OnEvent buttonRuleClick)
    {
        this.buttonRuleClick = buttonRuleClick;
    }

    public void registRivalClick(OnEvent buttonRivalClick)
    {
        this.buttonRivalClick = buttonRivalClick;
    }
    public void registRefreshClick(OnEvent buttonRefreshClick)
    {
        this.buttonRefreshClick = buttonRefreshClick;
    }
    public void registRewardClick(OnEvent buttonRewardClick)
    {
        this.buttonRewardClick = buttonRewardClick;
    }
    public void registRecordClick(OnEvent buttonRecordClick)
    {
        this.buttonRecordClick = buttonRecordClick;
    }

    public void registFormationClick(OnEvent buttonFormationClick)
    {
        this.buttonFormationClick = buttonFormationClick;
    }

    /// <summary>
    /// Close uses the cancel sound instead of the click sound and always passes null, ignoring arg.
    /// </summary>
    private void onCloseClick(object arg)
    {
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick"); 
    }
    
    private void onShopClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonShopClick != null)
        {
            buttonShopClick(null);
        }
        Debug.Log("onShopClick");
    }

    private void onCDClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonCDClick != null)
        {
            buttonCDClick(null);
        }
        Debug.Log("onCDClick");
    }

    private void onFormationClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonFormationClick != null)
        {
            buttonFormationClick(null);
        }
        Debug.Log("onFormationClick");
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

    private void onRuleClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonRuleClick != null)
        {
            buttonRuleClick(null);
        }
        Debug.Log("onRuleClick");
    }

    private void onRecordClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonRecordClick != null)
        {
            buttonRecordClick(null);
        }
        Debug.Log("onRecordClick");
    }

    private void onRefreshClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonRefreshClick != null)
        {
            buttonRefreshClick(null);
        }
        Debug.Log("onRefreshClick");
    }

    /// <summary>
    /// arg must be a string or null, because any other type makes the cast throw before the
    /// callback runs. The callback receives arg unchanged, and onRivalClick below follows the same
    /// rule.
    /// </summary>
    private void onRewardClick(object arg)
    {
        UIButtonTools.onButtonClick();
        string tmp = (string)arg;
        if (buttonRewardClick != null)
        {
            buttonRewardClick(arg);
        }
        Debug.Log("onRewardClick");
    }

    private void onRivalClick(object arg)
    {
        UIButtonTools.onButtonClick();
        string tmp = (string)arg;
        if (buttonRivalClick != null)
        {
            buttonRivalClick(arg);
        }
        Debug.Log("onRevialClick");
    }

    public void setRankTxt(string rank)
    {
        LabelRank.text = rank;
    }

    public void setPowerTxt(int power)
    {
        // An int concatenated with an empty string gives its decimal text, e.g. 1520 becomes
        // "1520".
        LabelPower.text = power + "";
    }

    public void setRefreshTxt(int num)
    {
        LabelRefreshNum.text = num + "";
    }
    public void setCDCostTxt(string cost)
    {
        // Concatenating with an empty string turns a null cost into an empty label instead of
        // assigning null; the next two setters do the same.
        LabelCDCost.text = cost + "";
    }

    public void setCDTimeTxt(string time)
    {
        LabelCDTime.text = time + "";
    }
    public void setGemNum(string num)
    {
        LabelGemNum.text = num + "";
    }

    /// <summary>
    /// One of the refresh and cooldown buttons is placed at local z 0 and the other is pushed to z
    /// 10000, keeping x and y; the objects stay active. isEnable only affects the button brought to
    /// z 0, switching its collider and greying its sprites or restoring them to white. The parked
    /// button keeps whatever collider and colour state it had.
    /// </summary>
    public void showCD(bool isShow, bool isEnable = true)
    {
        if (isShow)
        {
            buttonRefresh.transform.localPosition = new Vector3(buttonRefresh.transform.localPosition.x, buttonRefresh.transform.localPosition.y, 10000);
            buttonCD.transform.localPosition = new Vector3(buttonCD.transform.localPosition.x, buttonCD.transform.localPosition.y, 0);
            buttonCD.collider.enabled = isEnable;      
            if (!isEnable)
            {
                utils.NGUItools.SpriteChangeToGrey(buttonCD);
            }
            else
            {
                utils.NGUItools.SpriteChangeToColor(buttonCD, Color.white);
            }
            // The cooldown label follows the cooldown button, at z 0 when shown and at 10000 in
            // the other branch.
            LableCD.transform.localPosition = new Vector3(LableCD.transform.localPosition.x, LableCD.transform.localPosition.y, 0);
            
        }
        else
        {
            buttonRefresh.transform.localPosition = new Vector3(buttonRefresh.transform.localPosition.x, buttonRefresh.transform.localPosition.y, 0);
            buttonRefresh.collider.enabled = isEnable;
            if (!isEnable)
            {
                utils.NGUItools.SpriteChangeToGrey(buttonRefresh);
            }
            else
            {
                utils.NGUItools.SpriteChangeToColor(buttonRefresh, Color.white);
            }
            buttonCD.transform.localPosition = new Vector3(buttonCD.transform.localPosition.x, buttonCD.transform.localPosition.y, 10000);
            LableCD.transform.localPosition = new Vector3(LableCD.transform.localPosition.x, LableCD.transform.localPosition.y, 10000);
        }
        
    }

    public void updateFormation(System.Collections.Generic.List<GameObject> children)
    {
             // Old entries are destroyed first. Destroy is deferred to the end of the frame, so
             // childCount stays steady during the loop. DetachChildren then removes them from the
             // grid at once, so the reposition below sees only the new children.
             if (GridFormation.transform.childCount > 0)
        {
            for (int count = 0; count < GridFormation.transform.childCount; ++count)
            {
                Transform ts = GridFormation.transform.GetChild(count);
                Destroy(ts.gameObject);
            }
            GridFormation.transform.DetachChildren();
        }
      
        foreach (GameObject go in children)
        {
            // Each new child is reparented into the grid, reset to unit scale and parked at local
            // y 3000 until the grid moves it into place.
            go.transform.parent = GridFormation.transform;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 3000, 0);
        }
        // Asks the NGUI grid to lay out its children on its next update rather than immediately.
        GridFormation.repositionNow = true;
    }
    
}
