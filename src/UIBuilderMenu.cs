/*
 * Fills a menu panel with buttons cloned from a template and hands each button click to one
 * registered callback. addMenuItem clones listItem under the panel's list object and stores the
 * button's id as text in its args. It then shows either a resource icon with its cost or plain
 * text, and recenters and repositions the grid. updateMenuItem rewrites the sprite, label and
 * enabled state of an entry it finds by its position in listItems. Child objects are reached
 * through UIRefrence.objs slots, picked by the MENU_ and ITEM_ constants.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBuilderMenu : UIComponent
{

    protected static int MENU_LISTMENU = 0;
    protected static int MENU_LABELTITLE = 1;

    protected static int ITEM_LABEL = 0;
    protected static int ITEM_IMGRES = 1;

    /// <summary>
    /// Indexed by the numeric value of a ResourceCost type, so types 0 to 3 select these four
    /// sprite names in order.
    /// </summary>
    protected static string[] RES_IMG = {"food-A","silver-A","wine-A","gold-A"};

    private int index;


    protected OnEvent buttonCloseClick;
    protected OnEvent buttonClick;

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }
    public void registButtonClick(OnEvent buttonClick)
    {
        this.buttonClick = buttonClick;
    }

    private void onButtonClick(System.Object arg)
    {
        UIButtonTools.onButtonClick();
        // The cast needs a string argument; any other type throws before the callback runs.
        string id = (string)arg;

        if (buttonClick != null)
        {
            buttonClick(arg);
        }
        Debug.Log("onButtonRelease:" + id);
    }

	public GameObject listItem;
	protected List<GameObject> listItems = new List<GameObject>();
	/// <summary>
	/// The id must equal the new item's position in listItems, because the updateMenuItem call
	/// below looks the item up by that index. Adding ids 0, 1, 2 in that order keeps the two in
	/// step.
	/// </summary>
	public void addMenuItem(int id,string picName,model.ResourceCost res = null,string txt = null)
	{
		UIRefrence refrence = GetComponent<UIRefrence>();
		GameObject listMenu = refrence.objs[MENU_LISTMENU];
		GameObject item = NGUITools.AddChild(listMenu, listItem);
		
		
		UIButtonMessageWithArg btn = item.GetComponent<UIButtonMessageWithArg>();
		btn.args = id+"";
		listItems.Add(item);
		
		UIRefrence itemRef = item.GetComponent<UIRefrence>();
		GameObject imgObj = itemRef.objs[ITEM_IMGRES];


        if (null != res)
        {
            imgObj.SetActive(true);
            UISprite imgSpr = imgObj.GetComponent<UISprite>();
            imgSpr.spriteName = RES_IMG[(int)res.getType()];
            updateMenuItem(id, picName, res.getCost()+"", true);
        }
        else
        {
            imgObj.SetActive(false);
            updateMenuItem(id, picName, txt, true);
        }

		
		UIGrid grid = listMenu.GetComponent<UIGrid>();
		
		// Centering uses the new item count. The repositionNow flag then asks the grid to lay its
		// children out again on its next update.
		utils.NGUItools.centerGridList(listMenu,listItems.Count);
		
		grid.repositionNow = true;
		
	} 
	
	public void updateMenuItem(int id,string picName,string txt,bool enable)
	{
		GameObject item = listItems[id];
		// A null or destroyed entry returns quietly, but an id past the end of the list throws at
		// the indexer above.
		if(item == null)
		{
			return;
		}	
		
		UIRefrence refrence = item.GetComponent<UIRefrence>();
		UILabel label = refrence.objs[ITEM_LABEL].GetComponent<UILabel>();
		UIButton button = item.GetComponent<UIButton>();
		UISprite sprite = item.GetComponent<UISprite>();
	
		sprite.spriteName = picName;
		label.text = txt;
		button.isEnabled = enable;
	}
	
	   public void setTitle(string name, int level)
    {
        UIRefrence refrence = GetComponent<UIRefrence>();
        UILabel labelTitle = refrence.objs[MENU_LABELTITLE].GetComponent<UILabel>();

        // The level is shown one-based: level 0 appears as "(lv.1)" after the name.
        labelTitle.text = name + "(lv." + (level + 1) + ")";
    }
}
