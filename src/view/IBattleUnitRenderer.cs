/*
 * Sets the abstract rendering contract for a battle unit. Subclasses keep the unit and its adapter
 * in the protected fields and supply radius, per-frame update, pause and restore, visibility,
 * facing, material, state display and shadow hiding.
 */
using UnityEngine;


using COTK.Controllers;
using model;
namespace view{
	public abstract class IBattleUnitRenderer
	{
		protected IBattleUnit btlUnit;
		protected BattleUnitAdapter adapter;
		
		public abstract float GetRadius();
		public abstract void update();
		
		public abstract void pause();

		public abstract void restore();
		
		//set show and hide
		public abstract void SetVisible(bool visible);

		public abstract void SetDirection(Vector3 dir);
		
		//get && set material
		public abstract Material GetMaterial();

		public abstract void SetMaterial(Material mat);
		
		public abstract void ChangeShowState(BattleUnitState state);

		public abstract void HideShadow();
	}
}
