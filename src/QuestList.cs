/*
 * Empty UI component type that QuestComponent stores as its owner.
 */
using UnityEngine;

public class QuestList : UIComponent
{
}
