/*
 * Pop-up comparing a hero's rank and power before and after promotion. Callers fill the current
 * and target labels, rank sprites and two icons, and register a close handler. root is pushed onto
 * the pop manager in open and popped once closing completes.
 */
using UnityEngine;
using ui;
using utils;

public class PopHeroPromotionMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UILabel LabelRank;
    public UILabel LabelToRank;
    public UILabel LabelPower;
    public UILabel LabelToPower;
    public UISprite ImgRank;
    public UISprite ImgToRank;
    public GameObject IconPos;
    public GameObject IconPos2;
    private string[] nameIcon = { "gray", "gray", "green", "blue", "purple", "orange" };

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

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    /// <summary>
    /// Ignores clicks while the UI is not opened, then plays the cancel sound and calls the close
    /// handler with null.
    /// </summary>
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

    public void setPower(string power)
    {
        LabelPower.text = power;
    }

    public void setPowerTo(string power)
    {
        LabelToPower.text = power;
    }

    public void setRank(string rank)
    {
        LabelRank.text = rank;
    }

    public void setRankTo(string rank)
    {
        LabelToRank.text = rank;
    }

    /// <summary>
    /// The sprite name is the rank number as text, for example rank 3 selects sprite "3".
    /// </summary>
    public void setRankImg(int rank)
    {
        ImgRank.spriteName = rank + "";
    }

    public void setRankToImg(int rank)
    {
        ImgToRank.spriteName = rank + "";
    }
    /// <summary>
    /// Destroy only takes effect at the end of the frame, so DetachChildren is what removes the old
    /// icon from each slot at once. The given icons then become the slots' children at the origin
    /// and unit scale.
    /// </summary>
    public void setIcon(GameObject icon, GameObject toIcon)
    {
        if (IconPos.transform.childCount > 0)
        {
            GameObject.Destroy(IconPos.transform.GetChild(0).gameObject);
        }
        IconPos.transform.DetachChildren();
        icon.transform.parent = IconPos.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1f, 1f, 1f);
        if (IconPos2.transform.childCount > 0)
        {
            GameObject.Destroy(IconPos2.transform.GetChild(0).gameObject);
        }
        IconPos2.transform.DetachChildren();
        toIcon.transform.parent = IconPos2.transform;
        toIcon.transform.localPosition = Vector3.zero;
        toIcon.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
