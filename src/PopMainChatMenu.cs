/*
 * Drives a tabbed chat popup. open registers the root panel with the pop-window manager, places
 * the chat list panel one depth above root and rewinds the slide tween; the tween then plays in
 * onOpenComplete, and onCloseComplete unregisters root. Button handlers drop clicks while
 * isOpenedUI is false and otherwise pass their argument to the callback stored by the matching
 * register method. Setters fill labels, and showTab switches which menu is in place.
 */
using UnityEngine;

public class PopMainChatMenu : UIComponent
{

    /// <summary>
    /// Each button holds one callback: a register call overwrites the field, so a later
    /// registration replaces the earlier one, and passing null stops forwarding.
    /// </summary>
    OnEvent buttonCloseClick;
    OnEvent buttonTabClick;
    OnEvent buttonItemClick;
    OnEvent buttonAllSendClick;
    OnEvent buttonPrivateSendClick;

    public GameObject chatItem;
    public GameObject[] rootTab;
    public GameObject[] rootMenu;
    public UIPanel chatListPanel;
    public UIPanel root;
    public UILabel LabelAllSend;
    public UILabel LabelPrivateSend;
    public UILabel LabelPrivateName;
    public UILabel LabelAllCost;
    public UISprite resItem;
    public GameObject chatFree;
    public GameObject chatCost;
    public UILabel LabelChatTimes;
    public TweenPosition moveEfx;

    /// <summary>
    /// Index 0 is the sprite for tabs that are not selected and index 1 is the sprite for the
    /// selected tab, as used by showTab.
    /// </summary>
    private string[] tabName = {"label_on","label_down"};

	public override void open(){
		ui.UIPopManager.getInstence().pushWindows(root);
        if (chatListPanel != null)
        {
            // root.depth is read after pushWindows, so the list gets root's current depth plus
            // one. With root at 10 the list gets 11 and, under NGUI depth ordering, draws over
            // root.
            chatListPanel.depth = root.depth + 1;
        }
       
        if (moveEfx != null)
        {
            // Each opening rewinds the tween so the slide starts again from the beginning rather
            // than from where it last stopped.
            moveEfx.ResetToBeginning();
        }
		base.open ();
	}
	public override void onOpenComplete(){
        if (moveEfx != null)
        {
            moveEfx.Play();
        }
		base.onOpenComplete ();
	}
	public override void onCloseComplete(){
        ui.UIPopManager.getInstence().popWindows(root);
        
		base.onCloseComplete ();
	}
    public void registerPrivateSendButton(OnEvent buttonPrivateSendClick)
	{
        this.buttonPrivateSendClick = buttonPrivateSendClick;
	}
    public void registerAllSendButton(OnEvent buttonAllSendClick)
	{
        this.buttonAllSendClick = buttonAllSendClick;
	}
    public void registerItemButton(OnEvent buttonItemClick)
	{
        this.buttonItemClick = buttonItemClick;
	}
	public void registerCloseButton(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}
    public void registerTabButton(OnEvent buttonTabClick)
	{
        this.buttonTabClick = buttonTabClick;
	}

    private void onPrivateSendClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();
        if (buttonPrivateSendClick != null)
	    {
	        buttonPrivateSendClick(arg);
	    }
        
        Debug.Log("onPrivateSendClick");
    }

    private void onAllSendClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonAllSendClick != null)
        {
            buttonAllSendClick(arg);
        }
        Debug.Log("onAllSendClick");
    }

    private void onCloseClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        // Close reports a cancel to UIButtonTools; the other four handlers report a click.
        UIButtonTools.onButtonCancel();

        if (buttonCloseClick != null)
        {
            buttonCloseClick(arg);
        }
        Debug.Log("onCloseClick");
    }

    private void onAllItemClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonItemClick != null)
        {
            buttonItemClick(arg);
        }
        Debug.Log("onAllItemClick");
    }

    private void onTabClick(object arg)
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonTabClick != null)
        {
            buttonTabClick(arg);
        }
        Debug.Log("onTabClick");
    }

    public void setPrivateName(string name)
    {
         LabelPrivateName.text = name;
    }

    public void setAllCost(string cost)
    {
        LabelAllCost.text = cost;
    }

    public void setChatTimes(string times)
    {
        LabelChatTimes.text = times;
    }

    public void showTab(int index)
    {
        for (int i = 0; i < rootTab.Length; i++)
	    {
	        // A null tab entry is skipped, so its menu keeps whatever position it already had.
	        if (rootTab[i] == null)
	        {
	            continue;
	        }
            if (i == index)
	        {
                // The selected menu sits at the local origin and the others are parked at y = 3000
                // while staying active. For example, showTab(1) with three tabs puts menu 1 at the
                // origin with "label_down" and moves menus 0 and 2 away with "label_on". An index
                // outside the array moves every menu away.
                rootMenu[i].transform.localPosition = Vector3.zero;
                
	            rootTab[i].GetComponent<UISprite>().spriteName = tabName[1];
	        }
	        else
	        {
                rootMenu[i].transform.localPosition = new Vector3(0f, 3000f, 0f);
                rootTab[i].GetComponent<UISprite>().spriteName = tabName[0];
            } 
	    }       
    }

}
