/*
 * Models a battle unit whose fifteen integer attributes live in an array indexed by the INDEX_
 * constants, each with its own list of modifiers applied on read. Combat runs as an event chain
 * over one shared, mutable Damage. attack raises DEAL_DAMAGE on the attacker. onAttack then raises
 * ON_DAMAGE on the defender and DAMAGE_DONE back on the attacker, and only after that changes hp
 * by whatever value the listeners left. Every NotifyAll passes the event first to this unit's
 * damage processors in ascending Priority, then to the base observable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using model.hero;

namespace OBRONEX.BattleModel
{
    public class Character : model.IObservable<BattleEvent>
    {
        /// <summary>
        /// Indexes into _values and amplifiers; ATTRIBUTE_COUNT must stay one past the highest
        /// index so both arrays cover every attribute.
        /// </summary>
        public const int INDEX_HP = 0, INDEX_TOTALHP = 1;

        public const int INDEX_PHYSICDMG = 2, INDEX_ARMOR = 3, INDEX_MAGICDMG = 4, INDEX_RESIST = 5;

        public const int INDEX_ARMORPUNC = 6, INDEX_RESISTPUNC = 7, INDEX_HITVAL = 8, INDEX_DODGEVAL = 9;

        public const int INDEX_CRITRATE = 10, INDEX_RESILIENCE = 11, INDEX_CRITSCALE = 12;

        public const int INDEX_ATKFREQ = 13, INDEX_RECOVER = 14;

        public const int ATTRIBUTE_COUNT = 15;

        /// <summary>
        /// Every attribute getter except hp returns this raw value after modifiers, while setters
        /// store it unmodified, so reading back after a set can differ.
        /// </summary>
        private int[] _values;
        /// <summary>
        /// One modifier list per attribute index, all created in the constructor so no slot is
        /// null.
        /// </summary>
        private List<IAttrModifier>[] amplifiers;
        /// <summary>
        /// Kept sorted by ascending Priority by AddDamageProcessor; NotifyAll walks it in that
        /// order.
        /// </summary>
        protected List<IDamageProcessor> damageProcessors;
        protected readonly Roller _roller;

        protected readonly int _ID;
        protected int _cd;
        protected float _range;
        private CharacterType _characterType;

        public Character(int ID, int seed = 0)
        {
            _ID = ID;
            _values = new int[ATTRIBUTE_COUNT];
            amplifiers = new List<IAttrModifier>[ATTRIBUTE_COUNT];
            damageProcessors = new List<IDamageProcessor>();
            for (int i = 0; i < amplifiers.Length; i++)
            {
                amplifiers[i] = new List<IAttrModifier>();
            }
            // Seeds the roller with ID plus seed; roll divides each draw by 100.
            _roller = new Roller(0, 100, ID + seed);
            _characterType = CharacterType.NONE;

            // Defaults are 1 HP, crit scale 150 (a 1.5x multiplier in CritListener), crit rate 5,
            // hit 95 and dodge 5 (a 0.90 hit chance in HitListener), and attack frequency 100.
            // Every other attribute starts at 0.
            _values[Character.INDEX_HP] = 1;
            _values[Character.INDEX_CRITSCALE] = 150;
            _values[Character.INDEX_CRITRATE] = 5;
            _values[Character.INDEX_HITVAL] = 95;
            _values[Character.INDEX_DODGEVAL] = 5;
            _values[Character.INDEX_ATKFREQ] = 100;
        }

        /// <summary>
        /// Copies only the raw attribute values, into a fresh array, and the character type; the
        /// target's modifiers, damage processors, cd and range stay as they were.
        /// </summary>
        public void dumpTo(Character character)
        {
            character._values = new int[_values.Length];
            _values.CopyTo(character._values, 0);
            character.characterType = _characterType;
        }

        /// <summary>
        /// Writes the raw value with no bounds check and no events, even for INDEX_HP, which
        /// bypasses the hp setter's clamping.
        /// </summary>
        public void SetAttributeOrgValue(int attriIdx, int value)
        {
            _values[attriIdx] = value;
        }

        public int GetAttributeOrgValue(int attrIdx)
        {
            return _values[attrIdx];
        }

        /// <summary>
        /// Applies the index's modifiers in the order they were added, each feeding the next; their
        /// Order values are not consulted. Example: base 100, then LinearModifier(coef 1.2, bias
        /// 10) and LinearModifier(coef 0.5, bias 0) gives 130, then 65.
        /// </summary>
        private int GetAmplifiedValue(int index)
        {
            int value = _values[index];
            amplifiers[index].ForEach(a =>
            {
                a.Modify(ref value);
            });
            return value;
        }

        public int physicDamage
        {
            get
            {
                return GetAmplifiedValue(Character.INDEX_PHYSICDMG);
            }
            set { _values[Character.INDEX_PHYSICDMG] = value; }
        }

        public int magicDamage
        {
            get
            {
                return GetAmplifiedValue(Character.INDEX_MAGICDMG);
            }
            set { _values[Character.INDEX_MAGICDMG] = value; }
        }

        public int armorPunc
        {
            get
            {
                return GetAmplifiedValue(INDEX_ARMORPUNC);
            }
            set { _values[Character.INDEX_ARMORPUNC] = value; }
        }

        public int resisPunc
        {
            get
            {
                return GetAmplifiedValue(INDEX_RESISTPUNC);
            }
            set { _values[Character.INDEX_RESISTPUNC] = value; }
        }

        public int hp
        {
            get
            {
                return _values[INDEX_HP];
            }
            set
            {
                // Setting hp clamps to 0..totalHP, the total HP with its modifiers.
                // Death fires before the clamp, on any positive-to-nonpositive change.
                int oldHp = _values[INDEX_HP];
                // Read once, before any notification, so the clamp uses the maximum as it stood
                // when the set began.
                int totalHp = totalHP;
                if (oldHp != value)
                {
                    if (oldHp > 0 && value <= 0)
                    {
                        BattleEvent evt = new BattleEvent(BattleEventType.CHARACTER_DEAD);
                        NotifyAll(evt);
                    }

                    // A CHARACTER_DEAD listener may have set hp itself; if so, that newer value
                    // wins and this assignment is dropped, with no HP_CHANGED from it.
                    if (_values[INDEX_HP] != oldHp) { return; }
                    int oldHpChk = oldHp;
                    oldHp = value;
                    oldHp = oldHp < 0 ? 0 : oldHp;
                    oldHp = oldHp > totalHp ? totalHp : oldHp;
                    int newHp = oldHp;
                    _values[Character.INDEX_HP] = oldHp;
                    // HP_CHANGED carries the old and new values and fires only when the clamped
                    // result differs. Example: with totalHP 100 and hp 30, setting -20 raises
                    // CHARACTER_DEAD, stores 0 and reports (30, 0). Setting 150 on hp 100 clamps
                    // back to 100 and raises nothing.
                    if (oldHpChk != newHp)
                    {
                        BattleEvent evt = new BattleEvent(BattleEventType.HP_CHANGED);
                        evt.AddArg(oldHpChk);
                        evt.AddArg(newHp);
                        NotifyAll(evt);
                    }
                }
            }
        }

        /// <summary>
        /// Setting the raw maximum leaves current hp alone; a lower maximum only clamps hp at its
        /// next assignment.
        /// </summary>
        public int totalHP
        {
            get
            {
                return GetAmplifiedValue(INDEX_TOTALHP);
            }
            set
            {
                _values[Character.INDEX_TOTALHP] = value;
            }
        }

        public int armor
        {
            get
            {
                return GetAmplifiedValue(INDEX_ARMOR);
            }
            set { _values[Character.INDEX_ARMOR] = value; }
        }

        public float range
        {
            get { return _range; }
            set { _range = value; }
        }

        public int resist
        {
            get
            {
                return GetAmplifiedValue(INDEX_RESIST);
            }
            set
            {
                _values[Character.INDEX_RESIST] = value;
            }
        }

        public int resilience
        {
            get
            {
                return GetAmplifiedValue(INDEX_RESILIENCE);
            }
            set
            {
                _values[INDEX_RESILIENCE] = value;
            }
        }

        public int hitVal
        {
            get
            {
                return GetAmplifiedValue(INDEX_HITVAL);
            }
            set { _values[Character.INDEX_HITVAL] = value; }
        }

        public int dodgeVal
        {
            get
            {
                return GetAmplifiedValue(INDEX_DODGEVAL);
            }
            set { _values[Character.INDEX_DODGEVAL] = value; }
        }

        public int critRate
        {
            get
            {
                return GetAmplifiedValue(INDEX_CRITRATE);
            }
            set { _values[Character.INDEX_CRITRATE] = value; }
        }

        public int critScale
        {
            get
            {
                return GetAmplifiedValue(INDEX_CRITSCALE);
            }
            set { _values[Character.INDEX_CRITSCALE] = value; }
        }

        public int attackFreq
        {
            get
            {
                return GetAmplifiedValue(INDEX_ATKFREQ);
            }
            set { _values[Character.INDEX_ATKFREQ] = value; }
        }

        public int Recover
        {
            get
            {
                return GetAmplifiedValue(INDEX_RECOVER);
            }
            set { _values[Character.INDEX_RECOVER] = value; }
        }

        /// <summary>
        /// Returns the next roller draw as a fraction of 100; HitListener and CritListener compare
        /// it against rates.
        /// </summary>
        public float roll()
        {
            return _roller.nextInt() / 100.0f;
        }

        public int ID
        {
            get { return _ID; }
        }

        public CharacterType characterType
        {
            get
            {
                return _characterType;
            }
            set
            {
                _characterType = value;
            }
        }

        public int cd 
        {
            get { return _cd; }
            set { _cd = value; }
        }

        /// <summary>
        /// Defender side of an attack; a null attacker makes it do nothing, not even change hp.
        /// ON_DAMAGE lets this unit's processors adjust the shared Damage before DAMAGE_DONE
        /// reaches the attacker, so the attacker sees the final value.
        /// </summary>
        public void onAttack(Character atker, Damage damage)
        {
            if (atker != null)
            {
                BattleEvent atkEvent = new BattleEvent(BattleEventType.ON_DAMAGE);
                atkEvent.AddArg(atker);
                atkEvent.AddArg(this);
                atkEvent.AddArg(damage);
                NotifyAll(atkEvent);

                BattleEvent atkerEvent = new BattleEvent(BattleEventType.DAMAGE_DONE);
                atkerEvent.AddArg(atker);
                atkerEvent.AddArg(this);
                atkerEvent.AddArg(damage);
                atker.NotifyAll(atkerEvent);

                // The value is read only now, after both events. CURE heals and every other type
                // subtracts, both through the hp setter's clamp and events.
                if (damage.damageType != DamageType.CURE)
                {
                    hp -= damage.damageValue;
                }
                else
                {
                    hp += damage.damageValue;
                }
            }
        }

        /// <summary>
        /// Attacker side: DEAL_DAMAGE reaches this unit's listeners first with the attacker at
        /// index 0, so CritListener, DefListener and HitListener can rework the Damage before the
        /// target's onAttack gets the same object. A null target skips everything.
        /// </summary>
        public void attack(Character other, Damage damage)
        {
            if (other != null)
            {
                BattleEvent evt = new BattleEvent(BattleEventType.DEAL_DAMAGE);
                evt.AddArg(this);
                evt.AddArg(other);
                evt.AddArg(damage);
                NotifyAll(evt);
                other.onAttack(this, damage);
            }
        }

        /// <summary>
        /// Ignores an out-of-range index or a modifier already listed. When the total HP maximum
        /// rises, current hp rises by the same delta: with totalHP 100 and hp 80, a +20 modifier
        /// gives a maximum of 120 and hp 100. A lower maximum leaves hp unchanged. ATTR_CHANGED
        /// carries the index and the delta.
        /// </summary>
        public void AddAttributeAmplifier(int attrIdx, IAttrModifier amplifier, bool notifyEvent = true)
        {
            if (attrIdx >= 0 && attrIdx < amplifiers.Length && !amplifiers[attrIdx].Contains(amplifier))
            {
                var oldValue = GetAmplifiedValue(attrIdx);
                amplifiers[attrIdx].Add(amplifier);
                var newValue = GetAmplifiedValue(attrIdx);
                var delta = newValue - oldValue;
                if (attrIdx == INDEX_TOTALHP && delta > 0) this.hp += delta;


                if (notifyEvent)
                {
                    BattleEvent evt = new BattleEvent(BattleEventType.ATTR_CHANGED);
                    evt.AddArg(attrIdx);
                    evt.AddArg(delta);
                    NotifyAll(evt);
                }
            }
        }

        /// <summary>
        /// Removes silently, with no ATTR_CHANGED and no hp adjustment, so hp can sit above a
        /// lowered maximum until it is next set.
        /// </summary>
        public void RemoveAttributeAmplifier(int attrIdx, IAttrModifier amplifier)
        {
            if (attrIdx >= 0 && attrIdx < amplifiers.Length && amplifiers[attrIdx].Contains(amplifier))
            {
                amplifiers[attrIdx].Remove(amplifier);
            }
        }

        /// <summary>
        /// Processors see every event before the base observers, so those with lower Priority
        /// modify the Damage first.
        /// </summary>
        public override void NotifyAll(BattleEvent evt)
        {
            foreach (IDamageProcessor processor in damageProcessors)
            {
                processor.update(this, evt);
            }
            base.NotifyAll(evt);
        }

        public void AddDamageProcessor(IDamageProcessor dmgProcessor)
        {
            if (dmgProcessor != null && !damageProcessors.Contains(dmgProcessor))
            {
                damageProcessors.Add(dmgProcessor);
                // Re-sorts on each add; List.Sort is not stable, so processors with equal Priority
                // have no guaranteed relative order.
                damageProcessors.Sort(delegate(IDamageProcessor u, IDamageProcessor v)
                {
                    return u.Priority < v.Priority ? -1 :
                        u.Priority == v.Priority ? 0 : 1;
                });
            }
        }

        public void RemoveDamageProcessor(IDamageProcessor dmgProcessor)
        {
            if (dmgProcessor != null)
            {
                damageProcessors.Remove(dmgProcessor);
            }
        }
    }
}
