/*
 * Applies a LinearModifier, built from coef and bias in the ordinary damage layer, to one
 * attribute index on the target hero's character, and detaches it again through the
 * RecycleableEffect hooks.
 */
using COTK.Models;
using UnityEngine;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    /// <summary>
    /// 攻击属性放大效果，该效果实现为攻击者属性放大
    /// </summary>
    public class AttributeAmplifyEffect : RecycleableEffect<IAttrModifier>
    {
        private float coef;
        private int bias;
        private int attributeIndex;
        protected int _damageReduction;

        public AttributeAmplifyEffect(int attrIndex, float coef, int bias, HeroUnitModel heroModel)
            : base(heroModel)
        {
            this.attributeIndex = attrIndex;
            this.coef = coef;
            this.bias = bias;
        }

        /// <summary>
        /// 重载该函数，进行攻击
        /// </summary>
        /// <param name="attackable">敌方武将</param>
        protected override IAttrModifier CreateAndAddProcessor(HeroUnitModel attackable)
        {
            LinearModifier processor = new LinearModifier(DamageLayer.ORDINARY_LAYER, this.coef, this.bias);
            // Removal matches by instance, so the modifier returned here must be the one later
            // passed back to RemoveProcessor for the same attribute index.
            attackable.character.AddAttributeAmplifier(this.attributeIndex, processor, true);

            return processor;
        }

        protected override void RemoveProcessor(HeroUnitModel attackable, IAttrModifier processor)
        {
            attackable.character.RemoveAttributeAmplifier(this.attributeIndex, processor);
        }
    }
}
