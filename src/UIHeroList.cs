/*
 * An empty UIComponent subclass that adds no members of its own.
 */
using UnityEngine;

public class UIHeroList: UIComponent
{

}
