/*
 * Backs a titled background panel. setTitle writes the header label, and the close and back
 * handlers each play the cancel sound and then call their registered callback with null. The open
 * and close completion overrides only defer to UIComponent.
 */
using UnityEngine;

public class UIBGMenu : UIComponent
{
    private int index ;
 
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonBackClick;
    public UILabel labelTitle;
    public UIPanel root;
    
    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        base.onCloseComplete();
    }
    
    public void setTitle(string title)
    {
        labelTitle.text = title;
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
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick"); 
    }
    
    /// <summary>
    /// Back shares the cancel sound with close, and with no callback registered only the sound
    /// plays.
    /// </summary>
    private void onBackClick()
    {
        UIButtonTools.onButtonCancel();
        if (buttonBackClick != null)
        {
            buttonBackClick(null);
        }
        Debug.Log("onBackClick");
    }


    
}
