/*
 * Shows the arena record popup, joining the popup stack on open and leaving it when closing
 * completes. Each updateList call rebuilds the list with one row per dictionary entry. Close
 * forwards to its callback only while the UI counts as opened.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;

public class PopArenaRecordMenu : UIComponent
{
    protected const int ITEM_DESC = 0;
    protected const int ITEM_NAME = 1;


    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UIGrid listRoot;
    public GameObject[] listItem;


    public override void open()
    {
        UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {

        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null) { buttonCloseClick(null); }
        Debug.Log("onCloseClick");

    }

    public void updateList(Dictionary<string, string> listData, int type)
    {
        GameObject root = listRoot.gameObject;
        // Unity defers Destroy to the end of the frame, so childCount holds steady during this
        // loop. DetachChildren then empties the grid at once, so the new rows are not mixed with
        // the old ones.
        for (int iChildIndex = 0; iChildIndex < root.transform.childCount; iChildIndex++)
        {
            Transform child = root.transform.GetChild(iChildIndex);
            Object.Destroy(child.gameObject);
        }
        root.transform.DetachChildren();
        int iIndex = 0;
        foreach (string strName in listData.Keys)
        {
            // type selects the row prefab from listItem, and a type outside the array throws. The
            // key goes to objs[1] and the value to objs[0].
            GameObject goElement = NGUITools.AddChild(root, listItem[type]);
            UIRefrence selfRef = goElement.GetComponent<UIRefrence>();
            UILabel iconText = selfRef.objs[0].GetComponent<UILabel>();
            iconText.text = listData[strName];
            UILabel nameText = selfRef.objs[1].GetComponent<UILabel>();
            nameText.text = strName;

            iIndex++;
        }
        listRoot.repositionNow = true;


    }




}
