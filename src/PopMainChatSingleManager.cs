/*
 * Shows one chat sender's profile card. open takes the message and two callbacks, onInstantiated
 * wires the close, chat and blacklist buttons, and initData fills in the level, name, empty
 * description and avatar. Each action button closes the card and passes the stored ChatMessage,
 * not the button argument, to its callback.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using model.hero;
using ui;
using utils;

public class PopMainChatSingleManager : PopManager
{
    protected const string UI_PREFAB = "PopMainChatSingleMenu";

    protected PopMainChatSingleMenu menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    private float lastTime = 0;
    /// <summary>
    /// Taken from position 0 of the open argument; initData dereferences it without a null check.
    /// </summary>
    private ChatMessage chatPlayer;
    private OnEvent buttonBlackList;
    private OnEvent buttonPrivateChat;

    public PopMainChatSingleManager()
    {
    }
    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Expects at least three entries: the message, the private-chat callback and the
            // blacklist callback, the order in which PopMainChatManager.onItemClick builds them.
            List<object> a = (List<object>)arg;
            if (a[0] != null)
            {
                chatPlayer = (ChatMessage)a[0];
            }
            if (a[1] != null)
            {
                buttonPrivateChat = (OnEvent)a[1];
            }
            if (a[2] != null)
            {
                buttonBlackList = (OnEvent)a[2];
            }
        }
        UIManager.getInstance().openUI(new string[]{UI_PREFAB}, onOpenCompleted, new OnInstantiateOver[]{onInstantiated}, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {

    }
    
    /// <summary>
    /// Clears needRefresh once MenuLoaded is set; nothing else is refreshed here.
    /// </summary>
    private void Update()
    {
        if (needRefresh)
        {
            if (MenuLoaded)
            {
                needRefresh = false;
            }
        }
    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainChatSingleMenu>();
            menu.registerCloseClick(new OnEvent(close));
            menu.registerChatClick(new OnEvent(OnChatClick));
            menu.registerBlackListClick(new OnEvent(OnBlackListClick));
            MenuLoaded = true;
            needRefresh = true;
            initData();
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            menu.setLV(""+chatPlayer.Level);
            menu.setName(chatPlayer.GamerName);
            menu.setDesc(string.Empty);
            
            int avatarID = 1;
            // Same avatar rule as the chat rows: a missing or empty value gives 1, otherwise the
            // string is parsed as an integer.
            if (chatPlayer.Avatar != null && !chatPlayer.Avatar.Equals(string.Empty))
            {
                avatarID = int.Parse(chatPlayer.Avatar);
            }
            HeroContainer cont = HeroUtils.convertToHeroContainer(avatarID, 0, 0, null, 0);
            menu.setIcon(cont);
        }
    }

    private void OnChatClick(object arg)
    {
        close(null);
        if (buttonPrivateChat != null)
        {
            // Passes the stored message, which the chat manager takes as its new private target.
            buttonPrivateChat(chatPlayer);
        }
    }
    
    private void OnBlackListClick(object arg)
    {
        close(null);
        if (buttonBlackList != null)
        {
            // The chat manager reads the GamerID from this message to send the blacklist request.
            buttonBlackList(chatPlayer);
        }
    }
}
