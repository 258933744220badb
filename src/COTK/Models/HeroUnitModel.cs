/*
 * Battle unit built on a Character: the constructor creates the Character and subscribes four
 * listener objects plus this unit to it. Character events reach update, which turns them into
 * GameEvents and sends them to this unit's own observers, including every skill registered through
 * addSkill. HP reads and writes go straight to the Character, and positions come from the root
 * Transform. A skill cooldown is counted in battle turns between ResetCDTime and GetRestCDTime.
 */
using COTK.Models.Enumerations;
using model;
using System.Collections.Generic;
using UnityEngine;
using OBRONEX.BattleModel;
using CYMEZO.Game;
using utils;
using System.Linq;

namespace COTK.Models
{
    public class HeroUnitModel : IBattleUnit, IObserver<BattleEvent>
    {
        public Character character
        {
            get;
            private set;
        }

        public float idleTime = 0f;

        public float attackTime = 1f;

        protected Transform heroTransform;

        protected Transform headTransform;

        protected List<global::model.skill.Skill> skills;

        private float speed;

        private float unitSize;

        private global::model.skill.Skill skill;

        public float TotalCDTime = 100f;

        private int _startTurn = -1;

        public HeroUnitModel(int id, int modelID,int level=0,int exp=0, Transform root = null) : base(id, root)
        {
            skills = new List<global::model.skill.Skill>();
            character = new Character(id, 0);
            _modelID = modelID;
            character.addObserver(new HitListener());
            character.addObserver(new AttributeConquerListener());
            character.addObserver(new CritListener());
            character.addObserver(new DefListener());
            character.addObserver(this);

            skillCost = null;
        }

        /// <summary>
        /// Physical damage of the Character truncated to an int, or 0 without a Character.
        /// </summary>
        public int baseDamage
        {
            get
            {
                if (character != null)
                {
                    return (int)character.physicDamage;
                }
                return 0;
            }
            private set
            {

            }
        }

        private int _modelID;

        public int ModelID
        {
            get { return _modelID; }
            private set { _modelID = value; }
        }

        public void AddTriggeredEffect(global::model.skill.IEffect triggered)
        {
            // Effects flagged DontRemoveOnDead are never added here, and neither are nulls or
            // effects already in the list.
            if (triggered != null && !this.triggeredEffect.Contains(triggered) && !triggered.DontRemoveOnDead)
                triggeredEffect.Add(triggered);
        }

        public void update(IObservable<BattleEvent> notifier, BattleEvent evt)
        {
            GameEvent gameEvt = null;

            // ON_DAMAGE forwards the event's third argument, and DEAL_DAMAGE forwards the first
            // argument that is a Damage (null if none). SKILL_HPCHANGED wraps its first argument,
            // an int, in a DIRECT Damage, and CHARACTER_DEAD sends EVT_OWNER_DEAD with no
            // arguments. Other event types send nothing.
            switch (evt.eventType)
            {
                case BattleEventType.ON_DAMAGE:
                    gameEvt = new GameEvent(EventConstants.EVT_BEATK);
                    gameEvt.addArgs(evt.GetArgs()[2]);
                    break;
                case BattleEventType.DEAL_DAMAGE:
                    gameEvt = new GameEvent(EventConstants.EVT_ATTACK);
                    gameEvt.addArgs(evt.GetArgs().FirstOrDefault(u=>u is Damage));
                    break;
                case BattleEventType.SKILL_HPCHANGED:
                    gameEvt = new GameEvent(EventConstants.EVT_SKILLHPCHANGED);
                    Damage damage = new Damage(DamageType.DIRECT, (int)evt.GetArgs()[0]);
                    gameEvt.addArgs(damage);
                    break;
                case BattleEventType.CHARACTER_DEAD:
                    gameEvt = new GameEvent(EventConstants.EVT_OWNER_DEAD);
                    break;
                
            }
            if (gameEvt != null)
            {
                NotifyAll(gameEvt);
            }
        }

        private int? skillCost;

        public int? getSkillCost()
        {
            // The cost of the first non-aura skill is cached by the first call that finds one.
            // With no such skill the result stays null and the search repeats on each call; once
            // cached, later addSkill or removeSkill calls do not change it.
            if (skillCost == null)
            {
                foreach (var skill in skills)
                {
                    if (!skill.isAura())
                    {
                        skillCost = skill.getCost();
                        break;
                    }
                }
            }
            return skillCost;
        }

