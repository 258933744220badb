/*
 * Shows the announcement report pop-up. open stores a close callback and asks UIManager for the
 * prefab. onInstantiated wires the close button and a close-complete hook, and onOpenCompleted
 * binds this object to ClientNotifier before initData fills the list. initData keeps the text
 * announcements that have not yet ended, turns each into a key and text pair, and shows the hint
 * label only when nothing remains. destory unbinds from ClientNotifier and clears the report flag
 * in UIDataManager.
 */
using System;
using System.Collections.Generic;
using model;
using utils;
using UnityEngine;
using ui;
using view.ui;
using CYMEZO.UIData;
using CYMEZO.Game;
using COTK;
using System.Linq;
using COTK.Utils;

namespace view.ui
{
    public class PopMainReportManager : PopManager
    {
        protected const string UI_PREFAB = "PopMainReportMenu";
        protected PopMainReportMenu menu;
        protected GameObject window;
        protected OnEvent closeCallBack;
        public Transform parent = null;
        private Configuration config;
        private List<FormationSource> source;

        public PopMainReportManager()
        {

        }

        private void onOpenCompleted(GameObject go)
        {
            // Binding lets AnnouncementUpdate, which is marked with the Observer attribute,
            // receive announcement list updates while the pop-up is shown.
            ClientNotifier.Instance().Bind<PopMainReportManager>(this);
            initData();
        }

        private void onInstantiated(GameObject window)
        {
            this.window = window;

            if (this.window != null)
            {
                this.menu = this.window.GetComponent<PopMainReportMenu>();
                menu.registCloseClick(close);
                // onClose runs the caller's close callback once the menu reports that closing has
                // finished.
                menu.AddOnCloseComplete(onClose);
            }
        }

        private void onClose()
        {
            if (closeCallBack != null)
                closeCallBack(null);
        }

        private void initData()
        {
            if (menu != null)
            {
                List<Announcement> result = LocalCache.AnnouncementList.FindAll(a => a.Type == AnnouncementType.Text).ToList();
                // Sorting has to run before the loop, because the first entry seen for a key is
                // the one kept.
                result.Sort(new SortComparator<Announcement, DateTime>(ac => ac.LastUpdateTime, true));
                Dictionary<string, string> list = new Dictionary<string, string>();
                for (int i = 0; i < result.Count; i++)
                {
                    // Entries whose EndTime is at or before the server time are skipped.
                    if (LocalCache.Server.ServerTime.CompareTo(result[i].EndTime) >= 0)
                        continue;

                    // Content is read as key, bar, text, and anything after a second bar is
                    // dropped; "notice|A\\nB" gives the key "notice" and text with a real line
                    // break between A and B.
                    string[] content = result[i].Content.Split('|');
                    if (content.Length > 1)
                    {
                        string key = content[0];
                        string txt = content[1];
                        txt = txt.Replace("\\n", "\n");
                        // When two announcements share the same key, only the newest is kept.
                        if (!list.ContainsKey(key))
                            list.Add(key, txt);
                    }
                    else
                    {
                        string key = content[0];
                        key = key.Replace("\\n", "\n");
                        // Without a bar the loop index becomes the key, so "12" as a bar key could
                        // clash with index 12; the entry seen first is kept.
                        if (!list.ContainsKey(i + string.Empty))
                            list.Add(i + string.Empty, key);
                    }
                }

                menu.updateList(list);

                if (list.Count > 0)
                {
                    // The hint label is hidden when at least one announcement is listed and shown
                    // when the list is empty.
                    NGUItools.ShowGameObject(menu.HintLabel, false);
                }
                else
                {
                    NGUItools.ShowGameObject(menu.HintLabel, true);
                }
            }
        }

        public override void open(object arg)
        {
            if (arg != null)
            {
                List<object> param = (List<object>)arg;
                if (param[0] != null)
                    closeCallBack = (OnEvent)param[1];
            }

            UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
        }

        public override void destory(object arg)
        {
            ClientNotifier.Instance().Unbind<PopMainReportManager>(this);
            // UIDataManager's report flag is cleared whenever the pop-up is torn down.
            UIDataManager.getInstance().setNeedReport(false);

            if (menu != null)
                menu.close();
            Destroy(this.gameObject);
        }

        public override void hide(object arg)
        {
            // hide closes only the menu and leaves the notifier binding in place.
            if (menu != null)
                menu.close();
        }

        [Observer(NotifyType.AnnouncementListUpdate)]
        public void AnnouncementUpdate(GameEvent evt)
        {
            ClientNotifier.Instance().Unbind<PopMainReportManager>(this);
            // initData rebuilds the list from LocalCache each time the announcement list changes.
            initData();
        }

        public override void reopen(object arg)
        {
            // reopen loads the prefab again with the stored callback, so onOpenCompleted binds and
            // fills the list again.
            UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
        }
    }
}
