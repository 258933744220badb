/*
 * Pop-up describing an item shown as an icon, with name, description, VIP level and one icon in
 * IconPos. Confirm forwards its argument and close forwards null, both only while the UI is
 * opened. The icon slot is emptied when closing completes, so the next opening starts with an
 * empty slot.
 */
using UnityEngine;
using ui;
using utils;

public class PopIconMessageMenu : UIComponent
{
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UILabel LabelIconName;
    public UILabel LabelIconDesc;
    public UILabel LabelVip;
    public UILabel LabelTimes;
    public GameObject Vip;
    public GameObject IconPos;
    public GameObject IconItem;
    public GameObject btnVip;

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
        // The destroyed child lingers until the end of the frame; detaching takes it out of
        // IconPos at once.
        if (IconPos.transform.childCount > 0)
        {
            GameObject.Destroy(IconPos.transform.GetChild(0).gameObject);
        }
        IconPos.transform.DetachChildren();
        base.onCloseComplete();
    }

    public void registerConfirmClick(OnEvent buttonConfirmClick)
    {
        this.buttonConfirmClick = buttonConfirmClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    protected void onConfirmClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonConfirmClick != null)
        {
            // The argument from the click passes through unchanged; the close handler always gets
            // null.
            buttonConfirmClick(arg);
        }
        Debug.Log("onConfirmClick");
    }

    protected void onCloseClick(object arg)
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
    /// The label text is always set, but its parent object is shown only for levels above 0.
    /// </summary>
    public void setVip(int viplv)
    {
        LabelVip.text = viplv + "";
        if (viplv > 0)
        {
            NGUItools.ShowGameObject(LabelVip.transform.parent.gameObject, true);
        }
        else {
            NGUItools.ShowGameObject(LabelVip.transform.parent.gameObject, false);
        }
    }

    public void setIconName(string name)
    {
        LabelIconName.text = name;
    }

      public void setIconDesc(string desc)
    {
        LabelIconDesc.text = desc;
    }
    /// <summary>
    /// Replaces the slot's icon the same way onCloseComplete clears it. Turning IconPos off and on
    /// again makes it and its children go through disable and enable with the new child in place.
    /// </summary>
    public void setIcon(GameObject icon)
    {
        if (IconPos.transform.childCount > 0)
        {
            GameObject.Destroy(IconPos.transform.GetChild(0).gameObject);
        }
        IconPos.transform.DetachChildren();
        icon.transform.parent = IconPos.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1f, 1f, 1f);
        IconPos.SetActive(false);
        IconPos.SetActive(true);
    }
}
