/*
 * Drives a barracks panel whose widgets are reached through UIRefrence index tables instead of
 * fields. The MENU_ constants index the panel's own UIRefrence, which holds labels and two lists,
 * and the LISTSOLDIER_ and LISTSELL_ constants index into each list entry. Each setter fetches the
 * UIRefrence afresh and writes one label. updateSoldierList fills one slot of the training list,
 * and updateSellList rebuilds the sell queue from a dictionary. Handlers forward their argument to
 * callbacks stored by the regist methods, and closing pops the panel from UIPopManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBarrackMenu : UIComponent {

    private int index;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonSoldierPress;
    protected OnEvent buttonSoldierRelease;
    protected OnEvent buttonSoldierSellPress;
    protected OnEvent buttonSoldierSellRelease;
    protected OnEvent buttonFinishClick;
    protected OnEvent buttonInfoClick;

	//槽里部分

    protected static int MENU_BUTTONFINISH = 1;//MENU序列
	protected static int MENU_LABELTOTALTIME =2;//MENU序列
    protected static int MENU_LABELQUEUENUM = 3;//MENU序列
    
	protected static int MENU_LABELSOLDIERCONTAINERNUM = 4;//MENU序列

    protected static int MENU_LISTSELLSOLDIER = 5;//MENU序列

    protected static int MENU_LABELBUILDTIME = 6;//MENU序列

    protected static int MENU_LABELWARNING = 7;//MENU序列

    /// <summary>
    /// The soldier list sits at index 0. The LISTSOLDIER_ values index each soldier item's own
    /// UIRefrence, and the LISTSELL_ values index the image UIRefrence inside each sell slot.
    /// </summary>
    protected static int MENU_LISTSOLDIER = 0;
    protected static int LISTSOLDIER_IMGHEAD = 0;
    protected static int LISTSOLDIER_BUTTONINFO = 1;
    protected static int LISTSOLDIER_LABELCOST = 2;
	protected static int LISTSOLDIER_LABELLEVEL = 3;
    protected static int LISTSOLDIER_IMGLEVEL = 4;
    protected static int LISTSOLDIER_IMGRES = 5;

    protected static int LISTSELL_IMGHEAD = 0;
    protected static int LISTSELL_IMGDELETE = 1;
    protected static int LISTSELL_LABELNUM =2;

    /// <summary>
    /// Sell-slot head sprites are named by this prefix plus the soldier id, e.g. id 12 gives
    /// "soldier_12".
    /// </summary>
    protected static string PIC_PREFIX = "soldier_";

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registSoldierPress(OnEvent buttonSoldierPress)
    {
        this.buttonSoldierPress = buttonSoldierPress;
    }

    public void registSoldierRelease(OnEvent buttonSoldierRelease)
    {
        this.buttonSoldierRelease = buttonSoldierRelease;
    }

    public void registSoldierSellPress(OnEvent buttonSoldierSellPress)
    {
        this.buttonSoldierSellPress = buttonSoldierSellPress;
    }

    public void registSoldierSellRelease(OnEvent buttonSoldierSellRelease)
    {
        this.buttonSoldierSellRelease = buttonSoldierSellRelease;
    }

    public void registFinishButton(OnEvent buttonFinishClick)
    {
        this.buttonFinishClick = buttonFinishClick;
    }
    public void registInfoButton(OnEvent buttonInfoClick)
    {
        this.buttonInfoClick = buttonInfoClick;
    }

    /// <summary>
    /// The panel is popped from the UIPopManager stack before the base close logic runs.
    /// </summary>
    public override void onCloseComplete()
    {
        UIPanel panel = this.GetComponent<UIPanel>();
        ui.UIPopManager.getInstence().popWindows(panel);
        base.onCloseComplete();
    }

    private void onFinishClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonFinishClick != null)
        {
            buttonFinishClick(null);
        }
        Debug.Log("onFinishClick");
    }

    /// <summary>
    /// Press and release handlers play no button sound and pass arg on unchanged. arg must be a
    /// string or null, or the cast throws before the callback runs.
    /// </summary>
    private void onSoldierSellPress(object arg)
    {
        string index = (string)arg;
        if (buttonSoldierSellPress != null)
        {
            buttonSoldierSellPress(arg);
        }
        Debug.Log("onSoldierSellPress:" + index+" time:"+Time.time);
    }

    private void onSoldierSellRelease(object arg)
    {
        string index = (string)arg;
        if (buttonSoldierSellRelease != null)
        {
            buttonSoldierSellRelease(arg);
        }
        Debug.Log("onSoldierSellRelease:" + index);
    }
    private void onSoldierPress(object arg)
    {
        string index = (string)arg;
        if (buttonSoldierPress != null)
        {
            buttonSoldierPress(arg);
        }
        Debug.Log("onSoldierClick:" + index +" time:" + Time.time);
    }

    private void onSoldierRelease(object arg)
    {
        string index = (string)arg;
        if (buttonSoldierRelease != null)
        {
            buttonSoldierRelease(arg);
        }
        Debug.Log("onSoldierRelease:" + index);
    }

    /// <summary>
    /// Unlike press and release, the info button plays the click sound before forwarding arg.
    /// </summary>
    private void onSoldierInfoClick(object arg)
    {
        UIButtonTools.onButtonClick();
        string index = (string)arg;
        if (buttonInfoClick != null)
        {
            buttonInfoClick(arg);
        }
        Debug.Log("onSoldierInfoClick:" + index);
    }


    public void setBuildtimeTxt(string txt)
    {
        UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel totaltimeLabel = root.objs[MENU_LABELBUILDTIME].GetComponent<UILabel>();
        totaltimeLabel.text = txt;
    }

    public void setWarningTxt(string txt)
    {
        UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel totaltimeLabel = root.objs[MENU_LABELWARNING].GetComponent<UILabel>();
        totaltimeLabel.text = txt;
    }

	public void setTotaltimeTxt(string txt)
	{
		UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel totaltimeLabel = root.objs[MENU_LABELTOTALTIME].GetComponent<UILabel>();
        totaltimeLabel.text = txt;
	}

	public void setFinishNumTxt(string txt,Color color)
	{
        UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel finishLabel = root.objs[MENU_BUTTONFINISH].GetComponent<UILabel>();
        finishLabel.text = txt;
        finishLabel.color = color;
	}

	public void setQueueNum(string txt)
	{
        UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel queueNumLabel = root.objs[MENU_LABELQUEUENUM].GetComponent<UILabel>();
        queueNumLabel.text = txt;
	}

	public void setSoldierNumTxt(string txt)
	{
        UIRefrence root = this.GetComponent<UIRefrence>();
        UILabel containerNumLabel = root.objs[MENU_LABELSOLDIERCONTAINERNUM].GetComponent<UILabel>();
        containerNumLabel.text = txt;
	}

    /// <summary>
    /// id is a flat slot number over a two-row grid whose column count is the soldier list's objs
    /// length, and ids of two full rows or more are ignored. Example with 5 columns: id 7 gives
    /// column 7 % 5 = 2 and row 7 / 5 = 1, while id 10 returns early.
    /// </summary>
    public void updateSoldierList(int id, int level, model.ResourceCost cost, string warning, Color labelColor, bool enable)
    {
        UIRefrence root = this.GetComponent<UIRefrence>();
        GameObject list = root.objs[MENU_LISTSOLDIER];
        UIRefrence bar = list.GetComponent<UIRefrence>();

        int width = bar.objs.Length;
        if (id >= (width * 2))
        {
            return;
        }

        int realId = id % width;
        int deep = id / width;
        UIRefrence container = bar.objs[realId].GetComponent<UIRefrence>();
        UIRefrence item = container.objs[deep].GetComponent<UIRefrence>();
        //槽子上的图片还有信息 
        UILabel levelLabel = item.objs[LISTSOLDIER_LABELLEVEL].GetComponent<UILabel>();
        // level is zero-based here, so level 0 shows as "lv.1".
        levelLabel.text = "lv." + (level+1); 
        UILabel labelnum = item.objs[LISTSOLDIER_LABELCOST].GetComponent<UILabel>();
        labelnum.color = labelColor;
        // An enabled slot shows the cost and the resource icon; otherwise the warning text
        // replaces the cost and the icon is hidden. The label colour is applied in both cases.
        if (enable)
        {
            labelnum.text = string.Empty + cost.getCost();
            item.objs[LISTSOLDIER_IMGRES].SetActive(true);
        }else{
            labelnum.text = warning;
            item.objs[LISTSOLDIER_IMGRES].SetActive(false);
        }
        
        
        UIButton button = container.objs[deep].GetComponent<UIButton>();
        button.isEnabled = enable;
        // Turns the button grey when disabled and restores its colour when enabled.
        if (!enable)
        {
            utils.NGUItools.SpriteChangeToGrey(button.gameObject, true);
        }
        else
        {
            utils.NGUItools.SpriteChangeToColor(button.gameObject, Color.white, true);
        }
        
    }

    /// <summary>
    /// Fills sell slots in the dictionary's enumeration order, one slot per soldier id, with its
    /// head sprite and count, and drops entries beyond the slot count. Example with 4 slots and 2
    /// entries: slots 0 and 1 are shown and filled, and slots 2 and 3 are deactivated. An empty
    /// dictionary deactivates every slot.
    /// </summary>
    public void updateSellList(Dictionary<int, int> sellList)
    {
        UIRefrence root = this.GetComponent<UIRefrence>();
        GameObject list = root.objs[MENU_LISTSELLSOLDIER];

        UIRefrence bar = list.GetComponent<UIRefrence>();

        int width = bar.objs.Length;

        int index = 0;

        foreach (int soldierId in sellList.Keys)
        {
            // Only inactive slots are activated, so a slot already shown is not toggled.
            if (!bar.objs[index].active)
            {
                bar.objs[index].SetActive(true);
            }

            UIRefrence item = bar.objs[index].GetComponent<UIRefrence>();
            UIRefrence image = item.objs[0].GetComponent<UIRefrence>();
            UISprite head = image.objs[LISTSELL_IMGHEAD].GetComponent<UISprite>();
            head.spriteName = PIC_PREFIX + soldierId;

            
            UILabel labelnum = image.objs[LISTSELL_LABELNUM].GetComponent<UILabel>();
            labelnum.text = sellList[soldierId]+"";
            index++;
            // Stops once every slot is used, which also keeps index inside the objs array.
            if (index >= width)
                break;
        }
        if (index < width)
        {
            for (int tmp = index; tmp < width; tmp++)
            {
                if (bar.objs[tmp].active)
                {
                    bar.objs[tmp].SetActive(false);
                }

            }

        }
    }



}
