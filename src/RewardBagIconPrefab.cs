/*
 * A UIComponent exposing only an inspector-assigned array of UIAtlas references.
 */
using UnityEngine;
using model.hero;
using utils;
using model;
using ui;

#pragma warning disable 0618
public class RewardBagIconPrefab : UIComponent {
    public UIAtlas[] atlasPrefab;

}
