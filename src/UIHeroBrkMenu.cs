/*
 * Puts material icon objects into the slots of a hero menu after clearing what the slots held
 * before. initBG fills the bg containers and turns on the frame sprites of the matPositions slots
 * it uses. updateGroup and updateSingle fill matPositions itself. resetBG hides the first five
 * frame sprites.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHeroBrkMenu : UIHeroMergeMenu
{
	public GameObject[] bg;
	public UILabel title;
	public Transform matRoot;

	public void resetBG()
	{
		// Assumes matPositions has at least five entries.
		for (int i = 0; i < 5; i++)
		{
			matPositions[i].GetComponent<UISprite>().enabled = false;
		}
	}

	public void initBG(List<GameObject> matList)
	{
		for (int j = 0; j < bg.Length; j++)
		{
			matPositions[j].GetComponent<UISprite>().enabled = false;
			int childCount = bg[j].transform.childCount;
			if (childCount > 0)
			{
				for (int k = 0; k < childCount; k++)
				{
					Transform child = bg[j].transform.GetChild(k);
					// Destroy only takes effect at the end of the frame, so the GetChild(k)
					// indices stay valid while this loop runs.
					UnityEngine.Object.Destroy(child.gameObject);
				}
				// Detaching right away empties the container now, before the delayed destroys run,
				// so the new material ends up as its only child.
				bg[j].transform.DetachChildren();
			}
		}
		// matList must be no longer than bg or matPositions. Material i goes into container i and
		// turns on frame sprite i, so for 3 materials, frames 0 to 2 show and the rest stay
		// hidden.
		for (int i = 0; i < matList.Count; i++)
		{
			matPositions[i].GetComponent<UISprite>().enabled = true;
			GameObject gameObject = matList[i];
			gameObject.transform.parent = bg[i].transform.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public override void updateGroup(List<GameObject> matList)
	{
		for (int i = 0; i < matPositions.Length; i++)
		{
			int childCount = matPositions[i].transform.childCount;
			if (childCount > 0)
			{
				for (int j = 0; j < childCount; j++)
				{
					Transform child = matPositions[i].transform.GetChild(j);
					UnityEngine.Object.Destroy(child.gameObject);
				}
				matPositions[i].transform.DetachChildren();
			}
		}
		for (int i = 0; i < matList.Count; i++)
		{
			GameObject gameObject = matList[i];
			gameObject.transform.parent = matPositions[i].transform.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}

	public void updateSingle(GameObject matObj, int index)
	{
		int childCount = matPositions[index].transform.childCount;
		if (childCount > 0)
		{
			for (int i = 0; i < childCount; i++)
			{
				Transform child = matPositions[index].transform.GetChild(i);
				UnityEngine.Object.Destroy(child.gameObject);
			}
			matPositions[index].transform.DetachChildren();
			// matObj is attached only when the slot already held a child. If the slot is empty,
			// the object is left where it is.
			matObj.transform.parent = matPositions[index].transform.transform;
			matObj.transform.localPosition = Vector3.zero;
			matObj.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
