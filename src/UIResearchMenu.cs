/*
 * Research window that writes its labels and sprites through slots of a UIRefrence component on
 * the same object. The index constants pick slots in that array. The event handlers play a button
 * sound, call the registered callback if set, and log. updateSoldierList maps a flat ID onto a
 * two-column grid of nested references and greys out disabled entries. Once a close completes, the
 * panel is removed from UIPopManager's stack.
 */
using UnityEngine;

public class UIResearchMenu : UIComponent 
{
	int index;

    #region regist func

	protected OnEvent buttonCloseClick;
	protected OnEvent buttonSoldierClick;
	protected OnEvent buttonFinishClick;

	protected static string PIC_PREFIX = "soldier_";

	protected static string GIRL_PREFIX="girl";

	/// <summary>
	/// Slots in this object's UIRefrence.objs; MENU_LISTSOLDIER has no initializer and is therefore
	/// slot 0.
	/// </summary>
	protected static int MENU_LABELFINISH=1;
	protected static int MENU_LABELTOTALTIME=2;
	protected static int MENU_LABELSUB=3;
	protected static int MENU_LABELLEVELNAME=4;
	protected static int MENU_LABELLEVELNUM=5;
	protected static int MENU_LABELLEVEL=6;
	protected static int MENU_LABELTIME=7;
	protected static int MENU_IMGHEAD=8;
	protected static int MENU_UPGRADEROOT=9;

	protected static int MENU_LISTSOLDIER;

	/// <summary>
	/// Slots in each leaf UIRefrence of the list; LISTSOLDIER_IMGHEAD has no initializer and is
	/// therefore 0.
	/// </summary>
	protected static int LISTSOLDIER_LABELTRIGGER=2;

	protected static int LISTSOLDIER_IMGHEAD;
	protected static int LISTSOLDIER_LABELLEVEL=3;
	protected static int LISTSOLDIER_IMGLEVEL=4;
	protected static int LISTSOLDIER_IMGRES=5;


	/**
	 * 注册关闭按钮回调
	 **/
	public void registCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick=buttonCloseClick;
	}

	/**
	 * 注册未出征前端kind点击回调
	 **/
	public void registSoldierClick(OnEvent buttonSoldierClick)
	{
		this.buttonSoldierClick=buttonSoldierClick;
	}

	public void registFinishButton(OnEvent buttonFinishClick)
	{
		this.buttonFinishClick=buttonFinishClick;
	}


     #endregion
	
	#region overwrite base
	public override void onCloseComplete()
	{
		UIPanel pan=GetComponent<UIPanel>();
		ui.UIPopManager.getInstence().popWindows(pan);
		base.onCloseComplete();
	}
	
	#endregion


	#region event handlers	
	/**
	 * 点击科技完成按钮
	 */
	private void onFinishClick()
	{
		UIButtonTools.onButtonClick();
		if(buttonFinishClick!=null){
			buttonFinishClick(null);
		}		
		Debug.Log("onFinishClick");
	}

	/**
	 * 点击kind
	 */
	private void onSoldierClick(System.Object arg)
	{
		UIButtonTools.onButtonClick();
		// The argument must be a string or null; any other type makes this cast throw before the
		// callback runs.
		string kind=(string)arg;
		if(buttonSoldierClick!=null){
			buttonSoldierClick(arg);
		}
		Debug.Log("onSoldierClick:"+kind+" time:"+Time.time);
	}
	#endregion
	
	
	#region show/set fun
	
	/**
	 * 设置总时间
	 */
	public void setTotaltimeTxt(string txt)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		UILabel label=refrence.objs[MENU_LABELTOTALTIME].GetComponent<UILabel>();
		label.text=txt;
	}


	/**
	 *完成人数 
	 */
	public void setFinishNumTxt(string txt)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		UILabel label=refrence.objs[MENU_LABELFINISH].GetComponent<UILabel>();
		label.text=txt;
	}

	/**
	 *科技等级 
	 */
	public void setLevelNum(string txt)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		UILabel label=refrence.objs[MENU_LABELLEVELNUM].GetComponent<UILabel>();
		label.text=txt;
	}

	/**
	 *科技等级名字
	 */
	public void setLevelName(string txt)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		UILabel label=refrence.objs[MENU_LABELLEVELNAME].GetComponent<UILabel>();
		label.text=txt;
	}

	/**
	 *设置kind头像
	 */
	public void setSoldierHead(int id)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		UISprite sprite=refrence.objs[MENU_IMGHEAD].GetComponent<UISprite>();
		// The sprite name is the prefix plus the ID in decimal, so ID 12 gives "soldier_12".
		sprite.spriteName=PIC_PREFIX+id;
	}

	/**
	 *设置升级visiable
	 */
	public void setUpgradeVisiable(bool isVisiable)
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		GameObject upgradeRoot=refrence.objs[MENU_UPGRADEROOT];
		GameObject labelSub=refrence.objs[MENU_LABELSUB];
		// The upgrade root and the sub label always end in opposite states, and SetActive runs
		// only when a state actually changes.
		if(upgradeRoot.active==!isVisiable){
			upgradeRoot.SetActive(isVisiable);
		}
		if(labelSub.active==isVisiable){
			labelSub.SetActive(!isVisiable);
		}

		if(!isVisiable){//当全部有等级时，显示少女
			UISprite sprite=refrence.objs[MENU_IMGHEAD].GetComponent<UISprite>();
			sprite.spriteName=GIRL_PREFIX;
		}
	}
	
	/**
	 * 更新kind list
	 */
	public void updateSoldierList(int id,int level,bool enable,string trigger="")
	{
		UIRefrence refrence=GetComponent<UIRefrence>();
		GameObject listSoldier=refrence.objs[MENU_LISTSOLDIER];
		UIRefrence listRefrence=listSoldier.GetComponent<UIRefrence>();
		int length=listRefrence.objs.Length;
		// The list holds two columns of length rows, so IDs from length*2 up are ignored; negative
		// IDs are not checked.
		if(id>=length*2){
            return;
        }
		// With 5 rows, ID 7 gives row 2 and column 1, and ID 3 gives row 3 and column 0.
		int row=id%length;
		int column=id/length;
		UIRefrence internalRefrence=listRefrence.objs[row].GetComponent<UIRefrence>();
		UIRefrence leafRefrence=internalRefrence.objs[column].GetComponent<UIRefrence>();
		UILabel label=leafRefrence.objs[LISTSOLDIER_LABELLEVEL].GetComponent<UILabel>();
		// Levels are stored from zero and shown from one, so level 0 shows as "lv.1".
		label.text="lv."+(level+1);	

		UILabel triggerLabel=leafRefrence.objs[LISTSOLDIER_LABELTRIGGER].GetComponent<UILabel>();
		triggerLabel.text=trigger;				
		
		UIButton button=internalRefrence.objs[column].GetComponent<UIButton>();
		button.isEnabled=enable;
		// A disabled entry is greyed out; enabling it again restores its colour.
		if(!enable){
		   utils.NGUItools.SpriteChangeToGrey(button.gameObject,true);
		}else{
		   utils.NGUItools.SpriteChangeToColor(button.gameObject,Color.white,true);
		}
	}
	#endregion
}
