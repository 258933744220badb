using UnityEngine;

public class HPBar : MonoBehaviour
{
	public Texture2D[] textures;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Percent is clamped to 0..1 and maps down onto the texture array. With 5 textures, 0.6 gives
	/// index (int)(0.6*4) = 2, and only exactly 1 reaches the last texture.
	/// </summary>
	public void setHP (float percent)
	{
		if (percent < 0)
			percent = 0;
		else if (percent > 1) {
			percent = 1;
		}
		if (textures != null && textures.Length > 0) {
			int idx = (int)((float)percent * (textures.Length - 1));
			
			this.transform.renderer.material.mainTexture = textures [idx];
		}
	}
}
