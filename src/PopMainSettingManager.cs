/*
 * Runs the settings pop-up. open asks UIManager to instantiate the prefab, and onInstantiated
 * registers one handler per button before initData sets the sound and music toggles from
 * AudioManager. The toggle handlers update the menu, change AudioManager's mute state and write
 * the choice to a persisted file under a MenuData key. Link buttons open external pages in the
 * browser, while the other buttons open further pop-ups through MainUIManager or call the SDK.
 */
using model;
using utils;

using UnityEngine;
using ui;

using view.ui;
using COTK.Plugin;

public class PopMainSettingManager : PopManager
{
    protected const string UI_PREFAB = "PopMainSettingMenu";
    protected PopMainSettingMenu menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;

    private bool isSoundOn = true;

    public PopMainSettingManager()
    {

    }

    /// <summary>
    /// OnWebClick opens this address through Application.OpenURL, and OnForumClick opens forumUrl
    /// below the same way.
    /// </summary>
    private static readonly string webUrl = "http://www.game.example";
    private static readonly string forumUrl = "http://forum.game.example/forum.php?mod=forumdisplay&fid=39";

    public override void destory(object arg)
    {
        if (menu != null)
            menu.close();

        Destroy(this.gameObject);
    }

    public override void open(object arg)
    {
        string[] prefabList = new string[1] { UI_PREFAB };
        OnInstantiateOver[] queueOvers = new OnInstantiateOver[1] { onInstantiated };
        UIManager.getInstance().openUI(prefabList, onOpenCompleted, queueOvers, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
	{

	}

    private void onInstantiated(GameObject window)
    {
        this.window = window;

        if (this.window != null)
        {
            this.menu = this.window.GetComponent<PopMainSettingMenu>();
            // close is the PopManager method, so closing goes through MainUIManager under uiname.
            menu.registCloseClick(close);
            menu.registAboutClick(OnAboutClick);
            menu.registLogoutClick(OnLogoutClick);

            menu.registMusicOffClick(OnMusicOffClick);
            menu.registMusicOnClick(OnMusicOnClick);
            menu.registSoundOffClick(OnSoundOffClick);
            menu.registSoundOnClick(OnSoundOnClick);
            menu.registForumClick(OnForumClick);
            menu.registWebClick(OnWebClick);
            menu.registFAQClick(OnFAQClick);
            menu.registWikiClick(OnWikiClick);
            menu.registBlackListClick(onBlackListClick);

            // initData runs before MenuLoaded is set and needs menu to be assigned already,
            // because it does not check menu for null.
            initData();

            MenuLoaded = true;
            needRefresh = true;
        }
    }

    private void initData()
    {
        // The wiki button is hidden here, even though OnWikiClick was registered above.
        menu.objButtonWiki.SetActive(false);

        // isMute's argument selects the channel, true for sound and false for music, which matches
        // the second argument of mute in the toggle handlers.
        bool sound = AudioManager.getInstance().isMute(true);
        // The flag passed to showOpenSound and showOpenMusic is the mute state itself; the On
        // handlers pass false and the Off handlers pass true, which keeps them consistent with
        // this initial setup.
        menu.showOpenSound(sound);

        bool music = AudioManager.getInstance().isMute(false);
        menu.showOpenMusic(music);
    }

    private void OnWikiClick(object arg)
    {
        SDK.OpenWiki();
        Debug.Log("SDK.OpenWiki() done");
    }

    private void onBlackListClick(object arg)
    {
        MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainBlackListControl");
    }

    private void OnFAQClick(object arg)
    {
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainFAQControl");
    }

    private void OnWebClick(object arg)
    {
        Application.OpenURL(webUrl);
    }

    private void OnForumClick(object arg)
    {
        Application.OpenURL(forumUrl);
    }

    private void OnAboutClick(object arg)
    {
        MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainAboutControl");
    }

    private void OnLogoutClick(object arg)
    {
        SDK.SetUpUser();
    }
    private void OnSoundOnClick(object arg)
    {
        menu.showOpenSound(false);
        AudioManager.getInstance().mute(false, true);
        // The stored value is the text "true" or "off", written by the two sound handlers; the
        // music handlers write the same pair under MenuData.MUSICON.
        PersistFileUtils.writeFile(MenuData.SOUNDON, "true");
    }

    private void OnSoundOffClick(object arg)
    {
        menu.showOpenSound(true);
        AudioManager.getInstance().mute(true, true);
        PersistFileUtils.writeFile(MenuData.SOUNDON, "off");
    }
    private void OnMusicOnClick(object arg)
    {
        menu.showOpenMusic(false);
        AudioManager.getInstance().mute(false, false);
        PersistFileUtils.writeFile(MenuData.MUSICON, "true");
    }

    private void OnMusicOffClick(object arg)
    {
        menu.showOpenMusic(true);
        AudioManager.getInstance().mute(true, false);
        PersistFileUtils.writeFile(MenuData.MUSICON, "off");
    }
}
