/*
 * Drives one legend map screen: its child LegendEntrance nodes, the title, the remaining reset
 * count and the bottom buttons. InitMap reads legend and campaign data from SourceCache and the
 * player's history from LocalCache. It matches each entrance to a campaign by order, then enables
 * or locks it, marks it cleared and sets its reward box. ResetLegen asks for confirmation, binds
 * this object to ClientNotifier and sends the reset request. OnLegendReset then lowers the count,
 * rebuilds the map and unbinds. Awake only styles the bottom buttons and label.
 */
using UnityEngine;
using System.Collections;
using Models;
using DrasaNia.Framework;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using COTK;
using model;
using COTK.Controllers;

public class LegendMapHolder : MonoBehaviour 
{
    /// <summary>
    /// Selects which legend's campaigns, title and history are shown.
    /// </summary>
    public int LegendID;
    private System.Action back;
    private System.Action<GameObject> OnPopWindowCall;
    private LegendEntrance[] entrances;

    /// <summary>
    /// Bottom label for remaining resets; found in InitMap and may stay null.
    /// </summary>
    private UILabel restChallengeTime;

    // 当前重置关卡剩余可挑战次数 
    private int currentRestCount;

    // Use this for initialization
    void Awake() 
    {
        AddButtonScaleToButton();
    }

