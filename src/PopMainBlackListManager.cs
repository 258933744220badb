/*
 * Shows the player's black list in a recycling list and lets each entry be removed. When the
 * window opens and the local black list is empty, it binds to the client notifier, starts the
 * waiting indicator and queries the server. The BlackListUpdate observer then unbinds, stops the
 * indicator and fills the list. Remove clicks take the same bind, wait and send path, so the same
 * observer rebuilds the list after a removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using utils;
using model;
using ui;
using DrasaNia.Framework;
using CYMEZO.Game;
using COTK;
using COTK.Controllers;

public class PopMainBlackListManager : PopManager
{
	protected const string UI_PREFAB = "PopMainBlackListMenu";

    protected RecycleList itemList;
    protected PopMainBlackListMenu menu;
    protected GameObject window;

    private List<GameObject> cachedHead = new List<GameObject>();

    /// <summary>
    /// Slot indices into each row's UIRefrence.objs; only the name and remove-button slots are
    /// filled here.
    /// </summary>
    private static readonly int ITEM_NAME = 0;
    private static readonly int ITEM_POS = 1;
    private static readonly int ITEM_LEVEL = 2;
    private static readonly int ITEM_RESICON = 3;
    private static readonly int ITEM_BTNREMOVE = 4;
    public PopMainBlackListManager()
    { }


    private void onOpenCompleted(GameObject go)
    {
        // A count of zero is treated as not yet loaded, so an empty black list is queried again
        // each time the window opens.
        if (LocalCache.Gamer.BlackList.Count <= 0)
        {
            ClientNotifier.Instance().Bind<PopMainBlackListManager>(this);
            WaitingManager.getInstance().StartConnecting();
            DataSender.QueryBlackList();
        }
        else
            initList();
    }
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainBlackListMenu>();
            itemList = this.window.GetComponentInChildren<RecycleList>();
            menu.registRemoveClick(onRemoveClick);
            menu.registCloseClick(close);
        }
    }
    private void initList()
    {
        if (menu != null)
        {
            itemList.gameObject.SetActive(false);
            itemList.gameObject.SetActive(true);
            itemList.setTransformFunction(transToGameobject);
            // Copies the cached black list into a List before handing it to setContent.
            List<SocialGamer> blackList = LocalCache.Gamer.BlackList.ToList();
            itemList.setContent(blackList);
        }
    }    

    [Observer(NotifyType.BlackListUpdate)]
    public void addBlackList(GameEvent evt)
    {
        ClientNotifier.Instance().Unbind<PopMainBlackListManager>(this);
        WaitingManager.getInstance().StopConnecting();
        initList();
    }

    /// <summary>
    /// Row factory for the recycle list. It takes a pooled row from cache 0, fills the name and the
    /// remove argument, and returns null for a non-SocialGamer item or an empty pool.
    /// </summary>
    protected GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is SocialGamer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[cacheIdx];
            if (cache.Count > 0)
            {
                GameObject ob = cache.Dequeue();
                //! set data into gameObject
                SocialGamer header = (SocialGamer)obj;
                UIRefrence re = ob.GetComponent<UIRefrence>();
                re.objs[ITEM_NAME].GetComponent<UILabel>().text = header.GamerName;
                // The gamer ID travels as a string through the remove button and is parsed back
                // into a Guid in onRemoveClick.
                re.objs[ITEM_BTNREMOVE].GetComponent<UIButtonMessageWithArg>().args = header.GamerID + string.Empty;

                return ob;
            }
        }
        return null;
    }

    private void onRemoveClick(System.Object arg)
    {
        if (arg != null)
        {
            string gamerID = (string)arg;
            // The argument must be a Guid string; any other text makes the Guid constructor throw
            // before a request is sent.
            System.Guid gamerGuid = new System.Guid(gamerID);
            ClientNotifier.Instance().Bind<PopMainBlackListManager>(this);
            WaitingManager.getInstance().StartConnecting();
            DataSender.RemoveBlackList(gamerGuid);
        }
    }

    public override void open(System.Object arg)
    {
        if (arg != null)
        { }
        UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
    }

    public override void destory(System.Object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }
}
