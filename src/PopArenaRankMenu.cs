/*
 * Runs the arena ranking popup, which joins the popup stack after base.open and leaves it when
 * closing completes. Controllers fill the player's own row through the setSelf setters and pick a
 * tab with showTab. Tab, item and close clicks reach registered callbacks. Each handler ignores
 * clicks while isOpenedUI() is false, then forwards its argument, or null for close, to the
 * callback if one is set.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;

public class PopArenaRankMenu : UIComponent
{
    protected const int ITEM_LV = 0;
    protected const int ITEM_NAME = 1;
    protected const int ITEM_RANK = 2;
    protected const int ITEM_BG = 3;

    protected OnEvent buttonRankItemClick;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonTabClick;

    public UIPanel root;
    public UIGrid listRoot;
    public GameObject listItem;
    public UILabel labelSelfRank;
    public UILabel labelSelfName;
    public UILabel labelSelfLevel;
    public UILabel labelSelfLabelName;
    public UILabel labelSelfPowerLabelName;
    public UILabel labelSelfLimitGachaLabelName;
    public GameObject[] buttonTab;

    public override void open()
    {
        base.open();
        UIPopManager.getInstence().pushWindows(root);
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();

    }


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }


    public void registRankItemClick(OnEvent buttonRankItemClick)
    {
        this.buttonRankItemClick = buttonRankItemClick;
    }

    public void registTabClick(OnEvent buttonTabClick)
    {
        this.buttonTabClick = buttonTabClick;
    }

    /// <summary>
    /// Index 0 is the sprite for visible tabs that are not selected; index 1 is for the selected
    /// tab.
    /// </summary>
    private string[] tabName = new string[2] { "label_on", "label_down" };
    /// <summary>
    /// Tab indices 3, 4 and 5 stand alone: when one of them is chosen, it is the only tab shown.
    /// </summary>
    private List<int> singleTab = new List<int>{3,4,5};

    private void onTabClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonTabClick != null) { buttonTabClick(arg); }
        Debug.Log("onTabClick");

    }

    private void onRankItemClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonRankItemClick != null) { buttonRankItemClick(arg); }
        Debug.Log("onRankItemClick");

    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        // Close plays the cancel feedback instead of the click feedback that the tab and item
        // handlers use.
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null) { buttonCloseClick(null); }
        Debug.Log("onCloseClick");

    }

    public void setSelfRank(string rank) {
        labelSelfRank.text = rank;
    }

    public void setSelfName(string name) {
        labelSelfName.text = name;
    }
    public void setSelfLevel(string level)
    {
        labelSelfLevel.text = level;
    }
    public void setSelfLabel(string label) {
        labelSelfLabelName.text = label;
    }
    public void setSelfPowerLabel(string label)
    {
        labelSelfPowerLabelName.text = label;
    }

    public void setSelfLimitGachaLabel(string label)
    {
        labelSelfLimitGachaLabelName.text = label;
    }


    /// <summary>
    /// Shows or hides every entry of buttonTab and marks the selected one. For index 1, tabs 3 to 5
    /// are hidden because they are in singleTab. Tabs 0, 1 and 2 stay visible, with tab 1 using
    /// tabName[1] and the others tabName[0]. For index 4, every other tab is hidden and only tab 4
    /// shows, selected. An index outside the array hides the singleTab entries and shows the rest
    /// unselected.
    /// </summary>
    public void showTab(int index)
    {
        for (int i = 0; i < buttonTab.Length; i++)
        {
            if (singleTab.Contains(index)&&i != index || singleTab.Contains(i) && i != index)
            {
                buttonTab[i].SetActive(false);
            }
            else
            {
                buttonTab[i].SetActive(true);
                if (i == index)
                {
                    buttonTab[i].GetComponent<UISprite>().spriteName = this.tabName[1];
                }
                else {
                    buttonTab[i].GetComponent<UISprite>().spriteName = this.tabName[0];
                }
            }
        }
    }

    public void updateList(Dictionary<string, string> listData)
    {
   
    }





}