    /// <summary>
    /// Maps an entrance's order within this legend to a campaign id, or -1 when no campaign has
    /// that order, such as entrance 4 in a three-campaign legend.
    /// </summary>
    private int GetLegendCampaignIDOfEntrance(int entranceID)
    {
        // Copies the cached sources into a List so Find can search them.
        List<CYMEZO.Game.LegendCampaignSource> sources = new List<LegendCampaignSource>(SourceCache<LegendCampaignSource>.GetSourceList());
        CYMEZO.Game.LegendCampaignSource campaign =  sources.Find(u => u.LegendID == LegendID && u.Order == entranceID);
        if (campaign != null)
        {
            return campaign.LegendCampaignID;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Reverse lookup: takes the campaign's Order and returns the child entrance with that id, or
    /// null when either is missing. The entrance array is gathered here on first use if InitMap has
    /// not run.
    /// </summary>
    public LegendEntrance GetEntrance(int legendCampaignID)
    {
        if (entrances == null)
        {
            entrances = GetChildEntrances();
        }
        CYMEZO.Game.LegendCampaignSource campaign = SourceCache<LegendCampaignSource>.GetSource(legendCampaignID);
        if (entrances != null && campaign != null)
        {
            foreach (LegendEntrance e in entrances)
            {
                if (e.EntranceID == campaign.Order)
                {
                    return e;
                }
            }
            return null;
        }
        return null;
    }


	public void InitMap()
    {

        // The reset count label lives at Bottom/background/Label; SetRestChallengeTime writes to
        // it only once this finds it.
        Transform bottomTran = transform.FindChild("Bottom");
        if (bottomTran != null)
        {
            Transform backgroundTran = bottomTran.FindChild("background");

            if (backgroundTran != null)
            {
                Transform label1 = backgroundTran.FindChild("Label");
                if (label1 != null)
                {
                    restChallengeTime = label1.GetComponent<UILabel>();
                }
            }
        }

        // 1 init legend title
        LegendSource ls = SourceCache<LegendSource>.GetSource(LegendID);
        // Deferred query; only its Count is used below, to see whether this legend has any
        // campaigns.
        IEnumerable<LegendCampaignSource> campaigns = from u in SourceCache<LegendCampaignSource>.GetSourceList() where u.LegendID == LegendID select u;
        Transform legendTitleTran = transform.FindChild("legendTitle");
        if (legendTitleTran != null)
        {
            Transform labelTran = legendTitleTran.FindChild("Label");
            if (labelTran != null)
            {
                UILabel labelTitle = labelTran.GetComponent<UILabel>();
				// The title is forced to a single line and centred on its parent before the text
				// is set.
				labelTitle.maxLineCount = 1;
				labelTran.localPosition = Vector3.zero;
                if (labelTitle != null)
                {
                    labelTitle.text = ls.Name;
                }
            }
        }

        // 2 init legend campaign history
        LegendHistory legendHistory = LocalCache.Gamer.LegendHistoryList.Find(u => u.LegendID == LegendID);

        // 3 init the entrances
        entrances = GetChildEntrances();
        // With no campaigns for this legend, every entrance is disabled in the else branch.
        if (campaigns.Count() > 0)
        {
            foreach (LegendEntrance entr in entrances)
            {
                LegendSource legendSource = SourceCache<LegendSource>.GetSource(LegendID);
                // Entrance ids are campaign orders, so entrance 2 gets the campaign whose Order is
                // 2 in this legend, or -1.
                int campaignid = GetLegendCampaignIDOfEntrance(entr.EntranceID);
                entr.LegendCampaignID = campaignid;
                LegendCampaignSource sou = SourceCache<LegendCampaignSource>.GetSource(campaignid);
                // Stops initialising at the first mismatch, leaving the remaining entrances
                // untouched.
                if (sou != null && sou.LegendID != LegendID)
                {
                    Debug.LogError(string.Format("LegendID mismatch!{0}:should be{1}", sou.LegendID, LegendID));
                    return;
                }

                if (sou != null)
                {
                    // Pop-up requests from the entrance go through OnPopWindow to the callback
                    // given to SetOnPopWindow.
                    entr.OnPopMenu = OnPopWindow;
					entr.SetLegendCampaignSource(sou);

					// 是否是入口
					if (entr.PreID < 0)
					{
						entr.SetEnable(true);
                        entr.SetAttackable(true);
					}
					// 不是入口
					else
					{
                        // A non-entry node unlocks only when the player's history holds a record
                        // for the campaign at its PreID order.
                        if (legendHistory != null)
                        {
                            int preCampaignID = GetLegendCampaignIDOfEntrance(entr.PreID);
                            LegendCampaignHistory h = legendHistory.CampaignHistoryList.Find(u => u.LegendCampaignID == preCampaignID);
                            if (h != null)
                            {
                                entr.SetEnable(true);
                                entr.SetAttackable(true);
                            }
                            else
                            {
                                // With history but no record for the previous campaign, the
                                // entrance is both disabled and not attackable.
                                entr.SetEnable(false);
                                entr.SetAttackable(false);
                            }
                        }
                        else
                        {
                            // With no history for this legend, the entrance is disabled and its
                            // attackable flag is left as it was.
                            entr.SetEnable(false);
                        }
					}

					// A record for this entrance's own campaign means it was cleared. It can no
					// longer be attacked, and its box shows open once the reward is taken.
					LegendCampaignHistory history = null;
					if (legendHistory != null)
					{
						history = legendHistory.CampaignHistoryList.Find(u => u.LegendCampaignID == entr.LegendCampaignID);
					}
					bool hasRewarded = false;
					if (history != null)
					{
                        entr.SetAttackable(false);
                        if (history.HasRewarded == true)
                        {
                            hasRewarded = true;
                            entr.SetBoxOpen(true);
                        }
					}
                    // Enabled entrances without a collected reward show a closed box; disabled
                    // ones keep their box state.
                    if (hasRewarded == false && entr.IsEnable())
					{
						entr.SetBoxOpen(false);
					}


				}
                else
                {
					// An entrance whose order matches no campaign is disabled.
					entr.SetEnable(false);
                }

            }
        }
        else
        {
            foreach (LegendEntrance entr in entrances)
            {
                entr.SetEnable(false);
            }
        }
	}

	public void registBack(System.Action back)
	{
		this.back = back;
	}
	public void Back()
	{
		// Does nothing until registBack has supplied a callback.
		if (back != null)
			back();
	}

    public LegendEntrance[] GetChildEntrances()
    {
        // Inactive children are skipped by this overload, so only entrances on active objects are
        // returned.
        LegendEntrance[] entrances = gameObject.GetComponentsInChildren<LegendEntrance>();
        return entrances;
    }

	// Update is called once per frame
	void Update () {
	
	}
    // 当入口前置节点没有被解锁时，不能通关
    private bool IsPreNodeUnlocked(LegendEntrance[] entrances, LegendEntrance entrance)
    {
        // Entry nodes with a negative PreID count as unlocked. Any other node needs the entrance
        // whose id is PreID to be enabled, which InitMap decides.
        if (entrance.PreID < 0)
        {
            return true;
        }
        foreach (LegendEntrance e in entrances)
        {
            if (e.EntranceID == entrance.PreID && e.IsEnable() == true)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Forwards to the callback from SetOnPopWindow; nothing happens while none is set.
    /// </summary>
    private void OnPopWindow(GameObject popWindow)
    {
        if (OnPopWindowCall != null)
        {
            OnPopWindowCall(popWindow);
        }
    }
    public void SetOnPopWindow(System.Action<GameObject> popWindow)
    {
        OnPopWindowCall = popWindow;
    }
    public bool IsUnlocked(int entranceID)
    {
        // Fetches the children again rather than using the array cached by InitMap.
        LegendEntrance[] entrances = gameObject.GetComponentsInChildren<LegendEntrance>();
        foreach (LegendEntrance entrance in entrances)
        {
            if (entrance.EntranceID == entranceID)
            {
                if (IsPreNodeUnlocked(entrances, entrance) == true)
                {
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// 重置关卡成功
    /// </summary>
    [Observer(NotifyType.LegendReset)]
    public void OnLegendReset( GameEvent evt )
    {
        // Runs after the server confirms a reset requested by ResetLegen. It lowers the count,
        // updates the label, stops the waiting indicator and rebuilds the map from the current
        // history.
        currentRestCount--;
        SetRestChallengeTime(currentRestCount);
        WaitingManager.getInstance().StopConnecting();
        InitMap();
        // Unbinding here means later reset notifications are ignored until ResetLegen binds again.
        ClientNotifier.Instance().Unbind<LegendMapHolder>(this);
    }

    public void ResetLegen()
    {
        MessageBoxManager.getInstance().Choose(string.Empty, TxtConstants.TXT_RESETSURE, TxtConstants.TXT_YES, TxtConstants.TXT_NO, 
            (args) =>
            {
                // The count is checked only after the player confirms; with none left, a tip is
                // shown and nothing is sent.
                if(currentRestCount > 0)
                {
                    WaitingManager.getInstance().StartConnecting();
                    // Binds before sending so the LegendReset notification can reach
                    // OnLegendReset.
                    ClientNotifier.Instance().Bind<LegendMapHolder>(this);
                    DataSender.ResetLegend(LegendID);
                }
                else
                {
                    TipsManager.GetInstance().ShowTips(TxtConstants.TXT_LEGENDRESTTIMEZERO);
                }
            }, 
            (args) =>
            {},
            null, 0,null,null
            );
    }

    public void ViewInfos()
    {
        Debug.Log("ViewInfos");
        RuleTxt ruleTxt = new RuleTxt(
            LanguageCache.Get("rules-legend-title"), 
            LanguageCache.Get("rules-legend-content")
           );
        // Opens the rules window prefab with the localised legend rules title and text.
        MainUIManager.getInstence().createPopWindows( "prefabs/menucontrol/arenaRuleControl",ruleTxt,false,false);
    }

    public void SetRestChallengeTime( int count)
    {
        currentRestCount = count;
        // The count is appended to a fixed prefix, so 3 shows the prefix followed by "3".
        string _text = TxtConstants.TXT_RESTCHALLENGETIME + count;
        if (restChallengeTime != null)
        {
            restChallengeTime.text = _text;
        }
    }

    /// <summary>
    /// Adds a press shrink to 90% on the info and restart buttons and centres the reset count label
    /// at width 250.
    /// </summary>
    void AddButtonScaleToButton()
    {
        Transform bottomTran = transform.FindChild("Bottom");

        if (bottomTran != null)
        {
            Transform infoTran = bottomTran.FindChild("infoBtn");
            Transform restartTran = bottomTran.FindChild("restartBtn");
            Transform backTran = bottomTran.FindChild("background");

            if(infoTran != null)
            {
                // Skips objects that already have a UIButtonScale, so only one is ever added by
                // this code.
                if (infoTran.GetComponent<UIButtonScale>() == null)
                {
                    infoTran.gameObject.AddComponent<UIButtonScale>();
                    infoTran.gameObject.GetComponent<UIButtonScale>().pressed = new Vector3(0.9F, 0.9F, 0.9F);
                }
            }

            if(restartTran != null)
            {
                if (restartTran.GetComponent<UIButtonScale>() == null)
                {
                    restartTran.gameObject.AddComponent<UIButtonScale>();
                    restartTran.gameObject.GetComponent<UIButtonScale>().pressed = new Vector3(0.9F, 0.9F, 0.9F);
                }
            }

            if(backTran != null)
            {
                Transform labelTran = backTran.FindChild("Label");
                if (labelTran != null)
                {
                    UILabel label = labelTran.GetComponent<UILabel>();

                    label.width = 250;
                    label.pivot = UIWidget.Pivot.Center;
                    label.alignment = NGUIText.Alignment.Center;
                    labelTran.localPosition = Vector3.zero;
                }
            }

        }
        
    }
}
