/*
 * Confirmation pop-up for selling heroes that shows how many are sold and how much is gained.
 * Confirm and close clicks go to registered handlers only while the UI is opened. root is pushed
 * in open and popped when closing completes.
 */
using UnityEngine;
using ui;

public class PopHeroSellMenu : UIComponent
{
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UIGrid listRoot;
    public GameObject listItem;
    public UILabel labelSellNum;
    public UILabel labelSellRes;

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
    /// Both counts are shown as plain integer text.
    /// </summary>
    public void setSellNum(int sellNum)
    {
        labelSellNum.text = sellNum + "";
    }

    public void setResNum(int resNum)
    {
        labelSellRes.text = resNum + "";
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registConfirmClick(OnEvent buttonConfirmClick)
    {
        this.buttonConfirmClick = buttonConfirmClick;
    }

    /// <summary>
    /// The confirm click passes its argument through unchanged to the handler; the close click
    /// passes null.
    /// </summary>
    private void onConfirmClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonConfirmClick != null)
        {
            buttonConfirmClick(arg);
        }
        Debug.Log("onConfirmClick");
    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        // Close plays the cancel sound, while confirm plays the normal click sound.
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }
}
