/*
 * Builds characters from HeroUnitModel, drives Character.attack with Damage values, and checks the
 * defender's hp and the damage's flags afterwards. Unit gives every character the same base, so
 * each test changes only the attribute it is about. Expected hp is written as integer arithmetic:
 * damage times 100 over 100 plus armor less penetration, a crit at 150 percent before that, a rate
 * cut before a flat one, and hp held between 0 and total HP.
 */
using COTK.Models;
using OBRONEX.BattleModel;
using Xunit;

namespace Game.Tests
{
    /// <summary>A hit between two battle units, with the hit, crit and defence listeners HeroUnitModel gives each character.</summary>
    public class BattleTests
    {
        /// <summary>
        /// Hit value 1000 and crit rate 0 make each attack land without a crit unless a test
        /// changes them; hp starts equal to total HP.
        /// </summary>
        static Character Unit(int id, int hp, int armor = 0)
        {
            Character c = new HeroUnitModel(id, 1).character;
            c.totalHP = hp;
            c.hp = hp;
            c.SetAttributeOrgValue(Character.INDEX_ARMOR, armor);
            c.SetAttributeOrgValue(Character.INDEX_HITVAL, 1000);
            c.SetAttributeOrgValue(Character.INDEX_CRITRATE, 0);
            return c;
        }

        [Fact]
        public void ArmorLessPenetrationDividesPhysicalDamage()
        {
            Character atk = Unit(1, 100), def = Unit(2, 500, armor: 50);
            atk.SetAttributeOrgValue(Character.INDEX_ARMORPUNC, 10);

            atk.attack(def, new Damage(DamageType.NORMAL, 100));

            // Armor 50 less penetration 10 leaves 40, so 100 * 100 / 140 = 71 in integer division,
            // and hp ends at 429.
            Assert.Equal(500 - 100 * 100 / 140, def.hp);
        }

        [Fact]
        public void PenetrationBeyondArmorGivesNoBonusAndADamageNeverDropsBelowOne()
        {
            Character atk = Unit(1, 100), def = Unit(2, 500, armor: 10);
            atk.SetAttributeOrgValue(Character.INDEX_ARMORPUNC, 50);
            atk.attack(def, new Damage(DamageType.NORMAL, 100));
            // Penetration 50 against armor 10 counts as armor 0, not -40, so the full 100 lands
            // and hp goes from 500 to 400.
            Assert.Equal(400, def.hp);

            Character tank = Unit(3, 500, armor: 100000);
            atk.attack(tank, new Damage(DamageType.NORMAL, 100));
            // 100 * 100 / 100100 is 0, which is raised to the minimum of 1, so hp goes from 500 to
            // 499.
            Assert.Equal(499, tank.hp);
        }

        [Fact]
        public void ACertainCritScalesDamageBeforeDefence()
        {
            Character atk = Unit(1, 100), def = Unit(2, 500, armor: 40);
            atk.SetAttributeOrgValue(Character.INDEX_CRITRATE, 500);
            var dmg = new Damage(DamageType.NORMAL, 80);

            atk.attack(def, dmg);

            Assert.True(dmg.isCrit);
            // Crit rate 500 makes the crit certain: 80 * 150 / 100 = 120, then 120 * 100 / 140 =
            // 85, so hp ends at 415.
            Assert.Equal(500 - 80 * 150 / 100 * 100 / 140, def.hp);
        }

        [Fact]
        public void AHitBelowTheDodgeMissesUnlessTheDamageCannotMiss()
        {
            Character atk = Unit(1, 100), def = Unit(2, 500);
            atk.SetAttributeOrgValue(Character.INDEX_HITVAL, 0);
            var miss = new Damage(DamageType.NORMAL, 50);
            atk.attack(def, miss);
            Assert.True(miss.Dodged);

            var sure = new Damage(DamageType.NORMAL, 50) { CannotMiss = true };
            int before = def.hp;
            atk.attack(def, sure);
            Assert.False(sure.Dodged);
            Assert.Equal(before - 50, def.hp);
        }

        [Fact]
        public void AReductionOnTheDefenderCutsARateThenAFlatAmount()
        {
            Character atk = Unit(1, 100), def = Unit(2, 500);
            def.AddDamageProcessor(new DamageReduction(DamageLayer.ORDINARY_LAYER, 30, 0.2f, new[] { DamageType.NORMAL }));

            atk.attack(def, new Damage(DamageType.NORMAL, 100));

            // 100 less 20 percent is 80, and less 30 is 50, leaving 450; taking the flat 30 first
            // would give (100 - 30) * 0.8 = 56 and 444.
            Assert.Equal(450, def.hp);
        }

        [Fact]
        public void HpStopsAtZeroAndHealingAtTotalHp()
        {
            Character atk = Unit(1, 100), def = Unit(2, 50);
            atk.attack(def, new Damage(DamageType.NORMAL, 80));
            Assert.Equal(0, def.hp);

            Character ally = Unit(3, 50);
            ally.hp = 20;
            atk.attack(ally, new Damage(DamageType.CURE, 100));
            Assert.Equal(50, ally.hp);

            // A raised total HP heals by the rise, and healing then stops at the raised total.
            ally.AddAttributeAmplifier(Character.INDEX_TOTALHP, new LinearModifier(0, 1.2f, 0));
            // The 1.2 factor takes total HP from 50 to 60, and hp from 50 to 60.
            Assert.Equal(60, ally.hp);
            ally.hp = 20;
            atk.attack(ally, new Damage(DamageType.CURE, 100));
            Assert.Equal(60, ally.hp);
        }
    }
}
