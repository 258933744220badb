/*
 * Shows a popup listing the local gamer's Activity quests and lets the player view one, jump to
 * its redirection target or complete it. open loads three prefabs together, and each instantiation
 * callback sets a loaded flag. Update runs initData only once the menu, hero-head and equip-item
 * prefabs have all arrived and a refresh is pending. initData builds a fresh clone of the list
 * root, fills it with item objects taken from the menu's cache or newly instantiated, and shows
 * the first quest. Quest accept and complete notifications arrive through the ClientNotifier
 * binding and set needRefresh, so the list is rebuilt on a later frame; completion also opens a
 * reward popup.
 */
using UnityEngine;
using System.Collections.Generic;
using ui;
using model;
using CYMEZO.UIData;
using CYMEZO.Game;
using DrasaNia.Framework;
using COTK.Controllers;
using COTK;

public class PopActiveManager : NUIManager
{

    /// <summary>
    /// Prefab names passed to openUI in this order, which must match the callback array built in
    /// open.
    /// </summary>
    protected const string PANEL_PREFAB = "PopActiveMenu";
    protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
    protected const string EQUIPITEM_PREFAB = "equipItemMergePrefab";
    /// <summary>
    /// Atlas prefab arrays taken from the loaded helper prefabs; transToGameobject reads element 1
    /// of each, so each needs at least two entries.
    /// </summary>
    protected GameObject[] heroItems;
    protected GameObject[] equipItems;
    protected HeroHeadPrefab heroList;
    protected EquipItemPrefab equipMergeList;
    protected GameObject windowPanel;
    protected GameObject windowBG;
    protected PopActiveMenu panelmenu;
    /// <summary>
    /// Each is set by its instantiation callback, and Update waits for all three before building
    /// the list.
    /// </summary>
    private bool MenuLoaded;
    private bool HeadLoaded;
    private bool ItemLoaded;
    /// <summary>
    /// Set when the list must be rebuilt and cleared by Update after initData runs, so several
    /// requests in one frame cause a single rebuild.
    /// </summary>
    private bool needRefresh;
    private PopRewardPanel RewardPanel;

    /// <summary>
    /// Clone of panelmenu.listRoot made on every initData; clearData and showQuest find the current
    /// grid through it.
    /// </summary>
    private GameObject rootView;

    /// <summary>
    /// Item objects in display order; each item's position here equals the index string stored in
    /// its button args.
    /// </summary>
    protected List<GameObject> listBtn = new List<GameObject>();
    /// <summary>
    /// Index into listBtn of the quest shown in the detail area; -1 means none is shown.
    /// </summary>
    private int currentQuestIndex = -1;

    public override void open(object arg)
    {
        // Binding lets the Observer-attributed methods below receive quest notifications; destory
        // unbinds.
        ClientNotifier.Instance().Bind<PopActiveManager>(this);
        {
            string[] toOpen = { PANEL_PREFAB, HEROITEM_PREFAB, EQUIPITEM_PREFAB };
            OnInstantiateOver[] toAction = { onPanelInstantiated, onHeroItemInstantiated, onEquipItemInstantiated };
            // openUI is given each prefab with the callback at the same array position;
            // onOpenCompleted does nothing.
            UIManager.getInstance().openUI(toOpen, onOpenCompleted,
                 toAction
                , anchor);
        }

    }


