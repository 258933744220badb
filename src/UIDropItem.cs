/*
 * Drop marker for a battle loot item. SetItem picks a placeholder sprite by item kind and resets
 * the click state, and PermitClick enables clicks. A permitted Click swaps the placeholder for the
 * item's real icon and records that it was opened.
 */
using utils;
using UnityEngine;
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using DrasaNia.Framework;
using COTK.Models;
using model.hero;

public class UIDropItem : MonoBehaviour
{
    private static readonly float ICON_SCALE = 0.7f;
    /// <summary>
    /// Fragment frame colours in rising star order, starting at 3 stars.
    /// </summary>
    private static readonly string[] FragName = new string[] { "blue", "purple", "orange" };

    public UISprite dropSprite;

    private Item item;
    private bool isClick;
    private bool permitClick = false;

    public void SetItem(Item item, int depth = 0)
    {
        if (ItemHelper.IsHeroType(item))
        {
            this.dropSprite.spriteName = "wujiang";
            // 英雄碎片话设置品质框
            if (item.Data.Type == ItemType.HeroFragment)
            {
                model.hero.HeroContainer heroContainer = utils.HeroUtils.convertToHeroContainer (item.Data.HeroID, 0, 0, null, item.ItemID);
                // Star level minus 3 is clamped to the array: 3 stars or fewer gives blue, 4 gives
                // purple, 5 and up gives orange.
                int index = Mathf.Clamp(heroContainer.Hero.Data.StarLevel - 3, 0, UIDropItem.FragName.Length - 1);
                this.dropSprite.spriteName = "herofragement-" + FragName[index];
            }
        }
        else
            if (ItemHelper.IsItemType(item))
        {
            this.dropSprite.spriteName = "box";
        }
        else
        {
            // An invalid item is still stored and gets the depth, keeping whatever sprite was set
            // before.
            Debug.LogError("not vaild item");
        }

        this.dropSprite.depth = depth;
        this.item = item;
        this.isClick = false;
        // Clicks are ignored until PermitClick is called after each SetItem.
        this.permitClick = false;
    }

    public void Click()
    {
        if (this.permitClick)
        {
            this.dropSprite.gameObject.SetActive(false);
            GameObject headObject = IconUtil.getInstance().LoadIcon(this.item);
            headObject.transform.parent = this.transform;
            headObject.transform.localPosition = Vector3.zero;
            // The loaded icon replaces the hidden placeholder at 0.7 of its size, and is then set
            // up as a hero head or an equipment item.
            headObject.transform.localScale = Vector3.one * ICON_SCALE;

            if (ItemHelper.IsHeroType(item))
            {
                HeroHeadComponent heroHeadComponent = headObject.GetComponent<HeroHeadComponent>();
                model.hero.HeroContainer heroContainer = utils.HeroUtils.convertToHeroContainer (item.Data.HeroID, 0 , 0, null, item.ItemID);
                List<HeroHeadComponent.HeroHeadPart> heroParts = new List<HeroHeadComponent.HeroHeadPart>();
                heroParts.Add(HeroHeadComponent.HeroHeadPart.Background);
                heroParts.Add(HeroHeadComponent.HeroHeadPart.rarity);
                heroHeadComponent.setHeadWithArgs(heroContainer, heroParts);
            }

            if (ItemHelper.IsItemType(this.item))
            {
                EquipItemComponent equipItemComponent = headObject.GetComponent<EquipItemComponent>();
                equipItemComponent.setEquipItem(this.item, 0);
            }

            isClick = true;
        }
    }

    public void PermitClick()
    {
        this.permitClick = true;
    }

    public bool IsClick()
    {
        return this.isClick;
    }
}
