/*
 * Applies one render queue value to the object's particle material and an optional extra material
 * at start, then polls each frame until the attached UISprite has a draw call and copies the value
 * to it once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueneController : MonoBehaviour {

	public Material materialToChange;

	private bool inited;
	
	public int  renderQueue = 3000 ;
	// Use this for initialization
	void  Start ()
	{
		if (particleSystem != null &&particleSystem.renderer!=null&& particleSystem.renderer.sharedMaterial!=null)
		{
			particleSystem.renderer.sharedMaterial.renderQueue = renderQueue;
		}

		if(materialToChange!=null){
			materialToChange.renderQueue = renderQueue;

		}
	
	}
	
	// Update is called once per frame
	void  Update ()
	{


		if(null != transform.GetComponent<UISprite>())
		{
			if(!inited){
				UISprite ui = transform.GetComponent<UISprite>();
				if(ui.drawCall!=null){

					inited = true;
					ui.drawCall.renderQueue = renderQueue;
				}
				
			}
		}
	}
}
