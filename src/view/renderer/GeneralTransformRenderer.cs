/*
 * Draws a base-camp unit. It loads the "transforms" asset bundle, creates its main asset under the
 * given root, and then builds an HP bar above the loaded object. The HP bar fill follows the
 * unit's HP each frame. Loading is asynchronous. The bar, and the creation callback, exist only
 * after the bundle callback has run with a non-null main asset. Most renderer operations here do
 * nothing.
 */
using System;
using UnityEngine;
using OBRONEX.BundleManager;

namespace view.renderer
{
    /// <summary>
    /// 大本营通用显示组件
    /// </summary>
    public class GeneralTransformRenderer : IBattleUnitRenderer
    {
        /// <summary>
        /// May be null. The loaded object and the HP bar are then left without a parent.
        /// </summary>
        private GameObject _root;
        private Transform _transform;
        /// <summary>
        /// Null until the bundle has loaded, and update does nothing until then.
        /// </summary>
        private UIHeroBar _hpBar;
        private COTK.Models.BaseUnitModel _baseUnit;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="root"></param>
        /// <param name="modelID"></param>
        public GeneralTransformRenderer(Transform root, int modelID, COTK.Models.BaseUnitModel baseUnit, Action onCreateOver)
        {
            // A null root is allowed and is checked before every use.
            if (root != null)
            {
                _root = root.gameObject;
            }
            string bundleName = "transforms";

            _baseUnit = baseUnit;

            //load
            AssetBundleLoader.getInstance().loadAssetBundle(bundleName, (AssetBundle bundle) => {
                UnityEngine.Object clone = bundle.mainAsset;
                // If the bundle has no main asset, no bar is built and onCreateOver never runs.
                if (clone != null)
                {
                    GameObject go = GameObject.Instantiate(clone) as GameObject;

                    if(go != null && _root != null)
                    {
                        _transform = go.transform;
                        go.transform.parent = _root.transform;
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;
                    }

                    // Built after the object is parented, so its collider can decide the bar's
                    // height.
                    InitHeroBar();

                    if (onCreateOver != null)
                    {
                        // Called only after the object and bar exist.
                        onCreateOver();
                    }
                }
            }, false); 
        }

        /// <summary>
        /// The bar is first parented to the object whose collider sets the height and lifted to
        /// that height. It is then moved back under the root, keeping its place, and shifted by the
        /// bar's own start offset.
        /// </summary>
        protected void InitHeroBar()
        {
            GameObject hpBarObj = GameObject.Instantiate(Resources.Load("prefabs/UIHeroBar")) as GameObject;
            hpBarObj.transform.parent = _root != null ? _root.transform : null;
            hpBarObj.transform.localPosition = Vector3.zero;
            // The starting point of hp bar

            Transform centerTransform = _root != null ? _root.transform : null;

            // The loaded object is used when it has a collider. Otherwise the root is used.
            if(_transform != null && _transform.GetComponent<Collider>() != null)
            {
                centerTransform = _transform;
            }           

            // Stays 0 when there is no collider, so the bar then sits at the centre's origin.
            float hight = 0;
            
            if(centerTransform != null)
            {
                var colider = centerTransform.GetComponent<Collider>();
                if(colider != null)
                {
                    hight = COTK.Utils.ColliderHelper.GetRelativeHeight(colider);
                }
            }

            hpBarObj.transform.parent = centerTransform;

            UIHeroBar hpBar = hpBarObj.GetComponent<UIHeroBar>();
            
            // For example, a relative height of 1.5 puts the bar 1.5 units up in the centre's
            // local space.
            hpBarObj.transform.localPosition = new Vector3(0, hight, 0);

            // In Unity, setting transform.parent keeps the world position, so the lift survives
            // the move back under the root.
            hpBarObj.transform.parent = _root != null ? _root.transform : null;
            hpBarObj.transform.localPosition += hpBar != null ? hpBar.GetRelativeStartPosition() : Vector3.zero;

            if (hpBar != null)
            {
                hpBar.SetBarVisibel(false);
            }

            // Stored even when the prefab has no UIHeroBar. update then skips the fill.
            _hpBar = hpBarObj.GetComponent<UIHeroBar>();
        }

        public override float GetRadius()
        {
            if (_root != null)
            {
                CapsuleCollider col = _root.GetComponent<CapsuleCollider>();
                if (col != null)
                {
                    return col.radius;
                }
            }

            return 0;
        }

        public override void update()
        {
            if (_hpBar != null && _baseUnit != null)
            {
                // Fill is HP over total HP, recomputed every frame. For example, 45 of 60 gives
                // 0.75.
                _hpBar.setBarSize((float)_baseUnit.getHP() / (float)_baseUnit.getTotalHP());
            }
        }


        public override void pause()
        {
        }

        public override void restore()
        {
        }

        public override void SetVisible(bool visible)
        {
        }

        public override void SetDirection(Vector3 dir)
        {
        }

        /// <summary>
        /// In Unity, renderer.material returns this renderer's own material instance. The hero
        /// renderer uses sharedMaterial instead.
        /// </summary>
        public override Material GetMaterial()
        {
            if (_root != null && _root.renderer != null)
            {
                return _root.renderer.material;
            }
            return null;
        }

        public override void SetMaterial(Material mat)
        {
        }


        public override void ChangeShowState(model.BattleUnitState state)
        {
            
        }

        public override void HideShadow()
        {
            
        }
    }
}
