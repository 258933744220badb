/*
 * Base for filters that work within a radius and facing cone around an owning hero, and that draw
 * that area as a fan parented to the owner.
 */
using UnityEngine;
using COTK.Models;
namespace model.skill.skillImpl
{
    public abstract class RangeFilter : IFilter
    {
        protected float range;
        protected HeroUnitModel owner;

        protected GameSide filterSide;
        protected float degree;

        protected OBRONEX.Framework.GeneralShapes.FanComponent currentFan;

        public RangeFilter(float range, HeroUnitModel owner, float degree, GameSide filterSide)
        {
            // range arrives in hundredths, so 350 is stored as 3.5.
            this.range = range / 100.0f;
            this.owner = owner;
            this.degree = degree;
            this.filterSide = filterSide;
        }

        public override void hideRange(){
            // Destroying the fan and clearing the field means a second call to hideRange does
            // nothing.
            if (currentFan!=null){
                GameObject.Destroy(currentFan.getRoot().gameObject);
                currentFan = null;
            }
        }
        public override void showRange(){
            // The fan is built from the degree rounded to a whole number and scaled by the battle
            // scale times range. It is then placed at the owner's origin and turned to face the
            // owner's current forward.
            currentFan = new OBRONEX.Framework.GeneralShapes.FanComponent(Mathf.RoundToInt(degree));

            var scale = GameManager.getInstance().battleManager.getScale();
            scale *= range;
            currentFan.getRoot().transform.localScale = new Vector3(scale,scale,scale);

            currentFan.getRoot().transform.parent = owner.getRenderLayer();
            currentFan.getRoot().transform.localPosition = Vector3.zero;
            currentFan.getRoot().transform.LookAt(currentFan.getRoot().transform.position + owner.getRenderLayer().forward,Vector3.up);
        }

    }
}
