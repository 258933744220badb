/*
 * Swaps a sprite between a "get" image and a "charge" image about once a second. The choice
 * depends on whether the gamer holds the pending reward for the first reward source with type
 * ChargeRMB and CompareValue 0. Once that reward appears in the reward history, the component
 * disables itself, so Update stops and the sprite keeps its last name.
 */
using UnityEngine;

using CYMEZO.Game;
using CYMEZO.UIData;
using System.Collections.Generic;
using DrasaNia.Framework;
using System;

public class AutoChangeChargeButton : MonoBehaviour {

    private float lastTime = 0;


    public UISprite image;

    public string chargeName = string.Empty;
    public string getName = string.Empty;

    void Update()
    {
        // Limits the checks to roughly one per second of game time.
        if (Time.time - lastTime > 1)
        {
            lastTime = Time.time;
            if (canGet())
            {
                // Assigns only when the name differs, so the sprite is not refreshed on every
                // check.
                if (!image.spriteName.Equals(getName))
                {
                    image.spriteName = getName;
                }
            }
            else
            {
                if (!image.spriteName.Equals(chargeName))
                {
                    image.spriteName = chargeName;
                }
            }
        }
    }

    private bool canGet()
    {
        if (LocalCache.Gamer != null)
        {
            List<RewardSource> rewardSrcList = (List<RewardSource>)SourceCache<RewardSource>.GetSourceList();
            RewardSource rewardSrc = rewardSrcList.Find(r => r.CompareValue == 0 && r.Type == RewardType.ChargeRMB);
            Reward reward = LocalCache.Gamer.RewardList.Find(r => r.RewardID == rewardSrc.RewardID);
            RewardHistory historyReward = LocalCache.Gamer.RewardHistoryList.Find(r => r.RewardID == rewardSrc.RewardID);
            if (reward != null)
            {
                return true;
            }
            else if (historyReward != null)
            {
                // Disabling the component stops Update. This call still returns false, so the
                // charge sprite is applied one last time.
                this.enabled = false;
            }
        }
        else {
            return false;
        } 
        return false;
    }
    
}
