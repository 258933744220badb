/*
 * Builds a scrolling list pop-up from either campaign records or plain key/value pairs, cloning
 * listItem under listRoot once per entry. Each clone gets an argument string stored in its
 * UIButtonMessageWithArg. updateCampaignList reorders the caller's list so open campaigns come
 * first, then labels each row with a title, a name, a lock reason or an elite count. updateList
 * writes the key and value and an optional nine-cell o/x pattern. Clicks are ignored unless
 * isOpenedUI is true and are otherwise forwarded to the registered callbacks; opening pushes root
 * onto the pop manager and closing pops it and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using CYMEZO.Game;
using COTK.Controllers.Helpers;
using model;

public class PopFormationMenu : UIComponent
{

    protected const int ITEM_NAME = 1;
    protected const int ITEM_DESC = 0;
    protected const int ITEM_IMGFORM = 2;
    protected const int ITEM_LABELFORM = 3;
    protected const int ITEM_NAME_ADD = 3;
    protected const int ITEM_DESC_ADD = 2;

    /// <summary>
    /// Callbacks set by the regist methods; each is null until registered and is checked before
    /// every call.
    /// </summary>
    protected OnEvent buttonSetClick;
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonMergeClick;

    public UIPanel root;
    public UIGrid listRoot;
    public GameObject listItem;

    public GameObject labelHint;
    public GameObject IconPos;
    public UILabel labelNum;
    public UILabel labelName;

    public GameObject btnMerge;

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public void setName(string name)
    {
        this.labelName.text = name;
    }

    public void setNum(string num)
    {
        this.labelNum.text = num;
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    /// <summary>
    /// Indexing by i is sound here because Destroy is deferred, so childCount does not drop while
    /// the loop runs.
    /// </summary>
    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        GameObject listGrid = listRoot.gameObject;
        for (int i = 0; i < listGrid.transform.childCount; i++)
        {
            Transform instance = listGrid.transform.GetChild(i);
            Destroy(instance.gameObject);
        }
        base.onCloseComplete();
    }

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registFormSetClick(OnEvent buttonSetClick)
    {
        this.buttonSetClick = buttonSetClick;
    }

    public void registMergeClick(OnEvent buttonMergeClick)
    {
        this.buttonMergeClick = buttonMergeClick;
    }

    /// <summary>
    /// Merge and set pass their argument on unchanged, while close always passes null.
    /// </summary>
    private void onMergeClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonMergeClick != null)
        {
            buttonMergeClick(arg);
        }
        Debug.Log("onMergeClick");
    }
    private void onFormSetClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonSetClick != null)
        {
            buttonSetClick(arg);
        }
        Debug.Log("onFormSetClick");
    }
    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void updateCampaignList(List<CampaignSource> listData)
    {
        // Because Destroy is deferred, the old rows are also detached; without that, Reposition
        // below would lay them out alongside the new rows.
        GameObject listGrid = listRoot.gameObject;
        for (int i = 0; i < listGrid.transform.childCount; i++)
        {
            Transform instance = listGrid.transform.GetChild(i);
            Destroy(instance.gameObject);
        }
        listGrid.transform.DetachChildren();

        int count = 0;
        // Sorts the caller's list in place by CampaignID using the comparator's false flag; the
        // partition below keeps this order within each group.
        listData.Sort(new COTK.Utils.SortComparator<CampaignSource, int>(q => q.CampaignID, false));

        List<CampaignSource> hasPassed = new List<CampaignSource>();
        List<CampaignSource> canChallenge = new List<CampaignSource>();
        // Prefix is split on '-'. Non-time-limited entries need three integer parts, since a
        // missing part or non-numeric text makes the indexing or int.Parse throw.
        foreach (CampaignSource v in listData)
        {
            string[] temp = v.Prefix.Split(new char[]{'-'});
            if(v.Type == CampaignType.TimeLimit)
            {
                //活动关卡
                if(COTK.Controllers.Helpers.ActivityCampaignHelper.IsAccessible(v.CampaignID))
                {
                    canChallenge.Add(v);
                }
                else
                {
                    hasPassed.Add(v);
                }
            }
            else if(!CampaignHelper.CheckCampaignBattleCanOpen(int.Parse(temp[0]),int.Parse(temp[1]),int.Parse(temp[2]),v.Type))
            {
                //不能开始，加到后面
                hasPassed.Add(v);
            }
            else
            {
                //能开始，加到前面
                canChallenge.Add(v);
            }
        }
        // The caller's list is rewritten in place with open entries first, and each row's argument
        // later indexes into this new order. For example, campaigns A, B, C with only B locked
        // become A, C, B, with args "0", "1", "2".
        listData.Clear();
        listData.AddRange(canChallenge);
        listData.AddRange(hasPassed);
        foreach (CampaignSource v in listData)
        {
            GameObject go = NGUITools.AddChild(listGrid, listItem);

            UIRefrence uiRef = go.GetComponent<UIRefrence>();
            UILabel plbItemTitle = uiRef.objs[1].GetComponent<UILabel>();

            UILabel labelLimit = uiRef.objs[3].GetComponent<UILabel>();

            string[] temp = v.Prefix.Split(new char[] { '-' });
            // The lock text starts empty and is filled only for locked entries or for open elite
            // ones.
            labelLimit.text = string.Empty;
            if(v.Type == CampaignType.TimeLimit)
            {
                // A time-limited title joins two language keys built from the first two prefix
                // parts; prefix "2-5" gives the keys activity-2 and activity-2-5.
                plbItemTitle.text = LanguageCache.Get("activity-" + temp[0]) + "  " + LanguageCache.Get("activity-" + temp[0] + "-" + temp[1]);
                if(!COTK.Controllers.Helpers.ActivityCampaignHelper.IsAccessible(v.CampaignID))
                {
                    labelLimit.text = model.TxtConstants.TXT_FROMLIST_NORMAL_NOTOPEN;
                }
            }
            else
            {
                plbItemTitle.text = LanguageCache.Get("chapter-" + temp[0]);
                if (!CampaignHelper.CheckCampaignBattleCanOpen(int.Parse(temp[0]),int.Parse(temp[1]),int.Parse(temp[2]),v.Type))
                {
                    if(v.Type == CampaignType.Elite)
                    {
                        labelLimit.text = model.TxtConstants.TXT_FROMLIST_ELITE_NOTOPEN;
                    }
                    else
                    {
                        labelLimit.text = model.TxtConstants.TXT_FROMLIST_NORMAL_NOTOPEN;
                    }
                }
                else if(v.Type == CampaignType.Elite)
                {
                    //得到次数
                    CampaignHistory chListTmp = CampaignHelper.GetCampaignHistoryByCampaignID(LocalCache.Gamer, v.CampaignID);
                    string eliteInfo = string.Empty;
                    // Remaining tries are shown as remaining/max. With no history the count is
                    // full; otherwise it is DailyMaxNumber minus DailyTimes, so a maximum of 3
                    // after 1 run shows 2/3.
                    if(chListTmp == null)
                    {
                        eliteInfo = string.Format(model.TxtConstants.TXT_FROMLIST_ELITE_OPEN, v.DailyMaxNumber + "/" + v.DailyMaxNumber);
                    }
                    else
                    {
                        eliteInfo = string.Format(model.TxtConstants.TXT_FROMLIST_ELITE_OPEN, (v.DailyMaxNumber - chListTmp.DailyTimes) + "/" + v.DailyMaxNumber);    
                    }
                    labelLimit.text = eliteInfo;
                }
            }
            UILabel plbItemName = uiRef.objs[0].GetComponent<UILabel>();

            UILabel plbItemDesc = uiRef.objs[2].GetComponent<UILabel>();

            plbItemDesc.text = string.Empty;
            if(v.Type == CampaignType.TimeLimit)
            {
                plbItemName.text = v.Name;
                if(!COTK.Controllers.Helpers.ActivityCampaignHelper.IsAccessible(v.CampaignID))
                {
                    // A level shortfall takes precedence over the generic not-open text, and the
                    // level message is wrapped in NGUI colour tags.
                    if(v.RequireLevel > LocalCache.Gamer.Level)
                    {
                        plbItemDesc.text = "[ff0000](" + model.TxtConstants.TXT_PLAYERLEVELNEED + v.RequireLevel + ")[-]";
                    }
                    else
                    {
                        plbItemDesc.text = string.Format(model.TxtConstants.TXT_FROMLIST_CHALL_NOTOPEN, LanguageCache.Get("activity-" + temp[0] + "-" + temp[1] + "-d"));
                    }
                }
            }
            else if(v.Type == CampaignType.Elite)
            {
                // Elite and normal names put the localized text for the first two prefix parts
                // before the campaign name, as in elite-2-5's text, then " - ", then Name.
                plbItemName.text = LanguageCache.Get("elite-" + temp[0] + "-" + temp[1]) + " - " + v.Name;
            }
            else
            {
                plbItemName.text = LanguageCache.Get("chapter-" + temp[0] + "-" + temp[1]) + " - " + v.Name;
            }

            UIButtonMessageWithArg ubmb = go.GetComponent<UIButtonMessageWithArg>();
            // The argument is the row's zero-based position in the reordered list, stored as a
            // string.
            ubmb.args = count + string.Empty;
            count++;
        }
        // Reposition lays out the new rows. The grid's parent must carry a UIScrollView, whose
        // scroll position is then reset.
        listRoot.Reposition();
        listRoot.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Each row shows the value in objs[0] and the key in objs[1] and stores the key as its
    /// argument; rows follow the dictionary's enumeration order.
    /// </summary>
    public void updateList(Dictionary<string, string> listData, Dictionary<string, List<int>> listForm = null)
    {
        GameObject listGrid = listRoot.gameObject;
        for (int i = 0; i < listGrid.transform.childCount; i++)
        {
            Transform instance = listGrid.transform.GetChild(i);
            Destroy(instance.gameObject);
        }
        listGrid.transform.DetachChildren();

        int count = 0;
        foreach (KeyValuePair<string, string> v in listData)
        {
            GameObject go = NGUITools.AddChild(listGrid, listItem);
            UIRefrence uiRef = go.GetComponent<UIRefrence>();
            UILabel plb = uiRef.objs[0].GetComponent<UILabel>();
            plb.text = v.Value;
            UILabel plb1 = uiRef.objs[1].GetComponent<UILabel>();
            plb1.text = v.Key;
            if (listForm != null && listForm.Count > 0)
            {
                UILabel plb2 = uiRef.objs[3].GetComponent<UILabel>();
                // When listForm is non-empty, every key in listData must also be in it, since the
                // indexer throws on a missing key.
                List<int> listIndex = listForm[v.Key];
                if (listIndex != null && listIndex.Count > 0)
                {
                    // Appends nine characters, an o where the index list contains that cell and an
                    // x otherwise; indices {0, 4, 8} give oxxxoxxxo. The characters are added
                    // after whatever text the cloned label already held.
                    for (int i = 0; i < 9; i++ )
                    {
                        if (listIndex.Contains(i))
                        {
                            plb2.text += "o";
                        }
                        else
                        {
                            plb2.text += "x";
                        }
                    }
                }
            }

            UIButtonMessageWithArg ubmb = go.GetComponent<UIButtonMessageWithArg>();
            ubmb.args = v.Key + string.Empty;
            count++;
        }
        listRoot.Reposition();
        listRoot.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }
}
