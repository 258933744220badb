/*
 * A pop-up for repeated battle runs that registers its root with the pop-up window stack while
 * open, shows counts, energy and coupons from strings its owner formats, and lays out formation
 * objects in a grid. The owner sets one callback per button. The private click handlers act only
 * while the window is open: each calls the shared button helper and then the callback, if one is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using DrasaNia.Framework;

public class PopBattleRushMenu : UIComponent
{
    protected OnEvent buttonRushClick; // 按钮点击
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonFormationClick;

    // 组件
    public UIPanel root;

    public UILabel LabelRushTimes;
    public UILabel LabelRushEnergy;
    public UILabel LabelTotalEnergy;
    public UILabel LabelTotalCoupon;
    public UILabel LabelRushTenTimes;

    public UIGrid FormationGrid;

    /// <summary>
    /// Pushes root before the base open so the pop-up stack knows about this window;
    /// onCloseComplete pops it again once closing has finished.
    /// </summary>
    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }


    public void registerRushClick(OnEvent buttonRushClick)
    {
        this.buttonRushClick = buttonRushClick;
    }

    public void registerFormationClick(OnEvent buttonFormationClick)
    {
        this.buttonFormationClick = buttonFormationClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    /// <summary>
    /// Forwards null rather than arg to the formation callback, while onRushClick passes its
    /// argument through unchanged.
    /// </summary>
    void onFormationClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonFormationClick != null)
        {
            buttonFormationClick(null);
        }
        Debug.Log("onFormationClick");
    }

    void onRushClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonRushClick != null)
        {
            buttonRushClick(arg);
        }
        Debug.Log("onRushClick");
    }


    void onCloseClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }


    public void setRushCoupon(string num)
    {
        LabelTotalCoupon.text = num;
    }

    public void setRushTimes(string times)
    {
        LabelRushTimes.text = times;
    }

    public void setRushTenTimes(string times)
    {
        LabelRushTenTimes.text = times;

    }
    public void setRushEnergy(string power)
    {
        LabelRushEnergy.text = power;
    }

    public void setTotalEnergy(string power)
    {
        LabelTotalEnergy.text = power;
    }

    /// <summary>
    /// Replaces the grid's contents with the given objects; an empty list just empties the grid.
    /// </summary>
    public void updateFormation(List<GameObject> children)
    {
        // Destroy only takes effect at the end of the frame, so childCount stays fixed while this
        // loop runs. DetachChildren is what removes the old nodes from the grid at once, which
        // keeps them out of the new layout.
        if (FormationGrid.transform.childCount > 0)
        {
            for (int i = 0; i < FormationGrid.transform.childCount; i++)
            {
                Transform node = FormationGrid.transform.GetChild(i);
                GameObject.Destroy(node.gameObject);
            }
            FormationGrid.transform.DetachChildren();
        }

        foreach (GameObject child in children)
        {
            child.transform.parent = FormationGrid.transform;
            child.transform.localScale = new Vector3(1, 1, 1);
            // New children start at local y 3000 and get their real places when the grid
            // repositions after repositionNow is set.
            child.transform.localPosition = new Vector3(0, 3000f, 0);
        }

        FormationGrid.repositionNow = true;
    }
}
