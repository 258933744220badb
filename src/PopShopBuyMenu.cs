/*
 * Drives a pop-up that shows one shop entry for purchase. Callers fill the name, description,
 * count and cost labels, place an icon object, then register confirm and close callbacks that the
 * button handlers forward to. Opening pushes root onto UIPopManager's window stack, and close
 * completion pops it and clears the icon slot, so each open must be matched by a close.
 */
using UnityEngine;
using ui;

public class PopShopBuyMenu : UIComponent
{
    /// <summary>
    /// Caller-supplied handlers stay null until registered; while null, a click only plays its
    /// sound and logs.
    /// </summary>
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UILabel LabelIconName;
    public UILabel LabelIconDesc;
    public UILabel LabelIconNum;
    public UILabel LabelCost;

    public UISprite SpriteIcon;

    public GameObject NumObj;
    public GameObject IconPos;

    public override void open()
    {
        UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }
    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        // Object.Destroy is deferred to the end of the frame, so childCount stays fixed during the
        // loop. DetachChildren then unparents the doomed objects at once, so IconPos reads as
        // empty straight away.
        if (IconPos.transform.childCount > 0)
        {
            for (int i = 0; i < IconPos.transform.childCount; i++)
            {
                GameObject.Destroy(IconPos.transform.GetChild(i).gameObject);
            }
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
            // The close callback always receives null, not the click argument.
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }
   

    public void setIconName(string name)
    {
        LabelIconName.text = name;
    }

    public void setIconDesc(string desc)
    {
        LabelIconDesc.text = desc;
    }

    public void setIconNum(string num)
    {
        LabelIconNum.text = num;
    }

    public void setCost(string cost)
    {
        LabelCost.text = cost;
    }

    public void setIcon(GameObject icon)
    {
        // Clears IconPos the same way as the close path, so each call leaves at most the one new
        // icon under IconPos. A null icon just empties the slot.
        if (IconPos.transform.childCount > 0)
        {
            for (int i = 0; i < IconPos.transform.childCount; i++)
            {
                GameObject.Destroy(IconPos.transform.GetChild(i).gameObject);
            }
        }
        IconPos.transform.DetachChildren();
        if (icon != null)
        {
            // The icon is reset to the slot's origin at unit scale so it takes IconPos's
            // placement.
            icon.transform.parent = IconPos.transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
