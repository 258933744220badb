/*
 * Builds PVE battle units from UnitData and MobSource records. createBattleUnit creates a root
 * object off-screen and calls the virtual CreateBattleUnit, which fills a HeroUnitModel with
 * attributes computed from a temporary Hero and attaches its skills. It then calls the virtual
 * AssignControllers and gives the unit a renderer. The renderer's model-created callback goes
 * through StateMachineIniter, which builds the animation state machine and only then fires the
 * caller's createOver. Subclasses change unit stats or controllers by overriding those two virtual
 * hooks.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using animation;
using CYMEZO.Game;
using DrasaNia.Framework;
using COTK.Helpers;
using COTK.Models;
using COTK.Models.Enumerations;
using COTK.Controllers;
using model;
using model.hero;
using model.skill;
using view.renderer;
using COTK.Managers;
namespace COTK.Factory
{
    using HeroHelper = CYMEZO.Game.HeroHelper;

    public class LineBattlePVEFactory : LineBattleUnitFactory
    {
        private const string HERO_TRANS = "prefabs/battleUnit";

        /// <summary>
        /// Holds controller, model and callback until the renderer reports that the 3D model
        /// exists.
        /// </summary>
        class StateMachineIniter
        {
            protected HeroController controller;
            protected HeroUnitModel unitModel;
            protected Action<HeroUnitModel> createOver;
            public StateMachineIniter(HeroController controller, HeroUnitModel model, Action<HeroUnitModel> createOver)
            {
                this.controller = controller;
                this.unitModel = model;
                this.createOver = createOver;
            }
            /// <summary>
            /// The adapter is wired into the controller before createOver runs, so the callback
            /// sees a unit that can already animate.
            /// </summary>
            public void OnModelCreated(GameObject heroModel3D, out AnimationStateMachine stateMachine, out BaseAnimationStateAdapter adapter)
            {
                stateMachine = new AnimationStateMachine(heroModel3D.transform);
                adapter = new BaseAnimationStateAdapter(stateMachine, unitModel, controller, 1f / 30);
                controller.SetAnimationStateAdapter(adapter);
                createOver(unitModel);
            }
        }
        public LineBattlePVEFactory()
        {
        }

        /// <summary>
        /// Handles only movable, static and boss units; any other type returns null.
        /// </summary>
        protected virtual IBattleUnit CreateBattleUnit(UnitData data, Transform heroRoot, ISkillFactory skillFactory, UnitData[] teamMember)
        {
            switch (data.unitType)
            {
                case BattleUnitType.MOVABLE_UNIT:
                case BattleUnitType.STATIC_UNIT:
                case BattleUnitType.BOSS:
                    var mobSource = SourceCache<MobSource>.GetSource(data.ID);
                    // A missing MobSource is replaced by a default instance, so the unit is still
                    // built with default values.
                    if (mobSource == null)
                        mobSource = new MobSource();
                    // Warms the bullet pool for this mob's bullet type before battle starts.
                    LineBattleBulletFactory.CacheBullet(mobSource.BulletID);
                    var character = new HeroUnitModel(data.ID, mobSource.ModelID, 0, 0, heroRoot.transform);
                    character.Data = data;
                    // The temporary Hero exists only so HeroHelper can compute attributes from ID,
                    // rank, level and equipment.
                    var hr = new Hero();
                    hr.TempMobID = data.ID;
                    hr.Rank = data.Rank;
                    hr.Level = data.level;
                    hr.HeroID = data.ID;
                    hr.EquipList = data.equipments;
                    var hp = HeroHelper.GetAttributeValue(hr, AttributeType.MaxHitPoint) + data.extraHP;
                    character.setTotalHP(hp);
                    // PrimeType values not listed here leave the type as NONE.
                    CharacterType type = CharacterType.NONE;
                    switch (mobSource.PrimeType)
                    {
                        case PrimeType.Agility: type = CharacterType.AGILITY; break;
                        case PrimeType.Strength: type = CharacterType.POWER; break;
                        case PrimeType.Intelligence: type = CharacterType.INTELLIGENCE; break;
                        case PrimeType.Unknown: type = CharacterType.NONE; break;
                    }
                    character.character.characterType = type;
                    character.setGameSide(data.side);

                    // Physical damage gets 1.5× after the extra damage is added, truncated; e.g.
                    // (100 + 20) × 1.5 = 180.
                    character.character.physicDamage = (int)((HeroHelper.GetAttributeValue(hr, AttributeType.PhysicalAttack) + data.extraPhyDmg) * 1.5f);
                    character.character.magicDamage = HeroHelper.GetAttributeValue(hr, AttributeType.SpellAttack) + data.extraSpellDmg;
                    character.character.armor = HeroHelper.GetAttributeValue(hr, AttributeType.PhysicalDefense) + data.extraArmor;
                    character.character.resist = HeroHelper.GetAttributeValue(hr, AttributeType.SpellDefense) + data.extraResistance;
                    character.character.Recover = HeroHelper.GetAttributeValue(hr, AttributeType.HealingRatio);
                    character.character.armorPunc = HeroHelper.GetAttributeValue(hr, AttributeType.PhysicalPenetration);
                    character.character.resisPunc = HeroHelper.GetAttributeValue(hr, AttributeType.SpellPenetration);
                    // These four use +=, adding to whatever the character already holds, while the
                    // stats above are overwritten.
                    character.character.dodgeVal += HeroHelper.GetAttributeValue(hr, AttributeType.DodgeChance);
                    character.character.critRate += HeroHelper.GetAttributeValue(hr, AttributeType.CriticalChance);
		    character.character.critScale += HeroHelper.GetAttributeValue(hr, AttributeType.CriticalDamage);
                    character.character.hitVal += HeroHelper.GetAttributeValue(hr, AttributeType.HitRating);

                    // Range and attack time are divided by 100; e.g. AttackSpeed 200 gives
                    // attackTime 1.5 × 200 / 100 = 3.
                    character.attackRange = HeroHelper.GetAttributeValue(hr, AttributeType.AttackRange) / 100f;
                    character.attackTime = (1.5f) * HeroHelper.GetAttributeValue(hr, AttributeType.AttackSpeed) / 100f;
                    var speed = HeroHelper.GetAttributeValue(hr, AttributeType.MoveSpeed) / 100f;
                    // E.g. MoveSpeed 400 with battle scale 1 gives 4 × 0.75 × 1 / 30 = 0.1.
                    character.setSpeed(speed * 0.75f  * GameManager.getInstance().battleManager.getScale() / 30f);                    	
                    
                    // A negative initHP means full health; zero or more is used as is, so 0 starts
                    // the unit at 0 HP.
                    if (data.initHP < 0)
                    {
                        character.setHP(character.getTotalHP());
                    }
                    else
                    {
                        character.setHP(data.initHP);
                    }

                    if (skillFactory != null)
                    {
                        // The bonus is the sum of SkillLevel over all triggered chains whose hero
                        // names include this hero's name, and it is added to every skill's level.
                        int extraLevel = 0;
                        if (teamMember != null)
                        {
                            List<int> teamMemberID = new List<int>();
                            for (int i = 0; i < teamMember.Length; i++)
                            {
                                teamMemberID.Add(teamMember[i].ID);
                            }
                            var pendMembers = ChainHelper.GetTriggeredChain(teamMemberID);
                            extraLevel = pendMembers.FindAll(u => ChainHelper.HeroIDToName(u.HeroList).Contains(hr.Data.Name)).Select(u => u.SkillLevel).Sum();
                        }
                        foreach (var skill in data.skills)
                        {
                            var s = skillFactory.createSkill(character, skill.SkillID, skill.Level + extraLevel);
                            //只有非空的技能才添加
                            if (s != null)
                            {
                                character.addSkill(s);
                            }
                        }
                    }
                    if(data.unitType == BattleUnitType.BOSS)
                    {
                        character.line = BattleLine.ALL;
                    }
                    return character;
                default:
                    return null;
            }
        }
        
        public IBattleUnit createBattleUnit(UnitData data, Action<HeroUnitModel> createOver, ISkillFactory skillFactory, UnitData[] teamMember=null)
        {
			IBattleUnit unit = null;

            // The root is placed far off-screen; the label manager is added before the unit is
            // built.
            var heroRoot = GameObject.Instantiate(Resources.Load(HERO_TRANS),new Vector3(999,999,999), Quaternion.identity) as GameObject;
            heroRoot.AddComponent<HeroLabelManager>();
            var mobSource = SourceCache<MobSource>.GetSource(data.ID);

            // Virtual, so LineBattleTowerUnitFactory's override runs here too. If it returns null,
            // the next line throws.
            var model = CreateBattleUnit(data, heroRoot.transform, skillFactory,teamMember);
            model.Data = data;

            BattleUnitController controller;
            AssignControllers(model, data, out controller);
            // Only attacker-side units get the ConquerListenner observer.
            if (model.getGameSide() == GameSide.attacker)
                model.addObserver(new ConquerListenner());

            // Writes 1.25 into the caller's UnitData, overwriting any size scale it had.
            data.sizeScale = 1.25f;
            float cameraDistance = 1.0f;
            // A boss gets 1.25 × 1.4 = 1.75 as the renderer's size value, others 1.25.
            if (data.unitType == BattleUnitType.BOSS)
            {
                cameraDistance*=1.4f;
            }

            // The casts assume every unit is a HeroUnitModel with a HeroController;
            // StaticUnitController derives from HeroController.
            var _initer = new StateMachineIniter((HeroController)controller, (HeroUnitModel)model, createOver);
            var renderer = new GeneralBattleHeroRenderer(model.getRoot(), (HeroUnitModel)model, mobSource.ModelID, _initer.OnModelCreated,data.sizeScale * cameraDistance);
            model.setBattleUnitRenderer(renderer);

			unit = model;
            return unit;
        }

        /// <summary>
        /// Movable units get a HeroController, static units and bosses a StaticUnitController; any
        /// other type leaves controller null.
        /// </summary>
        protected virtual void AssignControllers(IBattleUnit model, UnitData data, out BattleUnitController controller)
        {
            controller = null;
            switch (data.unitType)
            {
                case BattleUnitType.MOVABLE_UNIT:
                    controller = new HeroController((HeroUnitModel)model);
                    model.setController(controller);
                    break;
                case BattleUnitType.STATIC_UNIT:
                case BattleUnitType.BOSS:
                    controller = new StaticUnitController((HeroUnitModel)model);
                    model.setController(controller);
                    break;
            }
        }
    }
}
