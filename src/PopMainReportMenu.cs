/*
 * Report popup that fills a UITable with one row per dictionary entry. open pushes root on the
 * pop-window manager, and onCloseComplete pops it and destroys the table's rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopMainReportMenu : UIComponent
{
    protected OnEvent buttonCloseClick;

    protected const int ITEM_NAME = 1;
    protected const int ITEM_DESC = 0;

    protected const int ITEM_LIST = 2;

    public UIPanel root;
    public UITable listRoot;
    public GameObject listItem;
    public GameObject HintLabel;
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
        GameObject showList = listRoot.gameObject;
        for (int i = 0; i < showList.transform.childCount; i++)
        {
            Transform t = showList.transform.GetChild(i);
            Destroy(t.gameObject);
        }
		base.onCloseComplete ();
	}


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
            return;

        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void updateList(Dictionary<string, string> listData)
    {
        GameObject showList = listRoot.gameObject;
        // Destroy only takes effect at the end of the frame, so the rows are also detached
        // straight after. Otherwise the table would still count them when it lays out the new
        // rows.
        for (int i = 0; i < showList.transform.childCount; i++)
        {
            Transform t = showList.transform.GetChild(i);
            Destroy(t.gameObject);
        }

        showList.transform.DetachChildren();

        int index = 0;
        foreach (string key in listData.Keys)
        {
            // In each row, objs[0] gets the value and objs[1] gets the key; {"Wins": "3"} gives
            // "3" in objs[0] and "Wins" in objs[1]. Rows follow the dictionary's enumeration
            // order, and an empty dictionary leaves the table empty.
            GameObject itemObjPrefab = NGUITools.AddChild(showList, listItem);
            UIRefrence refComp = itemObjPrefab.GetComponent<UIRefrence>();
            UILabel labelItemDesc0 = refComp.objs[0].GetComponent<UILabel>();
            labelItemDesc0.text = listData[key];

            UILabel labelItemDesc1 = refComp.objs[1].GetComponent<UILabel>();
            labelItemDesc1.text = key;

            index++;
        }

        // Asks the table to lay out again and resets the UIScrollView found on root's transform.
        listRoot.repositionNow = true;
        root.transform.GetComponent<UIScrollView>().ResetPosition();
    }
}
