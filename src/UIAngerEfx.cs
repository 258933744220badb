/*
 * Shows an anger amount as text on the assigned label.
 */
using UnityEngine;

public class UIAngerEfx : MonoBehaviour {
	public UILabel angerLabel;

	void Start () {
	
	}

	public void SetAnger(int anger)
	{
		angerLabel.text = anger.ToString();
	}

	void Update () {
	
	}
}
