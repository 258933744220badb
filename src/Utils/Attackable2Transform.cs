/*
 * Static helper whose getRendererLayer returns null for every battle unit given.
 */
using UnityEngine;
using model;
using model.hero;

namespace utils
{
    public class Attackable2Transform
    {
        public static Transform getRendererLayer(IBattleUnit atkable)
        {
            return null;
        }


    }
}
