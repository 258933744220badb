/*
 * Passes the war menu's close, search and event button presses on to callbacks registered from
 * outside, and shows the search cost text. Each handler plays a sound through UIButtonTools, runs
 * its stored callback with a null argument if one is set, then logs. Close uses the cancel sound,
 * while search and event use the click sound.
 */
using UnityEngine;

public class UIWarMenu : MonoBehaviour
{
    protected OnEvent buttonCloseClick = null;
    protected OnEvent buttonSearchClick = null;
    protected OnEvent buttonEventClick = null;

    public UILabel labelSearchSpend = null;
    public UISlider sliderPhy = null;

    /**** public function ****/
    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registSearchClick(OnEvent buttonSearchClick)
    {
        this.buttonSearchClick = buttonSearchClick;
    }

    public void registEventClick(OnEvent buttonEventClick)
    {
        this.buttonEventClick = buttonEventClick;
    }


    /***** private function *****/
    private void onCloseClick()
    {
        UIButtonTools.onButtonCancel();

        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }

        Debug.Log("onCloseClick");
    }

    private void onSearchClick()
    {
        UIButtonTools.onButtonClick();
        
        if (buttonSearchClick != null)
        {
            buttonSearchClick(null);
        }

        Debug.Log("onSearchClick");
    }

    private void onEventClick()
    {
        UIButtonTools.onButtonClick();

        if (buttonEventClick != null)
        {
            buttonEventClick(null);
        }

        Debug.Log("onEventClick");
    }

    public void setSearchSpend(string searchSpend)
    {
        // There is no null check here, so labelSearchSpend must be assigned before this is called.
        labelSearchSpend.text = searchSpend;
    }
}
