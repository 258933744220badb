/*
 * Drives the battle HUD. Start chooses which controls are visible, and whether auto mode is
 * locked, from the battle type, tutorial state, player level and campaign stars. The public
 * methods then update labels, play timed effects and pass button presses to callbacks registered
 * through the Set...CallBack methods. Timed steps run through MonoBehaviour.Invoke with method
 * names as strings, so TimeUpOver, SkillBack, LabelShow, LabelVanish, BoxEfxOver and HeroEfxOver
 * must keep their names. The skill banner and the box and hero counters keep their own small
 * state, so overlapping calls are merged instead of restarted.
 */
using UnityEngine;
using System;
using DrasaNia.Framework;
using System.Collections.Generic;
using COTK.Models;
using utils;

public class UIArena : MonoBehaviour
{
    /// <summary>
    /// Seconds that the box or hero pickup effect stays on; the matching counter label only
    /// refreshes when it ends.
    /// </summary>
    private static readonly float EFX_TIME = 0.3f;
    private static readonly float FormationLabel_Appear_TIME = 0.1f;
    private static readonly float FormationLabel_Vanish_TIME = 0.3f;
    /// <summary>
    /// Formation timeline in seconds: labels start fading in this long after ShowFormation, stay
    /// for FormationLabel_Reserve_TIME, then fade out over FormationLabel_Vanish_TIME.
    /// </summary>
    private static readonly float FormationLabel_Begin_TIME = 1.0f;
    private static readonly float FormationLabel_Reserve_TIME = 1.0f;
    /// <summary>
    /// Vertical offset that splits the two rows when a leader is shown: formation at +75, leader
    /// skill at -75.
    /// </summary>
    private static readonly float Formation_Shift = 75.0f;
    private static readonly string Formation_FX_Path = "FX/ui-battlestar";
    /// <summary>
    /// The skill banner slides along x from -280 (hidden) to -29 (shown) at a fixed y of 140,
    /// taking 0.3 s each way and staying out at least 3 s.
    /// </summary>
    private static readonly float Skill_from_shift = -280.0f;
    private static readonly float Skill_to_shift = -29.0f;
    private static readonly float Skill_y_shift = 140.0f;
    private static readonly float Skill_shift_duration = 0.30f;
    private static readonly float Skill_wait_duration = 3.0f;
    private static readonly float TIME_UP_DURATION = 2.0f;
    public UICamera uiCam;
    public UISprite stopUI;
    public UISprite yieldUI;
    public UISprite auto;
    public UILabel time;
    public UILabel round;
    public UILabel money;
    public UILabel box;
    public UILabel hero;
    public UILabel autoLabelWhite;
    public UILabel autoLabelGray;
    public UISprite roundBG;
    public UISprite boxBG;
    public UISprite heroBG;
    public UISprite moneyBG;
    public UISprite autoLock;
    public TweenScale timeUp;
    public GameObject nextObj;
    public GameObject angerRoot;
    public Transform boxTrans;
    public Transform heroTrans;
    public Transform fomationTarget;
    public Transform skillTrans;
    public Transform formationTrans;
    public Transform heroHeadTrans;
    public Transform skillShowTrans;
    public GameObject boxEfx;
    public GameObject heroEfx;
    public UILabel formation;
    public UILabel formationInfo;
    public UILabel skillName;
    public UILabel skillInfo;
    public UILabel skillname;

    private Action nextCallBack;
    private Action stopCallBack;
    private Action yieldCallBack;
    private Action autoCallBack;
    private Action noAutoCallBack;

    /// <summary>
    /// isAuto is the auto state shown on the button; isAutoLock stops Auto() from toggling it.
    /// </summary>
    private bool isAuto;
    private int heroNUm;
    private int boxNUm;
    private bool isAutoLock;
    /// <summary>
    /// True while the pickup effect is showing, so further pickups inside that window only raise
    /// the count.
    /// </summary>
    private bool isBoxEfx;
    private bool isHeroEfx;

    private Action timeUpCallBack;
    /// <summary>
    /// Number of extra ShowSkillName calls made while the banner was already out; each pending
    /// SkillBack uses one up before the banner may leave.
    /// </summary>
    private int waitCount = 0;
    private Action OnShowFormationComplete = null;
    private List<TweenAlpha> fadeTweens;

    /// <summary>
    /// True when the skill banner is off screen; it starts true so the first ShowSkillName does not
    /// count as an overlap.
    /// </summary>
    private bool outed = true;

