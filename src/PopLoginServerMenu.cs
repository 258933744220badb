/*
 * Server selection pop-up. It shows the chosen server's name, description and status, and builds
 * one list row per GameServerStatus. Each row's button carries the row's index as its argument,
 * and a row click forwards that argument to the server handler. root is pushed in onOpenComplete
 * and popped when closing completes.
 */
using UnityEngine;
using ui;
using System.Collections.Generic;
using CYMEZO.Utils;
using model;

public class PopLoginServerMenu : UIComponent
{
    protected const int ITEM_NAME = 1;
    protected const int ITEM_DESC = 0;
    protected const int ITEM_STATUS = 2;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonServerClick;
    public UILabel LabelName;
    public UILabel LabelDesc;
    public UILabel LabelStatus;
    public UIPanel root;
    public UIGrid listRoot;
    public GameObject listItem;

    public override void onOpenComplete()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    public void registServerClick(OnEvent buttonServerClick)
    {
        this.buttonServerClick = buttonServerClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onServerCloseClick()
    {
        UIButtonTools.onButtonClick();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onServerCloseClick");
    }

    private void onServerItemClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonServerClick != null)
        {
            buttonServerClick(arg);
        }
        Debug.Log("onServerItemClick");
    }

    public void setServerName(string name)
    {
        LabelName.text = name;
    }

    public void setServerDesc(string desc)
    {
        LabelDesc.text = desc;
    }

    /// <summary>
    /// The status colour is set together with the text so the caller decides both.
    /// </summary>
    public void setServerStatus(string desc, Color color)
    {
        LabelStatus.text = desc;
        LabelStatus.color = color;
    }

    /// <summary>
    /// Existing rows are destroyed, but destruction waits until the end of the frame, so
    /// DetachChildren takes them off the grid at once. New rows are then added in listData order,
    /// and an empty list leaves the grid empty.
    /// </summary>
    public void updateList(List<GameServerStatus> listData)
	{
        GameObject childObj = listRoot.gameObject;
        for (int i = 0; i < childObj.transform.childCount; i++)
        {
            Transform ser = childObj.transform.GetChild(i);
            GameObject.Destroy(ser.gameObject);
        }
        childObj.transform.DetachChildren();
        int index = 0;

        foreach (GameServerStatus data in listData)
		{
			GameObject go = NGUITools.AddChild(childObj, listItem);
            UIRefrence reference = go.GetComponent<UIRefrence>();
            // The row prefab's UIRefrence slots map as slot 0 to description, slot 1 to name and
            // slot 2 to status.
            UILabel goID = reference.objs[0].GetComponent<UILabel>();
			goID.text = data.desc;

            UILabel goChar = reference.objs[1].GetComponent<UILabel>();
            goChar.text = data.name;

            UILabel goCheck = reference.objs[2].GetComponent<UILabel>();
            // Only two states exist: busy shows red busy text, and anything else shows green
            // new-server text.
            if (data.isBusy)
            {
                goCheck.text = TxtConstants.TXT_SERVERSTATUS_BUSY;
                goCheck.color = Color.red;
            }
            else
            {
                goCheck.text = TxtConstants.TXT_SERVERSTATUS_NEW;
                goCheck.color = Color.green;
            }

			UIButtonMessageWithArg subButton = go.GetComponent<UIButtonMessageWithArg>();
            // The argument is the position in listData as a string, for example "2" for the third
            // server, so it can be matched back to the list.
            subButton.args = index + "";
            index++;
        }

        // Asks the grid to lay the new rows out on its next update rather than at once.
        listRoot.repositionNow = true;
	}
}
