/*
 * Sets up the main scene and displays the heroes of the player's current formation. Start
 * registers the global listener, binds this component to ClientNotifier so its Observer-attributed
 * methods receive events, and hooks UI-open completion to update the introduction by window name;
 * OnDestroy unbinds it again. ShowHeroes runs on a FormationUpdate event: it destroys the heroes
 * spawned last time, collects the heroes sitting in the formation's slots, and spawns each one at
 * the next point inside a single model-factory batch. MarkLoadOver enables introductions and
 * broadcasts MainSceneLoadedOver.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using modelFactory;
using OBRONEX.BundleManager;
using utils;
using ui;
using COTK;
using COTK.Models;
using model;
using DrasaNia.Framework;
using CYMEZO.Game;

public class NMainSceneIniter : MonoBehaviour
{

    public static readonly string MAIN_SCENE = "mainScene";
    private
    const int HEROFIVE_LAYER = 14;
    /// <summary>
    /// Spawn anchors, indexed by the order in which heroes are shown; it needs at least as many
    /// entries as heroes shown, or points[sn] throws.
    /// </summary>
    public GameObject[] points;
    /// <summary>
    /// Heroes spawned by the previous ShowHeroes call, destroyed at the start of the next one so
    /// models never pile up.
    /// </summary>
    Transform[] heroCache = null;
    private bool loadOver = false;

    // Use this for initialization
    void Start()
    {
        QualitySettings.antiAliasing = 0;
        GlobalListener listener = transform.GetComponent<GlobalListener>();
        GameManager.getInstance().globalListener = listener;

        ClientNotifier.Instance().Bind<NMainSceneIniter>(this);

        //Set Introduction
        UIManager.getInstance().AddOnUIOpenComplete((o) =>
        {
            // Instantiated objects carry a "(Clone)" suffix; stripping it turns, for example,
            // "UIShop(Clone)" into "UIShop" before the intro is updated.
            var end = o.name.IndexOf("(Clone)");
            var objName = o.name;
            if (end != -1)
            {
                objName = o.name.Remove(end);
            }
            GameManager.getInstance().introductionManager.UpdateIntro(objName);
        });

        GameManager.getInstance().introductionManager.IsMainStepFinished();
    }

    void OnGUI()
    {

    }

    void OnDestroy()
    {
        ClientNotifier.Instance().Unbind<NMainSceneIniter>(this);
    }

    public void MarkLoadOver()
    {
        GameManager.getInstance().introductionManager.IsEnable = true;
        ClientNotifier.Instance().NotifyAll(NotifyType.MainSceneLoadedOver, null);
        AppDelegate.RestoreSignal();
    }

    [Observer(NotifyType.FormationUpdate)]
    public void ShowHeroes(GameEvent evt)
    {
        // Events that carry no arguments are ignored.
        if (evt != null && evt.getArgs().Length > 0)
        {
            int formation = (int)evt.getArgs()[0];
            NMainUnitFactory factory = new NMainUnitFactory();
            int sn = 0;

            var heros = HeroHelper.GetHeroList(LocalCache.Gamer, LocalCache.Gamer.CurrentFormationID);
            // The group entry for the current formation; its FormationID picks the slot layout
            // read below.
            var floors = LocalCache.Gamer.FormationGroupList.Find(u => u.Group == LocalCache.Gamer.CurrentFormationID);

            if (heroCache != null)
            {
                foreach (Transform t in heroCache)
                {
                    if (t != null)
                    {
                        Destroy(t.gameObject);
                    }
                }
            }
            // Sized by the full hero list; fewer entries may be filled when some heroes are not in
            // a slot.
            heroCache = new Transform[heros.Count];
            var formationSource = DrasaNia.Framework.SourceCache<FormationSource>.GetSource(floors.FormationID);
            var showHeroes = new List<model.hero.HeroContainer>();
            // Slots are walked in the layout's order, and that order decides which spawn point
            // each hero gets; empty slots and heroes missing from the list are skipped.
            foreach (int p in formationSource.SlotList)
            {
                int[] realpos = COTK.Utils.FormationHelper.GetFormationPos(p);
                var pHero = HeroHelper.FormationGetHero(LocalCache.Gamer, realpos[0], realpos[1],
                                                        LocalCache.Gamer.CurrentFormationID);

                if (pHero == null) continue;

                var targetHero = heros.FirstOrDefault(u => (u.Hero.UniqueID == pHero.Hero.UniqueID));
                if (targetHero != null) showHeroes.Add(targetHero);
            }
            showHeroes.RemoveAll(u => u == null);
            var totalCount = showHeroes.Count;
            // The batch is closed by the last model callback; if no hero is shown, it is closed
            // at once.
            GeneralModelFactory.getInstance().StartBatch();
            if (totalCount <= 0)
            {
                GeneralModelFactory.getInstance().EndBatch();
            }
            foreach (model.hero.HeroContainer hero in showHeroes)
            {
                if (hero == null) continue;
                // sn indexes both points and heroCache. The expression 2 - (sn + 1) / 2 uses
                // integer division: sn 0 gives 2, sn 1 and 2 give 1, sn 3 and 4 give 0.
                Transform h = factory.createHero(
                    hero, points[sn].transform, HEROFIVE_LAYER, 1,
                    true, 2 - (sn + 1) / 2, false, delegate(GameObject heroObj)
                    {
                        // Each finished model lowers the captured count, and the last one closes
                        // the batch opened above.
                        totalCount--;
                        if (totalCount <= 0)
                        {
                            GeneralModelFactory.getInstance().EndBatch();
                        }
                    },
                    BattleUnitState.IDLE, true, 5f, 10 * heros.Count, false, true);

                // The prime sprite and camp markers on the hero detail are hidden for this
                // display.
                UIHeroDetail uhd = h.GetComponentInChildren<UIHeroDetail>();
                uhd.primeSprite.gameObject.SetActive(false);
                uhd.camp.gameObject.SetActive(false);

                heroCache[sn] = h;

                sn++;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