    void Start()
    {
        // PvP hides the pause, next, round, box, hero and money displays, and forces auto on with
        // the button locked and its press scaling disabled.
        BattleMode mode = LocalCache.battleData.battleType;
        if(mode == BattleMode.BATTLE_PVP)
        {
            this.stopUI.gameObject.SetActive(false);
            this.nextObj.gameObject.SetActive(false);
            this.roundBG.gameObject.SetActive(false);
            this.boxBG.gameObject.SetActive(false);
            this.heroBG.gameObject.SetActive(false);
            this.moneyBG.gameObject.SetActive(false);
            this.isAutoLock = true;
            this.auto.GetComponent<UIButtonScale>().enabled = false;
            this.isAuto = true;
            this.auto.spriteName = "button_01up";
            this.autoLabelWhite.gameObject.SetActive(true);
            this.autoLabelGray.gameObject.SetActive(false);
        }
        else
        {
            // Stop and auto are hidden in a tutorial or below player level 5.
            if(LocalCache.battleData.IsTutorial || LocalCache.Gamer.Level < 5)
            {
                this.stopUI.gameObject.SetActive(false);
                this.auto.gameObject.SetActive(false);
            }

            // Auto also stays hidden unless this campaign has a history entry with at least 3
            // stars.
            CYMEZO.Game.CampaignHistory campaignHistory = LocalCache.Gamer.CampaignHistoryList.Find(campaign => campaign.CampaignID == LocalCache.battleData.CampaignID);
            if (campaignHistory == null || campaignHistory.StarLevel < 3)
            {
                this.auto.gameObject.SetActive(false);
            }
            // Legend and tower battles show auto despite both checks above, because this runs
            // after them; a level 3 player in a tower battle still gets the button.
            if (mode == BattleMode.BATTLE_LEGEND || mode == BattleMode.BATTLE_TOWER)
            {
                this.auto.gameObject.SetActive(true);
            }
            // Outside PvP, auto always starts off and unlocked.
            this.isAutoLock = false;
            this.isAuto = false;
            this.autoLabelWhite.gameObject.SetActive(false);
            this.autoLabelGray.gameObject.SetActive(true);
            this.auto.spriteName = "button_01down";
            this.autoLock.gameObject.SetActive(false);
        }
        this.heroNUm = 0;
        this.boxNUm = 0;
    }

    /// <summary>
    /// Plays the time-up tween from its start and runs callBack when TimeUpOver hides it 2 s later;
    /// the callback is kept in a field, so a later call replaces it for any TimeUpOver still
    /// pending.
    /// </summary>
    public void ShowTimeUp(Action callBack = null)
    {
        timeUp.gameObject.SetActive(true);
        timeUp.ResetToBeginning();
        timeUp.Play();
        timeUpCallBack = callBack;
        Invoke("TimeUpOver", TIME_UP_DURATION);
    }

    private void TimeUpOver()
    {
        timeUp.gameObject.SetActive(false);
        if (timeUpCallBack != null)
        {
            timeUpCallBack();
        }
    }

    /// <summary>
    /// Slides the banner in and schedules SkillBack after 3 s. If the banner is already out,
    /// waitCount is raised so it stays until 3 s after the last call. Example: calls at 0 s and 2 s
    /// set waitCount to 1; the SkillBack at 3 s only lowers it to 0, and the one at 5 s slides the
    /// banner out.
    /// </summary>
    public void ShowSkillName(string skillName)
    {
        if (!outed) waitCount++;
        this.skillname.text = skillName;

        // The tween is reset and replayed from -280 even when the banner is already shown, so each
        // new name slides in afresh.
        TweenPosition tp = this.skillShowTrans.GetComponent<TweenPosition>();
        tp.from = new Vector3(Skill_from_shift, Skill_y_shift, 0);
        tp.to = new Vector3(Skill_to_shift, Skill_y_shift, 0);
        tp.duration = Skill_shift_duration;
        tp.ResetToBeginning();
        tp.Play();
        this.outed = false;
        Invoke("SkillBack", Skill_wait_duration);

    }

    /// <summary>
    /// Slides the banner back out only when no later ShowSkillName is still waiting; otherwise it
    /// uses up one waiting count.
    /// </summary>
    private void SkillBack()
    {
        if (waitCount == 0)
        {
            outed = true;
            TweenPosition tp = this.skillShowTrans.GetComponent<TweenPosition>();
            tp.from = new Vector3(Skill_to_shift, Skill_y_shift, 0);
            tp.to = new Vector3(Skill_from_shift, Skill_y_shift, 0);
            tp.duration = Skill_shift_duration;
            tp.ResetToBeginning();
            tp.Play();
        }
        else waitCount--;
    }