        public global::model.skill.Skill getMainSkill ()
		{
            // Returns null when no skill has type Normal.
            global::model.skill.Skill normalSkill = skills.FirstOrDefault<global::model.skill.Skill>(u => u.skillType == SkillType.Normal);
			return normalSkill;
		}

		public void ResetAllSkill ()
		{
			if (skills != null)
				skills.ForEach (u => u.Reset ());
		}

		public void addSkill(global::model.skill.Skill skill)
        {
            if (!skills.Contains(skill))
            {
                skills.Add(skill);
                // Registering the skill as an observer is what lets it receive the GameEvents sent
                // by update and onDamage; duplicates are ignored.
                addObserver(skill);
            }
        }

        public void removeSkill(global::model.skill.Skill skill)
        {
            skills.Remove(skill);
            removeObserver(skill);
        }

        public List<global::model.skill.Skill> getSkills()
        {
            return skills;
        }

        public float getSpeed()
        {
            return speed;
        }

        public void setSpeed(float speed)
        {
            this.speed = speed;
        }

        public override float getUnitSize()
        {
            return unitSize;
        }

        public override int getHP()
        {
            return character.hp;
        }

        public override void setHP(int v)
        {
            character.hp = v;
        }

        public override int getTotalHP()
        {
            return character.totalHP;
        }

        public override void setTotalHP(int totalHP)
        {
            character.totalHP = totalHP;
        }

        public override void onDamage(Damage damage, IBattleUnit attacker)
        {
            Character attackSide = null;
            // Only a hero attacker applies the damage, through its Character's attack on this
            // Character; any attacker still triggers the EVT_HEROBEHIT event carrying the damage
            // and this unit.
            if (attacker is HeroUnitModel)
            {
                HeroUnitModel heroUnit = (HeroUnitModel)attacker;

                heroUnit.character.attack(character, damage);
            }

            GameEvent hitEvt = new GameEvent(EventConstants.EVT_HEROBEHIT);
            hitEvt.addArgs(damage);
            hitEvt.addArgs(this);
            NotifyAll(hitEvt);
        }



        public override Transform getRoot()
        {
            return root;
        }

        public override Transform getRenderLayer()
        {
            // The child lookup is cached once found; while the child is missing, the search
            // repeats on every call.
            if (heroTransform == null)
            {
                heroTransform = FindTransformByName.findChild(root, "hero3dModelRoot");
            }
            return heroTransform;
        }

        public override Vector3 getPosition()
        {
            if (root != null)
            {
                return root.transform.position;
            }
            else
            {
                return Vector3.zero;
            }
        }

        public override Vector3 getRenderPosition()
        {
            if (getRenderLayer() != null)
            {
                Transform heroRootTransform = heroTransform;
                SkinnedMeshRenderer skinnedMeshRenderer = heroRootTransform.GetComponent<SkinnedMeshRenderer>();

                // Without a head bone the root stands in for the head, so the result falls back to
                // the root position, and the model ID is logged.
                if (headTransform == null)
                {
                    headTransform = FindTransformByName.findChild(root, "Bip01 HeadNub");
                    if (headTransform == null)
                    {
                        headTransform = root;
                        Debug.Log(_modelID);
                    }
                }
                // Midpoint of head and root. Example: a root at (0, 0, 0) and a head at (0, 2, 0)
                // give (0, 1, 0).
                Vector3 rt = (headTransform.position + root.position) * 0.5f;
                return rt;
            }
            else
            {
                return Vector3.zero;
            }
           
        }

        public override bool isActive()
        {
            return true;
        }


        public float GetRestCDTime()
        {
            // A negative start turn means no cooldown is running.
            if (_startTurn < 0)
            {
                return 0.0f;
            }
            int turn = GameManager.getInstance().battleManager.getTurn() - _startTurn;
            // Each elapsed turn subtracts 0.033333335 from TotalCDTime, and the result is not
            // clamped. Example: start turn 60, current turn 90 and TotalCDTime 100 give about 99.
            float restTime = TotalCDTime - turn * 0.033333335f;
            return restTime;
        }

        public void ClearCDTime()
        {
            _startTurn = -1;
        }

        public void ResetCDTime()
        {
            // Starts the countdown from the battle manager's current turn; ClearCDTime stops it.
            _startTurn = GameManager.getInstance().battleManager.getTurn();
        
        }
    }
}
