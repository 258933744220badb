/*
 * Shows another player's card with name, level, description and a hero head, plus chat, blacklist
 * and close buttons whose handlers pass null to their registered callbacks. setIcon reuses a head
 * already under IconPos, or takes one from ComponentCache and records it. onCloseComplete returns
 * the recorded heads to the cache, detaches IconPos's children and clears the record, so the next
 * opening starts empty. open pushes the root panel on the pop-window manager and onCloseComplete
 * pops it.
 */
using UnityEngine;
using model.hero;
using System.Collections.Generic;
using ui;

public class PopMainChatSingleMenu : UIComponent
{

    protected OnEvent buttonCloseClick;
    protected OnEvent buttonChatClick;
    protected OnEvent buttonBlackLiskClick;

    /// <summary>
    /// Holds only the heads taken from ComponentCache by setIcon; only these are handed back to the
    /// pool on close.
    /// </summary>
    private List<GameObject> heroItemToRecycle = new List<GameObject>();

    
    public UIPanel root;
    public UILabel LabelName;
    public UILabel LabelLevel;
    public UILabel LabelDesc;
    public GameObject IconPos;

	public override void  open ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
		base.open ();
	}

	public override void  onOpenComplete ()
	{
		base.onOpenComplete ();
	}

	public override void  onCloseComplete ()
	{
        ui.UIPopManager.getInstence().popWindows(root);

        foreach (GameObject item in heroItemToRecycle)
        {
            // Scale is reset and the head is deactivated before pooling, so the next Take receives
            // an inactive head at unit scale.
            item.transform.localScale = Vector3.one;
            item.SetActive(false);
            ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(item);
        }

        IconPos.transform.DetachChildren();
        heroItemToRecycle.Clear();
		base.onCloseComplete ();
	}


    public void registerBlackListClick(OnEvent buttonBlackLiskClick)
	{
        this.buttonBlackLiskClick = buttonBlackLiskClick;
	}

    public void registerChatClick(OnEvent buttonChatClick)
	{
        this.buttonChatClick = buttonChatClick;
	}

    
	public void registerCloseClick(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}

    private void onBlackListClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();
        if(buttonBlackLiskClick != null)
        {
            buttonBlackLiskClick(null);
        }
        Debug.Log("onBlackListClick");
    }

    private void onChatClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();
        if(buttonChatClick != null)
        {
            buttonChatClick(null);
        }
         Debug.Log("onChatClick");
    }

    private void onCloseClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonCancel();

        if(buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void setName(string name)
    {
        LabelName.text = name;
    }
    public void setLV(string lv)
    {
        LabelLevel.text = lv;
    }
    public void setDesc (string desc)
    {
        LabelDesc.text = desc;
    }
    public void setIcon(HeroContainer icon)
    {
        HeroHeadComponent head = null;
        // The first call on an empty IconPos takes one head from the cache. Later calls find that
        // head as child 0 and reuse it, so repeated calls within one opening add at most one entry
        // to heroItemToRecycle.
        if (IconPos.transform.childCount > 0) 
        {
            head = IconPos.transform.GetChild(0).gameObject.GetComponent<HeroHeadComponent>(); 
        }
        else
        {
            head = ComponentCache.GetInstance().Take<HeroHeadComponent>(IconPos, string.Empty);
            heroItemToRecycle.Add(head.gameObject);
        }
        List<HeroHeadComponent.HeroHeadPart> headParts = new List<HeroHeadComponent.HeroHeadPart>();
        headParts.Add(HeroHeadComponent.HeroHeadPart.commonBG);
        head.setHeadWithArgs(icon, headParts);

        // Detaching every child and then reattaching only the head leaves it as IconPos's sole
        // child, at the origin with unit scale. Any other children are unparented, not destroyed.
        IconPos.transform.DetachChildren();
        head.transform.parent = IconPos.transform;
        head.transform.localPosition = Vector3.zero;
        head.transform.localScale = new Vector3(1, 1, 1);
    }
   
}
