/*
 * Picks the world point for a hero model's key position from its config, and maps a unit to its
 * mob model ID.
 */
using UnityEngine;
using COTK.Models;
using model;
using CYMEZO.Game;
using model.hero;
using utils;

namespace COTK.Helpers
{
	public static class HeroUnitModelHelpers
	{
		private const string CENTER = "center";
		/// <summary>
		/// Uses the named child's position if found; otherwise "center" gives the render position
		/// and any other name the model position.
		/// </summary>
		public static Vector3 GetKeyPosition(this HeroUnitModel model)
		{
			HeroConfig heroConfig = GameManager.getInstance().getConfig().getHeroConfig (model.ModelID);
			string keyPos = heroConfig.getKeyPosName();
			bool isKeyPosCenter = false;
			if (keyPos.Equals (CENTER)) {
				isKeyPosCenter = true;
			}
			Transform keyPosTransform = null;
			if (keyPos.Trim ().Length > 0) {
				Transform t = FindTransformByName.findChild(model.getRenderLayer (), keyPos);
				if (t != null) {
					keyPosTransform = t;
				}
			}

			if (keyPosTransform != null) {
				return keyPosTransform.position;
			} else if (isKeyPosCenter) {
				return model.getRenderPosition ();
			}
			return model.getPosition ();
		}

		/// <summary>
		/// A null model gives 1.
		/// </summary>
		public static int GetModelID(this HeroUnitModel unitModel)
		{
			if (unitModel != null) {
				var mob = DrasaNia.Framework.SourceCache<MobSource>.GetSource (unitModel.getID ());
				return mob.ModelID;
			}
			return 1;
		}
	}
}
