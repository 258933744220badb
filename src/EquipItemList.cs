/*
 * An empty UIComponent subclass; EquipItemComponent only stores a reference to one.
 */
using UnityEngine;
using utils;

public class EquipItemList: UIComponent 
{
   	
}
