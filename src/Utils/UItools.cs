/*
 * Holds static UI helpers, including unloading a material's main texture and setting a game
 * object's active state.
 */
using UnityEngine;
using System.Collections.Generic;
using model;

namespace utils
{
    /// <summary>
    ///in adition UI material change tool, materialtool can fast exchange the UI image
    /// </summary>
    public class UItools
    {
		
		private const string PREFAB_PREFIX = "prefabs/MainUIButton";
		
		private static Dictionary<string, Texture> texs = new Dictionary<string, Texture>();
		
		// Assign material by name.
		public static void reassignMaterial (Transform root, string rootName = null)
		{
			// rootName is not passed on; the call always uses a null source transform.
			reloadMaterial(root, null);
		}
		
		public static void resetClipped(GameObject root)
		{
			if (root != null)
			{
			}
		}

		public static void reloadMaterial(Transform root, Transform rootSrc)
		{
		}

		private static void releaseMaterial(Transform root)
		{
		}
		
		public static void clearMaterial(Transform root)
		{
		}
		
		public static void clearSingleMaterial(Material mat)
		{
			// Only the texture is unloaded; the material stays and still references it, and a null
			// material throws.
			Resources.UnloadAsset(mat.mainTexture);
		}
		
		
		
		public static void setGameObjectActive(GameObject obj,bool isActive)
		{
			obj.SetActive(isActive);
		}
		
    }
}
