/*
 * Drives a multi-tab shop pop-up whose header switches between a general, an arena and a tower
 * currency display. Callers register one callback per button, and the private click handlers
 * forward to them, skipping clicks while the UI is not open. Close plays the cancel sound and
 * every other handler plays the click sound. Setters push preformatted strings into labels for
 * refresh timers, VIP progress, currencies and hints. showShop picks the currency header and
 * showTab picks which tab panel sits in place. Opening pushes root onto UIPopManager's stack and
 * lifts the shop panels above it, and close completion pops it.
 */
using System.Collections.Generic;
using UnityEngine;
using ui;
using utils;

public class PopShopMenu : UIComponent
{
    /// <summary>
    /// Handlers are set by the register methods; a null handler leaves the click as sound plus log.
    /// </summary>
    private OnEvent buttonCloseClick;
    private OnEvent buttonTabClick;
    private OnEvent buttonRefreshClick;
    private OnEvent buttonVipClick;
    private OnEvent buttonLeftClick;
    private OnEvent buttonRightClick;
    private OnEvent buttonItemClick;
    private OnEvent buttonChargeClick;

    /// <summary>
    /// Arrays are wired in the inspector; shopPanel may hold null slots, which open skips.
    /// </summary>
    public GameObject[] rootCache;
    public GameObject[] shopItem;
    public GameObject[] rootTab;
    public UIGrid[] shopGrid;
    public UIPanel[] shopPanel;

    public UIPanel root;
    public GameObject rootBlackHint;
    public GameObject rootBlackMenu;
    public GameObject rootFreeHint;
    public GameObject rootFreeMenu;

    public UILabel LabelVIPName;
    public UILabel LabelVIPDesc;
    public UILabel LabelNormalTime;
    public UILabel LabelBlackTime;
    public UILabel LabelFreeTime;
    /// <summary>
    /// The arena and tower labels belong to the headers that showShop switches to for index 3 and
    /// 4.
    /// </summary>
    public UILabel LabelArenaTime;
    public UILabel LabelTowerTime;
    public UILabel LabelBlackOpenTime;
    public UILabel LabelVipLv;
    public UILabel LabelVipMoreNum;
    public UILabel LabelVipMoreLevelNum;
    public UILabel LabelVipSliderNum;

    public UILabel LabelGem;
    public UILabel LabelMoney;
    public UILabel LabelArenaPoint;
    public UILabel LabelTowerPoint;

    public UILabel LabelFreeVipChargeHint;
    public UILabel LabelBlackVipChargeHint;

    public UISlider vipSlider;

    public GameObject HintFreeRfresh;
    public GameObject HintFreeLastTime;
    public GameObject HintBlackRfresh;
    public GameObject HintBlackLastTime;

    public GameObject rootRes;
    public GameObject rootArenaRes;

    public GameObject rootName;
    public GameObject rootArenaName;

    public GameObject rootTowerRes;
    public GameObject rootTowerName;

    public UILabel LabelFreeRfresh;
    public UILabel LabelBlackRfresh;

    public override void open()
    {
        UIPopManager.getInstence().pushWindows(root);
        // Every non-null shop panel is set to root.depth + 20, so a root at 40 puts the lists at
        // 60, and NGUI draws them above the window body.
        for (int i = 0; i < shopPanel.Length; i++)
        {
            if (shopPanel[i] != null)
                shopPanel[i].depth = root.depth + 20;
        }
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }
    public override void onCloseComplete()
    {
        // Pops the same root pushed in open. Tab and header state is not reset here, so the next
        // open shows whatever showTab and showShop last set.
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    public void registerChargeButton(OnEvent buttonChargeClick)
    {
        this.buttonChargeClick = buttonChargeClick;
    }
    public void registerItemButton(OnEvent buttonItemClick)
    {
        this.buttonItemClick = buttonItemClick;
    }

    public void registerCloseButton(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registerTabButton(OnEvent buttonTabClick)
    {
        this.buttonTabClick = buttonTabClick;
    }

    public void registerRefreshButton(OnEvent buttonRefreshClick)
    {
        this.buttonRefreshClick = buttonRefreshClick;
    }

    public void registerVipButton(OnEvent buttonVipClick)
    {
        this.buttonVipClick = buttonVipClick;
    }

    public void registerLeftButton(OnEvent buttonLeftClick)
    {
        this.buttonLeftClick = buttonLeftClick;
    }

    public void registerRightButton(OnEvent buttonRightClick)
    {
        this.buttonRightClick = buttonRightClick;
    }

    /// <summary>
    /// Every click handler follows the same order: check isOpenedUI, play the sound, call the
    /// handler if it is set, then log. The log runs even when no handler is set.
    /// </summary>
    private void onChargeClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonChargeClick != null)
        {
            buttonChargeClick(arg);
        }
        Debug.Log("onChargeClick");
    }

    private void onCloseClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        // Close plays the cancel sound rather than the click sound and passes its argument through
        // to the handler.
        UIButtonTools.onButtonCancel();

