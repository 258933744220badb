using UnityEngine;

public class TestTexturePack : MonoBehaviour {

	public Texture2D[] textures;

	// Use this for initialization
	void Start () {
		// 生成
		Texture2D texture = new Texture2D(2048, 2048, TextureFormat.DXT1, false);
		// Packs into the 2048x2048 texture with no padding between images.
		texture.PackTextures(textures, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
