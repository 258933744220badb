/*
 * A UIComponent holding only an inspector-assigned array of atlas prefab GameObjects.
 */
using UnityEngine;

public class ChargeIconPrefab : UIComponent
{
    public GameObject[] atlasPrefab;  
}
