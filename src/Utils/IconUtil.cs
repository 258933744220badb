/*
 * Keeps pooled icon objects for heroes and equipment behind a lazily created single instance.
 * PrepareAssets requests two asset bundles. Each load handler instantiates the bundle's holder
 * prefab, takes its atlasPrefab array as templates, and pre-creates ten inactive clones per
 * template, pooled by template index. Each handler checks the other's flag, so the stored callback
 * runs once, after whichever load finishes second, and prepared becomes true. LoadIcon and
 * LoadHeroIcon then hand out a pooled clone from index 0, or a new clone of template 0 when that
 * pool is empty. clearCache tears the templates down so PrepareAssets can run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;

namespace utils
{
    /// <summary>
    /// 图标加载器，默认包含一组对象池，可以根据格局装备参数返回对应的对象池
    /// </summary>
    public class IconUtil
    {
        private const string EQUIPITEM_ASSET = "equipList";
        private const string HEROITEM_ASSET = "heroList";
        private const string EQUIPITEM_PREFAB = "equipItemPrefab";
        private const string HEROITEM_PREFAB = "heroHeadPrefab";
        /// <summary>
        /// The number of inactive clones created up front for each template in both pools.
        /// </summary>
        private const int Instantiate_Num = 10;
        
        /// <summary>
        /// 初始化的英雄 icon，此处放置的是 原始对象 不可操作，会分类放置各个品质的对象池里
        /// </summary>
        private GameObject[] heroItems;
        /// <summary>
        /// 英雄 icon 的 prefab
        /// </summary>
        private HeroHeadPrefab heroList;
        /// <summary>
        /// 初始化的装备 icon，此处放置的是 原始对象 不可操作，会分类放置各个品质的对象池里
        /// </summary>
        private GameObject[] equipItems;
        /// <summary>
        /// 装备 icon 的 prefab
        /// </summary>
        private EquipItemPrefab equipList;
        
        /// <summary>
        /// Set by PrepareAssets and invoked by whichever load handler completes the pair.
        /// </summary>
        private System.Action callBack;
        
        /// <summary>
        /// 英雄 icon 已初始化符
        /// </summary>
        private bool initHero = false;
        /// <summary>
        /// 装备 icon 已初始化符
        /// </summary>
        private bool initEquip = false;
        /// <summary>
        /// 准备好了符
        /// </summary>
        private bool prepared = false;
        
        /// <summary>
        /// 英雄 icon 对象池 
        /// </summary>
        private Dictionary<int, LinkedList<GameObject>> heroPool = new Dictionary<int, LinkedList<GameObject>>();
        /// <summary>
        /// 装备 icon 对象池 
        /// </summary>
        private Dictionary<int, LinkedList<GameObject>> itemPool = new Dictionary<int, LinkedList<GameObject>>();

        /// <summary>
        /// Created on the first getInstance call; clearCache empties its contents but does not
        /// replace it.
        /// </summary>
        private static IconUtil INSTANCE;

        /// <summary>
        /// 清除所有缓存
        /// </summary>
        public void clearCache()
        {
            // Acts only once both template arrays exist, that is, after both bundles have loaded
            // at least once; otherwise nothing is destroyed or reset.
            if(heroItems != null && equipItems != null) 
            {
                for (int i = 0; i < heroItems.Length; i++)
                {
                    GameObject.Destroy(heroItems[i]);
                }

                for (int i = 0; i < equipItems.Length; i++)
                {
                    GameObject.Destroy(equipItems[i]);
                }

                if (heroList != null)
                {
                    GameObject.Destroy(heroList.gameObject);
                }

                if (equipList != null)
                {
                    GameObject.Destroy(equipList.gameObject);
                }

                // Both pools are emptied and all three flags are reset, so a later PrepareAssets
                // rebuilds the pools and fires its callback again.
                heroPool.Clear();
                itemPool.Clear();

                initHero = false;
                initEquip = false;
                prepared = false;
            }
        }

        /// <summary>
        /// 获取单例
        /// </summary>
        public static IconUtil getInstance()
	    {
	        if(INSTANCE == null)
	        {
		        INSTANCE = new IconUtil();
   	        }
	        return INSTANCE;
	    }

        /// <summary>
        /// 加载一个对象池里英雄的Icon实例
        /// </summary>
        /// <param name="heroID">英雄ID</param>
        public GameObject LoadHeroIcon(int heroID)
        {
            //根据物品类型从对应对象池里拿出一个对象来，并将初始状态设置为可见，使其成为可操作对象
            int heroIndex = 0;
            // Pool 0 is used. The entry is removed before the null check, so a destroyed clone is
            // dropped from the pool and a fresh one is instantiated instead.
            if (heroPool.ContainsKey(heroIndex) && heroPool[heroIndex].Count > 0)
            {
                GameObject gameObject = heroPool[heroIndex].First.Value;
                heroPool[heroIndex].RemoveFirst();

                if (gameObject != null)
                {
                    gameObject.SetActive(true);
                    return gameObject;
                }
            }

            Debug.Log(heroIndex);
            // Unlike LoadIcon, this path does not check prepared, so heroItems must already hold
            // the templates.
            GameObject item = GameObject.Instantiate(heroItems[heroIndex]) as GameObject;
            return item;
        }

        /// <summary>
        /// 加载一个对象池里物品的Icon实例
        /// </summary>
        /// <param name="item">装备物品</param>
        public GameObject LoadIcon(Item item)
        {
            // Each of these cases logs an error and returns null: requests made before both
            // bundles have loaded, items with non-positive IDs, and items that are neither hero
            // nor item type.
            if (prepared)
            {
                if (item.ItemID > 0)
                {
                    if (ItemHelper.IsHeroType(item))
                    {
                        //根据物品类型从对应对象池里拿出一个对象来，并将初始状态设置为可见，使其成为可操作对象
                        int heroID = item.Data.HeroID;
                        int heroIndex = 0;
                        // Hero-type items draw from hero pool 0, as in LoadHeroIcon.
                        if (heroPool.ContainsKey(heroIndex) && heroPool[heroIndex].Count > 0)
                        {
                            GameObject gameObject = heroPool[heroIndex].First.Value;
                            heroPool[heroIndex].RemoveFirst();

                            if (gameObject != null)
                            {
                                gameObject.SetActive(true);
                                return gameObject;
                            }
                        }
                        GameObject item2 = GameObject.Instantiate(heroItems[0]) as GameObject;
                        return item2;
                    }
                    else if (ItemHelper.IsItemType(item))
                    {
                        //根据物品类型从对应对象池里拿出一个对象来，并将初始状态设置为可见，使其成为可操作对象
                        int itemIndex = 0;
                        // Item-type entries draw from equipment pool 0 and fall back to a new
                        // clone of the first equipment template.
                        if (itemPool.ContainsKey(itemIndex) && itemPool[itemIndex].Count > 0)
                        {
                            GameObject gameObject = itemPool[itemIndex].First.Value;
                            itemPool[itemIndex].RemoveFirst();
                            if(gameObject != null) 
                            {
                                gameObject.SetActive(true);
                                return gameObject;
                            }
                        }
                        
                        GameObject item2 = GameObject.Instantiate(equipItems[itemIndex]) as GameObject;
                        return item2;
                    }
                    else
                    {
                        Debug.LogError("Not vaild date");
                        return null;
                    }
                }
                else
                {
                    Debug.LogError("Not vaild id");
                    return null;
                }
            }
            else
            {
                Debug.LogError("Not Prepared");
                return null;
            }
        }

        /// <summary>
        /// 加载装备 icon list 对象池以及对应的头像 icon list 对象池
        /// </summary>
        public void PrepareAssets(System.Action callBack)
        {
            // Only the latest callback is kept, and the two loads may finish in either order.
            // Calling again while already prepared rebuilds the pools but does not fire the
            // callback, because prepared stays true until clearCache.
            this.callBack = callBack;
            OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(HEROITEM_ASSET, onHeroItemInstantiated, false);
            OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(EQUIPITEM_ASSET, onEquipItemInstantiated, false);
        }

        private void onOpenCompleted()
        {
        }

        /// <summary>
        /// 英雄头像 icon 创建完成处理
        /// </summary>
        private void onHeroItemInstantiated(AssetBundle bundle)
        {
            // The loaded prefab is instantiated as a holder whose HeroHeadPrefab supplies the
            // template array. If instantiation yields null, no flag changes, so this load cannot
            // make prepared true.
            GameObject source = GameObject.Instantiate(bundle.Load(HEROITEM_PREFAB)) as GameObject;
            if (source != null)
            {
                heroList = source.GetComponent<HeroHeadPrefab>();
                heroItems = heroList.atlasPrefab;
                for (int i = 0; i < heroItems.Length; i++)
                {
                    LinkedList<GameObject> heroIconList = new LinkedList<GameObject>();
                    for (int j = 0; j < Instantiate_Num; j++)
                    {
                        GameObject item = GameObject.Instantiate(heroItems[i]) as GameObject;
                        // Clones start inactive, so pooled icons stay hidden until a Load call
                        // reactivates them.
                        item.SetActive(false);
                        heroIconList.AddLast(item);
                    }

                    // A repeated load replaces the existing list for that index, because
                    // Dictionary.Add would reject a duplicate key.
                    if (!heroPool.ContainsKey(i))
                    {
                        heroPool.Add(i, heroIconList);
                    }
                    else
                    {
                        heroPool[i] = heroIconList;
                    }
                }

                initHero = true;
                Debug.Log("init Hero icon");
                // Completes the pair only if the equipment load already finished, so the callback
                // runs once per preparation whichever bundle arrives first.
                if (!prepared && initEquip)
                {
                    prepared = true;
                    if(callBack != null) 
                    {
                        callBack();
                    }
                }
            }
        }

        /// <summary>
        /// 装备 icon 创建后处理
        /// </summary>
        private void onEquipItemInstantiated(AssetBundle bundle)
        {
            // Mirrors the hero handler, filling the item pool from the equipment templates.
            GameObject source = GameObject.Instantiate(bundle.Load(EQUIPITEM_PREFAB)) as GameObject;
            if (source != null)
            {
                equipList = source.GetComponent<EquipItemPrefab>();
                equipItems = equipList.atlasPrefab;
                for (int i = 0; i < equipItems.Length; i++)
                {
                    LinkedList<GameObject> equipIconList = new LinkedList<GameObject>();
                    for (int j = 0; j < Instantiate_Num; j++)
                    {
                        GameObject item = GameObject.Instantiate(equipItems[i]) as GameObject;
                        item.SetActive(false);
                        equipIconList.AddLast(item);
                    }
                    
                    if (!itemPool.ContainsKey(i))
                    {
                        itemPool.Add(i, equipIconList);
                    }
                    else
                    {
                        itemPool[i] = equipIconList;
                    }
                }

                initEquip = true;
                Debug.Log("init Equip icon");
                // Completes the pair only if the hero load already finished.
                if (!prepared && initHero)
                {
                    prepared = true;
                    if(callBack != null) 
                    {
                        callBack();
                    }
                }
            }
        }
    }
}
