/*
 * Popup with buy-room, fusion, sell, hero and close buttons and a key-count label. open pushes
 * root on the pop-window manager and onCloseComplete pops it. Each handler notifies UIButtonTools
 * and calls the callback registered for its button. The close, hero and buy-room handlers drop
 * clicks while isOpenedUI is false, and every handler except sell passes its argument on.
 */
using UnityEngine;

public class PopMainHeroFullMenu : UIComponent
{
    /// <summary>
    /// Each field holds a single callback, and a second registration replaces the first.
    /// </summary>
    protected OnEvent buttonBuyRoomClick;
    protected OnEvent buttonFusionClick;
    protected OnEvent buttonSellClick;  
    protected OnEvent buttonHeroClick;
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UILabel labelKeyNum;

	public override void  open ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
		base.open ();
	}
	public override void  onOpenComplete ()
	{
		base.onOpenComplete ();
    }

    public void setKeyNum(string num)
    {
        labelKeyNum.text = num;
    }

	public override void  onCloseComplete ()
	{
        ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}


	public void registerCloseClick(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}

    public void registerBuyRoomClick(OnEvent buttonBuyRoomClick)
	{
        this.buttonBuyRoomClick = buttonBuyRoomClick;
	}
    public void registerFusionClick(OnEvent buttonFusionClick)
	{
        this.buttonFusionClick = buttonFusionClick;
	}
    public void registerSellClick(OnEvent buttonSellClick)
	{
        this.buttonSellClick = buttonSellClick;
    }
    public void registerHeroClick(OnEvent buttonHeroClick)
	{
        this.buttonHeroClick = buttonHeroClick;
	}

	protected void onCloseClick(object arg) {
        
	    if (!isOpenedUI())
	        return;
		UIButtonTools.onButtonCancel();
		if(buttonCloseClick != null)
		{
			buttonCloseClick(arg);
		}
        Debug.Log("onCloseClick");
	}

    protected void onHeroClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonHeroClick != null)
        {
            buttonHeroClick(arg);
        }
        Debug.Log("onHeroClick");
    }

    protected void onBuyRoomClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonBuyRoomClick != null)
        {
            buttonBuyRoomClick(arg);
        }
        Debug.Log("onBuyRoomClick");
    }

    protected void onFusionClick(object arg)
    {
        
        // There is no isOpenedUI check here, so a fusion click is forwarded in any state.
        UIButtonTools.onButtonClick();
        if (buttonFusionClick != null)
        {
            buttonFusionClick(arg);
        }
        Debug.Log("onFusionClick");
    }

    protected void onSellClick(object arg)
    {
        // Reports a cancel to UIButtonTools and passes null, discarding the click argument.
        UIButtonTools.onButtonCancel();
        if (buttonSellClick != null)
        {
            buttonSellClick(null);
        }
        Debug.Log("onSellClick");
    }
}
