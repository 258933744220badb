/*
 * Shows the results of a gacha draw as hero heads that pop in one at a time, then shows the OK and
 * Again buttons with the cost of another draw. ShowList builds one pooled head per item at zero
 * scale and schedules Next. For each head, Next either calls Pat at once or, for heroes that pass
 * CheckShowHero, hands the hero ID and Pat to the onGachaShowClick handler. Pat animates the head
 * and schedules Next again, with windex advancing until every head is shown. SetGacha must be
 * called before the last Next, because InitBtn reads gacha.
 */
using UnityEngine;
using ui;
using CYMEZO.Game;
using System.Collections.Generic;
using System;
using CYMEZO.Utils;
using model;
using utils;
using model.hero;

public class PopHeroGetMenu : UIComponent
{
    /// <summary>
    /// Together these set the spacing between reveals: each Next runs 0.2 seconds after ShowList or
    /// the previous Pat, which is the 0.15 second tween plus a 0.05 second pause.
    /// </summary>
    static readonly float WAIT_DURATION = 0.05f;
    static readonly float OUT_DURATION = 0.15f;
    static readonly string SHINE_PATH = "prefabs/shine";

    public UIPanel root;
    public UILabel titleLab;
    public UIGrid grid;

    public UILabel cost;
    public UISprite costIcon;
    public UISprite couponIcon;
    public Transform btnAgainRoot;
    public Transform btnOKRoot;

    protected OnEvent buttonAgainClick;
    
    protected OnEvent buttonCloseClick;

    protected OnEvent onGachaShowClick;
    /// <summary>
    /// Parallel lists: objs[i] is the head built for items[i], and Next and Pat read both through
    /// windex.
    /// </summary>
    List<GameObject> objs = new List<GameObject>();
    /// <summary>
    /// Shine effects are parented under heads but tracked here so they can be destroyed apart from
    /// the pooled heads.
    /// </summary>
    List<GameObject> shineObjs = new List<GameObject>();

    List<Item> items = new List<Item>();

