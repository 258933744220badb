/*
 * Bundle check results, where NEED_UPDATED and UPDATED are aliases for 0 and 1, plus load
 * delegates for bundles and textures.
 */
using UnityEngine;

namespace OBRONEX.BundleManager
{
	public enum CheckResult
	{
		NEEDUPDATE,
		NONEEDUPDATE,
		FAILURE,
		NEED_UPDATED = NEEDUPDATE,
		UPDATED = NONEEDUPDATE
	}

	public delegate void AssetBundleLoadDone (AssetBundle bundle);

	public delegate void TextureLoadDone (Texture2D tex);
}
