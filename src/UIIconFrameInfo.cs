/*
 * A popup frame that describes either an item or a hero. SetItem and SetHero each take their icon
 * component from ComponentCache under iconPos once, at HEAD_SIZE scale, and then reuse it. Each
 * call activates its own icon and hides the other kind's icon before filling the name, level and
 * description labels. Owned counts come from LocalCache.Gamer.ItemList, and forge requirements are
 * found by scanning every ItemSource. ShowFrame animates the frame's scale through tweenScale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model.hero;
using CYMEZO.Game;
using utils;
using GameEvent = model.GameEvent;
using EventConstants = model.EventConstants;
using GameManager = model.GameManager;
using DrasaNia.Framework;

public class UIIconFrameInfo : MonoBehaviour
{
    public UIPanel panel;

    public Transform iconPos;

    public UILabel iconName;

    public UILabel iconLV;

    public UILabel iconDesc;

    public TweenScale tweenScale;

    public Transform infoRoot;

    /// <summary>
    /// Duration in seconds of a full zero-to-one scale tween.
    /// </summary>
    private static readonly float SCALE_DURATION = 0.1f;

    /// <summary>
    /// Uniform local scale given to either icon when it is first taken.
    /// </summary>
    private static readonly float HEAD_SIZE = 0.8f;

    private GameObject heroIcon = null;

    private GameObject itemIcon = null;

    private float beginTime;

    private bool isVisible;

    private bool isPlaying;

    private float totalTime;

    /// <summary>
    /// NGUI colour tags; text after a tag takes that colour until another tag appears.
    /// </summary>
    private static readonly String Color_normal = "[fab83f]";
    private static readonly String Color_green = "[00ff00]";
    private static readonly String Color_red = "[e60012]";

    void Start()
    {

    }

    public void Init()
    {
    }

    public void SetItem(Item item)
    {
        if (itemIcon == null)
        {
            itemIcon = ui.ComponentCache.GetInstance().Take<EquipItemComponent>(iconPos.gameObject, string.Empty).gameObject;
            itemIcon.transform.localScale = Vector3.one * HEAD_SIZE;
            itemIcon.transform.localPosition = Vector3.zero;
        }
        itemIcon.SetActive(true);

        if (heroIcon != null)
        {
            heroIcon.SetActive(false);
        }

        EquipItemComponent equipItemComponent = itemIcon.GetComponent<EquipItemComponent>();
        equipItemComponent.setEquipItem(item);
        equipItemComponent.nameInfo.gameObject.SetActive(false);
        equipItemComponent.quantityInfo.gameObject.SetActive(false);

        iconName.text = item.Data.Name;
        // Example: owning 3 of a fragment whose forge reagent needs 10 gives "[fab83f]" + TXT_HAVE
        // + " 3/10 " + TXT_JIAN.
        string lv = Color_normal + model.TxtConstants.TXT_HAVE;
        int itemNumber = 0;
        // The owned count is the first inventory entry with the same ItemID; an item that is not
        // held shows 0.
        Item itemReal = LocalCache.Gamer.ItemList.Find(u => u.ItemID == item.ItemID);
        if (itemReal != null)
        {
            itemNumber = itemReal.Number;
        }
        lv = lv + " " + itemNumber;

        if (item.Data.Type == ItemType.EquipFragment || item.Data.Type == ItemType.ScrollFragment)
        {
            // Takes the first ItemSource whose forge reagents include this item and uses that
            // reagent's Number as the needed amount. Without such a source, no "/n" part is added.
            ItemSource is1 = SourceCache<ItemSource>.GetSourceList().ToList().Find(it => it.ForgeReagentList.Find(re => re.ItemID == item.ItemID) != null);
            int number = 0;
            if (is1 != null)
            {
                Reagent r1 = is1.ForgeReagentList.Find(r => r.ItemID == item.ItemID);
                if (r1 != null)
                {
                    number = r1.Number;
                    lv = lv + "/" + number;

                }
            }
        }

        lv = lv + " " + model.TxtConstants.TXT_JIAN;

        if (item.Data.Type == ItemType.Equip)
        {
            int rl = item.Data.RequireLevel;
            String color = Color_green;
            // A requirement equal to the gamer's level counts as met and stays green; only a lower
            // level turns it red. Example: required 20 at level 15 appends " " + TXT_REQUIRE_LEVEL
            // + "[e60012] 20".
            if (LocalCache.Gamer.Level < rl) {
                color = Color_red;
            }

            lv = lv + " " + model.TxtConstants.TXT_REQUIRE_LEVEL + color + " " + rl;
            
        }
        iconLV.text = lv;
        iconDesc.text = item.Data.Description;
    }

    /// <summary>
    /// The labels first show the hero's name, level and type text. If hcon.itemID is a hero
    /// fragment, they are overwritten with the item's name and description and an owned/needed
    /// count, and the head leaves out the prop part.
    /// </summary>
    public void SetHero(HeroContainer hcon)
    {
        if (heroIcon == null)
        {
            heroIcon = ui.ComponentCache.GetInstance().Take<HeroHeadComponent>(iconPos.gameObject, string.Empty).gameObject;
            heroIcon.transform.localScale = Vector3.one * HEAD_SIZE;
            heroIcon.transform.localPosition = Vector3.zero;
        }
        heroIcon.SetActive(true);
        if (itemIcon != null)
        {
            itemIcon.SetActive(false);
        }

        HeroHeadComponent heroHeadComponent = heroIcon.GetComponent<HeroHeadComponent>();
        List<HeroHeadComponent.HeroHeadPart> args = new List<HeroHeadComponent.HeroHeadPart>();
        args.Add(HeroHeadComponent.HeroHeadPart.Background);
        args.Add(HeroHeadComponent.HeroHeadPart.rarity);


        iconName.text = hcon.Hero.Data.Name;
        iconLV.text = "Lv." + hcon.Hero.Level;
        iconDesc.text = hcon.Hero.Data.Type.ToString();
        // Flesh heroes show their Dialog text. Other heroes look up "TXT_HEROTYPE_" plus the
        // numeric type; for example, a type value of 2 uses the key "TXT_HEROTYPE_2".
        if (hcon.Hero.Data.Type == HeroType.Flesh)
        {
            iconDesc.text = hcon.Hero.Data.Dialog;
        }
        else
        {
            string key = "TXT_HEROTYPE_" + (int)hcon.Hero.Data.Type;
            iconDesc.text = LanguageCache.Get(key);
        }

        // Wraps hcon.itemID in an Item of quantity 1 to read its Data and ItemID.
        Item hconItem = new Item(hcon.itemID, 1);
        if (hconItem.Data.Type == ItemType.HeroFragment)
        {
            iconLV.text = string.Empty;
            iconName.text = hconItem.Data.Name;
            iconDesc.text = hconItem.Data.Description;

            {
                string lv = Color_normal + model.TxtConstants.TXT_HAVE;
                int itemNumber = 0;
                Item itemReal = LocalCache.Gamer.ItemList.Find(u => u.ItemID == hconItem.ItemID);
                if (itemReal != null)
                {
                    itemNumber = itemReal.Number;
                }
                lv = lv + " " + itemNumber;

                ItemSource is1 = SourceCache<ItemSource>.GetSourceList().ToList().Find(it => it.ForgeReagentList.Find(re => re.ItemID == hconItem.ItemID) != null);
                int number = 0;
                if (is1 != null)
                {
                    Reagent r1 = is1.ForgeReagentList.Find(r => r.ItemID == hconItem.ItemID);
                    if (r1 != null)
                    {
                        number = r1.Number;
                        lv = lv + "/" + number;

                    }
                }

                lv = lv + " " + model.TxtConstants.TXT_JIAN;

                iconLV.text = lv;
            }
        }
        else
        {
            args.Add(HeroHeadComponent.HeroHeadPart.prop);
        }
        heroHeadComponent.setHeadWithArgs(hcon, args);       
    }

    /// <summary>
    /// Showing tweens the scale from zero to one over SCALE_DURATION. Hiding tweens from the
    /// current scale to zero, with a duration scaled by the current x scale, so a frame at scale
    /// 0.5 hides in 0.05 seconds.
    /// </summary>
    public void ShowFrame(bool isVisible)
    {
        
        float duration;
        if (isVisible)
        {
            tweenScale.from = new Vector3(0, 0, 0);
            tweenScale.to = Vector3.one;
            tweenScale.duration = SCALE_DURATION;
            duration = SCALE_DURATION;
            // Resetting before Play restarts the tween from the new from value, even if a tween
            // was already running.
            tweenScale.ResetToBeginning();
            tweenScale.Play();
        }
        else
        {
            tweenScale.from = transform.localScale;
            tweenScale.to = new Vector3(0, 0, 0);
            tweenScale.duration = SCALE_DURATION * transform.localScale.x;
            duration = transform.localScale.x;
            tweenScale.ResetToBeginning();
            tweenScale.Play();
        }
    

    }

    public void Close()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