    /// <summary>
    /// Shows the formation name and, if leaderHero is given, the leader's head and skill, each with
    /// a star effect, then starts the fade timeline. showComplete runs from LabelVanish 2 s later,
    /// when the fade-out begins rather than when it ends.
    /// </summary>
    public void ShowFormation(string formationName, string formationInfo, HeroUnitModel leaderHero, string leaderSkillName, 
        string leaderSkillDesc, Action showComplete)
    {
        // The effect is loaded from Resources and parented here; without a leader its position is
        // left as instantiated.
        GameObject FX = Instantiate(Resources.Load(Formation_FX_Path)) as GameObject;
        FX.transform.parent = this.transform;

        this.formation.text = formationName;
        this.formationInfo.text = formationInfo;
        this.OnShowFormationComplete = showComplete;

        // A new list on each call holds the fade tweens of only the labels this formation uses;
        // LabelShow and LabelVanish both walk it.
        fadeTweens = new List<TweenAlpha>(); 

        // 设置队长
        if (leaderHero != null)
        {
            int mobID = leaderHero.getID();
            GameObject headObject = IconUtil.getInstance().LoadHeroIcon(mobID);
            headObject.transform.parent = this.heroHeadTrans;
            headObject.transform.localPosition = Vector3.zero;
            headObject.transform.localScale = Vector3.one;

            HeroHeadComponent heroHeadComponent = headObject.GetComponent<HeroHeadComponent>();
            // Builds the icon's container from the mob id, then copies the leader's rank onto it
            // so the frame matches the live unit.
            model.hero.HeroContainer heroContainer = utils.HeroUtils.convertToHeroContainer(mobID);
            heroContainer.Hero.Rank = leaderHero.Data.Rank;

            List<HeroHeadComponent.HeroHeadPart> heroParts = new List<HeroHeadComponent.HeroHeadPart>();
            heroParts.Add(HeroHeadComponent.HeroHeadPart.Background);
            heroParts.Add(HeroHeadComponent.HeroHeadPart.rarity);
            heroHeadComponent.setHeadWithArgs(heroContainer, heroParts);
            // The head stays hidden until LabelShow, so it appears together with the labels.
            this.heroHeadTrans.gameObject.SetActive(false);

            // 加载队长特效
            GameObject LeaderFX = Instantiate(Resources.Load(Formation_FX_Path)) as GameObject;
            LeaderFX.transform.parent = this.transform;

            // 调整位置
            FX.transform.localPosition = new Vector3(0, Formation_Shift, 0);
            LeaderFX.transform.localPosition = new Vector3(0, -Formation_Shift, 0);
            this.formationTrans.localPosition = new Vector3(0, Formation_Shift, 0);
            this.skillTrans.localPosition = new Vector3(0, -Formation_Shift, 0);

            this.skillName.text = leaderSkillName;
            this.skillInfo.text = leaderSkillDesc;

            fadeTweens.Add(this.skillName.GetComponent<TweenAlpha>());
            fadeTweens.Add(this.skillInfo.GetComponent<TweenAlpha>());
        }

        fadeTweens.Add(this.formation.GetComponent<TweenAlpha>());
        fadeTweens.Add(this.formationInfo.GetComponent<TweenAlpha>());
        Invoke("LabelShow", FormationLabel_Begin_TIME);
    }

    /// <summary>
    /// Fades every collected label from 0 to 1 in 0.1 s, shows the leader head and schedules the
    /// fade-out 1 s later.
    /// </summary>
    private void LabelShow()
    {
        foreach (TweenAlpha fadeTween in fadeTweens)
        {
            fadeTween.from = 0.0f;
            fadeTween.to = 1.0f;
            fadeTween.duration = FormationLabel_Appear_TIME;
            fadeTween.ResetToBeginning();
            fadeTween.Play();
        }

        this.heroHeadTrans.gameObject.SetActive(true);
        Invoke("LabelVanish", FormationLabel_Reserve_TIME);
    }

    /// <summary>
    /// Fades the labels back to 0 over 0.3 s, hides the head and reports completion at once.
    /// </summary>
    private void LabelVanish()
    {
        foreach (TweenAlpha fadeTween in fadeTweens)
        {
            fadeTween.from = 1.0f;
            fadeTween.to = 0.0f;
            fadeTween.duration = FormationLabel_Vanish_TIME;
            fadeTween.ResetToBeginning();
            fadeTween.Play();
        }

        this.heroHeadTrans.gameObject.SetActive(false);

        if (this.OnShowFormationComplete != null)
        {
            this.OnShowFormationComplete();
        }
    }

