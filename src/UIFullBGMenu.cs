/*
 * Shows a full-screen background panel whose atlas can be swapped by index. Close and back clicks
 * call UIButtonTools.onButtonCancel and then any registered callback.
 */
using UnityEngine;

public class UIFullBGMenu : UIComponent
{
    

    private int index;


    protected OnEvent buttonCloseClick;
    protected OnEvent buttonBackClick;

    public UIAtlas[] atlas;
    public UISprite BG;

    public override void onOpenComplete()
    {
        // Local z is set to 3100 before the base completion step runs.
        transform.localPosition = new Vector3(0,0,3100);
        base.onOpenComplete();
    }
    public void setBGAtlas(int index)
    {
        // The index selects from the atlas array, so it must be below atlas.Length.
        BG.atlas = atlas[index];
    }


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registBackClick(OnEvent buttonBackClick)
    {
        this.buttonBackClick = buttonBackClick;
    }

    private void onCloseClick()
    {
		UIButtonTools.onButtonCancel ();
        if (null != buttonCloseClick)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    private void onBackClick()
    {
		UIButtonTools.onButtonCancel ();
        if (null != buttonBackClick)
        {
            buttonBackClick(null);
        }
        Debug.Log("onBackClick");
    }
}
