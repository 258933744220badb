/*
 * Turns BulletSource records into live battle bullets built on one pooled "prefabs/bullet" object.
 * CacheBullet warms the TransformUtil pool: it loads the bullet object and the particle prefabs,
 * resets them, and hands them straight back under the same path keys that createBullet later loads
 * from. createBullet takes a bullet from that pool and builds a Damage for it. It picks a
 * behaviour by type code, hangs the flight and on-hit particles on the behaviour as destroy
 * callbacks, picks a renderer, and registers the bullet with the battle environment.
 * ParticleCollector is the object those callbacks run on, and the main camera is looked up once
 * and then reused.
 */
using System;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;
using COTK.Helpers;
using COTK.Controllers;
using model;
namespace COTK.Factory
{
    /// <summary>
    /// Holds only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    class LineBattleBulletFactory{
        /// <summary>
        /// Behaviour codes compared against BulletSource.Behaviour in createBullet; only 1 to 3
        /// have a case there.
        /// </summary>
        public const int BEHAVIOR_FLY = 1;

	public const int BEHAVIOR_MELEE = 2;

	public const int BEHAVIOR_STONE = 3;

	public const int BEHAVIOR_NONTDIRECTIONAL = 4;
	
        readonly static string BULLET_NAME = "bulletName";
        
	/// <summary>
	/// Prefix joined to each particle dictionary key; the joined string is both the load path and
	/// the pool key.
	/// </summary>
	private const string BULLET_PATH = "bullet/";

	private const string MAIN_CAM = "MainCamera";

	private static Camera cam;

        private LineBattleBulletFactory()
        {
        }
        
        /// <summary>
        /// Finds the object tagged "MainCamera" on the first call and returns the cached camera
        /// after that.
        /// </summary>
        private static Camera GetCamera()
        {
		if (cam == null) {
			cam = GameObject.FindWithTag(MAIN_CAM).camera;
		}
		return cam;
	}

        /// <summary>
        /// Works in one of two modes, chosen by constructor: the first owns a flight particle that
        /// is destroyed, the second spawns a pooled on-hit effect on a target.
        /// </summary>
        class ParticleCollector {
		private Transform particles;
		private string onHitParticle;
		private float onHitScale;
		private Transform target;
		private Vector3 source;
		private string particlePrefab;
		public ParticleCollector(Transform particles, string particlePrefab){
			this.particles = particles;
			this.particlePrefab = particlePrefab;
		}
		
		public ParticleCollector(float onHitScale, string onHitParticle, Transform target, Vector3 source){
			this.onHitScale = onHitScale;
			this.onHitParticle = onHitParticle;
			this.target = target;
			this.source = source;
		}

		/// <summary>
		/// Runs as a bullet behaviour's destroy callback; a collector made by either constructor
		/// does only its own half, because the other half's fields stay null.
		/// </summary>
		public void recycleParticles() {
			if (particles != null && particles.gameObject != null) {
				GameObject.Destroy(particles.gameObject);
			}
			if (onHitParticle != null && target != null) {
				Transform particle = utils.TransformUtil.getInstance().loadTransform(onHitParticle);
				if (particle != null) {
					particle.parent = target;
					// Zeroing y keeps the effect level, facing from the target toward where the
					// shot came from; e.g. source (10,3,0) and target at the origin give direction
					// (10,0,0).
					Vector3 hitDirection = source - target.position;
					hitDirection.y = 0;
					particle.LookAt(particle.position + hitDirection, Vector3.up);
					// Snaps the effect to the target's origin, then pulls it 5 units toward the
					// camera so it draws in front of the target.
					particle.localPosition = new Vector3(0, 0, 0);
					particle.position -= 5 * GetCamera().transform.forward;
					particle.localScale = Vector3.one;
					// Turns off self-destruction and pools the effect instead; unparenting first
					// keeps the pooled object from following the target.
					if (particle.gameObject.GetComponent<DelayedDestroyController>() != null) {
						particle.gameObject.GetComponent<DelayedDestroyController>().SetNeedDestroy(false);
						particle.gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(() => {
							particle.parent = null;
							utils.TransformUtil.getInstance().poolGameObject(particle, onHitParticle);
						});
					}
				}
			}
		}
	}

