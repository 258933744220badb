/*
 * Looks up a bullet's source record by its ID and plays its on-hit sound when one is set.
 */
namespace COTK
{
	public static class BulletHelper
	{
		public static void PlaySound(this Bullet bullet)
		{
			var source = DrasaNia.Framework.SourceCache<CYMEZO.Game.BulletSource>.GetSource (bullet.getID ());
			if (source != null && !string.IsNullOrEmpty (source.OnHitSound)) {
				AudioManager.getInstance ().PlaySound (source.OnHitSound);
			}
		}
	}
}
