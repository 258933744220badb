/*
 * Drives the arena reward popup, which joins the popup stack in onOpenComplete rather than in open
 * and leaves it when closing completes. It shows a count in labelTimes and swaps the reward icon
 * through setIcon. Its again and reward handlers forward null to their callbacks without checking
 * isOpenedUI().
 */
using UnityEngine;
using ui;

public class PopArenaRewardMenu : UIComponent
{
    protected OnEvent buttonRewardClick;
    protected OnEvent buttonAgainClick;    
    public UIPanel root;
    public GameObject pos;
    public GameObject btnAgain;
    public UILabel labelTimes;
    public string[] EfxStep;
    public override void onOpenComplete()
    {
      
       
        UIPopManager.getInstence().pushWindows(root);
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }



    public void registAgainClick(OnEvent buttonAgainClick)
    {
        this.buttonAgainClick = buttonAgainClick;
    }

    public void registRewardClick(OnEvent buttonRewardClick)
    {
        this.buttonRewardClick = buttonRewardClick;
    }

    public void setTimes(string times) {
        labelTimes.text = times;
    }

    private void onAgainClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonAgainClick != null) { buttonAgainClick(null); }
        Debug.Log("onAgainClick");
    }

    private void onRewardClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonRewardClick != null) { buttonRewardClick(null); }
        Debug.Log("onRewardClick");

    }

    /// <summary>
    /// Destroys every existing child of pos, then parents the new icon at the origin with unit
    /// scale. Passing null just leaves pos empty.
    /// </summary>
    public void setIcon(GameObject icon) {
        if (pos.transform.childCount > 0)
        {
            for (int ia = 0; ia < pos.transform.childCount; ia++)
            {
                Object.Destroy(pos.transform.GetChild(ia).gameObject);
            }
        }
        // Destroyed children linger until the end of the frame, so detaching them now leaves the
        // new icon as the only child.
        pos.transform.DetachChildren();
        if (icon != null)
        {
            icon.transform.parent = pos.transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1, 1, 1);
        }
    }

   




}
