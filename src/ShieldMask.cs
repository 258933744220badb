/*
 * Works out the world-space box covered by a target's widgets and expresses it in this panel's
 * local space. SetFocusTarget grows a bottom-left and a top-right corner over every UIWidget under
 * the target, converts both with the panel's world-to-local matrix and logs the results.
 */
using UnityEngine;

/// <summary>
/// Guarantees the UIPanel that SetFocusTarget reads.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class ShieldMask : MonoBehaviour
{
	public UISprite[] maskBlocks;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	
	public void SetFocusTarget(GameObject target)
	{
		if(target != null)
		{
			var widgets = target.GetComponentsInChildren<UIWidget>();
			Vector3[] corners = new Vector3[4];
			for(int i = 0;i < 4; i++)
				corners[i] = widgets[0].worldCorners[i];
			
			foreach(var widget in widgets)
			{
				// corners[0] keeps the smallest x and y and corners[2] the largest, with z taken
				// from the first widget. For example, widgets spanning x 0..2 and 1..5 give x
				// 0..5.
				corners[0] = new Vector3(widget.worldCorners[0].x < corners[0].x ? widget.worldCorners[0].x : corners[0].x,
				                         widget.worldCorners[0].y < corners[0].y ? widget.worldCorners[0].y : corners[0].y,
				                         corners[0].z);
				
				corners[2] = new Vector3(widget.worldCorners[2].x > corners[2].x ? widget.worldCorners[2].x : corners[2].x,
				                         widget.worldCorners[2].y > corners[2].y ? widget.worldCorners[2].y : corners[2].y,
				                         corners[2].z);
			}

			var panel = GetComponent<UIPanel>();
			
			var vec0 = panel.worldToLocal.MultiplyPoint(corners[0]);
			var vec2 = panel.worldToLocal.MultiplyPoint(corners[2]);
			
			Debug.Log(corners[0] + " " + vec0);
			Debug.Log(corners[2] + " " + vec2);
		}
	}
}
