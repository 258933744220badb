/*
 * Shows a pop-up window of reward objects laid out in scrollable grids, where each entry of
 * rootGrid pairs by index with the scroll view in rootList. open registers the root panel with the
 * pop-up manager before base.open, and onCloseComplete pops it again and empties grid 0.
 * updateList swaps a grid's children for new objects and relays them out. The centre button
 * forwards clicks to the one registered callback.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 详情盒子
/// </summary>
public class UIRewardBox : UIComponent
{
	private int index;
	public GameObject stringName;
	private readonly Vector3 oldGridPos = new Vector3(-150f, 40f, 0f);
	public GameObject buttonCenter;
	protected OnEvent buttonCenterClick;
	public GameObject[] rootPos;
	public GameObject[] rootList;
	public GameObject[] rootGrid;
	public GameObject[] listItem;
	public UIPanel root;
	
	public UIRewardBox()
	{
	}

	public override void open ()
	{
		ui.UIPopManager.getInstence().pushWindows(this.root);

		this.transform.localPosition = new Vector3(0f, 0f, -3100f);
		base.open();
	}

	/// <summary>
	/// 打开UI 完毕
	/// </summary>
	public override void onOpenComplete()
	{
		base.onOpenComplete();
	}

	/// <summary>
	/// UI 关闭完毕
	/// </summary>
	public override void onCloseComplete ()
	{
		ui.UIPopManager.getInstence().popWindows(root);
		// Empties grid 0 so no reward objects stay in it after closing; grids at other indices
		// keep their children.
		updateList( new List<GameObject>(), 0, 0);
		base.onCloseComplete();
	}

	private void onCenterButtonClick ()
	{
		// Clicks are ignored unless the UI reports itself open, and the callback always receives
		// null.
		if (!isOpenedUI())
			return;
		UIButtonTools.onButtonClick ();
		if (buttonCenterClick != null)
		{
			buttonCenterClick (null);
		}
	}

	public void registCenterButtonClick(OnEvent onClick)
	{
		buttonCenterClick = onClick;
	}

	public void setTitle(string titleName)
	{
		if (!stringName.active)
			stringName.SetActive (true);
		UILabel temp = stringName.GetComponent<UILabel> ();
		temp.text = titleName;
	}
	/// <param name="index">0 全部 1 蓝图 2 掉落 3 升级</param>
	public void updateList (List<GameObject> objs, int index, int pos)
	{
		// Children are destroyed and then detached. Unity's Destroy only takes effect at the end
		// of the frame, so detaching empties the grid at once, and the Reposition below lays out
		// only the new objects.
		int child = rootGrid[index].transform.childCount;
		if (child > 0) {
			for (int i = 0; i < child; i ++) {
				Transform temp = rootGrid [index].transform.GetChild (i);
				Destroy (temp.gameObject);
			}
		}
		rootGrid[index].transform.DetachChildren();
		foreach (var obj in objs)
		{
			obj.transform.parent = rootGrid[index].transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		rootGrid [index].GetComponent<UIGrid> ().Reposition ();
		rootList [index].GetComponent<UIScrollView> ().ResetPosition ();
	}
}
