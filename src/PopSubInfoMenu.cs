/*
 * Shows a small name-and-description pop-up that callers fill with setName and setDesc and close
 * through a registered callback. Opening raises root to the top through UIPopManager instead of
 * pushing it, and close completion pops nothing.
 */
using UnityEngine;
using ui;

public class PopSubInfoMenu : UIComponent
{
    protected OnEvent buttonCloseClick;

    public UIPanel root;
    public UILabel LabelName;
    public UILabel LabelDesc;

    public UIStretch strectch;

    public override void open()
    {
        UIPopManager.getInstence().setPanelWindowsTop(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }
    public override void onCloseComplete()
    {
        base.onCloseComplete();
    }
    public void AutoFit()
    {
        // Enables the linked UIStretch so NGUI stretches its target again; nothing in this class
        // disables it.
        strectch.enabled = true;
    }
    
    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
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
            // The handler always receives null, not the click argument.
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void setName(string name)
    {
        LabelName.text = name;
    }

    public void setDesc(string desc)
    {
        LabelDesc.text = desc;
    }
}
