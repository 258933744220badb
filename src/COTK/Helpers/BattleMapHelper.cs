/*
 * Stores units in the map's dictionary under the key y*width+x. setUnitData keeps the first unit
 * written to a cell, and getUnitData returns null for empty or out-of-range cells.
 */
namespace COTK.Helpers
{
    using System.Collections.Generic;
    using COTK.Models;
    using UnityEngine;

    public static class BattleMapHelper
    {
        public static void setUnitData(this BattleMap battleMap, int x, int y, UnitData unitData)
        {
            Dictionary<int, UnitData> mapUnits = battleMap.mapUnits;
            int width = battleMap.width;
            // With width 10, cell (3, 2) gets key 23. Writes are not bounds-checked, unlike reads.
            int key = y * width + x;
            if (!mapUnits.ContainsKey(key))
            {
                mapUnits.Add(key, unitData);
            }
        }

        public static UnitData getUnitData(this BattleMap battleMap, int x, int y)
        {
            int width = battleMap.width;
            int height = battleMap.height;
            Dictionary<int, UnitData> mapUnits = battleMap.mapUnits;
            if (x < 0 || x >= width || y < 0 || y >= height)
            {
                Debug.Log("index out of range");
                return null;
            }
            int key = y * width + x;
            if (mapUnits.ContainsKey(key))
            {
                return mapUnits[key];
            }
            return null;
        }
    }
}
