/*
 * A plain class with no base type, whose private init is empty.
 */
using UnityEngine;
namespace view.GUI.hero
{
public class HeroBoxContainer
{
	void init() {
		
	}
}
}
