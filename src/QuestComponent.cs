/*
 * Renders one quest as a list row and passes clicks on it to listeners. An owner calls setQuest
 * with the quest and two prefabs. setQuest tags the forward and finish buttons for guides and
 * fills in the name and brief. It then enables or greys the buttons by comparing the quest's daily
 * time window with server time, and rebuilds the reward slots from currency, exp, hero and item
 * rewards through updateReward. Last it sets the buttons and progress from completion state and
 * stores the quest, which onForwardClick and onFinishClick hand to the listeners set earlier.
 */
using model.hero;
using ui;
using System;
using System.Collections.Generic;
using UnityEngine;
using OBRONEX.IntroSystem;
using CYMEZO.Game;
using utils;

public class QuestComponent : UIComponent
{
    /// <summary>
    /// The quest last passed to setQuest. It stays unchanged when setQuest gets null, and it is the
    /// value the click handlers pass to their listeners.
    /// </summary>
    private QuestProgress QuestItem;

    public Transform QuestName;

    public Transform QuesDesc;

    public Transform ButtonForward;

    public Transform ButtonFinish;

    /// <summary>
    /// ImgRewardIcon, LabelReward and ImgBG are parallel per-slot arrays indexed together; setQuest
    /// loops over ImgRewardIcon.Length, so the other two must be at least that long.
    /// </summary>
    public Transform[] ImgRewardIcon;

    public Transform[] LabelReward;

    public Transform Progress;

    public Transform LabelProgress;

    public Transform LabelTime;

    /// <summary>
    /// Slot anchors that hold instantiated hero or equipment icons; updateReward drops any index at
    /// or past this length.
    /// </summary>
    public Transform[] IconPos;

    public Transform[] ImgBG;

    private bool isInit;

    private OnEvent onForwardClicked;

    private OnEvent onFinishClicked;

    private QuestList owner;

