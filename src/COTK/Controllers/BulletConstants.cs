/*
 * Holds the resource path string used to locate the bullet prefab.
 */
namespace COTK.Controllers
{
    public class BulletConstants
    {
        public const string BULLET_PREFAB = "prefabs/bullet";
    }
}
