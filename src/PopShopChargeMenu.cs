/*
 * Builds a tabbed pop-up of VIP progress, currency labels and a featured icon slot, on top of
 * UIWithDynamicComponent's cache. Callers register one callback per button. Each private click
 * handler ignores clicks while the UI is not open, plays the click or cancel sound through
 * UIButtonTools, and forwards its argument. Setters write text or slider values straight into the
 * linked widgets, and the show methods swap which buttons and tabs are visible. Opening pushes
 * root onto UIPopManager's stack and lifts the shop panels above it; close completion pops root
 * and hides every tab through showTab(-1).
 */
using System.Collections.Generic;
using UnityEngine;
using ui;
using utils;

public class PopShopChargeMenu : UIWithDynamicComponent
{
    /// <summary>
    /// Callbacks are set by the register methods and are null until then; with a null callback, the
    /// matching click only plays the sound and logs.
    /// </summary>
    private OnEvent buttonCloseClick;
    private OnEvent buttonTabClick;
    private OnEvent buttonGotoChargeClick;
    private OnEvent buttonVipClick;
    private OnEvent buttonLeftClick;
    private OnEvent buttonRightClick;
    private OnEvent buttonItemClick;
    private OnEvent buttonGetReward;

    public GameObject rootCache;
    public GameObject shopItem;
    public GameObject chargeFirstIcon;

    public GameObject[] rootTab;
    public GameObject[] tabButton;
    public UIGrid[] shopGrid;
    public UIPanel[] shopPanel;

    public UIPanel root;
    public UILabel LabelVIPName;
    public UILabel LabelVIPDesc;
    public UILabel LabelVipLv;
    public UILabel LabelVipMoreNum;
    public UILabel LabelVipMoreLevelNum;
    public UILabel LabelVipSliderNum;

    public UILabel LabelGem;
    public UILabel LabelMoney;

    public UISlider vipSlider;

    public GameObject btnGotoCharge;
    public GameObject btnGetReward;
    public GameObject btnVipGotoCharge;
    public GameObject btnVipGotoVip;

    public GameObject rootVipDesc;
    public GameObject rootRes;

    private string[] tabName = { "label_on", "label_down" };