    public override void destory(object arg)
    {
        ClientNotifier.Instance().Unbind<PopActiveManager>(this);
        listBtn.Clear();
        if (heroList != null)
        {
            heroList.close();
        }
        if (equipMergeList != null)
        {
            equipMergeList.close();
        }
        if (RewardPanel != null)
        {
            RewardPanel.close(null);
        }
        if (panelmenu != null)
        {
            // Items go back to cacheRoot before the menu closes, because clearData reads
            // panelmenu.cacheRoot.
            clearData();
            panelmenu.close();
        }



        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Hides by moving the menu and any reward popup 3000 units up instead of deactivating them;
    /// reopen moves them back to the origin.
    /// </summary>
    public override void hide(object arg)
    {
        if (RewardPanel != null)
        {
            RewardPanel.transform.localPosition = new Vector3(0, 3000, 0);
        }
        if (panelmenu != null)
        {
            panelmenu.transform.localPosition = new Vector3(0, 3000, 0);
        }

    }

    public override void reopen(object arg)
    {
        if (RewardPanel != null)
        {
            RewardPanel.transform.localPosition = Vector3.zero;
        }
        if (panelmenu != null)
        {
            panelmenu.transform.localPosition = Vector3.zero;
        }

    }


    void Update()
    {
        // Building here rather than in the callbacks keeps initData from running before all three
        // prefabs are loaded.
        if (needRefresh && MenuLoaded && ItemLoaded && HeadLoaded)
        {
            initData();
            needRefresh = false;
        }
    }


    /// <summary>
    /// Rebuilds the list from scratch: fetches the gamer's Activity quests, replaces the previous
    /// clone with a new one, adds one item per quest, then shows the first quest or hides the
    /// detail area when there are none.
    /// </summary>
    private void initData()
    {
        if (panelmenu != null)
        {
            listBtn = new List<GameObject>();

            List<QuestProgress> qpList = new List<QuestProgress>();
            qpList = QuestHelper.GetQuestList(LocalCache.Gamer, QuestType.Activity);

            if(rootView != null)
            {
                
                // Destroying the old clone also destroys the item objects still parented under its
                // grid; only objects in cacheRoot remain for reuse.
                GameObject.Destroy(rootView);
            }
            // The clone takes the template's parent and local position so it occupies the same
            // place on screen, with scale reset to 1.
            rootView = Instantiate(panelmenu.listRoot) as GameObject;
            rootView.transform.parent = panelmenu.listRoot.transform.parent;
            rootView.transform.localPosition = panelmenu.listRoot.transform.localPosition;
            rootView.transform.localScale = new Vector3(1, 1, 1);
            UIGrid tempGrid = rootView.GetComponentInChildren<UIGrid>();
            UIScrollView tempScrollview = rootView.GetComponentInChildren<UIScrollView>();


            int i = 0;
            foreach (QuestProgress progress in qpList)
            {
                Transform child = null;
                // Reuses a parked item when cacheRoot has one, otherwise instantiates the
                // template; taking child 0 works because re-parenting below removes it from
                // cacheRoot.
                if (panelmenu.cacheRoot.transform.childCount > 0)
                {
                    child = panelmenu.cacheRoot.transform.GetChild(0);
                }
                else
                {
                    child = ((GameObject)Instantiate(panelmenu.listItem)).transform;
                }


                child.gameObject.SetActive(true);
                UIDragScrollView drag = child.GetComponent<UIDragScrollView>();
                // Each item must drag the new clone's scroll view, not the template's.
                drag.scrollView = tempScrollview;     
                UIButtonMessageWithArg msg = child.GetComponent<UIButtonMessageWithArg>();
                // The click argument is the item's position as text; the third quest gets "2",
                // which onQuestClick parses back into a listBtn index.
                msg.args = i + "";

                UIRefrence refrence = child.GetComponent<UIRefrence>();
                // The QuestProgress is kept on the item so showQuest and the button handlers can
                // read it back.
                refrence.data = progress;

                refrence.objs[0].GetComponent<UILabel>().text = progress.Data.Name;
                listBtn.Add(child.gameObject);

                child.parent = tempGrid.transform;
                child.localPosition = Vector3.zero;
                child.localScale = new Vector3(1, 1, 1);
                i++;

            }

            // Asks the grid to lay out the new children.
            tempGrid.repositionNow = true;
            if (i <= 0)
            {

                panelmenu.showQuestDetail(false);
            }
            else
            {

                panelmenu.showQuestDetail(true);
                // Resetting to -1 gets showQuest(0) past its same-index check, so details refresh
                // even if quest 0 was shown before the rebuild.
                currentQuestIndex = -1;
                showQuest(0);
            }


        }

    }

    /// <summary>
    /// Parks every item from the current grid, deactivated, in cacheRoot for initData to reuse; the
    /// loop always takes child 0 because re-parenting removes it from the grid and shifts the rest
    /// down.
    /// </summary>
    private void clearData()
    {
        UIGrid tempGrid = rootView.GetComponentInChildren<UIGrid>();
        if (tempGrid.transform.childCount > 0)
        {
            while (tempGrid.transform.childCount > 0)
            {
                Transform child = tempGrid.transform.GetChild(0);
                child.parent = panelmenu.cacheRoot.transform;
                child.gameObject.SetActive(false);

            }
        }

       

    }

    private void onOpenCompleted(GameObject go)
    {

    }

    /// <summary>
    /// Keeps the hero-head helper, which destory closes, and its atlas prefab array.
    /// </summary>
    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = (HeroHeadPrefab)heroItem.GetComponent<HeroHeadPrefab>();
            heroItems = heroList.atlasPrefab;
            HeadLoaded = true;

        }
    }

    private void onEquipItemInstantiated(GameObject equipItem)
    {
        if (equipItem != null)
        {
            equipMergeList = (EquipItemPrefab)equipItem.GetComponent<EquipItemPrefab>();
            equipItems = equipMergeList.atlasPrefab;
            ItemLoaded = true;

        }
    }

    /// <summary>
    /// Wires the menu buttons to this manager, hides the detail area until there is data and queues
    /// the first build, which still waits in Update for the other two prefabs.
    /// </summary>
    private void onPanelInstantiated(GameObject window)
    {
        windowPanel = window;
        if (windowPanel != null)
        {

            panelmenu = (PopActiveMenu)windowPanel.GetComponent<PopActiveMenu>();
            panelmenu.registForwardClick(new OnEvent(onForwardClick));
            panelmenu.registFinishClick(new OnEvent(onFinishClick));
            panelmenu.registQuestClick(new OnEvent(onQuestClick));
            panelmenu.registCloseClick(new OnEvent(close));
            panelmenu.showQuestDetail(false);
            MenuLoaded = true;
            needRefresh = true;


        }
    }

    /// <summary>
    /// Fills the detail component for a QuestProgress using element 1 of each atlas prefab array;
    /// any other object type is ignored.
    /// </summary>
    protected void transToGameobject(object obj, Transform cacheObj, UIGrid grid)
    {
        if (obj is CYMEZO.Game.QuestProgress)
        {
            Transform tran = cacheObj;
            QuestProgress data = (QuestProgress)obj;
            panelmenu.detailRoot.GetComponent<QuestComponent>().setQuest(data, heroItems[1], equipItems[1], 0);


        }
    }

    /// <summary>
    /// arg is the index string stored on the item's button; int.Parse throws on non-numeric text.
    /// </summary>
    void onQuestClick(object arg)
    {
        if (arg != null)
        {
            string str = (string)arg;
            int index = int.Parse(str);

            showQuest(index);


        }
    }


    /// <summary>
    /// Requires a selected quest, that is a currentQuestIndex within listBtn; hands the quest's
    /// redirection target to RedirectionManager together with windowBG.
    /// </summary>
    void onForwardClick(object arg)
    {
        GameObject go = listBtn[currentQuestIndex];
        UIRefrence refrence = go.GetComponent<UIRefrence>();
        CYMEZO.Game.QuestProgress data = (CYMEZO.Game.QuestProgress)refrence.data;

        Redirection red = data.Data.Redirection;
        RedirectionManager.UIRedirection(red, windowBG);
    }


    /// <summary>
    /// Starts the waiting indicator and sends a completion request; onQuestComplete stops the
    /// indicator when the notification arrives.
    /// </summary>
    void onFinishClick(object arg)
    {
        GameObject go = listBtn[currentQuestIndex];
        UIRefrence refrence = go.GetComponent<UIRefrence>();
        CYMEZO.Game.QuestProgress data = (CYMEZO.Game.QuestProgress)refrence.data;

        if (data != null)
        {
            WaitingManager.getInstance().StartConnecting();
            DataSender.CompleteQuest(data);
        }
    }

    /// <summary>
    /// Called through the ClientNotifier binding; the first event argument is the quest ID used to
    /// look up the rewards.
    /// </summary>
    [Observer(NotifyType.QuestComplete)]
    public void onQuestComplete(GameEvent evt)
    {
        WaitingManager.getInstance().StopConnecting();
        int questID = (int)evt.getArgs()[0];
        QuestSource source = SourceCache<QuestSource>.GetSource(questID);
        // Reward box arguments in a fixed order: reward list, reward item list, the onFinishOver
        // callback, then experience.
        List<object> args = new List<object>();
        args.Add(source.RewardList);
        args.Add(source.RewardItemList);
        args.Add(new OnEvent(onFinishOver));
        args.Add(source.RewardExp);
        RewardPanel = (PopRewardPanel)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl", args, false, false);


        // Queues a rebuild so the list reflects the quest state after completion.
        needRefresh = true;

    }

    /// <summary>
    /// A newly accepted quest may be an Activity quest, so a rebuild is queued.
    /// </summary>
    [Observer(NotifyType.QuestAccept)]
    public void onQuestAdd(GameEvent evt)
    {
        needRefresh = true;

    }

    /// <summary>
    /// Callback handed to the reward popup; closes it.
    /// </summary>
    void onFinishOver(object arg)
    {
        


        if (RewardPanel != null)
        {
            RewardPanel.close(null);
        }

    }

    /// <summary>
    /// Shows the quest at index in the detail area; does nothing if that quest is already shown or
    /// index is past the end of listBtn.
    /// </summary>
    protected void showQuest(int index)
    {
        if (panelmenu != null)
        {
            if (currentQuestIndex == index ||index>=listBtn.Count)
            {
                return;
            }

            currentQuestIndex = index;

            GameObject go = listBtn[currentQuestIndex];
            UIRefrence refrence = go.GetComponent<UIRefrence>();


            CYMEZO.Game.QuestProgress data = (CYMEZO.Game.QuestProgress)refrence.data;

            UIGrid tempGrid = rootView.GetComponentInChildren<UIGrid>();
 
            transToGameobject(data, go.transform, tempGrid);
        }
    }
    

}
