/*
 * Test harness for the hero list UI. Start reloads sources, and OnLoaded then initialises
 * configuration and runs a coroutine that waits for the config and UIManager before caching the
 * "heroList" UI under parent. After caching, initHeroList toggles that window open or closed. On
 * opening, instOver fills its RecycleList with generated heroes, and Update logs the ticks from
 * that fill to the next frame.
 */
using UnityEngine;
using System.Collections;
using ui;
using System.Collections.Generic;
using model;
using model.hero;
using utils;
using OBRONEX.BundleManager;
using DrasaNia.Framework;
using CYMEZO.Game;
using System.Linq;
using COTK.Models;
using System.Text;

public class TestAddHeroes : MonoBehaviour
{
    public GameObject parent = null;
    RecycleList heroList = null;

    UIComponent owner;

    /// <summary>
    /// Set by instOver and consumed once by the next Update to time the first frame after filling
    /// the list.
    /// </summary>
    private bool hasInstOver = false;
    private long instOverTime = 0;
    private bool opened = false;
    /// <summary>
    /// Gate for initHeroList; it stays false until loadedOver has run.
    /// </summary>
    private bool cachedOver = false;

    public UILabel textCache;
    // Use this for initialization
    void Start()
    {
        Debug.Log("start");
        transform.gameObject.GetComponent<UIFontLoader>().init();
        AssetBundleLoader loader = AssetBundleLoader.getInstance();
        UIManager uiMgr = UIManager.getInstance();

        ClientHelper.ReloadSource(OnLoaded);
    }

    void OnLoaded()
    {
        model.GameManager.getInstance().initConfiguration(false);
        StartCoroutine(waitForUIManagerReadyAndCache());
    }

    IEnumerator waitForUIManagerReadyAndCache()
    {
        while (!model.GameManager.getInstance().getConfig().isReady)
        {
            // Yielding 0 waits one frame between polls.
            yield return 0;
        }
        UIManager.getInstance().Initialize();
        while (!UIManager.getInstance().isLoaded)
        {
            yield return 0;
        }
        UIManager.getInstance().cacheUI("heroList", parent.transform, loadedOver);
    }

    void loadedOver(GameObject go)
    {
        Debug.Log("cach over");
        StringBuilder strBuilder = new StringBuilder();
        SourceCache<HeroSource>.GetSourceList().ToList().ForEach((u) =>
        {
            strBuilder.Append(u.Name);
        });

        if (go != null)
        {
            RecycleList list = go.GetComponentInChildren<RecycleList>();
            if (list != null)
            {
                list.Init();
            }
        }

        cachedOver = true;
    }

    void onComplete(GameObject go)
    {
    }

    /// <summary>
    /// Converter handed to RecycleList. A HeroContainer takes a pooled object from caches[0] and
    /// rebinds it to that hero; any other item, or an empty pool, yields null with cacheIdx 0.
    /// </summary>
    GameObject transToGameobject(object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {
        cacheIdx = 0;
        if (obj is HeroContainer)
        {
            cacheIdx = 0;
            Queue<GameObject> cache = caches[0];
            if (cache.Count > 0)
            {
                GameObject go = cache.Dequeue();
                HeroContainer hero = (HeroContainer)obj;
                go.GetComponent<HeroHeadComponent>().setHero(hero);
                return go;
            }
        }

        return null;
    }

    void instOver(GameObject window)
    {
        RecycleList list = window.GetComponentInChildren<RecycleList>();
        list.setTransformFunction(transToGameobject);

        heroList = list;
        owner = window.GetComponent<UIComponent>();

        if (heroList != null)
        {
            // Generates 1103 entries. heroId = (++seed + 1) % 100 runs 3, 4, ..., 99, 0, 1, ...,
            // so ids cycle through 0 to 99.
            int num = 1103;
            System.Random rnd = new System.Random();
            List<object> heros = new List<object>();
            int seed = 1;
            while (num > 0)
            {
                num--;
                int heroId = (++seed + 1) % 100;
                HeroUnitModel data = HeroUtils.createHeroData(heroId, 0, GameSide.attacker);
                HeroContainer hc = new HeroContainer(data, 0);
                // Heroes lacking Hero or Mob data are dropped, and any exception is logged and
                // that entry skipped.
                try
                {
                    if (hc.Hero != null && hc.Hero.Mob != null)
                    {
                        heros.Add(hc);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {

                }
            }
            heroList.setContent(heros);
            hasInstOver = true;
            instOverTime = System.DateTime.Now.Ticks;
        }

    }

    public void initHeroList()
    {
        // The first call opens the window and the next closes it through its UIComponent; nothing
        // happens until caching has finished.
        if (parent != null && cachedOver)
        {
            if (!opened)
            {
                opened = true;
                UIManager.getInstance().openUI("heroList", onComplete, instOver, parent.transform);
            }
            else if (owner != null)
            {
                owner.close();
                opened = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasInstOver)
        {
            hasInstOver = false;
            long t = System.DateTime.Now.Ticks;
            // A tick is 100 ns, so 10,000 ticks equal 1 ms.
            Debug.Log("first update since last instantiate : " + (t - instOverTime));
        }
    }
}
