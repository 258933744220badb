/*
 * A battle-result pop-up that shows money and experience and plays the rewarded heroes and other
 * items as two slide-shows, one after the other. updateItem fills both lists and sets isPlaying
 * until the second slide-show ends, and the center button is ignored during that time. Closing
 * pops the window from the stack and calls updateItem with null, which empties both lists and
 * shows both "none" labels.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;

public class PopBattleRushResultMenu : UIComponent
{
    public UILabel moneyLabel;
    public UILabel expLabel;
    public UILabel heroNone;
    public UILabel equipNone;

    public UIRewardsList heroUIList;
    public UIRewardsList equipUIList;

    /// <summary>
    /// Only updateItem sets and clears this flag; with a null reward list it is left as it was.
    /// </summary>
    private bool isPlaying = false;

    //组件
    public UIPanel root;
    public UIPanel[] listPanel;
    protected OnEvent buttonCenterClick;


    public override void onOpenComplete()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        // Each list panel is drawn two depth steps above root, e.g. a root depth of 10 gives the
        // lists depth 12, so they render over the window's own widgets.
        foreach (UIPanel panel in listPanel)
            panel.depth = 2 + root.depth;
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        updateItem(null);
        base.onCloseComplete();
    }


    void onCenterButtonClick()
    {
        if (isPlaying) return;

        UIButtonTools.onButtonClick();
        if (buttonCenterClick != null)
        {
            buttonCenterClick(null);
        }
    }

    public void registCenterButtonClick(OnEvent onClick)
    {
        buttonCenterClick = onClick;
    }

    public void setMoney(int money)
    {
        moneyLabel.text = money.ToString();
    }

    public void setExp(int exp)
    {
        expLabel.text = exp.ToString();
    }

    public void updateItem(List<ItemReward> ItemRewards)
    {
        heroUIList.ClearRewards();
        equipUIList.ClearRewards();

        heroNone.gameObject.SetActive(true);
        equipNone.gameObject.SetActive(true);

        if (ItemRewards != null)
        {

            //analyse reward item.
            List<ItemReward> listHero = ItemHelper.getHeroRewards(ItemRewards);

            if (listHero.Count > 0)
            {
                heroNone.gameObject.SetActive(false);
            }
            else
            {
                heroNone.gameObject.SetActive(true);
            }

            List<Item> list1 = new List<Item>();
            foreach (var i in listHero)
            {
                // Each hero reward becomes an Item built with count 1 whose Number is then set to
                // the reward's Number, e.g. ItemID 7 with Number 3 gives Item(7, 1) with Number 3.
                Item item = new Item(i.ItemID, 1);
                item.Number = i.Number;
                list1.Add(item);
            }
            List<ItemReward> listItem = ItemHelper.getItemRewards(ItemRewards);

            if (listItem.Count > 0)
            {
                equipNone.gameObject.SetActive(false);
            }
            else
            {
                equipNone.gameObject.SetActive(true);
            }

            List<int> listEquip = new List<int>();

            foreach (var i in listItem)
            {
                listEquip.Add(i.ItemID);
            }
            List<Item> list2 = ItemHelper.analyseRewardItems(listItem);

            heroUIList.ShowRewards(list1);
            equipUIList.ShowRewards(list2);

            isPlaying = true;

            // The equipment slide-show starts only in the hero slide-show's completion callback,
            // so isPlaying is cleared after both have finished.
            heroUIList.SlideShow(delegate
            {
                equipUIList.SlideShow(delegate
                {
                    isPlaying = false;
                }
                );
            }
            );
        }
    }
}
