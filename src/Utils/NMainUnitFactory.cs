/*
 * Builds hero display objects. Each overload creates an empty root, instantiates the
 * NMainHeroCollider prefab from Resources under it, configures its UIHeroDetail, and finally
 * attaches the root to the given parent at local zero. The container overload also rebuilds the
 * container, can add a shadow, and scales the collider object by size.
 */
using System;
using UnityEngine;
using modelFactory;
using utils;

namespace utils
{
    public class NMainUnitFactory
    {
        private bool first = true;
        public NMainUnitFactory ()
        {
        }

        private static readonly string SHADOW_PATH = "prefabs/shadow";
        public Transform createHero(model.hero.HeroConfig config, Transform parent)
        {
            // Children are positioned under the root before the root itself is parented. Assigning
            // Transform.parent keeps the world position, so each localPosition is reset to zero
            // right after parenting.
            Transform root = new GameObject().transform;
            
            GameObject item = UnityEngine.Object.Instantiate(Resources.Load("prefabs/NMainHeroCollider")) as GameObject;
            Transform itemTransform = item.transform;
            itemTransform.parent = root;
            itemTransform.localPosition = Vector3.zero;
            
            UIHeroDetail detail = itemTransform.GetComponent<UIHeroDetail>();
            detail.setHero(config);

            root.parent = parent;
            root.localPosition = Vector3.zero;
            return root;
        }

        public Transform createHero(model.hero.HeroContainer contain, Transform parent, int layer = 0,
                                    float size = 1, bool showUI = true, int uiDepth = 0, bool isTurn = false, HeroModelCreateDone onDone = null, 
                                    model.BattleUnitState baseUnitState = model.BattleUnitState.IDLE, bool isAutoMove = false, float minMoveTime = 5, float maxMoveTime = 10,
                                    bool showEmptyStar = false, bool bindEvent = false, int renderQueue = 3000)
        {
            // Passing contain.Hero makes the rebuilt container use that same Hero object. itemID
            // stays 0, so the container is never marked as a fragment.
            model.hero.HeroContainer data = HeroUtils.convertToHeroContainer(contain.Hero.HeroID, contain.Hero.Exp, contain.getRoomNum(), contain.Hero);

            Transform root = new GameObject().transform;
            
            GameObject item = UnityEngine.Object.Instantiate(Resources.Load("prefabs/NMainHeroCollider")) as GameObject;
            Transform itemTransform = item.transform;
            itemTransform.parent = root;
            itemTransform.localPosition = Vector3.zero;
           
            UIHeroDetail detail = itemTransform.GetComponent<UIHeroDetail>();
            detail.setHero(data, layer, size, showUI, uiDepth, isTurn, onDone, baseUnitState, isAutoMove, minMoveTime, maxMoveTime, showEmptyStar, bindEvent, 3000);

            if(showUI)
            {
                // The shadow is a child of the collider object and is rotated 90 degrees about X,
                // so it scales with that object below.
                GameObject shadow = TransformUtil.getInstance().loadTransform(SHADOW_PATH).gameObject;
                shadow.transform.parent = itemTransform;
                shadow.transform.localPosition = Vector3.zero;
                shadow.transform.localRotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));
            }

            // Scaling applies to the collider object, shadow included, and not to the root; size
            // is also passed to setHero.
            itemTransform.localScale = itemTransform.localScale * size;
            
            root.parent = parent;
            root.localPosition = Vector3.zero;
            return root;
        }
    }
}