    public override void open()
    {
        UIPopManager.getInstence().pushWindows(root);
        // Each non-null shop panel gets root.depth + 20, so a root depth of 10 gives 30, and NGUI
        // draws the lists above the window's own widgets. Null slots in the array are skipped.
        for (int i = 0; i < shopPanel.Length; i++)
        {
            if (shopPanel[i] != null)
                shopPanel[i].depth = root.depth + 20;
        }
        // Sets root to local z -3000 on every open, replacing whatever local position root had.
        root.transform.localPosition = new Vector3(0, 0, -3000);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }
    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);

        // An index of -1 matches no tab, so showTab hides every tab root. Because -1 is <= 0, it
        // also hides rootRes.
        showTab(-1);

        base.onCloseComplete();
    }

    /// <summary>
    /// Returns the head of slot 0 of the inherited cache; getChargeIcon reads slot 1 the same way.
    /// Both need the base class to have filled those slots before use.
    /// </summary>
    public GameObject getShopIcon()
    {
        return cache[0].First.Value;
    }

    public GameObject getChargeIcon()
    {
        return cache[1].First.Value;
    }

    public void registerGetRewardButton(OnEvent buttonGetReward)
    {
        this.buttonGetReward = buttonGetReward;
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

    public void registerGotoChargeButton(OnEvent buttonGotoChargeClick)
    {
        this.buttonGotoChargeClick = buttonGotoChargeClick;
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

    private void onCloseClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonCancel();

        if (buttonCloseClick != null)
        {
            buttonCloseClick(arg);
        }
        Debug.Log("onCloseClick");
    }

    private void onGetRewardClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonGetReward != null)
        {
            buttonGetReward(arg);
        }
        Debug.Log("onGetRewardClick");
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
    
    private void onGoToChargeClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }

        UIButtonTools.onButtonClick();

        if (buttonGotoChargeClick != null)
        {
            buttonGotoChargeClick(arg);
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

    public void setVipName(string name)
    {
        LabelVIPName.text = name;
    }

    public void setVipDesc(string desc)
    {
        LabelVIPDesc.text = desc;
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

    public void setGemNum(string num)
    {
        LabelGem.text = num;
    }

    public void setMoneyNum(string num)
    {
        LabelMoney.text = num;
    }

    public void setVipSliderNum(string num)
    {
        LabelVipSliderNum.text = num;
    }

    /// <summary>
    /// This float overload moves the slider, while the string overload sets its caption. NGUI
    /// slider values run from 0 to 1, so 0.5 fills half.
    /// </summary>
    public void setVipSliderNum(float val)
    {
        vipSlider.value = val;
    }

    public void showTab(int index)
    {
        for (int i = 0; i < rootTab.Length; i++)
        {
            if (i == index)
            {
                // Each tab's visibility follows i == index. The object is then deactivated and
                // reactivated, which makes Unity run OnDisable and OnEnable on its components
                // again.
                rootTab[i].ShowGameObject(true, 0);
                rootTab[i].SetActive(false);
                rootTab[i].SetActive(true);
            }
            else
            {
                rootTab[i].ShowGameObject(false, 0);
                rootTab[i].SetActive(false);
                rootTab[i].SetActive(true);
            }
            // The rootRes choice depends only on index but sits inside the loop, so it runs once
            // per tab. With index 0 or below, rootRes is hidden; with an empty rootTab array,
            // rootRes is left as it was.
            if (index <= 0)
            {
                rootRes.ShowGameObject(false, 0);
                rootRes.SetActive(false);
                rootRes.SetActive(true);
            }
            else
            {
                rootRes.ShowGameObject(true, 0);
                rootRes.SetActive(false);
                rootRes.SetActive(true);
            }
        }
    }

    public void updateShopList(int index, List<GameObject> children)
    {
    }

    public void setFirstIcon(GameObject icon)
    {
        // Only child 0 is destroyed, but DetachChildren unparents every child, so any extra
        // children stay alive outside the slot.
        if (chargeFirstIcon.transform.childCount > 0)
        {
            GameObject.Destroy(chargeFirstIcon.transform.GetChild(0).gameObject);
        }
        chargeFirstIcon.transform.DetachChildren();
        // icon is dereferenced without a null check, so callers must pass a live object. It is
        // centered at unit scale under the slot.
        icon.transform.parent = chargeFirstIcon.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1, 1, 1);
        // Lets NGUI widgets under icon find their new parent panel after the reparent, so they
        // draw in this window's panel.
        NGUITools.MarkParentAsChanged(icon);
    }

    public void showGetReward(bool isShow)
    {
        // Exactly one of the two buttons is shown. The one turned on is cycled off and on to
        // re-run its OnEnable, while the one turned off is only hidden.
        if (isShow)
        {
            btnGotoCharge.ShowGameObject(false, 0);
            btnGetReward.ShowGameObject(true, 0);

            btnGetReward.SetActive(false);
            btnGetReward.SetActive(true);
        }
        else
        {
            btnGotoCharge.ShowGameObject(true, 0);
            btnGotoCharge.SetActive(false);
            btnGotoCharge.SetActive(true);

            btnGetReward.ShowGameObject(false, 0);
        }
    }

    public void showVipBtn(bool isShow)
    {
        // Swaps between btnVipGotoVip (when isShow is true) and btnVipGotoCharge, one visible at a
        // time, without the activation cycle that showGetReward uses.
        if (isShow)
        {
            btnVipGotoCharge.ShowGameObject(false, 0);
            btnVipGotoVip.ShowGameObject(true, 0);
        }
        else
        {
            btnVipGotoCharge.ShowGameObject(true, 0);
            btnVipGotoVip.ShowGameObject(false, 0);
        }
    }
    public void showVipDesc(bool isShow)
    {
        if (isShow)
        {
            rootVipDesc.ShowGameObject(true, 0);
        }
        else
        {
            rootVipDesc.ShowGameObject(false, 0);
        }
    }
}
