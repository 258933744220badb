/*
 * Shows a player's arena challenge history. open takes a list whose first entry is a
 * List<ArenaChallengeHistory> and loads the list prefab. onInstantiated then builds one row per
 * record from menu.listItem[0], sorted by date. Each row gets rank, name, time, win or lose
 * sprites and an avatar head. The head is reused if the icon node already holds one, or else taken
 * from ComponentCache. Every head used is tracked in HeroHeadCache, so destory can hand those
 * heads back to the cache before it destroys the rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using model;
using model.hero;
using model.mail;
using CYMEZO.Game;
using CYMEZO.Utils;

namespace view.ui
{
    public class PopArenaRecordListPanel : PopManager
    {
        protected const string UI_PREFAB		= "PopArenaRecordkList";
        protected PopArenaRecordMenu menu;
        protected GameObject window;
        protected OnEvent itemCallBack;
        private List<ArenaChallengeHistory> history;
        /// <summary>
        /// These indices address UIRefrence.objs on a row, so the row prefab must list its objects
        /// in this order.
        /// </summary>
        private static readonly int ITEM_DESC = 0;
        private static readonly int ITEM_NAME = 1;
        private static readonly int ITEM_TIME = 2;
        private static readonly int ITEM_ICON = 3;
        private static readonly int ITEM_UP = 4;
        private static readonly int ITEM_WIN = 5;

        private List<GameObject> HeroHeadCache = new List<GameObject>();
        void onOpenCompleted(GameObject go)
        {    
        }
        void onInstantiated(GameObject window)
        {
            this.window = window;
            if (this.window != null)
            {
                menu = this.window.GetComponent<PopArenaRecordMenu>();
                menu.registCloseClick(close);

                initData();
            }
        }
        void initData()
        {
            if (menu != null)
            {
                // 按照时间排序
				history.Sort(new COTK.Utils.SortComparator<ArenaChallengeHistory, DateTime>(ac => { return ac.Date; }, true));
                foreach(ArenaChallengeHistory item in history)
                {
                    GameObject go = null;
                    go = NGUITools.AddChild(menu.listRoot.gameObject, menu.listItem[0]);
                    UIRefrence reff = go.GetComponent<UIRefrence>();
                    // The rank is shown without its sign, e.g. -12 displays as "12"; the arrow and
                    // result sprites depend only on HasWin.
                    reff.objs[ITEM_DESC].GetComponent<UILabel>().text = Mathf.Abs(item.Rank) + "";
                    reff.objs[ITEM_NAME].GetComponent<UILabel>().text = item.Name;
                    reff.objs[ITEM_TIME].GetComponent<UILabel>().text = utils.TimeUtil.DateToString(item.Date);
                    if (item.HasWin)
                    {
                        reff.objs[ITEM_UP].GetComponent<UISprite>().spriteName = "arrow_up";
                        reff.objs[ITEM_WIN].GetComponent<UISprite>().spriteName = "jieguo_win";
                    }
                    else
                    {
                        reff.objs[ITEM_UP].GetComponent<UISprite>().spriteName = "arrow_down";
                        reff.objs[ITEM_WIN].GetComponent<UISprite>().spriteName = "jieguo_lose";
                    }

                    HeroHeadComponent hero = null;
                    // Hero id 1 is used when Avatar is null or empty; any other value must parse
                    // as an int or int.Parse throws.
                    int heroId = 1;
                    if(item.Avatar != null && !item.Avatar.Equals(string.Empty))
                    {
                        heroId = int.Parse(item.Avatar);
                    }
                    HeroContainer heroContainer = utils.HeroUtils.convertToHeroContainer(heroId, 0, 0, null, 0);
                    // A head already under the icon node is reused instead of taking another from
                    // the cache.
                    if(reff.objs[ITEM_ICON].transform.childCount > 0)
                    {
                        Transform trans = reff.objs[ITEM_ICON].transform.GetChild(0);
                        hero = trans.GetComponent<HeroHeadComponent>();
                        hero.setHeadWithArgs(heroContainer, null);
                    }
                    else
                    {
                        hero = global::ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(reff.objs[ITEM_ICON], string.Empty);
                        hero.transform.localPosition = Vector3.zero;
                        hero.transform.localScale = Vector3.one;
                        hero.setHeadWithArgs(heroContainer, null);
                    }
                    // Contains keeps a reused head from being listed twice, so it is pooled only
                    // once.
                    if(!HeroHeadCache.Contains(hero.gameObject))
                    {
                        HeroHeadCache.Add(hero.gameObject);
                    }
                }
                // Setting repositionNow makes NGUI lay the new rows out again.
                menu.listRoot.repositionNow = true;
            }
        }
        public override void open (object arg)
        {
            if(arg != null)
            {
                List<object> list = (List<object>)arg;
                if(list[0] != null)
                {
                    this.history = (List<ArenaChallengeHistory>)list[0];
                }
            }
            global::ui.UIManager.getInstance().openUI(UI_PREFAB, new global::ui.OnOpenComplete(this.onOpenCompleted), new global::ui.OnInstantiateOver(this.onInstantiated), anchor);
            
        }

        public override void destory (object arg)
        {
            if (menu != null) 
            {
                // Heads go back to the component cache before the rows that may contain them are
                // destroyed.
                if(HeroHeadCache.Count > 0)
                {
                    foreach(GameObject go in HeroHeadCache)
                    {
                        if(go != null)
                        {
                            global::ui.ComponentCache.GetInstance().Pool<HeroHeadComponent>(go);
                        }
                    }
                }
                // Destroy is deferred until the end of the frame, so childCount stays stable
                // during this loop; DetachChildren then unparents all rows at once.
                for(int i=0; i<menu.listRoot.transform.childCount; ++i)
                {
                    Transform trans = menu.listRoot.transform.GetChild(i);
                    GameObject.Destroy(trans.gameObject);
                }
                menu.listRoot.transform.DetachChildren();
                menu.close ();

            }
            Destroy(this.gameObject);
        }
    }
}
