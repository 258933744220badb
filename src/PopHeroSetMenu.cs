/*
 * Pop-up showing a hero's name, level and power, with set, change, cancel and close buttons. Each
 * button calls its registered handler with null. root is pushed onto the pop manager in
 * onOpenComplete rather than open, and none of the click methods check isOpenedUI.
 */
using UnityEngine;
using ui;

public class PopHeroSetMenu : UIComponent
{
    protected OnEvent buttonSetClick;
    protected OnEvent buttonCancelClick;
    protected OnEvent buttonChangeClick;
    protected OnEvent buttonCloseClick;
    public UILabel heroName;
    public UILabel heroLv;
    public UILabel powerName;

    public UIPanel root;
    private int index;

    /// <summary>
    /// The window is registered with the pop manager only once opening has completed;
    /// onCloseComplete removes it again.
    /// </summary>
    public override void onOpenComplete()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    public void setHeroName(string name)
    {
        heroName.text = name;
    }

    /// <summary>
    /// Level and power are shown as plain integer text.
    /// </summary>
    public void setHeroLv(int lv)
    {
        heroLv.text = lv + "";
    }

    public void setPower(int power)
    {
        powerName.text = power + "";
    }

    public void registSetClick(OnEvent buttonSetClick)
    {
        this.buttonSetClick = buttonSetClick;
    }

    public void registChangeClick(OnEvent buttonChangeClick)
    {
        this.buttonChangeClick = buttonChangeClick;
    }

    public void registCancelClick(OnEvent buttonCancelClick)
    {
        this.buttonCancelClick = buttonCancelClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    /// <summary>
    /// Set, change and cancel play the normal click sound; close plays the cancel sound. A click
    /// with no registered handler only plays the sound and logs.
    /// </summary>
    private void onSetClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonSetClick != null)
        {
            buttonSetClick(null);
        }
        Debug.Log("onSetClick");
    }

    private void onChangeClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonChangeClick != null)
        {
            buttonChangeClick(null);
        }
        Debug.Log("onChangeClick");
    }

    private void onCancelClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonCancelClick != null)
        {
            buttonCancelClick(null);
        }
        Debug.Log("onCancelClick");
    }
    private void onCloseClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }
}
