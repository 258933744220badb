/*
 * An effect whose constructor, onEffect and onDestoryed all do nothing.
 */
using UnityEngine;

namespace efx{
public class CameraAimEffect : IGameEfx
{
	
	public CameraAimEffect(){
	}
	
	public override void onEffect ()
	{
	}
	
	override public void onDestoryed ()
	{
	}
}}
