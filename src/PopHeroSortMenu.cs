/*
 * Sort and filter pop-up. Sort button clicks forward their argument to the sort handler, and close
 * forwards null; both work only while the UI is opened. UpdateMenuFilter greys out and disables
 * sort buttons by index, and switchMenu shows one sub-menu by moving the rest off screen. When
 * closing completes, all sub-menus are hidden with switchMenu(-1).
 */
using UnityEngine;
using ui;
using System.Collections.Generic;
using utils;

public class PopHeroSortMenu : UIComponent
{
    protected OnEvent buttonSortClick;
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public GameObject[] sortBtn;
    public GameObject[] rootMenu;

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
        switchMenu(-1);
        base.onCloseComplete();
    }

    public void registerSortClick(OnEvent buttonSortClick)
    {
        this.buttonSortClick = buttonSortClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onSortClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonSortClick != null)
        {
            buttonSortClick(arg);
        }
        Debug.Log("onSortClick");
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
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    /// <summary>
    /// Buttons whose index is in filters turn grey and lose their collider, and all others turn
    /// white and become clickable. For example, filters [0, 2] with four buttons disables 0 and 2
    /// and enables 1 and 3. Entries outside the array's range change nothing.
    /// </summary>
    public void UpdateMenuFilter(List<int> filters)
    {
        for (var i = 0; i < sortBtn.Length; i++)
        {
            if (filters.Contains(i))
            {
                NGUItools.SpriteChangeToColor(sortBtn[i], Color.grey);
                sortBtn[i].collider.enabled = false;
            }
            else
            {
                NGUItools.SpriteChangeToColor(sortBtn[i], Color.white);
                sortBtn[i].collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// The chosen menu goes to the origin and every other one moves 3000 units up. Any index that
    /// matches no menu, such as -1, hides them all.
    /// </summary>
    public void switchMenu(int index)
    {
        for (var i = 0; i < rootMenu.Length; i++)
        {
            if (i == index)
            {
                rootMenu[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                rootMenu[i].transform.localPosition = new Vector3(0, 3000, 0);
            }
        }
    }
}
