/*
 * Dialog box with left and right hero portraits, a name line and a text line. Each setter
 * activates its object if it is inactive and then sets the sprite or label. Closing plays the
 * cancel sound, and once the close completes the panel is removed from UIPopManager's stack.
 */
using UnityEngine;
using ui;

public class UIOffMsgBox:UIComponent 
{
	int index;
	
	float lastTime;
	
	public GameObject heroHead1;
	
	public GameObject heroHead2;
	
	public GameObject stringDesc;
	
	public GameObject stringName;
	
	/// <summary>
	/// isLeft picks heroHead1; otherwise heroHead2 gets the sprite name.
	/// </summary>
	public void setHeroHead(string headName,bool isLeft)
	{
		if (isLeft)
		{
			if (!heroHead1.active)
			heroHead1.SetActive(true);
			UISprite sprite=heroHead1.GetComponent<UISprite>();
			sprite.spriteName=headName;
		}
		else
		{
			if (!heroHead2.active)
			heroHead2.SetActive(true);
			UISprite sprite=heroHead2.GetComponent<UISprite>();
			sprite.spriteName=headName;
		}
	}
	
	public void setHeroName(string heroName)
	{
		if (!stringName.active)
		stringName.SetActive(true);
		UILabel stead=stringName.GetComponent<UILabel>();
		stead.text=heroName;
	}
	
	public void setHeroTxt(string txt)
	{
		if (!stringDesc.active)
		stringDesc.SetActive(true);
		UILabel stead=stringDesc.GetComponent<UILabel>();
		stead.text=txt;		
	}
	
	#region overwrite base
	public override void onCloseComplete()
	{
		// The popup stack is updated before the base close handling.
		UIPanel pan=GetComponent<UIPanel>();
		ui.UIPopManager.getInstence().popWindows(pan);
		base.onCloseComplete();
	}
	
	#endregion
	
	#region events
	
	void closeWindows()
	{
		UIButtonTools.onButtonCancel();
		close();
	}
	#endregion
}
