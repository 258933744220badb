/*
 * Declares an internal Projectile class that has no members or behavior.
 */
using UnityEngine;
using model;

namespace COTK.Controllers
{
    class Projectile
    {
    }
}
