/*
 * A pop-up for choosing an equipment class. It pushes its root onto the pop-up window stack on
 * open, pops it when closing completes, and routes its two buttons to callbacks set by the owner.
 * Both handlers do nothing unless the window is open; the class button passes its argument on,
 * while close uses the cancel helper and sends null.
 */
using UnityEngine;
using DrasaNia.Framework;

public class PopEquipClassMenu : UIComponent
{
    protected OnEvent buttonClassClick; // 按钮点击
    protected OnEvent buttonCloseClick;

    // 组件
    public UIPanel root;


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


    /// <summary>
    /// 按钮点击注册
    /// </summary>
    public void registerClassClick(OnEvent buttonClassClick)
    {
        this.buttonClassClick = buttonClassClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    /// <summary>
    /// 响应按钮点击
    /// </summary>
    protected void onClassClick(object arg)
    {
        // 如果该窗口没有被正确激活
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonClick();
        if (buttonClassClick != null)
        {
            buttonClassClick(arg);
        }
        Debug.Log("onClassClick");
    }

    /// <summary>
    /// 响应按钮点击
    /// </summary>
    protected void onCloseClick(object arg)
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
}
