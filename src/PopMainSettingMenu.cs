/*
 * Settings popup with music and sound on/off toggles and with logout, about, FAQ, wiki, web,
 * forum, blacklist and close buttons. open pushes root on the pop-window manager, runs base.open
 * and then hides logout when ChameleonSDK reports no account switching; onCloseComplete pops root.
 * Each handler returns early while isOpenedUI is false, notifies UIButtonTools and then calls the
 * callback set by its regist method. The caller reflects the audio state with showOpenSound and
 * showOpenMusic, which keep exactly one button of each on/off pair at the origin.
 */
using UnityEngine;

public class PopMainSettingMenu : UIComponent
{
    /// <summary>
    /// Each button holds one callback: calling a regist method again replaces it, and passing null
    /// turns forwarding off.
    /// </summary>
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonAboutClick;
    protected OnEvent buttonLogoutClick;
    protected OnEvent buttonMusicOnClick;
    protected OnEvent buttonMusicOffClick;
    protected OnEvent buttonSoundOnClick;
    protected OnEvent buttonSoundOffClick;
    protected OnEvent buttonFAQClick;
    protected OnEvent buttonWikiClick;
    protected OnEvent buttonBlackListClick;
    protected OnEvent buttonWebClick;
    protected OnEvent buttonForumClick;

    public UIPanel root;
    /// <summary>
    /// Each on/off pair shares one spot. The button being shown sits at the local origin and the
    /// other is moved to y = 3000, and both stay active.
    /// </summary>
    public GameObject objButtonSoundOn;
    public GameObject objButtonSoundOff;
    public GameObject objButtonMusicOn;
    public GameObject objButtonMusicOff;
    public GameObject objButtonLogout;
    public GameObject objButtonWiki;

	public override void  open ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
		base.open ();
        // This runs after base.open on every opening. Logout is only ever deactivated here and
        // never reactivated, so once hidden it stays inactive for the life of this object.
        if (objButtonLogout != null && !chameleon.ChameleonSDK.isSupportSwitchAccount())
        {
            objButtonLogout.SetActive(false);
        }
	}
	public override void  onOpenComplete ()
	{
		base.onOpenComplete ();
	}

	public override void  onCloseComplete ()
	{
        ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}


    public void registBlackListClick(OnEvent buttonBlackListClick)
    {
        this.buttonBlackListClick = buttonBlackListClick;
    }
    public void registWikiClick(OnEvent buttonWikiClick)
    {
        this.buttonWikiClick = buttonWikiClick;
    }
    public void registFAQClick(OnEvent buttonFAQClick)
    {
        this.buttonFAQClick = buttonFAQClick;
    }
    public void registWebClick(OnEvent buttonWebClick)
    {
        this.buttonWebClick = buttonWebClick;
    }
    public void registForumClick(OnEvent buttonForumClick)
    {
        this.buttonForumClick = buttonForumClick;
    }

    public void registAboutClick(OnEvent buttonAboutClick)
    {
        this.buttonAboutClick = buttonAboutClick;
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registLogoutClick(OnEvent buttonLogoutClick)
    {
        this.buttonLogoutClick = buttonLogoutClick;
    }

    public void registMusicOnClick(OnEvent buttonMusicOnClick)
    {
        this.buttonMusicOnClick = buttonMusicOnClick;
    }


    public void registMusicOffClick(OnEvent buttonMusicOffClick)
    {
        this.buttonMusicOffClick = buttonMusicOffClick;
    }

    public void registSoundOnClick(OnEvent buttonSoundOnClick)
    {
        this.buttonSoundOnClick = buttonSoundOnClick;
    }

    public void registSoundOffClick(OnEvent buttonSoundOffClick)
    {
        this.buttonSoundOffClick = buttonSoundOffClick;
    }
    /// <summary>
    /// Blacklist and close report a cancel to UIButtonTools and the other handlers report a click.
    /// The handlers without a parameter pass null to their callbacks.
    /// </summary>
    private void onBlackListClick() 
    {      
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonCancel();

        if (buttonBlackListClick != null)
        {
            buttonBlackListClick(null);
        }
        Debug.Log("onBlackListClick");
    }

    private void onCloseClick() 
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

    /// <summary>
    /// Wiki, FAQ, web, forum and about all follow the same steps: the isOpenedUI guard, a click
    /// notice, then forwarding null.
    /// </summary>
    private void onWikiClick()
    {

        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonWikiClick != null)
        {
            buttonWikiClick(null);
        }
        Debug.Log("onWikiClick");
    }

    private void onFAQClick()
    {

        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonFAQClick != null)
        {
            buttonFAQClick(null);
        }
        Debug.Log("onFAQClick");
    }
    
    private void onWebClick()
    {

        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonWebClick != null)
        {
            buttonWebClick(null);
        }
        Debug.Log("onWebClick");
    }

    private void onForumClick()
    {

        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonForumClick != null)
        {
            buttonForumClick(null);
        }
        Debug.Log("onForumClick");
    }

    private void onAboutClick() 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

		if(buttonAboutClick != null)
		{
			buttonAboutClick(null);
		}
        Debug.Log("onAboutClick");
    }

    /// <summary>
    /// The logout and audio handlers take the click argument and pass it unchanged to their
    /// callbacks.
    /// </summary>
    private void onLogoutClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

		if(buttonLogoutClick != null)
		{
			buttonLogoutClick(arg);
		}
        Debug.Log("onLogoutClick:");
	}

    private void onMusicOnClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonMusicOnClick != null)
        {
            buttonMusicOnClick(arg);
        }
        Debug.Log("onMusicOnClick:");
	}

    private void onMusicOffClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonMusicOffClick != null)
        {
            buttonMusicOffClick(arg);
        }
        Debug.Log("onMusciOffClick:");
	}

    private void onSoundOnClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonSoundOnClick != null)
        {
            buttonSoundOnClick(arg);
        }
        Debug.Log("onSoundOnClick:");
	}

    private void onSoundOffClick(object arg) 
    {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

        if (buttonSoundOffClick != null)
        {
            buttonSoundOffClick(arg);
        }
        Debug.Log("onSoundOffClick:");
	}

    /// <summary>
    /// With true, the sound-on button is placed at the origin and sound-off is moved away; with
    /// false, the two swap. For example, showOpenSound(false) leaves objButtonSoundOff at the
    /// origin and objButtonSoundOn at y = 3000.
    /// </summary>
    public void showOpenSound(bool isShow)
    {
        if (isShow)
        {
            objButtonSoundOn.transform.localPosition = Vector3.zero;
            objButtonSoundOff.transform.localPosition = new Vector3(0f, 3000f, 0f);
        }
        else
        {
            objButtonSoundOn.transform.localPosition = new Vector3(0f, 3000f, 0f);
            objButtonSoundOff.transform.localPosition = Vector3.zero;
        }
    }

     /// <summary>
     /// Applies the same swap to the music pair, driven by the same flag convention as
     /// showOpenSound.
     /// </summary>
     public void showOpenMusic(bool isShow)
    {
        if (isShow)
        {
            objButtonMusicOn.transform.localPosition = Vector3.zero;
            objButtonMusicOff.transform.localPosition = new Vector3(0f, 3000f, 0f);
        }
        else
        {
            objButtonMusicOn.transform.localPosition = new Vector3(0f, 3000f, 0f);
            objButtonMusicOff.transform.localPosition = Vector3.zero;
        }
    }
}
