/*
 * Gives IBattleUnit a minimal unit whose hit points live in two fields starting at 1000 and whose
 * size is a fixed 0.5. Its position, render position, render layer and active flag all come from
 * the root transform. AttrModifierPair groups an attribute index, a value and a modifier.
 */
using UnityEngine;
using COTK.Game;
using Models;
using model;
using OBRONEX.BattleModel;
using COTK.Controllers;


namespace COTK.Models
{
	public class AttrModifierPair
	{
		public int attrIndex;
		public int value;
		public IAttrModifier modifier;
	}

	public class BaseUnitModel: model.IBattleUnit
	{

        int _hp = 1000;
        int _totalHP = 1000;

		/// <summary>
		/// Only id and root go to the base; the two HP fields keep 1000 until setHP or setTotalHP
		/// changes them.
		/// </summary>
		public BaseUnitModel(int id, Transform trans): base(id, trans)
		{
			
		}

		public override float getUnitSize()
		{
			return 0.5f;
		}

        public override int getHP()
        {
            return _hp;
        }


        public override void setHP(int v)
        {
            _hp = v;
        }

        public override int getTotalHP()
        {
            return _totalHP;
        }

        public override void setTotalHP(int totalHP)
        {
            _totalHP = totalHP;
        }

        public override void onDamage(Damage damage, model.IBattleUnit attacker)
        {
            // Any damage type other than CURE lowers HP and CURE raises it, without bounds: 1000
            // HP minus 1200 damage gives -200.
            if (damage.damageType != DamageType.CURE)
            {
                _hp -= damage.damageValue;
            }
            else
            {
                _hp += damage.damageValue;
            }
        }

        public override Transform getRoot()
        {
            return root;
        }

        public override Vector3 getPosition()
        {
            return root.position;
        }

        public override Vector3 getRenderPosition()
        {
            return root.position;
        }

        public override Transform getRenderLayer()
        {
            return root;
        }

        public override bool isActive()
        {
            return root.gameObject.activeSelf;
        }
	}
}
