/*
 * Bullet behaviors that move a pooled bullet Transform, apply a BattleModel.Damage to an
 * IBattleUnit and send the bullet back to the "prefabs/bullet" pool. GeneralBulletBehavior steers
 * an invisible helper object toward the end point on each act() call along a pitched arc, moves
 * the visible bullet after it and resolves the hit on arrival. Some subclasses change its
 * orientation, landing point or hit handling. Other behaviors resolve without flight: lightning
 * and self-explosion inside their constructors, melee on the first act(), and directional fire
 * once its effect reports a hit, checked on every eighth act().
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using model;
using Object = UnityEngine.Object;
using utils;
using efx;
using COTK.Controller;
using COTK.Models;
using BattleModel = OBRONEX.BattleModel;

namespace COTK.Controllers {
    /// <summary>
    /// 支持近战直线普通飞行子弹.
    /// 支持远程曲线普通飞行子弹.
    /// 
    /// 支持的子弹轨迹：
    /// 0 --- 朝前飞行
    /// 
    /// </summary>
    public class GeneralBulletBehavior : IBehavior, IBulletBehavior {
        protected Transform owner;
        protected Transform target;
        protected Vector3 start;
        protected Vector3 end;
        protected float horSpeed;      //子弹水平速度.
        private float a, c, b;          //子弹垂直速度与水平距离的曲线系数.
        private int turn;              //曲线调整器.
        protected IBattleUnit atkable;//受击对象.
        protected IBattleUnit attacker;

        protected BattleModel.Damage damage;
        protected float expectedTime;
        protected bool vertical;
        protected float slope;
        protected Vector3 damagePos;
        protected Vector3 bulletDir;

        /// <summary>
        /// Invisible helper Transform that does the steering. The visible owner copies its position
        /// after each step, and destroying it on arrival marks the bullet as finished.
        /// </summary>
        Transform mbullet;
        protected OnDestory onDestory;
        protected float totalDistance;
        /// <summary>
        /// When true and atkable is set, act() re-reads the unit's render position on every call,
        /// so the bullet follows a moving unit.
        /// </summary>
        protected bool traceTraget;
        protected System.Action<IBattleUnit, BattleModel.Damage> onDealDamage;

        protected bool inited;

        /// <summary>
        /// Requires a non-null bullet; target, atkable and onDamage may be null. With no atkable
        /// the end point is the start point. The constructor calls act() once, so the first
        /// movement step, or an immediate hit, happens before it returns.
        /// </summary>
        public GeneralBulletBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, BattleModel.Damage damage, bool traceTarget = true, System.Action<IBattleUnit, BattleModel.Damage> onDamage = null) {
            this.owner = bullet;
            this.attacker = attacker;
            this.target = target;
            this.onDealDamage = onDamage;
            this.end = atkable != null ? atkable.getPosition() : start;
            this.atkable = atkable;

            // Any logical position read above is replaced by the render position, so the bullet
            // aims at where the unit is drawn.
            if(atkable != null) {
                end = atkable.getRenderPosition();
            }
            this.start = start;

            bullet.position = start;
            // The speed is halved and then scaled by the battle scale. For example, horSpeed 4
            // with scale 1.5 gives 3 units per second over the 1/30 s steps used in act().
            this.horSpeed = 0.5f * horSpeed * GameManager.getInstance().battleManager.getScale();
            
            // The damage point uses the target Transform when one is given, and falls back to the
            // end point otherwise.
            damagePos = target != null ? target.position : end;

            // The helper starts at the bullet's position with no rotation; act() re-aims it at the
            // end point on every call.
            GameObject giver = new GameObject("mbullet");
            mbullet = giver.transform;
            mbullet.transform.position = owner.position;
            mbullet.transform.rotation = Quaternion.identity;             //老子不要倾斜.

            this.slope = slope;
            this.totalDistance = (end - start).magnitude - 0.01f;
            this.damage = damage;
            traceTraget = traceTarget;
            this.act();
        }

        /// <summary>
        /// Builds a fresh Damage from the stored one for each hit. The unit is only damaged while
        /// its HP is above 0, but the onDealDamage callback still runs for any non-null atkable and
        /// receives that same new Damage object. It then plays the sound of the owner's Bullet
        /// component.
        /// </summary>
        public virtual void onDamage() {
            //子弹发射出来时的爆炸类型.
            BattleModel.Damage realDamage = new BattleModel.Damage(damage);
            if(atkable != null && atkable.getHP() > 0) {
                atkable.onDamage(realDamage, attacker);
            }
            if(atkable != null && onDealDamage != null) {
                onDealDamage(atkable, realDamage);
            }

            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);
        }
        /// <summary>
        /// Nulls are ignored. Callbacks are combined into one multicast delegate, which
        /// destoryBullet runs in the order they were added.
        /// </summary>
        public void addOnDestory(OnDestory onDestory) {
            if(onDestory != null) {
                this.onDestory += onDestory;
            }
        }
        /// <summary>
        /// Turns the visible bullet toward the new position and then moves it there, so its facing
        /// always matches the step it just took.
        /// </summary>
        public virtual void adjustDirection(Vector3 newPos) {
            Vector3 forward = newPos - owner.position;
            Vector3 realUp = Camera.main.transform.forward;

            // The cross product of the travel direction and the camera's view direction is
            // perpendicular to both. Flipping it so its dot with world up is not negative keeps
            // the bullet from rolling over when the travel direction swings from one side to the
            // other.
            Vector3 testDirRight = Vector3.Cross(forward, realUp);
            float val = Vector3.Dot(Vector3.up, testDirRight);
            if(val < 0f) {
                testDirRight = -testDirRight;
            }

            // The LookAt runs from the old position, before the move, using the flipped vector as
            // the up hint.
            owner.LookAt(owner.position + forward, testDirRight);
            owner.position = newPos;
        }

        /// <summary>
        /// Unparents the children so they stay in the scene rather than going into the pool with
        /// the bullet. It then pools the bullet and runs the registered callbacks last.
        /// </summary>
        public virtual void destoryBullet(Transform bulletOwner) {
            bulletOwner.DetachChildren();
            TransformUtil.getInstance().poolGameObject(bulletOwner, "prefabs/bullet");


            if(onDestory != null) {
                onDestory();
            }
        }

        public virtual void act() {
            // Tracking refreshes the end point before the distance test, so the arrival check uses
            // the unit's current position.
            if(traceTraget && atkable != null) {
                end = atkable.getRenderPosition();
            }
            // Unity reports a destroyed object as null, so calls made after arrival return here
            // and do nothing.
            if(mbullet == null) {
                return;
            }
            // The bullet is made visible only on the first call.
            if(!inited) {
                inited = true;

                owner.gameObject.SetActive(true);
            }
            // Arrival means being within 0.1 units of the end. onDamage runs before destoryBullet
            // because it reads the Bullet component from the owner, and destoryBullet hands that
            // owner to the pool.
            if((mbullet.transform.position - end).magnitude <= 0.1f) {
                Object.Destroy(mbullet.gameObject);
                onDamage();
                destoryBullet(owner);
            }
            else {
                // Each call advances a fixed 1/30 s, regardless of the real frame time.
                float calTime = 1f / 30f;
                // The pitch is the remaining fraction of the path, capped at 1, multiplied by
                // atan(slope) in degrees. For example, slope 1 gives 45 degrees at the start and
                // 22.5 degrees halfway, so the arc flattens as the bullet nears the end.
                float ang = Mathf.Min(1, Vector3.Distance(mbullet.position, end) / Vector3.Distance(start, end)) * (Mathf.Atan(slope) / Mathf.PI) * 180;

                mbullet.LookAt(end);
                // A negative angle about local X pitches the helper's nose up. Clamping to ±89
                // degrees keeps it from pointing straight up or down.
                mbullet.rotation *= Quaternion.Euler(Mathf.Clamp(-ang, -89, 89), 0, 0);
                float dist = Vector3.Distance(mbullet.position, end);
                //移动是没有坡度的.
                float wantMove = horSpeed * calTime;

                Vector3 forwardTmp = mbullet.forward;
                forwardTmp.y = 0;
                Vector3 forwardNow = mbullet.forward;
                // ca is the cosine of the pitch. Dividing by it keeps the horizontal part of the
                // move equal to wantMove. For example, at a pitch of 60 degrees ca is 0.5, so a
                // wantMove of 0.1 becomes a move of 0.2 along the tilted forward. Below 0.1
                // (pitches steeper than about 84 degrees) the step is left to the distance cap.
                float ca = Vector3.Dot(forwardTmp.normalized, forwardNow.normalized);
                float needMove = 0f;
                if(ca >= 0.1f) {
                    needMove = (wantMove / ca);
                }
                else {
                    needMove = float.MaxValue;
                }

                // Translate works in local space, so this moves along the helper's pitched
                // forward. The step is capped at the remaining straight-line distance.
                mbullet.Translate(Vector3.forward * Mathf.Min(needMove, dist));
                adjustDirection(mbullet.position);
                
            }
        }
    }

    public class GeneralDirectFireBehavior : IBehavior, IBulletBehavior {
        protected Transform owner;
        protected Transform target;
        private Vector3 start;
        private Vector3 end;
        private float horSpeed;      //子弹水平速度.
        private float c, b;          //子弹垂直速度与水平距离的曲线系数.
        private float startTime;
        private GameSide side;
        private IBattleUnit atkable;//受击对象.
        private IBattleUnit attacker;

        private BattleModel.Damage damage;
        private float range;
        private float step;
        protected int turn;              //曲线调整器.

        protected efx.fireDirEffect fe;

        /// <summary>
        /// Reads target.position and atkable's render position, so both must be non-null. It
        /// registers a fireDirEffect aimed from the start toward the unit; the bullet itself never
        /// moves.
        /// </summary>
        public GeneralDirectFireBehavior(Transform bullet, Transform target, Vector3 start, BattleModel.Damage damage, float range, GameSide side, IBattleUnit atkable, IBattleUnit attacker) {
            this.owner = bullet;
            this.target = target;
            this.end = target.position;
            this.side = side;
            this.start = start;
            this.atkable = atkable;
            this.attacker = attacker;
            this.damage = damage;
            this.range = range;
            fe = new fireDirEffect(start, atkable.getRenderPosition() - start);
            GameManager.getInstance().getEfxManager().addEffect(fe);
            turn = 0;
        }

        /// <summary>
        /// Does nothing; damage is dealt in act() once the fire effect reports a hit.
        /// </summary>
        public void onDamage() {


        }
        /// <summary>
        /// Callbacks passed here are not stored, so none run when this bullet is pooled.
        /// </summary>
        public void addOnDestory(OnDestory onDestory) {
        }
        /// <summary>
        /// turn counts up from 0 to 7 over seven calls. On the eighth call it is above 6, so it
        /// resets to 0 and the hit is checked. A check therefore happens once every eight calls.
        /// </summary>
        public void act() {
            //等火焰喷射完成才给伤害。
            if(turn > 6) {
                turn = 0;
                // On a miss the counter has already been reset, so the next check comes eight
                // calls later.
                if(fe.isHit()) {
                    GameSide other = (side == GameSide.LEFT) ? GameSide.RIGHT : GameSide.LEFT;
                    // Damage is dealt only when range is exactly 0, and only to the single atkable
                    // while it is alive.
                    if(range == 0) {
                        if(atkable != null && atkable.getHP() > 0) {
                            atkable.onDamage(new BattleModel.Damage(damage), attacker);
                        }
                    }
                    else {

                    }
                    //子弹发射完销毁...
                    TransformUtil.getInstance().poolGameObject(owner, "prefabs/bullet");
                    Bullet bullet = owner.GetComponent<Bullet>();
                    BulletHelper.PlaySound(bullet);
                }
            }
            else {
                turn ++;
            }
           
        }
    }
    /// <summary>
    /// 抛物线子弹消亡特效.
    /// </summary>
    public class GeneralFireBallBehavior : GeneralAOEBehavior {
        /// <summary>
        /// Fireball effect bound to the bullet Transform. It is added in the constructor and
        /// removed when the hit resolves.
        /// </summary>
        fireballEffect fireEfx;
        public GeneralFireBallBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, BattleModel.Damage damage, float range, GameSide side)
            : base(bullet, target, start, slope, horSpeed, atkable, attacker, damage, range, side) {

            fireEfx = new fireballEffect(bullet);
            GameManager.getInstance().getEfxManager().addEffect(fireEfx);
        }

        /// <summary>
        /// Damages the single atkable only when range is 0 and the unit is alive. It then plays the
        /// bullet's sound and removes the fireball effect from the effect manager.
        /// </summary>
        public override void onDamage() {
            GameSide other = (side == GameSide.LEFT) ? GameSide.RIGHT : GameSide.LEFT;
            if(range == 0) {
                if(atkable != null && atkable.getHP() > 0) {
                    atkable.onDamage(new BattleModel.Damage(damage), attacker);
                }
            }
            else {

            }


            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);
            if(fireEfx != null) {
                GameManager.getInstance().getEfxManager().removeEfx(fireEfx);
            }

        }
    }

    public class GeneralHealBehavior : GeneralAOEBehavior {
        healEffect healEfx;
        public GeneralHealBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, BattleModel.Damage damage, float range, GameSide side)
            : base(bullet, target, start, slope, horSpeed, atkable, attacker, damage, range, side) {
            // Flattens both the landing point and the damage point onto the ground plane y = 0,
            // after the base constructor has set them.
            end.y = 0f;
            damagePos.y = 0f;
            this.healEfx = new healEffect(bullet);
            GameManager.getInstance().getEfxManager().addEffect(healEfx);
        }

        /// <summary>
        /// Uses the same single-target rule as the fireball. It also spawns a levelUpEffect where
        /// the bullet is, then removes the heal effect.
        /// </summary>
        public override void onDamage() {
            GameSide other = (side == GameSide.LEFT) ? GameSide.LEFT : GameSide.RIGHT;
            if(range == 0) {
                if(atkable != null && atkable.getHP() > 0) {
                    atkable.onDamage(new BattleModel.Damage(damage), attacker);
                    bool t = false;
                }
            }
            else {

            }
            GameManager.getInstance().getEfxManager().addEffect(new levelUpEffect(owner.position));
            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);
            if(healEfx != null) {
                GameManager.getInstance().getEfxManager().removeEfx(healEfx);
            }
        }
    }

    public class GeneralLightBehavior : IBehavior, IBulletBehavior {
        protected Transform owner;
        protected Transform target;
        private Vector3 start;
        private Vector3 end;
        private float horSpeed;      //子弹水平速度.
        private float c, b;          //子弹垂直速度与水平距离的曲线系数.
        private float startTime;
        private GameSide side;
        private IBattleUnit atkable;//受击对象.
        protected IBattleUnit attacker;

        private BattleModel.Damage damage;
        private float range;
        private float step;
        protected int turn;              //曲线调整器.

        /// <summary>
        /// Resolves the whole strike inside the constructor. It draws a lightEffect from the start
        /// to the unit's render position, damages the unit when range is 0 and it is alive, pools
        /// the bullet and plays its sound. target must be non-null. onDamage, addOnDestory and act
        /// do nothing, so callbacks added afterwards never run.
        /// </summary>
        public GeneralLightBehavior(Transform bullet, Transform target, Vector3 start, BattleModel.Damage damage, float range, GameSide side, IBattleUnit atkable, IBattleUnit attacker) {
            this.owner = bullet;
            this.target = target;
            this.end = target.position;
            this.start = start;
            this.attacker = attacker;
            this.atkable = atkable;
            this.damage = damage;
            this.range = range;
            if(this.atkable != null) {
                GameManager.getInstance().getEfxManager().addEffect(new lightEffect(start, this.atkable.getRenderPosition()));
            }

            GameSide other = (side == GameSide.LEFT) ? GameSide.RIGHT : GameSide.LEFT;
            if(this.range == 0) {
                if(this.atkable != null && this.atkable.getHP() > 0) {
                    this.atkable.onDamage(new BattleModel.Damage(this.damage), attacker);
                }
            }
            else {
            }
            //子弹发射完销毁...
            TransformUtil.getInstance().poolGameObject(owner, "prefabs/bullet");
            Bullet ownerBullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(ownerBullet);
        }

        public void onDamage() {
        }
        public void addOnDestory(OnDestory onDestory) {
        }
        public void act() {
        }
    }

    /// <summary>
    /// 近战子弹.
    /// </summary>
    public class GeneralMeleeBulletBehavior : IBehavior, IBulletBehavior {
        protected IBattleUnit target;
        protected IBattleUnit attacker;
        protected BattleModel.Damage damage;
        protected Transform owner;
        protected LinkedList<OnDestory> onDestorys;
        protected System.Action<IBattleUnit, BattleModel.Damage> onDealDamage;

        /// <summary>
        /// Disables the owner's renderer, so this bullet is never drawn. The owner must therefore
        /// have a renderer.
        /// </summary>
        public GeneralMeleeBulletBehavior(Transform owner, IBattleUnit target, IBattleUnit attacker, BattleModel.Damage damage, Action<IBattleUnit, BattleModel.Damage> onDealDamage = null) {
            this.owner = owner; this.onDealDamage = onDealDamage;
            owner.renderer.enabled = false;
            this.attacker = attacker;
            this.target = target;
            this.damage = damage;
            onDestorys = new LinkedList<OnDestory>();
        }

        /// <summary>
        /// Callbacks are kept in a list and run by onDamage in the order they were added; nulls are
        /// skipped.
        /// </summary>
        public void addOnDestory(OnDestory onDestory) {
            if(onDestory != null) {
                onDestorys.AddLast(onDestory);
            }
        }

        /// <summary>
        /// target must be non-null, and its HP is not checked before damage is applied. The
        /// onDealDamage callback receives the stored damage, not the copy given to the target.
        /// Destroy callbacks run here, before act() pools the bullet.
        /// </summary>
        public virtual void onDamage() {
            BattleModel.Damage realDamage = new BattleModel.Damage(damage);
            target.onDamage(realDamage, attacker);

            if(onDealDamage != null) {
                onDealDamage(target, damage);
            }

            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);

            foreach(OnDestory id in onDestorys) {
                id();
            }
        }
        /// <summary>
        /// Resolves completely on the first call: damage and callbacks, then detaching the children
        /// and pooling the owner.
        /// </summary>
        public void act() {
            onDamage();
            owner.DetachChildren();
            TransformUtil.getInstance().poolGameObject(owner, "prefabs/bullet");

        }
    }

    public class GeneralNoneDirectionalBulletBehaviour : GeneralBulletBehavior {
        protected HashSet<IBattleUnit> targetCandidate;

        /// <summary>
        /// The base constructor gets no target unit, so its end point equals the bullet's own
        /// position. Its immediate act() call finds the helper within 0.1 of that point and runs
        /// the base arrival path at once. The width and target arguments are not stored.
        /// </summary>
        public GeneralNoneDirectionalBulletBehaviour(Transform bullet, Vector3 target, float width, float horSpeed, IBattleUnit atker, BattleModel.Damage dmg)
            : base(bullet, null, bullet.position, 0f, horSpeed, null, atker, dmg, false) {
            this.targetCandidate = new HashSet<IBattleUnit>();
        }

        /// <summary>
        /// These members hide the base ones rather than override them. Calls through the base type
        /// or the IBehavior and IBulletBehavior interfaces still reach GeneralBulletBehavior's
        /// versions.
        /// </summary>
        public void onDamage() {
        }

        void ScanPath() {
        }
        public void addOnDestory(OnDestory onDestory) {
        }
        public void act() {
        }
    }
    public class GeneralParticleBehavior : GeneralBulletBehavior {
        protected GameObject attachedParticle;
        /// <summary>
        /// Loads the prefab at particlePath from Resources and instantiates it as a child of the
        /// bullet, so it travels with the bullet. It then scales the bullet's root by bulletScale.
        /// </summary>
        public GeneralParticleBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, BattleModel.Damage damage, string particlePath, float bulletScale)
            : base(bullet, target, start, slope, horSpeed, atkable, attacker, damage) {
            attachedParticle = Object.Instantiate(Resources.Load(particlePath)) as GameObject;
            attachedParticle.transform.parent = owner;
            ParticleUtils.scaleRootTransform(owner, bulletScale);
        }

        /// <summary>
        /// Detaching first leaves the particle object in the scene when the bullet is pooled. The
        /// base method's own DetachChildren call then finds nothing left to detach.
        /// </summary>
        public override void destoryBullet(Transform bulletOwner) {
            bulletOwner.DetachChildren();
            base.destoryBullet(bulletOwner);
        }
    }
    /// <summary>
    /// 爆炸对象的行为.
    /// </summary>
    public class GeneralSelfExplodeBehavior : IBehavior, IBulletBehavior {
        protected Transform owner;
        protected Transform target;
        private Vector3 start;
        private Vector3 end;
        private float horSpeed;      //子弹水平速度.
        private float c, b;          //子弹垂直速度与水平距离的曲线系数.
        private float startTime;
        private GameSide side;
        private IBattleUnit atkable;//受击对象.
        private BattleModel.Damage damage;
        private float range;
        private float step;
        protected int turn;              //曲线调整器.
        protected IBattleUnit attacker;

        /// <summary>
        /// Everything happens in the constructor. It pools the bullet at once, plays a
        /// bombManEffect at the attacker's position, damages the atkable when range is 0 and the
        /// unit is alive, and plays the sound.
        /// </summary>
        public GeneralSelfExplodeBehavior(Transform bullet, Transform target, Vector3 start, IBattleUnit atkable, BattleModel.Damage damage, float range, GameSide side, IBattleUnit attacker) {
            this.owner = bullet;
            this.target = target;
            this.start = start;
            this.atkable = atkable;
            this.damage = damage;
            this.range = range;
            TransformUtil.getInstance().poolGameObject(owner, "prefabs/bullet");
            GameManager.getInstance().getEfxManager().addEffect(new bombManEffect(attacker.getPosition()));

            GameSide other = (side == GameSide.LEFT) ? GameSide.RIGHT : GameSide.LEFT;
            if(this.range == 0) {
                if(this.atkable != null && this.atkable.getHP() > 0) {
                    this.atkable.onDamage(new BattleModel.Damage(this.damage), attacker);
                }
            }
            else {

            }

            if(attacker != null) {
                // The exploding unit dies by having its HP set to 0, after its damage has been
                // dealt.
                attacker.setHP(0);
            }

            Bullet ownerBullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(ownerBullet);
        }

        public void onDamage() {


        }
        public void addOnDestory(OnDestory onDestory) {
        }
        public void act() {


        }
    }
    /// <summary>
    /// 近战子弹.
    /// </summary>
    public class GeneralStealBulletBehavior : GeneralMeleeBulletBehavior {

        public GeneralStealBulletBehavior(Transform owner, IBattleUnit target, IBattleUnit attacker, BattleModel.Damage damage)
            : base(owner, target, attacker, damage) {
        }

        /// <summary>
        /// Same as the melee hit minus the onDealDamage callback: it damages the target with a
        /// fresh Damage, plays the sound and runs the destroy callbacks.
        /// </summary>
        public override void onDamage() {
            BattleModel.Damage realDamage = new BattleModel.Damage(damage);
            target.onDamage(realDamage, attacker);

            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);

            foreach(OnDestory id in onDestorys) {
                id();
            }
        }

        /// <summary>
        /// Hides the base act without overriding it. The base act is not virtual, so calls through
        /// the base type or IBehavior still run it, and it in turn calls this class's onDamage
        /// override.
        /// </summary>
        public void act() {
        }
    }
    public class GeneralStoneBehavior : GeneralAOEBehavior {
        private const float NEAREST = 0.001f;

        int heavyLevel = 0;
        public GeneralStoneBehavior(Transform bullet, Transform target, Vector3 start, float slope, float horSpeed, IBattleUnit atkable, IBattleUnit attacker, BattleModel.Damage damage, float range, GameSide side, int heavyLevel = 0)
            : base(bullet, target, start, slope, horSpeed, atkable, attacker, damage, range, side) {
            // Fixed pose: 225 degrees about Y, then 45 degrees about the rotated local X. The
            // adjustDirection override below never changes it.
            owner.localRotation = Quaternion.AngleAxis(225, new Vector3(0, 1, 0));
            owner.localRotation *= Quaternion.AngleAxis(45, new Vector3(1, 0, 0));
            // The landing point is flattened to the ground, and the damage point is set to that
            // landing point.
            end.y = 0f;
            damagePos = end;
            this.heavyLevel = heavyLevel;
        }

        /// <summary>
        /// Only moves the stone, so the pose set in the constructor is kept for the whole flight.
        /// </summary>
        public override void adjustDirection(Vector3 newPos) {
            owner.position = newPos;
        }

        public override void onDamage() {
            GameManager.getInstance().getEfxManager().addEffect(new StoneEffect(owner.position));

            GameSide other = (side == GameSide.LEFT) ? GameSide.RIGHT : GameSide.LEFT;
            LinkedList<IBattleUnit> hits = new LinkedList<IBattleUnit>();
            Configuration config = GameManager.getInstance().getConfig();
            LinkedList<IBattleUnit> targets = new LinkedList<IBattleUnit>();
            // With range 0 the only target is atkable.
            if(range == 0) {
                targets.AddLast(atkable);
            }
            else {
                foreach(IBattleUnit id in hits) {
                    Vector3 dir = id.getPosition() - damagePos;
                    if(dir.magnitude <= range * step) {
                        targets.AddLast(id);
                    }
                }
            }
            // Each target is damaged with its own fresh Damage. It is then put into a FlyAwayState
            // built from the vector between the unit and the landing point. For example, a unit at
            // (1,0,0) with the end at (3,0,0) gets (2,0,0).
            foreach(IBattleUnit id in targets) {
                id.onDamage(new BattleModel.Damage(damage), attacker);
                id.getController().changeState(new FlyAwayState(id.getController(), end - id.getPosition()));
            }
            //震屏...
            bool exist = false;
            // Screen shakes are not stacked. Any existing ShockEfx is reset instead; only when
            // none exists is a new one added, at strength heavyLevel + 1, which is 1 by default.
            foreach(var efx in GameManager.getInstance().getEfxManager().getEffects()) {
                if(efx is ShockEfx) {
                    exist = true;
                    ((ShockEfx)efx).resetEffect();
                }
            }
            if(!exist) {
                GameManager.getInstance().getEfxManager().addEffect(new ShockEfx(heavyLevel + 1));
            }

            Bullet bullet = owner.GetComponent<Bullet>();
            BulletHelper.PlaySound(bullet);
        }
    }
}
