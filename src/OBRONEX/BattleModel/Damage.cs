/*
 * A mutable record of one hit or heal that the battle pipeline passes by reference, so every
 * listener and processor edits the same value and flags. It holds the type and amount, outcome
 * flags (crit, dodged, immune, reduced) and context (normal attack, skill, direct, unmissable,
 * origin position).
 */
using System;
using UnityEngine;

namespace OBRONEX.BattleModel
{
    public class Damage:ICloneable
    {
        private bool _isCrit;
        private bool _isDodge;
        private DamageType _dmgType;
        private int _damageValue;
        /// <summary>
        /// When set, HitListener skips its dodge roll.
        /// </summary>
        public bool CannotMiss;
        public bool IsNormalAttack;
        public Vector3 FromPosition;
        public bool IsSkill;

        /// <summary>
        /// New damage starts direct; every other flag is false and FromPosition is zero.
        /// </summary>
        public Damage(DamageType damageType, int damageValue = 0)
        {
            _dmgType = damageType;
            _damageValue = damageValue;

            IsDirect = true;
        }

        /// <summary>
        /// Copies every field, so a clone can be changed without touching the original while it
        /// passes through listeners.
        /// </summary>
        public Damage(Damage damage)
        {
            _isCrit = damage._isCrit;
            _isDodge = damage._isDodge;
            _dmgType = damage.damageType;
            _damageValue = damage.damageValue;
            this.CannotMiss = damage.CannotMiss;
            this.IsNormalAttack = damage.IsNormalAttack;
            this.FromPosition = damage.FromPosition;
            this.IsDamageReduced = damage.IsDamageReduced;
            this.IsDirect = damage.IsDirect;
            this.Immuned = damage.Immuned;
            this.IsSkill = damage.IsSkill;
        }

        /// <summary>
        /// ThornListener reflects only direct damage and marks its own reflected copies as not
        /// direct.
        /// </summary>
        public bool IsDirect { get;  set; }

        public bool Immuned
        {
            get;
            set;
        }

        public bool IsDamageReduced { get; set; }

        /// <summary>
        /// Only CURE counts as non-damage; the private setter discards any value.
        /// </summary>
        public bool IsDamage
        {
            get
            {
                return _dmgType != DamageType.CURE;
            }
            private set
            {

            }
        }

        public int damageValue
        {
            get { return _damageValue; }
            set { _damageValue = value; }
        }

        public object Clone()
        {
            Damage newDamage = new Damage(this);
            return newDamage;
        }

        public DamageType damageType
        {
            get
            {
                return _dmgType;
            }
            set
            {
                _dmgType = value;
            }
        }

        public bool isCrit
        {
            get
            {
                return _isCrit;
            }
            set
            {
                _isCrit = value;
            }
        }

        public bool Dodged
        {
            get
            {
                return _isDodge;
            }
            set
            {
                _isDodge = value;
            }
        }
    }
}
