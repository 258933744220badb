/*
 * Runs the legend list screen. open takes an optional preselected legend id and an optional
 * background. Without a background it first opens the full-screen background prefab.
 * onBgInstantiated then pauses the main camera, hides the main menu bars and opens the list
 * prefab. onInstantiated wires the click handlers. If the hero wiki list is not cached, it
 * requests that list and waits for HeroWikiDone. Either path records a frame number, and Update
 * builds the list a frame later through initList and transToGameobject. Clicking an unlocked entry
 * opens the legend control window, and hide and destory release the items and restore the camera
 * and bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using COTK.Controllers;
using COTK.Utils;
using model;
using model.hero;
using ui;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using utils;

namespace view.ui
{
    public class UIBattleLegendManager : NUIManager
    {
        protected const string UI_PREFAB = "UIBattleLegendList";
        protected const string BG_PREFAB = "UIFullBG";
        /// <summary>
        /// The ITEM_* values are indexes into the UIRefrence.objs array of each list item.
        /// </summary>
        private static readonly int ITEM_LV = 1;
        private static readonly int ITEM_CONDITION = 2;
        private static readonly int ITEM_TIMES = 3;
        private static readonly int ITEM_POS = 4;
        private static readonly int ITEM_LOCK = 5;
        private static readonly int ITEM_ROOT_UNLOCK = 6;
        private static readonly int ITEM_ROOT_LOCK = 7;
        private static readonly int ITEM_GRID = 8;
        private static readonly int ITEM_NAME = 0;
        private static readonly int ITEM_DESC = 9;
        protected RecycleList itemList;
        protected UIBattleLegendList menu;
        protected GameObject window;
        protected OnEvent itemCallBack;
        protected GameObject windowBG;
        /// <summary>
        /// -1 means no preselection; a non-negative id from open is clicked automatically once the
        /// list window finishes opening, then reset.
        /// </summary>
        private int legendPrefixID = -1;
        protected RecycleListPosition lastPos;
        private void onOpenCompleted(GameObject go)
        {
            if (legendPrefixID >= 0)
            {
                onItemClick("" + legendPrefixID);
                legendPrefixID = -1;
            }
        }

        private void onInstantiated(GameObject window){
            this.window = window;
            if(this.window != null){
                menu = this.window.GetComponent<UIBattleLegendList>();
                menu.registItemClick(onItemClick);
                menu.registCloseClick(close);
                // With no cached wiki data, the waiting indicator is shown and this manager is
                // bound as an observer until HeroWikiDone arrives; otherwise the list build is
                // scheduled at once.
                if(LocalCache.Gamer.HeroWikiList.Count <= 0){
                    WaitingManager.getInstance().StartConnecting();
                    ClientNotifier.Instance().Bind<UIBattleLegendManager>(this);
                    DataSender.QueryHeroWikiList();
                }else{
                    frameCount = Time.frameCount;
                }
             }
        }

        #region 监听hero wiki请求
        [Observer(NotifyType.HeroWikiQuery)]
        public void HeroWikiDone(GameEvent evt)
        {
            // Unbinding means later HeroWikiQuery notifications no longer reach this manager.
            ClientNotifier.Instance().Unbind<UIBattleLegendManager>(this);
            WaitingManager.getInstance().StopConnecting();
            frameCount = Time.frameCount;
        }
        #endregion

        #region 带cache帧数再initlist
        /// <summary>
        /// Holds the frame at which a list build was requested; -1 means none is pending.
        /// </summary>
        int frameCount = -1;
        void Update()
        {
            if (menu != null)
            {
                // The build runs once the current frame is at least two past the recorded one:
                // recorded at frame 100, it runs at frame 102. It also waits until menu exists.
                if (frameCount != -1 && frameCount < Time.frameCount - 1)
                {
                    initList();
                    frameCount = -1;
                }
            }
        }
        #endregion
        
        private List<GameObject> Items = new List<GameObject>();
        private List<GameObject> Heros = new List<GameObject>();
        #region 构造列表
        private void initList()
        {
            if(menu != null){
                // Earlier items go back to CacheRoot first, so repeated builds reuse instances
                // instead of piling up.
                NGUItools.freeCacheChildern(menu.listRoot.gameObject, menu.CacheRoot);
                List<LegendSource> sourceList = SourceCache<LegendSource>.GetSourceList().ToList();
                // Legends with a negative SortOrder are left out, and the rest are ordered by
                // SortOrder.
                sourceList = sourceList.FindAll(l => {return l.SortOrder >= 0;});
                sourceList.Sort(new SortComparator<LegendSource, int>((LegendSource q) => {return q.SortOrder;}, false));
                
                // Find returns the matching id, or 0 when none matches, so > 0 means the legend is
                // an entrance. Entrance legends come first and the others follow; FindAll keeps
                // the SortOrder order within each group.
                List<LegendSource> sortList1 = sourceList.FindAll(l => {return LegendHelper.GetLegendEntrance().Find(id => id == l.LegendID) > 0;});
                List<LegendSource> sortList2 = sourceList.FindAll(l => {return LegendHelper.GetLegendEntrance().Find(id => id == l.LegendID) <= 0;});
                List<LegendSource> sortList = new List<LegendSource>();
                foreach (LegendSource s in sortList1)
                {
                    sortList.Add(s);
                }
                foreach (LegendSource s in sortList2)
                {
                    sortList.Add(s);
                }
                foreach (LegendSource s in sortList)
                {
                    // Each entry takes an instance via getCacheChild and is parented under
                    // listRoot with its position and scale reset before it is filled.
                    GameObject ins = NGUItools.getCacheChild(menu.CacheRoot, menu.listItem);
                    ins.transform.parent = menu.listRoot.transform;
                    ins.transform.localPosition = Vector3.zero;
                    ins.transform.localScale = Vector3.one;
                    transToGameobject(s, ins);
                    NGUITools.MarkParentAsChanged(ins);
                }
                // Asks the list root to lay out the new children.
                menu.listRoot.repositionNow = true;
            }
        }
        #endregion

        #region 转换至预设对象
        /// <summary>
        /// Fills the given cached item for a LegendSource and returns it; for any other object it
        /// returns null and leaves the item untouched.
        /// </summary>
        protected GameObject transToGameobject(System.Object obj, GameObject cache)
        {
            if (obj is LegendSource)
            {
                GameObject ret = cache;
                LegendSource item = (LegendSource)obj;
                // Hero id 1 is used when the legend requires no hero, so the condition text and
                // head always have a hero to show.
                int heroID = 1;
                if (item.RequireHeroID > 0) {
                    heroID = item.RequireHeroID;
                }
                HeroContainer hero = HeroUtils.convertToHeroContainer(heroID, 0, 0, null, 0);
                
                UIRefrence refer = ret.GetComponent<UIRefrence>();
                // Entrance legends carry their id as the click argument; the others carry "-1",
                // which onItemClick ignores.
                int entranceLegendID = LegendHelper.GetLegendEntrance().Find(id => id == item.LegendID);
                if (entranceLegendID > 0)
                {
        			ret.GetComponent<UIButtonMessageWithArg>().args = item.LegendID + "";
        			refer.objs[ITEM_ROOT_UNLOCK].GetComponent<UIButtonMessageWithArg>().args = item.LegendID + "";
                }
                else
                {
        			ret.GetComponent<UIButtonMessageWithArg>().args = - 1 + "";
        			refer.objs[ITEM_ROOT_UNLOCK].GetComponent<UIButtonMessageWithArg>().args = - 1 + "";
                }
                refer.objs[ITEM_NAME].GetComponent<UILabel>().text = item.Name;
                refer.objs[ITEM_LV].GetComponent<UILabel>().text = item.RequireLevel + "";
                // The star level and hero name sit between the NGUI colour tags [ffff00] and [-].
                refer.objs[ITEM_CONDITION].GetComponent<UILabel>().text =TxtConstants.TXT_GET + "[ffff00]" +hero.Hero.Data.StarLevel + TxtConstants.TXT_LEGENDUNLOCKHEROSTAR1 + hero.Hero.Data.StarLevel + TxtConstants.TXT_LEGENDUNLOCKHEROSTAR2 + hero.Hero.Data.Name + "[-]" + TxtConstants.TXT_OPEN;
                
                LegendHistory historyLegend = LocalCache.Gamer.LegendHistoryList.Find(h => h.LegendID == item.LegendID);
                // Remaining runs are the VIP maximum minus today's resets, so a maximum of 3 with
                // 1 reset shows 2; with no history the maximum is shown.
                int maxTimes = Calculation.Instance().GetLegendResetTime(LocalCache.Gamer.VIPLevel);
                if(historyLegend == null){
                    refer.objs[ITEM_TIMES].GetComponent<UILabel>().text = maxTimes + "";
                }else{
                    refer.objs[ITEM_TIMES].GetComponent<UILabel>().text = (maxTimes - historyLegend.DailyResetTimes) + "";
                }
                HeroHeadComponent ch = null;
                List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
                parts.Add(HeroHeadComponent.HeroHeadPart.commonBG);
                // A head already under ITEM_POS from an earlier build is reused; otherwise one is
                // taken from ComponentCache.
                if(refer.objs[ITEM_POS].transform.childCount > 0){
                    Transform child = refer.objs[ITEM_POS].transform.GetChild(0);
                    ch = child.GetComponent<HeroHeadComponent>();
                    ch.setHeadWithArgs(hero, parts);
                }else{
                    ch = ComponentCache.GetInstance().Take<HeroHeadComponent>(refer.objs[ITEM_POS], "");
                    ch.transform.localPosition = Vector3.zero;
                    ch.transform.localScale = Vector3.one;
                    ch.setHeadWithArgs(hero, parts);
                }
                // The head's collider is turned off so it does not take clicks.
                ch.gameObject.collider.enabled = false;
                if (entranceLegendID > 0) {
                    refer.objs[ITEM_ROOT_LOCK].SetActive(false);
                    refer.objs[ITEM_ROOT_UNLOCK].SetActive(true);
                    // Both branches set the lock icon, colour and colliders explicitly because the
                    // item may still show state from a previous legend.
                    if (item.RequireLevel > LocalCache.Gamer.Level)
                    {
                        refer.objs[ITEM_LOCK].SetActive(true);
                        NGUItools.SpriteChangeToGrey(ret, false);
                        NGUItools.SpriteChangeToGrey(refer.objs[ITEM_ROOT_UNLOCK], false);
                        ret.collider.enabled = false;
                        refer.objs[ITEM_ROOT_UNLOCK].collider.enabled = false;
                        ch.setGrey(true);
                    }
                    else
                    {
                        refer.objs[ITEM_LOCK].SetActive(false);
                        utils.NGUItools.SpriteChangeToColor(ret, Color.white, false);
                        NGUItools.SpriteChangeToColor(refer.objs[ITEM_ROOT_UNLOCK], Color.white, false);
                        ret.collider.enabled = true;
                        refer.objs[ITEM_ROOT_UNLOCK].collider.enabled = true;
                        ch.setGrey(false);
                    }
                    // Rewards are shown only for entrance legends, and the item is remembered so
                    // closeMenu can clear them; the Contains check avoids duplicates across
                    // rebuilds.
                    List<Item> itemList = LegendHelper.GetLegendCampaignsDropItems(item,item.LegendID);
        			ret.GetComponent<UIRewardsList>().ShowRewards(itemList);
        			if(!listItems.Contains(ret)){
        				listItems.Add(ret);
        			}
        		}else{
						// For other legends the lock root is shown and the item is greyed; its
						// click argument is already "-1".
						refer.objs[ITEM_ROOT_LOCK].SetActive(true);
						refer.objs[ITEM_ROOT_UNLOCK].SetActive(false);
						NGUItools.SpriteChangeToGrey(ret,true);
					}
                refer.objs[ITEM_DESC].GetComponent<UILabel>().text = item.Description;
                return ret;
            }else{
                return null;    
            }
        }
        #endregion

        #region 点击check
        private void onItemClick(System.Object arg)
        {
            // arg must be the string form of an integer, since int.Parse throws otherwise;
            // negative ids come from locked entries and are ignored.
            string idStr = (string)arg;
            int id = int.Parse(idStr);
            if (id < 0)
            {
                return;
            }
            ////保存上次点击时的位置及索引
            Redirection targetPos = new Redirection();
            // The legend id is stored as the last redirection before the legend control window
            // opens with [id, windowBG].
            targetPos.Type = RedirectionType.Legend;      
            targetPos.ID = "" + id;
            UIDataManager.getInstance().setLastPos(targetPos);

            List<System.Object> arguments = new List<System.Object>();
            arguments.Add(id);
            arguments.Add(windowBG);
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/legendControl", arguments);
        }
        #endregion

        #region 参数
        List<GameObject> listItems = new List<GameObject>();
        /// <summary>
        /// arg, if given, is a List&lt;object&gt;: [0] is a legend id string, where empty means
        /// none, and [1] is a background GameObject.
        /// </summary>
        public override void open(object arg)
        {
            if (arg != null)
            {
                List<object> paramenters = (List<object>)arg;

                //列表id
                if (paramenters[0] != null) {
                    string prefixID = (string)paramenters[0];
                    if (prefixID.Equals(string.Empty))
                    {
                        legendPrefixID = -1;
                    }
                    else
                    {
                        legendPrefixID = int.Parse(prefixID);
                    }
                }

                //背景
                if (paramenters[1] != null)
                {
                    windowBG = (GameObject)paramenters[1];
                }
            }
            if (windowBG == null)
            {
                UIManager.getInstance().openUI(new string[] { BG_PREFAB }, new OnOpenComplete(onOpenBGCompleted), new OnInstantiateOver[] { new OnInstantiateOver(onBgInstantiated) }, anchor, true);
            }
            else
            {
                // A supplied background is reused through reopen instead of opening the background
                // prefab.
                isHasBG = true;
                reopen((object)null);
            }
        }
        #endregion

        #region 回调
        private void onOpenBGCompleted(GameObject go)
        {
        }

        private void openList()
        {
            UIManager.getInstance().openUI(new string[] { UI_PREFAB }, new OnOpenComplete(onOpenCompleted), new OnInstantiateOver[] { new OnInstantiateOver(onInstantiated) }, anchor, true);
        }
        #endregion

        #region 各种管理方法
        /// <summary>
        /// The background is closed here only when isHasBG is false, that is, when open did not
        /// reuse a supplied background.
        /// </summary>
        public override void destory(object arg)
        {
            closeMenu();
            if(!isHasBG)
            {
                if (this.windowBG != null)
                {
                    UIFullBGMenu fullBgMenu = windowBG.GetComponent<UIFullBGMenu>();
                    fullBgMenu.close();
                }
            }
            GameManager.getInstance().restoreMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
            GameObject.Destroy(this.gameObject);
        }

        // 关闭菜单
        private void closeMenu()
        {
            if (this.menu != null)
            {
                NGUItools.freeCacheChildern(menu.listRoot.gameObject,menu.CacheRoot);
            }
            // Pooled heads and items are returned to ComponentCache with their scale reset, then
            // the lists are cleared.
            foreach(GameObject goc in Heros)
            {
                ComponentCache.GetInstance().Pool<HeroHeadComponent>(goc);
                goc.transform.localScale = Vector3.one;
            }
            Heros.Clear();
            foreach (GameObject goc in Items)
            {
                ComponentCache.GetInstance().Pool<EquipItemComponent>(goc);
                goc.transform.localScale = Vector3.one;
            }
            Items.Clear();
            // Clears the rewards of every item filled as an entrance legend.
            foreach(GameObject go in listItems){
                go.GetComponent<UIRewardsList>().ClearRewards();
            }
            listItems.Clear();
            if (this.menu != null)
            {
                this.menu.close();
            }
        }

        public override void reopen(object arg)
        {
            // The stored last position is cleared before the list is rebuilt through the
            // background path.
            UIDataManager.getInstance().setLastPos(null);
            reopenList( arg );
        }

        protected void reopenList( object arg ) {
            if ( this.windowBG != null ) {
                // An existing background is passed straight to onBgInstantiated, which reopens the
                // list.
                this.onBgInstantiated( this.windowBG );
            } else {
                UIManager.getInstance().openUI( new string[] { BG_PREFAB }, new OnOpenComplete( this.onOpenBGCompleted ), new OnInstantiateOver[] { new OnInstantiateOver( this.onBgInstantiated ) }, this.anchor, true );
            }
        }

        public override void hide(object arg)
        {
            // Resetting frameCount stops Update from building a pending list after the menu
            // closes.
            frameCount = -1;
            closeMenu();
            GameManager.getInstance().restoreMainCamera();
            UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
            UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
        }

        private void onBgInstantiated(GameObject windowBG)
        {
            this.windowBG = windowBG;
            if(this.windowBG != null){
                UIFullBGMenu fullBgMenu = this.windowBG.GetComponent<UIFullBGMenu>();
                // The camera pause and hidden bars are undone in hide and destory.
                GameManager.getInstance().pauseMainCamera();
                UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
                UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);                
                // openList is deferred through Invoke rather than called directly.
                this.Invoke("openList", 0);
            }
        
        }
        #endregion
    }
}
