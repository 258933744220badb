/*
 * Pairs a Transform with an IBattleUnit, both fixed at construction and read back through two
 * getters.
 */
using UnityEngine;

namespace model
{
	public class TargetPair
	{

		private Transform target;

		private IBattleUnit attackable;

		public TargetPair(Transform target, IBattleUnit attackable)
		{
			this.target = target;
			this.attackable = attackable;
		}

		public Transform getTarget()
		{
			return this.target;
		}

		public IBattleUnit getAttackable()
		{
			return this.attackable;
		}
	}
}
