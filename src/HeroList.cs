using UnityEngine;
using model;
using model.hero;
using model.user;
using model.guild;
using model.store;
using model.item;
using model.property;
using utils;

/// <summary>
/// Empty component kept as a placeholder type for hero list screens.
/// </summary>
public class HeroList : UIComponent {

}
