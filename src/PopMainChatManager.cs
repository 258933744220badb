/*
 * Runs the chat pop-up, which has a world-channel tab and a private (whisper) tab. Showing either
 * tab sends a query and starts the waiting indicator. The observer methods, reached through the
 * ClientNotifier binding made in onInstantiated, stop the indicator and rebuild the recycle list
 * from LocalCache when the reply arrives. Sending a world message checks a rate limit and the text
 * length, then either uses the free daily quota or charges a price. Clicking a row opens a second
 * pop-up whose callbacks either make that player the private target, switching to the private tab,
 * or add them to the blacklist. destory releases the notifier binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using COTK;
using COTK.Utils;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using model;
using model.hero;
using ui;
using utils;

public class PopMainChatManager : PopManager
{
    protected const string UI_PREFAB = "PopMainChatMenu";
        
    /// <summary>
    /// The recycling list view found under the window; its rows are produced by transToGameobject.
    /// </summary>
    protected RecycleList itemList;
    protected PopMainChatMenu menu;
    protected GameObject window;
    protected OnEvent itemCallBack;
    
    /// <summary>
    /// Positions in each row's UIRefrence.objs array, used by transToGameobject to reach the
    /// labels, the avatar holder and the sent marker.
    /// </summary>
    private static readonly int ITEM_NAME = 0;
    private static readonly int ITEM_DESC = 1;
    private static readonly int ITEM_POS = 2;
    private static readonly int ITEM_RES = 3;
    private static readonly int ITEM_IMGRES = 4;
    private static readonly int ITEM_TIME = 5;
    private static readonly int ITEM_SEND = 6;

    /// <summary>
    /// Tab indices; onTabClick parses them from the tab button's string argument, so "0" selects
    /// the world tab and "1" the private tab.
    /// </summary>
    private static readonly int TAB_ALL = 0;
    private static readonly int TAB_PRIVATE = 1;
    private int currentTabIndex = TAB_ALL;
    /// <summary>
    /// Records each head object placed in a row once; the Contains check skips duplicates.
    /// </summary>
    private List<GameObject> cachedHead = new List<GameObject>();

    /// <summary>
    /// Time.time of the last world send, compared in checkChatMessegeValid; only onAllSendClick
    /// updates it.
    /// </summary>
    private float lastSendTime = 0;
    /// <summary>
    /// The private chat target; it is null until onPrivateChat sets it, and onPrivateSendClick
    /// refuses to send while it is null.
    /// </summary>
    private ChatMessage chatPlayer = null;

    public PopMainChatManager()
    {
    }
    public override void open(object arg)
    {
        UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
    }

    private void onOpenCompleted(GameObject go)
    {

    }
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainChatMenu>();
            itemList = this.window.GetComponentInChildren<RecycleList>();

            menu.registerItemButton(onItemClick);
            menu.registerCloseButton(close);
            menu.registerTabButton(onTabClick);
            menu.registerAllSendButton(onAllSendClick);
            menu.registerPrivateSendButton(onPrivateSendClick);

            // Binding lets ClientNotifier reach the methods marked COTK.Observer below; destory
            // undoes it with Unbind.
            ClientNotifier.Instance().Bind<PopMainChatManager>(this);

            initData();
            // Starts the first query for the current tab, which is the world tab by default.
            showList(currentTabIndex);
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            menu.setAllCost(""+GlobalVar.SendMessagePrice);
            int max_chat_times = Calculation.Instance().GetMaxDailyChatTimes(LocalCache.Gamer.VIPLevel);
            // Shows the free messages left; for example, a maximum of 10 with 4 used shows "(6)".
            // Once usage reaches the maximum, the cost marker replaces the free marker.
            menu.setChatTimes("(" + (max_chat_times - LocalCache.Gamer.DailyChatTimes) + ")");
            if (LocalCache.Gamer.DailyChatTimes >= max_chat_times)
            {
                menu.chatFree.SetActive(false);
                menu.chatCost.SetActive(true);
            }
            else
            {
                menu.chatFree.SetActive(true);
                menu.chatCost.SetActive(false);
            }
            
            if (chatPlayer != null)
            {
                menu.setPrivateName(chatPlayer.GamerName);
            }
            else
            {
                menu.setPrivateName(string.Empty);
            }
        }
    }
 
    private void initList()
    {
        if (menu != null)
        {
            // The list is hidden first, and each branch shows it again after setting its content.
            itemList.gameObject.SetActive(false);

            if (currentTabIndex == TAB_ALL)
            {
                itemList.gameObject.SetActive(true);
                itemList.setTransformFunction(transToGameobject);

                // ToList makes a new list, so sorting by CreateTime does not reorder the cached
                // channel itself.
                List<ChatMessage> list = LocalCache.ChannelMessageTable[GlobalVar.ChannelWorld].ToList();
                list.Sort(new SortComparator<ChatMessage, DateTime>(q => q.CreateTime, true));
                itemList.setContent<ChatMessage>(list);
            }
            else if (currentTabIndex == TAB_PRIVATE)
            {
                itemList.gameObject.SetActive(true);
                itemList.setTransformFunction(transToGameobject);
                
                List<ChatMessage> list = LocalCache.WhisperMessageList.ToList();
                list.Sort(new SortComparator<ChatMessage, DateTime>(q => q.CreateTime, true));
                itemList.setContent<ChatMessage>(list);
                // After the whispers are shown, the last private chat is updated and
                // WhisperListCheckerUpdate is broadcast to all listeners.
                UIDataManager.getInstance().updateLastPrivateChat();
                
                ClientNotifier.Instance().NotifyAll(NotifyType.WhisperListCheckerUpdate, null);
            }
            else
            {
                itemList.gameObject.SetActive(true);
                itemList.setTransformFunction(transToGameobject);
                itemList.setContent<ChatMessage>(LocalCache.ChannelMessageTable[GlobalVar.ChannelWorld]);
            }
        }
    }

    /// <summary>
    /// Row factory for RecycleList. It handles only ChatMessage items and always uses cache queue
    /// 0. It fills and returns a dequeued row, and returns null when the queue is empty or the item
    /// is of another type, so it never creates new rows itself.
    /// </summary>
    protected GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is ChatMessage)
        {
            cacheIdx = 0;
            var cache = caches[cacheIdx];
            if (cache.Count > 0)
            {
                var gameobj = cache.Dequeue();
                ChatMessage item = (ChatMessage)obj;
                // The row's button argument is the sender's GamerID as a string; onItemClick
                // parses it back into a Guid.
                gameobj.GetComponent<UIButtonMessageWithArg>().args = "" + item.GamerID;
                var refer = gameobj.GetComponent<UIRefrence>();
                // On the private tab, messages the player sent show the sent marker and hide the
                // image and the avatar holder.
                if (item.IsSend && currentTabIndex == TAB_PRIVATE)
                {
                    refer.objs[ITEM_SEND].SetActive(true);
                    refer.objs[ITEM_IMGRES].SetActive(false);
                    refer.objs[ITEM_POS].SetActive(false);
                }
                else
                {
                    refer.objs[ITEM_SEND].SetActive(false);
                    refer.objs[ITEM_IMGRES].SetActive(true);
                    refer.objs[ITEM_POS].SetActive(true);
                }
                refer.objs[ITEM_NAME].GetComponent<UILabel>().text = item.GamerName;
                refer.objs[ITEM_DESC].GetComponent<UILabel>().text = item.Content;
                refer.objs[ITEM_RES].GetComponent<UILabel>().text = "" + item.Level;
                refer.objs[ITEM_TIME].GetComponent<UILabel>().text = item.CreateTime.ToShortTimeString();
                
                // A missing or empty Avatar falls back to ID 1; a non-numeric Avatar makes
                // int.Parse throw.
                int avatarID = 1;
                if (item.Avatar != null && !item.Avatar.Equals(string.Empty))
                {
                    avatarID = int.Parse(item.Avatar);
                }
                HeroContainer cont = HeroUtils.convertToHeroContainer(avatarID, 0, 0, null, 0);
                HeroHeadComponent child = null;

                refer.objs[ITEM_POS].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
                parts.Add(HeroHeadComponent.HeroHeadPart.commonBG);
                // A reused row may already hold a head under the avatar holder, which is then
                // updated in place; otherwise a head is taken from ComponentCache and reset to the
                // holder's origin at unit scale.
                if (refer.objs[ITEM_POS].transform.childCount > 0)
                {
                    Transform childTran = refer.objs[ITEM_POS].transform.GetChild(0);
                    child = childTran.GetComponent<HeroHeadComponent>();
                    child.setHeadWithArgs(cont, parts);
                }
                else
                {
                    child = ComponentCache.GetInstance().Take<HeroHeadComponent>(refer.objs[ITEM_POS], "");
                    child.transform.localPosition = Vector3.zero;
                    child.transform.localScale = Vector3.one;
                    child.setHeadWithArgs(cont, parts);
                }
                
                if (!cachedHead.Contains(child.gameObject))
                {
                    cachedHead.Add(child.gameObject);
                }
                return gameobj;
            }
        }
        return null;
    }

    private void onTabClick(object arg)
    {
        // Ignores null and clicks on the tab already shown, so no duplicate query is sent.
        if (arg == null)
        {
            return;
        }
        // The argument must be a numeric string; for example, "1" selects the private tab.
        int index = int.Parse((string)arg);
        if (index == currentTabIndex)
        {
            return;
        }

        currentTabIndex = index;
        showList(currentTabIndex);
    }

    /// <summary>
    /// For the world and private tabs, the list is filled only when the reply triggers
    /// QueryMessageDone or QueryWhisperDone; any other index fills it straight away.
    /// </summary>
    private void showList(int index)
    {
        menu.showTab(index);
        if (index == TAB_ALL)
        {
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.QueryMessageList(GlobalVar.ChannelWorld);
        }
        else if (index == TAB_PRIVATE)
        {
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.QueryWhisperList();
        }
        else
        {
            initList();
        }
    }
    
    [COTK.Observer(COTK.NotifyType.MessageListUpdate)]
    public void QueryMessageDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();

        initList();
    }

    [COTK.Observer(COTK.NotifyType.WhisperListUpdate)]
    public void QueryWhisperDone(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        
        initList();
    }

    [COTK.Observer(COTK.NotifyType.DailyChatTimesUpdate)]
    public void ChatTimesUpdateDone(GameEvent evt)
    {
        initData();
    }

    private bool checkChatMessegeValid(string txt)
    {
        // Requires at least ChatMessageInterval + 1 seconds between sends; with an interval of 5,
        // a send at time 10 blocks further sends until time 16.
        if (Time.time - lastSendTime < GlobalVar.ChatMessageInterval + 1)
        {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_FAST);
            return false;
        }

        // Length is measured by TextUtil.getStringLength and must be between 1 and 55 inclusive.
        int len = TextUtil.getStringLength(txt);
        if (len < 1 || len > 55)
        {
            TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_LONG);
            return false;
        }

        return true;
    }
    
    private void onAllSendClick(object arg)
    {
        if (!checkChatMessegeValid(menu.LabelAllSend.text))
        {
            return;
        }

        // Within the daily free quota the message is always sent; after the quota, it is sent only
        // if checkHaveEnoughResource confirms SendMessagePrice in RMB.
        bool send = false;
        int max_chat_times = Calculation.Instance().GetMaxDailyChatTimes(LocalCache.Gamer.VIPLevel);
        if (LocalCache.Gamer.DailyChatTimes >= max_chat_times)
        {
            if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(GlobalVar.SendMessagePrice, GameValueType.RMB, true))
            {
                send = true;
            }
        }
        else
        {
            send = true;
        }
        
        if (send)
        {
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.SendMessage(GlobalVar.ChannelWorld, menu.LabelAllSend.text);
            // The timestamp is set when the request goes out, not when a reply arrives.
            lastSendTime = Time.time;
        }
    }

    private void onPrivateSendClick(object arg)
    {
        // A target must first be chosen through onPrivateChat; the rate and length checks run
        // after that.
        if (arg != null)
        {
            if (chatPlayer == null)
            {
                TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_LOCK);
                return;
            }
            if(!checkChatMessegeValid(menu.LabelPrivateSend.text))
            {
                return;
            }
            Guid gamerID = chatPlayer.GamerID;
            WaitingManager.getInstance().StartConnecting();
            COTK.Controllers.DataSender.ChatToFriend(gamerID, menu.LabelPrivateSend.text);
        }
    }

    private void onItemClick(object arg)
    {
        if (arg != null)
        {
            // The argument is the GamerID string set in transToGameobject; new Guid throws on a
            // malformed string.
            string tag = (string)arg;
            Guid guid = new Guid(tag);

            // Rows from blacklisted players and from the player themselves do not open the player
            // pop-up.
            if (CollectionHelper.Has<SocialGamer>(LocalCache.Gamer.BlackList, s => s.GamerID == guid))
            {
                TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_BLACK);
                return;
            }
            if (guid == LocalCache.Gamer.GamerID)
            {
                TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_SELF);
                return;
            }

            ChatMessage temp = null;
            if (currentTabIndex == TAB_PRIVATE)
            {
                // The first message from that gamer in the current tab's source supplies the
                // pop-up data.
                temp = LocalCache.WhisperMessageList.Find(c => { return c.GamerID == guid; });
            }
            else
            {
                temp = LocalCache.ChannelMessageTable[GlobalVar.ChannelWorld].Find(c => { return c.GamerID == guid; });
            }
            if (temp == null)
            {
                return;
            }
            
            // PopMainChatSingleManager.open reads this order: message, private-chat callback,
            // blacklist callback.
            List<object> args = new List<object>();
            args.Add(temp);
            args.Add(new OnEvent(onPrivateChat));
            args.Add(new OnEvent(onBlackList));
            MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainChatSingleControl", args, false, false);
        }
    }

    /// <summary>
    /// Called by the single pop-up with its stored message. It sets the private target and
    /// refreshes the name label, and it switches tabs only when the world tab is showing.
    /// </summary>
    private void onPrivateChat(object arg)
    {
        if (arg != null)
        {
            chatPlayer = (ChatMessage)arg;
            if (chatPlayer != null)
            {
                initData();
                if (currentTabIndex == TAB_ALL)
                {
                    currentTabIndex = TAB_PRIVATE;
                    showList(currentTabIndex);
                }
            }
        }
    }

    private void onBlackList(object arg)
    {
        if (arg != null)
        {
            // The blocked player is not made the private target.
            ChatMessage blocked = (ChatMessage)arg;
            if (blocked != null)
            {
                WaitingManager.getInstance().StartConnecting();
                // The reply arrives at addBlackList, which stops the waiting indicator.
                COTK.Controllers.DataSender.AddBlackList(blocked.GamerID);
            }
        }
    }

    [COTK.Observer(COTK.NotifyType.BlackListUpdate)]
    public void addBlackList(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        TipsManager.GetInstance().ShowTips(TxtConstants.TXT_CHAT_WARINING_BLACK);
    }

    public override void destory(object arg)
    {
        // Releases the Bind made in onInstantiated before the menu is closed and the object
        // destroyed.
        ClientNotifier.Instance().Unbind<PopMainChatManager>(this);

        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }
}
