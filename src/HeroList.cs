/*
 * An empty UIComponent subclass that adds no members of its own.
 */
using UnityEngine;
using model;
using model.hero;
using utils;

public class HeroList : UIComponent {

}
