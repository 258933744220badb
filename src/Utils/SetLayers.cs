/*
 * Recursively assigns one layer to a transform's game object and all of its descendants, parents
 * before children; a null parent throws.
 */
using UnityEngine;
using utils;

namespace utils
{
    public static class SetLayers
    {
        public static void setLayer(Transform parent, int layer)
        {
            parent.gameObject.layer = layer;
            for (int i = 0; i < parent.childCount; i++)
            {
                parent.GetChild(i).gameObject.layer = layer;
                setLayer(parent.GetChild(i), layer);
            }
        }



      

    }
}
