/*
 * Shows a star-shine effect under this object while the player has an unclaimed chapter reward for
 * the campaign list it was given. About once a second, Update asks canShine, which looks up the
 * chapter reward for the list and checks the gamer's reward list and reward history. The effect is
 * loaded the first time it is needed and afterwards only toggled on or off. Once the reward shows
 * up in history, a flag stops all further checks for this component's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;

public class AutoCampaignStarShine : MonoBehaviour {

    /// <summary>
    /// Time of the last check. Starting at 0 means the first check runs only once game time passes
    /// one second.
    /// </summary>
    private float lastTime = 0;

    private List<CampaignHistory> campaignList = new List<CampaignHistory>();

    private GameObject efx;

    private string shineStar = "FX/ui-tishi-sanxing";

    /// <summary>
    /// Set to true once the chapter reward is found in history and never reset, so canShine returns
    /// false from then on.
    /// </summary>
    private bool isRewarded = false;

    void Update()
    {
        if (Time.time - lastTime > 1)
        {
            lastTime = Time.time;
            if (canShine())
            {
                if (this.efx == null)
                {
                    // Loaded from Resources and parented with zero offset and unit scale, so the
                    // effect sits exactly on this object.
                    this.efx = Instantiate(Resources.Load(shineStar)) as GameObject;
                    this.efx.transform.parent = this.transform;
                    this.efx.transform.localPosition = Vector3.zero;
                    this.efx.transform.localScale = Vector3.one;
                }
                else if (!this.efx.active) {
                    this.efx.SetActive(true);
                }
            }
            else if (this.efx != null && this.efx.active)
            {
                this.efx.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Keeps the caller's list reference instead of copying it. An empty list keeps the effect off.
    /// </summary>
    public void initCampaignList(List<CampaignHistory> srcList) {
        this.campaignList = srcList;    
    }

    private bool canShine() {
        if (LocalCache.Gamer != null && campaignList.Count > 0 && !isRewarded)
        {
            // The first entry's Data is passed as the chapter key; the Count check above
            // guarantees that entry exists.
            RewardSource chapterRewardSrc = CYMEZO.Game.CampaignHelper.GetCampaignChapterReward(campaignList, campaignList[0].Data);
            if (chapterRewardSrc != null)
            {
                Reward reward = LocalCache.Gamer.RewardList.Find(r => r.RewardID == chapterRewardSrc.RewardID);
                RewardHistory historyReward = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == chapterRewardSrc.RewardID);
                // A pending reward takes priority over history, so the effect shines even if the
                // reward ID appears in both lists.
                if (reward != null)
                {
                    return true;
                }
                else if (historyReward != null)
                {
                    isRewarded = true;
                }
            }
        }
        return false;
    }

}