    /// <summary>
    /// Counts a box pickup and turns on the effect only if it is not already on. The label is
    /// written from boxNUm when the effect ends, so pickups during the effect are included: three
    /// calls within 0.3 s from a count of 0 show the effect once, then the label reads 3.
    /// </summary>
    public void AddBox()
    {
        this.boxNUm++;
        if (!this.isBoxEfx)
        {
            this.isBoxEfx = true;
            this.boxEfx.SetActive(true);
            Invoke("BoxEfxOver", EFX_TIME);
        }
    }

    /// <summary>
    /// Writes the running total, not just the pickups since the last effect.
    /// </summary>
    private void BoxEfxOver()
    {
        this.boxEfx.SetActive(false);
        this.isBoxEfx = false;
        this.box.text = this.boxNUm.ToString();
    }

    /// <summary>
    /// Merges pickups the same way AddBox does, for the hero counter.
    /// </summary>
    public void AddHero()
    {
        this.heroNUm++;
        if (!this.isHeroEfx)
        {
            this.isHeroEfx = true;
            this.heroEfx.SetActive(true);
            Invoke("HeroEfxOver", EFX_TIME);
        }
    }

    private void HeroEfxOver()
    {
        this.heroEfx.SetActive(false);
        this.isHeroEfx = false;
        this.hero.text = this.heroNUm.ToString();
    }

    public void SetTimeLabel(string time)
    {
        this.time.text = time;
    }

    /// <summary>
    /// Writes "current/total"; round 2 of 5 gives "2/5".
    /// </summary>
    public void SetRoundLabel(int round, int totalRound)
    {
        this.round.text = round.ToString() + "/" + totalRound.ToString();
    }

    public void SetMoneyLabel(int money)
    {
        this.money.text = money.ToString();
    }

    /// <summary>
    /// Sets the label directly while boxNUm stays unchanged, so the next BoxEfxOver writes the
    /// internal count over this value.
    /// </summary>
    public void SetBoxLabel(int box)
    {
        this.box.text = box.ToString();
    }

    public void SetHeroLabel(int hero)
    {
        this.hero.text = hero.ToString();
    }

    public void SetNextTriVisible(bool visible)
    {
        this.nextObj.SetActive(visible);
    }

    public void SetNextCallBack(Action nextCallBack)
    {
        this.nextCallBack = nextCallBack;
    }

    public void SetStopCallBack(Action stopCallBack)
    {
        this.stopCallBack = stopCallBack;
    }
   
    public void SetYieldCallBack(Action yieldCallBack)
    {
        this.yieldCallBack = yieldCallBack;
    }

    public void SetAutoCallBack(Action autoCallBack)
    {
        this.autoCallBack = autoCallBack;
    }

    public void SetNoAutoCallBack(Action noAutoCallBack)
    {
        this.noAutoCallBack = noAutoCallBack;
    }

    /// <summary>
    /// Yield, StopOrStart and Next each play the click sound, then call their registered callback
    /// if one was set.
    /// </summary>
    public void Yield()
    {
        UIButtonTools.onButtonClick();
        if (this.yieldCallBack != null)
        {
            this.yieldCallBack();
        }
    }

    public void StopOrStart()
    {
        UIButtonTools.onButtonClick();
        if ( this.stopCallBack != null)
        {
            this.stopCallBack();
        }
    }

    public void Next()
    {
        UIButtonTools.onButtonClick();
        if (this.nextCallBack != null)
        {
            this.nextCallBack();
        }
    }

    /// <summary>
    /// Does nothing while locked. Otherwise it flips isAuto, the sprite and the labels; turning
    /// auto off calls autoCallBack, and turning it on calls noAutoCallBack.
    /// </summary>
    public void Auto()
    {
        if (!this.isAutoLock)
        {
            UIButtonTools.onButtonClick();
            if (this.isAuto)
            {
                this.isAuto = false;
                this.auto.spriteName = "button_01down";
                this.autoLabelWhite.gameObject.SetActive(false);
                this.autoLabelGray.gameObject.SetActive(true);
                if (this.autoCallBack != null)
                {
                    this.autoCallBack();
                }
            }
            else
            {
                this.isAuto = true;
                this.auto.spriteName = "button_01up";
                this.autoLabelWhite.gameObject.SetActive(true);
                this.autoLabelGray.gameObject.SetActive(false);
                if (this.noAutoCallBack != null)
                {
                    this.noAutoCallBack();
                }
            }
        }
    }

    void Update()
    {

    }
}
