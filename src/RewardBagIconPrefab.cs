using UnityEngine;
using model.hero;
using model.item;
using utils;
using model;
using ui;
using COTK.TableData;

#pragma warning disable 0618
/// <summary>
/// Holds the atlases for the reward bag icons.
/// </summary>
public class RewardBagIconPrefab : UIComponent {
    public UIAtlas[] atlasPrefab;

}