    public void setQuestList(QuestList owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Hides both action buttons whenever the component is disabled; setQuest re-activates
    /// whichever one the quest's state calls for.
    /// </summary>
    private void OnDisable()
    {
        this.ButtonForward.gameObject.SetActive(false);
        this.ButtonFinish.gameObject.SetActive(false);
    }

    public void setQuest(QuestProgress QuestItem, GameObject heroItem, GameObject equipItem, int depth = 0)
    {
        if (QuestItem == null)
        {
            return;
        }
        if (!this.isInit)
        {
            this.isInit = true;
        }
        // Each button gets a GuideLocator if it lacks one, and its location list is cleared before
        // refilling, so a reused row never keeps the previous quest's tags.
        GuideLocator component = this.ButtonForward.gameObject.GetComponent<GuideLocator>();
        if (component == null)
        {
            component = this.ButtonForward.gameObject.AddComponent<GuideLocator>();
        }
        component.guideLocations.Clear();
        // Each tag is a prefix plus the integer redirection type, followed by the quest ID as a
        // string; a redirection type of 3 gives "forward3" here and "finish3" on the finish
        // button.
        component.guideLocations.Add("forward" + ((int)QuestItem.Data.Redirection.Type));
        component.guideLocations.Add(string.Empty + QuestItem.Data.QuestID);
        GuideLocator guideLocator =
            this.ButtonFinish.gameObject.GetComponent<GuideLocator>();
        if (guideLocator == null)
        {
            guideLocator =
                this.ButtonFinish.gameObject.AddComponent<GuideLocator>();
        }
        guideLocator.guideLocations.Clear();
        guideLocator.guideLocations.Add("finish" +
            ((int)QuestItem.Data.Redirection.Type));
        guideLocator.guideLocations.Add(string.Empty +
            QuestItem.Data.QuestID);
        this.QuestName.GetComponent<UILabel>().text =
            QuestItem.Data.Name;
        this.QuesDesc.GetComponent<UILabel>().text =
            QuestItem.Data.Brief + string.Empty;
        // Starts from the device's local midnight and shifts it by whole days toward server time,
        // so it becomes the midnight of the server's current day. If server time is 1.5 days
        // ahead, floor gives 1; if it is 0.5 days behind, floor gives -1.
        DateTime today = System.DateTime.Today;
        today = today.AddDays(Math.Floor((LocalCache.Server.ServerTime -
            today).TotalDays));
        // StartTime and EndTime are minutes after that midnight; 600 and 720 give 10:00 and 12:00.
        DateTime dateTime =
            today.AddMinutes((double)QuestItem.Data.StartTime);
        DateTime dateTime2 =
            today.AddMinutes((double)QuestItem.Data.EndTime);
        this.QuesDesc.GetComponent<UILabel>().text = QuestItem.Data.Brief;
        string text = string.Empty;
        // The buttons are live while server time lies strictly inside the window. A StartTime at
        // or after EndTime counts as having no window and is always live.
        if ((LocalCache.Server.ServerTime.CompareTo(dateTime) > 0 &&
            LocalCache.Server.ServerTime.CompareTo(dateTime2) < 0) ||
            QuestItem.Data.StartTime >= QuestItem.Data.EndTime)
        {
            NGUItools.SpriteChangeToColor(
                this.ButtonForward.gameObject, Color.white, true);
            NGUItools.SpriteChangeToColor(
                this.ButtonFinish.gameObject, Color.white, true);
            this.ButtonForward.collider.enabled = true;
            this.ButtonFinish.collider.enabled = true;
            NGUItools.ShowGameObject(
                this.LabelTime.parent.gameObject, false, 0f);
        }
        else
        {
            // Outside the window both buttons are greyed and their colliders are off, so clicks do
            // not reach them, and the time label shows the window.
            NGUItools.SpriteChangeToGrey(this.ButtonForward.gameObject, true);
            NGUItools.SpriteChangeToGrey(this.ButtonFinish.gameObject, true);
            this.ButtonForward.collider.enabled = false;
            this.ButtonFinish.collider.enabled = false;
            TimeSpan timeSpan = dateTime2 - dateTime;
            // A window longer than 24 hours shows dates, otherwise times; 600 to 720 spans 2
            // hours, so it prints short times.
            if (timeSpan.TotalHours > 24.0)
            {
                text = dateTime.ToShortDateString() + "-" +
                    dateTime2.ToShortDateString();
            }
            else
            {
                text = dateTime.ToShortTimeString() + "-" +
                    dateTime2.ToShortTimeString();
            }
            NGUItools.ShowGameObject(
                this.LabelTime.parent.gameObject, true, 0f);
        }
        LabelTime.GetComponent<UILabel>().text = text;
        // Every slot is first made visible with an empty label; slots left unfilled are hidden
        // again after the rewards are placed.
        for (int i = 0; i < this.ImgRewardIcon.Length; i++)
        {
            NGUItools.ShowGameObject(
                this.ImgRewardIcon[i].gameObject, true, 0f);
            this.LabelReward[i].GetComponent<UILabel>().text = string.Empty;
            NGUItools.ShowGameObject(
                this.ImgBG[i].gameObject, true, 0f);
        }
        // Only the first child of each anchor, the icon from the previous call, is removed.
        // Object.Destroy is deferred to the end of the frame, so a new icon placed in this call
        // sits beside it until then.
        for (int j = 0; j < this.IconPos.Length; j++)
        {
            if (this.IconPos[j].childCount > 0)
            {
                Transform child = this.IconPos[j].GetChild(0);
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
        // num is the next free slot index, advanced once per reward in the order currency, exp,
        // heroes, items.
        int num = 0;
        List<GameValue> rewardList = QuestItem.Data.RewardList;
        foreach (GameValue current in rewardList)
        {
            int type = (int)current.Type;
            // The sprite comes from MenuData.ResName indexed by the reward type, and the label
            // reads "x" plus the amount.
            this.updateReward(num, MenuData.ResName[type],
                "x" + current.Value + (string.Empty), null);
            num++;
        }
        if (QuestItem.Data.RewardExp > 0)
        {
            // The exp label carries the plain number with no "x".
            this.updateReward(num, MenuData.ExpName,
                QuestItem.Data.RewardExp + (string.Empty), null);
            num++;
        }
        List<ItemReward> rewardItemList = QuestItem.Data.RewardItemList;
        if (rewardItemList.Count > 0)
        {
            // Hero and item rewards stop once num reaches 3. With two currency rewards and exp,
            // num is already 3, so no hero or item icon is made.
            List<ItemReward> heroRewards =
                ItemHelper.getHeroRewards(rewardItemList);
            foreach (ItemReward current2 in heroRewards)
            {
                if (num >= 3)
                {
                    break;
                }
                // Each hero reward clones the heroItem prefab and shows the name, rarity and prop
                // parts of the head before the clone is handed to updateReward.
                GameObject gameObject =
                    UnityEngine.Object.Instantiate(heroItem) as GameObject;
                HeroHeadComponent component2 =
                    gameObject.GetComponent<HeroHeadComponent>();
                HeroContainer hero =
                    utils.HeroUtils.convertToHeroContainer(
                        ItemHelper.getItemRewardRealID(current2), 0, 0, null,
                        current2.ItemID);
                List<HeroHeadComponent.HeroHeadPart> list =
                    new List<HeroHeadComponent.HeroHeadPart>();
                list.Add(HeroHeadComponent.HeroHeadPart.name);
                list.Add(HeroHeadComponent.HeroHeadPart.rarity);
                list.Add(HeroHeadComponent.HeroHeadPart.prop);
                component2.setHeadWithArgs(hero, list);
                this.updateReward(num, string.Empty,
                    "x" + current2.Number, gameObject);
                num++;
            }
            List<ItemReward> itemRewards = ItemHelper.getItemRewards(
                rewardItemList);
            foreach (ItemReward current3 in itemRewards)
            {
                if (num >= 3)
                {
                    break;
                }
                // Item rewards clone the equipItem prefab and fill it with a count-1 item built
                // from the reward's real ID; the label beside it shows the reward's number.
                GameObject gameObject2 =
                    UnityEngine.Object.Instantiate(equipItem) as GameObject;
                EquipItemComponent component3 =
                    gameObject2.GetComponent<EquipItemComponent>();
                Item equipItem2 = ItemHelper.createItem(
                    ItemHelper.getItemRewardRealID(current3), 1);
                component3.setEquipItem(equipItem2, 1);
                component3.setLabel(string.Empty, Color.white);
                this.updateReward(num, string.Empty,
                    "x" + current3.Number, gameObject2);
                num++;
            }
        }
        // Hides the icon and background of every slot from num up and blanks its label.
        for (int k = num; k < this.ImgRewardIcon.Length; k++)
        {
            NGUItools.ShowGameObject(
                this.ImgRewardIcon[k].gameObject, false, 0f);
            this.LabelReward[k].GetComponent<UILabel>().text = string.Empty;
            NGUItools.ShowGameObject(
                this.ImgBG[k].gameObject, false, 0f);
        }
        // A completed quest shows only the finish button, a full slider, and one of three labels:
        // the month-VIP hint, max/max of the first objective, or the finish text.
        if (ObjectiveHelper.HasCompleted(QuestItem))
        {
            this.ButtonFinish.gameObject.SetActive(true);
            this.ButtonForward.gameObject.SetActive(false);
            this.Progress.GetComponent<UISlider>().value = 1f;
            List<ProgressObjective> objectiveList = QuestItem.ObjectiveList;
            if (QuestItem.Data.RequireMonthVIP)
            {
                // TimeSpan.Days truncates, so adding 1 counts a partial day: 2 days 5 hours left
                // shows 3.
                TimeSpan timeSpan2 =
                    LocalCache.Gamer.VIPData.MonthVIPExpireTime -
                    LocalCache.Server.ServerTime;
                string text2 = string.Format(
                    model.TxtConstants.TXT_VIPMONTHQUESTHINT,
                    (timeSpan2.Days + 1));
                LabelProgress.GetComponent<UILabel>().text = text2;
            }
            else if (objectiveList != null && objectiveList.Count > 0)
            {
                this.LabelProgress.GetComponent<UILabel>().text =
                    objectiveList[0].MaxStatus + "/" +
                    objectiveList[0].MaxStatus;
            }
            else
            {
                LabelProgress.GetComponent<UILabel>().text =
                    model.TxtConstants.TXT_FINISH;
            }
        }
        else
        {
            this.ButtonFinish.gameObject.SetActive(false);
            // The forward button appears only when the quest has a redirection.
            if (QuestItem.Data.Redirection.Type ==
                RedirectionType.NoneRedirection)
            {
                this.ButtonForward.gameObject.SetActive(false);
            }
            else
            {
                this.ButtonForward.gameObject.SetActive(true);
            }
            List<ProgressObjective> objectiveList2 = QuestItem.ObjectiveList;
            // Progress uses the first objective only; Status 3 of MaxStatus 10 sets the slider to
            // 0.3 and the label to "3/10". With no objectives, the slider and label keep their
            // previous values.
            if (objectiveList2 != null && objectiveList2.Count > 0)
            {
                float value = (float)objectiveList2[0].Status /
                    (float)objectiveList2[0].MaxStatus;
                this.Progress.GetComponent<UISlider>().value = value;
                LabelProgress.GetComponent<UILabel>().text =
                    objectiveList2[0].Status + "/" +
                    objectiveList2[0].MaxStatus;
            }
        }
        // Stored only after the row is fully drawn.
        this.QuestItem = QuestItem;
    }

    /// <summary>
    /// Fills one reward slot: a given icon object takes the slot's place and hides the sprite,
    /// otherwise the sprite is shown with spriteName. An index at or past IconPos.Length is
    /// ignored.
    /// </summary>
    private void updateReward(
        int index, string spriteName, string text, GameObject icon = null)
    {
        if (index >= this.IconPos.Length)
        {
            return;
        }
        if (icon != null)
        {
            // Setting transform.parent keeps the world transform, so local position and scale are
            // reset to sit the icon exactly on the slot anchor.
            icon.transform.parent = this.IconPos[index];
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1f, 1f, 1f);
            this.ImgRewardIcon[index].gameObject.SetActive(false);
        }
        else
        {
            this.ImgRewardIcon[index].gameObject.SetActive(true);
            this.ImgRewardIcon[index].GetComponent<UISprite>().spriteName =
                spriteName;
        }
        this.LabelReward[index].GetComponent<UILabel>().text = text;
    }

    public QuestProgress getEquipItem()
    {
        return this.QuestItem;
    }

    public void setForwardClickListener(OnEvent onClick)
    {
        this.onForwardClicked = onClick;
    }

    public void setFinishClickListener(OnEvent onClick)
    {
        this.onFinishClicked = onClick;
    }

    /// <summary>
    /// Greys this whole row, or restores it to white.
    /// </summary>
    public void setGrey(bool grey)
    {
        if (grey)
        {
            NGUItools.SpriteChangeToGrey(base.gameObject, true);
            return;
        }
        NGUItools.SpriteChangeToColor(base.gameObject, UnityEngine.Color.white,
            true);
    }

    /// <summary>
    /// Logs the quest ID and passes the stored quest to the forward listener if one is set; with no
    /// quest stored it only logs.
    /// </summary>
    public void onForwardClick()
    {
        if (this.QuestItem != null)
        {
            UnityEngine.Debug.Log("QuestItem idx: " +
                this.QuestItem.Data.QuestID);
            if (this.onForwardClicked != null)
            {
                this.onForwardClicked(this.QuestItem);
            }
        }
        else
        {
            UnityEngine.Debug.Log("null QuestItem");
        }
    }

    public void onFinishClick()
    {
        if (this.QuestItem != null)
        {
            UnityEngine.Debug.Log("QuestItem idx: " +
                this.QuestItem.Data.QuestID);
            if (this.onFinishClicked != null)
            {
                this.onFinishClicked(this.QuestItem);
            }
        }
        else
        {
            UnityEngine.Debug.Log("null QuestItem");
        }
    }
}