    Gacha gacha;

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.open();
    }
    public override void onOpenComplete()
    {
        // Buttons stay hidden until Next runs past the last item.
        BtnVisible(false);
        base.onOpenComplete();
    }
    public void registAgainClick(OnEvent buttonAgainClick)
    {
        this.buttonAgainClick = buttonAgainClick;
    }
    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void SetGacha(Gacha gacha)
    {
        this.gacha = gacha;
    }

    public void registGachaShowClick(OnEvent onGachaShowClick)
    {
        this.onGachaShowClick = onGachaShowClick;
    }

    public override void onCloseComplete()
    {
        // Shines are children of the heads, so destroying them first keeps them from going back
        // into the pool with the heads.
        foreach (GameObject obj in shineObjs)
        {
            GameObject.Destroy(obj);
        }
        foreach (GameObject obj in objs)
        {
            // Pat adds a new TweenScale on every reveal, and fragments enlarge the level label.
            // Stripping the tweens and resetting that scale returns each head to the pool in a
            // neutral state.
            TweenScale[] ts = obj.GetComponents<TweenScale>();
            foreach (TweenScale t in ts)
            {
                GameObject.Destroy(t);
            }
            obj.GetComponent<HeroHeadComponent>().levelInfo.localScale = Vector3.one;
            ComponentCache.GetInstance().Pool<HeroHeadComponent>(obj);
        }
        objs.Clear();
        items.Clear();
        shineObjs.Clear();
        ui.UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    void BtnVisible(bool isVisible)
    {
        btnOKRoot.gameObject.SetActive(isVisible);
        // The Again button is shown only when an again handler is registered; without one it stays
        // hidden whatever isVisible is.
        if (buttonAgainClick == null)
        {
            btnAgainRoot.gameObject.SetActive(false);
        }
        else
        {
            btnAgainRoot.gameObject.SetActive(isVisible);
        }
    }
    public void ShowList(List<Item> heros)
    {
        BtnVisible(false);
        // A single result is lifted out of the grid to the grid's parent at the origin, so it sits
        // centred. Several results are laid out by grid.Reposition instead.
        if (heros.Count == 1)
        {
            var item = heros[0];
            Apply(item, 0);
            objs[0].transform.parent = grid.transform.parent;
            objs[0].transform.localPosition = Vector3.zero;
        }
        else
        {
            int index = 0;
            foreach (Item item in heros)
            {
                Apply(item, index);
                index++;
            }
            grid.Reposition();
        }
        // isPlaying makes OK and Again ignore clicks until the sequence ends. The first reveal
        // starts 0.2 seconds later.
        windex = 0;
        isPlaying = true;
        Invoke("Next", OUT_DURATION + WAIT_DURATION);
    }
    /// <summary>
    /// Takes a pooled head under the grid, fills it from the item and hides it with zero scale
    /// until Pat. It appends to objs and items in call order, so the list index matches the display
    /// order.
    /// </summary>
    void Apply(Item item, int index = 0)
    {
        // Without item data the head falls back to hero ID 1; the error is logged but the head is
        // still built.
        int heroId = 1;
        if (item.Data != null)
        {
            heroId = item.Data.HeroID;
            if (!ItemHelper.IsHeroType(item))
            {
                Debug.LogError(item.ItemID + " itemSource not hero");
            }
        }
        else
        {
            Debug.LogError(item.ItemID + " itemSource not found");
        }
        GameObject obj = ComponentCache.GetInstance().Take<HeroHeadComponent>(grid.gameObject).gameObject;
        obj.name = "hero" + index;
        obj.transform.localPosition = Vector3.zero;
        HeroHeadComponent hhc = obj.GetComponent<HeroHeadComponent>();
        HeroContainer container = HeroUtils.convertToHeroContainer(heroId, 0, 0, null, item.ItemID);
        hhc.setHero(container);
        // Non-hero items show their raw ItemID as the name.
        if (!ItemHelper.IsHeroType(item))
        {
            hhc.nameInfo.GetComponent<UILabel>().text = item.ItemID + string.Empty;
        }
        // Fragments show their count, for example Number 5 gives "x5", with the level label
        // enlarged 1.5 times.
        if (item.Data != null && item.Data.Type == ItemType.HeroFragment)
        {
            hhc.levelInfo.GetComponent<UILabel>().text = "x" + item.Number;
            hhc.levelInfo.localScale = Vector3.one * 1.5f;
        }
        obj.transform.localScale = Vector3.zero;
        if (CheckShowHero(item))
        {
            GameObject shine = TransformUtil.getInstance().loadTransform(SHINE_PATH).gameObject;
            shine.transform.parent = obj.transform;
            shine.transform.localPosition = Vector3.zero;
            shine.transform.localScale = Vector3.one;
            shineObjs.Add(shine);
        }
        objs.Add(obj);
        items.Add(item);
    }

    /// <summary>
    /// True only for items of type Hero whose hero data has Type 0 and either StarLevel 3 or more
    /// or a total star count of 4 or more. For example, StarLevel 2 with total 4 is true, and
    /// StarLevel 2 with total 3 is false. This decides both the shine and whether Next hands off to
    /// onGachaShowClick.
    /// </summary>
    bool CheckShowHero(Item item)
    {
        if (item.Data != null && item.Data.Type == ItemType.Hero)
        {
            var hc = HeroUtils.convertToHeroContainer(item.Data.HeroID, 0, 0, null, item.ItemID);
            if (hc.Hero.Data.Type == 0)//伙伴
            {
                if (hc.Hero.Data.StarLevel >= 3 || HeroHelper.GetHeroTotalStar(hc.Hero.Data) >= 4)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void Next()
    {
        // When windex reaches objs.Count the sequence ends: clicks are accepted again, the buttons
        // appear, the cost is filled in, and Update starts its refresh.
        if (objs != null && objs.Count > windex)
        {
            if (!CheckShowHero(items[windex]))
            {
                AudioManager.getInstance().PlaySound(AudioConstants.SOUND_GAINMONEY, false);
                Pat();
            }
            else
            {
                // The handler gets [heroId, Pat]. Only Pat schedules the next step, so the
                // sequence waits until the handler invokes that Action.
                if (onGachaShowClick != null)
                {
                    List<object> param = new List<object>();
                    int heroId = items[windex].Data.HeroID;
                    param.Add(heroId);
                    param.Add(new Action(Pat));
                    onGachaShowClick(param);
                }
                else
                {
                    AudioManager.getInstance().PlaySound(AudioConstants.SOUND_GAINMONEY, false);
                    Pat();
                }
            }
        }
        else
        {
            isPlaying = false;
            BtnVisible(true);
            InitBtn();
            isInitBtn = true;
        }
    }
    /// <summary>
    /// When the gacha ID is 2 and the player holds at least one coupon, shows the coupon icon and
    /// "1/N", for example "1/3" with 3 coupons held. Otherwise shows the cost sprite named after
    /// CostType, with CostValue as the text.
    /// </summary>
    private void InitBtn()
    {
        var item = ItemHelper.getGachaCoupon(LocalCache.Gamer);
        if (gacha.GachaID == 2 && item != null && item.Number >= 1)
        {
            costIcon.gameObject.SetActive(false);
            couponIcon.gameObject.SetActive(true);
            cost.text = "1/" + item.Number.ToString();
        }
        else
        {
            costIcon.gameObject.SetActive(true);
            couponIcon.gameObject.SetActive(false);
            costIcon.spriteName = gacha.Data.CostType.ToString();
            cost.text = gacha.Data.CostValue.ToString();
        }
    }

    private bool isInitBtn;
    float lastTime;

    bool isPlaying;

    /// <summary>
    /// After the sequence ends, refreshes the cost display about once a second so changes to the
    /// coupon count show.
    /// </summary>
    void Update()
    {
        if (isInitBtn && Time.time - lastTime >= 1)
        {
            InitBtn();
            lastTime = Time.time;
        }
    }
    int windex;
    /// <summary>
    /// Tweens the current head from 2.5 times size down to 1 over OUT_DURATION with ease-in, then
    /// advances windex and schedules Next. windex must be below objs.Count when this runs.
    /// </summary>
    public void Pat()
    {
        GameObject obj = objs[windex];
        TweenScale ts = obj.AddComponent<TweenScale>();
        ts.from = Vector3.one * 2.5f;
        ts.to = Vector3.one;
        ts.duration = OUT_DURATION;
        ts.method = UITweener.Method.EaseIn;
        ts.ResetToBeginning();
        ts.Play();
        windex++;
        Invoke("Next", OUT_DURATION + WAIT_DURATION);
    }
    public void OK()
    {
        // Clicks are ignored during the reveal and when the UI is not opened.
        if (isPlaying) return;
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }
    public void Again()
    {
        if (isPlaying) return;
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        // With no again handler the click only plays its sound. With one, the close handler runs
        // first, then the again handler.
        if (buttonAgainClick != null)
        {
            if (buttonCloseClick != null)
            {
                buttonCloseClick(null);
            }
            buttonAgainClick(null);
        }
        Debug.Log("onCloseClick");
    }
}
