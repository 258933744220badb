/*
 * Shows a win or lose flag for one result slot.
 */
using UnityEngine;

public class FlagSlot : MonoBehaviour {
	public GameObject winFlag;
	public GameObject loseFlag;

	/// <summary>
	/// Only turns a flag on; call HideFlag first to clear the other one.
	/// </summary>
	public void SetStatus ( bool win ){
		if ( win)
			winFlag.SetActive ( true );
		else
			loseFlag.SetActive ( true );
	}

	public void HideFlag (){
		winFlag.SetActive ( false );
		loseFlag.SetActive ( false );
	}
}