        /// <summary>
        /// 缓存子弹以及子弹资源
        /// </summary>
        public static void CacheBullet(int bulletType)
        {
            // An unknown bullet type does nothing.
            var source = SourceCache<BulletSource>.GetSource(bulletType);
            if(source == null)
            {
                return;
            }
			
			string path = "prefabs/bullet";
			// The reset values match those set in createBullet, so the pooled object is already in
			// the state createBullet expects.
			Transform bulletTrans = utils.TransformUtil.getInstance().loadTransform(path);
			bulletTrans.name = "bulletTrans";
			Bullet bullet = bulletTrans.GetComponent<Bullet> ();
			bullet.setID (bulletType);

			bulletTrans.renderer.enabled = true;
			bullet.creatHeroID = 0;
			bullet.targetHeroID = 0;
			bullet.targetEntityID = 0;
			
			bulletTrans.rotation = Quaternion.identity;
			
			utils.TransformUtil.getInstance().poolGameObject(bulletTrans, path);

            // Each flight particle prefab is loaded once with self-destruction off and pooled at
            // once, so a later load can take it from the pool.
            var dict = source.GetParticles();
            foreach (var item in dict)
            {
                var prefab = BULLET_PATH + item.Key;
                var particle = utils.TransformUtil.getInstance().loadTransform(prefab);
                if (particle != null)
                {
                    if (particle.GetComponent<DelayedDestroyController>() != null)
                    {
                        particle.GetComponent<DelayedDestroyController>().SetNeedDestroy(false);
                    }
                    utils.TransformUtil.getInstance().poolGameObject(particle, prefab);
                }
            }

            // Same warm-up for the on-hit prefabs, using the same path prefix.
            dict = source.GetOnHitParticles();
            foreach (var item in dict)
            {
                var prefab = BULLET_PATH + item.Key;
                var particle = utils.TransformUtil.getInstance().loadTransform(prefab);
                if (particle != null)
                {
                    if (particle.GetComponent<DelayedDestroyController>() != null)
                    {
                        particle.GetComponent<DelayedDestroyController>().SetNeedDestroy(false);
                    }
                    utils.TransformUtil.getInstance().poolGameObject(particle, prefab);
                }
            }
        }

