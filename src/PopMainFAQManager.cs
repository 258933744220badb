/*
 * Shows an FAQ list built from language strings. FAQ_TOTAL holds the entry count, and entry i is
 * read from FAQ_TITLE_i and FAQ_CONTENT_i, starting at 1. When the menu finishes closing, onClose
 * forwards to the optional close callback taken from the open argument.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using model;
using ui;

public class PopMainFAQManager : PopManager
{
    protected const string UI_PREFAB = "PopMainFaqMenu";

    protected PopMainReportMenu menu;
    protected GameObject window;
    protected OnEvent closeCallBack;
    public Transform parent;
    private Configuration config;
    private List<FormationSource> source;
    
    public PopMainFAQManager()
    {
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainReportMenu>();
            menu.registCloseClick(new OnEvent(close));
            // onClose runs when the menu reports that closing has completed, not when the close
            // button is pressed.
            menu.AddOnCloseComplete(onClose);
            initData();
        }
    }

    private void onClose()
    {
        if (closeCallBack != null)
        {
            closeCallBack(null);
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            string total = LanguageCache.Get("FAQ_TOTAL");
            // A result equal to the key itself is treated as no FAQ data, and the list is left
            // unfilled.
            if (total.Equals("FAQ_TOTAL"))
            {
                return;
            }

            // FAQ_TOTAL must parse as an integer; for example, "3" reads keys 1 to 3.
            int total_num = int.Parse(total);
            Dictionary<string, string> faqList = new Dictionary<string, string>();
            for (int i = 1; i <= total_num ; i ++)
            {
                string title = LanguageCache.Get("FAQ_TITLE_" + i);
                string content = LanguageCache.Get("FAQ_CONTENT_" + i);
                // Dictionary.Add throws if two entries share a title.
                faqList.Add(title, content);
            }
            menu.updateList(faqList);
        }
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            List<object> a = (List<object>)arg;
            if (a[0] != null)
            {
                closeCallBack = (OnEvent)a[1];
            }
        }
        UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
    }
    public override void destory(object arg)
    {
        if(menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }

}
