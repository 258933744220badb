/*
 * Extension on a hero list that returns a new empty list whatever the input.
 */
using UnityEngine;
using System.Collections.Generic;
using CYMEZO.Game;
using COTK.Game;


namespace COTK.Utils
{
    public static class FilterHelper
    {
        public static List<Hero> Filter(this List<Hero> heroes)
        {
            return new List<Hero>();
        }

    }
}
