/*
 * Fades a dead hero out. While the unit's HP is at or below 0, the material alpha falls from 1 to
 * 0 over timeToDie seconds. At the deadline it restores full alpha, destroys or deactivates the
 * root, and removes itself from the effect manager. If HP rises above 0 first, it restores alpha
 * and removes itself.
 */
using COTK.Models;
using model;
using UnityEngine;
namespace efx {
    public class HeroDeadBehavior : IGameEfx {
        protected float dieTime;
        protected Transform heroModel;
        protected Transform root;
        protected float startTime;
        protected HeroUnitModel unitModel;
        private bool destory;
        private Material shrdMaterial;
        float horSpeed = 1.4f;
        private float rotSpeed;
        private Vector3 forwardDir;
        public HeroDeadBehavior(HeroUnitModel unitModel, Transform model, Transform root, float timeToDie, bool destory = true) {
            this.heroModel = model;
            this.root = root;
            this.dieTime = Time.time + timeToDie;
            this.startTime = Time.time;
            this.destory = destory;
            this.unitModel = unitModel;
            // The shared material is saved because reading renderer.material gives the renderer
            // its own instance; onDestoryed puts the shared one back.
            if(heroModel.renderer != null) {
                shrdMaterial = heroModel.renderer.sharedMaterial;
            }

            rotSpeed = 90.0f / (timeToDie / 6.0f);
            forwardDir = this.heroModel.transform.forward.normalized;
        }


        static readonly float BACK_TIME = -1.2f;
        static readonly float FLY_TIME = 1.0f;

        public override void onEffect() {
            if(heroModel == null) {
                return;
            }
            if(unitModel.getHP() <= 0) {
                if(dieTime < Time.time) {
                    Vector3 position = heroModel.position;
                    Color t = heroModel.renderer.material.color;
                    // Alpha goes back to 1 before the root is removed, so a root that is only
                    // deactivated comes back opaque.
                    t.a = 1.0f;
                    heroModel.renderer.material.color = t;
                    if(destory) {
                        GameObject.Destroy(root.gameObject);
                    }
                    else {
                        root.gameObject.SetActive(false);
                    }
                    GameManager.getInstance().getEfxManager().removeEfx(this);
                }
                else {
                    Color t = heroModel.renderer.material.color;
                    // Linear fade. For example, with timeToDie 2, at 0.5 seconds alpha is 1 - 0.25
                    // = 0.75.
                    t.a = 1 - ((Time.time - startTime) / (dieTime - startTime));
                    heroModel.renderer.material.color = t;
                }
            }
            else {
                Color t = heroModel.renderer.material.color;
                t.a = 1.0f;
                heroModel.renderer.material.color = t;
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
        }

        public override void onDestoryed() {
            if(this.shrdMaterial != null && heroModel != null) {
                heroModel.renderer.sharedMaterial = shrdMaterial;
            }
        }
    }
}
