using UnityEngine;

/// <summary>
/// Holds the prefab references for the shop icon atlases.
/// </summary>
public class ShopIconPrefab : UIComponent
{
    public GameObject[] atlasPrefab;
}
