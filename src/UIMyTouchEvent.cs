/*
 * On each left mouse release, builds a screen rectangle centred on the object's screen position
 * and sends doClickMethodName to target when the pointer falls inside it.
 */
using UnityEngine;

public class UIMyTouchEvent : MonoBehaviour {


	public GameObject 		target;
	public string			doClickMethodName;
	public Vector2			range;
	//每个物体能点击的范围（宽，高）

	private Rect 			rc;
	private int 			index;
	
	private UIRoot			root;

	void Update() {
	
		if (Input.GetMouseButtonUp(0))
		{
			//按下松开	
		float tempScale = 1;
		if ( root == null)
		{
			root = NGUITools.FindInParents<UIRoot>(gameObject);			
		}
		
		if ( root != null)
		{
			tempScale = root.activeHeight;			
		}
		
		// range is in UI units; dividing by the root's activeHeight turns it into world units
		// before projecting. Both extents take the projected x coordinate.
		float tempX =  Camera.main.WorldToScreenPoint( new Vector3(range.x/tempScale,0,0)).x;
		float tempY =  Camera.main.WorldToScreenPoint( new Vector3(range.y/tempScale,0,0)).x;
		
		if (tempX < 0 )
		{						
		//范围
		
		rc.x = - (Camera.main.WorldToScreenPoint(this.transform.position).x - tempX/2);
		rc.y = - (Camera.main.WorldToScreenPoint(this.transform.position).y - tempY/2);
		rc.width = - tempX;
		rc.height = - tempY;
		}
		else
		{
		//范围
		rc.x = Camera.main.WorldToScreenPoint(this.transform.position).x - tempX/2;
		rc.y = Camera.main.WorldToScreenPoint(this.transform.position).y - tempY/2;
		rc.width = tempX ;
		rc.height = tempY ;
		}
		
		if (rc.Contains(Input.mousePosition))
		{
		target.SendMessage(doClickMethodName);
		}

		}		
	}

}