        if (buttonCloseClick != null)
        {
            buttonCloseClick(arg);
        }
        Debug.Log("onCloseClick");
    }

    private void onItemClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonItemClick != null)
        {
            buttonItemClick(arg);
        }
        Debug.Log("onItemClick");
    }

    private void onTabClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonTabClick != null)
        {
            buttonTabClick(arg);
        }
        Debug.Log("onTabClick");
    }

    private void onRefreshClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonRefreshClick != null)
        {
            buttonRefreshClick(arg);
        }
        Debug.Log("onRefreshClick");
    }

    private void onVipClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonVipClick != null)
        {
            buttonVipClick(arg);
        }

        Debug.Log("onVipClick");
    }

    private void onLeftClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonLeftClick != null)
        {
            buttonLeftClick(arg);
        }

        Debug.Log("onLeftClick");
    }

    private void onRightClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonRightClick != null)
        {
            buttonRightClick(arg);
        }
        Debug.Log("onRightClick");
    }

    public void setBlackOpenTime(string time)
    {
        LabelBlackOpenTime.text = time;
    }
    public void setVipName(string name)
    {
        LabelVIPName.text = name;
    }

    public void setVipDesc(string desc)
    {
        LabelVIPDesc.text = desc;
    }

    /// <summary>
    /// Time setters take already formatted text. No parsing or countdown happens in this class, so
    /// callers must resend the string to change it.
    /// </summary>
    public void setNormalTime(string time)
    {
        LabelNormalTime.text = time;
    }

    public void setBlackTime(string time)
    {
        LabelBlackTime.text = time;
    }

    public void setFreeTime(string time)
    {
        LabelFreeTime.text = time;
    }

    public void setArenaTime(string time)
    {
        LabelArenaTime.text = time;
    }

    public void setTowerTime(string time)
    {
        LabelTowerTime.text = time;
    }

    public void setVipLv(string lv)
    {
        LabelVipLv.text = lv;
    }

    public void setVipMoreNum(string num)
    {
        LabelVipMoreNum.text = num;
    }

    public void setVipMoreLevelNum(string num)
    {
        LabelVipMoreLevelNum.text = num;
    }

    public void setVipSliderNum(string num)
    {
        LabelVipSliderNum.text = num;
    }

    /// <summary>
    /// This float overload drives the slider, whose NGUI value runs from 0 to 1, so 0.25 fills a
    /// quarter. The string overload above sets the caption.
    /// </summary>
    public void setVipSliderNum(float val)
    {
        vipSlider.value = val;
    }

    public void setGemNum(string num)
    {
        LabelGem.text = num;
    }

    public void setMoneyNum(string num)
    {
        LabelMoney.text = num;
    }

    public void setArenaPointNum(string num)
    {
        LabelArenaPoint.text = num;
    }

    public void setTowerPointNum(string num)
    {
        LabelTowerPoint.text = num;
    }

    /// <summary>
    /// The hint and refresh setters write their text verbatim into the free and black shop labels.
    /// </summary>
    public void setFreeVipChargeHint(string hint)
    {
        LabelFreeVipChargeHint.text = hint;
    }

    public void setBlackVipChargeHint(string hint)
    {
        LabelBlackVipChargeHint.text = hint;
    }

    public void setFreeRefreshHint(string hint)
    {
        LabelFreeRfresh.text = hint;
    }

    public void setBlackRefreshHint(string hint)
    {
        LabelBlackRfresh.text = hint;
    }

    /// <summary>
    /// There are three header layouts. Index 3 shows the arena resource and name roots, 4 shows the
    /// tower ones, and any other index, including 0 or negative values, shows the general ones. All
    /// six roots are set in every branch, so no earlier layout carries over.
    /// </summary>
    public void showShop(int index)
    {
        if (index == 3)//竞技场商店
        {
            rootRes.ShowGameObject(false, 0);
            rootArenaRes.ShowGameObject(true, 0);

            rootName.ShowGameObject(false, 0);
            rootArenaName.ShowGameObject(true, 0);

            rootTowerRes.ShowGameObject(false, 0);
            rootTowerName.ShowGameObject(false, 0);
        }
        else if (index == 4)
        {
            rootRes.ShowGameObject(false, 0);
            rootArenaRes.ShowGameObject(false, 0);

            rootName.ShowGameObject(false, 0);
            rootArenaName.ShowGameObject(false, 0);

            rootTowerRes.ShowGameObject(true, 0);
            rootTowerName.ShowGameObject(true, 0);
        }
        else
        {
            rootRes.ShowGameObject(true, 0);
            rootArenaRes.ShowGameObject(false, 0);

            rootName.ShowGameObject(true, 0);
            rootArenaName.ShowGameObject(false, 0);

            rootTowerRes.ShowGameObject(false, 0);
            rootTowerName.ShowGameObject(false, 0);
        }
    }

    public void showTab(int index)
    {
        // Tabs are never deactivated. The chosen tab is placed at local zero and the rest are
        // moved to local y 3000. An index outside the array, such as -1, moves every tab to y
        // 3000.
        for (int i = 0; i < rootTab.Length; i++)
        {
            if (i == index)
            {
                rootTab[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                rootTab[i].transform.localPosition = new Vector3(0, 3000, 0);
            }
        }
    }

    public void updateShopList(int index, List<GameObject> children)
    {
    }
}
