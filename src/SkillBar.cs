/*
 * Drives the battle fury bar and the row of hero skill heads beneath it. SetBattleUnit spawns one
 * head per hero into centred slots and snaps the bar to the recorder's fury; SetResponse must
 * precede it for heads to get click actions. OnFuryChanged sets a target fill that Update eases
 * toward over one second, while AddFuryWithEfx queues rising numbers that Update releases one per
 * 0.3 seconds, and it pulses the fury label. Update also checks one hero every fourth frame,
 * lighting its head when fury, cooldown and skill triggers allow a cast. It also moves the focus
 * highlight to the selector's current hero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DrasaNia.Framework;
using model;
using COTK.Game;
using COTK.Helpers;
using COTK.Models;
using CYMEZO.Game;

public class SkillBar : UIComponent
{
    public UnityEngine.Transform skillBallTrans;
    public model.fury.FuryRecorder furyRecorder;
    public UILabel furyValue;
    public UnityEngine.Transform edgeMask;
    public GameObject fullFX;

    /// <summary>
    /// Anchor slots: five for odd hero counts, four for even ones; SetBattleUnit centres heroes
    /// within them.
    /// </summary>
    public GameObject[] oddpoints = new GameObject[5];
    public GameObject[] evenpoints = new GameObject[4];

    /// <summary>
    /// Update runs a readiness check when currentTurn exceeds this, which comes to once every four
    /// frames.
    /// </summary>
    private static readonly int FIXED_TURNS = 3;
    /// <summary>
    /// Local y of edgeMask at full fury; EDGE_MIN is the y at empty fury.
    /// </summary>
    private const float EDGE_MAX = 0.095f;
    private const float EDGE_MIN = -0.12f;

    //参数
    private Action<int> skillRelease;
    private HeroUnitModel[] heroes;
    private HeroUnitModel focusHero;
    private UISkillHeroHead[] heroUIs;
    /// <summary>
    /// Read only inside SetBattleUnit, so SetResponse must be called first for heads to receive it.
    /// </summary>
    Action<int> onClick;
    /// <summary>
    /// Round-robin index of the hero checked next, wrapped modulo the hero count.
    /// </summary>
    int checkIdx;
    int currentTurn;
    /// <summary>
    /// currentFurySize is the target fill fraction and furySize the fill currently drawn;
    /// origin_len records where the current ease began.
    /// </summary>
    private float currentFurySize = 0;
    private float furySize = 0;
    private float lastUpTIme;
    private float origin_len = 0;
    private bool _init = false;
    /// <summary>
    /// Seconds the drawn fill takes to reach a new target.
    /// </summary>
    private float TIME_TO_TARGET = 1f;

    private Vector3 furyValueOriginPos;
    private Vector3 furyValueTargetPos;
    private TweenPosition tweenPos;
    private TweenScale tweenScale;

    private static readonly float SHIFT_DURATION = 0.2F;
    private static readonly float SCALE_DURATION = 0.1F;
    private static readonly float LARGE_SCALE = 1.5F;

    private bool _enable = true;
    /// <summary>
    /// Readiness flag per head slot, sized for at most five heroes.
    /// </summary>
    private bool[] cdEnable = new bool[5];
    private bool _frameVisible = true;
    private bool isFuryFull = false;

    /// <summary>
    /// 怒气点数上升飘字
    /// </summary>
    private LinkedList<int> jumpAngers;
    private bool isJumping;
    private float jumpBeginTime;
    private static readonly float ANGER_JUMP_DURATION = 0.3F;
    private Vector3 shiftPos = new Vector3(0F, 0.3F, 0F);

    private Transform target_trans;
    private UICamera uiCamera;
    private model.fury.ISkillSelector selector;

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        fullFX.SetActive(false);
        furyValueOriginPos = this.furyValue.transform.localPosition;
        // The target lies 85 units above the label's start; both tweens begin with equal from and
        // to, so nothing moves until a handler configures them.
        furyValueTargetPos = furyValueOriginPos + new Vector3(0F, 85F, 0F);
        tweenPos = this.furyValue.gameObject.AddComponent<TweenPosition>();
        tweenPos.from = furyValueOriginPos;
        tweenPos.to = furyValueOriginPos;
        tweenScale = this.furyValue.gameObject.AddComponent<TweenScale>();
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.one;
        jumpAngers = new LinkedList<int>();
        isJumping = false;
        // Found by tag; Update uses it to map the label into the main camera's space.
        uiCamera = GameObject.FindWithTag(TagConstants.UICAM_TAG)
            .GetComponent<UICamera>();
    }

    private bool outed = true;
    private int waitCount = 0;


    /// <summary>
    /// 当怒气条球体被按下
    /// </summary>
    public void OnBallClick()
    {
        // Slides the fury label up over SHIFT_DURATION and shows each head's anger number;
        // OnBallRelease reverses both.
        tweenPos.from = furyValueOriginPos;
        tweenPos.to = furyValueTargetPos;
        tweenPos.duration = SHIFT_DURATION;
        tweenPos.ResetToBeginning();
        tweenPos.Play();

        for (int i = 0; i < heroes.Length; i++)
        {
            heroUIs[i].ShowAngerNum(true);
        }
    }

    /// <summary>
    /// 当怒气条球体被松开
    /// </summary>
    public void OnBallRelease()
    {
        tweenPos.from = furyValueTargetPos;
        tweenPos.to = furyValueOriginPos;
        tweenPos.duration = SHIFT_DURATION;
        tweenPos.ResetToBeginning();
        tweenPos.Play();

        for (int i = 0; i < heroes.Length; i++)
        {
            heroUIs[i].ShowAngerNum(false);
        }
    }

    public void SetEnable(bool enable)
    {
        // Disabling clears the ready highlight of every hero and also stops Update's readiness and
        // focus checks.
        _enable = enable;

        for (int i = 0; i < heroes.Length; i++)
        {
            if (!enable)
            {
                SetCDEnable(i, false);
            }

            heroUIs[i].EnableLowBlood(this._enable);
        }
    }

    public void SetFocusEnable(bool enable)
    {
        // Turning focus off clears the current highlight; turning it on re-reads the selector's
        // hero when the selector is enabled.
        if (!enable)
        {
            if (focusHero != null)
            {
                FocusCurrentHero(false);
            }
        }
        else if (selector != null)
        {
            if (selector.IsEnable())
            {
                focusHero = selector.getCurrentModel();
                FocusCurrentHero(true);
            }
        }
    }

    private void FocusCurrentHero(bool visible)
    {
        UISkillHeroHead heroUI = getHeroUI(focusHero);
        if (heroUI != null)
        {
            heroUI.ShowFocus(visible);
        }
    }

	/// <summary>
	/// 怒气增加，显示飘字效果，怒气条的上升
	/// </summary>
    public void AddFuryWithEfx(int anger)
    {
        // The amount waits in the queue until Update releases it as a rising number.
        jumpAngers.AddLast(anger);

        //下面做文字变大，归位的效果
        if (!outed)
        {
            // Counts an add that arrived while the label was still enlarged; e.g. two adds within
            // 0.1 s leave waitCount 1, so the first FuryTextZommOut only decrements it and the
            // second, finding 0, shrinks the label.
            waitCount++;
        }
        furyRecorder.addFury(anger); //此时怒气已经变化
        //播放动画(scale) 时间0.1
        tweenScale.from = Vector3.one;
        tweenScale.to = Vector3.one * LARGE_SCALE;
        tweenScale.duration = SCALE_DURATION;
        tweenScale.ResetToBeginning();
        tweenScale.Play();

        outed = false;
        //延迟0.1S后，开始归位	
        Invoke("FuryTextZommOut", SCALE_DURATION);
    }

    private void FuryTextZommOut()
    {
        if (waitCount == 0)
        {
            outed = true;
            //播放动画(scale) 时间0.1
            tweenScale.from = Vector3.one * LARGE_SCALE;
            tweenScale.to = Vector3.one;
            tweenScale.duration = SCALE_DURATION;
            tweenScale.ResetToBeginning();
            tweenScale.Play();
        }
        else
        {
            waitCount--;
        }
    }

    public void OnFuryChanged()
    {
        // Target fraction, e.g. 50 of 100 fury gives 0.5; Update eases the drawn fill toward it,
        // starting from the current drawn value at this moment.
        float size = (float)furyRecorder.getCurrentFury() / (float)furyRecorder.getMaxFury();

        this.currentFurySize = size;
        lastUpTIme = Time.time;
        origin_len = furySize;

        furyValue.text = furyRecorder.getCurrentFury().ToString();

        // The full effect toggles only on transitions: reaching the maximum turns it on once, and
        // dropping below turns it off.
        if (!isFuryFull && furyRecorder.getCurrentFury() == furyRecorder.getMaxFury())
        {
            fullFX.SetActive(true);
            isFuryFull = true;
        }

        if (isFuryFull && furyRecorder.getCurrentFury() < furyRecorder.getMaxFury())
        {
            fullFX.SetActive(false);
            isFuryFull = false;
        }
    }

    protected override void Update()
    {
        if (isJumping)
        {
            // Each queued number gets 0.3 seconds before the next one is released.
            if (Time.time - jumpBeginTime > ANGER_JUMP_DURATION)
            {
                isJumping = false;
            }
        }
        else
        {
            if (jumpAngers.Count > 0)
            {
                int num = jumpAngers.First.Value;
                jumpAngers.RemoveFirst();
                isJumping = true;
                jumpBeginTime = Time.time;

                // Converts the label's UI-camera position to screen space, then to the main
                // camera's world, moved 8 units along that camera's forward direction, where the
                // rising number spawns.
                Vector3 start = Camera.main.ScreenToWorldPoint(
                    this.uiCamera.camera.WorldToScreenPoint(furyValue.transform.position));

                target_trans = new GameObject().transform;
                target_trans.position = start;
                target_trans.Translate(Camera.main.transform.forward * 8f);

                Color color;
                // Positive amounts rise in yellow, zero or negative ones in black.
                if (num > 0)
                {
                    color = Color.yellow;
                }
                else
                {
                    color = Color.black;
                }
                GameManager.getInstance().getEfxManager().addEffect(
                    new efx.ColorContentRiseEffect(target_trans, num, color, shiftPos, false, 4.4f, 2f));
            }
        }

        if (currentFurySize != furySize)
        {
            // The ease is linear: e.g. from 0.2 toward 0.6, 0.5 s after the change gives 0.2 + 0.4
            // × 0.5 / 1 = 0.4; after one second it snaps to the target.
            if (Time.time - lastUpTIme > TIME_TO_TARGET)
            {
                furySize = currentFurySize;
                // Maps fill to y = -0.12 + 0.215 × fill, so a fill of 0.5 gives -0.0125.
                edgeMask.localPosition = new Vector3(0, -0.12f + (EDGE_MAX - EDGE_MIN) * furySize, 0);
            }
            else
            {
                float deltaTime = Time.time - lastUpTIme;
                float v = (currentFurySize - origin_len) * deltaTime / TIME_TO_TARGET;
                furySize = origin_len + v;
                edgeMask.localPosition = new Vector3(0, -0.12f + (0.095f - -0.12f) * furySize, 0);
            }
        }

        if (_enable)
        {
            // Trace: after a check currentTurn ends at 1, then becomes 2, 3 and 4 over three
            // frames, and the next frame checks again.
            if (currentTurn > SkillBar.FIXED_TURNS)
            {
                if (heroes != null && heroes.Length > 0)
                {
                    currentTurn = 0;
                    // Wraps the index after the previous check has pushed it past the end.
                    checkIdx = checkIdx % heroes.Length;
                    if (selector != null)
                    {
                        if (selector.IsEnable())
                        {
                            // Moves the focus highlight whenever the selector's current hero
                            // changes.
                            if (focusHero == null)
                            {
                                focusHero = selector.getCurrentModel();
                                FocusCurrentHero(true);
                            }
                            else if (selector.getCurrentModel() != focusHero)
                            {
                                FocusCurrentHero(false);
                                focusHero = selector.getCurrentModel();
                                FocusCurrentHero(true);
                            }
                        }
                    }
                    // A head is lit only when the hero exists, its controller and the hero are
                    // active, fury covers the skill cost, the main skill exists with no remaining
                    // cooldown, can affect, and passes all triggers; otherwise its highlight is
                    // cleared.
                    bool cdReady = false;
                    if (heroes[checkIdx] != null && heroes[checkIdx].getController().isActive())
                    {
                        if (heroes[checkIdx].getSkillCost() != null)
                        {
                            int? cost = heroes[checkIdx].getSkillCost();
                            if (cost != null)
                            {
                                if (furyRecorder.getCurrentFury() >= cost)
                                {
                                    if (heroes[checkIdx].getMainSkill() != null)
                                    {
                                        if (heroes[checkIdx].isActive())
                                        {
                                            if (heroes[checkIdx].GetRestCDTime() <= 0)
                                            {
                                                if (heroes[checkIdx].getMainSkill().canAffect() &&
                                                     COTK.Helpers.SkillHelper.IsTriggerAllPassed(heroes[checkIdx].getMainSkill()))
                                                {
                                                    cdReady = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    SetCDEnable(checkIdx, cdReady);

                    checkIdx++;
                }
            }
            currentTurn++;
        }
    }

    private UISkillHeroHead getHeroUI(HeroUnitModel model)
    {
        // Matches by position, so heroes and heroUIs must have equal length; otherwise it logs an
        // error and returns null.
        if (heroes != null && heroes.Length == heroUIs.Length)
        {
            for (int i = 0; i < heroes.Length; i++)
            {
                if (heroes[i] == model)
                {
                    return heroUIs[i];
                }
            }

            return null;
        }

        Debug.LogError(" no heroes");

        return null;
    }

    public void SetBrightVisible(bool frameVisible)
    {
        this._frameVisible = frameVisible;

        if (this._frameVisible)
        {
            // Turning frames on lights every head up to the smaller of heroUIs and the five
            // cdEnable slots; turning them off darkens all heads.
            for (int i = 0, length = Mathf.Min(heroUIs.Length, cdEnable.Length); i < length; i++)
            {
                heroUIs[i].BrightFrame(true);
            }
        }
        else
        {
            for (int i = 0; i < heroUIs.Length; i++)
            {
                heroUIs[i].BrightFrame(false);
            }
        }
    }

    public void SetCDEnable(int idx, bool enable)
    {
        // The frame follows readiness only while frames are visible, but the flag is always
        // stored.
        if (heroUIs[idx] != null && _frameVisible)
        {
            heroUIs[idx].BrightFrame(enable);
        }

        cdEnable[idx] = enable;
    }

    /// <summary>
    /// Returns the live array, so callers see later updates.
    /// </summary>
    public bool[] GetCDEnable()
    {
        return cdEnable;
    }

    public void SetResponse(Action<int> onClick)
    {
        this.onClick = onClick;
    }

    public void SetSelector(model.fury.ISkillSelector selector)
    {
        this.selector = selector;
    }

    //战斗单元赋值
    public void SetBattleUnit(HeroUnitModel[] heroes)
    {
        // Sets both target and drawn fill so the bar starts at the current fury without easing.
        if (furyRecorder != null)
        {
            float size = (float)furyRecorder.getCurrentFury() / (float)furyRecorder.getMaxFury();
            currentFurySize = size;
            furySize = size;

            edgeMask.localPosition = new Vector3(0, -0.12f + (EDGE_MAX - EDGE_MIN) * furySize, 0);
            furyValue.text = furyRecorder.getCurrentFury().ToString();
        }

        this.heroes = heroes;

        //1. 加载单位
        UnityEngine.Object obj = Resources.Load("prefabs/skillHeroHead") as UnityEngine.Object;
        heroUIs = new UISkillHeroHead[heroes.Length];
        GameObject[] points;
        // Example: three heroes use oddpoints from slot (5-3)/2 = 1, filling slots 1 to 3; two
        // heroes use evenpoints slots 1 and 2.
        if (heroes.Length % 2 == 1)
        {
            points = oddpoints;
        }
        else
        {
            points = evenpoints;
        }
        int idx = 0;
        foreach (HeroUnitModel model in heroes)
        {
            // Heroes beyond the available slots get no head, which leaves their heroUIs entries
            // null.
            if (idx >= points.Length)
            {
                break;
            }
            GameObject clone = Instantiate(obj) as GameObject;
            clone.transform.parent = points[Mathf.Max(0, (points.Length - heroes.Length) / 2) + idx].transform;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.localScale = Vector3.one;
            UISkillHeroHead ui = clone.GetComponent<UISkillHeroHead>();
            ui.SetHero(model);
            if (onClick != null)
            {
                // The head reports its own index to onClick.
                ui.SetAction(onClick, idx);
            }
            heroUIs[idx] = ui;

            idx++;
        }

        _init = true;
    }
}
