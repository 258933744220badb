/*
 * Extends the general bullet behavior with an area range and the firing side. On damage it derives
 * the opposing side, turns the range into a whole-number radius of at least one, and plays the
 * owning bullet's sound through BulletHelper.
 */
using UnityEngine;
using OBRONEX.BattleModel;
using model;

namespace COTK.Controllers
{
    public class GeneralAOEBehavior : GeneralBulletBehavior
    {
        protected float step;
        protected GameSide side;
        protected float range;
        public GeneralAOEBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, Damage damage, float range, GameSide side)
            : base(bullet, target, start, slope, horSpeed, atkable, attacker, damage)
        {
            this.range = range;
            this.side = side;
        }

        public override void onDamage()
        {
            GameSide opponentside = side == GameSide.LEFT ? GameSide.RIGHT : GameSide.LEFT;
            // Floors the float range: 2.9 gives 2, and 0.6 gives 0, which the next line raises to
            // 1.
            int range = Mathf.FloorToInt(this.range);
            if (range == 0) { range = 1; }
            Bullet ownerBullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(ownerBullet);
        }
    }
}
