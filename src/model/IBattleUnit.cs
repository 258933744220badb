/*
 * Abstract base for a battle unit that holds the state every unit shares and leaves HP, size,
 * position, rendering and damage to subclasses such as BaseUnitModel. It keeps the unit's side,
 * line, controller, renderer, updaters, string marks and attack target. Its state machine records
 * the previous state, can lock further changes and notifies listeners. Skill effects and their
 * particle objects are tracked in a list and two name-keyed tables, and RemoveTriggeredEffect ends
 * effects, destroys their particles and prunes all three together.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using COTK.Controllers;
using COTK.Models;
using model.skill;
using System.Linq;
using OBRONEX.BattleModel;
using COTK.Game;

namespace model
{    
    public abstract class IBattleUnit: IObservable<GameEvent>
    {
        protected GameSide gameSide;
        protected float size;

        protected int ID;
        protected Transform root;//transform
        /// <summary>
        /// Starts as IDLE; PreviousState keeps its default until the first accepted setState.
        /// </summary>
        private BattleUnitState _currentState = BattleUnitState.IDLE;
        public BattleUnitState PreviousState
        {
            get;
            private set;
        }
        protected BattleUnitState state
        {
            get
            {
                return _currentState;
            }
            set
            {
                _currentState = value;
            }
        }
        protected BattleUnitController controller;
        /// <summary>
        /// Effects that RemoveTriggeredEffect ends and removes.
        /// </summary>
        protected List<skill.IEffect> triggeredEffect = new List<skill.IEffect>();
        /// <summary>
        /// Particles keyed by effect name, each paired with its effect so both can be cleared
        /// together.
        /// </summary>
        protected Dictionary<string, ParticlePair> triggeredParticles = new Dictionary<string, ParticlePair>();
        protected Dictionary<string, ParticlePair> affectParticles = new Dictionary<string, ParticlePair>();

        protected class ParticlePair
        {
            public IEffect effect;
            public Transform particle;
        }

        protected OnStateChanged stateChanged;
        protected view.IBattleUnitRenderer renderer;
        protected List<COTK.Controllers.IUnitUpdater> unitUpdater;//单位更新器

        /// <summary>
        /// Named flags with set behaviour: adding an existing mark or removing a missing one
        /// changes nothing.
        /// </summary>
        HashSet<string> tempMark = new HashSet<string>();

        /// <summary>
        /// Holds width then height from setOccupiedSize; null until that is called.
        /// </summary>
        protected int[] occupySize;//占用的大小
        private BattleLine _line = BattleLine.UP;

        //攻击目标 为了攻击方便
        protected IBattleUnit attackingTarget;

        //单位锁住状态
        protected bool stateLocked;

        public UnitData Data;

        public bool battleReady;

        /// <summary>
        /// Starts as UP. Once the line is ALL the setter ignores every change, while any other
        /// value can be replaced, including by ALL.
        /// </summary>
        public BattleLine line
        {
            get
            {
                return _line;
            }
            set
            {
                if (_line != BattleLine.ALL)
                {
                    _line = value;
                }
            }
        }

        //可以攻击到的范围
        public float attackRange
        {
            get;
            set;
        }

        /// <summary>
        /// The updater list is created here, so addUnitUpdater works right after construction; root
        /// can also be supplied later through setRoot.
        /// </summary>
        public IBattleUnit( int ID, Transform root = null)
        {
            this.root = root;
            this.ID = ID;

            unitUpdater = new List<IUnitUpdater>();
        }

        public bool HasMark(string markName)
        {
            return tempMark.Contains(markName);
        }

        public void AddMark(string markName)
        {
            tempMark.Add(markName);
        }

        public void RemoveMark(string markName)
        {
            tempMark.Remove(markName);
        }

        /// <summary>
        /// 添加单位的更新器
        /// </summary>
        public void addUnitUpdater(IUnitUpdater updater)
        {
            unitUpdater.Add(updater);
        }

        /// <summary>
        /// 删除单位的更新器
        /// </summary>
        public void removeUnitUpdater(IUnitUpdater updater)
        {
            unitUpdater.Remove(updater);
        }

        public List<IUnitUpdater> getUnitUpdater()
        {
            return unitUpdater;
        }

        public void setBattleUnitRenderer(view.IBattleUnitRenderer renderer)
        {
            this.renderer = renderer;
        }
		
		public view.IBattleUnitRenderer getBattleUnitRenderer()
		{
			return renderer;
		}

        public void setController(BattleUnitController btlController)
        {
            controller = btlController;
        }

        /// <summary>
        /// 获得单位的控制器
        /// </summary>
        public BattleUnitController getController()
        {
            return controller;
        }

        /// <summary>
        /// 设置占用的大小
        /// </summary>
        public void setOccupiedSize(int width, int height)
        {
            // Stored as {width, height}, so getOccupiedSize()[0] is the width.
            occupySize = new int[] { width, height };
        }

        /// <summary>
        /// 得到占用的大小
        /// </summary>
        public  int[] getOccupiedSize()
        {
            // Returns the stored array itself, so writing into it changes this unit's size.
            return occupySize;
         }

        /// <summary>
        /// 获得单位的大小
        /// </summary>
        public abstract float getUnitSize();

        /// <summary>
        /// 获得单位的血量
        /// </summary>
        public abstract int getHP();

        public abstract void setHP(int v);

        public abstract int getTotalHP();

        public abstract void setTotalHP(int totalHP);

        /// <summary>
        /// 收到伤害触发
        /// </summary>
        /// <param name="damage">伤害结构体</param>
        /// <param name="attacker">攻击者的引用</param>
        public abstract void onDamage(Damage damage, IBattleUnit attacker);

        public  int getID()
        {
            return ID;
        }

        /// <summary>
        /// 获得实体类的根节点
        /// </summary>
        public abstract Transform getRoot();

        public abstract Vector3 getPosition();

        public abstract Vector3 getRenderPosition();

        public abstract Transform getRenderLayer();

        public abstract bool isActive();

        public void setRoot(Transform root)
        {
            this.root = root;
        }
        public  void setState(BattleUnitState state, bool lockState = false)
        {
            // While locked, every call is ignored, including one that would unlock. setState(A,
            // true) followed by setState(B) leaves the state at A.
            if (!stateLocked)
            {
                PreviousState = this.state;//保存前一状态
                this.state = state;

                this.stateLocked = lockState;

                // Listeners receive the new state only after the change and lock are stored.
                if (stateChanged != null)
                    stateChanged(state);
            }
        }

        public BattleUnitState getState()
        {
            return state;
        }

        public void setGameSide(GameSide side)
        {
            this.gameSide = side;
        }

        /// <summary>
        /// 获得所属的阵营
        /// </summary>
        public GameSide getGameSide()
        {
            return gameSide;
        }

        public void addOnStateChanged(OnStateChanged stateChanged)
        {
            // Multicast delegate: a handler added twice runs twice and needs two removals.
            this.stateChanged += stateChanged;
        }

        public void removeOnStateChanged(OnStateChanged stateChanged)
        {
            this.stateChanged -= stateChanged;
        }

        /// <summary>
        /// 得到攻击目标
        /// </summary>
        public virtual IBattleUnit getAttackingTarget()
        {
            return attackingTarget;
        }

        /// <summary>
        /// 设置攻击目标
        /// </summary>
        public virtual void setAttackingTarget(IBattleUnit target)
        {
            attackingTarget = target;
        }

        public bool hasTriggerParticle(string triggerName)
        {
            // True only when a pair exists under the name and still holds a particle; a destroyed
            // Unity Transform compares equal to null, so it reads as absent.
            return triggeredParticles.ContainsKey(triggerName) && triggeredParticles[triggerName] != null && triggeredParticles[triggerName].particle != null;
        }

        public bool hasAffectedParticle(string affectName)
        {
            return affectParticles.ContainsKey(affectName) && affectParticles[affectName] != null && affectParticles[affectName].particle != null;
        }

        public void AddTriggerParticle(string effectName, Transform particle, IEffect efct)
        {
            ParticlePair pair = new ParticlePair();
            pair.effect = efct;
            pair.particle = particle;
            AddParticle(triggeredParticles, effectName, pair);
        }

        public void AddAffectedParticle(string affectName, Transform particle, IEffect efct)
        {
            ParticlePair pair = new ParticlePair();
            pair.effect = efct;
            pair.particle = particle;
            AddParticle(affectParticles, affectName, pair);
        }

        private void AddParticle(Dictionary<string, ParticlePair> particleCollector, string particleName, ParticlePair particle)
        {
            // Null pairs are ignored. A free name, or one whose slot has no live particle, takes
            // the new pair; a name whose particle is still alive keeps the old pair and logs an
            // error.
            if (particle != null)
            {
                if (particleCollector.ContainsKey(particleName))
                {
                    if (particleCollector[particleName] == null || particleCollector[particleName].particle == null)
                    {
                        particleCollector[particleName] = particle;
                    }
                    else
                    {
                        Debug.LogError("duplicated effect");
                    }
                }
                else
                {
                    particleCollector.Add(particleName, particle);
                }
            }
        }

        /// <summary>
        /// 移除单位身上的技能效果
        /// </summary>
        /// <param name="checkOwner">检测名要求单位无关</param>
        public void RemoveTriggeredEffect(bool checkOwner = false)
        {
            List<IEffect> notWorkEffects;
            // With checkOwner false every triggered effect is ended. With true, only effects whose
            // IsStillWork is false are ended.
            if (checkOwner == true)
            {
                notWorkEffects = triggeredEffect.FindAll(u => !u.IsStillWork());
            }
            else
            {
                // Here notWorkEffects refers to the live list itself, not a copy.
                notWorkEffects = triggeredEffect;
            }
            // Ending runs over an array snapshot, so the loop is not disturbed if effectEnd
            // changes the list.
            IEffect[] effects = notWorkEffects.ToArray();
            if (effects != null && effects.Length > 0)
            {
                foreach (IEffect e in effects)
                {
                    e.effectEnd();
                }
            }

            //trigger particle
            List<string> triggerKeys = triggeredParticles.Keys.ToList<string>();
            // Looping over copied keys lets entries be removed from the dictionary inside the
            // loop.
            foreach (string k in triggerKeys)
            {
                if (triggeredParticles.ContainsKey(k))
                {
                    ParticlePair pair = triggeredParticles[k];
                    if (notWorkEffects.Contains(pair.effect))
                    {
                        if (pair.particle != null)
                        {
                            // DestroyImmediate removes the particle object at once rather than at
                            // the end of the frame.
                            UnityEngine.Object.DestroyImmediate(pair.particle.gameObject);
                        }
                    }
                    // An entry survives only when checkOwner is true and its effect still works;
                    // with checkOwner false every key is removed.
                    if (!checkOwner || pair.effect == null || !pair.effect.IsStillWork())
                        triggeredParticles.Remove(k);
                }
            }
            //affected particle
            triggerKeys = affectParticles.Keys.ToList<string>();
            // Same pruning as above, for particles tracked in affectParticles.
            foreach (string k in triggerKeys)
            {
                if (affectParticles.ContainsKey(k))
                {
                    ParticlePair pair = affectParticles[k];
                    if (notWorkEffects.Contains(pair.effect))
                    {
                        if (pair.particle != null)
                        {
                            UnityEngine.Object.DestroyImmediate(pair.particle.gameObject);
                        }
                    }
                    if (!checkOwner || pair.effect == null || !pair.effect.IsStillWork())
                        affectParticles.Remove(k);
                }
            }
            // Ended effects are dropped last, after the particles have been matched against them.
            triggeredEffect.RemoveAll(u => notWorkEffects.Contains(u));
        }
    }
}
