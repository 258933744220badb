/*
 * Builds a row of page dots and relays left, right, active and close clicks. updatePoint replaces
 * the dots in pointGrid with fresh copies of pointItem, and setPointHilight then marks one dot by
 * sprite name, so it should follow updatePoint for the same count. Each click handler plays a
 * sound and calls its registered callback with null.
 */
using UnityEngine;

public class UIBattleMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonLeftClick;
    protected OnEvent buttonRightClick;
    protected OnEvent buttonActiveClick; 
    public UIGrid pointGrid;
    public GameObject pointItem;

    public GameObject LeftArrow;
    public GameObject RightArrow;
    /// <summary>
    /// Index 0 is the normal dot sprite and index 1 the highlighted one, as setPointHilight uses
    /// them.
    /// </summary>
    private string[] pointName = new string[2] { "dot_up", "dot_down" };

    public void registActiveClick(OnEvent buttonActiveClick)
    {
        this.buttonActiveClick = buttonActiveClick;
    }

    public void registLeftClick(OnEvent buttonLeftClick)
    {
        this.buttonLeftClick = buttonLeftClick;
    }

    public void registRightClick(OnEvent buttonRightClick)
    {
        this.buttonRightClick = buttonRightClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onCloseClick(object arg)
    {
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    private void onActiveClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonActiveClick != null)
        {
            buttonActiveClick(null);
        }
        Debug.Log("onActiveClick");
    }

    private void onLeftClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonLeftClick != null)
        {
            buttonLeftClick(null);
        }
        Debug.Log("onLeftClick");
    }

    private void onRightClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonRightClick != null)
        {
            buttonRightClick(null);
        }
        Debug.Log("onRightClick");
    }

    public void updatePoint(int total)
    {
        // Destroy only takes effect at frame end, so DetachChildren is what empties the grid now,
        // and the new dots added below are then the only children.
        if (pointGrid.transform.childCount > 0)
        {
            for (int count = 0; count < pointGrid.transform.childCount; ++count)
            {
                Transform ts = pointGrid.transform.GetChild(count);
                Destroy(ts.gameObject);
            }
            pointGrid.transform.DetachChildren();

        }

        // A total of zero or less leaves the grid empty.
        for (int pos = 0; pos < total; pos++)
        {
            GameObject todayObj = NGUITools.AddChild(pointGrid.gameObject, pointItem);
        }
        pointGrid.repositionNow = true;
    }

    /// <summary>
    /// Each child must carry a UISprite. Example with 3 dots and index 1: the sprites become
    /// dot_up, dot_down, dot_up. An index outside 0 to childCount - 1 leaves every dot on dot_up.
    /// </summary>
    public void setPointHilight(int index)
    {

        if (pointGrid.transform.childCount > 0)
        {
            for (int count = 0; count < pointGrid.transform.childCount; ++count)
            {
                Transform ts = pointGrid.transform.GetChild(count);
                UISprite sprite = ts.GetComponent<UISprite>();
                if (count == index)
                {
                    sprite.spriteName = pointName[1];
                }
                else
                {
                    sprite.spriteName = pointName[0];
                }
            }
        }
       
    }


}
