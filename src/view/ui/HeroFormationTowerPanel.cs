/*
 * Tower version of the formation panel, changing how heroes are shown and picked for each slot.
 * Clicking a hero or an empty slot opens the tower hero list for that position. Before that window
 * is pushed over the shared background, the background's back and close handlers are cleared, and
 * the window receives {way type, slot index, newFormation, windowBG}. Slot items are pooled hero
 * heads inside a wrapper that can fade in, and the auto-fill candidates are heroes ordered by
 * power.
 */
using UnityEngine;
using System.Collections.Generic;
using COTK;
using model;
using utils;
using ui;
using model.hero;

namespace view.ui
{

    
    public class HeroFormationTowerPanel : HeroFormationPanel
    {
        
        public HeroFormationTowerPanel()
        {
        }
        
        /// <summary>
        /// Pushes the hero info window with four arguments: the hero, the background, null and
        /// false.
        /// </summary>
        protected override void onCancelHeroClick(object arg)
        {
            if(arg != null)
            {
                HeroContainer hc =  (HeroContainer)arg;
                List<object> _heroInfoArgs = new List<object>();
                _heroInfoArgs.Add(hc);
                _heroInfoArgs.Add(windowBG);
                _heroInfoArgs.Add(null);
                _heroInfoArgs.Add(false);

                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", _heroInfoArgs);
            }
        }
        /// <summary>
        /// The wrapper carries a UIWidget and a TweenAlpha. With needShow the wrapper fades from 0
        /// to 1 over 0.5 s; without it the tween runs from 1 to 1, so the item is simply shown. The
        /// tween is reset and disabled, so nothing moves until Play is called.
        /// </summary>
        protected override GameObject initHeroTableItem(HeroContainer hcon, bool needShow)
        {
            GameObject go = new GameObject();
            go.AddComponent<UIWidget>();
            TweenAlpha ta = go.AddComponent<TweenAlpha>();
            if(needShow)
            {
                ta.from = 0f;
                ta.to = 1f;
            }
            else
            {
                ta.from = 1f;
                ta.to = 1f;
            }
            ta.duration = 0.5f;
            ta.ResetToBeginning();
            ta.enabled = false;
            // The head comes from cache queue 0 of heroList. It is placed in the wrapper 2 units
            // along x at normal scale.
            GameObject child = heroList.getCacheObj(0);
            if(child != null)
            {
                HeroHeadComponent hhc = child.GetComponent<HeroHeadComponent>();
                hhc.setHero(hcon);
                HeroUtils.showHeroHp(hhc, hcon);
                hhc.nameInfo.GetComponent<UILabel>().text = hcon.Hero.Data.Name;
                hhc.setClickListener(onHeroClick);
            }
            child.transform.parent = go.transform;
            child.transform.localPosition = new Vector3(2, 0, 0);
            child.transform.localScale = Vector3.one;
            if(needShow)
            {
                ta.Play();
            }
            return go;
        }
        
        /// <summary>
        /// Scans heroTable for the clicked hero and takes that item's slot index. If several match,
        /// the last match wins; if none match, the index stays 0.
        /// </summary>
        protected override void onChangeHeroClick(object arg)
        {   
            HeroContainer hc = (HeroContainer)arg;
            int index = 0;
            for(int i = 0; i < heroTable.Count; i++)
            {
                 HeroHeadComponent heroHeadCom = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
                    
                 if(heroHeadCom.getHero() == hc )
                 {
                    global::ui.UIFormationDragItem dragItem = heroTable[i].GetComponentInChildren<global::ui.UIFormationDragItem>();
                    index = dragItem.ownerContainer.index;
                 }
            }

            UIFullBGMenu uiFullBGMenu = windowBG.GetComponent<UIFullBGMenu>();
            uiFullBGMenu.registBackClick(null);
            uiFullBGMenu.registCloseClick(null);
            // HeroUtils turns the flat slot index into the formation way type and the index within
            // it, which the tower list window needs.
            object[] args = new object[]{
                                HeroUtils.getFormWayType(index), 
                                HeroUtils.getFormIndex(index), 
                                newFormation, 
                                windowBG};          
            MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFormationTowerListControl", args);
        }
        
        /// <summary>
        /// arg is the slot number as a string. groupIDs maps hero GUIDs to slots, so a slot that is
        /// taken acts like a click on its hero, while an empty slot opens the tower hero list.
        /// Nothing happens until oldFormation is set.
        /// </summary>
        protected override void onEmptyClick(object arg)
        {
            if(oldFormation == null)
                return;
            int pos = int.Parse((string)arg);
            
            if(groupIDs.ContainsValue(pos))
            {
                // ContainsValue has already found a match, so the loop always replaces this fresh
                // GUID with the key of the hero in the slot.
                System.Guid guid = System.Guid.NewGuid();
                foreach(System.Guid key in groupIDs.Keys)
                {
                    if(groupIDs[key] == pos)
                    {
                        guid = key;
                        break;
                    }
                }
                HeroContainer hc = HeroHelper.GetHero(LocalCache.Gamer, guid);
                if(hc != null)
                    onHeroClick(hc);
            }
            else
            {
                int index = HeroUtils.getFormIndex(pos);   
                int formType = HeroUtils.getFormWayType(pos);
                
                UIFullBGMenu uiFullBGMenu = windowBG.GetComponent<UIFullBGMenu>();
                uiFullBGMenu.registBackClick(null);
                uiFullBGMenu.registCloseClick(null);
                object[] args = new object[]{
                                        formType, 
                                        index, 
                                        newFormation, 
                                        windowBG};          
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFormationTowerListControl", args); 
            }
        }
        
        /// <summary>
        /// Auto-fill uses heroes as HeroHelper.GetHerosByPower orders them, with its flag set to
        /// true.
        /// </summary>
        protected override List<HeroContainer> getAutoList()
        {
            List<HeroContainer> list = HeroHelper.GetHerosByPower(LocalCache.Gamer, true);
            return list;
        }
    }
    
}