        /// <summary>
        /// 创建子弹及其粒子特效
        /// </summary>
        public static Transform createBullet(int bulletType, int damage, Vector3 start, IBattleUnit atkable, IBattleUnit attacker, GameSide side, bool melee = false, float dmgScale = 1f, float sizeScale = 1f, OBRONEX.BattleModel.DamageType damageType = OBRONEX.BattleModel.DamageType.Physic, Action<IBattleUnit, OBRONEX.BattleModel.Damage> onDealDamage = null, bool CannotMiss = false, bool IsSkill = false)
        {
            var source = DrasaNia.Framework.SourceCache<BulletSource>.GetSource(bulletType);
            // Every bullet's Damage is marked as a normal attack, including when IsSkill is true.
            var dmg = new OBRONEX.BattleModel.Damage(damageType, damage);
			dmg.FromPosition = attacker.getPosition ();
			dmg.IsNormalAttack = true;
			dmg.IsSkill = IsSkill;
			dmg.CannotMiss = CannotMiss;
            // Slope is what goes into the behaviours' fly-speed parameter, while source.Speed is
            // passed beside it.
            var flySpeed = source.Slope;

            // The defender's render layer becomes the parent of the on-hit effects; if it is null,
            // no on-hit effects are attached.
            var defender = atkable.getRenderLayer();
            var attackerLayer = attacker.getRenderLayer();
			
			//位置后面deal的时候自动设置	
			//create bullet
			Transform bullRoot = utils.TransformUtil.getInstance().loadTransform("prefabs/bullet");
			bullRoot.name = "bulletTrans";
			Bullet bullet = bullRoot.GetComponent<Bullet> ();
			bullet.setID (bulletType);
			//设置可见，子弹默认是不可见的
			
			bullRoot.renderer.enabled = true;
			bullet.creatHeroID = 0;
			bullet.targetHeroID = 0;
			bullet.targetEntityID = 0;
			
			bullRoot.rotation = Quaternion.identity;
			// Parked far off-screen until the behaviour places it.
			bullRoot.position = new Vector3(999,999,999);
			
			
            IBulletBehavior behavior = null;
            var behaviorType = source.Behaviour;
            // A melee call overrides the source's behaviour code; the renderer choice below still
            // reads the unmodified source.Behaviour.
            if (melee)
            {
                behaviorType = LineBattleBulletFactory.BEHAVIOR_MELEE;
            }

            switch (behaviorType)
            {
                case LineBattleBulletFactory.BEHAVIOR_FLY:
                    behavior = new GeneralBulletBehavior(bullRoot, attackerLayer, start, flySpeed, source.Speed, atkable, attacker, dmg, true, onDealDamage);
                    break;
                case LineBattleBulletFactory.BEHAVIOR_MELEE:
                    behavior = new GeneralMeleeBulletBehavior(bullRoot, atkable, attacker, dmg, onDealDamage);
                    break;
                case LineBattleBulletFactory.BEHAVIOR_STONE:
                    // With extra args, the first one is parsed as an int and passed as an extra
                    // parameter; a non-integer string makes int.Parse throw.
                    if (source.GetExtraArgs() == null)
                    {
                        behavior = new GeneralStoneBehavior(bullRoot, attackerLayer, start, flySpeed, source.Speed, atkable, attacker, dmg, source.Range, side);
                    }
                    else
                    {
                        var arg = source.GetExtraArgs()[0];
                        var p = int.Parse(arg);
                        behavior = new GeneralStoneBehavior(bullRoot, attackerLayer, start, flySpeed, source.Speed, atkable, attacker, dmg, source.Range, side, p);
                    }
                    break;
                // Code 4 (BEHAVIOR_NONTDIRECTIONAL) and any other unlisted code land here, leaving
                // behavior null.
                default:
                    Debug.LogError("no supported behavior");
                    break;
            }
            //优化：攻击点不骨骼挂点的时候，不产生子弹说明
            if (dmgScale != 0 && behavior != null)
            {
                var dict = source.GetParticles();
                // If behaviorType matched no case, behavior is null and no particles are loaded.
                foreach (var item in dict)
                {
                    var prefab = BULLET_PATH + item.Key;
                    var particle = utils.TransformUtil.getInstance().loadTransform(prefab);
                    if (particle != null)
                    {
                        var pTrans = particle.gameObject;
                        // The controller is added when missing; recycleParticles for these flight
                        // particles destroys the whole GameObject rather than pooling it.
                        if (pTrans.GetComponent<DelayedDestroyController>() == null)
                        {
                            pTrans.AddComponent<DelayedDestroyController>();
                        }
                        pTrans.transform.parent = bullRoot;
                        pTrans.transform.localPosition = new Vector3(0, 0, 0);
                        pTrans.transform.localRotation = Quaternion.identity;
                        pTrans.transform.localScale = Vector3.one;
                        // The dictionary value is the particle's scale factor.
                        utils.ParticleUtils.scaleRootTransform(pTrans.transform, item.Value);
                        // Each particle gets its own collector, so the particle is destroyed when
                        // the behaviour is destroyed.
                        var pc = new ParticleCollector(pTrans.transform, prefab);
                        behavior.addOnDestory(new OnDestory(pc.recycleParticles));
                    }
                }

                dict = source.GetOnHitParticles();
                if (defender != null)
                {
                    foreach (var item in dict)
                    {
                        // For on-hit entries the dictionary value is stored as the hit scale, and
                        // the bullet's start point is used as the hit source.
                        var pc = new ParticleCollector(item.Value, BULLET_PATH + item.Key, defender, start);
                        behavior.addOnDestory(new OnDestory(pc.recycleParticles));
                    }
                }
            }

            var bulletModel = new BulletModel();

            //只有prefix的bullet才有模型
            if (source.Prefix != null && source.Prefix.Trim().Length > 0)
            {
				view.IRenderer renderer = null;
				var behaviorType2 = source.Behaviour;
				switch( behaviorType2)
				{
				case LineBattleBulletFactory.BEHAVIOR_STONE:
					renderer = new view.renderer.GeneralDirectionalBulletStoneRenderer(bullRoot, source, 2);
					break;
				default:
					renderer = new view.renderer.GeneralDirectionalBulletRenderer(bullRoot, source, 1);
					break;
				}
				// The scale is x = 1, y = sizeScale·Size, z = sizeScale·Size·Height/Width; e.g.
				// sizeScale 1, Size 2, Height 3, Width 1.5 gives (1, 2, 4).
				bullRoot.localScale = new Vector3(1, sizeScale * source.Size, (sizeScale * source.Size * source.Height) / source.Width);
                bulletModel.setRenderer(renderer);
            }
            else
            {
                // Hides the bullet object itself, but any particles attached above stay active.
                bullRoot.renderer.enabled = false;
            }

            if (behavior != null)
            {
                bulletModel.addBehavior(behavior);
            }
			
			
			// The bullet is registered with the battle environment before the root is returned, so
			// the caller gets an object that is already live.
			bullet.setBulletModel(bulletModel);	
			GameManager.getInstance().battleManager.battleEnvironment.addBullet(bullet);
			
            return bullRoot;
        }
        

       
	}
}
